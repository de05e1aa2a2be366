using System;
using lordaLio.Geometry;
using lordaLio.Collections;

namespace lordaLio.BraneFen {
    /// <summary>
    /// Represents a hsbITEM.
    /// </summary>
    public class ElementItem : ElementTool {
        #region ElementItem : Fields
        private Point3d location;
        private Vector3d direction;
        #endregion

        #region ElementItem : Construction
        ///<summary>
        ///Constructor which will initialize ElementItem from a toolEntity.
        ///</summary>
        ///<param name="toolEntity">A Tool Entity which contains the item.</param>
        public ElementItem(ToolEntity toolEntity)
            : base(toolEntity) {
        }
        #endregion

        #region ElementItem : Properties

        /// <summary>
        /// Get or Set the Name of the ElementItem
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Get or Set the Location of the ElementItem.
        /// </summary>
        public Point3d Location {
            get { return location; }
            set { location = value; }
        }

        /// <summary>
        /// Get or Set the Direction of the ElementItem.
        /// </summary>
        public Vector3d Direction {
            get { return direction; }
            set { direction = value; }
        }

        /// <summary>
        /// Get or Set the calculation Map of the ElementItem.
        /// </summary>
        public HsbMap Map { get; set; }
        #endregion

        #region ElementItem : Constructors
        /// <summary>
        /// Default constructor which will initialize an empty ElementItem.
        /// </summary>
        public ElementItem() {
            // A zero direction, zero location and empty name are the defaults for an item built
            // with no data.
            Direction = Vector3d.Zero;
            Location = Point3d.Zero;
            Name = string.Empty;
            ZoneIndex = 0;
        }

        /// <summary>
        /// Constructor that will load an ElementItem from the given item map.
        /// </summary>
        /// <param name="itemMap">Item map containing the item information.</param>
        internal ElementItem(HsbMap itemMap)
            : base(null) {
            // Keeps every entry not promoted to a property, so unknown data survives a round trip.
            // "TOOLENT" is left out here as well.
            HsbMap map = new HsbMap(MapType.Object);
            ZoneIndex = itemMap.Get<Int32>("ZoneIndex", 0);
            Name = itemMap.Get<String>("ItemName", string.Empty);
            Location = itemMap.Get<Point3d>("PT", Point3d.Invalid);
            Direction = itemMap.Get<Vector3d>("VEC", Vector3d.Invalid);
            foreach (HsbMapEntry hme in itemMap) {
                // Keys are upper-cased so the skip list matches regardless of the stored case.
                string key = hme.Key.ToUpper();
                switch (key) {
                    case "ZONEINDEX":
                    case "ITEMNAME":
                    case "PT":
                    case "VEC":
                    case "TOOLENT":
                        break;
                    default:
                        // Entries are cloned so the item's map does not share entries with the
                        // source map.
                        map.Add(hme.Clone() as HsbMapEntry);
                        break;
                }
            }
            Map = map;
        }

        ///<summary>
        ///Constructor which will initialize the item to the given properties..
        ///</summary>
        ///<param name="zoneIndex">Zone Index of the element..</param>
        ///<param name="name">Name of the item.</param>
        ///<param name="point">Location of the item.</param>
        public ElementItem(int zoneIndex, string name, Point3d point) {
            ZoneIndex = zoneIndex;
            Name = name;
            Location = point;
        }

        ///<summary>
        ///Constructor which will initialize the item to the given properties.
        ///</summary>
        ///<param name="zoneIndex">Zone Index of the element.</param>
        ///<param name="name">Name of the item.</param>
        ///<param name="point">Location of the item.</param>
        ///<param name="direction">Direction of the item.</param>
        ///<param name="map">Map containing additional item information.</param>
        public ElementItem(int zoneIndex, string name, Point3d point, Vector3d direction, HsbMap map) {
            ZoneIndex = zoneIndex;
            Name = name;
            Location = point;
            Map = map;
            Direction = direction;
        }
        #endregion
        #region ElementItem : Construction/Load
        /// <summary>
        /// Constructor which will initialize the ElementItem attributes from the given map.
        /// </summary>
        /// <param name="toolMap">Tool Map to get the attributes from.</param>
        /// <param name="targetEntity">ToolEntity containing the tool.</param>
        public ElementItem(HsbMap toolMap, Entity targetEntity)
            : base(toolMap, targetEntity) {
            LoadToolFromMap(toolMap, this);
        }

        private static void LoadToolFromMap(HsbMap toolMap, ElementItem tool) {
            tool.ZoneIndex = toolMap.Get<Int32>("ZoneIndex", 0);
            tool.Name = toolMap.Get<String>("ItemName", string.Empty);
            // Reads the lower-case "pt" and "vec" keys, while the internal constructor reads "PT"
            // and "VEC". Missing values default to the origin and world Z here, but to invalid
            // values there.
            tool.Location = toolMap.Get<Point3d>("pt", Point3d.WorldOrigin);
            tool.Direction = toolMap.Get<Vector3d>("vec", Vector3d.WorldZ);
            HsbMap map = new HsbMap(MapType.Object);
            foreach (HsbMapEntry hme in toolMap) {
                string key = hme.Key.ToUpper();
                switch (key) {
                    case "ZONEINDEX":
                    case "ITEMNAME":
                    case "PT":
                    case "VEC":
                    case "TOOLENT":
                    // Unlike the internal constructor, "MAPX[]" is also dropped here.
                    case "MAPX[]":
                        break;
                    default:
                        map.Add(hme.Clone() as HsbMapEntry);
                        break;
                }
            }
            // Map stays null when nothing extra was present. ToMap and TransformBy both check for
            // null.
            if (map.Count > 0) {
                tool.Map = map;
            }
        }

        #endregion
        #region ElementItem : Overrides

        /// <summary>
        /// Transform the ElementItem by the given Vector3d.
        /// </summary>
        /// <param name="vector">Transformation Vector3d</param>
        public override void TransformBy(Vector3d vector) {
            base.TransformBy(vector);
            location.TransformBy(vector);
            direction.TransformBy(vector);
            // The extra map is transformed as well, so stored geometry in it moves with the item.
            if (Map != null) {
                Map.TransformBy(vector);
            }
        }

        /// <summary>
        /// Transform the ElementItem by the given CoordSys.
        /// </summary>
        /// <param name="coordSys">Transformation CoordSys</param>
        public override void TransformBy(CoordSys coordSys) {
            base.TransformBy(coordSys);
            location.TransformBy(coordSys);
            direction.TransformBy(coordSys);
            if (Map != null) {
                Map.TransformBy(coordSys);
            }
        }

        ///<summary>
        ///Converts the ElementItem to a HsbMap.
        ///</summary>
        ///<returns>An HsbMap representation of the ElementItem.</returns>
        public override HsbMap ToMap() {
            HsbMap retVal = base.ToMap();
            retVal.Add("ItemName", Name);
            retVal.Add("PT", location, TransformationType.Transformable);
            // Extra entries are appended after the fixed keys. An extra entry whose key equals a
            // fixed key would then appear twice.
            retVal.Add("Vec", direction, ScaleType.FixedSize);
            if (Map != null) {
                foreach (HsbMapEntry hme in Map) {
                    retVal.Add(hme.Clone() as HsbMapEntry);
                }
            }
            ((HsbMapEntry)retVal).Key = "ElementItem";
            return retVal;
        }

        public override object Clone() {
            ElementItem dup = new ElementItem();
            this.CopyMembersTo(dup);

            dup.Direction = Direction;
            dup.Location = Location;
            // The map is deep-copied through the entry clone, so changing the duplicate does not
            // affect the original.
            dup.Map = this.Map == null ? null : ((HsbMapEntry)Map).Clone() as HsbMap;
            dup.Name = Name;
            return dup;
        } 
        #endregion
    }
}
