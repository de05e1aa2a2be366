using lordaLio.Geometry.PLinePlaneProfileTools;

namespace lordaLio.Geometry
{
	using System;
	using System.Linq;

	#region Class PLine2d --description
	/// <summary>
	/// A class to represent Polylines in 2D
	/// 
	/// Special rules for PLines in 2d definition
	/// - Handling of Closed PLine depends on Arg closed specified in constructors
	/// - bulge list is always the same size as the vertex point list
	/// - bulge for a vertex describes the arc from that vertex to the next vertex
	/// - a special case for a PLine with3 vertex and the last has the same coordinate as the first is this:
	///    In this case this is considered a closed PLine with 3 vertex.
	///    Previously this was the case with a Pline with closed flag specified and a duplicate of the first vertex as the last
	/// - if the PLine was constructed closed (Argument if the first point should be repeated as final closing point)
	///   THEN the blList must also have the same amount of values as ptList
	///   Also there must be a close bulge, that is the last bulge is the bulge from the last vertex to the first
	/// </summary>
	#endregion
	[Serializable, Versioning("Diabolo", "2.0.0.5", Tested = true, LastModified = "19apr17", Url = "www.cadvendor.example")]
	public class PLine2d : System.ICloneable, ITransformable2d
	{
		/// <summary>
		/// Every method of this class keeps ptList and blList the same length. blList[i] is the
		/// bulge of the segment from vertex i to vertex i+1, so the last entry belongs to no
		/// segment. A closed pline stores its first point again as its last vertex.
		/// </summary>
		Point2dCollection ptList;	///< one bulge per point shows the arc to next point - same size for all
		DoubleCollection blList;	///< bulge at vertexpoint for arcs to next vertex
        /// <summary>
        /// Polyline was temporatily declared as void
        /// </summary>
        public bool IsVoid { get; set; }

		#region constructors
		public PLine2d()
		{
			this.ptList = new Point2dCollection();
			this.blList = new DoubleCollection();
			this.IsVoid = false;
		}
		public PLine2d(Point2d pt1, Point2d pt2)
		{
			this.ptList = new Point2dCollection(2);
			this.blList = new DoubleCollection(2);
			this.ptList.Add(pt1);
			this.blList.Add(0.0);
			this.ptList.Add(pt2);
			this.blList.Add(0.0);
			this.IsVoid = false;
		}
		public PLine2d(Point2d pt1, Point2d pt2, Point2d pt3)
		{
			this.ptList = new Point2dCollection(3);
			this.blList = new DoubleCollection(3);
			this.ptList.Add(pt1);
			this.blList.Add(0.0);
			this.ptList.Add(pt2);
			this.blList.Add(0.0);
			this.ptList.Add(pt3);
			this.blList.Add(0.0);
			this.IsVoid = false;
		}
		public PLine2d(Point2d pt1, Point2d pt2, Point2d pt3, Point2d pt4)
		{
			this.ptList = new Point2dCollection(4);
			this.blList = new DoubleCollection(4);
			this.ptList.Add(pt1);
			this.blList.Add(0.0);
			this.ptList.Add(pt2);
			this.blList.Add(0.0);
			this.ptList.Add(pt3);
			this.blList.Add(0.0);
			this.ptList.Add(pt4);
			this.blList.Add(0.0);
			this.IsVoid = false;
		}
		/// <summary>
		/// copy construction
		/// </summary>
		/// <param name="other"></param>
		public PLine2d(PLine2d other)
		{
			if (other == null) {
				throw new System.NullReferenceException("Cannot copy construct PLine2d with null");
			}

			// The lists are new collections, so adding or removing vertices on the copy leaves the
			// source unchanged.
			this.ptList = new Point2dCollection(other.ptList);
			this.blList = new DoubleCollection(other.blList);
			this.IsVoid = other.IsVoid;
		}

		public PLine2d(Point2dCollection pointList)
		{
			this.ptList = new Point2dCollection(pointList);
			this.blList = new DoubleCollection();
			// Each point gets a zero bulge, so every segment is straight.
			for (int i=0; i<ptList.Count; i++)
				this.blList.Add(0.0);
			this.IsVoid = false;
		}
		/// <summary>
		/// Constructor for creating a PLine from a set of segments
		/// </summary>
		/// <param name="segs"></param>
		public PLine2d(System.Collections.Generic.ICollection<PLineSegment2d> segs)
		{
			// create Plinethe long way
			int segCount = segs.Count;
			// Only each segment's start point is stored, so each segment's end is taken to equal
			// the next segment's start. An empty segs collection yields an empty pline.
			this.ptList = new Point2dCollection(segCount + 1);
			this.blList = new DoubleCollection(ptList.Count);

			int i = 0;
			foreach (PLineSegment2d seg in segs) {
				Point2d pt = seg.PtStart;
				this.ptList.Add(pt);
				this.blList.Add(seg.Bulge);
				i++;
				// The last segment also contributes its end point, so n segments give n+1
				// vertices. The final bulge is zero because no segment follows.
				if (i == segCount) {
					// last of all, add the end point
					Point2d ptEnd = seg.PtEnd;
					this.ptList.Add(ptEnd);
					// this the last point - no bulge needed
					this.blList.Add(0.0);
				}
			}
			this.IsVoid = false;
		}
		public PLine2d(Point2dCollection pointList, DoubleCollection bulgeList)
		{
			this.ptList = new Point2dCollection(pointList);
			this.blList = new DoubleCollection();
			// A null or shorter bulgeList is padded with zeros, and surplus bulges beyond the
			// point count are dropped. This keeps both lists the same length.
			for (int i=0; i<ptList.Count; i++)
				if (bulgeList!=null && i<bulgeList.Count)
					this.blList.Add(bulgeList[i]);
				else
					this.blList.Add(0.0);
			this.IsVoid = false;
		}
		#endregion

		#region equality
		public bool IsInvalid()
		{
			bool bIsInvalid = false;
			// Only points are checked; bulge values never make a pline invalid. An empty pline is
			// valid.
			for (int i=0; !bIsInvalid && i<this.ptList.Count; ++i) {
				bIsInvalid = bIsInvalid || ptList[i].IsInvalid();
			}
			return bIsInvalid;
		}
		/// <summary>
		/// Override for Equals - uses Tolerance.TheGlobal with EqualPoint and EqualVector
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public override bool Equals(object obj)
		{
			return this.Equals(obj, lordaLio.Geometry.Tolerance.TheGlobal);
		}
		public bool Equals(object obj, lordaLio.Geometry.Tolerance tol)
		{
			PLine2d parg = obj as PLine2d;
			if (parg == null)
				return false;
			// IsVoid
			if (parg.IsVoid != this.IsVoid)
				return false;
			// point and bulge list
			if (!this.ptList.Equals(parg.ptList, tol))
				return false;
			// The bulges are compared as plain numbers, using the vector tolerance.
			if (!this.blList.Equals(parg.blList, tol.EqualVector))
				return false;
			return true;
		}
		public static bool operator == ( PLine2d entry1, PLine2d entry2 )
		{
			if( (entry1 as object) == null && (entry2 as object) == null )
				return true;
			if( (entry1 as object) == null || (entry2 as object) == null )
				return false;
			return entry1.Equals( entry2 ); 
		}
		public static bool operator != ( PLine2d entry1, PLine2d entry2 )
		{
			return !( entry1 == entry2 ) ;
		}
		public override int GetHashCode() {
			return base.GetHashCode();
		}
		#endregion

		#region transform
		public void TransformBy(CoordSys2d csTrans)
		{
			if (csTrans == null)
				return;
			// A translation never changes bulges. Only a mirroring transform needs the sign change
			// below.
			this.ptList.TransformBy(csTrans);
			// a mirroring transformation reverses the arc directions
			if (csTrans.Determinant() < 0.0) {
				for (int i=0; i<blList.Count; i++)
					this.blList[i] = -this.blList[i];
			}
		}

		public void TransformBy(Vector2d vecTranslate)
		{
			this.ptList.TransformBy(vecTranslate);
		}
		#endregion

		#region to string
		public override string ToString()
		{
			return "PLine2d(" + ptList .ToString () + "," + blList . ToString () + ")";
		}
		#endregion

		#region clone
		public object Clone()
		{
			return new PLine2d(this);
		}
		#endregion

		/// <summary>
		/// changes the data in this polyline to add another vertex
		/// </summary>
		/// <param name="ptToAdd">point to be added to polyline</param>
		public void AddVertex (Point2d ptToAdd)
		{
			// normal add
			this.ptList.Add (ptToAdd);
			// every vertex needs a bulge entry too
			this.blList.Add (0.0);
		}
		/// <summary>
		/// Add a vertex with bulge
		/// </summary>
		/// <param name="ptToAdd"></param>
		/// <param name="dBulge"></param>
		public void AddVertex (Point2d ptToAdd, double dBulge)
		{
			// normal add
			this.ptList.Add (ptToAdd);
			// the previous bulge is now set
			if (this.blList.Count > 0)
				this.blList[this.blList.Count-1] = dBulge;
			// every vertex needs a bulge entry too
			this.blList.Add (0.0);
		}
		/// <summary>
		/// change the PLine or Polyline given to add a vertex that is connected to the last by an arc of given radius
		/// </summary>
		/// <param name="ptToAdd"></param>
		/// <param name="dRadius"></param>
		/// <param name="bClockWise"></param>
		/// <param name="bSmall"></param>
		public void AddVertex (Point2d ptToAdd, double dRadius, bool bClockWise, bool bSmall)
		{
			// The first vertex has no predecessor, so no arc can be formed. The radius and
			// direction are ignored.
			if (this.ptList.Count == 0) {
				this.ptList.Add (ptToAdd);
				this.blList.Add (0.0);
				return;
			}
			// now we have at least one point, so no problem
			this.ptList.Add (ptToAdd);
			this.blList.Add (0.0);

			// get both points and set the bulge
			Point2d pt1 = this.ptList[this.ptList.Count-2];
			Point2d pt2 = this.ptList[this.ptList.Count-1];
			// The clockwise direction is passed as a negative radius.
			if (bClockWise)
				dRadius = -dRadius;
			double bulge = PLineSegment2d.BulgeFromCircleRadius(pt1, pt2, dRadius, bSmall);
			// The bulge goes on the previous vertex, because it describes the arc leading to the
			// new point.
			this.blList[this.blList.Count-2] = bulge;
		}

		/// <summary>
		/// change the PLine or Polyline given to add a vertex that is connected to the last 
		/// by an arc and lies through the point given
		/// </summary>
		/// <param name="ptToAdd">last point of arc</param>
		/// <param name="ptOnArc">some other point that is on the arc</param>
		public void AddVertex (Point2d ptToAdd, Point2d ptOnArc)
		{
			if (this.ptList.Count == 0) {
				this.ptList.Add (ptToAdd);
				this.blList.Add (0.0);
				return;
			}
			// now we have at least one point, so no problem
			this.ptList.Add (ptToAdd);
			this.blList.Add (0.0);
			// ptOnArc is appended only so all three points can be read by index. It is removed
			// again before returning. blList was extended only once, so both lists end up the same
			// length.
			this.ptList.Add (ptOnArc);
			
			// get both points and set the bulge
			Point2d pt1 = this.ptList[this.ptList.Count-1];
			Point2d pt2 = this.ptList[this.ptList.Count-2];
			Point2d pt3 = this.ptList[this.ptList.Count-3];
			this.ptList.RemoveAt (this.ptList.Count - 1);
			// Arguments are start vertex, point on arc, end vertex.
			double bulge = PLineSegment2d.BulgeFrom3Points(pt3, pt1, pt2);
			this.blList[this.blList.Count-2] = bulge;
		}

		/// <summary>
		/// changes polyline to make it closed with a bulge
		/// </summary>
		/// <param name="dBulge"></param>
		public void AddVertex (double dBulge)
		{
			// if we have no point, we will not add anything
			if (this.ptList.Count > 0) {
				// The first point is repeated as the closing vertex. dBulge becomes the bulge of
				// the segment from the old last vertex back to the start. On an empty pline
				// nothing happens.
				AddVertex (this.ptList[0], dBulge);
			}
		}

		/// <summary>
		/// closes this pline in a hard way
		/// </summary>
		public void Close ()
		{
			// A pline that is already closed is left as it is, so repeated calls do not add
			// vertices.
			if (!IsClosed ()) {
				// adding a closing vertex - determine the bulge
				double bulge = 0.0;
				this.AddVertex (bulge);
			}
		}

		/// <summary>
		/// see if closed >= 3 points
		/// </summary>
		/// <returns>true if this pline is forcibly closed</returns>
		public bool IsClosed ()
		{
			return this.ptList.IsClosed();
		}

		/// <summary>
		/// changes polyline to make it closed with a bulge and fixed endpoints
		/// </summary>
		/// <param name="dBulge"></param>
		public void Close (double dBulge) {
			// Unlike Close(), this does not check IsClosed, so on a closed pline it appends
			// another copy of the first point.
			AddVertex (dBulge);
		}

		/// <summary>
		/// provides the vertex points for all or only unique points
		/// </summary>
		/// <param name="bOnlyOnce">true if it should only contain unique points</param>
		/// <returns></returns>
		public Point2dCollection VertexPoints (bool bOnlyOnce)
		{
			Point2dCollection ptColl;
			if (bOnlyOnce) {
				// create point collection from points in this
				ptColl = new Point2dCollection(this.ptList.Count);	// we know that there cannot be more points than in this colleciton
				for (int i=0; i<this.ptList.Count; i++) {
					Point2d ptToAdd = this.ptList[i];
					// The first occurrence wins and order is kept, so a closed pline loses its
					// repeated last point. The Contains scan makes this quadratic in the vertex
					// count.
					if (!ptColl.Contains(ptToAdd)) {
						ptColl.Add(ptToAdd);
					}
				}
			}
			else {
				ptColl = new Point2dCollection(this.ptList);
			}
			return ptColl;
		}

		public Point2dCollection GetVertexPoints
		{
			get
			{
				// This returns the live list, not a copy. Adding or removing points through it
				// breaks the equal-length rule with blList.
				return this.ptList;
			}
		}
		/// <summary>
		/// provides a copy of the bulge list
		/// </summary>
		/// <returns></returns>
		public DoubleCollection BulgeList ()
		{
			return new DoubleCollection (this.blList);
		}

		public DoubleCollection GetBulgeList
		{
			get
			{
				// This returns the live list. Use BulgeList() for a copy.
				return this.blList;
			}
		}

		/// <summary>
		/// Converts this Polyline to one without any bulges (Arcs are converted to lines)
		/// </summary>
		/// <param name="dMaxDeviation">
		/// the parameter as to how far an approx line can be away from the geometric curve
		/// </param>
		/// <param name="nMaxNumberOfSplitLevelsPerSegment">
		/// describes how many curve splits (bisecting is done to achieve the deviation result)
		/// this avoids too long approxing for very small deviation params
		/// </param>
		/// <returns>true if this has no arcs or it was possible to create line approx</returns>
		public bool ConvertToLineApprox(double dMaxDeviation, int nMaxNumberOfSplitLevelsPerSegment)
		{
			// remove all bulges from the pline by interpolating the arcs with several points
			if (!ContainsArcSegment()) {
				return true;
			}
			// now
			bool bConvertOk = true;
			Point2dCollection newPoints = new Point2dCollection(ptList.Count);
			for (int i=0; i<this.ptList.Count; i++) {
				// add more points
				Point2d ptStart = this.ptList[i];
				if (i==0) {
					newPoints.Add(ptStart);
				}
				else {
					// blList[i-1] is the bulge from vertex i-1 to vertex i. The last bulge is
					// never read.
					double dBulge = blList[i-1];
					// The segment starts at the last point appended so far, not at ptList[i-1].
					Point2d pt0 = newPoints[newPoints.Count - 1];
					Point2d pt1 = ptStart;
					PLineSegment2d seg = new PLineSegment2d(pt0, pt1, dBulge);
					bool ok = seg.AddApproxPoints(dMaxDeviation, newPoints, nMaxNumberOfSplitLevelsPerSegment);
					bConvertOk &= ok;
				}
			}
			// now the bulges are removed
			this.ptList.Clear();
			this.blList.Clear();
			for (int i=0; i<newPoints.Count; i++) {
				this.ptList.Add(newPoints[i]);
				this.blList.Add(0.0);
			}
			return bConvertOk;
		}

		/// <summary>
		/// convert to Line approx with global max deviation value and max allowed number of
		/// 10000
		/// </summary>
		public bool ConvertToLineApprox ()
		{
			// 10000 caps the split levels per segment, so a tiny deviation cannot make
			// approximation run without bound.
			return ConvertToLineApprox(lordaLio.Geometry.Tolerance.TheGlobal.MaxArcApproxDeviation, 10000);
		}

		/// <summary>
		/// provides information as to whether this pline contains arcs
		/// </summary>
		/// <returns></returns>
		public bool ContainsArcSegment ()
		{

			// The last bulge counts here although no segment uses it. A nonzero final bulge
			// therefore reports an arc.
			for (int iBulge=0; iBulge<this.blList.Count; iBulge++) {
				if (!Tolerance.IsValueZero(this.blList[iBulge], Tolerance.ComparisonType.Double))
					return true;
			}
			return false;
		}

		/// <summary>
		/// reverses pline points and bulges to make it lay in the opposite direction
		/// </summary>
		public void Reverse ()
		{
			// first order vertices
			int halfCount = ptList.Count/2;
			int lastindex = ptList.Count-1;
			for (int i=0; i<halfCount; i++) {
				Point2d ptTemp = this.ptList[i];
				this.ptList[i] = this.ptList[lastindex - i];
				this.ptList[lastindex - i] = ptTemp;	// ptList[i] is already overwritten
			}
			// order bulges and negate values
			halfCount = (blList.Count-1) / 2;
			int lastBulgeIndex = blList.Count-2;
			for (int i=0; i<halfCount; i++) {
				double dTemp = blList[i];
				blList[i] = blList[lastBulgeIndex - i];
				blList[lastBulgeIndex - i] = dTemp ;	// bl[i] is already overwritten
			}

			// negate the values
			for (int i=0; i<blList.Count; i++)
				this.blList[i] *= -1.0;
		}


		/// <summary>
		/// Checks whether the invariants is kept.
		/// Check is always true, because bulge and vertex lists are always of same size
		/// </summary>
		/// <returns></returns>
		private bool CheckImplementationInvariant ()
		{
			return blList.Count == ptList.Count;
		}

		#region segments2d
		/// <summary>
		/// Creates a list of PLineSegment2d from all consecutive points.
		/// </summary>
		/// <param name="bAsRing">
		/// describes if the resulting PLine should be a ring meaning closed
		/// </param>
		/// <returns></returns>
		public System.Collections.Generic.List<PLineSegment2d> Segments2d(bool bAsRing = false)
		{
			// With fewer than two points there is no segment, not even a closing one.
			if (this.ptList.Count < 2)
				return new System.Collections.Generic.List<PLineSegment2d>();

			int capacity = this.ptList.Count - 1 + (bAsRing ? 1 : 0);
			System.Collections.Generic.List<PLineSegment2d> lst = new System.Collections.Generic.List<PLineSegment2d>(capacity);
			Point2d ptPrev = Point2d.Invalid;
			for (int i=0; i<ptList.Count; i++) {
				Point2d pt = ptList[i];
				if (i!=0) {
					double dBulge = blList[i-1];
					PLineSegment2d seg = new PLineSegment2d(ptPrev, pt, dBulge);
					lst.Add (seg);
				}
				ptPrev = pt;
			}
			// The closing segment is always straight, and it is added only when the pline is not
			// already closed.
			if (bAsRing) {
				PLineSegment2d seg = Segment2dToClose();
				if (seg != null)
					lst.Add(seg);
			}

			return lst;
		}
		/// <summary>
		/// if pline is closed null, otherwise a line segment from the last point to the beginning
		/// </summary>
		/// <returns></returns>
		public PLineSegment2d Segment2dToClose ()
		{
			// A single point or an already closed pline needs no closing segment.
			if (this.ptList.Count < 2)
				return null;
			if (this.IsClosed ())
				return null;
			Point2d ptLast = this.ptList[this.ptList.Count-1];
			Point2d ptFirst = new Point2d (this.ptList [0]);
			PLineSegment2d seg = new PLineSegment2d (ptLast, ptFirst, 0.0);
			return seg;
		}
		#endregion

		/// <summary>
		/// calculates the closest point on the polyline
		/// </summary>
		/// <param name="ptOther"></param>
		/// <returns></returns>
		public Point2d ClosestPointTo (Point2d ptOther)
		{
			// if there is no vertex, we cannot do it
			if (this.GetVertexPoints.Count == 0)
				return Point2d.Invalid;
			Point2d ptOnPline = ptOther;
			Point2d ptRes = Point2d.Invalid;
			// The negative value marks "nothing found yet". Squared distances are compared to save
			// square roots.
			double minDist = -1.0;
			// A single-vertex pline has no segments, so this returns Invalid rather than that
			// vertex.
			System.Collections.Generic.List<PLineSegment2d> lsegs = Segments2d(false);
			foreach (PLineSegment2d plseg in lsegs) {
				Point2d pt = plseg.ClosestPointTo(ptOnPline);
				if (!pt.IsInvalid()) {
					double d = pt.DistanceToSquared(ptOnPline);
					if (minDist < 0.0 || minDist > d) {
						minDist = d;
						ptRes = pt;
					}
				}
			}
			if (ptRes.IsInvalid())
				return Point2d.Invalid;
			else
				return ptRes;
		}
		/// <summary>
		/// calculates the length of the polyline - 0 if no segment exists
		/// </summary>
		/// <returns></returns>
		public double Length ()
		{
			// if there is no vertex, we cannot do it
			if (this.GetVertexPoints.Count == 0)
				return 0.0;
			double dRes = 0.0;
			// Only stored segments count. An open pline's implied closing segment is not included.
			System.Collections.Generic.List<PLineSegment2d> lsegs = Segments2d(false);
			foreach (PLineSegment2d plseg in lsegs) {
				dRes += plseg.Length ();
			}
			return dRes;
		}
		/// <summary>
		/// provides a point on the polyline at a given length
		/// </summary>
		/// <param name="dLen">distance along polyline - starting point is pline.start</param>
		/// <returns></returns>
		public Point2d PointAtLength (double dLen)
		{
			// if there is no vertex, we cannot do it
			if (!this.GetVertexPoints.Any())
				return Point2d.Invalid;
			// Lengths at or below zero clamp to the start, and lengths beyond the total clamp to
			// the last vertex.
			if (dLen <= 0)
				return this.GetVertexPoints.First();

			double dRes = 0.0;
			System.Collections.Generic.List<PLineSegment2d> lsegs = Segments2d(false);
			foreach (PLineSegment2d plseg in lsegs) {
				// Example: segment lengths 3 and 4 with dLen 5 gives point 2 along the second
				// segment. With dLen 3 the first segment is used up exactly, and the start of the
				// second is returned.
				var dLenToGo = dLen - dRes;
				if (dLenToGo <= 0)
					return plseg.PtStart;
				Double segLen = plseg.Length ();
				if (dLenToGo >= segLen)
					dRes += segLen;
				else
					return plseg.PointAtLength(dLenToGo);
			}
			return this.GetVertexPoints.Last();
		}

		#region IntersectPoints

		/// <summary>
		/// finds all intersections with the given line segment filter for points on line segment
		/// </summary>
		/// <param name="segArg"></param>
		/// <returns></returns>
		public Point2dCollection IntersectPoints(LineSeg2d segArg)
		{
			return PLine2d.IntersectPointsWithLocalList (segArg, Segments2d (false)
				, GetVertexPoints);
		}
		internal static Point2dCollection IntersectPointsWithLocalList(LineSeg2d segArg, System.Collections.Generic.List<PLineSegment2d> segs, Point2dCollection myVertexPoints)
		{
			Point2dCollection res = new Point2dCollection();
			if (myVertexPoints.Count == 0 || segArg.IsInvalid()) {
				return res;
			}

			Point2d arg1 = segArg.PtStart;
			Point2d arg2 = segArg.PtEnd;

			Point2d startPoint = new Point2d(arg1);
			Point2d endPoint = new Point2d (arg2);
			LineSeg2d segArgAdjusted = new LineSeg2d(startPoint, endPoint);
			Vector2d segVec = segArgAdjusted.VecDir();
			// special situation if only one point exists

			if (myVertexPoints.Count == 1) {
				Point2d pt = myVertexPoints[0];
				// One vertex gives no segments, so the loop below would find nothing. The lone
				// point is tested directly.
				if (segArgAdjusted.PointIsOn(pt))
					res.Add (pt);
				return res;
			}

			foreach (PLineSegment2d c in segs) {
				// end points of the given segment lying on the polyline segment
				if (c.ClosestPointTo(startPoint) == startPoint) {
					res.Add(startPoint);
				}
				if (c.ClosestPointTo(endPoint) == endPoint) {
					res.Add(endPoint);
				}
				// The infinite line through the segment is intersected, and the results are then
				// filtered to the segment itself.
				lordaLio.Geometry.Point2dCollection locIntersectPLineSeg = c.LineIntersectPoints(startPoint, segVec);
				if (locIntersectPLineSeg != null) {
					for (int i = 0; i < locIntersectPLineSeg.Count; i++) {
						Point2d edt = locIntersectPLineSeg[i];
						if (segArgAdjusted.PointIsOn(edt)) {
							res.Add(edt);
						}
					}
				}
			}
			// A hit at a shared vertex is found by both adjacent segments, so duplicates are
			// removed before sorting along segArg.
			res.RemoveDuplicates();
			res.SortInVectorDirection (segArg.VecDir ());
			return res;
		}

		/// <summary>
		/// gives back all intersection points of polyline and line only in direction from start
		/// </summary>
		/// <param name="ptLineO">a point on the search line</param>
		/// <param name="vecLineO">the direction of the search line</param>
		/// <returns>collection of 2d points being the intersections of this plane polyline with the line</returns>
		public Point2dCollection IntersectPoints (Point2d ptLineO, Vector2d vecLineO)
		{
			return PLine2d.IntersectPointsWithLocalList (ptLineO, vecLineO, Segments2d (false), 
				GetVertexPoints);
		}

		internal static Point2dCollection IntersectPointsWithLocalList(Point2d ptLine2d, Vector2d vecLine2d
				, System.Collections.Generic.List<PLineSegment2d> segs
				, Point2dCollection myVertexPoints)
		{
			Point2dCollection res = new Point2dCollection();
			// quick check
			if (myVertexPoints.Count == 0 || segs == null) {
				return res;
			}

			// special situation if only one point exists
			if (myVertexPoints.Count == 1) {
				Point2d pt = myVertexPoints[0];
				// One vertex gives no segments, so the point is tested against the line directly.
				if (PLineSegment2d.PointIsOnLine(ptLine2d, vecLine2d, pt))
					res.Add(myVertexPoints[0]);
				return res;
			}

			foreach (PLineSegment2d c in segs) {
				lordaLio.Geometry.Point2dCollection locIntersectPLineSeg = c.LineIntersectPoints(ptLine2d, vecLine2d);
				if (locIntersectPLineSeg != null) {
					for (int i = 0; i < locIntersectPLineSeg.Count; i++) {
						res.Add(locIntersectPLineSeg[i]);
					}
				}
			}
			// Points at shared vertices come from two segments. Sorting orders the result along
			// vecLine2d.
			res.RemoveDuplicates();
			res.SortInVectorDirection (vecLine2d);
			return res;
		}

		/// <summary>
		/// gives back all intersection points in parameter direction only in direction from start
		/// </summary>
		/// <param name="line">the line to search with</param>
		/// <returns>collection of 2d points being the intersections of this plane polyline with the line</returns>
		public Point2dCollection IntersectPoints(Line2d line) {
			return IntersectPoints(line.PtOrg, line.VecX);
		}
		#endregion

		/// <summary>
		/// gives back the extent of the polyline in the local world system
		/// </summary>
		/// <returns></returns>
		public PLineSegment2d ExtentInLocalWorld()
		{
			// The extent is a segment used as a box. An empty pline returns it with both corners
			// invalid.
			PLineSegment2d res = new PLineSegment2d(Point2d.Invalid, Point2d.Invalid);
			if (GetVertexPoints.Count == 0) {
				return res;
			}
			if (GetVertexPoints.Count == 1) {
				Point2d pt = GetVertexPoints[0];
				res.AddPointToExtent(pt);
				return res;
			}
			
			foreach( PLineSegment2d c in this.Segments2d (false) ) {
				res.AddSegmentToExtent(c);
			}
			return res;
		}

		public PLine2d Simplified(double dMaxAllowedDeviation) {
			return PLineReduceSegments.Reduce(this, dMaxAllowedDeviation, false);
		}

		public PLine2d Simplified(double dMaxAllowedDeviation, Boolean bOnClosedAllowStartToChangeIfNeeded) {
			return PLineReduceSegments.Reduce(this, dMaxAllowedDeviation, bOnClosedAllowStartToChangeIfNeeded);
		}

		/// <summary>
		/// returns a rectangle that has a main diagonal equals to the input diagonal and
		/// along that diagonal has the edge specified
		/// </summary>
		/// <param name="segDiagonal">the diagonal</param>
		/// <param name="vecX">the direction the rectangle should face</param>
		/// <returns>newly created PLine or null if error</returns>
		public static PLine2d NewRectangle(LineSeg2d segDiagonal, Vector2d vecX) {
			#region input validations
			if (segDiagonal == null || vecX.IsZeroLength () || vecX.IsInvalid ())
				return null;
			#endregion

			// vecY is derived from the normalized vecX, so the two axes are unit length and
			// perpendicular.
			vecX.Normalize ();
			var vecY = vecX.Rotated90CCW ();

			Vector2d vecD = segDiagonal.PtEnd - segDiagonal.PtStart;
			// The diagonal is split into its components along the two axes. Example: diagonal
			// (0,0)-(4,3), vecX=(1,0), vecY=(0,1) gives diaX=4, diaY=3. The points are
			// (0,0),(4,0),(4,3),(0,3),(0,0).
			var diaX = vecX.DotProduct (vecD);
			var diaY = vecY.DotProduct (vecD);
			var pts = new Point2dCollection (5) {
				segDiagonal.PtStart
			};
			pts.Add (pts [0] + vecX * diaX);
			pts.Add (pts [1] + vecY * diaY);
			pts.Add (pts [2] - vecX * diaX);
			// Repeating the start point stores the rectangle in closed form, with 5 vertices.
			// pts[2] equals the diagonal end.
			pts.Add (pts [0]);

			DoubleCollection nullBulges = null;
			return new PLine2d (pts, nullBulges);
		}

		/// <summary>
		/// returns a rectangle newly constructed using the given coordinate system and length/width along the axis
		/// </summary>
		/// <param name="coordSys">the local coordinate system that defines where the rectangle should be</param>
		/// <param name="length">length along x axis</param>
		/// <param name="width">width along y axis</param>
		/// <param name="xFlag">1 if ptOrg should be a corner point, 0 if it should be in the center, -1 if it should be on the opposite side</param>
		/// <param name="yFlag">1 if ptOrg should be a corner point, 0 if it should be in the center, -1 if it should be on the opposite side</param>
		/// <returns></returns>
		public static PLine2d NewRectangle(CoordSys2d coordSys, Double length, Double width, Double xFlag, Double yFlag) {
			// validations
			if (coordSys == null || coordSys.IsInvalid())
				return null;

			var vecX = coordSys.VecX;
			var vecY = coordSys.VecY;
			// Each flag shifts the centre by half the extent along its axis. Example: length 10,
			// width 4, flags 1,1 and unit axes give ptCen = org+(5,2), and the corners are
			// org+(0,0),(0,4),(10,4),(10,0). Length and width are scaled by the lengths of VecX
			// and VecY.
			var ptCen = coordSys.PtOrg + vecX * (xFlag * length / 2.0) + vecY * (yFlag * width / 2.0);
			var pts = new Point2dCollection(5) {
				ptCen - vecX * (length / 2.0) - vecY * (width / 2.0),
				ptCen - vecX * (length / 2.0) + vecY * (width / 2.0),
				ptCen + vecX * (length / 2.0) + vecY * (width / 2.0),
				ptCen + vecX * (length / 2.0) - vecY * (width / 2.0)
			};
			// The start point is repeated to close the rectangle, giving 5 vertices.
			pts.Add(pts[0]);
			DoubleCollection bulges = null;
			return new PLine2d(pts, bulges);
		}

		/// <summary>
		/// provide a circle given by center point and given radius
		/// </summary>
		/// <param name="ptCen">the center point of the new circle</param>
		/// <param name="dRadius">the radius of the new circle</param>
		/// <returns>newly created PLine or null in error case</returns>
		public static PLine2d NewCircle(Point2d ptCen, double dRadius)
		{
			// validate whether we have a circle at all
			if (ptCen.IsInvalid() || Tolerance.IsValueZeroDouble(dRadius))
				return null;

			Vector2d vecCircX = Vector2d.WorldX;
			// three points are needed
			Point2d pt1 = ptCen + (dRadius * vecCircX);
			Point2d pt2 = ptCen - (dRadius * vecCircX);

			Point2dCollection pc = new Point2dCollection (3);
			// Two opposite points joined twice give two half circles. The start point is repeated
			// to close the circle.
			pc.Add (pt1);
			pc.Add (pt2);
			pc.Add (pt1);
			DoubleCollection bl = new DoubleCollection (3);
			// A bulge of 1 is a half circle. Both halves have the same sign, so they turn the same
			// way. The third bulge belongs to the closing vertex and stays zero.
			bl.Add(1.0);
			bl.Add(1.0);
			bl.Add(0.0);
			return new PLine2d(pc, bl);
		}

		/// <summary>
		/// gives back the convex hull of the given points as a closed polyline
		/// </summary>
		/// <param name="pts">some points</param>
		/// <returns></returns>
		public static PLine2d NewConvexHull(Point2dCollection pts)
		{
			var pc = ConvexHull.CalculateVertexEnvelope(pts);
			// validate envelope
			if (pc == null || pc.Count == 0)
				return null;

			// envelope algorithm does not provide ending with start
			pc.Add(pc[0]);
			DoubleCollection bl = null;
			return new PLine2d(pc, bl);
		}
	}
}
