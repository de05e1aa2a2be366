/*
 * Loads developers from the GALVATEC_DEVELOPER table through GALVATECUserFPWeb and joins each one
 * to its account from DBUserManager. A full load reads every developer row and collects the
 * developer ids. A second query maps those ids to account ids, and DBUserManager then fetches the
 * matching accounts. Only then are Developer objects built, keeping a row only when its account
 * was found and matches. Login goes the other way: the password is hashed, the account is checked
 * through DBUserManager, and the developer row is then found by account id.
 */
using zenraVio.Cryptography;
using zenraVio.DataBase;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace zenraVio.Users
{
    public class DeveloperManager
    {
        #region Fields
        private static DeveloperManager m_Instance;
        /// <summary>
        /// Cache behind Developers. An empty cache counts as not loaded, so every read while no
        /// developers exist queries again.
        /// </summary>
        private Dictionary<int, Developer> m_Developers;
        #endregion


        #region Attributes
        public static DeveloperManager Instance
        {
            get { return DeveloperManager.m_Instance; }
        }

        public Dictionary<int, Developer> Developers
        {
            get
            {
                return GetDevelopers(false);
            }
        }
        #endregion


        #region Constructors/Destructors
        static DeveloperManager()
        {
            m_Instance = new DeveloperManager();
        }
        #endregion


        #region Methods
        /// <summary>
        /// Fills DBUserAssociated on each developer from dicDBUsers, looked up by account id.
        /// Returns true at once for an empty developer set. Returns false when the users are null
        /// or empty, or when any non-null developer's account is absent; developers visited before
        /// that one keep their new DBUser.
        /// </summary>
        private bool AddDBUsersToDevelopers(Dictionary<int, Developer> dicDevelopers, 
                                            Dictionary<int, DBUser> dicDBUsers)
        {
            if (dicDevelopers == null)
            {
                return false;
            }

            if (dicDevelopers.Count == 0)
            {
                return true;
            }

            if (dicDBUsers == null)
            {
                return false;
            }

            if (dicDBUsers.Count == 0)
            {
                return false;
            }
            
            foreach (Developer developer in dicDevelopers.Values)
            {
                if (developer == null)
                {
                    continue;
                }

                if (dicDBUsers.ContainsKey(developer.AccountId) == false)
                {
                    return false;
                }

                developer.DBUserAssociated = dicDBUsers[developer.AccountId];
            }

            return true;
        }

        /// <summary>
        /// Turns developer rows into Developer objects keyed by developer id, using accounts that
        /// are already loaded. A row is skipped when its ACO_ID does not parse, is below 1, has no
        /// entry in dicDBUsers, or is rejected by GetDeveloperFromDataRow. A repeated developer id
        /// keeps the first row, and with no rows or no accounts the result is empty.
        /// </summary>
        private Dictionary<int, Developer> GetDevelopersFromDataTable(DataTable dtDevelopers,
                                                                      Dictionary<int, DBUser> dicDBUsers)
        {
            Dictionary<int, Developer> dicDevelopers = new Dictionary<int,Developer>();
            if (dtDevelopers == null)
			{
				return dicDevelopers;
			}

			if (dtDevelopers.Rows == null)
			{
				return dicDevelopers;
			}

			if (dtDevelopers.Rows.Count == 0)
			{
				return dicDevelopers;
			}

            if (dicDBUsers == null)
			{
				return dicDevelopers;
			}

			if (dicDBUsers.Count == 0)
			{
				return dicDevelopers;
			}

            // Every iteration either overwrites this before use or skips the row, so no value
            // carries over between rows.
            int iAccountId = -1;
            foreach (DataRow dr in dtDevelopers.Rows)
			{
				if (dr == null)
				{
					continue;
				}

                try
                {
                    iAccountId = Convert.ToInt32(dr["ACO_ID"].ToString());
                }
                catch (Exception)
                {
                    continue;
                }

                if (iAccountId < 1)
                {
                    continue;
                }

                if (dicDBUsers.ContainsKey(iAccountId) == false)
                {
                    continue;
                }

                Developer dev = GetDeveloperFromDataRow(dr, dicDBUsers[iAccountId]);
				if (dev == null)
				{
					continue;
				}

				if (dicDevelopers.ContainsKey(dev.DeveloperId) == true)
				{
					continue;
				}

                dicDevelopers.Add(dev.DeveloperId, dev);
			}

			return dicDevelopers;
        }

        /// <summary>
        /// Collects the distinct DEV_ID values that parse as integers, in row order; unlike the
        /// account ids elsewhere in this class, no lower bound is applied.
        /// </summary>
        public List<int> GetDeveloperIdsFromDataTable(DataTable dt)
        {
            List<int> lstDeveloperIds = new List<int>();
            if (dt == null)
            {
                return lstDeveloperIds;
            }

            if (dt.Rows == null)
            {
                return lstDeveloperIds;
            }

            if (dt.Rows.Count == 0)
            {
                return lstDeveloperIds;
            }

            int iDeveloperId = -1;
            foreach (DataRow dr in dt.Rows)
            {
                if (dr == null)
                {
                    continue;
                }

                try
                {
                    iDeveloperId = Convert.ToInt32(dr["DEV_ID"].ToString());
                }
                catch (Exception)
                {
                    continue;
                }

                if (lstDeveloperIds.Contains(iDeveloperId) == true)
                {
                    continue;
                }

                lstDeveloperIds.Add(iDeveloperId);
            }

            return lstDeveloperIds;
        }

        /// <summary>
        /// Returns the cache unless it is null, empty, or bRefresh is set; otherwise it clears the
        /// cache and runs the load chain. For example, rows with DEV_ID 5 and 9 give the list [5,
        /// 9], which GetAccountIdsFromDeveloperIds turns into their ACO_ID values. DBUserManager
        /// then loads those accounts, and GetDevelopersFromDataTable keeps only the rows whose
        /// account came back. Any early return leaves the cleared, empty dictionary as the cache.
        /// </summary>
        private Dictionary<int, Developer> GetDevelopers(bool bRefresh)
        {
            if ((m_Developers != null) && 
                (m_Developers.Count > 0) &&
                (bRefresh == false))
            {
                return m_Developers;
            }

            if (m_Developers == null)
            {
                m_Developers = new Dictionary<int, Developer>();
            }
            m_Developers.Clear();

            string strQuery = @" SELECT * FROM GALVATEC_DEVELOPER";
            DataSet ds = GALVATECUserFPWeb.Instance.ExecuteQueryDS(strQuery, true);
            if (ds == null)
            {
                return m_Developers;
            }

            if (ds.Tables == null)
            {
                return m_Developers;
            }

            if (ds.Tables.Count == 0)
            {
                return m_Developers;
            }

            List<int> lstDeveloperIds = GetDeveloperIdsFromDataTable(ds.Tables[0]);
            if (lstDeveloperIds == null)
            {
                return m_Developers;
            }

            if (lstDeveloperIds.Count == 0)
            {
                return m_Developers;
            }

            List<int> lstAccountIds = GetAccountIdsFromDeveloperIds(lstDeveloperIds);
            // GetDBUsersFromIds can return null on a failed query; GetDevelopersFromDataTable then
            // returns an empty dictionary, and that empty dictionary becomes the cache.
            Dictionary<int, DBUser> dicDBUsers = DBUserManager.Instance.GetDBUsersFromIds(lstAccountIds);
            
            m_Developers = GetDevelopersFromDataTable(ds.Tables[0], dicDBUsers);

            return m_Developers;
        }

        /// <summary>
        /// Looks a developer up in the cached set, loading it on demand; ids below 1 and unknown
        /// ids return null.
        /// </summary>
        public Developer GetDeveloperById(int iDeveloperId)
        {
            if (iDeveloperId < 1)
            {
                return null;
            }

            if (Developers == null)
            {
                return null;
            }

            if (Developers.Count == 0)
            {
                return null;
            }

            if (Developers.ContainsKey(iDeveloperId) == false)
            {
                return null;
            }

            return Developers[iDeveloperId];
        }

        /// <summary>
        /// Loads only the given developer ids with one IN query and joins them against accounts the
        /// caller has already loaded; the cache is neither read nor changed. Any missing input or
        /// failed query gives an empty dictionary.
        /// </summary>
        public Dictionary<int, Developer> GetDevelopersFromIds(List<int> lstDeveloperIds,
                                                               Dictionary<int, DBUser> dicDBUsers)
        {
            Dictionary<int, Developer> dicDevelopers = new Dictionary<int, Developer>();
            if (lstDeveloperIds == null)
            {
                return dicDevelopers;
            }

            if (lstDeveloperIds.Count == 0)
            {
                return dicDevelopers;
            }

            if (dicDBUsers == null)
            {
                return dicDevelopers;
            }

            if (dicDBUsers.Count == 0)
            {
                return dicDevelopers;
            }

            string strIds = Utilities.GetStringTokensSeparatedByCommaFromStringList(lstDeveloperIds);
            if (strIds.Trim().Length == 0)
            {
                return dicDevelopers;
            }

            string strQuery = @" SELECT * FROM GALVATEC_DEVELOPER AS DEV0 WHERE DEV0.DEV_ID IN (" + strIds + " )";
            DataSet ds = GALVATECUserFPWeb.Instance.ExecuteQueryDS(strQuery, true);
            if (ds == null)
            {
                return dicDevelopers;
            }

            if (ds.Tables == null)
            {
                return dicDevelopers;
            }

            if (ds.Tables.Count == 0)
            {
                return dicDevelopers;
            }

            dicDevelopers = GetDevelopersFromDataTable(ds.Tables[0], dicDBUsers);
            
            return dicDevelopers;
        }

        /// <summary>
        /// Builds a Developer only when DEV_ID and ACO_ID both parse and ACO_ID equals dbUser.Id,
        /// so this method never pairs a developer with another account's user.
        /// </summary>
        public Developer GetDeveloperFromDataRow(DataRow drDeveloper, DBUser dbUser)
        {
            if (drDeveloper == null)
            {
                return null;
            }

            if (dbUser == null)
            {
                return null;
            }

            int iDeveloperId = -1;
            int iAccountId = -1;

            try
            {
                iDeveloperId = Convert.ToInt32(drDeveloper["DEV_ID"].ToString());
            }
            catch (Exception)
            {
                return null;
            }

            try
            {
                iAccountId = Convert.ToInt32(drDeveloper["ACO_ID"].ToString());
            }
            catch (Exception)
            {
                return null;
            }

            if (dbUser.Id != iAccountId)
            {
                return null;
            }

            return new Developer(iDeveloperId, iAccountId, dbUser);
        }

        /// <summary>
        /// Finds the developer row for an account. When several rows share the same ACO_ID, only
        /// the first one returned is used, and no row, or a rejected row, gives null.
        /// </summary>
        private Developer GetDeveloperFromDBUser(DBUser dbUser)
        {
            if (dbUser == null)
            {
                return null;
            }

            string strQuery = @" SELECT * FROM GALVATEC_DEVELOPER AS DEV0 WHERE DEV0.ACO_ID = " + dbUser.Id.ToString();
            DataSet ds = GALVATECUserFPWeb.Instance.ExecuteQueryDS(strQuery, true);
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

            if (ds.Tables[0].Rows.Count == 0)
            {
                return null;
            }

            return GetDeveloperFromDataRow(ds.Tables[0].Rows[0], dbUser);
        }

        /// <summary>
        /// Checks credentials and, on success, returns the matching Developer through the ref
        /// parameter, failing at once with a message when the login or password is blank. The
        /// password is hashed by SimpleHash with the name SHA512 and a value from HashSettings.
        /// GetDBUser compares that hash with the stored password, so stored passwords must have
        /// been produced the same way. A valid account with no developer row still fails.
        /// </summary>
        public bool IsDeveloperLoginInfoValid(string strLogin, 
                                              string strPassword, 
                                              ref Developer developer,
                                              ref string strReturnMsg)
        {
            strReturnMsg = "";
            // Cleared first, so a failed check never leaves a developer from an earlier call in
            // the caller's variable.
            developer = null;

            if (strLogin.Trim().Length == 0)
            {
                strReturnMsg = "The Login Information is empty";
                return false;
            }

            if (strPassword.Trim().Length == 0)
            {
                strReturnMsg = "The Password Information is empty";
                return false;
            }

            strPassword = SimpleHash.ComputeHash(strPassword, "SHA512", HashSettings.Instance.GetBshEdoc());

            strReturnMsg = "";
            // Passing true means the account must be enabled and the stored password must equal
            // the hash.
            DBUser dbUser = DBUserManager.Instance.GetDBUser(strLogin, strPassword, true, ref strReturnMsg);
            if (dbUser == null)
            {
                string strExtraMsg = "User or Password are not correct, or the Acoount is disabled.";
                if (strReturnMsg.Trim().Length > 0)
                {
                    strExtraMsg += "\n\nAdditional Information =\n\n" + strReturnMsg;
                }
                strReturnMsg = strExtraMsg;
                return false;
            }

            developer = GetDeveloperFromDBUser(dbUser);
            if (developer == null)
            {
                strReturnMsg = "The Developer Information could not be gotten fron the DBUser Information.";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Maps developer ids to their distinct account ids with one query, dropping ids that do
        /// not parse or are below 1. The result follows the order of the rows the query returns,
        /// not the input order. It can be shorter than the input when developers share an account
        /// or are missing from the table.
        /// </summary>
        public List<int> GetAccountIdsFromDeveloperIds(List<int> lstDeveloperIds)
        {
            List<int> lstAccountIds = new List<int>();
            if (lstDeveloperIds == null)
            {
                return lstAccountIds;
            }

            if (lstDeveloperIds.Count == 0)
            {
                return lstAccountIds;
            }

            string strCatIds = Utilities.GetStringTokensSeparatedByCommaFromStringList(lstDeveloperIds);
            if (strCatIds.Trim().Length == 0)
            {
                return lstAccountIds;
            }

            string strQuery = @" SELECT DEV0.ACO_ID FROM GALVATEC_DEVELOPER AS DEV0 WHERE DEV0.DEV_ID IN (" + strCatIds + ")";
            DataSet ds = GALVATECUserFPWeb.Instance.ExecuteQueryDS(strQuery, true);
            if (ds == null)
            {
                return lstAccountIds;
            }

            if (ds.Tables == null)
            {
                return lstAccountIds;
            }

            if (ds.Tables.Count == 0)
            {
                return lstAccountIds;
            }

            if (ds.Tables[0].Rows == null)
            {
                return lstAccountIds;
            }

            if (ds.Tables[0].Rows.Count == 0)
            {
                return lstAccountIds;
            }

            int iAccountId = -1;
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                if (dr == null)
                {
                    continue;
                }

                try
                {
                    iAccountId = Convert.ToInt32(dr["ACO_ID"].ToString());
                }
                catch (Exception)
                {
                    continue;
                }

                if (iAccountId < 1)
                {
                    continue;
                }

                if (lstAccountIds.Contains(iAccountId) == true)
                {
                    continue;
                }

                lstAccountIds.Add(iAccountId);
            }

            return lstAccountIds;
        }
        #endregion
    }
}
