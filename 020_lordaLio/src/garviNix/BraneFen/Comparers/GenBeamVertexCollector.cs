/*
 * Builds a point set for comparing generic beams: the points of the real body plus synthetic
 * points derived from each analysed tool. Every tool is offered to all four Add methods, and each
 * returns at once unless the tool is of its type. They all append to the same collection. The
 * synthetic points encode sizes, flags, enum values and text characters as offsets in a tool's
 * coordinate system, so changes to these values show up as moved or extra points.
 */
using lordaLio.BraneFen;
using lordaLio.Geometry;
using System;

namespace garviNix.BraneFen.Comparers
{
    class GenBeamVertexCollector
    {
        public Point3dCollection GetCollection(GenBeam gb)
        {
            if (gb == null)
            {
                return null;
            }

            // Tool points are appended directly to the collection returned for the body.
            var pnts = gb.RealSimpleBody.GetPoints();
            if (gb.AnalysedTools != null)
            {
                foreach (AnalysedTool anTool in gb.AnalysedTools)
                {
                    AddCompareVerticesAnalysedMarker(anTool, pnts);
                    AddCompareVerticesAnalysedMarkerLine(anTool, pnts);
                    AddCompareVerticesAnalysedPlaning(anTool, pnts);
                    AddCompareVerticesCncExportFreeText(anTool, pnts);
                }
            }

            return pnts;
        }

        internal void AddCompareVerticesAnalysedMarker(AnalysedTool anTool, Point3dCollection pnts)
        {
            if (!(anTool is AnalysedMarker an))
            {
                return;
            }

            var cs = an.CoordSys;
            if (cs == (CoordSys)null)
            {
                return;
            }

            // pnt1 is the marker corner at minus half DX and minus half DY from the origin.
            Point3d pnt1 = cs.PtOrg - an.DX * 0.5 * cs.VecX - an.DY * 0.5 * cs.VecY;
            // One line adds the edge from pnt1 along DY. Two or more lines also add the parallel
            // edge one DX further along VecX.
            if (an.LinesToShow >= 1)
            {
                Point3d pnt1x = pnt1;
                pnts.Add(pnt1x);
                pnts.Add(pnt1x + an.DY * cs.VecY);
            }

            if (an.LinesToShow >= 2)
            {
                var pnt2 = pnt1 + an.DX * cs.VecX;
                pnts.Add(pnt2);
                pnts.Add(pnt2 + an.DY * cs.VecY);
            }

            // Orientation and the lies-down flag are encoded as Y offsets at separate X positions.
            // An orientation with value 2 gives PtOrg + 1.2·VecX + 2·VecY.
            pnts.Add(cs.PtOrg + 1.2 * cs.VecX + cs.VecY * (int)an.TextOrientation);
            pnts.Add(cs.PtOrg + 1.6 * cs.VecX + cs.VecY * (an.TextLiesDown ? 1.0 : 0.0));

            // Adding 1 keeps the scale non-zero for a zero text height. The three axis points then
            // encode both the height and the axis directions.
            double scale = an.TextHeight + 1.0;
            pnts.Add(cs.PtOrg + (int)an.TextXPos * scale * cs.VecX + (int)an.TextYPos * scale * cs.VecY);
            pnts.Add(cs.PtOrg + scale * cs.VecX);
            pnts.Add(cs.PtOrg + scale * cs.VecY);
            pnts.Add(cs.PtOrg + scale * cs.VecZ);

            // Each character adds a point at X step i+1 with a Y offset equal to its character
            // code. Text "AB" adds PtOrg+VecX+65·VecY and PtOrg+2·VecX+66·VecY.
            char[] chars = an.Text.ToCharArray();
            for (int i = 0; i < chars.Length; i++)
            {
                int c = (int)chars[i];
                pnts.Add(cs.PtOrg + c * cs.VecY + cs.VecX * (1 + i));
            }
        }

        internal void AddCompareVerticesAnalysedMarkerLine(AnalysedTool anTool, Point3dCollection pnts)
        {
            if (!(anTool is AnalysedMarkerLine an))
            {
                return;
            }

            Vector3d vec = an.MarkerSide;
            // Both end points are pushed 10 units along MarkerSide, so the side also affects the
            // points.
            Point3d pnt1 = an.Point1 + 10 * vec;
            Point3d pnt2 = an.Point2 + 10 * vec;

            pnts.Add(pnt1);
            pnts.Add(pnt2);
            // A non-zero ExportAsMarker adds a point that many tenths of the way from pnt1 to
            // pnt2: a value of 3 puts it 30% along. Null or zero adds nothing.
            if (an.ExportAsMarker.HasValue)
            {
                if (an.ExportAsMarker.Value != 0)
                {
                    pnts.Add(pnt1 + (Vector3d)(0.1 * an.ExportAsMarker.Value * (pnt2 - (Vector3d)pnt1)));
                }
            }
        }

        internal void AddCompareVerticesAnalysedPlaning(AnalysedTool anTool, Point3dCollection pnts)
        {
            if (!(anTool is AnalysedPlaning an))
            {
                return;
            }

            foreach (Vector3d v in an.SurfaceNormals)
            {
                // Invalid or zero normals are skipped. Every other normal offsets both end points.
                if (v.IsInvalid() || v.IsZeroLength())
                {
                    continue;
                }

                pnts.Add(an.Point1 + v);
                pnts.Add(an.Point2 + v);
            }
        }
        internal void AddCompareVerticesCncExportFreeText(AnalysedTool anTool, Point3dCollection pnts)
        {
            AnalysedGenericFreeText an = AnalysedGenericFreeText.AsMyGenericTool(anTool);
            if (an == null)
            {
                return;
            }

            var cs = an.CoordSys;
            string text = an.Text;
            var scale = an.TextHeight;
            // Nothing is added without a coordinate system, with empty text, or with a zero text
            // height.
            if (cs == (CoordSys)null || String.IsNullOrEmpty(text) || Tolerance.IsValueZeroDouble(scale))
            {
                return;
            }

            // Unlike markers, the text height itself is the scale, with no 1 added.
            pnts.Add(cs.PtOrg + (int)an.XPos * scale * cs.VecX + (int)an.YPos * scale * cs.VecY);
            pnts.Add(cs.PtOrg + scale * cs.VecX);
            pnts.Add(cs.PtOrg + scale * cs.VecY);
            pnts.Add(cs.PtOrg + scale * cs.VecZ);

            char[] chars = text.ToCharArray();
            for (int i = 0; i < chars.Length; i++)
            {
                int c = (int)chars[i];
                pnts.Add(cs.PtOrg + c * cs.VecY + cs.VecX * (1 + i));
            }
        }
    }
}
