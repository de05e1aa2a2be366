/*
 * Models a wall element as a four-corner outline (Point1 to Point4) plus an arrow point, kept
 * beside an inner Wall that holds the start and end points, roof and floor lines and the wall
 * coordinate system. Constructors build the Wall first, then the corners, then the arrow point,
 * then the element coordinate system, which is read from the finished corners. FromMap reads the
 * same keys that ToMap writes, and it builds a centred Wall from the corners when the map has
 * none. Moves, stretches and arrow changes update the corners and then recompute the coordinate
 * system.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using lordaLio.Collections;
using lordaLio.Geometry;

namespace lordaLio.BraneFen
{
    public abstract class ElementWall : Element, IWall
	{
		/// <summary>
		/// Corners stay Point3d.Invalid until a constructor or a map with "Pt1" sets them. Going
		/// 1→2→3→4 walks round the outline: point1–point2 and point4–point3 are the long faces,
		/// point1–point4 is the start end and point2–point3 is the end end.
		/// </summary>
		private Point3d point1 = Point3d.Invalid;
		private Point3d point2 = Point3d.Invalid;
		private Point3d point3 = Point3d.Invalid;
		private Point3d point4 = Point3d.Invalid;
        /// <summary>
        /// Sits at the midpoint of the point1–point2 face; the corners are reordered so that this
        /// face stays on the arrow's side.
        /// </summary>
        private Point3d arrowPoint;
        /// <summary>
        /// Set by both initialisers and by SetWallRoofLine; ToMap writes "SetWallRoofLine" only
        /// while it is true, and FromMap never reads it back.
        /// </summary>
        private bool setWallRoofLine;
        /// <summary>
        /// Target of all the delegating wall members at the end of the class; the map constructor
        /// does not create one, so it stays null until FromMap or a load sets it.
        /// </summary>
        private Wall wall;
        /// <summary>
        /// True only when FromMap had to build the Wall from the corners; ToMap then leaves out the
        /// nested Wall map.
        /// </summary>
        private bool doNotIncludeWall;

        /// <summary>
        /// Gives RoofCode and wall defaults so the delegating members have a target before any
        /// initialiser runs.
        /// </summary>
        internal ElementWall(Handle handle) : base(handle)
		{
            RoofCode = string.Empty;
			wall = new Wall();
        }

        /// <summary>
        /// The wall's thickness is the absolute gap between the front and back Z outlines, passed
        /// with BaseHeight; for example, front 0 and back -120 give 120.
        /// </summary>
        private void CreateWall(Point3d startPoint, Point3d endPoint, WallJustificationType justification)
        {
            double baseHeight = BaseHeight;
            double wallHeight = Math.Abs(PositionZOutlineFront - PositionZOutlineBack);
            wall = new Wall(startPoint, endPoint, baseHeight, wallHeight, justification);
		}

        /// <summary>
        /// Builds a centre-justified Wall whose start is the midpoint of the 1→4 end and whose end
        /// is the midpoint of the 2→3 end; for example, wallPoint1 (0,0,0) and wallPoint4
        /// (0,-100,0) give a start of (0,-50,0).
        /// </summary>
        private void CreateWall(Point3d wallPoint1, Point3d wallPoint2, Point3d wallPoint3, Point3d wallPoint4)
        {
            Vector3d xWallVector = wallPoint4 - wallPoint1;
            xWallVector.Length();
            Point3d startPoint = wallPoint1 + 0.5 * xWallVector;
            Vector3d yWallVector = wallPoint2 - wallPoint1;
            yWallVector.Normalize();
            Point3d postionPoint = wallPoint1 + yWallVector * yWallVector.DotProduct(xWallVector);
            xWallVector.Normalize();
            Vector3d reverseYWallVector = wallPoint3 - wallPoint2;
            reverseYWallVector.Length();
            Point3d endPoint = wallPoint2 + 0.5 * reverseYWallVector;
            reverseYWallVector.Normalize();
            CreateWall(startPoint, endPoint, WallJustificationType.Centre);
        }

        protected ElementWall(Handle handle, string code,
            Point3d wallPoint1, Point3d wallPoint2, 
            Point3d wallPoint3, Point3d wallPoint4, 
            double baseHeight, double width)
            :this(handle)
        {
            // Front at 0 and back at -width make the thickness equal to width, and
            // InitialiseWallFromPoints reads that thickness.
            BeamWidth = width;
            PositionZOutlineFront = 0;
            PositionZOutlineBack = -BeamWidth;
            InitialiseWallFromPoints(code, wallPoint1, wallPoint2, wallPoint3, wallPoint4, baseHeight, WallJustificationType.Centre);
        }

        protected ElementWall(Handle handle, string code,
            Point3d wallPoint1, Point3d wallPoint2,
            Point3d wallPoint3, Point3d wallPoint4,
            double baseHeight)
            : this(handle)
        {
            // Derives the thickness from the corners. It takes the 1→4 edge length, then removes
            // its component along the 1→2 direction. For example, point2 (1000,0,0) and point4
            // (30,-40,0) from the origin give an edge of 50 and an along-wall part of 30, so the
            // width is sqrt(2500 - 900) = 40.
            Vector3d wallVector = wallPoint4 - wallPoint1;
            double projectedWallLength = wallVector.Length();
            Vector3d wallYVector = wallPoint2 - wallPoint1;
            wallYVector.Normalize();
            double wallHeight = wallYVector.DotProduct(wallPoint4 - wallPoint1);
            BeamWidth = Math.Sqrt((projectedWallLength * projectedWallLength) - (wallHeight * wallHeight)); //pythagoras
            PositionZOutlineFront = 0;
            PositionZOutlineBack = -BeamWidth;
            InitialiseWallFromPoints(code, wallPoint1, wallPoint2, wallPoint3, wallPoint4, baseHeight, WallJustificationType.Centre);
        }

        protected ElementWall(Handle handle, string code,
            Point3d wallPoint1, Point3d wallPoint2,
            Point3d wallPoint3, Point3d wallPoint4,
            double baseHeight, ProjectInfo info)
            : this(handle)
        {
            // Runs before the outline is built, so whatever it sets is in place when
            // InitialiseWallFromPoints reads PositionZOutlineFront and PositionZOutlineBack.
            SetDefaultFromWallType(code, info);
            InitialiseWallFromPoints(code, wallPoint1, wallPoint2, wallPoint3, wallPoint4, baseHeight, WallJustificationType.Centre);
        }

        protected ElementWall(Handle handle, string code, Point3d startPoint, Point3d endPoint, double baseHeight, WallJustificationType justification, ProjectInfo info)
            : this(handle)
        {
            // Same order as above: defaults first, then the line-based outline, which also reads
            // the Z outlines.
            SetDefaultFromWallType(code, info);
            InitialiseWallFromLine(code, startPoint, endPoint, baseHeight, justification);
        }

        protected ElementWall(Handle handle, string code, Point3d startPoint, Point3d endPoint, double baseHeight, double width, WallJustificationType justification):this(handle)
        {
            BeamWidth = width;
			PositionZOutlineFront = 0;
			PositionZOutlineBack = -BeamWidth;
            InitialiseWallFromLine(code, startPoint, endPoint, baseHeight, justification);
        }

        /// <summary>
        /// Does not chain to the handle constructor, so wall and RoofCode get no defaults here.
        /// </summary>
        protected ElementWall(HsbMap map, Project parentProject) : base(map, parentProject)
		{
		}

        protected abstract void SetDefaultFromWallType(string code, ProjectInfo info);

        /// <summary>
        /// A "Mav" of 1 means the entity map sits directly under Element. Any other value means it
        /// sits under Element.Wall.Entity. These match the two layouts that ToMap writes.
        /// </summary>
        protected override void FromMap(HsbMap map)
        {
            var elementMap = map.GetMap("Element");
            if (elementMap.GetInt("Mav") == 1)
            {
                Entity.LoadEntityFromMap(elementMap.GetMap("Entity"), this, ParentProject);
            }
            else
            {
                Entity.LoadEntityFromMap(elementMap.GetValueAtPath<HsbMap>("Wall.Entity"), this, ParentProject);
            }
            InitialiseElement();
            Element.LoadElementFromMap(elementMap, this, ParentProject);
            // Reads the arrow, heights, codes and corners from the top-level map, where ToMap puts
            // them, not from the Element map.
            LoadElementWallFromMap(map, this);
            LoadWallFromMap(elementMap, this);
            // The wall is still null when the map had no "Wall" key. It is rebuilt from the loaded
            // corners and marked so that ToMap will not export it as a nested Wall.
            if (wall == null)
            {
                CreateWallFromElementWall();
                doNotIncludeWall = true;
            }
        }

        private void CreateWallFromElementWall()
        {
            CreateWall(point1, point2, point3, point4);
        }

        private static void LoadWallFromMap(HsbMap elementMap, ElementWall elementWall)
        {
            // With no "Wall" key the current wall is left untouched.
            if (!elementMap.ContainsKey("Wall"))
            {
                return;
            }
            var wallMap = elementMap.GetMap("Wall");
            // The nested Wall is read against Project.NullProject rather than ParentProject.
            Wall wall = new Wall(wallMap, Project.NullProject);
            elementWall.wall = wall;
        }

        private static void LoadElementWallFromMap(HsbMap elementMap, ElementWall elementWall)
        {
            elementWall.arrowPoint = elementMap.GetPoint3d("PtArrow");
            elementWall.BaseHeight = elementMap.GetDouble("BaseHeight");
            elementWall.RoofCode = elementMap.GetString("RoofCode");
            // CuttingType is cast straight from the stored int. MaximumHeight falls back to 0, and
            // Exposed is true only when the stored int is exactly 1.
            elementWall.CuttingType = (ElementCuttingType)elementMap.GetInt("CuttingType");
            elementWall.MaximumHeight = elementMap.Get<double>("dMaximumHeight", 0d);
            elementWall.Exposed = elementMap.Get<int>("bExposed", 0) == 1;
            // The corners are read only when "Pt1" exists, and Pt2 to Pt4 are then read without
            // checking. Otherwise the current corners are kept.
            if (elementMap.ContainsKey("Pt1"))
            {
                elementWall.Point1 = elementMap.GetPoint3d("Pt1");
                elementWall.Point2 = elementMap.GetPoint3d("Pt2");
                elementWall.Point3 = elementMap.GetPoint3d("Pt3");
                elementWall.Point4 = elementMap.GetPoint3d("Pt4");
            }
        }
        
        public bool StretchOutline14To(Plane planeToStretchTo)
        {
            // Fails for a null or invalid plane, or for a plane whose normal is perpendicular to
            // the element X axis. Such a plane is parallel to X, so lines along X would not meet
            // it.
            if (planeToStretchTo == null || planeToStretchTo.IsInvalid() || planeToStretchTo.Normal.IsPerpendicularTo(CoordSys.VecX))
            {
                return false;
            }
            // Slides the start-end corners and the wall StartPoint along the current X axis onto
            // the plane. The coordinate system is recomputed only after all three have moved.
            Point1 = new Line(point1, CoordSys.VecX).Intersect(planeToStretchTo);
            Point4 = new Line(point4, CoordSys.VecX).Intersect(planeToStretchTo);
            StartPoint = new Line(StartPoint, CoordSys.VecX).Intersect(planeToStretchTo);
            CalculateElementCoordSys();
            return true;
        }

        public bool StretchOutline23To(Plane planeToStretchTo)
        {
            if (planeToStretchTo == null || planeToStretchTo.IsInvalid() || planeToStretchTo.Normal.IsPerpendicularTo(CoordSys.VecX))
            {
                return false;
            }
            // Same as StretchOutline14To, but for the 2→3 end and the wall EndPoint.
            Point2 = new Line(point2, CoordSys.VecX).Intersect(planeToStretchTo);
            Point3 = new Line(point3, CoordSys.VecX).Intersect(planeToStretchTo);
            EndPoint = new Line(EndPoint, CoordSys.VecX).Intersect(planeToStretchTo);
            CalculateElementCoordSys();
            return true;
        }

        private void InitialiseWallFromPoints(string code, Point3d wallPoint1, Point3d wallPoint2, Point3d wallPoint3, Point3d wallPoint4, double baseHeight, WallJustificationType justification)
        {
            Code = code;
            setWallRoofLine = true;
            BaseHeight = baseHeight;
            // The Wall must exist first, because the trimming planes below are anchored on
            // wall.StartPoint and face along wall.WallCoordSys.VecY.
            CreateWall(wallPoint1, wallPoint2, wallPoint3, wallPoint4);
            Vector3d xWallVector = wallPoint4 - wallPoint1;
            Vector3d yWallVector = wallPoint2 - wallPoint1;
            yWallVector.Normalize();
            // Foot of point4 dropped onto the line through point1 along the 1→2 direction.
            Point3d postionPoint = wallPoint1 + yWallVector * yWallVector.DotProduct(xWallVector);
            xWallVector.Normalize();     
            Vector3d reverseYWallVector = wallPoint3 - wallPoint2;
            reverseYWallVector.Normalize();
            double wallWidth = Math.Abs(PositionZOutlineFront - PositionZOutlineBack);
            // Unit vector from point4 across the thickness toward the 1–2 face.
            Vector3d wallZVector = postionPoint - wallPoint4;
            wallZVector.Normalize();
            // The two planes sit half the thickness either side of the wall start. Point1 and
            // point2 slide along their end edges onto one plane, and point4 and point3 onto the
            // other, so the outline gets exactly the stored thickness.
            Plane topPlane = new Plane(wall.StartPoint + wallZVector*wallWidth/2, wall.WallCoordSys.VecY);
            point1 = new Line(wallPoint1, xWallVector).Intersect(topPlane);
            point2 = new Line(wallPoint2, reverseYWallVector).Intersect(topPlane);
            Plane bottPlane = new Plane(wall.StartPoint - wallZVector * wallWidth/2, wall.WallCoordSys.VecY);
            point4 = new Line(wallPoint4, xWallVector).Intersect(bottPlane);
            point3 = new Line(wallPoint3, reverseYWallVector).Intersect(bottPlane);
            // The arrow and then the coordinate system are derived last, from the trimmed corners.
            CalculateArrowPoint();
            CalculateElementCoordSys();
        }

        private void InitialiseWallFromLine(string code, Point3d startPoint, Point3d endPoint, double baseHeight, WallJustificationType justification)
        {
            Code = code;
            BaseHeight = baseHeight;
            setWallRoofLine = true;
            // The Wall and the corners come from the same line and justification, so they stay
            // aligned.
            CreateWall(startPoint, endPoint, justification);
            CalculateWallPoints(startPoint, endPoint, justification);
            CalculateArrowPoint();
            CalculateElementCoordSys();
        }

        private void CalculateArrowPoint()
        {
            Vector3d vecX = point4 - point1;
            vecX.Normalize();
            vecX.ProjectVector(new Plane(point1, wall.WallCoordSys.VecX));
            // The arrow is the midpoint of the point1–point2 face; for example, point1 (0,-50,0)
            // and point2 (1000,-50,0) give (500,-50,0).
            Vector3d vecY = point2 - point1;
            arrowPoint = point1+ 0.5 * vecY;
        }

        public void SetWallRoofLine()
        {
            setWallRoofLine = true;
        }

        private void CalculateWallPoints(Point3d fromPoint, Point3d toPoint, WallJustificationType justification)
        {
            double height = Math.Abs(PositionZOutlineFront - PositionZOutlineBack);
            Vector3d wallVector = toPoint - fromPoint;
            double length = wallVector.Length();
            wallVector.Normalize();
            // For a wall along +X this gives (0,-1,0), the right-hand side seen from above.
            Vector3d normalVector = wallVector.CrossProduct(Vector3d.WorldZ);//xaxis crossProduct zaxis
            Point3d pointFrom;
            switch (justification)
            {
                // With Left, the given line becomes the point4–point3 face and the wall extends
                // toward normalVector. Right is the mirror case, with the line on the
                // point1–point2 face.
                case WallJustificationType.Left:
                    pointFrom = fromPoint + normalVector * height / 2;
                    break;
                case WallJustificationType.Right:
                    pointFrom = fromPoint - normalVector * height / 2;
                    break;
                default:
                    //default is center
                    pointFrom = fromPoint;
                    break;
            }
            double zOffset= height / 2;
            // For a centred line from (0,0,0) to (1000,0,0), 100 thick, the corners are point1
            // (0,-50,0), point2 (1000,-50,0), point3 (1000,50,0) and point4 (0,50,0).
            point1 = pointFrom + normalVector * zOffset;
            point2 = pointFrom + normalVector * zOffset + wallVector * length;
            point3 = pointFrom - normalVector * zOffset + wallVector * length;
            point4 = pointFrom - normalVector * zOffset;
        }

        private void UpdateWallPoints()
        {          
            var wallVector = (Vector3d)(wall.EndPoint - wall.StartPoint);
            double length = wallVector.Length();
            wallVector.Normalize();

            Vector3d wallEdgeVector = point4 - point1;
            // Vector from the arrow to the wall's midpoint.
            Vector3d vecPointTo = wall.StartPoint + wallVector * length * 0.5 - arrowPoint;
            // Normally the 1→4 edge points from the arrow toward the middle. When it does not, or
            // the arrow is level with the middle, the corners rotate two places, so the opposite
            // face becomes point1–point2 and runs the other way.
            if (wallEdgeVector.DotProduct(vecPointTo) <= 0)
            {
                var points = new[] { point1, point2, point3, point4 };
                point1 = points[2];
                point2 = points[3];
                point3 = points[0];
                point4 = points[1];
            }
        }

        public void FlipArrow()
        {
            // Moves the arrow across the thickness by the 1→4 edge. In the centred example,
            // (500,-50,0) becomes (500,50,0), the dot product is -5000, and the corners swap so
            // that point1 is (1000,50,0).
            Vector3d wallEdgeVector = point4 - point1;
            arrowPoint += wallEdgeVector;
            UpdateWallPoints();
            CalculateElementCoordSys();
        }

        private void CalculateElementCoordSys()
        {
			Point3d newWallPoint;
			Vector3d xAxis;
            // Y is always world Z. X follows the 1→2 face, or runs reversed from point2 when the
            // corners wind clockwise as GarviNix.IsClockwise reports. Z = X × Y, so X (1,0,0)
            // gives Z (0,-1,0).
            Vector3d yAxis = Vector3d.WorldZ;
			Vector3d zAxis;
			Vector3d wallEdgeVector = point2 - point1;
            wallEdgeVector.Normalize();
            if (GarviNix.IsClockwise(new[] { point1, point2, point3, point4 }))
            {
                newWallPoint = point2;
                xAxis=-wallEdgeVector;
            }
            else
            {
                newWallPoint = point1;
                xAxis=wallEdgeVector;
            }

            zAxis = xAxis.CrossProduct(yAxis);
            // A positive front outline moves the origin back along Z by that amount; zero or
            // negative values leave it on the corner.
            if (PositionZOutlineFront > 0)
            {
                newWallPoint.TransformBy(-zAxis*PositionZOutlineFront);
            }
            CoordSys.PtOrg=newWallPoint;
            CoordSys.VecX=xAxis;
            CoordSys.VecY=yAxis;
            CoordSys.VecZ=zAxis;
        }

        /// <summary>
        /// Stored as "bExposed", 1 or 0.
        /// </summary>
        public bool Exposed { get; set; }

		public Point3d Point4 {
			get { return point4; }
			internal set { point4 = value; }
		}

		public Point3d Point3 {
			get { return point3; }
            internal set { point3 = value; }
		}

		public Point3d Point2 {
			get { return point2; }
            internal set { point2 = value; }
		}

		public Point3d Point1 {
			get { return point1; }
            internal set { point1 = value; }
        }

		public Point3d ArrowPoint {
			get { return arrowPoint; }
            internal set
            {
                // An equal value returns early, so no corner swap or recompute happens.
                if (arrowPoint.Equals(value))
                {
                    return;
                }
                // The new arrow position alone decides, through UpdateWallPoints, which face
                // becomes point1–point2.
                arrowPoint = value;
                UpdateWallPoints();
                CalculateElementCoordSys();
            }
        }

        /// <summary>
        /// Stored as "dMaximumHeight" and loaded with 0 as the fallback.
        /// </summary>
        [UnitTypeAttribute(UnitType.Length)]
        public double MaximumHeight { get; set; }

        public ElementCuttingType CuttingType { get; set; }

		public string RoofCode { get; set; }

        [UnitTypeAttribute(UnitType.Length)]
        public double BaseHeight { get; set; }

        /// <summary>
        /// Returns a closed outline of the wall face, following the floor line and then the roof
        /// line, trimmed at the wall's two ends.
        /// </summary>
        public PLine WallEnvelope()
		{
			return CreateWallEnvelope();
		}

        private PLine CreateWallEnvelope()
        {
            // Of point3 and point4, whichever lies less far along X becomes the start.
            CoordSys wallCoordSys = CoordSys;
            Point3d startWallPoint = point4;
            Point3d endWallPoint = point3;
            if (wallCoordSys.VecX.DotProduct(point4 - wallCoordSys.PtOrg) >
                wallCoordSys.VecX.DotProduct(point3 - wallCoordSys.PtOrg))
            {
                startWallPoint = point3;
                endWallPoint = point4;
            }
            PLine path = new PLine(wallCoordSys.VecZ);

            // Floor points run in increasing X and roof points in decreasing X, so the floor
            // followed by the roof traces one loop. Each line needs at least two vertices, since
            // the first step reads the second.
            PLine plFloor = FloorLine.Clone() as PLine;
            plFloor.ConvertToLineApprox(1, 100);
            var floorPoints = plFloor.VertexPoints(true).ToList();
            if (wallCoordSys.VecX.DotProduct(floorPoints.First() - wallCoordSys.PtOrg) >
                wallCoordSys.VecX.DotProduct(floorPoints.Last() - wallCoordSys.PtOrg))
            {
                floorPoints.Reverse();
            }
            for (int i = 0; i < floorPoints.Count; i++)
            {
                Point3d topPoint, bottomPoint;
                if (i == 0)
                {
                    bottomPoint = floorPoints[i];
                    topPoint = floorPoints[i + 1];
                }
                else
                {
                    bottomPoint = floorPoints[i - 1];
                    topPoint = floorPoints[i];
                }
                Point3d currentPoint = floorPoints[i];
                // A point before the start is replaced by the place where the vertical line
                // through the start meets a plane holding the neighbouring segment and VecZ. The
                // end is handled the same way, and points in between are kept as they are.
                if (wallCoordSys.VecX.DotProduct(currentPoint - startWallPoint) < 0)
                {
                    //we have a start
                    Plane startPlane = new Plane(bottomPoint, topPoint, bottomPoint + wallCoordSys.VecZ);
                    Point3d startPoint;
                    if (new Line(startWallPoint, wallCoordSys.VecY).HasIntersection(startPlane, out startPoint))
                    {
                        path.AddVertex(startPoint);
                    }
                }
                else if (wallCoordSys.VecX.DotProduct(endWallPoint - currentPoint) < 0)
                {
                    Plane endPlane = new Plane(bottomPoint, topPoint, bottomPoint + wallCoordSys.VecZ);
                    Point3d endPoint;
                    if (new Line(endWallPoint, wallCoordSys.VecY).HasIntersection(endPlane, out endPoint))
                    {
                        path.AddVertex(endPoint);
                    }
                }
                else
                {
                    path.AddVertex(currentPoint);
                }
            }
            PLine plRoof = RoofLine.Clone() as PLine;
            plRoof.ConvertToLineApprox(1, 100);

            var roofPoints = plRoof.VertexPoints(true).ToList();
            if (wallCoordSys.VecX.DotProduct(roofPoints.First() - wallCoordSys.PtOrg) < wallCoordSys.VecX.DotProduct(roofPoints.Last() - wallCoordSys.PtOrg))
            {
                roofPoints.Reverse();
            }

            for (int i = 0; i < roofPoints.Count; i++)
            {
                Point3d currentPoint = roofPoints[i];
                Point3d topPoint, bottomPoint;
                if (i == 0)
                {
                    bottomPoint = roofPoints[i];
                    topPoint = roofPoints[i + 1];
                }
                else
                {
                    bottomPoint = roofPoints[i - 1];
                    topPoint = roofPoints[i];
                }
                // The roof pass runs from end to start, so the end check comes first and the same
                // clipping applies.
                if (wallCoordSys.VecX.DotProduct(endWallPoint - currentPoint) < 0)
                {
                    Plane startPlane = new Plane(bottomPoint, topPoint, bottomPoint + wallCoordSys.VecZ);
                    Point3d startPoint;
                    if (new Line(endWallPoint, wallCoordSys.VecY).HasIntersection(startPlane, out startPoint))
                    {
                        path.AddVertex(startPoint);
                    }
                }
                else if (wallCoordSys.VecX.DotProduct(currentPoint - startWallPoint) < 0)
                {
                    Plane endPlane = new Plane(bottomPoint, topPoint, bottomPoint + wallCoordSys.VecZ);
                    Point3d endPoint;
                    if (new Line(startWallPoint, wallCoordSys.VecY).HasIntersection(endPlane, out endPoint))
                    {
                        path.AddVertex(endPoint);
                    }
                }
                else
                {
                    path.AddVertex(currentPoint);
                }
            }
            path.Close();

            // Moves the closed path along VecZ until its own origin has the same depth as
            // endWallPoint.
            double diff = wallCoordSys.VecZ.DotProduct(path.MyCoordSys().PtOrg - endWallPoint);
            path.TransformBy(-wallCoordSys.VecZ * diff);
            return path;
        }

        public override HsbMap ToMap()
		{
            HsbMap map = new HsbMap("ElementWall");
            map.UnitSystem = UnitSystem;
			map.Add(base.ToMap());
            // Top-level marker, separate from the "Mav" key set inside the Element map below.
            map.Add("MAV", 1);
            if (ParentProject.ExportConfiguration.IsEntityContentExcluded(typeof(ElementWall)))
            {
                map.Add("IgnoreContent", true);
            }
			//wallEnvelope
            if (RoofCode == "_")
            {
                // The envelope profile is exported only when RoofCode is exactly "_".
                var profile = new PlaneProfile(CoordSys);
                var pline = WallEnvelope();
                profile.Add(pline);
                profile.CoordSys.PtOrg = pline.MyCoordSys().PtOrg;
                map.Add("wallEnvelope", profile, TransformationType.Transformable);
            }
            map.Add("CuttingType", (int)CuttingType);
            map.Add("RoofCode", RoofCode, false);

            if (setWallRoofLine)
            {
                map.Add("SetWallRoofLine", 1);
            }
            map.Add("Pt1", point1, TransformationType.Transformable);
            map.Add("Pt2", point2, TransformationType.Transformable);
            map.Add("Pt3", point3, TransformationType.Transformable);
            map.Add("Pt4", point4, TransformationType.Transformable);
            map.Add("PtArrow", arrowPoint, TransformationType.Transformable);
            map.Add("BaseHeight", BaseHeight, UnitType.Length);
            map.Add("dMaximumHeight", MaximumHeight, UnitType.Length);
            map.Add("bExposed", Exposed ? 1 : 0);
            // The Element map is rearranged below so that FromMap can read either layout.
            var elementMap = map.GetMap("Element");
            // export old style map for older versions of TSL's
            if (wall != null && !doNotIncludeWall)
            {
                // Moves the entity map from Element into Element.Wall.Entity, the layout FromMap
                // reads when "Mav" is not 1.
                var wallEntityMap = elementMap.GetMap("Entity");
                elementMap.Remove(wallEntityMap);
                HsbMap wallMap = wall.ToMap();
                if (ParentProject.ExportConfiguration.IsEntityContentExcluded(typeof(Wall)))
                {
                    wallMap.Add("IgnoreContent", true);
                }
                wallMap["Entity"] = wallEntityMap;
                elementMap.Add("Wall", wallMap);
            }
            else
            {
                // Without a nested Wall, "Mav" = 1 tells FromMap to read Element.Entity.
                elementMap["Mav"] = 1;
            }

            return map;

        }

        protected void CopyMembersTo(ElementWall copy)
        {
            // A null target is ignored without error.
            if (copy == null)
            {
                return;
            }
            base.CopyMembersTo(copy);
        
            copy.arrowPoint = arrowPoint;
            copy.point1 = point1;
            copy.point2 = point2;
            copy.point3 = point3;
            copy.point4 = point4;
            copy.BaseHeight = BaseHeight;
            copy.CuttingType = CuttingType;
            copy.MaximumHeight = MaximumHeight;
            copy.RoofCode = RoofCode;
            copy.Exposed = Exposed;
            // The Wall is cloned through ICloneable, and a null wall leaves the copy's own wall in
            // place.
            ICloneable wallClone = wall;
            if (wallClone != null)
            {
                copy.wall = wallClone.Clone() as Wall;
            }
        }

        public override void TransformBy(CoordSys coordSys)
        {
            // The corners and the arrow move with the Wall, and the coordinate system is then
            // rebuilt from the moved corners. A null wall would fail here.
            base.TransformBy(coordSys);
            wall.TransformBy(coordSys);
            point1 = coordSys.TransformPoint(point1);
            point2 = coordSys.TransformPoint(point2);
            point3 = coordSys.TransformPoint(point3);
            point4 = coordSys.TransformPoint(point4);
            arrowPoint = coordSys.TransformPoint(arrowPoint);
            CalculateElementCoordSys();
        }

        public override void TransformBy(Vector3d vector)
        {
            // Same as the CoordSys overload, but for a translation.
            base.TransformBy(vector);
            wall.TransformBy(vector);
            point1 += vector;
            point2 += vector;
            point3 += vector;
            point4 += vector;
            arrowPoint += vector;
            CalculateElementCoordSys();
        }

        #region wall members

        /// <summary>
        /// These members keep no state of their own and read and write the inner Wall, so they need
        /// wall to be non-null. Setting StartPoint or EndPoint does not move the corners.
        /// </summary>
        [UnitTypeAttribute(UnitType.Length)]
        public double InstanceWidth
        {
            get { return wall.InstanceWidth; }
            set { wall.InstanceWidth = value; }
        }

        public String Description
        {
            get { return wall.Description; }
            set { wall.Description = value; }
        }

        public WallJustificationType WallJustification
        {
            get { return wall.WallJustification; }
            set { wall.WallJustification = value; }
        }

        public Point3d StartPoint
        {
            get { return wall.StartPoint; }
            set { wall.StartPoint = value; }
        }

        public Point3d EndPoint
        {
            get { return wall.EndPoint; }
            set { wall.EndPoint = value; }
        }

        public PLine BaseLine()
        {
            return wall.BaseLine();
        }
        public string StyleName
        {
            get { return wall.StyleName; }
            set
            {
                wall.StyleName = value;
            }
        }

        /// <summary>
        /// CreateWallEnvelope reads this line for the top of the envelope.
        /// </summary>
        public PLine RoofLine
        {
            get { return wall.RoofLine; }
            set
            {
                wall.RoofLine = value;
            }
        }

        /// <summary>
        /// CreateWallEnvelope reads this line for the bottom of the envelope.
        /// </summary>
        public PLine FloorLine
        {
            get { return wall.FloorLine; }
            set
            {
                wall.FloorLine = value;
            }
        }

        /// <summary>
        /// This is the Wall's own frame, separate from the element CoordSys;
        /// InitialiseWallFromPoints takes its VecY as the normal of the trimming planes.
        /// </summary>
        public CoordSys WallCoordSys
        {
            get { return wall.WallCoordSys; }
            set
            {
                wall.WallCoordSys = value;
            }
        }
        #endregion
    }
}
