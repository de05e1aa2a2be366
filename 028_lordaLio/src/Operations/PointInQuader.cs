/*
 * Classifies a point as inside, outside or on the surface of a box, using a distance tolerance.
 * The point is mapped into the box's local frame by the inverse of its normalized coordinate
 * system. It is then compared per axis with half the length, width and height. Invalid or null
 * input, or an unusable inverse, yields NotDefined.
 */
using lordaLio.Geometry;

namespace lordaLio.Operations
{
    public class PointInQuader
    {
        public Result Operate(Point3d ptA, Quader qdrA)
        {
            return this.Operate(ptA,qdrA, Tolerance.TheGlobal.EqualPoint);
            
        }
        public Result Operate(Point3d ptA, Quader qdrA, double dTol)
        {
            if (qdrA == null || qdrA.IsInvalid() || ptA.IsInvalid())
            {
                return Result.NotDefined;
            }
            
            var quader = qdrA.Clone() as Quader;
            
            quader.NormalizeCoordSys();
            var worldToQuader = quader.CoordSys.Inverse();
            if (worldToQuader == null || worldToQuader.IsInvalid()) return Result.NotDefined;
            var ptLocal = worldToQuader.TransformPoint(ptA);
            var dMaxX = quader.Length * 0.5;
            var dMaxY = quader.Width * 0.5;
            var dMaxZ = quader.Height * 0.5;

            // Any coordinate that exceeds its half-extent by more than the tolerance makes the
            // point outside.
            if (IsAbsABiggerThanAbsB(ptLocal.X, dMaxX, dTol) ||
                IsAbsABiggerThanAbsB(ptLocal.Y, dMaxY, dTol) ||
                IsAbsABiggerThanAbsB(ptLocal.Z, dMaxZ, dTol)) return Result.OutsideQuader;
            // Inside needs every half-extent to exceed its coordinate beyond the tolerance.
            // Otherwise some coordinate is within tolerance of its face, so the point is on the
            // surface.
            if (IsAbsABiggerThanAbsB(dMaxX, ptLocal.X, dTol) &&
                IsAbsABiggerThanAbsB(dMaxY, ptLocal.Y, dTol) &&
                IsAbsABiggerThanAbsB(dMaxZ, ptLocal.Z, dTol)) return Result.InSideQuader;
            return Result.OnQuaderSurface;
        }

        /// <summary>
        /// Returns true only when |a| is larger than |b| and the two are not equal within dTol.
        /// </summary>
        private bool IsAbsABiggerThanAbsB(double a, double b, double dTol)
        {
            var dAbsPointValue = System.Math.Abs(a);
            var dAbsQuaderValue = System.Math.Abs(b);
            if (Tolerance.AreValuesEqual(dAbsPointValue, dAbsQuaderValue, dTol))
            {
                return false;
            }
            if (dAbsPointValue < dAbsQuaderValue)
            {
                return false;
            }
            return true;
        }
        
        public enum Result
        {
            InSideQuader,
            OutsideQuader,
            OnQuaderSurface,
            NotDefined
        };
    }
}
