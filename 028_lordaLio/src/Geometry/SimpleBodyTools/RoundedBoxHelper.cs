using System;
using System.Linq;

namespace lordaLio.Geometry.SimpleBodyTools
{
    /// <summary>
    /// Static helpers that build the outline of a box with optionally rounded corners, either as a
    /// plain point list or as a closed PLine with arc segments.
    /// </summary>
    public class RoundedBoxHelper
    {
        //
        // Build the corner points of a rounded box that is free (e.g. with angles different from 90 deg).
        // The calculations are in the plane defined by the parameters
        //   ptOrg   : the center of the box
        //   vecL    : the "length" vector of the box, parallel to the box plane
        //   vecB    : the "width" vector of the box, parallel to the box plane
        //   dRadius : a circle with radius dRadius is used to calculate n points of a circle, 
        //             which are then used for the rounding effect
        //             A positive dRadius values rounds outwards, a negative dRadius values rounds inwards
        //   freeXX  : false = 90 angle at the corner, true = free, valid edge angles for rounding
        //

        public static Point3dCollection RoundedBoxVerticesXY(Quader qdr, double radius, double zFlag)
        {
            // The outline is placed on the face selected by zFlag: -1 puts it on the bottom face,
            // +1 on the top face and 0 on the mid plane, because the centre is shifted by zFlag
            // half heights along VecZ.
            return RoundedBoxVertices(
                qdr.PtOrg + zFlag * 0.5 * qdr.Height * qdr.VecZ,
                qdr.Length * qdr.VecX, qdr.Width * qdr.VecY, radius, 
                qdr.FreeXP == 1, qdr.FreeYP == 1, qdr.FreeXN == 1, qdr.FreeYN == 1);
        }

        /// <summary>
        /// Same placement as RoundedBoxVerticesXY, but the result is a closed PLine with true arcs
        /// instead of sampled points.
        /// </summary>
        public static PLine RoundedBoxPLineXY(Quader qdr, double radius, double zFlag)
        {
            return RoundedBoxPLine(
                qdr.PtOrg + zFlag * 0.5 * qdr.Height * qdr.VecZ,
                qdr.Length * qdr.VecX, qdr.Width * qdr.VecY, radius,
                qdr.FreeXP == 1, qdr.FreeYP == 1, qdr.FreeXN == 1, qdr.FreeYN == 1);
        }


        /// <summary>
        /// vecL and vecB are passed by value, so normalising them here does not change the caller's
        /// vectors. Each corner is free when either of its two adjoining sides is free.
        /// </summary>
        public static Point3dCollection RoundedBoxVertices(Point3d ptOrg, Vector3d vecL, Vector3d vecB, double dRadius, bool freeLP, bool freeBP, bool freeLN, bool freeBN)
        {
            // Half extents are read before normalising. For example, a vecL of length 100 gives l
            // = 50.
            var l = 0.5 * vecL.Length(); vecL.Normalize();
            var b = 0.5 * vecB.Length(); vecB.Normalize();

            // f60 = 1 - cos(30 deg), about 0.134. Offsets of 0.5r and f60*r from the corner give
            // the points at 30 and 60 degrees on a quarter circle of radius r.
            var f60 = 1.0 - Math.Cos(Math.PI / 6.0);
            var r = Math.Abs(dRadius);

            var vertices = new Point3dCollection(20);
            // The outline falls back to a plain rectangle when the radius is zero or when either
            // half extent is smaller than |radius|, since the rounded corners would overlap. For
            // example, l = 50 and r = 60 gives four corners.
            if ((!((Tolerance.AreValuesEqual(b, r) || (b > r)) && (Tolerance.AreValuesEqual(l, r) || (l > r)))) ||
                (Tolerance.IsValueZeroDouble(dRadius)))
            {
                // 4-Corner-Solution
                vertices.Add(ptOrg - l * vecL - b * vecB);
                vertices.Add(ptOrg + l * vecL - b * vecB);
                vertices.Add(ptOrg + l * vecL + b * vecB);
                vertices.Add(ptOrg - l * vecL + b * vecB);
            }
            //
            // radius >= 0
            //
            else if (dRadius > 0.0)
            {
                // this solution has simple radius calculator points
                // it also works for some of the difficult angles

                // make the first three points
                if (freeLN || freeBN)
                    vertices.Add(ptOrg - l * vecL - b * vecB);
                else
                {
                    // Each rounded corner adds four points: the tangent point on the B side, the
                    // 30 and 60 degree samples, and the tangent point on the L side. A full
                    // rounded box therefore has 16 points.
                    vertices.Add(ptOrg + (-l + 0.0) * vecL + (-b + r) * vecB);
                    vertices.Add(ptOrg + (-l + f60 * r) * vecL + (-b + 0.5 * r) * vecB); // radius calculator 
                    vertices.Add(ptOrg + (-l + 0.5 * r) * vecL + (-b + f60 * r) * vecB);
                    vertices.Add(ptOrg + (-l + r) * vecL + (-b + 0.0) * vecB);
                }

                // the next three points
                if (freeLP || freeBN)
                    vertices.Add(ptOrg + l * vecL - b * vecB);
                else
                {
                    vertices.Add(ptOrg + (l - r) * vecL + (-b + 0.0) * vecB);
                    vertices.Add(ptOrg + (l - 0.5 * r) * vecL + (-b + f60 * r) * vecB);
                    vertices.Add(ptOrg + (l - f60 * r) * vecL + (-b + 0.5 * r) * vecB); // radius calculator 
                    vertices.Add(ptOrg + (l + 0.0) * vecL + (-b + r) * vecB);
                }

                // add the third group of three
                if (freeLP || freeBP)
                    vertices.Add(ptOrg + l * vecL + b * vecB);
                else
                {
                    vertices.Add(ptOrg + l * vecL + (b - r) * vecB);
                    vertices.Add(ptOrg + (l - f60 * r) * vecL + (b - 0.5 * r) * vecB); // radius calculator 
                    vertices.Add(ptOrg + (l - 0.5 * r) * vecL + (b - f60 * r) * vecB);
                    vertices.Add(ptOrg + (l - r) * vecL + (b - 0.0) * vecB);
                }

                // make the last three points
                if (freeLN || freeBP)
                    vertices.Add(ptOrg - l * vecL + b * vecB);
                else
                {
                    vertices.Add(ptOrg + (-l + r) * vecL + (b - 0.0) * vecB);
                    vertices.Add(ptOrg + (-l + 0.5 * r) * vecL + (b - f60 * r) * vecB);
                    vertices.Add(ptOrg + (-l + f60 * r) * vecL + (b - 0.5 * r) * vecB); // radius calculator 
                    vertices.Add(ptOrg + (-l - 0.0) * vecL + (b - r) * vecB);
                }
            }

            //
            // radius <= 0
            // 
            else if (dRadius < 0.0)
            {
                // this solution has simple radius calculator points
                // it also works for some of the difficult angles
                var fp01r = 0.01 * r;

                // make the first three points
                if (freeLN || freeBN)
                    vertices.Add(ptOrg - l * vecL - b * vecB);
                else
                {
                    // With a negative radius each corner is notched outward past the box edge,
                    // using five points. The middle point lies 0.01r diagonally outside the
                    // corner, so the sampled curve passes around the corner instead of through it.
                    vertices.Add(ptOrg + (-l + 0.0) * vecL + (-b + r) * vecB);
                    vertices.Add(ptOrg + (-l - f60 * r) * vecL + (-b + 0.5 * r) * vecB);
                    vertices.Add(ptOrg + (-l - fp01r) * vecL + (-b - fp01r) * vecB); // radius calculator 
                    vertices.Add(ptOrg + (-l + 0.5 * r) * vecL + (-b - f60 * r) * vecB);
                    vertices.Add(ptOrg + (-l + r) * vecL + (-b + 0.0) * vecB);
                }

                // the next three points
                if (freeLP || freeBN)
                    vertices.Add(ptOrg + l * vecL - b * vecB);
                else
                {
                    vertices.Add(ptOrg + (l - r) * vecL + (-b + 0.0) * vecB);
                    vertices.Add(ptOrg + (l - 0.5 * r) * vecL + (-b - f60 * r) * vecB);
                    vertices.Add(ptOrg + (l + fp01r) * vecL + (-b - fp01r) * vecB); // radius calculator 
                    vertices.Add(ptOrg + (l + f60 * r) * vecL + (-b + 0.5 * r) * vecB);
                    vertices.Add(ptOrg + (l + 0.0) * vecL + (-b + r) * vecB);
                }

                // add the third group of three
                if (freeLP || freeBP)
                    vertices.Add(ptOrg + l * vecL + b * vecB);
                else
                {
                    vertices.Add(ptOrg + l * vecL + (b - r) * vecB);
                    vertices.Add(ptOrg + (l + f60 * r) * vecL + (b - 0.5 * r) * vecB);
                    vertices.Add(ptOrg + (l + fp01r) * vecL + (b + fp01r) * vecB); // radius calculator 
                    vertices.Add(ptOrg + (l - 0.5 * r) * vecL + (b + f60 * r) * vecB);
                    vertices.Add(ptOrg + (l - r) * vecL + (b - 0.0) * vecB);
                }

                // make the last three points
                if (freeLN || freeBP)
                    vertices.Add(ptOrg - l * vecL + b * vecB);
                else
                {
                    vertices.Add(ptOrg + (-l + r) * vecL + (b - 0.0) * vecB);
                    vertices.Add(ptOrg + (-l + 0.5 * r) * vecL + (b + f60 * r) * vecB);
                    vertices.Add(ptOrg + (-l - fp01r) * vecL + (b + fp01r) * vecB); // radius calculator 
                    vertices.Add(ptOrg + (-l - f60 * r) * vecL + (b - 0.5 * r) * vecB);
                    vertices.Add(ptOrg + (-l - 0.0) * vecL + (b - r) * vecB);
                }
            }


            //
            // remove duplicates
            //
            for (int i = vertices.Count - 1; i > 0; i--)
            {
                // The comparison wraps from the last point back to the first, so a duplicate that
                // closes the loop is also removed. Running i downward keeps the indices still to
                // be visited valid after RemoveAt.
                var j = (i + 1) % vertices.Count;
                if (vertices[j].Equals(vertices[i]))
                    vertices.RemoveAt(i);
            }

            // Fewer than three points cannot form an area, so an empty collection is returned in
            // that case.
            if (vertices.Count < 3) vertices.Clear();

            return vertices;
        }

        //
        // private helper local function
        //
        static void AddVertexTo(PLine pline, Point3d ptNew)
        {
            // check for a duplicate
            int cnt = pline.GetVertexPoints.Count;
            // Skips a point that equals the previous vertex, which happens when two neighbouring
            // sharp corners meet, so the PLine gets no zero-length segments.
            if (cnt > 0 && pline.GetVertexPoints[cnt-1] == ptNew) return;

            pline.AddVertex(ptNew); 
        }

        //
        // private helper local function
        //
        static void AddVertexTo(PLine pline, Point3d ptNew, Point3d ptOnArc)
        {
            // check for a duplicate
            int cnt = pline.GetVertexPoints.Count;
            // Same duplicate check as above; the arc is defined by the previous vertex, ptOnArc
            // and ptNew.
            if (cnt > 0 && pline.GetVertexPoints[cnt - 1] == ptNew) return;
         
            pline.AddVertex(ptNew, ptOnArc);

        }

        //
        // Build a rounded box that is free (e.g. with angles different from 90 deg).
        // The calculations are in the plane defined by the parameters
        //   ptOrg   : the center of the box
        //   vecL    : the "length" vector of the box, parallel to the box plane
        //   vecB    : the "width" vector of the box, parallel to the box plane
        //   dRadius : a circle with radius dRadius is used to calculate n points of a circle, 
        //             which are then used for the rounding effect
        //             A positive dRadius values rounds outwards, a negative dRadius values rounds inwards
        //   freeXX  : false = 90 angle at the corner, true = free, valid edge angles for rounding
        //

        public static PLine RoundedBoxPLine(Point3d ptOrg, Vector3d vecL, Vector3d vecB, double dRadius, bool freeLP, bool freeBP, bool freeLN, bool freeBN)
        {
            // Uses the same fallback rule as RoundedBoxVertices, but each rounded corner becomes
            // one arc through a 30 degree point instead of sampled points.
            var l = 0.5 * vecL.Length(); vecL.Normalize();
            var b = 0.5 * vecB.Length(); vecB.Normalize();

            var f60 = 1.0 - Math.Cos(Math.PI / 6.0);
            var r = Math.Abs(dRadius);


            // create the pline
            var pline = new PLine(vecL.CrossProduct(vecB).Normalized());
            // Rounding is applied only when both half extents are at least |radius| and the radius
            // is nonzero; otherwise the else branch builds the plain rectangle.
            if ((Tolerance.AreValuesEqual(b, r) || (b > r)) &&
                (Tolerance.AreValuesEqual(l, r) || (l > r)) &&
                !Tolerance.IsValueZeroDouble(dRadius))
            {
                //
                // radius >= 0
                //
                if (dRadius > 0.0)
                {
                    // this solution has simple radius calculator points
                    // it also works for some of the difficult angles

                    // make the first three points
                    if (freeLN || freeBN)
                        AddVertexTo(pline, ptOrg - l * vecL - b * vecB);
                    else
                    {
                        AddVertexTo(pline, ptOrg + (-l + 0.0) * vecL + (-b + r) * vecB);
                        var radCalc = ptOrg + (-l + f60 * r) * vecL + (-b + 0.5 * r) * vecB; // radius calculator 
                        AddVertexTo(pline, ptOrg + (-l + r) * vecL + (-b + 0.0) * vecB, radCalc);
                    }

                    // the next three points
                    if (freeLP || freeBN)
                        AddVertexTo(pline, ptOrg + l * vecL - b * vecB);
                    else
                    {
                        AddVertexTo(pline, ptOrg + (l - r) * vecL + (-b + 0.0) * vecB);
                        var radCalc = ptOrg + (l - 0.5 * r) * vecL + (-b + f60 * r) * vecB; // radius calculator 
                        AddVertexTo(pline, ptOrg + (l + 0.0) * vecL + (-b + r) * vecB, radCalc);
                    }

                    // add the third group of three
                    if (freeLP || freeBP)
                        AddVertexTo(pline, ptOrg + l * vecL + b * vecB);
                    else
                    {
                        AddVertexTo(pline, ptOrg + l * vecL + (b - r) * vecB);
                        var radCalc = ptOrg + (l - f60 * r) * vecL + (b - 0.5 * r) * vecB; // radius calculator 
                        AddVertexTo(pline, ptOrg + (l - r) * vecL + (b - 0.0) * vecB, radCalc);
                    }

                    // make the last three points
                    if (freeLN || freeBP)
                        AddVertexTo(pline, ptOrg - l * vecL + b * vecB);
                    else
                    {
                        AddVertexTo(pline, ptOrg + (-l + r) * vecL + (b - 0.0) * vecB);
                        var radCalc = ptOrg + (-l + 0.5 * r) * vecL + (b - f60 * r) * vecB; // radius calculator 
                        AddVertexTo(pline, ptOrg + (-l - 0.0) * vecL + (b - r) * vecB, radCalc);
                    }
                }
                else
                //
                // radius <= 0
                //
                {
                    // this solution has simple radius calculator points
                    // it also works for some of the difficult angles

                    // make the first three points
                    if (freeLN || freeBN)
                        AddVertexTo(pline, ptOrg - l * vecL - b * vecB);
                    else
                    {
                        AddVertexTo(pline, ptOrg + (-l + 0.0) * vecL + (-b + r) * vecB);
                        // For an inward rounding the arc passes through the sharp box corner
                        // itself, so the arc bulges toward the corner instead of away from it.
                        var radCalc = ptOrg - l * vecL - b * vecB; // radius calculator 
                        AddVertexTo(pline, ptOrg + (-l + r) * vecL + (-b + 0.0) * vecB, radCalc);
                    }

                    // the next three points
                    if (freeLP || freeBN)
                        AddVertexTo(pline, ptOrg + l * vecL - b * vecB);
                    else
                    {
                        AddVertexTo(pline, ptOrg + (l - r) * vecL + (-b + 0.0) * vecB);
                        var radCalc = ptOrg + l * vecL - b * vecB; // radius calculator 
                        AddVertexTo(pline, ptOrg + (l + 0.0) * vecL + (-b + r) * vecB, radCalc);
                    }

                    // add the third group of three
                    if (freeLP || freeBP)
                        AddVertexTo(pline, ptOrg + l * vecL + b * vecB);
                    else
                    {
                        AddVertexTo(pline, ptOrg + l * vecL + (b - r) * vecB);
                        var radCalc = ptOrg + l * vecL + b * vecB; // radius calculator 
                        AddVertexTo(pline, ptOrg + (l - r) * vecL + (b - 0.0) * vecB, radCalc);
                    }

                    // make the last three points
                    if (freeLN || freeBP)
                        AddVertexTo(pline, ptOrg - l * vecL + b * vecB);
                    else
                    {
                        AddVertexTo(pline, ptOrg + (-l + r) * vecL + (b - 0.0) * vecB);
                        var radCalc = ptOrg - l * vecL + b * vecB; // radius calculator 
                        AddVertexTo(pline, ptOrg + (-l - 0.0) * vecL + (b - r) * vecB, radCalc);
                    }
                }
            }
            else
            {
                // 4-Corner-Solution
                AddVertexTo(pline, ptOrg - l * vecL - b * vecB);
                AddVertexTo(pline, ptOrg + l * vecL - b * vecB);
                AddVertexTo(pline, ptOrg + l * vecL + b * vecB);
                AddVertexTo(pline, ptOrg - l * vecL + b * vecB);
            }

            // Close joins the last vertex back to the first. The first segment at the start corner
            // is never an arc, so no bulge is lost.
            pline.Close();
            return pline;
        }
    }
}
