using zenraVio.Applications;
using zenraVio.DataBase;
using zenraVio.Security;
using zenraVio.Users;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace zenraVio.Licensing
{
    /// <summary>
    /// The FPSManager class is a class that handles the Fingerprints. Although it also handles the HSB_FPS table, 
    /// here a Fingerprint object is the managed object (it corresponds to a HSB_FPS table --when read from DB-- or a Fingerprint dll resource file).
    /// It is a singleton class.
    /// </summary>
    public class FPSManager
    {
        #region Properties
        /// <summary>
        /// Holds the single instance; it is assigned once by the static constructor and never
        /// replaced.
        /// </summary>
        private static FPSManager m_Instance;
        /// <summary>
        /// Property that holds the default instance.
        /// </summary>
        public static FPSManager Instance
        {
            get
            {
                return (m_Instance);
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Static constructor to create the singleton instance
        /// </summary>
        static FPSManager()
        {
            // The runtime runs a static constructor once, before the first access to Instance, so
            // every caller sees the same object.
            m_Instance = new FPSManager();
        }
        #endregion

        #region Methods

        //#### Methods to read 1 Fingerprint from a table ####
        /// <summary>
        /// The method that returns a Fingerprint from a fingerprints DataRow.
        /// </summary>
        /// <param name="drFingerprint">The Fingerprints DataRow</param>
        /// <returns>The Fingerprint created from the DataRow</returns>
        public Fingerprint GetFingerprintFromFingerprintDataRow(DataRow drFingerprint)
        {
            //Basic checkups
            if (drFingerprint == null)
            {
                // A null row gives null instead of throwing, the same as the full overload does.
                return null;
            }
            //We convert the data to create the object
            return GetFingerprintFromFingerprintDataRow(drFingerprint, null, null);
        }
        /// <summary>
        /// The method that returns a Fingerprint from a fingerprints DataRow.
        /// </summary>
        /// <param name="drFingerprint">The Fingerprints DataRow</param>
        /// <param name="license">License that owns the Fingerprint. If not specified, will retrieve the License from LicensesManager instance if possible.</param>
        /// <param name="bRequireOnlyFPData">Specifies that the Fingerprint DataRow only contains Fingerprint information. There is no other prefixed information like LIC_ID, etc.</param>
        /// <param name="lstAllowedModules">The List of Allowed Modules per License to read in case bRequireOnlyFPData is true. If not specified will read it from database.</param>
        /// <returns>The Fingerprint created from the DataRow</returns>
        public Fingerprint GetFingerprintFromFingerprintDataRow(DataRow drFingerprint, License license, bool bRequireOnlyFPData, List<string> lstAllowedModules)
        {
            //Basic checkups
            if (drFingerprint == null)
            {
                return null;
            }

            //We convert the data to create the object
            int iFPSId = -1;
            // The -1 ids and empty strings are placeholders; every required field either
            // overwrites them or makes the method return null.
            int iLicenseId = -1;
            int iProductId = 0;
            int iWeeks = 0;
            bool bIsLite = false;
            string strMail = "";
            string strAutoCadSN = "";
            string strComputerName = "";
            string strUserName = "";
            string strComputerOS = "";
            string strCVolSN = "";
            string strGeneratorCVol = "";
            string strContact = "";
            string strPhonenumbers = "";
            string strOrderID = "";
            string strAccessCode = "";
            string strRequestCode = "";
            string strAuthorizationCode = "";
            string strAdeskRequestCode = "";
            string strAdeskActivationCode = "";
            List<string> lstStrHardwareKeys = new List<string>();
            // Convert.ToDateTime(null) yields DateTime.MinValue, which is only a placeholder until
            // both dates are parsed.
            DateTime dtExpDate = Convert.ToDateTime(null);
            DateTime dtCreationDate = Convert.ToDateTime(null);
            try
            {
                // FPS_ID is required. A missing column, a DBNull (which becomes "") or a
                // non-numeric value rejects the whole row with null.
                iFPSId = Convert.ToInt32(drFingerprint["FPS_ID"].ToString());
            }
            catch (Exception)
            {
                return null;
            }
            try
            {
                // LIC_ID is read and required in both modes, so even a row that only carries
                // Fingerprint data must still have this column.
                iLicenseId = Convert.ToInt32(drFingerprint["LIC_ID"].ToString());
            }
            catch (Exception)
            {
                return null;
            }
            // In full mode a License must resolve for the row's LIC_ID, otherwise the row is
            // rejected. Later steps in full mode rely on license being non-null.
            if (!bRequireOnlyFPData)
            {
                //We assing the License and ensure it's not null
                if (license == null)
                {
                    license = LicensesManager.Instance.GetLicenseFromLicenseId(iLicenseId);
                }
                // A License passed in for a different id is swapped for the one matching the row,
                // so the row's LIC_ID always wins.
                if (license != null && license.LicenseId != iLicenseId)
                {
                    license = LicensesManager.Instance.GetLicenseFromLicenseId(iLicenseId);
                }
                if (license == null)
                {
                    return null;
                }
            }
            try
            {
                // PRO_ID is optional. Any failure, including a missing column, leaves 0, which
                // means no Product.
                iProductId = Convert.ToInt32(drFingerprint["PRO_ID"].ToString());
            }
            catch (Exception)
            {
                iProductId = 0;
            }
            Product product = null;
            // The Product is only looked up in full mode and for positive ids, so product stays
            // null otherwise.
            if (!bRequireOnlyFPData && iProductId > 0)
            {
                product = ProductManager.Instance.GetWebProduct(iProductId);
            }
            if (!bRequireOnlyFPData)
            {
                try
                {
                    // LIC_LITE comes from the license table. When the query did not select it, the
                    // exception is caught and the License's own IsLite value is used. In
                    // Fingerprint-only mode bIsLite stays false.
                    bIsLite = Convert.ToBoolean(drFingerprint["LIC_LITE"].ToString());
                }
                catch (Exception)
                {
                    bIsLite = license.IsLite;
                }
            }
            // These columns are read without a try, so a missing column throws out of the method
            // instead of returning null. A DBNull value only turns into "".
            strMail = drFingerprint["FPS_MAIL"].ToString();
            strAutoCadSN = drFingerprint["FPS_AUTOCADSN"].ToString();
            strComputerName = drFingerprint["FPS_COMPUTER_NAME"].ToString();
            strUserName = drFingerprint["FPS_COMPUTER_USERNAME"].ToString();
            strCVolSN = drFingerprint["FPS_VOLUME_SERIAL_NUMBER"].ToString();
            // The volume serial becomes the first hardware key only when it is not blank, so the
            // list can be empty.
            if (strCVolSN.Trim().Length > 0)
            {
                lstStrHardwareKeys.Add(strCVolSN);
            }
            try
            {
                // Weeks and both dates are required; a row that cannot be parsed is rejected.
                iWeeks = Convert.ToInt32(drFingerprint["FPS_WEEKS"].ToString());
            }
            catch (Exception)
            {
                return null;
            }
            try
            {
                // The value is formatted to text and parsed back under the current culture, so
                // both steps must agree on the date format.
                dtCreationDate = Convert.ToDateTime(drFingerprint["FPS_DATE_CREATION"].ToString());
            }
            catch (Exception)
            {
                return null;
            }
            try
            {
                dtExpDate = Convert.ToDateTime(drFingerprint["FPS_DATE_EXPIRATION"].ToString());
            }
            catch (Exception)
            {
                return null;
            }
            strGeneratorCVol = drFingerprint["FPS_GENERATOR_CVOLSN"].ToString();
            string strComputerAutoCadVersion = drFingerprint["FPS_AUTOCAD_VERSION"].ToString();
            string strComputerHSBVersion = drFingerprint["FPS_HSB_VERSION"].ToString();
            strComputerOS = drFingerprint["FPS_COMPUTER_OS"].ToString();
            // The access code source depends on the mode. Full mode takes the license column
            // LIC_LAST_VERSION_ALLOWED and falls back to the License object. Fingerprint-only mode
            // takes FPS_LAST_VERSION_ALLOWED and falls back to "".
            if (!bRequireOnlyFPData)
            {
                try
                {
                    strAccessCode = drFingerprint["LIC_LAST_VERSION_ALLOWED"].ToString();
                }
                catch (Exception)
                {
                    strAccessCode = license.LastVersionAllowed;
                }
            }
            else
            {
                try
                {
                    strAccessCode = drFingerprint["FPS_LAST_VERSION_ALLOWED"].ToString();
                }
                catch (Exception)
                {
                    strAccessCode = "";
                }
            }
            // Modules are fetched from the database only in full mode and only when the caller
            // supplied none. After the next check the list is never null.
            if (!bRequireOnlyFPData && lstAllowedModules == null)
            {
                lstAllowedModules = LicensesManager.Instance.GetAllowedModulesToLicenseId(iLicenseId);
            }
            if (lstAllowedModules == null)
            {
                lstAllowedModules = new List<string>();
            }
            string strSiteLicenseAllowedMainUser = "";
            bool bIsSiteLicense = false;
            //We check if the Customer has a Site License and we retrieve the allowed site main user.
            if (!bRequireOnlyFPData)
            {
                // An already loaded Customer is preferred. Otherwise LicensesManager answers
                // whether there is a site license and fills the main user through the ref
                // argument.
                if (license.CustomerAssociated != null)
                {
                    bIsSiteLicense = license.CustomerAssociated.HasSiteLicense;
                    strSiteLicenseAllowedMainUser = license.CustomerAssociated.Name;
                }
                else
                {
                    bIsSiteLicense = LicensesManager.Instance.IsLicenseAttachedToACustomerWithSiteLicense(iLicenseId, ref strSiteLicenseAllowedMainUser);
                }
            }
            strContact = drFingerprint["FPS_CONTACT"].ToString();
            strPhonenumbers = drFingerprint["FPS_PHONE_NUMBERS"].ToString();
            strOrderID = drFingerprint["FPS_ORDER_ID"].ToString();
            strRequestCode = drFingerprint["FPS_REQUEST_CODE"].ToString();
            strAuthorizationCode = drFingerprint["FPS_AUTHORIZATION_CODE"].ToString();
            strAdeskRequestCode = drFingerprint["FPS_ADESK_REQUEST_CODE"].ToString();
            strAdeskActivationCode = drFingerprint["FPS_ADESK_ACTIVATION_CODE"].ToString();
            Customer customer = null;
            // license can only be null here in Fingerprint-only mode, and then customer stays null
            // as well.
            if (license != null)
            {
                customer = license.CustomerAssociated;
            }

            //We create the Fingerprint
            Fingerprint objFingerprint = new Fingerprint(iFPSId, license, bIsLite, strSiteLicenseAllowedMainUser, strMail, strAutoCadSN, strComputerName, strComputerOS, strUserName, strOrderID, strContact, strPhonenumbers, dtExpDate, "0", strGeneratorCVol, dtCreationDate, strCVolSN, lstStrHardwareKeys, strComputerAutoCadVersion, strComputerHSBVersion, iWeeks, strAccessCode, lstAllowedModules, bIsSiteLicense, strRequestCode, strAuthorizationCode, strAdeskRequestCode, strAdeskActivationCode, customer, product);

            //Even if there is no License associated, we assign the license id read from DataRow
            if (license == null && iLicenseId > 0)
            {
                // This keeps the row's license id on the Fingerprint even when no License object
                // could be attached.
                objFingerprint.LicenseId = iLicenseId;
            }
            //We return the created Objcet
            return objFingerprint;
        }
        /// <summary>
        /// The method that returns a Fingerprint from a fingerprints DataRow.
        /// </summary>
        /// <param name="drFingerprint">The Fingerprints DataRow</param>
        /// <param name="license">The License that owns the Fingerprint. If not specified, will retrieve the License from LicensesManager instance if possible.</param>
        /// <param name="lstAllowedModules">The list of allowed Modules for that License. If not specified will retrieve them from database.</param>
        /// <returns>The Fingerprint created from the DataRow</returns>
        public Fingerprint GetFingerprintFromFingerprintDataRow(DataRow drFingerprint, License license, List<string> lstAllowedModules)
        {
            // This always uses full mode, so a License has to resolve for the row's LIC_ID or the
            // result is null.
            return GetFingerprintFromFingerprintDataRow(drFingerprint, license, false, lstAllowedModules);
        }
        /// <summary>
        /// The method that returns a Dictionary of Fingerprints (the key is the FPS id) from a DataTable of fingerprints.
        /// </summary>
        /// <param name="dtFingerprints">The DataTable of fingerprints</param>
        /// <returns>The fingerprints Dictionary</returns>
        public Dictionary<int, Fingerprint> GetFingerprintsFromFingerprintsDataTable(DataTable dtFingerprints)
        {
            //Basic Checkups
            var dicFingerprints = new Dictionary<int, Fingerprint>();
            if (dtFingerprints == null)
            {
                return dicFingerprints;
            }
            if (dtFingerprints.Rows.Count == 0)
            {
                return dicFingerprints;
            }
            //We create the Fingerprints and add them
            foreach (DataRow dr in dtFingerprints.Rows)
            {
                if (dr != null)
                {
                    //We create the Fingerprint
                    Fingerprint objFingerprint = GetFingerprintFromFingerprintDataRow(dr);
                    // Rows that fail conversion are skipped silently. Each row resolves its own
                    // License and modules through the one-argument overload.
                    if (objFingerprint != null)
                    {
                        // When FPS_ID values repeat, the first row wins and later duplicates are
                        // dropped.
                        if (!dicFingerprints.ContainsKey(objFingerprint.FPSId))
                        {
                            dicFingerprints.Add(objFingerprint.FPSId, objFingerprint);
                        }
                    }
                }
            }
            //We return the Fingerprints Dictionary
            return dicFingerprints;
        }
        /// <summary>
        /// The method that returns a Dictionary of Fingerprints (the key is the FPS id) from a DataSet of fingerprints.
        /// </summary>
        /// <param name="dsFingerprints">The DataSet of Fingerprints</param>
        /// <returns>The fingerprints Dictionary</returns>
        public Dictionary<int, Fingerprint> GetFingerprintsFromFingerprintsDS(DataSet dsFingerprints)
        {
            //Basic checkups
            var dicFingerprints = new Dictionary<int, Fingerprint>();
            if (dsFingerprints == null)
            {
                return dicFingerprints;
            }
            if (dsFingerprints.Tables.Count == 0)
            {
                return dicFingerprints;
            }
            // Only the first table of the DataSet is read; any further tables are ignored.
            return GetFingerprintsFromFingerprintsDataTable(dsFingerprints.Tables[0]);
        }
        /// <summary>
        /// The method that returns a Dictionary of Fingerprints (the key is the FPS id) from a DataTable of fingerprints.
        /// </summary>
        /// <param name="dtFingerprints">The DataTable of fingerprints</param>
        /// <param name="dicLicenses">The Dictionary of Licenses to use (if supplied) to resolv FPSManager objects. If not supplied it will try to read them from LicensesManager.</param>
        /// <param name="dicLicenseModuleIds">The Dictionary of Lists of Allowed Modules per License. Only Fingerprints whose License has allowed Modules in it are returned.</param>
        /// <returns>The fingerprints Dictionary</returns>
        public Dictionary<int, Fingerprint> GetFingerprintsFromFingerprintsDataTable(DataTable dtFingerprints, Dictionary<int, License> dicLicenses, Dictionary<int, List<int>> dicLicenseModuleIds)
        {
            //Basic Checkups
            var dicFingerprints = new Dictionary<int, Fingerprint>();
            if (dtFingerprints == null)
            {
                return dicFingerprints;
            }
            if (dtFingerprints.Rows.Count == 0)
            {
                return dicFingerprints;
            }
            //We create the Fingerprints and add them
            int iLicenseId = -1;
            License license = null;
            foreach (DataRow dr in dtFingerprints.Rows)
            {
                if (dr != null)
                {
                    //We assign the license id
                    try
                    {
                        iLicenseId = Convert.ToInt32(dr["LIC_ID"].ToString());
                    }
                    catch (Exception)
                    {
                        iLicenseId = -1;
                    }
                    // Rows with an unparsable LIC_ID, or one below 1, are skipped. license is
                    // reset for every row, so a previous row's License never carries over.
                    if (iLicenseId >= 1)
                    {
                        //We assign the License
                        license = null;
                        // A license id missing from the dictionary leaves license null, and the
                        // overload then looks it up through LicensesManager.
                        if (dicLicenses != null)
                        {
                            if (dicLicenses.ContainsKey(iLicenseId))
                            {
                                license = dicLicenses[iLicenseId];
                            }
                        }
                        //We add the Modules
                        List<string> lstModuleNames = null;
                        // With no module dictionary, or with no entry for this license, no
                        // Fingerprint is produced for the row.
                        if (dicLicenseModuleIds != null)
                        {
                            if (iLicenseId > 0)
                            {
                                if (dicLicenseModuleIds.ContainsKey(iLicenseId))
                                {
                                    lstModuleNames = ModuleManager.Instance.GetModuleNamesFromModuleIds(dicLicenseModuleIds[iLicenseId]);
                                }
                            }
                        }
                        // Only licenses with at least one module name yield Fingerprints. This is
                        // unlike the overload without dictionaries, which returns every
                        // convertible row.
                        if (lstModuleNames != null)
                        {
                            if (lstModuleNames.Count > 0)
                            {

                                //We create the Fingerprint
                                Fingerprint objFingerprint = null;
                                objFingerprint = GetFingerprintFromFingerprintDataRow(dr, license, lstModuleNames);
                                if (objFingerprint != null)
                                {
                                    if (!dicFingerprints.ContainsKey(objFingerprint.FPSId))
                                    {
                                        dicFingerprints.Add(objFingerprint.FPSId, objFingerprint);
                                    }
                                }
                            }
                        }
                        
                    }

                }
            }
            //We return the Fingerprints Dictionary
            return dicFingerprints;
        }
        /// <summary>
        /// The method that returns a Dictionary of Fingerprints (the key is the FPS id) from a DataSet of fingerprints.
        /// </summary>
        /// <param name="dsFingerprints">The DataSet of Fingerprints</param>
        /// <param name="dicLicenses">The Dictionary of Licenses to use (if supplied) to resolv FPSManager objects. If not supplied it will try to read them from LicensesManager.</param>
        /// <param name="dicLicenseModuleIds">The Dictionary of Lists of Allowed Modules per License. Only Fingerprints whose License has allowed Modules in it are returned.</param>
        /// <returns>The fingerprints Dictionary</returns>
        public Dictionary<int, Fingerprint> GetFingerprintsFromFingerprintsDS(DataSet dsFingerprints, Dictionary<int, License> dicLicenses, Dictionary<int, List<int>> dicLicenseModuleIds)
        {
            //Basic checkups
            var dicFingerprints = new Dictionary<int, Fingerprint>();
            if (dsFingerprints == null)
            {
                return dicFingerprints;
            }
            if (dsFingerprints.Tables.Count == 0)
            {
                return dicFingerprints;
            }
            return GetFingerprintsFromFingerprintsDataTable(dsFingerprints.Tables[0], dicLicenses, dicLicenseModuleIds);
        }

        //#### Methods to read Fingerprints from HsbUserFPDB ####
        /// <summary>
        /// Gets the last Fingerprint from the database given its license id. This method will access the WebDB.
        /// </summary>
        /// <param name="iLicenseId">The id of the GarviNix license</param>
        /// <returns>The Fingerprint</returns>
        public Fingerprint GetLastFingerprintForLicenseInHsbUserFPDB(int iLicenseId)
        {
            //Basic Checkups
            if (iLicenseId <= 0)
            {
                // Ids of zero or below have no rows, so the query is not run.
                return null;
            }
            //We read the Fingerprint (Software Registered Users Fingerprint DB)
            string strSql = " SELECT FPS0.FPS_ID, LIC0.LIC_ID, FPS0.PRO_ID, LIC0.LIC_LITE, LIC0.LIC_INACTIVE, FPS0.FPS_MAIL, FPS0.FPS_AUTOCADSN, FPS0.FPS_COMPUTER_NAME, FPS0.FPS_COMPUTER_USERNAME, FPS0.FPS_VOLUME_SERIAL_NUMBER, FPS0.FPS_WEEKS, FPS0.FPS_DATE_CREATION, FPS0.FPS_DATE_EXPIRATION, FPS0.FPS_GENERATOR_CVOLSN, FPS0.FPS_AUTOCAD_VERSION, FPS0.FPS_HSB_VERSION, FPS0.FPS_COMPUTER_OS, LIC0.LIC_LAST_VERSION_ALLOWED, FPS0.FPS_CONTACT, FPS0.FPS_PHONE_NUMBERS, FPS0.FPS_ORDER_ID, FPS0.FPS_REQUEST_CODE, FPS0.FPS_AUTHORIZATION_CODE, FPS0.FPS_ADESK_REQUEST_CODE, FPS0.FPS_ADESK_ACTIVATION_CODE FROM HSB_LICENSE AS LIC0, HSB_FPS AS FPS0 WHERE LIC0.LIC_ID = FPS0.LIC_ID AND LIC0.LIC_ID = " + iLicenseId.ToString() + " AND FPS0.FPS_ID =  ( SELECT MAX(FPS1.FPS_ID) FROM HSB_FPS AS FPS1" + " WHERE FPS1.LIC_ID = " + iLicenseId.ToString() + " )";
            // The license table is joined so that LIC_LITE and LIC_LAST_VERSION_ALLOWED are
            // present for the full-mode conversion. MAX(FPS_ID) picks the newest row. The id is an
            // int, so only digits are concatenated.
            DataSet dsFingerprint = GALVATECUserFPWeb.Instance.ExecuteQueryDS(strSql, false);
            if (dsFingerprint == null)
            {
                return null;
            }
            if (dsFingerprint.Tables.Count == 0)
            {
                return null;
            }
            // Exactly one row is expected. No row means that no Fingerprint was registered for the
            // license.
            if (dsFingerprint.Tables[0].Rows.Count != 1)
            {
                return null;
            }
            DataRow drFingerprint = dsFingerprint.Tables[0].Rows[0];
            // Full-mode conversion is used, so the License must also resolve or the result is
            // null.
            return GetFingerprintFromFingerprintDataRow(drFingerprint);
        }
        /// <summary>
        /// The method that returns the Sql sentence to read the newest Fingerprints for the given Licenses.
        /// Only one Fingerprint per license will be returned, that which for a license has the higher FPS invariant (the newest).
        /// </summary>
        /// <param name="dicLicenses">The Dictionary of Licenses for the Fingerprints that will ask for the Fingerprints.</param>
        /// <remarks>The keys of the Dictionary must match as value of the License Id on the Licenses they hold.</remarks>
        /// <returns>The Sql sentence, or an empty string if it could not be built.</returns>
        public string GetNewestFingerprintsByLicensesSql(Dictionary<int, License> dicLicenses)
        {
            //Basic checkups
            if (dicLicenses == null)
            {
                return "";
            }
            if (dicLicenses.Count == 0)
            {
                return "";
            }
            //We build an string with all the ids of the licenses
            List<int> iLstLicenseIds = LicensesManager.Instance.GetLicenseIdsFromLicensesDic(dicLicenses);
            if (iLstLicenseIds == null)
            {
                return "";
            }
            if (iLstLicenseIds.Count == 0)
            {
                return "";
            }
            // The ids become a comma-separated list that goes inside IN (...). An empty list means
            // there is nothing to query.
            string strLicenseIds = Utilities.GetStringTokensSeparatedByCommaFromStringList<int>(iLstLicenseIds);
            if (strLicenseIds.Trim().Length == 0)
            {
                return "";
            }
            //We create and return thr Sql sentence
            string strSql = " SELECT * FROM HSB_FPS AS FPS0 WHERE FPS0.FPS_ID IN " + " ( SELECT  MAX(FPS1.FPS_ID) FROM HSB_FPS AS FPS1 WHERE FPS1.LIC_ID IN (" + strLicenseIds + ") GROUP BY FPS1.LIC_ID )";
            // SELECT * returns only HSB_FPS columns. The conversion therefore falls back to the
            // License for IsLite and for the last allowed version. An empty string is the contract
            // for "no sentence".
            return strSql;
        }
        /// <summary>
        /// The method that returns the newest Fingerprints for the given Licenses.
        /// Only one Fingerprint per license will be returned, that which for a license has the higher FPS invariant (the newest).
        /// </summary>
        /// <param name="dicLicenses">The Dictionary of Licenses for the Fingerprints that will ask for the Fingerprints.</param>
        /// <param name="dicLicenseModuleIds">The Dictionary of Lists of Allowed Modules per License. Only Fingerprints whose License has allowed Modules in it are returned.</param>
        /// <remarks>The keys of the Dictionary must match as value of the License Id on the Licenses they hold.</remarks>
        /// <returns>The fingerprints Dictionary</returns>
        public Dictionary<int, Fingerprint> GetNewestFingerprintsByLicenses(Dictionary<int, License> dicLicenses, Dictionary<int, List<int>> dicLicenseModuleIds)
        {
            //Basic checkups
            var dicFingerprints = new Dictionary<int, Fingerprint>();
            if (dicLicenses == null)
            {
                return dicFingerprints;
            }
            if (dicLicenses.Count == 0)
            {
                return dicFingerprints;
            }
            //We create and execute the Sql sentence
            string strSql = GetNewestFingerprintsByLicensesSql(dicLicenses);
            // An empty sentence means no license ids were available, so the database is not
            // queried.
            if (strSql.Trim().Length == 0)
            {
                return dicFingerprints;
            }
            // dicLicenses is passed on so rows resolve their License from it instead of querying
            // LicensesManager each time.
            DataSet dsFingerprints = GALVATECUserFPWeb.Instance.ExecuteQueryDS(strSql, true);
            //We Create and return the fingerprints
            return GetFingerprintsFromFingerprintsDS(dsFingerprints, dicLicenses, dicLicenseModuleIds);
        }


        //#### Methods to write Fingerprints to the HSBUserFPDB DB ####
        private static string EscapeSqlText(string strValue)
        {
            // Doubles every single quote so the value can sit inside a '...' literal, e.g. it's
            // becomes it''s. Null becomes an empty literal.
            if (strValue == null)
            {
                return "";
            }
            return strValue.Replace("'", "''");
        }
        /// <summary>
        /// Returns "" when there is no Fingerprint or serial, and GetMaxFPSId treats that as -1.
        /// </summary>
        private string GetMaxFPSIdSql(Fingerprint fingerprint, string strCVolumeSerialNumber)
        {
            //Basic checkups
            if (fingerprint == null)
            {
                return "";
            }
            if (string.IsNullOrEmpty(strCVolumeSerialNumber))
            {
                return "";
            }
            //We return the sql sentence
            return " SELECT MAX(FPS_ID) AS ID FROM HSB_FPS AS FPS WHERE FPS.LIC_ID =" + fingerprint.LicenseId.ToString() + " AND FPS.FPS_VOLUME_SERIAL_NUMBER = '" + EscapeSqlText(strCVolumeSerialNumber) + "'";
        }
        /// <summary>
        /// Returns -1 on any failure. With no matching rows MAX yields a NULL, which becomes "",
        /// fails Convert.ToInt32 and so also gives -1.
        /// </summary>
        private int GetMaxFPSId(Fingerprint fingerprint, string strCVolumeSerialNumber)
        {
            //Basic checkups
            if (fingerprint == null)
            {
                return -1;
            }
            if (string.IsNullOrEmpty(strCVolumeSerialNumber))
            {
                return -1;
            }
            //We get the Sql sentence
            string strSql = GetMaxFPSIdSql(fingerprint, strCVolumeSerialNumber);
            if (string.IsNullOrEmpty(strSql))
            {
                return -1;
            }
            DataSet dsResult = GALVATECUserFPWeb.Instance.ExecuteQueryDS(strSql, true);
            if (dsResult == null)
            {
                return -1;
            }
            if (dsResult.Tables == null)
            {
                return -1;
            }
            if (dsResult.Tables.Count == 0)
            {
                return -1;
            }
            if (dsResult.Tables[0].Rows == null)
            {
                return -1;
            }
            if (dsResult.Tables[0].Rows.Count == 0)
            {
                return -1;
            }
            if (!dsResult.Tables[0].Columns.Contains("ID"))
            {
                return -1;
            }
            int iFPSId = -1;
            try
            {
                iFPSId = Convert.ToInt32(dsResult.Tables[0].Rows[0]["ID"].ToString());
            }
            catch (Exception)
            {
                iFPSId = -1;
            }
            return iFPSId;
        }
        /// <summary>
        /// The method that registers or Inserts a Fingerprint in the Web DB.
        /// After the insertion, it reads the newest FPS id registered for the License and hardware key and returns it.
        /// Be aware that the Customer object is not updated with the Fingerprints
        /// </summary>
        /// <param name="fingerprint">The Fingerprint to register</param>
        /// <param name="iNewFPSId">The new FPS id assigned by the database to the FingerprintManager Registered</param>
        /// <param name="strReturnMsg">String variable to return ok or error messages</param>
        /// <returns>True if the Fingerprint was registered successfully. False otherwise.</returns>
        public bool RegisterFPSInHsbUserFPDB(Fingerprint fingerprint, ref int iNewFPSId, ref string strReturnMsg)
        {
            //Basic Checkups and initializations
            iNewFPSId = -1;
            strReturnMsg = "";
            if (fingerprint == null)
            {
                strReturnMsg = "The fingerprint is null";
                return false;
            }
            //We give value to parameters
            string strSql = "";
            // The first hardware key, when there is one, overrides CVolumeSerialNumber. The same
            // value is inserted and later used to read the new id back.
            string strCVolumeSerialNumber = fingerprint.CVolumeSerialNumber;
            if (fingerprint.HardwareKeys != null)
            {
                if (fingerprint.HardwareKeys.Count > 0)
                {
                    strCVolumeSerialNumber = fingerprint.HardwareKeys[0];
                }
            }
            // PRO_ID is added to the column list and to the values only for a positive id. Both
            // places must stay in step.
            int iProductId = -1;
            if (fingerprint.ProductAssociated != null)
            {
                    iProductId = fingerprint.ProductAssociated.ProductId;
            }
            //We arm the Insert sql sentence
            strSql = " INSERT INTO HSB_FPS ( FPS_ID, LIC_ID";
            if (iProductId > 0)
            {
                strSql += ", PRO_ID";
            }
            // FPS_ID is computed inside the insert as MAX+1, e.g. 41 gives 42. On an empty table
            // MAX is NULL, so the UNION with 1 from HSB_DUMMY makes the first id 1. The values
            // must follow the column order above.
            strSql += ", FPS_MAIL, FPS_AUTOCADSN, FPS_COMPUTER_NAME, FPS_COMPUTER_USERNAME, FPS_VOLUME_SERIAL_NUMBER, FPS_WEEKS, FPS_DATE_CREATION, FPS_DATE_EXPIRATION, FPS_GENERATOR_CVOLSN, FPS_AUTOCAD_VERSION, FPS_HSB_VERSION, FPS_COMPUTER_OS, FPS_LAST_VERSION_ALLOWED, FPS_CONTACT, FPS_PHONE_NUMBERS, FPS_ORDER_ID, FPS_REQUEST_CODE, FPS_AUTHORIZATION_CODE, FPS_ADESK_REQUEST_CODE, FPS_ADESK_ACTIVATION_CODE)" + " SELECT ( SELECT MAX(ID) AS FPS_ID FROM (SELECT MAX(FPS_ID) + 1 AS [ID] FROM HSB_FPS UNION SELECT 1 AS [ID] FROM HSB_DUMMY) ), " + fingerprint.LicenseId.ToString();
            if (iProductId > 0)
            {
                strSql += ", " + iProductId.ToString();
            }
            // The creation date is always UtcNow at insert time, not the Fingerprint's own date.
            // MailAddress, UserName and Contact call Replace directly, so they must not be null.
            strSql += ", '" + fingerprint.MailAddress.Replace("'", "''") + "', '" + EscapeSqlText(fingerprint.AutoCadSN) + "', '" + EscapeSqlText(fingerprint.ComputerName) + "', '" + fingerprint.UserName.Replace("'", "''") + "', '" + EscapeSqlText(strCVolumeSerialNumber) + "', " + fingerprint.Weeks + ", '" + DateManager.SetDateFormat(DateTime.UtcNow) + "', '" + DateManager.SetDateFormat(fingerprint.ExpirationDate) + "', '" + EscapeSqlText(fingerprint.GeneratorCVolSN) + "', '" + EscapeSqlText(fingerprint.AutoCadVersion) + "', '" + EscapeSqlText(fingerprint.GalvatecVersion) + "', '" + EscapeSqlText(fingerprint.ComputerOS) + "', '" + EscapeSqlText(fingerprint.LastVersionAllowed) + "', '" + fingerprint.Contact.Replace("'", "''") + "', '" + EscapeSqlText(fingerprint.PhoneNumbers) + "', '" + EscapeSqlText(fingerprint.OrderId) + "', '" + EscapeSqlText(fingerprint.RequestCode) + "', '" + EscapeSqlText(fingerprint.AuthorizationCode) + "', '" + EscapeSqlText(fingerprint.AutodeskRequestCode) + "', '" + EscapeSqlText(fingerprint.AutodeskActivationCode) + "' FROM HSB_DUMMY";
            // On failure the message contains the full sentence that failed.
            if (!GALVATECUserFPWeb.Instance.ExecuteQuery(strSql, false))
            {
                strReturnMsg = "The Next Insert Sql failed:\n\n" + strSql;
                return false;
            }
            // The id is read back as the highest FPS_ID for this license and serial. If that read
            // fails it is -1, yet the method still returns true.
            iNewFPSId = GetMaxFPSId(fingerprint, strCVolumeSerialNumber);
            strReturnMsg = "The New FPS Id to use is: " + iNewFPSId.ToString();
            return true;
        }
        /// <summary>
        /// The method to get all the Fingerprints associated to a Customer/License pair.
        /// </summary>
        /// <param name="customer">The customer</param>
        /// <param name="iLicenseId">The license for the Customer.</param>
        /// <returns>The DataSet of Fingerprints, newest first</returns>
        public DataSet GetFingerprintsDSFromHsbUserFPDB(Customer customer, int iLicenseId)
        {
            //We Check the params
            if (customer == null)
            {
                // Returns null, not an empty DataSet, for a null customer or an id below 1.
                return null;
            }
            if (iLicenseId < 1)
            {
                return null;
            }
            //We get the DataBase Fingerprints
            string strSql = " SELECT FPS.FPS_ID, FPS.FPS_VOLUME_SERIAL_NUMBER AS HARDWARE_KEY, FPS.FPS_AUTOCADSN AS AUTOCADSN, FPS.FPS_AUTOCAD_VERSION AS AUTOCAD_VERSION, FPS.FPS_HSB_VERSION AS HSB_VERSION, FPS.FPS_COMPUTER_OS AS COMPUTER_OS, FPS.FPS_COMPUTER_NAME AS COMPUTER_NAME, FPS.FPS_COMPUTER_USERNAME AS COMPUTER_USERNAME, FPS.FPS_WEEKS AS WEEKS, FPS.FPS_DATE_CREATION AS DATE_CREATION, FPS.FPS_DATE_EXPIRATION AS DATE_EXPIRATION, FPS.FPS_MAIL AS MAIL, FPS.FPS_GENERATOR_CVOLSN AS GENERATOR_CVOLSN, FPS.FPS_LAST_VERSION_ALLOWED, FPS.FPS_CONTACT, FPS.FPS_PHONE_NUMBERS, FPS.FPS_ORDER_ID, FPS.FPS_REQUEST_CODE, FPS.FPS_AUTHORIZATION_CODE, FPS.FPS_ADESK_REQUEST_CODE, FPS.FPS_ADESK_ACTIVATION_CODE, ( SELECT PRO1.PRO_NAME FROM HSB_PRODUCT AS PRO1 WHERE PRO1.PRO_ID = FPS.PRO_ID ) AS PRO_NAME FROM HSB_FPS AS FPS, HSB_USER AS USE, HSB_LICENSE AS LIC WHERE USE.USE_ID = LIC.USE_ID AND LIC.LIC_ID = FPS.LIC_ID AND USE.USE_NAME = '" + EscapeSqlText(customer.Name) + "' AND LIC.LIC_ID = " + iLicenseId + " ORDER BY FPS.FPS_ID DESC";
            // Rows match only when the license belongs to a user with exactly this name. The
            // columns are renamed and LIC_ID is absent, so this DataSet does not fit the DataRow
            // conversion methods.
            return GALVATECUserFPWeb.Instance.ExecuteQueryDS(strSql, false);
        }
        
        //#### Methods to compare Fingerprints to test their variation grade ####
        /// <summary>
        /// Gets the last fingerprint in a Dictionary of Fingerprints for a License
        /// </summary>
        /// <param name="dicFingerprints">The Dictionary of Fingerprints</param>
        /// <param name="license">The Object License related to the Dictionary of Fingerprints</param>
        /// <returns>The Fingerprint from the Dictionary of Fingerprints that matches the Licence</returns>
        public Fingerprint GetFingerprintInDictionaryByLicense(Dictionary<int, Fingerprint> dicFingerprints, License license)
        {
            //Basic checkups
            if (dicFingerprints == null)
            {
                return null;
            }
            if (dicFingerprints.Count == 0)
            {
                return null;
            }
            // Every Fingerprint in the dictionary must have a LicenseAssociated, since the filter
            // reads its LicenseId.
            if (license == null)
            {
                return null;
            }
            //We read the Fingerprint for the license
            IEnumerable<Fingerprint> lstFingerprints = dicFingerprints.Values.Where(fingerpint => (fingerpint.LicenseAssociated.LicenseId == license.LicenseId));
            if (lstFingerprints == null)
            {
                return null;
            }
            // Exactly one match is required. Both zero and several matches give null; none is
            // picked as the last.
            if (lstFingerprints.Count() != 1)
            {
                return null;
            }
            //We return the lastFingerprint
            return lstFingerprints.ToList()[0];
        }

        //#### Methods to handle the data of a Fingerprints on the Software Registered Users Fingerprint DB (HSBUserFPDB) ####
        public string GetSqlSentenceToUpdateLastFingerprintForLicense(Fingerprint fingerprint)
        {
            //Basic checkups
            if (fingerprint == null)
            {
                return "";
            }
            // LicenseId must be at least 1, yet the row is chosen by FPSId alone. Creation date,
            // LIC_ID and PRO_ID are left untouched.
            if (fingerprint.LicenseId < 1)
            {
                return "";
            }
            //We Arm and return the Sql sentence
            return " UPDATE HSB_FPS SET FPS_MAIL = '" + EscapeSqlText(fingerprint.MailAddress) + "', FPS_AUTOCADSN = '" + EscapeSqlText(fingerprint.AutoCadSN) + "', FPS_COMPUTER_NAME = '" + EscapeSqlText(fingerprint.ComputerName) + "', FPS_COMPUTER_USERNAME = '" + EscapeSqlText(fingerprint.UserName) + "', FPS_VOLUME_SERIAL_NUMBER = '" + EscapeSqlText(fingerprint.CVolumeSerialNumber) + "', FPS_WEEKS = " + fingerprint.Weeks + ", FPS_DATE_EXPIRATION = '" + DateManager.SetDateFormat(fingerprint.ExpirationDate) + "', FPS_GENERATOR_CVOLSN = '" + EscapeSqlText(fingerprint.GeneratorCVolSN) + "', FPS_AUTOCAD_VERSION = '" + EscapeSqlText(fingerprint.AutoCadVersion) + "', FPS_HSB_VERSION = '" + EscapeSqlText(fingerprint.GalvatecVersion) + "', FPS_COMPUTER_OS = '" + EscapeSqlText(fingerprint.ComputerOS) + "', FPS_LAST_VERSION_ALLOWED = '" + EscapeSqlText(fingerprint.LastVersionAllowed) + "', FPS_CONTACT = '" + EscapeSqlText(fingerprint.Contact) + "', FPS_PHONE_NUMBERS = '" + EscapeSqlText(fingerprint.PhoneNumbers) + "', FPS_ORDER_ID = '" + EscapeSqlText(fingerprint.OrderId) + "', FPS_REQUEST_CODE = '" + EscapeSqlText(fingerprint.RequestCode) + "', FPS_AUTHORIZATION_CODE = '" + EscapeSqlText(fingerprint.AuthorizationCode) + "', FPS_ADESK_REQUEST_CODE = '" + EscapeSqlText(fingerprint.AutodeskRequestCode) + "', FPS_ADESK_ACTIVATION_CODE = '" + EscapeSqlText(fingerprint.AutodeskActivationCode) + "' WHERE FPS_ID = " + fingerprint.FPSId;
        }
        /// <summary>
        /// Updates Fingerprint Data. Basically the license related fields alonside the information shipped on the created fingerprint.
        /// </summary>
        /// <param name="fingerprint">The Fingerprint whose info is to be updated on the HsbUser Fingerprint DataBase</param>
        /// <param name="strReturnMsg">A return message with the error that happened if the method fails</param>
        /// <returns>True if the update succeded. False otherwise.</returns>
        public bool UpdateFingerprintInfoInHsbUserFPDB(Fingerprint fingerprint, ref string strReturnMsg)
        {
            strReturnMsg = "";
            //Basic checkups
            if (fingerprint == null)
            {
                strReturnMsg = "There is no Fingerprint Information to Update";
                return false;
            }
            string strSql = GetSqlSentenceToUpdateLastFingerprintForLicense(fingerprint);
            // An empty sentence means the Fingerprint had no usable license id.
            if (strSql.Trim().Length == 0)
            {
                strReturnMsg = "The Sql Sentence To Update the Fingerprint Information could not be generated.";
                return false;
            }
            // The failure message embeds the sentence that was executed.
            if (!GALVATECUserFPWeb.Instance.ExecuteQuery(strSql, false))
            {
                strReturnMsg = string.Format("The '{0}' Sql Sentence To Update the Fingerprint Information failed.", strSql);
                return false;
            }
            return true;
        }
        /// <summary>
        /// The method to Update the Last Fingerprint on the HsbUser FP DataBase with the Autodesk Request and Activation codes.
        /// </summary>
        /// <param name="iLicenseId">The id of the GarviNix license</param>
        /// <param name="strAutodeskRequestCode">The Autodesk Request Code</param>
        /// <param name="strAutodeskActivationCode">The Autodesk Activation Code</param>
        /// <param name="strReturnMsg">String to get an ok or a fails message</param>
        /// <returns>True if the update succeded. False otherwise.</returns>
        public bool RegisterAutodeskCodesToLastFPAssociatedToLicense(int iLicenseId, string strAutodeskRequestCode, string strAutodeskActivationCode, ref string strReturnMsg)
        {
            //We initialize vars
            strReturnMsg = "";
            //Basic Checkups
            if (iLicenseId < 1)
            {
                strReturnMsg = string.Format("The License Id # '{0}' is not valid.", iLicenseId);
                return false;
            }
            // The read uses full mode, so the License must resolve as well. No Fingerprint counts
            // as success with an empty message.
            Fingerprint fingerprint = Instance.GetLastFingerprintForLicenseInHsbUserFPDB(iLicenseId);
            if (fingerprint == null)
            {
                //We return an allOk because there is the possibility that there is no GarviNix installed yet.
                return true;
            }
            // Only the two Autodesk fields are changed. Every other column is rewritten with the
            // values just read, after their round trip through the conversion.
            fingerprint.AutodeskRequestCode = strAutodeskRequestCode;
            fingerprint.AutodeskActivationCode = strAutodeskActivationCode;
            //We update
            strReturnMsg = "";
            if (!UpdateFingerprintInfoInHsbUserFPDB(fingerprint, ref strReturnMsg))
            {
                return false;
            }
            return true;
        }
        #endregion

        
    }
}
