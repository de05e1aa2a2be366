using System;

namespace lordaLio.Geometry
{
	/// <summary>
	///Klasse zum Definieren einer Capsule
	/// </summary>
	[Serializable]
	[Versioning("Diabolo","1.0.0.1",Tested=true ,LastModified="16/04/09", Url="www.vendor.example", Contact="" )]
	public class Capsule : ICloneable, ITransformable
	{
		/// <summary>
		/// Big axis
		/// </summary>
		private LineSeg sgAxis;
		/// <summary>
		/// The radius on the small axis
		/// </summary>
		private Double dRad;

		/// <summary>
		/// Axis of the capsule, defined by a lineseg whose start and end points
		/// are the centers of the capsule ends.
		/// </summary>
		public LineSeg SegAxis
		{
			get
			{
				return sgAxis;
			}
			set
			{
				// Rejecting null here lets the other members use SegAxis without null checks.
				if (value == null)
				{
					throw new NullReferenceException("Cannot set SegAxis with a null segment");
				}
				sgAxis = value;
			}
		}

		/// <summary>
		/// Radius of the Capsule
		/// </summary>
		public Double Radius
		{
			get
			{
				return dRad;
			}
			set
			{
				dRad = value;
			}
		}

		/// <summary>
		/// Constructor of a Capsule using a lineseg axis defined in the global coordinate system and a given radius
		/// </summary>
		///
		/// <param name="seg">the axis</param>
		/// <param name="dRadius">radius of capsule ends</param>
		///
		public Capsule(LineSeg seg, double dRadius)
		{
			if (seg == null)
			{
				throw new NullReferenceException("Cannot create Capsule with null segment");
			}
			// The axis is cloned because TransformBy changes sgAxis in place and must not move the
			// caller's segment.
			SegAxis = seg.Clone() as LineSeg;
			Radius = dRadius;
		}


		/// <summary>
		/// Default contructor (unit radius, default axis)
		/// </summary>
		///
		public Capsule() 
		{
			SegAxis = new LineSeg();
			Radius = 1;
		}

		/// <summary>
		/// Contructor by copy
		/// </summary>
		///
		/// <param name="other">Object to copy from</param>
		/// 
		public Capsule(Capsule other)
		{
			if (other == null)
			{
				throw new NullReferenceException("Cannot copy construct Capsule with null");
			}
			// The axis is cloned so that the copy and the source can be transformed independently.
			SegAxis = other.SegAxis.Clone() as LineSeg;
			Radius = other.Radius;
		}

		/// <summary>
		/// Check validity of object definition
		/// </summary>
		///
		public bool IsInvalid()
		{
			return SegAxis.IsInvalid();
		}


		/// <summary>
		/// Returns whether <paramref name="obj"/> equals this instance, using the Global tolerance.
		/// </summary>
		///
		/// <param name="obj">Could be of any type</param>
		/// 
		public override bool Equals(object obj)
		{
			return Equals(obj, Tolerance.TheGlobal);
		}

		/// <summary>
		/// Determines whether the specified <see cref="System.Object"/> 
		/// is equal to the current instance.
		/// </summary>
		///
		/// <param name="obj">Could be of any type</param>
		/// <param name="tol">A number used to compare two objects</param>
		///
		public bool Equals(object obj, Tolerance tol)
		{
			Capsule other = obj as Capsule;
			if (other == null)
			{
				return false;
			}
			return SegAxis.Equals(other.SegAxis, tol)
			  && Tolerance.AreValuesEqual(Radius, other.Radius, tol, Tolerance.ComparisonType.Point);
		}

		/// <summary>
		/// "Equal to" operator
		/// </summary>
		///
		/// <param name="entry1">First Entry</param>
		/// <param name="entry2">Second Entry</param>
		///
		public static bool operator ==(Capsule entry1, Capsule entry2)
		{
			// The casts to object avoid calling this operator recursively.
			if (((object)entry1 == null) && ((object)entry2 == null))
			{
				return true;
			}
			if (((object)entry1 == null) || ((object)entry2 == null))
			{
				return false;
			}
			return entry1.Equals(entry2);
		}

		/// <summary>
		/// "Not equal to" operator
		/// </summary>
		///
		/// <param name="entry1">First Entry</param>
		/// <param name="entry2">Second Entry</param>
		///
		public static bool operator !=(Capsule entry1, Capsule entry2)
		{
			return !(entry1 == entry2);
		}
		/// <summary>
		/// Returns a Hash value for this instance.
		/// </summary>
		/// 
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>
		/// Transform with a transformation matrix
		/// </summary>
		///
		/// <param name="csTrans">Transformation Matrix</param>
		///
		public void TransformBy(lordaLio.Geometry.CoordSys csTrans)
		{
			// A null transform leaves the capsule unchanged.
			if (csTrans == null)
				return;
			sgAxis.TransformBy(csTrans);
			// The radius follows the transform's scale factor. The translation overload below
			// leaves the radius unchanged.
			double dScale = csTrans.Scale();
			dRad = dRad * dScale;
		}

		/// <summary>
		/// Translation transformation
		/// </summary>
		///
		/// <param name="vecTranslate">Translation Vector</param>
		///
		public void TransformBy(lordaLio.Geometry.Vector3d vecTranslate)
		{
			sgAxis.TransformBy(vecTranslate);
		}

		/// <summary>
		/// Converts the instance into a string
		/// </summary>
		///
		/// <returns> the string</returns>
		///
		public override string ToString()
		{
			return "Capsule(" 
				+ SegAxis.ToString() + "," 
				+ Radius.ToString("G") + ")";
		}
		/// <summary>
		/// Make a copy of this object
		/// </summary>
		///
		/// <returns> a new capsule</returns>
		///
		public object Clone()
		{
			return new Capsule(this);
		}
		/// <summary>
		/// Checks whether this capsule intersects another one 
		/// </summary>
		/// <param name="cpslOther">the other capsule</param>
		/// <returns>true if intersection is not empty</returns>
		public bool HasIntersection(Capsule cpslOther)
		{
			
			if (cpslOther == null)
				return false;

			// Take the point on this axis closest to the other axis, then the point on the other
			// axis closest to that point. The distance between the two is compared with the sum of
			// the radii.
			Point3d ptCl = SegAxis.ClosestPointTo(cpslOther.SegAxis);
			Point3d ptClOther = cpslOther.SegAxis.ClosestPointTo(ptCl);
			double length = ((Vector3d)(ptCl - ptClOther)).LengthSquared();
			// Squared distance is compared with the squared sum of radii, so no square root is
			// needed. For radii 1 and 2, rr is 9, and axes 3 apart give length 9.
			double rr = ((Radius + cpslOther.Radius)* (Radius + cpslOther.Radius));
			// Only a strictly larger distance means no contact, so capsules that just touch count
			// as intersecting.
			if (length - rr > 0)
				return false;
			
			return true;
		}
		            
		/// <summary>
		/// Compute the exact volume of the entity
		/// Formula can be found : http://mathworld.wolfram.com/Spherocylinder.html
		/// volume = spheres + cilynder = 4 * pi * r^3 /3 + pi * r^2 * h
		/// </summary>
		/// 
		/// <returns> the volume if  is not invalid</returns>
		/// 
		public double Volume()
		{
			double vol = 0;
			// A zero radius or an invalid axis gives volume 0. A zero-length axis leaves only the
			// sphere term.
			if (Tolerance.IsValueZeroDouble(Radius) || SegAxis.IsInvalid())
			{
				return vol;
			}
			double r = Radius;
			double vol1 = Math.PI * r * r * SegAxis.Length(); //cylinder
			// For r = 1 and an axis length of 2: 4π/3 + 2π = 10π/3 ≈ 10.47.
			vol = 4 * Math.PI * r * r * r/3 + vol1;
			return vol;
		}
	}
}
