using System;
using System.Collections.Generic;
using System.Linq;
using ClipperLib;

namespace lordaLio.Geometry.ClipperLib
{
	/// <summary>
	/// Offsets closed clipper paths edge by edge: only an edge whose both end points are in the
	/// filter moves by delta (outwards for positive delta on counter clockwise outlines), the other
	/// edges stay. Each corner becomes the crossing of its two edge lines; a corner reaching further
	/// than miterLimit times delta is bevelled.
	/// </summary>
	internal class ClipperOffsetPerEdge
	{
		private readonly double miterLimit;
		private readonly List<List<IntPoint>> paths = new List<List<IntPoint>>();

		public ClipperOffsetPerEdge(double miterLimit)
		{
			this.miterLimit = miterLimit;
		}

		public void AddPaths(List<List<IntPoint>> ppg)
		{
			paths.AddRange(ppg.Where(p => p.Count > 2));
		}

		public void Execute(ref List<List<IntPoint>> solution, double delta, List<IntPoint> filter)
		{
			double tol = Tolerance.TheGlobal.EqualPoint * Tolerance.TheGlobal.ScaleFactorToIntegerWorld;
			Func<IntPoint, bool> inFilter = pt => filter.Any(f => Math.Abs(f.X - pt.X) <= tol && Math.Abs(f.Y - pt.Y) <= tol);

			List<List<IntPoint>> moved = new List<List<IntPoint>>(paths.Count);
			foreach (List<IntPoint> path in paths)
			{
				int n = path.Count;
				// Offset and unit normal of edge i, which runs from vertex i to vertex i + 1.
				double[] offsets = new double[n];
				double[][] normals = new double[n][];
				for (int i = 0; i < n; i++)
				{
					IntPoint a = path[i], b = path[(i + 1) % n];
					double dx = b.X - a.X, dy = b.Y - a.Y, len = Math.Sqrt(dx * dx + dy * dy);
					normals[i] = len > 0 ? new[] { dy / len, -dx / len } : new[] { 0.0, 0.0 };
					offsets[i] = inFilter(a) && inFilter(b) ? delta : 0;
				}
				List<IntPoint> result = new List<IntPoint>(n);
				for (int i = 0; i < n; i++)
				{
					int prev = (i + n - 1) % n;
					AddCorner(result, path[i], normals[prev], offsets[prev], normals[i], offsets[i]);
				}
				moved.Add(result);
			}

			// The moved outlines may cross themselves; the union keeps the area they enclose.
			Clipper c = new Clipper();
			c.AddPaths(moved, PolyType.ptSubject, true);
			solution = new List<List<IntPoint>>();
			c.Execute(ClipType.ctUnion, solution, PolyFillType.pftPositive, PolyFillType.pftPositive);
		}

		private void AddCorner(List<IntPoint> result, IntPoint pt, double[] n1, double o1, double[] n2, double o2)
		{
			if (o1 == 0 && o2 == 0)
			{
				result.Add(pt);
				return;
			}
			// The corner q satisfies n1.(q - pt) = o1 and n2.(q - pt) = o2.
			double det = n1[0] * n2[1] - n1[1] * n2[0];
			if (Math.Abs(det) > 1e-9)
			{
				double qx = (o1 * n2[1] - o2 * n1[1]) / det;
				double qy = (n1[0] * o2 - n2[0] * o1) / det;
				double limit = miterLimit * Math.Max(Math.Abs(o1), Math.Abs(o2));
				if (qx * qx + qy * qy <= limit * limit)
				{
					result.Add(new IntPoint(pt.X + qx, pt.Y + qy));
					return;
				}
			}
			// Parallel edges or a too long miter: each edge keeps its own moved end point.
			result.Add(new IntPoint(pt.X + n1[0] * o1, pt.Y + n1[1] * o1));
			IntPoint second = new IntPoint(pt.X + n2[0] * o2, pt.Y + n2[1] * o2);
			if (second != result[result.Count - 1])
				result.Add(second);
		}
	}
}
