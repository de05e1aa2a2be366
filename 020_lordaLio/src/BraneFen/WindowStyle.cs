/*
 * Represents a window style with shape type, window type, frame width, standard sizes and an
 * optional shape profile. It is loaded from and written to an HsbMap around a nested "DictObject"
 * map.
 */
using lordaLio.Collections;
using lordaLio.Geometry;

namespace lordaLio.BraneFen {
	public class WindowStyle : DictionaryObject {
		public StandardSizeCollection StandarSizeCollection { get; set; } = new StandardSizeCollection();
		public string ShapeName { get; set; } = string.Empty;
		public ShapeType ShapeType { get; set; }


		public WindowType WindowType { get; set; }


		[UnitType(UnitType.Length)]
		public double FrameWidth { get; set; }
		public PlaneProfile Shape { get; set; }

		public WindowStyle(lordaLio.Collections.HsbMap map)
			: base(map.GetMap("DictObject")) {
			LoadWindowStyleFromMap(map, this);
		}


		public WindowStyle()
			: this(lordaLio.BraneFen.Handle.NullHandle) {
		}

		internal WindowStyle(Handle handle)
			: base(handle) {
		}

		private static void LoadWindowStyleFromMap(HsbMap map, WindowStyle windowStyle) {
			// Each absent key falls back to a default: a rectangular shape type, a frame width of
			// 0, an empty size collection read back through its own map form, and the window type
			// converted from an empty string.
			if (map == null || windowStyle == null) {
				return;
			}
			windowStyle.UnitSystem = map.UnitSystem;
			windowStyle.ShapeType = ExtendShapeType.ToShapeType(map.Get("ShapeType", ExtendShapeType.ToShapeName(ShapeType.Rectangular)));
			windowStyle.FrameWidth = map.Get("FrameWidth", 0D);
			windowStyle.StandarSizeCollection = new StandardSizeCollection(
				map.Get("StdSize[]", new StandardSizeCollection().ToMap(map.UnitSystem)));
			windowStyle.WindowType = HsbConvert.ToWindowType(map.Get("WindowType", string.Empty));

			// Shape and ShapeName are read only together, when a profile is present. A style
			// without one keeps its current values.
			if (map.ContainsKey("profShape")) {
				PlaneProfile profShap = map.GetPlaneProfile("profShape");
				windowStyle.Shape = profShap;
				windowStyle.ShapeName = map.Get("ShapeName", string.Empty);
			}
		}

		protected override void FromMap(HsbMap map) {
			base.FromMap(map.GetMap("DictObject"));
			LoadWindowStyleFromMap(map, this);
		}

		public override HsbMap ToMap() {
			HsbMap map = new HsbMap(MapType.Object){UnitSystem = UnitSystem}.WithKey("WindowStyle");

			map.Add("MAV", 1);
			map.Add("MIV", 1);
			map.Add("DictObject", base.ToMap());
			map.Add("ShapeType", ExtendShapeType.ToShapeName(ShapeType));
			map.Add("WindowType", HsbConvert.ToWindowTypeString(WindowType));
			map.Add("FrameWidth", FrameWidth, UnitType.Length);

			// An empty size collection is left out of the map, and loading then supplies the empty
			// default.
			if (StandarSizeCollection.Count > 0) {
				map.Add("StdSize[]", StandarSizeCollection.ToMap(UnitSystem));
			}

			if (Shape != null) {
				// A clone of Shape is stored. The name is written only alongside a shape and only
				// when it is non-empty.
				map.Add("ProfShape", Shape.Clone() as PlaneProfile, TransformationType.Transformable);
				if (!string.IsNullOrEmpty(ShapeName)) {
					map.Add("ShapeName", ShapeName);
				}
			}

			return map;
		}

		public override object Clone() {
			WindowStyle clon = new WindowStyle();
			CopyMembersTo(clon);
			clon.ShapeType = ShapeType;
			clon.StandarSizeCollection = StandarSizeCollection.Clone() as StandardSizeCollection;
			clon.FrameWidth = FrameWidth;
			clon.WindowType = WindowType;
			clon.ShapeName = ShapeName;
			// The sizes and shape are cloned, so the copy can be edited without touching this
			// style.
			clon.Shape = Shape?.Clone() as PlaneProfile;
			return clon;
		}

	}

}
