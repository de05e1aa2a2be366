/*
 * Compares doubles with Tolerance.AreValuesEqual under the Double comparison type instead of exact
 * equality, for use wherever an EqualityComparer<double> is accepted.
 */
using System;
using System.Collections.Generic;

namespace lordaLio.Geometry
{
    internal class DoubleComparer : EqualityComparer<double>
    {
        public override bool Equals(double x, double y)
        {
            return Tolerance.AreValuesEqual(x, y, Tolerance.ComparisonType.Double);
        }

        public override int GetHashCode(double obj)
        {
            // Every value hashes to 0, so two values that Equals treats as equal can never land in
            // different hash buckets.
            return 0;
        }
    }
}
