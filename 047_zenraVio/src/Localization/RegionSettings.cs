/*
 * Holds a region name and a default profile name. It raises PropertyChanged when either one
 * actually changes, so bound views can refresh.
 */
using System;
using System.ComponentModel;

namespace zenraVio.Localization
{
    public class RegionSettings : INotifyPropertyChanged
    {
        #region Attributes
        private string m_strName = "";
        private string m_strDefaultProfile = "";
        #endregion Attributes

        #region Properties
        /// <summary>
        /// Region name
        /// </summary>
        public string Name
        {
            get { return m_strName; }
            set
            {
                // String inequality compares by value, so reassigning an equal string raises
                // nothing. Setting null differs from the initial empty string and does raise a
                // change.
                if (m_strName != value)
                {
                    m_strName = value;
                    NotifyPropertyChanged("Name");
                }
            }
        }

        /// <summary>
        /// Get or set the default profile associated to this region
        /// </summary>
        public string DefaultProfile
        {
            get { return m_strDefaultProfile; }
            set
            {
                // The same rule applies here: only a different value is stored and announced,
                // using the property name "DefaultProfile".
                if (m_strDefaultProfile != value)
                {
                    m_strDefaultProfile = value;
                    NotifyPropertyChanged("DefaultProfile");
                }
            }
        }
        #endregion Properties

        #region Constructor
        /// <summary>
        /// Default constructor
        /// </summary>
        public RegionSettings()
        { }
        #endregion Constructor

        #region INotifyProperty Members.
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion INotifyProperty Members.

        #region Protected Methods
        /// <summary>
        /// Notify to Property Changed subscribers that a property has changed
        /// </summary>
        /// <param name="strPropertyName">Property name</param>
        protected void NotifyPropertyChanged(String strPropertyName)
        {
            // The null check is needed because raising an event with no subscribers would throw.
            // With no handlers attached, the new value is still stored, just silently.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(strPropertyName));
            }
        }
        #endregion Protected Methods
    }
}
