using System;
using System.Collections.Generic;
using System.Linq;
using lordaLio.Geometry;

namespace lordaLio.Geometry.PLinePlaneProfileTools
{
    /// <summary>
    /// Combine multiple 2d polygons, that are known to be separate, into one polygon connected with bridges (like polygon with holes)
    /// </summary>
    internal class CombineRingsPLineSegment2d
    {

        static bool PointMatchesStartPointOfAnySegment(List<PLineSegment2d> segs, Point2d pt)
        {
            // Ten times EqualPoint lets points that are near one another but not equal still match
            // a segment start.
            double dTol = Tolerance.TheGlobal.EqualPoint * 10; // less restrictive to prevent duplicates
            return segs.Any(s => s.PtStart.Equals(pt, dTol));
        }

        /// <summary>
        /// Returns 0 for the outer ring, i + 1 for inner ring i, and -1 if the point is not a start
        /// point of any ring. The outer ring is checked first, so on a tie it wins.
        /// </summary>
        static int RingIndex(List<PLineSegment2d> segsOuter, List<List<PLineSegment2d>> segsSetsInner, Point2d pt)
        {
            if (PointMatchesStartPointOfAnySegment(segsOuter, pt)) return 0; // outer gets the minimal index 0
            for (int i = 0; i < segsSetsInner.Count; i++)
            {
                if (PointMatchesStartPointOfAnySegment(segsSetsInner[i], pt))
                    return i + 1; // for inner add one
            }
            return -1; // not found
        }

        /// <summary>
        /// Returns the first segment whose start matches within the loose tolerance, or -1.
        /// </summary>
        static int segmentIndex(List<PLineSegment2d> segs, Point2d pt)
        {
            for (int i = 0; i < segs.Count; i++)
            {
                double dTol = Tolerance.TheGlobal.EqualPoint * 10; // less restrictive to prevent duplicates
                if (segs[i].PtStart.Equals(pt, dTol))
                    return i;
            }
            return -1; // not found
        }

        /// <summary>
        /// Connects multiple rings into one ring as an alternative to CombinedIntoOneList if only specific bridges are acceptable
        /// </summary>
        /// <param name="segsOuter">the outer ring</param>
        /// <param name="segsSetsInner">inner rings (eg. holes of the outer ring)</param>
        /// <param name="segsBridges">possible bridges to connect rings, the most suitable ones will used first</param>
        public static List<PLineSegment2d> CombinedIntoOneListGivenPotentialBridgeEdges(List<PLineSegment2d> segsOuter, List<List<PLineSegment2d>> segsSetsInner, List<PLineSegment2d> segsBridges)
        {
            List<PLineSegment2d> mergedRing = segsOuter.ToList(); // target we merge into
            // Each tuple is (bridge, ring at start, ring at end, length). Only bridges that join
            // two different known rings are kept.
            var matchingBridges = segsBridges.Select(s => (s, RingIndex(segsOuter, segsSetsInner, s.PtStart), RingIndex(segsOuter, segsSetsInner, s.PtEnd), s.Length())).Where
                (c => c.Item2 >= 0 && c.Item3 >= 0 && c.Item2 != c.Item3).ToList(); // pre-filter bridges

            while (segsSetsInner.Count > 0) // merge all the inner rings
            {
                // Only bridges that touch ring 0 can be used, because 0 always means the merged
                // ring so far.
                if (!matchingBridges.Any(c => c.Item2 == 0 || c.Item3 == 0)) // is there still a bridge available
                    return null; // no more bridges, aborting

                // Taking the shortest usable bridge each time fixes the order in which the inner
                // rings are merged.
                var tpl = matchingBridges.Where(c => c.Item2 == 0 || c.Item3 == 0).OrderBy(c => c.Item4).FirstOrDefault(); // shortest bridge across the portal, as the nearest (next) inner pline

                // A bridge can be stored in either direction, so its ends are ordered here as
                // merged side and inner side.
                int nRngOtherPlus1 = tpl.Item2 == 0 ? tpl.Item3 : tpl.Item2;
                int nRngOther = nRngOtherPlus1 - 1;
                Point2d PtStartOuter = tpl.Item2 == 0 ? tpl.Item1.PtStart : tpl.Item1.PtEnd;
                Point2d PtStartOther = tpl.Item2 == 0 ? tpl.Item1.PtEnd : tpl.Item1.PtStart;

                // The inner index is one less than the ring index, because ring index 0 is the
                // outer ring.
                List<PLineSegment2d> segsInner = segsSetsInner[nRngOther]; // inner pline to be merged
                segsSetsInner.RemoveAt(nRngOther); // take out the ring

                // A -1 here (point not found in the loose match) would make these loops take the
                // rings whole without rotating them.
                int iSegOuter = segmentIndex(mergedRing, PtStartOuter);
                int iSegInner = segmentIndex(segsInner, PtStartOther);

                // make the portal twice, and a hole once is pretty unique to never combine with segments of the ring
                PLineSegment2d segBridgeStartToStart = new PLineSegment2d(PtStartOuter, PtStartOther);
                PLineSegment2d segBridgeStartToStartBack = new PLineSegment2d(segBridgeStartToStart.PtEnd, segBridgeStartToStart.PtStart);
                List<PLineSegment2d> newMerged = new List<PLineSegment2d>(mergedRing.Count + segsInner.Count + 2);

                for (int i = 0; i < iSegOuter; i++)
                    newMerged.Add(mergedRing[i]);

                newMerged.Add(segBridgeStartToStart);

                for (int i = iSegInner; i < segsInner.Count; i++)
                    newMerged.Add(segsInner[i]);

                for (int i = 0; i < iSegInner; i++)
                    newMerged.Add(segsInner[i]);

                newMerged.Add(segBridgeStartToStartBack);

                for (int i = iSegOuter; i < mergedRing.Count; i++)
                    newMerged.Add(mergedRing[i]);

                mergedRing = newMerged;

                if (segsSetsInner.Any()) // if all inner are already connected there is no need to adapt the indexes
                {
                    // After the merge, the merged inner ring gets index 0 and higher indices move
                    // down by one. Bridges that now join ring 0 to itself are dropped.
                    matchingBridges = matchingBridges.Select(c => (
                                                                    c.Item1,
                                                                    c.Item2 == nRngOtherPlus1 ? 0 : (c.Item2 < nRngOtherPlus1 ? c.Item2 : (c.Item2 - 1)),
                                                                    c.Item3 == nRngOtherPlus1 ? 0 : (c.Item3 < nRngOtherPlus1 ? c.Item3 : (c.Item3 - 1)),
                                                                    c.Item4
                                                                )
                                                            ).Where(c => c.Item2 >= 0 && c.Item3 >= 0 && c.Item2 != c.Item3).ToList(); // re-map index and pre-filter bridges
                }
            }

            return mergedRing;
        }

        /// <summary>
        /// Calulates the geometric center of all segment start points in a list (polygon).
        /// </summary>
        /// <param name="segs">Input list of line segments.</param>
        /// <returns>Geometric center (average point) of all segment start points.</returns>
        public static Point2d GetAveragePoint(List<PLineSegment2d> segs)
        {
            Point2d sum = Point2d.WorldOrigin;
            foreach (var seg in segs)
            {
                sum += (Vector2d)seg.PtStart;
            }
            // An empty list divides by zero here.
            return sum / segs.Count;
        }

        /// <summary>
        /// Finds the ring with the shortest connection (distance) to the current ring (polygon).
        /// </summary>
        /// <param name="segsThis">Current outer ring.</param>
        /// <param name="segsSetsInner">Set of inner rings to choose from.</param>
        /// <returns>Index of the inner ring with the shortest connection. Returns -1 if none found.</returns>
        public static int FindRingWithShortestConnection(List<PLineSegment2d> segsThis, List<List<PLineSegment2d>> segsSetsInner)
        {
            // Distance is measured from vertices of this ring to the average point of each inner
            // ring, not to the nearest vertex of that ring.
            int nBestRing = -1;
            double dMinDistSq = -1;
            for (int r = 0; r < segsSetsInner.Count; r++)
            {
                Point2d ext = GetAveragePoint(segsSetsInner[r]);
                for (int i = 0; i < segsThis.Count; i++)
                {
                    double dSq = segsThis[i].PtStart.DistanceToSquared(ext);
                    if (dMinDistSq < 0 || dMinDistSq > dSq)
                    {
                        dMinDistSq = dSq;
                        nBestRing = r;
                    }
                }
            }
            return nBestRing;
        }

        /// <summary>
        /// Connects multiple rings into one ring that could even have bridges with intersections if no other option is avaialable
        /// </summary>
        /// <param name="segsOuter">The outer ring</param>
        /// <param name="segsSetsInner">The rings to put into the outer</param>
        /// <returns>null if not possible</returns>
        public static List<PLineSegment2d> CombinedIntoOneList(List<PLineSegment2d> segsOuter, List<List<PLineSegment2d>> segsSetsInner)
        {
            List<PLineSegment2d> mergedRing = segsOuter.ToList(); // target we merge into
            List<List<PLineSegment2d>> segsSetsWait = new List<List<PLineSegment2d>>();

            while (segsSetsInner.Count > 0) // merge all the inner rings
            {
                // Each step picks the ring closest to the merged ring, which changes after every
                // merge.
                int nBestRing = FindRingWithShortestConnection(mergedRing, segsSetsInner);
                if (nBestRing < 0) // If none found, pick the first
                {
                    nBestRing = 0;
                }
                List<PLineSegment2d> segsInner = segsSetsInner[nBestRing]; // inner pline to be merged into merge ring
                segsSetsInner.RemoveAt(nBestRing); // take out the ring

                // find the two segments we need to connect
                int nThis = -1;
                int nOther = -1;
                PLineSegment2d segBridge = null;
                // The ref indices stay -1 when the fast and the extensive search both fail, which
                // leaves segBridge null.
                FindShortestNoneIntersecting(mergedRing, segsInner, segsSetsInner, segsSetsWait, ref nThis, ref nOther);
                if (nThis >= 0 && nThis < mergedRing.Count && nOther >= 0 && nOther < segsInner.Count)
                {
                    PLineSegment2d segThis = mergedRing[nThis];
                    PLineSegment2d segOther = segsInner[nOther];
                    segBridge = new PLineSegment2d(segThis.PtStart, segOther.PtStart);
                }
                if (segBridge == null)
                {
                    // A ring that has no clear bridge is held back, and its edges are still
                    // checked by later bridges.
                    segsSetsWait.Add(segsInner);
                    continue;
                }

                // clear the segsSetsWait to have another try
                if (segsSetsWait.Count > 0)
                {
                    foreach (var seg in segsSetsWait)
                    {
                        segsSetsInner.Add(seg);
                    }
                    segsSetsWait.Clear();
                }

                // make the portal and hole
                PLineSegment2d segBridgeStartToStart = new PLineSegment2d(segBridge.PtEnd, segBridge.PtStart);
                List<PLineSegment2d> newMerged = new List<PLineSegment2d>(mergedRing.Count + segsInner.Count + 2);

                for (int i = 0; i < nThis; i++)
                    newMerged.Add(mergedRing[i]);

                newMerged.Add(segBridge);

                for (int i = nOther; i < segsInner.Count; i++)
                    newMerged.Add(segsInner[i]);

                for (int i = 0; i < nOther; i++)
                    newMerged.Add(segsInner[i]);

                newMerged.Add(segBridgeStartToStart);

                for (int i = nThis; i < mergedRing.Count; i++)
                    newMerged.Add(mergedRing[i]);

                mergedRing = newMerged;
            }

            // Rings that are still held back when the queue is empty could not be joined, so the
            // result would be missing holes.
            if (segsSetsWait.Count > 0) // Should not happen
                return null;

            return mergedRing;
        }

        /// <summary>
        /// Tries the single closest vertex pair first and only falls back to checking every pair
        /// when that bridge crosses an edge.
        /// </summary>
        public static void FindShortestNoneIntersecting(List<PLineSegment2d> segsThis, List<PLineSegment2d> segsOther, List<List<PLineSegment2d>> segsSetsInner, List<List<PLineSegment2d>> segsSetsWait, ref int nIndexThis, ref int nIndexOther)
        {
            if (FindShortestNoneIntersectingFast(segsThis, segsOther, segsSetsInner, segsSetsWait, ref nIndexThis, ref nIndexOther))
                return; // yes, that's all we need for this case

            FindShortestNoneIntersectingExtensive(segsThis, segsOther, segsSetsInner, segsSetsWait, ref nIndexThis, ref nIndexOther);
        }

        /// <param name="segsThis">outer polyline</param>
        /// <param name="segsOther">inner polyline</param>
        /// <param name="segsSetsInner">other inner polylines</param>
        private static bool FindShortestNoneIntersectingFast(List<PLineSegment2d> segsThis, List<PLineSegment2d> segsOther, List<List<PLineSegment2d>> segsSetsInner, List<List<PLineSegment2d>> segsSetsWait, ref int nIndexThis, ref int nIndexOther)
        {
            double dMinDistSq = -1;
            int iBestCandidateThis = -1;
            int iBestCandidateOther = -1;
            for (int index1 = 0; index1 < segsThis.Count; index1++)
            {
                PLineSegment2d seg1 = segsThis[index1];
                for (int index2 = 0; index2 < segsOther.Count; index2++)
                {
                    PLineSegment2d seg2 = segsOther[index2];
                    double dSq = seg1.PtStart.DistanceToSquared(seg2.PtStart);

                    if (dMinDistSq < 0 || dMinDistSq > dSq) // first init or smaller dist found
                    {
                        iBestCandidateThis = index1;
                        iBestCandidateOther = index2;
                        dMinDistSq = dSq;
                    }
                }
            }

            // Only happens if either ring is empty.
            if (iBestCandidateThis < 0 || iBestCandidateOther < 0) // this should not happen
                return false;

            PLineSegment2d segThis = segsThis[iBestCandidateThis];
            PLineSegment2d segOther = segsOther[iBestCandidateOther];
            PLineSegment2d segBridge = new PLineSegment2d(segThis.PtStart, segOther.PtStart);

            // Only the nearest pair is checked here; the next nearest pair is left to the
            // extensive search.
            if (BridgeEdgeIntersects(segsThis, segsOther, segsSetsInner, segsSetsWait, segBridge, iBestCandidateThis, iBestCandidateOther)) // does the bridge overlay with any edge
                return false; // no, we need to do a more extensive search

            nIndexThis = iBestCandidateThis;
            nIndexOther = iBestCandidateOther;
            return true;
        }

        /// <param name="segsThis">outer polyline</param>
        /// <param name="segsOther">inner polyline</param>
        /// <param name="segsSetsInner">other inner polylines</param>
        private static void FindShortestNoneIntersectingExtensive(List<PLineSegment2d> segsThis, List<PLineSegment2d> segsOther, List<List<PLineSegment2d>> segsSetsInner, List<List<PLineSegment2d>> segsSetsWait, ref int nIndexThis, ref int nIndexOther)
        {
            double dMinDistSq = -1;
            for (int index1 = 0; index1 < segsThis.Count; index1++)
            {
                PLineSegment2d seg1 = segsThis[index1];
                for (int index2 = 0; index2 < segsOther.Count; index2++)
                {

                    PLineSegment2d seg2 = segsOther[index2];
                    double dSq = seg1.PtStart.DistanceToSquared(seg2.PtStart);

                    // Only pairs that are closer than the best clear bridge so far are checked,
                    // which avoids most intersection tests. Indices stay as they were if no pair
                    // is clear.
                    if (dMinDistSq < 0 || dMinDistSq > dSq) // first init or smaller dist found
                    {
                        PLineSegment2d segBridge = new PLineSegment2d(seg1.PtStart, seg2.PtStart);
                        if (!BridgeEdgeIntersects(segsThis, segsOther, segsSetsInner, segsSetsWait, segBridge, index1, index2)) // does the bridge overlay with any edge
                        {
                            dMinDistSq = dSq;
                            nIndexThis = index1;
                            nIndexOther = index2;
                        }
                    }
                }
            }
        }

        /// <param name="segsThis">outer polyline</param>
        /// <param name="segsOther">inner polyline</param>
        /// <param name="segsSetsInner">other inner polylines</param>
        public static bool BridgeEdgeIntersects(List<PLineSegment2d> segsThis, List<PLineSegment2d> segsOther, List<List<PLineSegment2d>> segsSetsInner, List<List<PLineSegment2d>> segsSetsWait, PLineSegment2d segBridge, int nIndexThis, int nIndexOther)
        {
            // The segment starting at the bridge point and the one ending there touch the bridge
            // at that vertex, so both are skipped; every other edge of that ring has to be clear.
            if (segsThis != null)
            {
                for (int index = 0; index < segsThis.Count; index++)
                {
                    // Index 0 wraps to the last segment, because the ring is closed.
                    int nPrev = nIndexThis == 0 ? segsThis.Count - 1 : nIndexThis - 1;
                    PLineSegment2d segOwn = segsThis[index];

                    if (index == nIndexThis || index == nPrev)
                        continue;

                    if (segOwn.HasLineSegIntersection(segBridge.PtStart, segBridge.PtEnd))
                        return true;
                }
            }

            if (segsOther != null)
            {
                for (int index = 0; index < segsOther.Count; index++)
                {
                    int nPrev = nIndexOther == 0 ? segsOther.Count - 1 : nIndexOther - 1;
                    PLineSegment2d segOwn = segsOther[index];

                    if (index == nIndexOther || index == nPrev)
                        continue;

                    if (segOwn.HasLineSegIntersection(segBridge.PtStart, segBridge.PtEnd))
                        return true;
                }
            }

            // Other rings have no shared vertex with the bridge, so every edge of theirs counts as
            // a crossing.
            if (segsSetsInner != null)
            {
                foreach (var set in segsSetsInner)
                {
                    foreach (var seg in set)
                    {
                        if (seg.HasLineSegIntersection(segBridge.PtStart, segBridge.PtEnd))
                            return true;
                    }
                }
            }

            if (segsSetsWait != null)
            {
                foreach (var set in segsSetsWait)
                {
                    foreach (var seg in set)
                    {
                        if (seg.HasLineSegIntersection(segBridge.PtStart, segBridge.PtEnd))
                            return true;
                    }
                }
            }

            return false;
        }
    }
}
