/*
 * Keeps each tool's Element pointing at the owning element: tools that are inserted or that
 * replace another are given it, and tools that are removed or cleared get null.
 */
using System.Collections.ObjectModel;

namespace lordaLio.BraneFen
{
    public class ConstructionToolCollection : Collection<ConstructionTool>
    {
        private Element element;
        internal ConstructionToolCollection(Element element)
        {
            this.element = element;
        }

        protected override void InsertItem(int index, ConstructionTool item)
        {
            item.Element = element;
            base.InsertItem(index, item);
        }

        protected override void SetItem(int index, ConstructionTool item)
        {
            item.Element = element;
            base.SetItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            // The reference is cleared before removal, while the item can still be reached by
            // index.
            this[index].Element = null;
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            // Every tool is detached before the list is emptied, since afterwards the tools can no
            // longer be enumerated.
            foreach (ConstructionTool tool in this)
            {
                tool.Element = null;
            }
            base.ClearItems();
        }
    }
}
