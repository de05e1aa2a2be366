using System;
using System.Collections;
using System.Collections.Generic;

namespace lordaLio.BraneFen
{
	/// <summary>
	/// Tool list that sets each tool's GenBeam to the owning beam and raises CollectionChanged
	/// after every change.
	/// </summary>
	public class ToolCollection : IList<Tool>
	{
		private GenBeam parentGenBeam;

		public ToolCollection(GenBeam parentGenBeam)
		{
			this.parentGenBeam = parentGenBeam;
		}

		public event EventHandler CollectionChanged;

		protected void OnCollectionChanged()
		{
			if (this.CollectionChanged != null)
			{
				this.CollectionChanged(this, EventArgs.Empty);
			}
		}

		private List<Tool> internalList = new List<Tool>();

		public int IndexOf(Tool item)
		{
			return this.internalList.IndexOf(item);
		}

		public void Insert(int index, Tool item)
		{
			item.GenBeam = this.parentGenBeam;
			this.internalList.Insert(index, item);
			this.OnCollectionChanged();
		}

		public void RemoveAt(int index)
		{
			var removeObj = this.internalList[index];
			this.internalList.RemoveAt(index);
			removeObj.GenBeam = null;
			this.OnCollectionChanged();
		}

		public Tool this[int index]
		{
			get { return this.internalList[index]; }
			set
			{
				// The replaced tool keeps its old GenBeam.
				value.GenBeam = this.parentGenBeam;
				this.internalList[index] = value;
				this.OnCollectionChanged();
			}
		}

		public void Add(Tool item)
		{
			item.GenBeam = this.parentGenBeam;
			this.internalList.Add(item);
			this.OnCollectionChanged();
		}

		public void Clear()
		{
			this.internalList.ForEach(t => t.GenBeam = null);
			this.internalList.Clear();
			this.OnCollectionChanged();
		}

		public bool Contains(Tool item)
		{
			return this.internalList.Contains(item);
		}

		public void CopyTo(Tool[] array, int arrayIndex)
		{
			this.internalList.CopyTo(array, arrayIndex);
		}

		public int Count => internalList.Count;
		public bool IsReadOnly => false;

		/// <summary>
		/// The GenBeam is cleared only if the item was actually removed, but CollectionChanged is
		/// raised either way.
		/// </summary>
		public bool Remove(Tool item)
		{
			var result = this.internalList.Remove(item);

			if (result)
			{
				item.GenBeam = null;
			}

			this.OnCollectionChanged();
			return result;
		}

		public IEnumerator<Tool> GetEnumerator()
		{
			return this.internalList.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.internalList.GetEnumerator();
		}
	}
}
