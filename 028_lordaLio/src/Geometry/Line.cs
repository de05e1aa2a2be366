using System;

namespace lordaLio.Geometry
{
	/// <summary>
	/// The <code>Line</code> class defines a 3D line not exactly - infinite one, but length infinite.
	/// </summary>
	[Serializable]
		[Versioning("Diabolo", "1.0.0.4", Tested = true, LastModified = "19May2011",
		 Url = "www.garvinix.com", Contact = "")]
		public class Line : System.ICloneable, ITransformable
		{
			/// <summary>
			/// The line is only a point and a direction, with no end points. The direction is
			/// normalized by the two direction-taking constructors and by the VecX setter.
			/// </summary>
			private Point3d ptOrg;				// Point on the line.
			private Vector3d vecX;				// Direction of the line.

			/// <summary>
			/// Create a line along a direction vector.
			/// </summary>
			/// <param name="ptOnLine">The point on the line.</param>
			/// <param name="vecDirection">The direction to go.</param>
			public Line(Point3d ptOnLine, Vector3d vecDirection)
			{
				this.ptOrg = ptOnLine;
				this.vecX = vecDirection;
				this.vecX.Normalize();
			}

			/// <summary>
			/// Create a line through two points.
			/// </summary>
			/// <param name="ptOnLine">The first point on the line.</param>
			/// <param name="ptOnLine2">The second point on the line.</param>
			public Line(Point3d ptOnLine, Point3d ptOnLine2)
			{
				this.ptOrg = ptOnLine;
				// Identical points give a zero direction, which IsInvalid then reports through
				// IsZeroLength.
				this.vecX = (Vector3d)ptOnLine2 - (Vector3d)ptOnLine;
				this.vecX.Normalize();
			}

			/// <summary>
			/// Creates X axis world line.
			/// </summary>
			public Line()
			{
				this.ptOrg = Point3d.WorldOrigin;
				this.vecX = Vector3d.WorldX;
			}

			/// <summary>
			/// Create a line as clone.
			/// </summary>
			/// <param name="other">The line to copy.</param>
			public Line(Line other)
			{
				if (other == null)
				{
					throw new System.NullReferenceException("Cannot copy construct Line with null");
				}
				this.ptOrg = other.ptOrg;
				this.vecX = other.vecX;
			}

			/// <summary>
			/// Assign/Get origin of line.
			/// </summary>
			public Point3d PtOrg
			{
				get
				{
					return this.ptOrg;
				}
				set
				{
					this.ptOrg = value;
				}
			}

			/// <summary>
			/// Assign/Get direction of line.
			/// </summary>
			public Vector3d VecX
			{
				get
				{
					return this.vecX;
				}
				set
				{
					this.vecX = value;
					this.vecX.Normalize();
				}
			}

			/// <summary>
			/// Tests if this line is in an invalid state or defined.
			/// </summary>
			/// <returns>True if line is considered invalid otherwise false.</returns>
			public bool IsInvalid()
			{
				// Besides invalid components, a zero-length direction also counts as invalid.
				return (this.VecX.IsInvalid() || this.PtOrg.IsInvalid() || this.VecX.IsZeroLength());
			}

			/// <summary>
			/// Tests this line with another object for equality to default tolerance.
			/// </summary>
			/// <param name="obj">The object to compare with.</param>
			/// <returns>True if objects are considered equal otherwise false.</returns>
			public override bool Equals(System.Object obj)
			{
				return Equals(obj, Tolerance.TheGlobal);
			}

			/// <summary>
			/// Tests this line with another object for equality to given tolerance.
			/// </summary>
			/// <param name="obj">The object to compare with.</param>
			/// <param name="tol">The tolerance used.</param>
			/// <returns>True if objects are considered equal otherwise false.</returns>
			public bool Equals(System.Object obj, Tolerance tol)
			{
				Line lnRhs = (obj as Line);
				if (lnRhs == null)
				{
					return false;
				}
				// Origin and direction are compared directly. The same infinite line given with
				// another origin or the opposite direction is therefore not equal.
				if (this.VecX.Equals(lnRhs.VecX, tol) && this.PtOrg.Equals(lnRhs.PtOrg, tol))
					return true;
				return false;
			}

			/// <summary>
			/// Tests this line for being equal to another object.
			/// </summary>
			/// <param name="entry1">First line to test for equality.</param>
			/// <param name="entry2">Second line to test for equality.</param>
			/// <returns>True if objects are considered equal, otherwise false.</returns>
			public static bool operator ==(Line entry1, Line entry2)
			{
				// If both are null, then they are physically the same or if both are NULL they are equal
				if (Line.ReferenceEquals(entry1, null) && Line.ReferenceEquals(entry2, null))
				{
					return true;
				}
				// If only one is null, then they aren't the same.
				if (Line.ReferenceEquals(entry1, null) || Line.ReferenceEquals(entry2, null))
				{
					return false;
				}
				// Now we compare for equality
				return entry1.Equals(entry2);
			}

			/// <summary>
			/// Tests this line for being unequal to another object.
			/// </summary>
			/// <param name="entry1">First line to test for unequality.</param>
			/// <param name="entry2">Second line to test for unequality.</param>
			/// <returns>True if objects are considered unequal, otherwise false.</returns>
			public static bool operator !=(Line entry1, Line entry2)
			{
				return !(entry1 == entry2);
			}

			/// <summary>
			/// Gets a hash code useful for comparison.
			/// </summary>
			public override int GetHashCode()
			{
				return base.GetHashCode();
			}

			/// <summary>
			/// Transforms this by a transformation.
			/// </summary>
			/// <param name="csTrans">The transformation to apply.</param>
			public void TransformBy(CoordSys csTrans)
			{
				if (csTrans == null)
				{
					return;
				}
				// The direction is normalized again because csTrans may scale or shear it. A null
				// transformation leaves the line unchanged.
				this.vecX = csTrans.TransformVector(this.vecX).Normalized();
				this.ptOrg = csTrans.TransformPoint(this.ptOrg);
			}

			/// <summary>
			/// Translate the line.
			/// </summary>
			/// <param name="vecTranslate">Amount of translation.</param>
			public void TransformBy(Vector3d vecTranslate)
			{
				this.PtOrg = this.PtOrg + vecTranslate;
			}

			/// <summary>
			/// Gets a human readable string.
			/// </summary>
			public override string ToString()
			{
				return "Line(" + this.PtOrg.ToString("G") + "," + this.VecX.ToString("G") + ")";
			}

			/// <summary>
			/// Implements the ICloneable interface to return a cloned of this instance.
			/// Calling this method is equivalent to call the copy-constructor.
			/// </summary>
			public object Clone()
			{
				return new Line(this);
			}

			/// <summary>
      /// Determine the point on the line closest to the given point.
			/// </summary>
			/// <param name="ptOther">The Point to test against.</param>
			/// <returns>The closest point on the line.</returns>
			public Point3d ClosestPointTo(Point3d ptOther)
			{
				// This projects onto the line with t = dir . (p - origin). Example: origin
				// (0,0,0), dir (1,0,0) and p (3,4,0) give t = 3 and the point (3,0,0). The local
				// copy is normalized so that t is a length, and the field stays untouched.
				Vector3d vecTopt = (Vector3d)ptOther - (Vector3d)this.PtOrg;
				Vector3d vecLin = this.VecX;
        vecLin.Normalize();
				double dLeng = vecLin.DotProduct(vecTopt);
				return this.PtOrg + dLeng * vecLin;
			}

			/// <summary>
      /// Determine the point on the line closest to the other line.
			/// </summary>
			/// <param name="lnOther">The line to test against.</param>
			/// <returns>The closest point on the line.</returns>
			public Point3d ClosestPointTo(Line lnOther)
			{
				Vector3d vecX = this.VecX;
				Vector3d vecTo = lnOther.VecX;
				vecX.Normalize();
				vecTo.Normalize();
				// u x v is zero only for parallel directions. Every point of this line is then
				// equally far from the other line, and the origin is returned.
				Vector3d vecZ = vecX.CrossProduct(vecTo);
				if (vecZ.IsZeroLength())
				{ // Parallel.
					return this.PtOrg;
				}
				// The plane through this origin with normal u x v contains this line. Projecting
				// the other origin into it removes only a component along u x v, which does not
				// change the value below.
				Plane pl = new Plane(this.PtOrg, vecZ);
				Point3d ptProj = pl.ClosestPointTo(lnOther.PtOrg);
				Vector3d vecProj = (Vector3d)ptProj - (Vector3d)this.PtOrg;
				double dLen = vecZ.Length();
				// s = ((q - p) x v) . (u x v) / |u x v|^2 is the parameter along this line of the
				// closest pair. Example: this line is the X axis and the other runs through
				// (2,5,3) along Y. Then u x v = (0,0,1) and (2,5,0) x (0,1,0) = (0,0,2), so s = 2
				// and the result is (2,0,0).
				double dProjection = vecProj.
					CrossProduct(vecTo).
					DotProduct(vecZ) / (dLen * dLen);
				return this.PtOrg + dProjection * vecX;
			}

			/// <summary>
			/// Determine intersection with a plane, if intersection exists.
			/// </summary>
			/// <param name="plIntersect">The plane to test.</param>
			/// <param name="dDistanceNormalToPlane">Distance to the plane to check with.</param>
			/// <returns>The intersection point if existent otherwise the Point3d.Invalid.</returns>
			/// <remarks>If the line does not intersect the plane Point3d.Invalid is returned.</remarks>
			public Point3d Intersect(Plane plIntersect)
			{
				return Intersect(plIntersect, 0);
			}

			public Point3d Intersect(Plane plIntersect, double dDistanceNormalToPlane)
			{
				if (plIntersect.IsInvalid())
					return Point3d.Invalid;
				Vector3d vecN = plIntersect.Normal;
				// The target plane is offset from the given one by dDistanceNormalToPlane times
				// its normal. Example: plane z = 0 with normal (0,0,1) and distance 2 gives z = 2.
				Point3d ptP = plIntersect.PtOrg + dDistanceNormalToPlane * vecN;
				double dN = vecN.DotProduct(this.vecX);
				// A direction parallel to the plane gives Invalid, and so does a line lying in it.
				if (Tolerance.IsValueZeroDouble(dN))
					return Point3d.Invalid;
				// dT may be negative, because the line extends both ways from ptOrg. Example:
				// origin (0,0,0), direction (0,0,1) and target plane z = 2 give dT = 2 and the
				// point (0,0,2).
				double dT = vecN.DotProduct((Vector3d)ptP - (Vector3d)this.ptOrg) / dN;
				return this.ptOrg + dT * this.vecX;
			}

			/// <summary>
			/// Tests if this line has an intersection with a plane.
			/// </summary>
			/// <param name="plIntersect">The plane to test against.</param>
			/// <returns>True if an intersection exists, default Tolerances used for Vectors and Points also for angles. False if not or Point2d.Invalid defined.</returns>
			public bool HasIntersection(Plane plIntersect)
			{
				// Distance 0 tests the plane itself, and a line lying in the plane reports false.
				if (this.Intersect(plIntersect, 0.0).IsInvalid())
					return false;
				return true;
			}

			/// <summary>
			/// Tests if this line has an intersection with a plane.
			/// </summary>
			/// <param name="plIntersect">The plane to test against.</param>
			/// <param name="ptIntersect">The point of the intersection.</param>
			/// <returns>True if an intersection exists, default Tolerances used for Vectors and Points also for angles. False if not or Point2d.Invalid defined.</returns>
			public bool HasIntersection(Plane plIntersect, out Point3d ptIntersect)
			{
				// ptIntersect is Point3d.Invalid whenever false is returned.
				ptIntersect = this.Intersect(plIntersect, 0.0);
				if (ptIntersect.IsInvalid())
					return false;
				return true;
			}

			/// <summary>
			/// Creates a x axis line.
			/// </summary>
			/// <returns>The created x axis line.</returns>
			public static Line NewXAxis()
			{
				return new Line(Point3d.WorldOrigin, Vector3d.WorldX);
			}

			/// <summary>
			/// Creates a y axis line.
			/// <returns>The created y axis line.</returns>
			/// </summary>
			public static Line NewYAxis()
			{
				return new Line(Point3d.WorldOrigin, Vector3d.WorldY);
			}

			/// <summary>
			/// Creates a z axis line.
			/// </summary>
			/// <returns>The created z axis line.</returns>
			public static Line NewZAxis()
			{
				return new Line(Point3d.WorldOrigin, Vector3d.WorldZ);
			}

	}
}
