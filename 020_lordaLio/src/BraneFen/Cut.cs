/*
 * Stores a planar cut as three points and a normal derived from them or given directly. Both
 * constructors fill all four fields; each TransformBy moves the points and then recomputes the
 * normal from them, and Clone and ToMap use the three points alone.
 */
using lordaLio.Collections;
using lordaLio.Geometry;

namespace lordaLio.BraneFen
{
    /// <summary>
    /// Provides a way to store a planar surface.
    /// </summary>
    public class Cut : Tool
    {
        private Point3d point1;

        private Point3d point2;

        private Point3d point3;

        private Vector3d normal;

        /// <summary>
        /// Normal is (point1 − point2) × (point2 − point3), normalized: points (0,0,0), (1,0,0),
        /// (1,1,0) give (−1,0,0) × (0,−1,0) = (0,0,1).
        /// </summary>
        public Cut(Point3d point1, Point3d point2, Point3d point3)
        {
            this.point1 = point1;
            this.point2 = point2;
            this.point3 = point3;

            var vecDir = (Vector3d)(point1 - (Vector3d)point2);
            var vecDir2 = (Vector3d)(point2 - (Vector3d)point3);
            normal = vecDir.CrossProduct(vecDir2);
            normal.Normalize();
        }

        /// <summary>
        /// Builds two more plane points by offsetting point along in-plane directions; world Z and
        /// its opposite get fixed axes because Z × normal would be zero there. The point order
        /// makes the three-point formula point the same way as normal, e.g. normal Z gives X × Y =
        /// Z, so later transforms keep its direction. The normal itself is stored as given, not
        /// normalized.
        /// </summary>
        public Cut(Point3d point, Vector3d normal)
        {
            this.point1 = point;
            Vector3d xDir, yDir;

            if (normal.IsCoDirectionalTo(Vector3d.WorldZ))
            {
                xDir = Vector3d.WorldX;
                yDir = Vector3d.WorldY;
            }
            else if (normal.IsCoDirectionalTo(Vector3d.WorldY.CrossProduct(Vector3d.WorldX)))
            {
                xDir = Vector3d.WorldY;
                yDir = Vector3d.WorldX;
            }
            else
            {
                xDir = Vector3d.WorldZ.CrossProduct(normal);
                yDir = normal.CrossProduct(xDir);
            }

            this.point2 = this.point1 + xDir;
            this.point3 = this.point1 + yDir;

            this.normal = normal;

        }

        public Vector3d Normal
        {
            get
            {
                return normal;
            }
        }

        public Point3d Point1
        {
            get
            {
                return this.point1;
            }
            protected set
            {
                this.point1 = value;
            }
        }

        public Point3d Point2
        {
            get
            {
                return this.point2;
            }
            protected set
            {
                this.point2 = value;
            }
        }

        public Point3d Point3
        {
            get
            {
                return this.point3;
            }
            protected set
            {
                this.point3 = value;
            }
        }

        /// <inheritdoc />
        public override void TransformBy(Vector3d vector)
        {
            base.TransformBy(vector);

            point1.TransformBy(vector);
            point2.TransformBy(vector);
            point3.TransformBy(vector);

            // The normal is rebuilt from the moved points instead of being moved itself, so it
            // stays perpendicular to the three points.
            var vecDir = (Vector3d)(point1 - (Vector3d)point2);
            var vecDir2 = (Vector3d)(point2 - (Vector3d)point3);
            normal = vecDir.CrossProduct(vecDir2);
            normal.Normalize();
        }

        /// <inheritdoc />
        public override void TransformBy(CoordSys coordSys)
        {
            base.TransformBy(coordSys);

            point1.TransformBy(coordSys);
            point2.TransformBy(coordSys);
            point3.TransformBy(coordSys);

            var vecDir = (Vector3d)(point1 - (Vector3d)point2);
            var vecDir2 = (Vector3d)(point2 - (Vector3d)point3);
            normal = vecDir.CrossProduct(vecDir2);
            normal.Normalize();
        }

        public override object Clone()
        {
            // Rebuilt from the points, so the copy's normal is recomputed and normalized even when
            // this instance kept a non-unit normal.
            return new Cut(Point1, Point2, Point3);
        }

        /// <summary>
        /// Only the three points are written; the normal can be rebuilt from them.
        /// </summary>
        public override HsbMap ToMap()
        {
            var map = base.ToMap();

            map.Key = "Cut";
            map.Add("Pt1", point1);
            map.Add("Pt2", point2);
            map.Add("Pt3", point3);

            return map;
        }
    }
}
