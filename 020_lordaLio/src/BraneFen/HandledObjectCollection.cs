using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace lordaLio.BraneFen
{
    /// <summary>
    /// A collection of handled objects.
    /// </summary>
    /// <typeparam name="T">The type of object in the collection.</typeparam>
    public class HandledObjectCollection<T> : KeyedCollection<Handle, T> where T : HandledObject
    {
        #region Override methods.

        /// <summary>
        /// Returns the key for the specified object that is unique to each object.
        /// </summary>
        /// <param name="item">The item to return key of.</param>
        /// <returns>The key for the item.</returns>
        protected override Handle GetKeyForItem(T item)
        {
            return item.Handle;
        }

        /// <summary>
        /// Removes the collection item at the specified index.
        /// </summary>
        /// <param name="index">The index of the item to be removed.</param>
        protected override void RemoveItem(int index)
        {
            // Read the item before the base call removes it, otherwise its reference is lost and
            // stays in the instance lookup.
            var item = this[index];
            this.instanceLookup.Remove(item);
            base.RemoveItem(index);
        }

        /// <summary>
        /// Sets the specified item at zero-based index index.
        /// </summary>
        /// <param name="index">Zero-based index.</param>
        /// <param name="item">The object to place into collection.</param>
        protected override void SetItem(int index, T item)
        {
            // Capture the replaced item first so the lookup can drop it after the base class has
            // swapped the slot and its key.
            var oldItem = this[index];
            base.SetItem(index, item);
            this.instanceLookup.Remove(oldItem);
            this.instanceLookup.Add(item);
        }

        /// <summary>
        /// Inserts an element into the Collection at the specified zero-based index.
        /// </summary>
        /// <param name="index">Zero-based index.</param>
        /// <param name="item">The object to insert.</param>
        protected override void InsertItem(int index, T item)
        {
            // The base call runs first, so a duplicate handle throws before the lookup is touched
            // and both stores stay in step.
            base.InsertItem(index, item);
            this.instanceLookup.Add(item);
        }

        /// <summary>
        /// Removes all items from the Collection.
        /// </summary>
        protected override void ClearItems()
        {
            base.ClearItems();
            this.instanceLookup.Clear();
        }

        /// <summary>
        /// Determines whether an element is in the Collection.
        /// </summary>
        /// <param name="item">The object to locate in the Collection.</param>
        public bool Contains(T item)
        {
            // Uses the hash set of instances rather than the key dictionary, so membership goes by
            // the item's own equality and not by its handle.
            return (this.instanceLookup.Contains(item));
        }

        #endregion

        #region Fields
        /// <summary>
        /// Mirrors the collection's items so that Contains does not scan the list; every insert,
        /// set, remove and clear must keep it in step.
        /// </summary>
        private HashSet<T> instanceLookup = new HashSet<T>();
        #endregion
    }
}
