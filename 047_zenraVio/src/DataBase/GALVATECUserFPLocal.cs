/*
 * Reads products, modules and zip-file records from a local database reached through the inherited
 * DataBase member, and turns the query results into Product, Module and ZipFile objects held in
 * Hashtables or Dictionaries. Most public readers follow one path: get SQL text from
 * ModuleManager, ProductManager or ZipFileManager, bail out with an empty collection, null or a
 * fallback string when that text is empty or the query yields no table, then convert the rows.
 * Building a product runs a query for its modules, and building a module runs a query for its zip
 * files, so one product table can set off many nested queries. The static constructor creates the
 * single instance exposed through Instance. Besides fixed file-name strings, the instance keeps
 * one cached table of zip files with module info.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using zenraVio.Applications;

namespace zenraVio.DataBase
{
	/// <summary>
	/// This class helps manage the user Firm Products's LOCAL database
	/// </summary>

	public class GALVATECUserFPLocal : LocalDBManager
	{
		#region Declarations

		/// <summary>
		/// Set once by the static constructor, so Instance is not null once the type has been
		/// initialized.
		/// </summary>
		static private GALVATECUserFPLocal m_Instance;

		/// <summary>
		/// File extension reported by GalvatecUserFPDBFileExtension; nothing in this class writes
		/// to it after initialization.
		/// </summary>
		private string m_strGalvatecUserFPDBFileExt = ".db3";
		/// <summary>
		/// Database file name reported by GalvatecUserFPDataBaseName; it holds the same text as
		/// m_strDefaultDBName.
		/// </summary>
		private string m_strGalvatecUserFPDBName = "GALVATECUserFP.db3";
		/// <summary>
		/// Name reported by DefaultDBName; it currently matches m_strGalvatecUserFPDBName.
		/// </summary>
		private string m_strDefaultDBName = "GALVATECUserFP.db3";

		/// <summary>
		/// Cache for GetZipFilesWithModuleInfo. It stays null until a query returns a table, and
		/// nothing in this file resets it afterwards.
		/// </summary>
		private DataTable m_dtZipFilesWithModuleInfo;
		#endregion
		#region Properties

		/// <summary>
		/// Returns the single instance built in the static constructor; the private constructor
		/// keeps other code from creating another.
		/// </summary>
		static public GALVATECUserFPLocal Instance
		{
			get { return m_Instance; }
		}

		public string GalvatecUserFPDBFileExtension
		{
			get { return m_strGalvatecUserFPDBFileExt; }
		} 
	
		public string GalvatecUserFPDataBaseName
		{
			get { return m_strGalvatecUserFPDBName; }
		}

		public string DefaultDBName
		{
			get { return m_strDefaultDBName; }
		}
		#endregion

		#region Constructors
		/// <summary>
		/// This method uses singleton.
		/// </summary>
		private GALVATECUserFPLocal() : base()
		{
		}

		// Explicit static constructor to tell C# compiler
		// not to mark type as beforefieldinit
		static GALVATECUserFPLocal()
		{
			// The runtime runs the static constructor once, before the first access to Instance,
			// so every caller shares this object and its cached table.
			m_Instance = new GALVATECUserFPLocal();
		}
		#endregion

		#region "Public Methods"

		/// <summary>
		/// Returns zip files keyed as ZipFileManager.GetZipFilesFromDataTable keys them. An empty
		/// or null SQL text, or a null query result, gives an empty Hashtable instead of null.
		/// </summary>
		public Hashtable GetZipFilesForModule (string strModuleName)
		{
			var sqlSentence = ModuleManager.Instance.GetZipFilesForModuleSqlSentence(strModuleName);
			var htZipFiles = new Hashtable();
			if (string.IsNullOrEmpty(sqlSentence))
			{
				return htZipFiles;
			}

			string strErrorMessage="";
			// The error message is filled by ExecuteQuery, but only the returned table decides the
			// outcome here.
			DataTable dtZipFiles = this.DataBase.ExecuteQuery(sqlSentence, ref strErrorMessage);
			if(dtZipFiles==null)
			{
				return htZipFiles;
			}

			htZipFiles = ZipFileManager.GetZipFilesFromDataTable(dtZipFiles, ZipType.Product);

			return htZipFiles;

		}

		/// <summary>
		/// Looks up zip files by name and re-keys them by ZipFile.Name. A null or empty name list
		/// returns an empty dictionary without querying.
		/// </summary>
		public Dictionary<string, ZipFile> GetZipFilesFromZipFileNames(List<string> lstZipFileNames)
		{
			var dicZipFiles=new Dictionary<string, ZipFile>();

			if(lstZipFileNames == null || lstZipFileNames.Count ==0)
				return dicZipFiles;

			var zipFilesSqlSentence = ZipFileManager.GetZipFilesFromZipFileNamesSqlSentence(lstZipFileNames);
			if (string.IsNullOrEmpty(zipFilesSqlSentence))
			{
				return dicZipFiles;
			}

			string strErrorMessage="";
			DataTable dtZipFiles = this.DataBase.ExecuteQuery(zipFilesSqlSentence, ref strErrorMessage);
			// A table with no rows is handled here, before conversion, so GetZipFilesFromDataTable
			// only sees data.
			if(dtZipFiles==null || dtZipFiles.Rows == null || dtZipFiles.Rows.Count == 0)
			{
				return dicZipFiles;
			}

			var htZipFiles = ZipFileManager.GetZipFilesFromDataTable(dtZipFiles, ZipType.Product);

			if(htZipFiles == null || htZipFiles.Count == 0)
				return dicZipFiles;
			
			// ToDictionary throws ArgumentException if two ZipFile values share a Name, because it
			// needs unique keys.
			dicZipFiles = htZipFiles.Values.Cast<ZipFile>().ToDictionary(zipFile => zipFile.Name);

			return dicZipFiles;

		}


		/// <summary>
		/// Returns the ZIP_FILE_NAME of the first matching row, or "" when the input is blank, the
		/// query yields nothing, or the column is missing. The argument must be non-null, because
		/// Trim is called on it.
		/// </summary>
		public string GetZipFileNameFromZipFileDirectoryName(string strZipFileDirectoryName)
		{
			if (strZipFileDirectoryName.Trim().Length == 0)
			{
				return "";
			}

			var sqlSentence = ZipFileManager.GetZipFileNameFromZipDirectoryNameSqlSentence(strZipFileDirectoryName);
			if (sqlSentence.Trim().Length == 0)
			{
				return "";
			}

			var strErrorMessage = "";
			DataTable dtZipFileNames = this.DataBase.ExecuteQuery(sqlSentence, ref strErrorMessage);
			if(dtZipFileNames==null || dtZipFileNames.Rows == null || dtZipFileNames.Rows.Count == 0)
			{
				return "";
			}

			// Checking the column first keeps the row lookup below from throwing on a query that
			// returned a different shape.
			if(!dtZipFileNames.Columns.Contains("ZIP_FILE_NAME"))
			{
				return "";
			}

			var strZipFileName = "";
			try
			{
				// Only the first row is read; more rows for the same directory name are ignored.
				strZipFileName = dtZipFileNames.Rows[0]["ZIP_FILE_NAME"].ToString();
			}
			catch (Exception)
			{
				strZipFileName = "";
			}

			return strZipFileName;
		}

		/// <summary>
		/// Reports the ZIP_INCLUDE_FILES_TO_INSTALL flag of the first matching row. A blank name,
		/// an empty result, a missing column or a value that does not convert all give false.
		/// </summary>
		public bool ZipFileIncludesFilesToInstall(string strZipFileName)
		{
			if (strZipFileName.Trim().Length == 0)
			{
				return false;
			}

			var sqlSentence = ZipFileManager.GetIncludeFilesToInstallFromZipFileNameSqlSentence(strZipFileName);
			if (sqlSentence.Trim().Length == 0)
			{
				return false;
			}

			var strErrorMessage = "";
			DataTable dtZipFileNames = this.DataBase.ExecuteQuery(sqlSentence, ref strErrorMessage);
			if(dtZipFileNames==null || dtZipFileNames.Rows == null || dtZipFileNames.Rows.Count == 0)
			{
				return false;
			}

			if(!dtZipFileNames.Columns.Contains("ZIP_INCLUDE_FILES_TO_INSTALL"))
			{
				return false;
			}
			bool bZipFileIncludesFilesToInstall = false;
			try
			{
				// The value goes through ToString before Convert.ToBoolean(string), which accepts
				// only "True" or "False" (any case). A stored "1", for example, throws
				// FormatException and ends up as false.
				bZipFileIncludesFilesToInstall = Convert.ToBoolean(dtZipFileNames.Rows[0]["ZIP_INCLUDE_FILES_TO_INSTALL"].ToString());
			}
			catch (Exception)
			{
				bZipFileIncludesFilesToInstall = false;
			}

			return bZipFileIncludesFilesToInstall;

		}

		/// <summary>
		/// Takes two steps. First it gets zip ids for the given modules, then it loads the zip
		/// files with those ids. An empty result at either step returns an empty Hashtable.
		/// </summary>
		public Hashtable GetZipFilesFromModules(Hashtable htModules)
		{
			Hashtable htZipFiles = new Hashtable();

			if (htModules == null || htModules.Count == 0)
			{
				return htZipFiles;
			}

			var sqlSentence = ModuleManager.Instance.GetZipIdsByModulesSqlSentence(htModules);
			if (sqlSentence.Trim().Length == 0)
			{
				return htZipFiles;
			}

			string strErrorMessage = "";
			// The query result goes straight to GetZipIdsFromZipIdsDataTable, so handling a null
			// table is left to that method.
			var lstIds = ZipFileManager.GetZipIdsFromZipIdsDataTable(this.DataBase.ExecuteQuery(sqlSentence, ref strErrorMessage));

			if (lstIds == null || lstIds.Count == 0)
			{
				return htZipFiles;
			}

			sqlSentence = ZipFileManager.GetZipFilesFromZipFileIdsSqlSentence(lstIds);
			if (sqlSentence.Trim().Length == 0)
			{
				return htZipFiles;
			}

			strErrorMessage = "";
			// Both queries reuse the same error variable. It is reset here, so the second query
			// starts from an empty message.
			htZipFiles = ZipFileManager.GetZipFilesFromDataTable(this.DataBase.ExecuteQuery(sqlSentence, ref strErrorMessage), ZipType.Product);

			return htZipFiles;
		}

		/// <summary>
		/// Builds Module objects keyed by MOD_MODULE from a table of module rows. Each new module
		/// runs its own zip-file query through GetZipFilesForModule.
		/// </summary>
		public Hashtable GetModulesFromDataTable(DataTable dtModules)
		{
			var htModules = new Hashtable();
			if (dtModules == null || dtModules.Rows == null || dtModules.Rows.Count == 0)
			{
				return htModules;
			}

			string strName = "";
			foreach (DataRow drModule in dtModules.Rows)
			{
				if (drModule == null)
					continue;

				strName = drModule["MOD_MODULE"].ToString();
				// Rows with a name already seen are skipped, so the first row wins and
				// Hashtable.Add cannot throw on a duplicate key.
				if (htModules.ContainsKey(strName))
					continue;

				Module module = new Module(strName, GetZipFilesForModule(strName));
				htModules.Add(module.Name, module);
			}

			return htModules;
		}

		/// <summary>
		/// Looks up the modules linked to a product name. GetProductFromDataRow calls this for
		/// every product it builds.
		/// </summary>
		public Hashtable GetModulesForProduct(String strProductName)
		{
			var sqlSentence = ProductManager.Instance.GetModulesForProductSqlSentence(strProductName);

			Hashtable htModules = new Hashtable();
			if (sqlSentence.Trim().Length == 0)
			{
				return htModules;
			}

			string strErrorMessage="";
			DataTable dtModules = this.DataBase.ExecuteQuery(sqlSentence, ref strErrorMessage);
			if(dtModules==null)
			{
				return htModules;
			}

			htModules = GetModulesFromDataTable(dtModules);

			return htModules;
		}

		/// <summary>
		/// Returns a Product object from a DataRow
		/// </summary>
		private Product GetProductFromDataRow(DataRow drProduct)
		{
			// Returns null for a missing row or an unreadable PRO_ID. Callers such as
			// GetProductsFromDataTable skip that product.
			if (drProduct == null)
			{
				return null;
			}

			// Get product description
			int iIn = -1;
			bool bRestricted = false;
			try
			{
                
				// PRO_ID is parsed from its text form. A DBNull or non-numeric value throws, and
				// the whole product is dropped.
				iIn = Convert.ToInt32(drProduct["PRO_ID"].ToString());
			}
			catch (Exception)
			{
				return null;
			}

			bool bRel = false;
			bool b64BitsSupport = false;
			bool bNeedsAdminRights = false;
			bool bIsOld = false;
			bool bPreferLightSetup = false;
			bool bIncludeCompanyDir = false;
			bool bHasNewArxDirFormat = false;
			// Starts true and falls back to true on a bad value, unlike the other flags, which
			// fall back to false.
			bool bRequiresPassword = true;
			bool bUsesBundle = false;
			// Convert.ToDateTime(null) gives DateTime.MinValue, the value kept when
			// PRO_CREATION_DATE cannot be parsed.
			DateTime dtCreationDate = Convert.ToDateTime(null);

			try
			{
				// Convert.ToBoolean(object) throws on DBNull, so each flag gets its own try block.
				// One bad column resets only that flag and does not drop the product.
				bRestricted = Convert.ToBoolean(drProduct["PRO_RESTRICTED"]);
			}
			catch (Exception)
			{
				bRestricted = false;
			}

			try
			{
				bRel = Convert.ToBoolean(drProduct["PRO_RELEASED"]);
			}
			catch (Exception)
			{
				bRel = false;
			}

			try
			{
				b64BitsSupport = Convert.ToBoolean(drProduct["PRO_64BITS_SUPPORT"]);
			}
			catch (Exception)
			{
				b64BitsSupport = false;
			}

			try
			{
				bNeedsAdminRights = Convert.ToBoolean(drProduct["PRO_NEEDS_ADMIN_RIGHTS"]);
			}
			catch (Exception)
			{
				bNeedsAdminRights = false;
			}

			try
			{
				// The date is parsed from its string form using the current culture's formats. A
				// failure leaves DateTime.MinValue.
				dtCreationDate = Convert.ToDateTime(drProduct["PRO_CREATION_DATE"].ToString());
			}
			catch (Exception)
			{
				dtCreationDate = Convert.ToDateTime(null);
			}

			//
			// PRO_IS_OLD
			//
			try
			{
				bIsOld = Convert.ToBoolean(drProduct["PRO_IS_OLD"]);
			}
			catch (Exception)
			{
				bIsOld = false;
			}

			//
			// PRO_PREFER_LIGHT_SETUP
			//
			try
			{
				bPreferLightSetup = Convert.ToBoolean(drProduct["PRO_PREFER_LIGHT_SETUP"]);
			}
			catch (Exception)
			{
				bPreferLightSetup = false;
			}

			//
			// PRO_INCLUDE_COMPANY_DIRECTORY
			//
			try
			{
				bIncludeCompanyDir = Convert.ToBoolean(drProduct["PRO_INCLUDE_COMPANY_DIRECTORY"]);
			}
			catch (Exception)
			{
				bIncludeCompanyDir = false;
			}

            //
            // PRO_HAS_NEW_ARX_DIRECTORY_NAME_FORMAT
            //
            try
			{
                bHasNewArxDirFormat = Convert.ToBoolean(drProduct["PRO_HAS_NEW_ARX_DIRECTORY_NAME_FORMAT"]);
			}
			catch (Exception)
			{
                bHasNewArxDirFormat = false;
			}


            //
			// PRO_REQUIRES_PASSWORD
			//
			try
			{
				bRequiresPassword = Convert.ToBoolean(drProduct["PRO_REQUIRES_PASSWORD"]);
			}
			catch (Exception)
			{
				bRequiresPassword = true;
			}


			//
			// PRO_USES_BUNDLE
			//
			try
			{
				bUsesBundle = Convert.ToBoolean(drProduct["PRO_USES_BUNDLE"]);
			}
			catch (Exception)
			{
				bUsesBundle = false;
			}

            Product newproduct = null;
            // The text columns PRO_NAME, PRO_DISPLAYNAME and PRO_DESCRIPTION are read without a
            // guard. A missing column throws out of this method, and DBNull becomes an empty
            // string through ToString.
            newproduct = new Product(iIn,
                                     drProduct["PRO_NAME"].ToString(),
                                     drProduct["PRO_DISPLAYNAME"].ToString(),
                                     bRestricted,
                                     drProduct["PRO_DESCRIPTION"].ToString(),
                                     bRel,
                                     b64BitsSupport,
                                     bNeedsAdminRights,
                                     dtCreationDate,
                                     bIsOld,
                                     bPreferLightSetup,
                                     bIncludeCompanyDir,
                                     bHasNewArxDirFormat,
                                     bRequiresPassword,
                                     bUsesBundle,
                                     GetModulesForProduct(drProduct["PRO_NAME"].ToString()));

            return newproduct;
        }

		/// <summary>
		/// Converts product rows into Product objects keyed by name. A null table, null Rows or
		/// zero rows all give an empty Hashtable.
		/// </summary>
		public Hashtable GetProductsFromDataTable(DataTable dtProducts)
		{
			var htProducts = new Hashtable();
			if (dtProducts == null)
				return htProducts;

			if (dtProducts.Rows == null)
				return htProducts;

			if (dtProducts.Rows.Count == 0)
				return htProducts;

			//
			// Get all the products from the DataTable
			// 
			foreach (DataRow drProduct in dtProducts.Rows)
			{
				if (drProduct == null)
				{
					continue;
				}

				// The first row for a given PRO_NAME wins; later rows with the same name are
				// skipped before any product is built.
				if (htProducts.ContainsKey(drProduct["PRO_NAME"].ToString()))
				{
					continue;
				}

				// A null result here means an unreadable PRO_ID. The row is skipped, and a later
				// row with the same name may still be added.
				Product newProduct = GetProductFromDataRow(drProduct);
				if (newProduct == null)
				{
					continue;
				}

				// It adds the product to the Product list
				htProducts.Add(newProduct.Name, newProduct);

			}

			return htProducts;
		}

		/// <summary>
		/// Gets all the unrestricted products from the GALVATECUserFP database
		/// </summary>
		public Hashtable GetUnrestrictedProducts()
		{
			var sqlSentence = ProductManager.Instance.GetUnrestrictedProductsSqlSentence();

			Hashtable htProducts = new Hashtable();
			if (sqlSentence.Trim().Length == 0)
			{
				return htProducts;
			}

			string strErrorMessage="";
			DataTable dtProducts = this.DataBase.ExecuteQuery(sqlSentence, ref strErrorMessage);
			if(dtProducts==null)
			{
				return htProducts;
			}

			htProducts = GetProductsFromDataTable(dtProducts);

			return htProducts;
		}

		/// <summary>
		/// Same flow as GetUnrestrictedProducts, with the SQL for every product instead.
		/// </summary>
		public Hashtable GetAllProducts()
		{
			var sqlSentence = ProductManager.Instance.GetAllProductsSqlSentence();

			Hashtable htProducts = new Hashtable();
			if (sqlSentence.Trim().Length == 0)
			{
				return htProducts;
			}

			string strErrorMessage = "";

			DataTable dtProducts = this.DataBase.ExecuteQuery(sqlSentence, ref strErrorMessage);
			if (dtProducts == null)
			{
				return htProducts;
			}
			
			htProducts = GetProductsFromDataTable(dtProducts);

			return htProducts;
		}

		/// <summary>
		/// Ids below 1 (for example 0 or -5) return null without a query. Otherwise the first
		/// returned row is converted, and null also covers an empty result.
		/// </summary>
		public Product GetProductById(int iProductId)
		{
			if (iProductId < 1)
			{
				return null;
			}

			var sqlSentence = ProductManager.Instance.GetProductByIdSqlSentence(iProductId);

			if (sqlSentence.Trim().Length == 0)
			{
				return null;
			}

			string strErrorMessage="";
			DataTable dtProducts = this.DataBase.ExecuteQuery(sqlSentence, ref strErrorMessage);
			if(dtProducts==null || dtProducts.Rows == null || dtProducts.Rows.Count == 0)
			{
				return null;
			}
			
			return GetProductFromDataRow(dtProducts.Rows[0]);
		}

		/// <summary>
		/// Looks up one product by name and converts only the first row. The name must be non-null
		/// because Trim is called on it, and a blank name returns null.
		/// </summary>
		public Product GetProductByName(string strProductName)
		{
			if (strProductName.Trim().Length == 0)
			{
				return null;
			}

			var sqlSentence = ProductManager.Instance.GetProductByNameSqlSentence(strProductName);

			if (sqlSentence.Trim().Length == 0)
			{
				return null;
			}

			string strErrorMessage="";
			DataTable dtProducts = this.DataBase.ExecuteQuery(sqlSentence, ref strErrorMessage);
			if(dtProducts==null || dtProducts.Rows == null || dtProducts.Rows.Count == 0)
			{
				return null;
			}
			
			return GetProductFromDataRow(dtProducts.Rows[0]);
		}

		/// <summary>
		/// Loads products by name into a typed dictionary. A null or empty list, empty SQL text, a
		/// thrown query, or no matching products all give an empty dictionary.
		/// </summary>
		public Dictionary<string, Product> GetProductsByNames(List<string> lstProductNames)
		{
			var dicProducts = new Dictionary<string, Product>();
			if(lstProductNames==null)
				return dicProducts;

			if(lstProductNames.Count == 0)
				return dicProducts;

			var sqlSentence = ProductManager.Instance.GetProductsByNamesSqlSentence(lstProductNames);
			if (sqlSentence.Trim().Length == 0)
			{
				return dicProducts;
			}

			string strErrorMessage="";
			DataTable dtProducts = null;
			// Only this reader wraps ExecuteQuery in a try block. An exception here becomes an
			// empty result instead of reaching the caller.
			try
			{
				dtProducts = this.DataBase.ExecuteQuery(sqlSentence, ref strErrorMessage);
			}
			catch (Exception e)
			{
				_ = e.Message;
				return dicProducts;
			}
			if (dtProducts == null)
			{
				return dicProducts;
			}
			
			var ht = GetProductsFromDataTable(dtProducts);
			if (ht == null)
				return dicProducts;

			if (ht.Count == 0)
				return dicProducts;

			// Keys come from the Hashtable built by GetProductsFromDataTable, which are unique
			// product names, so ToDictionary cannot hit a duplicate key.
			dicProducts = ht.Cast<DictionaryEntry>().ToDictionary(kvp => (string) kvp.Key, kvp => (Product) kvp.Value);

			return dicProducts;
		}

		/// <summary>
		/// Filters the result of the one-argument overload. For example, bIncludeOldProducts false
		/// and bIncludeProductsWhichUseBundle true drops products whose IsOld is set and keeps
		/// bundle users.
		/// </summary>
		public Hashtable GetProductsByModules(
			Hashtable htModules,
			bool bIncludeOldProducts,
			bool bIncludeProductsWhichUseBundle)
		{
			var htTmp = GetProductsByModules(htModules);
			if (htTmp == null)
			{
				return new Hashtable();
			}

			// When both flags allow everything, no filtering is needed, so the unfiltered table is
			// returned as is.
			if (htTmp.Count == 0 || (bIncludeOldProducts && bIncludeProductsWhichUseBundle))
			{
				return htTmp;
			}

			var htRet = new Hashtable();
			foreach (Product product in htTmp.Values)
			{
				if (product == null)
				{
					continue;
				}

				if (!bIncludeOldProducts && product.IsOld)
				{
					continue;
				}

				if (!bIncludeProductsWhichUseBundle && product.UsesBundle)
				{
					continue;
				}

				// Keys come from an existing Hashtable of unique names, so Add does not meet a
				// duplicate here.
				htRet.Add(product.Name, product);
			}

			return htRet;
		}

		/// <summary>
		/// Returns every product linked to the given modules, with no IsOld or UsesBundle
		/// filtering. A null or empty module table returns an empty Hashtable without a query.
		/// </summary>
		public Hashtable GetProductsByModules(Hashtable htModules)
		{
			var htProducts = new Hashtable();
			if (htModules == null || htModules.Count == 0)
			{
				return htProducts;
			}

			var sqlSentence = ProductManager.Instance.GetProductsByModulesSqlSentence(htModules); 
			if (sqlSentence.Trim().Length == 0)
			{
				return htProducts;
			}

			string strErrorMessage = "";
			DataTable dtProducts = this.DataBase.ExecuteQuery(sqlSentence, ref strErrorMessage);
			if (dtProducts == null)
			{
				return htProducts;
			}

			htProducts = GetProductsFromDataTable(dtProducts);

			return htProducts;
		}

		/// <summary>
		/// Loads every zip-file row and converts it with ZipType.Product, as the other zip readers
		/// in this class do.
		/// </summary>
		public Hashtable GetAllZipFiles()
		{
			var sqlSentence = ZipFileManager.GetAllZipFilesSqlSentence();
			Hashtable htZipFiles = new Hashtable();
			if (sqlSentence.Trim().Length == 0)
			{
				return htZipFiles;
			}

			string strErrorMessage="";
			DataTable dtZipFiles = this.DataBase.ExecuteQuery(sqlSentence, ref strErrorMessage);
			if(dtZipFiles==null)
			{
				return htZipFiles;
			}

			htZipFiles = ZipFileManager.GetZipFilesFromDataTable(dtZipFiles, ZipType.Product);

			return htZipFiles;
		}

		/// <summary>
		/// A null or empty product name returns an empty Hashtable without a query.
		/// </summary>
		public Hashtable GetAllZipFilesByProduct(string strProductName)
		{
			var htZipFiles = new Hashtable();
			if(string.IsNullOrEmpty(strProductName))
			{
				return htZipFiles;
			}

			var sqlSentence = ZipFileManager.GetAllZipFilesByProductSqlSentence(strProductName);
			if (sqlSentence.Trim().Length == 0)
			{
				return htZipFiles;
			}

			string strErrorMessage="";
			DataTable dtZipFiles = this.DataBase.ExecuteQuery(sqlSentence, ref strErrorMessage);
			if(dtZipFiles==null)
			{
				return htZipFiles;
			}

			htZipFiles = ZipFileManager.GetZipFilesFromDataTable(dtZipFiles, ZipType.Product);

			return htZipFiles;
		}

		/// <summary>
		/// Collects the distinct directory names of a product's zip files in sorted order.
		/// </summary>
		public List<string> GetAllZipDirectoryNamesByProduct(string strProductName)
		{
			var lstZipDirectoryNames = new List<string>();
			if(string.IsNullOrEmpty(strProductName))
			{
				return lstZipDirectoryNames;
			}

			Hashtable htZipFiles = GetAllZipFilesByProduct(strProductName);
			if(htZipFiles==null || htZipFiles.Count==0)
			{
				return lstZipDirectoryNames;
			}

			var strZipDirectoryName = "";
			foreach (ZipFile zipFile in htZipFiles.Values)
			{
				if(zipFile==null)
					continue;

				// Stored directory names use '^' as the separator. For example, "A^B" becomes
				// "A\B" before the duplicate check, so only the converted form is compared.
				strZipDirectoryName = zipFile.ZipDirectoryName.Replace('^','\\');
				if(!lstZipDirectoryNames.Contains(strZipDirectoryName))
				{
                    lstZipDirectoryNames.Add(strZipDirectoryName);
				}

			}

			// OrderBy uses the default string comparer, which follows the current culture.
			lstZipDirectoryNames = lstZipDirectoryNames.OrderBy(strZipDir => strZipDir).ToList();

			return lstZipDirectoryNames;

		}

		/// <summary>
		/// Falls back to the name passed in when no row is found. The caller always gets a usable
		/// string, even if the product is unknown.
		/// </summary>
		public string GetProductDisplayNameByProductName(string strProductName)
		{
			var sqlSentence = ProductManager.Instance.GetProductDisplayNameByProductNameSqlSentence(strProductName);
			if (sqlSentence.Trim().Length == 0)
			{
				return strProductName;
			}

			string strErrorMessage="";
			DataTable dtProducts = this.DataBase.ExecuteQuery(sqlSentence, ref strErrorMessage);
			if(dtProducts==null || dtProducts.Rows == null || dtProducts.Rows.Count == 0)
			{
				return strProductName;
			}
			
			DataRow drProduct = dtProducts.Rows[0];
			if(drProduct==null)
			{
				return strProductName;
			}
			return drProduct["PRO_DISPLAYNAME"].ToString();
		}

		/// <summary>
		/// Builds fully populated Module objects (id, company-directory flag, description) for a
		/// zip file. Each module runs its own zip-file query.
		/// </summary>
		public Hashtable GetModulesForZipFile(string strZipFileName)
		{
			var sqlSentence = ModuleManager.Instance.GetModulesForZipFileSqlSentence(strZipFileName);

			var htModules = new Hashtable();
			if (sqlSentence.Trim().Length == 0)
			{
				return htModules;
			}

			string strErrorMessage="";
			DataTable dtModules = this.DataBase.ExecuteQuery(sqlSentence, ref strErrorMessage);
			if(dtModules==null || dtModules.Rows == null || dtModules.Rows.Count==0)
			{
				return htModules;
			}
			bool bRequireDir = true;
            int iId = -1;
			foreach (DataRow drModule in dtModules.Rows)
			{
				if (drModule == null)
				{
					continue;
				}

				// The first row per MOD_MODULE wins. Later duplicates are skipped before any
				// parsing or zip-file query.
				if (htModules.ContainsKey(drModule["MOD_MODULE"].ToString()))
				{
					continue;
				}

				try
				{
					// An unreadable MOD_ID becomes 0, not the -1 it started with, because every
					// row sets the value again.
					iId = Convert.ToInt32(drModule["MOD_ID"].ToString());
				}
				catch (Exception)
				{
					iId = 0;
				}

				try
				{
					// Parsed from text like ZIP_INCLUDE_FILES_TO_INSTALL, so only "True" or
					// "False" convert. Anything else falls back to true, meaning a company
					// directory is required.
					bRequireDir = Convert.ToBoolean(drModule["MOD_REQUIRE_COMPANY_DIRECTORY"].ToString());
				}
				catch (Exception)
				{
					bRequireDir = true;
				}

				Module newModule = new Module(iId,
					drModule["MOD_MODULE"].ToString(),
					bRequireDir,
					drModule["MOD_DESCRIPTION"].ToString(), 
					GetZipFilesForModule(drModule["MOD_MODULE"].ToString()));

				htModules.Add(newModule.Name, newModule);
			}

			return htModules;

		}

		/// <summary>
		/// Maps each module id to a Hashtable of its zip files in two queries. The first gets zip
		/// ids per module id, the second loads those zip files. ModuleManager joins the two results
		/// at the end.
		/// </summary>
		public Dictionary<int, Hashtable> GetZipFilesByModuleId(List<int> lstModuleIds)
		{
			var ret = new Dictionary<int, Hashtable>();
			
			// Goes through Instance rather than this; both are the same object, since only the
			// static constructor creates one.
			if(Instance.DataBase == null)
				return ret;


			if (lstModuleIds == null || lstModuleIds.Count == 0)
			{
				return ret;
			}

			var sqlSentence = ModuleManager.Instance.GetZipIdsByModuleIdsSqlSentence(lstModuleIds);

			if (sqlSentence.Trim().Length == 0)
			{
				return ret;
			}

			string strErrorMessage = "";
			var dtZipFilesIdsByModuleIds = Instance.DataBase.ExecuteQuery(sqlSentence, ref strErrorMessage);
			

			// The query result is passed on unchecked, so a null table is left to
			// GetZipIdsByModuleIdFromDataTable.
			var dicZipIdsByModuleId = ModuleManager.Instance.GetZipIdsByModuleIdFromDataTable(dtZipFilesIdsByModuleIds);
			
			if (dicZipIdsByModuleId == null)
			{
				return ret;
			}

			//
			// There are modules which have no zipfile sentences at all.
			// At least they must be added to the dictionary
			//
			ModuleManager.Instance.AddModuleIdsNotIncludedInZipIdsByModuleIdDic(ref dicZipIdsByModuleId, lstModuleIds);
			

			//
			// We add the ids contained in the dictionary to a list, so we get them out from the db
			//
			var lstZipIds = ModuleManager.Instance.GetZipIdsFromZipIdsByModuleIdDicitionary(dicZipIdsByModuleId);

			if (lstZipIds == null || lstZipIds.Count == 0)
			{
				return ret;
			}


			// The ids are merged from all modules, so every zip file is loaded in a single query,
			// not one per module.
			sqlSentence = ModuleManager.Instance.GetZipFilesForZipIdsSqlSentence(lstZipIds);

			if (sqlSentence.Trim().Length == 0)
			{
				return ret;
			}

			// Reuses the table variable and the unreset error message from the first query.
			dtZipFilesIdsByModuleIds = Instance.DataBase.ExecuteQuery(sqlSentence, ref strErrorMessage);

			var htZipFiles = ZipFileManager.GetZipFilesFromDataTable(dtZipFilesIdsByModuleIds, ZipType.Product);

			if(htZipFiles == null || htZipFiles.Count == 0)
				return ret;

			// Builds the final map from the per-module id lists and the loaded zip files.
			ret = ModuleManager.Instance.GetZipFilesByModuleId(dicZipIdsByModuleId, htZipFiles);

			return ret;
		}

		/// <summary>
		/// Loads modules by name and returns them keyed by ModuleId. Zip files are attached in bulk
		/// through GetZipFilesByModuleId, not one query per module.
		/// </summary>
		public Dictionary<int, Module> GetModulesFromModuleNames(List<string> lstModuleNames)
		{

			var sqlSentence = ModuleManager.Instance.GetModulesFromModuleNamesSqlSentence(lstModuleNames);

			var dicModules = new Dictionary<int, Module>();
			if (sqlSentence.Trim().Length == 0)
			{
				return dicModules;
			}

			string strErrorMessage = "";
			DataTable dtModules = this.DataBase.ExecuteQuery(sqlSentence, ref strErrorMessage);
			if (dtModules == null || dtModules.Rows == null || dtModules.Rows.Count == 0)
			{
				return dicModules;
			}

			//
			// We get module ids
			//
			var lstModulesIds = ModuleManager.Instance.GetModuleIdsFromModulesDataTable(dtModules);

			if (lstModulesIds == null || lstModulesIds.Count == 0)
			{
				return dicModules;
			}

			//
			// We get zip files for modules
			//
			var dicZipFilesByModuleId = GetZipFilesByModuleId(lstModulesIds);

			// ModuleManager builds the modules from the same rows, using the zip files grouped by
			// module id.
			var htModules = ModuleManager.Instance.GetModulesFromDataTable(dtModules, dicZipFilesByModuleId);

			if (htModules == null || htModules.Count == 0)
			{
				return dicModules;
			}

			foreach (Module module in htModules.Values)
			{
				if(module == null)
					continue;

				// If two modules share an id, the first one reached in Hashtable enumeration order
				// is kept; that order is not defined.
				if (!dicModules.ContainsKey(module.ModuleId))
				{
					dicModules.Add(module.ModuleId, module);
				}

			}

			return dicModules;

		}

		/// <summary>
		/// Same flow as GetModulesFromModuleNames, but starts from zip file names and returns the
		/// ModuleManager Hashtable without re-keying it.
		/// </summary>
		public Hashtable GetModulesFromZipFileNames(List<string> lstZipFileNames)
		{
			var sqlSentence = ModuleManager.Instance.GetModulesFromZipFileNamesSqlSentence(lstZipFileNames);
			var htModules = new Hashtable();
			if (sqlSentence.Trim().Length == 0)
			{
				return htModules;
			}

			string strErrorMessage="";
			DataTable dtModules = this.DataBase.ExecuteQuery(sqlSentence, ref strErrorMessage);
			if(dtModules==null || dtModules.Rows == null || dtModules.Rows.Count == 0)
			{
				return htModules;
			}

            //
			// We get module ids
			//
			var lstModulesIds = ModuleManager.Instance.GetModuleIdsFromModulesDataTable(dtModules);

			if (lstModulesIds == null || lstModulesIds.Count == 0)
			{
				return htModules;
			}

			//
			// We get zip files for modules
			//
			var dicZipFilesByModuleId = GetZipFilesByModuleId(lstModulesIds);
			// GetZipFilesByModuleId returns a new dictionary on every path, so this check only
			// matters if that method changes.
			if(dicZipFilesByModuleId == null)
				return htModules;

			htModules = ModuleManager.Instance.GetModulesFromDataTable(dtModules, dicZipFilesByModuleId);

			return htModules;

		}

		//
		// Returns a data set from a Web Product
		//
		public DataSet GetWebProductModules(String strProductName)
		{
			// The product name is embedded as a SQL literal. Single quotes are doubled, so O'Brien
			// becomes O''Brien, and a null name becomes an empty string.
			var strSql = " SELECT MODU.MOD_ID AS [ID], MODU.MOD_MODULE AS [MODULE], MODU.MOD_REQUIRE_COMPANY_DIRECTORY, MODU.MOD_DESCRIPTION AS [DESCRIPTION]" 
				+ " FROM GALVATEC_PRODUCT AS PROD, GALVATEC_MODULE AS MODU, GALVATEC_PRODUCT_MODULE AS PMOD" 
				+ " WHERE PROD.PRO_ID = PMOD.PRO_ID AND MODU.MOD_ID = PMOD.MOD_ID AND PROD.PRO_NAME = '" + (strProductName ?? "").Replace("'", "''") + "'"; 

			string strErrorMessage="";
			DataTable dt = this.DataBase.ExecuteQuery(strSql, ref strErrorMessage);
			
			var locDS = new DataSet();
			// If the query returns null, no table is added and callers get an empty set, like
			// the other readers in this class.
			if (dt != null)
				locDS.Tables.Add(dt);

			return locDS;
		}

		/// <summary>
		/// Returns the cached table after the first successful query. A missing query text or
		/// database returns the current field, which is still null at that point.
		/// </summary>
		public DataTable GetZipFilesWithModuleInfo()
		{
			if(m_dtZipFilesWithModuleInfo != null)
				return m_dtZipFilesWithModuleInfo;

			var strSQLQuery = ZipFileManager.GetZipFilesWithModuleInfoSqlSentence();
			if (string.IsNullOrEmpty(strSQLQuery))
			{
				return m_dtZipFilesWithModuleInfo;
			}

			string strErrorMessage = "";

			if(this.DataBase == null)
			{
				return m_dtZipFilesWithModuleInfo;
			}

			// A null result is stored as is, so the next call queries again. A non-null table is
			// reused for the life of the instance.
			m_dtZipFilesWithModuleInfo = this.DataBase.ExecuteQuery(strSQLQuery, ref strErrorMessage);
			return m_dtZipFilesWithModuleInfo;
		}
		#endregion

	}
}
