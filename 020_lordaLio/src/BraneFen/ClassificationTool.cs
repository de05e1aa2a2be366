/*
 * Small helpers for classification rules: Angles and Numbers just return their arguments as
 * arrays. IsIn tests membership, treating an empty array as matching any value.
 */
using System;
using lordaLio.Geometry;
namespace lordaLio.BraneFen
{
    class ClassificationTool
    {
        public double[] Angles(params double[] angles)
        {
              return angles;
        }
        public int[] Numbers(params int[] numbers)
        {
            return numbers;
        }

        /// <summary>
        /// Example: IsIn(new int[0], 7) is true, and IsIn({1, 2}, 7) is false.
        /// </summary>
        public bool IsIn(int[] values,int value)
        {
            return values.Length == 0 || Array.Exists(values, i => value == i);
        }


        /// <summary>
        /// Doubles match within a tolerance of 0.05, so 90.04 is found in {90}.
        /// </summary>
        public bool IsIn(double[] values, double value)
        {
            return values.Length == 0 || Array.Exists(values, d => Tolerance.AreValuesEqual(d, value, 0.05));
        }

    }
}
