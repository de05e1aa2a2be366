using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using lordaLio.Geometry.Extensions;
using lordaLio.Operations;

namespace lordaLio.Geometry
{
	/// <summary>
	/// Point3dCollection.
	/// </summary>
	[Serializable]
	[Versioning("Diabolo", "2.0.0.1", Tested = true, LastModified = "25apr2014", Url = "www.vendor.example", Contact = "")]
	public class Point3dCollection : CollectionBase, ICloneable, ITransformable, IEnumerable<Point3d>
	{
		#region IEnumerable<Point3d>
		/// <summary>
		/// IEnumerable<Point3d>
		/// </summary>
		public IEnumerator<Point3d> GetEnumerator()
		{
			foreach (Point3d item in this.InnerList)
			{
				yield return item;
			}
		}
		#endregion
		/// <summary>
		/// Point3dCollection Constructor.
		/// </summary>
		public Point3dCollection()
		{ }
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="capacity"></param>
		public Point3dCollection(int capacity)
			: base(capacity)
		{ }
		/// <summary>
		/// Point3dCollection Constructor.
		/// </summary>
		/// <param name="items"></param>
		public Point3dCollection(Point3d[] items)
		{
			InnerList.AddRange(items);
		}
		/// <summary>
		/// Point3dCollection Constructor.
		/// </summary>
		public Point3dCollection(IEnumerable<Point3d> items)
		{
			// ToArray reads the sequence once, and a null sequence throws.
			InnerList.AddRange(items.ToArray());
		}
		/// <summary>
		/// Copy Constructor
		/// </summary>
		/// <param name="other"></param>
		public Point3dCollection(Point3dCollection other)
		{
			if (other == null)
			{
				throw new NullReferenceException("Cannot copy construct Point3dCollection with null");
			}
			InnerList.AddRange(other.ToArray());
		}

		/// <summary>
		/// Adds an object to the end of the collection.
		/// </summary>
		/// <param name="item"></param>
		public int Add(Point3d item)
		{
			// Going through List runs OnValidate, which rejects anything that is not a Point3d.
			return (List.Add(item));
		}
		/// <summary>
		/// Adds an object to the end of the collection.
		/// </summary>
		/// <param name="other"></param>
		public void AddRange(Point3dCollection other)
		{
			// Writing to InnerList skips OnValidate; the items of another Point3dCollection
			// already passed it when they were added through List.
			InnerList.AddRange(other);
		}
		/// <summary>
		/// Adds objects to the end of the collection.
		/// </summary>
		/// <param name="items"></param>
		public void AddRange(Point3d[] items)
		{
			InnerList.AddRange(items);
		}
		/// <summary>
		/// Gets or sets the element at the specified index.
		/// </summary>
		public Point3d this[int Index]
		{
			get { return ((Point3d)(List[Index])); }
			set { List[Index] = value; }
		}
		/// <summary>
		/// Inserts an element into the collection at the specified index.
		/// </summary>
		public void Insert(int index, Point3d item)
		{
			List.Insert(index, item);
		}
		/// <summary>
		/// Removes an element from the collection.
		/// </summary>
		public virtual void Remove(Point3d item)
		{
			List.Remove(item);
		}
		/// <summary>
		/// Determines whether the collection contains a specific element.
		/// </summary>
		/// <param name="item"></param>
		public bool Contains(Point3d item)
		{
			// ArrayList matches by calling Equals(object) on each element, so Contains, IndexOf
			// and Remove find points within the global tolerance. IndexOfPoint takes an explicit
			// tolerance.
			return (List.Contains(item));
		}
		/// <summary>
		/// Returns the index of the first occurrence of a value in the collection.
		/// </summary>
		/// <param name="item"></param>
		public int IndexOf(Point3d item)
		{
			return (List.IndexOf(item));
		}
		/// <summary>
		/// Copies the entire collection to a compatible one-dimensional Array object, starting at a particular index into the Array.
		/// </summary>
		public void CopyTo(Point3d[] array, int index)
		{
			List.CopyTo(array, index);
		}
		/// <summary>
		/// Performs additional custom processes before inserting a new element into the collection.
		/// </summary>
		protected override void OnValidate(object item)
		{
			base.OnValidate(item);
			if (!(item is Point3d))
			{
				throw new ArgumentException("Collection only supports Point3d objects.");
			}
		}
		#region Equals
		/// <summary>
		/// indicates whether this instance and a specified object are equal
		/// </summary>
		public override bool Equals(object obj)
		{
			return (Equals(obj, Tolerance.TheGlobal));
		}
		/// <summary>
		/// indicates whether this instance and a specified object are equal
		/// </summary>
		public bool Equals(object obj, Tolerance tol)
		{
			Point3dCollection rhs = obj as Point3dCollection;
			if (rhs == null)
			{
				return (false);
			}
			// Lists of different length are never equal. Points are compared pairwise in order, so
			// the same points in another order are unequal.
			bool same = (Count == rhs.Count);
			for (int i = 0; same && i < Count; ++i)
			{
				same = same ? this[i].Equals(rhs[i], tol) : false;
			}
			return (same);
		}
		/// <summary>
		/// == operator.
		/// </summary>
		public static bool operator == (Point3dCollection entry1, Point3dCollection entry2)
		{
			// Casting to object keeps these null checks from calling this operator again.
			if ((object)entry1 == null && (object)entry2 == null)
			{
				return (true);
			}
			else if ((object)entry1 == null || (object)entry2 == null)
			{
				return (false);
			}
			return (entry1.Equals(entry2));
		}
		/// <summary>
		/// != operator. 
		/// </summary>
		public static bool operator != (Point3dCollection entry1, Point3dCollection entry2)
		{
			return (!(entry1 == entry2));
		}
		/// <summary>
		/// gets the hash code for this object.
		/// </summary>
		public override int GetHashCode()
		{
			return (base.GetHashCode());
		}
		#endregion
		#region ITransformable methods
		/// <summary>
		/// transform points by the specified coordinate system.
		/// </summary>
		public void TransformBy(CoordSys csTrans)
		{
			for (int i = 0; i < Count; ++i)
			{
				// Point3d is a struct and the indexer returns a copy, so each result must be
				// written back through the setter. A null csTrans throws on the first point.
				this[i] = csTrans.TransformPoint(this[i]);
			}
		}
		/// <summary>
		/// transform points by the specified translation vector.
		/// </summary>
		public void TransformBy(Vector3d vecTranslate)
		{
			for (int i = 0; i < Count; ++i)
			{
				this[i] = this[i] + vecTranslate;
			}
		}
		#endregion
		#region utility methods
		/// <summary>
		/// ToString
		/// </summary>
		public override string ToString()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder("Point3dCollection[" + Count.ToString() + "]{");
			for (int i = 0; i < Count; ++i)
			{
				if (i == 0)
				{
					sb.Append(this[i].ToString());
				}
				else
				{
					sb.Append("," + this[i].ToString());
				}
			}
			sb.Append("}");
			return (sb.ToString());
		}
		/// <summary>
		/// ICloneable method
		/// </summary>
		/// <returns>an identical copy</returns>
		public object Clone()
		{
			return new Point3dCollection(this);
		}
		/// <summary>
		/// returns true if first point is same as last point
		/// </summary>
		public bool IsClosed()
		{
			// Empty and single-point lists count as closed.
			if (Count < 2)
			{
				return (true);
			}
			return (this[0].Equals(this[Count - 1]));
		}
        /// <summary>
        /// sort in perpendicular lines to this direction
        /// </summary>
		public void SortInVectorDirection(Vector3d vecDir)
		{
			// An invalid or zero direction leaves the order unchanged.
			if (vecDir.IsInvalid() || vecDir.IsZeroLength())
			{
				return;
			}
			DoubleCollection dc = new DoubleCollection(Count);
			Point3d ptCenter = Point3d.WorldOrigin;
			for (int i = 0; i < Count; ++i)
			{
				// The key is the projection of each point on vecDir, measured from the origin. For
				// vecDir (1,0,0), the points (3,5,0),(1,2,0) get keys 3 and 1 and are reordered.
				// The length of vecDir only scales the keys.
				double d = vecDir.DotProduct(this[i] - ptCenter);
				dc.Add(d);
			}
			int n = Count;
			// Insertion sort that swaps keys and points together so they stay paired. The strict
			// comparison keeps points with equal keys in their original order.
			for (int i = 1; i < n; ++i)
			{
				int cur = i;
				for (int j = i - 1; j >= 0; --j)
				{
					if (dc[cur] < dc[j])
					{
						double t = dc[j];
						dc[j] = dc[cur];
						dc[cur] = t;
						Point3d ptT = this[j];
						this[j] = this[cur];
						this[cur] = ptT;
						cur = j;
					}
					else
					{
						break;
					}
				}
			}
		}
        /// <summary>
        /// Remove the duplicate points in the list (if any).
        /// If duplicates are next to each other then they will remain in the same order.
        /// If duplicates aren't next to each other then they may rearrange the order.
        /// </summary>
		public void RemoveDuplicates()
		{
			for (int i = 0; i < Count; ++i)
			{
				for (int j = Count - 1; j > i; --j)
				{
					// Equality is within the global tolerance, so near points are removed too and
					// the earlier one is kept.
					if (this[i].Equals(this[j]))
					{
						int last = Count - 1;
						if (last != j)
						{
							// Moves the duplicate to the end so removal needs no shift. The ++j
							// cancels the loop's --j so the element swapped into j is checked as
							// well.
							Point3d ptT = this[last];
							this[last] = this[j];
							this[j] = ptT;
							++j;
						}
						RemoveAt(last);
					}
				}
			}
		}
        /// <summary>
        /// Returns a line segment between the two points in this collection that
        /// are furthest apart in the direction of the specified vector.
        /// If there are no points, then returns null.
        /// </summary>
		public LineSeg ExtremePoints(Vector3d vecExtreme)
		{
			if (vecExtreme.IsInvalid() || vecExtreme.IsZeroLength() || Count == 0)
			{
				return (null);
			}
			Point3d ptWithMinDotProduct = this[0];
			Point3d ptWithMaxDotProduct = this[0];
			// Projections are measured from this[0], so its own projection is 0, matching these
			// starting values. Strict comparisons keep the first point found on a tie.
			double dMinDotProduct = 0.0;
			double dMaxDotProduct = 0.0;
			for (int i = 1; i < Count; ++i)
			{
				double dot = vecExtreme.DotProduct(this[i] - this[0]);
				if (dMinDotProduct > dot)
				{
					ptWithMinDotProduct = this[i];
					dMinDotProduct = dot;
				}
				if (dMaxDotProduct < dot)
				{
					ptWithMaxDotProduct = this[i];
					dMaxDotProduct = dot;
				}
			}
			return (new LineSeg(ptWithMinDotProduct, ptWithMaxDotProduct));
		}
		/// <summary>
		/// calculate the average point
		/// </summary>
		public Point3d Average()
		{
			Point3d? pAvg = new PointsAverage().Operate(this);
            // A missing result is reported as Invalid.
            if (!pAvg.HasValue)
            {
                return Point3d.Invalid;
            }
			return pAvg.Value;
		}
		/// <summary>
		/// Determines the extremes of this collection of points, in a given coordinate system, and
		/// returns a line segment diagonal with the lowest left point as the start, and
		/// the highest right point as the end.
		/// If there are no points in the collection, then returns null.
		/// </summary>
		/// <param name="cs">The coordinate system in which to establish the bounding box.</param>
		/// <returns>Null if this collection is empty, else line segment in the specified coordinate system.</returns>
		public LineSeg BoundingBoxDiagonal(CoordSys cs)
		{
			return Point3dCollectionExtensions.BoundingBoxDiagonal(this, cs);
		}
        /// <summary>
        /// finds polygon normal from collection of points
        /// finds the largest normal from the first point of the planar points,(better than just using first 3 points)
        /// </summary>
        /// <param name="vecNormal">Find resultant Normal.</param>
        /// <returns>true, if successfully calculate the normal.</returns>
        public bool NormalOfPlanarSet(out Vector3d vecNormal)
        {
            // vecNormal is always set. It is WorldZ when there are fewer than two points or all
            // points coincide, and a fallback direction when all points are collinear. Only a
            // normal found from a point off the line returns true.
            vecNormal = Vector3d.WorldZ;
            bool success = false;
            Point3dCollection pts = this;
            if (pts.Count <= 1)
            {
                return (success);
            }
            // Find the longest vector from the first point.
            Vector3d vecBest = Vector3d.Zero;
            double dBest = 0.0;
            for (int i = 1; i < pts.Count; ++i)
            {
                // Taking the longest chord from pts[0] as the first edge keeps it away from very
                // short, poorly conditioned edges.
                Vector3d v = pts[i] - pts[0];
                if (v.Length() > dBest)
                {
                    dBest = v.Length();
                    vecBest = v;
                }
            }
            if (vecBest.IsZeroLength())
            {
                return (success);
            }
            // After normalizing, each cross product's length equals that point's distance from the
            // line through pts[0] along vecBest, so the largest picks the point farthest off that
            // line. For (0,0,0),(4,0,0),(0,1,0): vecBest is (1,0,0), and crossing it with (0,1,0)
            // gives (0,0,1).
            vecBest.Normalize();
            dBest = 0.0;
            vecNormal = Vector3d.Zero;
            for (int i = 1; i < pts.Count; ++i)
            {
                Vector3d v = pts[i] - pts[0];
                v = vecBest.CrossProduct(v);  // normal
                double d = v.Length();
                if (d > dBest)
                {
                    dBest = d;
                    vecNormal = v;
                }
            }
            if (vecNormal.IsZeroLength())
            {
                // All points lie on one line, so any perpendicular would do. WorldZ is used if the
                // line is horizontal, otherwise a perpendicular of the line, and success stays
                // false.
                if (vecBest.IsPerpendicularTo(Vector3d.WorldZ))
                {
                    vecNormal = Vector3d.WorldZ;
                }
                else
                {
                    vecNormal = vecBest.APerpendicularOne();
                }
            }
            else
            {
                success = true;
            }

            vecNormal.Normalize();
			// If the normal is facing down, flip it.
			if (vecNormal.DotProduct(Vector3d.WorldZ) < 0)
			{
				// The flip gives every normal a non-negative Z. A normal with zero Z is left as it
				// is.
				vecNormal = -vecNormal;
			}
            return (success);
        }
        /// <summary>
        /// assumes points are planar, and the points of polygon are listed in counter-clockwise order
        /// when viewed from above, meaning the points go around counter-clockwise
        /// </summary>
        public Vector3d CounterClockwiseNormalOfPolygon()
        {
            Vector3d? vecNormal = new PointsPlanarSetNormal().Operate(this);
            if (vecNormal == null)
            {
                // A missing result comes back as the zero vector, so callers need to test for zero
                // length.
                return (Vector3d.Zero);
            }
            return (vecNormal.GetValueOrDefault());
        }
        /// <summary>
        /// assumes points are planar
        /// </summary>
        /// <param name="vecUp">It's good to use the result of 'CounterClockwiseNormalOfPolygon'.</param>
        /// <returns>positive,(negative) number if points corkscrew.(against) normal</returns>
        public double SignedAreaOfPlanarSet(Vector3d vecUp)
        {
			return new PointsPlanarSetArea().Operate(this, vecUp);
        }
		/// <summary>
		/// indexOfPoint
		/// </summary>
		/// <param name="checkpoint"></param>
		/// <param name="tol"></param>
		/// <returns></returns>
		public int IndexOfPoint(Point3d checkpoint, Tolerance tol)
		{
			Point3dCollection list = this;
			// Returns the index of the first point within tol, or -1 if none matches.
			for (int i = 0; i < list.Count; ++i)
			{
				if (list[i].Equals(checkpoint, tol))
				{
					return i;
				}
			}
			return -1;
		}
		#endregion
	}
}
