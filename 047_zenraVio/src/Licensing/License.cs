using zenraVio.Property;
using zenraVio.Users;
using System;
using System.ComponentModel;

namespace zenraVio.Licensing
{
    /// <summary>
    /// Mutable licence record. Each setter raises PropertyChanged with
    /// GalvatecPropertyChangedEventArgs carrying the old and new value. CurrentObjectState tracks
    /// whether a raised change has been recorded.
    /// </summary>
    public class License : INotifyPropertyChanged
    {
        #region Private members

        private int m_iLicenseId = -1;
        private int m_iNumberOfCopies = 0;
        private int m_iNumberOfDaysOrRuns = 0;

        private LicenseMode m_LicenseMode;
        private LicenseType m_LicenseType;
        private LicenseRestrictionType m_LicenseRestrictionType;

        private Customer m_Customer;

        /// <summary>
        /// Convert.ToDateTime(null) yields DateTime.MinValue, so dates left unset compare equal to
        /// DateTime.MinValue.
        /// </summary>
        private DateTime m_dtInstallationDate = Convert.ToDateTime(null);
        private DateTime m_dtDeliveredDate = Convert.ToDateTime(null);
        private DateTime m_dtContractLimitDate = Convert.ToDateTime(null);

        private bool m_bIsLite;
        private bool m_bIsInactive;
        private bool m_bAutomaticActivation;
        private bool m_bAllowFixedGuidUse;

        private string m_strLastVersionAllowed = "";
        private string m_strDescription = "";
        private string m_strCreationCode = "";
        private ObjectState m_ObjectState = ObjectState.Unchanged;

        #endregion

        #region Constructors

        /// <summary>
        /// Fields are assigned directly, not through the setters. No events fire, the state stays
        /// Unchanged, negative counts are not rejected, and bAllowFixedGuidUse does not force the
        /// 30-day count.
        /// </summary>
        public License(int iLicenseId, LicenseMode licenseMode, LicenseType licenseType, LicenseRestrictionType licenseRestrictionType, Customer customer,
                       DateTime dtInstallationDate, DateTime dtDeliveredDate, DateTime dtContractLimitDate, 
                       bool bIsLite, bool bIsInactive, bool bAutomaticActivation,
                       string strLastVersionAllowed, int iNumberOfCopies, int iNumberOfDaysOrRuns, 
                       string strDescription, string strCreationCode, bool bAllowFixedGuidUse = false)
        {
            m_iLicenseId = iLicenseId;

            m_LicenseMode = licenseMode;
            m_LicenseType = licenseType;
            m_LicenseRestrictionType = licenseRestrictionType;

            m_Customer = customer;

            m_dtInstallationDate = dtInstallationDate;
            m_dtDeliveredDate = dtDeliveredDate;
            m_dtContractLimitDate = dtContractLimitDate;

            m_bIsLite = bIsLite;

            m_bIsInactive = bIsInactive;

            m_bAutomaticActivation = bAutomaticActivation;

            m_strLastVersionAllowed = strLastVersionAllowed;

            m_iNumberOfCopies = iNumberOfCopies;
            m_iNumberOfDaysOrRuns = iNumberOfDaysOrRuns;

            m_strDescription = strDescription;
            m_strCreationCode = strCreationCode;

            m_bAllowFixedGuidUse = bAllowFixedGuidUse;
        }

        #endregion

        #region Public events

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Public static read-only properties

        /// <summary>
        /// These uppercase keys differ from the names sent in PropertyChanged events, which use the
        /// property names as written, such as "AutomaticActivation".
        /// </summary>
        public static string AutomaticActivationPropertyName
        {
            get { return m_strAutomaticActivationPropertyName; }
        }

        public static string NumberOfDaysOrRunsPropertyName
        {
            get { return m_strNumberOfDaysOrRunsPropertyName; }
        }

        public static string LicenseRestrictionTypePropertyName
        {
            get { return m_strLicenseRestrictionTypePropertyName; }
        }

        #endregion

        #region Public properties

        public int LicenseId
        {
            get { return m_iLicenseId; }

            set
            {
                // Assigning the current value returns here, so no event is raised and the state is
                // not marked Modified.
                if (m_iLicenseId == value)
                    return;

                int iOldValue = m_iLicenseId;
                m_iLicenseId = value;

                OnPropertyChanged( new GalvatecPropertyChangedEventArgs("LicenseId", iOldValue, m_iLicenseId) );
            }
        }

        public Customer CustomerAssociated
        {
            get { return m_Customer; } 
        }

        /// <summary>
        /// Read-only: the installation date can only be set through the constructor.
        /// </summary>
        public DateTime InstallationDate
        {
            get { return m_dtInstallationDate; }
        }

        public DateTime DeliveredDate
        {
            get { return m_dtDeliveredDate; }

            set
            {
                if (m_dtDeliveredDate == value)
                    return;

                DateTime dtOldValue = m_dtDeliveredDate;
                m_dtDeliveredDate = value;

                OnPropertyChanged( new GalvatecPropertyChangedEventArgs("DeliveredDate", dtOldValue, m_dtDeliveredDate) );
            }
        }

        public DateTime ContractLimitDate
        {
            get { return m_dtContractLimitDate; }

            set
            {
                if (m_dtContractLimitDate == value)
                    return;

                DateTime dtOldValue = m_dtContractLimitDate;
                m_dtContractLimitDate = value;

                OnPropertyChanged( new GalvatecPropertyChangedEventArgs("ContractLimitDate", dtOldValue, m_dtContractLimitDate) );
            }
        }

        public bool IsLite
        {
            get { return m_bIsLite; }

            set
            {
                if (m_bIsLite == value)
                    return;

                bool bOldValue = m_bIsLite;
                m_bIsLite = value;

                OnPropertyChanged( new GalvatecPropertyChangedEventArgs("IsLite", bOldValue, m_bIsLite) );
            }
        }

        public bool IsInactive
        {
            get { return m_bIsInactive; }

            set
            {
                if (m_bIsInactive == value)
                    return;

                bool bOldValue = m_bIsInactive;
                m_bIsInactive = value;

                OnPropertyChanged( new GalvatecPropertyChangedEventArgs("IsInactive", bOldValue, m_bIsInactive) );
            }
        }

        public bool AutomaticActivation
        {
            get { return m_bAutomaticActivation; }

            set
            {
                if (m_bAutomaticActivation == value)
                    return;

                bool bOldValue = m_bAutomaticActivation;
                m_bAutomaticActivation = value;

                OnPropertyChanged( new GalvatecPropertyChangedEventArgs("AutomaticActivation", bOldValue, m_bAutomaticActivation) );
            }
        }

        public string LastVersionAllowed
        {
            get { return m_strLastVersionAllowed; }

            set
            {
                 if (m_strLastVersionAllowed == value)
                    return;

                 string strOldValue = m_strLastVersionAllowed;
                 m_strLastVersionAllowed = value;
                
                OnPropertyChanged( new GalvatecPropertyChangedEventArgs("LastVersionAllowed", strOldValue, m_strLastVersionAllowed) );
            }
        }

        public string Description
        {
            get { return m_strDescription; }

            set
            {
                if (m_strDescription == value)
                    return;

                string strOldValue = m_strDescription;
                m_strDescription = value;

                OnPropertyChanged( new GalvatecPropertyChangedEventArgs("Description", strOldValue, m_strDescription) );
            }
        }

        public string CreationCode
        {
            get { return m_strCreationCode; }

            set
            {
                if (m_strCreationCode == value)
                    return;

                string strOldValue = m_strCreationCode;
                m_strCreationCode = value;

                OnPropertyChanged( new GalvatecPropertyChangedEventArgs("CreationCode", strOldValue, m_strCreationCode) );
            }
        }

        public bool HasLastVersionAllowed
        {
            get
            {
                // Trimmed text is tested, so blank, whitespace-only, "-1" and " -1 " all report
                // false.
                if (m_strLastVersionAllowed.Trim().Length == 0)
                    return false;

                if (m_strLastVersionAllowed.Trim() == "-1")
                    return false;

                return true;
            }
        }

        public bool AllowFixedGuidUse
        {
            get { return m_bAllowFixedGuidUse; }

            set
            {
                if (m_bAllowFixedGuidUse == value)
                    return;

                bool bOldValue = m_bAllowFixedGuidUse;
                m_bAllowFixedGuidUse = value;

                OnPropertyChanged( new GalvatecPropertyChangedEventArgs("AllowFixedGuidUse", bOldValue, m_bAllowFixedGuidUse) );

                // Order matters. The AllowFixedGuidUse event goes out first, then enabling the
                // flag forces NumberOfDaysOrRuns to 30, which raises its own event. Disabling the
                // flag leaves the count unchanged.
                if (m_bAllowFixedGuidUse == true)
                    NumberOfDaysOrRuns = m_iFixedNumberOfDaysOrRunsToAllowFixedGuidUse;
            }
        }

        public LicenseMode LicenseModeAssociated
        {
            get { return m_LicenseMode; }

            set
            {
                if (m_LicenseMode == value)
                    return;

                LicenseMode oldLicenseMode = m_LicenseMode;
                m_LicenseMode = value;

                OnPropertyChanged( new GalvatecPropertyChangedEventArgs("LicenseModeAssociated", oldLicenseMode, m_LicenseMode) );
            }
        }

        public LicenseType LicenseTypeAssociated
        {
            get { return m_LicenseType; }

            set
            {
                if (m_LicenseType == value)
                    return;

                LicenseType oldLicenseType = m_LicenseType;
                m_LicenseType = value;

                OnPropertyChanged( new GalvatecPropertyChangedEventArgs("LicenseTypeAssociated", oldLicenseType, m_LicenseType) );
            }
        }

        public LicenseRestrictionType LicRestrictionType
        {
            get { return m_LicenseRestrictionType; }

            set
            {
                if (m_LicenseRestrictionType == value)
                    return;

                LicenseRestrictionType oldLicenseRestrictionType = m_LicenseRestrictionType;
                m_LicenseRestrictionType = value;

                OnPropertyChanged( new GalvatecPropertyChangedEventArgs("LicRestrictionType", oldLicenseRestrictionType, m_LicenseRestrictionType) );
            }
        }

        public int NumberOfCopies
        {
            get { return m_iNumberOfCopies; }

            set
            {
                if (m_iNumberOfCopies == value)
                    return;

                // A negative value is dropped silently, with no event and no state change. Zero is
                // accepted.
                if (value < 0)
                    return;

                int iOldValue = m_iNumberOfCopies;
                m_iNumberOfCopies = value;

                OnPropertyChanged( new GalvatecPropertyChangedEventArgs("NumberOfCopies", iOldValue, m_iNumberOfCopies) );
            }
        }

        public int NumberOfDaysOrRuns
        {
            get { return m_iNumberOfDaysOrRuns; }

            set
            {
                if (m_iNumberOfDaysOrRuns == value)
                    return;

                // A negative value is dropped silently, with no event and no state change. Zero is
                // accepted.
                if (value < 0)
                    return;

                int iOldValue = m_iNumberOfDaysOrRuns;
                m_iNumberOfDaysOrRuns = value;

                OnPropertyChanged( new GalvatecPropertyChangedEventArgs("NumberOfDaysOrRuns", iOldValue, m_iNumberOfDaysOrRuns) );
            }
        }

        public ObjectState CurrentObjectState { get { return m_ObjectState; } }

        /// <summary>
        /// The day or run count forced when AllowFixedGuidUse is switched on, currently 30.
        /// </summary>
        public static int FixedNumberOfDaysOrRunsToAllowFixedGuidUse { get { return m_iFixedNumberOfDaysOrRunsToAllowFixedGuidUse; } }

        #endregion
        #region Public methods

        /// <summary>
        /// Unsaved and cloned licences display as "-1".
        /// </summary>
        public override string ToString()
        {
            return m_iLicenseId.ToString();
        }

        /// <summary>
        /// If no handler is attached, this returns before the state update. Changes made while
        /// nobody listens leave CurrentObjectState at Unchanged.
        /// </summary>
        public void OnPropertyChanged(GalvatecPropertyChangedEventArgs e)
        {
            if (this.PropertyChanged == null)
                return;

            this.PropertyChanged(this, e);
            m_ObjectState = ObjectState.Modified;
        }

        /// <summary>
        /// Clone the current License
        /// </summary>
        /// <returns>The cloned License</returns>
        public License Clone()
        {
            // The clone gets id -1 and an empty creation code, so it reads as a new licence. The
            // LicenseMode instance is shared rather than copied. The clone starts Unchanged with
            // no subscribers.
            return new License(-1,
                               m_LicenseMode,
                               m_LicenseType,
                               m_LicenseRestrictionType,
                               m_Customer, 
                               m_dtInstallationDate,
                               m_dtDeliveredDate, m_dtContractLimitDate,
                               m_bIsLite,
                               m_bIsInactive,
                               m_bAutomaticActivation,
                               m_strLastVersionAllowed,
                               m_iNumberOfCopies,
                               m_iNumberOfDaysOrRuns,
                               m_strDescription,
                               "",
                               m_bAllowFixedGuidUse);
        }

        #endregion
        #region Private static properties

        private static string m_strAutomaticActivationPropertyName = "AUTOMATICACTIVATION";
        private static string m_strNumberOfDaysOrRunsPropertyName = "NUMBEROFDAYSORRUNS";
        private static string m_strLicenseRestrictionTypePropertyName = "LICRESTRICTIONTYPE";

        /// <summary>
        /// 30, exposed as FixedNumberOfDaysOrRunsToAllowFixedGuidUse.
        /// </summary>
        private static int m_iFixedNumberOfDaysOrRunsToAllowFixedGuidUse = 30;

        #endregion
    }
}
