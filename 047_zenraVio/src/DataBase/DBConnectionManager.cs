using System;
using System.Data;
using System.Collections;
using System.IO;
using System.Net;
using System.Configuration;
using System.Windows.Forms;
using zenraVio.Settings;
using zenraVio.WebServices;

namespace zenraVio.DataBase
{
	/// <summary>
	/// Singleton class that encapsulates the logic to conect with the data bank accedbhsbdata.
	/// </summary>
	public class DBConnectionManager
	{
		/// <summary>
		/// Created eagerly with the type, so every caller shares one instance, and the private
		/// constructor below blocks any other.
		/// </summary>
		static private DBConnectionManager m_Instance = new DBConnectionManager();
		private DataBase m_eCurrentDataBase = DataBase.GalvatecAuthorize;
		/// <summary>
		/// Stays empty until SetDataBase is assigned, even though the enum already defaults.
		/// ExecuteQuery and ExecuteQueryDS send this field, while DataBaseName derives from the
		/// enum, so the two can differ.
		/// </summary>
		private string m_strCurrentDBName = "";
		private string m_strGalvatecUserFPDBName = "GalvatecUserFP.accdb";
		private string m_strTempGalvatecUserFPDBName = "TempGalvatecUserFP.accdb";
		private string m_strDBPwd = "<db-password>";

		private string m_strKeyOfTempEnvVarNameToUseTempGalvatecUserFPDB = "strTempEnvVarNameToUseTempGalvatecUserFPDB";
		private bool m_bIsGalvatecUserFPDBBeingUpdatedLocally = false;
		private bool m_bIsGalvatecAuthorizeDBBeingUpdatedLocally = false;

		private DBConnectionManager()
		{
		}

		#region props
		/// <summary>
		/// Props: singleton Property
		/// </summary>
		static public DBConnectionManager Instance
		{
			get
			{
				return m_Instance;
			}
		}
		/// <summary>
		/// Props: Returns the current data base
		/// </summary>
		public DataBase CurrentDataBase
		{
			get
			{
				return m_eCurrentDataBase;
			}
		}
		/// <summary>
		/// Props: Gets the current data base name.
		/// </summary>
		public string DataBaseName
		{
			get
			{
				// For example, DataBase.GalvatecAuthorize gives "GalvatecAuthorize.accdb".
				return m_eCurrentDataBase.ToString() + ".accdb";
			}
		}
		/// <summary>
		/// Props: Sets the current data base
		/// </summary>
		public DataBase SetDataBase
		{
			set
			{
				m_eCurrentDataBase = value;
				m_strCurrentDBName = m_eCurrentDataBase.ToString() + ".accdb";
			}
		}

		/// <summary>
		/// Props: Gets  or sets the variable m_bIsGalvatecUserFPDBBeingUpdatedLocally.
		/// </summary>
		public bool IsUserFPDBBeingUpdatedLocally
		{
			get
			{
				return m_bIsGalvatecUserFPDBBeingUpdatedLocally;
			}
			set
			{
				m_bIsGalvatecUserFPDBBeingUpdatedLocally = value;
			}
		}

		/// <summary>
		/// Props: Gets  or sets the variable m_bIsGalvatecAuthorizeDBBeingUpdatedLocally.
		/// </summary>
		public bool IsAuthorizeDBBeingUpdatedLocally
		{
			get
			{
				return m_bIsGalvatecAuthorizeDBBeingUpdatedLocally;
			}
			set
			{
				m_bIsGalvatecAuthorizeDBBeingUpdatedLocally = value;
			}
		}

		#endregion//props

		#region public methods
		/// <summary>
		/// Method: Returns true if the temp GalvatecUserFPDB must be used.
		/// If the variable of environment strTempEnvVarNameToUseTempGalvatecUserFPDB exists and <b>is true</b>, then we must use the temp
		/// GalvatecUserFPDB for testing purposes.
		/// </summary>
		/// <returns>true, if the temp GalvatecUserFPDB must be used; otherwise, false.</returns>
		public bool MustTempGalvatecUserFPDBBeUsed()
		{
			if (  ! ConfigurationSettings.AppSettings.HasKeys()  )
			{
				return false;
			}

			if (ConfigurationSettings.AppSettings.Count == 0)
			{
				return false;
			}

			// The app setting holds the name of an environment variable, not the flag. The
			// variable it names must hold the boolean.
			string strTempEnvVarNameToUseTempGalvatecUserFPDB = ConfigurationSettings.AppSettings.Get(m_strKeyOfTempEnvVarNameToUseTempGalvatecUserFPDB);
			if (  String.IsNullOrEmpty(strTempEnvVarNameToUseTempGalvatecUserFPDB)  )
			{
				return false;
			}

			if (  System.Environment.GetEnvironmentVariable(strTempEnvVarNameToUseTempGalvatecUserFPDB) == null  )
			{
				return false;
			}

			string strVarValue = System.Environment.GetEnvironmentVariable(strTempEnvVarNameToUseTempGalvatecUserFPDB);

			bool bVarValue = false;
			try
			{
				// Accepts "true" or "false" in any case, with surrounding spaces. Text such as "1"
				// or "yes" throws FormatException and counts as false.
				bVarValue = Convert.ToBoolean(strVarValue);
			}
			catch(Exception)
			{
				bVarValue = false;
			}

			return bVarValue;
		}

		/// <summary>
		/// Method: Executes the queryString and returns true if successfull.
		/// </summary>
		/// <param name="strQuery">the string that has the query</param>
		/// <param name="strReturnMsg">out parameter that returns a message that provides info about the query</param>
		/// <returns>true if succesfully executed; otherwise false</returns>
		public bool ExecuteQuery( string strQuery, ref string strReturnMsg )
		{
			strReturnMsg = "";
			try
			{
				string strStatus = "";
				if ( ValidationService.Instance.WebService != null )
				{
					strStatus = ValidationService.Instance.WebService.executeQuery(m_strCurrentDBName, m_strDBPwd, strQuery);
				}
				else
				{
					strReturnMsg = "Error: The Database could not be updated.\nThe validation web service is not available.";
					return false;
				}
			
				// The service signals failure by returning text that starts with "Status". Any
				// other text, empty included, counts as success. A null status throws here and is
				// reported through the catch.
				if ( strStatus.StartsWith( "Status" ) )
				{
					strReturnMsg = "Error: The Database could not be updated.\n" + strStatus;
					return false;
				}

				return true;
			}
			catch( Exception ex )
			{
				strReturnMsg = Utilities.GetExceptionMsg( ex );
				return false;
			}
		}

		/// <summary>
		/// Method: Executes the queryString and returns a DataSet with the results.
		/// </summary>
		/// <param name="strQuery">the string that has the query</param>
		/// <param name="strReturnMsg">out parameter that returns a message that provides info about the query</param>
		/// <returns>DataSet with the result</returns>
		public DataSet ExecuteQueryDS( string strQuery, ref string strReturnMsg )
		{
			strReturnMsg = "";
			try
			{
				DataSet ds = new DataSet( "Data" );
				// Without a web service this returns an empty DataSet named "Data" with no tables,
				// not null. Null is returned only when an exception is caught.
				if ( ValidationService.Instance.WebService != null )
				{
					ds = ValidationService.Instance.WebService.executeQueryDs(m_strCurrentDBName, m_strDBPwd, strQuery);
				}
				
				return ds;
			}
			catch( Exception ex )
			{
				strReturnMsg = Utilities.GetExceptionMsg( ex );
				return null;
			}
		}

		/// <summary>
		/// Method: Verifies if the GalvatecUserFPDataBeing being updated.
		/// If the galvatecDataBank database is being updated manually (table users or users user fingerprints data, etc)
		/// then the file wait.txt exists in the web services directory.
		/// </summary>
		/// <param name="strReturnMsg">message that identifies the file is being updated</param>
		/// <returns>true, if the database is being updated; otherwise, false</returns>
		public bool IsUserFPDBBeingUpdated( ref string strReturnMsg )
		{
			try
			{
				strReturnMsg = "";
				if ( ValidationService.Instance.WebService == null )
				{
					return false;
				}

				// The presence of wait.txt in the Data directory alone means an update is running.
				// Its content only adds detail to the message.
				if (  ! ValidationService.Instance.WebService.FileExists( "Data", "", "wait.txt" )  )
				{
					return false;
				}
			
				//download file
				WebClient Client = new WebClient();
				if ( Proxy.ProxyEnable )
				{
					Client.Proxy = Proxy.GetProxy();
				}
				Client.Credentials = new NetworkCredential(Build.getName(), Build.getBuild());
				string strUrl = ConnectionSettingsManager.Instance.HsbDataConnectionSettings.HttpPath + "/wait.txt";
				string strTempPath = Path.GetTempPath()  + "\\wait.txt";
				// Any earlier wait.txt in the temp folder is overwritten. If the download throws,
				// the outer catch returns false even though wait.txt exists.
				Client.DownloadFile(strUrl, strTempPath);

				//read data in file if possible
				string[] strAdministratorData = null;
				if (File.Exists(strTempPath))
				{
					StreamReader streamReader = null;
					try
					{
						streamReader = new StreamReader(strTempPath);
						string strFileContent = streamReader.ReadToEnd();
				
						if ( !(string.IsNullOrEmpty(strFileContent)) )
						{
							// Content is read as comma-separated fields. Only the first four are
							// shown, one per line. For example, "a,b,c" adds three lines.
							strAdministratorData = strFileContent.Split(',');
						}
					}
					finally
					{
						if( streamReader != null ) streamReader.Close();
					}
				}

				//database is being updated manually.
				//use administrator data to create return message
				strReturnMsg = strReturnMsg + "galvatecDataBank database is being updated manually.";

				//if there is administrator's data, add it to the message
				if ( strAdministratorData != null )
				{
					if ( strAdministratorData.Length > 0 )
					{
						try
						{
							strReturnMsg = strReturnMsg + "\n\nAdministrator data:\n\n";
							strReturnMsg = strReturnMsg + strAdministratorData[0] + "\n";
						
							if ( strAdministratorData.Length > 1 )
							{
								strReturnMsg = strReturnMsg + strAdministratorData[1] + "\n";
							}
							if ( strAdministratorData.Length > 2 )
							{
								strReturnMsg = strReturnMsg + strAdministratorData[2] + "\n";
							}
							if ( strAdministratorData.Length > 3 )
							{
								strReturnMsg = strReturnMsg + strAdministratorData[3];
							}
						}
						catch(Exception)
						{
							//if wrong file format, don't add to the return msg
							strReturnMsg = "";
						}
					}
				}

				// True whenever wait.txt exists, whether or not its content could be read.
				return true;
			}
			catch( Exception ex )
			{
				strReturnMsg = Utilities.GetExceptionMsg( ex );
				return false;
			}
		}

		/// <summary>
		/// Method: Get Files older than 7 days
		/// </summary>
		/// <param name="strDirectory">The directory.</param>
		/// <param name="strFiles">The list of files</param>
		/// <returns>List of File names which are older than 7 Days</returns>
		public ArrayList GetOldFiles( string strDirectory, string strFiles )
		{
			ArrayList aryResults = new ArrayList();
			// A null strFiles throws here, outside any catch. An empty string yields one empty
			// entry, which the loop skips.
			string[] strFileList = strFiles.Split(';');
			if ( strFileList == null )
			{
				return aryResults;
			}
			if ( strFileList.Length == 0 )
			{
				return aryResults;
			}

			if ( ValidationService.Instance.WebService == null )
			{
				return aryResults;
			}

			// The whole strFiles string is sent, so dates must match strFileList index by index,
			// empty entries included. A shorter array throws IndexOutOfRangeException to the
			// caller.
			DateTime[] dates = ValidationService.Instance.WebService.GetLastModifyDate(strDirectory, strFiles);
			if ( dates == null )
			{
				return aryResults;
			}
			if ( dates.Length == 0 )
			{
				return aryResults;
			}
			// Uses local time. If now is day 10 at 12:00, the cutoff is day 3 at 12:00, and only
			// files modified strictly before it are returned.
			DateTime dtEarlyestDate = DateTime.Now.Subtract(TimeSpan.FromDays(7));
			for ( int i = 0; i < strFileList.Length; i++ )
			{
				if ( strFileList[i].Length == 0 )
				{
					continue;
				}
				if ( dates[i] < dtEarlyestDate )
				{
					aryResults.Add(strFileList[i]);
				}
			}
			return aryResults;
		}
		#endregion//public methods
	}
}
