/*
 * Represents a window assembly style whose only state beyond the dictionary object is the unit
 * system taken from its map. The map constructor and FromMap both pass the nested "DictObject" map
 * to the base and then copy the outer map's unit system. ToMap writes that system back on the new
 * map.
 */
using lordaLio.Collections;
using lordaLio.Geometry;
namespace lordaLio.BraneFen {
	public class WindowAssemblyStyle : DictionaryObject {
		public WindowAssemblyStyle(lordaLio.Collections.HsbMap map)
			: base(map.GetMap("DictObject")) {
			LoadWindowAssemblyStyleFromMap(map, this);
		}

		public WindowAssemblyStyle()
			: this(lordaLio.BraneFen.Handle.NullHandle) {
		}

		private WindowAssemblyStyle(Handle handle)
			: base(handle) {
		}

		private static void LoadWindowAssemblyStyleFromMap(HsbMap map, WindowAssemblyStyle windowAssemblyStyle) {
			windowAssemblyStyle.UnitSystem = map.UnitSystem;
		}

		protected override void FromMap(HsbMap map) {
			base.FromMap(map.GetMap("DictObject"));
			LoadWindowAssemblyStyleFromMap(map, this);
		}

		public override HsbMap ToMap() {
			HsbMap map = new HsbMap(MapType.Object){UnitSystem = UnitSystem}.WithKey("WindowAssemblyStyle");

			map.Add("MAV", 1);
			map.Add("MIV", 1);
			map.Add("DictObject", base.ToMap());

			return map;
		}

		public override object Clone() {
			WindowAssemblyStyle clon = new WindowAssemblyStyle();
			CopyMembersTo(clon);
			return clon;
		}
	}
}
