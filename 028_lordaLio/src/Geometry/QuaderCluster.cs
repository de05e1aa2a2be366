/*
 * Groups box-shaped Quader objects into chains of neighbouring boxes and builds one enclosing
 * Quader per chain. GetClusters first orders the boxes by where their origins lie along a
 * reference vector, then starts a new cluster at each box not yet taken. It grows the cluster by
 * repeatedly attaching an unallocated box that touches the box attached last. The shared allocated
 * list makes every box belong to exactly one cluster, and GetQuaderAroundCluster can then size a
 * box around each cluster's members.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace lordaLio.Geometry
{
    public class QuaderCluster
    {
        public IList<Quader> Quaders { get; private set; }

        public QuaderCluster()
        {
            Quaders = new List<Quader>();
        }

        /// <summary>
        /// Returns null for an empty cluster; otherwise the result uses the first member's
        /// normalized axes and spans every vertex of every member, measured in that member's local
        /// frame.
        /// </summary>
        public Quader GetQuaderAroundCluster()
        {
            if (!Quaders.Any())
            {
                return null;
            }

            Quader reference = Quaders[0];
            Quader quaderClone = (reference.Clone() as Quader);
            quaderClone.NormalizeCoordSys();
            CoordSys cSys = quaderClone.CoordSys;
            CoordSys inverseCSys = cSys.Inverse();
            // The reference box's opposite corners, taken in its own local frame, start the
            // min/max diagonal that every other vertex is added to.
            Point3d minPoint = inverseCSys.TransformPoint(quaderClone.GetVertex(-1, -1, -1));
            Point3d maxPoint = inverseCSys.TransformPoint(quaderClone.GetVertex(1, 1, 1));
            LineSeg extentLine = new LineSeg(minPoint, maxPoint);
            foreach (Quader quader in Quaders)
            {
                // The reference box is already fully covered by its two corners, so only the other
                // members contribute vertices.
                if (Object.ReferenceEquals(quader, reference))
                {
                    continue;
                }

                // The three low bits of the index pick the vertex signs: for example index 5
                // (binary 101) gives x = 1, y = -1, z = 1, so indices 0 to 7 cover all eight
                // corners.
                foreach (int iIndex in Enumerable.Range(0, 8))
                {
                    int iXSign = ((iIndex % 2) * 2) - 1; // 0 => -1; 1 => 1; 2 => -1; ....
                    int iYSign = (((iIndex / 2) % 2) * 2) - 1;
                    int iZSign = (((iIndex / 4) % 2) * 2) - 1;

                    Point3d ptVertex = inverseCSys.TransformPoint(quader.GetVertex(iXSign, iYSign, iZSign));
                    extentLine.AddPointToExtent(ptVertex);
                }
            }

            // Back in world coordinates, the diagonal's midpoint becomes the centre of the
            // enclosing box.
            extentLine.TransformBy(cSys);
            CoordSys newCs = new CoordSys(extentLine.PtMid(), quaderClone.VecX, quaderClone.VecY, quaderClone.VecZ);

            // Each side length is the diagonal projected onto one axis of the new frame; Abs keeps
            // lengths positive whichever way the diagonal runs.
            Vector3d lengthVector = new Vector3d(extentLine.PtEnd - extentLine.PtStart);
            double lx = Math.Abs(lengthVector.DotProduct(newCs.VecX));
            double ly = Math.Abs(lengthVector.DotProduct(newCs.VecY));
            double lz = Math.Abs(lengthVector.DotProduct(newCs.VecZ));
            return new Quader(newCs, lx, ly, lz);
        }

        /// <summary>
        /// Every input box ends up in exactly one cluster, and a box with no neighbour forms a
        /// cluster of its own; the order of clusters follows the sort along referenceVector.
        /// </summary>
        public static IList<QuaderCluster> GetClusters(IEnumerable<Quader> quaders, Vector3d referenceVector, double dGapBetweenQuadersTolerated)
        {
            List<QuaderCluster> clusters = new List<QuaderCluster>();

            List<Quader> sortedQuaders = SortQuadersAlongDirection(quaders, referenceVector).ToList();
            List<Quader> allocatedQuaders = new List<Quader>(sortedQuaders.Count);

            Vector3d normalizedVec = referenceVector.Normalized();
            foreach (Quader mainQuader in sortedQuaders)
            {
                // Membership is tested with Equals, so a box equal to one already allocated is
                // skipped even if it is a different instance.
                if (allocatedQuaders.Any(n => Equals(n, mainQuader)))
                {
                    continue;
                }
                QuaderCluster cluster = new QuaderCluster();
                cluster.Quaders.Add(mainQuader);
                allocatedQuaders.Add(mainQuader);

                bool match = true;
                Quader evaluatingQuader = mainQuader;
                // The growth direction is fixed once per cluster, taken from the starting box, and
                // is used for every later step.
                Vector3d vecInDirection = mainQuader.GetVectorInDirection4(normalizedVec).Normalized();
                while (match)
                {
                    // Candidates are recomputed on each step because the allocated list grows, and
                    // they are re-sorted along the growth direction so the nearest origins are
                    // tried first.
                    List<Quader> quadersInVector =
                        SortQuadersAlongDirection(sortedQuaders.Where(q => !allocatedQuaders.Any(n => Equals(n, q))), vecInDirection).ToList();
                    bool matchStep = false;
                    double dInDirec = evaluatingQuader.GetFullDimensionInDirection(vecInDirection);
                    foreach (Quader quader in quadersInVector)
                    {
                        // Only boxes whose X axis is parallel to the cluster's first box can join,
                        // whichever box is evaluated now.
                        if (mainQuader.VecX.IsParallelTo(quader.VecX))
                        {
                            double dInDirecOther = quader.GetFullDimensionInDirection(vecInDirection);
                            // Touching boxes have centres half their summed lengths apart: lengths
                            // 2 and 4 give 3, so origins 3.1 apart with a gap of 0.2 pass (|3 -
                            // 3.1| = 0.1), and so do origins 2.9 apart.
                            double dTolerance = dInDirec * 0.5 + dInDirecOther * 0.5;
                            Vector3d cs = new Vector3d(evaluatingQuader.PtOrg - quader.PtOrg);
                            double dInDirection = Math.Abs(cs.DotProduct(vecInDirection));
                            if(!(Math.Abs(dTolerance - dInDirection) > dGapBetweenQuadersTolerated)
                                && IsBesideWithinGap(evaluatingQuader, quader, cs, dGapBetweenQuadersTolerated))
                            {
                                cluster.Quaders.Add(quader);
                                allocatedQuaders.Add(quader);
                                matchStep = true;
                                // The chain continues from the box just added, so each new member
                                // must touch the previous one rather than the first.
                                evaluatingQuader = quader;
                                break;
                            }
                        }
                    }
                    if (!matchStep)
                    {
                        match = false;
                    }
                }
                clusters.Add(cluster);
            }
            return clusters;
        }

        /// <summary>
        /// Returns true when, along each of a's three axes, the centre distance exceeds the
        /// half-sum of both extents by at most dGap, meaning the boxes overlap or are separated by
        /// no more than the gap on every axis.
        /// </summary>
        private static bool IsBesideWithinGap(Quader a, Quader b, Vector3d cs, double dGap)
        {
            foreach (Vector3d axis in new[] { a.VecX, a.VecY, a.VecZ })
            {
                Vector3d dir = axis.Normalized();
                double dHalfSum = a.GetFullDimensionInDirection(dir) * 0.5 + b.GetFullDimensionInDirection(dir) * 0.5;
                if (Math.Abs(cs.DotProduct(dir)) - dHalfSum > dGap)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Sorting uses the projection of each origin onto vec; OrderBy is stable, so boxes with
        /// equal projections keep their input order.
        /// </summary>
        private static IEnumerable<Quader> SortQuadersAlongDirection(IEnumerable<Quader> quaders, Vector3d vec)
        {
            return quaders.OrderBy(q => vec.DotProduct(q.PtOrg));
        }
    }
}
