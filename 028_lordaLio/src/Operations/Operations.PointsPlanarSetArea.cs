/*
 * Computes the signed area of a planar polygon given as an ordered vertex sequence. The points are
 * transformed by CoordSys.NewAlignPlaneToWorld and a shoelace sum is taken over the resulting X
 * and Y only. Without a normal, one is taken from PointsPlanarSetNormal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using lordaLio.Geometry;

namespace lordaLio.Operations
{
    public class PointsPlanarSetArea
    {
        public double Operate(IEnumerable<Point3d> points)
        {
            return Operate(points, new PointsPlanarSetNormal().Operate(points).Value);
        }
        public double Operate(IEnumerable<Point3d> points, Vector3d normal)
        {
            if (points.Count() < 2)
            {
                return 0d;
            }

            var galvatecRotationMatrix3X3 = CoordSys.NewAlignPlaneToWorld(new Plane(points.First(), normal));

            var dArea = 0d;

            // Starting from the last point closes the polygon, so the edge from the last vertex
            // back to the first is counted.
            var lastPoint = points.Last();
            lastPoint = galvatecRotationMatrix3X3.TransformPoint(lastPoint);
            foreach (var curPos in points)
            {
                var p = galvatecRotationMatrix3X3.TransformPoint(curPos);                
                // Example with the unit square (0,0),(1,0),(1,1),(0,1): only the closing step to
                // (0,1) is non-zero, giving (1+1)*(1-0)=2, and half of that is an area of 1.
                dArea = dArea + (lastPoint.Y + p.Y) * (lastPoint.X - p.X);
                lastPoint = p;
            }
            return 0.5 * dArea;
        }
    }
}
