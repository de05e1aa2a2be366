using System;
using System.Text;
using System.Collections;

namespace lordaLio.Geometry
{
	/// <summary>
	/// The DoubleCollection class stores a collection of double values
	/// </summary>
	[Serializable]
		[Versioning("Diabolo", "2.0.0.1", Tested=true, LastModified="15may13",
		Url="www.garvinix.com", Contact="")]
	public class DoubleCollection : CollectionBase, ICloneable, System.Collections.Generic.IEnumerable<double>
	{
		/// <summary>
		/// Ini list constructor.
		/// </summary>
		public DoubleCollection()
			: base()
		{
		}

		/// <summary>
		/// Initialization constructor.
		/// </summary>
		/// <param name="capacity">Initial capacity.</param>	
		public DoubleCollection(int capacity)
			: base(capacity)
		{
		}

		/// <summary>
		/// Initialization array constructor.
		/// </summary>
		/// <param name="items">Array initialization.</param>	
		public DoubleCollection(double[] items)
			: base()
		{
			// InnerList skips the OnValidate hook, but the array is typed double, so every element
			// would pass it anyway. A null array throws ArgumentNullException from AddRange.
			this.InnerList.AddRange(items);
		}

		/// <summary>
		/// Create a new collection from an existing one.
		/// </summary>
		/// <param name="other">The collection to copy.</param>
		public DoubleCollection(DoubleCollection other)
			: base()
		{
			if (other == null)
			{
				throw new System.NullReferenceException("Cannot copy construct DoubleCollection with null");
			}
			// Elements are copied, so later changes to either collection do not affect the other.
			this.InnerList.AddRange(other);
		}

		/// <summary>
		/// Add a value to the collection.
		/// </summary>
		/// <param name="item">Value to be added.</param>
		/// <returns>Index of the appended item in the collection.</returns>
		public int Add(double item)
		{
			// List routes adds, inserts and indexer sets through OnValidate, unlike InnerList.
			return List.Add(item);
		}

		/// <summary>
		/// The indexer property, to provide read and write access to items in the collection.
		/// </summary>
		public double this[int Index]
		{
			// An out-of-range Index throws ArgumentOutOfRangeException from the inner list.
			get { return ((double)List[Index]); }
			set { List[Index] = value; }
		}

		/// <summary>
		/// Inserts a value at some position.
		/// </summary>
		/// <param name="index">The position to insert at.</param>
		/// <param name="item">The double to insert.</param>
		public void Insert(int index, double item)
		{
			List.Insert(index, item);
		}

		/// <summary>
		/// Removes the given object from the inner list. Requires exact object.
		/// </summary>
		/// <param name="item">The object to remove.</param>
		public virtual void Remove(double item)
		{
			// This matches by exact value, not by tolerance. A value that is not present makes
			// CollectionBase throw ArgumentException.
			List.Remove(item);
		}

		/// <summary>
		/// Tests if the collection contains a certain item.
		/// </summary>
		/// <param name="item">The item which is the search object.</param>
		/// <returns>True if value is contained in the collection, otherwise false.</returns>
		public bool Contains(double item)
		{
			// This compares exact values of the boxed doubles. Example: 0.1 + 0.2 is not found
			// when 0.3 was stored.
			return List.Contains(item);
		}

		/// <summary>
		/// Gets the index of a certain item.
		/// </summary>
		/// <param name="item">The double to find.</param>
		/// <returns>Index of the item, -1 if not found.</returns>
		public int IndexOf(double item)
		{
			return List.IndexOf(item);
		}

		/// <summary>
		/// Copies the collection to a double array.
		/// </summary>
		/// <param name="array">The array to copy to.</param>
		/// <param name="index">The offset at the array to start.</param>
		public void CopyTo(double[] array, int index)
		{
			List.CopyTo(array, index);
		}

		/// <summary>
		/// Validates if the object can be appended.
		/// </summary>
		/// <param name="item">The object to be validated.</param>
		protected override void OnValidate(Object item)
		{
			base.OnValidate(item);
			// This guards the non-generic IList entry points: a boxed int or a string is rejected
			// there, even though the typed methods only accept double.
			if (!(item is double)) throw new System.ArgumentException("Collection only supports Double objects.");
		}

		/// <summary>
		/// Tests this double collection with another object for equality within set tolerance.
		/// </summary>
		/// <param name="obj">The object to compare to.</param>
		/// <returns>True if objects are considered equal, otherwise false.</returns>
		public override bool Equals(System.Object obj)
		{
			// The default compares values within the global point tolerance.
			return Equals(obj, Tolerance.TheGlobal.EqualPoint);
		}

		/// <summary>
		/// Tests this double collection with another object for equality within given tolerance.
		/// </summary>
		/// <param name="obj">The object to compare to.</param>
		/// <param name="dTol">The tolerance used to compare the values.</param>
		/// <returns>True if objects are considered equal, otherwise false.</returns>
		public bool Equals(System.Object obj, double dTol)
		{
			DoubleCollection PtVec = (obj as DoubleCollection);
			if (PtVec == null) return false;
			// The counts must match first. Elements are then compared pairwise in order, stopping
			// at the first difference. Two empty collections are equal.
			bool bEqual = (this.Count == PtVec.Count);
			for (int i = 0; bEqual && i < this.Count; i++)
				bEqual = bEqual && Tolerance.AreValuesEqual(this[i], PtVec[i], dTol);
			return bEqual;
		}


		/// <summary>
		/// Tests this collection for being equal to another object.
		/// </summary>
		/// <param name="entry1">First collection to test for equality.</param>
		/// <param name="entry2">Second collection to test for equality.</param>
		/// <returns>True if objects are considered equal, otherwise false.</returns>
		public static bool operator ==(DoubleCollection entry1, DoubleCollection entry2)
		{
			// If both are null, then they are physically the same or if both are NULL they are equal
			if (DoubleCollection.ReferenceEquals(entry1, null) && DoubleCollection.ReferenceEquals(entry2, null))
			{
				return true;
			}
			// If only one is null, then they aren't the same.
			if (DoubleCollection.ReferenceEquals(entry1, null) || DoubleCollection.ReferenceEquals(entry2, null))
			{
				return false;
			}
			// Now we compare for equality
			return entry1.Equals(entry2);
		}

		/// <summary>
		/// Tests this collection for being unequal to another object.
		/// </summary>
		/// <param name="entry1">First collection to test for unequality.</param>
		/// <param name="entry2">Second collection to test for unequality.</param>
		/// <returns>True if objects are considered unequal, otherwise false.</returns>
		public static bool operator !=(DoubleCollection entry1, DoubleCollection entry2)
		{
			return !(entry1 == entry2);
		}

		/// <summary>
		/// Gets a hash code useful for comparison.
		/// </summary>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		
		/// <summary>
		/// Gets a human readable string.
		/// </summary>
		public override string ToString()
		{
			// The output has the form DoubleCollection[2]{1.5,2}. Values use double.ToString with
			// the current culture.
			StringBuilder sbOut = new StringBuilder("DoubleCollection[" + this.Count.ToString() + "]{");
			for (int i = 0; i < this.Count; i++)
			{
				if (i == 0)
				{
					sbOut.Append(this[i].ToString());
				}
				else
				{
					sbOut.Append("," + this[i].ToString());
				}
			}
			sbOut.Append("}");
			return sbOut.ToString();
		}

		/// <summary>
		/// Implements the ICloneable interface to return a cloned of this instance.
		/// Calling this method is equivalent to call the copy-constructor.
		/// </summary>
		public object Clone()
		{
			return new DoubleCollection(this);
		}

		/// <summary>
		/// This is an explicit implementation, so LINQ and IEnumerable&lt;double&gt; consumers get
		/// typed values. foreach on a DoubleCollection variable still binds to the non-generic
		/// CollectionBase enumerator. Changing the list during enumeration throws
		/// InvalidOperationException.
		/// </summary>
		System.Collections.Generic.IEnumerator<double> System.Collections.Generic.IEnumerable<double>.GetEnumerator()
		{
			foreach (double dbl in this.InnerList)
				yield return dbl;
		}
	}
}
