/*
 * List of analysed tools that raises CollectionChanged after each change. When built with a parent
 * beam, it sets that beam as GenBeam on every tool added, inserted or assigned by index, and sets
 * GenBeam to null on tools removed, so a tool's GenBeam shows which beam's list holds it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace lordaLio.BraneFen
{
	public class AnalysedToolCollection : IList<AnalysedTool>
	{
		private GenBeam parentBeam;

		public AnalysedToolCollection()
		{
		}

		internal AnalysedToolCollection(GenBeam parentBeam)
		{
			this.parentBeam = parentBeam;
		}

		public event EventHandler CollectionChanged;

		protected void OnCollectionChanged()
		{
			CollectionChanged?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// Returns an array filtered by type or subtype, taken at the time of the call.
		/// </summary>
		public IEnumerable<T> FilterByType<T>() where T : AnalysedTool
		{
			return AnalysedTool.FilterTools<T>(this);
		}

		private List<AnalysedTool> internalList = new List<AnalysedTool>();

		public void CopyTo(AnalysedTool[] array)
		{
			internalList.CopyTo(array);
		}

		public AnalysedTool[] ToArray()
		{
			return internalList.ToArray();
		}

		public int IndexOf(AnalysedTool item)
		{
			return internalList.IndexOf(item);
		}

		public void Insert(int index, AnalysedTool item)
		{
			internalList.Insert(index, item);
			if (parentBeam != null)
			{
				item.GenBeam = parentBeam;
			}

			OnCollectionChanged();
		}

		public void RemoveAt(int index)
		{
			if (parentBeam != null)
			{
				internalList[index].GenBeam = null;
			}

			internalList.RemoveAt(index);
			OnCollectionChanged();
		}

		public AnalysedTool this[int index]
		{
			get { return internalList[index]; }
			set
			{
				internalList[index] = value;
				if (parentBeam != null)
				{
					value.GenBeam = parentBeam;
				}

				OnCollectionChanged();
			}
		}

		public void Add(AnalysedTool item)
		{
			internalList.Add(item);
			if (parentBeam != null)
			{
				item.GenBeam = parentBeam;
			}

			OnCollectionChanged();
		}

		public void Clear()
		{
			// Clears GenBeam on every tool, even when there is no parent beam.
			internalList.ForEach(t => t.GenBeam = null);
			internalList.Clear();
			OnCollectionChanged();
		}

		public bool Contains(AnalysedTool item)
		{
			return internalList.Contains(item);
		}

		public bool ContainsTool(AnalysedTool tool)
		{
			// Unlike Contains, this also matches tools for which IsEqualTo reports equality.
			return internalList.Any(t => t == tool || t.IsEqualTo(tool));
		}

		public void CopyTo(AnalysedTool[] array, int arrayIndex)
		{
			internalList.CopyTo(array, arrayIndex);
		}

		public int Count
		{
			get { return internalList.Count; }
		}

		public bool IsReadOnly
		{
			get { return false; }
		}

		public bool Remove(AnalysedTool item)
		{
			// GenBeam is cleared before the removal is tried, and the event fires whether or not
			// the item was found.
			if (parentBeam != null)
			{
				item.GenBeam = null;
			}

			var removed = internalList.Remove(item);
			OnCollectionChanged();
			return removed;
		}

		public IEnumerator<AnalysedTool> GetEnumerator()
		{
			return internalList.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return internalList.GetEnumerator();
		}
	}
}
