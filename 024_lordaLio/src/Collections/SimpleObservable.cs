/*
 * Keeps a list of items, created on first use, and raises ItemAdded or ItemRemoved when Add,
 * Remove or RemoveAt changes it. The affected item is passed as the event sender, with empty event
 * args. The constructors and AddRange send every item through Add, so a bulk addition raises one
 * event per item. Writes through the indexer or SetItem, and Clear, change the list without
 * raising either event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;


namespace lordaLio.Collections
{
	public class SimpleObservable<T> : IEnumerable<T>
	{

		#region Constructorm

		public SimpleObservable()
		{

		}

		public SimpleObservable(IEnumerable<T> enumerable)
		{
			AddRange(enumerable);
		}

		public SimpleObservable(params T[] array)
		{
			AddRange(array);
		}

		#endregion

		#region Event handlers

		public event EventHandler ItemAdded;

		/// <summary>
		/// Handlers get the item, not the collection, as sender; the null check skips raising the
		/// event when nobody is subscribed.
		/// </summary>
		protected void OnItemAdded(object sender, EventArgs e)
		{
			if (ItemAdded != null)
			{
				ItemAdded(sender, e);
			}
		}

		public event EventHandler ItemRemoved;

		protected void OnItemRemoved(object sender, EventArgs e)
		{
			if (ItemRemoved != null)
			{
				ItemRemoved(sender, e);
			}

		}

		#endregion

		#region Items

		private List<T> items;
		protected List<T> Items
		{
			get
			{
				if (items == null)
				{
					items = new List<T>();
				}

				return items;
			}
		}


		#endregion

		#region IEnumerable

		public IEnumerator<T> GetEnumerator()
		{
			List<T> components = Items;

			// The count is read once when enumeration starts, so items added during a loop are not
			// visited.
			for (int i = 0, count = components.Count; i < count; i++)
			{
				yield return components[i];
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		#endregion

		#region Add, Remove

		public void Add(T item)
		{
			Items.Add(item);
			OnItemAdded(item, EventArgs.Empty);
		}

		public bool Remove(T item)
		{
			bool found = Items.Remove(item);
			if (found)
			{
				OnItemRemoved(item, EventArgs.Empty);
			}

			return found;
		}

		public bool RemoveAt(int index)
		{
			if (index < 0 || index >= Count)
			{
				return false;
			}

			// The item is read before removal so that ItemRemoved can still pass it.
			T item = Items[index];
			Items.RemoveAt(index);
			OnItemRemoved(item, EventArgs.Empty);

			return true;
		}

		#endregion

		#region Indexer

		public T this[int index]
		{
			get { return Items[index]; }
			set { Items[index] = value; }
		}

		#endregion

		#region Item

		/// <summary>
		/// Unlike the indexer, which lets the list throw on a bad index, this returns the default
		/// of T (null or 0) for an index outside 0 to Count - 1.
		/// </summary>
		public T GetItem(int index)
		{
			if (Contains(index) == true)
			{
				return Items[index];
			}

			return (T)default;
		}

		public bool SetItem(int index, T value)
		{
			if (Contains(index) == true)
			{
				Items[index] = value;
				return true;
			}

			return false;
		}

		#endregion

		#region Descendant services

		public bool Contains(int index)
		{
			return index >= 0 && index < Enumerable.Count(this);
		}

		public bool Contains(T item)
		{
			return Items.Contains(item);
		}

		public void Clear()
		{
			Items.Clear();
		}

		public void ForEach(Action<T> action)
		{
			if (action == null)
			{
				return;
			}

			Items.ForEach(action);
		}

		public int Count
		{
			get { return Items.Count; }
		}

		#endregion

		#region Add/Remove several items

		public void AddRange(IEnumerable<T> items)
		{
			foreach (T item in items)
			{
				Add(item);
			}
		}


		public void AddRange(params T[] items)
		{
			foreach (T item in items)
			{
				Add(item);
			}
		}


		#endregion

	}
}
