using System;
using System.ComponentModel;

namespace zenraVio.Licensing
{
    /// <summary>
    /// Maintenance expiry for one licence. Only ExpirationDate can change after construction, and
    /// its change is tracked like License.
    /// </summary>
    public class LicenseMaintenance : INotifyPropertyChanged
    {
        #region Private members

        private int m_iId = -1;

        private License m_License;

        private DateTime m_dtUpdatingDate = Convert.ToDateTime(null);
        private DateTime m_dtExpirationDate = Convert.ToDateTime(null);

        private ObjectState m_ObjectState = ObjectState.Unchanged;

        #endregion

        #region Constructors

        public LicenseMaintenance(int iId, License license, DateTime dtUpdatingDate, DateTime dtExpirationDate)
        {
            m_iId = iId;
            m_License = license;
            m_dtUpdatingDate = dtUpdatingDate;
            m_dtExpirationDate = dtExpirationDate;
        }

        /// <summary>
        /// The id is taken from the licence's id. A null licence leaves it at -1, and null data
        /// leaves both dates at DateTime.MinValue.
        /// </summary>
        public LicenseMaintenance(License license, LicensesMaintenanceData licensesMaintenanceData)
        {
            if (license != null)
                m_iId = license.LicenseId;

            m_License = license;
        
            if (licensesMaintenanceData != null)
            {
                m_dtUpdatingDate = licensesMaintenanceData.UpdatingDate;
                m_dtExpirationDate = licensesMaintenanceData.ExpirationDate;
            }
        }

        #endregion

        #region Public events

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Public properties

        public License LicenseAssociated
        {
            get { return m_License; }
        }

        public int Id
        {
            get { return m_iId; }
        }

        public DateTime UpdatingDate
        {
            get{ return m_dtUpdatingDate; }
        }

        public DateTime ExpirationDate
        {
            get{ return m_dtExpirationDate; }

            set 
            {
                if (m_dtExpirationDate == value)
                    return;

                m_dtExpirationDate = value;
                // Unlike License, this plain PropertyChangedEventArgs carries no old value.
                OnPropertyChanged(new PropertyChangedEventArgs("ExpirationDate"));
            }
        }

        public ObjectState CurrentObjectState{ get { return m_ObjectState; } }

        #endregion
        #region Public methods

        /// <summary>
        /// Ids below 1, including the default -1 and an unsaved licence's id, count as incomplete.
        /// </summary>
        public bool IsLicenseDataCompleted()
        {
            if (m_iId < 1)
                return false;

            if (m_License == null)
                return false;

            return true;
        }

        /// <summary>
        /// State becomes Modified only when a handler is attached.
        /// </summary>
        public void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (this.PropertyChanged == null)
                return;

            this.PropertyChanged(this, e);
            m_ObjectState = ObjectState.Modified;
        }

        #endregion
    }
}
