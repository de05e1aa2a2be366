using System;
using System.Collections.Generic;
using System.Linq;
using lordaLio.Geometry;

namespace lordaLio.Operations
{
    public enum PointToEdgeRelation
    {
        Interior,
        Exterior,
        OnEdge,
        NonPlanar
    }

    /// <summary>
    /// Where a point lies relative to a closed face loop in its plane.
    /// </summary>
    public class IsPointInsideFaceLoop
    {
        public PointToEdgeRelation Operate(Point3d point, IEnumerable<Point3d> loop, Plane plane)
        {
            double tol = Tolerance.TheGlobal.EqualPoint;
            // A point farther than EqualPoint from the plane is not tested against the loop.
            if (point.IsInvalid() || plane.ClosestPointTo(point).DistanceTo(point) > tol)
                return PointToEdgeRelation.NonPlanar;

            var pts = loop.ToList();
            // A repeated closing vertex is dropped so the closing edge is not zero length.
            if (pts.Count > 1 && pts.First().DistanceTo(pts.Last()) < tol)
                pts.RemoveAt(pts.Count - 1);
            // Fewer than three distinct vertices enclose nothing.
            if (pts.Count < 3)
                return PointToEdgeRelation.Exterior;

            // Two in-plane axes; the loop is tested in 2D with an even-odd crossing count.
            Vector3d vz = plane.Normal.Normalized();
            Vector3d vx = Diff(pts[1], pts[0]);
            vx = (vx - vz * vz.DotProduct(vx)).Normalized();
            Vector3d vy = vz.CrossProduct(vx);
            Func<Point3d, double> u = p => vx.DotProduct(Diff(p, plane.PtOrg));
            Func<Point3d, double> v = p => vy.DotProduct(Diff(p, plane.PtOrg));

            double px = u(point), py = v(point);
            bool inside = false;
            for (int i = 0, j = pts.Count - 1; i < pts.Count; j = i++)
            {
                // The edge test runs before the crossing count, so boundary points report OnEdge
                // instead of flipping the parity.
                if (new LineSeg(pts[j], pts[i]).ClosestPointTo(point).DistanceTo(point) < tol)
                    return PointToEdgeRelation.OnEdge;
                double xi = u(pts[i]), yi = v(pts[i]), xj = u(pts[j]), yj = v(pts[j]);
                // The half-open height test counts a vertex at the ray's height once. It also
                // skips horizontal edges, so yj - yi is never zero in the division.
                if ((yi > py) != (yj > py) && px < (xj - xi) * (py - yi) / (yj - yi) + xi)
                    inside = !inside;
            }
            return inside ? PointToEdgeRelation.Interior : PointToEdgeRelation.Exterior;
        }

        private static Vector3d Diff(Point3d a, Point3d b) => new Vector3d(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
    }
}
