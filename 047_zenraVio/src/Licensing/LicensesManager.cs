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

        /// <summary>
        /// Names of the modules assigned to the licence (GALVATEC_LICENSE_MODULE); empty when none
        /// or when the query fails.
        /// </summary>
        public List<string> GetAllowedModulesToLicenseId(int iLicenseId)
        {
            List<string> lstModules = new List<string>();
            DataSet ds = GALVATECUserFPWeb.Instance.ExecuteQueryDS(" SELECT MOD0.MOD_MODULE FROM GALVATEC_MODULE AS MOD0, GALVATEC_LICENSE_MODULE AS LMOD0 WHERE MOD0.MOD_ID = LMOD0.MOD_ID AND LMOD0.LIC_ID = " + iLicenseId.ToString(CultureInfo.InvariantCulture), true);
            if (ds == null || ds.Tables.Count == 0)
                return lstModules;

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                string strModule = GetString(dr, "MOD_MODULE");
                if (!string.IsNullOrEmpty(strModule) && !lstModules.Contains(strModule))
                    lstModules.Add(strModule);
            }
            return lstModules;
        }

        /// <summary>
        /// Whether the customer owning the licence has a site licence (USE_SITE_LIC); the customer's
        /// name is then the allowed main user.
        /// </summary>
        public bool IsLicenseAttachedToACustomerWithSiteLicense(int iLicenseId, ref string strSiteLicenseAllowedMainUser)
        {
            strSiteLicenseAllowedMainUser = "";
            DataSet ds = GALVATECUserFPWeb.Instance.ExecuteQueryDS(" SELECT USE0.USE_NAME, USE0.USE_SITE_LIC FROM GALVATEC_USER AS USE0, GALVATEC_LICENSE AS LIC0 WHERE USE0.USE_ID = LIC0.USE_ID AND LIC0.LIC_ID = " + iLicenseId.ToString(CultureInfo.InvariantCulture), true);
            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
                return false;

            DataRow dr = ds.Tables[0].Rows[0];
            if (!GetBool(dr, "USE_SITE_LIC"))
                return false;
            strSiteLicenseAllowedMainUser = GetString(dr, "USE_NAME");
            return true;
        }

        public zenraVio.Applications.SoftwarePermission GetSoftwarePermissionByLicenseId(int iLicenseId, zenraVio.Applications.Product product)
        {
            return zenraVio.Applications.ProductManager.Instance.GetSoftwarePermissionByProductAndLicenseId(product, iLicenseId);
        }

        /// <summary>
        /// Whether the licence of that id is the evaluation (lite) licence; false when it is not
        /// found. The licence is read from the server each time.
        /// </summary>
        public bool IsUsingTrialLicense(int iLicenseId, bool bRefresh)
        {
            License license = GetLicenseFromLicenseId(iLicenseId);
            return license != null && license.IsLite;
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
