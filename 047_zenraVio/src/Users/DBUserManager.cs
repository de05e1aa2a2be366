/*
 * Loads access-control accounts from the GALVATEC_ACCESS_CONTROL table and turns each row into a
 * DBUser. Each query first switches DBConnectionManager's shared current database to
 * GalvatecAuthorize. A finally block then restores the previous database, so callers find the
 * connection unchanged even when the query throws. Rows pass through GetDBUserFromDataRow, which
 * rejects a row whose ids do not parse or whose company or office cannot be resolved, and
 * GetDBUsersFromDataTable collects the rest keyed by account id. A shared instance caches the full
 * list lazily through DBUsers, while login lookup, id lookup and password change each run their
 * own query.
 */
using zenraVio.DataBase;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace zenraVio.Users
{
    public class DBUserManager
    {
        #region Fields
        /// <summary>
        /// Shared instance, created by the static constructor before the class is first used.
        /// </summary>
        private static DBUserManager m_Instance;
        /// <summary>
        /// Cache behind DBUsers; null until the first load, and set back to null when a load
        /// returns no table, so the next read queries again.
        /// </summary>
        private Dictionary<int, DBUser> m_dicDBUsers;
        #endregion


        #region Attributes
        public static DBUserManager Instance
        {
            get { return DBUserManager.m_Instance; }
        }

        /// <summary>
        /// Goes through GetDBUsers(false), so only the first read, or the first one after a failed
        /// load, hits the database; later reads get the cached dictionary.
        /// </summary>
        public Dictionary<int, DBUser> DBUsers
        {
            get
            {
                return GetDBUsers(false);
            }
        }
        #endregion


        #region Constructors/Destructors
        static DBUserManager()
        {
            m_Instance = new DBUserManager();
        }
        #endregion


        #region Methods
        /// <summary>
        /// Doubles single quotes so a value can sit inside a quoted SQL literal, and turns null
        /// into an empty string. For example, O'Neil becomes O''Neil.
        /// </summary>
        private static string EscapeSqlString(string strValue)
        {
            if (strValue == null)
            {
                return "";
            }

            return strValue.Replace("'", "''");
        }

        /// <summary>
        /// Builds a DBUser from one access-control row. All three ids must parse as integers, and
        /// the company and office they name must resolve; otherwise the whole row is rejected with
        /// null. The flags instead fall back to false when they do not parse, and the login and
        /// email text are taken as they are.
        /// </summary>
        private DBUser GetDBUserFromDataRow(DataRow drDBUser)
        {
            if (drDBUser == null)
            {
                return null;
            }

            int iAccountId = -1;
            int iCompanyId = -1;
            int iOfficeId = -1;
            string strLogin = "";
            string strEmailAddresses = "";
            bool bIsDataBankUser = false;
            bool bIsReleaseToolsAdmin = false;
            bool bIsEnabled = false;

            try
            {
                // Going through ToString turns a DBNull into an empty string, which
                // Convert.ToInt32 rejects, so a missing id rejects the row.
                iAccountId = Convert.ToInt32(drDBUser["ACO_ID"].ToString());
            }
            catch (Exception)
            {
                return null;
            }

            try
            {
                iCompanyId = Convert.ToInt32(drDBUser["COM_ID"].ToString());
            }
            catch (Exception)
            {
                return null;
            }
            // The row's company id must name a company known to CompanyManager; an unknown id
            // drops the user.
            Companies.Company companyForAccount = Companies.CompanyManager.Instance.GetCompanyById(iCompanyId);
            if (companyForAccount == null)
            {
                return null;
            }

            try
            {
                iOfficeId = Convert.ToInt32(drDBUser["OFI_ID"].ToString());
            }
            catch (Exception)
            {
                return null;
            }
            // The office id is resolved the same way, and an unknown office also drops the user.
            Locations.GalvatecOffice galvatecOffice = Locations.GalvatecOffice.GetOfficeById(iOfficeId);
            if (galvatecOffice == null)
            {
                return null;
            }

            strLogin = drDBUser["ACO_LOGIN"].ToString();

            try
            {
                // Convert.ToBoolean on text accepts only True or False, in any letter case; text
                // such as 1, or an empty string from DBNull, lands in the catch and counts as
                // false.
                bIsDataBankUser = Convert.ToBoolean(drDBUser["ACO_IS_DATABANK_USER"].ToString());
            }
            catch (Exception)
            {
                bIsDataBankUser = false;
            }

            try
            {
                bIsReleaseToolsAdmin = Convert.ToBoolean(drDBUser["ACO_IS_RELEASETOOLS_ADMIN"].ToString());
            }
            catch (Exception)
            {
                bIsReleaseToolsAdmin = false;
            }

            try
            {
                bIsEnabled = Convert.ToBoolean(drDBUser["ACO_IS_ENABLED"].ToString());
            }
            catch (Exception)
            {
                bIsEnabled = false;
            }

            // A DBNull here becomes an empty string, which the DBUser constructor treats as no
            // addresses.
            strEmailAddresses = drDBUser["ACO_EMAIL_ADDRESSES"].ToString();
            
            return new DBUser(iAccountId, strLogin, companyForAccount, galvatecOffice, bIsDataBankUser, bIsReleaseToolsAdmin, bIsEnabled, strEmailAddresses);
        }

        /// <summary>
        /// Converts every row and keys the result by account id. Rows that fail conversion are
        /// skipped, and when two rows share an id the first one wins. A null or empty table gives
        /// an empty dictionary, never null.
        /// </summary>
        private Dictionary<int, DBUser> GetDBUsersFromDataTable(DataTable dtDBUsers)
        {
            Dictionary<int, DBUser> dicDBUsers = new Dictionary<int,DBUser>();
			if (dtDBUsers == null)
			{
				return dicDBUsers;
			}

			if (dtDBUsers.Rows == null)
			{
				return dicDBUsers;
			}

			if (dtDBUsers.Rows.Count == 0)
			{
				return dicDBUsers;
			}

            foreach (DataRow dr in dtDBUsers.Rows)
			{
                if (dr == null)
                {
                    continue;
                }

                DBUser dbUser = GetDBUserFromDataRow(dr);
                if (dbUser == null)
                {
                    continue;
                }

                if (dicDBUsers.ContainsKey(dbUser.Id) == true)
                {
                    continue;
                }

                dicDBUsers.Add(dbUser.Id, dbUser);
            }

            return dicDBUsers;
        }

        /// <summary>
        /// Returns the cache unless it is missing or bRefresh is true; otherwise it reloads every
        /// account. An existing cache is cleared first, so a dictionary handed out earlier is left
        /// empty, and a successful load then stores a new dictionary. On a failed query the cache
        /// becomes null and an empty dictionary is returned.
        /// </summary>
        private Dictionary<int, DBUser> GetDBUsers(bool bRefresh)
        {
            if ((m_dicDBUsers != null) &&
                (bRefresh == false))
            {
                return m_dicDBUsers;
            }

            if (m_dicDBUsers == null)
            {
                m_dicDBUsers = new Dictionary<int,DBUser>();
            }
            else
            {
                m_dicDBUsers.Clear();
            }

            string strQuery = @" SELECT ACO_ID, COM_ID, OFI_ID, ACO_LOGIN, ACO_IS_DATABANK_USER, ACO_IS_RELEASETOOLS_ADMIN, ACO_IS_ENABLED, ACO_EMAIL_ADDRESSES" +
                              " FROM GALVATEC_ACCESS_CONTROL";
            string strErrMsg = @"";

            DataSet ds = null;
            // The current database is saved so the finally block can restore it even if
            // ExecuteQueryDS throws.
            DataBase.DataBase currentDataBase = DBConnectionManager.Instance.CurrentDataBase;
            DBConnectionManager.Instance.SetDataBase = DataBase.DataBase.GalvatecAuthorize;
            try
            {
                ds = DBConnectionManager.Instance.ExecuteQueryDS(strQuery, ref strErrMsg);
            }
            finally
            {
                DBConnectionManager.Instance.SetDataBase = currentDataBase;
            }
            

            if (ds == null || ds.Tables == null || ds.Tables.Count == 0)
            {
                m_dicDBUsers = null;
                return new Dictionary<int, DBUser>();
            }

            m_dicDBUsers = GetDBUsersFromDataTable(ds.Tables[0]);

            return m_dicDBUsers;
        }

        /// <summary>
        /// Looks up one enabled account by login. With bVerifyPassword the password must also
        /// match: a non-blank strPassword is compared exactly as given, and a blank one matches
        /// only accounts whose password is NULL. Without it, only the login and the enabled flag
        /// are checked. Returns null unless exactly one row comes back, and reports query errors or
        /// exceptions through strReturnMsg.
        /// </summary>
        public DBUser GetDBUser(string strLogin, string strPassword, bool bVerifyPassword, ref string strReturnMsg)
        {
            strReturnMsg = @"";

            string strQuery = "";

            if (bVerifyPassword == true)
            {
                strQuery = @" SELECT ACO_ID, COM_ID, OFI_ID, ACO_LOGIN, ACO_IS_DATABANK_USER, ACO_IS_RELEASETOOLS_ADMIN, ACO_IS_ENABLED, ACO_EMAIL_ADDRESSES" +
                           " FROM GALVATEC_ACCESS_CONTROL" +
                           " WHERE ACO_LOGIN = '" + EscapeSqlString(strLogin) + "'" +
                           " AND ACO_IS_ENABLED = true";
                // Trim is called on strPassword when verifying, so a null password here throws;
                // that exception is raised before the try block below.
                if (strPassword.Trim().Length > 0)
                {
                    strQuery += " AND ACO_PASSWORD = '" + EscapeSqlString(strPassword) + "'";
                }
				else
				{
					strQuery += " AND ACO_PASSWORD IS NULL";
				}

            }
            else
            {
                strQuery = @" SELECT ACO_ID, COM_ID, OFI_ID, ACO_LOGIN, ACO_IS_DATABANK_USER, ACO_IS_RELEASETOOLS_ADMIN, ACO_IS_ENABLED, ACO_EMAIL_ADDRESSES" +
                           " FROM GALVATEC_ACCESS_CONTROL" +
                           " WHERE ACO_LOGIN = '" + EscapeSqlString(strLogin) + "'" +
                           " AND ACO_IS_ENABLED = true";
            }

            try
            {
                strReturnMsg = "";

                DataSet ds = null;
                DataBase.DataBase currentDataBase = DBConnectionManager.Instance.CurrentDataBase;
                DBConnectionManager.Instance.SetDataBase = DataBase.DataBase.GalvatecAuthorize;
                try
                {
                    ds = DBConnectionManager.Instance.ExecuteQueryDS(strQuery, ref strReturnMsg);
                }
                finally
                {
                    DBConnectionManager.Instance.SetDataBase = currentDataBase;
                }

                if (ds == null)
                {
                    return null;
                }

                if (ds.Tables == null)
                {
                    return null;
                }

                if (ds.Tables.Count == 0)
                {
                    return null;
                }

                if (ds.Tables[0].Rows == null)
                {
                    return null;
                }

                // Zero rows means no match, and more than one row for the same login is also
                // treated as no match rather than picking one.
                if (ds.Tables[0].Rows.Count != 1)
                {
                    return null;
                }

                return GetDBUserFromDataRow(ds.Tables[0].Rows[0]);
            }
            catch (Exception ex)
            {
                // Any exception from the query or the row conversion becomes a message and a null
                // result instead of propagating.
                strReturnMsg = "Exception:\n\n" + ex.Message;
                return null;
            }
        }
        
        /// <summary>
        /// Loads the accounts whose ACO_ID is in lstAccountIds with a single IN query. A null or
        /// empty list, or an empty joined id string, gives an empty dictionary. A query that
        /// returns no DataSet or no table gives null instead, so callers must handle both results.
        /// </summary>
        public Dictionary<int, DBUser> GetDBUsersFromIds(List<int> lstAccountIds)
        {
            Dictionary<int, DBUser> dicDBUsers = new Dictionary<int, DBUser>();
            if (lstAccountIds == null)
            {
                return dicDBUsers;
            }

            if (lstAccountIds.Count == 0)
            {
                return dicDBUsers;
            }

            string strSepByCommaCatIds = Utilities.GetStringTokensSeparatedByCommaFromStringList(lstAccountIds);
            if (strSepByCommaCatIds.Trim().Length == 0)
            {
                return dicDBUsers;
            }

            // SELECT * still supplies every column that GetDBUserFromDataRow reads by name.
            string strQuery = @" SELECT * FROM GALVATEC_ACCESS_CONTROL WHERE ACO_ID IN (" + strSepByCommaCatIds + ")";
            DataSet ds = null;
            DataBase.DataBase currentDataBase = DBConnectionManager.Instance.CurrentDataBase;
            DBConnectionManager.Instance.SetDataBase = DataBase.DataBase.GalvatecAuthorize;
            string strReturnMsg = @"";
            try
            {
                ds = DBConnectionManager.Instance.ExecuteQueryDS(strQuery, ref strReturnMsg);
            }
            finally
            {
                DBConnectionManager.Instance.SetDataBase = currentDataBase;
            }
            
            if (ds == null)
            {
                return null;
            }

            if (ds.Tables == null)
            {
                return null;
            }

            if (ds.Tables.Count == 0)
            {
                return null;
            }

            dicDBUsers = GetDBUsersFromDataTable(ds.Tables[0]);

            return dicDBUsers;
        }

        /// <summary>
        /// Filters the full account list, loaded on first use, down to users flagged as
        /// ReleaseTools admins and keys them by Id; the result is empty when there are none. Each
        /// DBUsers access below goes back through GetDBUsers, so a failed load yields an empty
        /// dictionary here.
        /// </summary>
        public Dictionary<int, DBUser> GetReleaseToolsAdminDBUsers()
        {
            Dictionary<int, DBUser> dicReleaseToolsAdminDBUsers = new Dictionary<int, DBUser>();
            if (DBUsers == null)
            {
                return dicReleaseToolsAdminDBUsers;
            }

            if (DBUsers.Count == 0)
            {
                return dicReleaseToolsAdminDBUsers;
            }

            IEnumerable<DBUser> dbUsers = DBUsers.Values.Where(dbUser => dbUser.IsReleaseToolsAdmin);
            if (dbUsers == null)
            {
                return dicReleaseToolsAdminDBUsers;
            }
            if (dbUsers.Count() == 0)
            {
                return dicReleaseToolsAdminDBUsers;
            }

            dicReleaseToolsAdminDBUsers = dbUsers.ToDictionary(dbUser => dbUser.Id);

            return dicReleaseToolsAdminDBUsers;
        }

        /// <summary>
        /// Sets a new password for the login only where the old password matches: a non-blank
        /// strPassword must equal the stored value, and a blank one matches only a NULL password.
        /// Both passwords are used exactly as given. The result is whatever ExecuteQuery reports,
        /// and false with a message when it throws.
        /// </summary>
        public bool ChangeDBUserPassword(string strLogin, string strPassword, string strNewPassword, ref string strReturnMsg)
        {
            strReturnMsg = @"";

            string strQuery = "";

            strQuery = @" UPDATE GALVATEC_ACCESS_CONTROL" +
                        " SET ACO_PASSWORD = '" + EscapeSqlString(strNewPassword) + "'" +
                        " WHERE ACO_LOGIN = '" + EscapeSqlString(strLogin) + "'";
            if (strPassword.Trim().Length > 0)
            {
                strQuery += " AND ACO_PASSWORD = '" + EscapeSqlString(strPassword) + "'";
            }
            else
            {
                strQuery += " AND ACO_PASSWORD IS NULL";
            }

            try
            {
                strReturnMsg = "";
                
                DataBase.DataBase currentDataBase = DBConnectionManager.Instance.CurrentDataBase;
                DBConnectionManager.Instance.SetDataBase = DataBase.DataBase.GalvatecAuthorize;
                try
                {
                    if (DBConnectionManager.Instance.ExecuteQuery(strQuery, ref strReturnMsg) == false)
                    {
                        return false;
                    }
                }
                finally
                {
                    DBConnectionManager.Instance.SetDataBase = currentDataBase;
                }

                return true;
            }
            catch (Exception ex)
            {
                strReturnMsg = "Exception:\n\n" + ex.Message;
                return false;
            }
        }
        #endregion
    }
}
