/*
 * Builds and runs the queries that list, for each customer, the products its licenses give access
 * to, along with the customer's untested-service-release, beta and development permission flags
 * for each product. CustomerProductFilters carries the caller's name prefixes, an optional license
 * id and a three-way choice for each flag. CustomerProductManager, a single instance created by
 * its static constructor, turns these into SQL. Its two public queries share one shape and differ
 * only in whether they keep restricted or unrestricted products; both return null instead of
 * throwing.
 */
using zenraVio.DataBase;
using System;
using System.Data;

namespace zenraVio.Licensing
{
	/// <summary>
	/// Text filters are used as name prefixes in LIKE patterns, so an empty string matches every
	/// name. The flag options default to BOTH.
	/// </summary>
	public class CustomerProductFilters
	{
		private string m_strLicenseId = "";
		private string m_strCustomerName = "";
		private string m_strProductName = "";
		private string m_strOfficeName = "";
		private BooleanOption m_eBooleanOptionUntestedServiceRelease = BooleanOption.BOTH;
		private BooleanOption m_eBooleanOptionBeta = BooleanOption.BOTH;
		private BooleanOption m_eBooleanOptionDev = BooleanOption.BOTH;

		public string LicenseIdAsString { get { return m_strLicenseId; } set { m_strLicenseId = value; } }
		/// <summary>
		/// Parses LicenseIdAsString and gives -1 when it is not an integer: "" or "abc" yield -1
		/// and "42" yields 42. Convert.ToInt32 turns a null string into 0.
		/// </summary>
		public int LicenseId
		{
			get
			{
				int iResult = -1;
				try
				{
					iResult = Convert.ToInt32(LicenseIdAsString);
				}
				catch (Exception){ iResult = -1; }
				return iResult;
			} 
		}
		public string CustomerName { get { return m_strCustomerName; } set { m_strCustomerName = value; } }
		public string ProductName { get { return m_strProductName; } set { m_strProductName = value; } }

		public string OfficeName { get { return m_strOfficeName; } set { m_strOfficeName = value; } }

		public BooleanOption UntestedServiceRelease { get { return m_eBooleanOptionUntestedServiceRelease; } set { m_eBooleanOptionUntestedServiceRelease = value; } }
		public BooleanOption Beta { get { return m_eBooleanOptionBeta; } set { m_eBooleanOptionBeta = value; } }
		public BooleanOption Development { get { return m_eBooleanOptionDev; } set { m_eBooleanOptionDev = value; } }


		public CustomerProductFilters(string strLicenseId, string strCustomerName, string strProductName, string strOfficeName, BooleanOption boUntestedServiceRelease, BooleanOption boBeta, BooleanOption boDevelopment)
		{
			m_strLicenseId = strLicenseId;
			m_strCustomerName = strCustomerName;
			m_strProductName = strProductName;
			m_strOfficeName = strOfficeName;
			m_eBooleanOptionUntestedServiceRelease = boUntestedServiceRelease;
			m_eBooleanOptionBeta = boBeta;
			m_eBooleanOptionDev = boDevelopment;
		}

		/// <summary>
		/// Only a LicenseId of zero or more restricts the query to one license, so "-3" and "abc"
		/// leave the license unfiltered while "0" filters on id 0.
		/// </summary>
		public bool IsLicenseIdValid()
		{
			if (LicenseId < 0) { return false; }
			return true;
		}
	}
	public class CustomerProductManager
	{
		/// <summary>
		/// Created once by the static constructor and never replaced.
		/// </summary>
		private static CustomerProductManager m_Instance;
		public static CustomerProductManager Instance => m_Instance;
		static CustomerProductManager()
		{
			m_Instance = new CustomerProductManager();
		}

		/// <summary>
		/// Doubles single quotes so that a quote in the value is read as a quote character inside
		/// the literal; O'Neil becomes O''Neil. Null becomes an empty string, which as a prefix
		/// matches everything. The characters % and _ in the value pass through unchanged and act
		/// as LIKE wildcards.
		/// </summary>
		private static String EscapeSqlLiteral(String strValue)
		{
			if (strValue == null) { return ""; }
			return strValue.Replace("'", "''");
		}

		/// <summary>
		/// Returns a correlated subquery that reads one permission column from
		/// GALVATEC_PRODUCT_USER for the outer row's user and for the product with the outer row's
		/// name. It therefore works only inside a query that defines the aliases USE0 and PRO0.
		/// With bAddAlias the subquery is named after the column, such as PUS_BETA, for use in a
		/// select list; without it, the subquery can be compared in a WHERE clause. Unknown or
		/// unlisted version types give an empty string.
		/// </summary>
		private String GetSoftwarePermissionFieldSqlSentence(softVersionType svt, bool bAddAlias = false)
		{
			if (svt == softVersionType.Unknown) { return ""; }

			String strResult = "";
			if (svt == softVersionType.UntestedServiceRelease)
			{
				strResult = "PUS_UNTESTED_SERVICE_RELEASE";
			}
			else if (svt == softVersionType.Beta)
			{
				strResult = "PUS_BETA";
			}
			else if (svt == softVersionType.Development)
			{
				strResult = "PUS_DEVELOPMENT";
			}
			else
			{
				return "";
			}
			String strQueryPart = " ( SELECT PUS1." + strResult + " FROM GALVATEC_PRODUCT AS PRO1, GALVATEC_USER AS USE1, GALVATEC_PRODUCT_USER AS PUS1 WHERE PRO1.PRO_ID = PUS1.PRO_ID AND USE1.USE_ID = PUS1.USE_ID AND USE1.USE_ID = USE0.USE_ID AND PRO1.PRO_NAME = PRO0.PRO_NAME )";
			if (bAddAlias)
			{
				strQueryPart += " AS " + strResult;
			}


			return strQueryPart;
		}

		/// <summary>
		/// Joins product, module, license, customer and office, so a product is listed for a
		/// customer when one of that customer's licenses includes one of the product's modules.
		/// Only products whose PRO_RESTRICTED is not 0 are kept. Returns null for null filters and
		/// when building or running the query throws.
		/// </summary>
		public DataSet GetRestrictedProductCustomerPermissions(CustomerProductFilters cusProdFilters)
		{
			try
			{
				if (cusProdFilters == null) { return null; }
				// Treats ALL in any letter case as no office filter and writes the empty string
				// back into the caller's filter object. A null OfficeName throws here and ends in
				// the catch, which returns null.
				if (cusProdFilters.OfficeName.ToUpper() == "ALL") { cusProdFilters.OfficeName = ""; }

				// Each flag becomes an inclusive range that the stored value must fall in, where
				// -1 stands for set and 0 for unset. An option not matched by the branches below
				// leaves its range at 0 to 0, the same as IS_FALSE.
				int iUntestedServiceReleaseFrom = 0;
				int iUntestedServiceReleaseTo = 0;

				int iBetaFrom = 0;
				int iBetaTo = 0;

				int iDevFrom = 0;
				int iDevTo = 0;

				#region UC


				// IS_TRUE keeps only -1, IS_FALSE keeps only 0, and BOTH keeps the range -1 to 0,
				// which admits either value.
				if (cusProdFilters.UntestedServiceRelease == BooleanOption.IS_TRUE)
				{
					iUntestedServiceReleaseFrom = -1;
					iUntestedServiceReleaseTo = -1;
				}
				else if (cusProdFilters.UntestedServiceRelease == BooleanOption.IS_FALSE)
				{
					iUntestedServiceReleaseFrom = 0;
					iUntestedServiceReleaseTo = 0;

				}
				else if (cusProdFilters.UntestedServiceRelease == BooleanOption.BOTH)
				{
					iUntestedServiceReleaseFrom = -1;
					iUntestedServiceReleaseTo = 0;
				}
				#endregion

				#region BETA

				if (cusProdFilters.Beta == BooleanOption.IS_TRUE)
				{
					iBetaFrom = -1;
					iBetaTo = -1;
				}
				else if (cusProdFilters.Beta == BooleanOption.IS_FALSE)
				{
					iBetaFrom = 0;
					iBetaTo = 0;

				}
				else if (cusProdFilters.Beta == BooleanOption.BOTH)
				{
					iBetaFrom = -1;
					iBetaTo = 0;
				}
				#endregion

				#region Development
				if (cusProdFilters.Development == BooleanOption.IS_TRUE)
				{
					iDevFrom = -1;
					iDevTo = -1;
				}
				else if (cusProdFilters.Development == BooleanOption.IS_FALSE)
				{
					iDevFrom = 0;
					iDevTo = 0;

				}
				else if (cusProdFilters.Development == BooleanOption.BOTH)
				{
					iDevFrom = -1;
					iDevTo = 0;
				}
				#endregion
				// AND binds tighter than OR, so the three range checks form one group and the
				// constant clause is ORed with it. The constant clause is true only when every
				// option is BOTH, and then the permission ranges have no effect.
				String strQuery =
					" SELECT DISTINCTROW " +
					" PRO0.PRO_NAME, PRO0.PRO_DISPLAYNAME, USE0.USE_NAME, " +
					GetSoftwarePermissionFieldSqlSentence(softVersionType.UntestedServiceRelease, true) + ", " +
					GetSoftwarePermissionFieldSqlSentence(softVersionType.Beta, true) + ", " +
					GetSoftwarePermissionFieldSqlSentence(softVersionType.Development, true) +
					" FROM " +
					"GALVATEC_PRODUCT AS PRO0, " +
					"GALVATEC_PRODUCT_MODULE AS PMO0, " +
					"GALVATEC_MODULE AS MOD0, " +
					"GALVATEC_LICENSE_MODULE AS LMO0, " +
					"GALVATEC_LICENSE AS LIC0, " +
					"GALVATEC_USER AS USE0, " +
					"GALVATEC_OFFICE AS OFF0 " +
					"WHERE " +
					"PRO0.PRO_ID = PMO0.PRO_ID AND " +
					"MOD0.MOD_ID = PMO0.MOD_ID AND " +
					"MOD0.MOD_ID = LMO0.MOD_ID AND " +
					"LIC0.LIC_ID = LMO0.LIC_ID AND " +
					"USE0.USE_ID = LIC0.USE_ID AND " +
					"OFF0.OFF_ID = USE0.OFF_ID AND " +

					"PRO0.PRO_NAME LIKE '" + EscapeSqlLiteral(cusProdFilters.ProductName) + "%' AND " +
					"USE0.USE_NAME LIKE '" + EscapeSqlLiteral(cusProdFilters.CustomerName) + "%' AND " +
					"OFF0.OFF_NAME LIKE '" + EscapeSqlLiteral(cusProdFilters.OfficeName) + "%' AND " +
					"(" +
					"(" + GetSoftwarePermissionFieldSqlSentence(softVersionType.UntestedServiceRelease, false) + " >= " + iUntestedServiceReleaseFrom + "   AND" + GetSoftwarePermissionFieldSqlSentence(softVersionType.UntestedServiceRelease, false) + " <= " + iUntestedServiceReleaseTo + " ) AND " +
					"(" + GetSoftwarePermissionFieldSqlSentence(softVersionType.Beta, false) + " >= " + iBetaFrom + "   AND" + GetSoftwarePermissionFieldSqlSentence(softVersionType.Beta, false) + " <= " + iBetaTo + " ) AND " +
					"(" + GetSoftwarePermissionFieldSqlSentence(softVersionType.Development, false) + " >= " + iDevFrom + "   AND" + GetSoftwarePermissionFieldSqlSentence(softVersionType.Development, false) + " <= " + iDevTo + " ) OR " +
					"(" + iUntestedServiceReleaseFrom.ToString() + " < " + iUntestedServiceReleaseTo.ToString() + " AND " + iBetaFrom.ToString() + " < " + iBetaTo.ToString() + " AND " + iDevFrom.ToString() + " < " + iDevTo.ToString() + " )" +
					") AND PRO0.PRO_RESTRICTED <> 0";
				// Appended after the restricted check, so it joins the top-level AND chain;
				// LicenseIdAsString "15" adds AND LIC0.LIC_ID = 15.
				if (cusProdFilters.IsLicenseIdValid())
				{
					strQuery = strQuery + " AND LIC0.LIC_ID = " + cusProdFilters.LicenseId;
				}
				// The dataset holds product name, display name, customer name and the three
				// permission columns named by their aliases.
				return GALVATECUserFPWeb.Instance.ExecuteQueryDS(strQuery, false);
			}
			catch (Exception ex)
			{

				// Exceptions from any step, including a null OfficeName, are passed to
				// Utilities.GetExceptionMsg and turned into a null result.
				Utilities.GetExceptionMsg(ex);
				return null;
			}
		}
		/// <summary>
		/// Uses the same filters and query as the restricted version, except that only products
		/// with PRO_RESTRICTED equal to 0 are kept. The same null returns apply.
		/// </summary>
		public DataSet GetUnrestrictedProductCustomerPermissions(CustomerProductFilters cusProdFilters)
		{
			try
			{
				if (cusProdFilters == null) { return null; }
				// Same ALL handling, including the write-back into the caller's filters.
				if (cusProdFilters.OfficeName.ToUpper() == "ALL") { cusProdFilters.OfficeName = ""; }

				// Same range encoding. For example, Beta IS_TRUE with the other two options BOTH
				// gives -1 to -1 for beta and -1 to 0 for the rest. The constant clause then reads
				// -1 < -1 and is false, so only rows whose beta flag is -1 pass.
				int iUntestedServiceReleaseFrom = 0;
				int iUntestedServiceReleaseTo = 0;

				int iBetaFrom = 0;
				int iBetaTo = 0;

				int iDevFrom = 0;
				int iDevTo = 0;

				#region UC


				if (cusProdFilters.UntestedServiceRelease == BooleanOption.IS_TRUE)
				{
					iUntestedServiceReleaseFrom = -1;
					iUntestedServiceReleaseTo = -1;
				}
				else if (cusProdFilters.UntestedServiceRelease == BooleanOption.IS_FALSE)
				{
					iUntestedServiceReleaseFrom = 0;
					iUntestedServiceReleaseTo = 0;

				}
				else if (cusProdFilters.UntestedServiceRelease == BooleanOption.BOTH)
				{
					iUntestedServiceReleaseFrom = -1;
					iUntestedServiceReleaseTo = 0;
				}
				#endregion

				#region BETA

				if (cusProdFilters.Beta == BooleanOption.IS_TRUE)
				{
					iBetaFrom = -1;
					iBetaTo = -1;
				}
				else if (cusProdFilters.Beta == BooleanOption.IS_FALSE)
				{
					iBetaFrom = 0;
					iBetaTo = 0;

				}
				else if (cusProdFilters.Beta == BooleanOption.BOTH)
				{
					iBetaFrom = -1;
					iBetaTo = 0;
				}
				#endregion

				#region Development
				if (cusProdFilters.Development == BooleanOption.IS_TRUE)
				{
					iDevFrom = -1;
					iDevTo = -1;
				}
				else if (cusProdFilters.Development == BooleanOption.IS_FALSE)
				{
					iDevFrom = 0;
					iDevTo = 0;

				}
				else if (cusProdFilters.Development == BooleanOption.BOTH)
				{
					iDevFrom = -1;
					iDevTo = 0;
				}
				#endregion



				// The same operator precedence applies here: when every option is BOTH, the
				// constant OR clause turns off the permission filtering.
				String strQuery =
					" SELECT DISTINCTROW " +
					" PRO0.PRO_NAME, PRO0.PRO_DISPLAYNAME, USE0.USE_NAME, " +
					GetSoftwarePermissionFieldSqlSentence(softVersionType.UntestedServiceRelease, true) + ", " +
					GetSoftwarePermissionFieldSqlSentence(softVersionType.Beta, true) + ", " +
					GetSoftwarePermissionFieldSqlSentence(softVersionType.Development, true) +
					" FROM " +
					"GALVATEC_PRODUCT AS PRO0, " +
					"GALVATEC_PRODUCT_MODULE AS PMO0, " +
					"GALVATEC_MODULE AS MOD0, " +
					"GALVATEC_LICENSE_MODULE AS LMO0, " +
					"GALVATEC_LICENSE AS LIC0, " +
					"GALVATEC_USER AS USE0, " +
					"GALVATEC_OFFICE AS OFF0 " +
					"WHERE " +
					"PRO0.PRO_ID = PMO0.PRO_ID AND " +
					"MOD0.MOD_ID = PMO0.MOD_ID AND " +
					"MOD0.MOD_ID = LMO0.MOD_ID AND " +
					"LIC0.LIC_ID = LMO0.LIC_ID AND " +
					"USE0.USE_ID = LIC0.USE_ID AND " +
					"OFF0.OFF_ID = USE0.OFF_ID AND " +

					"PRO0.PRO_NAME LIKE '" + EscapeSqlLiteral(cusProdFilters.ProductName) + "%' AND " +
					"USE0.USE_NAME LIKE '" + EscapeSqlLiteral(cusProdFilters.CustomerName) + "%' AND " +
					"OFF0.OFF_NAME LIKE '" + EscapeSqlLiteral(cusProdFilters.OfficeName) + "%' AND " +
					"(" +
					"(" + GetSoftwarePermissionFieldSqlSentence(softVersionType.UntestedServiceRelease, false) + " >= " + iUntestedServiceReleaseFrom + "   AND" + GetSoftwarePermissionFieldSqlSentence(softVersionType.UntestedServiceRelease, false) + " <= " + iUntestedServiceReleaseTo + " ) AND " +
					"(" + GetSoftwarePermissionFieldSqlSentence(softVersionType.Beta, false) + " >= " + iBetaFrom + "   AND" + GetSoftwarePermissionFieldSqlSentence(softVersionType.Beta, false) + " <= " + iBetaTo + " ) AND " +
					"(" + GetSoftwarePermissionFieldSqlSentence(softVersionType.Development, false) + " >= " + iDevFrom + "   AND" + GetSoftwarePermissionFieldSqlSentence(softVersionType.Development, false) + " <= " + iDevTo + " ) OR " +
					"(" + iUntestedServiceReleaseFrom.ToString() + " < " + iUntestedServiceReleaseTo.ToString() + " AND " + iBetaFrom.ToString() + " < " + iBetaTo.ToString() + " AND " + iDevFrom.ToString() + " < " + iDevTo.ToString() + " )" +
					") AND PRO0.PRO_RESTRICTED = 0";

				// Adds the license restriction only when LicenseId parses to zero or more.
				if (cusProdFilters.IsLicenseIdValid()) {
					strQuery = strQuery + " AND LIC0.LIC_ID = " + cusProdFilters.LicenseId;

				}

				return DataBase.GALVATECUserFPWeb.Instance.ExecuteQueryDS(strQuery, false);
			}
			catch (Exception ex)
			{

				// Failures yield null, the same as in the restricted version.
				Utilities.GetExceptionMsg(ex);
				return null;
			}

		}
	}
}
