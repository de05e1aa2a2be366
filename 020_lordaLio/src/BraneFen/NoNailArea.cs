using lordaLio.Collections;
using lordaLio.Geometry;

namespace lordaLio.BraneFen
{
    /// <summary>
    /// Represents an area in which no nails shall be placed.
    /// </summary>
    public class NoNailArea : ToolEntity
    {
        /// <summary>
        /// Constructs an empty instance of <see cref="NoNailArea"/>.
        /// </summary>
        public NoNailArea()
        {
            // Sets the inherited ZoneIndex to 0. The map constructor does not chain here, and
            // unlike NailLine the load does not use ZoneIndex as a fallback.
            ZoneIndex = 0;
        }

        /// <summary>
        /// Constructs an instance of <see cref="NoNailArea"/> with the specified <paramref name="handle"/>.
        /// </summary>
        /// <param name="handle">The handle to assign to the constructed instance.</param>
        /// <remarks>
        /// This constructor is intended to be used by derived classes, which must offer a public counterpart
        /// These derived classes must also override <see cref="TtPersistentElement.Id"/> 
        /// to invoke <see cref="Handle.ToId"/> of the <see cref="TtPersistentElement.Handle"/> property 
        /// they inherit from <see cref="TtPersistentElement"/>.
        /// </remarks>
        internal NoNailArea(Handle handle) : base(handle)
        {}

        /// <summary>
        /// Constructs an instance of <see cref="NoNailArea"/> from the specified <see cref="HsbMap"/>.
        /// </summary>
        public NoNailArea(HsbMap noNailAreaMap, Project parentProject) : base(noNailAreaMap, parentProject)
        {}

        /// <summary>
        /// Reads only ToolZoneIndex and the boundary contour from the outer map.
        /// </summary>
        private static void LoadNoNailAreaFromMap(HsbMap nolNailAreaMAp, NoNailArea noNailArea)
        {
            noNailArea.ToolZoneIndex = nolNailAreaMAp.GetInt("ZONEINDEX");
            noNailArea.Area = nolNailAreaMAp.GetPLine("PLAREA");
        }

        /// <summary>
        /// Reads properties from the <paramref name="map"/>.
        /// </summary>
        protected override void FromMap(HsbMap map)
        {
            // Base state comes from the nested "ToolEnt" sub-map and is read before this class's
            // own fields.
            base.FromMap(map.GetMap("ToolEnt"));
            LoadNoNailAreaFromMap(map, this);
        }

        /// <summary>
        /// Gets or sets the boundary contour for this instance of <see cref="NoNailArea"/>.
        /// </summary>
        public PLine Area { get; set; }

        /// <summary>
        /// Gets or sets the index of the tool zone this area belongs to.
        /// </summary>
        public int ToolZoneIndex { get; set; }

        /// <summary>
        /// Applies a transformation by the <paramref name="coordSys"/>
        /// </summary>
        public override void TransformBy(CoordSys coordSys)
        {
            // Both transforms move only Area, so Area must be set before either is called.
            Area.TransformBy(coordSys);
        }

        /// <summary>
        /// Applies a transformation given by the <paramref name="vector"/>
        /// </summary>
        public override void TransformBy(Vector3d vector)
        {
            Area.TransformBy(vector);
        }

        /// <summary>
        /// Creates a member-wise copy of this instance.
        /// </summary>
        public override object Clone()
        {
            NoNailArea copy = new NoNailArea();
            CopyMembersTo(copy);
            copy.ToolZoneIndex = this.ToolZoneIndex;
            // Area is cloned, not shared, so moving the copy leaves this boundary unchanged.
            copy.Area = this.Area.Clone() as PLine;
            return copy;
        }

        /// <summary>
        /// Gets a map (including children) that contains the data of this instance.
        /// </summary>
        public override HsbMap ToMap()
        {
            HsbMap noNailAreaMap = new HsbMap(MapType.Object) { UnitSystem = UnitSystem };
            noNailAreaMap.Add("MAV", 1);
            noNailAreaMap.Add("ZoneIndex", this.ToolZoneIndex);
            noNailAreaMap.Add("plArea", this.Area, TransformationType.Transformable);
            // Base data goes in as a child entry; FromMap reads base state from the "ToolEnt"
            // sub-map.
            noNailAreaMap.Add(base.ToMap());
            noNailAreaMap.Key = "NoNailArea";
            return noNailAreaMap;
        }
    }
}
