/*
 * Forces keyed by their load case, so a collection holds at most one force per load case.
 */
using System.Collections.ObjectModel;

namespace lordaLio.BraneFen
{
    public class ForceCollection : KeyedCollection<LoadCase, Force>
    {
        #region Methods

        protected override LoadCase GetKeyForItem(Force item)
        {
            return item.LoadCase;
        } 

        #endregion Methods

    }
}
