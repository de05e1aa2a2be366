using System;

namespace lordaLio.Geometry
{
	/// <summary>
	/// A finite 3D line segment from PtStart to PtEnd. Both ends are kept as given; direction and
	/// length are derived from them on request.
	/// </summary>
	public class LineSeg : ITransformable, ICloneable
	{
		public LineSeg()
		{
			PtStart = Point3d.Invalid;
			PtEnd = Point3d.Invalid;
		}

		public LineSeg(Point3d ptStart, Point3d ptEnd)
		{
			PtStart = ptStart;
			PtEnd = ptEnd;
		}

		public Point3d PtStart { get; set; }

		public Point3d PtEnd { get; set; }

		public Point3d PtMid()
		{
			return PtStart + 0.5 * (Vector3d)(PtEnd - PtStart);
		}

		/// <summary>
		/// The normalized direction from PtStart to PtEnd.
		/// </summary>
		public Vector3d VecDir()
		{
			Vector3d vec = PtEnd - PtStart;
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
			return new LineSeg(PtStart, PtEnd);
		}

		public void TransformBy(CoordSys csTrans)
		{
			PtStart = csTrans.TransformPoint(PtStart);
			PtEnd = csTrans.TransformPoint(PtEnd);
		}

		public void TransformBy(Vector3d vecTranslate)
		{
			PtStart += vecTranslate;
			PtEnd += vecTranslate;
		}

		/// <summary>
		/// The point of this segment nearest to ptOther; a zero length segment gives its start.
		/// </summary>
		public Point3d ClosestPointTo(Point3d ptOther)
		{
			Vector3d vec = PtEnd - PtStart;
			double dLenSq = vec.LengthSquared();
			if (Tolerance.IsValueZeroDouble(dLenSq))
				return PtStart;
			double dT = vec.DotProduct(ptOther - PtStart) / dLenSq;
			if (dT <= 0)
				return PtStart;
			if (dT >= 1)
				return PtEnd;
			return PtStart + dT * vec;
		}

		/// <summary>
		/// The point of this segment nearest to the other segment.
		/// </summary>
		public Point3d ClosestPointTo(LineSeg segOther)
		{
			Vector3d u = PtEnd - PtStart;
			Vector3d v = segOther.PtEnd - segOther.PtStart;
			Vector3d w = PtStart - segOther.PtStart;
			double a = u.DotProduct(u), b = u.DotProduct(v), c = v.DotProduct(v);
			double d = u.DotProduct(w), e = v.DotProduct(w);
			if (Tolerance.IsValueZeroDouble(a))
				return PtStart;
			if (Tolerance.IsValueZeroDouble(c))
				return ClosestPointTo(segOther.PtStart);
			double denom = a * c - b * b;
			double s = Tolerance.IsValueZeroDouble(denom) ? 0 : Clamp((b * e - c * d) / denom);
			// The nearest point on the other segment for s, clamped, then s again for that point.
			double t = (b * s + e) / c;
			if (t < 0)
				return ClosestPointTo(segOther.PtStart);
			if (t > 1)
				return ClosestPointTo(segOther.PtEnd);
			return PtStart + s * u;
		}

		private static double Clamp(double d)
		{
			return d < 0 ? 0 : (d > 1 ? 1 : d);
		}

		public override bool Equals(object obj)
		{
			return Equals(obj, Tolerance.TheGlobal);
		}

		public bool Equals(object obj, Tolerance tol)
		{
			LineSeg other = obj as LineSeg;
			if (other == null)
				return false;
			return PtStart.Equals(other.PtStart, tol) && PtEnd.Equals(other.PtEnd, tol);
		}

		public override int GetHashCode()
		{
			return PtStart.GetHashCode() ^ PtEnd.GetHashCode();
		}

		public override string ToString()
		{
			return "LineSeg(" + PtStart + "," + PtEnd + ")";
		}

		/// <summary>
		/// Grows the axis aligned extent PtStart (minimum) / PtEnd (maximum) by the point. An invalid
		/// extent starts from the point.
		/// </summary>
		public void AddPointToExtent(Point3d pt)
		{
			if (pt.IsInvalid())
				return;
			if (IsInvalid())
			{
				PtStart = pt;
				PtEnd = pt;
				return;
			}
			PtStart = new Point3d(Math.Min(PtStart.X, pt.X), Math.Min(PtStart.Y, pt.Y), Math.Min(PtStart.Z, pt.Z));
			PtEnd = new Point3d(Math.Max(PtEnd.X, pt.X), Math.Max(PtEnd.Y, pt.Y), Math.Max(PtEnd.Z, pt.Z));
		}

		/// <summary>
		/// The crossing with the plane moved by dDistanceNormalToPlane along its normal; Point3d.Invalid
		/// when the segment runs parallel to it or the crossing lies outside its ends.
		/// </summary>
		public Point3d Intersect(Plane plIntersect, double dDistanceNormalToPlane)
		{
			if (IsInvalid() || PtStart.Equals(PtEnd, Tolerance.TheGlobal))
				return Point3d.Invalid;
			Point3d ptHit = new Line(PtStart, PtEnd).Intersect(plIntersect, dDistanceNormalToPlane);
			if (ptHit.IsInvalid())
				return ptHit;
			Vector3d vec = VecDir();
			double d1 = vec.DotProduct(ptHit - PtStart);
			double d2 = vec.DotProduct(ptHit - PtEnd);
			if (Tolerance.AreValuesEqual(d1, 0, Tolerance.TheGlobal.EqualPoint))
				d1 = 0;
			if (Tolerance.AreValuesEqual(d2, 0, Tolerance.TheGlobal.EqualPoint))
				d2 = 0;
			return d1 * d2 <= 0 ? ptHit : Point3d.Invalid;
		}
	}
}
