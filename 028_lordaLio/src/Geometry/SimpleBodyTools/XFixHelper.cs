using System;
using System.Collections.Generic;

namespace lordaLio.Geometry.SimpleBodyTools
{
    /// <summary>
    /// Builds cross-shaped connector outlines from four mirrored copies of a single quadrant
    /// profile.
    /// </summary>
    public class XFixHelper
    {
        //
        // Build the vertices of an XFix.
        // The calculations are in the coordinate system defined by the parmeters
        //   ptOrg   : the center of the XFix
        //   vecL    : the "length" vector of the box, parallel to the box plane
        //   vecB    : the "width" vector of the box, parallel to the box plane
        //   rI      : the inner radius of the RoundedBox
        //   rO      : the outer radius of the Rounded box (usually 1.5*rilk)
        //
        public static Point3dCollection XFixVertices(int type, bool half, Point3d ptOrg, Vector3d vecL, Vector3d vecB, double rI, double rO)
        {
            PLine xfixed = XFixPLine(type, half, ptOrg, vecL, vecB, rI, rO);

            var mmToBaseGeoUnit = Tolerance.TheGlobal.MMToCurrentGeoUnit(1.0);
            // Arcs are replaced by line segments with a 0.1 mm chord tolerance, converted to the
            // current unit, so the point list approximates the curved outline.
            xfixed.ConvertToLineApprox(0.1 * mmToBaseGeoUnit, 2);

            Point3dCollection vertices = xfixed.VertexPoints(true);
            return vertices;
        }

        //
        // private helper local function
        //
        static void AddVertexTo(PLine pline, Point3d ptNew, double bulge = 0.0)
        {
            // check for a duplicate
            int cnt = pline.GetVertexPoints.Count;
            if (cnt > 0 && pline.GetVertexPoints[cnt - 1] == ptNew) return;

            pline.AddVertex(ptNew, bulge); 
        }

        //
        // Builds an XFix Pline in the plane defined by the length vector vecL and the width vector vecB intersecting at the point ptOrg
        // type is the type, either 0, 1 or 2
        // half is true if only the upper half if to be generated)
        // rI is the inner radius, 
        // rO is the outer radius, usually 3/2 of rI
        //
        public static PLine XFixPLine(int type, bool half, Point3d ptOrg, Vector3d vecL, Vector3d vecB, double rI, double rO)
        {
            // Half length and half width are read before normalising. vecL and vecB are copies, so
            // the caller's vectors are unchanged.
            var le2 = 0.5 * vecL.Length(); vecL.Normalize();
            var br2 = 0.5 * vecB.Length(); vecB.Normalize();

            //
            // get the offset vectors
            //
            var topRightOffsetVectors = TopRightOffsets(type, le2, br2, Math.Abs(rI), Math.Abs(rO), false);
            var topLeftOffsetVectors = TopRightOffsets(type, le2, br2, Math.Abs(rI), Math.Abs(rO), true);

            //
            // build the pline
            //
            var normVec = vecL.CrossProduct(vecB).Normalized();
            var pline = new PLine(normVec);
            // The quadrant points are mirrored by flipping signs: the first two calls cover the
            // positive L side, and the next two cover the negative L side. The reversed list keeps
            // the loop going the same way in each quadrant.
            topLeftOffsetVectors.ForEach(o => AddVertexTo(pline, ptOrg + o.Item1.X * vecL - o.Item1.Y * vecB, o.Item2));   // store the points to all XFixes start at bottom left
            topRightOffsetVectors.ForEach(o => AddVertexTo(pline, ptOrg + o.Item1.X * vecL + o.Item1.Y * vecB, o.Item2)); // store the points to all XFixes start at bottom left
            // If half is true, only the positive L side is emitted, and Close joins its two ends
            // straight across the centre.
            if (!half)
            {
                topLeftOffsetVectors.ForEach(o => AddVertexTo(pline, ptOrg - o.Item1.X * vecL + o.Item1.Y * vecB, o.Item2)); // store the points to all XFixes start at bottom left
                topRightOffsetVectors.ForEach(o => AddVertexTo(pline, ptOrg - o.Item1.X * vecL - o.Item1.Y * vecB, o.Item2)); // store the points to all XFixes start at bottom left
            }
            pline.Close();
            return pline;
        }


        static List<(Vector2d, double)> TopRightOffsets(int type, double le2, double br2, double radI, double radO, bool reversed)
        {
            // some local constants
            var f30 = Math.Cos(Math.PI / 6.0);
            var f60 = 1.0 - f30;

            // ie2 is the run of the slanted inner edge left after the outer corner and the inner
            // notch are taken off the half length. eTilte is the matching rise for a 30 degree
            // slope.
            var ie2 = le2 - 0.5 * radI - 1.5 * radO;
            var eTilte = 0.5 * ie2 / f30;

            var pEdge1 = new Vector2d(le2, br2 - radO);
            var pEdge2 = new Vector2d(le2 - radO, br2);
            var p1 = new Vector2d(le2 - 1.5 * radO, br2 - f60 * radO);
            // The bulge makes an arc from pEdge1 through pEdge2 to p1, rounding the outer corner
            // with radius radO.
            var bulgeP1 = PLineSegment2d.BulgeFrom3Points(new Point2d(pEdge1), new Point2d(pEdge2), new Point2d(p1));

            var p0 = p1 - new Vector2d(ie2, eTilte);
            var p2 = p0 - new Vector2d(0.5 * radI, f60 * radI);
            var bulgeP0 = PLineSegment2d.BulgeFromCircleRadius(new Point2d(p0), new Point2d(p2), -radI, true);
            if (reversed)
            {
                // The reversed order walks the same quadrant backwards. Each bulge is stored on
                // the point where its arc ends, so the arcs still join the same pairs of points.
                return new List<(Vector2d, double)> { (p2, 0.0), (p0, bulgeP0), (p1, 0.0), (pEdge1, bulgeP1) };
            }
            else
            {
                return new List<(Vector2d, double)> { (pEdge1, 0.0), (p1, bulgeP1), (p0, 0.0), (p2, bulgeP0) };
            }
        }
    }
}
