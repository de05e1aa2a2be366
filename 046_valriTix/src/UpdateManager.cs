/*
 * Works out which update installers listed in an XML file next to the executable apply to this
 * machine, then downloads them and installs them without a window on a worker thread, reporting
 * progress to a form. The static constructor reads the XML once. It keeps only Exe or Msi entries
 * whose platform fits and whose product or .NET version is not already present, and it stores them
 * in a shared dictionary keyed by file name. DownloadAndInstallNecessaryUpdateFilesUsingThread
 * must be given a form before any work starts, because every later step reports through it. The
 * worker sums the remote sizes and downloads everything into a fresh folder, recording each local
 * FileInfo on its UpdateFile. It then installs each file through a runner executable with TEMP and
 * TMP redirected. The application exits when the worker ends, whether it succeeds or fails.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Xml;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Net;
using zenraVio;
using zenraVio.Hardware;
using zenraVio.galvatecRegistry;
using System.Globalization;

namespace valriTix
{
    /// <summary>
    /// The list of different File types that is found in the xml file. 
    /// Only is supported: Exe and msi files.
    /// </summary>
    public enum UpdateFileType 
    { 
        /// <summary>
        /// Type of update file that is executable. [.exe] extension file.
        /// </summary>
        Exe, 

        /// <summary>
        /// Type of update file that is a msi file. [.msi] extension file.
        /// </summary>
        Msi, 

        /// <summary>
        /// Type of update file that is a zip file. [.zip] extension file.
        /// </summary>
        Zip, 

        /// <summary>
        /// Type of update file that is unknow. 
        /// </summary>
        Unknown 
    }


    /// <summary>
    /// Names a phase of the update process: downloading files, installing them, or no operation at
    /// all.
    /// </summary>
    public enum UpdateOperationType
    { 
        /// <summary>
        /// Enumeration type that represents an operation of download the necessary update files.
        /// </summary>
        Download, 

        /// <summary>
        /// Enumeration type that represents an operation of install the downloaded update files.
        /// </summary>
        Install, 

        /// <summary>
        /// Enumeration type that represents that there is not an operation.
        /// </summary>
        None 
    }

    /// <summary>
    /// Holds all update state in static fields, so the filtered file list and the progress form are
    /// shared by the UI thread and the single worker thread it starts.
    /// </summary>
    public static class UpdateManager
    {
        /// <summary>
        /// Filtered update files keyed by their Name element; the static constructor replaces this
        /// empty initial dictionary, and the download step later fills in each entry's File
        /// property.
        /// </summary>
        private static Dictionary<string, UpdateFile> m_dicUpdateFiles = new Dictionary<string, UpdateFile>();
        /// <summary>
        /// Relative name of the XML file; it is looked up only in Application.StartupPath.
        /// </summary>
        private static string m_strUpdateFilesXmlFileName = "UpdateFilesToSolve.xml";
        /// <summary>
        /// Folder under Application.StartupPath that is deleted and recreated before downloading
        /// and deleted again after installing, so it never carries files between runs.
        /// </summary>
        private static string m_strDownloadFolderName = "DownloadedUpdateFiles";
        /// <summary>
        /// Worker thread started by DownloadAndInstallNecessaryUpdateFilesUsingThread; the abort
        /// handler reads it when the form is closed.
        /// </summary>
        private static Thread m_thDownloadAndInstallNecessaryUpdateFiles = null;
        private static bool m_bIsAppRunningFromCommandLine = false;
        /// <summary>
        /// Progress form set before the worker starts; every Notify, progress bar and cursor call
        /// in the worker goes through it, so it must be non-null by then.
        /// </summary>
        private static FrmProcess m_frmProcess = null;

        /// <summary>
        /// Returns the live shared dictionary rather than a copy, so changes made by callers are
        /// what the worker downloads and installs.
        /// </summary>
        public static Dictionary<string, UpdateFile> UpdateFiles
        {
            get
            {
                return m_dicUpdateFiles;
            }
        }

        public static bool IsAppRunningFromCommandLine
        {
            get
            {
                return m_bIsAppRunningFromCommandLine;
            }

            set
            {
                m_bIsAppRunningFromCommandLine = value;
            }
        }

        // Constructor ----------------
        //-------------------------------
        //-------------------------------
	    static UpdateManager()
	    {
            // Runs once, on first use of UpdateManager, so the XML is read and the machine is
            // checked only once per process; later edits to the XML are not seen.
            m_dicUpdateFiles = GetFilesThatNeedToBeInstalled();
        }
        //-------------------------------
        //-------------------------------
        //-------------------------------


        /// <summary>
        /// This method gets all files to solve that have been defined in the xml file and are
        /// necessary to update.
        /// </summary>
        /// <returns>
        /// Returns a dictionary with {key,value} pairs where the key is the indentifier for a specific and 
        /// value is the UpdateFile object that represents that files to solve.
        /// If an error occurs it will retur an empty dictionary.
        /// </returns>
        private static Dictionary<string, UpdateFile> GetFilesThatNeedToBeInstalled()
        {
            // Gets every well-formed File entry, before any machine-specific filtering.
            Dictionary<string, UpdateFile> dicFilesToSolve = GetFilesToReviewFromUpdateFilesXml();

            if (dicFilesToSolve == null)
                return new Dictionary<string, UpdateFile>();

            if (dicFilesToSolve.Count == 0)
                return dicFilesToSolve;

            Dictionary<string, UpdateFile> dicUpdateFilesNeedInstallation = new Dictionary<string, UpdateFile>();

            // Each filter below drops an entry that cannot or need not be installed here; an entry
            // reaches the result only if it passes every test.
            foreach (UpdateFile updateFileToReview in dicFilesToSolve.Values)
            {
                if (updateFileToReview == null)
                    continue;

                if (!updateFileToReview.SupportAnyValidOSPlatform)
                    continue;

                // An entry marked x64-only is dropped when ProcessPlatform.Is64Bit reports false.
                if (!(ProcessPlatform.Is64Bit()) && updateFileToReview.SupportOnlyX64Platform)
                    continue;

                // Only Exe and Msi files can be run by the install step, so Zip and Unknown
                // entries are dropped here.
                if (updateFileToReview.UpdateFileTypeAssociated != UpdateFileType.Exe &&
                   updateFileToReview.UpdateFileTypeAssociated != UpdateFileType.Msi)
                    continue;

                // For an Msi, the registry is checked for the same display name and version; if it
                // is already installed, the entry is dropped.
                if ((updateFileToReview.UpdateFileTypeAssociated == UpdateFileType.Msi) &&
                   (!MustMsiUpdateFileBeInstalled(updateFileToReview)))
                    continue;

                // An Exe whose name starts with the .NET installer prefix (compared
                // case-insensitively) is kept only when none of its supported framework versions
                // is installed; any other Exe is always kept.
                if ((updateFileToReview.Name.ToUpper(CultureInfo.InvariantCulture).StartsWith(Utilities.DotNetFrameworkInstallerPrefixName.ToUpper(CultureInfo.InvariantCulture))) &&
                    (updateFileToReview.UpdateFileTypeAssociated == UpdateFileType.Exe) && (!MustDotNetFrameworkBeInstalled(updateFileToReview)))
                    continue;
 
                // Keys by the same Name that keyed the source dictionary, so no duplicate key can
                // occur here.
                dicUpdateFilesNeedInstallation.Add(updateFileToReview.Name, updateFileToReview);
 
            }

            return dicUpdateFilesNeedInstallation;
        }

        /// <summary>
        /// This method gets the value of a son xml node of a parent xml node.
        /// </summary>
        /// <param name="xmlNode">Is the parent xml node</param>
        /// <param name="strSubNodeName">Is the Name of the son xml node</param>
        /// <returns>Returns the value of teh attribute of the son xml node</returns>
        private static string GetValueFromSubXmlNode(XmlNode xmlNode, string strSubNodeName)
        {
            // Uses XPath relative to the given node, so a name such as "Name" matches only direct
            // child elements.
            XmlNodeList lstSubXmlNode = xmlNode.SelectNodes(strSubNodeName);

            if (lstSubXmlNode == null)
                return "";

            if (lstSubXmlNode.Count == 0)
                return "";

            // Only the first matching child is read and its text is trimmed, so callers never
            // receive null and treat "" as missing.
            return lstSubXmlNode[0].InnerText.Trim();
        }

        /// <summary>
        ///  This method splits a text into values in a list of strings.
        /// </summary>
        /// <param name="strText">It is the text to be splitted into values.</param>
        /// <param name="chSplit">It is the delimiter used to split the values.</param>
        /// <returns>Returns a list of string with the splitted values</returns>
        private static List<string> SplitStringValuesInList(string strText, char chSplit)
        {
            List<string> lstValues = new List<string>();

            // Blank or whitespace-only text yields an empty list instead of a list holding one
            // blank value.
            if (strText.Trim().Length == 0)
                 return lstValues;

            String[] arrValues = strText.Split(chSplit);

            if (arrValues == null)
                return lstValues;

            if (arrValues.Length == 0)
                return lstValues;

            foreach (string strValue in arrValues)
            {
                // Drops empty pieces but keeps the pieces untrimmed; for example, "x86,,x64" gives
                // ["x86", "x64"], while "x86, x64" gives ["x86", " x64"].
                if (strValue.Trim().Length != 0)
                    lstValues.Add(strValue);
            }

            return lstValues;
        }


        /// <summary>
        /// This method evaluates if an OSPlatform is found in a list of OSPlatforms
        /// </summary>
        /// <param name="lstOSPlatforms">It is a list of OSPlatforms to evaluate</param>
        /// <param name="osPlatformToReview">It is an OSPlatform to evaluate if it exists in the list.</param>
        /// <returns>Returns true if the OSPlatform exists in the list of OSPlatforms.</returns>
        private static bool OSPlatformListContainsOSPlatform(List<OSPlatform> lstOSPlatforms, OSPlatform osPlatformToReview)
        {
            if (lstOSPlatforms == null)
                return false;

            if (lstOSPlatforms.Count == 0)
                return false;

            foreach (OSPlatform osPlatform in lstOSPlatforms)
            {
                // Compares by the enum names returned by ToString, so two values count as equal
                // when their names match.
                if (osPlatform.ToString() == osPlatformToReview.ToString())
                    return true;
            }

            return false;
        }

        /// <summary>
        /// This method converts a list of staring values into a list of OSPlatforms.
        /// The valid string values are: x86 or x64.
        /// </summary>
        /// <param name="lstOSPlatformsAsStrings">It is the list of strings with x86 or x64 values.</param>
        /// <returns>Returns a list of OSPlatforms converted form strings.</returns>
        private static List<OSPlatform> GetOSPlatforms(List<string> lstOSPlatformsAsStrings)
        {
            List<OSPlatform> lstOSPlatforms = new List<OSPlatform>();

            if (lstOSPlatformsAsStrings == null)
                return lstOSPlatforms;

            if (lstOSPlatformsAsStrings.Count == 0)
                return lstOSPlatforms;

            foreach (string strOSPlatformAsString in lstOSPlatformsAsStrings)
            {
                if (strOSPlatformAsString.Trim().Length == 0)
                    continue;

                OSPlatform osPlatform = OSPlatform.Unknown;

                // Case-insensitive but untrimmed, so "x64" and "X64" map to OSPlatform.x64, while
                // " x64" stays Unknown and is skipped below.
                if (strOSPlatformAsString.ToUpper(CultureInfo.InvariantCulture) == "X86")
                    osPlatform = OSPlatform.Win32;

                if (strOSPlatformAsString.ToUpper(CultureInfo.InvariantCulture) == "X64")
                    osPlatform = OSPlatform.x64;

                // Text other than x86 or x64 is ignored rather than failing the whole entry.
                if (osPlatform == OSPlatform.Unknown)
                    continue;

                // Removes duplicates, so "x86,X86,x64" gives [Win32, x64].
                if (OSPlatformListContainsOSPlatform(lstOSPlatforms, osPlatform))
                    continue;

                lstOSPlatforms.Add(osPlatform);
            }

            return lstOSPlatforms;
        }


        /// <summary>
        /// This method reads the xml file and gets/reads the values regarding the update files, and then 
        /// it converts them into UpdateFile objects.
        /// </summary>
        /// <returns>
        /// If the method detects and retrieves the update files, then it returns a dictionary
        /// with {key,value} pairs where the key is the file name of the update file and the value is the
        /// UpdateFile object assocciated with it.
        /// In the case of an error, the return is an empty dictionary.
        /// </returns>
        private static Dictionary<string, UpdateFile> GetFilesToReviewFromUpdateFilesXml()
        {
            Dictionary<string, UpdateFile> dicSolveFiles = new Dictionary<string, UpdateFile>();

            // The XML path is built from the startup folder, for example
            // "<StartupPath>\UpdateFilesToSolve.xml".
            string strXmlFilePath = Application.StartupPath + "\\" + m_strUpdateFilesXmlFileName;

            // With no XML file there is nothing to update, so an empty dictionary is returned and
            // the worker later reports that there are no updates.
            if (!(File.Exists(strXmlFilePath)))
                return dicSolveFiles;

            XmlDocument xmlDoc = new XmlDocument();
            // With XmlResolver set to null, external resources such as a DTD are not fetched while
            // loading.
            xmlDoc.XmlResolver = null;

            try
            {
                // A malformed or unreadable file is handled like a missing one: the catch below
                // returns the empty dictionary.
                xmlDoc.Load(strXmlFilePath);
            }

            catch (Exception e)
            {
                string strError = e.Message;
                return dicSolveFiles;
            }

            // Searches the whole document for File elements at any depth, not only under the root.
            XmlNodeList lstFiles = xmlDoc.GetElementsByTagName("File");

            if (lstFiles == null)
                return dicSolveFiles;

            if (lstFiles.Count == 0)
                return dicSolveFiles;

            string strFileName = "";
            string strHttpPath = "";
            string strMsiDisplayName = "";
            string strMsiDisplayVersion = "";
            string strArgumentsToInstall = "";

            // Each File element must have a non-blank Name, a non-blank HTTPPath and at least one
            // recognised platform; otherwise it is skipped without notice.
            foreach (XmlNode fileXmlNode in lstFiles)
            {
                strFileName = GetValueFromSubXmlNode(fileXmlNode, "Name");

                if (strFileName.Trim().Length == 0)
                    continue;

                strHttpPath = GetValueFromSubXmlNode(fileXmlNode, "HTTPPath");

                if (strHttpPath.Trim().Length == 0)
                    continue;

                List<string> lstOsPlatformsAsStrings = SplitStringValuesInList(GetValueFromSubXmlNode(fileXmlNode, "OperatingSystemPlatform"), ',');

                if (lstOsPlatformsAsStrings == null)
                    continue;
                 
                if (lstOsPlatformsAsStrings.Count == 0)
                    continue;

                List<OSPlatform> lstOSPlatform = GetOSPlatforms(lstOsPlatformsAsStrings);

                if (lstOSPlatform == null)
                    continue;

                if (lstOSPlatform.Count == 0)
                    continue; 

                // These optional elements come back as "" when absent; they only matter for Msi
                // and .NET entries in the later filtering.
                strMsiDisplayName = GetValueFromSubXmlNode(fileXmlNode, "MsiDisplayName");
                strMsiDisplayVersion = GetValueFromSubXmlNode(fileXmlNode, "MsiDisplayVersion");

                List<string> lstSupportedVersionsAsString =   SplitStringValuesInList(GetValueFromSubXmlNode(fileXmlNode, "SupportedVersions"), ',');
                strArgumentsToInstall = GetValueFromSubXmlNode(fileXmlNode, "ArgumentsToInstall");

                // Name is the dictionary key, so a second File element with the same Name makes
                // Add throw, and nothing here catches it.
                dicSolveFiles.Add(strFileName, new UpdateFile(strFileName, strHttpPath, lstOSPlatform, strMsiDisplayName, strMsiDisplayVersion, lstSupportedVersionsAsString, strArgumentsToInstall));
               
            }

            return dicSolveFiles;
        }

        /// <summary>
        /// This method evaluates if a Msi File must be installed.
        /// It evaluates the conditions of x86, x64 and MSI installed.
        /// </summary>
        /// <param name="updateFile">It is the Msi UpdateFile object to evaluate its necessity.</param>
        /// <returns>Returns true if the Msi File must be installed.</returns>
        private static bool MustMsiUpdateFileBeInstalled(UpdateFile updateFile)
        {
            if (updateFile == null)
                return false;

            if (!(updateFile.SupportAnyValidOSPlatform))
                return false;

            // Defaults to the 32-bit registry view, which is used for entries that allow x86.
            RegistryPlatform registryPlatform = RegistryPlatform.Win32;

            // An x64-only package cannot be installed by a 32-bit process, so it is skipped;
            // otherwise the 64-bit registry view is searched for it.
            if (updateFile.SupportOnlyX64Platform)
            {
                if (ProcessPlatform.GetOSPlatformForCurrentProcess() == OSPlatform.Win32)
                    return false;

                registryPlatform = RegistryPlatform.x64;
            }

            // The package is installed only when the registry search does not report the same
            // display name and version as already present.
            if (GalvatecIO.IsMsiInstalledByDisplayNameAndVersion(updateFile.MsiDisplayName, updateFile.MsiDisplayVersion, registryPlatform, true))
                return false;

            return true;
        }


        
        /// <summary>
        /// This method evaluates if the DotNet Framework installer must be installed.
        /// It evaluates if valid OS platforms exist, and if the current installed version are found
        /// in the supported list of versions.
        /// </summary>
        /// <param name="updateFile">It is the DotNet Framework Update File to be checked if must be installed.</param>
        /// <returns>Returns true if the DotNet Framework Update File must be installed.</returns>
        private static bool MustDotNetFrameworkBeInstalled(UpdateFile updateFile)
        {
            if (updateFile == null)
                return false;


            if (!(updateFile.SupportAnyValidOSPlatform))
                return false;


            bool bHasDotVersionBeenFound = false;

            // With no supported versions listed, nothing can be checked, so the installer is
            // treated as not needed.
            if (updateFile.SupportedVersions == null)
                return false;

            if (updateFile.SupportedVersions.Count == 0)
                return false;

            // Stops at the first listed version reported as installed. For example, if the list is
            // "4.0,4.5" and 4.5 is present, the installer is skipped; if neither is present, it is
            // needed.
            foreach (string strSupportedVersion in updateFile.SupportedVersions)
            {
                if (strSupportedVersion.Trim().Length == 0)
                    continue;

                if (!(Utilities.IsNetFrameworkVersionInstalled(Utilities.GetNetFrameworkVersionFromString(strSupportedVersion))))
                    continue;

                bHasDotVersionBeenFound = true;
                break;
            }
            

            if (bHasDotVersionBeenFound)
                return false;


            return true;
        }



        /// <summary>
        /// This method evaluates the sum of size of the necessary update files.
        /// </summary>
        /// <returns>Returns a number in KB that represents the size of the necessary update files.</returns>
        private static double GetUpdateFilesSize(Dictionary<string, UpdateFile> dicUpdateFiles)
        {
            if (dicUpdateFiles == null)
                return 0.0;

            if (dicUpdateFiles.Count == 0)
                return 0.0;

            long lSize = 0;
            long lFileSize = 0;

            foreach (UpdateFile updateFile in dicUpdateFiles.Values)
            {
                if (updateFile == null)
                    continue;

                // Entries with no WebPageAssociated have unknown size and are left out of the
                // total.
                if (updateFile.WebPageAssociated == null)
                    continue;

                lFileSize = 0;

                // Exists fills lFileSize with the remote size in bytes; sizes of missing files are
                // not added.
                if (updateFile.WebPageAssociated.Exists(ref lFileSize))
                    lSize = lSize + lFileSize;
            }

            // Converts bytes to kilobytes and rounds to a whole number. For example, 1,500,000 +
            // 600,000 bytes = 2,100,000 / 1024 = 2050.78, which rounds to 2051. A total under 512
            // bytes rounds to 0, which the caller treats as no updates.
            return System.Math.Round(((double)lSize / 1024.0), 0);
        }

        /// <summary>
        /// This method is used to quit the thread that realizes the download, install and apply update files.
        /// </summary>
        /// <param name="sender">Is the owner object that generates this event.</param>
        /// <param name="e">Are the arguments associated to this event.</param>
        private static void AbortDownloadAndInstallNecessaryUpdateFilesThread(object sender, EventArgs e)
        {
            try
            {
                if (m_thDownloadAndInstallNecessaryUpdateFiles == null)
                    return;

                if ((m_thDownloadAndInstallNecessaryUpdateFiles.IsAlive) &&
                    (m_thDownloadAndInstallNecessaryUpdateFiles.ThreadState == System.Threading.ThreadState.Running))
                    m_thDownloadAndInstallNecessaryUpdateFiles.Abort();
            }

            catch (ThreadAbortException)
            {

            }

            catch (Exception ex)
            {
                MessageManager.ShowMessage(Application.ProductName, messageType.Warning,
                            Translator.TM("|Exception|\n\n") + ex.Message);
            }
        }


        /// <summary>
        /// This method realizes the operation to download and install the necessary update files.
        /// </summary>
        private static void DownloadAndInstallNecessaryUpdateFiles()
        {
            // Runs on the worker thread and moves through the stages in order: size check,
            // download, install; each failure ends the run with a message on the form.
            try
            {
                m_frmProcess.SetWaitCursor();
                m_frmProcess.IsAnyOperationInProgress = true;
                // These early returns still pass through the finally block below, so the cursor is
                // restored and the application exits.
                if (m_dicUpdateFiles == null)
                    return;

                if (m_dicUpdateFiles.Count == 0)
                    return;

                double dTotalUpdateFilesSizeInKB = 0.0;

                dTotalUpdateFilesSizeInKB = GetUpdateFilesSize(m_dicUpdateFiles);

                // A total of zero means no listed file reported a size, so nothing is downloaded.
                if (dTotalUpdateFilesSizeInKB == 0.0)
                {
                    m_frmProcess.Notify("");
                    m_frmProcess.Notify(Translator.TM("|There are not updates to download.|"));
                    return;
                }

                // Cancel is enabled only after there is something to download; it is disabled
                // again in the finally block.
                m_frmProcess.EnableCancelButton(true);

                if (!DownloadUpdateFiles(m_dicUpdateFiles, dTotalUpdateFilesSizeInKB))
                {
                    m_frmProcess.Notify("");
                    m_frmProcess.Notify(Translator.TM("|The update files operation failed,|")  + Translator.TM(" |so the update files process has failed.|"));
                    return;
                }

                // Installation starts only after the download reported at least one file.
                if (!InstallUpdateFiles(m_dicUpdateFiles))
                {
                    m_frmProcess.Notify("");
                    m_frmProcess.Notify(Translator.TM("|The install files operation failed,|")  + Translator.TM(" |so the update files process has failed.|"));
                    return;
                }

                m_frmProcess.Notify("");
                m_frmProcess.Notify(Translator.TM("|The update files process has finished successfully.|"));


            }

            catch (Exception e)
            {
                m_frmProcess.Notify("");
                string strMessageError = Translator.TM("|The update files process had unexpected errors due to:|") + "\n" +
                                 Translator.TM("|Exception:| ") + e.Message;

                if (e.InnerException != null)
                    strMessageError = strMessageError + "\n" + Translator.TM("|Inner Exception:| ") + e.InnerException.Message;

                m_frmProcess.Notify(strMessageError);
                
            }

            finally
            {
                m_frmProcess.EnableCancelButton(false);
                m_frmProcess.IsAnyOperationInProgress = false;
                m_frmProcess.SetDefaultCursor();
                // Always ends the application once the worker finishes, whether it succeeded,
                // failed or threw.
                Application.Exit();
            }
        }



        /// <summary>
        /// //This method downloads the update files that are necessary.
        /// </summary>
        /// <param name="dicUpdateFilesToDownload">It is an enumeration of Update Files. It defines which
        /// update files are necessary to download.</param>
        /// <param name="dTotalUpdateFilesSizeInKB">It is the total size (KB) of updates files.</param>
        /// <returns>Returns true if the operation has sucessfully finished.</returns>
        private static bool DownloadUpdateFiles(Dictionary<string, UpdateFile> dicUpdateFilesToDownload, double dTotalUpdateFilesSizeInKB)
        {

            // Null or empty input counts as success because there is nothing to fetch.
            if (dicUpdateFilesToDownload == null)
                return true;

            if (dicUpdateFilesToDownload.Count == 0)
                return true;

            m_frmProcess.Notify(Translator.TM("|Download Update Files operation has started.|"));

            string strDestinateDirPath = Application.StartupPath + "\\" + m_strDownloadFolderName;

            // Clears files left from an earlier run; a failed delete is ignored and the existing
            // folder is reused.
            if (Directory.Exists(strDestinateDirPath))
            {
                try
                {
                    Utilities.DeleteDirectoryWithNotifications(strDestinateDirPath);
                }

                catch (Exception e)
                {
                    string strError = e.Message;

                }
            }

            if (!Directory.Exists(strDestinateDirPath))
                Directory.CreateDirectory(strDestinateDirPath);


            WebClient webClient = new WebClient();

            // Uses the configured proxy only when it is enabled; otherwise WebClient keeps its
            // default proxy.
            if (Proxy.ProxyEnable)
                webClient.Proxy = Proxy.GetProxy();

            // Every download sends the same credentials, built from the Build name and build
            // values.
            webClient.Credentials = new NetworkCredential(zenraVio.Build.getName(), zenraVio.Build.getBuild());


            m_frmProcess.ResetProcessProgressBarAndProgressLabel();
            m_frmProcess.SetProcessProgressBarMinValue(0);
            // The progress bar range is in kilobytes, matching the rounded total from
            // GetUpdateFilesSize.
            m_frmProcess.SetProcessProgressBarMaxValue((int)(dTotalUpdateFilesSizeInKB));


            string strDestinationFileNamePath = "";
            string strMessage = "";
            int iNumberOfFilesDownloaded = 0;


            m_frmProcess.StartDownloadProcess(strDestinateDirPath, dTotalUpdateFilesSizeInKB);
            
            // Files are fetched one at a time; a file that is missing remotely or fails to
            // download is reported and skipped, and the loop goes on.
            foreach (UpdateFile updateFile in dicUpdateFilesToDownload.Values)
            {
                
                strDestinationFileNamePath = strDestinateDirPath + "\\" + updateFile.Name;


                try
                {
                    if (updateFile.WebPageAssociated == null)
                    {
                        strMessage = string.Format(Translator.TM("|It could not verify if the file: {0} exists.|"), updateFile.HTTPPath);
                        m_frmProcess.Notify("");
                        m_frmProcess.Notify(strMessage);
                        continue;
                    }


                    // Checks the remote file again just before downloading, because it may have
                    // vanished since the size was read.
                    if (!(updateFile.WebPageAssociated.Exists()))
                    {
                        strMessage = string.Format(Translator.TM("|The file: {0} does not exist.|"), updateFile.HTTPPath);
                        m_frmProcess.Notify("");
                        m_frmProcess.Notify(strMessage);
                        continue;
                    }


                    // Saves to "<StartupPath>\DownloadedUpdateFiles\<Name>", overwriting any file
                    // with that name.
                    webClient.DownloadFile(updateFile.HTTPPath, strDestinationFileNamePath);
         
                }

                catch (Exception e)
                {
                    strMessage = Translator.TM("|The file:| ") + updateFile.HTTPPath + Translator.TM(" |could not be downloaded because| ") + "\n" +
                                 Translator.TM("|Exception:| ") + e.Message;

                    if (e.InnerException != null)
                        strMessage = strMessage + "\n" + Translator.TM("|Inner Exception:| ") + e.InnerException.Message;
                    
                    m_frmProcess.Notify("");
                    m_frmProcess.Notify(strMessage);
                    continue;
                }


                // Confirms on disk that the download produced a file, even when no exception was
                // thrown.
                if (!(File.Exists(strDestinationFileNamePath)))
                {
                    strMessage = Translator.TM("|The file:| ") + updateFile.HTTPPath + Translator.TM(" |could not be downloaded because of unkown reasons.|");
                    m_frmProcess.Notify(strMessage);
                    continue;
                }

 
                // Setting File is what makes this entry installable: GetNumberOfFilesToInstall and
                // InstallUpdateFiles skip entries whose File is null or missing.
                updateFile.File = new FileInfo(strDestinationFileNamePath);
                iNumberOfFilesDownloaded++;
                strMessage = Translator.TM("|File:| ") + updateFile.HTTPPath + Translator.TM(" |downloaded|");
                m_frmProcess.Notify("");
                m_frmProcess.Notify(strMessage);
                

            }

            m_frmProcess.Notify("");
            m_frmProcess.Notify(Translator.TM("|Download Update Files operation finished.|"));


            // Succeeds if at least one file arrived; for example, 2 of 3 downloaded still returns
            // true, and only the downloaded ones are installed.
            return iNumberOfFilesDownloaded > 0;
        }

        /// <summary>
        /// This method gets the number of files to install.
        /// </summary>
        /// <param name="dicUpdateFilesToInstall">It is an enumeration of Update Files. It defines which
        /// update files are necessary to install.</param>
        /// <returns>Rreturns the number of files to install</returns>
        private static int GetNumberOfFilesToInstall(Dictionary<string, UpdateFile> dicUpdateFilesToInstall)
        {
            if (dicUpdateFilesToInstall == null)
                return 0;

            if (dicUpdateFilesToInstall.Count == 0)
                return 0;

            int iNumberOfFilesToInstall = 0;

            // Counts only entries that have a downloaded file on disk, so the install progress
            // matches what will actually run.
            foreach (UpdateFile updateFile in dicUpdateFilesToInstall.Values)
            {
                if (updateFile == null)
                    continue;

                if (updateFile.File == null)
                    continue;

                if (!(updateFile.File.Exists))
                    continue;

                iNumberOfFilesToInstall++;
            }


            return iNumberOfFilesToInstall;
        }
  

        /// <summary>
        /// This method realizes the operation to install the necessary update files.
        /// </summary>
        /// <param name="dicUpdateFilesToInstall">It is an enumeration of Update Files. It defines which
        /// update files are necessary to install.</param>
        /// <returns>Returns true if all necessary update files have been installed successflully.</returns>
        private static bool InstallUpdateFiles(Dictionary<string, UpdateFile> dicUpdateFilesToInstall)
        {

            if (dicUpdateFilesToInstall == null)
                return true;

            if (dicUpdateFilesToInstall.Count == 0)
                return true;

            // The count sets the install progress range before any installer runs.
            int iNumberOfFilesToInstall = GetNumberOfFilesToInstall(dicUpdateFilesToInstall);


            m_frmProcess.Notify("");
            m_frmProcess.Notify(Translator.TM("|Install Update Files operation has started.|")  + " " + Translator.TM("|It could take some minutes. Please wait.|"));

            m_frmProcess.StartInstallProcess(iNumberOfFilesToInstall);


            try
            {
                string strMessage = "";
                bool bFileInstalled = false;
                

                // Runs installers in the dictionary's enumeration order; the first failure returns
                // false at once, and the finally block still cleans up.
                foreach (UpdateFile updateFile in dicUpdateFilesToInstall.Values)
                {
                
                    if (updateFile == null)
                        continue;

                    if (updateFile.File == null)
                    {
                        continue;
                    }

                    if (!(updateFile.File.Exists))
                    {
                        continue;
                    }


                    strMessage = "";
                    bFileInstalled = false;


                    // Only Exe and Msi entries are run; any other type is passed over without a
                    // message.
                    if (updateFile.UpdateFileTypeAssociated == UpdateFileType.Exe || updateFile.UpdateFileTypeAssociated == UpdateFileType.Msi)
                    {
                        // An Msi with no arguments gets "/q", so it installs without showing its
                        // UI; the value is written back to the entry.
                        if ((updateFile.UpdateFileTypeAssociated == UpdateFileType.Msi) && (updateFile.ArgumentsToInstall.Trim().Length == 0))
                            updateFile.ArgumentsToInstall = "/q";

                        bFileInstalled = InstallExeOrMsiFile(updateFile, ref strMessage);
                        m_frmProcess.Notify("");
                        m_frmProcess.Notify(strMessage);

                        // Stops the whole install on the first failed file; files after it are not
                        // attempted.
                        if (!bFileInstalled)
                            return false;

                        m_frmProcess.NumberOfFilesInstalled = m_frmProcess.NumberOfFilesInstalled + 1;
                        m_frmProcess.PerformProcessProgressBarStep();
                    }

                  
                }

                m_frmProcess.Notify("");
                m_frmProcess.Notify(Translator.TM("|Install Update Files operation finished.|"));

            }
            catch (Exception e)
            {
                m_frmProcess.Notify("");
                m_frmProcess.Notify(Translator.TM("|Exception unexpected:| ") + e.Message);
            }

            finally
            {
                // Runs on every exit path, including the early return on failure, so the
                // downloaded files are always removed after installing.
                m_frmProcess.FinalizeInstallProcess();
                string strTempDirPath = Application.StartupPath + "\\" + m_strDownloadFolderName;


                if (Directory.Exists(strTempDirPath))
                {
                    try
                    {
                        Utilities.DeleteDirectoryWithNotifications(strTempDirPath);
                    }

                    catch (Exception e)
                    {
                        string strError = e.Message;

                    }
                }
            }

            return true;
        }

        /// <summary>
        /// This method gets the logical drive, where is installed the Operating System.
        /// </summary>
        /// <returns>Rturns a character representing a logical drive.</returns>
        private static string GetLogicalDriveForCurrentOperatingSystem()
        {
            // Finds the drive that holds the system folder by prefix matching, case-insensitively.
            // For example, "C:\Windows\system32" with drives "C:\" and "D:\" returns "C:\".
            string strPathSystem = Environment.GetFolderPath(Environment.SpecialFolder.System);
            string[] arrayLogicalDrives = Environment.GetLogicalDrives();

            if (arrayLogicalDrives == null)
                return "";

            if (arrayLogicalDrives.Length == 0)
                return "";

            foreach (string strLogicalDriveUnderReview in arrayLogicalDrives)
            {
                if (strPathSystem.ToUpper(CultureInfo.InvariantCulture).StartsWith(strLogicalDriveUnderReview.ToUpper(CultureInfo.InvariantCulture)))
                    return strLogicalDriveUnderReview;
            }

            // Returns "" when no drive root is a prefix of the system path; GetGalvatecTempDirPath
            // treats that as no path.
            return "";
        }


        /// <summary>
        /// This method restores the temp environment variable to a previous value and deletes the
        /// directory it pointed to.
        /// </summary>
        /// <param name="strTempEnvVarPathToRestore">It is the value which the Temp Environment Variable will be restored.</param>
        /// <param name="strTempEnvirVarName">It is name of the Temp Environment Variable to be restored/replaced.</param>
        /// <returns>Returns true if the operation can be finished successfully.</returns>
        private static bool RestoreTempEnviromentVariablePath(string strTempEnvVarPathToRestore, string strTempEnvirVarName)
        {
            try
            {
                // Opens, or creates if missing, the current user's Environment key, where per-user
                // variables such as TEMP and TMP are stored.
                RegistryKey registryKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Environment");

                if ((registryKey == null))
                    return false;

                // Reads the value currently stored, which after ModifyTempEnviromentVariablePath
                // is the installer temp folder.
                object objectTemporalPath = registryKey.GetValue(strTempEnvirVarName);

                if (objectTemporalPath == null)
                    return false;

                string strTemporalPath = objectTemporalPath.ToString();

                // Deletes that temp folder before restoring the variable; a failed delete (for
                // example a locked file left behind) is ignored so the restore still happens.
                if (Directory.Exists(strTemporalPath))
                {
                    try
                    {
                        DeleteDirectory(strTemporalPath);
                    }

                    catch (Exception)
                    {
                    }
                }

                // Writes back the earlier path, so later processes using the user environment see
                // the original temp folder.
                registryKey.SetValue(strTempEnvirVarName, strTempEnvVarPathToRestore);

                return true;
            }

            catch (Exception)
            {
                return false;
            }

        }

        /// <summary>
        /// This method deletes all that it is found inside of a directory and the directory itself.
        /// </summary>
        /// <param name="target_dir">It is the full path of the directory that will be deleted.</param>
        public static void DeleteDirectory(string target_dir)
        {
            // Lists files and subfolders before deleting anything, so the loops work on a fixed
            // snapshot.
            string[] strFiles = Directory.GetFiles(target_dir);
            string[] strDirs = Directory.GetDirectories(target_dir);

            foreach (string strFile in strFiles)
            {
                // Skips files that cannot be opened exclusively; clearing attributes first lets
                // read-only files be deleted.
                if (!(IsFileLocked(new FileInfo(strFile))))
                {
                    File.SetAttributes(strFile, FileAttributes.Normal);
                    File.Delete(strFile);
                }
            }


            foreach (string strDir in strDirs)
            {
                DeleteDirectory(strDir);
            }

            // Non-recursive delete: it throws if anything is left, for example a skipped locked
            // file, so callers wrap this call in try/catch.
            Directory.Delete(target_dir, false);
        }

        /// <summary>
        /// This method checks if a file is being using by any process.
        /// </summary>
        /// <param name="file">It is a FileInfo object</param>
        /// <returns>Returns true if a file is being used by any process.</returns>
        public static bool IsFileLocked(FileInfo file)
        {
            try
            {
                // Opening for reading with FileShare.None succeeds only when no other handle is
                // open on the file.
                using (FileStream stream = file.Open(FileMode.Open, FileAccess.Read, FileShare.None))
                {
                    stream.Close();
                }
            }
            catch (IOException)
            {
                //the file is unavailable because it is:
                //still being written to
                //or being processed by another thread
                //or does not exist (has already been processed)
                return true;
            }

            

            // Exceptions other than IOException, such as access being denied, are not caught here
            // and reach the caller.
            return false;
        }

        /// <summary>
        /// This method makes and Installation of a msi file or executable msi file, and in case of
        /// it has installation problems it returns false.
        /// </summary>
        /// <param name="updateFile">Is the UpdateFile object with the File and the arguments to Install 
        /// that need the msi File.</param>
        /// <param name="strResult">If an error occurs this variable will retrieve the reason
        /// (what, why, where what happens and/or maybe the solution)</param>
        private static bool InstallExeOrMsiFile(UpdateFile updateFile, ref string strResult)
        {
            // On every return, strResult holds the message the caller shows, both on success and
            // on failure.
            strResult = "";

            if (updateFile == null)
            {
                strResult = Translator.TM("|Update File does not exist. Object is null.| ");
                return false;
            }

            if (updateFile.File == null)
            {
                strResult = Translator.TM("|Update File does not exist. File is null.| ");
                return false;
            }

            if (!(updateFile.File.Exists))
            {
                strResult = Translator.TM("|Update File does not exist. File is not found.| ");
                return false;
            }


            bool bIsResultError = false;
            int iExitCode = 0;

            string strNewTempEnvVarPath = "";
            string strPreviousTempEnvVarPath = "";

            // Redirects TEMP and then TMP to the installer temp folder. Because || short-circuits,
            // TMP is left alone if the TEMP change fails, and the install is refused.
            if (!ModifyTempEnviromentVariablePath(ref strNewTempEnvVarPath, ref strPreviousTempEnvVarPath, "TEMP") ||
                !ModifyTempEnviromentVariablePath(ref strNewTempEnvVarPath, ref strPreviousTempEnvVarPath, "TMP"))
            {
                strResult = Translator.TM("|The Temp Environment Variable Path could not be changed.|") + "\n" +
                            Translator.TM("|It is not safe to install the| ") + updateFile.File.FullName + Translator.TM(" |file.|");
                return false;
            }


            Process process = null;

            string strGalvatecProcessRunnerPath = Application.StartupPath + "\\galvatecProcessRunner.exe";
            // Passes three arguments to the runner: the quoted installer path, the quoted install
            // arguments and "true". For example: "C:\App\DownloadedUpdateFiles\x.msi" "/q" true.
            string strProcessExecutionArguments = "\"" + updateFile.File.FullName + "\" \"" + updateFile.ArgumentsToInstall + "\" true";


            if (!(File.Exists(strGalvatecProcessRunnerPath)))
            {
                strResult = Translator.TM("|The galvatecProcess Runner application could not be found in:| ") + Application.StartupPath +
                            "\n" + Translator.TM("|It is necessary to install the exe or msi files.| ");

                return false;
            }

            try
            {
                process = new Process();
                process.StartInfo = new ProcessStartInfo(strGalvatecProcessRunnerPath, strProcessExecutionArguments);
                process.StartInfo.UseShellExecute = false;
                process.StartInfo.CreateNoWindow = true;
                // Starts the runner with no window and blocks this worker thread until it exits;
                // there is no timeout.
                process.Start();
                process.WaitForExit();

                iExitCode = process.ExitCode;
            }

            catch (Exception e)
            {
                // A launch failure is given exit code -1, so the finally block below treats it as
                // a failed install.
                iExitCode = -1;
                strResult = Translator.TM("|File:| ") + updateFile.File.FullName + Translator.TM(" |could not be installed because:|") + "\n" +
                            Translator.TM("|Exception:| ") + e.Message;

                if (e.InnerException != null)
                    strResult = strResult + "\n" + Translator.TM("|Inner Exception:| ") + e.InnerException.Message;

                bIsResultError = true;
            }

            finally
            {
                if (process != null)
                    process.Close();


                // Exit code 0 is the only success. Any other code keeps an earlier exception
                // message or, if there is none, sets a generic failure message.
                if (iExitCode == 0)
                {
                    strResult = Translator.TM("|File:| ") + updateFile.File.FullName + Translator.TM(" |installed successfully.|");
                }

                else
                {
                    if (strResult.Length == 0)
                        strResult = Translator.TM("|File:| ") + updateFile.File.FullName + Translator.TM(" |could not be installed.|");

                    bIsResultError = true;

                }

                // Restores TEMP and then TMP even when the install failed. A restore failure only
                // adds text to the message and does not change the returned result.
                if (!(RestoreTempEnviromentVariablePath(strPreviousTempEnvVarPath, "TEMP")) ||
                      !(RestoreTempEnviromentVariablePath(strPreviousTempEnvVarPath, "TMP")))
                {
                    strResult = strResult + "\n\n" + Translator.TM("|The Temp Environment Variable Path:| ") + strPreviousTempEnvVarPath +
                                Translator.TM(" |could not be resarted.|") + "\n" + Translator.TM("|It is not expected.| ");
                }
            }


            if (bIsResultError)
                return false;

            return true;
        }

        /// <summary>
        /// Builds the installer temp folder as "&lt;system drive&gt;Temp\&lt;fixed folder
        /// name&gt;", for example "C:\Temp\..." when Windows is on C:. Returns "" if the system
        /// drive cannot be found.
        /// </summary>
        public static string GetGalvatecTempDirPath()
        {
            string strLogicalDriveForCurrentOperatingSystem = GetLogicalDriveForCurrentOperatingSystem();

            if (strLogicalDriveForCurrentOperatingSystem.Length == 0)
                return "";

            return strLogicalDriveForCurrentOperatingSystem + "Temp" + "\\" + "lordaLioTemp987654321";
        }


        /// <summary>
        /// This method modifies the TEMP or the TMP Enviromental Variable Path changing it to a path
        /// that it will be used to install applications (msi or exe).
        /// </summary>
        /// <param name="strNewTempEnvirVarPath">As an output, this method retrives the new temporal path.</param>
        /// <param name="strPreviousTempEnvirVarPath">As an output, this method retrives the previous temporal path.</param>
        /// <param name="strTempEnvirVarName">It receives the environment variable name to be modified. The TEMP or TMP enviroment variable.</param>
        /// <returns>Retruns false if the Temp Enviroment Variable path could not be altered.</returns>
        private static bool ModifyTempEnviromentVariablePath(ref string strNewTempEnvirVarPath, ref string strPreviousTempEnvirVarPath, string strTempEnvirVarName)
        {
            try
            {
                // Clears both outputs first, so an early false return leaves them as "".
                strNewTempEnvirVarPath = "";
                strPreviousTempEnvirVarPath = "";
                RegistryKey registryKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Environment");

                if ((registryKey == null))
                    return false;

                
                string strGalvatecTempDirPath = GetGalvatecTempDirPath();

                // Creates the target folder before pointing the variable at it, so installers
                // never receive a path that does not exist.
                if (!(Directory.Exists(strGalvatecTempDirPath)))
                    Directory.CreateDirectory(strGalvatecTempDirPath);

                object objectTemporalPath = registryKey.GetValue(strTempEnvirVarName);

                // A user with no such variable under HKCU\Environment gets false, and the install
                // is refused.
                if (objectTemporalPath == null)
                    return false;

                strPreviousTempEnvirVarPath = objectTemporalPath.ToString();

                // Persists the change in the user's registry environment, not just in this
                // process, until RestoreTempEnviromentVariablePath writes the old value back.
                registryKey.SetValue(strTempEnvirVarName, strGalvatecTempDirPath);

                // Reads the value back to confirm the write; strNewTempEnvirVarPath reports what
                // the registry now holds.
                objectTemporalPath = registryKey.GetValue(strTempEnvirVarName);

                if (objectTemporalPath == null)
                    return false;

                strNewTempEnvirVarPath = objectTemporalPath.ToString();


                return true;
            }

            catch (Exception)
            {
                return false;
            }

        }

        /// <summary>
        /// This method initializes an operation to update files.
        /// </summary>
        /// <param name="frmProcess">It is a Window form object inside of an MDI form that shows the process of update files.
        /// It shows two bars. One for download and other for install the update files.</param>
        public static void DownloadAndInstallNecessaryUpdateFilesUsingThread(FrmProcess frmProcess)
        {
            // Without a form there is nowhere to report progress, so nothing starts.
            if (frmProcess == null)
                return;

            m_frmProcess = frmProcess;
            // Closing the form through FormClosedByCustomer aborts the worker. Each call adds
            // another handler to the same event.
            m_frmProcess.FormClosedByCustomer += new EventHandler(AbortDownloadAndInstallNecessaryUpdateFilesThread);
            m_thDownloadAndInstallNecessaryUpdateFiles = new Thread(new ThreadStart(DownloadAndInstallNecessaryUpdateFiles));
            // Returns at once; the worker does all the work and then calls Application.Exit when
            // it finishes.
            m_thDownloadAndInstallNecessaryUpdateFiles.Start();
           
        }

      
    }
}
