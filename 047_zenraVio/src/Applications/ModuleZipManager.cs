using System;

namespace zenraVio.Applications
{
	/// <summary>
	/// Singleton that only builds SQL text for the GALVATEC_MODULE_ZIP link table between modules
	/// and zip files. Nothing here runs a statement.
	/// </summary>
	public class ModuleZipManager
	{

		//--------------------
		// ATTRIBUTES
		private static ModuleZipManager m_Instance;

		//--------------------
		// PROPERTIES
		public static ModuleZipManager Instance
		{
			get
			{
				return m_Instance;
			}
		}

		//--------------------
		// CONSTRUCTORS
		static ModuleZipManager()
		{
			m_Instance = new ModuleZipManager();
		}

		//--------------------
		// METHODS
		private static string EscapeSqlValue(string strValue)
		{
			// A null value is written as an empty literal rather than throwing.
			if (strValue == null)
			{
				return "";
			}
			// Each single quote is doubled so the name stays inside its literal, e.g. Joe's
			// becomes 'Joe''s'.
			return strValue.Replace("'", "''");
		}

		/// <summary>
		/// Returns an empty string when either argument is null, so callers must not run the result
		/// in that case.
		/// </summary>
		public string InsertNewModuleZipSqlSentence(Module module, ZipFile zipFile)
		{
			if (module == null)
			{
				return "";
			}
			if (zipFile == null)
			{
				return "";
			}

			// The aggregate has no GROUP BY, so the SELECT yields exactly one row and each call
			// inserts one link. The new MZI_ID is one above the current maximum, e.g. 41 when the
			// highest is 40, or 1 on an empty table (the one-row GALVATEC_DUMMY adds a 0).
			return " INSERT INTO GALVATEC_MODULE_ZIP ( MZI_ID, MOD_ID, ZIP_ID ) SELECT MAX(MZI_ID) + 1, ( SELECT MOD_ID FROM GALVATEC_MODULE WHERE MOD_MODULE = '" + EscapeSqlValue(module.Name) + "' ), ( SELECT ZIP_ID FROM GALVATEC_ZIP WHERE ZIP_FILE_NAME = '" + EscapeSqlValue(zipFile.Name) + "' ) FROM ( SELECT MZI_ID FROM GALVATEC_MODULE_ZIP UNION SELECT 0 FROM GALVATEC_DUMMY );";
		}

		/// <summary>
		/// Removes every module link of the named zip. Returns an empty string when zipFile is
		/// null.
		/// </summary>
		public string DeleteModuleZipsFromZipFileSqlSentence(ZipFile zipFile)
		{
			if (zipFile == null)
			{
				return "";
			}

			return " DELETE FROM GALVATEC_MODULE_ZIP WHERE ZIP_ID = ( SELECT ZIP_ID FROM GALVATEC_ZIP WHERE ZIP_FILE_NAME = '" + EscapeSqlValue(zipFile.Name) + "' )";
		}

		/// <summary>
		/// Removes every zip link of the named module, whatever the zip.
		/// </summary>
		public string DeleteAllModuleZipsByModuleSqlSentence(Module module)
		{
			if (module == null)
			{
				return "";
			}

			return " DELETE FROM GALVATEC_MODULE_ZIP WHERE MOD_ID = ( SELECT MOD_ID FROM GALVATEC_MODULE WHERE MOD_MODULE = '" + EscapeSqlValue(module.Name) + "' )";
		}

		/// <summary>
		/// Removes only the link matching both names. Returns an empty string if either argument is
		/// null.
		/// </summary>
		public string DeleteModuleZipSqlSentence(Module module, ZipFile zipFile)
		{
			if (module == null)
			{
				return "";
			}
			if (zipFile == null)
			{
				return "";
			}

			return " DELETE FROM GALVATEC_MODULE_ZIP WHERE MOD_ID = ( SELECT MOD_ID FROM GALVATEC_MODULE WHERE MOD_MODULE = '" + EscapeSqlValue(module.Name) + "' ) AND ZIP_ID = ( SELECT ZIP_ID FROM GALVATEC_ZIP WHERE ZIP_FILE_NAME = '" + EscapeSqlValue(zipFile.Name) + "' )";
		}



	}



}
