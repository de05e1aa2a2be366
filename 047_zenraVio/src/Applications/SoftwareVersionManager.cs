/*
 * Loads the rows of GALVATEC_SOFTWARE_VERSION into a dictionary keyed by id and caches it in the
 * single instance made by the static constructor. The first read of SoftwareVersions runs the
 * query through GALVATECUserFPWeb, converts each row with GetSoftwareVersionFromDataRow and keeps
 * the result. Later reads return the cached dictionary without querying. GetSoftwareVersionById
 * looks versions up in that cache.
 */
using zenraVio.DataBase;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace zenraVio.Applications
{
    public class SoftwareVersionManager
    {
        private static SoftwareVersionManager m_Instance;
        public static SoftwareVersionManager Instance
        {
            get
            {
                return m_Instance;
            }
        }
        private Dictionary<int, SoftwareVersion> m_dicSoftwareVersions = null;
        public Dictionary<int, SoftwareVersion> SoftwareVersions { get { return GetSoftwareVersions(false); } }

        private SoftwareVersionManager() 
        {
        }

        static SoftwareVersionManager()
        {
            m_Instance = new SoftwareVersionManager();
        }

        #region FUNCTIONS

        /// <summary>
        /// Any failure in reading or converting one of the three columns returns null for the whole
        /// row instead of throwing. A missing column or an empty SVE_ID, such as one from DBNull,
        /// fails, while SVE_VERSION accepts any text, empty included.
        /// </summary>
        public SoftwareVersion GetSoftwareVersionFromDataRow(DataRow drSoftwareVersion)
        {
            if (drSoftwareVersion == null)
            {
                return null;
            }

            int iId = -1;
            string strVersion = "";
            bool bRequireApproval = false; 

            try
            {
                iId = Convert.ToInt32(drSoftwareVersion["SVE_ID"].ToString());
            }
            catch (Exception)
            {
                return null;
            }

            try
            {
                strVersion = drSoftwareVersion["SVE_VERSION"].ToString();
            }
            catch (Exception)
            {
                return null;
            }

            try
            {
                // The value is converted through its text, so True or false in any case parses,
                // while 1 or 0 fail and drop the row.
                bRequireApproval = Convert.ToBoolean(drSoftwareVersion["SVE_REQUIRE_APPROVAL"].ToString());
            }
            catch (Exception)
            {
                return null;
            }

            return new SoftwareVersion(iId, strVersion, bRequireApproval);
        }

        private Dictionary<int, SoftwareVersion> GetSoftwareVersionsFromDataTable(DataTable dtSoftwareVersions)
        {
            Dictionary<int, SoftwareVersion> dicSoftwareVersions = new Dictionary<int, SoftwareVersion>();

            if (dtSoftwareVersions == null || dtSoftwareVersions.Rows.Count == 0)
            {
                return dicSoftwareVersions;
            }

            // Rows that fail conversion are skipped, and for a repeated SVE_ID the first row wins.
            foreach (DataRow dr in dtSoftwareVersions.Rows)
            {
                if (dr == null)
                {
                    continue;
                }

                SoftwareVersion sv = GetSoftwareVersionFromDataRow(dr);

                if (sv == null)
                {
                    continue;
                }

                if (dicSoftwareVersions.ContainsKey(sv.Id))
                {
                    continue;
                }

                dicSoftwareVersions.Add(sv.Id, sv);
            }
            return dicSoftwareVersions;
        }

        private Dictionary<int, SoftwareVersion> GetSoftwareVersions(bool bRefresh)
        {
            if (m_dicSoftwareVersions != null && !bRefresh)
            {
                return m_dicSoftwareVersions;
            }

            if (m_dicSoftwareVersions != null)
            {
                m_dicSoftwareVersions.Clear();
            }
            else
            {
                m_dicSoftwareVersions = new Dictionary<int, SoftwareVersion>();
            }

            string strSelectSoftwareVersionSql = " SELECT * FROM GALVATEC_SOFTWARE_VERSION";
            
            DataSet ds = GALVATECUserFPWeb.Instance.ExecuteQueryDS(strSelectSoftwareVersionSql, true);

            // With no result set, the empty dictionary stays cached, so later reads return it
            // without querying again.
            if (ds == null || ds.Tables.Count == 0)
            {
                return m_dicSoftwareVersions;
            }

            m_dicSoftwareVersions = GetSoftwareVersionsFromDataTable(ds.Tables[0]);
            
            return m_dicSoftwareVersions;
        }

        public SoftwareVersion GetSoftwareVersionById(int iSoftwareVersionId)
        {
            // Ids below 1 return null without loading; otherwise the first call may run the query
            // through SoftwareVersions.
            if (iSoftwareVersionId < 1)
            {
                return null; 
            }

            if (SoftwareVersions == null || SoftwareVersions.Count == 0)
            {
                return null;
            }

            if (!SoftwareVersions.ContainsKey(iSoftwareVersionId))
            {
                return null;
            }
            return SoftwareVersions[iSoftwareVersionId];
        }

        #endregion 
    }
}
