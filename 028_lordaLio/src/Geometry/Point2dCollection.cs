using lordaLio.Geometry.Extensions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.Serialization.Formatters;
using System.Linq;
using System.Text;

namespace lordaLio.Geometry
{
	/// <summary>
	/// Point2dCollection system.
	/// </summary>
	[Serializable]
	[VersioningAttribute("Diabolo", "2.0.0.0", Tested = true, LastModified = "19nov2012", Url = "www.vendor.example", Contact = "")]
	public class Point2dCollection : CollectionBase, ICloneable, ITransformable2d, IEnumerable<Point2d>
	{
		/// <summary>
		/// CollectionBase: Point2dCollection Constructor.
		/// </summary>
		public Point2dCollection()
		{
		}
		/// <summary>
		/// CollectionBase: Point2dCollection Constructor.
		/// </summary>
		/// <param name="capacity"></param>
		public Point2dCollection(int capacity)
			: base(capacity)
		{
		}
		/// <summary>
		/// Point2dCollection: Constructor.
		/// </summary>
		/// <param name="items"></param>
		public Point2dCollection(Point2d[] items)
		{
			// Writing to InnerList skips OnValidate; the typed array can only hold Point2d values.
			InnerList.AddRange(items);
		}
		/// <summary>
		/// Copy Constructor
		/// </summary>
		/// <param name="other"></param>
		public Point2dCollection(Point2dCollection other)
		{
			if (other == null)
			{
				throw new NullReferenceException("Cannot copy construct Point2dCollection with null");
			}
			// The elements are copied into a new list, so later adds or removes on either
			// collection leave the other unchanged.
			InnerList.AddRange(other.ToArray());
		}
		/// <summary>
		/// Adds an object to the end of the collection.
		/// </summary>
		/// <param name="item"></param>
		public int Add(Point2d item)
		{
			// Going through List runs OnValidate, which rejects anything that is not a Point2d.
			return (List.Add(item));
		}
		/// <summary>
		/// Gets or sets the element at the specified index.
		/// </summary>
		public Point2d this[int Index]
		{
			get { return ((Point2d)(List[Index])); }
			set { List[Index] = value; }
		}
		/// <summary>
		/// Inserts an element into the collection at the specified index.
		/// </summary>
		public void Insert(int index, Point2d item)
		{
			List.Insert(index, item);
		}
		/// <summary>
		/// Removes an element from the collection.
		/// </summary>
		public virtual void Remove(Point2d item)
		{
			List.Remove(item);
		}
		/// <summary>
		/// Determines whether the collection contains a specific element.
		/// </summary>
		/// <param name="item"></param>
		public bool Contains(Point2d item)
		{
			// ArrayList matches by calling Equals(object) on the elements, so Contains, IndexOf
			// and Remove follow Point2d equality, not identity.
			return (List.Contains(item));
		}
		/// <summary>
		/// Returns the index of the first occurrence of a value in the collection.
		/// </summary>
		/// <param name="item"></param>
		public int IndexOf(Point2d item)
		{
			return (List.IndexOf(item));
		}
		/// <summary>
		/// Copies the entire collection to a compatible one-dimensional Array object, starting at a particular index into the Array.
		/// </summary>
		public void CopyTo(Point2d[] array, int index)
		{
			List.CopyTo(array, index);
		}
		/// <summary>
		/// Performs additional custom processes before inserting a new element into the collection.
		/// </summary>
		protected override void OnValidate(object item)
		{
			base.OnValidate(item);
			if (!(item is Point2d))
			{
				throw new ArgumentException("Collection only supports Point2d objects.");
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
			Point2dCollection rhs = obj as Point2dCollection;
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
		public static bool operator == (Point2dCollection entry1, Point2dCollection entry2)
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
			// Uses the global tolerance; call Equals(obj, tol) to choose another.
			return (entry1.Equals(entry2));
		}
		/// <summary>
		/// != operator. 
		/// </summary>
		public static bool operator != (Point2dCollection entry1, Point2dCollection entry2)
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
		#region ITransformable2d methods
		/// <summary>
		/// transform points by the specified coordinate system.
		/// </summary>
		public void TransformBy(CoordSys2d csTrans)
		{
			for (int i = 0; i < Count; ++i)
			{
				// An empty list never calls csTrans; otherwise a null csTrans throws on the first
				// point.
				this[i] = csTrans.TransformPoint(this[i]);
			}
		}
		/// <summary>
		/// transform points by the specified translation vector.
		/// </summary>
		public void TransformBy(Vector2d vecTranslate)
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
			StringBuilder sb = new StringBuilder("Point2dCollection[" + Count.ToString() + "]{");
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
			return new Point2dCollection(this);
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
		/// returns true if points are in order of a polygon wind in clockwise direction 
		/// </summary>
		/// <returns></returns>
		public bool IsClockWise()
		{
			double dArea = ClockWiseArea();
			// Zero area, which includes any list of fewer than three points, counts as not
			// clockwise.
			return (dArea > 0);
		}
		/// <summary>
		/// Clockwise area of a polygon. 
		/// </summary>
		public double ClockWiseArea()
		{
			if (Count < 3)
			{
				return (0);
			}
			double dArea = 0;
			for (int i = 0; i < Count - 1; ++i)
			{
				Point2d p0 = this[i];
				Point2d p1 = this[i + 1];
				// Trapezoid rule: each edge adds its mean height times its signed run. For
				// (0,0),(0,1),(1,1),(1,0) only the top edge counts, 0.5*(1+1)*1 = 1, so this y-up
				// square reads clockwise with area 1.
				dArea += 0.5 * (p0.Y + p1.Y) * (p1.X - p0.X);
			}
			// if not closed, connect last point to first:
			if (!IsClosed())
			{
				// Equality is within tolerance, so the near-zero closing edge of a closed list is
				// not added a second time.
				Point2d p0 = this[Count - 1];
				Point2d p1 = this[0];
				dArea += 0.5 * (p0.Y + p1.Y) * (p1.X - p0.X);
			}
			return (dArea);
		}
		/// <summary>
		/// Area of a polygon - the absolute value of clockwise area. 
		/// </summary>
		public double Area()
		{
			return (Math.Abs(ClockWiseArea()));
		}
		/// <summary>
		/// sort in perpendicular lines to this direction
		/// </summary>
		public void SortInVectorDirection(Vector2d vecDir)
		{
			// An invalid or zero direction leaves the order unchanged.
			if (vecDir.IsInvalid() || vecDir.IsZeroLength())
			{
				return;
			}
			DoubleCollection dc = new DoubleCollection(Count);
			Point2d ptCenter = new Point2d(0.0, 0.0);
			for (int i = 0; i < Count; ++i)
			{
				// The key is the projection of each point on vecDir, measured from the origin. For
				// vecDir (1,0), the points (3,5),(1,2) get keys 3 and 1 and end up as (1,2),(3,5).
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
						Point2d ptT = this[j];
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
		/// Remove the duplicate points in the list.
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
							// well. For i=0 in A,B,A,C: the A at 2 swaps with C, giving A,B,C,A,
							// the last A is removed, then C at 2 is rechecked.
							Point2d ptT = this[last];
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
		public LineSeg2d ExtremePoints(Vector2d vecExtreme)
		{
			if (vecExtreme.IsInvalid() || vecExtreme.IsZeroLength() || Count == 0)
			{
				return (null);
			}
			Point2d ptWithMinDotProduct = this[0];
			Point2d ptWithMaxDotProduct = this[0];
			// Projections are measured from this[0], so its own projection is 0, matching these
			// starting values. With one point, or all points level across vecExtreme, both ends
			// are the same point.
			double dMinDotProduct = 0.0;
			double dMaxDotProduct = 0.0;
			for (int i = 1; i < Count; ++i)
			{
				double dot = vecExtreme.DotProduct(this[i] - this[0]);
				// Strict comparisons keep the first point found on a tie.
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
			return (new LineSeg2d(ptWithMinDotProduct, ptWithMaxDotProduct));
		}
		/// <summary>
		/// calculate the average point
		/// </summary>
		public Point2d Average()
		{
			// An empty list gives Invalid instead of dividing by zero.
			if (Count == 0)
			{
				return (Point2d.Invalid);
			}
			Point2d ptSum = Point2d.WorldOrigin;
			for (int i = 0; i < Count; ++i)
			{
				ptSum += new Vector2d(this[i]);
			}
			// Sums first and divides once, so (0,0) and (2,4) give (2,4)*0.5 = (1,2).
			ptSum *= (1.0 / Count);
			return (ptSum);
		}
		#endregion

		#region IEnumerable<Point2d>
		/// <summary>
		/// IEnumerable<Point2d>:
		/// </summary>
		/// <returns></returns>
		public IEnumerator<Point2d> GetEnumerator()
		{
			// Enumerates InnerList directly; changing the collection during enumeration makes the
			// ArrayList enumerator throw.
			foreach (Point2d item in this.InnerList)
			{
				yield return item;
			}
		}
		#endregion
	}
}
