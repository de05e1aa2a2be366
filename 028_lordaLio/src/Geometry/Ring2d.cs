using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace lordaLio.Geometry
{
    /// <summary>
    /// A class that represents a "Ring2d"
    /// A Ring2d is a PLine2d that is mostly closed
    /// A Ring2d can be set to be an opening, i.e. a ring that does not enclose
    /// any enclosed area
    /// </summary>
    [Serializable]
    [Versioning("Diabolo", "2.0.0.3", Tested = true, LastModified = "", Url = "www.vendor.example", Contact = "")]
    public class Ring2d : ICloneable , ITransformable2d
	{
        #region Member Variables
        private PLine2d pline;

        // Used by constructor to guarantee that all class data members are properly set
        private void CheckPrivateDataMembers()
        {
            //protect class data
            if ( pline == null)
            {
                pline = new PLine2d();
            }
        }
        #endregion //Member Variables
        #region Constructors
        public Ring2d(PLine2d pline)
        {
            if (pline == null)
            {
                throw new NullReferenceException("Cannot construct Ring2d with null PLine2d");
            }
            // If Clone does not yield a PLine2d, the 'as' gives null and CheckPrivateDataMembers
            // replaces it with an empty PLine2d.
            this.pline = (pline.Clone() as PLine2d);

            // Confirm that all data members are as expected
           CheckPrivateDataMembers();
           
        }

        /// <summary>
        /// Create a new ring from a point list and their associated bulge factors
        /// 
        /// Note: The point list and bulge list are copied if need by the new PLine2d that's constructed
        /// </summary>
        /// <param name="pointList"></param>
        /// <param name="bulgeList"></param>
        public Ring2d(Point2dCollection pointList, DoubleCollection bulgeList)
        {
            if (pointList == null)
            {
                throw new NullReferenceException("Cannot construct Ring2d with null PLine2d");
            }
            // bulgeList is not checked here. The factory methods below pass null for
            // straight-edged rings.
            this.pline = new PLine2d(pointList, bulgeList);

            // Confirm that all data members are as expected
            CheckPrivateDataMembers();
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        public Ring2d()
        {
            // Confirm that all data members are as expected
            CheckPrivateDataMembers();
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="other"></param>
        public Ring2d(Ring2d other)
        {
            if (other == null)
            {
                throw new NullReferenceException("Cannot copy construct Ring2d with null");
            }
            this.pline = (other.pline.Clone() as PLine2d);
        }
        #endregion //Constructors

        #region Properties

        public PLine2d PLine2d
        {
            get {
                return pline;
            }
            set {
                // Stores the caller's instance itself, unlike the constructors, so later changes
                // by the caller show through. A null value is replaced by an empty PLine2d.
                pline = value;

                // Confirm that all data members are as expected
                CheckPrivateDataMembers();
            }
        }

        #endregion //Properties

        #region Member Functions

        #region Public Functions
        /// <summary>
        /// Read from the current pline, so it follows whatever pline the property holds.
        /// </summary>
        public bool IsOpening { get { return pline.IsVoid; } }
        public bool IsInvalid()
        {
            return pline.IsInvalid();
        }

        #region TransformBy
        public void TransformBy(CoordSys2d csTrans)
        {
            if (csTrans == null)
            {
                // A null coordinate system leaves the ring unchanged rather than throwing.
                return;
            }
            this.pline.TransformBy(csTrans);
        }

        public void TransformBy(Vector2d vecTranslate)
        {
            this.pline.TransformBy(vecTranslate);
        }
        
        #endregion //TransformBy


        #region ToString
        public override string ToString()
        {
            string s = ("Ring2d"
                + "(IsOpening(" + IsOpening.ToString() + ")," + pline.ToString() + ")");
            return s;
        }
        #endregion //ToString

        #region ICloneable Impl
        #region Clone
        public object Clone()
        {
            return new Ring2d(this);
        }
        #endregion //Clone

        #region Equals
        public override bool Equals(object obj)
        {
            // Uses the global tolerance, so == and Equals(object) compare within that tolerance.
            return this.Equals(obj, Tolerance.TheGlobal);
        }
        public bool Equals(object obj, Tolerance tol)
        {
            Ring2d that = (obj as Ring2d);
            if (that == null)
            {
                return false;
            }
            // Only the pline is compared. IsOpening comes from the pline, so it is covered too.
            return this.pline.Equals(that.pline, tol);
        }

        public static bool operator ==(Ring2d entry1, Ring2d entry2)
        {
            // If both are null, or both are same instance, return true.
            if (object.ReferenceEquals(entry1, null) && object.ReferenceEquals(entry2, null))
            {
                return true;
            }

            // If one is null, but not both, return false.
            if (object.ReferenceEquals(entry1, null) || object.ReferenceEquals(entry2, null))
            {
                return false;
            }

            // Now we know neither are null, and thus can use their 'native' equality
            return entry1.Equals(entry2);
        }

        public static bool operator !=(Ring2d entry1, Ring2d entry2)
        {
            return !(entry1 == entry2);
        }

        public override int GetHashCode()
        {
            return pline.GetHashCode();
        }

        #endregion //Equals

        #endregion ICloneable Impl 
        #region Other Public Functions
        public bool IsClockWise()
        {
            // Relies on ClockWiseArea being positive for clockwise order. A zero area, such as an
            // empty or degenerate outline, counts as not clockwise.
            return (ClockWiseArea() > 0);
        }

        public double ClockWiseArea()
        {
            return ClockWiseArea(this.pline);
        }

        public static double ClockWiseArea(PLine2d pline)
        {
            // With fewer than two vertices there is no edge, so the signed area is 0.
            if (pline.GetVertexPoints.Count < 2)
            {
                return 0;
            }

            List<PLineSegment2d> segs = pline.Segments2d(false);
            PLineSegment2d closingSeg = pline.Segment2dToClose();
            // The closing edge is added only when the pline supplies one, so an open pline still
            // gets a closed area.
            if (closingSeg != null)
            {
                segs.Add(closingSeg);
            }

            double primaryArea = 0;
            for (int i = 0; i < segs.Count; i++)
            {
                PLineSegment2d seg = (PLineSegment2d) segs[i];

                // in a pline this can be positive or negative
                // if it's negative, its a d-shape pline segment
                double term0 = 0.5 * (seg.PtStart.Y + seg.PtEnd.Y) * (seg.PtEnd.X - seg.PtStart.X);
                primaryArea += term0;
                double term = seg.Area();
                primaryArea += term;
            }

            return primaryArea;
        }

        public double Area()
        {
            // Orientation is dropped, so the same outline gives the same area either way round.
            return Math.Abs(ClockWiseArea());
        }


        public double Length()
        {
            if (pline.GetVertexPoints.Count < 2)
            {
                return 0;
            }

            List<PLineSegment2d> segs = pline.Segments2d(false);
            PLineSegment2d closingSeg = pline.Segment2dToClose();
            // The perimeter includes the implicit closing edge when there is one.
            if (closingSeg != null)
            {
                segs.Add(closingSeg);
            }

            double length = 0;
            for (int i = 0; i < segs.Count; i++)
            {
                PLineSegment2d seg = (PLineSegment2d)segs[i];
                length += seg.Length();
            }

            return length;
        }

        /// <summary>
        /// ClosestPointTo
        /// 
        /// This function returns the closest point to the specified "other" point
        /// on the Ring2d, including its closing segment when the pline is not closed
        /// </summary>
        /// <param name="ptOther">
        /// A point at which to search for the closest point to on the Ring2d
        /// </param>
        /// <returns>
        /// The closest point on the Ring2d, or Point2d.Invalid if none was found
        /// </returns>
        public Point2d ClosestPointTo( Point2d ptOther)
        {
            //nuke if invalid
            if (pline.GetVertexPoints.Count == 0)
            {
                // An empty pline has no point to offer.
                return Point2d.Invalid;
            }
            //first do for the pline, what it thinks is the closest point on itself
            Point2d ptClosest = pline.ClosestPointTo( ptOther);
            //check for invalid or empty or void
            if (ptClosest.IsInvalid() )
            {
                return Point2d.Invalid;
            }
            //if already closed, the pline's answer is final
            if (pline.IsClosed() )
            {
                return ptClosest;
            }
            //otherwise, it's still open, check against the segment back to the original pt
            Point2dCollection pts = pline.GetVertexPoints;
            Point2d ptOrig = ptOther;
            // Squared distances are compared so no square root is needed. Because the test is
            // strict, a tie keeps the pline's own point.
            double sqDist = ptClosest.DistanceToSquared(ptOrig);
            // The implicit closing edge runs from the last vertex back to the first and is tested
            // only when the pline is open.
            LineSeg2d segToClose = new LineSeg2d(pts[pts.Count - 1], pts[0]);
            Point2d ptOnClosing = segToClose.ClosestPointTo(ptOrig);
            //if didn't find a point, then Invalid, continue through and return it   
            //if found it, compare it
            if (!ptOnClosing.IsInvalid() )
            {
                double sqDist2 = ptOnClosing.DistanceToSquared(ptOrig);
                //is closer than the original closest one, use it hands down
                if (sqDist > sqDist2)
                {
                    sqDist = sqDist2;
                    ptClosest = ptOnClosing;
                }  
            }

            return ptClosest;

        }

        /// <summary>
        /// IntersectPoints
        /// 
        /// This function will return a list of Point2d that are the points of intersection
        /// where the given line (specified by two values, a point on that line - the origin,
        /// and a direction vector - which points in the direction of the line)
        /// intersects the Ring2d
        /// </summary>
        /// <param name="ptLineO">The origin of the line to intersection</param>
        /// <param name="vecLineO">The direction of the line</param>
        /// <returns>An possibly empty Point2dCollection of points at which the objects intersect</returns>
        public Point2dCollection IntersectPoints(Point2d ptLineO, Vector2d vecLineO)
        {
            //collect the segments
            List<PLineSegment2d> segs = this.pline.Segments2d(false);
            if (!this.pline.IsClosed())
            {
                segs.Add(this.pline.Segment2dToClose());
            }
            Point2dCollection outPts = PLine2d.IntersectPointsWithLocalList(ptLineO, vecLineO,
                segs,this.pline.GetVertexPoints);

            return outPts;
        }

        /// <summary>
        /// IntersectPoints
        /// 
        /// This function will return a list of Point2d that are the points of intersection
        /// where the given line segment
        /// intersects the Ring2d
        /// </summary>
        /// <param name="segArg">The line segment to intersect with</param>
        /// <returns>An possibly empty Point2dCollection of points at which the objects intersect</returns>
        public Point2dCollection IntersectPoints(LineSeg2d segArg)
        {
            return IntersectPointsInternal(segArg);
        }
        internal Point2dCollection IntersectPointsInternal(LineSeg2d segArg)
        {
            //collect the segments
            List<PLineSegment2d> segs = this.pline.Segments2d(false);
            if (!this.pline.IsClosed())
            {
                segs.Add(this.pline.Segment2dToClose());
            }
            Point2dCollection outPts = PLine2d.IntersectPointsWithLocalList(segArg, segs, this.pline.GetVertexPoints);

            return outPts;
        }

        public Point2dCollection IntersectPoints(Line2d line)
        {
            return IntersectPoints(line.PtOrg, line.VecX);
        }

        public PLineSegment2d ExtentInLocalWorld()
        {
            PLineSegment2d extent = this.pline.ExtentInLocalWorld();
            // An invalid extent is returned as is, without widening it by the closing segment.
            if (extent.IsInvalid())
            {
                return extent;
            }
            if (this.pline.IsClosed())
            {
                return extent;
            }
            // since the extent calculation does not visit the closing seg
            // check if that needs adding
            PLineSegment2d closingSeg = this.pline.Segment2dToClose();
            extent.AddPointToExtent(closingSeg.PtStart);
            extent.AddPointToExtent(closingSeg.PtEnd);
            return extent;
        }

        /// <summary>
        /// CombinedIntoSingleRing2d - Creates a combined ring based on the supplied other rings - the holes are insertted into the receiver ring
        /// 
        /// </summary>
        /// <param name="rngsOtherA"></param>
        /// <returns></returns>
        public Ring2d CombinedIntoSingleRing2d( IEnumerable<PLine2d> rngsOtherA )
        {
            // if no rings to insert, short circuit and return a clone
            if (rngsOtherA == null)
            {
                // A null hole list yields a separate copy, never this instance.
                return this.Clone() as Ring2d;
            }

            // Materialized once, so the sequence is enumerated a single time and its count can
            // size the list.
            List<PLine2d> rngs = rngsOtherA.ToList<PLine2d>();

            // collect all the segments
            // from the receving ring, we don't need to add the last closing segment
            // so the segment list will be in proper order
            List<PLineSegment2d> masterSegs = pline.Segments2d(true);
            // from the provided rings, also do not add the last closing segment
            List<List<PLineSegment2d>> slaveSegLists = new List<List<PLineSegment2d>>(rngs.Count);
            foreach( PLine2d r in rngs)
            {
                List<PLineSegment2d> segs = r.Segments2d(true);
                slaveSegLists.Add(segs);
            }
            // combine them into a single new orientaion ring
            List<PLineSegment2d> orientedCombination = PLineSegment2d.CombinedIntoOneList(masterSegs, slaveSegLists);

            // A failed combination returns null rather than a ring, so callers must check for it.
            if (orientedCombination == null)
            {
                return null;
            }

            // Make a ring out of the combined ring
            Ring2d newRing = new Ring2d() { PLine2d = new PLine2d(orientedCombination) };

            return newRing;
        }
        public static Ring2d NewRectangle( LineSeg2d segDiagonal, Vector2d vecX )
        {
            if ( segDiagonal == null || vecX.IsZeroLength() || vecX.IsInvalid())
            {
                return null;
            }
            // Must be normalized first, or horz and vert would be scaled by the length of vecX.
            vecX.Normalize();
            Vector2d vecY = vecX.Rotated90CCW();

            //make sure the diagonal is properly set
            Vector2d vecDiag = (Vector2d)(segDiagonal.PtEnd - (Vector2d)segDiagonal.PtStart);
            // The diagonal is projected onto the two unit axes, so horz and vert are signed side
            // lengths. A diagonal (0,0)->(3,4) with vecX (1,0) gives horz 3 and vert 4. The
            // corners are then (0,0),(3,0),(3,4),(0,4),(0,0), which is counterclockwise, with a
            // ClockWiseArea of -12.
            double horz = vecX.DotProduct(vecDiag);
            double vert = vecY.DotProduct(vecDiag);

            //generate the 5 points
            Point2dCollection pts = new Point2dCollection(5);
            pts.Add(segDiagonal.PtStart);
            pts.Add(pts[0] + horz * vecX );
            // Because vecX and vecY are orthonormal, this corner equals the diagonal's end point.
            // The signs of horz and vert decide which way the rectangle runs.
            pts.Add(pts[1] + vert * vecY );
            pts.Add(pts[2] - horz * vecX);
            // Repeats the start point so the outline closes without relying on a closing segment.
            pts.Add(pts[0]);

            DoubleCollection bulges = null; //0,0,0,0,0

            Ring2d newRing = new Ring2d(pts, bulges);
            return newRing;
        }

        /// <summary>
        /// NewCircle - generates a new ring that describes a circle.
        /// 
        /// The ring is made of two 180 degree arcs with a bulge of 1, exactly 2 distinct points.
        /// 
        /// Returns null for an invalid center or a zero radius.
        /// 
        /// </summary>
        /// <param name="ptCen"></param>
        /// <param name="dRadius"></param>
        /// <returns></returns>
        public static Ring2d NewCircle(Point2d ptCen, double dRadius)
        {
            
            // Only a radius within tolerance of zero is rejected. A negative radius passes and
            // simply swaps the two points.
            if( ptCen.IsInvalid() || Tolerance.IsValueZeroDouble(dRadius))
            {
                return null;
            }
            
            //start out building a circle (two points make a perfect circle of 180 bulge)
            Vector2d vecX = Vector2d.WorldX;
            // Despite its name, this point lies at +radius along world X.
            Point2d ptNorth = ptCen + dRadius * vecX;
            Point2d ptSouth = ptCen - dRadius * vecX;
            Point2dCollection pts = new Point2dCollection(3);
            pts.Add(ptNorth);
            pts.Add(ptSouth);
            pts.Add(ptNorth);
            // A bulge of 1 on each vertex makes each span a half circle. The last 0 belongs to the
            // repeated closing vertex. With centre (0,0) and radius 2 the points are
            // (2,0),(-2,0),(2,0).
            DoubleCollection bulges = new DoubleCollection(3) { 1,1,0};
            Ring2d newRing = new Ring2d(pts, bulges);

            return newRing;
        }

        /// <summary>
        /// NewConvexHull - Creates a new convex hull based on the supplied points
        /// 
        /// </summary>
        /// <param name="pts">
        /// A list of points for which to build a Convex Hull
        /// </param>
        /// <returns>
        /// A new Ring2d that is the convex hull ring for those points
        /// </returns>
        public static Ring2d NewConvexHull(Point2dCollection pts)
        {
            Point2dCollection convexHullPts = PLinePlaneProfileTools.ConvexHull.CalculateVertexEnvelope(pts);
            // Fewer than one hull point means there is no ring to build, so null is returned.
            if (convexHullPts == null || convexHullPts.Count == 0)
            {
                return null;
            }
            // Repeats the first hull point so the ring is explicitly closed. This needs at least
            // one point, which the check above ensures.
            convexHullPts.Add(convexHullPts[0]);
            DoubleCollection bulges = null;
            Ring2d rngConvexHull = new Ring2d(convexHullPts, bulges);
            return rngConvexHull;
        }

        #endregion  //Other Public Functions
        #endregion  //Public Functions
        #endregion  //Member Functions

    }
}
