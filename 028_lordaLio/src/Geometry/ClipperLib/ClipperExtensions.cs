/*
 * Adapts the ClipperLib polygon library to this program's geometry types. Extension methods add
 * closed paths to a Clipper, convert Int128 to double, and map DoublePoint to and from Point2d and
 * Vector2d. OffsetPolygons chooses the offsetting engine by whether a point filter is supplied.
 */
using System.Collections.Generic;
using System.Linq;

namespace lordaLio.Geometry.ClipperLib
{
    internal static class ClipperExtensions
    {
        public static double ToDouble(this global::ClipperLib.Int128 int128)
        {
            return (double)int128;
        }
        public static bool AddPolygons(this global::ClipperLib.Clipper c, List<List<global::ClipperLib.IntPoint>> ppg, global::ClipperLib.PolyType polyType)
        {
            // The true argument marks every path as closed, so Clipper treats them as polygons
            // rather than open polylines.
            return c.AddPaths(ppg, polyType, true);
        }
        public static bool AddPolygon(this global::ClipperLib.Clipper c, List<global::ClipperLib.IntPoint> ppg, global::ClipperLib.PolyType polyType)
        {
            return c.AddPath(ppg, polyType, true);
        }

        public static List<List<global::ClipperLib.IntPoint>> OffsetPolygons(List<List<global::ClipperLib.IntPoint>> polygons, double delta, double MiterLimit, List<global::ClipperLib.IntPoint> segmentIntPointFilter)
        {
            // The capacity is only a size hint; Execute takes the list by ref and fills it with
            // the offset polygons.
            var result = new List<List<global::ClipperLib.IntPoint>>(polygons.Count);
            // Any non-null filter, even an empty list, selects the per-edge branch.
            if (segmentIntPointFilter == null)
            {
                var jointType = global::ClipperLib.JoinType.jtMiter;

                // The second argument is ClipperLib's arc tolerance, which only affects round
                // joins, so it has no effect with the miter joins used here.
                var clipperOffset = new global::ClipperLib.ClipperOffset(MiterLimit, 0.25);
                clipperOffset.AddPaths(polygons, jointType, global::ClipperLib.EndType.etClosedPolygon);
                clipperOffset.Execute(ref result, delta);
            }
            else
            {
                var clipperOffsetPerEdge = new ClipperOffsetPerEdge(MiterLimit);
                clipperOffsetPerEdge.AddPaths(polygons);
                clipperOffsetPerEdge.Execute(ref result, delta, segmentIntPointFilter);
            }

            return result;
        }

        public static Vector2d AsVector2d(this global::ClipperLib.DoublePoint dp)
        {
            return new Vector2d(dp.X, dp.Y);
        }
        public static Point2d AsPoint2d(this global::ClipperLib.DoublePoint dp)
        {
            return new Point2d(dp.X, dp.Y);
        }
        public static global::ClipperLib.DoublePoint AsDoublePoint(this Point2d dp)
        {
            return new global::ClipperLib.DoublePoint(dp.X, dp.Y);
        }
        public static global::ClipperLib.DoublePoint AsDoublePoint(this Vector2d dp)
        {
            return new global::ClipperLib.DoublePoint(dp.X, dp.Y);
        }
    }
}
