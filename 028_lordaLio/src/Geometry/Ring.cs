using System;
using System.Collections.Generic;
using System.Linq;

namespace lordaLio.Geometry
{
    /// <summary>
    /// Ring is a closed 2d or 3d outline of vertex<br></br> 
    /// </summary>
    [Serializable]
    [Versioning("Diabolo", "2.0.0.3", Tested = true, LastModified = "", Url = "www.vendor.example", Contact = "")]
    public class Ring : ICloneable, ITransformable
    {
        /// <summary>
        /// Result type of PointInRing
        /// </summary>
        public enum PointInRingType
        {
            /// <summary>Point is inside the ring</summary>
            InRing,
            /// <summary>Point is outside the ring</summary>
            OutsideRing,
            /// <summary>Point is on the ring</summary>
            OnRing,
            /// <summary>Point is position relativ to ring could not be determined</summary>
            NotDefined,
        };

        /// <summary>
        /// Kept non-null. The setter and every constructor except the copy constructor replace null
        /// with an empty PLine.
        /// </summary>
        private PLine pline;

        private void CheckPrivateDataMembers()
        {
            if (pline == null)
                pline = new PLine();
        }

        /// <summary>
        /// Copy construct Ring with pline
        /// </summary>
        /// <param name="pline">Boundary pline</param>
        /// <exception cref="NullReferenceException">Raised if input is null</exception>
        public Ring(PLine pline)
        {
            if (pline == null)
                throw new NullReferenceException($"Cannot construct {typeof(Ring).Name} with null {typeof(PLine).Name}");

            // The input is cloned, so later changes to the caller's pline do not affect this ring.
            this.pline = pline.Clone() as PLine;
            CheckPrivateDataMembers();
        }

        /// <summary>
        /// Constructs Ring with Collection of Points
        /// </summary>
        /// <param name="pointList">Collection of Points</param>
        /// <param name="bulgeList">Collection of Double Values</param>
        /// <param name="vecNormal">The Normal off the Ring</param>
        /// <exception cref="NullReferenceException">Raised if pointList is null</exception>
        public Ring(Point3dCollection pointList, DoubleCollection bulgeList, Vector3d vecNormal)
        {
            if (pointList == null)
                throw new NullReferenceException($"Cannot construct {typeof(Ring).Name} with null pointlist");

            pline = new PLine(pointList, bulgeList, vecNormal);
            CheckPrivateDataMembers();
        }

        /// <summary>
        /// Constructs Ring with Collection of Points
        /// </summary>
        /// <param name="pointList">Collection of Points</param>
        /// <exception cref="NullReferenceException">Raised if pointList is null</exception>
        public Ring(Point3dCollection pointList)
        {
            if (pointList == null)
                throw new NullReferenceException($"Cannot construct {typeof(Ring).Name} with null pointlist");

            DoubleCollection bulgeList = null;
            // The normal is derived from the points instead of being supplied.
            Vector3d vecNormal = pointList.CounterClockwiseNormalOfPolygon();
            pline = new PLine(pointList, bulgeList, vecNormal);
            CheckPrivateDataMembers();
        }

        /// <summary>
        /// Default Constructor for Ring
        /// </summary>
        public Ring()
        {
            CheckPrivateDataMembers();
        }

        /// <summary>
        /// Copy Constructor for Ring
        /// </summary>
        /// <param name="other">Ring with Values for the new Ring</param>
        /// <exception cref="NullReferenceException">Raised if other is null</exception>
        public Ring(Ring other)
        {
            if (other == null)
                throw new NullReferenceException("Cannot copy construct Ring with null");

            pline = other.pline.Clone() as PLine;
        }

        /// <summary>
        /// The boundary pline. In case of a region opening a void is create so it's Ring.IsClosed is always false
        /// </summary>
        public PLine PLine
        {
            get => pline;
            set
            {
                // Unlike the constructor, the setter stores the given pline without cloning it. A
                // null value becomes an empty PLine.
                pline = value;
                CheckPrivateDataMembers();
            }
        }

        /// <summary>
        /// Identify Ring as an Opening if believed pline is Void
        /// </summary>
        public bool IsOpening => pline.IsVoid;

        /// <summary>
        /// Checks if pline is Invalid
        /// </summary>
        public bool IsInvalid()
        {
            return pline.IsInvalid();
        }

        /// <summary>
        /// Transforms this Instance from CsFrom to CsTo
        /// </summary>
        /// <param name="csTrans">Information</param>
        public void TransformBy(CoordSys csTrans)
        {
            // A null transformation leaves the ring unchanged.
            if (csTrans == null)
                return;

            pline.TransformBy(csTrans);
        }

        /// <summary>
        /// Transforms this Instance by a translation Vector
        /// </summary>
        /// <param name="vecTranslate">Translation Vector</param>
        public void TransformBy(Vector3d vecTranslate)
        {
            pline.TransformBy(vecTranslate);
        }

        /// <summary>
        /// Returns ring data
        /// </summary>
        public override string ToString()
        {
            return "Ring(IsOpening(" + IsOpening.ToString() + ")," + pline.ToString() + ")";
        }

        /// <summary>
        /// Create a Clone for Deep Copy
        /// </summary>
        /// <returns>A Deep Copy of this Ring</returns>
        public object Clone()
        {
            return new Ring(this);
        }

        /// <summary>
        /// Tests for equals this instance with other
        /// if other is not a RingClass return false.
        /// </summary>
        /// <param name="obj">object to test</param>
        public override bool Equals(object obj)
        {
            return Equals(obj, Tolerance.TheGlobal);
        }

        /// <summary>
        /// Tests for equals this instance with other
        /// if other is not a RingClass return false.
        /// </summary>
        /// <param name="obj">object to test</param>
        /// <param name="tol">Tolerance for precision</param>
        public bool Equals(object obj, Tolerance tol)
        {
            if (!(obj is Ring other))
                return false;

            return pline.Equals((object)other.pline, tol);
        }

        /// <summary>
        /// Determines whether two Ring instances are equal.<br></br>
        /// Supported is also the comparison Ring with null.
        /// </summary>
        public static bool operator ==(Ring entry1, Ring entry2)
        {
            // The casts to object compare references and avoid calling this operator recursively.
            if (((object)entry1 == null) && ((object)entry2 == null))
            {
                return true;
            }

            if (((object)entry1 == null) || ((object)entry2 == null))
                return false;

            return (entry1.Equals(entry2));
        }

        /// <summary>
        /// Determines whether two Ring instances are not equal.
        /// </summary>
        public static bool operator !=(Ring entry1, Ring entry2)
        {
            return !(entry1 == entry2);
        }

        /// <summary>
        /// Returns the HashCode for this Ring
        /// </summary>
        /// <returns>The HashCode for this Ring</returns>
        public override int GetHashCode()
        {
            return pline.GetHashCode();
        }

        /// <summary>
        /// Is ring in plane clockwise
        /// </summary>
        /// <returns>True if clockwise</returns>
        public bool IsClockWise()
        {
            // A degenerate ring with zero area reports false.
            return ClockWiseArea() > 0;
        }

        /// <summary>
        /// Get the clockwise area of ring (can be negative)
        /// </summary>
        /// <returns>clockwise area of ring</returns>
        public double ClockWiseArea()
        {
            return ClockWiseArea(pline);
        }

        /// <summary>
        /// Get the clockwise area of pline (can be negative)
        /// </summary>
        /// <param name="pline">The pline whose area is to be measured.</param>
        /// <returns>clockwise area of pline</returns>
        public static double ClockWiseArea(PLine pline)
        {
            // With fewer than two vertices there is no outline, and the area is 0.
            if (pline.GetVertexPoints.Count < 2)
                return 0;
            CoordSys csToLocal = pline.MyCoordSys().Inverse();
            List<PLineSegment2d> lstSegs = pline.Segments2d(csToLocal, true);
            double dArea = 0;
            foreach (PLineSegment2d seg in lstSegs)
            {
                // Trapezoid term of the chord. For the square (0,0),(1,0),(1,1),(0,1) only the
                // edge (1,1)->(0,1) contributes: 0.5*2*(-1) = -1. Counterclockwise order is
                // therefore negative and clockwise positive.
                dArea += 0.5 * (seg.PtStart.Y + seg.PtEnd.Y) * (seg.PtEnd.X - seg.PtStart.X);
                // Each segment's own Area() is added on top of its chord term.
                dArea += seg.Area();
            }
            return dArea;
        }

        /// <summary>
        /// The area of this ring without direction.
        /// </summary>
        /// <returns>The area of this ring.</returns>
        public double Area()
        {
            return Math.Abs(ClockWiseArea());
        }

        /// <summary>
        /// The length of this boundary.
        /// </summary>
        /// <returns>The length of the contour defined by the boundary.</returns>
        public double Length()
        {
            // With fewer than two vertices there is no outline, and the length is 0.
            if (pline.GetVertexPoints.Count < 2)
                return 0;

            CoordSys csToLocal = pline.MyCoordSys().Inverse();
            List<PLineSegment2d> lstSegs = pline.Segments2d(csToLocal, true);
            double dLength = 0;

            foreach (PLineSegment2d seg in lstSegs)
                dLength += seg.Length();

            return dLength;
        }

        /// <summary>
        /// Check if point is in or outside of ring<br></br>
        /// </summary>
        /// <param name="pt">point to check</param>
        public PointInRingType PointInRing(Point3d pt)
        {
            return PointInRing(pt, Tolerance.TheGlobal.EqualPoint);
        }

        /// <summary>
        /// Check if point is in or outside of ring<br></br>
        /// </summary>
        /// <param name="pt">point to check</param>
        /// <param name="dTol">tolerance for point on ring</param>
        public PointInRingType PointInRing(Point3d pt, double dTol)
        {
            // An empty ring has no plane to test in.
            if (pline.GetVertexPoints.Count == 0)
                return PointInRingType.NotDefined;

            var pntsAll = pline.GetVertexPoints;
            // The test runs in the plane through the first vertex with the pline normal. A point
            // off that plane is judged by its projection.
            Plane plnInRing = new Plane(pntsAll[0], pline.Normal());
            Point3d ptProj = plnInRing.ClosestPointTo(pt);
            Point3d ptOn = ClosestPointTo(ptProj);
            // Points on the boundary are caught before ray casting. Otherwise a ray starting on an
            // edge would give an unreliable count.
            if (ptOn.Equals(ptProj, dTol))
                return PointInRingType.OnRing;

            CoordSys csToInRing = pline.MyCoordSys();
            var csToPlane = csToInRing.Inverse();
            List<PLineSegment2d> lstInRingSegs = pline.Segments2d(csToPlane, true);

            Vector3d vecDir = plnInRing.Normal.APerpendicularOne();
            // Rays are cast from the projected point at successive angles until one gives a parity
            // that can be trusted. If a full turn never gives one, the result is NotDefined.
            for (double dA = 0; dA < Math.PI * 2; dA += 0.6000441968356505)
            {
                Vector3d vecDirTemp = vecDir.RotateBy(dA, plnInRing.Normal);
                var pts = PLine.IntersectPointsWithLocalListAlongLength(ptProj, vecDirTemp, csToInRing, csToPlane, 
                    lstInRingSegs, pline.GetVertexPoints, true);
                // A ray with no hits at all, or no hits on one side of the point, cannot be
                // enclosed by the outline, so the point is outside.
                if (pts.Count == 0)
                    return PointInRingType.OutsideRing;

                var ptsPos = pts.Where(p =>
                {
                    Vector3d vecPtPos = p - ptProj;
                    double dDistAlong = vecDirTemp.DotProduct(vecPtPos);
                    return dDistAlong > 0;
                }).ToList();
                if (ptsPos.Count == 0)
                    return PointInRingType.OutsideRing;

                var ptsNeg = pts.Where(p =>
                {
                    Vector3d vecPtPos = p - ptProj;
                    double dDistAlong = vecDirTemp.DotProduct(vecPtPos);
                    return dDistAlong < 0;
                }).ToList();
                if (ptsNeg.Count == 0)
                    return PointInRingType.OutsideRing;

                // A hit that coincides with a vertex can be reported more than once, which would
                // spoil the parity. So the count on one side is used only when none of its hits is
                // a vertex. Otherwise the opposite side is tried, and then the next angle.
                if (ptsPos.All(p => !pntsAll.Contains(p))) //may have used a vertex
                {
                    if (ptsPos.Count % 2 != 0)//odd
                        return PointInRingType.InRing;
                    else//even
                        return PointInRingType.OutsideRing;
                }
                if (ptsNeg.All(p => !pntsAll.Contains(p))) //may have used a vertex
                {
                    if (ptsNeg.Count % 2 != 0)//odd
                        return PointInRingType.InRing;
                    else//even
                        return PointInRingType.OutsideRing;
                }
            }
            return PointInRingType.NotDefined;
        }


        /// <summary>
        /// Closest Point to the Outline of this Ring
        /// </summary>
        /// <param name="ptOther">Point used for search</param>
        public Point3d ClosestPointTo(Point3d ptOther)
        {
            // An empty ring has no closest point, and Point3d.Invalid is returned.
            if (pline.GetVertexPoints.Count == 0)
                return Point3d.Invalid;
            Point3d ptClosestOnPline = pline.ClosestPointTo(ptOther);
            if (ptClosestOnPline.IsInvalid())
                return Point3d.Invalid;
            // A closed pline already includes its closing segment, so its closest point stands.
            if (pline.IsClosed())
                return ptClosestOnPline;
            Point3dCollection pntsAll = pline.GetVertexPoints;
            Plane plane = new Plane(pntsAll[0], pline.Normal());
            Point3d ptProjToPlane = plane.ClosestPointTo(ptOther);

            // Squared distances are enough for comparison and avoid square roots.
            double dMinDist = ptClosestOnPline.DistanceToSquared(ptProjToPlane);

            // An open pline is still treated as a closed outline. The straight segment from the
            // last vertex back to the first is checked as well, and the nearer point wins.
            LineSeg segToCheck = new LineSeg(pntsAll[pntsAll.Count - 1], pntsAll[0]);
            Point3d ptCheck = segToCheck.ClosestPointTo(ptProjToPlane);
            if (!ptCheck.IsInvalid())
            {
                double dDistCheck = ptCheck.DistanceToSquared(ptProjToPlane);
                if (dMinDist > dDistCheck)
                {
                    dMinDist = dDistCheck;
                    ptClosestOnPline = ptCheck;
                }
            }

            return ptClosestOnPline;
        }

        /// <summary>
        /// gets the intersection of the line and ring. 
        /// </summary>
        /// <param name="ptLineO">Origin point of the line. This point is also projected into the plane of the ring defined by the first pline point of the ring and Ring.Normal.</param>
        /// <param name="vecLineO">Direction of the line. The line is projected into the plane of the ring defined by the first pline point of the ring and Ring.Normal.</param>
        /// <returns>All intersections of the line with the ring. Multiple points can come from the same vertex.</returns>
        public Point3dCollection IntersectPoints(Point3d ptLineO, Vector3d vecLineO)
        {
            CoordSys csToWorld = pline.MyCoordSys();
            CoordSys csToPlane = csToWorld.Inverse();
            List<PLineSegment2d> lstSegs = pline.Segments2d(csToPlane, true);
            return PLine.IntersectPointsWithLocalList(ptLineO, vecLineO, csToWorld, csToPlane, lstSegs, pline.GetVertexPoints);
        }

        /// <summary>
        /// gets the intersection of the line and ring. 
        /// </summary>
        /// <param name="segArg">Segment of the line clamping the infinite line in world coordinates.<br></br> This segment is also projected into the plane of the ring defined by the first pline point of the ring and Ring.Normal.</param>
        /// <returns>All intersections of the line with the ring. Multiple points can come from the same vertex.</returns>
        public Point3dCollection IntersectPoints(LineSeg segArg)
        {
            CoordSys csToWorld = pline.MyCoordSys();
            CoordSys csToPlane = csToWorld.Inverse();
            return IntersectPointsInternal(segArg, csToWorld, csToPlane);
        }

        /// <summary>
        /// Takes coordinate systems the caller has already computed, so they are not derived again
        /// from the pline.
        /// </summary>
        internal Point3dCollection IntersectPointsInternal(LineSeg segArg, CoordSys csToWorld, CoordSys csToPlane)
        {
            List<PLineSegment2d> lstSegs = pline.Segments2d(csToPlane, true);
            return PLine.IntersectPointsWithLocalList(segArg, csToWorld, csToPlane, lstSegs, pline.GetVertexPoints);
        }

        /// <summary>
        /// gets the intersection of the line and ring. 
        /// </summary>
        /// <param name="line">Line to intersect with. Line is projected into the plane of the ring defined by the first pline point of the ring and Ring.Normal.</param>
        /// <returns>All intersections of the line with the ring. Multiple points can come from the same vertex.</returns>
        public Point3dCollection IntersectPoints(Line line)
        {
            return IntersectPoints(line.PtOrg, line.VecX);
        }

        /// <summary>
        /// gets the intersection of the plane and ring.
        /// </summary>
        /// <param name="plane">Plane to intersect with. The plane is projected into the plane of the ring defined by the first pline point of the ring and Ring.Normal.</param>
        /// <returns>All intersections of the line with the ring. Multiple points can come from the same vertex.</returns>
        public Point3dCollection IntersectPoints(Plane plane)
        {
            // An empty ring has no plane, so the result is empty.
            if (pline.GetVertexPoints.Count == 0)
                return new Point3dCollection();
            Plane thisPlane = new Plane(pline.GetVertexPoints[0], pline.Normal());
            // If the planes do not intersect, for example when they are parallel, the result is
            // empty.
            if (!plane.HasIntersection(thisPlane, out Line line))
                return new Point3dCollection();
            return IntersectPoints(line);
        }

        /// <summary>
        /// The local world extent of this boundary given local world defined by csToPlane
        /// If the pline is not closed then the local world after projection includes the segment between pline end and start.
        /// </summary>
        /// <param name="csToPlane">The csToPlane of plane.</param>
        /// <returns>The invalid local world extent if the extent is invalid. Otherwise the valid local world extent defined by the boundary and its local world.</returns>
        public PLineSegment2d ExtentInLocalWorld(CoordSys csToPlane)
        {
            var seg2d = pline.ExtentInLocalWorld(csToPlane);

            if (seg2d.IsInvalid())
                return seg2d;

            // An open pline's extent is widened by both ends of its closing segment, to match the
            // closed outline the ring represents.
            if (pline.IsClosed())
                return seg2d;

            var segClosedAside = pline.Segment2dToClose(csToPlane);
            seg2d.AddPointToExtent(segClosedAside.PtStart);
            seg2d.AddPointToExtent(segClosedAside.PtEnd);

            return seg2d;
        }

        /// <summary>
        /// Plane profile region object can be seen to include single outer boundary with several inner boundaries.<br></br>
        /// When such an object should be turned into a shape type that only supports 1 boundary with no voids. This function
        /// can be used to take the To outer boundary rngsOtherA defined in same local world as this outer boundary in one ring.
        /// only support output of one outer edge and one or more inner raw edges where all interior rays starts before dx>=0 from one of the inner edges.
        /// </summary>
        /// <param name="rngsOtherA">The other outer boundaries to be combined with this one.</param>
        /// <param name="csToWorld">The local world to world.</param>
        /// <param name="csToPlane">The inverse of csToWorld.</param>
        /// <param name="potentialBridgeSegments">Potential segments between rings going into them both.<br></br>
        /// if null, no potential bridge segments are specified.</param>
        /// <returns>A ring representing </returns>
        public Ring CombinedIntoSingleRing(IEnumerable<PLine> rngsOtherA, CoordSys csToWorld, CoordSys csToPlane, IList<LineSeg> potentialBridgeSegments = null)
        {
            // Without other outlines, the result is a copy of this ring.
            if (rngsOtherA == null)
                return Clone() as Ring;

            var rngsOther = rngsOtherA.ToList();

            // All outlines are brought into the same local plane given by csToPlane before
            // combining.
            List<PLineSegment2d> lstSgesThis = pline.Segments2d(csToPlane, true);
            var lstContainedRingSegs= new List<List<PLineSegment2d>>(rngsOther.Count);
            foreach (var ring in rngsOther)
            {
                List<PLineSegment2d> lstSegs = ring.Segments2d(csToPlane, true);
                lstContainedRingSegs.Add(lstSegs);
            }
            List<PLineSegment2d> lstResRings;
            if (potentialBridgeSegments == null)
                lstResRings = PLineSegment2d.CombinedIntoOneList(lstSgesThis, lstContainedRingSegs);
            else
            {
                // Bridge candidates are mapped into the same local plane and reduced to 2d.
                var potentialBridgeSegments2d = potentialBridgeSegments.Select(ls => 
                    new PLineSegment2d(csToPlane.TransformPoint(ls.PtStart).As2d(), csToPlane.TransformPoint(ls.PtEnd).As2d() ) ).ToList();

                lstResRings = PLineSegment2d.CombinedIntoOneListGivenPotentialBridgeEdges(  lstSgesThis, lstContainedRingSegs, potentialBridgeSegments2d);
            }

            // Null means the outlines could not be combined into one list.
            if (lstResRings == null)
                return null;

            // The merged segments are mapped back to world through csToWorld.
            return new Ring
            {
                PLine = new PLine(lstResRings, csToWorld)
            };
        }

        /// <summary>
        /// Create new rectangle ring <br></br>
        /// </summary>
        /// <param name="segDiagonal">A diagonal for the rectangle. Points in segment defines corners not lying along vecX and vecY.</param>
        /// <param name="vecX">Direction for the width.</param>
        /// <param name="vecY">Direction for the height.</param>
        /// <returns>new ring given input or null</returns>
        public static Ring NewRectangle(LineSeg segDiagonal, Vector3d vecX, Vector3d vecY)
        {
            // Null is returned for a missing diagonal or for zero, invalid or parallel directions,
            // since no rectangle plane can be formed.
            if (segDiagonal == null ||
                vecX.IsZeroLength() || vecX.IsInvalid() ||
                vecY.IsZeroLength() || vecY.IsInvalid() ||
                vecX.IsParallelTo(vecY))
                return null;
            // The normal is vecX x vecY, so the corners run from vecX towards vecY about vecZ.
            Vector3d vecZ = vecX.CrossProduct(vecY).Normalized();
            vecX.Normalize();
            vecY.Normalize();
            Vector3d vecDiagonal = segDiagonal.PtEnd - segDiagonal.PtStart;
            // Side lengths are the diagonal's components along the unit directions. For a diagonal
            // from (0,0,0) to (3,2,0) with vecX=(1,0,0) and vecY=(0,1,0), this gives 3 and 2. The
            // corners are then (0,0),(3,0),(3,2),(0,2),(0,0).
            double dDist2Pts = vecX.DotProduct(vecDiagonal);
            double dDist3Pts = vecY.DotProduct(vecDiagonal);
            var pts3d = new Point3dCollection(5) { segDiagonal.PtStart};
            pts3d.Add(pts3d[0] + dDist2Pts * vecX);
            // This corner reaches PtEnd only when vecX and vecY are perpendicular and the diagonal
            // lies in their plane.
            pts3d.Add(pts3d[1] + dDist3Pts * vecY);
            pts3d.Add(pts3d[2] - dDist2Pts * vecX);
            // The first corner is repeated to close the outline.
            pts3d.Add(pts3d[0]);
            DoubleCollection dbllst = null;
            return new Ring(pts3d, dbllst, vecZ);
        }

        /// <summary>
        /// Create new circle Ring <br></br>
        /// </summary>
        /// <param name="ptCen">The center of the circle.</param>
        /// <param name="vecNormal">The normal of the ring and circle.</param>
        /// <param name="dRadius">The radius of the circle</param>
        /// <returns>new ring given input or null</returns>
        public static Ring NewCircle(Point3d ptCen, Vector3d vecNormal, double dRadius)
        {
            // A zero radius is rejected, but a negative radius is not. A negative radius swaps pt2
            // and pt3.
            if (ptCen.IsInvalid() || vecNormal.IsInvalid() || vecNormal.IsZeroLength() || Tolerance.IsValueZeroDouble(dRadius))
                return null;
            Vector3d vecDir = vecNormal.APerpendicularOne();
            vecDir.Normalize();
            // The two vertices lie opposite each other on the circle. For centre (0,0,0), radius 2
            // and direction (1,0,0), they are (2,0,0) and (-2,0,0).
            Point3d pt2 = ptCen + dRadius * vecDir;
            Point3d pt3 = ptCen - dRadius * vecDir;
            var pts3d = new Point3dCollection(3);
            pts3d.Add(pt2);
            pts3d.Add(pt3);
            pts3d.Add(pt2);
            // Each of the two segments gets bulge 1. The trailing 0 belongs to the repeated
            // closing vertex.
            var bulges = new DoubleCollection(3) { 1, 1, 0};
            return new Ring(pts3d, bulges, vecNormal);
        }

        /// <summary>
        /// Calculates convex hull in 2d of the vertexes in pts<br></br>
        /// See http://en.wikipedia.org/wiki/Graham_scan<br></br>
        /// Code based (and extended to work with pt Z coordinates) on http://www.codeproject.com/Articles/1210225/Fast-and-improved-D-convex-hull-algorithm-and-its
        /// </summary>
        /// <param name="pts">Input points</param>
        /// <param name="vecNormal">Plane normal if known or one will be estimated</param>
        /// <returns>Null - Internal error (can not calculate normal)
        /// or hull represented as an cw slice of the input points (including start vertex once at end).</returns>
        public static Ring NewConvexHull(Point3dCollection pts, Vector3d vecNormal)
        {
            var lstHull = lordaLio.Geometry.PLinePlaneProfileTools.ConvexHull.CalculateVertexEnvelope(pts, vecNormal);
            // Null is returned when no hull could be calculated or it is empty.
            if (lstHull == null || lstHull.Count == 0)
                return null;
            // The first hull point is repeated at the end to close the outline.
            lstHull.Add(lstHull[0]);
            DoubleCollection colBulge = null;
            return new Ring(lstHull, colBulge, vecNormal);
        }
    }
}
