/*
 * Runs the main form's download-then-install flow. StartDownload builds a URL for each checked zip
 * entry and passes it to DownloadWithThread, which starts one STA thread per file and records it
 * in m_dicZipFileInfoToDownload and m_arThreads. Finished downloads are tracked in
 * m_htDownloadedFiles, keyed by local path. InstallDownloadedFilesManager later extracts from that
 * table through InstallDownloadedFiles, then runs plug-ins and ConfigureTalneNexAfterInstallFiles
 * to save the new version. Notify collects UTF-16 text for the details box, while the status-bar
 * and list-view helpers move work onto the UI thread with Invoke; the static
 * DownloadThread.AreThereErrorsInDownload flag ties a retry to the previous attempt and blocks
 * installing.
 */
using talneNex.Installation;
using System;
using System.Collections;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using zenraVio;
using zenraVio.Applications;
using zenraVio.Diagnostics;
using zenraVio.Files;
using zenraVio.Packing;
using zenraVio.Settings;
using zenraVio.Sorter;
using norraNia;

namespace talneNex
{
    public partial class DlgMain:System.Windows.Forms.Form
    {
        /// <summary>
        /// Template method for calling Download
        /// </summary>
        private void StartDownload(int iAttemptToDownload)
        {
            // A null result means there is no list to read, so nothing is started and no state is
            // reset.
            if (GetCheckedListViewItems(m_ctrlLvZipDownload) == null)
            {
                return;
            }

            // With no checked rows the method returns before any table is cleared, so earlier
            // download results stay intact.
            if (GetCheckedListViewItems(m_ctrlLvZipDownload).Count == 0)
            {
                return;
            }

            // Each run starts with an empty list of files that failed to download.
            m_arNotDownloadedFiles.Clear();

            // After a clean run the table of downloaded files is emptied, so everything checked is
            // fetched again. After a failed run the table is kept and only the flag is reset, so
            // files that succeeded last time are skipped on this retry.
            if (!DownloadThread.AreThereErrorsInDownload)    // there are not errors
            {
                m_htDownloadedFiles.Clear();
            }
            else                                // there are errors
            {
                DownloadThread.AreThereErrorsInDownload = false;
            }

            // Threads and pending-download entries from earlier runs are dropped;
            // DownloadWithThread refills both for this run.
            m_arThreads.Clear();
            m_dicZipFileInfoToDownload.Clear();
           
            AddSepartorToDetails();

            // In web setup or licence-free mode the target reported is WebSetupData.DownloadTo.
            // Otherwise DefineLocalDownloadDirectory sets m_strZipFileLocationToDownloadedFiles
            // first, and that field is the root used for all local paths below.
            if(WebSetupData.WebSetup || !m_bNeedLicenseToDownload)
            {
                Notify(Translator.TM("|Downloading zip files to:| ") + WebSetupData.DownloadTo);
                Trace.WriteLine(Translator.TM("|Downloading zip files to:| ") + WebSetupData.DownloadTo,"Information");
            }
            else
            {
                DefineLocalDownloadDirectory();
                Notify(Translator.TM("|Downloading zip files to:| ") + m_strZipFileLocationToDownloadedFiles);
            }
           
            Notify("");            
            
            // The list is refreshed before the checked ZipFile objects are collected, so
            // m_lstCheckedItems reflects the list after the refresh.
            RefreshZipDownloadList();   
            m_lstCheckedItems.Clear();

            // Only checked rows whose Tag is a ZipFile, including subclasses such as
            // CustomerZipFile, are queued; any other rows are ignored.
            foreach (System.Windows.Forms.ListViewItem oListViewItem in GetCheckedListViewItems(m_ctrlLvZipDownload))
            {
                if (oListViewItem.Checked)
                {
                    if (oListViewItem.Tag is ZipFile)
                    {
                        m_lstCheckedItems.Add((ZipFile) oListViewItem.Tag);
                    }
                }    
            }
            // Nothing downloads unless a download location is selected; m_bDownloading is set only
            // on this path.
            if(GetSelectedCDownloadLocationInComboBox() is CDownloadLocation)
            {
                CDownloadLocation cdownloadLocation = (CDownloadLocation) GetSelectedCDownloadLocationInComboBox();
                m_bDownloading = true;

                // Local server products are handed off whole. Web products get their URLs built
                // below. Any other selection does nothing more.
                if(GetSelectedProductInComboBox() is LocalServerProduct) // it is a local server product
                {
                    LocalServerProduct lsp = (LocalServerProduct) GetSelectedProductInComboBox();
                    
                    DownloadLocalServerProductInfo(lsp, cdownloadLocation, m_lstCheckedItems);
                }
                else if(GetSelectedProductInComboBox() is WebProduct)   // it is a web product
                {
                    WebProduct webProduct = (WebProduct) GetSelectedProductInComboBox();

                    cdownloadLocation = (CDownloadLocation) GetSelectedCDownloadLocationInComboBox();

                    // Counts checked rows not already kept from a failed attempt. For example, 5
                    // checked with 2 kept gives 3. BeginNewDownload is skipped when the result is
                    // 0 or less.
                    int iNumFilesToDownload = GetCheckedListViewItems(m_ctrlLvZipDownload).Count - m_htDownloadedFiles.Count;

                    if (iNumFilesToDownload > 0)
                    {
                        BeginNewDownload(iNumFilesToDownload);
                    }
                
                    // Per-run counters are reset. m_iNumFilesToDownload uses the full checked
                    // list, unlike the count passed to BeginNewDownload above.
                    m_iNumDownloadedFiles = 0;
                    m_lSizeOfDownloadedFiles = 0;
                    m_iNumFilesToDownload = m_lstCheckedItems.Count;               

                    // The progress maximum comes from GetSizeOfFilesToDownload, matching the
                    // m_lSizeOfDownloadedFiles counter that was just reset.
                    SetProgressMaximum(GetSizeOfFilesToDownload());
                    // Both strings are shared across loop iterations; each branch below reassigns
                    // them before building a URL.
                    string strUri = "";
                    string strRelPath = "";

                    for (int i = 0; i < m_lstCheckedItems.Count; i++)
                    {    
                        // An abort stops queuing further files; threads that have already started
                        // are not touched here.
                        if(Aborted) break;
                        if(m_lstCheckedItems[i] == null) continue;
                        ZipFile zipFileObj = null;
                        if(m_lstCheckedItems[i] is CustomerZipFile)
                        {
                            zipFileObj = (CustomerZipFile) m_lstCheckedItems[i];
                        }
                        else if(m_lstCheckedItems[i] != null)
                        {
                            zipFileObj = m_lstCheckedItems[i];
                        }

                        // Customer files take their complete URL from the associated file
                        // reference. An entry with no reference, or with incomplete HTTP info, is
                        // skipped without notice.
                        if (zipFileObj is CustomerZipFile) // it is a inst file, so it is in the eTransmit folder
                        {
				            CustomerZipFile czf = (CustomerZipFile)zipFileObj;
				            if (czf.CustomerFileAssociated == null || czf.CustomerFileAssociated.FileRefAssociated == null ||
				            !czf.CustomerFileAssociated.FileRefAssociated.ExistsAllHttpFileInfo)
				            {
					            continue;
				            }

				            strUri = czf.CustomerFileAssociated.FileRefAssociated.HttpPath;
			            }

                        else    // it is a wwhdds xml file or a galvatec file setup, so it is in the Server folder
                        {
                            // Other files use the download server's base HTTP path plus a relative
                            // path. The default relative path is the location's directory plus the
                            // file name.
                            strUri = ConnectionSettingsManager.Instance.HsbDownloadConnectionSettings.HttpPath + "/";       

                            strRelPath = cdownloadLocation.DirectoryPath + "/" + zipFileObj.Name;   // for example: GarviNix/2012/GalvatecCADXP2011_12.1.245.0

                            // A name counts as a requirement file only if it is strictly longer
                            // than the prefix and starts with it, using a case-sensitive
                            // comparison. Only the two third-party setup types are redirected to
                            // the product's requirement folder; the x64 type goes to its x64
                            // subfolder.
                            if(zipFileObj.Name.Length > CDownloadLocationManager.Instance.RequirementFilePrefix.Length)
                            {
                                if (zipFileObj.Name.Substring(0, CDownloadLocationManager.Instance.RequirementFilePrefix.Length) == CDownloadLocationManager.Instance.RequirementFilePrefix)
                                {
                                    if (zipFileObj.ZipTypeAssociated == ZipType.THIRD_PARTY_FILE_SETUP)
                                    {
                                        strRelPath = webProduct.WebFolder.FolderName + "/" + CDownloadLocationManager.Instance.RequirementDirectoryName + "/" + zipFileObj.Name;   // for   example: GarviNix/Requirement/Requirement.zip
                                    }
                                    else if (zipFileObj.ZipTypeAssociated == ZipType.THIRD_PARTY_FILE_SETUP_X64)
                                    {
                                        strRelPath = webProduct.WebFolder.FolderName + "/" + CDownloadLocationManager.Instance.RequirementDirectoryName + "/x64/" + zipFileObj.Name;   // for   example: GarviNix/Requirement/x64/Requirement.zip
                                    }
                                }
                            }
                            // Drops the last four characters as the extension. For example,
                            // "Images.zip" becomes "Images" and is compared case-insensitively
                            // with ImagesDirectoryName. A match also rewrites ZipTypeAssociated on
                            // the shared ZipFile object, which picks the branch below and the
                            // local folder in DownloadWithThread.
                            if (zipFileObj.Name.Length > 4) // it is the images file, so it is in the ProductFolder/Images folder
                            { 
                                if(zipFileObj.Name.Substring(0, zipFileObj.Name.Length - 4).ToUpper(CultureInfo.InvariantCulture) == CDownloadLocationManager.Instance.ImagesDirectoryName.ToUpper(CultureInfo.InvariantCulture))
                                {
                                    strRelPath = webProduct.WebFolder.FolderName + "/" + CDownloadLocationManager.Instance.ImagesDirectoryName + "/" + zipFileObj.Name;   // for   example: GarviNix/Images/Images.zip
                                    zipFileObj.ZipTypeAssociated = ZipType.Image;
                                }
                                // Same test for the customized setup DLLs archive. For example,
                                // "customizedsetupdlls.zip" matches after upper-casing.
                                if(zipFileObj.Name.Substring(0, zipFileObj.Name.Length - 4).ToUpper(CultureInfo.InvariantCulture) == "CUSTOMIZEDSETUPDLLS")
                                {
                                    strRelPath = webProduct.WebFolder.FolderName + "/CustomizedSetupDlls/" + zipFileObj.Name;   // for   example: GarviNix/CustomizedSetupDlls/CustomizedSetupDlls.zip
                                    zipFileObj.ZipTypeAssociated = ZipType.CustomizedSetupDlls;
                                }
                            }                           
                    
                            strUri += strRelPath;
                        }

                        // Each branch checks m_htDownloadedFiles for the local path kept from an
                        // earlier attempt: root, a per-type folder, then the file name. A file
                        // already present is not queued again.
                        if(zipFileObj.ZipTypeAssociated == ZipType.THIRD_PARTY_FILE_SETUP)
                        {
                            if (!m_htDownloadedFiles.Contains(m_strZipFileLocationToDownloadedFiles + "\\" 
                                                                + CDownloadLocationManager.Instance.RequirementDirectoryName + "\\" + zipFileObj.Name))   // the file has not been previously downloaded
                            {
                                DownloadWithThread(strUri, zipFileObj, iAttemptToDownload);
                            }
                        }
                        else if(zipFileObj.ZipTypeAssociated == ZipType.THIRD_PARTY_FILE_SETUP_X64)
                        {
                            if (!m_htDownloadedFiles.Contains(m_strZipFileLocationToDownloadedFiles + "\\" 
                                                                + CDownloadLocationManager.Instance.RequirementDirectoryName + "\\x64\\" + zipFileObj.Name))   // the file has not been previously downloaded
                            {
                                DownloadWithThread(strUri, zipFileObj, iAttemptToDownload);
                            }

                        }
                        else if (zipFileObj.ZipTypeAssociated == ZipType.Image)
                        {
                            if (!m_htDownloadedFiles.Contains(m_strZipFileLocationToDownloadedFiles + "\\" 
                                                                + CDownloadLocationManager.Instance.ImagesDirectoryName + "\\" + zipFileObj.Name))   // the file has not been previously downloaded
                            {
                                DownloadWithThread(strUri, zipFileObj, iAttemptToDownload);
                            }
                        }
                        else if (zipFileObj.ZipTypeAssociated == ZipType.CustomizedSetupDlls)
                        {
                            if (!m_htDownloadedFiles.Contains(m_strZipFileLocationToDownloadedFiles + "\\CustomizedSetupDlls\\" + zipFileObj.Name))   // the file has not been previously downloaded
                            {
                                DownloadWithThread(strUri, zipFileObj, iAttemptToDownload);
                            }
                        }             
                        else if (!m_htDownloadedFiles.Contains(m_strZipFileLocationToDownloadedFiles + "\\" + zipFileObj.ZipTypeAssociated.ToString() + "\\" + zipFileObj.Name))   // the file has not been previously downloaded
                        {
                            DownloadWithThread(strUri, zipFileObj, iAttemptToDownload);
                        }
                    }

                    // In web setup mode the application exits here when the checked list is empty
                    // and the error flag is clear.
                    if(WebSetupData.WebSetup && GetCheckedListViewItems(m_ctrlLvZipDownload).Count == 0 && !DownloadThread.AreThereErrorsInDownload)   //all files were downloaded
                    {
                        Trace.WriteLine(Translator.TM("|Downloading zip files failed|"),"Information");
                        Application.Exit();
                    }
                }
            }
        }

        /// <summary>
        /// Re-enables the download group and reloads product information;
        /// ConfigureTalneNexAfterInstallFiles calls it for any product other than the updater's
        /// own.
        /// </summary>
        private void InitializeFieldsForNewUpdating(bool bEnableDownloadInformationGroup)
        {
            // Enable DownloadInformation group
            EnableDownloadInformationGroup(bEnableDownloadInformationGroup);
            // upload the information displayed in some controls of the Updater's interface
            LoadProductInformation();
        }

        /// <summary>
        /// Finds the row by file name; an unknown name is ignored. It is passed as a callback to
        /// InstallFilesInParallelByLevel.
        /// </summary>
        public void SetZipFileStatus(string strFileName, string strStatus, System.Drawing.Color color)
        {
            ListViewItem lItem = GetZipItem(strFileName);
            if (lItem == null)
            {
                return;
            }

            FillListViewSubItem(lItem, "chStatus", strStatus, color);
        }

        /// <summary>
        /// Same lookup as SetZipFileStatus, but writes the last-updated-in-PC column; it is also
        /// passed to the parallel installer.
        /// </summary>
        public void SetZipFileLastUpdatingDateInPC(string strFileName, string strLastUpdatingDateInPC, System.Drawing.Color color)
        {
            ListViewItem lItem = GetZipItem(strFileName);
            if (lItem == null)
            {
                return;
            }

            FillListViewSubItem(lItem, "chLastUpdatingDateInPC", strLastUpdatingDateInPC, color);
        }

        /// <summary>
        /// Returns false, and installs nothing, when a download error is flagged, in web setup or
        /// licence-free mode, or when any required data is missing. Once past those checks it
        /// returns true, even when m_htDownloadedFiles is null or empty and only the backup step
        /// has run.
        /// </summary>
        private bool InstallDownloadedFiles(DataToInstallDownloadFiles data)
        {
            string strMessage = "";

            if (DownloadThread.AreThereErrorsInDownload)   // there are errors, so zip files will not be installed
            {
                Notify("");
                Notify(Translator.TM("|Updater failed to download some files!|"));
                return false;
            }

            // These modes only download. Returning false makes InstallDownloadedFilesManager stop
            // before the JRE, plug-in and configuration steps.
            if(WebSetupData.WebSetup || !m_bNeedLicenseToDownload)
            {
                return false;
            }
            if(data == null)
            {
                Notify("");                    
                Notify(Translator.TM("|There is no data to install files.|"));
                return false;
            }

            // A missing product, sub-version, location or version stops here silently.
            if (data.ProductAssociated == null || data.CustomerProductAssociated == null || data.CPSubCVersionAssociated == null || data.DownloadLocation == null || data.ProductVersionAssociated == null)
            {
                return false;
            }

            // The Backup folder under the install path is emptied and recreated on every install,
            // so it holds only what this run backs up.
            string strBackupFolderPath = data.CPSubCVersionAssociated.InstallPath + "\\Backup";

            bool bDeleteBackupDir = false;
            if (Directory.Exists(strBackupFolderPath))
            {
                bDeleteBackupDir = false;
                // Retries until the deletion succeeds, showing a message after each failure; the
                // loop has no other exit.
                do
                {
                    try
                    {
                        zenraVio.Utilities.DeleteDirectoryWithNotifications(strBackupFolderPath);
                        bDeleteBackupDir = true;
                    }
                    catch (Exception)
                    {
                        strMessage = string.Format(Translator.TM("|Please close all of the files below this folder: {0} in order to update.{1}Click Ok after you close the files.|"), strBackupFolderPath, "\n\n");
                        MessageManager.ShowMessage(Application.ProductName, messageType.Error, strMessage);
                    }
                } while (!bDeleteBackupDir);
            }

            Directory.CreateDirectory(strBackupFolderPath);
            
            strMessage = "";
            // The previous version files are backed up before extraction starts. If both backups
            // fail, the second message replaces the first.
            if (!Utilities.BackupPreviousProductVersionFile(data.CustomerProductAssociated, data.CPSubCVersionAssociated))
            {
                strMessage = Translator.TM("|The Product Version File could not be backed up.|");
            }
            if (!Utilities.BackupPreviousSoftwareVersionFileType(data.CPSubCVersionAssociated))
            {
                strMessage = Translator.TM("|The Software Version File Type could not be backed up.|");
            }

            AddSepartorToDetails();
            Notify(Translator.TM("|Extracting zip files...|"));


            // Extraction runs only when at least one downloaded file was recorded.
            if (m_htDownloadedFiles != null)
            {
                if (m_htDownloadedFiles.Count > 0)
                {

                    Notify("");
                    // Progress counts one step per downloaded file. For example, 4 files gives a
                    // maximum of 4 with step 1, advanced through the PerformStep callback.
                    ResetProgressBar();
                    SetProgressMinimun(0);

                    SetProgressValue(0);
                    SetProgressMaximum(m_htDownloadedFiles.Count);
                    SetProgressStep(1);
                    SetShowProgressPercentage(true);

                    // Registers the sub-version with InstallationManager before the parallel
                    // install that follows.
                    InstallationManager.Instance.SetProcessDataToClose(data.CPSubCVersionAssociated);

                    // work with a clone in multithreading
                    Hashtable clone = new Hashtable(m_htDownloadedFiles);

                    // Work parallel
                    InstallationManager.Instance.InstallFilesInParallelByLevel(clone, data, m_rbGalvatecWebSite.Checked, GetZipFileFromZipItem, ShowInStatusBar, Notify, MessageManager.ShowMessage, SetZipFileStatus, SetZipFileLastUpdatingDateInPC, PerformStep);

                    // The installed version is recorded either through the static
                    // SetProductVersion helper, when no customer product XML files exist, or
                    // directly on the sub-version object.
                    if (!ProductManager.Instance.ExistCustomerProductsXmlFiles())  // product has to be installed manually
                    {
                        GalvatecIO.SetProductVersion(data.CustomerProductAssociated.Name, data.ProductVersionAssociated, true);
                    }
                    else
                    {
                        data.CPSubCVersionAssociated.VersionInfo = data.ProductVersionAssociated;
                    }

                    // Runs after the version is recorded, so the licence check sees the new
                    // version.
                    InstallationManager.Instance.TriggerLicenseManagerIfNeeded(data.CPSubCVersionAssociated, Notify);

                    ResetProgressBar();
                }
            }

            // Checked items are cleared only on this successful path; every early return leaves
            // them in place.
            m_lstCheckedItems.Clear();
            ShowInStatusBar("");
            return true;
        }

        /// <summary>
        /// Saves the result of an install. If the customer product already has a sub-version for
        /// this download location with a different version type, that sub-version is deleted. The
        /// remaining sub-version then takes the location's type and the new version, and is written
        /// to the registry and serialized to XML. The finally block decides what follows: for any
        /// other product the form is reset for a new update; for the updater's own product the
        /// installed executable is started with an argument and this form closes.
        /// </summary>
        private void ConfigureTalneNexAfterInstallFiles(DataToInstallDownloadFiles data)
        {
            try
            {
                if (data == null)
                {
                    return;
                }

                if (data.CustomerProductAssociated == null || data.CPSubCVersionAssociated == null || data.DownloadLocation == null || data.ProductVersionAssociated == null)
                {
                    return;
                }

                // Looks up the sub-version already stored for this download location's name; null
                // means none exists.
                var cpSubVersion = data.CustomerProductAssociated.GetCPSubVersionFromDownLocName(data.DownloadLocation.Name);

                if (cpSubVersion != null)
                {
                    if (data.CPSubCVersionAssociated.VersionType != cpSubVersion.VersionType)
                    {
                        data.CustomerProductAssociated.DeleteCPSubVersion(cpSubVersion);                        
                    }
                }
                // The sub-version type always follows the chosen download location, even when
                // nothing was deleted above.
                data.CPSubCVersionAssociated.VersionType = data.DownloadLocation.SoftVersionType;
                data.CPSubCVersionAssociated.VersionInfo = data.ProductVersionAssociated;

                if (!ProductManager.Instance.ExistCustomerProductsXmlFiles())
                {
                    GalvatecIO.SetProductVersion(data.CustomerProductAssociated.Name, data.CPSubCVersionAssociated.VersionInfo, true);
                }
                
                // The form's version display gets the new full version string.
                SetProductVersion(data.ProductVersionAssociated.FullVersion);

                string strMessage = "";  
                Utilities.RegisterProductInstallationInfoInRegistry(data.CustomerProductAssociated, data.CPSubCVersionAssociated, ref strMessage);
                CustomerProduct.SerializeCustomerProduct(ProductManager.Instance.GetCustomerProductXmlFilesDirPath(), data.CustomerProductAssociated);

                // For the updater's own product the setup-info fix and status message are skipped;
                // the finally block then starts the new executable.
                if (data.CustomerProductAssociated.Name.ToUpper(CultureInfo.InvariantCulture) == "TALNENEX")   // it is the Updater itself
                {
                    return;
                }

                string strStatus = "";
                string strVersionInfo = "";
                strMessage = "";

                // VersionInfo was just set from ProductVersionAssociated, which the check above
                // requires to be non-null, so the "Unknown" text is only a fallback.
                if (data.CPSubCVersionAssociated.VersionInfo != null)
                {
                    strVersionInfo = data.CPSubCVersionAssociated.VersionInfo.FullVersion;
                }
                else
                {
                    strVersionInfo = Translator.TM("|Unknown|");
                }
                Notify("");
                // The result only chooses which status message is written to the details box.
                if (!Utilities.FixSetupInfoXmlFileDataForProductAndVersion(data.CustomerProductAssociated, data.CPSubCVersionAssociated))
                {                       
                    strStatus = string.Format(Translator.TM("|The Information of the Product '{0}' with  Software Version '{1}' and Version Number '{2}' could not be updated.|"), data.CustomerProductAssociated.DisplayName, data.CPSubCVersionAssociated.VersionType, strVersionInfo);
                }
                else
                {
                    strStatus = string.Format(Translator.TM("|The Information of the '{0}' Product with '{1}' Software Version and '{2}' Version Number was updated.|"), data.CustomerProductAssociated.DisplayName, data.CPSubCVersionAssociated.VersionType, strVersionInfo);
                }

                Notify(strStatus);
            }
            finally
            {
                // For any product except the updater's own, the form is re-enabled for another
                // update.
                if (data.CustomerProductAssociated == null)
                {
                    InitializeFieldsForNewUpdating(true);
                }
                else if (data.CustomerProductAssociated.Name.ToUpper(CultureInfo.InvariantCulture) != "TALNENEX")
                {
                    InitializeFieldsForNewUpdating(true);
                }
                else
                {
                    // m_bInstalling is cleared before closing; IsSafeToCloseApplication refuses to
                    // close while it is set.
                    string strArgs = "-arc_ncuar";
                    Process.Start(data.CPSubCVersionAssociated.InstallPath + "\\Updater\\talneNex.exe", strArgs);
                    m_bInstalling = false;
                    m_bAllowToTriggerZenleTo = false;
                    CloseMainForm();
                }
            }
        }    

        /// <summary>
        /// Order of work: mark installing, stop running processes with the AlroLix product name,
        /// extract, install the JRE if needed, restart that executable, run plug-ins, save
        /// configuration, report success. The outer finally re-enables the controls on every exit,
        /// including early returns and exceptions.
        /// </summary>
        private void InstallDownloadedFilesManager(object dataToInsDownFiles)
        {
            try
            {
                m_bInstalling = true;
                EnableAbortDownload(false);

                // A wrong argument type, or a missing product or sub-version, returns here; the
                // outer finally still resets the buttons.
                if (!(dataToInsDownFiles is DataToInstallDownloadFiles))
                {
                    return;
                }

                DataToInstallDownloadFiles oData = (DataToInstallDownloadFiles)dataToInsDownFiles;

                if (oData.CustomerProductAssociated == null || oData.CPSubCVersionAssociated == null)
                {
                    return;
                }

                string strMessage = "";
                try
                {
                    // DEV-259: parche para cerrar las garviNix Openings que se están ejecutando
                    ProcessesManager.Instance.KillProcessesRunning(ProductManager.Instance.AlroLixProductName);

                    // A false result leaves the whole method, but the inner finally still restarts
                    // the executable and the outer finally re-enables the UI; plug-ins and
                    // configuration are skipped.
                    if (!InstallDownloadedFiles(oData))
                    {
                        return;
                    }
                    // A failed JRE install only shows a warning; the update continues.
                    if (!SetupOperations.Instance.InstallJREIfItIsNeeded(oData.CPSubCVersionAssociated.InstallPath))
                    {
                        strMessage = Translator.TM("|The Java Runtime Environment could not be installed.|");
                        MessageManager.ShowMessage(Application.ProductName, messageType.Warning, strMessage, true);
                    }
                }
                finally
                {
                    // The executable is restarted whenever it exists, whether or not extraction
                    // succeeded.
                    if (File.Exists(ProductManager.Instance.AlroLixExeFilePath))
                    {
                        Process.Start(ProductManager.Instance.AlroLixExeFilePath);
                    }

                    ShowInStatusBar("");
                }

                // PlugIn ExecutionManager
                string sPlugInDirPath = oData.CPSubCVersionAssociated.InstallPath + "\\" + Utilities.EvmeDexDirName + "\\" + oData.CustomerProductAssociated.Name;
                // Plug-ins run only when the folder InstallPath\<EvmeDexDirName>\<product name>
                // exists. A failure shows a warning with the returned error text but does not stop
                // the update.
                strMessage = "";                
                if (Directory.Exists(sPlugInDirPath))
                {
                    string strError = "";
                    try
                    {
                        strMessage = Translator.TM("|talneNex PlugIns installation has started|");
                        Notify(strMessage);
                        strMessage = Translator.TM("|Installing talneNex PlugIns|");
                        ShowInStatusBar(strMessage);

                        if (!EvmeDexProcessor.Instance.ExecuteEvmeDex(sPlugInDirPath, ref strError))
                        {
                            strError = Translator.TM("|The Plug In dlls have not run successfully because:|") + "\n\n" + strError;
                            MessageManager.ShowMessage(Application.ProductName, messageType.Warning, strError);
                        }
                    }
                    finally
                    {
                        // The "finished" message is written even when ExecuteEvmeDex threw.
                        strMessage = Translator.TM("|talneNex PlugIns installation has finished.|");
                        Notify(strMessage);
                        ShowInStatusBar("");
                    }
                }

                AddSepartorToDetails();
                strMessage = Translator.TM("|Saving information of the new update.|");
                Notify(strMessage);
                ShowInStatusBar(strMessage);
                // Runs after the JRE, restart and plug-in steps, so the version is saved only once
                // those have been tried.
                ConfigureTalneNexAfterInstallFiles(oData);

                AddSepartorToDetails();

                // Reported whenever this point is reached, regardless of earlier warnings.
                strMessage = string.Format(Translator.TM("|The update process of '{0}' was completed successfully.|"), oData.CustomerProductAssociated.DisplayName);
                Notify(strMessage);
                ShowInStatusBar(strMessage);
            }
            catch (Exception ex)
            {
                // Any exception from these steps is shown as an error message instead of reaching
                // the caller.
                string strMsg = Translator.TM("|Unzip process failed because:|\n\n");
                strMsg += zenraVio.Utilities.GetExceptionMsg(ex);
                MessageManager.ShowMessage(Application.ProductName, messageType.Error, strMsg);
            }
            finally
            {
                // The UI is always re-enabled here, including after an early return or an
                // exception.
                m_bInstalling = false;
                EnableDownloadInformationGroup(true);
                EnableOptions(true);
                EnableAbortDownload(false);
                EnableDownload(true);
                EnableUploadToLocalServer(true);
				EnableBackVersion(true);
            }
        }

        /// <summary>
        /// Installs the updater's own zip. It returns false if the zip is missing or the rename
        /// step fails. Otherwise it extracts into a temp folder, copies that folder over the
        /// install path and deletes the temp folder. The result is true only if both the extraction
        /// and the copy succeed.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private bool UnzipUpdaterZipFile(string strZipFilePath, CustomerProduct cpTalneNex, CPSubVersion cpsv)
        {            
            string strMessage = "";
            string strErrorMessage = "";
            
            if (!File.Exists(strZipFilePath))
            {
                strMessage = string.Format(Translator.TM("|The zip file {0} is not found.|"), strZipFilePath);
                MessageManager.ShowMessage(Application.ProductName, messageType.Error, strMessage);
                return false;
            }

            FileInfo fiZipFilePath = new FileInfo(strZipFilePath);

            // The row is found by the file name alone; for example, a path ending in \foo.zip
            // looks up "foo.zip".
            ListViewItem lItem = GetZipItem(fiZipFilePath.Name);
            if (lItem != null)
            {
                // The translation key is built by wrapping the enum name in pipes, the same
                // "|...|" form used by the other Translator.TM keys.
                string strStatus = Translator.TM("|" + FileUpdatingStatus.Unzipping.ToString() + "|");
                FillListViewSubItem(lItem, "chStatus", strStatus, System.Drawing.Color.YellowGreen);
            }

            // Database connections are closed and files renamed before anything is extracted; a
            // failed rename returns false with the temp folder untouched.
            CloseDatabaseConnections();
            if (!Utilities.RenameTalneNexFilesWithDelExtension(cpsv))
            {
                return false;
            }

            // Path.GetTempPath ends with a separator, so plain concatenation gives
            // <temp>\<dir>\<product>.
            string strUnzippedFilesPath = Path.GetTempPath() + GalvatecIO.TempLordaLioProductDirName + "\\" + ProductManager.Instance.TalneNexProductName;

            bool bUnzippedFilesTempDir = false;
            // Leftovers from an earlier run are removed first, retrying after each failure until
            // the user has closed any open files.
            if (Directory.Exists(strUnzippedFilesPath))
            {
                bUnzippedFilesTempDir = false;
                do
                {
                    try
                    {
                        zenraVio.Utilities.DeleteDirectoryWithNotifications(strUnzippedFilesPath);
                        bUnzippedFilesTempDir = true;
                    }
                    catch (Exception)
                    {
                        strMessage = string.Format(Translator.TM("|Please close all of the files below this folder: {0} in order to update.{1}Click Ok after you close the files.|"), strUnzippedFilesPath, "\n\n");
                        MessageManager.ShowMessage(Application.ProductName, messageType.Error, strMessage);
                    }
                } while (!bUnzippedFilesTempDir);
            }

            Directory.CreateDirectory(strUnzippedFilesPath);

            bool bSuccessUnzippingProccess = false;
            
            DirectoryInfo tempHdi = null;

            // An extraction exception is shown in a message box. bSuccessUnzippingProccess stays
            // false and tempHdi stays null in that case.
            try
            {
                bSuccessUnzippingProccess = ZipManager.Instance.UnzipFile(fiZipFilePath.FullName, strUnzippedFilesPath);

                tempHdi = new DirectoryInfo(strUnzippedFilesPath);
            }
            catch (Exception ex)
            {
                MessageBox.Show(zenraVio.Utilities.GetExceptionMsg(ex));
            }

            // The install folder is created when it is missing, so the copy always has a target.
            if (!Directory.Exists(cpsv.InstallPath))
            {
                Directory.CreateDirectory(cpsv.InstallPath);
            }
            DirectoryInfo installDi = new DirectoryInfo(cpsv.InstallPath);

            strMessage = "";
            strErrorMessage = "";
            // A failed copy turns the result false even when extraction succeeded.
            if (!zenraVio.Utilities.CopyDirectory2(tempHdi, installDi, ref strErrorMessage))
            {
                strMessage = Translator.TM("|talneNex failed to be installed.|\n\n") + strErrorMessage;
                MessageManager.ShowMessage(Application.ProductName, messageType.Warning, strMessage);
                bSuccessUnzippingProccess = false;
            }

            // The temp folder is always deleted before returning, retrying until the deletion
            // succeeds.
            bool bUzippedDir = false;
            do
            {
                try
                {
                    zenraVio.Utilities.DeleteDirectoryWithNotifications(strUnzippedFilesPath);
                    bUzippedDir = true;
                }
                catch (Exception)
                {
                    strMessage = string.Format(Translator.TM("|Please close all of the files below this folder: {0} in order to update.{1}Click Ok after you close the files.|"), strUnzippedFilesPath, "\n\n");
                    MessageManager.ShowMessage(Application.ProductName, messageType.Error, strMessage);
                }
            } while (!bUzippedDir);

            return bSuccessUnzippingProccess;
        }

        /// <summary>
        /// Records the file through NotifyFileDownloaded with 0 as its numeric argument, then logs
        /// the URL to the details box.
        /// </summary>
        private void NotifyFileAlreadyDownloaded(string strFileUrl, string strZipFilePath)
        {
            string strMsg = Translator.TM("|File already downloaded:| ") + strFileUrl;
            NotifyFileDownloaded(strZipFilePath, 0);
            Notify(strMsg);
        }

        /// <summary>
        /// Marks the row as Downloading in yellow-green; a name with no row is ignored.
        /// </summary>
        public void NotifyFileBeingDownloadingInListView(string strFileName)
        {
            ListViewItem lItem = GetZipItem(strFileName);
            if (lItem == null)
            {
                return;
            }

            string strStatus = Translator.TM("|" + FileUpdatingStatus.Downloading.ToString() + "|");
            FillListViewSubItem(lItem, "chStatus", strStatus, System.Drawing.Color.YellowGreen);
        }

        /// <summary>
        /// Starts a new thread to download the file from the given uri and calls to Download in it.
        /// </summary>
        private void DownloadWithThread(string stURIPath, ZipFile zf, int iAttemptToDownload)
        {
            // A null entry is ignored, so no thread is started and no completion is signalled.
            if (zf == null)
            {
                return;
            }

            // Chooses the local subfolder: the requirement folder, its x64 subfolder, or the enum
            // name. For example, a ZipType.Image file is saved under root\Image\<name>.
            string strDirectoryName = "";
            if (zf.ZipTypeAssociated == ZipType.THIRD_PARTY_FILE_SETUP)
            {
                strDirectoryName = CDownloadLocationManager.Instance.RequirementDirectoryName;
            }
            else if (zf.ZipTypeAssociated == ZipType.THIRD_PARTY_FILE_SETUP_X64)
            {
                strDirectoryName = CDownloadLocationManager.Instance.RequirementDirectoryName + "\\x64";
            }
            else
            {
                strDirectoryName = zf.ZipTypeAssociated.ToString();
            }

            // If DownloadThread already has this URL, no thread starts; the file is reported and
            // NotifyThreadComplete is still called, so it counts as finished.
            if (DownloadThread.IsFileDownloaded(stURIPath))	// file is already downloaded, so it will not be again
            {
                string strZipFileLocationToDownloadedFiles = m_strZipFileLocationToDownloadedFiles + "\\" + strDirectoryName + "\\" + zf.Name;
                NotifyFileAlreadyDownloaded(stURIPath, strZipFileLocationToDownloadedFiles);

                NotifyThreadComplete();
                return;
            }

            string strMachinePath = m_strZipFileLocationToDownloadedFiles + "\\" + strDirectoryName;            

            // The per-type folder is created before the thread starts, so the download thread can
            // write straight into it.
            if (!Directory.Exists(strMachinePath))
            {
                Directory.CreateDirectory(strMachinePath);
            }

            string strZipFileLocalDownloadedPath = strMachinePath + "\\" + zf.Name;
            ZipFileInfoToDownload zipFileInfoToDownload = new ZipFileInfoToDownload(stURIPath, strZipFileLocalDownloadedPath, iAttemptToDownload, zf);
            // The first entry for a URL wins; a repeated URL in the same run keeps the original
            // info, but still gets its own thread below.
            if (!m_dicZipFileInfoToDownload.ContainsKey(zipFileInfoToDownload.FileUrl))
            {
                m_dicZipFileInfoToDownload.Add(zipFileInfoToDownload.FileUrl, zipFileInfoToDownload);
            }

            // Each file gets its own STA thread running DownloadThread.Download with this form.
            // The thread is stored in m_arThreads, which StartDownload clears at the start of each
            // run.
            DownloadThread t = new DownloadThread(zipFileInfoToDownload, this);
            Thread oThread = new Thread(new ThreadStart(t.Download));
            oThread.ApartmentState = ApartmentState.STA;
            oThread.Start();
            m_arThreads.Add(oThread);
        }   
        
        private bool IsSafeToCloseApplication(ref string strResult)
        {
            strResult = "";
            // Checks run in this order and the first blocking one supplies the message.
            // Downloading is detected by unequal counters; for example, 3 started and 2 completed
            // blocks the close.
            if (m_iCurrentThreadCount != m_iCompletedThreadCount)
            {
                strResult = string.Format(Translator.TM("|talneNex can not be closed directly because it is downloading files.{0}Please click Abort first.|"),"\n\n");
                return false;
            }
            if (m_bInstalling)
            {
                strResult = string.Format(Translator.TM("|talneNex can not be closed because it is installing files.{0}Please wait until it finishes.|"),"\n\n");
                return false;
            }
            if (m_bUploadingToLocalServer)
            {
                strResult = string.Format(Translator.TM("|talneNex can not be closed because it is uploading files to local server.{0}Please wait until it finishes.|"),"\n\n");
                return false;
            }
            if (m_bReturningToPreviousVersion)
            {
                strResult = string.Format(Translator.TM("|talneNex can not be closed because it is returning product files to a previous version.{0}Please wait until it finishes.|"), "\n\n");
                return false;
            }
            return true;
        }

        #region event handlers

        /// <summary>
        /// Each click flips the sort order whatever column is clicked, so switching columns can
        /// start in descending order. Columns 0, 1 and 6 sort as text, 2 to 4 as dates and 5 as
        /// numbers. Any other column keeps the previous sorter but still flips the order.
        /// </summary>
        private void OnColumnClickServerFiles(object sender, ColumnClickEventArgs e)
        {
            int iColumn = e.Column;

            if (m_ctrlLvZipDownload.Sorting == SortOrder.Ascending)
            {
                m_ctrlLvZipDownload.Sorting = SortOrder.Descending;
            }
            else
            {
                m_ctrlLvZipDownload.Sorting = SortOrder.Ascending;
            }

            if (iColumn == 0 || iColumn == 1 || iColumn == 6)
            {
                m_ctrlLvZipDownload.ListViewItemSorter = new TextItemSorter(m_ctrlLvZipDownload.Sorting, iColumn);
            }
            else if (iColumn == 2 || iColumn == 3 || iColumn == 4)
            {
                m_ctrlLvZipDownload.ListViewItemSorter = new DateSubItemSorter(m_ctrlLvZipDownload.Sorting, iColumn); //timeAndDate
            }
            else if (iColumn == 5)
            {
                m_ctrlLvZipDownload.ListViewItemSorter = new NumberItemSorter(m_ctrlLvZipDownload.Sorting, iColumn);
            }

            SortZipDownloadList();
        }
        #endregion

        #region notification

        /// <summary>
        /// Appends a string in a memory stream. So it will be showned in the Details TextBox
        /// <param name="strMsg"></param>
        /// </summary>
        public void Notify(string strMsg)
        {
            if (String.Compare(strMsg, "The operation has timed out") == 0)
            {
                strMsg = strMsg ?? "";
            }

            // A line break is added only before writes after the first one, so the text never
            // starts with a break. For example, "A" then "B" gives "A\r\nB", and Notify("") leaves
            // a blank line.
            if (m_msInformationToNotify.Length > 0)
            {
                strMsg = "\r\n" + strMsg;
            }
            // The bytes are UTF-16 little-endian with no byte-order mark, so whatever reads
            // m_msInformationToNotify must decode them the same way.
            UnicodeEncoding uniEncoding = new UnicodeEncoding();
            Byte[] fileDataInUTFEncoding = uniEncoding.GetBytes(strMsg);
            m_msInformationToNotify.Write(fileDataInUTFEncoding, Convert.ToInt32(0), fileDataInUTFEncoding.Length);
        }
        #endregion

        #region event to PfF

        /// <summary>
        /// Writes a blank line and then a row of asterisks, marking the start of a new phase in the
        /// details text.
        /// </summary>
        public void AddSepartorToDetails()
        {
            Notify("");
            Notify("*************************************************************************");
        }

        /// <summary>
        /// Sets the text in the controll m_ctrlMsg. It is an special control where the prgram show 
        /// information about its current status.
        /// <param name="strMsg"></param>
        /// </summary>
        public void ShowInStatusBar(string strMsg)
        {
            // Returns without doing anything once the form is disposed, so late calls from
            // download threads are dropped.
            if (IsDisposed)
            {
                return;
            }

            // From another thread it polls every 100 ms until the form handle exists, then calls
            // itself again synchronously on the UI thread. Refresh repaints the label at once.
            if (m_ctrlMsg.InvokeRequired)
            {
                while (!Created) // Do not do anything until the Form has been completly created.
                {
                    Thread.Sleep(100);
                }

                SetStringDelegate mdh = new SetStringDelegate(ShowInStatusBar);
                this.Invoke(mdh, new object[] { strMsg });
            }
            else
            {
                m_ctrlMsg.Text = strMsg;
                m_ctrlMsg.Refresh();
            }
        }

        public void SetTimeToDownAllFilesMsg(string strMsg)
        {
            // Same disposal guard and UI-thread routing as ShowInStatusBar, applied to the
            // remaining-time label.
            if (IsDisposed)
            {
                return;
            }

            if (m_lblTimeToDownAllFiles.InvokeRequired)
            {
                while (!Created) // Do not do anything until the Form has been completly created.
                {
                    Thread.Sleep(100);
                }

                SetStringDelegate mdh = new SetStringDelegate(SetTimeToDownAllFilesMsg);
                this.Invoke(mdh, new object[] { strMsg });
            }
            else
            {
                m_lblTimeToDownAllFiles.Text = strMsg;
                m_lblTimeToDownAllFiles.Refresh();
            }
        }

        /// <summary>
        /// Matches GetListViewSubItemText's signature so Invoke can call it back on the UI thread
        /// and return its string.
        /// </summary>
        private delegate string GetListViewSubItemTextDelegate(ListViewItem lvi, string strSubItemName);
        /// <summary>
        /// Returns "" when the form is disposed, the item is null, the item has no sub-items, or no
        /// sub-item has the given name. A null result from Invoke also becomes "".
        /// </summary>
        private string GetListViewSubItemText(ListViewItem lvi, string strSubItemName)
        {
            if (IsDisposed)
            {
                return "";
            }

            if (m_ctrlLvZipDownload.InvokeRequired)
            {
                while (!Created) // Do not do anything until the Form has been completly created.
                {
                    Thread.Sleep(100);
                }

                GetListViewSubItemTextDelegate mdh = new GetListViewSubItemTextDelegate(GetListViewSubItemText);
                object result = this.Invoke(mdh, new object[] { lvi, strSubItemName });
                if (result == null)
                {
                    return "";
                }
                return result.ToString();
            }
            else
            {
                if (lvi == null || lvi.SubItems.Count == 0 || lvi.SubItems[strSubItemName] == null)
                {
                    return "";
                }

                return lvi.SubItems[strSubItemName].Text;
            }
        }

        #endregion
    }
}
