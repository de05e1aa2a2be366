/*
 * Models a 3D line segment between two points, caching its unit direction, its length and an
 * infinite Line through it. Every change to the endpoints goes through AnalyseLineSegment, so the
 * cached values stay consistent. The infinite line is used for plane intersection, and the result
 * is kept only if it lies within the endpoints.
 */
using System;

namespace lordaLio.Geometry
{
    [Obsolete("Please use LineSeg instead.")]
    public class LineSegment : ITransformable, ICloneable
    {
        private Point3d startPoint, endPoint;
        private Vector3d direction;
        private Line ln;
        private double length = 0;
        public object Tag{ get; set; }
        public LineSegment(Point3d startPoint, Point3d endPoint)
        {
            this.startPoint = startPoint;
            this.endPoint = endPoint;
            AnalyseLineSegment();
        }

        public LineSegment(LineSegment line)
            : this(line.startPoint, line.endPoint)
        {
        }

        /// <summary>
        /// Length must be read before Normalize, because the same vector is then reduced to unit
        /// length.
        /// </summary>
        private void AnalyseLineSegment()
        {
            direction = endPoint - startPoint;
            length = direction.Length();
            direction.Normalize();
            ln = new Line(startPoint, direction);
        }

        public Point3d GetMidPoint()
        {
            // Example: for (0,0,0) to (4,0,0), direction (1,0,0) times 4 / 2 gives (2,0,0).
            return startPoint + direction * length / 2.0;
        }

        public Point3d StartPoint
        {
            get { return startPoint; }
        }

        public Point3d EndPoint
        {
            get { return endPoint; }
        }

        public Vector3d Direction
        {
            get { return direction; }
        }

        public double Length
        {
            get { return length; }
        }

        public void SetStartPoint(Point3d pt)
        {
            startPoint = pt;
            AnalyseLineSegment();
        }

        public void SetEndPoint(Point3d pt)
        {
            endPoint = pt;
            AnalyseLineSegment();
        }

        /// <summary>
        /// Swaps the endpoints, so the recomputed direction points the opposite way.
        /// </summary>
        public void Swab()
        {
            Point3d ptNear = this.startPoint;
            this.startPoint = this.endPoint;
            this.endPoint = ptNear;
            this.AnalyseLineSegment();
        }

        /// <summary>
        /// Returns Point3d.Invalid when the segment lies parallel to the plane or the hit falls
        /// outside the endpoints.
        /// </summary>
        public Point3d Intersect(Plane plIntersect, double dDistanceNormalToPlane)
        {
            if (!this.Direction.IsPerpendicularTo(plIntersect.Normal))
            {
                Point3d iPt = this.ln.Intersect(plIntersect, dDistanceNormalToPlane);
                double value1 = this.direction.DotProduct(iPt - this.startPoint);
                if (Tolerance.AreValuesEqual(value1, 0, Tolerance.TheGlobal.EqualVector))
                    value1 = 0;
                double value2 = this.direction.DotProduct(iPt - this.endPoint);
                if (Tolerance.AreValuesEqual(value2, 0, Tolerance.TheGlobal.EqualVector))
                    value2 = 0;
                // Opposite signs, or a zero, mean the hit lies between or on the endpoints.
                // Example: for (0,0,0) to (4,0,0) and a hit at (1,0,0), 1 * -3 = -3, so the point
                // is returned.
                if (value1 * value2 <= 0)
                    return iPt;
            }
            return Point3d.Invalid;
        }

        #region ITransformable Members

        public void TransformBy(Vector3d vecTranslate)
        {
            startPoint += vecTranslate;
            endPoint += vecTranslate;
            AnalyseLineSegment();
        }

        public void TransformBy(CoordSys csTrans)
        {
            startPoint = csTrans.TransformPoint(startPoint);
            endPoint = csTrans.TransformPoint(endPoint);
            direction = csTrans.TransformVector(direction);
            AnalyseLineSegment();
        }

        #endregion

        #region ICloneable Members

        public object Clone()
        {
            // The new segment recomputes its own cached values from the copied endpoints.
            return new LineSegment(this.startPoint, this.endPoint);
        }

        #endregion
    }
}
