using System;
using System.Collections;
using System.Collections.Generic;

namespace lordaLio.BraneFen
{
	/// <summary>
	/// List of components that keeps each component's Sip pointing at the owning panel.
	/// </summary>
	public class SipComponentCollection : IList<SipComponent>
	{
		private Sip parentSip;

		internal SipComponentCollection(Sip parentSip)
		{
			this.parentSip = parentSip;
		}
		
		private List<SipComponent> internalList = new List<SipComponent>();

		public int IndexOf(SipComponent item)
		{
			return this.internalList.IndexOf(item);
		}

		public void Insert(int index, SipComponent item)
		{
			this.internalList.Insert(index, item);
			
			// A collection built with a null parent leaves the Sip of added items untouched.
			if (this.parentSip != null)
			{
				item.Sip = this.parentSip;
			}
		}

		public void RemoveAt(int index)
		{
			if (this.parentSip != null)
			{
				this.internalList[index].Sip = null;
			}
			
			this.internalList.RemoveAt(index);
		}

		public SipComponent this[int index]
		{
			get { return this.internalList[index]; }
			set
			{
				// The replaced component keeps its old Sip.
				this.internalList[index] = value;
				
				if (this.parentSip != null)
				{
					value.Sip = this.parentSip;
				}
			}
		}

		public void Add(SipComponent item)
		{
			this.internalList.Add(item);
			
			if (this.parentSip != null)
			{
				item.Sip = this.parentSip;
			}
		}

		public void Clear()
		{
			// Detaches every component even when there is no parent panel, unlike Remove and
			// RemoveAt.
			this.internalList.ForEach(t => t.Sip = null);
			this.internalList.Clear();
		}

		public bool Contains(SipComponent item)
		{
			return this.internalList.Contains(item);
		}

		public void CopyTo(SipComponent[] array, int arrayIndex)
		{
			this.internalList.CopyTo(array, arrayIndex);
		}

		public int Count => this.internalList.Count;
		public bool IsReadOnly => false;

		public bool Remove(SipComponent item)
		{
			if (this.parentSip != null)
			{
				// The Sip is cleared even if the item is not in the list.
				item.Sip = null;
			}
			
			return this.internalList.Remove(item);
		}

		public IEnumerator<SipComponent> GetEnumerator()
		{
			return this.internalList.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.internalList.GetEnumerator();
		}
	}
}
