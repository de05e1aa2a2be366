/*
 * Merges an outer ring of line segments and a list of inner rings into one closed segment list.
 * Each inner ring is cut open at a vertex and spliced into the growing ring through a pair of
 * opposite bridge segments. One entry point takes caller-supplied candidate bridges and always
 * uses the shortest one touching the combined ring. The other picks the ring nearest the combined
 * ring, searches vertex pairs for the shortest bridge that crosses no other edge, and defers rings
 * that have none. Both remove entries from the caller's segsSetsInner list and return null when
 * some ring cannot be joined.
 */
using System;
using System.Collections.Generic;
using System.Linq;


namespace lordaLio.Geometry.PLinePlaneProfileTools
{
	class CombineRingsLineSeg2d
	{
		/// <summary>
		/// A ring's vertices are identified only by segment start points. Matching uses ten times
		/// the global point-equality tolerance.
		/// </summary>
		static bool PointMatchesStartPointOfAnySegment(List<LineSeg2d> segs, Point2d pt)
		{
			double dTol = Tolerance.TheGlobal.EqualPoint * 10.0;
			return segs.Any(s => s.PtStart.Equals(pt, dTol));
		}

		/// <summary>
		/// Returns 0 for the outer ring and i+1 for inner ring i, or -1 if no ring has a start
		/// point at pt. The outer ring is checked first, so a point shared with it yields 0.
		/// </summary>
		static int RingIndex(List<LineSeg2d> segsOuter, List<List<LineSeg2d>> segsSetsInner, Point2d pt)
		{
			if (PointMatchesStartPointOfAnySegment(segsOuter, pt))
			{
				return 0;
			}

			for (int i = 0; i < segsSetsInner.Count; i++)
			{
				if (PointMatchesStartPointOfAnySegment(segsSetsInner[i], pt))
				{
					return i + 1;
				}
			}

			return -1;
		}

		/// <summary>
		/// Returns the index of the first segment starting at pt within the widened tolerance, or
		/// -1.
		/// </summary>
		static int segmentIndex(List<LineSeg2d> segs, Point2d pt)
		{
			for (int i = 0; i < segs.Count; i++)
			{
				double dTol = Tolerance.TheGlobal.EqualPoint * 10.0;
				if (segs[i].PtStart.Equals(pt, dTol))
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Each connection is (bridge, ring number at its start, ring number at its end, length).
		/// Ring number 0 always means the current combined ring. Bridges with an unmatched end, or
		/// with both ends on the same ring, are dropped. Each pass merges one inner ring, so the
		/// loop ends once segsSetsInner is empty. If no remaining bridge touches ring 0, the method
		/// returns null.
		/// </summary>
		public static List<LineSeg2d> CombinedIntoOneListGivenPotentialBridgeEdges(List<LineSeg2d> segsOuter,
			List<List<LineSeg2d>> segsSetsInner, List<LineSeg2d> segsBridges)
		{
			List<LineSeg2d> segsThis = segsOuter.ToList();
			List<(LineSeg2d, int, int, double)> connections = segsBridges
				.Select(s => { LineSeg2d segBridge = s; int nRing0 = RingIndex(segsOuter, segsSetsInner, s.PtStart), nRing1 = RingIndex(segsOuter, segsSetsInner, s.PtEnd); double dLen = s.Length(); return (segBridge, nRing0, nRing1, dLen); })
				.Where(c => c.Item2 >= 0 && c.Item3 >= 0 && c.Item2 != c.Item3)
				.ToList();

			while (segsSetsInner.Count > 0)
			{
				if (!connections.Any(c => c.Item2 == 0 || c.Item3 == 0))
				{
					return null;
				}

				(LineSeg2d segBridge, int, int, double) first = connections.Where(c => c.Item2 == 0 || c.Item3 == 0).OrderBy(c => c.Item4).FirstOrDefault();
				
				// Ring numbers are list index plus one, so one is subtracted before indexing
				// segsSetsInner.
				int nRngOtherPlus1 = (first.Item2 == 0) ? first.Item3 : first.Item2;
				int nRngOthre = nRngOtherPlus1 - 1;
				Point2d ptThis = (first.Item2 == 0) ? first.segBridge.PtStart : first.segBridge.PtEnd;
				Point2d ptOhter = (first.Item2 == 0) ? first.segBridge.PtEnd : first.segBridge.PtStart;
				List<LineSeg2d> segsOther = segsSetsInner[nRngOthre];
				segsSetsInner.RemoveAt(nRngOthre);
				int nIndThis = segmentIndex(segsThis, ptThis);
				int nIndOther = segmentIndex(segsOther, ptOhter);

				LineSeg2d segBridgeA = new LineSeg2d(ptThis, ptOhter);
				LineSeg2d segBridgeB = new LineSeg2d(segBridgeA.PtEnd, segBridgeA.PtStart);

				// Example with this = t0..t3, nIndThis = 2, other = o0..o2 and nIndOther = 1: the
				// result is t0, t1, A, o1, o2, o0, B, t2, t3. A runs from t2's start to o1's
				// start, and B runs back, so every segment still ends where the next begins.
				List<LineSeg2d> segsComb = new List<LineSeg2d>(segsThis.Count + segsOther.Count + 2);
				for (int i = 0; i < nIndThis; i++)
				{
					segsComb.Add(segsThis[i]);
				}
				segsComb.Add(segBridgeA);
				for (int i = nIndOther; i < segsOther.Count; i++)
				{
					segsComb.Add(segsOther[i]);
				}
				for (int i = 0; i < nIndOther; i++)
				{
					segsComb.Add(segsOther[i]);
				}
				segsComb.Add(segBridgeB);
				for (int i = nIndThis; i < segsThis.Count; i++)
				{
					segsComb.Add(segsThis[i]);
				}
				segsThis = segsComb;
				if (segsSetsInner.Any())
				{
					// Renumbers ring references after the removal. The merged ring becomes 0 and
					// higher numbers shift down by one. For example, if ring 2 was merged, 1 stays
					// 1, 2 becomes 0 and 3 becomes 2. Bridges that now join ring 0 to itself are
					// filtered out.
					connections = connections.Select(c => {
						LineSeg2d segBridge = c.Item1;
						int n0 = (c.Item2 == nRngOtherPlus1) ? 0 : (c.Item2 < nRngOtherPlus1) ? c.Item2 : c.Item2 - 1;
						int n1 = (c.Item3 == nRngOtherPlus1) ? 0 : (c.Item3 < nRngOtherPlus1) ? c.Item3 : c.Item3 - 1;
						double dLen = c.Item4;
						return (segBridge, n0, n1, dLen); })
						.Where(c => c.Item2 >= 0 && c.Item3 >= 0 && c.Item2 != c.Item3)
						.ToList();
				}
			}

			return segsThis;
		}

		/// <summary>
		/// The vertex average is the mean of the start points only, one per segment.
		/// </summary>
		public static Point2d GetAveragePoint(List<LineSeg2d> segs)
		{
			Point2d ptSum = Point2d.WorldOrigin;
			foreach(LineSeg2d seg in segs)
			{
				ptSum += (Vector2d)seg.PtStart;
			}
			return ptSum / (double)segs.Count;
		}

		/// <summary>
		/// Measures squared distances from every start point of segsThis to each inner ring's
		/// vertex average, which avoids square roots. The strict comparison keeps the earlier ring
		/// on ties. Returns -1 if either list is empty.
		/// </summary>
		public static int FindRingWithShortestConnection(List<LineSeg2d> segsThis, List<List<LineSeg2d>> segsSetsInner)
		{
			int nRngShortest = -1;
			double dConnectionDistSquared = -1.0;
			for (int i1 = 0; i1 < segsSetsInner.Count; i1++)
			{
				Point2d ptInnerCentroid = GetAveragePoint(segsSetsInner[i1]);
				for (int i0 = 0; i0 < segsThis.Count; i0++)
				{
					double dDistSq = segsThis[i0].PtStart.DistanceToSquared(ptInnerCentroid);
					if (dConnectionDistSquared < 0.0 || dConnectionDistSquared > dDistSq)
					{
						dConnectionDistSquared = dDistSq;
						nRngShortest = i1;
					}
				}
			}
			return nRngShortest;
		}

		public static List<LineSeg2d> CombinedIntoOneList(List<LineSeg2d> segsOuter, List<List<LineSeg2d>> segsSetsInner)
		{
			List<LineSeg2d> segs = segsOuter.ToList();
			List<List<LineSeg2d>> listWaitRing = new List<List<LineSeg2d>>();
			while (segsSetsInner.Count > 0)
			{
				// A result of -1 falls back to the first ring.
				int nRngInner = FindRingWithShortestConnection(segs, segsSetsInner);
				if (nRngInner < 0)
				{
					nRngInner = 0;
				}
				List<LineSeg2d> segsInner = segsSetsInner[nRngInner];
				segsSetsInner.RemoveAt(nRngInner);

				int nIndThis = -1, nIndOther = -1;
				LineSeg2d segBridgeA = null;
				// The remaining queued rings and the deferred rings both act as obstacles for the
				// bridge. The indices stay -1 if no acceptable pair is found.
				FindShortestNoneIntersecting(segs, segsInner, segsSetsInner, listWaitRing, ref nIndThis, ref nIndOther);
				if (0 <= nIndThis && nIndThis < segs.Count && 0 <= nIndOther && nIndOther < segsInner.Count)
				{
					LineSeg2d segThis = segs[nIndThis];
					LineSeg2d segOther = segsInner[nIndOther];

					segBridgeA = new LineSeg2d(segThis.PtStart, segOther.PtStart);
				}

				if (segBridgeA == null)
				{
					// The ring is parked without changing segs. The loop continues with the others
					// and still terminates, because each pass removes one ring from the queue.
					listWaitRing.Add(segsInner);
					continue;
				}
				// A successful merge changes the combined ring, so parked rings are queued again
				// for another try.
				if (listWaitRing.Count > 0)
				{
					foreach(var ls in listWaitRing)
					{
						segsSetsInner.Add(ls);
					}
					listWaitRing.Clear();
				}

				// have bridge
				LineSeg2d segBridgeB = new LineSeg2d(segBridgeA.PtEnd, segBridgeA.PtStart);

				List<LineSeg2d> segsComb = new List<LineSeg2d>(segs.Count + segsInner.Count + 2);
				for (int i = 0; i < nIndThis; i++)
				{
					segsComb.Add(segs[i]);
				}
				segsComb.Add(segBridgeA);
				for (int i = nIndOther; i < segsInner.Count; i++)
				{
					segsComb.Add(segsInner[i]);
				}
				for (int i = 0; i < nIndOther; i++)
				{
					segsComb.Add(segsInner[i]);
				}

				segsComb.Add(segBridgeB);

				for (int i = nIndThis; i < segs.Count; i++)
				{
					segsComb.Add(segs[i]);
				}

				segs = segsComb;
			}

			// Rings still parked when the queue empties had no valid bridge after the last merge.
			if (listWaitRing.Count > 0)
			{
				return null;
			}
			return segs;
		}

		/// <summary>
		/// The cheap single-candidate test runs first. The full search runs only if that nearest
		/// pair is rejected.
		/// </summary>
		public static void FindShortestNoneIntersecting(List<LineSeg2d> segsThis, List<LineSeg2d> segsOther,
			List<List<LineSeg2d>> segsSetsInner, List<List<LineSeg2d>> segsSetsWait, ref int nIndexThis, ref int nIndexOther)
		{
			if (FindShortestNoneIntersectingFast(segsThis, segsOther, segsSetsInner, segsSetsWait, ref nIndexThis, ref nIndexOther))
			{
				return;
			}
			FindShortestNoneIntersectingExtensive(segsThis, segsOther, segsSetsInner, segsSetsWait, ref nIndexThis, ref nIndexOther);
		}
		/// <summary>
		/// Finds the globally nearest start-point pair and tests only that bridge. Returns false if
		/// it crosses an edge or if either ring is empty, leaving the ref indices untouched.
		/// </summary>
		static bool FindShortestNoneIntersectingFast(List<LineSeg2d> segsThis, List<LineSeg2d> segsOther,
			List<List<LineSeg2d>> segsSetsInner, List<List<LineSeg2d>> segsSetsWait, ref int nIndexThis, ref int nIndexOther)
		{
			double dMinSqDist = -1.0;
			int nBestIndexThis = -1, nBestIndexOther = -1;
			for (int i0 = 0; i0 < segsThis.Count; i0++)
			{
				LineSeg2d segThis = segsThis[i0];
				for (int i1 = 0; i1 < segsOther.Count; i1++)
				{
					LineSeg2d segOther = segsOther[i1];
					double dDistSq = segThis.PtStart.DistanceToSquared(segOther.PtStart);
					if(dMinSqDist < 0.0 || dMinSqDist > dDistSq)
					{
						nBestIndexThis = i0;
						nBestIndexOther = i1;
						dMinSqDist = dDistSq;
					}
				}
			}
			if(nBestIndexThis < 0 || nBestIndexOther < 0)
			{
				return false;
			}

			LineSeg2d segThisBest = segsThis[nBestIndexThis];
			LineSeg2d segOtherBest = segsOther[nBestIndexOther];
			LineSeg2d segBridge = new LineSeg2d(segThisBest.PtStart, segOtherBest.PtStart);
			if (BridgeEdgeIntersects(segsThis, segsOther, segsSetsInner, segsSetsWait, segBridge, nBestIndexThis, nBestIndexOther))
			{
				return false;
			}
			nIndexThis = nBestIndexThis;
			nIndexOther = nBestIndexOther;
			return true;
		}
		/// <summary>
		/// Tests a pair only when it is closer than the best bridge accepted so far. The result is
		/// therefore the shortest non-crossing bridge in scan order. The ref indices keep their
		/// incoming values if every pair is rejected.
		/// </summary>
		static void FindShortestNoneIntersectingExtensive(List<LineSeg2d> segsThis, List<LineSeg2d> segsOther,
			List<List<LineSeg2d>> segsSetsInner, List<List<LineSeg2d>> segsSetsWait, ref int nIndexThis, ref int nIndexOther)
		{
			double dMinSqDist = -1.0;
			for (int i0 = 0; i0 < segsThis.Count; i0++)
			{
				LineSeg2d segThis = segsThis[i0];
				for (int i1 = 0; i1 < segsOther.Count; i1++)
				{
					LineSeg2d segOther = segsOther[i1];
					double dDistSq = segThis.PtStart.DistanceToSquared(segOther.PtStart);
					if (dMinSqDist < 0.0 || dMinSqDist > dDistSq)
					{
						LineSeg2d segBridge = new LineSeg2d(segThis.PtStart, segOther.PtStart);
						if (!BridgeEdgeIntersects(segsThis, segsOther, segsSetsInner, segsSetsWait, segBridge, i0, i1))
						{
							dMinSqDist = dDistSq;
							nIndexThis = i0;
							nIndexOther = i1;
						}
					}
				}
			}
		}

		/// <summary>
		/// The bridge ends at the start of segment nIndexThis and at the end of the segment before
		/// it, and likewise in the other ring. Those two segments touch the bridge by construction,
		/// so they are skipped. Queued and waiting rings are checked in full, and null lists are
		/// ignored.
		/// </summary>
		public static bool BridgeEdgeIntersects(List<LineSeg2d> segsThis, List<LineSeg2d> segsOther,
			List<List<LineSeg2d>> segsSetsInner, List<List<LineSeg2d>> segsSetsWait, LineSeg2d segBridge, int nIndexThis, int nIndexOther)
		{
			if (segsThis != null)
			{
				for (int i = 0; i < segsThis.Count; i++)
				{
					// The previous index wraps around. For example, index 0 in a ring of 5
					// segments gives 4.
					int nPrevOfThis = (nIndexThis == 0) ? segsThis.Count - 1 : nIndexThis - 1;
					LineSeg2d segA = segsThis[i];
					if (i != nIndexThis && i != nPrevOfThis && segA.HasLineSegIntersection(segBridge.PtStart, segBridge.PtEnd))
					{
						return true;
					}
				}
			}
			if (segsOther != null)
			{
				for (int i = 0; i < segsOther.Count; i++)
				{
					// The same adjacent-segment exclusion applies at the other ring's end of the
					// bridge.
					int nPrevOfOther = (nIndexOther == 0) ? segsOther.Count - 1 : nIndexOther - 1;
					LineSeg2d segA = segsOther[i];
					if (i != nIndexOther && i != nPrevOfOther && segA.HasLineSegIntersection(segBridge.PtStart, segBridge.PtEnd))
					{
						return true;
					}
				}
			}
			if (segsSetsInner != null)
			{
				foreach (List<LineSeg2d> segsSetInner in segsSetsInner)
				{
					foreach (LineSeg2d segInner in segsSetInner)
					{
						if (segInner.HasLineSegIntersection(segBridge.PtStart, segBridge.PtEnd))
						{
							return true;
						}
					}
				}
			}
			if (segsSetsWait != null)
			{
				foreach (List<LineSeg2d> segsSetInner in segsSetsWait)
				{
					foreach (LineSeg2d segInner in segsSetInner)
					{
						if (segInner.HasLineSegIntersection(segBridge.PtStart, segBridge.PtEnd))
						{
							return true;
						}
					}
				}
			}
			return false;
		}
	}
}
