/*
 * A process-wide singleton moves customer and user-type data between the user database and
 * in-memory Customer and UserType objects. Every query is built by concatenating values into SQL
 * text and run through the GALVATECUserFPWeb.Instance gateway; string values first have their
 * single quotes doubled. Result rows become Customers through one of two row mappers: one reads
 * the column aliases produced by the filter queries, the other reads raw table column names. Both
 * mappers resolve the user type from a dictionary filled once when the type is initialised, so
 * that load must succeed before any row can map. A one-entry cache holds the customer last fetched
 * by id.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using zenraVio.DataBase;
using zenraVio.Locations;
using zenraVio.Licensing;
using System.Net.NetworkInformation;
using System.Globalization;

namespace zenraVio.Users
{
    /// <summary>
    /// Owns the cached user types and the last customer fetched by id; all access goes through
    /// Instance.
    /// </summary>
    public class UserManager
    {
        #region Singleton and class start related

        /// <summary>
        /// Keyed by UTY_ID as read from the database. LoadUserTypes replaces the whole dictionary,
        /// and both row mappers depend on it to resolve a row's user type.
        /// </summary>
        private Dictionary<int, UserType> m_dicUserTypes = new Dictionary<int, UserType>();
        /// <summary>
        /// Assigned once by the static constructor and never reassigned.
        /// </summary>
        private static UserManager m_Instance = null;
        /// <summary>
        /// One-entry cache read and written only by GetCustomerByCustomerId. No method here clears
        /// or refreshes it, so an update or insert leaves whatever object it already holds in
        /// place.
        /// </summary>
        private Customer m_LastCustomerUsed = null;

        public static UserManager Instance
        {
            get { return UserManager.m_Instance; }
        }

        /// <summary>
        /// Private so that the static constructor is the only creator. Construction reads user
        /// types from the database right away.
        /// </summary>
        private UserManager()
        {
            LoadData();
        }

        /// <summary>
        /// The runtime runs this once, before Instance is first read. If the database read inside
        /// it throws, the exception surfaces as a TypeInitializationException and the type stays
        /// unusable for the rest of the process.
        /// </summary>
        static UserManager()
        {
            m_Instance = new UserManager();
        }

        /// <summary>
        /// Returns the live dictionary, not a copy, so a caller that changes it changes what every
        /// lookup here sees.
        /// </summary>
        public Dictionary<int, UserType> UserTypes
        {
            get { return m_dicUserTypes; }
        }

        /// <summary>
        /// Matches on the id alone; with nothing cached the answer is false.
        /// </summary>
        public bool IsCustomerIdOfLastCustomerUsed(int iCustomerId)
        {
            if (m_LastCustomerUsed == null)
            {
                return false;
            }

            if (m_LastCustomerUsed.CustomerId != iCustomerId)
            {
                return false;
            }

            return true;
        }

        #endregion

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal: it's becomes
        /// it''s. A null input becomes an empty string, which turns into an empty literal '' in the
        /// query.
        /// </summary>
        private static string EscapeSqlValue(string strValue)
        {
            if (strValue == null)
            {
                return "";
            }

            return strValue.Replace("'", "''");
        }

        /// <summary>
        /// Called only from the private constructor, so user types are loaded exactly once per
        /// process.
        /// </summary>
        private void LoadData()
        {
            LoadUserTypes();
        }

        /// <summary>
        /// Starts from a fresh empty dictionary. Each guard that fails, whether a missing result,
        /// table, row or one of the three required columns, returns and leaves the dictionary
        /// empty. When that happens, GetUserTypeByType and GetUserTypeById return null for every
        /// input.
        /// </summary>
        private void LoadUserTypes()
        {
            this.m_dicUserTypes = new Dictionary<int, UserType>();
            // The true argument is passed through to the gateway as it stands; its effect is
            // defined there.
            DataSet dsUserTypes = GALVATECUserFPWeb.Instance.GetUserTypes(true);

            if (dsUserTypes == null)
            {
                return;
            }

            if (dsUserTypes.Tables.Count == 0)
            {
                return;
            }

            if (dsUserTypes.Tables[0].Rows.Count == 0)
            {
                return;
            }

            if (!dsUserTypes.Tables[0].Columns.Contains("UTY_ID"))
            {
                return;
            }

            if (!dsUserTypes.Tables[0].Columns.Contains("UTY_TYPE"))
            {
                return;
            }

            if (!dsUserTypes.Tables[0].Columns.Contains("UTY_DESCRIPTION"))
            {
                return;
            }

            int iUserTypeId = -1;
            string strType = "";
            string strDescription = "";
            foreach (DataRow dr in dsUserTypes.Tables[0].Rows)
            {
                try
                {
                    // Parsing goes through ToString, so a DBNull value becomes an empty string,
                    // fails to convert and turns into -1. The row is still kept under key -1, but
                    // GetUserTypeById rejects negative ids and can never return it.
                    iUserTypeId = Convert.ToInt32(dr["UTY_ID"].ToString());
                }
                catch (Exception ex1)
                {
                    iUserTypeId = -1;
                }

                strType = dr["UTY_TYPE"].ToString();

                strDescription = dr["UTY_DESCRIPTION"].ToString();

                UserType userType = new UserType(iUserTypeId, strType, strDescription);
                // When two rows share an id, the first row wins and later ones are dropped without
                // notice.
                if (!this.m_dicUserTypes.ContainsKey(iUserTypeId))
                {
                    this.m_dicUserTypes.Add(iUserTypeId, userType);
                }
            }
        }

        /// <summary>
        /// Builds a new single-table DataSet that holds only the UTY_TYPE column, with one row per
        /// non-null cached user type, in dictionary enumeration order. Returns null rather than an
        /// empty table when nothing is cached.
        /// </summary>
        public DataSet GetUserTypesDataSet()
        {
            if (this.m_dicUserTypes == null)
            {
                return null;
            }

            if (this.m_dicUserTypes.Count == 0)
            {
                return null;
            }

            DataSet dsUserTypes = new DataSet("USER_TYPE");
            DataTable dtUserTypes = dsUserTypes.Tables.Add("USER_TYPE");
            dtUserTypes.Columns.Add("UTY_TYPE");

            DataRow newRow;
            foreach (UserType userType in this.m_dicUserTypes.Values)
            {
                if (userType != null)
                {
                    newRow = dtUserTypes.NewRow();
                    newRow["UTY_TYPE"] = userType.Type;
                    dtUserTypes.Rows.Add(newRow);
                }
            }

            return dsUserTypes;
        }

        /// <summary>
        /// Precondition: strType must not be null, because Trim is called on it before any other
        /// check. An empty or blank value returns null.
        /// </summary>
        public UserType GetUserTypeByType(string strType)
        {
            if (strType.Trim().Length == 0)
            {
                return null;
            }

            if (this.m_dicUserTypes == null)
            {
                return null;
            }

            if (this.m_dicUserTypes.Count == 0)
            {
                return null;
            }

            // The comparison upper-cases both sides with the invariant culture, so "admin" matches
            // "ADMIN". Where is lazy, so Count and ToList below each run the filter again over the
            // cached values.
            var lstUserTypes = this.m_dicUserTypes.Values.Cast<UserType>().Where(userType => userType.Type.ToUpper(CultureInfo.InvariantCulture) == strType.ToUpper(CultureInfo.InvariantCulture));

            if (lstUserTypes == null)
            {
                return null;
            }

            // Ambiguity counts as not found. If two cached types differ only in case, such as
            // "Admin" and "ADMIN", Count is 2 and the result is null.
            if (lstUserTypes.Count() != 1)
            {
                return null;
            }

            return lstUserTypes.ToList()[0];
        }

        /// <summary>
        /// Negative ids are rejected first, which also excludes the -1 entry LoadUserTypes stores
        /// for unparseable ids.
        /// </summary>
        public UserType GetUserTypeById(int iUserTypeId)
        {
            if (iUserTypeId < 0)
            {
                return null;
            }

            if (this.m_dicUserTypes == null)
            {
                return null;
            }

            if (this.m_dicUserTypes.Count == 0)
            {
                return null;
            }

            // This scans the values by their Id property instead of indexing the dictionary by
            // key; any result count other than exactly one gives null.
            var lstUserTypes = this.m_dicUserTypes.Values.Cast<UserType>().Where(userType => userType.Id == iUserTypeId);

            if (lstUserTypes == null)
            {
                return null;
            }

            if (lstUserTypes.Count() != 1)
            {
                return null;
            }

            return lstUserTypes.ToList()[0];
        }

        /// <summary>
        /// Matches USE_NAME exactly. The answer is true as soon as at least one row comes back, and
        /// false for a null customer or any empty or missing result.
        /// </summary>
        public bool ExistsUserInGalvatecUserFPDB(Customer customer)
        {
            if (customer == null)
            {
                return false;
            }

            string strSQLToExists = "SELECT USE_ID FROM GALVATEC_USER WHERE USE_NAME = '" + EscapeSqlValue(customer.Name) + "'";
            DataSet dsExists = GALVATECUserFPWeb.Instance.ExecuteQueryDS(strSQLToExists, true);
            if (dsExists == null)
            {
                return false;
            }

            if (dsExists.Tables.Count == 0)
            {
                return false;
            }

            if (dsExists.Tables[0].Rows.Count == 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Sends the MAX(USE_ID) query to the gateway's GetNextId and returns its value unchanged.
        /// InsertUserInGalvatecUserFPDB treats a negative value as failure.
        /// </summary>
        public int GetNextUserIdAvailableInUserFPDB()
        {
            string strSQLToGetMaxId = "SELECT MAX(USE_ID) FROM GALVATEC_USER";
            return GALVATECUserFPWeb.Instance.GetNextId(strSQLToGetMaxId);
        }

        /// <summary>
        /// Requires a non-null UserTypeAssociated, CityAssociated and Office, and non-null Contact,
        /// Addresses, MailAddresses and AdditionalInfo; those four are escaped with Replace
        /// directly and would throw on null. Returns the new id, or -1.
        /// </summary>
        public int InsertUserInGalvatecUserFPDB(Customer customer, bool bSilent)
        {
            if (customer == null)
            {
                return -1;
            }

            int iCustomerId = this.GetNextUserIdAvailableInUserFPDB();

            if (iCustomerId < 0)
            {
                return -1;
            }

            // The new id is written onto the customer before the INSERT runs. If the insert then
            // fails, the method returns -1 but the customer keeps the id it was given.
            customer.ModifyCustomerId(iCustomerId);

            // HasSiteLicense.ToString() puts the literal text True or False into the statement,
            // not a number. Numeric ids go in unquoted; all text columns go in quoted.
            string strSQLToAdd =
                " INSERT INTO GALVATEC_USER ( " +
                "USE_ID, UTY_ID, CIT_ID, OFF_ID, USE_NAME, USE_PASSWORD, USE_SITE_LIC, USE_FILE_KEY, USE_CONTACT, USE_ADDRESSES, USE_PHONE_NUMBERS, USE_MAIL_ADDRESSES, USE_ADDITIONAL_INFO ) VALUES( " +
                customer.CustomerId.ToString() + ", " + customer.UserTypeAssociated.Id.ToString() + ", " + 
                customer.CityAssociated.Id.ToString() + ", " + customer.Office.officeId.ToString() + ", '" + EscapeSqlValue(customer.Name) + "', '" +
                EscapeSqlValue(customer.Password) + "', " + customer.HasSiteLicense.ToString() + ", '" + EscapeSqlValue(customer.FileKey) + "', '" +
                customer.Contact.Replace("'", "''") + "', '" + customer.Addresses.Replace("'", "''") + "', '" +
                EscapeSqlValue(customer.PhoneNumbers) + "', '" + customer.MailAddresses.Replace("'", "''") + "', '" + customer.AdditionalInfo.Replace("'", "''") + "' )";

            if (!GALVATECUserFPWeb.Instance.ExecuteQuery(strSQLToAdd, bSilent))
            {
                return -1;
            }

            return customer.CustomerId;
        }

        /// <summary>
        /// Overwrites every column of the row whose USE_ID equals customer.CustomerId and returns
        /// the gateway's success flag. It has the same non-null requirements as the insert. If no
        /// row has that id, the result depends only on what the gateway reports.
        /// </summary>
        public bool UpdateUserDataInGalvatecUserFPDB(Customer customer, bool bSilent)
        {
            if (customer == null)
            {
                return false;
            }

            string strSQLToEdit =
                " UPDATE GALVATEC_USER " +
                 " SET USE_NAME = '" + EscapeSqlValue(customer.Name) + "', UTY_ID = " + customer.UserTypeAssociated.Id.ToString() + ", CIT_ID = " + 
                 customer.CityAssociated.Id.ToString() + 
                 ", USE_PASSWORD = '" + EscapeSqlValue(customer.Password) + "', OFF_ID = " + customer.Office.officeId.ToString() + ", USE_SITE_LIC = " + 
                 customer.HasSiteLicense.ToString() + ", USE_FILE_KEY = '" + EscapeSqlValue(customer.FileKey) + "', USE_CONTACT = '" +
                 customer.Contact.Replace("'", "''") + "', USE_ADDRESSES = '" + customer.Addresses.Replace("'", "''") 
                 + "', USE_PHONE_NUMBERS = '" + EscapeSqlValue(customer.PhoneNumbers) + "', USE_MAIL_ADDRESSES = '" +
                 customer.MailAddresses.Replace("'", "''") + "', USE_ADDITIONAL_INFO = '" + customer.AdditionalInfo.Replace("'", "''") + "' " +
                 " WHERE USE_ID = " + customer.CustomerId.ToString();

            return GALVATECUserFPWeb.Instance.ExecuteQuery(strSQLToEdit, bSilent);
        }

        /// <summary>
        /// Finds every license of this customer that is linked to the module whose MOD_MODULE
        /// equals strServerLMModuleId, then deletes those links one by one. The license rows
        /// themselves are left in place.
        /// </summary>
        public bool UpdateSiteLicensesInGalvatecUserFPDB(Customer customer, string strServerLMModuleId, bool bSilent)
        {
            if (customer == null)
            {
                return false;
            }

            string strSQLToGetLics = " SELECT GALVATEC_LICENSE.LIC_ID FROM GALVATEC_LICENSE, GALVATEC_USER, GALVATEC_LICENSE_MODULE WHERE GALVATEC_USER.USE_ID = GALVATEC_LICENSE.USE_ID " +
                " AND GALVATEC_LICENSE_MODULE.LIC_ID = GALVATEC_LICENSE.LIC_ID AND GALVATEC_USER.USE_ID = " + customer.CustomerId.ToString() +
                " AND MOD_ID = (SELECT MOD_ID FROM GALVATEC_MODULE WHERE MOD_MODULE = '" + EscapeSqlValue(strServerLMModuleId) + "')";

            DataSet dsSiteLicenses = GALVATECUserFPWeb.Instance.ExecuteQueryDS(strSQLToGetLics, bSilent);

            if (dsSiteLicenses == null)
            {
                return false;
            }

            if (dsSiteLicenses.Tables.Count == 0)
            {
                return false;
            }

            // Delete results are ignored. The method returns true once the lookup query yields a
            // table, even when it had no rows or some deletes failed.
            foreach (DataRow dr in dsSiteLicenses.Tables[0].Rows)
            {
                // The lookup variable is reused to hold each DELETE statement. The subquery picks
                // the module id again, and dr[0] is the LIC_ID from the lookup.
                strSQLToGetLics = " DELETE FROM GALVATEC_LICENSE_MODULE WHERE MOD_ID = " +
                    " (SELECT MOD_ID FROM GALVATEC_MODULE WHERE MOD_MODULE = '" + EscapeSqlValue(strServerLMModuleId) + "') AND LIC_ID = " + dr[0].ToString();

                GALVATECUserFPWeb.Instance.ExecuteQuery(strSQLToGetLics, bSilent);
            }

            return true;
        }

        /// <summary>
        /// Turns a CustomerFilters object into one SELECT over the user, user type, country, city
        /// and office tables, joined in the WHERE clause. A null filter gives null without touching
        /// the database.
        /// </summary>
        public DataSet GetCustomersDSByFilters(CustomerFilters customerFilters, bool bSilent)
        {
            if (customerFilters == null)
            {
                return null;
            }
            
            // Sets the BETWEEN range applied to USE_SITE_LIC further down. Assigned gives -1..-1,
            // Unassigned gives 0..0, and All, or any other enum value, keeps -1..0. The ranges
            // assume the column stores -1 for set and 0 for unset.
            short sMinSiteLic = -1;
            short sMaxSiteLic = 0;

            if (customerFilters.SiteLicenseStateFilterAssociated == SiteLicenseStateFilter.Assigned)
            {
                sMinSiteLic = -1;
                sMaxSiteLic = -1;
            }
            else if (customerFilters.SiteLicenseStateFilterAssociated == SiteLicenseStateFilter.Unassigned)
            {
                sMinSiteLic = 0;
                sMaxSiteLic = 0;
            }
            else if (customerFilters.SiteLicenseStateFilterAssociated == SiteLicenseStateFilter.All)
            {                
                sMinSiteLic = -1;
                sMaxSiteLic = 0;
            }


            string strCustomerId = "";
            // A negative CustomerId leaves this empty. Then the LIKE branch below becomes LIKE '%'
            // and matches every id.
            if (customerFilters.CustomerId >= 0)
            {
                strCustomerId = customerFilters.CustomerId.ToString();
            }

            string strSQLToGetCustomerData = " SELECT DISTINCT(USE.USE_ID) AS [ID], USE.USE_NAME AS [NAME], UTY.UTY_TYPE AS [USER TYPE], " +
                " USE.USE_PASSWORD AS [PASSWORD], COU.COU_NAME AS [COUNTRY], CIT.CIT_ID, CIT.CIT_NAME AS [CITY], OFI.OFF_NAME AS [OFFICE], " +
                " USE.USE_SITE_LIC AS [HAS SITE LIC], USE.USE_FILE_KEY AS [FILE KEY], USE.USE_CONTACT AS [CONTACT], USE.USE_ADDRESSES AS [ADDRESSES], " +
                " USE.USE_PHONE_NUMBERS AS [PHONE NUMBERS], USE.USE_MAIL_ADDRESSES AS [MAIL ADDRESSES], USE.USE_ADDITIONAL_INFO AS [ADDITIONAL INFO] " +
                " FROM GALVATEC_USER_TYPE AS UTY, GALVATEC_USER AS USE, GALVATEC_COUNTRY AS COU, GALVATEC_CITY AS CIT, GALVATEC_OFFICE AS OFI";

            // The LIC0 table is added only for a positive LicenseId. Its join condition and its
            // filter are appended further down under the same test, and all three places must
            // change together.
            if (customerFilters.LicenseId > 0)
            {
                strSQLToGetCustomerData += ", GALVATEC_LICENSE AS LIC0";
            }

            strSQLToGetCustomerData += 
                " WHERE UTY.UTY_ID = USE.UTY_ID AND COU.COU_ID = CIT.COU_ID AND CIT.CIT_ID = USE.CIT_ID AND OFI.OFF_ID = USE.OFF_ID";

            if (customerFilters.LicenseId > 0)
            {
                strSQLToGetCustomerData += " AND USE.USE_ID = LIC0.USE_ID";
            }

            // The exact branch compares the id as a number. The other branch does a prefix match
            // on its text: CustomerId 12 gives LIKE '12%', which matches 12, 120 and 1234.
            if (customerFilters.MatchCustomerId)
            {
                strSQLToGetCustomerData += " AND USE.USE_ID = " + strCustomerId;
            }
            else
            {
                strSQLToGetCustomerData += " AND USE.USE_ID LIKE '" + strCustomerId + "%'";
            }

            // This leaves the name literal open on purpose. The next branch closes it, either
            // exactly with ' or as a prefix pattern with %'.
            strSQLToGetCustomerData += " AND UTY.UTY_TYPE LIKE '" + EscapeSqlValue(customerFilters.UserType) + "%' AND USE.USE_NAME LIKE '" + EscapeSqlValue(customerFilters.CustomerName);

            if (customerFilters.MatchCustomerName)
            {
                strSQLToGetCustomerData += "'";
            }
            else
            {
                strSQLToGetCustomerData += "%'";
            }

            // Every text filter is a prefix LIKE, so an empty or null filter value becomes '%' and
            // does not narrow the result.
            strSQLToGetCustomerData +=
                " AND COU.COU_NAME LIKE '" + EscapeSqlValue(customerFilters.CountryName) + "%' AND CIT.CIT_NAME LIKE '" + EscapeSqlValue(customerFilters.CityName) + "%' AND OFI.OFF_NAME LIKE '" + EscapeSqlValue(customerFilters.OfficeName) + "%'";

            if (customerFilters.LicenseId > 0)
            {
                strSQLToGetCustomerData += " AND LIC0.LIC_ID = " + customerFilters.LicenseId.ToString();
            }

            // Results are sorted by customer name; the alias names in the SELECT are the ones
            // GetCustomerFromCustomerDataRow reads.
            strSQLToGetCustomerData +=
                " AND (USE.USE_SITE_LIC BETWEEN " + sMinSiteLic.ToString() + " AND " + sMaxSiteLic.ToString() + " ) ORDER BY USE.USE_NAME";            

            return GALVATECUserFPWeb.Instance.ExecuteQueryDS(strSQLToGetCustomerData, bSilent);
        }

        /// <summary>
        /// Convenience overload that builds a CustomerFilters with no license restriction (-1) and
        /// delegates.
        /// </summary>
        public DataSet GetCustomersDSByFilters(int iCustomerId, bool bMatchCustomerId, string strCustomerName, bool bMatchCustomerName,
            string strUserType, string strCountryName, string strCityName, string strOfficeName, SiteLicenseStateFilter siteLicStateFilter, bool bSilent)
        {
            CustomerFilters customerFilters = new CustomerFilters(iCustomerId, bMatchCustomerId, strCustomerName, bMatchCustomerName,
            strUserType, strCountryName, strCityName, strOfficeName, -1, siteLicStateFilter);
            return this.GetCustomersDSByFilters(customerFilters, bSilent);
        }

        /// <summary>
        /// Same as the overload above, but always uses prefix matching on the customer id.
        /// </summary>
        public DataSet GetCustomersDSByFilters(int iCustomerId, string strCustomerName, bool bMatchCustomerName,
            string strUserType, string strCountryName, string strCityName, string strOfficeName, SiteLicenseStateFilter siteLicStateFilter, bool bSilent)
        {
            CustomerFilters customerFilters = new CustomerFilters(iCustomerId, false, strCustomerName, bMatchCustomerName,
            strUserType, strCountryName, strCityName, strOfficeName, -1, siteLicStateFilter);
            return this.GetCustomersDSByFilters(customerFilters, bSilent);
        }

        /// <summary>
        /// Joins through the license table, so a customer without any license is never returned,
        /// even when the name matches. With no DISTINCT, a customer that matches by name appears
        /// once for each license it owns. Rows are ordered by USE_ID.
        /// </summary>
        public DataSet GetCustomersDSRelatedToCusNameOrLicId(string strCustomerName, int iLicenseId, bool bSilent)
        {
            string strSQLToGetUserData = " SELECT USE.USE_ID AS [ID], USE.USE_NAME AS [NAME], UTY.UTY_TYPE AS [USER TYPE], " +
                " USE.USE_PASSWORD AS [PASSWORD], COU.COU_NAME AS [COUNTRY], CIT.CIT_ID, CIT.CIT_NAME AS [CITY], OFI.OFF_NAME AS [OFFICE], " +
                " USE.USE_SITE_LIC AS [HAS SITE LIC], USE.USE_FILE_KEY AS [FILE KEY], USE.USE_CONTACT AS [CONTACT], USE.USE_ADDRESSES AS [ADDRESSES], " +
                " USE.USE_PHONE_NUMBERS AS [PHONE NUMBERS], USE.USE_MAIL_ADDRESSES AS [MAIL ADDRESSES], USE.USE_ADDITIONAL_INFO AS [ADDITIONAL INFO] " +
                " FROM GALVATEC_USER_TYPE AS UTY, GALVATEC_USER AS USE, GALVATEC_COUNTRY AS COU, GALVATEC_CITY AS CIT, GALVATEC_OFFICE AS OFI, GALVATEC_LICENSE AS LIC0 " +
                " WHERE UTY.UTY_ID = USE.UTY_ID AND COU.COU_ID = CIT.COU_ID AND CIT.CIT_ID = USE.CIT_ID AND OFI.OFF_ID = USE.OFF_ID AND USE.USE_ID = LIC0.USE_ID" +
                " AND ( USE.USE_NAME = '" + EscapeSqlValue(strCustomerName) + "' OR LIC0.LIC_ID = " + iLicenseId.ToString() + " ) ORDER BY USE.USE_ID";

            return GALVATECUserFPWeb.Instance.ExecuteQueryDS(strSQLToGetUserData, bSilent);
        }

        /// <summary>
        /// Linear scan comparing invariant upper-cased names; returns the first match or null.
        /// Precondition: strCityName must not be null.
        /// </summary>
        private City GetCityFromCountries(string strCityName, Dictionary<int, City> dicCitiesFromCountry)
        {
            if (dicCitiesFromCountry == null)
            {
                return null;
            }

            if (dicCitiesFromCountry.Count == 0)
            {
                return null;
            }

            foreach (City city in dicCitiesFromCountry.Values)
            {
                if (city != null)
                {
                    if (city.Name.ToUpper(CultureInfo.InvariantCulture) == strCityName.ToUpper(CultureInfo.InvariantCulture))
                    {
                        return city;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Maps a row that uses raw table column names, as produced by SELECT * or USE.* queries.
        /// Every column read below must exist, or the DataRow indexer throws.
        /// </summary>
        public Customer GetCustomerFromCustomerDataRowWidthDefaultFieldNames(DataRow drCustomer)
        {
            if (drCustomer == null)
            {
                return null;
            }

            int iId = -1;
            int iUserTypeId = -1;
            int cityId = -1;
            int officeId = -1;

            string strName = "";
            string strPassword = "";
            string strLicenseFileKey = "";
            string strContact = "";
            string strAddresses = "";
            string strPhoneNumbers = "";
            string strMailAddresses = "";
            string strAdditionalInfo = "";

            UserType userType = null;
            City city = null;
            GalvatecOffice office = null;
            bool bHasSiteLicense = false;

            // An unparseable USE_ID does not reject the row; the customer is built with id -1.
            try
            {
                iId = Convert.ToInt32(drCustomer["USE_ID"].ToString());
            }
            catch (Exception ex1)
            {
                iId = -1;
            }

            strName = drCustomer["USE_NAME"].ToString();

            strPassword = drCustomer["USE_PASSWORD"].ToString();

            // A row whose user type, city or office id can't be parsed, or can't be resolved,
            // yields null, and callers then skip that row.
            try
            {
                iUserTypeId = Convert.ToInt32(drCustomer["UTY_ID"].ToString());
            }
            catch (Exception ex1)
            {
                return null;
            }

            userType = this.GetUserTypeById(iUserTypeId);
            if (userType == null)
            {
                return null;
            }

            try
            {
                cityId = Convert.ToInt32(drCustomer["CIT_ID"].ToString());
            }
            catch (Exception ex1)
            {
                return null;
            }
            city = City.GetCityByCityId(cityId);
            if (city == null)
            {
                return null;
            }

            try
            {
                officeId = Convert.ToInt32(drCustomer["OFF_ID"].ToString());
            }
            catch (Exception ex1)
            {
                return null;
            }
            office = GalvatecOffice.GetOfficeById(officeId);
            if (office == null)
            {
                return null;
            }

            // Convert.ToBoolean on the text accepts only True or False, in any case. Any other
            // text, such as -1 or 0, throws here and is read as false.
            try
            {
                bHasSiteLicense = Convert.ToBoolean(drCustomer["USE_SITE_LIC"].ToString());
            }
            catch (Exception ex1)
            {
                bHasSiteLicense = false;
            }

            strLicenseFileKey = drCustomer["USE_FILE_KEY"].ToString();

            strContact = drCustomer["USE_CONTACT"].ToString();

            strAddresses = drCustomer["USE_ADDRESSES"].ToString();

            strPhoneNumbers = drCustomer["USE_PHONE_NUMBERS"].ToString();

            strMailAddresses = drCustomer["USE_MAIL_ADDRESSES"].ToString();

            strAdditionalInfo = drCustomer["USE_ADDITIONAL_INFO"].ToString();

            return new Customer(iId, strName, strPassword, strLicenseFileKey, bHasSiteLicense, strContact, strAddresses,
                strPhoneNumbers, strMailAddresses, strAdditionalInfo, userType, city, office);
        }

        /// <summary>
        /// Maps a row that uses the alias names of the filter queries (ID, NAME, USER TYPE and so
        /// on). Related objects are resolved by name rather than by id: the user type by its type
        /// text, the city by name within the named country, and the office by name.
        /// </summary>
        public Customer GetCustomerFromCustomerDataRow(DataRow drCustomer)
        {
            if (drCustomer == null)
            {
                return null;
            }

            int iId = -1;
            
            string strName = "";
            string strPassword = "";
            string strLicenseFileKey = "";
            string strContact = "";
            string strAddresses = "";
            string strPhoneNumbers = "";
            string strMailAddresses = "";
            string strAdditionalInfo = "";
            UserType userType = null;
            Country country = null;
            City city = null;
            GalvatecOffice office = null;
            bool bHasSiteLicense = false;

            try
            {
                iId = Convert.ToInt32(drCustomer["ID"].ToString());
            }
            catch (Exception ex1)
            {
                iId = -1;
            }

            strName = drCustomer["NAME"].ToString();

            strPassword = drCustomer["PASSWORD"].ToString();

            // The type text must match exactly one cached user type, ignoring case, or the row is
            // dropped.
            string strUserType = drCustomer["USER TYPE"].ToString();            
            userType = this.GetUserTypeByType(strUserType);
            if (userType == null)
            {
                return null;
            }

            string strCountry = drCustomer["COUNTRY"].ToString();

            string strCity = drCustomer["CITY"].ToString();

            // The city is searched only inside the country named on the same row, so same-named
            // cities in different countries stay apart. The CIT_ID column in the query result is
            // not read here.
            country = Country.GetCountryByCountryName(strCountry);
            if (country == null)
            {
                return null;
            }
            city = country.GetCityByCityName(strCity);
            if (city == null)
            {
                return null;
            }

            string strGalvatecOffice = drCustomer["OFFICE"].ToString();
            office = GalvatecOffice.GetOfficeByName(strGalvatecOffice);
            if (office == null)
            {
                return null;
            }

            // This uses the same True/False parsing as the raw-column mapper; any other text gives
            // false.
            try
            {
                bHasSiteLicense = Convert.ToBoolean(drCustomer["HAS SITE LIC"].ToString());
            }
            catch (Exception ex1)
            {
                bHasSiteLicense = false;
            }

            strLicenseFileKey = drCustomer["FILE KEY"].ToString();

            strContact = drCustomer["CONTACT"].ToString();

            strAddresses = drCustomer["ADDRESSES"].ToString();

            strPhoneNumbers = drCustomer["PHONE NUMBERS"].ToString();

            strMailAddresses = drCustomer["MAIL ADDRESSES"].ToString();

            strAdditionalInfo = drCustomer["ADDITIONAL INFO"].ToString();        

            return new Customer(iId, strName, strPassword, strLicenseFileKey, bHasSiteLicense, strContact, strAddresses,
                strPhoneNumbers, strMailAddresses, strAdditionalInfo, userType, city, office);
        }

        /// <summary>
        /// Runs the filter query and maps each row with the alias-name mapper. Rows that fail to
        /// map are skipped, the first row for a repeated id wins, and a missing result gives an
        /// empty dictionary instead of null.
        /// </summary>
        public Dictionary<int, Customer> GetCustomersDicByFilters(int iCustomerId, bool bMatchCustomerId, string strCustomerName, bool bMatchExactCustomerName,
            string strUserType, string strCountryName, string strCityName, string strOfficeName, SiteLicenseStateFilter siteLicStateFilter, 
            bool bSilent)
        {
            Dictionary<int, Customer> dicCustomers = new Dictionary<int, Customer>();            

            DataSet dsCustomers = this.GetCustomersDSByFilters(iCustomerId, bMatchCustomerId, strCustomerName, bMatchExactCustomerName,
            strUserType, strCountryName, strCityName, strOfficeName, siteLicStateFilter, bSilent);

            if (dsCustomers == null)
            {
                return dicCustomers;
            }

            if (dsCustomers.Tables.Count == 0)
            {
                return dicCustomers;
            }            

            foreach (DataRow dr in dsCustomers.Tables[0].Rows)
            {
                Customer customer = GetCustomerFromCustomerDataRow(dr);
                if (customer != null)
                {
                    if (!dicCustomers.ContainsKey(customer.CustomerId))
                    {
                        dicCustomers.Add(customer.CustomerId, customer);
                    }
                }                
            }

            return dicCustomers;
        }

        /// <summary>
        /// Forwards with prefix matching on the customer id.
        /// </summary>
        public Dictionary<int, Customer> GetCustomersDicByFilters(int iCustomerId, string strCustomerName, bool bMatchExactCustomerName,
            string strUserType, string strCountryName, string strCityName, string strOfficeName, SiteLicenseStateFilter siteLicStateFilter,
            bool bSilent)
        {
            return this.GetCustomersDicByFilters(iCustomerId, false, strCustomerName, bMatchExactCustomerName, strUserType, strCountryName, strCityName, strOfficeName,
                siteLicStateFilter, bSilent);
        }

        /// <summary>
        /// The flag must match the shape of the query: true for raw column names, false for the
        /// filter-query aliases. A mismatch makes the DataRow indexer throw on the first missing
        /// column. Null rows, unmappable rows and repeated ids are skipped.
        /// </summary>
        public Dictionary<int, Customer> GetCustomersFromCustomersDataTable(DataTable dtCustomers, bool bCreateWithDefaultFieldNames)
        {
            Dictionary<int, Customer> dicCustomers = new Dictionary<int, Customer>();

            if (dtCustomers == null)
            {
                return dicCustomers;
            }

            if (dtCustomers.Rows.Count == 0)
            {
                return dicCustomers;
            }

            foreach (DataRow dr in dtCustomers.Rows)
            {
                if (dr != null)
                {
                    Customer customer = null;
                    if (bCreateWithDefaultFieldNames)
                    {
                        customer = GetCustomerFromCustomerDataRowWidthDefaultFieldNames(dr);
                    }
                    else
                    {
                        customer = GetCustomerFromCustomerDataRow(dr);
                    }                    

                    if (customer != null)
                    {
                        if (!dicCustomers.ContainsKey(customer.CustomerId))
                        {
                            dicCustomers.Add(customer.CustomerId, customer);
                        }
                    }
                }
            }

            return dicCustomers;
        }

        /// <summary>
        /// Maps only the first table of the DataSet; a null or table-less DataSet gives an empty
        /// dictionary.
        /// </summary>
        public Dictionary<int, Customer> GetCustomersFromCustomersDS(DataSet dsCustomers, bool bCreateWidthDefaultFieldNames)
        {
            Dictionary<int, Customer> dicCustomers = new Dictionary<int, Customer>();

            if (dsCustomers == null)
            {
                return dicCustomers;
            }

            if (dsCustomers.Tables.Count == 0)
            {
                return dicCustomers;
            }                       

            return GetCustomersFromCustomersDataTable(dsCustomers.Tables[0], bCreateWidthDefaultFieldNames);
        }

        /// <summary>
        /// Returns SQL text only and runs nothing. The result is an empty string when there are no
        /// licenses or no license ids. The query selects raw user columns for every user owning any
        /// of the given licenses.
        /// </summary>
        public string GetCustomersByLicensesSql(Dictionary<int, License> dicLicenses)
        {
            if (dicLicenses == null)
            {
                return "";
            }

            if (dicLicenses.Count == 0)
            {
                return "";
            }

            List<int> lstLicIds = LicensesManager.Instance.GetLicenseIdsFromLicensesDic(dicLicenses);
            if (lstLicIds == null)
            {
                return "";
            }

            if (lstLicIds.Count == 0)
            {
                return "";
            }

            // The helper joins the ids with commas, for example 4, 9 and 15 become 4,9,15, to fill
            // the IN list.
            string strLicIdsSeparatedByCommaSign = Utilities.GetStringTokensSeparatedByCommaFromStringList<int>(lstLicIds);

            if (strLicIdsSeparatedByCommaSign.Trim().Length == 0)
            {
                return "";
            }
            
            string strSQLToGetCustomersByLicenses = " SELECT * FROM GALVATEC_USER AS USE0 WHERE USE0.USE_ID IN ( " +
                " SELECT USE1.USE_ID FROM GALVATEC_USER AS USE1, GALVATEC_LICENSE AS LIC1 WHERE USE1.USE_ID = LIC1.USE_ID " +
                " AND LIC1.LIC_ID IN (" + strLicIdsSeparatedByCommaSign + ") )";

            return strSQLToGetCustomersByLicenses;
        }

        /// <summary>
        /// Ids below 1 give an empty string, which the caller treats as no query.
        /// </summary>
        private string GetCustomerByLicenseIdSql(int iLicId)
        {
            if (iLicId < 1)
            {
                return "";
            }

            string strSQLToGetCustomer = " SELECT USE.* FROM GALVATEC_USER AS USE, GALVATEC_LICENSE AS LIC WHERE USE.USE_ID = LIC.USE_ID " +
                " AND LIC.LIC_ID = " + iLicId.ToString();
            return strSQLToGetCustomer;
        }

        /// <summary>
        /// Fetches raw user columns for the license owner and maps them with the default-field-name
        /// mapper. When several customers come back, the first dictionary entry is returned.
        /// </summary>
        public Customer GetCustomerByLicenseId(int iLicId)
        {
            if (iLicId < 1)
            {
                return null;
            }

            string strSQLToGetCustomer = GetCustomerByLicenseIdSql(iLicId);
            if (string.IsNullOrEmpty(strSQLToGetCustomer))
            {
                return null;
            }

            DataSet dsCustomers = GALVATECUserFPWeb.Instance.ExecuteQueryDS(strSQLToGetCustomer, true);
            if (dsCustomers == null)
            {
                return null;
            }

            Dictionary<int, Customer> dicCustomers = GetCustomersFromCustomersDS(dsCustomers, true);
            if (dicCustomers == null)
            {
                return null;
            }

            if (dicCustomers.Count == 0)
            {
                return null;
            }

            return dicCustomers.Values.ToList<Customer>()[0];
        }

        /// <summary>
        /// Runs the query text from GetCustomersByLicensesSql and collects the mapped customers,
        /// skipping rows that fail to map and repeated ids. A null or empty license dictionary
        /// returns an empty result without querying.
        /// </summary>
        public Dictionary<int, Customer> GetCustomersByLicenses(Dictionary<int, License> dicLicenses)
        {
            Dictionary<int, Customer> dicCustomers = new Dictionary<int, Customer>();
            
            if (dicLicenses == null)
            {
                return dicCustomers;
            }

            if (dicLicenses.Count == 0)
            {
                return dicCustomers;
            }

            string strSQLToGetCustomersByLicenses = GetCustomersByLicensesSql(dicLicenses);
           
            DataSet dsCustomers = GALVATECUserFPWeb.Instance.ExecuteQueryDS(strSQLToGetCustomersByLicenses, true);
            if (dsCustomers == null)
            {
                return dicCustomers;
            }

            if (dsCustomers.Tables.Count == 0)
            {
                return dicCustomers;
            }

            if (dsCustomers.Tables[0].Rows.Count == 0)
            {
                return dicCustomers;
            }

            foreach (DataRow dr in dsCustomers.Tables[0].Rows)
            {
                if (dr != null)
                {
                    Customer customer = GetCustomerFromCustomerDataRow(dr);
                    if (customer != null)
                    {
                        if (!dicCustomers.ContainsKey(customer.CustomerId))
                        {
                            dicCustomers.Add(customer.CustomerId, customer);
                        }
                    }
                }
            }

            return dicCustomers;
        }

        /// <summary>
        /// Only the first row is mapped. Since the query orders by USE_ID, that row belongs to the
        /// matching customer with the lowest id.
        /// </summary>
        public Customer GetCustomerAssociatedToCusNameOrLicId(string strCustomerName, int iLicenseId, bool bSilent)
        {
            DataSet dsCustomers = GetCustomersDSRelatedToCusNameOrLicId(strCustomerName, iLicenseId, bSilent);

            if (dsCustomers == null)
            {
                return null;
            }

            if (dsCustomers.Tables.Count == 0)
            {
                return null;
            }


            if (dsCustomers.Tables[0].Rows.Count == 0)
            {
                return null;
            }

            DataRow drCustomer = dsCustomers.Tables[0].Rows[0];
            if (drCustomer == null)
            {
                return null;
            }

            return GetCustomerFromCustomerDataRow(drCustomer);
        }        

        /// <summary>
        /// Counts joined user rows for the country with this exact name and returns true for a
        /// count above zero. A missing result or an unparseable count both give false.
        /// </summary>
        public bool AreThereUsersAssociatedToCountryInGalvatecUserFPDB(Country country)
        {
            if (country == null)
            {
                return false;
            }
          
            string strSQLToGetUserData = " SELECT COUNT(CIT.CIT_ID) AS [USERS ASSOCIATED] FROM GALVATEC_COUNTRY AS COU, GALVATEC_CITY AS CIT, GALVATEC_USER AS USE " +
                " WHERE COU.COU_ID = CIT.COU_ID AND CIT.CIT_ID = USE.CIT_ID AND COU.COU_NAME = '" + EscapeSqlValue(country.Name) + "'";

            DataSet dsCustomers = GALVATECUserFPWeb.Instance.ExecuteQueryDS(strSQLToGetUserData, false);
            if (dsCustomers == null)
            {
                return false;
            }

            if (dsCustomers.Tables.Count == 0)
            {
                return false;
            }


            if (dsCustomers.Tables[0].Rows.Count == 0)
            {
                return false;
            }

            int iUsersAssociated = 0;

            try
            {
                iUsersAssociated = Convert.ToInt32(dsCustomers.Tables[0].Rows[0]["USERS ASSOCIATED"].ToString());
            }
            catch (Exception ex1)
            {
                iUsersAssociated = 0;
            }

            if (iUsersAssociated > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Matches the city by name only, so users in any city with that name, in any country, are
        /// counted together.
        /// </summary>
        public bool AreThereUsersAssociatedToCityInGalvatecUserFPDB(City city)
        {
            if (city == null)
            {
                return false;
            }

            string strSQLToGetUserData = " SELECT COUNT(CIT.CIT_ID) AS [USERS ASSOCIATED] FROM GALVATEC_CITY AS CIT, GALVATEC_USER AS USE " +
                " WHERE CIT.CIT_ID = USE.CIT_ID AND CIT.CIT_NAME = '" + EscapeSqlValue(city.Name) + "'";

            DataSet dsCustomers = GALVATECUserFPWeb.Instance.ExecuteQueryDS(strSQLToGetUserData, false);
            if (dsCustomers == null)
            {
                return false;
            }

            if (dsCustomers.Tables.Count == 0)
            {
                return false;
            }


            if (dsCustomers.Tables[0].Rows.Count == 0)
            {
                return false;
            }

            int iUsersAssociated = 0;

            try
            {
                iUsersAssociated = Convert.ToInt32(dsCustomers.Tables[0].Rows[0]["USERS ASSOCIATED"].ToString());
            }
            catch (Exception ex1)
            {
                iUsersAssociated = 0;
            }

            if (iUsersAssociated > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the cached object itself when the id matches, so every caller receives the same
        /// instance and sees changes another caller made to it.
        /// </summary>
        public Customer GetCustomerByCustomerId(int iCustomerId)
        {
            if (this.IsCustomerIdOfLastCustomerUsed(iCustomerId))
            {
                return m_LastCustomerUsed;
            }

            // Uses an exact id match with every text filter empty and all site-license states, so
            // only the id narrows the query.
            Dictionary<int, Customer> dicCustomers = this.GetCustomersDicByFilters(iCustomerId, true, "",
                false, "", "", "", "", SiteLicenseStateFilter.All, false);

            if (dicCustomers == null)
            {
                return null;
            }

            if (dicCustomers.Count == 0)
            {
                return null;
            }

            // The fetched customer replaces the cache; a later call with the same id skips the
            // database.
            m_LastCustomerUsed = dicCustomers[iCustomerId];
            return m_LastCustomerUsed;
        }

        /// <summary>
        /// Selects raw user columns for all the given ids in one IN query and maps them with the
        /// default-field-name mapper. Ids with no row are simply absent from the result.
        /// </summary>
        public Dictionary<int, Customer> GetCustomersByCustomerIds(List<int> lstCustomerIds)
        {
            Dictionary<int, Customer> dicCustomers = new Dictionary<int, Customer>();
            
            if (lstCustomerIds == null)
            {
                return dicCustomers;
            }

            if (lstCustomerIds.Count == 0)
            {
                return dicCustomers;
            }

            string strCustomerIdsSeparatedByCommaSign = Utilities.GetStringTokensSeparatedByCommaFromStringList<int>(lstCustomerIds);

            if (strCustomerIdsSeparatedByCommaSign.Trim().Length == 0)
            {
                return dicCustomers;
            }

            string strSQLToGetCustomersByCustomerIds = " SELECT * FROM GALVATEC_USER AS USE0 WHERE USE0.USE_ID IN (" + strCustomerIdsSeparatedByCommaSign + " )";

            DataSet dsCustomers = GALVATECUserFPWeb.Instance.ExecuteQueryDS(strSQLToGetCustomersByCustomerIds, true);
            if (dsCustomers == null)
            {
                return dicCustomers;
            }

            if (dsCustomers.Tables == null)
            {
                return dicCustomers;
            }

            if (dsCustomers.Tables.Count == 0)
            {
                return dicCustomers;
            }

            dicCustomers = GetCustomersFromCustomersDataTable(dsCustomers.Tables[0], true);            

            return dicCustomers;            
        }

        /// <summary>
        /// Uses an exact name match with id -1, which becomes LIKE '%' and allows any id. When
        /// several rows share the name, the first one kept in the dictionary is returned.
        /// </summary>
        public Customer GetCustomerByCustomerName(string strCustomerName)
        {
            Dictionary<int, Customer> dicCustomers = this.GetCustomersDicByFilters(-1, strCustomerName,
                true, "", "", "", "", SiteLicenseStateFilter.All, false);

            if (dicCustomers == null)
            {
                return null;
            }

            if (dicCustomers.Count == 0)
            {
                return null;
            }

            return dicCustomers.Values.First<Customer>();
        }

        /// <summary>
        /// Joins the ids of non-null customers with commas: customers with ids 3 and 7 around a
        /// null entry give 3,7. Null or empty input gives an empty string.
        /// </summary>
        public string GetCustomerIdsAsStringSeparatedByCommaFromCustomersList(List<Customer> lstCustomers)
        {
            if (lstCustomers == null)
            {
                return "";
            }

            if (lstCustomers.Count == 0)
            {
                return "";
            }

            string strCustomerIdsSeparatedByCommaSign = "";

            foreach (Customer customer in lstCustomers)
            {
                if (customer != null)
                {
                    if (!string.IsNullOrEmpty(strCustomerIdsSeparatedByCommaSign))
                    {
                        strCustomerIdsSeparatedByCommaSign += ",";
                    }

                    strCustomerIdsSeparatedByCommaSign += customer.CustomerId.ToString();
                }
            }

            return strCustomerIdsSeparatedByCommaSign;
        }        

        /// <summary>
        /// Precondition: both strings must be non-null, since Trim is called on them. With the flag
        /// set, the password is part of the query, so a wrong password returns no row. Without it,
        /// the user is fetched by name and the stored password is compared ordinally, which is
        /// case-sensitive.
        /// </summary>
        public bool IsUserLoginInfoValid(string strUserName, string strPassword, bool bGetCustomerIfPasswordMatches, ref Customer customer)
        {
            customer = null;

            if (strUserName.Trim().Length == 0)
            {
                return false;
            }

            if (strPassword.Trim().Length == 0)
            {
                return false;
            }

            string strSQLToGetCustomerByUserName = " SELECT * FROM GALVATEC_USER AS USER0 WHERE USER0.USE_NAME = '" + EscapeSqlValue(strUserName) + "'";

            if (bGetCustomerIfPasswordMatches)
            {
                strSQLToGetCustomerByUserName += " AND USER0.USE_PASSWORD = '" + EscapeSqlValue(strPassword) + "'";
            }

            DataSet dsCustomers = GALVATECUserFPWeb.Instance.ExecuteQueryDS(strSQLToGetCustomerByUserName, true);
            if (dsCustomers == null)
            {
                return false;
            }

            if (dsCustomers.Tables.Count == 0)
            {
                return false;
            }

            if (dsCustomers.Tables[0].Rows.Count == 0)
            {
                return false;
            }

            // The first matching row is mapped and assigned to the ref parameter before the
            // password check. In compare mode, a wrong password returns false but still leaves
            // customer set.
            customer = GetCustomerFromCustomerDataRowWidthDefaultFieldNames(dsCustomers.Tables[0].Rows[0]);
            if (customer == null)
            {
                return false;
            }

            if (!bGetCustomerIfPasswordMatches)
            {
                if (String.CompareOrdinal(customer.Password, strPassword) != 0)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Always checks the password inside the query.
        /// </summary>
        public bool IsUserLoginInfoValid(string strUserName, string strPassword, ref Customer customer)
        {
            return this.IsUserLoginInfoValid(strUserName, strPassword, true, ref customer);
        }

        /// <summary>
        /// Uses the query-side password check and discards the fetched customer.
        /// </summary>
        public bool IsUserLoginInfoValid(string strUserName, string strPassword)
        {
            Customer customer = null;
            return this.IsUserLoginInfoValid(strUserName, strPassword, ref customer);
        }

        /// <summary>
        /// Wraps each non-null customer with a 1-based index that counts only the customers
        /// actually wrapped, so a list of a, null and b gives indexes 1 and 2.
        /// </summary>
        public List<CustomerWrapper> GetCustomerWrappersFromCustomers(List<Customer> lstCustomers)
        {
            List<CustomerWrapper> lstCustomerWrappers = new List<CustomerWrapper>();
            if (lstCustomers == null)
            {
                return lstCustomerWrappers;
            }

            if (lstCustomers.Count == 0)
            {
                return lstCustomerWrappers;
            }

            int iIndex = 0;
            foreach (Customer customer in lstCustomers)
            {
                if (customer != null)
                {
                    iIndex++;
                    CustomerWrapper customerWrapper = new CustomerWrapper(customer, iIndex);
                    lstCustomerWrappers.Add(customerWrapper);
                }
            }            

            return lstCustomerWrappers;
        }
    }
}
