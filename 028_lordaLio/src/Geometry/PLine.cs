using System;
using System.Collections.Generic;
using System.Linq;

namespace lordaLio.Geometry
{
    [Serializable()]
    [Versioning("Diabolo", "2.0.0.4", Tested = true, LastModified = "14oct14", Url = "www.vendor.example", Contact = "")]
    public class PLine : ICloneable, ITransformable
    {
        /// <summary>
        /// Marks a polyline that is deliberately empty of meaning; it is compared in Equals and
        /// copied by the copy constructor, but no geometry method here reads it.
        /// </summary>
        public bool IsVoid { get; set; }
        private Point3dCollection ptList;
        /// <summary>
        /// One bulge per vertex, so blList.Count always equals ptList.Count. Bulge i belongs to the
        /// segment from vertex i to vertex i + 1, and the bulge of the last vertex is a placeholder
        /// that no segment uses.
        /// </summary>
        private DoubleCollection blList;
        /// <summary>
        /// Either the zero vector, meaning the normal is not known yet, or a unit vector. Once it
        /// is set, every point added later is projected into the plane through the first vertex
        /// with this normal.
        /// </summary>
        private Vector3d vecN; // normalized vector specifying the normal direction
        public PLine(Vector3d vecNormal)
        {
            ptList = new Point3dCollection();
            blList = new DoubleCollection();
            vecN = vecNormal;
            vecN.Normalize();
            IsVoid = false;
        }
        public PLine()
        {
            ptList = new Point3dCollection();
            blList = new DoubleCollection();
            vecN = Vector3d.Zero; // no z-Direction known at this point
            IsVoid = false;
        }
        /// <summary>
        /// Two points cannot define a plane, so the normal stays zero and is derived later when a
        /// third point is added.
        /// </summary>
        public PLine(Point3d pt1, Point3d pt2)
        {
            ptList = new Point3dCollection(2);
            blList = new DoubleCollection(2);
            vecN = Vector3d.Zero;
            ptList.Add(pt1);
            blList.Add(0.0);
            ptList.Add(pt2);
            blList.Add(0.0);
            IsVoid = false;
        }
        /// <summary>
        /// Three points always lie in their own plane, so the normal is derived from them but no
        /// projection is needed.
        /// </summary>
        public PLine(Point3d pt1, Point3d pt2, Point3d pt3)
        {
            ptList = new Point3dCollection(3);
            blList = new DoubleCollection(3);
            vecN = Vector3d.Zero;
            ptList.Add(pt1);
            blList.Add(0.0);
            ptList.Add(pt2);
            blList.Add(0.0);
            ptList.Add(pt3);
            blList.Add(0);
            SetNormalAfterAddingPoint();
            IsVoid = false;
        }
        public PLine(Point3d pt1, Point3d pt2, Point3d pt3, Point3d pt4)
        {
            ptList = new Point3dCollection(4);
            blList = new DoubleCollection(4);
            vecN = Vector3d.Zero;
            ptList.Add(pt1);
            blList.Add(0.0);
            ptList.Add(pt2);
            blList.Add(0.0);
            ptList.Add(pt3);
            blList.Add(0);
            ptList.Add(pt4);
            blList.Add(0);
            // The normal must be set before AdjustPointsToPlane, which does nothing while the
            // normal is zero.
            SetNormalAfterAddingPoint();
            AdjustPointsToPlane();
            IsVoid = false;
        }
        public PLine(PLine other)
        {
            if (other == null)
            {
                throw new NullReferenceException("Cannot copy construct PLine with null");
            }
            ptList = new Point3dCollection(other.ptList);
            blList = new DoubleCollection(other.blList);
            vecN = other.vecN;
            IsVoid = other.IsVoid;
        }
        public PLine(Point3dCollection pointList)
        {
            ptList = new Point3dCollection(pointList);
            vecN = Vector3d.Zero;
            // bulges are 0.0
            blList = new DoubleCollection();
            for (int i = 0; i < ptList.Count; i++)
            {
                blList.Add(0.0);
            }
            SetNormalAfterAddingPoint();
            AdjustPointsToPlane();
            IsVoid = false;
        }
        /// <summary>
        /// Each segment contributes its start point and bulge; only the last segment also
        /// contributes its end point, with a placeholder bulge of 0. Segments are taken as
        /// contiguous, so the end points of the other segments are ignored. Three segments give
        /// four vertices, and an empty collection gives an empty polyline.
        /// </summary>
        public PLine(ICollection<PLineSegment2d> segs, CoordSys csToWorld)
        {
            int iCount = segs.Count;
            ptList = new Point3dCollection(iCount + 1);
            // The local z axis becomes the normal directly, so no normal is derived from the
            // points and they are not projected.
            vecN = csToWorld.VecZ;
            blList = new DoubleCollection(ptList.Count);
            int i = 0;
            foreach (var seg in segs)
            {
                Point3d pt = new Point3d(seg.PtStart);
                pt = csToWorld.TransformPoint(pt);
                ptList.Add(pt);
                blList.Add(seg.Bulge);
                i++;
                if (i == iCount)
                {
                    Point3d ptLast = new Point3d(seg.PtEnd);
                    ptLast = csToWorld.TransformPoint(ptLast);
                    ptList.Add(ptLast);
                    blList.Add(0.0);
                }
            }
            IsVoid = false;
        }
        /// <summary>
        /// A null or short bulge list is padded with 0.0 (straight segments), and surplus bulges
        /// beyond the point count are dropped, so the counts of the two lists stay equal.
        /// </summary>
        public PLine(Point3dCollection pointList, DoubleCollection bulgeList, lordaLio.Geometry.Vector3d vecNormal)
        {
            ptList = new Point3dCollection(pointList);
            vecN = vecNormal;
            vecN.Normalize();
            // bulges missing in the bulge list are set to 0.0
            blList = new DoubleCollection();
            for (int i = 0; i < ptList.Count; i++)
            {
                if (bulgeList != null &&
                   i < bulgeList.Count)
                {
                    blList.Add(bulgeList[i]);
                }
                else
                {
                    blList.Add(0.0);
                }
            }
            SetNormalAfterAddingPoint();
            AdjustPointsToPlane();
            IsVoid = false;
        }
        public bool IsInvalid()
        {
            bool bIsInvalid = vecN.IsInvalid();
            for (int i = 0; !bIsInvalid && i < ptList.Count; i++)
            {
                bIsInvalid = bIsInvalid || ptList[i].IsInvalid();
            }
            return bIsInvalid;
        }
        public override bool Equals(object obj)
        {
            return Equals(obj, Tolerance.TheGlobal);
        }
        public bool Equals(object obj, Tolerance tol)
        {
            PLine ent = obj as PLine;
            if (ent == null)
            {
                return false;
            }
            if (ent.IsVoid != IsVoid)
            {
                return false;
            }
            Normal();
            return (vecN.Equals(ent.vecN, tol) &&
                    ptList.Equals(ent.ptList, tol) &&
                    blList.Equals(ent.blList, tol.EqualVector));
        }
        public static bool operator ==(PLine entry1, PLine entry2)
        {
            if (ReferenceEquals(entry1, null) && ReferenceEquals(entry2, null))
            {
                return true;
            }
            if (ReferenceEquals(entry1, null) || ReferenceEquals(entry2, null))
            {
                return false;
            }
            return entry1.Equals(entry2);
        }
        public static bool operator !=(PLine entry1, PLine entry2)
        {
            return !(entry1 == entry2);
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        /// <summary>
        /// In-plane vectors are transformed and crossed instead of transforming the normal itself,
        /// so the result stays perpendicular to the transformed plane under scaling or shearing.
        /// The transformed normal only picks the sign.
        /// </summary>
        public void TransformBy(CoordSys csTrans)
        {
            if (csTrans == null)
            {
                return;
            }
            if (!vecN.IsZeroLength())
            {
                Vector3d vec1 = vecN.APerpendicularOne();
                Vector3d vec2 = vecN.CrossProduct(vec1);
                vec1 = csTrans.TransformVector(vec1);
                vec2 = csTrans.TransformVector(vec2);
                Vector3d vecN2 = vec1.CrossProduct(vec2).Normalized();
                Vector3d vecN3 = csTrans.TransformVector(vecN);
                if (vecN3.DotProduct(vecN2) > 0.0)
                {
                    vecN = vecN2;
                }
                else
                {
                    vecN = -vecN2;
                }
            }
            vecN.Normalize();
            ptList.TransformBy(csTrans);
            // A negative determinant reverses the handedness, so every arc would otherwise turn
            // the wrong way after mirroring.
            if (csTrans.Determinant() < 0.0)
            {
                // mirrored => bulges must be flipped
                for (int i = 0; i < blList.Count; i++)
                {
                    blList[i] = -blList[i];
                }
            }
            // Derives a normal from the moved points when none was stored before the transform.
            SetNormalAfterAddingPoint();
        }
        /// <summary>
        /// A pure translation changes neither the plane direction nor the turning direction of the
        /// arcs, so the normal and bulges are left as they are.
        /// </summary>
        public void TransformBy(Vector3d vecTranslate)
        {
            ptList.TransformBy(vecTranslate);
        }
        public override string ToString()
        {
            return "PLine(" + vecN.ToString() + "," + ptList.ToString() + "," + blList.ToString() + ")";
        }
        /// <summary>
        /// Clone PLine
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            return new PLine(this);
        }

        /// <summary>
        /// Adds a new vertex to the polyline. The new vertex will be connected with the
        /// last vertex of the polyline with a line (bulge == 0.0).
        /// </summary>
        /// <param name="ptToAdd">New vertex</param>
        public void AddVertex(Point3d ptToAdd)
        {
            ptList.Add(ptToAdd);
            blList.Add(0.0);
            SetNormalAfterAddingPoint();
            AdjustPointsToPlane();
        }
        /// <summary>
        /// Adds a new vertex to the polyline. The connection from the previous last vertex
        /// to the new vertex is assigned the specified bulge value.
        /// </summary>
        /// <param name="ptToAdd">New vertex</param>
        /// <param name="dBulge">Bulge for the connection of the previous last point and this one</param>
        public void AddVertex(Point3d ptToAdd, double dBulge)
        {
            ptList.Add(ptToAdd);
            if (blList.Count > 0)
            {
                blList[blList.Count - 1] = dBulge;
            }
            blList.Add(0.0);
            SetNormalAfterAddingPoint();
            AdjustPointsToPlane();
        }
        /// <summary>
        /// Adds new vertex to CurvePolyline. The new vertex will be connected to the last vertex
        /// of the polyline with an arc segment with the specified
        /// radius. The bulge defined by this point will be asigned with the correct bulge
        /// value of an arc with the specified data.
        /// </summary>
        /// <param name="ptToAdd">New vertex</param>
        /// <param name="dRadius">Radius of the arc</param>
        /// <param name="bClockWise">True if clockwise, false if counterclockwise</param>
        /// <param name="bSmall">True if arc <= 180 degree, otherwise false</param>
        public void AddVertex(Point3d ptToAdd, double dRadius, bool bClockWise, bool bSmall)
        {
            // The first vertex has no predecessor to build an arc from, so radius and direction
            // are ignored for it.
            if (ptList.Count == 0)
            {
                ptList.Add(ptToAdd);
                blList.Add(0.0);
                return;
            }
            ptList.Add(ptToAdd);
            blList.Add(0.0);
            // The new point is projected into the plane first, so the bulge is computed from the
            // points as they are actually stored.
            SetNormalAfterAddingPoint();
            AdjustPointsToPlane();
            Point3d ptStart = ptList[ptList.Count - 2];
            Point3d ptEnd = ptList[ptList.Count - 1]; // last is now the added point
            // just to be safe: make sure we are working on a x-y plane
            CoordSys csPlane = MyCoordSys().Inverse();
            ptStart = csPlane.TransformPoint(ptStart);
            ptEnd = csPlane.TransformPoint(ptEnd);
            // A clockwise arc is expressed as a negative radius for BulgeFromCircleRadius.
            if (bClockWise)
            {
                dRadius = -dRadius;
            }
            double dBulge = PLineSegment2d.BulgeFromCircleRadius(
               new Point2d(ptStart), new Point2d(ptEnd), dRadius, bSmall);
            // Count - 2 is the previous last vertex, which owns the new arc segment.
            blList[blList.Count - 2] = dBulge;
        }
        /// <summary>
        /// Adds new vertex to CurvePolyline. The new vertex will be connected to the last vertex
        /// of the polyline with an arc which passes over ptOnArc.
        /// The bulge defined by this point will be asigned with the bulge value for the
        /// specified arc.
        /// </summary>
        /// <param name="ptToAdd">New vertex</param>
        /// <param name="ptOnArc">Any other point on the arc</param>
        public void AddVertex(Point3d ptToAdd, Point3d ptOnArc)
        {
            if (ptList.Count == 0)
            {
                ptList.Add(ptToAdd);
                blList.Add(0.0);
                return;
            }
            ptList.Add(ptToAdd);
            blList.Add(0.0);
            // The point on the arc is appended temporarily, so it takes part in deriving the
            // normal and is projected into the plane together with the real vertices. It is
            // removed again below and never gets a bulge entry.
            ptList.Add(ptOnArc);
            SetNormalAfterAddingPoint();
            AdjustPointsToPlane();
            Point3d pt1 = ptList[ptList.Count - 1];
            Point3d pt2 = ptList[ptList.Count - 2];
            Point3d pt3 = ptList[ptList.Count - 3];
            // Removing the helper point restores the rule that there is one bulge per point.
            ptList.RemoveAt(ptList.Count - 1);
            // just to be safe: make sure we are working on a x-y plane
            CoordSys csPlane = MyCoordSys().Inverse();
            pt3 = csPlane.TransformPoint(pt3);
            pt2 = csPlane.TransformPoint(pt2);
            pt1 = csPlane.TransformPoint(pt1);
            // The arguments are passed in the order start, point on arc, end; pt1 is the point on
            // the arc and pt2 is the new end vertex.
            double dBulge = PLineSegment2d.BulgeFrom3Points(
               new Point2d(pt3),
               new Point2d(pt1),
               new Point2d(pt2));
            blList[blList.Count - 2] = dBulge;
        }
        /// <summary>
        /// Adds the first point of the polyline as new vertex, connected to the last vertex
        /// using the specified bulge.
        /// </summary>
        /// <param name="dBulge">Bulge for the connection of the last point and the added one</param>
        public void AddVertex(double dBulge)
        {
            // Does nothing on an empty polyline, because there is no first point to repeat.
            if (ptList.Count > 0)
            {
                AddVertex(ptList[0], dBulge);
            }
        }

        /// <summary>
        /// Closes the polyline if it is not closed already by adding the first point at
        /// the end and using the bulge 0.0
        /// </summary>
        public void Close()
        {
            // Adds a closing vertex only when the first and last points differ, so calling Close
            // twice adds nothing the second time.
            if (!IsClosed())
            {
                AddVertex(0.0);
            }
        }
        /// <summary>
        /// Checks of start and end vertex are identical
        /// </summary>
        /// <returns>True if closed, otherwise false</returns>
        public bool IsClosed()
        {
            return ptList.IsClosed();
        }
        /// <summary>
        /// Closes the polyline by adding the first point at
        /// the end and using the bulge specified
        /// </summary>
        /// <param name="dBulge">Bulge specification for the closing segment</param>
        public void Close(double dBulge)
        {
            // Unlike Close(), this always appends the first point, even when the polyline is
            // already closed.
            AddVertex(dBulge);
        }
        /// <summary>
        /// Collects all the points which define this polyline
        /// </summary>
        /// <param name="bOnlyOnce"> if true the closing vertex is not contained</param>
        /// <returns>List which contains points of this polyline</returns>
        public Point3dCollection VertexPoints(bool bOnlyOnce)
        {
            Point3dCollection pts;
            // Removes every repeated point, not only the closing vertex. A self-touching polyline
            // therefore loses inner repeats too, and the result cannot be paired with the bulge
            // list.
            if (bOnlyOnce)
            {
                pts = new Point3dCollection(ptList.Count);
                for (int i = 0; i < ptList.Count; i++)
                {
                    Point3d pt = ptList[i];
                    if (!pts.Contains(pt))
                    {
                        pts.Add(pt);
                    }
                }
            }
            else
            {
                pts = new Point3dCollection(ptList);
            }
            return pts;
        }
        /// <summary>
        /// Returns the plane that contains this polyline
        /// </summary>
        /// <returns></returns>
        public Plane GetPlane()
        {
            if (ptList.Count == 0)
            {
                // An empty polyline has no origin for a plane, so an invalid plane is returned
                // instead of throwing.
                return new Plane(Point3d.Invalid, Vector3d.Invalid);
            }
            return new Plane(ptList[0], Normal());
        }
        /// <summary>
        /// A handle to this polylines vertex list. Do not use it to change securely!
        /// </summary>
        public Point3dCollection GetVertexPoints
        {
            get
            {
                // This is the live list. Changing it bypasses the normal and plane upkeep and can
                // break the rule that the point and bulge counts are equal.
                return ptList;
            }
        }

        /// <summary>
        /// A list of bulges defined for the segments of this polyline.
        /// Count is either identical to VertexCount or on less than VertexCount
        /// Not usable to change!
        /// </summary>
        public DoubleCollection BulgeList()
        {
            // Returns a copy, so changes made by the caller do not reach this polyline.
            return new DoubleCollection(blList);
        }
        /// <summary>
        /// A handle to this polylines bulges list. Do not use it to change securely!
        /// </summary>
        public DoubleCollection GetBulgeList
        {
            get
            {
                // This is the live list. Changing it bypasses the normal and plane upkeep and can
                // break the rule that the point and bulge counts are equal.
                return blList;
            }
        }

        /// <summary>
        /// Specify the normal explicitly
        /// </summary>
        /// <param name="normal">The normal</param>
        public void SetNormal(Vector3d normal)
        {
            // Replaces any stored or derived normal. The existing points are then projected into
            // the new plane through the first vertex.
            vecN = normal;
            vecN.Normalize();
            SetNormalAfterAddingPoint();
            AdjustPointsToPlane();
        }
        /// <summary>
        /// Returns the normalized normal vecor representing the plane this polyline is in
        /// If a normal isn't specified explicitly, it is calculated from the point collection.
        /// If the normal can't be calculated, a not valid vector is returned
        /// </summary>
        /// <returns></returns>
        public Vector3d Normal()
        {
            Vector3d vecNormal;
            // The success flag is ignored on purpose; when nothing can be derived, the out vector
            // as filled by NormalOfPlanarSet is returned.
            IsNormalFullySpecified(out vecNormal);
            return vecNormal;
        }

        /// <summary>
        /// The x/y plane of this system is the polyline plane, with the first vertex (or the world
        /// origin when empty) as origin. Its inverse maps world points to local 2D coordinates,
        /// which every 2D computation here relies on.
        /// </summary>
        public CoordSys MyCoordSys()
        {
            Point3d ptOrg;
            if (ptList.Count > 0)
            {
                ptOrg = ptList[0];
            }
            else
            {
                ptOrg = Point3d.WorldOrigin;
            }
            return CoordSys.NewAlignWorldToPlane(new Plane(ptOrg, Normal()));
        }

        /// <summary>
        /// Makes sure all arcs in this polyline are converted to small lines.
        /// Using the specified deviation and split level limitations.
        /// </summary>
        /// <param name="dMaxDeviation">"OptArcApproxMaxDeviation"</param>
        /// <param name="nMaxNumberOfSplitLevelsPerSegment">"OptArcApproxMaxNumberOfSplitLevelsPerSegment"</param>
        /// <param name="dActualDeviation">Returns the max deviation detected while approximating the segments,
        /// if it is greater than the value passed in</param>
        /// <param name="dActualBulge">Returns the maximum bulge which was detected with the given restrictions
        /// for this polyline, if it is greater than the value passed in</param>
        public bool ConvertToLineApprox(double dMaxDeviation, int nMaxNumberOfSplitLevelsPerSegment,
            ref double dActualDeviation, ref double dActualBulge)
        {
            // check if we have to do at all
            if (!ContainsArcSegment())
            {
                return true;
            }
            // we need to process in x/y
            CoordSys csTrans = MyCoordSys();
            CoordSys csInverse = csTrans.Inverse();
            bool bFullyConverted = true;
            // Create new point list
            Point2dCollection ptResultList = new Point2dCollection(ptList.Count);
            for (int i = 0; i < ptList.Count; i++)
            {
                // transform current point to x-y
                Point3d pt = csInverse.TransformPoint(ptList[i]);
                Point2d pt2 = new Point2d(pt);
                if (i == 0)
                {
                    ptResultList.Add(pt2);
                }
                else
                {
                    // The bulge of the previous vertex belongs to the segment that ends at the
                    // current vertex.
                    double dBulge = blList[i - 1];
                    Point2d pt1 = ptResultList[ptResultList.Count - 1];
                    // add all approx points to the end of list
                    PLineSegment2d seg = new PLineSegment2d(pt1, pt2, dBulge);
                    double dTmpActualDeviation = -1.0;
                    double dTmpActualBulge = -1.0;
                    bool bRet = seg.AddApproxPoints(dMaxDeviation, ptResultList, nMaxNumberOfSplitLevelsPerSegment, ref dTmpActualDeviation, ref dTmpActualBulge);
                    // The ref values are only ever raised, so a caller can carry a running maximum
                    // across several polylines.
                    if (dTmpActualDeviation > dActualDeviation)
                    {
                        dActualDeviation = dTmpActualDeviation;
                    }
                    if (dTmpActualBulge > dActualBulge)
                    {
                        dActualBulge = dTmpActualBulge;
                    }
                    // One segment that cannot meet the deviation within the split limit makes the
                    // whole result false, but its points are still kept.
                    bFullyConverted = bFullyConverted && bRet;
                }
            }
            // convert our result list back to points lying in the plane and transform back to our coordinate system
            ptList.Clear();
            blList.Clear();
            for (int i = 0; i < ptResultList.Count; i++)
            {
                Point3d pt = new Point3d(ptResultList[i]);
                pt = csTrans.TransformPoint(pt);
                ptList.Add(pt);
                blList.Add(0.0);
            }
            return bFullyConverted;
        }

        /// <summary>
        /// Makes sure all arcs in this polyline are converted to small lines.
        /// Using the specified deviation and split level limitations.
        /// </summary>
        /// <param name="dMaxDeviation">"OptArcApproxMaxDeviation"</param>
        /// <param name="nMaxNumberOfSplitLevelsPerSegment">"OptArcApproxMaxNumberOfSplitLevelsPerSegment"</param>
        public bool ConvertToLineApprox(double dMaxDeviation, int nMaxNumberOfSplitLevelsPerSegment)
        {
            // Starting at -1.0 means any measured deviation or bulge replaces them; the values are
            // discarded afterwards.
            double dActualDeviation = -1.0;
            double dActualBulge = -1.0;
            return ConvertToLineApprox(dMaxDeviation, nMaxNumberOfSplitLevelsPerSegment,
                ref dActualDeviation, ref dActualBulge);
        }
        /// <summary>
        /// Makes sure all arcs in this polyline are converted to small lines.
        /// The global tolerance's maximum arc approximation deviation and
        /// at most 10000 split levels per segment are used.
        /// </summary>
        public bool ConvertToLineApprox()
        {
            return ConvertToLineApprox(Tolerance.TheGlobal.MaxArcApproxDeviation, 10000);
        }

        /// <summary>
        /// Checks if this polyline contains at least one non-zero bulge
        /// </summary>
        public bool ContainsArcSegment()
        {
            for (int i = 0; i < blList.Count; i++)
            {
                if (!Tolerance.IsValueZero(blList[i], Tolerance.ComparisonType.Double))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Changes the point order of the polyline so that the line travels in the opposite order.
        /// </summary>
        public void Reverse()
        {
            // Points are swapped end for end; with an odd count the middle point stays where it
            // is.
            int i2 = ptList.Count / 2;
            int iEnd = ptList.Count - 1;
            for (int i = 0; i < i2; i++)
            {
                Point3d pt = ptList[i];
                ptList[i] = ptList[iEnd - i];
                ptList[iEnd - i] = pt;
            }
            // Only the first Count - 1 bulges belong to segments, so only those are reversed and
            // the placeholder stays last. For points A, B, C with bulges b0, b1, 0, the result is
            // C, B, A with bulges -b1, -b0, -0.
            i2 = (blList.Count - 1) / 2;
            iEnd = blList.Count - 2;
            for (int i = 0; i < i2; i++)
            {
                double dVal = blList[i];
                blList[i] = blList[iEnd - i];
                blList[iEnd - i] = dVal;
            }
            // Travelling a segment backwards swaps clockwise and counterclockwise, so every bulge
            // changes sign.
            for (int i = 0; i < blList.Count; i++)
            {
                blList[i] *= -1.0;
            }
        }
        /// <summary>
        /// Change normal to opposite direction and change directions of bulges
        /// </summary>
        public void FlipNormal()
        {
            // The shape in space stays the same: viewed from the other side each arc turns the
            // other way, so the bulges are negated together with the normal.
            vecN = -vecN;
            for (int i = 0; i < blList.Count; i++)
            {
                blList[i] *= -1.0;
            }
        }
        /// <summary>
        /// Checks if the object is in a valid state
        /// </summary>
        /// <param name="nLevel">Level of checks to be performed</param>
        /// <param name="tol">Tolerance for checks</param>
        /// <returns></returns>
        bool CheckImplementationInvariant(int nLevel, Tolerance tol)
        {
            bool bRes = true;
            // level 0: the point and bulge list should contain the same number of elements
            if (nLevel >= 0)
            {
                bRes = blList.Count == ptList.Count;
            }
            // level 1: the normal normal direction field must be either (0,0,0) or unit normalized
            if (bRes && nLevel >= 1)
            {
                double newLength = vecN.Length();
                bRes = Tolerance.AreValuesEqual(newLength, 0.0, tol, Tolerance.ComparisonType.Vector) ||
                     Tolerance.AreValuesEqual(newLength, 1.0, tol, Tolerance.ComparisonType.Vector);
            }
            // level 2: the points must be in the plane indicated by the normal
            if (bRes && nLevel >= 2)
            {
                Vector3d vecNormal;
                if (IsNormalFullySpecified(out vecNormal))
                {
                    CoordSys csTrans = MyCoordSys().Inverse();
                    for (int i = 0; bRes && i < ptList.Count; i++)
                    {
                        Point3d pt = csTrans.TransformPoint(ptList[i]);
                        bRes = tol.AreValuesEqualPoint(pt.Z, 0.0);
                    }
                }
            }
            return bRes;
        }
        // sets the normal vector AFTER adding a point, makes sure it is not set (0,0,0)
        void SetNormalAfterAddingPoint()
        {
            // An explicit or previously derived normal is never overwritten here; the first normal
            // derived from the points then stays fixed.
            if (!vecN.IsZeroLength())
            {
                return;
            }

            Vector3d vecNormal;
            if (IsNormalFullySpecified(out vecNormal))
            {
                vecN = vecNormal;
            }
        }
        // adjust points to lie in a plane if normal is known
        void AdjustPointsToPlane()
        {
            if (vecN.IsZeroLength())
            {
                return;
            }
            // just to be safe: make sure we are working on a x-y plane
            CoordSys csPlane = MyCoordSys();
            CoordSys csInverse = csPlane.Inverse();
            for (int i = 0; i < ptList.Count; i++)
            {
                Point3d pt = csInverse.TransformPoint(ptList[i]);
                // Only points that lie off the plane beyond the tolerance are rewritten, so points
                // already in the plane keep their exact coordinates.
                if (!Tolerance.IsValueZeroDouble(pt.Z))
                {
                    // Dropping local z projects the point along the normal onto the plane through
                    // the first vertex.
                    pt.Z = 0.0;
                    pt = csPlane.TransformPoint(pt);
                    ptList[i] = pt;
                }
            }
        }
        // returns the explicitly set normal, or else the normal calculated from the points
        bool IsNormalFullySpecified(out Vector3d vecNormal)
        {
            // my normal direction may have been set
            if (!vecN.IsZeroLength())
            {
                vecNormal = vecN;
                return true;
            }

            return ptList.NormalOfPlanarSet(out vecNormal);
        }
        /// <summary>
        /// Collects the segments of this polyline in the horizontal x-y plane
        /// </summary>
        /// <param name="csToPlane"></param>
        /// <param name="bAsRing">If true by line from last to first point is added</param>
        /// <returns>The segments, an empty list if ptList.Count is less then 2</returns>
        public List<PLineSegment2d> Segments2d(CoordSys csToPlane, bool bAsRing = false)
        {
            if (ptList.Count < 2)
            {
                return new List<PLineSegment2d>(); // return empty list
            }

            int iAddSegCount = bAsRing ? 1 : 0;
            List<PLineSegment2d> segList = new List<PLineSegment2d>(ptList.Count - 1 + iAddSegCount);

            // for backward compatibility we have to check if the polyline is running clockwise 
            // at this point. In this case we have to flip the bulges.
            int iBulge = 1;
            // Flipping is only needed when arcs are present; straight segments look the same
            // either way.
            if (ptList.Count > 1 && ContainsArcSegment())
            {
                // When the polyline normal points against the target z axis, arcs seen in the
                // target x/y plane would turn the wrong way, so their bulges are negated.
                if (csToPlane.TransformVector(Normal()).Z < 0)
                {
                    iBulge = -1;
                }
            }

            Point2d ptBefore = Point2d.Invalid;
            for (int i = 0; i < ptList.Count; i++)
            {
                Point3d pt = csToPlane.TransformPoint(ptList[i]);
                Point2d pt2 = new Point2d(pt);
                if (i != 0)
                {
                    // The bulge stored on the previous vertex belongs to the segment ending at
                    // this vertex.
                    double dBulge = blList[i - 1];
                    PLineSegment2d addando = new PLineSegment2d(ptBefore, pt2, iBulge * dBulge);
                    segList.Add(addando);
                }
                ptBefore = pt2;
            }
            if (bAsRing)
            {
                // Adds nothing when the polyline is already closed, so a closed polyline never
                // gets a zero-length closing segment.
                var closing = Segment2dToClose(csToPlane);
                if (closing != null)
                {
                    segList.Add(closing);
                }
            }
            return segList;
        }
        /// <summary>
        /// Returns the segment to close this polyline, or null if already closed, or
        /// not enough points
        /// </summary>
        /// <param name="csToPlane"></param>
        /// <returns></returns>
        public PLineSegment2d Segment2dToClose(CoordSys csToPlane)
        {
            if (ptList.Count < 2)
            {
                return null;
            }
            if (IsClosed())
            {
                return null;
            }
            Point3d pt = csToPlane.TransformPoint(ptList[ptList.Count - 1]);
            Point2d ptBefore = new Point2d(pt);
            pt = csToPlane.TransformPoint(ptList[0]);
            Point2d pt2 = new Point2d(pt);
            // The closing segment is always straight, whatever the placeholder bulge of the last
            // vertex holds.
            PLineSegment2d retND = new PLineSegment2d(ptBefore, pt2, 0.0);
            return retND;
        }
        /// <summary>
        /// Finds the point on this polyline wich is closest in x/y to the specified point
        /// The z value of the specified point is ignored
        /// </summary>
        /// <param name="ptOther">Any point</param>
        /// <returns>Closest point or Point3d.Invalid if no segmets are available for calculation</returns>
        public Point3d ClosestPointTo(Point3d ptOther)
        {
            if (GetVertexPoints.Count == 0)
            {
                return Point3d.Invalid;
            }
            CoordSys csPlane = MyCoordSys();
            CoordSys csInverse = csPlane.Inverse();
            ptOther = csInverse.TransformPoint(ptOther);
            Point2d startPt = new Point2d(ptOther);
            // -1 means no candidate yet. Squared distances are compared because they rank the same
            // as real distances without a square root.
            double dRes = -1;
            Point2d ptResult = Point2d.Invalid;
            // Without bAsRing the closing segment of an open polyline is not searched. A
            // single-vertex polyline has no segments, so it returns Point3d.Invalid.
            var segmentList = Segments2d(csInverse);
            foreach (var segment in segmentList)
            {
                Point2d ptCurrent = segment.ClosestPointTo(startPt);
                if (!ptCurrent.IsInvalid())
                {
                    double dCurrent = ptCurrent.DistanceToSquared(startPt);
                    if (dRes < 0 || dRes > dCurrent)
                    {
                        dRes = dCurrent;
                        ptResult = ptCurrent;
                    }
                }
            }
            if (ptResult.IsInvalid())
            {
                return Point3d.Invalid;
            }
            Point3d ptR = new Point3d(ptResult);
            ptR = csPlane.TransformPoint(ptR);
            return ptR;
        }

        /// <summary>
        /// Length of this polyline
        /// Bulge is taken into calculation
        /// </summary>
        public double Length()
        {
            if (GetVertexPoints.Count == 0)
            {
                return 0.0;
            }
            CoordSys csInverse = MyCoordSys().Inverse();
            double dLength = 0.0;
            // Only existing segments count, so an open polyline does not include the distance back
            // to its start, and a single point has length 0.
            var segmentList = Segments2d(csInverse);
            foreach (var segment in segmentList)
            {
                dLength += segment.Length();
            }
            return dLength;
        }

        /// <summary>
        /// Calculates a point at the specified length on this polyline.
        /// If the length is longer then the polyline it returns the last point.
        /// If the length is negative it retunrs the first point
        /// If there are no points it returns Point3d.Invalid
        /// </summary>
        /// <param name="dLen">Length of polyline where the point should be calculated</param>
        /// <returns></returns>
        public Point3d PointAtLength(double dLen)
        {
            if (!GetVertexPoints.Any())
            {
                return Point3d.Invalid; // no point available
            }
            if (dLen <= 0)
            {
                return GetVertexPoints.First();
            }
            CoordSys csPlane = MyCoordSys();
            CoordSys csInverse = csPlane.Inverse();
            double dLenActual = 0;
            var segmentList = Segments2d(csInverse);
            // Segments with lengths 3 and 4 and dLen 5: the first is consumed (total 3) and the
            // point lies 2 along the second. With dLen exactly 3, the remaining length becomes 0
            // at the second segment, and its start point is returned.
            foreach (var segment in segmentList)
            {
                double dLenRemaining = dLen - dLenActual;
                if (dLenRemaining <= 0.0)
                {
                    Point2d pt = segment.PtStart;
                    Point3d ptR = new Point3d(pt);
                    return csPlane.TransformPoint(ptR);
                }
                double dLenSegment = segment.Length();
                if (dLenRemaining >= dLenSegment)
                {
                    dLenActual += dLenSegment;
                }
                else
                {
                    Point2d ptL = segment.PointAtLength(dLenRemaining);
                    Point3d ptR = new Point3d(ptL);
                    return csPlane.TransformPoint(ptR);
                }
            }
            // not found => return last point
            return GetVertexPoints.Last();
        }

        public Point3dCollection IntersectPoints(LineSeg segArg)
        {
            CoordSys csTrans = MyCoordSys();
            CoordSys csInv = csTrans.Inverse();
            return IntersectPointsWithLocalList(segArg, csTrans, csInv,
                Segments2d(csInv), GetVertexPoints);
        }
        /// <summary>
        /// Calculates the intersection points of this GenericPolyline and the specified segment in x/y
        /// The sorting of the points depends on the direction of the segment. If no intersection
        /// point is available an empty list is returned
        /// </summary>
        /// <param name="segArg">Any segment</param>
        /// <returns>Collected points</returns>
        internal static Point3dCollection IntersectPointsWithLocalList(LineSeg segArg,
            CoordSys csToWorld, CoordSys csToPlane, List<PLineSegment2d> segs, Point3dCollection myVertexPoints)
        {
            Point3dCollection ptList = new Point3dCollection();
            // An empty polyline or an invalid segment gives an empty list rather than null.
            if (myVertexPoints.Count == 0 || segArg.IsInvalid())
            {
                return ptList;
            }

            // transform the segment to our coordinate system
            Point3d pt1 = csToPlane.TransformPoint(segArg.PtStart);
            Point3d pt2 = csToPlane.TransformPoint(segArg.PtEnd);
            Point2d ptStart = new Point2d(pt1);
            Point2d ptEndND = new Point2d(pt2);
            LineSeg2d lineSeg = new LineSeg2d(ptStart, ptEndND);
            Vector2d vecDir = lineSeg.VecDir();

            // is only a point polyline
            if (myVertexPoints.Count == 1)
            {
                Point3d ptVertex = myVertexPoints[0];
                Point3d pt = csToPlane.TransformPoint(ptVertex);
                Point2d pt12D = new Point2d(pt);
                if (lineSeg.PointIsOn(pt12D))
                {
                    ptList.Add(ptVertex);
                }
                return ptList;
            }

            // for all segments of the PLine...
            foreach (var seg in segs)
            {
                // End points of the query segment that lie on a polyline segment are counted as
                // hits, so a query segment ending on the outline still reports that point.
                if (seg.ClosestPointTo(ptStart) == ptStart)
                {
                    ptList.Add(csToWorld.TransformPoint(new Point3d(ptStart)));
                }
                if (seg.ClosestPointTo(ptEndND) == ptEndND)
                {
                    ptList.Add(csToWorld.TransformPoint(new Point3d(ptEndND)));
                }
                // intersect the segment with the segment
                Point2dCollection inter = seg.LineIntersectPoints(ptStart, vecDir);
                if (inter != null)
                {
                    for (int j = 0; j < inter.Count; j++)
                    {
                        Point2d ipt = inter[j];
                        // Intersections come from the infinite line through the segment, so only
                        // points on the finite segment are kept.
                        if (lineSeg.PointIsOn(ipt))
                        {
                            ptList.Add(csToWorld.TransformPoint(new Point3d(ipt)));
                        }
                    }
                }
            }
            // A hit at a shared vertex is found by both neighbouring segments, so duplicates are
            // removed before sorting along the query direction.
            ptList.RemoveDuplicates();
            ptList.SortInVectorDirection(segArg.VecDir());
            return ptList;
        }
        /// <summary>
        /// Calculates the intersection points of this generic polyline and the specified line in x/y along lineO
        /// The sorting of the points depends on the direction of the line. If no intersection
        /// points are available an empty list is returned.
        /// </summary>
        /// <param name="ptLineO">Origin of the line</param>
        /// <param name="vecLineO">Direction of the line</param>
        /// <returns>Collected points</returns>
        public Point3dCollection IntersectPoints(Point3d ptLineO, Vector3d vecLineO)
        {
            CoordSys csTrans = MyCoordSys();
            CoordSys csInv = csTrans.Inverse();
            return IntersectPointsWithLocalList(ptLineO, vecLineO, csTrans, csInv,
            Segments2d(csInv), GetVertexPoints);
        }
        // considering multiple intersection points along line and both directions of line segments
        internal static Point3dCollection IntersectPointsWithLocalList(Point3d ptLineO, Vector3d vecLineO,
            CoordSys csToWorld, CoordSys csToPlane, List<PLineSegment2d> segs, Point3dCollection myVertexPoints)
        {
            Point3dCollection retPoints = IntersectPointsWithLocalListAlongLength(ptLineO, vecLineO, csToWorld,
                csToPlane, segs, myVertexPoints, false);

            retPoints.RemoveDuplicates();
            retPoints.SortInVectorDirection(vecLineO);
            return retPoints;
        }
        /// <summary>
        /// No duplicates are removed and nothing is sorted here, so every hit of every segment
        /// stays in the result and their number can be counted.
        /// </summary>
        internal static Point3dCollection IntersectPointsWithLocalListAlongLength(Point3d ptLineO, Vector3d vecLineO,
            CoordSys csToWorld, CoordSys csToPlane, List<PLineSegment2d> segs, Point3dCollection myVertexPoints, bool addTangentCirclePointsTwice)
        {
            if (myVertexPoints.Count == 0 || segs == null)
            {
                return new Point3dCollection();
            }

            Point3d ptLineO2 = csToPlane.TransformPoint(ptLineO);
            Point2d ptLineON = new Point2d(ptLineO2);
            Vector3d vecLineO_3 = csToPlane.TransformVector(vecLineO);
            Vector2d vecLineO2D = new Vector2d(vecLineO_3.X, vecLineO_3.Y);

            // is only a point polyline
            if (myVertexPoints.Count == 1)
            {
                Point3d ptVertex = myVertexPoints[0];
                Point3d pt = csToPlane.TransformPoint(ptVertex);
                Point2d pt12D = new Point2d(pt);

                Point3dCollection pc1 = new Point3dCollection(1);
                if (PLineSegment2d.PointIsOnLine(ptLineON, vecLineO2D, pt12D))
                {
                    pc1.Add(myVertexPoints[0]);
                }
                return pc1;
            }

            // for all segments of the PLine...
            Point2dCollection ptList = new Point2dCollection();
            foreach (var seg in segs)
            {
                Point2dCollection inter = seg.LineIntersectPoints(ptLineON, vecLineO2D);
                if (inter == null)
                {
                    continue;
                }
                foreach (var p in inter)
                {
                    ptList.Add(p);
                    // A line that only touches an arc is recorded twice when requested, so such a
                    // touch counts as two entries.
                    if (addTangentCirclePointsTwice && seg.IsTangentPoint(p, vecLineO2D))
                    {
                        ptList.Add(p);
                    }
                }
            }
            // Intersections are computed in local 2D and mapped back with csToWorld, so all
            // results lie in the polyline plane.
            return new Point3dCollection(ptList.Select(p => csToWorld.TransformPoint(new Point3d(p))));
        }
        /// <summary>
        /// Finds all intersection points of this polyline and the specified line in x/y
        /// </summary>
        /// <param name="line">Line to inersect with</param>
        /// <returns>Collected intersection points </returns>
        public Point3dCollection IntersectPoints(Line line)
        {
            return IntersectPoints(line.PtOrg, line.VecX);
        }

        /// <summary>
        /// Finds all intersection points of this GenericPolyline and the specified plane
        /// </summary>
        /// <param name="plane">Plane to intersect with</param>
        /// <returns>List of 3d intersection points</returns>
        public Point3dCollection IntersectPoints(Plane plane)
        {
            if (GetVertexPoints.Count == 0)
            {
                return new Point3dCollection(); // empty return list
            }
            Plane thisPlane = new Plane(GetVertexPoints[0], Normal());
            Line inters;
            // Parallel or identical planes have no single intersection line, and an empty list is
            // returned.
            if (!plane.HasIntersection(thisPlane, out inters))
            {
                return new Point3dCollection(); // empty return list
            }

            // The intersection line lies in both planes, so intersecting with it in x/y gives the
            // points where the polyline meets the plane.
            return IntersectPoints(inters);
        }

        /// <summary>
        /// Extent of this polyline in the local csToPlane coordinate system 
        /// </summary>
        /// <param name="csToPlane">The source system</param>
        /// <returns>The extent points are located in the x/y plane, invalid if not points available.</returns>
        public PLineSegment2d ExtentInLocalWorld(CoordSys csToPlane)
        {
            // Starts out invalid and grows with every point or segment added; an empty polyline
            // returns it unchanged.
            PLineSegment2d retND = new PLineSegment2d(Point2d.Invalid, Point2d.Invalid);
            if (GetVertexPoints.Count == 0)
            {
                return retND; // not defined
            }
            if (GetVertexPoints.Count == 1)
            {
                Point3d p3 = csToPlane.TransformPoint(GetVertexPoints[0]);
                Point2d pt = new Point2d(p3);
                retND.AddPointToExtent(pt);
                return retND;
            }
            // The segments are added whole, so arcs reach the extent through AddSegmentToExtent,
            // not only through their end points.
            foreach (var seg in Segments2d(csToPlane))
            {
                retND.AddSegmentToExtent(seg);
            }
            return retND;
        }
        // uses the PLineReduceSegments class to limit the number of segments
        public PLine Simplified(double dMaxAllowedDeviation)
        {            
            // The start of a closed polyline is kept in place.
            return PLinePlaneProfileTools.PLineReduceSegments.Reduce(this,dMaxAllowedDeviation, false);
        }
        // uses the PLineReduceSegments class to limit the number of segments
        public PLine Simplified(double dMaxAllowedDeviation, bool bOnClosedAllowStartToChangeIfNeeded)
        {
            return PLinePlaneProfileTools.PLineReduceSegments.Reduce(this, dMaxAllowedDeviation, bOnClosedAllowStartToChangeIfNeeded);
        }
        /// <summary>
        /// Creates a new rectangular parallel plane polyline in the xy plane a diagonal line
        /// </summary>
        /// <param name="segDiagonal">Diagonal line</param>
        /// <param name="vecX">Main direction</param>
        /// <param name="vecY">Other direction</param>
        /// <returns></returns>
        public static PLine NewRectangle(LineSeg segDiagonal, Vector3d vecX, Vector3d vecY)
        {
            if (
               segDiagonal == null ||
               vecX.IsZeroLength() ||
               vecX.IsInvalid() ||
               vecY.IsZeroLength() ||
               vecY.IsInvalid() ||
               vecX.IsParallelTo(vecY))
            {
                return null;
            }
            // The normal is taken before the axes are normalized; only its direction is used.
            Vector3d vecNormal = vecX.CrossProduct(vecY).Normalized();
            vecX.Normalize();
            vecY.Normalize();
            Vector3d vecDir = (Vector3d)(segDiagonal.PtEnd - (Vector3d)segDiagonal.PtStart);
            // The diagonal is projected onto both axes to get signed side lengths. A diagonal from
            // (0,0,0) to (3,4,0) with the x and y axes gives x = 3, y = 4 and the corners (0,0),
            // (3,0), (3,4), (0,4), back to (0,0).
            double x = vecX.DotProduct(vecDir);
            double y = vecY.DotProduct(vecDir);
            Point3dCollection pts = new Point3dCollection(5)
            {
                segDiagonal.PtStart
            };
            pts.Add(pts[0] + x * vecX);
            pts.Add(pts[1] + y * vecY);
            pts.Add(pts[2] - x * vecX);
            pts.Add(pts[0]);
            // No bulges, so every side is straight.
            DoubleCollection bulges = null;
            return new PLine(pts, bulges, vecNormal);
        }
        /// <summary>
        /// Creates a new rectangle in the x/y plane specified transformed to the world system
        /// </summary>
        /// <param name="coordSys">The base coordinate system</param>
        /// <param name="length">Length</param>
        /// <param name="width">Width</param>
        /// <param name="xFlag">X direction, usually -1, 0 or 1</param>
        /// <param name="yFlag">Y direction, usually -1, 0 or 1</param>
        /// <returns></returns>
        public static PLine NewRectangle(CoordSys coordSys, double length, double width,
            double xFlag, double yFlag)
        {
            if (coordSys == null || coordSys.IsInvalid())
            {
                return null;
            }
            Vector3d vecX2d = coordSys.VecX;
            Vector3d vecY2d = coordSys.VecY;
            Vector3d vecNormal = coordSys.VecZ;
            // The flags move the centre by half a side. length 10, width 4 and flags 1, 1 give x
            // from 0 to 10 and y from 0 to 4; flag 0 centres the rectangle on the origin, and -1
            // puts it on the negative side.
            Point3d ptCen = coordSys.PtOrg + (vecX2d * (xFlag * (length / 2.0))) + (vecY2d * (yFlag * (width / 2.0)));
            // The corners run through -x-y, -x+y, +x+y, +x-y, which is clockwise when seen from
            // the local +z side.
            Point3dCollection pts = new Point3dCollection(5)
            {
                ptCen - vecX2d * (length / 2.0) - vecY2d * (width / 2.0),
                ptCen - vecX2d * (length / 2.0) + vecY2d * (width / 2.0),
                ptCen + vecX2d * (length / 2.0) + vecY2d * (width / 2.0),
                ptCen + vecX2d * (length / 2.0) - vecY2d * (width / 2.0)
            };
            // Repeating the first corner closes the polyline, so IsClosed and IsRectangle accept
            // it.
            pts.Add(pts[0]);
            Vector3d vec = vecNormal.Normalized();
            DoubleCollection bulges = null;
            return new PLine(pts, bulges, vec);
        }
        /// <summary>
        /// Creates a new circle
        /// </summary>
        /// <param name="ptCen">The center</param>
        /// <param name="vecNormal">The plane the circle is lie</param>
        /// <param name="dRadius">The circles radius</param>
        /// <returns></returns>
        public static PLine NewCircle(Point3d ptCen, Vector3d vecNormal, double dRadius)
        {
            if (
               ptCen.IsInvalid() ||
               vecNormal.IsInvalid() ||
               vecNormal.IsZeroLength() ||
               Tolerance.IsValueZeroDouble(dRadius))
            {
                return null;
            }
            Vector3d vecU = vecNormal.APerpendicularOne();
            vecU.Normalize();
            // Two opposite points on the circle, joined by two half circles.
            Point3d pt1 = ptCen + dRadius * vecU;
            Point3d pt2 = ptCen - dRadius * vecU;
            Point3dCollection pts = new Point3dCollection(3);
            pts.Add(pt1);
            pts.Add(pt2);
            pts.Add(pt1);
            DoubleCollection bulges = new DoubleCollection(3);
            // A bulge of 1.0 is a half circle. Both arcs share the same sign, so they continue in
            // the same direction, and the last 0 is the placeholder of the closing vertex.
            bulges.Add(1.0);
            bulges.Add(1.0);
            bulges.Add(0);
            return new PLine(pts, bulges, vecNormal);
        }
        /// <summary>
        /// Creates a convex hull around the points specified measured in the specified direction, returning
        /// the convex hull as a polyline. If the hull is unavailable, null is returned.
        /// </summary>
        /// <param name="pts">List of points</param>
        /// <param name="vecNormal">Normal of the plane the points lie in</param>
        /// <returns></returns>
        public static PLine NewConvexHull(Point3dCollection pts, Vector3d vecNormal)
        {
            Point3dCollection outPline = PLinePlaneProfileTools.ConvexHull.CalculateVertexEnvelope(pts, vecNormal);
            if (outPline == null || outPline.Count == 0)
            {
                return null;
            }
            // The hull is closed by repeating its first point.
            outPline.Add(outPline[0]);
            DoubleCollection bulges = null;
            return new PLine(outPline, bulges, vecNormal);
        }
        /// <summary>
        /// Checks if this polyline is rectangular shaped
        /// Points must not be identical, arc segments are not allowed
        /// </summary>
        /// <param name="tol">Tolerance used for comparison</param>
        public bool IsRectangle(Tolerance tol=null)
        {
            if (!IsClosed())
            {
                return false;
            }
            if (ContainsArcSegment())
            {
                return false;
            }
            if (tol == null) tol = Tolerance.TheGlobal;
            Point3dCollection pts = VertexPoints(false);
            // Four corners plus the repeated closing vertex.
            if (pts.Count != 5)
            {
                return false;
            }
            var lengths = new List<double>(4);
            for (int i = 0; i < pts.Count - 1; i++)
            {
                Vector3d vec = new Vector3d(pts[i + 1] - (Vector3d)pts[i]);
                lengths.Add(vec.Length());
            }
            if (lengths.Any(l => Tolerance.IsValueZero(l, Tolerance.ComparisonType.Point)))
            {
                return false; // no identical points
            }
            // opposite sides must have equal lengths
            if (
               !Tolerance.AreValuesEqual(lengths[0], lengths[2], tol.EqualPoint) ||
               !Tolerance.AreValuesEqual(lengths[1], lengths[3], tol.EqualPoint))
            {
                return false;
            }
            // Checks the angles at corners 1 to 3; in a closed four-sided outline with equal
            // opposite sides, the fourth angle follows from these.
            for (int i = 1; i < pts.Count - 1; i++)
            {
                Vector3d vec1 = new Vector3d(pts[i + 1] - (Vector3d)pts[i]);
                Vector3d vec2 = new Vector3d(pts[i - 1] - (Vector3d)pts[i]);
                if (!vec1.IsPerpendicularTo(vec2, tol))
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Checks if this polyline is square shaped
        /// Arc segments are not allowed
        /// </summary>
        public bool IsSquare()
        {
            return IsSquare(null);
        }
        /// <summary>
        /// Checks if this polyline is square shaped
        /// Arc segments are not allowed
        /// </summary>
        /// <param name="tol">Tolerance used for comparison, or null for Tolerance.TheGlobal</param>
        public bool IsSquare(Tolerance tol)
        {
            if (!IsClosed())
            {
                return false;
            }
            if (ContainsArcSegment())
            {
                return false;
            }
            if (tol == null) tol = Tolerance.TheGlobal;
            Point3dCollection pts = VertexPoints(false);
            // Four corners plus the repeated closing vertex.
            if (pts.Count != 5)
            {
                return false;
            }
            double length = 0;
            // All four sides are compared with the first one.
            for (int i = 0; i < pts.Count - 1; i++)
            {
                Vector3d vec = new Vector3d(pts[i + 1] - (Vector3d)pts[i]);
                double len = vec.Length();
                if (i == 0)
                {
                    length = len;
                }
                else
                {
                    if (!Tolerance.AreValuesEqual(length, len, tol.EqualPoint))
                    {
                        return false; // sides differ in length
                    }
                }
            }
            for (int i = 1; i < pts.Count - 1; i++)
            {
                Vector3d vec1 = new Vector3d(pts[i + 1] - (Vector3d)pts[i]);
                Vector3d vec2 = new Vector3d(pts[i - 1] - (Vector3d)pts[i]);
                if (!vec1.IsPerpendicularTo(vec2, tol))
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Checks if this polyline is circle shaped
        /// </summary>
        public bool IsCircle()
        {
            if (!IsClosed())
            {
                return false;
            }
            Point3dCollection pts = VertexPoints(false);
            // A circle from NewCircle has two arc vertices plus the repeated closing vertex.
            if (pts.Count != 3)
            {
                return false;
            }
            DoubleCollection bulges = BulgeList();
            if (bulges.Count != 3)
            {
                return false;
            }
            // Only the two arc bulges are checked, and the placeholder of the closing vertex is
            // skipped. Both must be half circles (|bulge| = 1) with the same sign, so the arcs
            // continue in one direction.
            for (int i = 0; i < bulges.Count - 1; i++)
            {
                double dBlg = bulges[i];
                if (!Tolerance.AreValuesEqual(Math.Abs(dBlg), 1.0))
                {
                    return false;
                }
                if (i > 0 && !Tolerance.AreValuesEqual(dBlg, bulges[0]))
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Checks if this polyline is circle shaped
        /// </summary>
        /// <param name="circleCenter">The center of the circle</param>
        /// <param name="radius">Signed circle radius</param>
        public bool IsCircle(out Point3d circleCenter, out double radius)
        {
            circleCenter = Point3d.Invalid;
            radius = 0.0;
            if (!IsCircle())
            {
                return false;
            }
            CoordSys csPlane = MyCoordSys();
            CoordSys csInverse = csPlane.Inverse();
            var segmentList = Segments2d(csInverse);
            // IsCircle guarantees at least two segments, so First() cannot fail here; both half
            // circles share the same centre.
            var segment = segmentList.First();
            circleCenter = csPlane.TransformPoint(segment.CircleCenter().As3d());
            // The sign is the one returned by the first segment.
            radius = segment.SignedCircleRadius();
            return true;
        }
    }
}
