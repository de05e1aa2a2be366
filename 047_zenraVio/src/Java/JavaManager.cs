/*
 * Decides whether a JRE installer package is newer than the version the registry shows as
 * installed and, if so, runs it silently. The installed version comes from the subkey names under
 * the Java Runtime Environment key in HKLM, and the package version comes from MSIManager.
 * InstallJREIfLocalMachineIsNotUpdated is the public entry point that chains these checks and the
 * install.
 */
using System;
using System.IO;
using System.Diagnostics;
using Microsoft.Win32;
using System.Linq;
using zenraVio.Applications;
using zenraVio.MSI;

namespace zenraVio.Java
{
	#region JAVA MANAGER CLASS
	
	public class JavaManager
	{
		private static JavaManager m_Instance;

		#region JAVA MANAGER GETTERS AND SETTERS

		public static JavaManager Instance
		{
			get
			{
				return m_Instance;
			}
		}

		#endregion

		#region PRIVATE MEMBERS

		private string m_strJRECurrentVersionRegEntryName = "CurrentVersion";

		#endregion

		#region PRIVATE ONES

		// Constructors
		private JavaManager()
		{}

		#endregion

		static JavaManager()
		{
			m_Instance = new JavaManager();
		}

		#region PRIVATE METHODS

		/// <summary>
		/// Takes the highest version among the subkey names, turning underscores into dots first,
		/// so a name like 1.8.0_271 is parsed as 1.8.0.271. Names that fail to parse are skipped;
		/// null means the key is missing or no name parsed.
		/// </summary>
		private ProductVersion GetMajorVersionInstalledFromJREDirs()
		{
			string strJREKey = "SOFTWARE\\JavaSoft\\Java Runtime Environment\\";
			ProductVersion prodVerMajor = null;
			using( RegistryKey jreKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey( strJREKey ) )
			{
				if( jreKey == null )
					return null;
				
				string[] arstrSubKeysNames = jreKey.GetSubKeyNames();

				if( arstrSubKeysNames == null )
					return null;
				if( arstrSubKeysNames.Length == 0 )
					return null;

				foreach( string strActSubKeyName in arstrSubKeysNames )
				{
					ProductVersion prodVerAux = ProductVersion.GetProdVerFromStringVer( strActSubKeyName.Replace( "_", "." ) );
					if( prodVerAux == null )
						continue;

					if( prodVerMajor == null )
					{
						prodVerMajor = prodVerAux;
						continue;
					}

					if( ProductVersion.IsProductVersion1MajorToVersion2( prodVerAux, prodVerMajor ) )
						prodVerMajor = prodVerAux;
				}
				return prodVerMajor;
			}
		}

		private ProductVersion GetJREInstalledVersion()
		{
			string strJREKey = "SOFTWARE\\JavaSoft\\Java Runtime Environment\\";

			using( RegistryKey jreKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey( strJREKey ) )
			{
				if( jreKey == null )
					return null;

				object versionNameObj = jreKey.GetValue( m_strJRECurrentVersionRegEntryName );
				if( versionNameObj == null )
					return null;

				string versionName = versionNameObj.ToString();
				// A value with exactly one dot gets a third part, so 1.8 becomes 1.8.0 before
				// parsing.
				if( versionName.Count( c => c == '.' ) == 1 )
					versionName = versionName + ".0";

				try
				{
					ProductVersion prodVerJREInstalledVersion = ProductVersion.GetProdVerFromStringVer( versionName );

					return prodVerJREInstalledVersion;	
				}
				catch( Exception )
				{
					return null;			
				}
			}
		}

		private ProductVersion GetJREMsiFileVersion( string strJREMsiFilePath )
		{
			if( !File.Exists( strJREMsiFilePath ) )
				return null;

			ProductVersion prodVerJREMsiFileVersion = new ProductVersion();
			string strReturnMsg = "";

			prodVerJREMsiFileVersion = MSIManager.Instance.GetProductVersionFromJREMsiFile( strJREMsiFilePath,
				ref strReturnMsg );

			return prodVerJREMsiFileVersion;
		}

		/// <summary>
		/// True when the package file exists, its version can be read, and either no installed
		/// version is found or the package version compares as greater than the installed one.
		/// </summary>
		private bool IsJREMsiFileVersionMajorThanJREInstalledVersion( string strJREMsiFilePath )
		{
			if( !File.Exists( strJREMsiFilePath ) )
				return false;

			ProductVersion prodVerJREMsiFileVersion = GetJREMsiFileVersion( strJREMsiFilePath );
			if( prodVerJREMsiFileVersion == null )
				return false;

			ProductVersion prodVerJREInstalledVersion = GetMajorVersionInstalledFromJREDirs();
			if( prodVerJREInstalledVersion == null )
				return true;

			if( ProductVersion.IsProductVersion1MajorToVersion2( prodVerJREMsiFileVersion, prodVerJREInstalledVersion, true ) )
				return true;

			return false;
		}

		private bool InstallJRE( string strJREMsiFilePath )
		{
			if( !File.Exists( strJREMsiFilePath ) )
				return false;

			//WITHOUT USER INTERACTION >>
			ProcessStartInfo psInfo = new ProcessStartInfo( strJREMsiFilePath, "/quiet" );
			// With shell execute on, the .msi path opens through its registered handler with
			// /quiet as the argument. The call blocks until that process exits, and only exit code
			// 0 counts as success.
			psInfo.UseShellExecute = true;

			try
			{
				Process JavaInstallationProcess = new Process();
				JavaInstallationProcess.StartInfo = psInfo;
				JavaInstallationProcess.Start();
				JavaInstallationProcess.WaitForExit();

				if( JavaInstallationProcess.ExitCode == 0 )
					return true;
				
				return false;
			}
			catch (Exception ex)
			{
				string strReturnMsg = Utilities.GetExceptionMsg(ex);
				return false;
			}
		}

		#endregion

		#region PUBLIC ONES
		
		/// <summary>
		/// Returns true without installing whenever the package is not judged newer, which also
		/// covers a missing file or an unreadable package version; otherwise it returns the result
		/// of the install.
		/// </summary>
		public bool InstallJREIfLocalMachineIsNotUpdated( string strJREMsiFilePath )
		{
			if( !IsJREMsiFileVersionMajorThanJREInstalledVersion( strJREMsiFilePath ) )
				return true;

			bool blnJREInstallationOk = InstallJRE( strJREMsiFilePath );

			return blnJREInstallationOk;
		}

		#endregion
	}

	#endregion

}
