/*
 * A mutable 3D vector value type with tolerance-based equality, arithmetic operators, dot and
 * cross products, angle and direction tests, and transformation through CoordSys. The arithmetic
 * operators change by-value copies of their operands and return those copies, so the caller's
 * vectors are not modified. Invalid vectors are handled in fixed ways: CrossProduct and division
 * by zero return Invalid, while DotProduct, Length and LengthSquared return 0.0. The
 * perpendicular, parallel and co-directional tests normalize copies of both vectors and compare a
 * dot product or a difference length with zero. The overloads without a Tolerance use
 * Tolerance.TheGlobal.
 */
using System;
using System.Text;

namespace lordaLio.Geometry
{
	[Serializable]
	[Versioning("Diabolo", "1.0.0.5", Tested=true, LastModified="19May2011", Url="www.vendor.example", Contact="")]
	public struct Vector3d : ICloneable, ITransformable
	{
		/// <summary>
		/// The three components behind the properties, the indexer and the operators; because this
		/// is a struct, each copy carries its own values.
		/// </summary>
		private double x, y, z;

		public const string DefaultFormat = "G";
		
		/// <summary>
		/// Backing values for the static properties; each getter returns a copy of the struct, so
		/// changing the returned value leaves these fields unchanged.
		/// </summary>
		static private Vector3d m_vecZero		= new Vector3d (0.0, 0.0, 0.0);
		static private Vector3d m_vecWorldX		= new Vector3d (1.0, 0.0, 0.0);
		static private Vector3d m_vecWorldY		= new Vector3d (0.0, 1.0, 0.0);
		static private Vector3d m_vecWorldZ		= new Vector3d (0.0, 0.0, 1.0);
		/// <summary>
		/// Every component holds Tolerance.InvalidValue(), so IsInvalid is true for this vector.
		/// </summary>
		static private Vector3d m_vecInvalid3d = new Vector3d (Tolerance.InvalidValue(), Tolerance.InvalidValue(), Tolerance.InvalidValue());

		//
		// Public Properties
		//
		static public Vector3d Zero
		{ 
			get{ return m_vecZero; } 
		}
		static public Vector3d WorldX
		{ 
			get{ return m_vecWorldX; } 
		}
		static public Vector3d WorldY
		{ 
			get{ return m_vecWorldY; } 
		}
		static public Vector3d WorldZ
		{ 
			get{ return m_vecWorldZ; } 
		}
		static public Vector3d Invalid
		{ 
			get{ return m_vecInvalid3d; } 
		}

		// Indexer added to provide [] operator
		public double this [int index]
		{
			get
			{
				// Only 0, 1 and 2 (X, Y, Z) are accepted; because the range check comes first, the
				// default branch of the switch can only mean index 2.
				if(index<0 || index>2)
				{
					throw new IndexOutOfRangeException("Index out of range [0-2].");
				}
				switch(index)
				{
					case 0: return x;
					case 1: return y;
					default: return z;
				}
				
			}
			set
			{
				if(index<0 || index>2)
				{
					throw new IndexOutOfRangeException("Index out of range [0-2].");
				}
				switch(index)
				{
					case 0: x = value; return;
					case 1: y = value; return;
					default: z = value; return;
				}
			}
		}

		//
		// Constructors
		//
		
		public Vector3d(double x, double y, double z) 
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public Vector3d(Vector3d vector) : this(vector.x, vector.y, vector.z)
		{
		}

		public Vector3d(Point3d pt) : this(pt.X, pt.Y, pt.Z)
		{
		}

		public Vector2d As2d()
		{
			return new Vector2d(X,Y);
		}

		//
		//  Public Properties
		// 
		public double X
		{ 
			get{ return x; } 
			set{ x=value; }
		}
		public double Y
		{
			get{ return y; }
			set{ y=value; }
		}
		public double Z
		{
			get{ return z; }
			set{ z=value; }
		}
		
		//
		// Public member Functions
		//

		public override bool Equals(object obj) 
		{ 
			// Any object that is not a Vector3d, including null, compares unequal; vectors are
			// compared component by component within the global tolerance rather than exactly.
			if(obj is Vector3d)
			{
				Vector3d pt = (Vector3d)obj; 
				return Equals(pt, Tolerance.TheGlobal);
			}
			else
			{
				return false;
			}
		}

		public bool Equals(Vector3d obj, Tolerance tol)
		{
			return Tolerance.AreValuesEqual(X, obj.X, tol, Tolerance.ComparisonType.Vector) &&
					Tolerance.AreValuesEqual(Y, obj.Y, tol, Tolerance.ComparisonType.Vector) &&
					Tolerance.AreValuesEqual(Z, obj.Z, tol, Tolerance.ComparisonType.Vector);
		}

		//
		//  operators
		//
		public static bool operator == (Vector3d vector1, Vector3d vector2)
		{
			return vector1.Equals(vector2, Tolerance.TheGlobal);
		}

		public static bool operator != (Vector3d vector1, Vector3d vector2)
		{ 
			return !(vector1 == vector2); 
		}

		public override int GetHashCode() 
		{
			return (X.GetHashCode() ^ Y.GetHashCode() ^ Z.GetHashCode());
		}

		public static implicit operator Vector3d(Point3d point)
		{
			return new Vector3d(point);
		}

		public static Vector3d operator + (Vector3d vector1, Vector3d vector2)
		{
			// vector1 is a by-value copy, so adding into it and returning it leaves the caller's
			// operand untouched.
			vector1.X += vector2.X;
			vector1.Y += vector2.Y;
			vector1.Z += vector2.Z;
			return vector1;
		}
		public static Vector3d operator - (Vector3d vec)
		{
			vec.X *= -1.0;
			vec.Y *= -1.0;
			vec.Z *= -1.0;
			return (vec);
		}
		public static Vector3d operator - (Vector3d vector1, Vector3d vector2)
		{
			// Subtraction is addition of the negated second operand, e.g. (3,2,1) - (1,1,1) =
			// (3,2,1) + (-1,-1,-1) = (2,1,0).
			return (vector1 + (-vector2));
		}
		public static Vector3d operator * (Vector3d vec, double scalar )
		{
			vec.X *= scalar;
			vec.Y *= scalar;
			vec.Z *= scalar;
			return (vec);
		}
		public static Vector3d operator * (double scalar, Vector3d vec)
		{
			vec.X *= scalar;
			vec.Y *= scalar;
			vec.Z *= scalar;
			return (vec);
		}
		public static Vector3d operator / (Vector3d vec, double scalar)
		{
			// Only an exact 0.0 divisor returns Invalid instead of producing infinities; tiny
			// non-zero divisors still divide.
			if(scalar == 0.0)
			{
				return Vector3d.Invalid;
			}
			vec.X /= scalar;
			vec.Y /= scalar;
			vec.Z /= scalar;

			return (vec);
		}

		/// <summary>
		/// Calculates the dot product of this <see cref="Vector3d"/> and another <see cref="Vector3d"/>.
		/// </summary>
		///
		/// <param name="vector">
		/// The <see cref="Vector3d"/> with which to calculate the dot-product.
		/// </param>
		/// 
		/// <returns>
		/// The dot product of this <see cref="Vector3d"/> and the <see cref="Vector3d"/>
		/// <paramref name="vector"/>.
		/// </returns>
		public double DotProduct( Vector3d vector )
		{
			return DotProduct(this, vector);
		}
		public Vector3d CrossProduct( Vector3d vector )
		{
			return CrossProduct(this, vector);
		}
		public double Length()
		{
			// An invalid vector reports 0.0 rather than a length computed from its marker
			// components.
			if(IsInvalid())
			{
				return 0.0;
			}
			return (double) Math.Sqrt((double)(X * X + Y * Y + Z *Z));
		}
		public double LengthSquared()
		{
			if(IsInvalid())
			{
				return 0.0;
			}
			return (double) (X * X + Y * Y + Z *Z);
		}
		public void Normalize()
		{		
			// A length within zero tolerance leaves the vector as it is, so a zero vector is never
			// divided by zero; e.g. (3,0,4) has length 5 and becomes (0.6,0,0.8).
			double length = Length();
			if (!Tolerance.IsValueZeroDouble(length))
			{
				X = X / length;
				Y = Y / length;
				Z = Z / length;
			}
		}
		public Vector3d Normalized()
		{
			// Copying this into a local lets the method return a unit vector without changing the
			// instance it was called on.
			Vector3d normalizedVector = this;
			
			double length = normalizedVector.Length();
			if (!Tolerance.IsValueZeroDouble(length))
			{
				normalizedVector.X = normalizedVector.X / length;
				normalizedVector.Y = normalizedVector.Y / length;
				normalizedVector.Z = normalizedVector.Z / length;
			}
			return normalizedVector;
		}

		public bool IsZeroLength()
		{
			return Tolerance.IsValueZero(Length(), Tolerance.ComparisonType.Point);
		}

		public bool IsPerpendicularTo(Vector3d vecOther, Tolerance tol)
		{
			if (IsInvalid())
			{
				return false;
			}
			if (vecOther.IsInvalid())
			{
				return false;
			}
			// vecOther is a by-value copy and vecUnit is a separate copy, so neither the caller's
			// vector nor this one is normalized in place.
			vecOther.Normalize();
			Vector3d vecUnit = new Vector3d(this);
			vecUnit.Normalize();

			// With both vectors at unit length, the dot product is the cosine of the angle between
			// them, so comparing it with zero tests for a right angle whatever the original
			// lengths.
			double dot = DotProduct(vecUnit, vecOther);

			return Tolerance.AreValuesEqual(dot, 0.0, tol, Tolerance.ComparisonType.Vector);
		}

		public bool IsPerpendicularTo(Vector3d vecOther)
		{
			return IsPerpendicularTo(vecOther, Tolerance.TheGlobal);
		}

		public bool IsParallelTo(Vector3d vecOther)
		{
			return IsParallelTo(vecOther, Tolerance.TheGlobal);
		}

		public bool IsParallelTo(Vector3d vecOther, Tolerance tol)
		{
			if (IsInvalid())
			{
				return false;
			}
			if (vecOther.IsInvalid())
			{
				return false;
			}
			vecOther.Normalize();
			Vector3d vecUnit = new Vector3d(this);
			vecUnit.Normalize();

			// A negative dot product means the vectors point in opposite directions; flipping
			// vecOther gives antiparallel vectors such as (1,0,0) and (-2,0,0) a zero difference,
			// so they count as parallel.
			if (vecOther.DotProduct(vecUnit) < 0.0)
			{
				vecOther = - vecOther;
			}

			double diff = (vecUnit - vecOther).Length();

			return Tolerance.AreValuesEqual(diff, 0.0, tol, Tolerance.ComparisonType.Vector);
		}

		public bool IsCoDirectionalTo(Vector3d vecOther)
		{
			return IsCoDirectionalTo(vecOther, Tolerance.TheGlobal);
		}

		public bool IsCoDirectionalTo(Vector3d vecOther, Tolerance tol)
		{
			if (IsInvalid())
			{
				return false;
			}
			if (vecOther.IsInvalid())
			{
				return false;
			}
			vecOther.Normalize();
			Vector3d vecUnit = new Vector3d(this);
			vecUnit.Normalize();

			// Unlike IsParallelTo, there is no flip here, so only vectors pointing the same way
			// give a near-zero difference; (1,0,0) against (-1,0,0) gives a difference length of
			// 2.
			double diff = (vecUnit - vecOther).Length();

			return Tolerance.AreValuesEqual(diff, 0.0, tol, Tolerance.ComparisonType.Vector);
		}


		public double AngleTo(Vector3d vecOther)
		{
			Vector3d zVec = this.CrossProduct(vecOther);
			double zLen = zVec.Length();
			double dot = this.DotProduct(vecOther);

			// Atan2 of the cross-product length and the dot product gives the unsigned angle in
			// [0, π] without normalizing either vector; e.g. (1,0,0) to (0,1,0) gives cross length
			// 1 and dot 0, so the angle is π/2.
			double ang = Math.Atan2(zLen, dot);

			return ang;
		}

		public double AngleTo(Vector3d vecOther, Vector3d vecRef)
		{
			Vector3d zVec = this.CrossProduct(vecOther);
			double zLen = zVec.Length();
			double dot = this.DotProduct(vecOther);

			double ang = Math.Atan2(zLen, dot);
			// vecRef sets the sense of rotation: when the cross product points away from it, the
			// angle is measured the other way round, giving values up to 2π; e.g. (1,0,0) to
			// (0,1,0) with vecRef (0,0,-1) has cross (0,0,1) and dot -1, so π/2 becomes 3π/2.
			if (vecRef.DotProduct(zVec) < 0.0)
			{
				ang = 2.0 * Math.PI - ang;
			}
			return ang;
		}

		public Vector3d APerpendicularOne()
		{
			Vector3d per1 = this.CrossProduct(Vector3d.WorldX);
			Vector3d per2 = this.CrossProduct(Vector3d.WorldY);
			// Crossing with WorldX gives zero for vectors along X, and crossing with WorldY gives
			// zero for vectors along Y, so the longer candidate is kept and normalized; e.g. for
			// (1,0,0), per1 is zero and per2 is (0,0,1); a tie keeps per1.
			if (per1.DotProduct(per1) >= per2.DotProduct(per2))
			{
				per1.Normalize();
				return per1;
			}
			else
			{
				per2.Normalize();
				return per2;
			}
		}

		public Vector3d RotateBy( double dAngle, Vector3d vecAxis )
		{
			Point3d origin = Point3d.WorldOrigin;
			
			// Rotation about vecAxis through the world origin; the result is a new vector and this
			// one is not modified.
			CoordSys csRot = CoordSys.NewRotation( dAngle, vecAxis, origin );

			return (csRot.TransformVector(new Vector3d(this)));
		}

		public Vector3d ProjectVector(Plane plProjectionPlane)
		{
			// The vector is projected onto the plane as a point, and the projection of the origin
			// is then subtracted, so the result is the in-plane part of the vector even when the
			// plane does not pass through the origin.
			Point3d qIns = plProjectionPlane.ClosestPointTo(new Point3d(this));
			Point3d orig = plProjectionPlane.ClosestPointTo(Point3d.WorldOrigin);
			return (Vector3d)(qIns - (Vector3d)orig);
		}

		static public Vector3d CrossProduct(Vector3d vector1, Vector3d vector2)
		{
			// If either operand is invalid, the result is Invalid instead of arithmetic on marker
			// values.
			if(vector1.IsInvalid() || vector2.IsInvalid())
			{
				return Vector3d.Invalid;
			}
			else
			{
				return new Vector3d
					(
						vector1.Y * vector2.Z - vector1.Z * vector2.Y,
						vector1.Z * vector2.X - vector1.X * vector2.Z,
						vector1.X * vector2.Y - vector1.Y * vector2.X
					);
			}
		}

		static public double DotProduct(Vector3d vector1, Vector3d vector2)
		{
			// Invalid operands give 0.0, which would look like a right angle, so IsPerpendicularTo
			// checks validity before it calls this.
			if(vector1.IsInvalid() || vector2.IsInvalid())
			{
				return 0.0;
			}
			else
			{
				return vector1.X * vector2.X + vector1.Y * vector2.Y + vector1.Z * vector2.Z;
			}
		}

		public bool IsInvalid()
		{
			// One invalid component is enough to make the whole vector invalid.
			return Tolerance.IsValueInvalid(X) || Tolerance.IsValueInvalid(Y) || Tolerance.IsValueInvalid(Z);
		}
		//
		// public member functions
		//
		public override string ToString() 
		{
			return (ToString(DefaultFormat));
		}
		
		public string ToString(string format) 
		{
			// Builds "(X,Y,Z)", formatting each component with format in the current culture.
			StringBuilder str = new StringBuilder();
			str.Append("(");
			str.Append(X.ToString(format));
			str.Append(",");
			str.Append(Y.ToString(format));
			str.Append(",");
			str.Append(Z.ToString(format));
			str.Append(")");
			return (str.ToString());
		}


		//
		// ICloneable Interface
		//

		public object Clone()
		{
			return new Vector3d(this);
		}

		//
		// ITransformable Interface
		//

		public void TransformBy(CoordSys csTrans)
		{
			// A null transform is ignored and the vector stays as it is.
			if (csTrans == null)
			{
				return;
			}
			else
			{
				// Assigning to this replaces all three components with the transformed value.
				this = csTrans.TransformVector(this);
			}
		}

		public void TransformBy(Vector3d vecTranslate)
		{
		}
	}
}
