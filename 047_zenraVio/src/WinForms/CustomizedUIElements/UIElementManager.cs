/*
 * Keeps one shared instance that appends a named menu item, wired to a click handler, to a
 * WinForms context menu, and does nothing when any argument is missing.
 */
using System;
using System.Windows.Forms;

using zenraVio.WinForms.CustomizedUIElements;

namespace zenraVio.WinForms.CustomizedUIElements
{
    public class UIElementManager
    {
        #region Private Members
        //
        // Singleton instance.
        //
        static UIElementManager m_Instance;
        #endregion

        #region Singleton Instance
        public static UIElementManager Instance
        {
            get
            {
                return UIElementManager.m_Instance;
            }
        } 
        #endregion

        #region Constructor
        //
        // Constructor.
        //
        private UIElementManager()
        {
        }

        /// <summary>
        /// The static constructor runs before the class is first used, so Instance is set before
        /// any caller reads it and never returns null.
        /// </summary>
        static UIElementManager()
        {
            UIElementManager.m_Instance = new UIElementManager();
        } 
        #endregion

        #region Public Methods
        public void AddMenuItemToContextMenu(ContextMenu cm, string strMenuItemName, EventHandler eventHandler)
        {
            // Each guard returns silently, so bad input adds no item and raises no error.
            if (cm == null)
            {
                return;
            }

            if (string.IsNullOrEmpty(strMenuItemName))
            {
                return;
            }

            if (eventHandler == null)
            {
                return;
            }

            // This constructor attaches the handler to the item's Click event.
            MenuItem mi = new MenuItem(strMenuItemName, eventHandler);

            cm.MenuItems.Add(mi);
        } 
        #endregion
    }
}
