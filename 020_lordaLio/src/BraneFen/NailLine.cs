using lordaLio.Collections;
using lordaLio.Geometry;

namespace lordaLio.BraneFen
{
    /// <summary>
    /// Represents the aggregate class for a nailing operation.
    /// </summary>
    public class NailLine : ToolEntity
    {
        /// <summary>
        /// Constructs an empty instance of <see cref="NailLine"/>.
        /// </summary>
        public NailLine()
        {
            // Sets the inherited ZoneIndex, which is separate from ToolZoneIndex and serves as the
            // fallback in LoadNailLineFromMap. The map constructor does not chain to this one.
            ZoneIndex = 0;
        }

        /// <summary>
        /// Constructs an instance of <see cref="NailLine"/> with the specified parameters.
        /// </summary>
        public NailLine(PLine path, double spacing, int zoneIndex, int toolIndex) : this()
        {
            // The path is stored as passed, not copied, so later transforms on that object also
            // move this nail line.
            Path = path;
            Spacing = spacing;
            ToolZoneIndex = zoneIndex;
            ToolIndex = toolIndex;
        }

        /// <summary>
        /// Constructs an instance of <see cref="NailLine"/> with the specified <paramref name="handle"/>.
        /// </summary>
        /// <param name="handle">The handle to assign to the constructed instance.</param>
        /// <remarks>
        /// This constructor is intended to be used by derived classes, which must offer a public counterpart
        /// These derived classes must also override <see cref="TtPersistentElement.Id"/> 
        /// to invoke <see cref="Handle.ToId"/> of the <see cref="TtPersistentElement.Handle"/> property 
        /// they inherit from <see cref="TtPersistentElement"/>.
        /// </remarks>
        internal NailLine(Handle handle) : base(handle)
        {}

        /// <summary>
        /// Constructs an instance of <see cref="NailLine"/> from the specified <see cref="HsbMap"/>.
        /// </summary>
        public NailLine(HsbMap nailLineMap, Project parentProject) : base(nailLineMap, parentProject)
        {}

        /// <summary>
        /// Reads properties from the <paramref name="map"/>.
        /// </summary>
        protected override void FromMap(HsbMap map)
        {
            // Base state is read first, so the ZoneIndex fallback below sees the value as it
            // stands after base.FromMap.
            base.FromMap(map.GetMap("ToolEnt"));
            LoadNailLineFromMap(map, this);
        }

        private static void LoadNailLineFromMap(HsbMap nailLineMap, NailLine nailLine)
        {
            // Unlike the other fields, this read passes the inherited ZoneIndex as the default
            // value.
            nailLine.ToolZoneIndex = nailLineMap.Get<int>("ZONEINDEX", nailLine.ZoneIndex);
            nailLine.ToolIndex = nailLineMap.GetInt("TOOLINDEX");
            nailLine.Path = nailLineMap.GetPLine("PLPATH");
            nailLine.Spacing = nailLineMap.GetDouble("SPACING");
        }

        /// <summary>
        /// Checks if the instance is valid.
        /// </summary>
        public override bool IsValid()
        {
            // Valid only with a path and a strictly positive spacing; zero, negative and NaN
            // spacing all fail.
            return Path != null && Spacing > 0;
        }

        /// <summary>
        /// Gets or sets the contour path for this instance of <see cref="NailLine"/>.
        /// </summary>
        public PLine Path { get; set; }

        /// <summary>
        /// Gets or sets the maximum distance between (pre)drilled nail holes.
        /// </summary>
        [UnitType(UnitType.Length)]
        public double Spacing { get; set; }

        /// <summary>
        /// Gets or sets the index of the tool, that shall be used for this nail line.
        /// </summary>
        public int ToolIndex { get; set; }

        /// <summary>
        /// Gets or sets the index of the tool zone this nail line belongs to.
        /// </summary>
        public int ToolZoneIndex { get; set; }

        /// <summary>
        /// Applies a transformation by the <paramref name="coordSys"/>
        /// </summary>
        public override void TransformBy(CoordSys coordSys)
        {
            Path.TransformBy(coordSys);
        }

        /// <summary>
        /// Applies a transformation given by the <paramref name="vector"/>
        /// </summary>
        public override void TransformBy(Vector3d vector)
        {
            Path.TransformBy(vector);
        }

        /// <summary>
        /// Creates a member-wise copy of this instance.
        /// </summary>
        public override object Clone()
        {
            NailLine copy = new NailLine();
            CopyMembersTo(copy);

            copy.Spacing = this.Spacing;
            // The path is cloned so the copy can be transformed independently; Path must be set
            // before cloning.
            copy.Path = this.Path.Clone() as PLine;
            copy.ToolZoneIndex = this.ToolZoneIndex;
            copy.ToolIndex = this.ToolIndex;
            return copy;
        }

        /// <summary>
        /// Gets a map (including children) that contains the data of this instance.
        /// </summary>
        public override HsbMap ToMap()
        {
            HsbMap nailLineMap = new HsbMap(MapType.Object) { UnitSystem = UnitSystem };
            nailLineMap.Add("MAV", 1);
            nailLineMap.Add("ToolIndex", this.ToolIndex);
            nailLineMap.Add("ZoneIndex", this.ToolZoneIndex);
            // Spacing is tagged as millimetres, matching its UnitType attribute.
            nailLineMap.Add("Spacing", this.Spacing, UnitType.Length);
            nailLineMap.Add("plPath", this.Path, TransformationType.Transformable);
            nailLineMap.Add(base.ToMap());
            nailLineMap.Key = "NailLine";
            return nailLineMap;
        }
    }
}
