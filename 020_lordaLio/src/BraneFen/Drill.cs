/*
 * Drill tool defined by a start point, an end point, a radius, a unit direction and a depth.
 * Either constructor derives the other values: from two points it works out the direction and the
 * depth, and from a start point, direction and depth it places the end point. Transforms move the
 * points and the direction together with the base tool. Hash codes use the rounded start point, in
 * the beam's own coordinates when a beam is set, so drills at nearly the same place hash alike.
 */
using System;
using lordaLio.Collections;
using lordaLio.Geometry;

namespace lordaLio.BraneFen
{
    public class Drill : Tool
    {
        private Point3d point1;
        private Point3d point2;
        private double depth;
        private double radius;
        private Vector3d direction;

        public Vector3d Direction
        {
            get { return direction; }
        }

        public double Depth
        {
            get { return depth; }
        }

        public Point3d EndPoint
        {
            get { return point2; }
        }

        public Point3d StartPoint
        {
            get { return point1; }
        }

        public double Radius
        {
            get { return radius; }
        }

        public Drill(Point3d point1, Point3d point2, double radius)
        {
            this.point1 = point1;
            this.point2 = point2;
            this.radius = radius;
            // Example: from (0,0,0) to (0,0,30) gives a vector of length 30, so depth becomes 30
            // and the direction (0,0,1) once normalised.
            direction = new Vector3d(this.point2 - this.point1);
            // The depth is the distance from the start point to the end point.
            depth = Math.Abs(direction.Length());
            direction.Normalize();
        }

        public Drill(Point3d startPoint, Vector3d direction, double depth, double radius)
        {
            point1 = startPoint;
            this.radius = radius;
            this.depth = depth;
            this.direction = direction;
            this.direction.Normalize();
            // The end point uses the normalised direction, so it lies exactly depth away from the
            // start point whatever the length of the caller's vector.
            point2 = startPoint + this.direction*depth;
        }

        #region Plot & Vector3d Transform

        public override void TransformBy(Vector3d vector)
        {
            base.TransformBy(vector);
            point1.TransformBy(vector);
            point2.TransformBy(vector);
            direction.TransformBy(vector);
        }

        public override void TransformBy(CoordSys coordSys)
        {
            base.TransformBy(coordSys);
            point1.TransformBy(coordSys);
            point2.TransformBy(coordSys);
            direction.TransformBy(coordSys);
        }

        #endregion

    #region Hashcode

        public override int GetHashCode()
        {
            // With a beam set, the start point is expressed relative to the beam, so moving a beam
            // and its drill together keeps the hash.
            if (GenBeam != null)
            {
                Point3d localStartPoint;
                Point3d localEndPoint;
                GetLocalPoints(this, out localStartPoint, out localEndPoint);
                // Each coordinate is rounded to a whole unit before hashing, so 12.4 and 11.6 both
                // give 12; the end point is not used.
                return Math.Round(localStartPoint.X).GetHashCode() ^ Math.Round(localStartPoint.Y).GetHashCode() ^ Math.Round(localStartPoint.Z).GetHashCode();
            }
            else
            {
                return Math.Round(point1.X).GetHashCode() ^ Math.Round(point1.Y).GetHashCode() ^ Math.Round(point1.Z).GetHashCode();
            }
        }

        private static void GetLocalPoints(Drill drill, out Point3d point1, out Point3d point2)
        {
            // Builds an alignment from the beam's coordinate system onto the world axes, so the
            // transformed points come out in beam-relative coordinates.
            CoordSys cs = lordaLio.Geometry.CoordSys.NewAlignCoordSys(drill.GenBeam.CoordSys.PtOrg,
                                                                     drill.GenBeam.CoordSys.VecX,
                                                                     drill.GenBeam.CoordSys.VecY,
                                                                     drill.GenBeam.CoordSys.VecZ,
                                                                     Point3d.WorldOrigin, Vector3d.WorldX,
                                                                     Vector3d.WorldY, Vector3d.WorldZ);
            // Copies are made first so that transforming them leaves the drill's own points
            // unchanged.
            point1 = new Point3d(drill.point1);
            point1.TransformBy(cs);
            point2 = new Point3d(drill.point2);
            point2.TransformBy(cs);
        }

        #endregion

        public override object Clone()
        {
            // Builds the copy from the two points, then sets the stored depth so a depth given to
            // the other constructor is kept.
            Drill copy = new Drill(StartPoint, EndPoint, Radius);
            CopyMembersTo(copy);
            copy.depth = depth;
            return copy;
        }

        public override HsbMap ToMap()
        {
            // Only the two points and the radius are added; depth and direction follow from PT0
            // and PT1.
            HsbMap map = base.ToMap();
            map.Add("PT0", point1);
            map.Add("PT1", point2);
            map.Add("R", radius);
            map.Key = "DRILL";
            return map;
        }
    }
}
