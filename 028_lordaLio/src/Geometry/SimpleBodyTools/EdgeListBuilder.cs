namespace lordaLio.Geometry.SimpleBodyTools
{
	using System;
	using System.Collections.Generic;
	using lordaLio.Geometry.Extensions;

	/// <summary>
	/// Gives the edges that are visible: border edges and shared edges whose faces are not coplanar
	/// within the tolerance.
	/// </summary>
	internal class EdgeListBuilder
	{
		public Indices FaceIndexList { get; set; }

		public Point3dCollection Points { get; set; }

		public EdgeListBuilder(Point3dCollection points, Indices faceIndexList)
		{
			FaceIndexList = faceIndexList;
			Points = points;
		}


		/// <summary>
		/// Returns null for missing input, an out-of-range index, or a normal list that does not
		/// match the face count.
		/// </summary>
		public Indices Result(Double dAngleBetweenFacesTolerance=0.0)
		{
			if (Points==null || FaceIndexList == null)
				return null;

			if (!IsValid(Points, FaceIndexList))
				return null;

			List<Vector3d> faceNormals = CalculateFaceNormals(Points, FaceIndexList);

			return BuildEdgeList(FaceIndexList, faceNormals, dAngleBetweenFacesTolerance);
		}

		private static bool IsValid(Point3dCollection points, Indices faceIndexList)
		{
			// check face index range
			int countPoints = points.Count;
			foreach (List<int> face in faceIndexList)
				foreach (int index in face)
					if (index < 0 || index >= countPoints)
						return false;
			return true;
		}

		/// <summary>
		/// This results in a magnitude value, which is twice the area of the polygon.
		/// </summary>
		private static List<Vector3d> CalculateFaceNormals(Point3dCollection points, Indices faceIndexList)
		{
			List<Vector3d> faceNormals = new List<Vector3d>(faceIndexList.Count);

			// calculate approximate normals; index 0 = starting point to calculate the normal
			foreach (List<Int32> face in faceIndexList)
			{
				Vector3d normal = Vector3d.Zero;
				if (face.Count > 0)
				{
					Point3d pt0 = points[face[0]];

					// A fan sum of cross products from face[0]; pairs touching vertex 0 add
					// nothing and are skipped.
					for (Int32 i = 0; i < face.Count; i++)
					{
						Int32 j = (i == 0) ? face.Count - 1 : i - 1;

						// skip if same index
						if (j == i || i == 0 || j == 0)
							continue;

						Vector3d vec1 = new Vector3d(points[face[i]] - (Vector3d)pt0);
						Vector3d vec2 = new Vector3d(points[face[j]] - (Vector3d)pt0);
						normal += vec1.CrossProduct(vec2);
					}

				}

				faceNormals.Add(normal);
			}

			return faceNormals;
		}

		private static MyTuple<Int32, Int32, Int32> FindMatch(List<MyTuple<Int32, Int32, Int32>> edges, Int32 indexI, Int32 indexJ)
		{
			foreach (MyTuple<Int32, Int32, Int32> edge in edges)
				if ((edge.Item1 == indexI && edge.Item2 == indexJ) ||
					(edge.Item2 == indexI && edge.Item1 == indexJ))
					return edge;
			return null;
		}

		private static Indices BuildEdgeList(Indices faceIndexList, List<Vector3d> faceNormals, double dAngleBetweenFacesTolerance)
		{
			if (faceNormals == null || faceNormals.Count != faceIndexList.Count)
				return null;

			Indices edgeList = new Indices();

			// <Item1, Item2, Item3> = <indexI, indexJ, faceIndex>
			List<MyTuple<Int32, Int32, Int32>> edges = new List<MyTuple<Int32, Int32, Int32>>();
			for (Int32 n = 0; n < faceIndexList.Count; n++)
			{
				List<Int32> face = faceIndexList[n];

				for (Int32 i = 0; i < face.Count; i++)
				{
					// index 0 = end of vertex of one edge
					Int32 j = (i == 0) ? face.Count - 1 : i - 1;

					// skip if same index
					if (j == i)
						continue;

					Int32 indexI = face[i];
					Int32 indexJ = face[j];

					// skip if same index value
					// this is normally not allowed, since faceIndexList should be cleaned up in CheckForIntegrity()
					if (indexI == indexJ)
						continue;

					// is edge a connection to two faceNormals?
					MyTuple<Int32, Int32, Int32> edgeMatch = FindMatch(edges, indexJ, indexI);

					// if not found in existing list of edges, add to it, and mark it at least one time as being visited
					if (edgeMatch == null)
					{
						// Edges are stored as unmatched until another face uses the same vertex
						// pair in either direction.
						edges.Add(MyTuple.Create(indexJ, indexI, n));

						// continue with next entry, since edge has not been found in existing list yet
						continue;
					}


					// otherwise ...
					// check if faceNormals of edgeMatch and current face have a different normal ...
					Int32 faceIndex = edgeMatch.Item3;

					// ... if yes, they form an edge
					if (!FacesAreCoplanar(faceNormals, n, faceIndex, dAngleBetweenFacesTolerance))
						edgeList.Add(new List<int> { indexJ, indexI });

					// ... we already have an edge; there might be more than a one connection =>
					// we only remove the first match in this case. the rest will always create an edge.
					edges.Remove(edgeMatch);
				}
			}

			// add all border edges
			foreach (MyTuple<Int32, Int32, Int32> edge in edges)
				edgeList.Add(new List<Int32> { edge.Item1, edge.Item2 });

			return edgeList;
		}

		private static Boolean FacesAreCoplanar(List<Vector3d> faceNormals, int faceIndex0, int faceIndex1, double dAngleBetweenFacesTolerance)
		{
			// Comparing a face with itself counts as coplanar, so an edge used twice by one face
			// is never shown.
			if (faceIndex0 == faceIndex1)
				return true;

			Vector3d vec0 = faceNormals[faceIndex0];
			Vector3d vec1 = faceNormals[faceIndex1];

			// A degenerate face with a zero normal never makes a shared edge visible.
			if (vec0.IsZeroLength() || vec1.IsZeroLength())
				return true;

			// check if the plane is identical
			if (vec0.IsCoDirectionalTo(vec1))
				return true;

			// check if it is 180 degree out of plane
			if (vec0.DotProduct(vec1) < 0)
				return false;

			// check if the angle is small
			if (vec0.AngleTo(vec1) < dAngleBetweenFacesTolerance)
				return true;


			return false;
		}
	}
}
