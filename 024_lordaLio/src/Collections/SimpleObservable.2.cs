/*
 * Part of the generic observable list: the backing list is created on first access, and
 * SetItemList replaces the items with those of another list.
 */
namespace lordaLio.Collections
{
    using System.Collections.Generic;

    public partial class SimpleObservable<T> : AObservableObject, IEnumerable<T>
    {
        private List<T> _itemList;
        protected List<T> ItemList
        {
            get 
            {
                if (this._itemList == null)
                {
                    this._itemList = new List<T>();
                }
                return this._itemList;
            }
        }

        /// <summary>
        /// Clears first, then appends every element of list in order.
        /// </summary>
        public void SetItemList(List<T> list)
        {
            this.Items.Clear();
            this.Items.AddRange(list);
        }
    }
}
