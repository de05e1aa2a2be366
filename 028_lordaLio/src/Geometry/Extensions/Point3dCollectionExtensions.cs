/*
 * Adds sequence helpers for 3D points: lazy transforms, sorting by projection onto a direction,
 * duplicate removal, extreme points along a direction, the average point, and a bounding-box
 * diagonal in a given coordinate system. The helpers treat invalid points differently:
 * ExtremePoints skips them, while Average and BoundingBoxDiagonal include every point. Two
 * internal tuple classes with settable items are declared alongside.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace lordaLio.Geometry.Extensions
{
    /// <summary>
    /// The constructor assigns its seven arguments to Item1 through Item7 in order.
    /// </summary>
    internal class MyTuple<T1, T2, T3, T4, T5, T6, T7>
    {
        public T1 Item1 { get; set; }
        public T2 Item2 { get; set; }
        public T3 Item3 { get; set; }
        public T4 Item4 { get; set; }
        public T5 Item5 { get; set; }
        public T6 Item6 { get; set; }
        public T7 Item7 { get; set; }

        public MyTuple(T1 sep1, T2 sep2, T3 x, T4 y, T5 y0, T6 inc1, T7 inc2)
        {
            Item1 = sep1;
            Item2 = sep2;
            Item3 = x;
            Item4 = y;
            Item5 = y0;
            Item6 = inc1;
            Item7 = inc2;
        }
    }


    /// <summary>
    /// The eighth constructor argument goes into Rest.
    /// </summary>
    internal class MyTuple<T1, T2, T3, T4, T5, T6, T7, TRest>
    {
        public T1 Item1 { get; set; }
        public T2 Item2 { get; set; }
        public T3 Item3 { get; set; }
        public T4 Item4 { get; set; }
        public T5 Item5 { get; set; }
        public T6 Item6 { get; set; }
        public T7 Item7 { get; set; }
        public TRest Rest { get; set; }

        public MyTuple(T1 sep1, T2 sep2, T3 x, T4 x0, T5 y, T6 y0, T7 inc, TRest rest)
        {
            Item1 = sep1;
            Item2 = sep2;
            Item3 = x;
            Item4 = x0;
            Item5 = y;
            Item6 = y0;
            Item7 = inc;
            Rest = rest;
        }
    }

    /// <summary>
    /// Provides extension methods for Point3dCollection.
    /// </summary>
    public static class Point3dCollectionExtensions
    {
        /// <summary>
        /// Deferred: each point is mapped only when the result is enumerated, and the source is
        /// read again on every enumeration.
        /// </summary>
        public static IEnumerable<Point3d> TransformBy(this IEnumerable<Point3d> points, CoordSys csTrans)
        {
            foreach (var p in points)
            {
                yield return csTrans.TransformPoint(p);
            }
        }
        public static IEnumerable<Point3d> TransformBy(this IEnumerable<Point3d> points, Vector3d vecTranslate)
        {
            foreach (var p in points)
            {
                yield return p + vecTranslate;
            }
        }

        /// <summary>
        /// Returns the points in ascending order of their dot product with vecDir. An invalid or
        /// zero-length direction returns the input sequence itself, unsorted.
        /// </summary>
        public static IEnumerable<Point3d> SortInVectorDirection(this IEnumerable<Point3d> pointsE, Vector3d vecDir)
        {
            if (vecDir.IsInvalid() || vecDir.IsZeroLength())
            {
                return pointsE;
            }

            var points = new Point3dCollection(pointsE);
            DoubleCollection dsProj = new DoubleCollection(points.Count);
            for (int i = 0; i < points.Count; i++)
            {
                // Each point is projected as a position vector. Example: with vecDir (1,0,0), the
                // points (3,0,0) and (1,5,0) get 3 and 1.
                double d = vecDir.DotProduct((Vector3d)points[i]);
                dsProj.Add(d);
            }

            // An insertion sort that swaps the projections and points in step. It stops at the
            // first projection that is not larger, so equal projections keep their input order.
            // Example: [3,1,2] becomes [1,3,2], then [1,2,3].
            for (int first = 1; first < points.Count; first++)
            {
                int i = first;
                for (int index = first - 1; index >= 0; index--)
                {
                    if (!(dsProj[i] < dsProj[index]))
                    {
                        break;
                    }
                    var d = dsProj[index];
                    dsProj[index] = dsProj[i];
                    dsProj[i] = d;
                    var p = points[index];
                    points[index] = points[i];
                    points[i] = p;
                    i = index;
                }
            }
            return points;
        }
        /// <summary>
        /// Yields a point only if no later element equals it, so the last occurrence survives.
        /// Example: A,B,A yields B,A. Count and ElementAt re-read the source at every step.
        /// </summary>
        public static IEnumerable<Point3d> RemoveDuplicates(this IEnumerable<Point3d> points)
        {
            for (int i = 0, nCount = points.Count(); i < nCount; i++)
            {
                var bIsDuplicate = false;
                for (int j = i + 1; j < nCount; j++)
                {
                    if (points.ElementAt(i).Equals(points.ElementAt(j)))
                    {
                        bIsDuplicate = true;
                    }
                }
                if (!bIsDuplicate)
                {
                    yield return points.ElementAt(i);
                }
            }
        }
        /// <summary>
        /// Returns a segment from the point with the smallest projection onto vecExtreme to the one
        /// with the largest. It returns null for an invalid or zero direction, or when there is no
        /// valid point.
        /// </summary>
        public static LineSeg ExtremePoints(this IEnumerable<Point3d> points, Vector3d vecExtreme)
        {
            if (vecExtreme.IsInvalid() || vecExtreme.IsZeroLength())
            {
                return null;
            }

            var ptMin = Point3d.Invalid;
            var ptMax = Point3d.Invalid;
            var dMin = 0.0;
            var dMax = 0.0;
            foreach (var point in points)
            {
                if (point.IsInvalid())
                {
                    continue;
                }
                // The first valid point seeds both ends, and ptMin's validity then marks that a
                // point has been seen.
                if (ptMin.IsInvalid())
                {
                    ptMin = point;
                    ptMax = point;
                    dMin = vecExtreme.DotProduct((Vector3d)point);
                    dMax = dMin;
                    continue;
                }
                var dProj = vecExtreme.DotProduct((Vector3d)point);
                // The comparisons are strict, so on ties the earliest point is kept at each end.
                if (dMin > dProj)
                {
                    ptMin = point;
                    dMin = dProj;
                }
                if (dMax < dProj)
                {
                    ptMax = point;
                    dMax = dProj;
                }
            }

            if (ptMin.IsInvalid())
            {
                return null;
            }
            return new LineSeg(ptMin, ptMax);
        }
        /// <summary>
        /// Returns the component-wise mean, or Invalid for an empty sequence. Example: (0,0,0) and
        /// (2,4,6) give (1,2,3).
        /// </summary>
        public static Point3d Average(this IEnumerable<Point3d> points)
        {
            var ptAvg = Point3d.WorldOrigin;
            var nSum = 0;
            foreach (var p in points)
            {
                ptAvg += new Vector3d(p);
                nSum++;
            }
            if (nSum == 0)
            {
                return Point3d.Invalid;
            }
            ptAvg *= 1.0 / (double)nSum;
            return ptAvg;
        }
        /// <summary>
        /// Projects each point onto cs's normalized axes, so the extents are true distances. The
        /// corners are rebuilt from the minima and maxima, which gives the box's corners when the
        /// axes are mutually perpendicular.
        /// </summary>
        public static LineSeg BoundingBoxDiagonal(this IEnumerable<Point3d> points, CoordSys cs)
        {
            var dMinX = double.MaxValue;
            var dMinY = double.MaxValue;
            var dMinZ = double.MaxValue;
            var dMaxX = double.MinValue;
            var dMaxY = double.MinValue;
            var dMaxZ = double.MinValue;
            var bHasValidPoints = false;
            var vecX = cs.VecX.Normalized();
            var vecY = cs.VecY.Normalized();
            var vecZ = cs.VecZ.Normalized();
            var pt0 = cs.PtOrg;

            foreach (var p in points)
            {
                // The flag is set for any point, so it only means the sequence was not empty.
                bHasValidPoints = true;
                // Example: origin (1,1,0) with world axes and the points (2,3,0) and (0,1,5) give
                // offsets (1,2,0) and (-1,0,5), so pMin is (0,1,0) and pMax is (2,3,5).
                var pxp0 = (Vector3d)(p - (Vector3d)pt0);
                var dx = vecX.DotProduct(pxp0);
                var dy = vecY.DotProduct(pxp0);
                var dz = vecZ.DotProduct(pxp0);
                dMinX = Math.Min(dx, dMinX);
                dMinY = Math.Min(dy, dMinY);
                dMinZ = Math.Min(dz, dMinZ);
                dMaxX = Math.Max(dx, dMaxX);
                dMaxY = Math.Max(dy, dMaxY);
                dMaxZ = Math.Max(dz, dMaxZ);
            }
            if (!bHasValidPoints)
            {
                // Empty input gives a segment with both ends invalid, whereas ExtremePoints
                // returns null.
                return new LineSeg(Point3d.Invalid, Point3d.Invalid);
            }
            var pMin = pt0 + dMinX * vecX + dMinY * vecY + dMinZ * vecZ;
            var pMax = pt0 + dMaxX * vecX + dMaxY * vecY + dMaxZ * vecZ;
            return new LineSeg(pMin, pMax);

        }
    }
}
