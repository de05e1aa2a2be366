/*
 * Estimates a unit normal for a point set by fanning edge vectors out from the first point and
 * summing the cross products of consecutive edges. Fewer than three points give null. A Zip
 * extension method in the same namespace pairs each edge with the next one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using lordaLio.Geometry;

namespace lordaLio.Operations
{
    public class PointsPlanarSetNormal
    {
        public Vector3d? Operate(IEnumerable<Point3d> points)
        {
            var pointList = points.ToList();
            if (pointList.Count < 3)
            {
                return null;
            }
            var firstPoint = pointList.First();
            var edges = pointList.Skip(1).Select(p => new Vector3d(p - (Vector3d)firstPoint)).ToList();
            // Example with (0,0,0),(1,0,0),(1,1,0),(0,1,0): the edges are (1,0,0),(1,1,0),(0,1,0),
            // the cross products are (0,0,1) twice, and the normalized sum is (0,0,1). A
            // counter-clockwise order therefore gives +Z.
            var crossProducts = edges.Zip(edges.Skip(1), (v1, v2) => v1.CrossProduct(v2));
            var nVec = Vector3d.Zero;

            foreach (var vec in crossProducts)
            {
                nVec += vec;
            }

            return nVec.Normalized();
        }
    }

    internal static class WorkaroundForOldTargetFramework
    {
        public static IEnumerable<T> Zip<A, B, T>(
        this IEnumerable<A> seqA,
        IEnumerable<B> seqB,
        Func<A, B, T> func)
        {
            // The argument checks sit outside the iterator so that null arguments throw when Zip
            // is called, not on the first enumeration.
            if (seqA == null)
                throw new ArgumentNullException("seqA");
            if (seqB == null)
                throw new ArgumentNullException("seqB");
            return Zip35Deferred(seqA, seqB, func);
        }

        private static IEnumerable<T> Zip35Deferred
            <A, B, T>(
            this IEnumerable<A> seqA,
            IEnumerable<B> seqB,
            Func<A, B, T> func)
        {
            // Pairing stops as soon as either sequence runs out, so the result is as long as the
            // shorter input.
            using (IEnumerator<A> iteratorA = seqA.GetEnumerator())
            using (IEnumerator<B> iteratorB = seqB.GetEnumerator())
                while (iteratorA.MoveNext() && iteratorB.MoveNext())
                    yield return func(iteratorA.Current, iteratorB.Current);
        }
    }
}
