using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace lordaLio.Geometry
{
	[Serializable]
	[Versioning("Diabolo", "2.0.0.2", Tested = true, LastModified = "25Oct2013", Url = "www.vendor.example", Contact = "")]
	/// <summary>
	/// General shape which by default is a rectangular box.
	/// Consists of <see cref="CoordSys"/> and numbers representing the dimensions in 
	/// 3 perpendicular directions. Those numbers do not have to be positive.<p/>
	/// To make searching for specific features simpler, there is an enumeration that allows us to specify a selection of things.<p/>
	/// This enumeration also becomes useful when describing a direction to reduce, extend, etc.<p/>
	/// The enumeration is called <see cref=" QuaderSide"/>.<br/>
	/// It contain the options: 
	/// <list>
	/// <item><see cref=" QuaderSide.NegativeX"/>,</item>
	/// <item><see cref=" QuaderSide.PositiveX"/>,</item>
	/// <item><see cref=" QuaderSide.NegativeY"/>,</item>
	/// <item><see cref=" QuaderSide.PositiveY"/>,</item>
	/// <item><see cref=" QuaderSide.NegativeZ"/> and</item>
	/// <item><see cref=" QuaderSide.PositiveZ"/>.</item>
	/// </list>
	/// <seealso cref="CoordSys"/>
	/// </summary>
	public class Quader : ICloneable, ITransformable
	{
		#region Member variables

		/// <summary>
		/// Containes the format string for formatting members where accurency exceeds the traditional number of decimal places.
		/// </summary>
		public const string DefaultFormat = "G";
		/// <summary>
		/// This is the quader's own copy. Its origin is the box centre, and its axis lengths scale
		/// the three dimensions.
		/// </summary>
		private CoordSys coordSys;
		#endregion //Member variables

		#region Constructor
		/// <summary>
		/// Constructor. Creates a standard Quader that consists of 
		/// no offset, and its dimensions are set to 1.
		/// </summary>
		public Quader() : this(CoordSys.NewIdentity(), 1, 1, 1, 0, 0, 0)
		{
		}

		/// <summary>
		/// Constructor.
		/// Sets all the data for the Quader. <see cref="CoordSys"/>
		/// signifies origin and 3 perpendicular vectors defining the
		/// Quader's dimensions and orientation.
		/// </summary>
		/// <param name="coordSys">The <see cref="CoordSys"/> of the Quader.</param>
		/// <param name="length">Length of X direction in the <see cref="CoordSys"/>.</param>
		/// <param name="width">Length of Y direction in the <see cref="CoordSys"/>.</param>
		/// <param name="height">Length of Z direction in the <see cref="CoordSys"/>.</param>
		public Quader(CoordSys coordSys, double length, double width, double height)
			: this(coordSys, length, width, height, 0, 0, 0)
		{ }

		/// <summary>
		/// Constructor. Sets all the data for the Quader. The <see cref="CoordSys"/> 
		/// denotes the origin. The flags denote all the variable values. For example: 
		/// if the xflag is 1 the origin will shift half the length to the global x.
		/// You can use negative or positive flags. 
		/// </summary>
		/// <param name="coordSysA">The <see cref="CoordSys"/> of the Quader.</param>
		/// <param name="length">Length of X direction in the <see cref="CoordSys"/>.</param>
		/// <param name="width">Length of Y direction in the <see cref="CoordSys"/>.</param>
		/// <param name="height">Length of Z direction in the <see cref="CoordSys"/>.</param>
		/// <param name="xFlag">The flag for the shift in the X direction.</param>
		/// <param name="yFlag">The flag for the shift in the Y direction.</param>
		/// <param name="zFlag">The flag for the shift in the z direction.</param>
		public Quader(CoordSys coordSysA, double length, double width, double height,
			double xFlag, double yFlag, double zFlag)
		{
			// Copying means later changes to the caller's system do not move this quader.
			coordSys = coordSysA.Clone() as CoordSys;
			Vector3d vecX = coordSys.VecX;
			Vector3d vecY = coordSys.VecY;
			Vector3d vecZ = coordSys.VecZ;

			// Each flag moves the centre by that many half dimensions along its axis. Example:
			// length 4, a unit VecX and xFlag 1 move the centre 2 along VecX, so the given origin
			// ends on the negative X face. -1 puts it on the positive X face, and 0 leaves it at
			// the centre. The shift scales with the axis lengths.
			Vector3d ptAdjust = vecX * (xFlag * (length / 2.0))
				+ vecY * (yFlag * (width / 2.0)) + vecZ * (zFlag * (height / 2.0));
			coordSys.PtOrg += ptAdjust;

			// The free flags are not set here and stay 0.
			Length = length;
			Width = width;
			Height = height;

		}
		#endregion //Constructor

		#region Properties

		/// <summary>
		/// A flag indicating that there is possibly free space to the positive 
		/// X side of this quader. 
		/// </summary>
		public int FreeXP { get; set; }

		/// <summary>
		/// A flag indicating that there is possibly free space to the negative 
		/// X side of this quader. 
		/// </summary>
		public int FreeXN { get; set; }

		/// <summary>
		/// A flag indicating that there is possibly free space to the positive 
		/// Y side of this quader.
		/// </summary>
		public int FreeYP { get; set; }

		/// <summary>
		/// A flag indicating that there is possibly free space to the negative 
		/// Y side of this quader.
		/// </summary>
		public int FreeYN { get; set; }

		/// <summary>
		/// A flag indicating that there is possibly free space to the positive 
		/// Z side of this quader.
		/// </summary>
		public int FreeZP { get; set; }

		/// <summary>
		/// A flag indicating that there is possibly free space to the negative 
		/// Z side of this quader.
		/// </summary>
		public int FreeZN { get; set; }

		/// <summary>
		/// Gets or sets the length of the Quader.
		/// </summary>
		/// <value>length.</value>
		public double Length { get; set; }

		/// <summary>
		/// Gets or sets the height of the Quader.
		/// </summary>
		/// <value>height.</value>
		public double Height { get; set; }

		/// <summary>
		/// Gets or sets the Width of the Quader.
		/// </summary>
		/// <value>width.</value>
		public double Width { get; set; }

		/// <summary>
		/// Gets or sets the origin of the <see cref="CoordSys"/> 
		/// of the Quader.
		/// </summary>
		/// <value>PtOrg</value>
		public Point3d PtOrg
		{
			// PtOrg is the centre of the box. Setting it moves the box without resizing it.
			get { return coordSys.PtOrg; }
			set { coordSys.PtOrg = value; }
		}

		/// <summary>
		/// Gets or sets the X Vector of the <see cref="CoordSys"/> of 
		/// the Quader.
		/// </summary>
		/// <value>VecX</value>
		public Vector3d VecX
		{
			// The world extent along X is Length times the length of this vector, so changing that
			// length resizes the box.
			get { return coordSys.VecX; }
			set { coordSys.VecX = value; }
		}

		/// <summary>
		/// Gets or sets the Y Vector of the <see cref="CoordSys"/> 
		/// of the Quader.
		/// </summary>
		/// <value>VecY</value>
		public Vector3d VecY
		{
			get { return coordSys.VecY; }
			set { coordSys.VecY = value; }
		}

		/// <summary>
		/// Gets or sets the VecZ For the <see cref="CoordSys"/> of the Quader.
		/// </summary>
		/// <value>VecZ</value>
		public Vector3d VecZ
		{
			get { return coordSys.VecZ; }
			set { coordSys.VecZ = value; }
		}

		/// <summary>
		/// Get the <see cref="CoordSys"/> of the Quader.
		/// </summary>
		/// <value><see cref="CoordSys"/></value>
		public CoordSys CoordSys
		{
			// This returns the live system, not a copy, so changes made through it change this
			// quader.
			get { return coordSys; }
		}

		#endregion //Properties

		#region Methods

		/// <summary>
		/// Determines whether at least one of the measurements of this quader is zero.
		/// </summary>
		/// <returns>True if at least one of the values of height, width or length are zero, false otherwise.</returns>
		public bool HasZeroDimension()
		{
			// Values are checked in axis units with the point tolerance. A negative dimension does
			// not count as zero.
			return Tolerance.IsValueZero(Length, Tolerance.ComparisonType.Point) ||
				   Tolerance.IsValueZero(Width, Tolerance.ComparisonType.Point) ||
				   Tolerance.IsValueZero(Height, Tolerance.ComparisonType.Point);
		}

		/// <summary>
		/// Determines whether the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>.
		/// </summary>
		/// <remarks>
		/// Two quaders are regarded as equal if all their dimensions are the same as are the three flags.
		/// If for example the quaders have flags XPZNY then this is treated as the same as quaders with the same dimensions
		/// and flags NZYPX as they are both examples of a Quader with one flag in each of the three dimensions.
		/// Of course a quader with the same dimensions but a different <see cref="CoordSys"/> will mot be regarded
		/// as equal as it is positioned (or oriented) differently.
		/// </remarks>
		/// <param name="obj">The <see cref="T:System.Object"/> to compare with the current <see cref="T:System.Object"/>.</param>
		/// <returns>
		/// true if the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>; otherwise, false.
		/// </returns>
		public override bool Equals(object obj)
		{
			return Equals(obj, Tolerance.TheGlobal);
		}

		/// <summary>
		/// Determines whether the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>.
		/// </summary>
		/// <param name="obj">The <see cref="T:System.Object"/> to compare with the current <see cref="T:System.Object"/>.</param>
		/// <param name="tol">The <see cref="Tolerance"/> to use when comparing.</param>
		/// <returns>
		/// true if the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>; otherwise, false.
		/// </returns>
		public bool Equals(object obj, Tolerance tol)
		{
			Quader qdr = obj as Quader;
			if (qdr == null)
			{
				return false;
			}

			// The coordinate system comparison covers origin and axes, so a moved or turned box is
			// not equal.
			if (!coordSys.Equals(qdr.coordSys, tol))
			{
				return false;
			}

			if (!Tolerance.AreValuesEqual(Length, qdr.Length, tol, Tolerance.ComparisonType.Point) ||
				!Tolerance.AreValuesEqual(Width, qdr.Width, tol, Tolerance.ComparisonType.Point) ||
				!Tolerance.AreValuesEqual(Height, qdr.Height, tol, Tolerance.ComparisonType.Point))
			{
				return false;
			}

			// The free flags are compared per axis through the packed codes. With 0/1 flags each
			// combination has its own code, so this matches the flags side by side.
			if (GetXFree() != qdr.GetXFree() || GetYFree() != qdr.GetYFree() || GetZFree() != qdr.GetZFree())
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Equals operator.
		/// </summary>
		/// <param name="entry1">One <see cref="Quader"/>.</param>
		/// <param name="entry2">Another <see cref="Quader"/></param>
		/// <returns>True if equal, otherwise false.</returns>
		public static bool operator ==(Quader entry1, Quader entry2)
		{
			// The casts to object keep the null checks from calling this operator again.
			if ((object)entry1 == null && (object)entry2 == null)
			{
				return true;
			}
			if ((object)entry1 == null || (object)entry2 == null)
			{
				return false;
			}
			return entry1.Equals(entry2);
		}

		/// <summary>
		/// Non Equals operator.
		/// </summary>
		/// <param name="entry1">One <see cref="Quader"/>.</param>
		/// <param name="entry2">Another <see cref="Quader"/></param>
		/// <returns>True if not equal, otherwise false.</returns>
		public static bool operator !=(Quader entry1, Quader entry2)
		{
			return !(entry1 == entry2);
		}

		/// <summary>
		/// Gets the hash code.
		/// </summary>
		/// <returns>The hash code of the object.</returns>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>
		/// Determines if the Quader is invalid.
		/// </summary>
		/// <returns>
		/// True if the Quader is invalid, otherwise false.
		/// </returns>
		public bool IsInvalid()
		{
			Vector3d vxTest = VecX * Length;
			Vector3d vyTest = VecY * Width;
			Vector3d vzTest = VecZ * Height;
			return (vxTest.IsInvalid() || vyTest.IsInvalid() ||
					 vzTest.IsInvalid() || PtOrg.IsInvalid());
		}

		/// <summary>
		/// To the string.
		/// </summary>
		/// <returns>The string converted representation of the class.</returns>
		public override string ToString()
		{
			return ToString(DefaultFormat);
		}

		/// <summary>
		/// Format the string.
		/// </summary>
		/// <param name="format">The format.</param>
		/// <returns>
		/// A string representation of this <see cref="T:lordaLio.Geometry.Quader"/> using the specified format.
		/// </returns>
		public string ToString(string format)
		{
			StringBuilder s = new StringBuilder();
			s.Append("Quader(");
			s.Append(coordSys.ToString(format));
			s.Append(",(" + Length.ToString(format) + "," + Width.ToString(format)
				+ "," + Height.ToString(format) + ")");
			// These are the packed per-axis codes, not the six flags.
			s.Append(",(" + GetXFree().ToString() + "," + GetYFree().ToString()
				+ "," + GetZFree().ToString() + ")");
			s.Append(")");
			return s.ToString();
		}

		/// <summary>
		/// Gets the length of the Y Free.
		/// </summary>
		/// <returns>size</returns>
		public int GetYFree()
		{
			// Both flags of an axis are packed into one code. With 0/1 flags: neither gives 0,
			// only positive gives 1, only negative gives -1, and both give 1 - 1 + 2 = 2. GetXFree
			// and GetZFree use the same code.
			return FreeYP - FreeYN + 2 * (FreeYP * FreeYN);
		}

		/// <summary>
		/// Gets the length of the Z Free.
		/// </summary>
		/// <returns>size</returns>
		public int GetZFree()
		{
			return FreeZP - FreeZN + 2 * (FreeZP * FreeZN);
		}

		/// <summary>
		/// Gets the length of the X Free.
		/// </summary>
		/// <returns>size</returns>
		public int GetXFree()
		{
			return FreeXP - FreeXN + 2 * (FreeXP * FreeXN);
		}

		/// <summary>
		/// Indicates what side of this Quader a given vector is closest to.
		/// </summary>
		/// <param name="vec">The Vector</param>
		/// <returns>The QuaderSide.</returns>
		public QuaderSide VectorToQuaderSide(Vector3d vec)
		{
			Vector3d vecMax = VecX;
			QuaderSide side = QuaderSide.PositiveX;
			// This picks the axis direction with the largest dot product. The strict < keeps the
			// earlier candidate on a tie, in the order +X, -X, +Y, -Y, +Z, -Z, so a zero vector
			// gives PositiveX. Raw dot products are compared, so a longer axis vector weighs more.
			if (vec.DotProduct(vecMax) < vec.DotProduct(-VecX))
			{
				vecMax = -VecX;
				side = QuaderSide.NegativeX;
			}
			if (vec.DotProduct(vecMax) < vec.DotProduct(VecY))
			{
				vecMax = VecY;
				side = QuaderSide.PositiveY;
			}
			if (vec.DotProduct(vecMax) < vec.DotProduct(-VecY))
			{
				vecMax = -VecY;
				side = QuaderSide.NegativeY;
			}
			if (vec.DotProduct(vecMax) < vec.DotProduct(VecZ))
			{
				vecMax = VecZ;
				side = QuaderSide.PositiveZ;
			}
			if (vec.DotProduct(vecMax) < vec.DotProduct(-VecZ))
			{
				side = QuaderSide.NegativeZ;
			}

			return side;
		}

		/// <summary>
		/// Indicates what side of this Quader a given vector is 
		/// closest to only over the vectors Y, -Y, Z and -Z.
		/// </summary>
		/// <param name="vec">The vector.</param>
		/// <returns>
		/// To Quader side
		/// </returns>
		public QuaderSide VectorToQuaderSide4(Vector3d vec)
		{
			Vector3d vecMax = VecY;
			QuaderSide side = QuaderSide.PositiveY;
			// X is left out. With perpendicular axes, a vector along X gives 0 for all four
			// candidates and so returns PositiveY.
			if (vec.DotProduct(vecMax) < vec.DotProduct(-VecY))
			{
				vecMax = -VecY;
				side = QuaderSide.NegativeY;
			}
			if (vec.DotProduct(vecMax) < vec.DotProduct(VecZ))
			{
				vecMax = VecZ;
				side = QuaderSide.PositiveZ;
			}
			if (vec.DotProduct(vecMax) < vec.DotProduct(-VecZ))
			{
				side = QuaderSide.NegativeZ;
			}
			return side;
		}

		/// <summary>
		/// Gets a vector of the <see cref="CoordSys"/> of this Quader 
		/// that best matches the given vector.
		/// </summary>
		/// <param name="vec">The vector.</param>
		/// <returns>
		/// vector.
		/// </returns>
		public Vector3d GetVectorInDirection(Vector3d vec)
		{
			return SideToVector(VectorToQuaderSide(vec));
		}

		/// <summary>
		/// Gets vector in direction.
		/// </summary>
		/// <param name="vec">The vector.</param>
		/// <returns>
		/// vector
		/// </returns>
		public Vector3d GetVectorInDirection4(Vector3d vec)
		{
			return SideToVector(VectorToQuaderSide4(vec));
		}

		/// <summary>
		/// Gets the dimension of the <see cref="CoordSys"/> of 
		/// this Quader that best matches the given vector.
		/// </summary>
		/// <param name="vec">The vector.</param>
		/// <returns>
		/// Dimension.
		/// </returns>
		public double GetDimensionInDirection(Vector3d vec)
		{
			return SideToDimension(VectorToQuaderSide(vec));
		}

		/// <summary>
		/// Gets the full dimension of the <see cref="CoordSys"/> of 
		/// this Quader that best matches the given vector.
		/// </summary>
		/// <param name="vec">The vector.</param>
		/// <returns>
		/// Full dimension.
		/// </returns>
		public double GetFullDimensionInDirection(Vector3d vec)
		{
			return SideToFullDimension(VectorToQuaderSide(vec));
		}

		/// <summary>
		/// Indicates what the Vector is corresponding 
		/// to the selected <see cref="QuaderSide"/>.<br/>
		/// Note: only one side can be passed in.
		/// </summary>
		/// <param name="side">Select one of these sides.</param>
		/// <returns>VectorD which is closest to the given side.</returns>
		public Vector3d SideToVector(QuaderSide side)
		{
			switch (side)
			{
				case QuaderSide.NegativeX: return -VecX;
				case QuaderSide.PositiveX: return VecX;
				case QuaderSide.NegativeY: return -VecY;
				case QuaderSide.PositiveY: return VecY;
				case QuaderSide.NegativeZ: return -VecZ;
				case QuaderSide.PositiveZ: return VecZ;
				// None and All give WorldX, which is not an axis of this quader.
				default: return Vector3d.WorldX;
			}
		}

		/// <summary>
		/// Indicates what the dimension is that corresponds 
		/// to the selected <see cref="QuaderSide"/>.<br/>
		/// Note: only one side can be passed in.
		/// </summary>
		/// <param name="side">Select one of these sides.</param>
		/// <returns>
		/// Dimension, based on the dimensions of this Quader, 
		/// that relates to the selected side.
		/// </returns>
		public double SideToDimension(QuaderSide side)
		{
			switch (side)
			{
				case QuaderSide.NegativeX: return Length;
				case QuaderSide.PositiveX: return Length;
				case QuaderSide.NegativeY: return Width;
				case QuaderSide.PositiveY: return Width;
				case QuaderSide.NegativeZ: return Height;
				case QuaderSide.PositiveZ: return Height;
				// None and All give 0.
				default: return 0;
			}
		}

		/// <summary>
		/// Indicates what the Full dimension is that corresponds 
		/// to the selected <see cref="QuaderSide"/>.<br/>
		/// Note: only one side can be passed in.
		/// </summary>
		/// <param name="side">Select one of these sides.</param>
		/// <returns>
		/// Dimension, based on the Full dimensions of this <see cref="Quader"/>, 
		/// that relates to the selected side.
		/// </returns>
		public double SideToFullDimension(QuaderSide side)
		{
			switch (side)
			{
				// This is the dimension in world units. Example: Length 3 with a VecX of length 2
				// gives 6.
				case QuaderSide.NegativeX: return Length * coordSys.VecX.Length();
				case QuaderSide.PositiveX: return Length * coordSys.VecX.Length();
				case QuaderSide.NegativeY: return Width * coordSys.VecY.Length();
				case QuaderSide.PositiveY: return Width * coordSys.VecY.Length();
				case QuaderSide.NegativeZ: return Height * coordSys.VecZ.Length();
				case QuaderSide.PositiveZ: return Height * coordSys.VecZ.Length();
				default: return 0;
			}
		}

		#region [DEPRECATED] SideToVector3d
		/// <summary>
		/// [DEPRECATED] Convert the side of the Quader to three vectors
		/// </summary>
		/// <remarks>Note: The Axis not corresponding to the given side
		/// only represent the perpendicular vectors</remarks>
		/// <param name="side">The side of the given Quader.</param>
		/// <param name="xVec">The old x direction for the quader 
		/// will become the +Z  for the new Quader face.</param>
		/// <param name="yVec">The old y direction for the quader 
		/// becomes the +X for the new Quader face.</param>
		/// <param name="zVec">The old z direction for the quader 
		/// becomes the +Y for the new Quader face.</param>
		[Obsolete("SideToVector3d is obsolete, use GetFaceVectors instead")]
		public void SideToVector3d(QuaderSide side, out Vector3d xVec, out Vector3d yVec, out Vector3d zVec)
		{
			// The vector X is the outside normal
			xVec = Vector3d.WorldX;
			switch (side)
			{
				case QuaderSide.NegativeX: xVec = -VecX; break;
				case QuaderSide.PositiveX: xVec = VecX; break;
				case QuaderSide.NegativeY: xVec = -VecY; break;
				case QuaderSide.PositiveY: xVec = VecY; break;
				case QuaderSide.NegativeZ: xVec = -VecZ; break;
				case QuaderSide.PositiveZ: xVec = VecZ; break;
			}

			// The vector Y points in the given direction
			yVec = Vector3d.WorldY;
			switch (side)
			{
				case QuaderSide.NegativeX: yVec = -VecY; break;
				case QuaderSide.PositiveX: yVec = VecY; break;
				case QuaderSide.NegativeY: yVec = -VecZ; break;
				case QuaderSide.PositiveY: yVec = VecZ; break;
				case QuaderSide.NegativeZ: yVec = -VecX; break;
				case QuaderSide.PositiveZ: yVec = VecX; break;
			}

			// The vector Z completes the left hand order
			zVec = Vector3d.WorldZ;
			switch (side)
			{
				case QuaderSide.NegativeX: zVec = VecZ; break;
				case QuaderSide.PositiveX: zVec = VecZ; break;
				case QuaderSide.NegativeY: zVec = VecX; break;
				case QuaderSide.PositiveY: zVec = VecX; break;
				case QuaderSide.NegativeZ: zVec = VecY; break;
				case QuaderSide.PositiveZ: zVec = VecY; break;
			}
		}
		#endregion

		/// <summary>
		/// Gets the face <see cref="CoordSys"/>.
		/// </summary>
		/// <param name="side">The <see cref="QuaderSide"/> of the <see cref="Quader"/> to be returned.</param>
		/// <returns>The face's coordinate system.</returns>
		/// <remarks>This does not support the None or All Quader sides.</remarks>
		public CoordSys GetFaceCoordSys(QuaderSide side)
		{
			Vector3d vecX, vecY, vecZ;
			Point3d pt;
			this.GetFaceVectors(side, out pt, out vecX, out vecY, out vecZ);

			return new CoordSys(pt, vecX, vecY, vecZ);
		}

		/// <summary>
		/// Gets the height, width and length of the <see cref="CoordSys"/> of the given
		/// <see cref="QuaderSide"/>.		/// </summary>
		/// <param name="side">The <see cref="QuaderSide"/> to get the dimensions for.</param>
		/// <param name="length">The output length in the X direction of its coordinate system.</param>
		/// <param name="width">The output length in the Y direction of its coordinate system.</param>
		/// <param name="height">The output length in the Z direction of its coordinate system.</param>
		/// <returns>True if a value has been returned for each of the 3 dimensions, false otherwise.</returns>
		/// <remarks>No information exists for <see cref="QuaderSide.None"/> or <see cref="QuaderSide.All"/> so these cause this method to return false.</remarks>
		public bool GetFaceDimensions(QuaderSide side, out double length, out double width, out double height)
		{
			length = 0; width = 0; height = 0;
			switch (side)
			{
				case QuaderSide.PositiveZ:
				case QuaderSide.NegativeZ:
					width = Width;
					height = Height;
					length = Length;
					return true;

				// For the Y faces, face X is VecX and face Y is ±VecZ. Width therefore takes
				// Height, and height, the depth along the normal, takes Width.
				case QuaderSide.PositiveY:
				case QuaderSide.NegativeY:
					width = Height;
					height = Width;
					length = Length;
					return true;

				// For the X faces, face X is ±VecY and face Y is VecZ, and Length becomes the
				// depth.
				case QuaderSide.PositiveX:
				case QuaderSide.NegativeX:
					width = Height;
					height = Length;
					length = Width;
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// Gets the origin and vectors for the given <see cref="QuaderSide"/>.
		/// </summary>
		/// <param name="side">The <see cref="QuaderSide"/> to get the vectors for.</param>
		/// <param name="point">The output origin position in space of the given <see cref="QuaderSide"/>.</param>
		/// <param name="vecX">The output length direction of the given <see cref="QuaderSide"/>.</param>
		/// <param name="vecY">The output width direction of the given <see cref="QuaderSide"/>.</param>
		/// <param name="vecZ">The output direction that is perpendicular to the given side.</param>
		/// <returns>True if data was found for the given <see cref="QuaderSide"/>, false otherwise.</returns>
		/// <remarks>
		/// There is no meaningful data for <see cref="QuaderSide.None"/> or <see cref="QuaderSide.All"/>
		/// hence these will always return false.
		/// </remarks>
		public bool GetFaceVectors(QuaderSide side, out Point3d point, out Vector3d vecX, out Vector3d vecY, out Vector3d vecZ)
		{
			#region Set initial guesses, some will be overwritten below
			// None and All return false and leave all four outputs Invalid.
			vecX = Vector3d.Invalid;
			vecY = Vector3d.Invalid;
			vecZ = Vector3d.Invalid;
			point = Point3d.Invalid;
			#endregion //Set initial guesses, some will be overwritten below


			#region Determine the vectors and point values for each side
			// Each face system has its origin at a corner of the face. Face X and Y run along its
			// edges for the lengths given by GetFaceDimensions, and face Z is the outward normal.
			// Every triple is a cyclic or doubly negated form of (VecX, VecY, VecZ), so each face
			// keeps the quader's handedness. Example: PositiveX starts at vertex (+1,-1,-1) with X
			// = VecY and Y = VecZ.
			switch (side)
			{
				case QuaderSide.PositiveZ:
					vecY = VecY;
					vecZ = VecZ;
					vecX = VecX;
					point = PtOrg - 0.5 * VecX * Length;
					point = point + 0.5 * (VecZ * Height - VecY * Width);
					break;
				case QuaderSide.PositiveY:
					vecY = -VecZ;
					vecZ = VecY;
					vecX = VecX;
					point = PtOrg - 0.5 * VecX * Length;
					point = point + 0.5 * (VecZ * Height + VecY * Width);
					break;
				case QuaderSide.NegativeZ:
					vecY = -VecY;
					vecZ = -VecZ;
					vecX = VecX;
					point = PtOrg - 0.5 * VecX * Length;
					point = point + 0.5 * (-VecZ * Height + VecY * Width);
					break;
				case QuaderSide.NegativeY:
					vecY = VecZ;
					vecZ = -VecY;
					vecX = VecX;
					point = PtOrg - 0.5 * VecX * Length;
					point = point + 0.5 * (-VecZ * Height - VecY * Width);
					break;
				case QuaderSide.PositiveX:
					vecY = VecZ;
					vecZ = VecX;
					vecX = VecY;
					point = PtOrg + 0.5 * VecX * Length;
					point = point + 0.5 * (-VecZ * Height - VecY * Width);
					break;
				case QuaderSide.NegativeX:
					vecY = VecZ;
					vecZ = -VecX;
					vecX = -VecY;
					point = PtOrg - 0.5 * VecX * Length;
					point = point + 0.5 * (-VecZ * Height + VecY * Width);
					break;
				default:
					return false;
			}
			#endregion //Determine the vectors and point values for each side


			return true;
		}

		/// <summary>
		/// Gets a <see cref="PLine"/> representing the given Face of this <see cref="Quader"/>.
		/// </summary>
		/// <param name="side">The <see cref="QuaderSide"/> to get the outline for.</param>
		/// <returns>The outline of the chosen face.</returns>
		public PLine GetFacePLine(QuaderSide side)
		{
			double dLength, dWidth, dHeight;
			// The dimensions are checked first because None and All have no face. GetFaceCoordSys
			// would otherwise build a system from Invalid vectors.
			if (!GetFaceDimensions(side, out dLength, out dWidth, out dHeight))
			{
				return null;
			}
			CoordSys cs = GetFaceCoordSys(side);
			// The plane normal is the unit outward normal. The corners go along face X and then
			// across face Y, which is counter-clockwise seen from outside when the axes are
			// right-handed.
			PLine plRet = new PLine(GetPlaneVector(cs.VecZ, cs.VecX, cs.VecY));
			plRet.AddVertex(cs.PtOrg);
			plRet.AddVertex(cs.PtOrg + dLength * cs.VecX);
			plRet.AddVertex(cs.PtOrg + dLength * cs.VecX + dWidth * cs.VecY);
			plRet.AddVertex(cs.PtOrg + dWidth * cs.VecY);
			plRet.Close();

			return plRet;
		}

		/// <summary>
		/// Gets the normal for the outside face of the given Quader Side.
		/// </summary>
		/// <param name="side">Side of the Quader</param>
		/// <returns>Normal for a given side.</returns>
		public Vector3d GetFaceNormal(QuaderSide side)
		{
			CoordSys cs = GetFaceCoordSys(side);
			// This is of unit length and on the outward side, whatever the axis lengths or
			// handedness.
			return GetPlaneVector(cs.VecZ, cs.VecX, cs.VecY);
		}

		/// <summary>
		/// Indicates wether a side is free or not.
		/// </summary>
		/// <param name="side">Side to Check.</param>
		/// <returns>True if it is free to be possibly 
		/// modified, otherwise false.</returns>
		public bool IsFree(QuaderSide side)
		{
			bool isFree = false;
			switch (side)
			{
				case QuaderSide.NegativeX: isFree = FreeXN != 0; break;
				case QuaderSide.PositiveX: isFree = FreeXP != 0; break;
				case QuaderSide.NegativeY: isFree = FreeYN != 0; break;
				case QuaderSide.PositiveY: isFree = FreeYP != 0; break;
				case QuaderSide.NegativeZ: isFree = FreeZN != 0; break;
				case QuaderSide.PositiveZ: isFree = FreeZP != 0; break;
			}
			return isFree;
		}

		/// <summary>
		/// Sets a given side to the chosen free value.
		/// </summary>
		/// <param name="side">Side of this quader you want to Set.</param>
		/// <param name="free">Set it to free or not free.</param>
		public void SetFree(QuaderSide side, int free)
		{
			switch (side)
			{
				case QuaderSide.NegativeX: FreeXN = free; break;
				case QuaderSide.PositiveX: FreeXP = free; break;
				case QuaderSide.NegativeY: FreeYN = free; break;
				case QuaderSide.PositiveY: FreeYP = free; break;
				case QuaderSide.NegativeZ: FreeZN = free; break;
				case QuaderSide.PositiveZ: FreeZP = free; break;
			}
		}

		/// <summary>
		/// Extends the quader in the specified direction.<br/>
		/// Note: Extension value can be negative to compensate
		/// for a metric pull.
		/// </summary>
		/// <param name="iSide">The sides.</param>
		/// <param name="dIncrement">The increment.</param>
		/// <param name="bDimensionInQuaderSpace">if set to <c>true</c> [b dimension in quader space].</param>
		public void ExtendSide(QuaderSide iSide, double dIncrement,
			bool bDimensionInQuaderSpace)
		{
			double dExtension = dIncrement;

			// if the dimension is not in quader space it has to be convered to
			// quader space.
			if (!bDimensionInQuaderSpace)
			{
				double dNormalizeAmount = 0;
				if ((iSide == QuaderSide.PositiveX)
					|| (iSide == QuaderSide.NegativeX))
				{
					// A world distance is divided by the axis length to get quader units. Example:
					// a VecX of length 2 and an increment of 2 world units gives 1, so Length
					// grows by 1 and the box grows by 2 world units.
					dNormalizeAmount = VecX.Length();
				}
				else if ((iSide == QuaderSide.PositiveY)
					|| (iSide == QuaderSide.NegativeY))
				{
					dNormalizeAmount = VecY.Length();
				}
				else if ((iSide == QuaderSide.PositiveZ)
					|| (iSide == QuaderSide.NegativeZ))
				{
					dNormalizeAmount = VecZ.Length();
				}
				// A zero-length axis leaves the increment undivided, and so do None and All.
				if (!Tolerance.IsValueZeroDouble(dNormalizeAmount))
				{
					dExtension = dExtension / dNormalizeAmount;
				}
			}

			// Adjust the Origin to make it grow in the correct dimension.
			if (iSide == QuaderSide.PositiveX)
			{
				// Moving the centre by half the extension toward the side keeps the opposite face
				// in place. Example with a unit VecX: Length 4 extended on PositiveX by 2 moves
				// the centre by 1 and gives Length 6. The negative X face stays 2 behind the old
				// centre, which is 3 behind the new one.
				PtOrg = PtOrg + 0.5 * dExtension * VecX;
			}
			else if (iSide == QuaderSide.NegativeX)
			{
				PtOrg = PtOrg - 0.5 * dExtension * VecX;
			}
			else if (iSide == QuaderSide.PositiveY)
			{
				PtOrg = PtOrg + 0.5 * dExtension * VecY;
			}
			else if (iSide == QuaderSide.NegativeY)
			{
				PtOrg = PtOrg - 0.5 * dExtension * VecY;
			}
			else if (iSide == QuaderSide.PositiveZ)
			{
				PtOrg = PtOrg + 0.5 * dExtension * VecZ;
			}
			else if (iSide == QuaderSide.NegativeZ)
			{
				PtOrg = PtOrg - 0.5 * dExtension * VecZ;
			}

			// For None or All no branch matches, so neither the origin nor the dimensions change.
			// A negative extension shrinks the box and can make the dimension negative.
			Length =
					Length +
					((((iSide == QuaderSide.PositiveX) || (iSide == QuaderSide.NegativeX)) ? dExtension : 0));
			Width =
				Width + ((((iSide == QuaderSide.PositiveY) || (iSide == QuaderSide.NegativeY)) ? dExtension : 0));
			Height =
				Height +
				((((iSide == QuaderSide.PositiveZ) || (iSide == QuaderSide.NegativeZ)) ? dExtension : 0));
		}

		/// <summary>
		/// Extends the free sides.
		/// </summary>
		/// <param name="dExtension">The extension.</param>
		public void ExtendFreeSides(double dExtension)
		{
			if (FreeXN != 0)
			{
				// The extension is in world units. Each free side gets the full amount, so with
				// both X sides free an extension of 1 grows the box by 2 along X. Each call moves
				// only its own face, so the order does not matter.
				ExtendSide(QuaderSide.NegativeX, dExtension, false);
			}
			if (FreeXP != 0)
			{
				ExtendSide(QuaderSide.PositiveX, dExtension, false);
			}
			if (FreeYN != 0)
			{
				ExtendSide(QuaderSide.NegativeY, dExtension, false);
			}
			if (FreeYP != 0)
			{
				ExtendSide(QuaderSide.PositiveY, dExtension, false);
			}
			if (FreeZN != 0)
			{
				ExtendSide(QuaderSide.NegativeZ, dExtension, false);
			}
			if (FreeZP != 0)
			{
				ExtendSide(QuaderSide.PositiveZ, dExtension, false);
			}
		}

		/// <summary>
		/// Extends the free sides.
		/// </summary>
		/// <param name="dExtension">The extension.</param>
		/// <param name="iSideNotToExtend">The side not to extend.</param>
		public void ExtendFreeSides(double dExtension, QuaderSide iSideNotToExtend)
		{
			// The excluded side is skipped even when it is free.
			if (FreeXN != 0 && iSideNotToExtend != QuaderSide.NegativeX)
			{
				ExtendSide(QuaderSide.NegativeX, dExtension, false);
			}
			if (FreeXP != 0 && iSideNotToExtend != QuaderSide.PositiveX)
			{
				ExtendSide(QuaderSide.PositiveX, dExtension, false);
			}
			if (FreeYN != 0 && iSideNotToExtend != QuaderSide.NegativeY)
			{
				ExtendSide(QuaderSide.NegativeY, dExtension, false);
			}
			if (FreeYP != 0 && iSideNotToExtend != QuaderSide.PositiveY)
			{
				ExtendSide(QuaderSide.PositiveY, dExtension, false);
			}
			if (FreeZN != 0 && iSideNotToExtend != QuaderSide.NegativeZ)
			{
				ExtendSide(QuaderSide.NegativeZ, dExtension, false);
			}
			if (FreeZP != 0 && iSideNotToExtend != QuaderSide.PositiveZ)
			{
				ExtendSide(QuaderSide.PositiveZ, dExtension, false);
			}
		}

		/// <summary>
		/// Switches the vectors/free sides if reqired to make the quader right handed.
		/// </summary>
		/// <returns>A new quader that is right handed or a clone of this quader if it was already right handed (<seealso cref="Quader.Clone()"/>.</returns>
		public Quader MakeRightHanded()
		{
			Vector3d dvThird = VecZ;
			// A negative triple product means the axes are left-handed. Swapping X and Y, together
			// with Length, Width and their flags, turns them right-handed. A new quader is
			// returned in both branches.
			if (dvThird.DotProduct(VecX.CrossProduct(VecY)) < 0)
			{
				Quader qderNew =
					ChangeVectors(VecY, VecX, VecZ);
				return qderNew;
			}
			else
			{
				Quader qderRet = Clone() as Quader;
				return qderRet;
			}
		}

		/// <summary>
		/// Switches the vectors/free sides so that the old Y vector becomes the new X vector and
		/// the old minus X becomes the new Y vector.<br/>
		/// This will only change the vectors if they are equal length.<br/>
		/// Note: This could result in a left handed quader.
		/// </summary>
		/// <returns>a new quader with the vectors altered.</returns>
		public Quader Rotate()
		{
			// The new X is -VecY, taking Width and the Y flags swapped; the new Y is the old X.
			// For perpendicular axes (-Y, X, Z) is a quarter turn about Z and keeps the
			// handedness.
			Quader qderNew =
				ChangeVectors(-VecY, VecX, VecZ);
			return qderNew;
		}

		/// <summary>
		/// Changes the quaders vectors/flags to make the new Z 
		/// be aligned to the given vector.
		/// </summary>
		/// <param name="vecZ">The vector to align the new Z to.</param>
		/// <returns>a new quader</returns>
		public Quader AlignZVectorTo(Vector3d vecZ)
		{
			Vector3d dvNewW = Vector3d.Invalid;
			// Only a target parallel to one of the current axes selects a new X. Any other target
			// leaves it Invalid.
			if (vecZ.IsParallelTo(VecX))
			{
				dvNewW = VecY;
			}
			else if (vecZ.IsParallelTo(VecY))
			{
				dvNewW = VecX;
			}
			else if (vecZ.IsParallelTo(VecZ))
			{
				dvNewW = VecX;
			}
			// Y = Z × X makes the new (X, Y, Z) right-handed.
			Vector3d dvNewV = vecZ.CrossProduct(dvNewW);
			Quader qderNew =
				ChangeVectors(dvNewW, dvNewV, vecZ);
			return qderNew;
		}

		/// <summary>
		/// Changes the quaders vectors/flags to make the new Z and X be 
		/// aligned to the given vector.
		/// </summary>
		/// <param name="vecZ">The vector to align the new Z to.</param>
		/// <param name="vecX">the vector to align the new X to.</param>
		/// <returns>
		/// A new quader whos vector/flags have been changed to 
		/// make the new Z and X be aligned as required.
		/// </returns>
		public Quader AlignZAndXVectorTo(Vector3d vecZ, Vector3d vecX)
		{
			// Z × X gives a Y perpendicular to both in right-handed order. ChangeVectors then
			// snaps each direction to an old axis within about 25.8 degrees.
			Vector3d dvNewV = vecZ.CrossProduct(vecX);
			Quader qderNew = ChangeVectors(vecX, dvNewV, vecZ);
			return qderNew;
		}

		/// <summary>
		/// Changes the vectors.
		/// </summary>
		/// <param name="vecX">The vector x.</param>
		/// <param name="vecY">The vector y.</param>
		/// <param name="vecZ">The vector z.</param>
		/// <returns></returns>
		Quader ChangeVectors(Vector3d vecX,
			Vector3d vecY, Vector3d vecZ)
		{
			Vector3d dvOldX = VecX;
			Vector3d dvOldY = VecY;
			Vector3d dvOldZ = VecZ;
			int iFreeXN = FreeXN;
			int iFreeXP = FreeXP;
			int iFreeYN = FreeYN;
			int iFreeYP = FreeYP;
			int iFreeZN = FreeZN;
			int iFreeZP = FreeZP;
			double dLength = Length;
			double dWidth = Width;
			double dHeight = Height;

			// Only the directions of the inputs matter. The new quader is built from the matching
			// old axis vectors, so the axis lengths, and with them the world size, carry over.
			vecX.Normalize();
			vecY.Normalize();
			vecZ.Normalize();

			double dOldXLength = VecX.Length();
			double dOldYLength = VecY.Length();
			double dOldZLength = VecZ.Length();
			// The inputs were normalized, so each dot product is the old axis length times the
			// cosine of the angle between them. Comparing with 0.9 times that length accepts an
			// old axis within about 25.8 degrees. Matches are tried in the order +X, -X, +Y, -Y,
			// +Z, -Z and the first one wins. If none matches, the old X axis, Length and X flags
			// copied above are kept.
			if (vecX.DotProduct(VecX) > 0.9 * dOldXLength)
			{
				dvOldX = VecX;
				dLength = Length;
				iFreeXN = FreeXN;
				iFreeXP = FreeXP;
			}
			else if (vecX.DotProduct(-VecX) > 0.9 * dOldXLength)
			{
				// A reversed axis swaps the roles of its two sides. What was free on the old
				// positive X side becomes the negative side of the new X.
				dvOldX = -VecX;
				dLength = Length;
				iFreeXN = FreeXP;
				iFreeXP = FreeXN;
			}
			else if (vecX.DotProduct(VecY) > 0.9 * dOldYLength)
			{
				dvOldX = VecY;
				dLength = Width;
				iFreeXN = FreeYN;
				iFreeXP = FreeYP;
			}
			else if (vecX.DotProduct(-VecY) > 0.9 * dOldYLength)
			{
				dvOldX = -VecY;
				dLength = Width;
				iFreeXN = FreeYP;
				iFreeXP = FreeYN;
			}
			else if (vecX.DotProduct(VecZ) > 0.9 * dOldZLength)
			{
				dvOldX = VecZ;
				dLength = Height;
				iFreeXN = FreeZN;
				iFreeXP = FreeZP;
			}
			else if (vecX.DotProduct(-VecZ) > 0.9 * dOldZLength)
			{
				dvOldX = -VecZ;
				dLength = Height;
				iFreeXN = FreeZP;
				iFreeXP = FreeZN;
			}

			if (vecY.DotProduct(VecX) > 0.9 * dOldXLength)
			{
				dvOldY = VecX;
				dWidth = Length;
				iFreeYN = FreeXN;
				iFreeYP = FreeXP;
			}
			else if (vecY.DotProduct(-VecX) > 0.9 * dOldXLength)
			{
				dvOldY = -VecX;
				dWidth = Length;
				iFreeYN = FreeXP;
				iFreeYP = FreeXN;
			}
			else if (vecY.DotProduct(VecY) > 0.9 * dOldYLength)
			{
				dvOldY = VecY;
				dWidth = Width;
				iFreeYN = FreeYN;
				iFreeYP = FreeYP;
			}
			else if (vecY.DotProduct(-VecY) > 0.9 * dOldYLength)
			{
				dvOldY = -VecY;
				dWidth = Width;
				iFreeYN = FreeYP;
				iFreeYP = FreeYN;
			}
			else if (vecY.DotProduct(VecZ) > 0.9 * dOldZLength)
			{
				dvOldY = VecZ;
				dWidth = Height;
				iFreeYN = FreeZN;
				iFreeYP = FreeZP;
			}
			else if (vecY.DotProduct(-VecZ) > 0.9 * dOldZLength)
			{
				dvOldY = -VecZ;
				dWidth = Height;
				iFreeYN = FreeZP;
				iFreeYP = FreeZN;
			}

			if (vecZ.DotProduct(VecX) > 0.9 * dOldXLength)
			{
				dvOldZ = VecX;
				dHeight = Length;
				iFreeZN = FreeXN;
				iFreeZP = FreeXP;
			}
			else if (vecZ.DotProduct(-VecX) > 0.9 * dOldXLength)
			{
				dvOldZ = -VecX;
				dHeight = Length;
				iFreeZN = FreeXP;
				iFreeZP = FreeXN;
			}
			else if (vecZ.DotProduct(VecY) > 0.9 * dOldYLength)
			{
				dvOldZ = VecY;
				dHeight = Width;
				iFreeZN = FreeYN;
				iFreeZP = FreeYP;
			}
			else if (vecZ.DotProduct(-VecY) > 0.9 * dOldYLength)
			{
				dvOldZ = -VecY;
				dHeight = Width;
				iFreeZN = FreeYP;
				iFreeZP = FreeYN;
			}
			else if (vecZ.DotProduct(VecZ) > 0.9 * dOldZLength)
			{
				dvOldZ = VecZ;
				dHeight = Height;
				iFreeZN = FreeZN;
				iFreeZP = FreeZP;
			}
			else if (vecZ.DotProduct(-VecZ) > 0.9 * dOldZLength)
			{
				dvOldZ = -VecZ;
				dHeight = Height;
				iFreeZN = FreeZP;
				iFreeZP = FreeZN;
			}

			// PtOrg is the centre of the box. Reordering and negating the axes together with their
			// dimensions and flags therefore describes the same box, and the origin does not move.
			Quader qderNew = new Quader(new CoordSys(PtOrg, dvOldX, dvOldY, dvOldZ)
		  , dLength, dWidth, dHeight);
			qderNew.FreeXN = iFreeXN;
			qderNew.FreeXP = iFreeXP;
			qderNew.FreeYN = iFreeYN;
			qderNew.FreeYP = iFreeYP;
			qderNew.FreeZN = iFreeZN;
			qderNew.FreeZP = iFreeZP;
			return qderNew;
		}

		#region ITransformable Members

		/// <summary>
		/// Translates the quader by the given vector.
		/// </summary>
		/// <param name="vecTranslate">The translation vector.</param>
		public void TransformBy(Vector3d vecTranslate)
		{
			coordSys.TransformBy(vecTranslate);
		}

		/// <summary>
		/// Transforms the quader by the given <see cref="CoordSys"/>.
		/// </summary>
		/// <param name="csTrans">The transformation.</param>
		public void TransformBy(CoordSys csTrans)
		{
			coordSys.TransformBy(csTrans);
		}

		#endregion

		/// <summary>
		/// Works out if 2 quaders intersect and if they do it trims the free sides 
		/// in the given directions back to the point at which they intersect.
		/// This method does not alter the free sides of either quaders. If no intersection
		/// is found then no free sides will be trimmed and false will be returned.
		/// </summary>
		/// <param name="qdrOther">The other quader.</param>
		/// <param name="sidesToReduce">A <see cref="I:IEnumerable&lt;QuaderSide&gt;"/> indicating
		/// which free sides to reduce.</param>
		/// <returns>True if an intersection was found, false otherwise.</returns>
		public bool ReduceGivenDirectionsToIntersection(Quader qdrOther, IEnumerable<QuaderSide> sidesToReduce)
		{
			// Check the input
			if (sidesToReduce.Any() == false)
			{
				// Done. Nothing to reduce.
				return true;
			}

			// The segments to check for intersections, get the path which borders the intersection area
			List<LineSeg> segsCheck = qdrOther.GetEdgeLineSegments().ToList();
			// segsCheck first keeps the parts of the other quader's edges that lie inside this
			// one, then gains the parts of this quader's edges that lie inside the other. Together
			// their end points bound the overlap. An empty sidesToReduce has already returned true
			// above, without any overlap test.
			RemoveLineSegmentPartsExternalToQuader(segsCheck);
			// Add any of the other quaders segments inside this one
			List<LineSeg> segs = GetEdgeLineSegments().ToList();
			qdrOther.RemoveLineSegmentPartsExternalToQuader(segs);
			segsCheck.AddRange(segs);

			// If no points of interest, there is no intersection or overlap, return false.
			if (segsCheck.Count == 0)
			{
				return false;
			}

			// Go through each side to try and reduce
			foreach (QuaderSide sideReduce in sidesToReduce)
			{
				// vecSide points toward the side being reduced and keeps the axis length;
				// vecNormal is the unit outward normal of that face. segsCheck is not rebuilt
				// after an ExtendSide call. Later sides are measured against the overlap found
				// before any change, but use the origin and size left by earlier sides.
				Vector3d vecSide = SideToVector(sideReduce);
				Vector3d vecNormal = GetFaceNormal(sideReduce);
				// The plane built next goes through the face opposite sideReduce and uses the
				// normal of sideReduce, which points into the box there. Heights above it are
				// measured from the face that stays fixed.
				double dHalfThickness = 0.5 * SideToDimension(sideReduce);

				// Create the plane representing this side.
				Plane pln = new Plane(PtOrg - dHalfThickness * vecSide, vecNormal);
				// Get the projection of the thickness in the direction of the normal to calc how far to extend by
				double dCurrentNormalDotThickness = vecNormal.DotProduct(dHalfThickness * 2.0 * vecSide);

				// The peek above the plane is how far the other quader goes in the normal direction of the plane.
				// Get all the points beyond this plane and extend to it.
				double dPeek = GetPeekAbovePlane(pln, segsCheck);

				// Avoid silly results if the two quaders cover each other
				if (Tolerance.IsValueZero(dPeek))
				{
					//No Intersection !
					return false;
				}
				// dPeek is the highest overlap point above the fixed face, and the other term is
				// the box's current depth along the normal, so a negative value pulls the side
				// back. Example with aligned unit axes: depth 10 and overlap reaching 6 gives -4,
				// which leaves a depth of 6. The zero-peek exit above can return while sides
				// handled in earlier passes are already changed.
				double dReduce = dPeek - dCurrentNormalDotThickness;

				// Avoid perpendicularity issue and don't bother with 0 value extension
				if (!Tolerance.IsValueZero(dReduce) && !vecSide.IsPerpendicularTo(vecNormal))
				{
					// Dividing by the cosine between the axis and the normal turns a distance
					// along the normal into one along the axis. ExtendSide is then told the value
					// is in world units, so it also divides by the axis length.
					vecSide.Normalize();
					double dProjectionOfThickness = vecSide.DotProduct(vecNormal);
					dReduce /= dProjectionOfThickness;

					//Extend
					ExtendSide(sideReduce, dReduce, false);
				}
			}

			// Got there, so there is an intersection
			return true;
		}

		/// <summary>
		/// Works out how to reduce a quader along the given directions 
		/// to maximise its coverage of another quader while removing 
		/// the overlap.This uses the given quader dimensions as the 
		/// lower limit for reducing a quader's dimensions in a given direction.
		/// </summary>
		/// <param name="qdrOther">The quader to overlap to remove.</param>
		/// <param name="sidesToReduce">The sides along which we can reduce.</param>
		/// <returns>True if the quader was reduced, false if nothing happened</returns>
		public bool ReduceGivenDirectionsToRemoveOverlapButKeepCoverage(Quader qdrOther, IEnumerable<QuaderSide> sidesToReduce)
		{
			double dLowerLimit = 0;
			// A limit of 0 lets a side shrink until the box's depth in that direction reaches
			// zero. The result is true when at least one side changed.
			return ReduceGivenDirectionsToRemoveOverlapButKeepCoverage(qdrOther, sidesToReduce, dLowerLimit).Any();
		}

		/// <summary>
		/// Works out how to reduce a quader along the given directions 
		/// to maximise its coverage of another quader while removing 
		/// the overlap.
		/// </summary>
		/// <param name="qdrOther">The quader to overlap to remove.</param>
		/// <param name="sidesToReduce">The sides along which we can reduce.</param>
		/// <param name="dLowerLimitToReduceDimensionTo">A lower limit in Quader dimensions to reduce in a given direction.</param>
		/// <returns>
		/// The free sides that got reduced in dimension.
		/// </returns>
		public IEnumerable<QuaderSide> ReduceGivenDirectionsToRemoveOverlapButKeepCoverage(Quader qdrOther, IEnumerable<QuaderSide> sidesToReduce, double dLowerLimitToReduceDimensionTo)
		{
			// Check the input
			if (sidesToReduce.Any() == false)
			{
				// Done. Nothing to reduce.
				return Enumerable.Empty<QuaderSide>();
			}

			// Get all the segments part of this quader which are not part of the other.
			// These are the lines we need to check for overlap and try to resolve while retaining coverage.
			dLowerLimitToReduceDimensionTo = Math.Max(0.0, dLowerLimitToReduceDimensionTo);
			// This keeps the edges of this quader minus their parts inside the other, which is the
			// part of this box the other does not cover; the reduced box must still reach it. A
			// negative lower limit has already been raised to zero.
			List<LineSeg> segsCheck = GetEdgeLineSegments().ToList();
			qdrOther.RemoveLineSegmentPartsInternalToQuader(segsCheck);
			List<QuaderSide> reducedSides = new List<QuaderSide>(6);

			// Go through each side to try to expand along
			foreach (QuaderSide sideReduce in sidesToReduce)
			{
				// segsCheck is computed once before the loop. Each side is measured against the
				// uncovered part of the original box, while the plane and depth use the origin and
				// size as changed by earlier sides.
				Vector3d vecSide = SideToVector(sideReduce);
				Vector3d vecNormal = GetFaceNormal(sideReduce);
				double dThickness = SideToDimension(sideReduce);
				// ptOp lies on the face opposite sideReduce. That face stays fixed while
				// sideReduce moves.
				Point3d ptOp = PtOrg - 0.5 * dThickness * vecSide;

				// Create the plane representing this side.
				Plane pln = new Plane(ptOp, vecNormal);
				// Get the projection of the thickness in the direction of the normal to calc how far to extend by
				double dCurrentNormalDotThickness = vecNormal.DotProduct(dThickness * vecSide);

				// The peek above the plane is how far the other quader goes in the normal direction of the plane.
				// Get all the points beyond this plane and extend to it.
				double dExtend = GetPeekAbovePlane(pln, segsCheck) - dCurrentNormalDotThickness;

				// Avoid perpendicularity issue and don't bother with 0 value extension
				if (!Tolerance.IsValueZero(dExtend) && !vecSide.IsPerpendicularTo(vecNormal))
				{
					vecSide.Normalize();
					double dProjectionOfThickness = vecSide.DotProduct(vecNormal);
					dExtend /= dProjectionOfThickness;

					// Make sure its not going to end up negative in thickness.
					// We dont mind if this side side is already negative but we dont want to make it worse than it was originally.
					// We dont care about it any part is negative but not the whole thing.
					if (dCurrentNormalDotThickness > dLowerLimitToReduceDimensionTo && !Tolerance.AreValuesEqual(dCurrentNormalDotThickness, dExtend))
					{
						// The clamp stops the depth falling below the lower limit. Example with
						// aligned unit axes: depth 10, limit 2 and a computed -9 become -8, which
						// leaves 2. A box whose depth is already at or below the limit is not
						// clamped.
						double dSmallestPossibleExtension = dLowerLimitToReduceDimensionTo - dCurrentNormalDotThickness;
						if (dExtend < dSmallestPossibleExtension)
						{
							dExtend = dSmallestPossibleExtension;
						}
					}

					// Extend
					if (!Tolerance.IsValueZero(dExtend))
					{
						ExtendSide(sideReduce, dExtend, false);
						// Only sides that actually changed are reported. The list can be empty.
						reducedSides.Add(sideReduce);
					}
				}
			}
			return reducedSides;
		}

		/// <summary>
		/// Gets the vertex based on x,y,z coodinates (-,-,-),(-,+,-),(+,+,-),(+,-,-),(-,-,+),(-,+,+),(+,+,+),(+,-,+).
		/// </summary>
		/// <param name="ix">negative -1 or possitive 1 value for counting in the X direction.</param>
		/// <param name="iy">negative -1 or possitive 1 value for counting in the Y direction.</param>
		/// <param name="iz">negative -1 or possitive 1 value for counting in the Z direction.</param>
		/// <returns>Vertex</returns>
		public Point3d GetVertex(int ix, int iy, int iz)
		{
			// Example: (1,-1,1) lies half Length along VecX, half Width against VecY and half
			// Height along VecZ from the centre. A 0 in place of ±1 gives a point on the middle
			// plane of that axis.
			return PtOrg + 0.5 * (ix * Length * VecX + iy * Width * VecY + iz * Height * VecZ);
		}

		/// <summary>
		/// Gets the edge based on the <see cref="QuaderEdge"/> given.
		/// </summary>
		/// <param name="eEdge">The edge to get the <see cref="LineSeg"/> representation of.</param>
		/// <returns>The <see cref="LineSeg"/> representation of the <see cref="QuaderEdge"/> given.</returns>
		/// <remarks>
		/// Note: the start and end points for each edge are as follows:
		/// <br/>
		/// XYNN - (-1,-1,-1) to (1,-1,-1).<br/>
		/// XYNP - (-1,-1, 1) to (1,-1, 1).<br/>
		/// XYPN - (-1, 1,-1) to (1, 1,-1).<br/>
		/// XYPP - (-1, 1, 1) to (1, 1, 1).<br/>
		/// YZNN - (-1,-1,-1) to (-1,1,-1).<br/>
		/// YZNP - (1,-1,-1) to (1,1,-1).<br/>
		/// YZPN - (-1,-1,1) to (-1,1,1).<br/>
		/// YZPP - (1,-1,1) to (1,1,1).<br/>
		/// ZXNN - (-1,-1,-1) to (-1,-1,1).<br/>
		/// ZXNP - (-1,1,-1) to (-1,1,1).<br/>
		/// ZXPN - (1,-1,-1) to (1,-1,1).<br/>
		/// ZXPP - (1,1,-1) to (1,1,1).<br/>
		/// </remarks>
		public LineSeg GetEdge(QuaderEdge eEdge)
		{
			switch (eEdge)
			{
				case QuaderEdge.kXYNZN:
					return new LineSeg(GetVertex(-1, -1, -1), GetVertex(1, -1, -1));
				case QuaderEdge.kXYNZP:
					return new LineSeg(GetVertex(-1, -1, 1), GetVertex(1, -1, 1));
				case QuaderEdge.kXYPZN:
					return new LineSeg(GetVertex(-1, 1, -1), GetVertex(1, 1, -1));
				case QuaderEdge.kXYPZP:
					return new LineSeg(GetVertex(-1, 1, 1), GetVertex(1, 1, 1));
				case QuaderEdge.kYZNXN:
					return new LineSeg(GetVertex(-1, -1, -1), GetVertex(-1, 1, -1));
				case QuaderEdge.kYZNXP:
					return new LineSeg(GetVertex(1, -1, -1), GetVertex(1, 1, -1));
				case QuaderEdge.kYZPXN:
					return new LineSeg(GetVertex(-1, -1, 1), GetVertex(-1, 1, 1));
				case QuaderEdge.kYZPXP:
					return new LineSeg(GetVertex(1, -1, 1), GetVertex(1, 1, 1));
				case QuaderEdge.kZXNYN:
					return new LineSeg(GetVertex(-1, -1, -1), GetVertex(-1, -1, 1));
				case QuaderEdge.kZXNYP:
					return new LineSeg(GetVertex(-1, 1, -1), GetVertex(-1, 1, 1));
				case QuaderEdge.kZXPYN:
					return new LineSeg(GetVertex(1, -1, -1), GetVertex(1, -1, 1));
				case QuaderEdge.kZXPYP:
					return new LineSeg(GetVertex(1, 1, -1), GetVertex(1, 1, 1));
			}

			// Last and any other value give null.
			return null;
		}

		/// <summary>
		/// Get the faces from a <see cref="QuaderEdge"/>.
		/// </summary>
		/// <param name="eEdge">The edge of the quader that faces must be found for.</param>
		/// <param name="eSide1">Out: the first side adjacent to the given edge.</param>
		/// <param name="eSide2">Out: the second side adjacent to the given edge.</param>
		/// <remarks>
		/// Note: the start and end points for each edge are as follows:
		/// <br/>
		/// XYNN - (-1,-1,-1) to (1,-1,-1).<br/>
		/// XYNP - (-1,-1, 1) to (1,-1, 1).<br/>
		/// XYPN - (-1, 1,-1) to (1, 1,-1).<br/>
		/// XYPP - (-1, 1, 1) to (1, 1, 1).<br/>
		/// YZNN - (-1,-1,-1) to (-1,1,-1).<br/>
		/// YZNP - (1,-1,-1) to (1,1,-1).<br/>
		/// YZPN - (-1,-1,1) to (-1,1,1).<br/>
		/// YZPP - (1,-1,1) to (1,1,1).<br/>
		/// ZXNN - (-1,-1,-1) to (-1,-1,1).<br/>
		/// ZXNP - (-1,1,-1) to (-1,1,1).<br/>
		/// ZXPN - (1,-1,-1) to (1,-1,1).<br/>
		/// ZXPP - (1,1,-1) to (1,1,1).<br/>
		/// </remarks>
		public void GetFacesFromEdge(QuaderEdge eEdge, out QuaderSide eSide1, out QuaderSide eSide2)
		{
			eSide1 = QuaderSide.None;
			eSide2 = QuaderSide.None;
			// The two faces are the ones whose signs appear in the edge name; kXYNZN, for example,
			// gives NegativeY and NegativeZ. Any other value leaves both None.
			switch (eEdge)
			{
				case QuaderEdge.kXYNZN:
					eSide1 = QuaderSide.NegativeY;
					eSide2 = QuaderSide.NegativeZ;
					break;
				case QuaderEdge.kXYNZP:
					eSide1 = QuaderSide.NegativeY;
					eSide2 = QuaderSide.PositiveZ;
					break;
				case QuaderEdge.kXYPZN:
					eSide1 = QuaderSide.PositiveY;
					eSide2 = QuaderSide.NegativeZ;
					break;
				case QuaderEdge.kXYPZP:
					eSide1 = QuaderSide.PositiveY;
					eSide2 = QuaderSide.PositiveZ;
					break;
				case QuaderEdge.kYZNXN:
					eSide1 = QuaderSide.NegativeZ;
					eSide2 = QuaderSide.NegativeX;
					break;
				case QuaderEdge.kYZNXP:
					eSide1 = QuaderSide.NegativeZ;
					eSide2 = QuaderSide.PositiveX;
					break;
				case QuaderEdge.kYZPXN:
					eSide1 = QuaderSide.PositiveZ;
					eSide2 = QuaderSide.NegativeX;
					break;
				case QuaderEdge.kYZPXP:
					eSide1 = QuaderSide.PositiveZ;
					eSide2 = QuaderSide.PositiveX;
					break;
				case QuaderEdge.kZXNYN:
					eSide1 = QuaderSide.NegativeX;
					eSide2 = QuaderSide.NegativeY;
					break;
				case QuaderEdge.kZXNYP:
					eSide1 = QuaderSide.NegativeX;
					eSide2 = QuaderSide.PositiveY;
					break;
				case QuaderEdge.kZXPYN:
					eSide1 = QuaderSide.PositiveX;
					eSide2 = QuaderSide.NegativeY;
					break;
				case QuaderEdge.kZXPYP:
					eSide1 = QuaderSide.PositiveX;
					eSide2 = QuaderSide.PositiveY;
					break;
				default:
					break;
			}
		}

		#region Enum QuaderEdge
		/// <summary>
		/// Enumeration representing each edge of a quader.
		/// <para/>
		/// XYNN = edge along the X direction with -Y and -Z.<br/>
		/// XYNP = edge along the X direction with -Y and +Z.<br/>
		/// XYPN = edge along the X direction with +Y and -Z.<br/>
		/// XYPP = edge along the X direction with +Y and +Z.<br/>
		/// YZNN = edge along the Y direction with -Z and -X.<br/>
		/// YZNP = edge along the Y direction with -Z and +X.<br/>
		/// YZPN = edge along the Y direction with +Z and -X.<br/>
		/// YZPP = edge along the Y direction with +Z and +X.<br/>
		/// ZXNN = edge along the Z direction with -X and -Y.<br/>
		/// ZXNP = edge along the Z direction with -X and +Y.<br/>
		/// ZXPN = edge along the Z direction with +X and -Y.<br/>
		/// ZXPP = edge along the Z direction with +X and +Y.<br/>
		/// Last = marks the end/total number of edges.
		/// </summary>
		/// <remarks>
		/// XYNN refers to the edge of the Quader which is on the bottom in the X direction and one the left in the Y direction.
		/// The vertices for the edges are defined as so:
		/// (-1,-1,-1) to (1,-1,-1) = XYNN.
		/// (-1,-1,1) to (1,-1,1) = XYNP.
		/// (-1,1,-1) to (1,1,-1) = XYPN.
		/// (-1,1,1) to (1,1,1) = XYPP.
		/// (-1,-1,-1) to (-1,1,-1) = YZNN.
		/// (1,-1,-1) to (1,1,-1) = YZNP.
		/// (-1,-1,1) to (-1,1,1) = YZPN.
		/// (1,-1,1) to (1,1,1) = YZPP.
		/// (-1,-1,-1) to (-1,-1,1) = ZXNN.
		/// (-1,1,-1) to (-1,1,1) = ZXNP.
		/// (1,-1,-1) to (1,-1,1) = ZXPN.
		/// (1,1,-1) to (1,1,1) = ZXPP.
		/// </remarks>
		public enum QuaderEdge : int
		{
			///<summary>XYNN</summary>
			kXYNZN = 0,
			///<summary>XYNP</summary>
			kXYNZP = 1,
			///<summary>XYPN</summary>
			kXYPZN = 2,
			///<summary>XYPP</summary>
			kXYPZP = 3,
			///<summary>YZNN</summary>
			kYZNXN = 4,
			///<summary>YZNP</summary>
			kYZNXP = 5,
			///<summary>YZPN</summary>
			kYZPXN = 6,
			///<summary>YZPP</summary>
			kYZPXP = 7,
			///<summary>ZXNN</summary>
			kZXNYN = 8,
			///<summary>ZXNP</summary>
			kZXNYP = 9,
			///<summary>ZXPN</summary>
			kZXPYN = 10,
			///<summary>ZXPP</summary>
			kZXPYP = 11,
			///<summary>Last object marking its size.</summary>
			Last = 12
		};
		#endregion

		/// <summary>
		/// Normalizes the <see cref="CoordSys"/> to the length of the Dimensions.<br/>
		/// Example: if the <see cref="CoordSys"/> has a VecX = 2, and the Length
		/// is set to 2, the quader will be stretched to 4 units.
		/// </summary>
		public void NormalizeCoordSys()
		{
			CoordSys cs = coordSys;
			// The axis lengths are read before coordSys.Normalize(), after which they would be 1.
			// Example: a VecX of length 2 and Length 3 give Length 6 along a unit VecX, so the
			// world size is unchanged.
			Length *= cs.VecX.Length();
			Width *= cs.VecY.Length();
			Height *= cs.VecZ.Length();
			coordSys.Normalize();
		}

		/// <summary>
		/// Normalizes the dimensions to the length of the <see cref="CoordSys"/>.<br/>
		/// Example: if the <see cref="CoordSys"/> has a VecX = 2, and the Length
		/// is set to 2, the dimensions are normalized from 2 to 1.
		/// </summary>
		public void NormalizeDimensions()
		{
			CoordSys cs = coordSys;
			// cs is the same object as coordSys, so the axes are scaled in place before the
			// dimensions are reset to 1. Example: Length 3 and a VecX of length 2 give a VecX of
			// length 6 and Length 1.
			cs.VecX *= Length;
			cs.VecY *= Width;
			cs.VecZ *= Height;

			Length = 1;
			Width = 1;
			Height = 1;
		}

		/// <summary>
		/// Normalizes the <see cref="CoordSys"/> as well as the dimenions.<br/>
		/// This operation sets all values to one.
		/// </summary>
		public void Normalize()
		{
			// The size is discarded: the box ends up one unit along each unit axis, whatever it
			// was before.
			Length = 1; Width = 1; Height = 1;
			coordSys.Normalize();
		}

		#region ICloneable Members

		/// <summary>
		/// Returns a copy of this <see cref="Quader"/>
		/// </summary>
		/// <returns>a copy of this Quader.</returns>
		public object Clone()
		{
			// The constructor copies this CoordSys again and leaves the free flags at 0, so the
			// flags are copied afterwards.
			Quader qd = new Quader(
			  new CoordSys(PtOrg, VecX, VecY, VecZ)
			  , Length, Width, Height);
			qd.FreeXN = FreeXN;
			qd.FreeXP = FreeXP;
			qd.FreeYN = FreeYN;
			qd.FreeYP = FreeYP;
			qd.FreeZN = FreeZN;
			qd.FreeZP = FreeZP;

			return qd;
		}

		#endregion

		#region Body

		/// <summary>
		/// Creates a simple body from the properties of this Quader.
		/// </summary>
		/// <returns>SimpleBody</returns>
		public SimpleBody CreateBody()
		{
			SimpleBody body = new SimpleBody(this.coordSys,
													  Length,
													  Width,
													  Height);

			return body;
		}

		#endregion

		#region [DEPRECATED] GetIntersectPoint
		/// <summary>
		/// [DEPRECATED] Returns an array of points on this quader that intersect the given body.
		/// </summary>
		/// <param name="body">The body being sent in.</param>
		/// <param name="vector">The vector being sent in.</param>
		/// <returns>
		/// An array of points that intersect along the given bodies and directional 
		/// vector of the <see cref="Quader"/>.
		/// </returns>
		[Obsolete("The name of this method is misleading. Also tolerance and dimensions are not correctly used.")]
		public Point3d[] GetIntersectPoint(SimpleBody body, Vector3d vector)
		{
			//the given side
			QuaderSide side = this.VectorToQuaderSide(vector);
			//get the coordinate system of the given side
			CoordSys cys = this.GetFaceCoordSys(side);
			//create a plane corresponding to the given side
			Plane plane = new Plane(cys.PtOrg, cys.VecZ);

			//check which points of body are on this plane
			List<Point3d> lstPoints = new List<Point3d>();
			foreach (Point3d point in body.GetPoints())
			{
				// Use only the boolean Equals not the Equals(object,Tolerancs) as it returns true if invalid
				Tolerance tol = new Tolerance();
				// The on-plane test uses a fixed 0.001 point tolerance, not the global one.
				tol.EqualPoint = 0.001;
				if (plane.ClosestPointTo(point).Equals(point, tol))
				{
					double dLength;
					double dWidth;
					double dHeight;
					this.GetFaceDimensions(side, out dLength, out dWidth, out dHeight);
					// Since the point is on the plane and within the length use the distances to check if its in the depth or height
					if (Math.Round(Math.Abs(cys.VecY.DotProduct(PtOrg - point)), 3, MidpointRounding.AwayFromZero) <= Math.Round(dWidth / 2.0, 3, MidpointRounding.AwayFromZero))
					{
						if (Math.Round(Math.Abs(cys.VecZ.DotProduct(PtOrg - point)), 3, MidpointRounding.AwayFromZero) <= Math.Round(dHeight / 2.0, 3, MidpointRounding.AwayFromZero))
						{
							// Contains uses Equals, so a point already collected is not added
							// twice.
							if (!lstPoints.Contains(point))
							{
								lstPoints.Add(point);
							}
						}
					}
				}
			}
			return lstPoints.ToArray();
		}
		#endregion

		/// <summary>
		/// Gets the free sides.
		/// </summary>
		/// <returns>
		/// Collection of <see cref="QuaderSide"/>.<br/>
		/// Note: does not contain <see cref="QuaderSide.None"/>.
		/// </returns>
		public IEnumerable<QuaderSide> GetFreeSides()
		{
			// Go throught the enum values
			foreach (QuaderSide value in Enum.GetValues(typeof(QuaderSide)))
			{
				// Ignore None
				if (value == QuaderSide.None)
				{
					continue;
				}
				// Return the other free values
				if (IsFree(value))
				{
					// This is an iterator, so the flags are read when it is enumerated, not when
					// it is called. All is never yielded because IsFree returns false for it.
					// Sides come in the order of the enum values.
					yield return value;
				}
			}
		}

		/// <summary>
		/// Removes or trims the <see cref="LineSeg"/> in the collection that lies external to this quader.
		/// </summary>
		/// <param name="segs">The collection of <see cref="LineSeg"/> to reduce or remove.</param>
		/// <remarks>This method does not expect the <see cref="LineSeg"/>'s to be in <see cref="Quader"/> coordinates as we are 
		/// using a world logic test here. It is assumed they are in world coordinates however so have the intended effect.</remarks>
		public void RemoveLineSegmentPartsExternalToQuader(IList<LineSeg> segs)
		{
			// If nothing in collection, nothing to process, so just return
			if (segs.Count == 0)
			{
				return;
			}

			// Get a collection of planes which represent the outside surfacves of this Quader.
			List<Plane> planes = this.GetPlanesWithOuterNormal().ToList();

			// Go through all planes and remove with each run of each plane
			for (int iSegIndex = segs.Count - 1; iSegIndex >= 0; --iSegIndex)
			{
				// Looping backward lets RemoveAt drop an entry without shifting the ones still to
				// visit.
				LineSeg segModified = segs[iSegIndex];

				foreach (Plane planeSide in planes)
				{
					// Each plane cuts away the part on its outward side, so after all six only the
					// part inside the box is left; this works because the box is convex. null
					// means nothing is left, and the remaining planes are skipped.
					segModified = planeSide.RemoveLineSegmentPartOnNormalSide(segModified);
					if (segModified == null)
					{
						break;
					}
				}
				// apply the new line segment at the same index (or remove it)
				if (segModified == null)
				{
					segs.RemoveAt(iSegIndex);
				}
				else
				{
					segs[iSegIndex] = segModified;
				}
			}
		}

		/// <summary>
		/// Removes or trims the <see cref="LineSeg"/> in the collection that lies internal to this quader.
		/// </summary>
		/// <param name="segs">The collection of <see cref="LineSeg"/> to reduce or remove.</param>
		/// <remarks>This method does not expect the <see cref="LineSeg"/>'s to be in <see cref="Quader"/> coordinates as we are 
		/// using a world logic test here. It is assumed they are in world coordinates however so have the intended effect.</remarks>
		public void RemoveLineSegmentPartsInternalToQuader(IList<LineSeg> segs)
		{
			// If nothing in collection, nothing to process, so just return
			if (segs.Count == 0)
			{
				return;
			}

			// Get a collection of planes which represent the outside surfacves of this Quader.
			List<Plane> planes = this.GetPlanesWithOuterNormal().ToList();

			// Go through all planes and remove each part inside the quader with each run of each plane
			for (int iSegIndex = segs.Count - 1; iSegIndex >= 0; --iSegIndex)
			{
				LineSeg segModified = segs[iSegIndex];

				foreach (Plane planeSide in planes)
				{
					// This is the same cut as in RemoveLineSegmentPartsExternalToQuader.
					// segModified becomes the inside part, or null when the segment lies wholly
					// outside, in which case the segment is kept unchanged.
					segModified = planeSide.RemoveLineSegmentPartOnNormalSide(segModified);
					if (segModified == null)
					{
						break;
					}
				}
				// apply the new line segment at the same index (or remove it)
				if (segModified != null)
				{
					LineSeg lsOriginal = segs[iSegIndex];
					// Comparing end points with the one-argument Equals shows which ends of the
					// original the inside part touches. The outside remainder is whatever lies
					// beyond them.
					bool bStartSame = segModified.PtStart.Equals(lsOriginal.PtStart);
					bool bEndSame = segModified.PtEnd.Equals(lsOriginal.PtEnd);

					// If one end is the same, update to be on the other, if the other end is the same, update to the other ,if neither are same split into both
					if (bStartSame && bEndSame == false)
					{
						segs[iSegIndex] = new LineSeg(segModified.PtEnd, lsOriginal.PtEnd);
					}
					else if (!bStartSame & bEndSame)
					{
						segs[iSegIndex] = new LineSeg(lsOriginal.PtStart, segModified.PtStart);
					}
					else
					{
						// If both ends change we need to split it into 
						if (!bStartSame && !bEndSame)
						{
							segs[iSegIndex] = new LineSeg(lsOriginal.PtStart, segModified.PtStart);
							// The second piece is appended at the end. The loop started from the
							// old last index and runs backward, so it never revisits this piece.
							segs.Add(new LineSeg(segModified.PtEnd, lsOriginal.PtEnd));
						}
						else
						{
							// Both ends unchanged means the whole segment lies inside the box.
							segs.RemoveAt(iSegIndex);
						}
					}
				}
			}
		}

		/// <summary>
		/// Gets the edge line segments for this shape.
		/// </summary>
		/// <returns>List of Linesegments</returns>
		public IEnumerable<LineSeg> GetEdgeLineSegments()
		{
			// Calculate the 4 lowest points in the basic quader coordinate system
			Point3d[] pBots = new Point3d[4];
			// This is vertex (-1,-1,-1). The bottom corners follow (-,-), (+,-), (+,+), (-,+)
			// round the bottom face, so joining i to (i + 1) mod 4 gives its four edges.
			pBots[0] = PtOrg - 0.5 * VecX * Length - 0.5 * VecY * Width - 0.5 * VecZ * Height;
			pBots[1] = pBots[0] + VecX * Length;
			pBots[2] = pBots[1] + VecY * Width;
			pBots[3] = pBots[0] + VecY * Width;

			// Calculate the 4 top points from the bottom points
			Point3d[] pTops = new Point3d[4];
			Vector3d v = VecZ * Height;
			pTops[0] = pBots[0] + v;
			pTops[1] = pBots[1] + v;
			pTops[2] = pBots[2] + v;
			pTops[3] = pBots[3] + v;

			// Go through each top and bottom edge and connect to form outer line segments
			List<LineSeg> segs = new List<LineSeg>(12);
			for (int i = 0; i < 4; ++i)
			{
				int iNext = (i + 1) % 4;
				segs.Add(new LineSeg(pBots[i], pBots[iNext]));
				segs.Add(new LineSeg(pTops[i], pTops[iNext]));
				// Each pass adds one bottom edge, one top edge and one vertical edge, 12 in total,
				// in a list built eagerly.
				segs.Add(new LineSeg(pBots[i], pTops[i]));
			}

			// Return the 12 edges of this quader
			return segs;
		}

		/// <summary>
		/// Gets the plane vector.
		/// </summary>
		/// <param name="vec1">The vector 1.</param>
		/// <param name="vec2">The vector 2.</param>
		/// <param name="vec3">The vector 3.</param>
		/// <returns></returns>
		Vector3d GetPlaneVector(Vector3d vec1, Vector3d vec2, Vector3d vec3)
		{
			// This is the unit normal of the plane spanned by vec2 and vec3, flipped onto vec1's
			// side. For left-handed axes X × Y points against Z, and the flip puts it back along
			// Z, so the face normals come out outward either way.
			Vector3d vecM = vec2.CrossProduct(vec3).Normalized();

			//If the cross product is opposite to the intial vecZ - Flip it
			if (vecM.DotProduct(vec1) < 0)
			{
				vecM = -vecM;
			}
			return vecM;
		}

		/// <summary>
		/// Gets a collection of <see cref="Plane"/> objects for each side the Quader has.<p/>
		/// The normal of each <see cref="Plane"/> is an external normal.
		/// </summary>
		/// <returns>A collection of planes which are formed from the outside faces of this Quader.</returns>
		public IEnumerable<Plane> GetPlanesWithOuterNormal()
		{
			// Using the assumption that quaders entered into ttp's are right handed, the following should be true:
			// All external normals can be calculated using a cross product of axes determined from the Quader's CoordSys

			// Cross products to get the normals for cube as if it were aligned with axes of World Coordinate System
			Point3d ptMin = PtOrg - 0.5 * VecX * Length - 0.5 * VecY * Width - 0.5 * VecZ * Height;
			// ptMin is vertex (-1,-1,-1) and ptMax is (+1,+1,+1); the three negative faces pass
			// through the first and the three positive faces through the second. The normals point
			// outward only while all three dimensions are positive, because a negative dimension
			// swaps the two points along that axis.
			Point3d ptMax = PtOrg + 0.5 * VecX * Length + 0.5 * VecY * Width + 0.5 * VecZ * Height;
			// GetPlaneVector orients each normal by its own axis, so handedness does not matter
			// here. The planes are produced lazily, when enumerated.
			Vector3d vecNX = GetPlaneVector(VecX, VecY, VecZ);
			Vector3d vecNY = GetPlaneVector(VecY, VecZ, VecX);
			Vector3d vecNZ = GetPlaneVector(VecZ, VecX, VecY);

			// Store the 6 planes
			yield return new Plane(ptMin, -vecNX);
			yield return new Plane(ptMin, -vecNY);
			yield return new Plane(ptMin, -vecNZ);
			yield return new Plane(ptMax, vecNX);
			yield return new Plane(ptMax, vecNY);
			yield return new Plane(ptMax, vecNZ);
		}

		/// <summary>
		/// Gets all the points of the quader
		/// </summary>
		/// <returns>IEnumerable list of Point3d</returns>
		public IEnumerable<Point3d> GetVertices()
		{
			//Get all points of quader
			for (int ix = -1; ix < 2; ix += 2)
			{
				for (int iy = -1; iy < 2; iy += 2)
				{
					for (int iz = -1; iz < 2; iz += 2)
					{
						// z changes fastest: (-,-,-), (-,-,+), (-,+,-), (-,+,+), then the same
						// four with +x.
						yield return GetVertex(ix, iy, iz);
					}
				}
			}
		}

		/// <summary>
		/// Gets the peek above plane.
		/// </summary>
		/// <param name="plane">The plane.</param>
		/// <param name="segs">The segs.</param>
		/// <returns></returns>
		internal static double GetPeekAbovePlane(Plane plane, IEnumerable<LineSeg> segs)
		{
			if (plane == null || segs.Count() == 0)
			{
				return 0.0;
			}
			// Get the location on the normal for each point, noting the highest value is the peek above the plane
			Vector3d vecN = plane.Normal;
			// Starting from 0 means points below the plane never count. If all points lie below,
			// the list is empty or the plane is null, the result is 0, which
			// ReduceGivenDirectionsToIntersection treats as no overlap. A linear height over a
			// segment peaks at one end, so end points are enough. Values are in units of the
			// normal's length.
			double dPeek = 0.0;
			foreach (LineSeg seg in segs)
			{
				double dCurrentProject = vecN.DotProduct(seg.PtStart - plane.PtOrg);
				if (dCurrentProject > dPeek)
				{
					dPeek = dCurrentProject;
				}
				dCurrentProject = vecN.DotProduct(seg.PtEnd - plane.PtOrg);
				if (dCurrentProject > dPeek)
				{
					dPeek = dCurrentProject;
				}
			}
			return dPeek;
		}

		#endregion //Methods
	}
}
