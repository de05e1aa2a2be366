using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using zenraVio.DataBase;

namespace zenraVio.Licensing
{
    /// <summary>
    /// Licences read from the server database (table GALVATEC_LICENSE).
    /// </summary>
    public class LicensesManager
    {
        private static readonly LicensesManager m_Instance = new LicensesManager();

        public static LicensesManager Instance { get { return m_Instance; } }

        private LicensesManager() { }

        public List<int> GetLicenseIdsFromLicensesDic(Dictionary<int, License> dicLicenses)
        {
            if (dicLicenses == null)
                return null;

            return dicLicenses.Keys.ToList();
        }

        /// <summary>
        /// The licence of that id with the columns of GALVATEC_LICENSE the suite reads (lite,
        /// inactive, last version allowed, fixed-guid use), or null when it is not found.
        /// </summary>
        public License GetLicenseFromLicenseId(int iLicenseId)
        {
            DataSet ds = GALVATECUserFPWeb.Instance.ExecuteQueryDS(" SELECT * FROM GALVATEC_LICENSE WHERE LIC_ID = " + iLicenseId.ToString(CultureInfo.InvariantCulture), true);
            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
                return null;

            DataRow dr = ds.Tables[0].Rows[0];
            return new License(iLicenseId, null, null, null, null,
                               Convert.ToDateTime(null), Convert.ToDateTime(null), Convert.ToDateTime(null),
                               GetBool(dr, "LIC_LITE"), GetBool(dr, "LIC_INACTIVE"), false,
                               GetString(dr, "LIC_LAST_VERSION_ALLOWED"), 0, 0, "", "",
                               GetBool(dr, "LIC_ALLOW_FIXED_GUID_USE"));
        }

        private static string GetString(DataRow dr, string strColumn)
        {
            if (!dr.Table.Columns.Contains(strColumn) || dr[strColumn] == DBNull.Value)
                return "";
            return dr[strColumn].ToString();
        }

        private static bool GetBool(DataRow dr, string strColumn)
        {
            bool bValue;
            return bool.TryParse(GetString(dr, strColumn), out bValue) && bValue;
        }
    }
}
