using System;
using System.IO;
using zenraVio.WebServices;

namespace zenraVio.DataBase
{
	/// <summary>
	/// Singleton class that encapsulates the logic to conect with the data bank galvatecUserFPData.
	/// </summary>
	public class GalvatecUserFPDBManager
	{
		static private GalvatecUserFPDBManager m_Instance = new GalvatecUserFPDBManager();
		private bool m_bOpenInReadMode;
		private string m_strGalvatecUserFPSQLiteDBFilePath = "";
		private SqLiteDBManager m_SqLiteDBManager;

		/// <summary>
		/// The constructor is public, so instances other than Instance can exist, and each caches
		/// its own SqLiteDBManager.
		/// </summary>
		public GalvatecUserFPDBManager()
		{
		}

		#region props
		/// <summary>
		/// Props: singleton Property
		/// </summary>
		static public GalvatecUserFPDBManager Instance
		{
			get
			{
				return m_Instance;
			}
		}
		/// <summary>
		/// Props: Returns the path of the SQLite GalvatecUserFP data base file.
		/// </summary>
		public string GalvatecUserFPSQLiteDBFilePath
		{
			get
			{
				return m_strGalvatecUserFPSQLiteDBFilePath;
			}
			set
			{
				m_strGalvatecUserFPSQLiteDBFilePath = value;
			}
		}

		/// <summary>
		/// Props: Gets the SqLiteDBManager.
		/// </summary>
		public SqLiteDBManager SqLiteDBManager
		{
			get
			{
				string strReturnMsg = "";
				// Always asks for write mode. That only matters if this call is the first to
				// create the manager.
				return GetSqLiteDBManager( false, ref strReturnMsg );
			}
		}

		#endregion//props

		#region private methods
		/// <summary>
		/// Method: Gets the SqLiteDBInfo of the SQLite GalvatecUserFP data base file.
		/// </summary>
		/// <param name="bOpenInReadMode">The value of the variable that specifies to open the LocalDB connection in read mode.</param>
		/// <returns>The SqLiteDBInfo, or null if the data base file does not exist.</returns>
		private SqLiteDBInfo GetSqLiteDBInfo( bool bOpenInReadMode )
		{
			// File.Exists is false for an empty or null path, so with the default path this always
			// returns null.
			if (  ! File.Exists( GalvatecUserFPSQLiteDBFilePath )  )
			{
				return null;
			}

			SqLiteDBInfo SqLiteDBInfo;
			SqLiteDBInfo = new SqLiteDBInfo( GalvatecUserFPSQLiteDBFilePath, bOpenInReadMode );
			
			return SqLiteDBInfo;
		}
		#endregion//private methods

		#region public methods

		/// <summary>
		/// Method: Gets the SqLiteDBManager object.
		/// </summary>
		/// <param name="strGalvatecUserFPSQLiteDBFilePath">The file path of the local database associated with the SqLiteDBManager.</param>
		/// <param name="bOpenInReadMode">The value of the variable that specifies to open the LocalDB connection in read mode.</param>
		/// <param name="strReturnMsg">Parameter that returns an error message.</param>
		/// <returns></returns>
		public SqLiteDBManager GetSqLiteDBManager( string strGalvatecUserFPSQLiteDBFilePath, bool bOpenInReadMode, ref string strReturnMsg )
		{
			// The path and mode are stored even when a manager is already cached. The cached one
			// is then returned with its original path and mode.
			m_strGalvatecUserFPSQLiteDBFilePath = strGalvatecUserFPSQLiteDBFilePath;
			m_bOpenInReadMode = bOpenInReadMode;
			return GetSqLiteDBManager( bOpenInReadMode, ref strReturnMsg );
		}

		/// <summary>
		/// Method: Gets the SqLiteDBManager object.
		/// </summary>
		/// <param name="bOpenInReadMode">The value of the variable that specifies to open the LocalDB connection in read mode.</param>
		/// <param name="strReturnMsg">Parameter that returns an error message.</param>
		/// <returns></returns>
		public SqLiteDBManager GetSqLiteDBManager( bool bOpenInReadMode, ref string strReturnMsg )
		{
			strReturnMsg = "";

			//if already instanciated, return it
			if ( m_SqLiteDBManager != null )
			{
				return m_SqLiteDBManager;
			}

			//get SqlLiteDBInfo. if null, return null
			SqLiteDBInfo SqLiteDBInfo = this.GetSqLiteDBInfo( bOpenInReadMode );
			if ( SqLiteDBInfo == null )
			{
				strReturnMsg = Translator.TM( "|The SqlLiteDBInfo not be gotten.|" );
				return null;
			}

			//get DBManager
			m_SqLiteDBManager = new SqLiteDBManager( SqLiteDBInfo );
			return m_SqLiteDBManager;
		}


		/// <summary>
		/// Method: Closes the local SQLite connection if it is open.
		/// </summary>
		public void CloseLocalDBConnection()
		{
			string strReturnMsg = "";
			// If no manager exists yet and the file is present, this call creates one in write
			// mode only to find no open connection.
			SqLiteDBManager SqLiteDBManager = this.GetSqLiteDBManager( false, ref strReturnMsg );
			if ( SqLiteDBManager == null )
			{
				return;
			}

			if ( SqLiteDBManager.SqLiteDBInfoAssociated == null )
			{
				return;
			}
			
			if ( SqLiteDBManager.SqLiteDBInfoAssociated.SQLiteConnectionAssociated == null )
			{
				return;
			}

			try
			{
				// A close failure is shown to the user as a warning and not rethrown. The manager
				// stays cached either way.
				SqLiteDBManager.SqLiteDBInfoAssociated.CloseSqlLiteConnection();
			}
			catch(Exception ex)
			{
				MessageManager.ShowMessage(System.Windows.Forms.Application.ProductName, messageType.Warning, "|The Local GalvatecUserFPDBManager Data Base could not be closed.|" + "\n\n" + Utilities.GetExceptionMsg(ex) );
			}
		}

		#endregion//public methods
	}
}
