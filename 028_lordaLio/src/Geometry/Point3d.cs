using lordaLio.Geometry;
using System;

namespace lordaLio.Geometry
{
	#region Point3d
	/// <summary>
	/// Point3d class.
	/// </summary>
	[Serializable]
	[VersioningAttribute("Diabolo", "1.0.0.4", Tested = true, LastModified = "22/11/06", Url = "www.vendor.example", Contact = "")]
	public struct Point3d : ICloneable, ITransformable
	{
		/// <summary>
		/// Point3d is a struct, so each read of WorldOrigin, Zero or Invalid returns a copy and
		/// callers cannot change the shared values.
		/// </summary>
		private static Point3d m_ptWorld = new Point3d(0, 0, 0);
		/// <summary>
		/// Every component holds Tolerance.InvalidValue(), which is what IsInvalid detects.
		/// </summary>
		private static Point3d m_ptInvalid3d = new Point3d(Tolerance.InvalidValue(), Tolerance.InvalidValue(), Tolerance.InvalidValue());
        public const string DefaultFormat = "G";

		// members
		private double x, y, z;
		public static Point3d WorldOrigin { get { return m_ptWorld; } }
		/// <summary>
		/// Same value as WorldOrigin.
		/// </summary>
		public static Point3d Zero { get { return m_ptWorld; } }
		public static Point3d Invalid { get { return m_ptInvalid3d; } }

		/// <summary>
		/// contructor with x, y, z values.
		/// </summary>
		public Point3d(double x, double y, double z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}
		/// <summary>
		/// Copy constructor.
		/// </summary>
		public Point3d(Point3d point)
			: this(point.X, point.Y, point.Z)
		{ }
		/// <summary>
		/// Convert point2d to point3d.
		/// Copy constructor.
		/// </summary>
		public Point3d(Point2d point)
			: this(point.X, point.Y, 0.0)
		{ }
		/// <summary>
		/// Convert vector3d to point3d.
		/// </summary>
		/// <param name="vector"></param>
		public Point3d(Vector3d vector)
			: this(vector.X, vector.Y, vector.Z)
		{ }
		/// <summary>
		/// Converts to a Point2d
		/// </summary>
		/// <returns></returns>
		public Point2d As2d()
		{
			// Z is dropped, so converting back gives Z = 0.
			return new Point2d(X, Y);
		}
		#region public properties
		/// <summary>
		/// x value property
		/// </summary>
		public double X
		{
			get { return (x); }
			set { x = value; }
		}
		/// <summary>
		/// y value property
		/// </summary>
		public double Y
		{
			get { return (y); }
			set { y = value; }
		}
		/// <summary>
		/// z value property
		/// </summary>
		public double Z
		{
			get { return (z); }
			set { z = value; }
		}
		/// <summary>
		/// getter and setter for indexing.
		/// </summary>
		public double this[int index]
		{
			get
			{
				// Valid indices are 0 to 2 for X, Y and Z. Anything else throws before the switch,
				// so default only ever sees 2.
				if (index < 0 || index > 2)
				{
					throw new System.IndexOutOfRangeException("Index out of range [0-2].");
				}
				switch (index)
				{
					case (0):
						return (x);
					case (1):
						return (y);
					default:
						return (z);
				}
			}
			set
			{
				if (index < 0 || index > 2)
				{
					throw new System.IndexOutOfRangeException("Index out of range [0-2].");
				}
				switch (index)
				{
					case (0):
						x = value;
						break;
					case (1):
						y = value;
						break;
					default:
						z = value;
						break;
				}
			}
		}
		#endregion 
		/// <summary>
		/// indicates whether this instance and a specified object are equal
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj is Point3d)
			{
				Point3d entry = (Point3d)obj;
				// Anything that is not a Point3d, including null, is unequal. Points use the
				// global tolerance with the Point comparison type.
				return (Equals(entry, Tolerance.TheGlobal));
			}
			return (false);
		}
		/// <summary>
		/// indicates whether this instance and a specified object are equal
		/// </summary>
		public bool Equals(Point3d rhs, Tolerance tol)
		{
			return Tolerance.AreValuesEqual(X, rhs.X, tol, Tolerance.ComparisonType.Point) && Tolerance.AreValuesEqual(Y, rhs.Y, tol, Tolerance.ComparisonType.Point) && Tolerance.AreValuesEqual(Z, rhs.Z, tol, Tolerance.ComparisonType.Point);
		}
		/// <summary>
		/// indicates whether this instance and a specified object are equal
		/// </summary>
        public bool Equals(Point3d rhs, double dTol)
		{
			// Compares each axis against the plain value dTol instead of a Tolerance setting.
			return Tolerance.AreValuesEqual(X, rhs.X, dTol) && Tolerance.AreValuesEqual(Y, rhs.Y, dTol) && Tolerance.AreValuesEqual(Z, rhs.Z, dTol);
		}
		/// <summary>
		/// == operator.
		/// </summary>
		public static bool operator ==(Point3d point1, Point3d point2)
		{
			// == is tolerant, so two points can compare equal while their exact coordinates, and
			// so their hash codes, differ.
			return point1.Equals(point2, Tolerance.TheGlobal);
		}
		/// <summary>
		/// != operator. 
		/// </summary>
		public static bool operator !=(Point3d point1, Point3d point2)
		{
			return (!(point1 == point2));
		}
		/// <summary>
		/// gets the hash code for this object.
		/// </summary>
		public override int GetHashCode()
		{
			return X.GetHashCode() ^ Y.GetHashCode() ^ Z.GetHashCode();
		}
		#region vector addition
		/// <summary>
		/// add a vector to 3D point to get another 3D point.
		/// </summary>
		public static Point3d operator +(Point3d pt, Vector3d vec)
		{
			// pt is a copy passed by value, so the caller's point is unchanged; this holds for
			// every operator here.
			pt.X += vec.X;
			pt.Y += vec.Y;
			pt.Z += vec.Z;
			return (pt);
		}
		#endregion

		#region vector subtraction
		/// <summary>
		/// subtract a vector from 3D point to get another 3D point.
		/// </summary>
		public static Point3d operator -(Point3d pt, Vector3d vec)
		{
			pt.X -= vec.X;
			pt.Y -= vec.Y;
			pt.Z -= vec.Z;
			return (pt);
		}
		#endregion

		#region negation
		/// <summary>
		/// negation
		/// </summary>
		public static Point3d operator -(Point3d pt)
		{
			pt.X *= -1;
			pt.Y *= -1;
			pt.Z *= -1;
			return (pt);
		}
		#endregion

		#region product
		/// <summary>
		/// product with a double.
		/// </summary>
		public static Point3d operator *(Point3d pt, double scalar)
		{
			pt.X *= scalar;
			pt.Y *= scalar;
			pt.Z *= scalar;
			return (pt);
		}
		/// <summary>
		/// product with a double.
		/// </summary>
		public static Point3d operator *(double scalar, Point3d pt)
		{
			pt.X *= scalar;
			pt.Y *= scalar;
			pt.Z *= scalar;
			return (pt);
		}
		/// <summary>
		/// quotient with a double.
		/// </summary>
		public static Point3d operator /(Point3d pt, double scalar)
		{
			if (scalar == 0)
			{
				// Division by zero yields Invalid rather than infinities or NaN.
				return (Point3d.Invalid);
			}
			pt.X /= scalar;
			pt.Y /= scalar;
			pt.Z /= scalar;
			return (pt);
		}
		#endregion

		#region inject geometry libs
        /// <summary>
        /// Determines if any of the components is an invalid value
        /// </summary>
		public bool IsInvalid()
		{
			return (Tolerance.IsValueInvalid(X) || Tolerance.IsValueInvalid(Y) || Tolerance.IsValueInvalid(Z));
		}
		#endregion
		#region utility methods
		/// <summary>
		/// ToString
		/// </summary>
		public override string ToString()
		{
			return ToString(DefaultFormat);
		}
        /// <summary>
		/// Conversion to a string with a specified format
		/// </summary>
		public string ToString(string format)
		{
			return ("(" + X.ToString(format) + "," + Y.ToString(format) + "," + Z.ToString(format) + ")");
		}
		/// <summary>
		/// ICloneable method
		/// </summary>
		/// <returns>an identical copy</returns>
		public object Clone()
		{
			return new Point3d(this);
		}
		#endregion
		#region ITransformable members
		/// <summary>
		/// transform points by the specified coordinate system.
		/// </summary>
		public void TransformBy(CoordSys csTrans)
		{
			if (csTrans == null)
			{
				return;
			}
			// A null system leaves the point unchanged. Assigning to this replaces all three
			// components at once.
			this = csTrans.TransformPoint(this);
		}
		/// <summary>
		/// transform points by the specified translation vector.
		/// </summary>
		public void TransformBy(Vector3d vecTranslate)
		{
			this = this + vecTranslate;
		}
		#endregion

		/// <summary>
		/// Calculates the squared distance between two points
		/// </summary>
		public double DistanceToSquared(Point3d ptOther)
		{
			// From (0,0,0) to (1,2,2) this gives 9. Comparing squared distances skips the square
			// root that DistanceTo takes.
			return (Math.Pow((this.X - ptOther.X), 2) + Math.Pow((this.Y - ptOther.Y), 2) + Math.Pow((this.Z - ptOther.Z), 2));
		}
        /// <summary>
        /// Calculates the distance between two points (returns final value as a double)
        /// </summary>
		public double DistanceTo(Point3d ptOther)
		{
			// From (1,2,2) to the origin this gives 3.
			return (new Vector3d(this - (Vector3d)ptOther).Length());
		}
	}
	#endregion
}
