using lordaLio.Geometry;

namespace lordaLio.Operations
{
    public class PointInQuader
    {
        public Result Operate(Point3d ptA, Quader qdrA)
        {
            // Uses the shared point-equality tolerance, so the face band follows the global
            // setting.
            return this.Operate(ptA,qdrA, Tolerance.TheGlobal.EqualPoint);
            
        }
        public Result Operate(Point3d ptA, Quader qdrA, double dTol)
        {
            if (qdrA == null || qdrA.IsInvalid() || ptA.IsInvalid())
            {
                return Result.NotDefined;
            }
            
            // Works on a clone so that normalizing the coordinate system never changes the
            // caller's box.
            var m_Quader = qdrA.Clone() as Quader;
            
            m_Quader.NormalizeCoordSys();
            var tmpCsQdr = m_Quader.CoordSys.Inverse();
            if (tmpCsQdr == null || tmpCsQdr.IsInvalid()) return Result.NotDefined;
            var tmpPoint0 = tmpCsQdr.TransformPoint(ptA);
            var dMaxX = m_Quader.Length * 0.5;
            var dMaxY = m_Quader.Width * 0.5;
            var dMaxZ = m_Quader.Height * 0.5;

            // Outside as soon as any local coordinate exceeds its half-extent by more than the
            // tolerance.
            if (IsAbsABiggerThanAbsB(tmpPoint0.X, dMaxX, dTol) ||
                IsAbsABiggerThanAbsB(tmpPoint0.Y, dMaxY, dTol) ||
                IsAbsABiggerThanAbsB(tmpPoint0.Z, dMaxZ, dTol)) return Result.OutsideQuader;
            // Inside only when all three lie within their half-extents by more than the tolerance.
            // Anything else is on a face. For example, length 4 and tolerance 0.01 put x = 2.005
            // on the surface.
            if (IsAbsABiggerThanAbsB(dMaxX, tmpPoint0.X, dTol) &&
                IsAbsABiggerThanAbsB(dMaxY, tmpPoint0.Y, dTol) &&
                IsAbsABiggerThanAbsB(dMaxZ, tmpPoint0.Z, dTol)) return Result.InSideQuader;
            return Result.OnQuaderSurface;
        }

        /// <summary>
        /// Magnitudes that are equal within tolerance count as not bigger in either direction.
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
