/*
 * Returns the centroid of a point sequence by summing position vectors from the world origin and
 * scaling by one over the count. An empty sequence yields null.
 */
using System.Collections.Generic;
using lordaLio.Geometry;

namespace lordaLio.Operations
{
    public class PointsAverage
    {
        public Point3d? Operate(IEnumerable<Point3d> points)
        {
            var allPoints = 0;
            var vectorAddition = Point3d.WorldOrigin;
            foreach (var point in points)
            {
                vectorAddition += new Vector3d(point);
                allPoints++;
            }
            if (allPoints == 0)
            {
                return null;
            }
            return vectorAddition * (1d / allPoints);
        }
    }
}
