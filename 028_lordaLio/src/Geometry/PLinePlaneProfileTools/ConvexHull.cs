/*
 * Builds a convex envelope of a point set by recursive edge splitting. It starts from the two
 * points extreme along one axis, and for each envelope edge inserts the point lying farthest
 * outside it. It then repeats on the two new edges, using only the points that were outside the
 * old edge. The 3D overload measures "outside" in the plane given by the normal. The 2D overload
 * uses the world X axis and a clockwise rotation.
 */
using System;
using System.Linq;
using lordaLio.Geometry;

namespace lordaLio.Geometry.PLinePlaneProfileTools
{
    internal class ConvexHull
    {
        // recursively inserts the point farthest outside of each edge to step wise build the hull
        // runs in 3D, pnts needs to be rough coplanar and vecNormal assumes the correct direction
        public static Point3dCollection CalculateVertexEnvelope(Point3dCollection pnts, Vector3d vecNormal)
        {
            // A zero or invalid normal leaves no plane to measure in, so it returns null like
            // empty input.
            if (pnts == null || pnts.Count == 0 || vecNormal.IsZeroLength() || vecNormal.IsInvalid())
                return null;

            Point3dCollection verticesEnvelope = new Point3dCollection(10);
            Vector3d vecX = vecNormal.APerpendicularOne().Normalized();

            LineSeg ls = pnts.ExtremePoints(vecX);

            verticesEnvelope.Add(ls.PtStart);
            verticesEnvelope.Add(ls.PtEnd);

            // Edge 1, which runs back from the second seed to the first, is refined before edge 0,
            // so vertices it inserts land after index 1 and index 0 keeps its place.
            RecursiveConvexEnvelope(vecNormal, pnts, verticesEnvelope, 1);
            RecursiveConvexEnvelope(vecNormal, pnts, verticesEnvelope, 0);

            return verticesEnvelope;
        }

        private static void RecursiveConvexEnvelope(Vector3d vecNormal, Point3dCollection pnts, Point3dCollection verticesEnvelope, int iPos)
        {
            if (pnts.Count == 0)
                return;

            int iPosNext = iPos + 1;
            if (iPosNext == verticesEnvelope.Count)
            {
                iPosNext = 0;
            }

            Vector3d vecDir = verticesEnvelope[iPosNext] - verticesEnvelope[iPos];
            vecDir.Normalize();
            // An edge along the normal would give a zero cross product and so no outward
            // direction; the recursion stops there.
            if (vecDir.IsParallelTo(vecNormal))
                return;
            Vector3d vecOut = vecDir.CrossProduct(vecNormal);
            vecOut.Normalize();

            Point3d ptMostOut;
            Point3dCollection pntsRemaining = new Point3dCollection(pnts.Count);

            ptMostOut = verticesEnvelope[iPos];
            double dMaxOutValue = 0;
            for (int j = 0; j < pnts.Count; j++)
            {
                double dOutValue = vecOut.DotProduct(pnts[j] - verticesEnvelope[iPos]);

                // Only points beyond tolerance outside this edge can lie outside the sub-edges
                // created below, so only they are passed down, and the set shrinks at each level.
                if (dOutValue > Tolerance.TheGlobal.EqualPoint)
                    pntsRemaining.Add(pnts[j]);
                
                if (dMaxOutValue < dOutValue)
                {
                    ptMostOut = pnts[j];
                    dMaxOutValue = dOutValue;
                }
            }

            // ptMostOut starts at the edge start with a score of 0, so when no point is outside,
            // the test fails and the edge is final.
            if (vecOut.DotProduct(ptMostOut - verticesEnvelope[iPos]) < Tolerance.TheGlobal.EqualPoint)
                return;

            verticesEnvelope.Insert(iPos + 1, ptMostOut);
            RecursiveConvexEnvelope(vecNormal, pntsRemaining, verticesEnvelope, iPos + 1);
            // The later edge (iPos+1 to next) is refined first because its insertions land after
            // iPos+1 and do not shift iPos.
            RecursiveConvexEnvelope(vecNormal, pntsRemaining, verticesEnvelope, iPos);
        }

        // works in 2D only
        public static Point2dCollection CalculateVertexEnvelope(Point2dCollection pnts)
        {
            if (pnts == null || pnts.Count == 0)
                return null;

            Point2dCollection verticesEnvelope = new Point2dCollection(10);
            Vector2d vecX = Vector2d.WorldX;

            LineSeg2d ls = pnts.ExtremePoints(vecX);

            verticesEnvelope.Add(ls.PtStart);
            verticesEnvelope.Add(ls.PtEnd);

            RecursiveConvexEnvelope(pnts, verticesEnvelope, 1);
            RecursiveConvexEnvelope(pnts, verticesEnvelope, 0);

            return verticesEnvelope;
        }

        private static void RecursiveConvexEnvelope(Point2dCollection pnts, Point2dCollection verticesEnvelope, int iPos)
        {

            if (pnts.Count == 0)
                return;

            int iPosNext = iPos + 1;
            if (iPosNext == verticesEnvelope.Count)
            {
                iPosNext = 0;
            }

            Vector2d vecDir = verticesEnvelope[iPosNext] - verticesEnvelope[iPos];
            vecDir.Normalize();
            // Example: with seeds (0,0) then (4,0), edge 1 runs along (-1,0), which rotates to
            // (0,1), so point (2,3) scores 3 and is inserted. Edge 0 runs along (1,0), which
            // rotates to (0,-1), so point (2,-1) scores 1.
            Vector2d vecOut = vecDir.Rotated90CW(); // this is the way rings are oriented: out is right
            vecOut.Normalize();

            Point2d ptMostOut;
            Point2dCollection pntsRemaining = new Point2dCollection(pnts.Count);

            ptMostOut = verticesEnvelope[iPos];
            double dMaxOutValue = 0;
            for (int j = 0; j < pnts.Count; j++)
            {
                double dOutValue = vecOut.DotProduct(pnts[j] - verticesEnvelope[iPos]);
                if (dOutValue > Tolerance.TheGlobal.EqualPoint)
                    pntsRemaining.Add(pnts[j]);

                if (dMaxOutValue < dOutValue)
                {
                    ptMostOut = pnts[j];
                    dMaxOutValue = dOutValue;
                }
            }

            if (vecOut.DotProduct(ptMostOut - verticesEnvelope[iPos]) < Tolerance.TheGlobal.EqualPoint)
                return;

            verticesEnvelope.Insert(iPos + 1, ptMostOut);
            RecursiveConvexEnvelope(pntsRemaining, verticesEnvelope, iPos + 1);
            RecursiveConvexEnvelope(pntsRemaining, verticesEnvelope, iPos);
        }

      

    }
}
