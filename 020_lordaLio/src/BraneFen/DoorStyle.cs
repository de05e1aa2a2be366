/*
 * Door style stored as a dictionary object plus door data: frame width, shape type, door type,
 * standard sizes and an optional profile. Its map nests the shared dictionary fields in a
 * "DictObject" submap. The base class reads that submap, and LoadDoorStyleFromMap reads the door
 * fields from the outer map, both when constructing and in FromMap. ToMap writes the same layout
 * back, and Clone gives the copy a null handle.
 */
#region

using System;
using lordaLio.Collections;
using lordaLio.Geometry;

#endregion

namespace lordaLio.BraneFen
{
    public class DoorStyle : DictionaryObject
    {
        public StandardSizeCollection StandarSizeCollection { get; set; } = new StandardSizeCollection();

        public ShapeType ShapeType { get; set; }

        [UnitType(UnitType.Length)] public double FrameWidth { get; set; }

        public String ShapeName { get; set; } = String.Empty;

        public DoorType DoorType { get; set; }

        public PlaneProfile Shape { get; set; }

        public DoorStyle(HsbMap map)
            : base(map.GetMap("DictObject"))
        {
            LoadDoorStyleFromMap(map, this);
        }

        public DoorStyle()
            : this(Handle.NullHandle)
        {
        }

        internal DoorStyle(Handle handle)
            : base(handle)
        {
        }

        private static void LoadDoorStyleFromMap(HsbMap map, DoorStyle doorStyle)
        {
            if ((map == null) || doorStyle == null)
            {
                return;
            }
            doorStyle.UnitSystem = map.UnitSystem;
            // A missing "ShapeType" falls back to the name of Rectangular, so older maps load as
            // rectangular doors.
            doorStyle.ShapeType = map.Get("ShapeType", ExtendShapeType.ToShapeName(ShapeType.Rectangular)).ToShapeType();
            doorStyle.FrameWidth = map.Get("FrameWidth", 0.0);
            // A missing size list is replaced by an empty collection's map, so the collection is
            // never null after loading.
            doorStyle.StandarSizeCollection = new StandardSizeCollection(map.Get("StdSize[]", new StandardSizeCollection().ToMap(map.UnitSystem)));
            doorStyle.DoorType = HsbConvert.ToDoorType(map.Get("DoorType", string.Empty));
            // The shape name is read only together with a profile; without one, both keep their
            // earlier values.
            if (map.ContainsKey("profShape"))
            {
                PlaneProfile p = map.GetPlaneProfile("profShape");
                doorStyle.Shape = p;
                doorStyle.ShapeName = map.Get("ShapeName", string.Empty);
            }
        }

        protected override void FromMap(HsbMap map)
        {
            base.FromMap(map.GetMap("DictObject"));
            LoadDoorStyleFromMap(map, this);
        }

        public override HsbMap ToMap()
        {
            HsbMap map = new HsbMap(MapType.Object) {UnitSystem = UnitSystem}.WithKey("DoorStyle");
            map.Add("MAV", 1);
            map.Add("MIV", 1);
            map.Add("DictObject", base.ToMap());
            map.Add("ShapeType", ShapeType.ToShapeName());
            map.Add("DoorType", DoorType.ToDoorTypeString());
            map.Add("FrameWidth", FrameWidth);
            // An empty size list is left out; loading then rebuilds an empty collection through
            // the default above.
            if (StandarSizeCollection.Count > 0) map.Add("StdSize[]", StandarSizeCollection.ToMap(UnitSystem));
            if (Shape != null)
            {
                // The profile is cloned so later changes to the map do not reach this style's
                // shape.
                map.Add("ProfShape", Shape.Clone() as PlaneProfile, TransformationType.Transformable);

                if (!string.IsNullOrEmpty(ShapeName))
                {
                    map.Add("ShapeName", ShapeName);
                }
            }


            return map;
        }

        public override object Clone()
        {
            // The parameterless constructor gives the copy a null handle, so it is a new object
            // that has not yet been stored.
            DoorStyle copy = new DoorStyle();
            CopyMembersTo(copy);
            copy.ShapeType = ShapeType;
            copy.DoorType = DoorType;
            copy.StandarSizeCollection = StandarSizeCollection.Clone() as StandardSizeCollection;
            copy.FrameWidth = FrameWidth;
            copy.ShapeName = ShapeName;
            copy.Shape = Shape?.Clone() as PlaneProfile;
            return copy;
        }
    }
}
