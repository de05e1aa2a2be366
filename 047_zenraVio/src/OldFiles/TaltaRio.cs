/*
 * Defines file-related types and a singleton that lists product files and runs an external helper
 * executable to copy, move or delete files. GetGalvatecFilesByFilters asks GALVATECUserFPWeb for a
 * DataSet and turns the rows of its first table into GalvatecFile objects keyed by file id. The
 * copy, move and delete methods find taltaRio.exe next to the executing assembly and pass it an
 * operation name and quoted paths on its command line. They then wait for it to exit and treat a
 * non-zero exit code as failure. Private helpers walk ProductInheritance records to collect
 * products linked by inheritance, and UserFile binds a GalvatecFile to one or more user ids.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;

using zenraVio.Applications;
using zenraVio.DataBase;
using zenraVio.Settings;

namespace zenraVio.OldFiles
{
	/// <summary>
	/// Describes one product file as listed by the server query. Optional local details (size,
	/// modification date, FileInfo) can be filled in later.
	/// </summary>
	public class GalvatecFile
	{
		public GalvatecFile(int iFileId,
									 int iProductId,
									 string strFileName,
									 string strFileHTTPPath,
									 string strFileType,
									 string strFileDescription,
									 string strProductName)
		{
			m_iFileId = iFileId;

			m_iProductId = iProductId;

			m_strFileName = strFileName;

			m_strFileHTTPPath = strFileHTTPPath;

			m_strFileType = strFileType;

			m_strFileDescription = strFileDescription;

			m_strProductName = strProductName;
		}

		/// <summary>
		/// Chains to the basic constructor, then adds the size and the modification date.
		/// </summary>
		public GalvatecFile(int iFileId,
									 int iProductId,
									 string strFileName,
									 string strFileHTTPPath,
									 string strFileType,
									 string strFileDescription,
									 string strProductName,
									 double dFileSizeInKB,
									 DateTime dtFileLastModifyDate)
									 : this(iFileId, iProductId, strFileName, strFileHTTPPath, strFileType, strFileDescription, strProductName)
		{
			m_dFileSizeInKB = dFileSizeInKB;

			m_dtFileLastModifyDate = dtFileLastModifyDate;
		}

		#region Local Files
		public FileInfo LocalFile
		{
			get { return m_fiLocalFile; }
			set { m_fiLocalFile = value; }
		}

		public double FileSizeInKB
		{
			get { return m_dFileSizeInKB; }
			set { m_dFileSizeInKB = value; }
		}

		public DateTime FileLastModifyDate
		{
			get { return m_dtFileLastModifyDate; }
			set { m_dtFileLastModifyDate = value; }
		}
		#endregion Local Files

		#region Galvatec Files
		public int FileId
		{
			get { return m_iFileId; }
		}

		public int ProductId
		{
			get { return m_iProductId; }
		}

		public string FileName
		{
			get { return m_strFileName; }
		}

		public string FileHTTPPath
		{
			get { return m_strFileHTTPPath; }
		}

		public string FileType
		{
			get { return m_strFileType; }
		}

		public string FileDescription
		{
			get { return m_strFileDescription; }
		}

		public string ProductName
		{
			get { return m_strProductName; }
		}
		#endregion Galvatec Files

		#region Local Files
		private FileInfo m_fiLocalFile = null;
		public double m_dFileSizeInKB = 0.0;
		/// <summary>
		/// Convert.ToDateTime on a null string yields DateTime.MinValue, so the date stays at that
		/// value until it is set.
		/// </summary>
		public DateTime m_dtFileLastModifyDate = Convert.ToDateTime((string)null);
		#endregion

		#region Galvatec Files
		private int m_iFileId = -1;
		private int m_iProductId = -1;
		private string m_strFileName = "";
		private string m_strFileHTTPPath = "";
		private string m_strFileType = "";
		private string m_strFileDescription = "";
		private string m_strProductName = "";
		#endregion
	}

	/// <summary>
	/// The private constructor plus the static constructor make Instance the only object of this
	/// type, created before the first use of any member.
	/// </summary>
	public class TaltaRio
	{
		// Singleton
		private static TaltaRio m_Instance;

		#region Properties
		public static TaltaRio Instance
		{
			get { return m_Instance; }
		}

		public string TaltaRioFileName
		{
			get { return "taltaRio.exe"; }
		}

		public string CurrentFilePath
		{
			get
			{
				// Location is the full path of the assembly file that holds this code.
				Assembly folder = Assembly.GetExecutingAssembly();
				if (folder == null)
					return "";

				return folder.Location;
			}
		}

		public string CurrentDllDirPath
		{
			get
			{
				string strCurrentFilePath = CurrentFilePath;
				// Returns empty when the location is empty or the file is not on disk, which leads
				// to the fallback described in GetTaltaRioProductFilePath.
				if (!File.Exists(strCurrentFilePath))
					return "";

				FileInfo file = new FileInfo(strCurrentFilePath);
				return file.Directory.FullName;
			}
		}

		public string HTTPFolderPathForUserFiles
		{
			get { return m_strHTTPFolderPathForUserFiles; }
		}
		#endregion

		#region Constructor
		private TaltaRio()
		{
		}

		/// <summary>
		/// Creating the instance here also runs the field initializers, including the HTTP folder
		/// path read from the connection settings; an exception there surfaces as a
		/// TypeInitializationException on any use of the class.
		/// </summary>
		static TaltaRio()
		{
			m_Instance = new TaltaRio();
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// All filter lists go straight to the server query. An empty dictionary comes back when
		/// the DataSet is null, has no tables, or its first table has no rows.
		/// </summary>
		public Dictionary<int, GalvatecFile> GetGalvatecFilesByFilters(List<int> lstOfficeIds,
																												 List<int> lstUserIds,
																												 string strFileName,
																												 List<string> lstFileTypes,
																												 List<int> lstProductIds)
		{
			Dictionary<int, GalvatecFile> dicGalvatecFiles = new Dictionary<int, GalvatecFile>();

			DataSet ds = GALVATECUserFPWeb.Instance.GetGalvatecFilesByFilters(lstOfficeIds, lstUserIds, strFileName, lstFileTypes, lstProductIds);
			if (ds == null)
				return dicGalvatecFiles;
			if (ds.Tables.Count == 0)
				return dicGalvatecFiles;
			if (ds.Tables[0].Rows.Count == 0)
				return dicGalvatecFiles;

			return FillGalvatecFilesFromDS(ds);
		}

		#region Utilities
		/// <summary>
		/// Runs the helper with a command line such as CopyFiles "C:\in\a.txt","D:\out\b.txt" and
		/// blocks until it exits; the result is true only for exit code 0.
		/// </summary>
		public bool CopyFileUsingTaltaRio(string strSourceFilePath,
																																string strDestinyFilePath,
																																ref string strReturnMsg)
		{
			strReturnMsg = "";

			if (!File.Exists(strSourceFilePath))
			{
				strReturnMsg = string.Format("There is no the '{0}' file to copy from.", strSourceFilePath);
				return false;
			}

			// The destination is wrapped in double quotes on the command line, so a quote inside
			// it would split the argument, and such paths are refused. A null destination passes
			// this check.
			if (strDestinyFilePath != null && strDestinyFilePath.IndexOf('"') >= 0)
			{
				strReturnMsg = string.Format("The '{0}' Destiny file path is invalid.", strDestinyFilePath);
				return false;
			}

			// The helper must sit in the same directory as this assembly.
			string strTaltaRioProductFilePath = GetTaltaRioProductFilePath();
			if (!File.Exists(strTaltaRioProductFilePath))
			{
				strReturnMsg = string.Format("The '{0}' Utility to copy files could not be found.", strTaltaRioProductFilePath);
				return false;
			}

			// Build the Command Line to Execute
			Process MyProcess = new Process();

			string strParamsName = "\"" + strSourceFilePath + "\""
													 + ",\""
													 + strDestinyFilePath
													 + "\"";
			string strCommandLine = m_strCopyFilesOperationName + " " + strParamsName;
			ProcessStartInfo MyProcessStartInfo = new ProcessStartInfo(strTaltaRioProductFilePath, strCommandLine);

			MyProcessStartInfo.Verb = "runas"; // Indicates that the process should be started using the verb "runas", which represents application execution using administrator privileges.
			MyProcess.StartInfo = MyProcessStartInfo;
			// Start and WaitForExit are not inside a try/catch, so a failure to launch reaches the
			// caller as an exception instead of a false result.
			MyProcess.Start();
			MyProcess.WaitForExit();
			int iExitCode = MyProcess.ExitCode;

			if (iExitCode != 0)
			{
				strReturnMsg = string.Format("The '{0}' Utility to copy files failed with Exit Code: '{1}'.", strTaltaRioProductFilePath, iExitCode);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Deletes through the helper with the command line DeleteFiles "path". Unlike copying,
		/// this request does not set the runas verb.
		/// </summary>
		public bool DeleteFileUsingTaltaRio(string strFilePath,
																																  ref string strReturnMsg)
		{
			strReturnMsg = "";

			if (!File.Exists(strFilePath))
			{
				// It must be considered success because it was what it was spected.
				// Nothing need to be deleted.
				return true;
			}

			string strTaltaRioProductFilePath = GetTaltaRioProductFilePath();
			if (!File.Exists(strTaltaRioProductFilePath))
			{
				strReturnMsg = string.Format("The '{0}' Utility to delete files could not be found.", strTaltaRioProductFilePath);
				return false;
			}

			// Build the Command Line to Execute
			Process MyProcess = new Process();

			string strParamsName = "\"" + strFilePath + "\"";
			string strCommandLine = m_strDeleteFilesOperationName + " " + strParamsName;
			ProcessStartInfo MyProcessStartInfo = new ProcessStartInfo(strTaltaRioProductFilePath, strCommandLine);
			MyProcess.StartInfo = MyProcessStartInfo;
			MyProcess.Start();
			MyProcess.WaitForExit();
			int iExitCode = MyProcess.ExitCode;

			if (iExitCode != 0)
			{
				strReturnMsg = string.Format("The '{0}' Utility to delete files failed with Exit Code: '{1}'.", strTaltaRioProductFilePath, iExitCode);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Uses the same command-line scheme as copying, with MoveFiles as the operation and
		/// without the runas verb; the result is true only when the helper exits with code 0.
		/// </summary>
		public bool MoveFileUsingTaltaRio(string strSourceFilePath,
																																string strDestinyFilePath,
																																ref string strReturnMsg)
		{
			strReturnMsg = "";

			if (!File.Exists(strSourceFilePath))
			{
				strReturnMsg = string.Format("The '{0}' Source file path could not be found.", strSourceFilePath);
				return false;
			}

			if (strDestinyFilePath != null && strDestinyFilePath.IndexOf('"') >= 0)
			{
				strReturnMsg = string.Format("The '{0}' Destiny file path is invalid.", strDestinyFilePath);
				return false;
			}

			string strTaltaRioProductFilePath = GetTaltaRioProductFilePath();
			if (!File.Exists(strTaltaRioProductFilePath))
			{
				strReturnMsg = string.Format("The '{0}' Utility to move files could not be found.", strTaltaRioProductFilePath);
				return false;
			}

			// Build the Command Line to Execute
			Process MyProcess = new Process();

			string strParams = "\"" + strSourceFilePath + "\""
												 + ",\""
												 + strDestinyFilePath
												 + "\"";
			string strCommandLine = m_strMoveFilesOperationName + " " + strParams;
			ProcessStartInfo MyProcessStartInfo = new ProcessStartInfo(strTaltaRioProductFilePath, strCommandLine);
			MyProcess.StartInfo = MyProcessStartInfo;
			MyProcess.Start();
			MyProcess.WaitForExit();
			int iExitCode = MyProcess.ExitCode;

			if (iExitCode != 0)
			{
				strReturnMsg = string.Format("The '{0}' Utility to move files failed with Exit Code: '{1}'.", strTaltaRioProductFilePath, iExitCode);
				return false;
			}

			return true;
		}
		#endregion
		#endregion

		#region Private Members
		/// <summary>
		/// Returns the records whose ProductId equals the given id, in list order; null or empty
		/// input gives an empty list.
		/// </summary>
		private List<ProductInheritance> GetProInhForProduct(List<ProductInheritance> lstProInhToReview, int iProductId)
		{
			List<ProductInheritance> lstProInh = new List<ProductInheritance>();

			if (lstProInhToReview == null)
				return lstProInh;

			if (lstProInhToReview.Count == 0)
				return lstProInh;

			foreach (ProductInheritance MyProInh in lstProInhToReview)
			{
				if (MyProInh.ProductId == iProductId)
					lstProInh.Add(MyProInh);
			}

			return lstProInh;
		}

		/// <summary>
		/// Gets the Predecessor Product for a given Product. The Product should be conceived as a Predecessor
		/// searching the objects inheritanced, so we could say in other words that we search all the Inheritanced Objects
		/// </summary>
		/// <param name="lstProInhToReview"></param>
		/// <param name="strProductName"></param>
		/// <returns></returns>
		private List<ProductInheritance> GetPredecessorProductInhForProduct(List<ProductInheritance> lstProInhToReview, string strProductName)
		{
			// Takes one level only: the records whose ProductName equals the given name after
			// invariant upper-casing, so "abc" matches "ABC". A name made only of spaces returns
			// nothing.
			List<ProductInheritance> lstProInh = new List<ProductInheritance>();

			if (lstProInhToReview == null)
				return lstProInh;

			if (lstProInhToReview.Count == 0)
				return lstProInh;

			if (strProductName.Trim().Length == 0)
				return lstProInh;

			foreach (ProductInheritance MyProInh in lstProInhToReview)
			{
				// We search the records which Inheritanced Objects should be the Product recieved
				if (MyProInh.ProductName.ToUpper(CultureInfo.InvariantCulture) != strProductName.ToUpper(CultureInfo.InvariantCulture))
					continue;

				lstProInh.Add(MyProInh);
			}

			return lstProInh;
		}

		/// <summary>
		/// Gets the Predecessor Product for a given Product. The Product should be conceived as a Predecessor
		/// searching the objects inheritanced, so we could say in other words that we search all the Inheritanced Objects
		/// </summary>
		/// <param name="lstProInhToReview"></param>
		/// <param name="iProductId"></param>
		/// <returns></returns>
		private List<ProductInheritance> GetPredecessorProductInhForProduct(List<ProductInheritance> lstProInhToReview, int iProductId)
		{
			List<ProductInheritance> lstProInh = new List<ProductInheritance>();

			if (lstProInhToReview == null)
				return lstProInh;

			if (lstProInhToReview.Count == 0)
				return lstProInh;

			// Walks depth-first: each direct record for the id comes first, followed by the
			// records reached from its InheritancedProductId. Example: records 1→2 and 2→3 with id
			// 1 give [1→2, 2→3], and the recursion stops because id 3 has no records.
			List<ProductInheritance> lstLevelProInh = new List<ProductInheritance>();
			lstLevelProInh.AddRange(GetProInhForProduct(lstProInhToReview, iProductId));

			if (lstLevelProInh == null)
				return lstProInh;

			if (lstLevelProInh.Count == 0)
				return lstProInh;

			lstProInh.AddRange(lstLevelProInh);

			foreach (ProductInheritance MyProInh in lstLevelProInh)
			{
				// We get the inheritanced objects from those records 
				// which Products are the Product recieved
				lstProInh.AddRange(GetPredecessorProductInhForProduct(lstProInhToReview, MyProInh.InheritancedProductId));
			}

			return lstProInh;
		}

		/// <summary>
		/// Collects ProductIds, not InheritancedProductIds, from the name's records and every chain
		/// below them, without duplicates and in first-seen order. Example: name X on record (1→2)
		/// plus record (2→3) gives [1, 2]; 3 would appear only if some record had ProductId 3.
		/// </summary>
		private List<int> GetAllPredecessorProductIdsForProduct(List<ProductInheritance> lstProInhToReview, string strProductName)
		{
			List<int> lstProductIds = new List<int>();

			if (lstProInhToReview == null)
				return lstProductIds;

			if (lstProInhToReview.Count == 0)
				return lstProductIds;

			if (strProductName.Trim().Length == 0)
				return lstProductIds;

			List<ProductInheritance> lstLevelProInh = new List<ProductInheritance>();
			lstLevelProInh = GetPredecessorProductInhForProduct(lstProInhToReview, strProductName);
			if (lstLevelProInh == null)
				return lstProductIds;
			if (lstLevelProInh.Count == 0)
				return lstProductIds;

			List<int> lstInhProductIds = new List<int>();
			foreach (ProductInheritance MyProInh in lstLevelProInh)
			{
				lstInhProductIds.Add(MyProInh.InheritancedProductId);
			}

			// lstLevelProInh grows here while the separate list lstInhProductIds is enumerated, so
			// only the first-level ids start new chains.
			foreach (int iInhProductId in lstInhProductIds)
			{
				lstLevelProInh.AddRange(GetPredecessorProductInhForProduct(lstProInhToReview, iInhProductId));
			}

			foreach (ProductInheritance MyProInh in lstLevelProInh)
			{
				if (lstProductIds.Contains(MyProInh.ProductId))
					continue;

				lstProductIds.Add(MyProInh.ProductId);
			}

			return lstProductIds;
		}

		/// <summary>
		/// Reads only the first table. Each row must carry the FIL_ID, PRO_ID, FIL_NAME,
		/// FIL_HTTPPATH, FTY_TYPE, FIL_DESCRIPTION and PRO_NAME columns, or the indexer throws.
		/// </summary>
		private Dictionary<int, GalvatecFile> FillGalvatecFilesFromDS(DataSet dsGalvatecFiles)
		{
			Dictionary<int, GalvatecFile> dicGalvatecFiles = new Dictionary<int, GalvatecFile>();

			if (dsGalvatecFiles == null)
				return dicGalvatecFiles;
			if (dsGalvatecFiles.Tables.Count == 0)
				return dicGalvatecFiles;

			int iFileId = -1;
			int iProductId = -1;
			string strFileName = "";
			string strFileHTTPPath = "";
			string strFileType = "";
			string strFileDescription = "";
			string strProductName = "";

			foreach (DataRow dr in dsGalvatecFiles.Tables[0].Rows)
			{
				// The ids pass through ToString and Convert.ToInt32, so a DBNull value becomes an
				// empty string and throws a FormatException.
				iFileId = Convert.ToInt32(dr["FIL_ID"].ToString());
				iProductId = Convert.ToInt32(dr["PRO_ID"].ToString());
				strFileName = dr["FIL_NAME"].ToString();
				strFileHTTPPath = dr["FIL_HTTPPATH"].ToString();
				strFileType = dr["FTY_TYPE"].ToString();
				strFileDescription = dr["FIL_DESCRIPTION"].ToString();
				strProductName = dr["PRO_NAME"].ToString();

				GalvatecFile myGalvatecFile = new GalvatecFile(iFileId, iProductId, strFileName, strFileHTTPPath, strFileType, strFileDescription, strProductName);

				// Dictionary.Add throws on a repeated FIL_ID, so each file id must appear only
				// once in the result set.
				dicGalvatecFiles.Add(myGalvatecFile.FileId, myGalvatecFile);
			}
			return dicGalvatecFiles;
		}

		private string GetTaltaRioProductFilePath()
		{
			// If the assembly location cannot be found this becomes "\taltaRio.exe",
			// which the File.Exists checks then reject.
			return CurrentDllDirPath + @"\" + TaltaRioFileName;
		}

		/// <summary>
		/// Computed once from the download connection settings' HttpPath when the singleton is
		/// built, so later changes to those settings are not picked up.
		/// </summary>
		private string m_strHTTPFolderPathForUserFiles = zenraVio.Settings.ConnectionSettingsManager.Instance.HsbDownloadConnectionSettings.HttpPath + @"/galvatecCustomer/Files";
		/// <summary>
		/// The operation name is the first token of the helper's command line and selects what it
		/// does with the quoted paths that follow.
		/// </summary>
		private string m_strCopyFilesOperationName = "CopyFiles";
		private string m_strMoveFilesOperationName = "MoveFiles";
		private string m_strDeleteFilesOperationName = "DeleteFiles";
		#endregion
	}

	/// <summary>
	/// Ties a GalvatecFile to a user file id and to the ids of the users it belongs to.
	/// </summary>
	public class UserFile
	{
		private int m_iUserFileId = -1;
		private List<int> m_lstUserIds = new List<int>();
		private GalvatecFile m_galvatecFile = null;

		public UserFile(int iUserFileId,
									  int iUserId,
									  GalvatecFile galvatecFile)
		{
			m_iUserFileId = iUserFileId;

			if (m_lstUserIds == null)
				m_lstUserIds = new List<int>();

			// The single user id becomes the only entry of a fresh list.
			m_lstUserIds.Add(iUserId);

			m_galvatecFile = galvatecFile;
		}

		public UserFile(int iUserFileId,
									  List<int> lstUserIds,
									  GalvatecFile galvatecFile)
		{
			m_iUserFileId = iUserFileId;
			// The caller's list is kept as the same instance, so later changes on either side are
			// shared; null becomes an empty list.
			m_lstUserIds = lstUserIds;
			if (m_lstUserIds == null)
				m_lstUserIds = new List<int>();

			m_galvatecFile = galvatecFile;
		}

		#region Properties
		public int UserFileId
		{
			get { return m_iUserFileId; }
		}

		public List<int> UserIdsList
		{
			// Returns the live list, not a copy.
			get { return m_lstUserIds; }
		}

		public GalvatecFile GalvatecFile
		{
			get { return m_galvatecFile; }
		}
		#endregion
	}
}
