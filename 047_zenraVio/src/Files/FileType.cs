using System;
using System.Collections.Generic;
using System.Data;
using System.Security.Permissions;
using System.Xml.Serialization;
using System.Xml.Schema;

namespace zenraVio.Files
{
	/// <summary>
	/// Describes one file category read from GALVATEC_FILE_TYPE; instances are immutable after
	/// construction.
	/// </summary>
	public class FileType
	{
		#region Variables
		private int m_iId = -1;
		private string m_strType = "";
		private bool m_bAllowOverwrite = false;
		private string m_strFilesFolderName = "";
		private string m_strDescription = "";

		/// <summary>
		/// Process-wide cache filled on first use and shared by all callers; it is only assigned
		/// once fully built, so concurrent first loads may each query the database.
		/// </summary>
		private static Dictionary<int, FileType> m_dicFileTypes = null;
		#endregion
		#region  Properties
		/// <summary>
		/// Loads from the database until a load succeeds; later reads return the cached dictionary
		/// even if the table changed.
		/// </summary>
		public static Dictionary<int, FileType> FileTypes
		{
			get
			{
				return GetFileTypes(false);
			}
		}
		public int Id
		{
			get
			{
				return m_iId;
			}
		}
		public string Type
		{
			get
			{
				return m_strType;
			}
		}
		public bool AllowOverwrite
		{
			get
			{
				return m_bAllowOverwrite;
			}
		}
		public string FilesFolderName
		{
			get
			{
				return m_strFilesFolderName;
			}
		}
		public string Description
		{
			get
			{
				return m_strDescription;
			}
		}
		#endregion

		public FileType(int iId, string strType, bool bAllowOverwrite, string strFilesFolderName, string strDescription)
		{
			m_iId = iId;
			m_strType = strType;
			m_bAllowOverwrite = bAllowOverwrite;
			m_strFilesFolderName = strFilesFolderName;
			m_strDescription = strDescription;
		}

		private static Dictionary<int, FileType> GetFileTypes(bool bReload)
		{
			// The cache is replaced only after a query returned rows, so a failed or empty query
			// is retried on the next access.
			if ((m_dicFileTypes != null) && (!bReload))
			{
				return m_dicFileTypes;
			}
			Dictionary<int, FileType> dicFileTypes = new Dictionary<int, FileType>();
			
			string strSQL;

			strSQL = " SELECT FTY_ID, FTY_TYPE, FTY_ALLOW_OVERWRITE, FTY_FILES_FOLDER_NAME, FTY_DESCRIPTION FROM GALVATEC_FILE_TYPE";

			DataSet dsFileTypes = DataBase.GALVATECUserFPWeb.Instance.ExecuteQueryDS(strSQL, false);

			if (dsFileTypes == null || dsFileTypes.Tables == null || dsFileTypes.Tables.Count == 0)
			{
				return dicFileTypes;
			}
			if (dsFileTypes.Tables[0].Rows == null || dsFileTypes.Tables[0].Rows.Count == 0)
			{
				return dicFileTypes;
			}
			int iId = -1;
			string strType = "";
			string strFilesFolderName = "";
			string strDescription = "";
			bool bAllowOverwrite = false;
			foreach (DataRow drCurrRow in dsFileTypes.Tables[0].Rows)
			{
				try
				{
					// An unparsable id becomes -1; only the first such row is kept because of the
					// duplicate check below.
					iId = Convert.ToInt32(drCurrRow["FTY_ID"].ToString());
				}
				catch (Exception)
				{
					iId = -1;
				}
				strType = drCurrRow["FTY_TYPE"].ToString();
				try
				{
					// Convert.ToBoolean accepts only "True"/"False" text, so a numeric column such
					// as 1 or 0 falls back to false.
					bAllowOverwrite = Convert.ToBoolean(drCurrRow["FTY_ALLOW_OVERWRITE"].ToString());
				}
				catch (Exception)
				{
					bAllowOverwrite = false;
				}
				strFilesFolderName = drCurrRow["FTY_FILES_FOLDER_NAME"].ToString();
				strDescription = drCurrRow["FTY_DESCRIPTION"].ToString();

				// Duplicate ids keep the first row seen and silently skip the rest.
				if (!dicFileTypes.ContainsKey(iId))
				{
					FileType fileType = new FileType(iId, strType, bAllowOverwrite, strFilesFolderName, strDescription);
					dicFileTypes.Add(fileType.Id, fileType);
				}
			}
			m_dicFileTypes = dicFileTypes;
			return m_dicFileTypes;
		}
		public override string ToString()
		{
			return m_strType;
		}
		public static FileType GetFileTypeById(int iFileTypeId)
		{
			// Ids of zero or below, including the -1 used for unparsable rows, are never returned.
			if ((iFileTypeId <= 0) || (FileTypes == null) || (FileTypes.Count == 0) ) 
			{
				return null;
			}
			if (!FileTypes.ContainsKey(iFileTypeId))
			{
				return null;
			}
			return FileTypes[iFileTypeId];
		}
	}
}
