using lordaLio.Collections;
using lordaLio.Geometry;

namespace lordaLio.BraneFen
{
    /// <summary>
    /// Represents the aggregate class for a milling operation.
    /// </summary>
    public class MillLine : ToolEntity
    {
        /// <summary>
        /// Constructs an empty instance of <see cref="MillLine"/>.
        /// </summary>
        public MillLine() : this(Handle.NullHandle)
        { }

        /// <summary>
        /// Constructs an instance of <see cref="MillLine"/> with the specified <paramref name="handle"/>.
        /// </summary>
        /// <param name="handle">The handle to assign to the constructed instance.</param>
        /// <remarks>
        /// This constructor is intended to be used by derived classes, which must offer a public counterpart
        /// These derived classes must also override <see cref="TtPersistentElement.Id"/> 
        /// to invoke <see cref="Handle.ToId"/> of the <see cref="TtPersistentElement.Handle"/> property 
        /// they inherit from <see cref="TtPersistentElement"/>.
        /// </remarks>
        internal MillLine(Handle handle) : base(handle)
        {}

        /// <summary>
        /// Constructs an instance of <see cref="MillLine"/> from the specified <see cref="HsbMap"/>.
        /// </summary>
        public MillLine(HsbMap millLineMap, Project parentProject) : base(millLineMap, parentProject)
        {}

        /// <summary>
        /// Reads properties from the <paramref name="map"/>.
        /// </summary>
        protected override void FromMap(HsbMap map)
        {
            // Base state comes from the nested "ToolEnt" sub-map and is read before this class's
            // own fields, which sit in the outer map.
            base.FromMap(map.GetMap("ToolEnt"));
            LoadMillLineFromMap(map, this);
        }

        private static void LoadMillLineFromMap(HsbMap millLineMap, MillLine millLine)
        {
            millLine.ToolZoneIndex = millLineMap.GetInt("ZONEINDEX");
            millLine.ToolIndex = millLineMap.GetInt("TOOLINDEX");
            millLine.Depth = millLineMap.GetDouble("DEPTH");
            // Codes 0, 1 and 2 map to Left, Right and Centre; any other stored value gives None.
            switch (millLineMap.GetInt("SIDERIGHT"))
            {
                case 0: millLine.Side = ToolSide.Left; break;
                case 1: millLine.Side = ToolSide.Right; break;
                case 2: millLine.Side = ToolSide.Centre; break;
                default: millLine.Side = ToolSide.None; break;
            }
            // Only 1 means WithCourse; every other stored value reads as AgainstCourse. OverShoot
            // and Vacuum likewise become true only for 1.
            millLine.Direction = millLineMap.GetInt("TURNINGDIRECTIONWITH") == 1 ? TurningDirection.WithCourse : TurningDirection.AgainstCourse;
            millLine.OverShoot = millLineMap.GetInt("OVERSHOOT") == 1;
            millLine.Vacuum = millLineMap.GetInt("VACUUM")==1;
            millLine.Path = millLineMap.GetPLine("PLPATH");
        }

        /// <summary>
        /// Gets or sets the index of the tool. Note this may not be persistent.
        /// </summary>
        public int ToolIndex { get; set; }

        /// <summary>
        /// Gets or sets the index of the tool zone this ToolLine belongs to.
        /// </summary>
        public int ToolZoneIndex { get; set; }

        /// <summary>
        /// Gets or sets the depth for this tool line.
        /// </summary>
        [UnitType(UnitType.Length)]
        public double Depth { get; set; }

        /// <summary>
        /// Gets or sets the side, where this tool applies.
        /// </summary>
        public ToolSide Side { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this tool shall operate beyond the end of the path.
        /// </summary>
        public bool OverShoot { get; set; }

        /// <summary>
        /// Gets or sets the contour path for this instance of <see cref="MillLine"/>.
        /// </summary>
        public PLine Path { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the Vacuum operation is turned on, otherwise <c>false</c>.
        /// </summary>
        public bool Vacuum { get; set; }

        /// <summary>
        /// Gets or sets the direction for the milling operation.
        /// </summary>
        public TurningDirection Direction { get; set; }

        /// <summary>
        /// Swaps the side.
        /// </summary>
        public void SwapSide()
        {
            // Centre and None have no opposite side and stay unchanged.
            switch (Side)
            {
                case ToolSide.Left:
                    Side = ToolSide.Right;
                    break;

                case ToolSide.Right:
                    Side = ToolSide.Left;
                    break;
            }
        }
        /// <summary>
        /// Applies a transformation by the <paramref name="coordSys"/>
        /// </summary>
        public override void TransformBy(CoordSys coordSys)
        {
            // Both transforms act on Path alone, so Path must be set before either is called.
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
            // The copy starts with Handle.NullHandle from the parameterless constructor; base
            // members are then copied onto it.
            MillLine copy = new MillLine();
            CopyMembersTo(copy);

            copy.ToolIndex = this.ToolIndex;
            copy.ToolZoneIndex = this.ToolZoneIndex;
            copy.Depth = this.Depth;
            copy.Side = this.Side;
            copy.Direction = this.Direction;
            copy.OverShoot = this.OverShoot;
            copy.Vacuum = this.Vacuum;
            // Path is cloned rather than shared, so transforming the copy leaves this instance's
            // path where it is. Path must not be null here.
            copy.Path = this.Path.Clone() as PLine;
            return copy;
        }

        /// <summary>
        /// Gets a map (including children) that contains the data of this instance.
        /// </summary>
        public override HsbMap ToMap()
        {
            HsbMap millLineMap = new HsbMap(MapType.Object) { UnitSystem = UnitSystem };
            millLineMap.Add("MAV", 1);
            millLineMap.Add("ToolIndex", this.ToolIndex);
            millLineMap.Add("ZoneIndex", this.ToolZoneIndex);
            millLineMap.Add("Depth", this.Depth, UnitType.Length);
            // Right is written as 1 and Centre as 2; Left and None are written as 0.
            millLineMap.Add("SideRight", this.Side == ToolSide.Right ? 1 : this.Side == ToolSide.Centre ? 2 : 0);
            // Any direction other than AgainstCourse is written as 1, which FromMap reads back as
            // WithCourse.
            millLineMap.Add("TurningDirectionWith", this.Direction != TurningDirection.AgainstCourse ? 1 : 0);
            millLineMap.Add("OverShoot", this.OverShoot ? 1 : 0);
            millLineMap.Add("Vacuum", this.Vacuum ? 1 : 0);
            millLineMap.Add("plPath", this.Path, TransformationType.Transformable);
            // The base map is added as a child entry, while FromMap reads base state from the
            // "ToolEnt" sub-map.
            millLineMap.Add(base.ToMap());
            millLineMap.Key = "MillLine";
            return millLineMap;
        }
    }
}
