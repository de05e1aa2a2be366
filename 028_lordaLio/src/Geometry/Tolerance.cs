/*
 * Holds point and vector tolerances, a scale factor and an arc-deviation limit, all preset per
 * length unit by SetForGeoUnit. A static global instance, created with millimetre presets, serves
 * every static overload that takes no tolerance. It is read at call time, so replacing TheGlobal
 * changes later comparisons everywhere. The comparisons use an absolute difference within a
 * tolerance, with angle variants also accepting a difference of one full turn and the Double type
 * using a magnitude-scaled epsilon. Property setters store absolute values, so negative inputs
 * become positive tolerances.
 */
using System;
namespace lordaLio.Geometry
{
    [Versioning("Diabolo", "2.0.0.0", Tested = true, LastModified = "13nov12", Url = "www.vendor.example", Contact = "")]
    public class Tolerance : ICloneable
    {
        #region private data

        private double equalPoint; // point tolerance
        private double equalVector;// vector tolerance
        private double scaleFactorToIntegerWorld;
        private double maxArcApproxDeviation;
        private GeoUnit currentGeoUnit;

        # endregion

        #region protected and static data

        static Tolerance gTolerance;
        /// <summary>
        /// Gap between 1.0 and the next larger double, used by DoubleAreClose as a relative step.
        /// </summary>
        private const double DBL_EPSILON = 2.220446049250313e-16;
        
        #endregion

        #region public static

        public static Tolerance TheGlobal // gets the global tolerance instance
        {
            // May hold null if a caller assigns it, and the static overloads would then fail.
            get { return gTolerance; }
            set { gTolerance = value; }
        }

        # endregion

        #region static and constructors

        static Tolerance()
        {
            gTolerance = new Tolerance();
        }
        public Tolerance()
        {
            this.SetForGeoUnit(Tolerance.GeoUnit.Millimeter);
        }
        public Tolerance(Tolerance other)
        {
            if (other == null)
            {
                throw new NullReferenceException("Cannot copy construct Tolerance with null");
            }

            // Copies all five fields, so the copy does not depend on the source afterwards.
            this.equalVector   = other.equalVector;
            this.equalPoint    = other.equalPoint;

            this.scaleFactorToIntegerWorld  = other.scaleFactorToIntegerWorld;
            this.maxArcApproxDeviation      = other.maxArcApproxDeviation;
            this.currentGeoUnit             = other.currentGeoUnit;
        }
        public void SetForGeoUnit(GeoUnit geoUnit)
        {
            // The vector tolerance is the same for every unit. Only the point tolerance, scale
            // factor and arc deviation change per unit.
            this.equalVector = 0.00001d;
            this.currentGeoUnit = geoUnit;

            switch (geoUnit)
            {
                case Tolerance.GeoUnit.Centimeter:
                    this.equalPoint = 0.000001d;
                    this.scaleFactorToIntegerWorld = 900000d;
                    this.maxArcApproxDeviation = 0.0001;
                    break;
                case Tolerance.GeoUnit.Meter:
                    this.equalPoint = 0.00000001d;
                    this.scaleFactorToIntegerWorld = 90000000d;
                    this.maxArcApproxDeviation = 0.000001;
                    break;
                case Tolerance.GeoUnit.Inch:
                    this.equalPoint = 0.00000040d;
                    this.scaleFactorToIntegerWorld = 39000000d;
                    this.maxArcApproxDeviation = 0.00004;
                    break;
                case Tolerance.GeoUnit.Foot:
                    this.equalPoint = 0.00000003d;
                    this.scaleFactorToIntegerWorld = 290000000d;
                    this.maxArcApproxDeviation = 0.000003;
                    break;
                // Millimeter and Unknown both take these values.
                default: // mm
                    this.equalPoint = 0.000009d;
                    this.scaleFactorToIntegerWorld = 100000d;
                    this.maxArcApproxDeviation = 0.001;
                    break;
            }
        }

        # endregion

        #region properties

        public double EqualPoint
        {
            get { return this.equalPoint; }
            set { this.equalPoint = Math.Abs(value); }
        }
        public double EqualVector
        {
            get { return this.equalVector; }
            set { this.equalVector = Math.Abs(value); }
        }
        public double ScaleFactorToIntegerWorld
        {
            get { return this.scaleFactorToIntegerWorld; }
            set { this.scaleFactorToIntegerWorld = Math.Abs(value); }
        }
        public double MaxArcApproxDeviation
        {
            get { return this.maxArcApproxDeviation; }
            set { this.maxArcApproxDeviation = Math.Abs(value); }
        }
        public GeoUnit CurrentGeoUnit
        {
            get { return this.currentGeoUnit; }
            set { this.currentGeoUnit = value; }
        }

        #endregion

        #region public members

        public bool AreValuesEqualPoint(double value1, double value2)
        {
            return Tolerance.AreValuesEqual(value1, value2, this, Tolerance.ComparisonType.Point);
        }
        public bool AreValuesEqualVector(double value1, double value2)
        {
            return Tolerance.AreValuesEqual(value1, value2, this, Tolerance.ComparisonType.Vector);
        }

        #endregion

        #region Statics

        public static bool AreRadiansEqual(double value1, double value2, double dTol)
        {
            if (value1 == value2)
                return true;
            double a0 = Math.Abs(value1 - value2); // case 1 v1 = 0.001 & v2 = 0.0011
            // Values one full turn apart compare equal. Example: 0.001 and 2π+0.0011 give a2 =
            // 0.0001. Values two or more turns apart are not caught.
            double a1 = Math.Abs(value1 - value2 - 2 * Math.PI);// case 2 when v1 = 0.001 and v2 = -2*pi+0.0011
            double a2 = Math.Abs(value1 - value2 + 2 * Math.PI);// case 3 when v1 = 0.001 and v2 = 2*pi+0.0011
            return (a0 <= dTol || a1 <= dTol || a2 <= dTol);
        }
        public static bool AreRadiansEqual(double value1, double value2, Tolerance tol)
        {
            // Angles use the vector tolerance, not the point tolerance.
            return AreRadiansEqual(value1, value2, tol.equalVector);
        }
        public static bool AreRadiansEqual(double value1, double value2)
        {
            return AreRadiansEqual(value1, value2, gTolerance);
        }
        public static bool AreDegreesEqual(double value1, double value2, double dTol)
        {
            if (value1 == value2)
                return true;
            double a0 = Math.Abs(value1 - value2); // case 1 v1 = 0.001 & v2 = 0.0011
            // The same wrap-around test as the radian version, with 360 as the full turn.
            double a1 = Math.Abs(value1 - value2 - 360);// case 2 when v1 = 0.001 and v2 = -360+0.0011
            double a2 = Math.Abs(value1 - value2 + 360);// case 3 when v1 = 0.001 and v2 = 360+0.0011
            return (a0 <= dTol || a1 <= dTol || a2 <= dTol);
        }
        public static bool AreDegreesEqual(double value1, double value2, Tolerance tol)
        {
            return AreDegreesEqual(value1, value2, tol.equalVector);
        }
        public static bool AreDegreesEqual(double value1, double value2)
        {
            return AreDegreesEqual(value1, value2, gTolerance);
        }
        public static bool AreValuesEqual(double value1, double value2, double dTol)
        {
            // The exact-equality check returns true for equal infinities, whose difference would
            // otherwise be NaN.
            if (value1 == value2)
                return true;

            double a = Math.Abs(value1 - value2);

            return a <= dTol;
        }
        public static bool AreValuesEqual(double value1, double value2, Tolerance tol, ComparisonType type)
        {
            if (type == ComparisonType.Vector)
                return AreValuesEqual(value1, value2, tol.equalVector);
            else if (type == ComparisonType.Point)
                return AreValuesEqual(value1, value2, tol.equalPoint);
            // Double ignores the tolerance instance and uses a scale-relative epsilon comparison.
            return DoubleAreClose(value1, value2);
        }
        public static bool AreValuesEqual(double value1, double value2, ComparisonType type)
        {
            return Tolerance.AreValuesEqual(value1, value2, Tolerance.gTolerance, type);
        }
        public static bool AreValuesEqual(double value1, double value2)
        {
            return AreValuesEqual(value1, value2, Tolerance.gTolerance, ComparisonType.Point);
        }
        public static bool IsValueZero(double value1, ComparisonType type)
        {
            return AreValuesEqual(value1, 0, Tolerance.gTolerance, type);
        }
        public static bool IsValueZero(double value1)
        {
            return Tolerance.IsValueZero(value1, Tolerance.ComparisonType.Point);
        }
        public static bool IsValueZeroDouble(double value1)
        {
            return Tolerance.IsValueZero(value1, Tolerance.ComparisonType.Double);
        }
        public static bool IsValueInvalid(double value)
        {
            return Double.IsInfinity(value) || Double.IsNaN(value);
        }
        public static double InvalidValue()
        {
            return Double.PositiveInfinity;
        }
        private static bool DoubleAreClose(double value1, double value2)
        {
            if (value1 == value2)
                return true;

            // The window grows with magnitude, and the +10 keeps it from shrinking to nothing near
            // zero. Example: 1 and 1+1e-15 give a ≈ 12·2.22e-16 ≈ 2.66e-15, while |b| = 1e-15 is
            // inside, so the result is true. Both bounds are strict.
            double a = (Math.Abs(value1) + Math.Abs(value2) + 10.0) * DBL_EPSILON;
            double b = value1 - value2;
            return ((double)(-a) < b) && ((double)a > b);
        }
        private static bool DoubleLessThan(double value1, double value2)
        {
            // Returns false when the values are close, even if value1 is slightly smaller.
            return ((value1 < value2) && !DoubleAreClose(value1, value2));
        }
        private static bool DoubleGreaterThan(double value1, double value2)
        {
            return ((value1 > value2) && !DoubleAreClose(value1, value2));
        }
        private static bool DoubleLessThanOrClose(double value1, double value2)
        {
            // Returns true when the values are close, even if value1 is slightly larger.
            return ((value1 < value2) || DoubleAreClose(value1, value2));
        }
        private static bool DoubleGreaterThanOrClose(double value1, double value2)
        {
            return ((value1 > value2) || DoubleAreClose(value1, value2));
        }


        #endregion

        #region ICloneable Members

        public object Clone()
        {
            return new Tolerance(this);
        }

        #endregion

        #region public helpers

        // this function assumes that the current value is in mm. 
        public double MMToCurrentGeoUnit(double dVal)
        {
            // Divides by millimetres per unit. Example: 25.4 with Inch gives 1, and 304.8 with
            // Foot gives 1. Millimeter and Unknown return the input unchanged.
            switch (this.currentGeoUnit)
            {
                case GeoUnit.Centimeter:
                    return dVal / 10.0;
                case GeoUnit.Meter:
                    return dVal / 1000.0;
                case GeoUnit.Inch:
                    return dVal / 25.4;
                case GeoUnit.Foot:
                    return dVal / 304.8;
                default:
                    return dVal;
            }
        }

        #endregion

        #region Nested types

        public enum ComparisonType : int
        {
            /// <summary>
            /// Point and Vector select the stored tolerance of that name, and Double selects the
            /// relative epsilon comparison.
            /// </summary>
            Point, Vector, Double
        }
        public enum GeoUnit
        {
            Millimeter, Centimeter, Meter, Inch, Foot, Unknown
        }

        #endregion
    }
}
