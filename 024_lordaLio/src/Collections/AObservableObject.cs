/*
 * Base for observable collections: it declares add, remove, clear and change events, with
 * protected raisers that fire each event only when it has subscribers. Clearing also raises
 * ObservableObjectChanged, but only when ItemsCleared has a handler; adding and removing raise
 * only their own events here.
 */
namespace lordaLio.Collections
{
    using System;

    public abstract class AObservableObject
    {
        #region Events
        public event EventHandler ItemAdded;
        /// <summary>
        /// The sender is passed on unchanged, so handlers get whatever the collection supplies as
        /// sender.
        /// </summary>
        protected void OnItemAdded(object sender, EventArgs e)
        {
            if (this.ItemAdded != null)
            {
                this.ItemAdded(sender, e);
            }
        }

        public event EventHandler ItemRemoved;
        protected void OnItemRemoved(object sender, EventArgs e)
        {
            if (this.ItemRemoved != null)
            {
                this.ItemRemoved(sender, e);
            }
        }
        public event EventHandler ObservableObjectChanged;

        public event EventHandler ItemsCleared;
        protected void OnItemsCleared(object sender, EventArgs e)
        {
            if (this.ItemsCleared != null)
            {
                this.ItemsCleared(sender, e);
                OnObservableObjectChanged(sender);
            }
        }
        #endregion

        #region Methods

        #region On collection changed
        protected void OnObservableObjectChanged(object sender)
        {
            if (this.ObservableObjectChanged != null)
                this.ObservableObjectChanged(sender, EventArgs.Empty);
        }
        #endregion

        #endregion

    }
}
