namespace norraNia
{
	using System.Collections;
	using System.IO;
	using System.Windows.Forms;
	using System.Collections.Generic;
	using System.Diagnostics;
	using zenraVio;
	using System.Xml.XPath;
	using Microsoft.Win32;
	using System.Linq;

	#region ENUMS
	/// <summary>
	/// Defines the setup operation
	/// </summary>
	public enum SetupOperation { Install, Repair, Uninstall, Unknown }

	/// <summary>
	/// great the modules file from either read FP files or FROM base installation files
	/// </summary>
	public enum ModulesReadMode { FromFP, FromBaseCode }
	#endregion

	/// <summary>
	/// defines the members a setup implementation provides
	/// </summary>
	public interface ISetupBase
	{
		/// <summary>
		/// Overwrite or create the Shortcuts if they already exist on the Desktop
		/// </summary>
		bool OverwriteCreateShorcuts { get; set; }

		///<summary>
		/// Overwrite the Hashtable; paths for the files that should be installed/repaired
		///</summary>
		///<param name = "htZipFilesToInstall"> the zip files to install htable (by ref)</param>
		///<param name = "lstAutoCadVersions" > the module path (empty atBatch Mode)</param >
		///<remarks >
		///syntax is : ( "BaseFiles.zip", Path.GetFullPath(@"../../BaseFiles.zip") );
		///if particular zip file requires a modified desitnation path, this should also be done here via SetDestinationDirectory() API
		///</remarks>
		bool FilterZipFilesToInstallAutomatically(ref Hashtable htZipFilesToInstall, List<string> lstAutoCadVersions);

		/// <summary>
		/// Overwrite the Hashtable; paths for the files that should be installed/repaired
		/// </summary>
		/// <param name = "htZipFilesToInstall" > the zip files to install htable (by ref)</param >
		/// <returns>true if successfull</returns>
		/// <remarks>
		/// the reason its here is to give greater flexibility to developer could decide upon what to 
		/// pre-set or add on top to this Hashtable to not disturb the base setup 
		/// should use other API for this purpose: SetRootZipsDirectory(string sPath) o AddZipFileToInstall(string, string)
		/// </remarks>
		bool FilterZipFilesToInstall(ref Hashtable htZipFilesToInstall);

        /// <summary>
        /// Implementers should use this method to configure any Setup object before installation process
        /// the reason its here is to give greater flexibility to developer could decide upon what to
        /// pre-set or add on top to this Hashtable to not disturb the base setup
        /// </summary>
        /// <returns>true|false indicates if successful</returns>
        /// <remarks>
        /// Used:
        /// - setup.SetRootZipsDirectory(@"c:\temp");			// set base directory to look for the zip files.
        /// - Base running .exe directory is current Dir for files!
        /// - setup.SetLogFile(@"c:\temp\Setup.Log.txt");		// create log file for setup operation
        /// - setup.StoreIniFiles();							// dump data of all ini variables
        /// - setup.SetShowQuestions(true);						// I want user input
        /// - setup.SetSkipZipFileUnZiping("Ini.zip", true);	// skip all INI files dut for update, make a copy before though
        /// - setup.AddZipFileToInstall("Ini.zip", @"c:/temp"); // add a new zip file for intallation or replace the path if it already exists.
        /// - string installDir = null;
        /// - if ((installDir = setup.GetDestinationDirectory("Ini.zip") as string) != null)	// get destination directory for this zip path
        ///		 Trace.WriteLine("Destination Dir = " + installDir);
        /// - setup.SetDestinationDirectory("Ini.zip", @"c:/temp/data"); // set the destination directory for a zip file to install
        /// </remarks>
        bool SettingsToInstall();

        /// <summary>
        /// Implementers should use this method to configure any Setup object before installation process
        /// the reason its here is to give greater flexibility to developer could decide upon what to
        /// pre-set or add on top to this Hashtable to not disturb the base setup
        /// </summary>
        /// <returns>true|false indicates if successful</returns>
        /// <remarks>
        /// Used:
        /// - setup.SetRootZipsDirectory(@"c:\temp");			// set base directory to look for the zip files.
        /// - Base running .exe directory is current Dir for files!
        /// - setup.SetLogFile(@"c:\temp\Setup.Log.txt");		// create log file for setup operation
        /// - setup.StoreIniFiles();							// dump data of all ini variables
        /// - setup.SetShowQuestions(true);						// I want user input
        /// - setup.SetSkipZipFileUnZiping("Ini.zip", true);	// skip all INI files dut for update, make a copy before though
        /// - setup.AddZipFileToInstall("Ini.zip", @"c:/temp"); // add a new zip file for intallation or replace the path if it already exists.
        /// - string installDir = null;
        /// - if ((installDir = setup.GetDestinationDirectory("Ini.zip") as string) != null)	// get destination directory for this zip path
        ///		 Trace.WriteLine("Destination Dir = " + installDir);
        /// - setup.SetDestinationDirectory("Ini.zip", @"c:/temp/data"); // set the destination directory for a zip file to install
        /// </remarks>
        bool SettingsToInstall(Dictionary<string, object> dicObjects);

        /// <summary>
        /// should be called to perform any operations before main "install" operation i.e. checking for some existing files/directory, if user cancelled 
        /// the setup or any custom logic
        /// </summary>
        bool PreInstallationOperations(Dictionary<string, object> dicObjects);

        /// <summary>
        /// should be called to perform any operations before main "install" operation i.e. checking for some existing files/directory, if use cancelled 
        /// the setup or any custom logic
        /// </summary>
        bool PreInstallationOperations();

        ///<summary>
        /// should be called for any operations to be performed after finishing "install" operation
        ///</summary>
        ///<param name="dicObjects"> data structure with additional details example: sCreateShortCut</param>
        bool PostInstallationOperations(Dictionary<string, object> dicObjects);

        ///<summary>
        /// should be called for any operations to be performed after finishing "install" operation
        ///</summary>
        bool PostInstallationOperations();

        /// <summary>
        /// should be called before repair operation
        /// </summary>
        /// <param name="dicObjects">data structure with additional details</param>
        bool PreRepairOperations(Dictionary<string, object> dicObjects);

        /// <summary>
        /// should be called before repair operation
        /// </summary>
        bool PreRepairOperations();

        ///<summary>
        /// should be called for any operations to be performed after finishing "repair" operation
        ///</summary>
        ///<param name="dicObjects"> data structure with additional details</param>
        bool PostRepairOperations(Dictionary<string, object> dicObjects);

        ///<summary>
        /// should be called for any operations to be performed after finishing "repair" operation
        ///</summary>
        bool PostRepairOperations();

        /// <summary>
        /// should be called for operations before Uninstall
        /// </summary>
        bool PreUninstallOperations();

        /// <summary>
        /// should be called for operations Post Uninstall
        /// like removing the installation directory, creating short cut and showing successful msg; 
        /// </summary>
        bool PostUninstallOperations();

        /// <summary>
        /// creates all desktop shortcuts 
        /// </summary>
        bool CreateShorcuts();

        /// <summary>
        /// deletes all desktop shortcuts 
        /// </summary>
        void DeleteShorcuts();
    }
}
