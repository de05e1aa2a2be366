namespace lordaLio.Geometry.SimpleBodyTools
{
	using lordaLio.Geometry.Extensions;

	using System;
	using System.Linq;
	using System.Collections.Generic;

	/// <summary>
	/// Cuts a body with a plane and keeps the part on the side where the plane normal's dot product
	/// is zero or negative, adding a face that closes the cut.
	/// </summary>
	internal class CutSolidHelper
	{
		/// <summary>
		/// Point equality here uses 1e-2, much coarser than the global tolerance, so intersection
		/// points closer than that are merged into one vertex.
		/// </summary>
		static readonly Tolerance _tol = new Tolerance { EqualPoint = 1e-2 };

		/// <summary>
		/// Angle of pt around ptOrigin, measured from vecface about vecPlaneNormal; sorting by it
		/// puts points of a convex planar set into one rotational order.
		/// </summary>
		static private double GetVectorAngle(Point3d pt, Point3d ptOrigin, Vector3d vecface, Vector3d vecPlaneNormal)
		{
			Vector3d vecToPt = (Vector3d)(pt - ptOrigin);
			vecToPt.Normalize();
			return vecface.AngleTo(vecToPt, vecPlaneNormal);
		}

		/// <summary>
		/// Linear search using the coarse tolerance, so each call costs O(n) and a loop of calls
		/// over a list is quadratic.
		/// </summary>
		static private bool IsPointinList(Point3dCollection points, Point3d checkpoint)
		{
			bool isInlist = false;
			foreach (Point3d point in points)
			{
				if (point.Equals(checkpoint, _tol))
				{
					isInlist = true;
					break;
				}
			}

			return isInlist;
		}
        /// <summary>
        /// Rebuilds every face from its own points, so shared corners are duplicated and each face
        /// gets its own block of indices in pointList.
        /// </summary>
        public static SimpleBody ModifyBodyOld(SimpleBody existingbody, Plane planecut)
        {
            //get Plines
            PLineCollection facesOld = existingbody.GetFaces();

            //get intersection points
            Point3dCollection ptsPlanecuts = new Point3dCollection();

            ////Get Face points
            // FacesOld are closed Pline, for closed it needs not to check the last line

            System.Collections.Generic.List<Point3dCollection> newFaces = new System.Collections.Generic.List<Point3dCollection>();
            foreach (PLine polyold in facesOld)
            {
                Point3dCollection vertexPoints_old = polyold.VertexPoints(true);
                //add ptsIntesection
                Point3dCollection ptFace = new Point3dCollection();
                // The loop runs Count times so that the closing edge from the last vertex back to
                // the first is tested too.
                for (int i = 1; i <= vertexPoints_old.Count(); i++)
                {
                    LineSeg line = new LineSeg(vertexPoints_old[i - 1], vertexPoints_old[i == vertexPoints_old.Count() ? 0 : i]);

                    Point3d ptIntersection = line.Intersect(planecut, 0.0);

                    if (!ptIntersection.IsInvalid())
                    {
                        if (!IsPointinList(ptFace, ptIntersection))
                            ptFace.Add(ptIntersection);
                        if (!IsPointinList(ptsPlanecuts, ptIntersection))
                            ptsPlanecuts.Add(ptIntersection);
                    }
                }

                // get Points on planeCut Level
                foreach (Point3d pt in vertexPoints_old)
                {
                    // Signed distance along the plane normal; zero or negative means the vertex is
                    // on the kept side or on the plane.
                    double dot_point = planecut.Normal.DotProduct((Vector3d)(pt - planecut.PtOrg));

                    if (lordaLio.Geometry.Tolerance.AreValuesEqual(dot_point, 0) || dot_point < 0)
                        if (!IsPointinList(ptFace, pt))
                            ptFace.Add(pt);
                }

                // order points if count > 2, a plane must be defined
                if (ptFace.Count() > 2)
                {
                    // The first three points define the face plane; if they are collinear the
                    // normal, and with it the angle order, is undefined.
                    Plane planeFace = new Plane(ptFace[0], ptFace[1], ptFace[2]);

                    Point3d ptCentroid = Point3d.Zero;
                    foreach (Point3d pt in ptFace)
                        ptCentroid = ptCentroid + (Vector3d)pt;

                    // Example: points (0,0,0), (2,0,0) and (2,2,0) average to (4/3, 2/3, 0).
                    ptCentroid = ptCentroid / (double)ptFace.Count();

                    Vector3d vecface = (Vector3d)(ptFace[0] - ptCentroid);
                    vecface.Normalize();

                    // Sorting by angle around the centroid only gives a correct outline when the
                    // kept part of the face is convex.
                    ptFace = new Point3dCollection(ptFace.OrderBy(pt => GetVectorAngle(pt, ptCentroid, vecface, planeFace.Normal)).ToArray());

                    newFaces.Add(ptFace);
                }
            }

            bool isclosed = false;
            //make faces
            //make close-face // ordering is mandatory, if not lines crosses                            
            if (ptsPlanecuts.Count() > 2)
            {
                Plane planeFace = new Plane(ptsPlanecuts[0], ptsPlanecuts[1], ptsPlanecuts[2]);

                Point3d ptCentroid = Point3d.Zero;
                foreach (Point3d pt in ptsPlanecuts)
                    ptCentroid = ptCentroid + (Vector3d)pt;

                ptCentroid = ptCentroid / (double)ptsPlanecuts.Count();

                Vector3d vecface = (Vector3d)(ptsPlanecuts[0] - ptCentroid);
                vecface.Normalize();

                // Without this ordering the edges of the closing face would cross one another.
                ptsPlanecuts = new Point3dCollection(ptsPlanecuts.OrderBy(pt => GetVectorAngle(pt, ptCentroid, vecface, planeFace.Normal)).ToArray());

                newFaces.Add(ptsPlanecuts);
                isclosed = true;
            }

            //Fil in point list and cornersIndices
            Indices indicesFaces = new Indices();
            Indices indicesEdge = new Indices();
            Point3dCollection pointList = new Point3dCollection();

            int nPositivePts = 0;
            int nFaceCount = 0;
            int nRealFaces = newFaces.Count();
            bool blimitCloseFace = false;
            Point3d ptInside = newFaces.Count > 0 ? new Point3dCollection(newFaces.SelectMany(f => f)).Average() : Point3d.Zero;
            foreach (Point3dCollection newFace in newFaces)
            {
                nFaceCount++;
                // Once a kept face has been found to match the cut points exactly, the closing
                // face appended last would duplicate it and is skipped.
                if (blimitCloseFace && nFaceCount == nRealFaces)
                    break;

                Plane facePlane = new Plane(newFace[0], newFace[1], newFace[2]);

                //Building index list in clockwise orientation
                // the normal of plane should be inverse to normal of body (normal points to the cutplane)
                Point3dCollection ptsOfFace = newFace;

                //the dot point might be zero if coplanar, but finaly vector must me opposite so < 0
                if (facePlane.Normal.DotProduct((Vector3d)(ptInside - facePlane.PtOrg)) > 0.0)
                    ptsOfFace = new Point3dCollection(Enumerable.Reverse(newFace.ToArray()));


                // Indices for this face begin after all points added by earlier faces, so no index
                // is shared between faces.
                int indexStart = nPositivePts;


                //Drop wrong dot points
                List<int> indicesofFace = new List<int>();

                // Compares only faces with the same point count as the cut; every point must match
                // within the coarse tolerance to count as a duplicate.
                if (isclosed && !blimitCloseFace && nFaceCount != nRealFaces
                    && ptsOfFace.Count() == ptsPlanecuts.Count())
                {
                    bool presetpoints = false;

                    foreach (Point3d pt in ptsOfFace)
                    {
                        if (!IsPointinList(ptsPlanecuts, pt))
                        {
                            presetpoints = true;
                            break;
                        }
                    }

                    if (!presetpoints)
                        blimitCloseFace = true;
                }

                foreach (Point3d pt in ptsOfFace)
                {
                    pointList.Add(pt);
                    indicesofFace.Add(nPositivePts);
                    nPositivePts++;
                    // The last point of a face closes its edge ring back to the face's first
                    // index, indexStart.
                    if (nPositivePts - indexStart == ptsOfFace.Count())
                        indicesEdge.Add(new int[] { nPositivePts - 1, nPositivePts - ptsOfFace.Count() });
                    else
                        indicesEdge.Add(new int[] { nPositivePts - 1, nPositivePts });
                }
                indicesFaces.Add(indicesofFace);
            }

            if (pointList.Count == 0) { return new SimpleBody(); }

            // pointList holds points in the body's outer coordinates and is moved into the body's
            // local coordinates before construction.
            pointList.TransformBy(existingbody.CoordSys.Inverse());

            return new SimpleBody(existingbody.CoordSys, pointList, indicesFaces, indicesEdge);
        }

		/// <summary>
		/// Returns the new index for a point. With an old index of -1 it matches by the global
		/// tolerance; otherwise it matches by the coarse tolerance and remembers the old-to-new
		/// mapping.
		/// </summary>
		static private int AddVertex(Point3d ptToAdd, Int32 nIndexOld, Point3dCollection vertexpoints, Dictionary<Int32, Int32> indexMap)
		{
            //No old index is provided, this is a new point, need to check if it already exists in the collection
            if (nIndexOld < 0)
            {
                // Intersection points have no old index, so one shared by two adjacent faces is
                // found here by position instead.
                Int32 nIndex = vertexpoints.IndexOfPoint(ptToAdd, Tolerance.TheGlobal);
                if (nIndex < 0)
                    nIndex = vertexpoints.Add(ptToAdd);

                return nIndex;
            }

            Int32 nIndexNewMapped = -1;
			// it has already been added, so do not add it again
			if (indexMap.TryGetValue(nIndexOld, out nIndexNewMapped))
				if (nIndexNewMapped >= 0)
					return nIndexNewMapped;

			// add vertex point; get back the index of the new vertex
			Int32 nIndexNew = vertexpoints.IndexOfPoint(ptToAdd, _tol);
			if (nIndexNew < 0)
				nIndexNew = vertexpoints.Add(ptToAdd);

			// store the index mapping
			indexMap.Add(nIndexOld, nIndexNew);

			return nIndexNew;
		}

		/// <summary>
		/// Cuts a polyhedron with a plane. Only new optimized code below
		/// </summary>
		/// <param name="existingbody">The polyhedron to be cut. Must obey the orientation rule.</param>
		/// <param name="planecut">The cutting plane.</param>
		/// <returns>The cut polyhedron</returns>
		public static SimpleBody ModifyBody(SimpleBody existingbody, Plane planecut)
		{
			//get intersection points
			List<Int32> interSectionIndices = new List<Int32>();

			Dictionary<Int32, Int32> indexMap = new Dictionary<Int32, Int32>(existingbody.Points.Count);
			Point3dCollection vertexpoints = new Point3dCollection(existingbody.Points.Count); //might be too large, since we cut

			Indices cornerIndices = new Indices(existingbody.FaceIndexList.Count);             // that is okay, since the listsize is just the capacity, nop allocation takes place

            foreach (List<Int32> face in existingbody.FaceIndexList)
			{
				List<Int32> faceToBecut = new List<int>(face.Count);
				// a face lying completely in the cutting plane is not kept
				bool isOnPlane = true;
				// iterate over the index list of the body, including the edge from the last to the first index
				for (int i = 1; i <= face.Count; i++)
				{
					Int32 iOld = face[i - 1];
					Int32 iOld1 = face[i == face.Count ? 0 : i];
					// Repeated consecutive indices form a zero-length edge and are skipped, along
					// with their vertex.
					if (iOld == iOld1)
						continue;

					Point3d pt = existingbody.Points[iOld];
					Point3d pt1 = existingbody.Points[iOld1];

					// adding the points on the plane
					double dot_point = planecut.Normal.DotProduct((Vector3d)(pt - planecut.PtOrg));
					// The vertex is kept before the edge's intersection point is added, so the
					// face keeps its original winding.
					if (lordaLio.Geometry.Tolerance.AreValuesEqual(dot_point, 0) || dot_point < 0)
					{
						Int32 nIndex = AddVertex(pt, iOld, vertexpoints, indexMap);
						faceToBecut.Add(nIndex);
					}

					if (!lordaLio.Geometry.Tolerance.AreValuesEqual(dot_point, 0))
						isOnPlane = false;

					// collect the intersection points of the current face and the cutting plane.
					LineSeg line = new LineSeg(pt, pt1);
					Point3d ptIntersection = line.Intersect(planecut, 0.0);

					if (ptIntersection.IsInvalid())
						continue;

					// An intersection at a kept endpoint may find that same vertex again, so
					// faceToBecut can hold consecutive duplicate indices.
					Int32 nIndexSeg = AddVertex(ptIntersection, -1, vertexpoints, indexMap);
					faceToBecut.Add(nIndexSeg);

					// Only add intersection points to this case.
					if (!interSectionIndices.Contains(nIndexSeg))
						interSectionIndices.Add(nIndexSeg);
				}

				// add face only if it has more than 2 vertices and does not lie in the cutting plane
				if (faceToBecut.Distinct().Count() > 2 && !isOnPlane)
					cornerIndices.Add(faceToBecut);
			}

			// add the closing face connecting all vertices on the cut plane in a coplanar fashion
			Boolean isclosed = false;
            // closing the polyhedron of interest needs at least 3 vertices
            if (interSectionIndices.Count() > 2)
            {
                Point3d ptCentroid = new Point3dCollection(interSectionIndices.Select(n => vertexpoints[n])).Average();
                Vector3d vecPlaneNormal = planecut.Normal;
                Plane cutPlane = new Plane(ptCentroid, vecPlaneNormal);
                Point3d ptRef = (vertexpoints[interSectionIndices[0]]);
                // Projects the reference point into the plane through the centroid, giving an
                // in-plane start direction for the angle sort.
                Vector3d vecRefInPlane = (Vector3d)(cutPlane.ClosestPointTo(ptRef) - (Vector3d)cutPlane.PtOrg);
                vecRefInPlane.Normalize();
                List<Int32> sorted1 = interSectionIndices
                    .Select(n => new { Index = n, Angle = GetVectorAngle(new Point3d(vertexpoints[n]), ptCentroid, vecRefInPlane, vecPlaneNormal) })
                    .OrderBy(anon => anon.Angle)
                    .Select(anon => anon.Index)
                    .ToList();
                Point3dCollection ptCollection = new Point3dCollection(sorted1.Select(n => vertexpoints[n]));
                // The closing face must face along the cut normal, away from the kept side, so a
                // negative area relative to that normal means the order is reversed.
                double dArea = ptCollection.SignedAreaOfPlanarSet(planecut.Normal);
                if (dArea < 0.0)
                    sorted1.Reverse();

                cornerIndices.Add(sorted1);
                isclosed = true;
            }

            // Fewer than four faces cannot enclose a volume, so an empty body is returned.
            if (cornerIndices.Count < 4)
            {
                return new SimpleBody();
            }            

            //If no polyhedron was found, then no need to recreate
            if (!isclosed)
				return existingbody;

			Indices edgeList = new Indices();
			foreach (List<Int32> cornerIndicesOfFace in cornerIndices)
			{
				Int32 j = 0;
				foreach (Int32 nIndex in cornerIndicesOfFace)
				{
					j++;
					Int32 nIndex1 = cornerIndicesOfFace[j == cornerIndicesOfFace.Count ? 0 : j];
					// Each undirected edge is added once, taken from the direction in which the
					// lower index comes first. In a closed body the other face adds the same edge
					// in that direction.
					if (nIndex >= nIndex1)
						continue;
					edgeList.Add(new List<Int32> { nIndex, nIndex1 });
				}
			}

			// create SimpleBody based on precalculated points
			return new SimpleBody(existingbody.CoordSys, vertexpoints, cornerIndices, edgeList);
		}
	}
}
