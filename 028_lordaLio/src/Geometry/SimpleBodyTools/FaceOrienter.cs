namespace lordaLio.Geometry.SimpleBodyTools
{
	using System;
	using System.Collections.Generic;
	using System.Linq;


	/// <summary>
	/// Alters FaceIndexList in FaceOrienter.OrientFaces() in such a way, that all faces are oriented in same direction.
	/// </summary>
	internal class FaceOrienter
	{
		/// <summary>
		/// facesToCheck holds faces not yet placed; connectedPos and connectedNeg map each directed
		/// edge of accepted faces and its reverse.
		/// </summary>
		private List<List<Int32>> facesToCheck;
		private List<List<Int32>> facesCollected;
		private Dictionary<Int32, List<Int32>> connectedPos;
		private Dictionary<Int32, List<Int32>> connectedNeg;

		/// <summary>
		/// The FaceIndexList of the SimpleBody. FaceOrienter.OrientFaces() alters this in such a way, that all faces are oriented in same direction.
		/// </summary>
		public Indices FaceIndexList { get; set; }

		public Point3dCollection Points { get; set; }

		public FaceOrienter(Point3dCollection points, Indices faceIndexList)
		{
			FaceIndexList = faceIndexList;
			Points = points;
			connectedPos = new Dictionary<int, List<Int32>>();
			connectedNeg = new Dictionary<int, List<Int32>>();
			facesCollected = new List<List<Int32>>(FaceIndexList.Count);
		}

		private void resetCollections()
		{
			connectedPos.Clear();
			connectedNeg.Clear();
			facesCollected.Clear();
		}

		public bool OrientFaces()
		{
			if (FaceIndexList == null || Points == null)
				return false;


			FaceIndexListChecker checker = new FaceIndexListChecker(FaceIndexList, Points.Count);
			if (!checker.Check())
				return false;

			bool faceComplete = true;

			initializeFacesToCheck();
			// Grows one connected lump at a time, flipping each new face to match its neighbours,
			// then fixes the whole lump by the sign of its volume.
			while (facesToCheck.Count > 0)
			{
                List<Int32> faceToAccept = findAConnectedFace();

				if (faceToAccept == null)
				{
					// lump finished, check orientation
					closeCollectedLump();

					// mark last one processed
					bool ok = acceptFace(facesToCheck.LastOrDefault());

					faceComplete &= ok;

					// but proceed to next face
					continue;
				}

				// Reorientation has to come before acceptFace, because acceptFace records this
				// face's edges in their final direction.
				orientFace(faceToAccept);

				// accept face, removes it from faces to process, (re)connects face connecting after
				bool ok2 = acceptFace(faceToAccept);
				// A false result means an edge was used twice in the same direction, so the faces
				// cannot be oriented consistently.
				faceComplete &= ok2;
			}

			// The last lump is closed here because the loop ends without closing it.
			closeCollectedLump();

			return faceComplete;
		}

		private void closeCollectedLump()
		{
			if (facesCollected.Count == 0)
				return;

			// Let's reorient the full cluster of faces, a lump, connected and oriented.

			// the orientation is correct if the volume is positive
			if (signedVolumeOfLump(facesCollected) < 0)
			{
				facesCollected.ForEach(face => face.Reverse());
			}

			resetCollections();
		}

		private double signedVolumeOfLump(List<List<int>> facesCollected)
		{
			double volume = new SimpleBodyPropertiesCalculator(Points, facesCollected).Volume();

			return volume;
		}

		/// <summary>
		/// Takes the first face, that touches the face collection (initialized with at least one face).
		/// Does compare, if an edge is already used by the first test face. If yes, the face needs to be oriented.
		/// During all this happens, the connection structure (two Dictionaries) is build and maintained.
		/// </summary>
		/// <param name="face"></param>
		private void orientFace(List<int> face)
		{
			if (face == null)
				return;

			// incoming face
			// now we try to add it to the existing
			for (Int32 i = 0; i < face.Count; i++)
			{
				Int32 j = (i + 1 == face.Count) ? 0 : i + 1;

				Int32 nIndexI = face[i];
				Int32 nIndexJ = face[j];

				bool existsInPos = edgeExists(nIndexI, nIndexJ, connectedPos);
				bool existsInNeg = edgeExists(nIndexI, nIndexJ, connectedNeg);

				// A shared edge running in the same direction as a neighbour's means the winding
				// is opposite, so the face is reversed. Only the first shared edge is checked.
				if (existsInPos)
					face.Reverse();

				if (existsInPos || existsInNeg)
					break;
			}
		}

		private bool faceIsConnected(List<Int32> face)
		{
			if (face == null)
				return true;

			// check if it touch an edge of a face in connectedPos or connectedNeg
			for (Int32 i = 0; i < face.Count; i++)
			{
				Int32 j = (i + 1 == face.Count) ? 0 : i + 1;

				Int32 nIndexI = face[i];
				Int32 nIndexJ = face[j];


				if (edgeExists(nIndexI, nIndexJ, connectedPos) || edgeExists(nIndexI, nIndexJ, connectedNeg))
					return true;
			}

			return false;
		}

		/// <summary>
		/// Takes the first face, that touches the face collection (initialized with at least one face)
		/// </summary>
		/// <returns></returns>
		private List<int> findAConnectedFace()
		{
			// breaking entry condition for outer loop
			if (facesToCheck.Count == 0)
				return null;

			// first call -> cause this breaking condition before, we nut must not check against zero edges
			if (connectedPos.Count == 0 || connectedNeg.Count == 0)
				return null;

			// now we try to identify a face, that matches an already existing face
			// since we roughly start at face[0] we expect the first to be accepted already, others maybe later
			foreach (List<Int32> face in facesToCheck)
			{
				if (faceIsConnected(face))
					return face;
			}

			return null;
		}

		private bool acceptFace(List<Int32> face)
		{
			if (face == null)
				return true;

			// remove from all faces and put into connected set
			facesToCheck.Remove(face);
			facesCollected.Add(face);
			bool returner = true;

			// Now, this face has been added -> update the adjacency lists
			for (Int32 i = 0; i < face.Count; i++)
			{
				// helper index
				Int32 j = (i + 1 == face.Count) ? 0 : i + 1;

				// create full set
				Int32 nIndexI = face[i];
				Int32 nIndexJ = face[j];
				bool returnerPos = addEdge(nIndexI, nIndexJ, connectedPos);
				// The reversed edge is stored too, so a neighbour with the correct winding finds
				// its edge in connectedNeg.
				bool returnerNeg = addEdge(nIndexJ, nIndexI, connectedNeg);

				returner = returner && returnerPos && returnerNeg;
			}

			return returner;
		}

		private bool addEdge(Int32 ei, Int32 ej, Dictionary<Int32, List<Int32>> nodes)
		{
			List<Int32> edges = null;
			if (!nodes.TryGetValue(ei, out edges))
			{
				edges = new List<int>();
				nodes.Add(ei, edges);
			}

			if (edges.Contains(ej))
			{
				return false;
			}

			edges.Add(ej);
			return true;
		}

		private bool edgeExists(Int32 ei, Int32 ej, Dictionary<Int32, List<Int32>> nodes)
		{
			List<Int32> edges = null;
			if (!nodes.TryGetValue(ei, out edges))
				return false;

			if (edges.Contains(ej))
				return true;

			return false;
		}

		private void initializeFacesToCheck()
		{
			facesToCheck = new List<List<Int32>>(FaceIndexList.Count);

			foreach (List<Int32> face in FaceIndexList)
			{
				facesToCheck.Add(face);
			}
		}
	}
}
