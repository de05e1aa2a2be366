// Stands in for the Clipper 6 library (namespace ClipperLib) that 028_lordaLio is written against.
// Only the members 028 calls are here; clipping, offsetting and point-in-polygon tests are handed
// to the NuGet package Clipper2 (namespace Clipper2Lib).
using System;
using System.Collections.Generic;
using System.Linq;
using Clipper2Lib;

namespace ClipperLib
{
	public struct IntPoint
	{
		public long X;
		public long Y;

		public IntPoint(long x, long y)
		{
			X = x;
			Y = y;
		}

		public IntPoint(double x, double y)
		{
			// Rounds to nearest with ties to even, so 2.5 gives 2. Clipper 6 truncates toward
			// zero, so 2.7 gives 3 here and 2 there.
			X = (long)Math.Round(x);
			Y = (long)Math.Round(y);
		}

		public static bool operator ==(IntPoint a, IntPoint b)
		{
			return a.X == b.X && a.Y == b.Y;
		}

		public static bool operator !=(IntPoint a, IntPoint b)
		{
			return !(a == b);
		}

		public override bool Equals(object obj)
		{
			return obj is IntPoint && this == (IntPoint)obj;
		}

		public override int GetHashCode()
		{
			return X.GetHashCode() ^ (Y.GetHashCode() << 1);
		}

		internal Point64 To64()
		{
			return new Point64(X, Y);
		}

		internal static IntPoint From64(Point64 pt)
		{
			return new IntPoint(pt.X, pt.Y);
		}
	}

	public struct DoublePoint
	{
		public double X;
		public double Y;

		public DoublePoint(double x, double y)
		{
			X = x;
			Y = y;
		}
	}

	/// <summary>
	/// A signed 128 bit integer, for products of two coordinates.
	/// </summary>
	public struct Int128
	{
		private readonly long hi;
		private readonly ulong lo;

		public Int128(long value)
		{
			lo = unchecked((ulong)value);
			hi = value < 0 ? -1 : 0;
		}

		public static explicit operator double(Int128 val)
		{
			const double shift64 = 18446744073709551616.0; // 2^64
			return val.hi * shift64 + val.lo;
		}
	}

	public enum ClipType { ctIntersection, ctUnion, ctDifference, ctXor }
	public enum PolyType { ptSubject, ptClip }
	public enum PolyFillType { pftEvenOdd, pftNonZero, pftPositive, pftNegative }
	public enum JoinType { jtSquare, jtRound, jtMiter }
	public enum EndType { etClosedPolygon, etClosedLine, etOpenButt, etOpenSquare, etOpenRound }

	/// <summary>
	/// A contour with the contours directly inside it (holes of an outer, islands of a hole).
	/// </summary>
	public class PolyNode
	{
		private readonly List<PolyNode> childs = new List<PolyNode>();

		public List<IntPoint> Contour { get; } = new List<IntPoint>();
		public List<PolyNode> Childs => childs;

		internal void Fill(PolyPath64 node)
		{
			for (int i = 0; i < node.Count; i++)
			{
				PolyPath64 child = node.Child(i);
				PolyNode pn = new PolyNode();
				if (child.Polygon != null)
					pn.Contour.AddRange(child.Polygon.Select(IntPoint.From64));
				pn.Fill(child);
				childs.Add(pn);
			}
		}
	}

	public class PolyTree : PolyNode
	{
	}

	public class Clipper
	{
		private readonly Clipper64 clipper = new Clipper64();

		internal static Path64 ToPath(List<IntPoint> path)
		{
			Path64 p = new Path64(path.Count);
			foreach (IntPoint pt in path)
				p.Add(pt.To64());
			return p;
		}

		internal static Paths64 ToPaths(List<List<IntPoint>> paths)
		{
			Paths64 p = new Paths64(paths.Count);
			foreach (List<IntPoint> path in paths)
				p.Add(ToPath(path));
			return p;
		}

		internal static List<List<IntPoint>> FromPaths(Paths64 paths)
		{
			return paths.Select(p => p.Select(IntPoint.From64).ToList()).ToList();
		}

		private static FillRule ToFillRule(PolyFillType pft)
		{
			switch (pft)
			{
				case PolyFillType.pftNonZero: return FillRule.NonZero;
				case PolyFillType.pftPositive: return FillRule.Positive;
				case PolyFillType.pftNegative: return FillRule.Negative;
				default: return FillRule.EvenOdd;
			}
		}

		private static Clipper2Lib.ClipType ToClipType(ClipType ct)
		{
			switch (ct)
			{
				case ClipType.ctIntersection: return Clipper2Lib.ClipType.Intersection;
				case ClipType.ctUnion: return Clipper2Lib.ClipType.Union;
				case ClipType.ctDifference: return Clipper2Lib.ClipType.Difference;
				default: return Clipper2Lib.ClipType.Xor;
			}
		}

		/// <summary>
		/// Returns false for a path too short to enclose an area, which is then not added.
		/// </summary>
		public bool AddPath(List<IntPoint> pg, PolyType polyType, bool closed)
		{
			if (closed && pg.Count < 3)
				return false;
			// An open clip path is added here as a closed clip; Clipper 6 throws for it.
			if (polyType == PolyType.ptClip)
				clipper.AddClip(ToPath(pg));
			else if (closed)
				clipper.AddSubject(ToPath(pg));
			else
				clipper.AddOpenSubject(ToPath(pg));
			return true;
		}

		public bool AddPaths(List<List<IntPoint>> ppg, PolyType polyType, bool closed)
		{
			bool result = false;
			foreach (List<IntPoint> pg in ppg)
				result |= AddPath(pg, polyType, closed);
			return result;
		}

		public bool Execute(ClipType clipType, List<List<IntPoint>> solution, PolyFillType subjFillType, PolyFillType clipFillType)
		{
			Paths64 closed = new Paths64();
			// clipFillType is ignored and the subject fill rule applies to clip paths too, unlike
			// Clipper 6, which fills each with its own.
			bool ok = clipper.Execute(ToClipType(clipType), ToFillRule(subjFillType), closed);
			solution.Clear();
			solution.AddRange(FromPaths(closed));
			return ok;
		}

		public bool Execute(ClipType clipType, PolyTree polytree, PolyFillType subjFillType, PolyFillType clipFillType)
		{
			PolyTree64 tree = new PolyTree64();
			bool ok = clipper.Execute(ToClipType(clipType), ToFillRule(subjFillType), tree);
			polytree.Childs.Clear();
			polytree.Fill(tree);
			return ok;
		}

		/// <summary>
		/// True for a counter clockwise path (positive area, Y pointing up).
		/// </summary>
		public static bool Orientation(List<IntPoint> poly)
		{
			return Clipper2Lib.Clipper.IsPositive(ToPath(poly));
		}

		/// <summary>
		/// 0 when the point is outside, 1 inside and -1 on the path.
		/// </summary>
		public static int PointInPolygon(IntPoint pt, List<IntPoint> path)
		{
			switch (Clipper2Lib.Clipper.PointInPolygon(pt.To64(), ToPath(path)))
			{
				case PointInPolygonResult.IsInside: return 1;
				case PointInPolygonResult.IsOn: return -1;
				default: return 0;
			}
		}
	}

	public class ClipperOffset
	{
		private readonly Clipper2Lib.ClipperOffset offset;

		public ClipperOffset(double miterLimit = 2.0, double arcTolerance = 0.25)
		{
			offset = new Clipper2Lib.ClipperOffset(miterLimit, arcTolerance);
		}

		public void AddPaths(List<List<IntPoint>> paths, JoinType joinType, EndType endType)
		{
			offset.AddPaths(Clipper.ToPaths(paths), ToJoin(joinType), ToEnd(endType));
		}

		public void Execute(ref List<List<IntPoint>> solution, double delta)
		{
			Paths64 result = new Paths64();
			offset.Execute(delta, result);
			solution = Clipper.FromPaths(result);
		}

		private static Clipper2Lib.JoinType ToJoin(JoinType jt)
		{
			switch (jt)
			{
				case JoinType.jtRound: return Clipper2Lib.JoinType.Round;
				case JoinType.jtMiter: return Clipper2Lib.JoinType.Miter;
				default: return Clipper2Lib.JoinType.Square;
			}
		}

		private static Clipper2Lib.EndType ToEnd(EndType et)
		{
			switch (et)
			{
				case EndType.etClosedPolygon: return Clipper2Lib.EndType.Polygon;
				case EndType.etClosedLine: return Clipper2Lib.EndType.Joined;
				case EndType.etOpenButt: return Clipper2Lib.EndType.Butt;
				case EndType.etOpenSquare: return Clipper2Lib.EndType.Square;
				default: return Clipper2Lib.EndType.Round;
			}
		}
	}
}
