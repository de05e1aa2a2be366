/*
 * Bundles the licenses and fingerprints DataSets with the display text and flags that describe how
 * a licenses report was filtered and how it should be laid out. Most filter choices arrive already
 * as strings, such as mode, type, customer, office and date descriptions, alongside a few state
 * values and a module Hashtable. The constructor fills every field. The DataSets, CustomerType,
 * ExpandModules and ReportFingerPrintData are read-only afterwards, while everything else has a
 * setter so callers can adjust the text before use. No method here derives or validates values.
 */
using System.Collections;
using System.Data;
using zenraVio.Users;
using zenraVio.Licensing;

namespace zenraVio.Reports
{
    public class LicensesReportInformation
    {
        /// <summary>
        /// Stores each argument in its own field with no copying or checks. The DataSets and the
        /// Hashtable stay shared with the caller, so later changes to them show through this
        /// object, and a null string replaces the empty-string initializer.
        /// </summary>
        public LicensesReportInformation( DataSet dsLicenses, 
                                          DataSet dsFingerPrints,
                                          string strLicenseNumber, 
                                          string strLicenseMode, 
                                          string strLicenseType,
                                          string strLicenseRestrictionType,
                                          string strCustomerType,
                                          string strCustomer, 
                                          string strProductName, 
                                          string strModulesFilter,
                                          Hashtable htModules,
                                          bool bAreAllModulesSelected,
                                          MaintenanceState eMaintenanceState, 
                                          string strComputerName, 
                                          string strComputerOS, 
                                          string strComputerUserName, 
                                          string strAutoCadVersion, 
                                          string strGarviNixVersion,
                                          string strAutoCadSN, 
                                          string strHardwareKey, 
                                          string strDateLimitPayedDescription, 
                                          string strGeneratorHardwareKey, 
                                          string strOffice,
                                          ActivationState eActivationState,
                                          bool bIsSite,
                                          bool bIsLite,
                                          FingerPrintsSearchState eFPSearchState,
                                          string strDateExpirationDescription,
                                          string strLicenseMaintenanceExpirationPeriod,
                                          bool bExpandModules,
                                          bool bReportFingerPrintData,
                                          bool bCountAndDisplayOnlySelectedModules)
        {
            m_dsLicenses = dsLicenses;
            m_dsFingerPrints = dsFingerPrints;
            m_strLicenseNumber = strLicenseNumber;
            m_strLicenseMode = strLicenseMode;
            m_strLicenseType = strLicenseType;
            m_strLicResType = strLicenseRestrictionType;
            m_strCustomerType = strCustomerType;
            m_strCustomer = strCustomer;
            m_strProductName = strProductName;
            m_strModulesFilter = strModulesFilter;
            m_htModules = htModules;
            m_bAreAllModulesSelected = bAreAllModulesSelected;
            m_eMaintenanceState = eMaintenanceState;
            m_strComputerName = strComputerName;
            m_strComputerOS = strComputerOS;
            m_strComputerUserName = strComputerUserName;
            m_strAutoCadVersion = strAutoCadVersion;
            m_strGarviNixVersion = strGarviNixVersion;
            m_strAutoCadSN = strAutoCadSN;
            m_strHardwareKey = strHardwareKey;
            m_strDateLimitPayedDescription = strDateLimitPayedDescription;
            m_strGeneratorHardwareKey = strGeneratorHardwareKey;
            m_strOffice = strOffice;
            m_eActivationState = eActivationState;
            m_bIsSite = bIsSite;
            m_bIsLite = bIsLite;
            m_eFPSearchState = eFPSearchState;
            m_strDateExpirationDescription = strDateExpirationDescription;
            m_strLicenseMaintenanceExpirationPeriod = strLicenseMaintenanceExpirationPeriod;
            m_bExpandModules = bExpandModules;
            m_bReportFingerPrintData = bReportFingerPrintData;
            m_bCountAndDisplayOnlySelectedModules = bCountAndDisplayOnlySelectedModules;
        }

        /// <summary>
        /// Returns the caller's DataSet itself, so rows added or removed through it change the data
        /// every other holder sees.
        /// </summary>
        public DataSet LicensesDataSet
        {
            get{ return m_dsLicenses; }
        }

        /// <summary>
        /// Fingerprint rows are kept in a separate DataSet from the license rows, and nothing here
        /// links the two.
        /// </summary>
        public DataSet FingerPrintsDataSet
        {
            get{ return m_dsFingerPrints; }
        }

        /// <summary>
        /// The string properties below only store text; changing one does not filter or alter
        /// either DataSet.
        /// </summary>
        public string LicenseNumber
        {
            get{ return m_strLicenseNumber; }
            set{ m_strLicenseNumber = value; }
        }

        public string LicenseMode
        {
            get{ return m_strLicenseMode; }
            set{ m_strLicenseMode = value; }
        }

        public string LicenseType
        {
            get{ return m_strLicenseType; }
            set{ m_strLicenseType = value; }
        }

        public string LicenseRestrictionType
        {
            get{ return m_strLicResType; }
            set{ m_strLicResType = value; }
        }

        /// <summary>
        /// Has no setter, so the value given to the constructor stays for the object's lifetime.
        /// </summary>
        public string CustomerType
        {
            get{ return m_strCustomerType; }
        }

        /// <summary>
        /// The customer text, held apart from CustomerType; unlike that value, it can be
        /// reassigned.
        /// </summary>
        public string Customer
        {
            get{ return m_strCustomer; }
            set{ m_strCustomer = value; }
        }

        public string ProductName
        {
            get{ return m_strProductName; }
            set{ m_strProductName = value; }
        }

        /// <summary>
        /// Text form of the module filter, kept apart from the Modules table and
        /// AreAllModulesSelected; setting one leaves the others unchanged.
        /// </summary>
        public string ModulesFilter
        {
            get{ return m_strModulesFilter; }
            set{ m_strModulesFilter = value; }
        }

        /// <summary>
        /// Holds the Hashtable the caller built, with its keys and values as given; the setter
        /// swaps the whole table rather than merging it into the old one.
        /// </summary>
        public Hashtable Modules
        {
            get{ return m_htModules; }
            set{ m_htModules = value; }
        }

        /// <summary>
        /// Stored apart from Modules; setting it does not change the table's contents.
        /// </summary>
        public bool AreAllModulesSelected
        {
            get{ return m_bAreAllModulesSelected; }
            set{ m_bAreAllModulesSelected = value; }
        }

        /// <summary>
        /// Holds the MaintenanceState value exactly as the caller passed or set it.
        /// </summary>
        public MaintenanceState MaintenanceStateSelected
        {
            get{ return m_eMaintenanceState; }
            set{ m_eMaintenanceState = value; }
        }

        public string ComputerName
        {
            get{ return m_strComputerName; }
            set{ m_strComputerName = value; }
        }

        public string ComputerOS
        {
            get{ return m_strComputerOS; }
            set{ m_strComputerOS = value; }
        }

        public string ComputerUserName
        {
            get{ return m_strComputerUserName; }
            set{ m_strComputerUserName = value; }
        }

        public string AutoCadVersion
        {
            get{ return m_strAutoCadVersion; }
            set{ m_strAutoCadVersion = value; }
        }

        public string GarviNixVersion
        {
            get{ return m_strGarviNixVersion; }
            set{ m_strGarviNixVersion = value; }
        }

        public string AutoCadSN
        {
            get{ return m_strAutoCadSN; }
            set{ m_strAutoCadSN = value; }
        }

        public string HardwareKey
        {
            get{ return m_strHardwareKey; }
            set { m_strHardwareKey = value; }
        }

        /// <summary>
        /// These are free-text descriptions, not dates; this class does no date parsing or
        /// formatting.
        /// </summary>
        public string DateLimitPayedDescription
        {
            get { return m_strDateLimitPayedDescription; }
            set { m_strDateLimitPayedDescription = value; }
        }

        /// <summary>
        /// Text, not a date: whatever period description the caller built is returned unchanged.
        /// </summary>
        public string LicenseMaintenaceExpirationPeriod
        {
            get{ return m_strLicenseMaintenanceExpirationPeriod; }
            set{ m_strLicenseMaintenanceExpirationPeriod = value; }
        }

        public string GeneratorHardwareKey
        {
            get { return m_strGeneratorHardwareKey; }
            set { m_strGeneratorHardwareKey = value; }
        }

        /// <summary>
        /// The setter stores the value without change, so an empty or null office is accepted.
        /// </summary>
        public string Office
        {
            get{ return m_strOffice; }
            set
            {
                m_strOffice = value;
            }
        }

        /// <summary>
        /// IsSite and IsLite are independent flags, and nothing here prevents both from being true
        /// at once.
        /// </summary>
        public bool IsSite
        {
            get{ return m_bIsSite; }
            set{ m_bIsSite = value; }
        }

        public bool IsLite
        {
            get { return m_bIsLite; }
            set { m_bIsLite = value; }
        }

        /// <summary>
        /// Holds the ActivationState value itself rather than a description string, and the setter
        /// accepts any value of that type.
        /// </summary>
        public ActivationState LicenseActivationSate
        {
            get{ return m_eActivationState; }
            set{ m_eActivationState = value; }
        }

        /// <summary>
        /// Holds the FingerPrintsSearchState as given; ReportFingerPrintData is a separate flag and
        /// is not derived from it.
        /// </summary>
        public FingerPrintsSearchState FingerPrintsSearchStateSelected
        {
            get{ return m_eFPSearchState; }
            set{ m_eFPSearchState = value; }
        }

        public string DateExpirationDescription
        {
            get{ return m_strDateExpirationDescription; }
            set{ m_strDateExpirationDescription = value; }
        }

        /// <summary>
        /// Fixed at construction together with ReportFingerPrintData; of the three layout flags,
        /// only CountAndDisplayOnlySelectedModules can change later.
        /// </summary>
        public bool ExpandModules
        {
            get{ return m_bExpandModules; }
        }

        public bool ReportFingerPrintData
        {
            get{ return m_bReportFingerPrintData; }
        }

        public bool CountAndDisplayOnlySelectedModules
        {
            get{ return m_bCountAndDisplayOnlySelectedModules; }
            set{ m_bCountAndDisplayOnlySelectedModules = value; }
        }

        /// <summary>
        /// The fields down to m_bCountAndDisplayOnlySelectedModules have no initializer and start
        /// at their type's default. The string fields and the Hashtable start empty. The
        /// constructor overwrites all of them.
        /// </summary>
        private DataSet m_dsLicenses;
        private DataSet m_dsFingerPrints;
        private bool m_bAreAllModulesSelected;
        private MaintenanceState m_eMaintenanceState;
        private ActivationState m_eActivationState;
        private bool m_bIsSite;
        private bool m_bIsLite;
        private FingerPrintsSearchState m_eFPSearchState;
        private bool m_bExpandModules;
        private bool m_bReportFingerPrintData;
        private bool m_bCountAndDisplayOnlySelectedModules;
        private string m_strLicenseNumber = "";
        private string m_strLicenseMode = "";
        private string m_strLicenseType = "";
        private string m_strLicResType = "";
        private string m_strCustomerType = "";
        private string m_strCustomer = "";
        private string m_strProductName = "";
        private string m_strModulesFilter = "";
        /// <summary>
        /// This new Hashtable is created and then replaced by the constructor argument, which may
        /// be null.
        /// </summary>
        private Hashtable m_htModules = new Hashtable();
        private string m_strComputerName = "";
        private string m_strComputerOS = "";
        private string m_strComputerUserName = "";
        private string m_strAutoCadVersion = "";
        private string m_strGarviNixVersion = "";
        private string m_strAutoCadSN = "";
        private string m_strHardwareKey = "";
        private string m_strDateLimitPayedDescription = "";
        private string m_strGeneratorHardwareKey = "";
        private string m_strOffice = "";
        private string m_strDateExpirationDescription = "";
        private string m_strLicenseMaintenanceExpirationPeriod = "";
    }
}
