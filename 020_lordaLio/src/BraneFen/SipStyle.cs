using System;
using lordaLio.Collections;

namespace lordaLio.BraneFen
{
	/// <summary>
	/// Panel style that refers to a bottom and a top surface quality style.
	/// </summary>
	public class SipStyle : DictionaryObject
	{
		private string surfaceQualityBottomStyleRef;
		private SurfaceQualityStyle surfaceQualityBottomStyle;
		private string surfaceQualityTopStyleRef;
		private SurfaceQualityStyle surfaceQualityTopStyle;
		
		private SipStyle()
			: this(Handle.NullHandle)
		{ }
		
		internal SipStyle(Handle handle)
			: base(handle)
		{ }

		public SipStyle(string name, SurfaceQualityStyle surfaceQualityBottom, SurfaceQualityStyle surfaceQualityTop)
		{
			this.Name = name;
			this.surfaceQualityBottomStyle = surfaceQualityBottom;
			this.surfaceQualityTopStyle = surfaceQualityTop;
		}

		/// <summary>
		/// Only the handle paths are read here; the styles are resolved later when first accessed.
		/// </summary>
		public SipStyle(HsbMap map)
			: base(map.GetMap("DictObject"))
		{
			LoadSipStyleFromMap(map, this);
		}
		
		public SurfaceQualityStyle SurfaceQualityBottomStyle
		{
			get
			{
				// Resolves the stored path once against the parent project; if the handle is not
				// found, the getter returns null and tries again on the next call.
				if (this.surfaceQualityBottomStyle == null && !String.IsNullOrEmpty(this.surfaceQualityBottomStyleRef))
				{
					var surfaceQualities = this.ParentProject.GetCollection<SurfaceQualityStyle>();
					Handle handle = this.ParentProject.GetHandle(this.surfaceQualityBottomStyleRef);
					if (surfaceQualities.Contains(handle))
					{
						this.surfaceQualityBottomStyle = surfaceQualities[handle];
					}
				}

				return this.surfaceQualityBottomStyle;
			}

			set { this.surfaceQualityBottomStyle = value; }
		}

		public SurfaceQualityStyle SurfaceQualityTopStyle
		{
			get
			{
				if (this.surfaceQualityTopStyle == null && !String.IsNullOrEmpty(this.surfaceQualityTopStyleRef))
				{
					var surfaceQualities = this.ParentProject.GetCollection<SurfaceQualityStyle>();
					Handle handle = this.ParentProject.GetHandle(this.surfaceQualityTopStyleRef);
					if (surfaceQualities.Contains(handle))
					{
						this.surfaceQualityTopStyle = surfaceQualities[handle];
					}
				}

				return this.surfaceQualityTopStyle;
			}

			set { this.surfaceQualityTopStyle = value; }
		}

		private static void LoadSipStyleFromMap(HsbMap map, SipStyle sipStyle)
		{
			// A missing key gives an empty path, which leaves the style null.
			sipStyle.surfaceQualityBottomStyleRef = map.Get<string>("SurfaceQualityBottomRef", String.Empty);
			sipStyle.surfaceQualityTopStyleRef = map.Get<string>("SurfaceQualityTopRef", String.Empty);
		}

		protected override void FromMap(HsbMap map)
		{
			base.FromMap(map.GetMap("DictObject"));
			LoadSipStyleFromMap(map, this);
		}

		public override HsbMap ToMap()
		{
			var map = new HsbMap("SipStyle", MapType.Object);
			map.UnitSystem = this.UnitSystem;
			map.Add("MAV", 1);
			map.Add("MIV", 1);
			map.Add("DictObject", base.ToMap());

			// Written through the getters so references not yet resolved are still saved; a null
			// style is saved as an empty path.
			map.Add("SurfaceQualityBottomRef", this.SurfaceQualityBottomStyle?.Handle.HandlePath ?? String.Empty, true);
			map.Add("SurfaceQualityTopRef", this.SurfaceQualityTopStyle?.Handle.HandlePath ?? String.Empty, true);
			
			return map;
		}
		
		public override object Clone()
		{
			var copy = new SipStyle();

			this.CopyMembersTo(copy);

			// Goes through the getters so the copy holds resolved style objects, not only paths.
			copy.surfaceQualityBottomStyle = this.SurfaceQualityBottomStyle;
			copy.surfaceQualityTopStyle = this.SurfaceQualityTopStyle;

			return copy;
		}
	}
}
