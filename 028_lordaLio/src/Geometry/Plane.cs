using System;


namespace lordaLio.Geometry
{
	/// <summary>
	/// Plane to check alignment and intersection of groups
	/// </summary>
	[Serializable()]
	[Versioning("Diabolo", "2.0.0.1", Tested = true, LastModified = "25Oct2013", Url = "www.geovendor.example", Contact = "")]
	public class Plane : ICloneable, ITransformable
	{
		private Point3d ptOrg;
		private Vector3d vecN;

		#region Constructors
		public Plane(Point3d ptOnPlane, Vector3d vecNormal)
		{
			ptOrg = ptOnPlane;
			vecN = vecNormal;
			// A zero-length normal is kept, and IsInvalid reports it.
			vecN.Normalize();
		}

		public Plane(Point3d ptOnPlane1, Point3d ptOnPlane2, Point3d ptOnPlane3)
		{
			Vector3d vecEdge = (Vector3d)(ptOnPlane2 - (Vector3d)ptOnPlane1);
			// The normal follows the order of the points; swapping the second and third point
			// flips it. Collinear points give a zero-length normal, which IsInvalid reports.
			vecN = vecEdge.CrossProduct((Vector3d)(ptOnPlane3 - (Vector3d)ptOnPlane1));
			vecN.Normalize();
			ptOrg = ptOnPlane1;
		}

		public Plane()
		{
			// The default is the world XY plane.
			ptOrg = Point3d.WorldOrigin;
			vecN = Vector3d.WorldZ;
		}

		public Plane(Plane other)
		{
			// The cast makes this check go through operator ==, which returns true for a null
			// argument.
			if ((Plane)other == null)
			{
				throw new NullReferenceException("Cannot copy construct Plane with null");
			}
			ptOrg = other.ptOrg;
			vecN = other.vecN;
		}
		#endregion

		#region Properties
		public Point3d PtOrg
		{
			get { return ptOrg; }
			set { ptOrg = value; }
		}
		public Vector3d Normal
		{
			get { return vecN; }
			set
			{
				vecN = value;
				vecN.Normalize();
			}
		}
		#endregion

		#region IsInvalid
		public bool IsInvalid()
		{
			return Normal.IsInvalid() || PtOrg.IsInvalid() || Normal.IsZeroLength();
		}
		#endregion

		#region Equals

		public override bool Equals(object obj)
		{
			return Equals(obj, Tolerance.TheGlobal);
		}
		public bool Equals(object obj, Tolerance tol)
		{
			Plane planeCheck = obj as Plane;
			if (null == planeCheck)
			{
				return false;
			}
			// The origins are compared as well, so two coplanar planes with different origins are
			// not equal. Use IsCoplanarTo to compare the surfaces themselves.
			return Normal.Equals(planeCheck.Normal, tol) && PtOrg.Equals(planeCheck.PtOrg, tol);
		}
		/// <summary>
		/// Equality comparison of two instances
		/// </summary>
		/// <param name="entry1">The 1st instance to compare</param>
		/// <param name="entry2">The 2nd instance to compare</param>
		/// <returns>True if the instances are equal, false otherwise</returns>
		public static bool operator ==(Plane entry1, Plane entry2)
		{
			// Equals handles case of null on left side
			if ((object)entry1 == null && (object)entry2 == null)
				return true;
			else if ((object)entry1 == null || (object)entry2 == null)
				return false;

			return entry1.Equals((object)entry2);
		}
		/// <summary>
		/// Inequality of two instances
		/// </summary>
		/// <param name="entry1">The 1st instance to compare</param>
		/// <param name="entry2">The 2nd instance to compare</param>
		/// <returns>True if the instances are not equal, false otherwise</returns>
		public static bool operator !=(Plane entry1, Plane entry2)
		{
			return !(entry1 == entry2);
		}
		/// <summary>
		/// Hashcode for this instance.
		/// </summary>
		/// <returns>The hash code.</returns>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		#endregion

		// Transformation
		public void TransformBy(CoordSys csTrans)
		{
			// A null transform leaves the plane unchanged.
			if (csTrans == null)
				return;
			// Renormalized so the normal keeps unit length after a transform that changes lengths.
			vecN = csTrans.TransformVector(vecN).Normalized();
			ptOrg = csTrans.TransformPoint(ptOrg);
		}

		public void TransformBy(Vector3d vecTranslate)
		{
			// A translation moves only the origin; the normal stays the same.
			PtOrg += vecTranslate;
		}

		/// <summary>
		/// Get a string of Plane
		/// </summary>
		/// <returns>A string of Plane's origin and normal</returns>
		public override string ToString()
		{
			return "Plane(" + PtOrg.ToString("G") + "," + Normal.ToString("G") + ")";
		}

		/// <summary>
		/// Create a copy of this plane
		/// </summary>
		/// <returns></returns>
		public object Clone()
		{
			return new Plane(this);
		}

		/// <summary>
		/// Get the closest point to specified point
		/// </summary>
		/// <param name="ptOther">The specified point</param>
		/// <returns>A closest point project to this plane</returns>
		public Point3d ClosestPointTo(Point3d ptOther)
		{
			Vector3d vecOther = (Vector3d)(ptOther - (Vector3d)PtOrg);
			Vector3d vecNormal = Normal;
			vecNormal.Normalize();
			double dDot = vecNormal.DotProduct(vecOther);
			// For a plane through the origin with normal Z, the point (1,2,5) has dDot = 5 and
			// projects to (1,2,0).
			return ptOther - dDot * vecNormal;
		}
		public Point3d ProjectPoint(Point3d pt, Vector3d direction)
		{
			Point3d pt2;
			// This projects along the given direction, not along the normal.
			HasIntersection(new Line(pt, direction), out pt2);
			return pt2;
		}
		public Point3d ProjectPoint(Point3d pt)
		{
			return ClosestPointTo(pt);
		}

		/// <summary>
		/// Get the ine of intersection with specified plane
		/// </summary>
		/// <param name="plIntersect">The specified plane</param>
		/// <returns>Intersection line</returns>
		public Line Intersect(Plane plIntersect)
		{
			// not very efficient nevermind
			Vector3d vecIntersect = Normal.CrossProduct(plIntersect.Normal);
			if (vecIntersect.IsInvalid())
				return new Line(Point3d.Invalid, Vector3d.Invalid);
			// Parallel or coincident normals give a zero cross product, so coplanar planes also
			// report no intersection line.
			if (vecIntersect.IsZeroLength())
				return new Line(Point3d.Invalid, Vector3d.Invalid);
			vecIntersect.Normalize();
			Line ln1 = new Line(PtOrg, vecIntersect.CrossProduct(Normal));
			// ln1 lies in this plane and is perpendicular to the intersection direction, so it
			// crosses the other plane at a point on both planes.
			return new Line(ln1.Intersect(plIntersect, 0), vecIntersect);
		}

		/// <summary>
		/// Evaluate whether or not plane has intersection with specified plane
		/// </summary>
		/// <param name="plIntersect">The specified plane</param>
		/// <returns>True if they are intersecting</returns>
		public bool HasIntersection(Plane plIntersect)
		{
			if (Intersect(plIntersect).IsInvalid())
				return false;
			return true;
		}

		/// <summary>
		/// Evaluate whether or not plane has intersection with specified plane and
		/// return the intersection anyway
		/// </summary>
		/// <param name="plIntersect">The specified plane</param>
		/// <param name="lnIntersect">Intersection line if any</param>
		/// <returns>True if they are intersecting</returns>
		public bool HasIntersection(Plane plIntersect, out Line lnIntersect)
		{
			lnIntersect = Intersect(plIntersect);
			return lnIntersect.IsInvalid() ? false : true;
		}
		public bool HasIntersection(Line lnIntersect, out Point3d ptIntersect)
		{
			return lnIntersect.HasIntersection(this, out ptIntersect);
		}

		/// <summary>
		/// Check whether or not this plane and specified plane are parallel
		/// </summary>
		/// <param name="planeOther">The specified plane</param>
		/// <returns>Return true if they are parallel</returns>
		public bool IsParallelTo(Plane planeOther)
		{
			if (IsInvalid())
				return false;
			if (planeOther.IsInvalid())
				return false;
			return Normal.IsParallelTo(planeOther.Normal);
		}

		/// <summary>
		/// Check whether or not this plane and specified plane are coplanar
		/// </summary>
		/// <param name="planeOther">The specified plane</param>
		/// <param name="tol">The specified tolerance</param>
		/// <returns>Return true if they are coplanar</returns>
		public bool IsCoplanarTo(Plane planeOther, Tolerance tol)
		{
			if (IsInvalid())
				return false;
			if (planeOther.IsInvalid())
				return false;
			if (!Normal.IsParallelTo(planeOther.Normal, tol))
				return false;
			// The normals are already parallel, so the planes coincide only when the origin offset
			// has no component along the normal, within point tolerance.
			return Tolerance.AreValuesEqual(Normal.DotProduct((Vector3d)(PtOrg - (Vector3d)planeOther.PtOrg)), 0, tol, Tolerance.ComparisonType.Point);
		}

		/// <summary>
		/// Check whether or not this plane and specified plane are coplanar
		/// </summary>
		/// <param name="planeOther">The specified plane</param>
		/// <returns>Return true if they are coplanar</returns>
		public bool IsCoplanarTo(Plane planeOther)
		{
			return IsCoplanarTo(planeOther, Tolerance.TheGlobal);
		}

		/// <summary>
		/// Create a world xy plane
		/// </summary>
		/// <returns>A new world xy plane</returns>
		public static Plane NewXYPlane()
		{
			return new Plane(Point3d.WorldOrigin, Vector3d.WorldZ);
		}

		/// <summary>
		/// Create a world yz plane
		/// </summary>
		/// <returns>A new world yz plane</returns>
		public static Plane NewYZPlane()
		{
			return new Plane(Point3d.WorldOrigin, Vector3d.WorldX);
		}

		/// <summary>
		/// Create a world zx plane
		/// </summary>
		/// <returns>A new world zx plane</returns>
		public static Plane NewZXPlane()
		{
			return new Plane(Point3d.WorldOrigin, Vector3d.WorldY);
		}

		/// <summary>
		/// Find location of point with one plane 
		/// </summary>
		/// <param name="pt">The specified point</param>
		/// <param name="dDot">The actual dot result of point to plane</param>
		/// <returns>-1 = points at negative side, 1 = points at normal side, 0 = points on plane</returns>
		private int GetCode(Point3d pt, out double dDot)
		{
			// The normal has unit length, so dDot is the signed distance from the plane.
			dDot = Normal.DotProduct((Vector3d)(pt) - (Vector3d)PtOrg);
			// Points within point tolerance of the plane count as on it, so they are never split
			// off.
			if (Tolerance.IsValueZero(dDot, Tolerance.ComparisonType.Point))
				return 0;
			if (dDot > 0)
				return 1;
			return -1;
		}

		/// <summary>
		/// Remove line segment parts that lies on normal side, Note: This contructs a new LineSeg --> Copy the new result to re-use the same variable
		/// </summary>
		/// <param name="seg">Line segment to test</param>
		/// <returns>line segment that lies on the other side, null if nothing is left</returns>
		public LineSeg RemoveLineSegmentPartOnNormalSide(LineSeg seg)
		{
			// A null or invalid segment gives null, the same result as a fully removed segment.
			if (seg == null || seg.IsInvalid())
				return null;
			// An invalid plane removes nothing.
			if (IsInvalid())
				return seg;
			// get locations
			double dDotStart, dDotEnd;
			int iPos1 = GetCode(seg.PtStart, out dDotStart);
			int iPos2 = GetCode(seg.PtEnd, out dDotEnd);
			// both parts lie on same side or including this
			if (iPos1 == iPos2)
			{
				// All is on normal side
				if (iPos1 == 1)
					return null;
				// all is on other or on this
				return seg;
			}
			// here one part is on normal side -1 or 1 one is either on 0 or -1 or 1 
			if ((iPos1 == 0) || (iPos2 == 0))
			{
				// One end lies on the plane within tolerance, so the other end decides. A segment
				// that only touches the plane from the normal side is removed completely.
				int iPosNotNull = iPos1 == 0 ? iPos2 : iPos1;
				// All is on normal side
				if (iPosNotNull == 1)
					return null;
				// all is on other or on this
				return seg;
			}
			// both parts lie on opposit side 
			Point3d pt1;
			if (!HasIntersection(new Line(seg.PtStart, seg.PtEnd), out pt1))
			{
				// Note: this should never occur but has to be handeled anyway
				// no intersection happend get intersection manually
				double dFactor = dDotStart / (dDotStart - dDotEnd);
				pt1 = seg.PtStart + (Vector3d)(dFactor * (seg.PtEnd - (Vector3d)seg.PtStart));
			}
			// A start code of 1 means the start is on the normal side, so the kept part runs from
			// the crossing point to the end.
			if (iPos1 == 1)
			{
				// this is the normal side, reset the start 
				seg = new LineSeg(pt1, seg.PtEnd);
			}
			else
			{
				// this is not the normal side, reset end
				seg = new LineSeg(seg.PtStart, pt1);
			}
			// When trimmed, this is a new LineSeg; the segment passed in is not changed.
			return seg;
		}


	}

}
