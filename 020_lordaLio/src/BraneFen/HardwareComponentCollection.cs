/*
 * Keeps an ordered list of hardware components and keeps each item's owner tool entity equal to
 * the collection's. Adding, inserting or setting by index assigns the owner, removing or clearing
 * sets it to null, and changing ParentToolEntity updates every item. Because a component forwards
 * its owner to its own nested collection, these assignments reach all descendants. SaveToMap and
 * LoadFromMap convert the list to and from a HardWrComp[] map through the component map methods.
 */
using System;
using System.Collections.Generic;
using lordaLio.Collections;

namespace lordaLio.BraneFen
{
	public class HardwareComponentCollection : System.Collections.Generic.IList<HardwareComponent>
	{
        private ToolEntity parentToolEntity;
        internal ToolEntity ParentToolEntity
        {
            get { return parentToolEntity; }
            set
            {
                parentToolEntity = value;
                internalList.ForEach((c) => { c.ToolEntity = parentToolEntity; });
            }
        }

		public HardwareComponentCollection() {}
        /// <summary>
        /// Stores the owner without visiting items, since the list is still empty at this point.
        /// </summary>
        internal HardwareComponentCollection(ToolEntity parentToolEntity)
        {
            this.parentToolEntity = parentToolEntity;
        }

        internal HsbMap SaveToMap() {
			HsbMap map = new HsbMap("HardWrComp[]");
            foreach(var hComp in this)
            {
                map.Add(hComp.SaveToMap());
            }
			return map;
		}
        /// <summary>
        /// Replaces the contents, and the existing items lose their owner first. HardWrComp entries
        /// are read before legacy Hardware entries, so in a mixed map all current-format items come
        /// first.
        /// </summary>
        internal void LoadFromMap(HsbMap map, Project parentProject)
        {
			Clear();
			foreach (var compMap in map.GetEntries<HsbMap>("HardWrComp"))
            {
				HardwareComponent comp = new HardwareComponent();
				comp.LoadFromMap(compMap, parentProject);
                Add(comp);
			}
			foreach(var legacyMap in map.GetEntries<HsbMap>("Hardware")) {
				HardwareComponent alternateComp = new HardwareComponent();
				alternateComp.LoadLegacyHardwareFromMap(legacyMap);
				Add(alternateComp);
			}
        }

		private List<HardwareComponent> internalList = new List<HardwareComponent>();

		#region IList<Hardwarecomponent> Members
		public int IndexOf(HardwareComponent item)
		{
			return internalList.IndexOf(item);
		}

		public void Insert(int index, HardwareComponent item)
		{
            item.ToolEntity = parentToolEntity;
            internalList.Insert(index, item);
		}

        public void RemoveAt(int index) {
            // The owner is cleared before removal; an index out of range throws from the list
            // indexer before anything changes.
            internalList[index].ToolEntity = null;
            internalList.RemoveAt(index);
		}

		public HardwareComponent this[int index]
		{
			get { return internalList[index]; }
			set
			{
				value.ToolEntity = parentToolEntity;
				internalList[index] = value;
			}
		}
		#endregion

		#region ICollection<Hardwarecomponent> Members
		public void Add(HardwareComponent item)
		{
			// Adding the item before setting its owner means the list holds it even if that
			// assignment throws.
			internalList.Add(item);
			item.ToolEntity = parentToolEntity;
		}

        public void Clear() {
            internalList.ForEach((c) => { c.ToolEntity = null; });
			internalList.Clear();
		}

		public bool Contains(HardwareComponent item)
		{
			return internalList.Contains(item);
		}

		public void CopyTo(HardwareComponent[] array, int arrayIndex)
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

		public bool Remove(HardwareComponent item)
		{
			bool result = internalList.Remove(item);
			if (result)
			{
				// The owner is cleared only when the item was actually found and removed.
				item.ToolEntity = null;
			}
			return result;
		}
		#endregion


		#region IEnumerable<Hardwarecomponent> Members
		public System.Collections.Generic.IEnumerator<HardwareComponent> GetEnumerator()
		{
			return internalList.GetEnumerator();
		}
		#endregion
		#region IEnumerable Members
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return internalList.GetEnumerator();
		}
		#endregion


	}
}
