using System;
using System.Drawing;

namespace lordaLio.Geometry
{
	/// <summary>
	/// Two dimensional geometric point.
	/// </summary>
	[Serializable]
	[Versioning("Diabolo", "1.0.0.2", Tested=true, LastModified="22/11/06", Url="www.vendor.example", Contact="")]
	public struct Point2d : ICloneable
	{
		/// <summary>
		/// Point2d is a value type, so assignment and parameters copy it.
		/// </summary>
		private double		x;				//x coordinate
		private double		y;				//y coordinate

		private static Point2d m_ptWorld=new Point2d(0, 0);
		/// <summary>
		/// A point is invalid when either coordinate carries Tolerance.InvalidValue().
		/// </summary>
		private static Point2d m_ptInvalid2d=new Point2d(Tolerance.InvalidValue(),Tolerance.InvalidValue());

		/// <summary>
		/// Default type conversion format.
		/// </summary>
		public const string DefaultFormat = "G";

		/// <summary>
		/// World origin
		/// </summary>
		public static Point2d WorldOrigin
		{
			get
			{
				return m_ptWorld;
			}
		}

		/// <summary>
		/// Zero point
		/// </summary>
		public static Point2d Zero
		{
			get
			{
				// Zero and WorldOrigin return the same point.
				return m_ptWorld;
			}
		}

		/// <summary>
		/// Invalid point
		/// </summary>
		public static Point2d Invalid
		{
			get
			{
				return m_ptInvalid2d;
			}
		}
		
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="x">X coordinate of point</param>
		/// <param name="y">Y coordinate of point</param>
		public Point2d(double x, double y)
		{
			this.x = x;
			this.y= y;
		}

		/// <summary>
		/// Copy constructor
		/// </summary>
		/// <param name="point"></param>
		public Point2d (Point2d point):
			this(point.X, point.Y)
		{
		}

		/// <summary>
		/// Construct from 3d point
		/// </summary>
		/// <param name="point"></param>
		public Point2d(Point3d point):
			this(point.X, point.Y)
		{
		}

		/// <summary>
		/// Create a new point from a vector
		/// </summary>
		/// <param name="vector"></param>
		public Point2d(Vector2d vector):
			this(vector.X, vector.Y)
		{
		}

		/// <summary>
		/// Get as three dimensional point
		/// </summary>
		public Point3d As3d()
		{
			// Z is always 0.
			return new Point3d(X, Y, 0);
		}

		/// <summary>
		/// Gets or sets x.
		/// </summary>
		/// <value>X.</value>
		public double X
		{
			get
			{
				return x;
			}
			set
			{
				x = value;
			}
		}

		/// <summary>
		/// Gets or sets y.
		/// </summary>
		/// <value>Y.</value>
		public double Y
		{
			get
			{
				return y;
			}
			set
			{
				y = value;
			}
		}

		/// <summary>
		/// Gets or sets value in specified index.
		/// </summary>
		/// <value>Value for get/set.</value>
		/// <exception cref="System.IndexOutOfRangeException"> Thrown when specified index is out of permitted range [0,1]</exception>
		public double this[int index]
		{
			get
			{
				// Index 0 is x and 1 is y. Anything else throws.
				if (index<0 || index>1)
				{
					throw new IndexOutOfRangeException("Index out of range [0-1].");
				}
				if (index==0)
				{
					return x;
				}
				else
				{
					return y;
				}
			}
			set
			{
				if (index<0 || index>1)
				{
					throw new IndexOutOfRangeException("Index out of range [0-1].");
				}
				if (index==0)
				{
					x=value;
				}
				else
				{
					y=value;
				}
			}
		}

		/// <summary>
		/// Toleranced equality using Tolerance.TheGlobal
		/// </summary>
		/// <param name="obj"></param>
		public override bool Equals(object obj)
		{
			// Only a boxed Point2d can compare equal.
			if(obj is Point2d)
			{
				Point2d pt=(Point2d)obj;
				return Equals(pt, Tolerance.TheGlobal);
			}
			return false;
		}

		/// <summary>
		/// Is this point equal to the provided point with toleranced equality
		/// </summary>
		/// <returns>True if the two points compare True</returns>
		public bool Equals(Point2d rhs, Tolerance tol)
		{
			// Each coordinate is compared on its own, so this is a box test, not a distance test.
			return Tolerance.AreValuesEqual(this.X, rhs.X, tol, Tolerance.ComparisonType.Point) &&
				Tolerance.AreValuesEqual(this.Y, rhs.Y, tol, Tolerance.ComparisonType.Point) ;
		}

		/// <summary>
		/// Is this point equal to the provided point with toleranced equality
		/// </summary>
		/// <returns>True if the two points compare True</returns>
		public bool Equals(Point2d rhs, double dEps)
		{
			// Each coordinate is compared with the given dEps instead of a Tolerance.
			return Tolerance.AreValuesEqual(this.X, rhs.X, dEps) &&
				Tolerance.AreValuesEqual(this.Y, rhs.Y, dEps);
		}

		/// <summary>
		/// Implements the operator ==.
		/// </summary>
		/// <param name="point1">The point1.</param>
		/// <param name="point2">The point2.</param>
		/// <returns>The result of the operator.</returns>
		public static bool operator == (Point2d point1, Point2d point2)
		{
			// == is toleranced like Equals, so it is not transitive.
			return point1.Equals(point2, Tolerance.TheGlobal);
		}

		/// <summary>
		/// Implements the operator !=.
		/// </summary>
		/// <param name="point1">The point1.</param>
		/// <param name="point2">The point2.</param>
		/// <returns>The result of the operator.</returns>
		public static bool operator != (Point2d point1, Point2d point2)
		{
			return !(point1==point2);
		}

		public override int GetHashCode()
		{
			return x.GetHashCode() ^ y.GetHashCode();
		}

		/// <summary>
		/// Adds a vector to a point to return another point.
		/// </summary>
		/// <returns>A point.</returns>
		public static Point2d operator + (Point2d pt, Vector2d vec)
		{
			// pt is a by-value copy, so changing it leaves the caller's point untouched.
			pt.X+=vec.X;
			pt.Y+=vec.Y;
			return pt;
		}

		/// <summary>
		/// Subtract a vector from a point to return another point.
		/// </summary>
		/// <returns>A point.</returns>
		public static Point2d operator - (Point2d pt, Vector2d vec)
		{
			pt.X-=vec.X;
			pt.Y-=vec.Y;
			return pt;
		}

		/// <summary>
		/// Reverse the direction of a point 
		/// </summary>
		/// <returns>A point.</returns>
		public static Point2d operator - (Point2d pt)
		{
			// Negates both coordinates, mirroring the point through the origin.
			pt.X*=-1.0;
			pt.Y*=-1.0;
			return pt;
		}

		/// <summary>
		/// Multiply a point with a scalar
		/// </summary>
		/// <returns>A point.</returns>
		public static Point2d operator * (Point2d pt, double scalar)
		{
			pt.X*=scalar;
			pt.Y*=scalar;
			return pt;
		}

		/// <summary>
		/// Multiply a scalar with a point
		/// </summary>
		/// <returns>A point.</returns>
		public static Point2d operator * (double scalar, Point2d pt)
		{
			pt.X*=scalar;
			pt.Y*=scalar;
			return pt;
		}

		/// <summary>
		/// Divide a point by a scalar
		/// </summary>
		/// <returns>A point or Invalid if scalar is zero</returns>
		public static Point2d operator / (Point2d pt, double scalar)
		{
			// Only an exact zero returns Invalid. Tiny divisors still divide.
			if(scalar==0)
			{
				return Point2d.Invalid;
			}
			pt.X/=scalar;
			pt.Y/=scalar;
			return pt;
		}

		/// <summary>
		/// True if one of the coordinates is invalid
		/// </summary>
		public bool IsInvalid()
		{
			// One invalid coordinate makes the whole point invalid.
			return Tolerance.IsValueInvalid(this.X) ||
				Tolerance.IsValueInvalid(this.Y);
		}

		/// <summary>
		/// Expresses this point in string format.
		/// </summary>
		/// <returns>This point in string format.</returns>
		public override string ToString()
		{
			return ToString(DefaultFormat);
		}

		/// <summary>
		/// Expresses this point in string format.
		/// </summary>
		/// <param name="format">String format as used in double.ToString.</param>
		/// <returns>This point in string format.</returns>
		public string ToString(string format)
		{
			return "(" + x.ToString(format)+ "," + y.ToString(format) + ")";
		}

		public object Clone()
		{
			return new Point2d(this);
		}

		/// <summary>
		/// Calculate square of distance between two points
		/// </summary>
		/// <param name="ptOther"></param>
		public double DistanceToSquared(Point2d ptOther)
		{
			// (0,0) to (3,4) gives 25.
			return Math.Pow(X - ptOther.X, 2.0) + Math.Pow(Y - ptOther.Y, 2.0);
		}

		/// <summary>
		/// Calculate distance between two points
		/// </summary>
		/// <param name="ptOther"></param>
		public double DistanceTo(Point2d ptOther)
		{
			// (0,0) to (3,4) gives 5.
			Vector2d vecDist=new Vector2d(this - (Vector2d)ptOther);
			return vecDist.Length ();
		}
	}
}
