/*
 * Represents a wall style with no fields of its own beyond a dictionary object. It reads only the
 * nested "DictObject" map and writes it back under that key with format versions.
 */
using lordaLio.Collections;
using lordaLio.Geometry;

namespace lordaLio.BraneFen {
	public class WallStyle : DictionaryObject {
		public WallStyle(lordaLio.Collections.HsbMap map)
			: base(map.GetMap("DictObject")) {
		}


		public WallStyle()
			: this(lordaLio.BraneFen.Handle.NullHandle) {
		}

		internal WallStyle(Handle handle)
			: base(handle) {
		}

		private static void LoadWindowStyleFromMap(HsbMap map, WallStyle wallStyle) {
			if (map == null) {
				return;
			}
			#region new wallStyle

			#endregion
		}


		protected override void FromMap(HsbMap map) {
			base.FromMap(map.GetMap("DictObject"));
			LoadWindowStyleFromMap(map, this);
		}

		public override HsbMap ToMap() {
			HsbMap map = new HsbMap(MapType.Object){UnitSystem = UnitSystem}.WithKey("WallStyle");

			map.Add("MAV", 1);
			map.Add("MIV", 1);
			map.Add("DictObject", base.ToMap());

			return map;
		}


		public override object Clone() {
			// The parameterless constructor gives the copy a null handle before CopyMembersTo
			// runs.
			WallStyle clon = new WallStyle();
			CopyMembersTo(clon);
			return clon;

		}
	}
}
