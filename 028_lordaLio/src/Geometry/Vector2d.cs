using System;

namespace lordaLio.Geometry
{
    [Serializable]
    [Versioning(
"Diabolo", "1.0.0.3",
Tested = true,
LastModified = "19Oct2010",
Url = "www.geovendor.example",
Contact = "")]
    public struct Vector2d : ICloneable
    {
        #region Member variables

        private double x;
        private double y;

        #endregion

        #region Static member variables

        /// <summary>
        /// These statics are returned by value, so a caller mutating Vector2d.Zero or WorldX
        /// changes only its own copy and never the shared value.
        /// </summary>
        private static Vector2d m_vecZero = new Vector2d(0.0, 0.0);
        private static Vector2d m_vecWorldX = new Vector2d(1.0, 0.0);
        private static Vector2d m_vecWorldY = new Vector2d(0.0, 1.0);
        private static Vector2d m_vecInvalid2d
          = new Vector2d(Tolerance.InvalidValue(),
                         Tolerance.InvalidValue());

        /// <summary>
        /// the default format as understood by ToString
        /// </summary>
        public const string DefaultFormat = "G";
        #endregion
        #region Static Properties

        /// <summary>
        /// Returns the Zero Vector.
        /// This is a return only property.
        /// </summary>
        public static Vector2d Zero
        {
            get { return m_vecZero; }
        }

        /// <summary>
        /// Returns the World X axis.
        /// This is a return only property.
        /// </summary>
        public static Vector2d WorldX
        {
            get { return m_vecWorldX; }
        }

        /// <summary>
        /// Returns the World Y axis.
        /// This is a return only property.
        /// </summary>
        public static Vector2d WorldY
        {
            get { return m_vecWorldY; }
        }

        /// <summary>
        /// Returns an invalid vector.
        /// This is a return only property.
        /// </summary>
        public static Vector2d Invalid
        {
            get { return m_vecInvalid2d; }
        }

        #endregion

        #region Constructors / Destructor

        public Vector2d(double x, double y)
        {
            this.x = x;
            this.y = y;
        }

        public Vector2d(Vector2d vector)
          : this(vector.x, vector.y)
        {
        }

        public Vector2d(Point2d pt)
          : this(pt.X, pt.Y)
        {
        }

        public Vector3d As3d()
        {
            return new Vector3d(X, Y, 0);
        }

        #endregion

        #region Member Properties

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

        #endregion

        #region Member item index functions

        /// <summary>
        /// The indexed Vector2d value.
        /// </summary>
        /// <param name="index">Index of the value to return.
        /// Valid index are 0 and 1.
        /// 0 = X value
        /// 1 = Y value
        /// </param>
        /// <returns>Indexed value.</returns>
        /// <exception cref="IndexOutOfRangeException">
        /// Exception is thrown if the index is not valid.
        /// </exception>
        public double this[int index]
        {
            get
            {
                if (index < 0 || index > 1)
                {
                    throw new IndexOutOfRangeException(
                      "Index out of range [0-1].");
                }

                if (index == 0)
                {
                    return x;
                }

                return y;
            }
            set
            {
                if (index < 0 || index > 1)
                {
                    throw new IndexOutOfRangeException(
                      "Index out of range [0-1].");
                }

                if (index == 0)
                {
                    x = value;
                }
                else
                {
                    y = value;
                }
            }
        }
        #endregion


        #region Overloaded Operators

        /// <summary>
        /// A boxed non-Vector2d always compares unequal. A boxed Vector2d is compared with the
        /// global tolerance, the same as ==.
        /// </summary>
        public override bool Equals (object obj)
        {
            if (obj is Vector2d)
            {
                Vector2d obVect = (Vector2d)obj;
                return (Equals(obVect, Tolerance.TheGlobal));
            }
            return false;
        }

        public bool Equals(Vector2d obj, Tolerance tol)
        {
            // Each component is compared separately within tolerance, so this tests the box around
            // each coordinate, not the distance between the vectors.
            return Tolerance.AreValuesEqual(X, obj.X, tol, Tolerance.ComparisonType.Vector) &&
                   Tolerance.AreValuesEqual(Y, obj.Y, tol, Tolerance.ComparisonType.Vector);
        }

        public static bool operator == (Vector2d vector1, Vector2d vector2)
        {
            return vector1.Equals(vector2, Tolerance.TheGlobal);
        }

        public static bool operator != (Vector2d vector1, Vector2d vector2)
        {
            return (!(vector1 == vector2));
        }

        public override int GetHashCode()
        {
            return X.GetHashCode() ^ Y.GetHashCode();
        }

        /// <summary>
        /// This lets a Point2d be passed wherever a Vector2d is expected, which IntersectLine
        /// relies on when it casts pt0.
        /// </summary>
        public static implicit operator Vector2d(Point2d point)
        {
            return new Vector2d(point);
        }

        /// <summary>
        /// Computes the sum of <paramref name="vector1"/> + <paramref name="vector2"/>
        /// </summary>
        /// <param name="vector1">Vector for summation.</param>
        /// <param name="vector2">Vector for summation.</param>
        /// <returns>Resulting vector.</returns>
        public static Vector2d operator +(Vector2d vector1, Vector2d vector2)
        {
            // vector1 is a struct passed by value, so changing it here leaves the caller's operand
            // untouched. The same holds for the other operators.
            vector1.X += vector2.X;
            vector1.Y += vector2.Y;
            return vector1;
        }

        /// <summary>
        /// Negates the given vector.
        /// </summary>
        /// <param name="vec">Vector to negate.</param>
        /// <returns>Resulting vector.</returns>
        public static Vector2d operator -(Vector2d vec)
        {
            vec.X *= -1;
            vec.Y *= -1;
            return vec;
        }

        /// <summary>
        /// Computes the difference of <paramref name="vector1"/> - <paramref name="vector2"/>
        /// </summary>
        /// <param name="vector1">Vector from where to subtract.</param>
        /// <param name="vector2">Vector to subtract to vector1.</param>
        /// <returns>Resulting vector.</returns>
        public static Vector2d operator -(Vector2d vector1, Vector2d vector2)
        {
            return vector1 + (-vector2);
        }


        /// <summary>
        /// Computes the <paramref name="vec"/> * <paramref name="scalar"/>
        /// </summary>
        /// <param name="vec">Vector to multiply.</param>
        /// <param name="scalar">Value of scale.</param>
        /// <returns>Resulting vector.</returns>
        public static Vector2d operator *(Vector2d vec, double scalar)
        {
            vec.X *= scalar;
            vec.Y *= scalar;
            return vec;
        }


        /// <summary>
        /// Computes the <paramref name="scalar"/> * <paramref name="vec"/>
        /// </summary>
        /// <param name="vec">Vector to multiply.</param>
        /// <param name="scalar">Value of scale.</param>
        /// <returns>Resulting vector.</returns>
        public static Vector2d operator *(double scalar, Vector2d vec)
        {
            vec.X *= scalar;
            vec.Y *= scalar;
            return vec;
        }


        /// <summary>
        /// Computes the <paramref name="vec"/> / <paramref name="scalar"/>
        /// </summary>
        /// <param name="vec">Vector to divide.</param>
        /// <param name="scalar">Value of divisor.</param>
        /// <returns>Resulting vector.</returns>
        public static Vector2d operator /(Vector2d vec, double scalar)
        {
            // Only an exact zero is caught and gives Invalid instead of infinite components. A
            // tiny nonzero divisor still divides.
            if (scalar == 0.0)
            {
                return Vector2d.Invalid;
            }
            vec.X /= scalar;
            vec.Y /= scalar;
            return vec;
        }
        #endregion

        #region Member Functions

        /// <summary>
        /// Returns the dot product calculated from the current
        /// object and <paramref name="vector"/>
        /// Returns 0 for invalid vectors.
        /// </summary>
        /// <param name="vector">Vector with which to calculate the
        /// dot product.</param>
        /// <returns>Returns the dot product.</returns>
        public double DotProduct(Vector2d vector)
        {
            return DotProduct(this, vector);
        }

        /// <summary>
        /// Returns the Length of the vector.
        /// Returns 0 if the vector is invalid
        /// </summary>
        /// <returns>Length of Vector.</returns>
        public double Length()
        {
            // Invalid vectors report length 0, so IsZeroLength returns true for Invalid, and
            // Normalize and Normalized leave it as is.
            if (IsInvalid())
            {
                return 0.0;
            }

            return (double)Math.Sqrt((double)(X * X + Y * Y));
        }

        /// <summary>
        /// Returns the square of the Length of the vector.
        /// Returns 0 if the vector is invalid
        /// </summary>
        /// <returns>Squared length of Vector.</returns>
        public double LengthSquared()
        {
            if (IsInvalid())
            {
                return 0.0;
            }

            return (X * X + Y * Y);
        }

        /// <summary>
        /// Normalize the vector.
        /// A vector of zero length is left unchanged.
        /// </summary>
        public void Normalize()
        {
            double dLength = Length();

            // We don't need to divide by zero error here
            // Because length already checks if it is valid
            if (!Tolerance.IsValueZeroDouble(dLength))
            {
                X /= dLength;
                Y /= dLength;
            }
        }

        /// <summary>
        /// Normalize the vector.
        /// A vector of zero length is returned unchanged.
        /// </summary>
        /// <returns>Normalized vector.</returns>
        public Vector2d Normalized()
        {
            Vector2d normalizedVector = this;
            double dLength = normalizedVector.Length();

            // We don't need to divide by zero error here
            // Because length already checks if it is valid
            if (!Tolerance.IsValueZeroDouble(dLength))
            {
                normalizedVector.X /= dLength;
                normalizedVector.Y /= dLength;
            }

            return normalizedVector;
        }
        /// <summary>
        /// Checks if the vector has zero length.
        /// </summary>
        /// <returns>True, vector has zero length, otherwise false.</returns>
        public bool IsZeroLength()
        {
            // The length is tested with the Point tolerance, not the Vector tolerance used by the
            // direction tests.
            return Tolerance.IsValueZero(Length(), Tolerance.ComparisonType.Point);
        }

        /// <summary>
        /// Checks if the current vector is perpendicular to <paramref name="vecOther"/>
        /// </summary>
        /// <param name="vecOther">Vector to check.</param>
        /// <returns>True, vectors are perpendicular, otherwise false.</returns>
        public bool IsPerpendicularTo(Vector2d vecOther)
        {
            if (IsInvalid())
            {
                return false;
            }

            if (vecOther.IsInvalid())
            {
                return false;
            }

            // vecOther is a copy, so normalizing it here does not touch the caller's vector.
            // Normalizing both sides makes the tolerance test depend on direction only. A zero
            // vector stays zero, gives a dot product of 0, and so counts as perpendicular.
            vecOther.Normalize();
            Vector2d normVec = new Vector2d(this);
            normVec.Normalize();

            bool result = Tolerance.AreValuesEqual(DotProduct(normVec, vecOther), 0.0,
              Tolerance.ComparisonType.Vector);
            return result;
        }

        /// <summary>
        /// Checks if the current vector is parallel to <paramref name="vecOther"/>
        /// </summary>
        /// <param name="vecOther">Vector to check.</param>
        /// <returns>True, vectors are parallel, otherwise false.</returns>
        public bool IsParallelTo(Vector2d vecOther)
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
            Vector2d normVec = new Vector2d(this);
            normVec.Normalize();

            // Flipping an opposite direction lets antiparallel vectors count as parallel. For
            // example, (1,0) against (-2,0) normalizes to (-1,0), has a dot product of -1, is
            // flipped to (1,0), and the difference is 0.
            if (vecOther.DotProduct(normVec) < 0.0)
            {
                vecOther = -vecOther;
            }

            bool result = Tolerance.AreValuesEqual((normVec - vecOther).Length(),
              0.0, Tolerance.ComparisonType.Vector);
            return result;
        }

        /// <summary>
        /// Checks if the current vector is co-directional to <paramref name="vecOther"/>
        /// </summary>
        /// <param name="vecOther">Vector to check.</param>
        /// <returns>True, vectors are co-directional, otherwise false.</returns>
        public bool IsCoDirectionalTo(Vector2d vecOther)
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
            Vector2d normVec = new Vector2d(this);
            normVec.Normalize();

            // There is no flip here, so opposite directions fail. For example, (1,0) against
            // (-1,0) gives a difference of length 2.
            bool result = Tolerance.AreValuesEqual((normVec - vecOther).Length(),
              0.0, Tolerance.ComparisonType.Vector);
            return result;
        }

        /// <summary>
        /// Returns the perpendicular one.
        /// </summary>
        /// <returns>a vector perpendicular to the current vector</returns>
        public Vector2d APerpendicularOne()
        {
            // This is the CCW rotation, then scaled to unit length, unlike Rotated90CCW. For
            // example, (3,4) becomes (-4,3) and then (-0.8,0.6).
            Vector2d result = new Vector2d(-Y, X);
            result.Normalize();
            return result;
        }

        /// <summary>
        /// Rotates the vector 90 degree CW
        /// </summary>
        public Vector2d Rotated90CW()
        {
            // For example, (1,0) becomes (0,-1). The length is kept.
            return new Vector2d(Y, -X);
        }

        /// <summary>
        /// Rotates the vector 90 degree CCW
        /// </summary>
        public Vector2d Rotated90CCW()
        {
            return new Vector2d(-Y, X);
        }

        /// <summary>
        /// Returns the angle between two vectors.
        /// </summary>
        /// <param name="vecOther">Vector to compare with.</param>
        /// <returns>Returns the angle between the vectors</returns>
        public double AngleTo(Vector2d vecOther)
        {
            // This is the signed angle in radians within [-π, π], positive when vecOther lies
            // counter-clockwise from this. For example, (1,0) to (0,1) gives cross 1 and dot 0, so
            // π/2. If either vector is invalid, both terms are 0 and Atan2 yields 0.
            double cross = CrossProduct(this, vecOther);
            double dot = DotProduct(this, vecOther);
            return Math.Atan2(cross, dot);
        }

        /// <summary>
        /// Returns the angle of the current vector relative to (1,0).
        /// </summary>
        /// <returns>Returns the angle between the vectors</returns>
        public double Angle()
        {
            // The result is in radians within [-π, π]. For example, (0,1) gives π/2 and (-1,0)
            // gives π.
            return Math.Atan2(Y, X);
        }

        /// <summary>
        /// Rotates by a given angle about the origin.
        /// </summary>
        /// <param name="dAngle">Rotation angle</param>
        public Vector2d RotateBy(double dAngle)
        {
            // The rotation is about the world origin, so only the direction changes and the length
            // is kept.
            CoordSys2d mtx = CoordSys2d.NewRotation(dAngle, Point2d.WorldOrigin);
            return mtx.TransformVector(new Vector2d(this));
        }


        #endregion



        #region Static Functions

        /// <summary>
        /// Returns the dot product of the given vectors.
        /// Returns 0 for invalid vectors
        /// </summary>
        /// <param name="vector1">First vector.</param>
        /// <param name="vector2">Second vector.</param>
        public static double DotProduct(Vector2d vector1, Vector2d vector2)
        {
            // Returning 0 makes an invalid vector look perpendicular to everything. Callers
            // needing to tell these apart must check IsInvalid first.
            if (vector1.IsInvalid() || vector2.IsInvalid())
            {
                return 0.0;
            }

            return (double)(vector1.X * vector2.X + vector1.Y * vector2.Y);
        }

        public static double CrossProduct(Vector2d vector1, Vector2d vector2)
        {
            if (vector1.IsInvalid() || vector2.IsInvalid())
            {
                return 0.0;
            }

            // This is the z-component of the 3D cross product. It is positive when vector2 lies
            // counter-clockwise from vector1. An invalid input gives 0, so it looks parallel.
            return (double)(vector1.X * vector2.Y - vector1.Y * vector2.X);
        }


        /// <summary>
        /// Returns the intersection of two lines as defined by a point and vector
        /// </summary>
        /// <param name="pt0">Point on first line, 2d</param>
        /// <param name="vecLn0">Direction of first line, 2d</param>
        /// <param name="pt1">Point on second line, 2d</param>
        /// <param name="vecLn1">Direction of second line, 2d</param>
        public static Point2d IntersectLine(Point2d pt0, Vector2d vecLn0, Point2d pt1, Vector2d vecLn1)
        {
            // Both directions are made unit length so D is the sine of the angle between them, and
            // the parallel test does not depend on how long the direction vectors are.
            vecLn0.Normalize();
            vecLn1.Normalize();

            double D = CrossProduct(vecLn0, vecLn1);
            // A zero or invalid direction also gives D = 0 and ends here with Point2d.Invalid.
            if (Tolerance.IsValueZeroDouble(D))
            {
                return Point2d.Invalid;   // parallel
            }

            // L0 is the distance along the unit vecLn0 from pt0 to the crossing. For example, pt0
            // = (0,0), vecLn0 = (1,0), pt1 = (2,-1), vecLn1 = (0,1) gives D = 1 and
            // cross((2,-1),(0,1)) = 2, so L0 = 2 and the result is (2,0).
            double L0 = CrossProduct(new Vector2d(pt1 - (Vector2d)pt0), vecLn1) / D;
            return pt0 + (L0 * (Vector2d)vecLn0);
        }

        public static Point2d IntersectPlane(Point2d pt0, Vector2d vecPl0, Point2d pt1, Vector2d vecPl1)
        {
            // vecPl0 and vecPl1 are taken as normals, and their unit perpendiculars become the
            // line directions passed on.
            Vector2d vecLn0 = vecPl0.APerpendicularOne();
            Vector2d vecLn1 = vecPl1.APerpendicularOne();

            return IntersectLine(pt0, vecLn0, pt1, vecLn1);
        }


        /// <summary>
        /// Checks if the vector is invalid.
        /// </summary>
        /// <returns>True if the vector is invalid, false otherwise.</returns>
        public bool IsInvalid()
        {
            // One invalid component is enough to make the whole vector invalid.
            if (Tolerance.IsValueInvalid(X) || Tolerance.IsValueInvalid(Y))
            {
                return true;
            }

            return false;
        }


        #endregion

        #region Object overides

        public override string ToString()
        {
            return this.ToString(DefaultFormat);
        }

        public string ToString(string format)
        {
            // The format is applied to each component separately. For example, (1.5,2) prints as
            // "(1.5,2)" with the default "G".
            string display = "("
              + X.ToString(format) + "," + Y.ToString(format) + ")";
            return display;
        }

        #endregion

        #region ICloneable Members

        /// <summary>
        /// Copies the current Vector2d.
        /// </summary>
        public object Clone()
        {
            // The returned vector is boxed, so the caller must unbox it to get a Vector2d back.
            return new Vector2d(this);
        }

        #endregion
    }
}
