namespace lordaLio.Geometry.SimpleBodyTools
{
	using lordaLio.Geometry.Extensions;
	using System;
	using System.Linq;
	using System.Collections.Generic;

	/// <summary>
	/// Checks that face indices lie in [0, CountPoints) and that no face has repeated neighbours or
	/// fold-backs, and can remove them.
	/// </summary>
	class FaceIndexListChecker
	{
		public Indices FaceIndexList { get; set; } = null;

		private Int32 CountPoints { get; set; }

		public FaceIndexListChecker(Indices faceIndexList, Int32 countPoints)
		{
			FaceIndexList = faceIndexList;
			CountPoints = countPoints;
		}


		public bool Check()
		{
			if (FaceIndexList == null) return false;

			return true
				&& checkFaceIndexes()
				&& loopOverFacesAndCheckNullOrFlatEdges()
				;
		}

		private bool checkFaceIndexes()
		{
			foreach (List<Int32> face in FaceIndexList)
				foreach (Int32 nIndex in face)
					if (nIndex < 0 || nIndex >= CountPoints)
						return false;

			return true;
		}

		public bool Corrected()
		{
			if (FaceIndexList == null) return false;

			bool isCorrected = false;
			if (loopOverFacesAndRemoveNullAndFlatEdges())
				isCorrected = true;

			return isCorrected;
		}

		public bool CheckAndCorrect()
		{
			if (Check())
				return true;

			if (!Corrected())
				return false;

			// Correction does not repair out-of-range indices, so the second check can still fail.
			return Check();
		}

		private bool loopOverFacesAndCheckNullOrFlatEdges()
		{
			bool isChecked = true;

			foreach (List<Int32> face in FaceIndexList)
			{
				// Short-circuit evaluation stops checking faces after the first failure.
				isChecked = isChecked
					&& checkNullEdgesOfFace(face)
					&& checkFlatEdgesOfFace(face);
			}

			return isChecked;
		}

		private bool checkNullEdgesOfFace(List<Int32> face)
		{
			// face with less than 2 nodes is considered null edge
			if (face.Count < 2)
				return false;

			for (Int32 i = 0; i < face.Count; i++)
			{
				// index 0 = last edge
				Int32 j = (i + 1 == face.Count) ? 0 : i + 1;

				Int32 index0 = face[i];
				Int32 index1 = face[j];


				// simplest check: same index means null edge
				if (index0 == index1)
					return false;
			}

			return true;
		}

		private bool checkFlatEdgesOfFace(List<Int32> face)
		{
			// face with 2 nodes is considered null edge
			if (face.Count < 3)
				return false;

			for (Int32 i = 0; i < face.Count; i++)
			{
				// index -1 = last edge
				Int32 j = (i == 0) ? face.Count - 1 : i - 1;

				// index +1 = next edge || hop to begin
				Int32 k = (i + 1 == face.Count) ? 0 : i + 1;

				Int32 indexJ = face[j];
				Int32 indexK = face[k];

				// simplest check: same index means flat part
				if (indexJ == indexK)
					return false;
			}

			return true;
		}

		private bool loopOverFacesAndRemoveNullAndFlatEdges()
		{
			bool isChanged = false;

			// Iterates over a copy because empty faces are removed from FaceIndexList inside the
			// loop.
			foreach (List<Int32> face in FaceIndexList.ToArray())
			{
				// remove entries if they are the same consecutive
				// if the last is the same as the first, remove the first
				while (removeConsecutiveIdentical(face) || removeFlatParts(face))
					isChanged = true;

				// remove null-edge (only 1 face) and flat face (2 faces) respectively
				if (removeSingleOrDoubleNodeFace(face))
					isChanged = true;


				// remove faces with no nodes
				if (face.Count == 0)
				{
					FaceIndexList.Remove(face);
					isChanged = true;
				}
			}

			return isChanged;
		}

		private bool removeConsecutiveIdentical(List<Int32> face)
		{
			bool isChanged = false;

			// Goes backward so that RemoveAt does not shift entries still to be visited.
			for (Int32 i = face.Count - 1; i >= 0 && face.Count > 1; i--)
			{
				// index 0 = last edge
				Int32 j = (i + 1 == face.Count) ? 0 : i + 1;

				Int32 index0 = face[i];
				Int32 index1 = face[j];

				if (index0 == index1)
				{
					// faulty, remove point
					face.RemoveAt(i);
					isChanged = true;
				}
			}

			return isChanged;
		}

		private bool removeFlatParts(List<Int32> face)
		{
			bool isChanged = false;

			for (Int32 i = face.Count - 1; i >= 0 && face.Count > 2; i--)
			{
				// index 0 = last edge
				Int32 j = (i == 0) ? face.Count - 1 : i - 1;
				// index 0 = last edge
				Int32 k = (i + 1 == face.Count) ? 0 : i + 1;

				Int32 indexJP = face[j];
				Int32 indexKN = face[k];

				// the second index [k] does not make any difference here;
				// the same loop will decrement twice and process a neighbour index
				if (indexJP == indexKN)
				{
					face.RemoveAt(i);
					isChanged = true;
				}
			}

			return isChanged;
		}

		private bool removeSingleOrDoubleNodeFace(List<Int32> face)
		{
			if (face.Count < 3)
			{
				face.RemoveAll(e => true);
				return true;
			}

			return false;
		}
	}
}
