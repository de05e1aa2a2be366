using System;

namespace lordaLio.Geometry
{
	/// <summary>
	/// A finite straight 2D segment from PtStart to PtEnd.
	/// </summary>
	public class LineSeg2d : ICloneable
	{
		public LineSeg2d(Point2d ptStart, Point2d ptEnd)
		{
			PtStart = ptStart;
			PtEnd = ptEnd;
		}

		public Point2d PtStart { get; set; }

		public Point2d PtEnd { get; set; }

		/// <summary>
		/// The normalized direction from PtStart to PtEnd.
		/// </summary>
		public Vector2d VecDir()
		{
			Vector2d vec = (Vector2d)(PtEnd - (Vector2d)PtStart);
			vec.Normalize();
			return vec;
		}

		public double Length()
		{
			return PtStart.DistanceTo(PtEnd);
		}

		public bool IsInvalid()
		{
			return PtStart.IsInvalid() || PtEnd.IsInvalid();
		}

		public object Clone()
		{
			return new LineSeg2d(PtStart, PtEnd);
		}

		/// <summary>
		/// Find Closest point to the segment from ptOther; Point2d.Invalid for an invalid segment.
		/// </summary>
		public Point2d ClosestPointTo(Point2d ptOther)
		{
			if (IsInvalid())
				return Point2d.Invalid;
			return new PLineSegment2d(PtStart, PtEnd).ClosestPointTo(ptOther);
		}

		/// <summary>
		/// True if the point lies on the segment, ends included.
		/// </summary>
		public bool PointIsOn(Point2d pt)
		{
			if (IsInvalid() || pt.IsInvalid())
				return false;
			return pt.Equals(ClosestPointTo(pt));
		}

		public bool HasLineSegIntersection(Point2d ptSegStart, Point2d ptSegEnd)
		{
			return new PLineSegment2d(PtStart, PtEnd).HasLineSegIntersection(ptSegStart, ptSegEnd);
		}

		/// <summary>
		/// Quick rejection test: true if the axis aligned rectangles spanned by the two segments
		/// overlap (touching counts, within the point tolerance).
		/// </summary>
		public static bool LineSegXYRectangleIntersect(Point2d ptStart1, Point2d ptEnd1, Point2d ptStart2, Point2d ptEnd2)
		{
			double dTol = Tolerance.TheGlobal.EqualPoint;
			if (Math.Max(ptStart1.X, ptEnd1.X) + dTol < Math.Min(ptStart2.X, ptEnd2.X))
				return false;
			if (Math.Max(ptStart2.X, ptEnd2.X) + dTol < Math.Min(ptStart1.X, ptEnd1.X))
				return false;
			if (Math.Max(ptStart1.Y, ptEnd1.Y) + dTol < Math.Min(ptStart2.Y, ptEnd2.Y))
				return false;
			if (Math.Max(ptStart2.Y, ptEnd2.Y) + dTol < Math.Min(ptStart1.Y, ptEnd1.Y))
				return false;
			return true;
		}
	}

	/// <summary>
	/// An infinite 2D line through PtOrg along VecX.
	/// </summary>
	public class Line2d
	{
		public Line2d(Point2d ptOrg, Vector2d vecX)
		{
			PtOrg = ptOrg;
			VecX = vecX;
		}

		public Point2d PtOrg { get; set; }

		public Vector2d VecX { get; set; }
	}
}
