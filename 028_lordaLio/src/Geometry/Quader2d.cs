using System;
using System.Collections.Generic;
using System.Text;

namespace lordaLio.Geometry
{
	/// <summary>
	/// <para>The Quader2d class stores a 2D quader.</para>
	/// </summary>
	[Versioning("Diabolo", "2.0.0.2", Tested = true, 
	LastModified = "25Oct2013", Url = "www.vendor.example", Contact = "")]
	public class Quader2d : ICloneable, ITransformable2d
	{
		#region Public Static Fields

		/// <summary>
		/// <para>The default format of the Quader2d structure.</para>
		/// </summary>
		public const string DefaultFormat = "G";

		#endregion

		/// <summary>
		/// <para>The position of the origin point.</para>
		/// </summary>
		public Point2d PtOrg { get; set; }
		/// <summary>
		/// <para>The vector for the x-axis.</para>
		/// </summary>
		public Vector2d VecX { get; set; }
		/// <summary>
		/// <para>The vector for the y-axis.</para>
		/// </summary>
		public Vector2d VecY { get; set; }
		/// <summary>
		/// <para>The extent along x-axis.</para>
		/// </summary>
		public double DX { get; set; }
		/// <summary>
		/// <para>The extent along y-axis.</para>
		/// </summary>
		public double DY { get; set; }
		/// <summary>
		/// <para>The flag indicating whether x-axis is in free space.</para>
		/// </summary>
		public int FreeXP { get; set; }
		/// <summary>
		/// <para>The flag indicating whether negative x-axis is in free space.</para>
		/// </summary>
		public int FreeXN { get; set; }
		/// <summary>
		/// <para>The flag indicating whether y-axis is in free space.</para>
		/// </summary>
		public int FreeYP { get; set; }
		/// <summary>
		/// <para>The flag indicating whether negative y-axis is in free space.</para>
		/// </summary>
		public int FreeYN { get; set; }
		/// <summary>
		/// <para>Constructor of Quader2d.</para>
		/// </summary>
		public Quader2d(Point2d ptOrg, Vector2d vecX, Vector2d vecY, 
			double dX, double dY)
		{
			// PtOrg is the centre of the rectangle. DX and DY are the full extents, measured in
			// multiples of VecX and VecY. All four free flags start at 0, so no side is free until
			// a caller sets one.
			PtOrg = ptOrg;
			VecX = vecX;
			VecY = vecY;
			DX = dX;
			DY = dY;
		}

		#region ICloneable Members

		/// <summary>
		/// <para>Creates a copy of the Quader structure.</para>
		/// </summary>
		/// <returns>The copy of this instance.</returns>
		public object Clone()
		{
			// The constructor does not take the free flags, so the initializer copies them.
			// Without it the copy would report no free sides.
			Quader2d q = new Quader2d(PtOrg, VecX, VecY, DX, DY)
			{FreeXN = FreeXN, FreeXP = FreeXP, FreeYN = FreeYN, FreeYP = FreeYP};
			return q;
		}

		#endregion

		/// <summary>
		/// <para>Indicates whether the values of this instance and a specified Quader2d
		/// object are equal. The tolerance of their components are specified 
		/// by global tolerance instance.</para>
		/// </summary>
		/// <param name="obj">The Quader2d object to compare to this instance.</param>
		/// <returns>True if obj and this instance have equal values, according to global 
		///	tolerance. Otherwise false.</returns>
		public override bool Equals(object obj)
		{
			return Equals(obj, Tolerance.TheGlobal);
		}
		/// <summary>
		/// <para>Indicates whether the values of this instance and a specified Quader2d
		/// object are equal. The tolerance of their components are specified by input tolerance.</para>
		/// </summary>
		/// <param name="obj">The Quader2d object to compare to this instance.</param>
		/// <param name="tol">The tolerance to compare this instance with other.</param>
		/// <returns>True if obj and this instance have equal values, according to input 
		///	tolerance. Otherwise false.</returns>
		public bool Equals(object obj, Tolerance tol)
		{
			Quader2d q = obj as Quader2d;
			if (q == null)
				return false;
			if (!PtOrg.Equals(q.PtOrg, tol))
				return false;
			if (!VecX.Equals(q.VecX, tol) || !VecY.Equals(q.VecY, tol))
				return false;
			if (!Tolerance.AreValuesEqual(DX, q.DX, tol, Tolerance.ComparisonType.Point) ||
				!Tolerance.AreValuesEqual(DY, q.DY, tol, Tolerance.ComparisonType.Point))
				return false;
			return true;
		}
		/// <summary>
		/// Compares two Quader2d instance for equality.
		/// </summary>
		/// <param name="entry1">Compared instance</param>
		/// <param name="entry2">Compared instance</param>
		/// <returns>true when two instance are identical</returns>
		public static bool operator ==(Quader2d entry1, Quader2d entry2)
		{
			if ((object)entry1 == null && (object)entry2 == null)
				return true;
			if ((object)entry1 == null || (object)entry2 == null)
				return false;
			return entry1.Equals((object)entry2);
		}
		/// <summary>
		/// Compares two Quader2d instance for inequality.
		/// </summary>
		/// <param name="entry1">Compared instance</param>
		/// <param name="entry2">Compared instance</param>
		/// <returns>true when two instance are not identical</returns>
		public static bool operator !=(Quader2d entry1, Quader2d entry2)
		{
			return !(entry1 == entry2);
		}
		/// <summary>
		/// <para>Gets the hash code of this instance.</para>
		/// </summary>
		/// <returns></returns>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		/// <summary>
		/// <para>Indicates whether the values of this instance is invalid, 
		/// i.e. plane is undefined, or any coordinate system is invalid, or dimensions
		/// are too small.</para>
		/// </summary>
		/// <returns>True if this instance is invalid, false otherwise.</returns>
		public bool IsInvalid()
		{
			Vector2d xVector = VecX * DX;
			Vector2d yVector = VecY * DY;
			return xVector.IsInvalid() || yVector.IsInvalid() || PtOrg.IsInvalid();
		}
		/// <summary>
		/// <para>Creates a invalid instance of Quader2d.</para>
		/// </summary>
		/// <returns></returns>
		public static Quader2d NewInvalid()
		{
			return new Quader2d(Point2d.Invalid, Vector2d.Invalid, Vector2d.Invalid, 1, 1);
		}
		/// <summary>
		/// <para>The representation of Quader2d instance in string format.</para>
		/// </summary>
		/// <returns>Point2d instance in string format(format string is <cref name="Point2d.DefaultFormat"/>).</returns>
		public override string ToString()
		{
			return ToString(DefaultFormat);
		}
        /// <summary>
        /// <para>The representation of Quader2d instance in specified string format.</para>
        /// </summary>
        /// <returns>Point2d instance in specified string format.</returns>
        public string ToString(string format)
        {
            StringBuilder str = new StringBuilder();
            str.Append("Quader2d(");
            str.Append(PtOrg.ToString(format) + "," + VecX.ToString(format) + "," + VecY.ToString(format));
            str.Append(",(" + DX.ToString(format) + "," + DY.ToString(format) + ")");
            str.Append(")");
            return str.ToString();
        }
		/// <summary>
		/// <para>Gets number of free sides along y-axis.</para>
		/// </summary>
		/// <returns>Number of free sides along y-axis.</returns>
		public int GetYFree()
		{
			// For flags of 0 or 1 this gives 0 when neither side is free, 1 for the positive side
			// only, -1 for the negative side only, and 2 for both (1 - 1 + 2).
			return FreeYP - FreeYN + (2 * (FreeYP * FreeYN));
		}
		/// <summary>
		/// <para>Gets number of free sides along x-axis.</para>
		/// </summary>
		/// <returns>Number of free sides along x-axis.</returns>
		public int GetXFree()
		{
			// Same encoding as GetYFree: 0 none, 1 positive only, -1 negative only, 2 both, for
			// flags of 0 or 1.
			return FreeXP - FreeXN + (2 * (FreeXP * FreeXN));
		}
		/// <summary>
		/// <para>Helper routine for searchPositions</para>
		/// </summary>
		/// <returns></returns>
		public IEnumerable<QuaderSide> GetFreeSides()
		{
			// Sides are yielded in the order of the enum's underlying values. None and the Z sides
			// are skipped because a 2D quader has no such sides.
			foreach (QuaderSide side in Enum.GetValues(typeof(QuaderSide)))
			{
				switch (side)
				{
					case QuaderSide.None:
					case QuaderSide.NegativeZ:
					case QuaderSide.PositiveZ:
						break;
					default:
						if (IsFree(side))
							yield return side;
						break;
				}
			}
		}

		#region Routines for a 'free' Quader.

		/// <summary>
		/// <para>Finds the side most close to input direction vector.</para>
		/// </summary>
		/// <param name="vec">The direction vector.</param>
		/// <returns>The side most close to input direction vector.</returns>
		public QuaderSide VectorToQuaderSide(Vector2d vec)
		{
			Vector2d vecTest = this.VecX;
			QuaderSide side = QuaderSide.PositiveX;
			// Keeps the side whose axis has the largest dot product with vec. Each comparison is
			// strict, so on a tie the earlier side wins: PositiveX, then NegativeX, PositiveY,
			// NegativeY. A zero vec therefore returns PositiveX. The axes are not normalized, so a
			// longer axis weighs more.
			if (vec.DotProduct(vecTest) < vec.DotProduct(-this.VecX))
			{
				vecTest = -this.VecX;
				side = QuaderSide.NegativeX;
			}
			if (vec.DotProduct(vecTest) < vec.DotProduct(this.VecY))
			{
				vecTest = this.VecY;
				side = QuaderSide.PositiveY;
			}
			if (vec.DotProduct(vecTest) < vec.DotProduct(-this.VecY))
			{
				vecTest = -this.VecY;
				side = QuaderSide.NegativeY;
			}
			return side;
		}
		/// <summary>
		/// <para>Gets the direction vector for the side to which input direction vector is 
		/// most close.</para>
		/// </summary>
		/// <param name="vec">The direction vector.</param>
		/// <returns>The direction vector for the closest side.</returns>
		public Vector2d GetVectorInDirection(Vector2d vec)
		{
			return SideToVector(VectorToQuaderSide(vec));
		}
		/// <summary>
		/// <para>Gets the dimension for the side to which input direction vector is 
		/// most close.</para>
		/// </summary>
		/// <param name="vec">The direction vector</param>
		/// <returns>Geometrical length from origin point of the side to another end.</returns>
		public double GetDimensionInDirection(Vector2d vec)
		{
			return SideToDimension(VectorToQuaderSide(vec));
		}
		/// <summary>
		/// <para>Gets the direction vector corresponding to the specified side.</para>
		/// </summary>
		/// <param name="iSide">The side.</param>
		/// <returns>The direction vector for the specified side.</returns>
		public Vector2d SideToVector(QuaderSide iSide)
		{
			switch (iSide)
			{
				case QuaderSide.NegativeX:
					return -VecX;
				case QuaderSide.PositiveX:
					return VecX;
				case QuaderSide.NegativeY:
					return -VecY;
				case QuaderSide.PositiveY:
					return VecY;
				default:
					// Only the four planar sides have a direction. Any other side yields an
					// invalid vector.
					return Vector2d.Invalid;
			}
		}
		/// <summary>
		/// <para>Sets the dimension in x- or y- direction. 
		/// This method does not consider free space, just dimension along axis.</para>
		/// </summary>
		/// <param name="iSide">The side along which to new dimension will be set.</param>
		/// <param name="dSize">The new dimension along contour.</param>
		public void SetDimensionInSide(QuaderSide iSide, double dSize)
		{
			switch (iSide)
			{
				case QuaderSide.NegativeX:
					DX = dSize;
					break;
				case QuaderSide.PositiveX:
					DX = dSize;
					break;
				case QuaderSide.NegativeY:
					DY = dSize;
					break;
				case QuaderSide.PositiveY:
					DY = dSize;
					break;
			}
		}
		/// <summary>
		/// <para>Gets the dimension along the specified side. 
		/// This method does not consider free space, just dimension along axis.</para>
		/// </summary>
		/// <param name="iSide">The side.</param>
		/// <returns>Dimension in x- or y- direction.</returns>
		public double SideToDimension(QuaderSide iSide)
		{
			switch (iSide)
			{
				case QuaderSide.NegativeX:
					return DX;
				case QuaderSide.PositiveX:
					return DX;
				case QuaderSide.NegativeY:
					return DY;
				case QuaderSide.PositiveY:
					return DY;
				default:
					// Sides without an extent here report 0.
					return 0;
			}
		}
		/// <summary>
		/// <para>Gets the dimension along the specified side. 
		/// This method does not consider free space, just dimension along axis.</para>
		/// </summary>
		/// <param name="side">The side.</param>
		/// <returns>Dimension in x- or y- direction.</returns>
		public double SideToFullDimension(QuaderSide side)
		{
			switch (side)
			{
				case QuaderSide.NegativeX:
					// Extent in model units. For example, DX 3 with a VecX of length 2 gives 6.
					return DX * VecX.Length();
				case QuaderSide.PositiveX:
					return DX * VecX.Length();
				case QuaderSide.NegativeY:
					return DY * VecY.Length();
				case QuaderSide.PositiveY:
					return DY * VecY.Length();
				default:
					return 0;
			}
		}
		/// <summary>
		/// <para>Specifies whether the specified side is free or not.</para>
		/// </summary>
		/// <param name="side">The side.</param>
		/// <returns>Returns whether the side is free or not.</returns>
		public bool IsFree(QuaderSide side)
		{
			bool isFree = false;
			switch (side)
			{
				case QuaderSide.NegativeX:
					isFree = FreeXN != 0;
					break;
				case QuaderSide.PositiveX:
					isFree = FreeXP != 0;
					break;
				case QuaderSide.NegativeY:
					isFree = FreeYN != 0;
					break;
				case QuaderSide.PositiveY:
					isFree = FreeYP != 0;
					break;
			}
			return isFree;
		}

		#endregion

		#region ITransformable2d Members

		/// <summary>
		/// <para>Translates the coordinate system by the specified translation vector.</para>
		/// </summary>
		/// <param name="vecTranslate">The translation vector.</param>
		public void TransformBy(Vector2d vecTranslate) {
			PtOrg += vecTranslate;
		}
		/// <summary>
		/// <para>Transform the coordinate system by the specified input coordinate system.</para>
		/// </summary>
		/// <param name="csTrans">The input matrix with which to transform the current coordinate system.</param>
		public void TransformBy(CoordSys2d csTrans) {
			PtOrg = csTrans.TransformPoint(PtOrg);
			VecX = csTrans.TransformVector(VecX);
			VecY = csTrans.TransformVector(VecY);
		}

		#endregion

        /// <summary>
        /// <para>Modify the coordinate system to have unit vectors as axes, and modify the
        /// dimension values at the same time to keep the dimensions.</para>
        /// </summary>
        public void NormalizeCoordSys()
        {
            // The dimensions must be scaled before the vectors are normalized, because the length
            // is read from the old vectors. For example, VecX of length 2 with DX 3 becomes a unit
            // VecX with DX 6, and the model extent is unchanged.
            DX *= VecX.Length();
            DY *= VecY.Length();
            VecX = VecX.Normalized();
            VecY = VecY.Normalized();
        }
        /// <summary>
		/// <para>Modify the input dimensions to have dimension values as 1 unit.</para>
		/// </summary>
		public void NormalizeDimensions()
		{
			// Moves the extent into the vectors, so the model extent is kept. For example, DX 3
			// turns VecX of length 2 into length 6 with DX 1.
			VecX *= DX;
			VecY *= DY;
			DX = 1;
			DY = 1;
		}
		/// <summary>
		/// <para>Normalize this Quader2d.</para>
		/// </summary>
		/// <remarks>This is the same as calling NormalizeDimensions() and mofifying X,Y vector to be unit vectors.</remarks>
		public void Normalize()
		{
			// Leaves a model extent of exactly 1 by 1 along unit axes, whatever the previous size
			// was.
			DX = 1;
			DY = 1;
			VecX = VecX.Normalized();
			VecY = VecY.Normalized();
		}
		/// <summary>
		/// <para>Shrinks the instance along x- and y-axis for specified distance.</para>
		/// </summary>
		/// <param name="dShrink">Distance to shrink in x- and y- direction.</param>
		public void ShrinkAndNomalize(double dShrink)
		{
            // Normalizing first makes dShrink a model distance. Each side moves inward by dShrink
            // around the fixed centre, so each extent loses twice that. For example, DX 10 with
            // dShrink 1 becomes 8. A shrink larger than half an extent leaves that extent
            // negative.
            NormalizeCoordSys();
			DX -= 2 * dShrink;
			DY -= 2 * dShrink;
		}
		/// <summary>
		/// <para>Gets the PLine for the current instance.</para>
		/// </summary>
		/// <returns>The PLine for the current instance.</returns>
		public PLine AsPLineInXY()
		{
			// The corners lie half an extent either side of the centre. The diagonal from the
			// minimum corner to the maximum corner and the unit axis directions define the
			// rectangle in 3D.
			return PLine.NewRectangle(new LineSeg((PtOrg - 0.5 * DX * VecX - 0.5 * DY * VecY).As3d(),
				(PtOrg + 0.5 * DX * VecX + 0.5 * DY * VecY).As3d()), VecX.As3d().Normalized(), 
				VecY.As3d().Normalized());
		}
		/// <summary>
		/// <para>Indicates whether any point in input point list is inside or on boundary of 
		/// the current instance.</para>
		/// </summary>
		/// <param name="pnts">Input point list to check for containment.</param>
		/// <param name="dTolPointsInOrOnVolume"> </param>
		/// <returns></returns>
		public bool ArePointsInOrOnQuader(List<Point2d> pnts, double dTolPointsInOrOnVolume)
		{
			// A null or empty list yields false.
			if (pnts == null || pnts.Count == 0)
				return false;
			foreach (Point2d pnt in pnts)
			{
				// Each point must lie within half the model extent plus the tolerance on both
				// axes. The first point outside returns false, so true means every point passed.
				Vector2d v = new Vector2d(pnt - PtOrg);
				double dDisp = DX * VecX.Length() * 0.5;
				if (Math.Abs(VecX.Normalized().DotProduct(v)) > dDisp + dTolPointsInOrOnVolume)
				{
					return false;
				}
				dDisp = DY * VecY.Length() * 0.5;
				if (Math.Abs(VecY.Normalized().DotProduct(v)) > dDisp + dTolPointsInOrOnVolume)
				{
					return false;
				}
			}
			return true;
		}
		/// <summary>
		/// <para>Indicates if the current Quader2d instance has intersection with 
		/// input profile after shrinking.</para>
		/// </summary>
		/// <param name="lumpOriginal">Input profile.</param>
		/// <param name="dShrinkStep">Distance to shrink.</param>
		/// <returns>True if profile has intersection with the instance after shrinking.</returns>
		public bool IsFreeFrom2dPlaneProfile(PlaneProfile lumpOriginal, double dShrinkStep)
		{
			// A missing profile counts as free.
			if (lumpOriginal == null)
				return true;
			// Works on a copy so this instance keeps its size.
			Quader2d quaderCopy = this.Clone() as Quader2d;
			// Shrinking by dShrinkStep keeps contact within that distance of the boundary from
			// counting as an intersection.
			quaderCopy.ShrinkAndNomalize(dShrinkStep);
			PLine plineForQuader = quaderCopy.AsPLineInXY();
			// The quader is given in the profile's local system, so it is moved into the profile's
			// coordinates before the test.
			plineForQuader.TransformBy(lumpOriginal.CoordSys);
			if (lumpOriginal.HasIntersectionWith(plineForQuader))
				return false;
			return true;
		}
		/// <summary>
		/// <para>Extends the instance in specified side for specified size.</para>
		/// </summary>
		/// <param name="iSide">The side in which to extend.</param>
		/// <param name="dIncrement">The dimension to extend by.</param>
		/// <param name="bDimensionInQuaderSpace">True if the size is in Quader local
		/// coordinates.</param>
		public void ExtendSide(QuaderSide iSide, double dIncrement, bool bDimensionInQuaderSpace)
		{
			// A negative increment pulls the side inward. A side other than the four planar ones
			// changes nothing.
			double dAccount = dIncrement;
			if (!bDimensionInQuaderSpace)
			{
				// The dimension was in Model coordinates and has to
				// be transformed into Quader coordinates.
				double vecLength = 0;
				if (iSide == QuaderSide.PositiveX || iSide == QuaderSide.NegativeX)
					vecLength = VecX.Length();
				else if (iSide == QuaderSide.PositiveY || iSide == QuaderSide.NegativeY)
					vecLength = VecY.Length();

				// Converts a model distance into axis multiples. For example, 4 model units along
				// a VecX of length 2 gives 2. For a zero-length axis the value is used
				// unconverted.
				if (!Tolerance.IsValueZeroDouble(vecLength))
					dAccount /= vecLength;
			}

			// The centre moves half the increment toward the extended side so the opposite side
			// stays put. For example, DX 4 extended by 2 on PositiveX moves PtOrg by +1 and gives
			// DX 6, and the negative edge stays at -2.
			if (iSide == QuaderSide.PositiveX)
				PtOrg += 0.5 * dAccount * VecX;
			else if (iSide == QuaderSide.NegativeX)
				PtOrg -= 0.5 * dAccount * VecX;
			else if (iSide == QuaderSide.PositiveY)
				PtOrg += 0.5 * dAccount * VecY;
			else if (iSide == QuaderSide.NegativeY)
				PtOrg -= 0.5 * dAccount * VecY;
			DX = DX + (iSide == QuaderSide.PositiveX || iSide == QuaderSide.NegativeX ? dAccount : 0);
			DY = DY + ((iSide == QuaderSide.PositiveY || iSide == QuaderSide.NegativeY) ? dAccount : 0);
		}
        /// <summary>
        /// <para>Gets an extended version of current instance i.e. by specified extension amount and side.</para>
        /// </summary>
        /// <param name="iSide">Side along with extension.</param>
        /// <param name="dExtension">Extension amount</param>
        /// <returns>Extended version of the current instance.</returns>
        public Quader2d GetExtended(QuaderSide iSide, double dExtension)
		{
			// dExtension is a model distance here.
			Quader2d ret = Clone() as Quader2d;
			ret.ExtendSide(iSide, dExtension, false);
			return ret;
		}
        /// <summary>
        /// <para>Extends the current instance along a side to accommodate a point.</para>
        /// </summary>
        /// <param name="iSide">Side along with extension.</param>
        /// <param name="pt">Point to accommodate with extension.</param>
		public void ExtendSide(QuaderSide iSide, Point2d pt)
		{
			double dSize;
			Vector2d vec = SideToVector(iSide); //x direction
			// Project pt onto x direction;
			vec = vec.Normalized();
			// Distance of pt from the centre along the unit outward direction.
			dSize = vec.DotProduct(pt - PtOrg);
			// Subtracting half the model extent leaves the gap from the current side to pt. For
			// example, a half-extent of 3 and a projection of 5 extend by 2. A point inside the
			// rectangle gives a negative gap and pulls the side back to it.
			dSize -= 0.5 * SideToFullDimension(iSide); // full edge length in x direction
			ExtendSide(iSide, dSize, false);
		}
        /// <summary>
        /// <para>Gets an extended version of the current instance which intersects 
        /// only with original profile. </para>
        /// </summary>
        /// <param name="iSide">Side along with extension.</param>
        /// <param name="profOriginal">Original profile cutting which to get the result.</param>
        /// <param name="dInfiniteSize">An infinite size amount for extension.</param>
        /// <param name="dShrinkStep">Amount for shrinking to account for errors.</param>
        /// <returns>Clone of this instant with suitable extension which intersects only with the original profile.</returns>
		public Quader2d GetExtended(QuaderSide iSide, PlaneProfile profOriginal, double dInfiniteSize, double dShrinkStep)
		{
			// inv brings the intersection results back into this quader's coordinates.
			CoordSys inv = profOriginal.CoordSys.Inverse();
			Quader2d quaderInfinite = GetExtended(iSide, dInfiniteSize);
			Vector2d vecDir = SideToVector(iSide).Normalized();
			Double sizeArea = 0.5 * SideToFullDimension(iSide);
			// Safest method: Get the extended quader profile, intersect it with 
			// Original and check the extent.
			#region SafestMethod
			// Shrink temporarily
			Quader2d quaderInfinitePos = quaderInfinite.Clone() as Quader2d;
			// Two copies are shrunk by one and two steps. The difference between their reach gives
			// one step's worth of offset for the extrapolation below.
			quaderInfinitePos.ShrinkAndNomalize(1.0 * dShrinkStep);
			// Derive PLine
			PLine plineForInfiniteQuaderPos = quaderInfinitePos.AsPLineInXY();
			plineForInfiniteQuaderPos.TransformBy(profOriginal.CoordSys);
			// Shrink fully temporarily
			Quader2d quaderInfiniteNeg = quaderInfinite.Clone() as Quader2d;
			quaderInfiniteNeg.ShrinkAndNomalize(2.0 * dShrinkStep);
			// Derive PLine
			PLine plineForInfiniteQuaderNeg = quaderInfiniteNeg.AsPLineInXY();
			plineForInfiniteQuaderNeg.TransformBy(profOriginal.CoordSys);

			PlaneProfile profIntersectionPos = profOriginal.IntersectedWith(plineForInfiniteQuaderPos);
			// If even the slightly shrunk infinite quader misses the profile, nothing limits this
			// side and the fully extended quader is returned.
			if (profIntersectionPos == null || profIntersectionPos.IsNothing()) 
				return quaderInfinite;
			profIntersectionPos.TransformBy(inv);
			LineSeg lsExtent = profIntersectionPos.ExtentInDir(vecDir.As3d());
			// Distance along the side direction from PtOrg to the start point of the intersection
			// extent.
			double dRet = vecDir.DotProduct(lsExtent.PtStart.As2d() - PtOrg);
			double dRetOld = dRet;

			PlaneProfile profIntersectionNeg = profOriginal.IntersectedWith(plineForInfiniteQuaderNeg);
			if (profIntersectionNeg != null && !profIntersectionNeg.IsNothing())
			{
				profIntersectionNeg.TransformBy(inv);
				LineSeg lsMin = profIntersectionNeg.ExtentInDir(vecDir.As3d());
				double dMin = vecDir.DotProduct(lsMin.PtStart.As2d() - PtOrg);
				// Assume min and max are equally distributed about orig.
				dRetOld = dRet - (dMin - dRet);
				if (dRetOld < sizeArea)
					dRetOld = sizeArea;
			}
			// The target point is applied to a clone of this instance, not to the infinite quader,
			// so only this one side grows.
			Point2d retNew = PtOrg + vecDir * dRetOld;
			Quader2d quaderRet = this.Clone() as Quader2d;
			quaderRet.ExtendSide(iSide, retNew);
			return quaderRet;
			#endregion
		}
        /// <summary>
        /// <para>Gets an extended version of the current instance which intersects 
        /// only with original profile. </para>
        /// </summary>
        /// <param name="profOriginal">Original profile cutting which to get the result.</param>
        /// <param name="dInfiniteSize">An infinite size amount for extension.</param>
        /// <param name="dShrinkStep">Amount for shrinking to account for errors.</param>
        /// <returns>Clone of this instant with suitable extension which intersects only with the original profile.</returns>
		public Quader2d GetExtended(PlaneProfile profOriginal, double dInfiniteSize, double dShrinkStep)
		{
			// The sides are extended in sequence and each call starts from the previous result.
			// Later sides therefore grow from the already widened rectangle, and the order affects
			// the outcome.
			return (this.Clone() as Quader2d).
				GetExtended(QuaderSide.PositiveX, profOriginal, dInfiniteSize, dShrinkStep).
				GetExtended(QuaderSide.NegativeX, profOriginal, dInfiniteSize, dShrinkStep).
				GetExtended(QuaderSide.PositiveY, profOriginal, dInfiniteSize, dShrinkStep).
				GetExtended(QuaderSide.NegativeY, profOriginal, dInfiniteSize, dShrinkStep);
		}
		/// <summary>
		/// <para>Gets the envelope of interference of the Quader2d, with the other quader.</para>
		/// </summary>
		/// <param name="quaderOther">The instance of intersecting Quader.</param>
		/// <returns>The envelope for interfering area, or invalid if they do not intersect.</returns>
		public Quader2d GetEnvelopeOfInterference(Quader2d quaderOther)
		{
			if (quaderOther == null)
				return NewInvalid();
			return GetEnvelopeOfInterference(quaderOther.AsPLineInXY());
		}
		/// <summary>
		/// <para>Gets the envelope of interference of the Quader2d, with the other ring.</para>
		/// </summary>
		/// <param name="rngOther2d">The instance of intersecting ring.</param>
		/// <returns>The envelope for interfering area, or invalid if they do not intersect.</returns>
		public Quader2d GetEnvelopeOfInterference(Ring rngOther2d)
		{
			if (rngOther2d == null)
				return NewInvalid();
			return GetEnvelopeOfInterference(rngOther2d.PLine);
		}
		/// <summary>
		/// <para>Gets the envelope of interference of the Quader2d, with the other PLine.</para>
		/// </summary>
		/// <param name="ppOther">The instance of intersecting PLine.</param>
		/// <returns>The envelope for interfering area, or invalid if they do not intersect.</returns>
		public Quader2d GetEnvelopeOfInterference(PLine ppOther)
		{
			if (ppOther == null)
				return NewInvalid();
			// The profile uses identity coordinates, so ppOther is read in the same coordinates as
			// this quader.
			PlaneProfile profSelf = new PlaneProfile(CoordSys.NewIdentity(), 
				new List<PLine>() { AsPLineInXY() });
			PlaneProfile profIntersection = profSelf.IntersectedWith(ppOther);
			if (profIntersection == null || profIntersection.IsNothing())
				return NewInvalid();
			// We can get a good approx. by looking along the edges.
			// Returns an invalid quader if fails.
			// Extent X
			// We can not use VecX as-is.
			// Normalize the vectors X and Y first.
			Vector2d vX = VecX.Normalized();
			Vector2d vY = VecY.Normalized();
			// Project the profIntersection onto it and get the extent along vX.
			LineSeg lsg = profIntersection.ExtentInDir(vX.As3d());
			Vector2d vDelta = new Vector2d(lsg.PtEnd.As2d() - lsg.PtStart.As2d());
			double dInterferingSizeX = Math.Abs(vX.DotProduct(vDelta));
			double dInterferingSizeY = Math.Abs(vY.DotProduct(vDelta));
			Quader2d quaderRet = new Quader2d(lsg.PtStart.As2d() + 0.5 * vDelta,
				vX, vY, dInterferingSizeX, dInterferingSizeY);
			return quaderRet;
		}
		/// <summary>
		/// <para>Indicates whether the current instance has zero dimension in either
		/// x- or y- direction.</para>
		/// </summary>
		/// <param name="dTol">Acceptable tolarance for condition being evaluated.</param>
		/// <returns>True if any dimension is zero.</returns>
		public bool HasZeroDimension(double dTol)
		{
			// Compares the model extents, not the raw DX and DY, with zero.
			return Tolerance.AreValuesEqual(VecX.Length() * DX, 0, dTol) ||
				Tolerance.AreValuesEqual(VecY.Length() * DY, 0, dTol);
		}
		/// <summary>
		/// <para>Gets the point at specified x, y type nodes.</para>
		/// </summary>
		/// <param name="ix">X-coordinate type node.</param>
		/// <param name="iy">Y-coordinate type node.</param>
		/// <returns>The point at specified x, y type nodes.</returns>
		/// <remarks>X-Coordinate type node can take any of the value from
		/// {-1, 0, 1}, value 0 indicating middle, -1 indicating left, and 1 indicating right.
		/// Y-Coordinate type node can take any of the value from
		/// {-1, 0, 1}, value 0 indicating middle, -1 indicating bottom, and 1 indicating top.</remarks>
		public Point2d GetVertex(double ix, double iy)
		{
			// Offsets are halves of the full extent: (1, -1) is a corner and (0, 0) is PtOrg.
			// Fractional values give points between them, for example (0.5, 0) is halfway from the
			// centre to the positive x side.
			return PtOrg + 0.5 * (ix * DX * VecX + iy * DY * VecY);
		}
		/// <summary>
		/// <para>Extends all of its free sides.</para>
		/// </summary>
		public void ExtendFreeSides(double dExtension)
		{
			// dExtension is a model distance. Only sides with a non-zero flag grow. Each call
			// shifts the centre by half, so the opposite side stays fixed and the calling order
			// does not change the result.
			if (this.FreeXN != 0)
				this.ExtendSide(QuaderSide.NegativeX, dExtension, false);
			if (this.FreeXP != 0)
				this.ExtendSide(QuaderSide.PositiveX, dExtension, false);
			if (this.FreeYN != 0)
				this.ExtendSide(QuaderSide.NegativeY, dExtension, false);
			if (this.FreeYP != 0)
				this.ExtendSide(QuaderSide.PositiveY, dExtension, false);
		}
		/// <summary>
		/// <para>Extends all its free sides, except the provided side.</para>
		/// </summary>
		/// <param name="dExtension">Dimension by which to extend.</param>
		/// <param name="iSideNotToExtend">The side which not to extend.</param>
		public void ExtendFreeSides(double dExtension, QuaderSide iSideNotToExtend)
		{
			// Same as ExtendFreeSides, except that the excluded side keeps its position even when
			// it is free.
			if (this.FreeXN != 0 && (iSideNotToExtend != QuaderSide.NegativeX))
				this.ExtendSide(QuaderSide.NegativeX, dExtension, false);
			if (this.FreeXP != 0 && (iSideNotToExtend != QuaderSide.PositiveX))
				this.ExtendSide(QuaderSide.PositiveX, dExtension, false);
			if (this.FreeYN != 0 && (iSideNotToExtend != QuaderSide.NegativeY))
				this.ExtendSide(QuaderSide.NegativeY, dExtension, false);
			if (this.FreeYP != 0 && (iSideNotToExtend != QuaderSide.PositiveY))
				this.ExtendSide(QuaderSide.PositiveY, dExtension, false);
		}
	}
}
