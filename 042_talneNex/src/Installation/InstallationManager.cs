/*
 * Installs downloaded update zip files for a customer product and records the date each one was
 * installed. A single shared instance, built in the static constructor, holds the only shared
 * state: the processes to close around the license manager directory. SetProcessDataToClose fills
 * that state, the NetAC folder deletion during install receives it, and
 * TriggerLicenseManagerIfNeeded reads it afterwards to restart the manager. There are two install
 * paths. One takes a hashtable of DownloadedFile entries plus UI callbacks and runs levels 1 to 10
 * in order through InstallDownloadedFile. The other takes a FileInfo-to-ZipWebFile dictionary and
 * an InstallationData object. In both paths the files of one batch unzip in parallel, and the
 * talneNex product zip is unzipped to a temp folder and then copied, not unzipped in place.
 */
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace talneNex.Installation
{


    using calvaTra.Settings;


    using zenraVio;
    using zenraVio.Applications;
    using zenraVio.Collections;
    using zenraVio.DataBase;
    using zenraVio.Diagnostics;
    using zenraVio.Updating;

    using evmeDex;

    using System;
    using zenraVio.Packing;

    using System.Collections;

    using System.Collections.Concurrent;
    using System.Windows.Forms;
    using System.Net.Http;

    public class InstallationManager
    {
        /// <summary>
        /// Set once by the static constructor, so Instance returns the same object for the life of
        /// the process.
        /// </summary>
        private static InstallationManager m_Instance;
        public static InstallationManager Instance
        {
            get
            {
                return m_Instance;
            }
        }

        /// <summary>
        /// Starts as an empty ProcessesDataToClose and only this class replaces it, in
        /// SetProcessDataToClose. InstallDownloadedFile hands it to the NetAC folder deletion, and
        /// TriggerLicenseManagerIfNeeded reads its ProcessesClosed, so SetProcessDataToClose has to
        /// run before either for them to see the NetAC directory.
        /// </summary>
        public ProcessesDataToClose ProcessDataToCloseAssociated
        {
            get;
            private set;
        } = new ProcessesDataToClose();
        /// <summary>
        /// Private so that Instance is the only way to reach this class.
        /// </summary>
        private InstallationManager()
        {
        }

        /// <summary>
        /// The runtime runs a static constructor once, before the first access to Instance, so the
        /// singleton exists before any caller can read it.
        /// </summary>
        static InstallationManager()
        {
            m_Instance = new InstallationManager();
        }

        /// <summary>
        /// Returns the install path and the NetAC directory name joined with a backslash, e.g.
        /// InstallPath C:\P and directory name N give C:\P\N. A null cpsv yields an empty string,
        /// which Directory.Exists and File.Exists report as absent.
        /// </summary>
        private string GetNetACDirPath(CPSubVersion cpsv)
        {
            if (cpsv == null) return "";

            return cpsv.InstallPath + @"\" + ProductManager.Instance.NetACDirectoryName;
        }

        /// <summary>
        /// Installs the talneNex product zip through a temp folder. The steps run in this order:
        /// validate, show the Unzipping status, close the local DB connection, rename the current
        /// files, clear and recreate the temp folder, unzip into it, copy it over the install path,
        /// then delete it again. Only the three validation failures fill strReturnMsg; later
        /// failures are reported through showMsgDel and a false return.
        /// </summary>
        private bool UnzipUpdaterZipFile(string strZipFilePath,
                CustomerProduct cpTalneNex, CPSubVersion cpsv,
                ShowMessageDelegate showMsgDel, Action<string, string, Color> setZipFileStatus,
                ref string strReturnMsg)
        {
            // Cleared first, so a caller reusing the variable never sees text from an earlier
            // call.
            strReturnMsg = "";
            string strMsg = "";
            string strCopyMsg = "";

            if (!File.Exists(strZipFilePath))
            {
                strReturnMsg = string.Format(Translator.TM("|The zip file {0} is not found.|"), strZipFilePath);

                return false;
            }

            FileInfo fi = new FileInfo(strZipFilePath);

            if (cpTalneNex == null ||
                cpsv == null)
            {
                strReturnMsg = string.Format(Translator.TM("|There is no information to unzip the {0}.|"), ProductManager.Instance.TalneNexProductDisplayName);

                return false;
            }

            if (showMsgDel == null ||
                setZipFileStatus == null)
            {
                strReturnMsg = string.Format(Translator.TM("|There is no any method to display information related to the process to unzip the {0}.|"), ProductManager.Instance.TalneNexProductDisplayName);

                return false;
            }

            // The enum name is wrapped in pipes to form the lookup key for Translator.TM, e.g.
            // Unzipping becomes "|Unzipping|".
            string strStatus = Translator.TM("|" + FileUpdatingStatus.Unzipping.ToString() + "|");
            setZipFileStatus(fi.Name, strStatus, Color.YellowGreen);

            // Closed before any file under the install path is renamed or overwritten.
            GalvatecUserFPDBManager.Instance.CloseLocalDBConnection();

            // A false result from the rename step ends the method before anything is unzipped,
            // with strReturnMsg still empty.
            if (!talneNex.Utilities.RenameTalneNexFilesWithDelExtension(cpsv)) return false;

            // Path.GetTempPath ends with a separator, so this gives <temp>\lordaLio\<product
            // name>. The other UnzipUpdaterZipFile overload uses the same folder.
            string strTempDir = Path.GetTempPath() + @"lordaLio\" + ProductManager.Instance.TalneNexProductName;

            bool bDeleted = false;

            // A leftover folder is removed so the copy below only carries this zip's contents. The
            // loop exits only after a deletion that throws nothing, and each failed try shows the
            // close-your-files message before trying again.
            if (Directory.Exists(strTempDir))
            {
                bDeleted = false;
                do
                {
                    try
                    {
                        Utilities.DeleteDirectoryWithNotifications(strTempDir, DeleteFileMode.ForceToDeleteFileInAnyCase);

                        bDeleted = true;
                    }
                    catch (Exception)
                    {
                        strMsg = string.Format(Translator.TM("|Please close all of the files below this folder: {0} in order to update.{1}Click Ok after you close the files.|"), strTempDir, "\n\n");
                        showMsgDel(Application.ProductName, messageType.Information, strMsg);
                    }
                }
                while (!bDeleted);
            }
            // Recreated empty, whether or not a folder existed before.
            Directory.CreateDirectory(strTempDir);
            bool bUnzipped = false;

            DirectoryInfo dirInfoTempDir = null;

            // An exception here is shown through showMsgDel and not rethrown. bUnzipped then stays
            // false, so the method returns false whatever the copy step does.
            try
            {
                bUnzipped = ZipManager.Instance.UnzipFile(fi.FullName, strTempDir);

                dirInfoTempDir = new DirectoryInfo(strTempDir);
            }
            catch (Exception ex)
            {
                strMsg = Utilities.GetExceptionMsg(ex);
                showMsgDel(Application.ProductName, messageType.Error, strMsg);
            }

            // Created when missing, so the copy target exists even on a first install.
            if (!Directory.Exists(cpsv.InstallPath))
            {
                Directory.CreateDirectory(cpsv.InstallPath);
            }

            DirectoryInfo dirInfoInstallPath = new DirectoryInfo(cpsv.InstallPath);

            strMsg = "";
            strCopyMsg = "";

            // A failed copy shows the collected copy messages and turns the result to false, even
            // when the unzip itself succeeded.
            if (!Utilities.CopyDirectory2(dirInfoTempDir, dirInfoInstallPath, ref strCopyMsg))
            {
                strMsg = Translator.TM("|talneNex failed to be installed.|\n\n") + strCopyMsg;
                showMsgDel(Application.ProductName, messageType.Warning, strMsg);

                bUnzipped = false;
            }

            // The temp folder is removed after every attempt, successful or not, with the same
            // wait-and-retry loop as before the unzip.
            bDeleted = false;
            do
            {
                try
                {
                    Utilities.DeleteDirectoryWithNotifications(strTempDir, DeleteFileMode.ForceToDeleteFileInAnyCase);

                    bDeleted = true;
                }
                catch (Exception)
                {
                    strMsg = string.Format(Translator.TM("|Please close all of the files below this folder: {0} in order to update.{1}Click Ok after you close the files.|"), strTempDir, "\n\n");
                    showMsgDel(Application.ProductName, messageType.Information, strMsg);
                }
            }
            while (!bDeleted);

            // True only when both the unzip and the copy succeeded.
            return bUnzipped;
        }

        /// <summary>
        /// Replaces ProcessDataToCloseAssociated with a map from the license manager executable
        /// name to the directories it should be closed in. The set holds the NetAC path only when
        /// that folder exists and is otherwise empty. Returns false only for a null cpsv.
        /// </summary>
        public bool SetProcessDataToClose(CPSubVersion cpsv)
        {
            if (cpsv == null) return false;

            Dictionary<string, HashSet<string>> dicProcessesRunningOnCertainDirectories = new Dictionary<string, HashSet<string>>();
            HashSet<string> dirNamesToConsider = new HashSet<string>();

            string strNetACDirPath = GetNetACDirPath(cpsv);
            if (Directory.Exists(strNetACDirPath))
            {
                dirNamesToConsider.Add(strNetACDirPath);
            }
            // The dictionary is new here, so this single Add cannot meet a duplicate key.
            dicProcessesRunningOnCertainDirectories.Add(ProductSettingsManager.Instance.CysaRelManagerExeName, dirNamesToConsider);

            this.ProcessDataToCloseAssociated = new ProcessesDataToClose { ProcessesRunningOnSpecificDirectories = dicProcessesRunningOnCertainDirectories };

            return true;
        }

        /// <summary>
        /// Restarts the license manager only when its executable name is listed in ProcessesClosed.
        /// Null arguments, a missing ProcessesClosed list or a missing executable all end the
        /// method without a notification.
        /// </summary>
        public void TriggerLicenseManagerIfNeeded(CPSubVersion cpsv, SetStringDelegate showNotificationDel)
        {
            if (cpsv == null || showNotificationDel == null)
            {
                return;
            }

            if (this.ProcessDataToCloseAssociated == null || this.ProcessDataToCloseAssociated.ProcessesClosed == null ||
                !this.ProcessDataToCloseAssociated.ProcessesClosed.Contains(ProductSettingsManager.Instance.CysaRelManagerExeName))
            {
                return;
            }

            // For example InstallPath C:\P, NetAC folder N and executable E give C:\P\N\E.
            string strProcessToTrigger = GetNetACDirPath(cpsv) + @"\" + ProductSettingsManager.Instance.CysaRelManagerExeName;

            if (File.Exists(strProcessToTrigger))
            {
                showNotificationDel(string.Format(Translator.TM("|The '{0}' license manager application was triggered again after updating.|"), strProcessToTrigger));
                // After the start, the calling thread is held for one second before the method
                // returns.
                Process.Start(strProcessToTrigger);
                System.Threading.Thread.Sleep(1000);
            }
        }

        /// <summary>
        /// Installs one downloaded zip described by zfid and returns whether it was unzipped. The
        /// talneNex product zip is backed up and goes through UnzipUpdaterZipFile. Any other zip
        /// gets its destination and type from talneNex.Utilities; product modules are backed up and
        /// possibly cleared, then the zip is unzipped in place. After that the method installs the
        /// zip's contained files, handles the system zip, stores an install date by zip type and
        /// sets the final status. strTempDirPathToPrepareDirsToBackup travels by ref through the
        /// backup calls so a temp folder chosen by one call can be reused and later deleted by the
        /// caller.
        /// </summary>
        internal bool InstallDownloadedFile(ZipFileInstallationData zfid, ref string strTempDirPathToPrepareDirsToBackup)
        {
            if (zfid == null ||
                !zfid.IsDataValid())
            {
                return false;
            }

            if (!File.Exists(zfid.DownloadedFileAssociated.LocalFilePath))
            {
                return false;
            }

            FileInfo fi = new FileInfo(zfid.DownloadedFileAssociated.LocalFilePath);

            zfid.ShowStatusMsgDel(Translator.TM("|Installing| ") + fi.Name);

            // Only the two unzip calls change this flag. It stays true when the destination lookup
            // returns an empty path and no unzip runs.
            bool bIsInstalled = true;
            ZipType zipType = ZipType.Unknown;
            string destinyPath = "";

            // Convert.ToDateTime of null gives DateTime.MinValue, the value kept when there is no
            // ZipFile. Otherwise the date is the zip's ModifiedDate plus 24 hours, e.g. 10:00 on
            // day 1 becomes 10:00 on day 2, and it is capped at the current time further down.
            DateTime dtModifiedDate = Convert.ToDateTime(null);
            if (zfid.ZipFileAssociated != null)
            {
                dtModifiedDate = zfid.ZipFileAssociated.ModifiedDate.AddHours(24);
            }

            string strReturnMsg = "";
            string strStatus = "";

            string strMsg = "";

            const string GARVINIX = "GARVINIX";

            // An exact, case-sensitive comparison; any other spelling of the name takes the else
            // branch.
            if (zfid.CustomerProductAssociated.Name == @"talneNex")
            {
                // Fixed to Product so the dates below are stored per module.
                zipType = ZipType.Product;

                //IMPORTANT!!!
                //It is necessary to back up certain folders of the product for certain zip files
                //otherwise the installation could not find the files to replace if something goes wrong
                talneNex.Utilities.BackupProductModuleFolderAsZipFile(zfid.CustomerProductAssociated, zfid.CPSubVersionAssociated,
                                                ProductUpdatesManager.Instance.GetFileNameWithoutGalvatecPrefixAndExt(fi.Name), zipType,
                                                ZipFileTypeList.UNKNOWN, ref strTempDirPathToPrepareDirsToBackup, false);

                destinyPath = zfid.CPSubVersionAssociated.InstallPath;
                bIsInstalled = UnzipUpdaterZipFile(fi.FullName, zfid.CustomerProductAssociated, zfid.CPSubVersionAssociated,
                                                    zfid.ShowMsgDel, zfid.SetZipFileStatus,
                                                    ref strReturnMsg);
            }
            else
            {
                // The helper also sets zipType through its ref argument, and that type drives both
                // the backup and the date recording below. An empty path skips the unzip entirely.
                destinyPath = talneNex.Utilities.GetDestinyPathForZipFile(zfid.CustomerProductAssociated, zfid.CPSubVersionAssociated, fi, ref zipType);

                if (destinyPath.Length > 0)
                {
                    // Only product zips are backed up here, and only they can have their module
                    // folder cleared.
                    if (zipType == ZipType.Product)
                    {
                        talneNex.Utilities.BackupProductModuleFolderAsZipFile(zfid.CustomerProductAssociated, zfid.CPSubVersionAssociated,
                                                        ProductUpdatesManager.Instance.GetFileNameWithoutGalvatecPrefixAndExt(fi.Name), zipType,
                                                        ZipFileTypeList.UNKNOWN, ref strTempDirPathToPrepareDirsToBackup, false);

                        // The old module folder is cleared before unzipping when the install mode
                        // is DeleteFolders or when this zip must replace all of its content.
                        if ((TalneNexSettings.Instance.InstallModeAssociated == InstallMode.DeleteFolders) ||
                            (talneNex.Utilities.IsNecessaryThatAllZipFileContentBeReplaced(fi.Name)))
                        {
                            // The null-conditional passes null as the install path when there is
                            // no sub-version, leaving the helper to handle it.
                            string strModulePath = ProductUpdatesManager.Instance.GetPathOfLastFolderForGalvatecProductZipFile(zfid.CPSubVersionAssociated?.InstallPath, fi);
                            if (Directory.Exists(strModulePath))
                            {
                                // Help zips lose only the files at the top level of the module
                                // folder. NetAC zips delete the folder and pass
                                // ProcessDataToCloseAssociated along. Any other zip deletes the
                                // whole folder. A failure shows the close-your-files message and
                                // the loop tries again until one pass throws nothing.
                                bool bDeleted = false;
                                do
                                {
                                    try
                                    {
                                        if(ZipFileManager.IsHelpZipFile(fi.Name))
                                        {
                                            Utilities.DeleteFilesInFirstLevelOfDir(strModulePath, DeleteFileMode.ForceToDeleteFileInAnyCase, false);
                                        } else if (ZipFileManager.IsNetACZipFile(fi.Name))
                                        {
                                            Utilities.DeleteDirectoryWithNotifications(strModulePath, DeleteFileMode.ForceToDeleteFileInAnyCase, ProcessDataToCloseAssociated);
                                        }
                                        else
                                        {
                                            Utilities.DeleteDirectoryWithNotifications(strModulePath, DeleteFileMode.ForceToDeleteFileInAnyCase);
                                        }

                                        bDeleted = true;
                                    }
                                    catch (Exception)
                                    {
                                        strMsg = string.Format(Translator.TM("|Please close all of the files below this folder: {0} in order to update.{1}Click Ok after you close the files.|"), strModulePath, "\n\n");
                                        zfid.ShowMsgDel(Application.ProductName, messageType.Information, strMsg);
                                    }
                                }
                                while (!bDeleted);
                            }
                        }
                    }

                    // Shown before the direct unzip; the talneNex branch sets its own status
                    // inside UnzipUpdaterZipFile.
                    strStatus = Translator.TM("|" + FileUpdatingStatus.Unzipping.ToString() + "|");
                    zfid.SetZipFileStatus(fi.Name, strStatus, Color.YellowGreen);

                    bIsInstalled = ZipManager.Instance.UnzipFile(fi.FullName, destinyPath);
                }
            }

            // A failed unzip returns before contained files are installed and before any date or
            // status is recorded.
            if (!bIsInstalled)
            {
                return false;
            }

            // The files to install sit under an internal folder, whose name is taken from the zip
            // name, below the destination. A message from that install is shown after a blank
            // notification line.
            if (GALVATECUserFPLocal.Instance.ZipFileIncludesFilesToInstall(fi.Name))
            {
                string strDirToInstallFiles = destinyPath + @"\" + ZipFileManager.GetInternalDirPathFromGalvatecZipFileName(fi.Name);
                strReturnMsg = "";
                talneNex.Utilities.InstallFilesFromDirectory(strDirToInstallFiles, ref strReturnMsg);

                if (strReturnMsg.Trim().Length > 0)
                {
                    zfid.ShowNotificationDel("");
                    zfid.ShowNotificationDel(strReturnMsg);
                }
            }

            // Both tests upper-case with the invariant culture, so the system zip name matches
            // whatever case the file has on disk.
            string strProductName = zfid.CustomerProductAssociated.Name;

            // Only the start of the name is checked, so this is true when the product name does
            // not begin with GARVINIX.
            if ((!strProductName.ToUpper(CultureInfo.InvariantCulture).StartsWith(GARVINIX)) &&
                (fi.Name.ToUpper(CultureInfo.InvariantCulture) == @"GALVATEC_SYSTEM.ZIP"))
            {
                //Server installation only
                talneNex.Utilities.CopyFilesOfSystemToAutodeskShared(zfid.CPSubVersionAssociated.InstallPath);

                // The blank notification before each message separates the entries in the
                // notification area.
                zfid.ShowNotificationDel("");
                zfid.ShowNotificationDel(Translator.TM("|Registering DLLs and OCXs:|"));

                // Starts empty and is filled through the ref argument. Each result string is shown
                // only when the repair call returns true.
                string[] strResults = new string[0];
                if (gartaNix.Diagnostics.RepairGarviNix(zfid.CPSubVersionAssociated.InstallPath, ref strResults))
                {
                    foreach (string strRegistrationResult in strResults)
                    {
                        zfid.ShowNotificationDel("");
                        zfid.ShowNotificationDel(strRegistrationResult);
                    }
                }
                else
                {
                    zfid.ShowNotificationDel("");
                    zfid.ShowNotificationDel(Translator.TM("|DLLs and OCXs could not be registered.|"));
                }
            }

            zfid.ShowNotificationDel(string.Format(Translator.TM("- |Component successfully unzipped: '{0}' to: '{1}'|"), fi.Name, destinyPath));

            strStatus = Translator.TM("|" + FileUpdatingStatus.Unzipped.ToString() + "|");
            zfid.SetZipFileStatus(fi.Name, strStatus, Color.YellowGreen);

            // Stops a ModifiedDate less than a day old from storing a date that lies in the
            // future.
            if (dtModifiedDate > DateTime.Now)
            {
                dtModifiedDate = DateTime.Now;
            }

            //Setting modifiedDate
            if (zipType == ZipType.Product)
            {
                // Web updates with a connection look modules up from the WebProduct, and local
                // server products from the LocalServerProduct. Any other case returns true at
                // once, which skips the Installed status and the last-updating date at the end.
                Hashtable htModules = new Hashtable();

                if (zfid.WebProductUpdate && InternetConnectedState.IsConnected(true, false) && zfid.ProductAssociated is WebProduct pr)
                {
                    htModules = ProductManager.Instance.GetModulesForZipFromWebProducts(pr, fi.Name);
                } else if (zfid.ProductAssociated is LocalServerProduct pp)
                {
                    htModules = ProductManager.Instance.GetModulesForZipFromLocalServerProduct(pp, fi.Name);
                }
                else
                {
                    return true;
                }

                // Iterates over a copy of the table made with new Hashtable, not the returned
                // table itself. Null module entries are skipped.
                foreach (Module objModule in new Hashtable(htModules).Values)
                {
                    if (objModule != null)
                    {
                        // With no customer product XML files, the date is written through
                        // GalvatecIO as a string; otherwise it is stored on the customer product
                        // object for this sub-version.
                        if (!ProductManager.Instance.ExistCustomerProductsXmlFiles())
                        {
                            GalvatecIO.SetZipFileDateForProductModule(zfid.CustomerProductAssociated.Name,
                                                                    objModule.Name, fi.Name, DateManager.GetStringFromDate(dtModifiedDate), false);
                        }
                        else
                        {
                            zfid.CustomerProductAssociated.SetZipFileDateForModule(zfid.CPSubVersionAssociated,
                                                            objModule, fi.Name, dtModifiedDate);
                        }
                    }
                }
            }
            else if (zipType == ZipType.CompanyFile)
            {
                // Company, customer, TSL and EPlan zips store a single date for the file name
                // instead of one per module.
                zfid.CustomerProductAssociated.SetCompanyZipFileDate(zfid.CPSubVersionAssociated,
                                                                fi.Name, dtModifiedDate);
            }
            else if (zipType == ZipType.CustomerFile)
            {
                if (!ProductManager.Instance.ExistCustomerProductsXmlFiles())
                {
                    GalvatecIO.SetCustomerZipFileDateForProduct(zfid.CustomerProductAssociated.Name,
                                                            fi.Name, DateManager.GetStringFromDate(dtModifiedDate), false);
                }
                else
                {
                    zfid.CustomerProductAssociated.SetCustomerZipFileDate(zfid.CPSubVersionAssociated,
                                                        fi.Name, dtModifiedDate);
                }
            }
            else if (zipType == ZipType.TslFile)
            {
                zfid.CustomerProductAssociated.SetTslZipFileDate(zfid.CPSubVersionAssociated,
                                                        fi.Name, dtModifiedDate);
            }
            else if (zipType == ZipType.EPlan)
            {
                zfid.CustomerProductAssociated.SetCustomZipFileDate(zfid.CPSubVersionAssociated,
                                                        fi.Name, dtModifiedDate);
            }

            // Every non-product zip type is also copied to the files directory for its type;
            // product zips are not.
            if (zipType != ZipType.Product)
            {
                talneNex.Utilities.CopyZipFileToFilesDirectory(zfid.CPSubVersionAssociated, zipType, fi);
            }

            strStatus = Translator.TM("|" + FileUpdatingStatus.Installed.ToString() + "|");
            // The date shown is ToLongDateString of the capped date, so its format follows the
            // current culture.
            zfid.SetZipFileLastUpdatingDateInPC(fi.Name, dtModifiedDate.ToLongDateString(), Color.Blue);
            zfid.SetZipFileStatus(fi.Name, strStatus, Color.Blue);

            return true;
        }

        /// <summary>
        /// Runs InstallDownloadedFile for every DownloadedFile in the table on up to ProcessorCount
        /// threads and returns false if any file failed or threw. It returns false before doing
        /// anything when the table is empty or when data, the ZipFile lookup, the status bar
        /// callback or performStep is missing. The SQLite connection is kept open for the whole
        /// batch and closed in finally.
        /// </summary>
        private bool InstallFilesInParallel(System.Collections.Hashtable htDownloadedFiles, DataToInstallDownloadFiles data, bool bIsWebProductUpdate,
                                                    Func<string, ZipFile> getZipFileFromZipFileName,
                                                    Action<string> showInStatusBar, Action<string> notify,
                                                    ShowMessageDelegate showMsgDel, Action<string, string, Color> setZipFileStatus,
                                                    Action<string, string, Color> setZipFileLastUpdatingDateInPC,
                                                    Action performStep)
        {
            if (htDownloadedFiles == null || htDownloadedFiles.Count == 0 || data == null) return false;

            if (getZipFileFromZipFileName == null ||
                showInStatusBar == null ||
                performStep == null)
            {
                return false;
            }

            bool bResult = true;
            // Shared by all iterations through InstallDownloadedFile's ref argument; whatever path
            // it holds at the end is deleted in finally.
            string strTempDirPathToPrepareDirsToBackup = "";
            try
            {
                // Kept open across the parallel installs and reset and closed in finally, even
                // when an exception escapes Parallel.ForEach.
                GalvatecUserFPDBManager.Instance.SqLiteDBManager.MaintainDBConnectionOpen = true;

                System.Threading.Tasks.Parallel.ForEach(htDownloadedFiles.Values.Cast<DownloadedFile>().ToList(), new ParallelOptions { MaxDegreeOfParallelism = Environment.ProcessorCount }, df =>
                {
                // bResult is shared by every iteration and is only ever set to false, so any
                // failed file makes the method return false.
                    try
                    {
                        // This return ends only this file's lambda and comes before performStep,
                        // so missing files and files without a ZipFile do not advance the progress
                        // and do not change bResult.
                        if (df == null || !System.IO.File.Exists(df.LocalFilePath)) return;

                        ZipFile zipFile = getZipFileFromZipFileName(df.FileName);
                        if (zipFile == null) return;

                        // Each file gets its own installation data. The product, sub-version and
                        // callbacks are the same for all files; only the downloaded file and its
                        // ZipFile differ.
                        ZipFileInstallationData zfid = new ZipFileInstallationData()
                        {
                            ProductAssociated = data.ProductAssociated,
                            CustomerProductAssociated = data.CustomerProductAssociated,
                            CPSubVersionAssociated = data.GetCPSubVersion,
                            DownloadedFileAssociated = df,
                            ZipFileAssociated = zipFile,
                            WebProductUpdate = bIsWebProductUpdate,
                            ShowStatusMsgDel = showInStatusBar,
                            ShowNotificationDel = notify,
                            ShowMsgDel = showMsgDel,
                            SetZipFileStatus = setZipFileStatus,
                            SetZipFileLastUpdatingDateInPC = setZipFileLastUpdatingDateInPC
                        };

                        if (!Instance.InstallDownloadedFile(zfid, ref strTempDirPathToPrepareDirsToBackup))
                        {
                            bResult = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        string exeMsg = Utilities.GetExceptionMsg(ex);
                        MessageManager.ShowMessage(Application.ProductName, messageType.Error, exeMsg);
                        bResult = false;
                    }

                    performStep();
                });
            }
            finally
            {
                GalvatecUserFPDBManager.Instance.SqLiteDBManager.MaintainDBConnectionOpen = false;
                GalvatecUserFPDBManager.Instance.SqLiteDBManager.CloseDBConnection();
                // Directory.Exists returns false for the empty string, so nothing is deleted when
                // no backup set a path.
                if (Directory.Exists(strTempDirPathToPrepareDirsToBackup))
                {
                    Directory.Delete(strTempDirPathToPrepareDirsToBackup, true);
                }
            }

            return bResult;
        }

        /// <summary>
        /// Picks the entries whose level equals iLevelToCheck, keyed by LocalFilePath. The level is
        /// the larger of the part counts from splitting on '^' and on '_', after a case-insensitive
        /// strip of the file prefix. For example "A_B.zip" splits into 2 and 1 parts and is level
        /// 2; "A_B_C.zip" is level 3; a name that is only the prefix becomes "" and is level 1. Two
        /// entries with the same LocalFilePath would make Hashtable.Add throw.
        /// </summary>
        internal System.Collections.Hashtable GetDownloadedFilesByLevel(System.Collections.Hashtable htDownloadedFiles, int iLevelToCheck)
        {
            Hashtable htFiles = new Hashtable();

            if (htDownloadedFiles == null || htDownloadedFiles.Count == 0) return htFiles;

            string strFileNameWithoutPrefix = "";

            foreach (string strFilePath in htDownloadedFiles.Keys)
            {
                if (string.IsNullOrEmpty(strFilePath)) continue;

                if (!htDownloadedFiles.ContainsKey(strFilePath)) continue;

                DownloadedFile df = (DownloadedFile)htDownloadedFiles[strFilePath];

                strFileNameWithoutPrefix = df.FileName.ToUpper().StartsWith(ZipFileManager.GalvatecZipFilePrefixName.ToUpper()) ?
                                            (df.FileName.Length > ZipFileManager.GalvatecZipFilePrefixName.Length ?
                                            df.FileName.Substring(ZipFileManager.GalvatecZipFilePrefixName.Length) : "") : df.FileName;

                //At least the argument arrays for the split has to be 1
                if (Math.Max(strFileNameWithoutPrefix.Split('^').Length, strFileNameWithoutPrefix.Split('_').Length) == iLevelToCheck)
                {
                    htFiles.Add(df.LocalFilePath, df);
                }
            }

            return htFiles;
        }

        /// <summary>
        /// Installs levels 1 to 10 in ascending order. Each level finishes its parallel batch
        /// before the next one starts, and the first level that reports a failure stops the rest. A
        /// file whose level is above 10 is never installed. An empty or null table returns false.
        /// </summary>
        internal bool InstallFilesInParallelByLevel(System.Collections.Hashtable htDownloadedFiles, DataToInstallDownloadFiles data, bool bIsWebProductUpdate,
                                                   Func<string, ZipFile> getZipFileFromZipFileName,
                                                   Action<string> showInStatusBar,
                      Action<string> notify, ShowMessageDelegate showMsgDel, Action<string, string, Color> setZipFileStatus,
                      Action<string, string, Color> setZipFileLastUpdatingDateInPC, Action performStep)
        {
            if (htDownloadedFiles == null || htDownloadedFiles.Count == 0) return false;

            string strTempDirPathToPrepareDirsToBackup = "";

            try
            {
                //SECURITY: "The product kind must be installed before" so the product folder installation might be used!!!
                for (int i = 1; i <= 10; i++)
                {
                    Hashtable htFilesToInstall = Instance.GetDownloadedFilesByLevel(htDownloadedFiles, i);

                    // Levels with no files are skipped, so gaps in the numbering cost nothing.
                    if (htFilesToInstall == null || htFilesToInstall.Count == 0) continue;

                    if (!Instance.InstallFilesInParallel(htFilesToInstall, data,
                                                            bIsWebProductUpdate, getZipFileFromZipFileName,
                                                            showInStatusBar, notify, MessageManager.ShowMessage,
                                                            setZipFileStatus, setZipFileLastUpdatingDateInPC,
                                                            performStep))
                    {
                        // Returning here skips every higher level; files already installed in
                        // earlier levels stay installed.
                        return false;
                    }
                }
            }
            finally
            {
                if (Directory.Exists(strTempDirPathToPrepareDirsToBackup))
                {
                    Directory.Delete(strTempDirPathToPrepareDirsToBackup, true);
                }
            }

            return true;
        }

        /// <summary>
        /// Maps a zip type to its destination folder. Product zips go to the install path and
        /// company files to the company path. EPlan and TSL zips go to a type folder under the
        /// install path or the company path, created when missing. Null inputs, a missing install
        /// path, a missing company path for TSL, or any other type return "", which the caller
        /// treats as skip. The caller has already rejected a null ZipFileAssociated.
        /// </summary>
        private string GetDestinyPathForZipFile(CustomerProduct cp, CPSubVersion cpsv, ZipWebFile zipWebFile)
        {
            if (cp == null || cpsv == null) return "";

            if (!Directory.Exists(cpsv.InstallPath)) return "";

            if (zipWebFile == null) return "";

            if (zipWebFile.ZipFileAssociated.ZipTypeAssociated == ZipType.Product)
            {
                return cpsv.InstallPath;
            }
            else if (zipWebFile.ZipFileAssociated.ZipTypeAssociated == ZipType.CompanyFile)
            {
                return GalvatecIO.GetCompanyPath();
            }
            else if (zipWebFile.ZipFileAssociated.ZipTypeAssociated == ZipType.EPlan)
            {
                string strFolderPath = cpsv.InstallPath + @"\" +
                    ZipFileManager.
                        GetZipTypeFilePrefixNameFromZipTypeFolder(ZipTypeFolder.Eplan);

                if (!Directory.Exists(strFolderPath))
                {
                    Directory.CreateDirectory(strFolderPath);
                }

                return strFolderPath;
            }
            else if (zipWebFile.ZipFileAssociated.ZipTypeAssociated == ZipType.TslFile)
            {
                if (!Directory.Exists(GalvatecIO.GetCompanyPath()))
                {
                    return "";
                }

                string strFolderPath = GalvatecIO.GetCompanyPath() + @"\" +
                    ZipFileManager.
                        GetZipTypeFilePrefixNameFromZipTypeFolder(ZipTypeFolder.Tsls);

                if (!Directory.Exists(strFolderPath))
                {
                    Directory.CreateDirectory(strFolderPath);
                }

                return strFolderPath;
            }

            return "";
        }

        /// <summary>
        /// Names the module folders that get a .del rename instead of being cleared in the
        /// dictionary install path. As a set, two equal names collapse into one entry.
        /// </summary>
        private HashSet<string> GetDirectoryNamesToBeUpdatedDuringUse()
        {
            HashSet<string> dirNames = new HashSet<string>();

            dirNames.Add(talneNex.Utilities.ConstructionDirectoryName);
            dirNames.Add(talneNex.Utilities.NetACDirectoryName);
            dirNames.Add(talneNex.Utilities.UpdaterDirectoryName);
            dirNames.Add(talneNex.Utilities.UtilitiesDirectoryName);

            return dirNames;
        }

        /// <summary>
        /// Updater install used by the dictionary path. It kills running AlroLix processes, closes
        /// the DB, unzips into a fresh temp folder and renames the updater folder there to the name
        /// used under the install path. It then copies everything over the install path and, in
        /// finally, deletes the temp folder and starts AlroLix again when its executable exists.
        /// Returns false for null inputs, a missing zip, a failed unzip, a failed copy or a thrown
        /// exception.
        /// </summary>
        private bool UnzipUpdaterZipFile(CustomerProduct cpTalneNex,
                                                CPSubVersion cpsv, string strZipFilePath)
        {
            if (cpTalneNex == null ||
                cpsv == null)
            {
                return false;
            }

            if (!File.Exists(strZipFilePath))
            {
                return false;
            }

            FileInfo fi = new FileInfo(strZipFilePath);

            ProcessesManager.Instance.KillProcessesRunning(ProductManager.Instance.AlroLixProductName);

            GalvatecUserFPDBManager.Instance.CloseLocalDBConnection();

            string strTempDir = Path.GetTempPath() + @"lordaLio\" + ProductManager.Instance.TalneNexProductName;

            // Deleted once, without the retry loop the other overload uses.
            Utilities.DeleteDirectoryWithNotifications(strTempDir, DeleteFileMode.ForceToDeleteFileInAnyCase);

            Directory.CreateDirectory(strTempDir);

            if (!ZipManager.Instance.UnzipFile(fi.FullName, strTempDir))
            {
                return false;
            }

            // Compared case-insensitively. When the zip's updater folder is named X and the
            // install path uses Y, temp\X is moved to temp\Y so the copy lands on the existing
            // folder.
            string strTalneNexDir = strTempDir + @"\" + talneNex.Utilities.UpdaterDirectoryName;
            if (Directory.Exists(strTalneNexDir))
            {
                DirectoryInfo di = new DirectoryInfo(strTalneNexDir);
                string strTalneNexDirNameBelowTalneNexDirNamePath = talneNex.Utilities.GetUpdaterDirectoryNameBelowTalneNexDirectoryPath(cpsv.InstallPath);
                if (string.Compare(strTalneNexDirNameBelowTalneNexDirNamePath, di.Name, true) != 0)
                {
                    string strNewTalneNexDirPath = di.Parent.FullName + @"\" + strTalneNexDirNameBelowTalneNexDirNamePath;

                    Directory.Move(di.FullName, strNewTalneNexDirPath);
                }
            }

            DirectoryInfo dirInfoTempDir = new DirectoryInfo(strTempDir);

            if (!Directory.Exists(cpsv.InstallPath))
            {
                Directory.CreateDirectory(cpsv.InstallPath);
            }

            DirectoryInfo dirInfoInstallPath = new DirectoryInfo(cpsv.InstallPath);

            string strMsg = "";

            try
            {
                // The two true flags select copy options of CopyDirectory2; its message output is
                // not shown anywhere here.
                if (Utilities.CopyDirectory2(dirInfoTempDir, dirInfoInstallPath, true, true, ref strMsg))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (System.Exception)
            {
                return false;
            }
            finally
            {
                // Only returns from inside the try reach this block. The earlier returns leave the
                // temp folder in place and start nothing.
                Utilities.DeleteDirectoryWithNotifications(strTempDir, DeleteFileMode.ForceToDeleteFileInAnyCase);

                if (File.Exists(ProductManager.Instance.AlroLixExeFilePath))
                {
                    Process.Start(ProductManager.Instance.AlroLixExeFilePath);
                }
            }
        }

        /// <summary>
        /// Can be performed by producto module or level.
        /// By level avoids module update/install conflicts, but is slightly slower.
        /// </summary>
        internal bool InstallFilesInParallelByLevel(InstallationData insData, Dictionary<FileInfo, ZipWebFile> dicDownloadedFilesByLevel)
        {
            // Null or invalid data returns false, but an empty or null dictionary counts as
            // success and returns true, unlike the hashtable overload.
            if (insData == null) return false;

            if (!insData.IsDatavalid())
            {
                return false;
            }

            if (dicDownloadedFilesByLevel == null || dicDownloadedFilesByLevel.Count == 0) return true;

            string strMsg = "";
            string strReturnMsg = "";
            // Keeps the product-name folder when module folder contents are cleared below.
            List<string> lstDirectoryNamesToNotDelete = new List<string>();
            lstDirectoryNamesToNotDelete.Add(ProductManager.Instance.TalneNexProductName);

            // A local copy passes through every backup call by ref and is written back to insData
            // in finally, so the caller can find and remove the temp folder.
            string strTempDirPathToPrepareDirsToBackupAux = insData.TempDirPathToPrepareDirsToBackup;
            bool bResult = true;
            try
            {
                //Because we have to success here, we force it.
                GalvatecUserFPDBManager.Instance.SqLiteDBManager.MaintainDBConnectionOpen = true;

                double dPercentageOfFilesInstalled = 0;
                string strPercentageOfFilesInstalled = "";
                string strElapsedTime = "";
                //SECURITY: "The product kind must be installed before" so the product folder installation might be used!!!

                System.Threading.Tasks.Parallel.ForEach(dicDownloadedFilesByLevel.Keys.Cast<FileInfo>().ToList(), new ParallelOptions { MaxDegreeOfParallelism = Environment.ProcessorCount }, fi =>
                {
                    // Every entry in the dictionary is installed at the same time, so an ordering
                    // between levels holds only when the caller passes one level per call.
                    // Returning here ends this file alone.
                    if (fi == null || !fi.Exists) return;

                    string destinyPath = "";
                    strReturnMsg = "";
                    bool bIsInstalled = false;

                    ZipWebFile zipFile = dicDownloadedFilesByLevel[fi];

                    // Entries without a ZipFile type are skipped without touching bResult or the
                    // installed count.
                    if (zipFile == null ||
                        zipFile.ZipFileAssociated == null ||
                        zipFile.ZipFileAssociated.ZipFileTypeAssociated == null ||
                        string.IsNullOrEmpty(zipFile.ZipFileAssociated.ZipFileTypeAssociated.Type))
                    {
                        return;
                    }

                    // This name without prefix and extension is also matched against the in-use
                    // directory names below, so a module zip named after one of them takes the
                    // rename path.
                    string fileNameWithoutPrefix = ProductUpdatesManager.Instance.GetFileNameWithoutGalvatecPrefixAndExt(fi.Name);

                    // The talneNex product zip is backed up and its updater folder files get the
                    // .del extension. The zip then goes through the AlroLix-restarting
                    // UnzipUpdaterZipFile overload instead of a direct unzip.
                    if (insData.CustomerProduct.Name == @"talneNex")
                    {
                        //Backup Files
                        strMsg = Translator.TM(" - |Backing talneNex.|");
                        insData.SendDetailMsg(strMsg);
                        talneNex.Utilities.BackupProductModuleFolderAsZipFile(insData.CustomerProduct, insData.CPSubVersion,
                                                        fileNameWithoutPrefix,
                                                        zipFile.ZipFileAssociated.ZipTypeAssociated,
                                                        zipFile.ZipFileAssociated.GetZipFileType(),
                                                        ref strTempDirPathToPrepareDirsToBackupAux, true);

                        destinyPath = insData.CPSubVersion.InstallPath;

                        strMsg = Translator.TM(" - |Unzipping talneNex.|");
                        insData.SendDetailMsg(strMsg);
                        strMsg = string.Format(Translator.TM(" - |The files in the '{0}' directory will be renamed with the .del extension before it is unzipped.| "), destinyPath);
                        insData.SendDetailMsg(strMsg);
                        Utilities.AddExtensionToAllDirectoryFiles(destinyPath + @"\" + talneNex.Utilities.GetUpdaterDirectoryNameBelowTalneNexDirectoryPath(insData.CPSubVersion.InstallPath), ".del", true);
                        bIsInstalled = UnzipUpdaterZipFile(insData.CustomerProduct, insData.CPSubVersion,
                                                            fi.FullName);
                    }
                    else
                    {
                        // An empty destination ends this file's iteration without marking the
                        // batch failed.
                        destinyPath = GetDestinyPathForZipFile(insData.CustomerProduct, insData.CPSubVersion, zipFile);

                        if (destinyPath.Length == 0) return;
                        HashSet<string> dirNamesToBeUpdatedDuringUse = GetDirectoryNamesToBeUpdatedDuringUse();

                        // Product and EPlan zips are backed up before anything is cleared.
                        if (zipFile.ZipFileAssociated.ZipTypeAssociated == ZipType.Product || zipFile.ZipFileAssociated.ZipTypeAssociated == ZipType.EPlan)
                        {
                            strMsg = string.Format(Translator.TM(" - |Backing {0} module.| "), fileNameWithoutPrefix);
                            insData.SendDetailMsg(strMsg);
                            talneNex.Utilities.BackupProductModuleFolderAsZipFile(insData.CustomerProduct, insData.CPSubVersion,
                                fileNameWithoutPrefix, zipFile.ZipFileAssociated.ZipTypeAssociated,
                                zipFile.ZipFileAssociated.GetZipFileType(), ref strTempDirPathToPrepareDirsToBackupAux, true);

                            string strModulePath = "";
                            if (zipFile.ZipFileAssociated.ZipTypeAssociated == ZipType.Product)
                            {
                                // In-use directories are not cleared here; they are renamed
                                // further down instead.
                                if (!dirNamesToBeUpdatedDuringUse.Contains(fileNameWithoutPrefix))
                                {
                                    strModulePath = ProductUpdatesManager.Instance.GetPathOfLastFolderForGalvatecProductZipFile(insData.CPSubVersion?.InstallPath, fi);
                                    strMsg = string.Format(Translator.TM(" - |Deleting {0}.|"), strModulePath);
                                    insData.SendDetailMsg(strMsg);
                                    Utilities.DeleteDirectoryContent(strModulePath, false, DeleteFileMode.ForceToDeleteFileInAnyCase, lstDirectoryNamesToNotDelete, null);
                                }
                            }
                            else if (zipFile.ZipFileAssociated.ZipTypeAssociated == ZipType.EPlan)
                            {
                                // The parent folder's content is cleared only when that parent
                                // carries the EPlan type folder name, compared case-insensitively,
                                // so no folder with another name is emptied.
                                strModulePath = ProductUpdatesManager.Instance.GetPathOfLastFolderForGalvatecProductZipFile(insData.CPSubVersion?.InstallPath, fi);
                                DirectoryInfo di = new DirectoryInfo(strModulePath);
                                if (di.Parent.Exists)
                                {
                                    DirectoryInfo parentDir = di.Parent;
                                    if (string.Compare(parentDir.Name, ZipFileManager.GetZipTypeFilePrefixNameFromZipTypeFolder(ZipTypeFolder.Eplan), true) == 0)
                                    {
                                        Utilities.DeleteDirectoryContent(parentDir.FullName, false, DeleteFileMode.ForceToDeleteFileInAnyCase, new List<string>(), null);
                                    }
                                }
                            }
                        }

                        // Only the updater and utilities folders pass true as the third argument;
                        // every other in-use folder passes false.
                        if (dirNamesToBeUpdatedDuringUse.Contains(fileNameWithoutPrefix))
                        {
                            strMsg = string.Format(Translator.TM(" - |The files in the '{0}' directory will be renamed with the .del extension before it is unzipped.| "), destinyPath);
                            insData.SendDetailMsg(strMsg);

                            // The renamed folder is the destination plus the zip name without
                            // prefix, e.g. destination D and name N give D\N.
                            string strDestinyDirPath = destinyPath + @"\" + fileNameWithoutPrefix;
                            if (string.Compare(fileNameWithoutPrefix, talneNex.Utilities.UpdaterDirectoryName, true) == 0 ||
                                string.Compare(fileNameWithoutPrefix, talneNex.Utilities.UtilitiesDirectoryName, true) == 0)
                            {
                                Utilities.AddExtensionToAllDirectoryFiles(strDestinyDirPath, ".del", true);
                            }
                            else
                            {
                                Utilities.AddExtensionToAllDirectoryFiles(strDestinyDirPath, ".del", false);
                            }
                            strMsg = Translator.TM(" - |The .del files were renamed.|");
                            insData.SendDetailMsg(strMsg);
                        }

                        strMsg = string.Format(Translator.TM(" - |Unzipping {0} to: {1}.| "), fi.FullName, destinyPath);
                        insData.SendDetailMsg(strMsg);
                        strReturnMsg = "";

                        // The licensing service is stopped only for the licensing zip in server
                        // installation mode with a plugin present. The same test runs after the
                        // unzip, so the service is started again even when the unzip failed.
                        if (string.Compare(fi.Name, ZipFileManager.GalvatecServerLicensingZipFileName, true) == 0 &&
                            ProductSettingsManager.Instance.IsGalvatecMakeServerInstallationMode(insData.CPSubVersion.InstallPath) && UpdaterPluginsManager.Instance.CurrentProductionControllerUpdaterPlugin != null)
                        {
                            UpdaterPluginsManager.Instance.CurrentProductionControllerUpdaterPlugin.StopGalvatecServerLicensingService();
                        }

                        // This overload fills strReturnMsg, which becomes the Additional
                        // Information part of the failure message.
                        bIsInstalled = ZipManager.Instance.UnzipFile(fi.FullName, destinyPath, ref strReturnMsg);

                        if (string.Compare(fi.Name, ZipFileManager.GalvatecServerLicensingZipFileName, true) == 0 &&
                            ProductSettingsManager.Instance.IsGalvatecMakeServerInstallationMode(insData.CPSubVersion.InstallPath) && UpdaterPluginsManager.Instance.CurrentProductionControllerUpdaterPlugin != null)
                        {
                            UpdaterPluginsManager.Instance.CurrentProductionControllerUpdaterPlugin.StartGalvatecServerLicensingService();
                        }
                    }

                    if (bIsInstalled)
                    {
                        // Only successful unzips are counted, so the percentage reflects finished
                        // files, not attempted ones.
                        insData.NumOfFilesInstalled++;

                        if (GALVATECUserFPLocal.Instance.ZipFileIncludesFilesToInstall(fi.Name))
                        {
                            string strDirToInstallFiles = destinyPath + @"\" + ZipFileManager.GetInternalDirPathFromGalvatecZipFileName(fi.Name);
                            strReturnMsg = "";
                            talneNex.Utilities.InstallFilesFromDirectory(strDirToInstallFiles, ref strReturnMsg);

                            if (strReturnMsg.Trim().Length > 0)
                            {
                                insData.SendDetailMsg(strReturnMsg);
                            }
                        }

                        // For example 3 files installed of 8 give 37.5, shown as "37.50"; the
                        // elapsed time prints as minutes and seconds such as "2:05".
                        dPercentageOfFilesInstalled = ((double)insData.NumOfFilesInstalled / (double)insData.NumOfFilesToInstall) * 100;
                        strPercentageOfFilesInstalled = string.Format("{0:0.00}", dPercentageOfFilesInstalled);
                        strElapsedTime = insData.FilesInstallationStopWatch.Elapsed.ToString(@"m\:ss");
                        strMsg = Translator.TM("|Files installation process advance: " + strPercentageOfFilesInstalled + "%|") + "\n" +
                                        Translator.TM($"|{insData.NumOfFilesInstalled} of {insData.NumOfFilesToInstall} files installed.|") + "\n" +
                                        Translator.TM("|Elapsed time: " + strElapsedTime + ".|");

                        insData.SendSecondaryMsg(strMsg);
                        insData.SendProcessProgress(dPercentageOfFilesInstalled);
                    }
                    else
                    {
                        strMsg = Translator.TM(" - |Previous file could not be unzipped.|");
                        if (strReturnMsg.Trim().Length > 0)
                        {
                            strMsg = strMsg + "\n\n" + Translator.TM("|Additional Information|:") + "\n\n" + strReturnMsg;
                        }
                        insData.SendDetailMsg(strMsg);
                        // A failed unzip returns from this iteration only. The other files still
                        // install, and the method returns false.
                        bResult = false;
                        return;
                    }

                    // Same system-zip handling as InstallDownloadedFile, except that the
                    // RepairGarviNix results are neither checked nor shown.
                    const string GARVINIX = "GARVINIX";
                    string strProductName = insData.CustomerProduct.Name;
                    if ((!strProductName.ToUpper(CultureInfo.InvariantCulture).StartsWith(GARVINIX)) &&
                        (fi.Name.ToUpper(CultureInfo.InvariantCulture) == @"GALVATEC_SYSTEM.ZIP"))
                    {
                        //Server installation only
                        talneNex.Utilities.CopyFilesOfSystemToAutodeskShared(insData.CPSubVersion.InstallPath);

                        string[] strResults = new string[0];
                        gartaNix.Diagnostics.RepairGarviNix(insData.CPSubVersion.InstallPath, ref strResults);
                    }

                    // Set after every successful file, so the sub-version takes the download
                    // location's full version as soon as any file installs.
                    insData.CPSubVersion.VersionInfo = insData.DownloadLocation.FullVersion;

                    //Setting modifiedDate
                    strMsg = Translator.TM(" - |Setting Zip File Date.|");
                    insData.SendDetailMsg(strMsg);
                    // Dates here are the zip's ModifiedDate plus 24 hours with no cap at the
                    // current time, unlike InstallDownloadedFile.
                    if (zipFile.ZipFileAssociated.ZipTypeAssociated == ZipType.Product)
                    {
                        Hashtable htModules = new Hashtable();

                        WebProduct pr = null;
                        if (insData.Product is WebProduct)
                        {
                            pr = (WebProduct)insData.Product;
                        }

                        // pr stays null when the product is not a WebProduct, and that null is
                        // passed on to the module lookup.
                        htModules = ProductManager.Instance.GetModulesForZipFromWebProducts(pr, fi.Name);

                        foreach (Module objModule in htModules.Values)
                        {
                            if (objModule != null)
                            {
                                insData.CustomerProduct.SetZipFileDateForModule(insData.CPSubVersion, objModule, fi.Name,
                                                            zipFile.ZipFileAssociated.ModifiedDate.AddHours(24));
                            }
                        }
                    }
                    else if (zipFile.ZipFileAssociated.ZipTypeAssociated == ZipType.CompanyFile)
                    {
                        insData.CustomerProduct.SetCompanyZipFileDate(insData.CPSubVersion,
                                                                        fi.Name, zipFile.ZipFileAssociated.ModifiedDate.AddHours(24));
                    }
                    else if (zipFile.ZipFileAssociated.ZipTypeAssociated == ZipType.CustomerFile)
                    {
                        insData.CustomerProduct.SetCustomerZipFileDate(insData.CPSubVersion,
                                                                        fi.Name, zipFile.ZipFileAssociated.ModifiedDate.AddHours(24));
                    }
                    else if (zipFile.ZipFileAssociated.ZipTypeAssociated == ZipType.TslFile)
                    {
                        insData.CustomerProduct.SetTslZipFileDate(insData.CPSubVersion,
                                                                    fi.Name, zipFile.ZipFileAssociated.ModifiedDate.AddHours(24));
                    }
                    else if (zipFile.ZipFileAssociated.ZipTypeAssociated == ZipType.EPlan)
                    {
                        insData.CustomerProduct.SetCustomZipFileDate(insData.CPSubVersion,
                                                                        fi.Name, zipFile.ZipFileAssociated.ModifiedDate.AddHours(24));
                    }
                });
            }
            finally
            {
                // Runs even when an exception escapes Parallel.ForEach: the connection flag is
                // reset, the connection closed and the backup path handed back.
                GalvatecUserFPDBManager.Instance.SqLiteDBManager.MaintainDBConnectionOpen = false;
                GalvatecUserFPDBManager.Instance.SqLiteDBManager.CloseDBConnection();
                insData.TempDirPathToPrepareDirsToBackup = strTempDirPathToPrepareDirsToBackupAux;
            }

            // False when at least one file failed to unzip; skipped entries do not affect the
            // result.
            return bResult;
        }

        /// <summary>
        /// Dictionary form of the level filter: the same prefix strip and separator count, applied
        /// to ZipWebFile.FileName. Entries with a null key, a null value or an empty file name are
        /// skipped. The original FileInfo keys are kept, so a caller can look entries up with the
        /// same objects.
        /// </summary>
        internal Dictionary<FileInfo, ZipWebFile> GetDownloadedFilesByLevel(Dictionary<FileInfo, ZipWebFile> dicDownloadedFiles, int iLevelToCheck)
        {
            Dictionary<FileInfo, ZipWebFile> dicDownloadedFilesByLevel = new Dictionary<FileInfo, ZipWebFile>();

            if (dicDownloadedFiles == null || dicDownloadedFiles.Count == 0) return dicDownloadedFilesByLevel;

            string strFileNameWithoutPrefix = "";

            foreach (FileInfo fi in dicDownloadedFiles.Keys)
            {
                if (fi == null || dicDownloadedFiles[fi] == null)
                {
                    continue;
                }

                ZipWebFile zipFile = dicDownloadedFiles[fi];

                if (string.IsNullOrEmpty(zipFile.FileName)) continue;

                strFileNameWithoutPrefix = zipFile.FileName.ToUpper().StartsWith(ZipFileManager.GalvatecZipFilePrefixName.ToUpper()) ?
                                            (zipFile.FileName.Length > ZipFileManager.GalvatecZipFilePrefixName.Length ?
                                            zipFile.FileName.Substring(ZipFileManager.GalvatecZipFilePrefixName.Length) : "") : zipFile.FileName;

                //At least the argument arrays for the split has to be 1
                if (Math.Max(strFileNameWithoutPrefix.Split('^').Length, strFileNameWithoutPrefix.Split('_').Length) == iLevelToCheck)
                {
                    dicDownloadedFilesByLevel.Add(fi, zipFile);
                }
            }

            return dicDownloadedFilesByLevel;
        }
    }
}
