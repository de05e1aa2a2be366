/*
 * Places a grid as an entity with its own coordinate system and two lists of grid lines, each line
 * being an offset along the local X or Y axis with a text label. FromMap and LoadGridFromMap read
 * the coordinate system, line lists and name from a map, and ToMap writes them back along with
 * derived sizes and the base entity map. Transforms move only the coordinate system, so line
 * offsets stay relative to it. Coordinate projects a point onto the grid's axes and picks, for
 * each axis, the label of the line the point falls on or after.
 */
using lordaLio.Collections;
using lordaLio.Geometry;
using System.Linq;

namespace lordaLio.BraneFen
{
    public class Grid : Entity, ILocatable
    {
        public Grid()
            : this(Handle.NullHandle)
        {
        }

        /// <summary>
        /// These two lists are the only source of SizeX and SizeY, and Clone swaps in copies of
        /// them rather than sharing the instances.
        /// </summary>
        private GridLineCollection xIntersections = new GridLineCollection();
        private GridLineCollection yIntersections = new GridLineCollection();

        public CoordSys CoordSys { get; set; } = CoordSys.NewWorld();
        private string name = string.Empty;

        internal Grid(Handle handle)
            : base(handle)
        {
        }

        public Grid(HsbMap gridMap, Project parentProject)
            : base(gridMap, parentProject)
        {
        }

        /// <summary>
        /// The common entity members come from the nested "Entity" sub-map, while the grid-specific
        /// members are read from the top level of the same map.
        /// </summary>
        protected override void FromMap(HsbMap map)
        {
            // Call base FromMap to load the common members
            base.FromMap(map.GetMap("Entity"));
            LoadGridFromMap(map, this);
        }

        private static void LoadGridFromMap(HsbMap gridMap, Grid grid)
        {
            //Load the CoordSys
            grid.CoordSys = GarviNix.GetCoordSys(gridMap);

            //Load X Intersections
            if (gridMap.TryGetNamedMap("GridLine[]", "lineXIntersections", out HsbMap xIntersections))
            {
                // A list is cleared and refilled only when its named sub-map is present; if that
                // sub-map is absent, the lines the grid already holds are kept.
                grid.XIntersectionLines.Clear();
                foreach (HsbMap gridLineMap in xIntersections.GetEntries<HsbMap>("GridLine"))
                {
                    grid.XIntersectionLines.Add(gridLineMap.GetDouble("dOffSet"), gridLineMap.GetString("Coordinate"));
                }
            }
            //Load Y Intersections
            if (gridMap.TryGetNamedMap("GridLine[]", "lineYIntersections", out HsbMap yIntersections))
            {
                grid.YIntersectionLines.Clear();
                foreach (HsbMap gridLineMap in yIntersections.GetEntries<HsbMap>("GridLine"))
                {
                    grid.YIntersectionLines.Add(gridLineMap.GetDouble("dOffSet"), gridLineMap.GetString("Coordinate"));
                }
            }
            // A missing "Name" entry gives an empty name, and writing the field directly raises no
            // property change notification.
            grid.name = gridMap.Get<string>("Name", string.Empty);
        }

        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                // Assigning the current value returns early, so OnPropertyChanged fires only on a
                // real change.
                if (name == value)
                    return;

                name = value;
                OnPropertyChanged("Name");
            }
        }
        /// <summary>
        /// The size is the largest line offset, not the spread between lines: offsets 0, 3000 and
        /// 6000 give 6000, and a grid with no lines gives 0.0.
        /// </summary>
        public double SizeX
        {
            get
            {
                if (xIntersections.Any())
                    return xIntersections.Max(i => i.OffSet);
                else
                    return 0.0;
            }
        }
        public double SizeY
        {
            get
            {
                if (YIntersectionLines.Any())
                    return yIntersections.Max(i => i.OffSet);
                else
                    return 0.0;
            }
        }
        public GridLineCollection YIntersectionLines
        {
            get { return yIntersections; }
        }
        public GridLineCollection XIntersectionLines
        {
            get { return xIntersections; }
        }


        public override HsbMap ToMap()
        {
            HsbMap map = new HsbMap(MapType.Object);
            map.UnitSystem = this.UnitSystem;
            map.Add("MAV", 1);
            map.Add("PtOrg", CoordSys.PtOrg);
            map.Add("VecX", CoordSys.VecX);
            map.Add("VecY", CoordSys.VecY);
            map.Add("VecZ", CoordSys.VecZ);

            // Both sizes are recomputed from the current lines on every write.
            map.Add("dSizeX", SizeX, UnitType.Length);
            map.Add("dSizeY", SizeY, UnitType.Length);

            map.Add(GarviNix.WithName(xIntersections.ToMap(UnitSystem), "lineXIntersections"));
            map.Add(GarviNix.WithName(yIntersections.ToMap(UnitSystem), "lineYIntersections"));

            map.Add(base.ToMap());

            map.Add("Name", name);

            map.Key = "Grid";

            return map;
        }

        /// <inheritdoc />
        public override void TransformBy(CoordSys coordSys)
        {
            // Only the coordinate system is transformed, because the grid lines hold offsets
            // measured from it and move with it.
            base.TransformBy(coordSys);
            CoordSys.TransformBy(coordSys);
        }

        /// <inheritdoc />
        public override void TransformBy(Vector3d vector)
        {
            base.TransformBy(vector);
            CoordSys.TransformBy(vector);
        }

        public override object Clone()
        {
            // The parameterless constructor passes Handle.NullHandle, which the HandledObject
            // constructor replaces with a new Handle.
            Grid grid = new Grid();
            CopyMembersTo(grid);

            grid.name = name;
            // Copies the CoordSys, as the line lists are copied.
            grid.CoordSys = CoordSys?.Clone() as CoordSys;

            // GridLineCollection.Clone builds new GridLine objects, so editing offsets on the
            // clone leaves this grid unchanged.
            grid.xIntersections = xIntersections.Clone() as GridLineCollection;
            grid.yIntersections = yIntersections.Clone() as GridLineCollection;

            return grid;
        }

        /// <summary>
        /// Both line lists must hold at least one line, since index 0 of each is read without a
        /// check. Subtracting the origin turns the point into a vector from the grid origin, and
        /// its dot products with VecX and VecY give its position along each axis.
        /// </summary>
        public void Coordinate(Point3d point, string offlineChar, double tolerance, out string coordinateX, out string coordinateY)
        {
            Vector3d ptInWorld = (Vector3d)(point - (Vector3d)CoordSys.PtOrg);
            int index_x;
            int index_y;
            int count = XIntersectionLines.Count;

            double value = ptInWorld.DotProduct(CoordSys.VecX);
            index_x = 0;
            double smallest_value = value - (XIntersectionLines[0].OffSet - tolerance);
            for (int i = 1; i < count; i++)
            {
                double d = value - (XIntersectionLines[i].OffSet - tolerance);
                // The loop keeps the line with the smallest non-negative d, which is the nearest
                // line at or below the point plus tolerance; while the best d is still negative,
                // any larger d replaces it. Example with offsets 0, 3000 and 6000 and a tolerance
                // of 10: a value of 2995 gives d values of 3005, 5 and -2995, so the 3000 line
                // wins, because a point 5 short of it lies within tolerance. A value below every
                // offset minus tolerance picks the lowest offset.
                if (smallest_value < 0 && d > smallest_value || smallest_value >= 0 && d < smallest_value && d >= 0)
                {
                    index_x = i;
                    smallest_value = d;
                }
            }
            count = YIntersectionLines.Count;
            value = ptInWorld.DotProduct(CoordSys.VecY);
            index_y = 0;

            // Y subtracts the tolerance as X does, so the two axes settle near-boundary
            // points in the same direction.
            smallest_value = value - (YIntersectionLines[0].OffSet - tolerance);
            for (int i = 1; i < count; i++)
            {
                double d = value - (YIntersectionLines[i].OffSet - tolerance);
                // The same selection rule as for X, applied to the projection on VecY.
                if (smallest_value < 0 && d > smallest_value || smallest_value >= 0 && d < smallest_value && d >= 0)
                {
                    index_y = i;
                    smallest_value = d;
                }
            }
            coordinateX = string.Empty;
            coordinateY = string.Empty;

            // With a null or empty offlineChar, the plain labels of the chosen lines are returned.
            // Otherwise a label is prefixed with offlineChar when the point lies farther than
            // tolerance from a chosen line.
            if (!string.IsNullOrEmpty(offlineChar))
            {
                if (System.Math.Abs(ptInWorld.DotProduct(CoordSys.VecX) - XIntersectionLines[index_x].OffSet) > tolerance)
                {
                    coordinateY = coordinateY + offlineChar;
                }
                coordinateY = coordinateY + YIntersectionLines[index_y].Coordinate;

                if (System.Math.Abs(ptInWorld.DotProduct(CoordSys.VecY) - YIntersectionLines[index_y].OffSet) > tolerance)
                {
                    coordinateX = coordinateX + offlineChar;
                }
                coordinateX = coordinateX + XIntersectionLines[index_x].Coordinate;
            }
            else
            {
                coordinateY = YIntersectionLines[index_y].Coordinate;
                coordinateX = XIntersectionLines[index_x].Coordinate;
            }
        }
    }
}
