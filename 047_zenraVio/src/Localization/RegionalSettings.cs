/*
 * Holds a list of RegionSettings and finds one by region name. The list property raises
 * PropertyChanged only when a different list object is assigned. Adding or removing entries in the
 * existing list raises nothing. GetRegionSettingsByName returns the first entry whose name matches
 * without regard to case, or null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

namespace zenraVio.Localization
{
    public class RegionalSettings : INotifyPropertyChanged
    {
        #region Attributes
        private List<RegionSettings> m_SettingsByRegion =
            new List<RegionSettings>();
        #endregion Attributes

        #region Properties
        /// <summary>
        /// Get or set the collection of region configurations
        /// </summary>
        public List<RegionSettings> SettingsByRegion
        {
            get { return m_SettingsByRegion; }
            set
            {
                // This compares list references, not contents, so assigning a new list with
                // identical entries still notifies.
                if (m_SettingsByRegion != value)
                {
                    m_SettingsByRegion = value;
                    NotifyPropertyChanged("SettingsByRegion");
                }
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion Properties

        #region Constructor
        public RegionalSettings()
        {
        }
        #endregion Constructor

        #region Public Methods
        /// <summary>
        /// Get the RegionSettings by the region name
        /// </summary>
        /// <param name="strRegionName">Region name</param>
        /// <returns>Region settings that corresponds to the provided name</returns>
        public RegionSettings GetRegionSettingsByName(string strRegionName)
        {
            // A null or empty name returns null before any search. So does a null or empty list,
            // checked next.
            if (string.IsNullOrEmpty(strRegionName))
            {
                return null;
            }

            if (m_SettingsByRegion == null || m_SettingsByRegion.Count == 0)
            {
                return null;
            }

            // string.Compare with ignoreCase true uses the current culture, so "dach" matches
            // "DACH". The query is deferred, so it walks the list once for Count and again for
            // First.
            IEnumerable<RegionSettings> regions =
                from regSets
                in m_SettingsByRegion
                where string.Compare(regSets.Name, strRegionName, true) == 0
                select regSets;

            if (regions == null || regions.Count() == 0)
            {
                return null;
            }

            // With duplicate names, the entry that comes earliest in the list wins.
            return regions.First<RegionSettings>();
        }
        #endregion Public Methods

        #region Protected Methods
        protected void NotifyPropertyChanged(String strPropertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(strPropertyName));
            }
        }
        #endregion Protected Methods

    }
}
