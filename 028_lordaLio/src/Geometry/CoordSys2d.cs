using System;

namespace lordaLio.Geometry
{

	/// <summary>
	/// The <code>CoordSys2d</code> defines coordinate systems in 2d with base for points and vectors. There are helper function supporting transformations between such systems.
	/// </summary>
	/// 
	/// <remarks>
	/// Many transformations can be though of differently.
	/// They could be though of changing the worldspace, and therefore transform coordinates.
	/// Hence vectors and points can be considered living in 2d and transformations are applied transforming coordinates or
	///  the transformations are applied to the vectors and point in a fixed world.
	/// For this reason transformations can be applied in either way differentiged by the naming.
	/// Information always is given by components it makes no difference was can give transformations given 2D vector or point.
	/// They only differentiate in transforming coordiantes and transforming coordinates are lossless as no information is lost by this.
	/// </remarks>
	[Serializable]
		[Versioning("Diabolo", "2.0.0.5", Tested = true, LastModified = "19arp17",
		Url = "www.garvinix.com")]
	public class CoordSys2d : System.ICloneable, ITransformable2d
	{
		/// <summary>
		/// The three fields are the columns of a 2x3 affine matrix: X axis, Y axis, then origin. A
		/// local point (x, y) maps to ptO + x*vX + y*vY. The axes need not be orthogonal or of unit
		/// length.
		/// </summary>
		private Point2d ptO;
		private Vector2d vX;
		private Vector2d vY;

		public const string DefaultFormat = "G";

		/// <summary>
		/// Creates coodinate system with given origin and given axisdirections. The input axis are not necessarily orthogonal.
		/// </summary>
		/// <param name="origin">The coordinate systems origin.</param>
		/// <param name="vecX">The direction of the coordinate systems X-axis.</param>
		/// <param name="vecY">The direction of the coordinate systems Y-axis.</param>
		public CoordSys2d(Point2d origin, Vector2d vecX, Vector2d vecY)
		{
			this.ptO = origin;
			this.vX = vecX;
			this.vY = vecY;
		}

		/// <summary>
		/// Creates coordinate system equal to world coordinate system.
		/// </summary>
		public CoordSys2d()
		{
			this.ptO = Point2d.WorldOrigin;
			this.vX = Vector2d.WorldX;
			this.vY = Vector2d.WorldY;
		}

		/// <summary>
		/// A copy/clone constructor.
		/// </summary>
		/// <param name="other">The coordinate system to copy.</param>
		public CoordSys2d(CoordSys2d other)
		{
			if (other == null)
			{
				// A null source throws here rather than yielding a world or invalid system.
				throw new System.NullReferenceException("Cannot copy construct CoordSys2d with null");
			}
			this.ptO = other.ptO;
			this.vX = other.vX;
			this.vY = other.vY;
		}

		/// <summary>
		/// Defines or gets origin for coordinate system.
		/// </summary>
		public Point2d PtOrg
		{
			get
			{
				return this.ptO;
			}
			set
			{
				this.ptO = value;
			}
		}

		/// <summary>
		/// Defines or gets Y-axis for coordinate system.
		/// </summary>
		public Vector2d VecY
		{
			get
			{
				return this.vY;
			}
			set
			{
				this.vY = value;
			}
		}

		/// <summary>
		/// Defines or gets X-axis for coordinate system.
		/// </summary>
		public Vector2d VecX
		{
			get
			{
				return this.vX;
			}
			set
			{
				this.vX = value;
			}
		}

		/// <summary>
		/// Tests the coordinate system for being invalid.
		/// </summary>
		/// <returns><code>true</code> if coordinate system is invalid, otherwise <code>false</code>.</returns>
		public bool IsInvalid()
		{
			// A single invalid component marks the whole system invalid. Invert relies on this
			// when it spoils only the X axis of a singular system.
			if (this.VecX.IsInvalid() || this.VecY.IsInvalid() || this.PtOrg.IsInvalid())
				return true;
			return false;
		}

		/// <summary>
		/// Tests this coordinate system with another object for equality within set tolerance.
		/// </summary>
		/// <param name="obj">The object to compare to.</param>
		/// <returns><code>true</code> if objects are considered equal, otherwise <code>false</code>.</returns>
		public override bool Equals(System.Object obj)
		{
			return Equals(obj, Tolerance.TheGlobal);
		}

		/// <summary>
		/// Tests this coordinate system with another object for equality within given tolerance.
		/// </summary>
		/// <param name="obj">The object to compare to.</param>
		/// <param name="tol">The tolerance instance defined equal for vectors/points and vectors angle wise.</param>
		/// <returns><code>true</code> if objects are considered equal, otherwise <code>false</code>.</returns>
		public bool Equals(System.Object obj, Tolerance tol)
		{
			// An object that is not a CoordSys2d, including null, is never equal. Origin and both
			// axes are each compared within the tolerance.
			CoordSys2d VecPt = (obj as CoordSys2d);
			if (VecPt == null)
				return false;
			if (this.VecX.Equals(VecPt.VecX, tol) && this.VecY.Equals(VecPt.VecY, tol) && this.PtOrg.Equals(VecPt.PtOrg, tol))
				return true;
			return false;
		}

		/// <summary>
		/// Tests this coordinate system for being equal to another object.
		/// </summary>
		/// <param name="entry1">The first coordinate system to test for equality.</param>
		/// <param name="entry2">The second coordinate system to test for equality.</param>
		/// <returns><code>true</code> if objects are considered equal, otherwise <code>false</code>.</returns>
		public static bool operator ==(CoordSys2d entry1, CoordSys2d entry2)
		{
			// If both are null, then they are physically the same or if both are NULL they are equal
			if (CoordSys2d.ReferenceEquals(entry1, null) && CoordSys2d.ReferenceEquals(entry2, null))
			{
				return true;
			}
			// If only one is null, then they aren't the same.
			if (CoordSys2d.ReferenceEquals(entry1, null) || CoordSys2d.ReferenceEquals(entry2, null))
			{
				return false;
			}
			// Now we compare for equality
			return entry1.Equals(entry2);
		}

		/// <summary>
		/// Tests this coordinate system for being unequal to another object.
		/// </summary>
		/// <param name="entry1">The first coordinate system to test for unequality.</param>
		/// <param name="entry2">The second coordinate system to test for unequality.</param>
		/// <returns><code>true</code> if objects are considered unequal, otherwise <code>false</code>.</returns>
		public static bool operator !=(CoordSys2d entry1, CoordSys2d entry2)
		{
			return !(entry1 == entry2);
		}

		/// <summary>
		/// Gets a hash code useful for comparison.
		/// </summary>
		/// <returns>A hash code useful for comparison.</returns>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>
		/// Returns the value at the specified index in the range [#R=0; #C=3).
		/// We run as usual from index 0 to 5. As both vectors are column vectors we are running from the origin
		///  to x from x to y and then on until we reach the column end > y. Note that this is not row wise!
		/// The origin is assumed as normal origin translation.
		/// index	translation matrix
		/// 0       #R[ O.X      #C[ Xout.X
		/// 1       #R[ O.Y      #C[ Xout.Y
		/// 2       #R[ Xin.X    #C[ Yout.X
		/// 3       #R[ Xin.Y    #C[ Yout.Y
		/// 4       #R[ Yin.X    #C[
		/// 5       #R[ Yin.Y    #C[
		/// We might wonder why this seemingly bizarre indexing is implemented. The answer is quite simple.
		/// It is not only a simple one-to-one conversion in mathematical space it is also a one-to-one
		/// conversion in realspace. It transforms each direction straight to a world axis.
		/// by this it is easier to apply arguments quickly.
		/// </summary>
		public double this[int index]
		{
			get
			{
				if (index < 0 || index > ((3 * 2) - 1))
				{
					throw new System.IndexOutOfRangeException("Index out of range [0-5].");
				}
				// index % 2 is passed as the row and index / 2 as the column, so the flat index
				// runs column by column: 0 X.X, 1 X.Y, 2 Y.X, 3 Y.Y, 4 O.X, 5 O.Y. For example,
				// index 5 gives row 1, column 2, which is the origin's Y.
				int iCol = index % 2;
				int iRow = index / 2;
				return this[iCol, iRow];
			}
			set
			{
				if (index < 0 || index > ((3 * 2) - 1))
				{
					throw new System.IndexOutOfRangeException("Index out of range [0-5].");
				}
				// This uses the same mapping as the getter, and the two must stay in step.
				int iCol = index % 2;
				int iRow = index / 2;
				this[iCol, iRow] = value;
			}
		}

		/// <summary>
		/// Returns the value at the specified column/row index.
		/// The origin is assumed as normal origin translation.
		/// row/column	       #C=0    #C=1    #C=2
		/// #R=0               Xin.X   Yin.X   O.X
		/// #R=1               Xin.Y   Yin.Y   O.Y
		/// Translation matrix is stored inside vectors as column vectors. Which yields that we are evaluating/transformating 
		///  from l->r u->d.
		/// </summary>
		public double this[int row, int column]
		{
			get
			{
				if (column > 2 || column < 0)
				{
					throw new System.IndexOutOfRangeException("Column index out of range [0-2].");
				}
				if (row > 1 || row < 0)
				{
					throw new System.IndexOutOfRangeException("Row index out of range [0-1].");
				}
				// Column 0 is the X axis, 1 the Y axis and 2 the origin. The bounds checks above
				// mean the default branch only ever sees column 2.
				switch (column)
				{
					case 0:
						return this.VecX[row];
					case 1:
						return this.VecY[row];
					default:
						return this.PtOrg[row];
				}
			}
			set
			{
				if (column > 2 || column < 0)
				{
					throw new System.IndexOutOfRangeException("Column index out of range [0-2].");
				}
				if (row > 1 || row < 0)
				{
					throw new System.IndexOutOfRangeException("Row index out of range [0-1].");
				}
				switch (column)
				{
					case 0:
						this.vX[row] = value;
						break;
					case 1:
						this.vY[row] = value;
						break;
					default:
						this.ptO[row] = value;
						break;
				}
			}
		}

		/// <summary>
		/// Returns the total signed 2d volume of the transformation.
		/// <para>The determinant of the 2x2 matrix that relates coordinate
		/// system 1 to coordinate system 2.  This is a signed area.
		/// determinant == 0 implies the matrix is not invertable.
		/// Note that the origin of the coordinate systems is disregarded in this
		/// calculation, only the x and y axis are considered.
		/// </para>
		/// </summary>
		/// <returns>The determinant of the transformation matrix.</returns>
		public double Determinant()
		{
			// careful when thinking on the difference between the transformation matrix we have two
			//  cases in this case the determinant of the matrix consisting out the column vectors
			//  which is a transposed (transform) matrix but this has no influence on the result of
			//  the determinant. see law of mathematics.
			return Determinant2x2(this.VecX, this.VecY);
		}

		/// <summary>
		/// Gets the 2x2 determinant of two vectors in 2d second vector transformed second.
		/// </summary>
		/// <param name="vvX">First vector as column.</param>
		/// <param name="vvY">Second vector as column.</param>
		private static double Determinant2x2(Vector2d vvX, Vector2d vvY)
		{
			// Invalid input yields 0, so callers treat it as a singular matrix. Example: X=(2,0)
			// and Y=(0,3) give 2*3 - 0*0 = 6. Swapping the axes gives -6, a mirrored orientation.
			if (vvX.IsInvalid() || vvY.IsInvalid()) return 0.0;
			return vvX.X * vvY.Y - vvX.Y * vvY.X;
		}

		/// <summary>
		/// Gets the scale facor from the determinat.
		/// </summary>
		public double Scale()
		{
			// This is the square root of |det|, the uniform length factor whose square is the area
			// factor. Example: X=(2,0) and Y=(0,2) give det 4 and scale 2. A singular system gives
			// log(0) = -infinity, so the scale is 0.
			return System.Math.Exp(System.Math.Log(System.Math.Abs(Determinant())) / 2.0);
		}

		/// <summary>
		/// This is the inverting function. It will invert all transformation components.
		/// </summary>
		public void Invert()
		{
			// For a near-zero determinant only the X axis is set invalid. That is enough for
			// IsInvalid to report the failure, while the Y axis and origin keep their old values.
			double det = Determinant();
			if (Tolerance.IsValueZeroDouble(det))
			{
				this.VecX = Vector2d.Invalid;	// Make NON-invertable.
			}
			else
			{
				// The new columns come from the 2x2 adjugate: new X = (Y.y, -X.y)/det and new Y =
				// (-Y.x, X.x)/det. Each local name is the opposite of the axis its value ends up
				// in.
				Vector2d vecY = new Vector2d(this.VecY.Y, -this.VecX.Y);
				Vector2d vecX = new Vector2d(-this.VecY.X, this.VecX.X);
				// The new origin is -(M^-1 * O), built from determinants with the old origin. All
				// three results are computed before any assignment, because each reads the old X,
				// Y and origin. Example: O=(4,6), X=(2,0), Y=(0,2), det 4 gives new X=(0.5,0), new
				// Y=(0,0.5) and origin -(8,12)/4 = (-2,-3), so (6,8) maps back to (1,1).
				Point2d ptO = new Point2d(
					Determinant2x2((Vector2d)this.PtOrg, this.VecY),
					Determinant2x2(this.VecX, (Vector2d)this.PtOrg)
				 );
				this.PtOrg = -ptO / det;
				this.VecX = vecY / det;
				this.VecY = vecX / det;
			}
		}

		/// <summary>
		/// Returns the inverse transformation of this.
		/// </summary>
		public CoordSys2d Inverse()
		{
			// This works on a copy, so this instance is left unchanged. A singular system comes
			// back invalid instead of throwing.
			CoordSys2d csNew = new CoordSys2d(this);
			csNew.Invert();
			return csNew;
		}

		/// <summary>
		/// Transforms a point from this coordinate system.
		/// </summary>
		public Point2d TransformPoint(Point2d pt)
		{
			// Local coordinates map to the parent frame with the origin included. Example:
			// O=(4,6), X=(2,0), Y=(0,2) takes (1,1) to (6,8).
			return pt = this.PtOrg + pt.X * this.VecX + pt.Y * this.VecY;
		}

		/// <summary>
		/// Transforms a vector from this coordinate system.
		/// </summary>
		public Vector2d TransformVector(Vector2d vec)
		{
			// Vectors ignore the origin, so only the axes act on them.
			return vec = vec.X * this.VecX + vec.Y * this.VecY;
		}

		/// <summary>
		/// Transforms coordinate system to another coordinate system using transformation matrix.
		/// </summary>
		/// <param name="csTrans">The translation.</param>
		/// <remarks>This method is to be used for changing framework of reference while keeping the
		/// real world.This equals transforming coordinate space in an real world.
		/// This equals the matrix x composite method.
		/// vecOrig * this-.[x axis dot vecOrig, y axis dot vecOrig]</remarks>
		public void TransformBy(CoordSys2d csTrans)
		{
			// A null transformation is silently ignored.
			if (csTrans == null)
			{
				return;
			}

			// same as perspecitves all transformations are coordinate transformations.
			//  which are lossless give the transformation, hence we are able to transform
			//  everything

			Vector2d vecT0 = csTrans.TransformVector(this.VecX);
			Vector2d vecT1 = csTrans.TransformVector(this.VecY);
			Point2d ptT0 = csTrans.TransformPoint(this.PtOrg);

			// All three results are taken before assigning, so the call also works when csTrans is
			// this same instance. Afterwards this system maps p to csTrans(old this(p)).
			this.VecX = vecT0;
			this.VecY = vecT1;
			this.PtOrg = ptT0;
		}

		/// <summary>
		/// Virtual translation of the coordinate system.
		/// </summary>
		/// <param name="vecTranslate">The amount of translatin in absolute coordinates.</param>
		/// <remarks>This method is to be used as current applied.</remarks>
		public void TransformBy(Vector2d vecTranslate)
		{
			// Only the origin moves; the axes are untouched.
			this.PtOrg = this.PtOrg + vecTranslate;
		}

		/// <summary>
		/// Normalizes this matrix keeping the origin.
		/// </summary>
		public void Normalize()
		{
			// Each axis is scaled to unit length on its own. The origin and the angle between the
			// axes stay as they were, but the axis lengths are lost.
			this.vX = vX.Normalized();
			this.vY = vY.Normalized();
		}

		/// <summary>
		/// Gets a human readable string in the default format.
		/// </summary>
		public override string ToString()
		{
			return ToString(CoordSys2d.DefaultFormat);
		}

		/// <summary>
		/// Gets a human readable string in given format.
		/// </summary>
		/// <param name="format">The format in which to get the string.</param>
		public string ToString(string format)
		{
			// The order here is origin, X axis, Y axis, unlike the column order used by the
			// indexers.
			return "CoordSys2d(" + this.PtOrg.ToString(format) + "," + this.VecX.ToString(format) + "," + this.VecY.ToString(format) + ")";
		}

		/// <summary>
		/// Implements the ICloneable interface to return a cloned of this instance.
		/// Calling this method is equivalent to call the copy-constructor.
		/// </summary>
		public object Clone()
		{
			return new CoordSys2d(this);
		}

		/// <summary>
		/// Sets to the world coordinate system (identity).
		/// </summary>
		public void SetToWorld()
		{
			PtOrg = Point2d.WorldOrigin;
			VecX = Vector2d.WorldX;
			VecY = Vector2d.WorldY;
		}

		/// <summary>
		/// Sets this instance to the world coordinate system (identity).
		/// </summary>
		public void SetToIdentity()
		{
			PtOrg = Point2d.WorldOrigin;
			VecX = Vector2d.WorldX;
			VecY = Vector2d.WorldY;
		}

		/// <summary>
		/// Sets this instance to a Zero matrix. (Not a null matrix).
		/// </summary>
		public void SetToZero()
		{
			// A world origin with zero axes gives a singular system (determinant 0), but IsInvalid
			// does not report it.
			PtOrg = Point2d.WorldOrigin;
			VecX = Vector2d.Zero;
			VecY = Vector2d.Zero;
		}

		/// <summary>
		/// Sets to invalid matrix. (Not a null matrix).
		/// </summary>
		public void SetToInvalid()
		{
			PtOrg = Point2d.Invalid;
			VecX = Vector2d.Invalid;
			VecY = Vector2d.Invalid;
		}

		/// <summary>
		/// Creates an rotation about the origin in xy plane around unitZ direction.
		/// </summary>
		/// <param name="dAngle">The angle around the z axis in radiants.</param>
		/// <returns>The rotation.</returns>
		/// <remarks>This is the inverse rotation around unitZ for an object not for the coordSys.</remarks>
		private static CoordSys2d AnXYOriginRotation(double dAngle)
		{
			Point2d pOrg = Point2d.WorldOrigin;
			// Columns (cos, sin) and (-sin, cos) turn points counter-clockwise by dAngle about the
			// world origin. Example: dAngle = pi/2 maps (1,0) to (0,1).
			Vector2d vecX = new Vector2d(Math.Cos(dAngle), Math.Sin(dAngle));
			Vector2d vecY = new Vector2d(-Math.Sin(dAngle), Math.Cos(dAngle));
			return new CoordSys2d(pOrg, vecX, vecY);
		}

		/// <summary>
		/// This function initializes this transformation to be the transformation represented by:
		/// translate to center, rotate, translate back from center
		/// </summary>
		/// <param name="dAngle">Angle in radians.</param>
		/// <param name="ptCenter">Center of transformation</param>
		/// <remarks>We are applying the inverse rotation since we are subtraction translation.</remarks>
		public void SetToRotation(double dAngle, Point2d ptCenter)
		{
			CoordSys2d csTo = new CoordSys2d(ptCenter, Vector2d.WorldX, Vector2d.WorldY);
			// csFrom is the translation by -ptCenter, obtained by inverting csTo.
			CoordSys2d csFrom = csTo.Inverse();
			CoordSys2d csRot = AnXYOriginRotation(dAngle);
			// Starting from identity, the three calls compose to p -> c + R(p - c): move the
			// center to the origin, rotate, then move back. Each TransformBy applies after what
			// came before, so the order cannot be swapped. Example: dAngle = pi/2 with center
			// (1,0) sends (2,0) to (1,1).
			this.SetToIdentity();
			this.TransformBy(csFrom);
			this.TransformBy(csRot);
			this.TransformBy(csTo);
		}

		/// <summary>
		/// Sets to translation of coordinate system.
		/// </summary>
		/// <param name="vecTranslation">The amount of translatin in absolute coordinates.</param>
		/// <remarks>This method is to be used as current applied.</remarks>
		public void SetToTranslation(Vector2d vecTranslation)
		{
			// The translation goes into the origin column, and the axes are reset to world,
			// replacing any previous state.
			this.PtOrg = new Point2d(vecTranslation);
			this.VecX = Vector2d.WorldX;
			this.VecY = Vector2d.WorldY;
		}

		/// <summary>
		/// Sets to scale of coordinate system.
		/// </summary>
		/// <param name="scaleFactor">The amount to scale on for the additional axis.</param>
		/// <remarks>This method is to be used as current applied.</remarks>
		public void SetToScale(double scaleFactor)
		{
			this.PtOrg = Point2d.WorldOrigin;
			// This is a uniform scale about the world origin with determinant scaleFactor squared.
			// A factor of 0 gives a singular system. A negative factor scales and reflects through
			// the origin.
			this.VecX = Vector2d.WorldX * scaleFactor;
			this.VecY = Vector2d.WorldY * scaleFactor;
		}

		/// <summary>
		/// Sets the this transformation to the one that aligns coordSysFrom to coordSysTo.
		/// </summary>
		/// <param name="ptOrigFrom">Coordinate systems origin to align from.</param>
		/// <param name="vecXFrom">Coordinate systems x direction to align from.</param>
		/// <param name="vecYFrom">Coordinate systems y direction to align from.</param>
		/// <param name="ptOrigTo">Coordinate systems origin to align at.</param>
		/// <param name="vecXTo">Coordinate systems x direction to align at.</param>
		/// <param name="vecYTo">Coordinate systems y direction to align at.</param>
		/// <remarks>This method is to be used as coordiante space transformation.</remarks>
		public void SetToAlignCoordSys2d(Point2d ptOrigFrom, Vector2d vecXFrom, Vector2d vecYFrom,
			Point2d ptOrigTo, Vector2d vecXTo, Vector2d vecYTo)
		{
			// The result is csTo applied after the inverse of the From frame. A world point is
			// read in From's local coordinates and placed at the same local coordinates in the To
			// frame. Example: From at (1,0) and To at (3,0), both with world axes, give a
			// translation by (2,0).
			this.PtOrg = ptOrigFrom;
			this.VecX = vecXFrom;
			this.VecY = vecYFrom;
			this.Invert();
			// A singular From frame leaves this instance invalid and skips the To step.
			if (this.IsInvalid())
				return;
			CoordSys2d csTo = new CoordSys2d(ptOrigTo, vecXTo, vecYTo);
			this.TransformBy(csTo);
		}

		/// <summary>
		/// Transforms a coordinate system by another creating a new one.
		/// </summary>
		/// <param name="CoordSys2d1">The first coordinate system to transform.</param>
		/// <param name="CoordSys2d2">The coordinate system to use as transformation.</param>
		/// 
		/// <returns>The transformated coordinate system.</returns>
		public static CoordSys2d operator *(CoordSys2d CoordSys2d1, CoordSys2d CoordSys2d2)
		{
			// Null operands give an invalid system rather than an exception.
			if (CoordSys2d1 == null || CoordSys2d2 == null)
				return CoordSys2d.NewInvalid();
			// a * b applies a first, then b, so the result maps p to b(a(p)). Neither operand
			// changes, since the left one is cloned.
			CoordSys2d CoordSys2dOut = (CoordSys2d1.Clone() as CoordSys2d);
			CoordSys2dOut.TransformBy(CoordSys2d2);
			return CoordSys2dOut;
		}

		/// <summary>
		/// Sets the transformation to mirroring about the introduced point.
		/// </summary>
		/// <param name="ptCenter">The point to mirror about.</param>
		public void SetToMirroring(Point2d ptCenter)
		{
			// Reversing both axes gives p -> 2c - p, a point reflection (a half turn, determinant
			// +1). Example: center (1,1) takes (3,2) to (-1,0).
			SetToAlignCoordSys2d(ptCenter, Vector2d.WorldX, Vector2d.WorldY,
				ptCenter, -Vector2d.WorldX, -Vector2d.WorldY);
		}

		/// <summary>
		/// Creates world coordinate system.
		/// </summary>
		/// <returns>The coordinate system created.</returns>
		public static CoordSys2d NewWorld()
		{
			return new CoordSys2d();
		}

		/// <summary>
		/// Creates identity coordinate system.
		/// </summary>
		/// <returns>The coordinate system created.</returns>
		public static CoordSys2d NewIdentity()
		{
			return new CoordSys2d();
		}

		/// <summary>
		/// Creates zero coordinate system.
		/// </summary>
		/// <returns>The coordinate system created.</returns>
		public static CoordSys2d NewZero()
		{
			return new CoordSys2d(Point2d.Zero, Vector2d.Zero, Vector2d.Zero);
		}

		/// <summary>
		/// Creates invalid coordinate system.
		/// </summary>
		/// <returns>The coordinate system created.</returns>
		public static CoordSys2d NewInvalid()
		{
			return new CoordSys2d(Point2d.Invalid, Vector2d.Invalid, Vector2d.Invalid);
		}

		/// <summary>
		/// Creates translation coordinate system.
		/// </summary>
		/// <param name="vecTranslation">The amount of translatin in absolute coordinates.</param>
		/// <remarks>This method is to be used as current applied.</remarks>
		public static CoordSys2d NewTranslation(Vector2d vecTranslation)
		{
			CoordSys2d cs = new CoordSys2d();
			cs.SetToTranslation(vecTranslation);
			return cs;
		}

		/// <summary>
		/// Creates scaling coordinate system.
		/// </summary>
		/// <param name="scaleFactor">The amount to scale on for the additional axis.</param>
		/// <remarks>This method is to be used as current applied.</remarks>
		public static CoordSys2d NewScale(double scaleFactor)
		{
			CoordSys2d cs = new CoordSys2d();
			cs.SetToScale(scaleFactor);
			return cs;
		}

		/// <summary>
		/// Creates rotation about a point.
		/// </summary>
		/// <param name="dAngle">The angle of rotation in radians.</param>
		/// <param name="ptCenter">The point to rotate about.</param>
		/// <returns>The coordinate system created.</returns>
		public static CoordSys2d NewRotation(double dAngle, Point2d ptCenter)
		{
			CoordSys2d cs = new CoordSys2d();
			cs.SetToRotation(dAngle, ptCenter);
			return cs;
		}

		/// <summary>
		/// Creates transformation that aligns coordSysFrom to coordSysTo.
		/// </summary>
		/// <param name="ptOrigFrom">Coordinate systems origin to align from.</param>
		/// <param name="vecXFrom">Coordinate systems x direction to align from.</param>
		/// <param name="vecYFrom">Coordinate systems y direction to align from.</param>
		/// <param name="ptOrigTo">Coordinate systems origin to align at.</param>
		/// <param name="vecXTo">Coordinate systems x direction to align at.</param>
		/// <param name="vecYTo">Coordinate systems y direction to align at.</param>
		/// <returns>The transformation that aligns ptOrigFrom, vecXFrom and vecYFrom onto ptOrigTo, vecXTo and vecYTo.</returns>
		public static CoordSys2d NewAlignCoordSys2d(Point2d ptOrigFrom, Vector2d vecXFrom, Vector2d vecYFrom,
			Point2d ptOrigTo, Vector2d vecXTo, Vector2d vecYTo)
		{
			CoordSys2d cs = new CoordSys2d();
			cs.SetToAlignCoordSys2d(ptOrigFrom, vecXFrom, vecYFrom,
				ptOrigTo, vecXTo, vecYTo);
			return cs;
		}

		/// <summary>
		/// Creates transformation that aligns coordSysFrom to coordSysTo.
		/// </summary>
		/// <param name="csFr">Coordinate systems to align from.</param>
		/// <param name="csTo">Coordinate systems to align at.</param>
		/// <returns>The transformation that aligns csFr onto csTo.</returns>
		public static CoordSys2d NewAlignCoordSys2d(CoordSys2d csFr, CoordSys2d csTo)
		{
			// A null csFr or csTo throws when its members are read.
			CoordSys2d cs = new CoordSys2d();
			cs.SetToAlignCoordSys2d(csFr.PtOrg, csFr.VecX, csFr.VecY,
				csTo.PtOrg, csTo.VecX, csTo.VecY);
			return cs;
		}

		/// <summary>
		/// Creates a transformation that mirrors about the introduced point.
		/// </summary>
		/// <param name="ptCenter">The point to mirror about.</param>
		/// <returns>The transformation created by a point mirror transformation.</returns>
		public static CoordSys2d NewMirroring(Point2d ptCenter)
		{
			CoordSys2d cs = new CoordSys2d();
			cs.SetToMirroring(ptCenter);
			return cs;
		}
	}
}
