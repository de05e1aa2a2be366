/*
 * Gives the application one shared gateway to a remote product and licensing database, reached
 * through the web service held by ValidationService.Instance. Most lookups build SQL text, quote
 * any strings through EscapeSqlText, and pass it to a few executor methods. Those executors send
 * the SQL with the current database file name and password, and turn exceptions into null, empty
 * or false results, optionally showing an error box. Other lookups call structure methods of the
 * service directly. Many results are cached in instance fields on first success and reused until a
 * refresh flag, or nothing at all, reloads them. Several methods share one cache.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using System.Data.SQLite;
using System.Data.OleDb;
using System.Collections;
using System.Security.Cryptography;
using System.Xml.Serialization;
using System.ServiceModel;
using System.Text.Json;
using System.ServiceModel.Security;
using System.Globalization;
using System.Net.Sockets;
using System.Linq;
using zenraVio.WebServices;
using zenraVio.Applications;
using zenraVio.Licensing;
using zenraVio.Encoding;

namespace zenraVio.DataBase
{
  /// <summary>
  /// Singleton: the private constructor and the static initializer leave Instance as the only
  /// object, so every caller shares its cache fields and its current database choice.
  /// </summary>
  public class GALVATECUserFPWeb
  {
    /// <summary>
    /// Created once by the static constructor before the class is first used; Instance returns it.
    /// </summary>
    static GALVATECUserFPWeb m_Instance;

    /// <summary>
    /// Full structure, with at least PRODUCT and MODULE tables, for the last list of
    /// product/license references. GetWebProductsByProductIdsAndLicenseIds and
    /// GetWebProductModulesByProductIdsAndLicenseIds share it, and either replaces it when called
    /// with bRefresh or when it is null.
    /// </summary>
    DataSet m_dsProductStructureByProductIdsAndLicenseIds = null;
    /// <summary>
    /// Structure for a customer. GetWebProductsByCustomer honours bRefresh here, but
    /// GetWebProductModulesByCustomer never reloads it, so it reuses whichever customer was loaded
    /// first.
    /// </summary>
    DataSet m_dsProductsStructureByCustomer = null;
    /// <summary>
    /// Last result of GetCommonProductsByCustomerIdsList. It is kept even when it has no tables or
    /// rows, and in that case the method still returns null.
    /// </summary>
    DataSet m_dsCommonProductsByCustomerIds = null;
    /// <summary>
    /// Whole product structure from GetAllProductStructure, shared by GetWebProducts, GetModules
    /// and GetZipFiles. Each fills it on first need and none clears it. Each returns a copy of one
    /// table (PRODUCT, MODULE or ZIP) rather than the cached one.
    /// </summary>
    DataSet m_dsAllProductsStructure = null;

    /// <summary>
    /// Cached module list from GetModulesOnlyAddedToUnrestrictedProductsByLicense; it does not
    /// record which license id produced it.
    /// </summary>
    DataSet m_dsModulesOnlyAddedToUnrestrictedProductsByLicense = null;
    /// <summary>
    /// This cache and the ones below it, except m_dsModuleNamesByProductIdsAndLicenseIds, are
    /// filled by the first non-null query result and never cleared. A null result leaves them null,
    /// so the next call queries again.
    /// </summary>
    DataSet m_dsProductInheritanceInformation = null;
    DataSet m_dsModulesWithDependeces = null;
    DataSet m_dsModulesWithGeneralDependeces = null;
    DataSet m_dsZipFilesWithModuleInfo = null;
    /// <summary>
    /// Deduplicated MODULE-only DataSet built from m_dsProductStructureByProductIdsAndLicenseIds.
    /// It is rebuilt only on bRefresh or when it is missing or has no tables.
    /// </summary>
    DataSet m_dsModuleNamesByProductIdsAndLicenseIds = null;
    DataSet m_dsModulesByProducts = null;

    /// <summary>
    /// The two names the database selection switches between; m_strDataBase holds the one currently
    /// sent.
    /// </summary>
    private string m_strDefaultDataBase = "GalvatecUserFP.accdb";
    private string m_strDataBase = "GalvatecUserFP.accdb";
    private string m_strTempDataBase = "TempGalvatecUserFP.accdb";

    /// <summary>
    /// Sent with the database name by the SQL executor methods. ExecuteSeveralDSQueries,
    /// ExeNonQueriesInTransaction and the structure calls do not pass it.
    /// </summary>
    private string m_strDBPwd = "<DB_PASSWORD>";

    /// <summary>
    /// Private so only the static constructor creates the instance.
    /// </summary>
    GALVATECUserFPWeb()
    {
    }

    static GALVATECUserFPWeb()
    {
      m_Instance = new GALVATECUserFPWeb();
    }

    /// <summary>
    /// Current file name. A few methods read it through this property while the others read
    /// m_strDataBase directly; both give the same value.
    /// </summary>
    public string GalvatecUserFPDataBaseName
    {
      get
      {
        return m_strDataBase;
      }
    }

    /// <summary>
    /// Switching changes the file name sent by every later query. None of the cached DataSets is
    /// cleared, so lookups already cached keep results read from the previous database.
    /// </summary>
    public bool UseTempGalvatecUserFPDataBase
    {
      get
      {
        // Comparison ignores case, so "tempgalvatecuserfp.accdb" still counts as the temp
        // database; any other name reads as false.
        if (m_strDataBase.ToUpper(CultureInfo.InvariantCulture) == m_strDefaultDataBase.ToUpper(CultureInfo.InvariantCulture))
        {
          return false;
        }
        if (m_strDataBase.ToUpper(CultureInfo.InvariantCulture) == m_strTempDataBase.ToUpper(CultureInfo.InvariantCulture))
        {
          return true;
        }
        return false;
      }
      set
      {
        // True selects the temp database; false always restores the default, whatever name was set
        // before.
        if (value)
        {
          m_strDataBase = m_strTempDataBase;
          return;
        }
        m_strDataBase = m_strDefaultDataBase;
      }
    }

    public static GALVATECUserFPWeb Instance
    {
      get
      {
        return m_Instance;
      }
    }

    /// <summary>
    /// Doubles each single quote so text can sit inside a '...' literal in SQL or in
    /// DataTable.Select filters; for example it's becomes it''s. Null becomes an empty string
    /// instead of throwing.
    /// </summary>
    private static string EscapeSqlText(string strValue)
    {
      if (strValue == null) { return ""; }
      return strValue.Replace("'", "''");
    }

    /// <summary>
    /// Returns the service's DataSet. A missing service or an exception gives null, and callers
    /// cannot tell that apart from a service that returned null. With bSilent false, a failure
    /// shows the SQL and the exception text in an error box.
    /// </summary>
    public DataSet ExecuteQueryDS(string strSql, bool bSilent)
    {
      try
      {
        if (ValidationService.Instance.WebService == null) { return null; }
        return ValidationService.Instance.WebService.executeQueryDs(m_strDataBase, m_strDBPwd, strSql);
      }
      catch (Exception e)
      {
        if (bSilent == false)
        {
          string strMsg = "The next query failed: \n\n" + strSql + "\n\n" + Utilities.GetExceptionMsg(e);
          // A failure while showing the message is swallowed so the method still returns null.
          try
          {
            MessageManager.ShowMessage("zenraVio", messageType.Error, strMsg);
          }
          catch (Exception)
          {
          }
        }
      }
      return null;
    }

    /// <summary>
    /// Same pattern as ExecuteQueryDS(string, bool). Here a failure or a missing service yields an
    /// empty string, which cannot be told from a query whose single value is empty.
    /// </summary>
    public string ExecuteQueryWithUniqueResultAsString(string strSql, bool bSilent)
    {
      try
      {
        if (ValidationService.Instance.WebService == null) { return ""; }
        return ValidationService.Instance.WebService.ExecuteQueryWithUniqueResultAsString(m_strDataBase, m_strDBPwd, strSql);
      }
      catch (Exception e)
      {
        if (bSilent == false)
        {
          string strMsg = "The next query failed: \n\n" + strSql + "\n\n" + Utilities.GetExceptionMsg(e);
          try
          {
            MessageManager.ShowMessage("zenraVio", messageType.Error, strMsg);
          }
          catch (Exception)
          {
          }
        }
      }
      return "";
    }

    /// <summary>
    /// Passes iResult and strReturnMsg through so the service can report status. It never shows a
    /// message: on an exception, strReturnMsg becomes the exception text followed by any message
    /// already in it. For example, exception text E with a prior "timeout" gives "EAdditional
    /// Information = timeout", with no separator.
    /// </summary>
    public DataSet ExecuteQueryDS(string strSql, ref Int32 iResult, ref string strReturnMsg)
    {
      try
      {
        if (ValidationService.Instance.WebService == null) { return null; }
        return ValidationService.Instance.WebService.ExecuteQueryDs(m_strDataBase, m_strDBPwd, strSql, ref iResult, ref strReturnMsg);
      }
      catch (Exception e)
      {
        string strMsg = "";
        strMsg = Utilities.GetExceptionMsg(e);
        if (strReturnMsg.Trim().Length > 0)
        {
          strMsg += "Additional Information = " + strReturnMsg;
        }
        strReturnMsg = strMsg;
        return null;
      }
    }

    /// <summary>
    /// Uses only the first table of the returned DataSet; null, no tables or any exception give
    /// null. The exception text is not passed back, so strReturnMsg holds only what the service
    /// wrote.
    /// </summary>
    public DataTable ExecuteQueryAndReturnAsDataTable(string strSql, ref string strReturnMsg)
    {
      try
      {
        if (ValidationService.Instance.WebService == null) { return null; }
        DataSet ds = ValidationService.Instance.WebService.ExecuteQueryAndReturnAsDataSet(this.GalvatecUserFPDataBaseName, m_strDBPwd, strSql, ref strReturnMsg);
        if (ds == null || ds.Tables == null || ds.Tables.Count == 0) { return null; }

        return ds.Tables[0];
      }
      catch (Exception e)
      {
        string strMsg = e.ToString();
        return null;
      }
    }

    /// <summary>
    /// Encodes the SQL as Base64 through EncodingManager before sending it, so the statement
    /// travels as encoded text. An empty encoding stops early with a message in strReturnMsg.
    /// Exceptions are reported the same way as in the ref-parameter ExecuteQueryDS.
    /// </summary>
    public DataSet ExecuteQueryDSInBase64SqlSentence(string strSql, ref Int32 iResult, ref string strReturnMsg)
    {
      try
      {
        string strSqlAsBase64 = EncodingManager.Instance.EncodeTextAsBase64(strSql);
        if (strSqlAsBase64.Trim().Length == 0)
        {
          strReturnMsg = "The Sql Sentence could not be coded as Base64.";
          return null;
        }
        if (ValidationService.Instance.WebService == null) { return null; }
        return ValidationService.Instance.WebService.ExecuteQueryDsFromBase64Sql(m_strDataBase, m_strDBPwd, strSqlAsBase64, ref iResult, ref strReturnMsg);
      }
      catch (Exception e)
      {
        string strMsg = "";
        strMsg = Utilities.GetExceptionMsg(e);
        if (strReturnMsg.Trim().Length > 0)
        {
          strMsg += "Additional Information = " + strReturnMsg;
        }
        strReturnMsg = strMsg;
        return null;
      }
    }

    /// <summary>
    /// Sends all statements in one service call and returns its DataSet. A null or empty list
    /// returns null with a translated message, and a missing service returns null with strReturnMsg
    /// left empty. On an exception, the failure text is put in strReturnMsg only when bSilent is
    /// false.
    /// </summary>
    public DataSet ExecuteSeveralDSQueries(List<string> lstSqls, bool bSilent, ref string strReturnMsg)
    {
      strReturnMsg = "";
      string strMsNotSql = Translator.TM("|There is not any sql to query|");
      if (lstSqls == null || lstSqls.Count == 0)
      {
        strReturnMsg = strMsNotSql;
        return null;
      }
      // The service takes a string array rather than a list.
      string[] arSqls = lstSqls.ToArray();
      if (arSqls == null || arSqls.Length == 0)
      {
        strReturnMsg = strMsNotSql;
        return null;
      }
      try
      {
        if (ValidationService.Instance.WebService == null) { return null; }
        return ValidationService.Instance.WebService.ExecuteSeveralDSQueries(m_strDataBase, arSqls, ref strReturnMsg);
      }
      catch (Exception e)
      {
        if (bSilent == false)
        {
          strReturnMsg = Translator.TM("|The Execution of several queries failed|") + "\n\n" + Utilities.GetExceptionMsg(e);
          try
          {
            MessageManager.ShowMessage("zenraVio", messageType.Error, strReturnMsg);
          }
          catch (Exception)
          {
          }
        }
      }
      return null;
    }

    /// <summary>
    /// Succeeds only when the service reply equals "Status: success" exactly. Any other reply
    /// returns false without a message; a message appears only when the call throws and bSilent is
    /// false.
    /// </summary>
    public bool ExecuteQuery(string strSql, bool bSilent)
    {
      try
      {
        if (ValidationService.Instance.WebService == null) { return false; }
        if (ValidationService.Instance.WebService.executeNonQuery(m_strDataBase, m_strDBPwd, strSql) == "Status: success")
        {
          return true;
        }
      }
      catch (Exception e)
      {
        if (bSilent == false)
        {
          string strMsg = "The next query failed: \n\n" + strSql + "\n\nException: " + e.Message;
          try
          {
            MessageManager.ShowMessage("zenraVio", messageType.Error, strMsg);
          }
          catch (Exception)
          {
          }
        }
      }
      return false;
    }

    /// <summary>
    /// Fills the shared full-structure cache on first use, then returns a new DataSet holding a
    /// copy of its PRODUCT table.
    /// </summary>
    public DataSet GetWebProducts()
    {
      if (ValidationService.Instance.WebService == null) { return null; }
      if (m_dsAllProductsStructure == null)
      {
        m_dsAllProductsStructure = ValidationService.Instance.WebService.GetAllProductStructure();
      }
      if (m_dsAllProductsStructure == null)
      {
        return null;
      }
      DataSet dsProducts = new DataSet();
      // The copy is needed because a DataTable can belong to only one DataSet, so adding the
      // cached table itself would throw; it also keeps callers' edits away from the cache.
      dsProducts.Tables.Add(m_dsAllProductsStructure.Tables["PRODUCT"].Copy());

      return dsProducts;
    }

    /// <summary>
    /// Serializes the references into a DataSet and asks the service for the matching structure. A
    /// null or empty list, or a failed serialization, returns null with a translated message.
    /// strReturnMsg is cleared before the service call so that only the service's message remains.
    /// </summary>
    private DataSet GetProductStructureByProductIdsAndLicenseIds(List<ProductLicenseReference> lstProductLicenseReferences, ref string strReturnMsg)
    {
      strReturnMsg = "";
      if (lstProductLicenseReferences == null || lstProductLicenseReferences.Count == 0)
      {
        strReturnMsg = Translator.TM("|There is no any Product License Reference.|");
        return null;
      }
      DataSet dsProductLicenseReferences = ProductLicenseReference.SerializeProductLicenseReferencesListAsDataSet(lstProductLicenseReferences, ref strReturnMsg);
      if (dsProductLicenseReferences == null)
      {
        strReturnMsg = Translator.TM("|The Product License References List could not be Serialized.|");
        return null;
      }
      strReturnMsg = "";
      if (ValidationService.Instance.WebService == null) { return null; }
      return ValidationService.Instance.WebService.GetProductStructureByProductsAndLicenses(dsProductLicenseReferences, ref strReturnMsg);
    }

    /// <summary>
    /// Reuses the shared structure cache unless it is null or bRefresh is true; while it is cached,
    /// the reference list passed in is not used. A failed fetch stores null, so a later call
    /// retries. Only the PRODUCT table is returned, as a copy.
    /// </summary>
    public DataSet GetWebProductsByProductIdsAndLicenseIds(List<ProductLicenseReference> lstProductLicenseReferences, bool bRefresh, ref string strReturnMsg)
    {
      strReturnMsg = "";
      // The non-short-circuit | evaluates both sides, which for two bools gives the same result as
      // ||.
      if (m_dsProductStructureByProductIdsAndLicenseIds == null | bRefresh)
      {
        strReturnMsg = "";
        DataSet dsProductStructureByProductIdsAndLicenseIds = GetProductStructureByProductIdsAndLicenseIds(lstProductLicenseReferences, ref strReturnMsg);
        m_dsProductStructureByProductIdsAndLicenseIds = dsProductStructureByProductIdsAndLicenseIds;
      }
      if (m_dsProductStructureByProductIdsAndLicenseIds == null)
      {
        strReturnMsg = Translator.TM("|The Product Structure by Products and Licenses could not be gotten.|");
        return null;
      }
      DataSet dsProducts = new DataSet();
      dsProducts.Tables.Add(m_dsProductStructureByProductIdsAndLicenseIds.Tables["PRODUCT"].Copy());
      return dsProducts;
    }

    /// <summary>
    /// When the cache is present and bRefresh is false, strCustomer is not used and the previously
    /// loaded customer's products are returned.
    /// </summary>
    public DataSet GetWebProductsByCustomer(string strCustomer, bool bRefresh)
    {
      if (ValidationService.Instance.WebService == null) { return null; }
      if (m_dsProductsStructureByCustomer == null | bRefresh)
      {
        m_dsProductsStructureByCustomer = ValidationService.Instance.WebService.GetProductStructureByCustomer(strCustomer);
      }
      if (m_dsProductsStructureByCustomer == null)
      {
        return null;
      }
      DataSet dsProducts = new DataSet();
      dsProducts.Tables.Add(m_dsProductsStructureByCustomer.Tables["PRODUCT"].Copy());

      return dsProducts;
    }

    /// <summary>
    /// Returns null for a null or empty id list, a missing service, or a result with no tables or
    /// no rows in its first table. Otherwise it returns the cached DataSet itself, not a copy, so
    /// edits by callers change the cache.
    /// </summary>
    public DataSet GetCommonProductsByCustomerIdsList(List<int> lstCustomerIds, bool bRefresh)
    {
      if (lstCustomerIds == null) { return null; }
      if (lstCustomerIds.Count == 0) { return null; }
      if (ValidationService.Instance.WebService == null) { return null; }
      if (m_dsCommonProductsByCustomerIds == null | bRefresh)
      {
        m_dsCommonProductsByCustomerIds = ValidationService.Instance.WebService.GetCommonProductsByCustomerIdsList(lstCustomerIds.ToArray<int>());
      }
      if (m_dsCommonProductsByCustomerIds == null)
      {
        return null;
      }
      if (m_dsCommonProductsByCustomerIds.Tables.Count == 0)
      {
        return null;
      }
      if (m_dsCommonProductsByCustomerIds.Tables[0].Rows.Count == 0)
      {
        return null;
      }
      return m_dsCommonProductsByCustomerIds;
    }

    /// <summary>
    /// Lists one row per product-module-dependence link, ordered by product name then module id.
    /// The first non-null result is reused by all later calls, and query errors are shown.
    /// </summary>
    public DataSet GetModulesWithDependences()
    {
      if (m_dsModulesWithDependeces != null)
      {
        return m_dsModulesWithDependeces;
      }
      string strSql = " SELECT PRODU.PRO_NAME AS [PRODUCT], PRODU.PRO_DISPLAYNAME AS [PRODUCT_DISPLAYNAME], MOD_MODULE AS [MODULE], PMOD.MOD_ID AS [MODULE_ID], PMD.MOD_DEPENDENCE_ID AS [MODULE_DEPENDENCE_ID] FROM GALVATEC_PRODUCT AS PRODU, GALVATEC_PRODUCT_MODULE AS PMOD, GALVATEC_MODULE AS MODU, GALVATEC_PRODUCT_MODULE_DEPENDENCE AS PMD WHERE PRODU.PRO_ID = PMOD.PRO_ID AND PMOD.PMO_ID = PMD.PMO_ID AND MODU.MOD_ID = PMOD.MOD_ID ORDER BY PRODU.PRO_NAME, MODU.MOD_ID";
      m_dsModulesWithDependeces = ExecuteQueryDS(strSql, false);

      return m_dsModulesWithDependeces;
    }

    /// <summary>
    /// Module-level dependences that are not tied to a product, ordered by module name. It is
    /// cached like GetModulesWithDependences, and errors are shown.
    /// </summary>
    public DataSet GetModulesWithGeneralDependences()
    {
      if (m_dsModulesWithGeneralDependeces != null)
      {
        return m_dsModulesWithGeneralDependeces;
      }
      string strSql = " SELECT MDEP0.MDE_ID, MDEP0.MOD_ID, MODU0.MOD_MODULE, MDEP0.MOD_DEPENDENCE_ID FROM GALVATEC_MODULE AS MODU0, GALVATEC_MODULE_DEPENDENCE AS MDEP0 WHERE MODU0.MOD_ID = MDEP0.MOD_ID ORDER BY MODU0.MOD_MODULE";
      m_dsModulesWithGeneralDependeces = ExecuteQueryDS(strSql, false);

      return m_dsModulesWithGeneralDependeces;
    }

    /// <summary>
    /// Selects modules that belong to at least one product with PRO_RESTRICTED = 0, and are not
    /// both licensed under iLicenseId and part of a restricted product. With bRememberPreviousQuery
    /// true, any cached result is returned even if another license id produced it. With false, the
    /// query always runs and replaces the cache. Errors are silent.
    /// </summary>
    public DataSet GetModulesOnlyAddedToUnrestrictedProductsByLicense(int iLicenseId, bool bRememberPreviousQuery)
    {
      if (m_dsModulesOnlyAddedToUnrestrictedProductsByLicense != null && bRememberPreviousQuery)
      {
        return m_dsModulesOnlyAddedToUnrestrictedProductsByLicense;
      }
      string strSql = " SELECT MODU0.MOD_MODULE AS [MODULE], MODU0.MOD_ID AS [ID], MODU0.MOD_REQUIRE_COMPANY_DIRECTORY, MODU0.MOD_DESCRIPTION AS [DESCRIPTION] FROM GALVATEC_MODULE AS MODU0 WHERE MODU0.MOD_ID NOT IN ( SELECT MODU1.MOD_ID FROM GALVATEC_PRODUCT AS PRODU1, GALVATEC_MODULE AS MODU1, GALVATEC_PRODUCT_MODULE AS PMOD1, GALVATEC_LICENSE AS LIC0, GALVATEC_LICENSE_MODULE AS LMOD0 WHERE PRODU1.PRO_ID = PMOD1.PRO_ID AND LIC0.LIC_ID = LMOD0.LIC_ID AND MODU0.MOD_ID = LMOD0.MOD_ID AND MODU1.MOD_ID = PMOD1.MOD_ID AND PRODU1.PRO_RESTRICTED <> 0 AND LIC0.LIC_ID = " + iLicenseId.ToString() + " ) AND MODU0.MOD_ID IN ( SELECT MODU1.MOD_ID FROM GALVATEC_PRODUCT AS PRODU1, GALVATEC_MODULE AS MODU1, GALVATEC_PRODUCT_MODULE AS PMOD1 WHERE PRODU1.PRO_ID = PMOD1.PRO_ID AND MODU1.MOD_ID = PMOD1.MOD_ID AND PRODU1.PRO_RESTRICTED = 0 ) ORDER BY MODU0.MOD_MODULE ASC";

      m_dsModulesOnlyAddedToUnrestrictedProductsByLicense = ExecuteQueryDS(strSql, true);
      return m_dsModulesOnlyAddedToUnrestrictedProductsByLicense;
    }

    /// <summary>
    /// Uses the same cache as GetWebProducts and returns a copy of its MODULE table, which holds
    /// the modules of all products.
    /// </summary>
    public DataSet GetModules()
    {
      if (ValidationService.Instance.WebService == null) { return null; }
      if (m_dsAllProductsStructure == null)
      {
        m_dsAllProductsStructure = ValidationService.Instance.WebService.GetAllProductStructure();
      }
      if (m_dsAllProductsStructure == null)
      {
        return null;
      }
      DataSet dsModules = new DataSet();
      dsModules.Tables.Add(m_dsAllProductsStructure.Tables["MODULE"].Copy());

      return dsModules;
    }

    /// <summary>
    /// Returns exactly what GetModules returns; no ordering is applied here.
    /// </summary>
    public DataSet GetModulesOrderByName()
    {
      return GetModules();
    }

    /// <summary>
    /// Copy of the ZIP table from the shared full-structure cache.
    /// </summary>
    public DataSet GetZipFiles()
    {
      if (ValidationService.Instance.WebService == null) { return null; }
      if (m_dsAllProductsStructure == null)
      {
        m_dsAllProductsStructure = ValidationService.Instance.WebService.GetAllProductStructure();
      }
      if (m_dsAllProductsStructure == null)
      {
        return null;
      }
      DataSet dsZipFiles = new DataSet();
      dsZipFiles.Tables.Add(m_dsAllProductsStructure.Tables["ZIP"].Copy());

      return dsZipFiles;
    }

    /// <summary>
    /// Not cached: each call queries modules joined to their zip files through GALVATEC_MODULE_ZIP,
    /// ordered by module id, and shows errors.
    /// </summary>
    public DataSet GetModulesWithZipFiles()
    {
      string strSql = " SELECT GALVATEC_MODULE.MOD_ID, MOD_MODULE, GALVATEC_ZIP.ZIP_ID, ZIP_FILE_NAME, ZIP_AUTOCAD FROM GALVATEC_MODULE, GALVATEC_ZIP, GALVATEC_MODULE_ZIP WHERE GALVATEC_MODULE.MOD_ID = GALVATEC_MODULE_ZIP.MOD_ID AND GALVATEC_MODULE_ZIP.ZIP_ID = GALVATEC_ZIP.ZIP_ID ORDER BY GALVATEC_MODULE.MOD_ID;";

      return ExecuteQueryDS(strSql, false);
    }

    /// <summary>
    /// Delegates to the service with the product id and the customer password. It returns the
    /// service's string, and strModuleNames receives whatever the service sets. A null product or a
    /// missing service returns an empty string and leaves strModuleNames as passed.
    /// </summary>
    public string GetModulesIdAndNameForLicense(Product pr, int iLicenseId, string strCustomerPassword, ref string strModuleNames)
    {
      if (pr == null) { return ""; }
      if (ValidationService.Instance.WebService == null) { return ""; }
      return ValidationService.Instance.WebService.NewGetModulesIdAndNameForProductAndLicense(this.GalvatecUserFPDataBaseName, pr.ProductId, iLicenseId, strCustomerPassword, ref strModuleNames);
    }

    /// <summary>
    /// Loads every product-module pair once, silently, into m_dsModulesByProducts, then filters
    /// that cache in memory by PRO_NAME, so calls for other products make no further query. Returns
    /// a new DataSet with only the matching rows, or null if nothing matches.
    /// </summary>
    public DataSet GetWebProductModules(string strProductName)
    {
      if (string.IsNullOrEmpty(strProductName)) { return null; }
      if (m_dsModulesByProducts == null)
      {
        string strSql = " SELECT PROD.PRO_NAME, MODU.MOD_ID AS [ID], MODU.MOD_MODULE AS [MODULE], MODU.MOD_REQUIRE_COMPANY_DIRECTORY, MODU.MOD_DESCRIPTION AS [DESCRIPTION] FROM GALVATEC_PRODUCT AS PROD, GALVATEC_MODULE AS MODU, GALVATEC_PRODUCT_MODULE AS PMOD WHERE PROD.PRO_ID = PMOD.PRO_ID AND MODU.MOD_ID = PMOD.MOD_ID";
        m_dsModulesByProducts = ExecuteQueryDS(strSql, true);
      }
      if (m_dsModulesByProducts == null) { return null; }
      if (m_dsModulesByProducts.Tables == null) { return null; }
      if (m_dsModulesByProducts.Tables.Count == 0) { return null; }
      DataTable dtModulesByProducts = m_dsModulesByProducts.Tables[0];
      DataRow[] drArrayFiltered = null;
      try
      {
        // The name goes into a DataTable.Select filter, where quotes are doubled the same way as
        // in SQL; a filter that throws is turned into null.
        drArrayFiltered = dtModulesByProducts.Select("PRO_NAME = '" + EscapeSqlText(strProductName) + "'");
      }
      catch(Exception e)
      {
        string strMsg = e.Message;
        return null;
      }
      if (drArrayFiltered == null) { return null; }
      if (drArrayFiltered.Count() == 0) { return null; }
      // CopyToDataTable builds a fresh table so the cache's rows are not handed out. It throws on
      // an empty source, which the count check above rules out.
      DataTable dtFiltered = drArrayFiltered.CopyToDataTable();
      DataSet dsFiltered = new DataSet();
      dsFiltered.Tables.Add(dtFiltered);
      return dsFiltered;
    }

    /// <summary>
    /// Returns the distinct modules of one product from a structure DataSet's MODULE table,
    /// matching PRODUCT without regard to case. Returns null when the name, the DataSet, or its
    /// MODULE table or rows are missing.
    /// </summary>
    private DataSet GetWebProductModulesByProductFromProductsStructureDataSet(DataSet dsProductsStructure, string strProductName)
    {
      if (string.IsNullOrEmpty(strProductName)) { return null; }
      if (dsProductsStructure == null || dsProductsStructure.Tables == null) { return null; }
      if (dsProductsStructure.Tables.Count == 0 || dsProductsStructure.Tables["MODULE"] == null) { return null; }
      if (dsProductsStructure.Tables["MODULE"].Rows == null || dsProductsStructure.Tables["MODULE"].Rows.Count == 0) { return null; }
      DataSet dsModules = new DataSet();
      dsModules.Tables.Add("MODULE");
      // Merging copies the MODULE schema and, along with it, all rows; the rows are cleared next
      // so only the schema remains.
      dsModules.Merge(dsProductsStructure.Tables["MODULE"], true, MissingSchemaAction.Add);
      dsModules.Tables["MODULE"].Rows.Clear();
      // The key on MODULE is set only after clearing, so duplicate names from the merge cannot
      // break the constraint; Rows.Contains below needs that key. Example: rows (P, M1), (p, M1),
      // (P, M2) for product "P" import M1 once, then M2.
      dsModules.Tables["MODULE"].PrimaryKey = new DataColumn[] { dsModules.Tables["MODULE"].Columns["MODULE"] };
      foreach (DataRow drModule in dsProductsStructure.Tables["MODULE"].Rows)
      {
        if (drModule == null) { continue; }
        if (drModule["PRODUCT"].ToString().ToUpper(CultureInfo.InvariantCulture) != strProductName.ToUpper(CultureInfo.InvariantCulture))
        {
          continue;
        }
        if (dsModules.Tables["MODULE"].Rows.Contains(drModule["MODULE"].ToString()))
        {
          continue;
        }
        dsModules.Tables["MODULE"].ImportRow(drModule);
      }
      return dsModules;
    }

    /// <summary>
    /// Uses m_dsProductsStructureByCustomer with no refresh option. When it is already filled,
    /// strCustomer is not used and the modules come from the customer loaded earlier.
    /// </summary>
    public DataSet GetWebProductModulesByCustomer(string strProductName, string strCustomer)
    {
      if (ValidationService.Instance.WebService == null) { return null; }
      // Caching DataSet allows speed the perfomance!
      if (m_dsProductsStructureByCustomer == null)
      {
        m_dsProductsStructureByCustomer = ValidationService.Instance.WebService.GetProductStructureByCustomer(strCustomer);
      }
      if (m_dsProductsStructureByCustomer == null)
      {
        return null;
      }
      return GetWebProductModulesByProductFromProductsStructureDataSet(m_dsProductsStructureByCustomer, strProductName);
    }

    /// <summary>
    /// Keeps two caches: the structure fetched for the references, and a deduplicated MODULE-only
    /// DataSet built from it. Without bRefresh, an existing module DataSet is returned as is, even
    /// if the structure cache was reloaded meanwhile through
    /// GetWebProductsByProductIdsAndLicenseIds. The returned DataSet is the cache itself.
    /// </summary>
    public DataSet GetWebProductModulesByProductIdsAndLicenseIds(List<ProductLicenseReference> lstProductLicenseReferences, bool bRefresh, ref string strReturnMsg)
    {
      strReturnMsg = "";
      if (m_dsProductStructureByProductIdsAndLicenseIds == null | bRefresh)
      {
        DataSet dsProductStructureByProductIdsAndLicenseIds = GetProductStructureByProductIdsAndLicenseIds(lstProductLicenseReferences, ref strReturnMsg);
        m_dsProductStructureByProductIdsAndLicenseIds = dsProductStructureByProductIdsAndLicenseIds;
      }
      if (m_dsProductStructureByProductIdsAndLicenseIds == null)
      {
        strReturnMsg = Translator.TM("|The Product Structure by Products and Licenses could not be gotten.|");
        return null;
      }
      if (!bRefresh && m_dsModuleNamesByProductIdsAndLicenseIds != null && m_dsModuleNamesByProductIdsAndLicenseIds.Tables.Count > 0)
      {
        return m_dsModuleNamesByProductIdsAndLicenseIds;
      }
      m_dsModuleNamesByProductIdsAndLicenseIds = new DataSet();
      m_dsModuleNamesByProductIdsAndLicenseIds.Tables.Add("MODULE");
      // Merge brings over every table of the structure. PRODUCT and ZIP are then removed if
      // present, and MODULE's rows are cleared, so only its schema is left before the deduplicated
      // import.
      m_dsModuleNamesByProductIdsAndLicenseIds.Merge(m_dsProductStructureByProductIdsAndLicenseIds, true, MissingSchemaAction.Add);
      if (m_dsModuleNamesByProductIdsAndLicenseIds.Tables != null && m_dsModuleNamesByProductIdsAndLicenseIds.Tables.Count > 0)
      {
        if (m_dsModuleNamesByProductIdsAndLicenseIds.Tables.Contains("PRODUCT")) { m_dsModuleNamesByProductIdsAndLicenseIds.Tables.Remove("PRODUCT"); }
        if (m_dsModuleNamesByProductIdsAndLicenseIds.Tables.Contains("ZIP")) { m_dsModuleNamesByProductIdsAndLicenseIds.Tables.Remove("ZIP"); }
      }
      m_dsModuleNamesByProductIdsAndLicenseIds.Tables["MODULE"].Rows.Clear();
      m_dsModuleNamesByProductIdsAndLicenseIds.Tables["MODULE"].PrimaryKey = new DataColumn[] { m_dsModuleNamesByProductIdsAndLicenseIds.Tables["MODULE"].Columns["MODULE"] };
      // Unlike the per-product variant, rows of all products are considered and deduplicated by
      // module name, so a module shared by two products keeps only the first row seen.
      foreach (DataRow drModule in m_dsProductStructureByProductIdsAndLicenseIds.Tables["MODULE"].Rows)
      {
        if (drModule == null) { continue; }
        if (m_dsModuleNamesByProductIdsAndLicenseIds.Tables["MODULE"].Rows.Contains(drModule["MODULE"].ToString())) { continue; }
        m_dsModuleNamesByProductIdsAndLicenseIds.Tables["MODULE"].ImportRow(drModule);
      }
      return m_dsModuleNamesByProductIdsAndLicenseIds;
    }

    /// <summary>
    /// Returns a product's requirement rows; errors are silent. Only a null result or one with no
    /// tables gives null, so a DataSet with an empty table is still returned.
    /// </summary>
    public DataSet GetRequirementFilesInfoByProduct(string strProductName)
    {
      string strSql = " SELECT REQ0.REQ_ID AS [ID], REQ0.REQ_NAME AS [NAME], REQ0.REQ_DOWNLOAD_LINK AS [DOWNLOAD_LINK], REQ0.REQ_DESCRIPTION AS [DESCRIPTION] FROM  GALVATEC_PRODUCT AS PRO0, GALVATEC_PRODUCT_REQUIREMENT AS PRE0, GALVATEC_REQUIREMENT AS REQ0 WHERE PRO0.PRO_ID = PRE0.PRO_ID AND REQ0.REQ_ID = PRE0.REQ_ID AND PRO0.PRO_NAME = '" + EscapeSqlText(strProductName) + "'";

      DataSet dsReqFiles = ExecuteQueryDS(strSql, true);
      if (dsReqFiles == null)
      {
        return null;
      }
      if (dsReqFiles.Tables.Count == 0)
      {
        return null;
      }

      return dsReqFiles;
    }

    /// <summary>
    /// The SQL comes from ZipFileManager. An empty statement returns the cache, which is still null
    /// at that point because the cache was checked first.
    /// </summary>
    public DataSet GetZipFilesWithModuleInfo()
    {
      if (m_dsZipFilesWithModuleInfo != null)
      {
        return m_dsZipFilesWithModuleInfo;
      }
      string strSql = ZipFileManager.GetZipFilesWithModuleInfoSqlSentence();
      if (String.IsNullOrEmpty(strSql))
      {
        return m_dsZipFilesWithModuleInfo;
      }
      m_dsZipFilesWithModuleInfo = ExecuteQueryDS(strSql, false);
      return m_dsZipFilesWithModuleInfo;
    }

    /// <summary>
    /// Not cached; matches the module name exactly as given, and shows errors.
    /// </summary>
    public DataSet GetZipFilesByModule(string strModule)
    {
      string strSql = " SELECT ZIP.ZIP_ID AS ID, ZIP.ZIP_FILE_NAME AS NAME, ZIP.ZIP_AUTOCAD AS AUTOCAD FROM GALVATEC_ZIP AS ZIP, GALVATEC_MODULE AS MODU, GALVATEC_MODULE_ZIP AS MZIP WHERE MODU.MOD_ID = MZIP.MOD_ID AND ZIP.ZIP_ID = MZIP.ZIP_ID AND MODU.MOD_MODULE = '" + EscapeSqlText(strModule) + "'";

      return ExecuteQueryDS(strSql, false);
    }

    /// <summary>
    /// The new id is computed inside the statement as one more than the current maximum ZIP_ID. The
    /// returned DataSet is discarded, and a failure shows a message.
    /// </summary>
    public void AddNewZipFile(string strFileName, int iZipAutoCAD)
    {
      string strSql = " INSERT INTO GALVATEC_ZIP ( ZIP_ID, ZIP_FILE_NAME, ZIP_AUTOCAD ) SELECT MAX(ZIP_ID) + 1, '" + EscapeSqlText(strFileName) + "', " + iZipAutoCAD.ToString() + " FROM GALVATEC_ZIP ";

      ExecuteQueryDS(strSql, false);
    }

    public void RemoveZipFile(string strZipFileName)
    {
      // Deletes every zip row with this file name; link rows in GALVATEC_MODULE_ZIP are not
      // touched here.
      string strSql = " DELETE FROM GALVATEC_ZIP WHERE ZIP_FILE_NAME =  '" + EscapeSqlText(strZipFileName) + "'";
      ExecuteQueryDS(strSql, false);
    }

    /// <summary>
    /// Distinct ZIP_AUTOCAD values across all zip rows; not cached.
    /// </summary>
    public DataSet GetAcadNumberToZipFiles()
    {
      string strSql = " SELECT DISTINCT ZIP_AUTOCAD FROM GALVATEC_ZIP";

      return ExecuteQueryDS(strSql, false);
    }

    /// <summary>
    /// True when at least one row links the product to the license's user with
    /// PUS_UNTESTED_SERVICE_RELEASE = -1, the value Access stores for Yes. A failed query or no
    /// matching row gives false, silently.
    /// </summary>
    public bool IsUserAllowedToUntestedServiceReleaseProduct(string strProductName, int iLicenseId)
    {

      string strSql = " SELECT PUS_UNTESTED_SERVICE_RELEASE FROM GALVATEC_PRODUCT AS PRODU, GALVATEC_USER AS USER_, GALVATEC_PRODUCT_USER AS PRUS, GALVATEC_LICENSE AS LICE WHERE USER_.USE_ID = LICE.USE_ID AND PRODU.PRO_ID = PRUS.PRO_ID AND USER_.USE_ID = PRUS.USE_ID AND PRODU.PRO_NAME = '" + EscapeSqlText(strProductName) + "' AND LICE.LIC_ID = " + iLicenseId.ToString() + " AND PRUS.PUS_UNTESTED_SERVICE_RELEASE = -1";

      DataSet dsSoftwarePermissions = ExecuteQueryDS(strSql, true);
      if (dsSoftwarePermissions == null)
      {
        return false;
      }
      if (dsSoftwarePermissions.Tables == null)
      {
        return false;
      }
      if (dsSoftwarePermissions.Tables.Count == 0)
      {
        return false;
      }
      if (dsSoftwarePermissions.Tables[0].Rows == null)
      {
        return false;
      }
      if (dsSoftwarePermissions.Tables[0].Rows.Count == 0)
      {
        return false;
      }
      return true;
    }

    /// <summary>
    /// Same test as IsUserAllowedToUntestedServiceReleaseProduct, applied to PUS_BETA.
    /// </summary>
    public bool IsUserAllowedToBetaProduct(string strProductName, int iLicenseId)
    {
      string strSql = " SELECT PUS_BETA FROM GALVATEC_PRODUCT AS PRODU, GALVATEC_USER AS USER_, GALVATEC_PRODUCT_USER AS PRUS, GALVATEC_LICENSE AS LICE WHERE USER_.USE_ID = LICE.USE_ID AND PRODU.PRO_ID = PRUS.PRO_ID AND USER_.USE_ID = PRUS.USE_ID AND PRODU.PRO_NAME = '" + EscapeSqlText(strProductName) + "' AND LICE.LIC_ID = " + iLicenseId.ToString() + " AND PRUS.PUS_BETA = -1";

      DataSet dsSoftwarePermissions = ExecuteQueryDS(strSql, true);
      if (dsSoftwarePermissions == null)
      {
        return false;
      }
      if (dsSoftwarePermissions.Tables == null)
      {
        return false;
      }
      if (dsSoftwarePermissions.Tables.Count == 0)
      {
        return false;
      }
      if (dsSoftwarePermissions.Tables[0].Rows == null)
      {
        return false;
      }
      if (dsSoftwarePermissions.Tables[0].Rows.Count == 0)
      {
        return false;
      }
      return true;
    }

    /// <summary>
    /// Same test as IsUserAllowedToUntestedServiceReleaseProduct, applied to PUS_DEVELOPMENT.
    /// </summary>
    public bool IsUserAllowedToDevProduct(string strProductName, int iLicenseId)
    {
      string strSql = " SELECT PUS_DEVELOPMENT FROM GALVATEC_PRODUCT AS PRODU, GALVATEC_USER AS USER_, GALVATEC_PRODUCT_USER AS PRUS, GALVATEC_LICENSE AS LICE WHERE USER_.USE_ID = LICE.USE_ID AND PRODU.PRO_ID = PRUS.PRO_ID AND USER_.USE_ID = PRUS.USE_ID AND PRODU.PRO_NAME = '" + EscapeSqlText(strProductName) + "' AND LICE.LIC_ID = " + iLicenseId.ToString() + " AND PRUS.PUS_DEVELOPMENT = -1";

      DataSet dsSoftwarePermissions = ExecuteQueryDS(strSql, true);
      if (dsSoftwarePermissions == null)
      {
        return false;
      }
      if (dsSoftwarePermissions.Tables == null)
      {
        return false;
      }
      if (dsSoftwarePermissions.Tables.Count == 0)
      {
        return false;
      }
      if (dsSoftwarePermissions.Tables[0].Rows == null)
      {
        return false;
      }
      if (dsSoftwarePermissions.Tables[0].Rows.Count == 0)
      {
        return false;
      }
      return true;
    }

    /// <summary>
    /// Reads all three flags in one query and uses only the first matching row. Every output starts
    /// false and stays false when the query fails or finds no row.
    /// </summary>
    public void GetSoftwarePermissionsByProductAndLicenseId(string strProductName, int iLicenseId, ref bool bUntestedServiceRelease, ref bool bBeta, ref bool bDevelopment)
    {
      bUntestedServiceRelease = false;
      bBeta = false;
      bDevelopment = false;

      string strSql = " SELECT PUS_UNTESTED_SERVICE_RELEASE, PUS_BETA, PUS_DEVELOPMENT FROM GALVATEC_PRODUCT AS PRODU, GALVATEC_USER AS USER_, GALVATEC_PRODUCT_USER AS PRUS, GALVATEC_LICENSE AS LICE WHERE USER_.USE_ID = LICE.USE_ID AND PRODU.PRO_ID = PRUS.PRO_ID AND USER_.USE_ID = PRUS.USE_ID AND PRODU.PRO_NAME = '" + EscapeSqlText(strProductName) + "' AND LICE.LIC_ID = " + iLicenseId.ToString();

      DataSet dsSoftwarePermissions = ExecuteQueryDS(strSql, true);
      if (dsSoftwarePermissions == null || dsSoftwarePermissions.Tables == null || dsSoftwarePermissions.Tables.Count == 0)
      {
        return;
      }
      if (dsSoftwarePermissions.Tables[0].Rows == null || dsSoftwarePermissions.Tables[0].Rows.Count == 0)
      {
        return;
      }
      DataRow dr = dsSoftwarePermissions.Tables[0].Rows[0];
      // Convert.ToBoolean on a string accepts only "True" or "False" in any case; other text, such
      // as "-1", throws and leaves that flag false. Each flag is parsed in its own try, so one bad
      // value does not reset the others.
      try
      {
        bUntestedServiceRelease = Convert.ToBoolean(dr["PUS_UNTESTED_SERVICE_RELEASE"].ToString());
      }
      catch (Exception)
      {
        bUntestedServiceRelease = false;
      }
      try
      {
        bBeta = Convert.ToBoolean(dr["PUS_BETA"].ToString());
      }
      catch (Exception)
      {
        bBeta = false;
      }
      try
      {
        bDevelopment = Convert.ToBoolean(dr["PUS_DEVELOPMENT"].ToString());
      }
      catch (Exception)
      {
        bDevelopment = false;
      }
    }

    /// <summary>
    /// PIN rows with the product name and PRO_INHERITANCE_ID. They are cached on the first non-null
    /// result, and errors are silent.
    /// </summary>
    public DataSet GetProductInheritanceInformation()
    {
      if (m_dsProductInheritanceInformation != null)
      {
        return m_dsProductInheritanceInformation;
      }
      string strSql = " SELECT PIN0.PIN_ID, PIN0.PRO_ID, PRO0.PRO_NAME, PIN0.PRO_INHERITANCE_ID FROM GALVATEC_PRODUCT AS PRO0, GALVATEC_PRODUCT_INHERITANCE AS PIN0 WHERE PRO0.PRO_ID = PIN0.PRO_ID";

      m_dsProductInheritanceInformation = ExecuteQueryDS(strSql, true);

      return m_dsProductInheritanceInformation;
    }

    /// <summary>
    /// Not cached; ordered by package name, and errors are shown.
    /// </summary>
    public DataSet GetAllPackages()
    {
      string strSql = " SELECT PAC_ID, PAC_NAME, PAC_CREATION_DATE, PAC_AVAILABILITY_END_DATE, PAC_LITE, PAC_DESCRIPTION FROM GALVATEC_PACKAGE ORDER BY PAC_NAME";

      return ExecuteQueryDS(strSql, false);
    }

    public DataSet GetAllPackageModules()
    {
      string strSql = " SELECT PAMO0.PAM_ID, PAMO0.PAC_ID, PAMO0.MOD_ID FROM GALVATEC_PACKAGE_MODULE AS PAMO0";

      return ExecuteQueryDS(strSql, false);
    }

    /// <summary>
    /// The service's return message is discarded, so a failure appears only as a null result.
    /// </summary>
    public DataSet GetAllPackageModuleStructure()
    {
      string strReturnMsg = "";
      if (ValidationService.Instance.WebService == null) { return null; }
      return ValidationService.Instance.WebService.GetAllPackageModuleAndOfficeStructure(ref strReturnMsg);
    }

    /// <summary>
    /// Non-silent overload: query errors are shown.
    /// </summary>
    public DataSet GetUserTypes()
    {
      return GetUserTypes(false);
    }

    public DataSet GetUserTypes(bool bSilent)
    {
      string strSql = " SELECT UTY_ID, UTY_TYPE, UTY_DESCRIPTION FROM GALVATEC_USER_TYPE";

      return ExecuteQueryDS(strSql, bSilent);
    }

    /// <summary>
    /// Builds an IN list from the product ids, for example [3, 7] gives "3,7", and returns the
    /// user's files for those products. An empty user name or id list, a failed query, or no rows
    /// give null.
    /// </summary>
    public DataSet GetUserFilesByProductList(string strUserName, List<int> lstProductIds)
    {
      if (strUserName.Trim().Length == 0) { return null; }
      if (lstProductIds == null) { return null; }
      if (lstProductIds.Count == 0) { return null; }

      string strProductIds = "";
      foreach (int iProductId in lstProductIds)
      {
        strProductIds += iProductId.ToString() + ",";
      }
      // Drops the trailing comma the loop leaves.
      if (strProductIds.Length > 0) { strProductIds = strProductIds.Substring(0, strProductIds.Length - 1); }

      string strSql = " SELECT UFI0.UFI_ID, UFI0.FIL_ID, UFI0.USE_ID, PRO0.PRO_ID, FIL0.FIL_NAME, FIL0.FIL_HTTPPATH, FTY0.FTY_TYPE, FIL0.FIL_DESCRIPTION, PRO0.PRO_NAME FROM GALVATEC_PRODUCT AS PRO0, GALVATEC_USER AS USE0, GALVATEC_FILE_TYPE AS FTY0, GALVATEC_FILE AS FIL0, GALVATEC_USER_FILE AS UFI0 WHERE FTY0.FTY_ID = FIL0.FTY_ID AND PRO0.PRO_ID = FIL0.PRO_ID AND USE0.USE_ID = UFI0.USE_ID AND FIL0.FIL_ID = UFI0.FIL_ID AND USE0.USE_NAME = '" + EscapeSqlText(strUserName) + "' AND PRO0.PRO_ID IN (" + strProductIds + ")";

      DataSet dsUserFile = ExecuteQueryDS(strSql, true);

      if (dsUserFile == null)
      {
        return null;
      }
      if (dsUserFile.Tables.Count == 0)
      {
        return null;
      }
      if (dsUserFile.Tables[0].Rows.Count == 0)
      {
        return null;
      }

      return dsUserFile;
    }

    /// <summary>
    /// Every user link for one file; null on failure or when no user has the file.
    /// </summary>
    public DataSet GetUserFilesForGalvatecFile(int iFileId)
    {
      string strSql = " SELECT UFI0.UFI_ID, USE0.USE_ID, FIL0.FIL_ID, FIL0.FIL_NAME FROM GALVATEC_USER AS USE0, GALVATEC_FILE AS FIL0, GALVATEC_USER_FILE AS UFI0 WHERE USE0.USE_ID = UFI0.USE_ID AND FIL0.FIL_ID = UFI0.FIL_ID AND FIL0.FIL_ID = " + iFileId.ToString();

      DataSet dsUserFiles = ExecuteQueryDS(strSql, true);

      if (dsUserFiles == null)
      {
        return null;
      }
      if (dsUserFiles.Tables.Count == 0)
      {
        return null;
      }
      if (dsUserFiles.Tables[0].Rows.Count == 0)
      {
        return null;
      }

      return dsUserFiles;
    }

    /// <summary>
    /// Joins ids with commas for an IN clause, for example [5, 12] gives "5,12". Null or empty
    /// gives "", which GetGalvatecFilesByFilters treats as no filter.
    /// </summary>
    public string GetIdsFromListAsString(List<int> lstIds)
    {
      string strIds = "";
      if (lstIds == null)
      {
        return strIds;
      }
      if (lstIds.Count == 0)
      {
        return strIds;
      }
      foreach (int iId in lstIds)
      {
        strIds += iId.ToString() + ",";
      }
      if (strIds.Length > 0) { strIds = strIds.Substring(0, strIds.Length - 1); }

      return strIds;
    }

    /// <summary>
    /// Quotes each string and doubles inner quotes, for example ["dwg", "it's"] gives
    /// "'dwg','it''s'"; null or empty gives "".
    /// </summary>
    public string GetStringsFromListAsString(List<string> lstElements)
    {
      string strElements = "";
      if (lstElements == null)
      {
        return strElements;
      }
      if (lstElements.Count == 0)
      {
        return strElements;
      }
      foreach (string strElement in lstElements)
      {
        strElements += "'" + EscapeSqlText(strElement) + "',";
      }
      if (strElements.Length > 0) { strElements = strElements.Substring(0, strElements.Length - 1); }

      return strElements;
    }

    /// <summary>
    /// Each filter is added only when its list or name is non-empty, so with every filter empty it
    /// returns every file linked to any user. The file name gets a trailing % wildcard, making it a
    /// prefix match. Files are joined through GALVATEC_USER_FILE without DISTINCT, so a file linked
    /// to several matching users appears once per link.
    /// </summary>
    public DataSet GetGalvatecFilesByFilters(List<int> lstOfficeIds, List<int> lstUserIds, string strFileName, List<string> lstFileTypes, List<int> lstProductIds)
    {
      string strOffices = GetIdsFromListAsString(lstOfficeIds);
      string strUsers = GetIdsFromListAsString(lstUserIds);
      string strFileTypes = GetStringsFromListAsString(lstFileTypes);
      string strProducts = GetIdsFromListAsString(lstProductIds); ;

      string strSql = " SELECT FIL0.FIL_ID, PRO0.PRO_ID, FIL0.FIL_NAME, FIL0.FIL_HTTPPATH, FTY0.FTY_TYPE, FIL0.FIL_DESCRIPTION, PRO0.PRO_NAME FROM GALVATEC_PRODUCT AS PRO0, GALVATEC_FILE_TYPE AS FTY0, GALVATEC_FILE AS FIL0, GALVATEC_OFFICE AS OFF0, GALVATEC_USER AS USE0, GALVATEC_USER_FILE AS UFI0 WHERE OFF0.OFF_ID = USE0.OFF_ID AND PRO0.PRO_ID = FIL0.PRO_ID AND FTY0.FTY_ID = FIL0.FTY_ID AND USE0.USE_ID = UFI0.USE_ID AND FIL0.FIL_ID = UFI0.FIL_ID";
      if (strOffices.Length > 0)
      {
        strSql += " AND OFF0.OFF_ID IN (" + strOffices + ")";
      }
      if (strUsers.Length > 0)
      {
        strSql += " AND USE0.USE_ID IN (" + strUsers + ")";
      }
      if (strFileName.Length > 0)
      {
        strSql += " AND FIL0.FIL_NAME LIKE('" + EscapeSqlText(strFileName) + "%')";
      }
      if (strFileTypes.Length > 0)
      {
        strSql += " AND FTY0.FTY_TYPE IN (" + strFileTypes + ")";
      }
      if (strProducts.Length > 0)
      {
        strSql += " AND PRO0.PRO_ID IN(" + strProducts + ")";
      }

      DataSet dsFiles = ExecuteQueryDS(strSql, true);
      if (dsFiles == null || dsFiles.Tables == null || dsFiles.Tables.Count == 0)
      {
        return null;
      }
      if (dsFiles.Tables[0].Rows == null || dsFiles.Tables[0].Rows.Count == 0)
      {
        return null;
      }
      return dsFiles;
    }

    /// <summary>
    /// Copies the ArrayList into a string array using each item's ToString, then has the service
    /// run them. Returns the service's boolean, and strMsg gets its message; a missing service
    /// returns false with strMsg untouched.
    /// </summary>
    public bool ExeNonQueriesInTransaction(ArrayList arSqlSentences, ref string strMsg)
    {
      string[] arSql = new string[arSqlSentences.Count];
      for (int i = 0; i < arSqlSentences.Count; i++)
      {
        arSql[i] = arSqlSentences[i].ToString();
      }
      if (ValidationService.Instance.WebService == null) { return false; }
      return ValidationService.Instance.WebService.ExeNonQueriesInTransaction(this.GalvatecUserFPDataBaseName, arSql, ref strMsg);
    }

    /// <summary>
    /// Expects strSql to return a single value such as a MAX id, and returns it plus one, for
    /// example 41 gives 42. A null result, no tables, no rows, or a value that does not parse give
    /// 1. An empty table's MAX is NULL, whose string form is empty, so the conversion throws and 1
    /// is returned.
    /// </summary>
    public int GetNextId(string strSql)
    {
      DataSet ds = ExecuteQueryDS(strSql, false);
      if (ds == null) { return 1; }
      if (ds.Tables == null) { return 1; }
      if (ds.Tables.Count == 0) { return 1; }
      if (ds.Tables[0].Rows == null) { return 1; }
      if (ds.Tables[0].Rows.Count == 0) { return 1; }
      Int32 iNextId = 1;
      try
      {
        iNextId = (Convert.ToInt32(ds.Tables[0].Rows[0][0].ToString()) + 1);
      }
      catch (Exception)
      {
        iNextId = 1;
      }
      return iNextId;
    }
  }
}
