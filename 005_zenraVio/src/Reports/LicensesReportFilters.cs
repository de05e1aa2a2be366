/*
 * Carries every filter choice for a licenses report and round-trips it through JSON with
 * Newtonsoft.Json. The choices cover id, mode, type, restriction, user type, customer, product,
 * modules, machine details, office, activation, fingerprint search, date ranges and which extra
 * data to include. The constructor sets all fields in one call, and each value also has a public
 * getter and setter, so a filter can be adjusted afterwards. The Get...String methods turn the
 * associated lookup objects into text with an empty-string fallback, and GetModules turns the
 * comma-separated module strings back into a list. No method here checks that values agree with
 * each other, such as a begin date coming before its end date.
 */
using System.Collections.Generic;
using System;
using zenraVio.Users;
using zenraVio.Licensing;
using Newtonsoft.Json;

namespace zenraVio.Reports
{
    public class LicensesReportFilters
    {
        /// <summary>
        /// Assigns each argument straight to its own field with no checks, so nulls and default
        /// dates are stored as given and replace the field initializers.
        /// </summary>
        public LicensesReportFilters(string strLicId, LicenseMode licMode, LicenseType licType, LicenseRestrictionType licRecType, UserType userType, string strCustomerName, string strProductName, ModuleFilter moduleFilter, bool bAreAllModulesSelected, string strSelectedModules, string strUnselectedModules, MaintenanceState maintenanceState, bool bCheckInformationOnlyInNewestFPs, string strComputerOS, string strComputerName, string strComputerUserName, string strAutoCadVersion, string strGarviNixVersion, string strAutoCadSN, string strHardwareKey, string strGeneratorCVOLSN, int iOfficeId, ActivationState activationState, bool bIsSite, bool bIsLite, bool bAllowFixedGuidUse, FingerPrintsSearchState fingerPrintsSearchState, FPSearchFilter fPSearchFilter, bool bIsDeliveredDateUsed, DateTime dtBeginDeliveredDate, DateTime dtEndDeliveredDate, bool bCheckMaintenanceExpirationDate, DateTime dtMaintenanceExpirationBeginDate, DateTime dtMaintenanceExpirationEndDate, bool bIsDateExpirationUsed, DateTime dtBeginExpirationDate, DateTime dtEndExpirationDate, bool bIncludeLicenseTypeData, bool bIncludeLicenseRestrictionTypeData, bool bIncludeLicenseMaintenanceData, bool bIncludeFPSData)
        {
            m_strLicenseId = strLicId;
            m_LicenseMode = licMode;
            m_LicenseType = licType;
            m_LicenseRestrictionType = licRecType;
            m_UserType = userType;
            m_strCustomerName = strCustomerName;
            m_strProductName = strProductName;
            m_ModuleFilter = moduleFilter;
            m_bAreAllModulesSelected = bAreAllModulesSelected;
            m_strSelectedModules = strSelectedModules;
            m_strUnselectedModules = strUnselectedModules;
            m_MaintenanceState = maintenanceState;
            m_bCheckInformationOnlyInNewestFPs = bCheckInformationOnlyInNewestFPs;
            m_strComputerOS = strComputerOS;
            m_strComputerName = strComputerName;
            m_strComputerUserName = strComputerUserName;
            m_strAutoCadVersion = strAutoCadVersion;
            m_strGarviNixVersion = strGarviNixVersion;
            m_strAutoCadSN = strAutoCadSN;
            m_strHardwareKey = strHardwareKey;
            m_strGeneratorCVOLSN = strGeneratorCVOLSN;
            m_iOfficeId = iOfficeId;
            m_ActivationState = activationState;
            m_bIsSite = bIsSite;
            m_bIsLite = bIsLite;
            m_bAllowFixedGuidUse = bAllowFixedGuidUse;
            m_FingerPrintsSearchState = fingerPrintsSearchState;
            m_FPSearchFilter = fPSearchFilter;
            m_bIsDeliveredDateUsed = bIsDeliveredDateUsed;
            m_dtBeginDeliveredDate = dtBeginDeliveredDate;
            m_dtEndDeliveredDate = dtEndDeliveredDate;
            m_bCheckMaintenanceExpirationDate = bCheckMaintenanceExpirationDate;
            m_dtMaintenanceExpirationBeginDate = dtMaintenanceExpirationBeginDate;
            m_dtMaintenanceExpirationEndDate = dtMaintenanceExpirationEndDate;
            m_bIsDateExpirationUsed = bIsDateExpirationUsed;
            m_dtBeginExpirationDate = dtBeginExpirationDate;
            m_dtEndExpirationDate = dtEndExpirationDate;
            m_bIncludeLicenseTypeData = bIncludeLicenseTypeData;
            m_bIncludeLicenseRestrictionTypeData = bIncludeLicenseRestrictionTypeData;
            m_bIncludeLicenseMaintenanceData = bIncludeLicenseMaintenanceData;
            m_bIncludeFPSData = bIncludeFPSData;
        }

        /// <summary>
        /// An unset (null) LicenseMode gives an empty string instead of a NullReferenceException;
        /// otherwise the Mode text is returned as is.
        /// </summary>
        public string GetLicenseModeString()
        {
            if(m_LicenseMode == null)
            {
                return "";
            }
            else
            {
                return m_LicenseMode.Mode;
            }
        }

        /// <summary>
        /// Same null-to-empty rule as GetLicenseModeString, reading LicenseType.Type.
        /// </summary>
        public string GetLicenseTypeString()
        {
            if(m_LicenseType == null)
            {
                return "";
            }
            else
            {
                return m_LicenseType.Type;
            }
        }

        /// <summary>
        /// Same rule for the restriction type, reading its Type.
        /// </summary>
        public string GetLicenseRestrictionTypeString()
        {
            if(m_LicenseRestrictionType == null)
            {
                return "";
            }
            else
            {
                return m_LicenseRestrictionType.Type;
            }
        }

        /// <summary>
        /// Same rule for the user type, reading UserType.Type.
        /// </summary>
        public string GetUserTypeString()
        {
            if(m_UserType == null)
            {
                return "";
            }
            else
            {
                return m_UserType.Type;
            }
        }

        /// <summary>
        /// The public properties below are what Json.NET writes and reads in the JSON helpers.
        /// Renaming one changes its JSON key, so JSON written before the rename no longer fills it.
        /// </summary>
        public string LicenseId
        {
            get{ return m_strLicenseId; }
            set{ m_strLicenseId = value; }
        }

        /// <summary>
        /// Lookup objects are held by reference; changing the object itself changes what
        /// GetLicenseModeString returns for this filter.
        /// </summary>
        public LicenseMode LicenseModeAssociated
        {
            set{ m_LicenseMode = value; }
            get{ return m_LicenseMode; } 
        }

        public LicenseType LicenseTypeAssociated
        {
            set { m_LicenseType = value; }
            get{ return m_LicenseType; }
        }

        public LicenseRestrictionType LicenseRestrictionTypeAssociated
        {
            set{ m_LicenseRestrictionType = value; }
            get{ return m_LicenseRestrictionType; }
        }

        public UserType UserTypeAssociated
        {
            set{ m_UserType = value; }
            get{ return m_UserType; }
        }

        public string CustomerName
        {
            get{ return m_strCustomerName; }
            set{ m_strCustomerName = value; }
        }

        public string ProductName
        {
            get{ return m_strProductName; }
            set{ m_strProductName = value; }
        }

        public ModuleFilter ModuleFilterAssociated
        {
            set{ m_ModuleFilter = value; }
            get{ return m_ModuleFilter; }
        }

        /// <summary>
        /// Kept separately from SelectedModules and UnselectedModules; nothing here derives one
        /// from the others.
        /// </summary>
        public bool AreAllModulesSelected
        {
            get { return m_bAreAllModulesSelected; }
            set { m_bAreAllModulesSelected = value; }
        }

        /// <summary>
        /// Comma-separated module names; GetModules splits this on ',' for the Selected and Both
        /// states.
        /// </summary>
        public string SelectedModules
        {
            get { return m_strSelectedModules; }
            set { m_strSelectedModules = value; }
        }

        /// <summary>
        /// Same format as SelectedModules; GetModules reads it for the Unselected and Both states.
        /// </summary>
        public string UnselectedModules
        {
            get { return m_strUnselectedModules; }
            set { m_strUnselectedModules = value; }
        }

        public MaintenanceState MaintenanceStateAssociated
        {
            set{ m_MaintenanceState = value; }
            get{ return m_MaintenanceState; }
        }

        public bool CheckInformationOnlyInNewestFPs
        {
            get { return m_bCheckInformationOnlyInNewestFPs; }
            set { m_bCheckInformationOnlyInNewestFPs = value; }
        }

        public string ComputerOS
        {
            get{ return m_strComputerOS; }
            set{ m_strComputerOS = value; }
        }

        public string ComputerName
        {
            get{ return m_strComputerName; }
            set{ m_strComputerName = value; }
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
            set{ m_strHardwareKey = value; }
        }

        public string GeneratorCVOLSN
        {
            get { return m_strGeneratorCVOLSN; }
            set { m_strGeneratorCVOLSN = value; }
        }

        /// <summary>
        /// A numeric id, unlike the Office text held by LicensesReportInformation; nothing here
        /// maps one to the other.
        /// </summary>
        public int OfficeId
        {
            get{ return m_iOfficeId; }
            set{ m_iOfficeId = value; }
        }

        public ActivationState ActivationStateAssociated
        {
            set{ m_ActivationState = value; }
            get{ return m_ActivationState; }
        }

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

        public bool AllowFixedGuidUse
        {
            get { return m_bAllowFixedGuidUse; }
            set { m_bAllowFixedGuidUse = value; }
        }

        public FingerPrintsSearchState FingerPrintsSearchStateAssociated
        {
            get{ return m_FingerPrintsSearchState; }
            set{ m_FingerPrintsSearchState = value; }
        }

        public FPSearchFilter FPSearchFilterAssociated
        {
            get{ return m_FPSearchFilter; }
            set{ m_FPSearchFilter = value; }
        }

        /// <summary>
        /// This flag and the two dates below are stored independently. Clearing the flag does not
        /// reset the dates, and no check keeps the begin date at or before the end date.
        /// </summary>
        public bool IsDeliveredDateUsed
        {
            get{ return m_bIsDeliveredDateUsed; }
            set{ m_bIsDeliveredDateUsed = value; }
        }

        public DateTime BeginDeliveredDate
        {
            get{ return m_dtBeginDeliveredDate; }
            set{ m_dtBeginDeliveredDate = value; }
        }

        public DateTime EndDeliveredDate
        {
            get{ return m_dtEndDeliveredDate; }
            set{ m_dtEndDeliveredDate = value; }
        }

        /// <summary>
        /// Same pattern for the maintenance expiration range and its two dates.
        /// </summary>
        public bool CheckMaintenanceExpirationDate
        {
            get{ return m_bCheckMaintenanceExpirationDate; }
            set{ m_bCheckMaintenanceExpirationDate = value; }
        }

        public DateTime MaintenanceExpirationBeginDate
        {
            get{ return m_dtMaintenanceExpirationBeginDate; }
            set{ m_dtMaintenanceExpirationBeginDate = value; }
        }
		
        public DateTime MaintenanceExpirationEndDate
        {
            get{ return m_dtMaintenanceExpirationEndDate; }
            set{ m_dtMaintenanceExpirationEndDate = value; }
        }

        /// <summary>
        /// Same pattern for the license expiration range and its two dates.
        /// </summary>
        public bool IsDateExpirationUsed
        {
            get{ return m_bIsDateExpirationUsed; }
            set{ m_bIsDateExpirationUsed = value; }
        }

        public DateTime BeginExpirationDate
        {
            get{ return m_dtBeginExpirationDate; }
            set{ m_dtBeginExpirationDate = value; }
        }

        public DateTime EndExpirationDate
        {
            get{ return m_dtEndExpirationDate; }
            set{ m_dtEndExpirationDate = value; }
        }

        /// <summary>
        /// The four Include flags are plain booleans; nothing here ties them to the matching filter
        /// values.
        /// </summary>
        public bool IncludeLicenseTypeData
        {
            get{ return m_bIncludeLicenseTypeData; }
            set{ m_bIncludeLicenseTypeData = value; }
        }

        public bool IncludeLicenseRestrictionTypeData
        {
            get { return m_bIncludeLicenseRestrictionTypeData; }
            set { m_bIncludeLicenseRestrictionTypeData = value; }
        }

        public bool IncludeLicenseMaintenanceData
        {
            get{ return m_bIncludeLicenseMaintenanceData; }
            set{ m_bIncludeLicenseMaintenanceData = value; }
        }

        public bool IncludeFPSData
        {
            get{ return m_bIncludeFPSData; }
            set{ m_bIncludeFPSData = value; }
        }

        /// <summary>
        /// Collects module names from SelectedModules, UnselectedModules or both, in that order,
        /// passing each string's split pieces through Utilities.CreateStringListFromStringArray.
        /// For example, with SelectedModules "A,B" and UnselectedModules "C", Both gives the pieces
        /// A, B then C, while Selected alone gives only A and B. A null or empty string adds
        /// nothing, and any other state value returns an empty list. The two lists are appended
        /// without removing names found in both.
        /// </summary>
        public List<string> GetModules( ModuleSelectedState moduleSelectedState)
        {
            List<string> arlstrModuleNames = new List<string>();
			
            // These stay null unless the matching branch runs, and they are used only inside it.
            string[] strarrSelectedModules = null;
            string[] strarrUnselectedModules = null;

            if( (moduleSelectedState == ModuleSelectedState.Selected) || (moduleSelectedState == ModuleSelectedState.Both) )
            {
                if(!String.IsNullOrEmpty(SelectedModules))
                {
                    // Split does not trim, so "A, B" yields "A" and " B", and "A,,B" yields an
                    // empty piece between them; these pieces reach the helper as they are.
                    strarrSelectedModules = SelectedModules.Split(new Char [] {','});
                    arlstrModuleNames.AddRange(Utilities.CreateStringListFromStringArray(strarrSelectedModules));
                }
            }

            if( (moduleSelectedState == ModuleSelectedState.Unselected) || (moduleSelectedState == ModuleSelectedState.Both) )
            {
                if(!String.IsNullOrEmpty(UnselectedModules))
                {
                    strarrUnselectedModules = UnselectedModules.Split(new Char [] {','});
                    arlstrModuleNames.AddRange(Utilities.CreateStringListFromStringArray(strarrUnselectedModules));
                }
            }
			
            return arlstrModuleNames;
        }

        /// <summary>
        /// Inverse of GetJSONStringFromLicensesReportFilters: values are matched to JSON keys by
        /// property name. The class has no parameterless constructor, so Json.NET has to create it
        /// through the public one.
        /// </summary>
        public static LicensesReportFilters GetLicensesReportFiltersFromJSONString(string strLicensesReportFiltersInJSONFormat)
        {
            return JsonConvert.DeserializeObject<LicensesReportFilters>(strLicensesReportFiltersInJSONFormat);
        }

        public static string GetJSONStringFromLicensesReportFilters(LicensesReportFilters licensesReportFilters)
        {
            // A null filter becomes an empty string rather than the JSON text null, so the result
            // is never null. Passing that empty string back to
            // GetLicensesReportFiltersFromJSONString does not recreate a filter object.
            if(licensesReportFilters == null)
            {
                return "";
            }

            // Json.NET writes the public properties by name; the Get...String methods are not part
            // of the output.
            return JsonConvert.SerializeObject(licensesReportFilters);
        }

        /// <summary>
        /// The only constructor assigns every field below, so these initial values are always
        /// replaced before any caller can read them.
        /// </summary>
        private string m_strLicenseId = "";
        private string m_strCustomerName = "";
        private string m_strProductName = "";
        private string m_strSelectedModules = "";
        private string m_strUnselectedModules = "";
        private string m_strComputerOS = "";
        private string m_strComputerName = "";
        private string m_strComputerUserName = "";
        private string m_strAutoCadVersion = "";
        private string m_strGarviNixVersion = "";
        private string m_strAutoCadSN = "";
        private string m_strHardwareKey = "";
        private string m_strGeneratorCVOLSN = "";
        private LicenseMode m_LicenseMode = null;
        private LicenseType m_LicenseType = null;
        private LicenseRestrictionType m_LicenseRestrictionType = null;
        private UserType m_UserType = null;
        private ModuleFilter m_ModuleFilter = null;
        private FingerPrintsSearchState m_FingerPrintsSearchState = FingerPrintsSearchState.None;
        /// <summary>
        /// This field, MaintenanceState and ActivationState have no initializer and start at their
        /// type's default until the constructor assigns them.
        /// </summary>
        private FPSearchFilter m_FPSearchFilter;
        /// <summary>
        /// Convert.ToDateTime(null) yields DateTime.MinValue. Because the constructor overwrites
        /// these fields, a caller sees MinValue here only if it passes that value in.
        /// </summary>
        private DateTime m_dtBeginDeliveredDate = Convert.ToDateTime(null);
        private DateTime m_dtEndDeliveredDate = Convert.ToDateTime(null);
        private DateTime m_dtMaintenanceExpirationBeginDate = Convert.ToDateTime(null);
        private DateTime m_dtMaintenanceExpirationEndDate = Convert.ToDateTime(null);
        private DateTime m_dtBeginExpirationDate = Convert.ToDateTime(null);
        private DateTime m_dtEndExpirationDate = Convert.ToDateTime(null);
        private MaintenanceState m_MaintenanceState;
        private bool m_bAreAllModulesSelected = false;
        private bool m_bCheckInformationOnlyInNewestFPs = false;
        private int m_iOfficeId = 0;
        private ActivationState m_ActivationState;
        private bool m_bIsSite = false;
        private bool m_bIsLite = false;
        private bool m_bAllowFixedGuidUse = false;
        private bool m_bIsDeliveredDateUsed = false;
        private bool m_bCheckMaintenanceExpirationDate = false;
        private bool m_bIsDateExpirationUsed = false;
        private bool m_bIncludeLicenseMaintenanceData = false;
        private bool m_bIncludeLicenseTypeData = false;
        private bool m_bIncludeLicenseRestrictionTypeData = false;
        private bool m_bIncludeFPSData = false;
    }

}
