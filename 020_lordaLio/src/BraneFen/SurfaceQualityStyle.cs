using lordaLio.Collections;

namespace lordaLio.BraneFen
{
	/// <summary>
	/// Named style holding an integer surface quality.
	/// </summary>
	public class SurfaceQualityStyle : DictionaryObject
	{
		private SurfaceQualityStyle()
			: this(Handle.NullHandle)
		{ }
		
		internal SurfaceQualityStyle(Handle handle)
			: base(handle)
		{ }

		public SurfaceQualityStyle(HsbMap map)
			: base(map.GetMap("DictObject"))
		{
			LoadSurfaceQualityStyleFromMap(map, this);
		}

		public SurfaceQualityStyle(string name, int quality)
		{
			this.Name = name;
			this.Quality = quality;
		}

		public int Quality { get; private set; }

		private static void LoadSurfaceQualityStyleFromMap(HsbMap map, SurfaceQualityStyle style)
		{
			// A missing Quality key loads as 0.
			style.Quality = map.Get<int>("Quality", 0);
		}

		protected override void FromMap(HsbMap map)
		{
			base.FromMap(map.GetMap("DictObject"));
			LoadSurfaceQualityStyleFromMap(map, this);
		}

		public override HsbMap ToMap()
		{
			var map = new HsbMap("SurfaceQualityStyle", MapType.Object);
			map.UnitSystem = this.UnitSystem;
			// The "MAV" and "MIV" entries are always written as 1.
			map.Add("MAV", 1);
			map.Add("MIV", 1);
			map.Add("Quality", this.Quality);
			map.Add("DictObject", base.ToMap());
			return map;
		}
		
		public override object Clone()
		{
			var copy = new SurfaceQualityStyle();

			this.CopyMembersTo(copy);

			copy.Quality = this.Quality;

			return copy;
		}
	}
}
