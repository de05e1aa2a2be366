/*
 * Models a drill tool as a ToolEntity with depth, diameter, a vacuum flag, tool and zone indices,
 * a location point and a direction vector. It round-trips through HsbMap. FromMap loads the base
 * part from the nested "ToolEnt" map and then reads the drill's own keys from the outer map. ToMap
 * writes the drill's own values and then appends the base entity's map. Clone and both TransformBy
 * overloads always handle the location and the direction together.
 */
using lordaLio;
using lordaLio.Collections;
using lordaLio.Geometry;

namespace lordaLio.BraneFen
{
    public class DrillInElement : ToolEntity
    {
        private Point3d location;
        private Vector3d direction;

        public DrillInElement() : base()
        {
            ZoneIndex = 0;
        }
        internal DrillInElement(Handle handle) : base(handle) 
        { 
        }

        public DrillInElement(HsbMap drillMap, Project parentProject) : base(drillMap, parentProject)
        {    
        }

        /// <summary>
        /// Sets every drill property from the map's upper-case keys. Vacuum is true only when the
        /// stored integer is exactly 1, so a stored 0 or 2 both give false.
        /// </summary>
        private static void LoadDrillInElementFromMap(HsbMap drillMap, DrillInElement drill)
        {
            drill.ToolZoneIndex = drillMap.GetInt("ZONEINDEX");
            drill.ToolIndex = drillMap.GetInt("TOOLINDEX");
            drill.Depth = drillMap.GetDouble("DEPTH");
            drill.Diameter = drillMap.GetDouble("DIAMETER");
            drill.Location = drillMap.GetPoint3d("PT");
            drill.Direction = drillMap.GetVector3d("VEC");
            drill.Vacuum = drillMap.GetInt("VACUUM") == 1;
        }

        /// <summary>
        /// The base data comes from the "ToolEnt" sub-map, and only after that are the drill's own
        /// keys read from the outer map.
        /// </summary>
        protected override void FromMap(HsbMap map)
        {
            base.FromMap(map.GetMap("ToolEnt"));
            LoadDrillInElementFromMap(map, this);
        }

        public double Depth { get; set; }

        public double Diameter { get; set; }

        public bool Vacuum { get; set; }

        public Point3d Location 
        { 
            get { return location; }
            set { location = value; }
        }

        /// <summary>
        /// The point and the direction field both receive the same transform, so neither is left in
        /// the old coordinates.
        /// </summary>
        public override void TransformBy(CoordSys coordSys)
        {
            location.TransformBy(coordSys);
            direction.TransformBy(coordSys);
        }

        public override void TransformBy(Vector3d vector)
        {
            location.TransformBy(vector);
            direction.TransformBy(vector);
        }

        public Vector3d Direction
        {
            get { return direction; }
            set { direction = value; }
        }

        public int ToolIndex { get; set; }

        public int ToolZoneIndex {get; set;}

        /// <summary>
        /// CopyMembersTo fills the base members of the fresh instance, and then each drill value is
        /// copied on its own.
        /// </summary>
        public override object Clone()
        {
            DrillInElement aDrill = new DrillInElement();
            CopyMembersTo(aDrill);
            aDrill.ToolZoneIndex = ToolZoneIndex;
            aDrill.ToolIndex = ToolIndex;
            aDrill.Depth = Depth;
            aDrill.Diameter = Diameter;
            aDrill.location = location;
            aDrill.direction = direction;
            aDrill.Vacuum = Vacuum;
            return aDrill;
        }

        public override HsbMap ToMap()
        {
            HsbMap drillMap = new HsbMap();
            drillMap.UnitSystem = UnitSystem;
            drillMap.Add("MAV", 1);
            drillMap.Add("ToolIndex", ToolIndex);
            drillMap.Add("ZoneIndex", ToolZoneIndex);
            drillMap.Add("Depth", Depth);
            drillMap.Add("Diameter", Diameter);
            drillMap.Add("pt", Location );
            drillMap.Add("vec", direction);
            // Vacuum is stored as 1 or 0, which LoadDrillInElementFromMap reads back by comparing
            // with 1.
            drillMap.Add("Vacuum", Vacuum ? 1 : 0);
            // The base entity's map is nested inside this one before the key is set to
            // "DrillInElement".
            drillMap.Add(base.ToMap());
            drillMap.Key = "DrillInElement";
            return drillMap;
        }

    }
}
