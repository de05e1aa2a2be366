using lordaLio.Geometry;

namespace lordaLio.Operations
{
    /// <summary>
    /// Where a ray from an origin along a direction meets a plane.
    /// </summary>
    public class Raycast
    {
        /// <summary>
        /// The hit point in front of the origin; Point3d.Invalid when the ray runs parallel to the
        /// plane or the plane lies behind the origin.
        /// </summary>
        public Point3d Operate(Plane plane, Point3d origin, Vector3d direction)
        {
            double denominator = plane.Normal.DotProduct(direction);
            if (System.Math.Abs(denominator) < Tolerance.TheGlobal.EqualVector)
                return Point3d.Invalid;
            Point3d o = plane.PtOrg;
            double t = plane.Normal.DotProduct(new Vector3d(o.X - origin.X, o.Y - origin.Y, o.Z - origin.Z)) / denominator;
            if (t <= 0)
                return Point3d.Invalid;
            return origin + direction * t;
        }
    }
}
