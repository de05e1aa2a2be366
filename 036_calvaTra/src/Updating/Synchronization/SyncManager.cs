/*
 * Mirrors product files between a source and a target directory by running ROBOCOPY, and lets the
 * user pick a shared files directory that is stored in the product settings. SyncProductFiles
 * wraps the validating worker so every failure, thrown or not, comes back as false with a message.
 * The SyncMode decides which directory's settings are read and written and what ROBOCOPY skips.
 */
using calvaTra.Settings;
using garviNix.Localisation;
using zenraVio;
using zenraVio.Applications;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using WinForms = System.Windows.Forms;

namespace calvaTra.Updating.Synchronization
{
    public class SyncManager
    {
        #region Properties
        public static SyncManager Instance { get; } = new SyncManager();

        private string FileName_Of_SourceDirPathToSyncFiles { get { return "SourceDirPathToSyncFiles.txt"; } }
        #endregion


        #region Constructors
        private SyncManager()
        {

        }
        #endregion


        #region Private
        /// <summary>
        /// Checks the inputs in order and returns false with the first matching message; only when
        /// both directories exist does ROBOCOPY run, and this thread blocks until it exits.
        /// </summary>
        private bool SyncProductFilesX(SyncData syncData, ref string strReturnMsg)
        {
            strReturnMsg = "";

            if (syncData == null)
            {
                strReturnMsg = Localisation.Translate("|There is no the synchronization data.|");
                return false;
            }

            if (syncData.AppInfo == null)
            {
                strReturnMsg = Localisation.Translate("|There is no the application information.|");
                return false;
            }

            if (!Directory.Exists(syncData.SourceDirPath))
            {
                strReturnMsg = Localisation.Translate("|There is no the source directory path to sync the files.|");
                return false;
            }

            if (!Directory.Exists(syncData.TargetDirPath))
            {
                strReturnMsg = Localisation.Translate("|There is no the target directory path to sync the files.|");
                return false;
            }

            // With SyncMode.Unknown, or any other mode, the list stays empty and ROBOCOPY runs with
            // no source or target.
            List<string> arguments = new List<string>();
            if (syncData.SyncMode == SyncMode.LocalToRemote)
            {
                string strProductSettingsFilePath = syncData.SourceDirPath + "\\" + ProductSettingsManager.Instance.ProductSettingsFileName;
                // /MIR makes the target an exact copy and deletes target files missing from the
                // source; /R:2 and /W:5 retry a failed copy twice, 5 seconds apart; /XF keeps the
                // product settings file out of the copy.
                arguments.AddRange(new[] { syncData.SourceDirPath, syncData.TargetDirPath, "/MIR", "/R:2", "/W:5", "/XF", strProductSettingsFilePath });
            }
            else if (syncData.SyncMode == SyncMode.RemoteToLocal)
            {
                string strSupportToolsDirPath = syncData.SourceDirPath + "\\" + ProductManager.Instance.CalsaTraDirName;
                // Here a subdirectory of the source is excluded with /XD, and /XX leaves files and
                // directories that exist only in the target in place instead of letting /MIR
                // delete them.
                arguments.AddRange(new[] { syncData.SourceDirPath, syncData.TargetDirPath, "/MIR", "/R:2", "/W:5", "/XD", strSupportToolsDirPath, "/XX" });
            }

            using (Process process = new Process())
            {
                var psi = new ProcessStartInfo
                {
                    FileName = "ROBOCOPY",
                    WindowStyle = ProcessWindowStyle.Hidden
                };
                // Each entry is quoted separately, so paths that contain spaces reach ROBOCOPY
                // intact.
                psi.Arguments = string.Join(" ", arguments.ConvertAll(strArgument => "\"" + strArgument + "\""));
                process.StartInfo = psi;

                process.Start();
                process.WaitForExit();
            }

            // ROBOCOPY's exit code is not read, so any run that starts and finishes returns true.
            return true;
        }
        #endregion


        #region Public
        public bool SyncProductFiles(SyncData syncData, ref string strReturnMsg)
        {
            strReturnMsg = "";

            try
            {
                // Exceptions, such as Process.Start not finding ROBOCOPY, become false plus the
                // exception text.
                return SyncProductFilesX(syncData, ref strReturnMsg);
            }
            catch (Exception ex)
            {
                strReturnMsg = Localisation.Translate("|The synchronization of the product files failed.|") + "\n" + ex.ToString();
                return false;
            }
        }

        public string GetFilePath_Of_SourceDirPathToSyncFiles(SyncData syncData)
        {
            if(syncData == null) { return ""; }

            return syncData.TargetDirPath + "\\" + FileName_Of_SourceDirPathToSyncFiles;
        }

        public string GetSourceDirPathToSyncFiles(SyncData syncData)
        {
            if (syncData == null) { return ""; }

            string strFilePath = GetFilePath_Of_SourceDirPathToSyncFiles(syncData);
            if(!File.Exists(strFilePath)) 
            {
                return "";
            }

            // The whole file content is taken as the path; an empty string comes back when the
            // file or the named directory does not exist.
            string strDir = File.ReadAllText(strFilePath);
            if (!Directory.Exists(strDir))
            {
                return "";
            }
            return strDir;
        }

        public string SelectSharedFilesDirPath(string strInitialDirPath)
        {
            using (var dialog = new WinForms.FolderBrowserDialog())
            {
                dialog.Description = Localisation.Translate("|Select the shared files directory path.|");
                // A start path that does not exist is not passed on, and the dialog then opens at
                // its default location.
                if(Directory.Exists(strInitialDirPath))
                {
                    dialog.SelectedPath = strInitialDirPath;
                }
                dialog.ShowNewFolderButton = true;
                // Only Cancel yields an empty string; any other result returns the selected path.
                if (dialog.ShowDialog() == WinForms.DialogResult.Cancel)
                { return ""; }

                return dialog.SelectedPath;
            }
        }

        public string GetOrSelect_SharedFilesDirPath(SyncData syncData)
        {
            // Unknown mode, missing settings, a cancelled dialog or a chosen directory that does
            // not exist all return an empty string and save nothing.
            if (syncData == null || syncData.SyncMode == SyncMode.Unknown) { return ""; }

            ProductSettings productSettings = null;

            // Settings are read from the source directory for LocalToRemote and from the target
            // directory for RemoteToLocal, and are saved back to that same directory below.
            if (syncData.SyncMode == SyncMode.LocalToRemote)
            {
                productSettings = ProductSettingsManager.Instance.GetProductSettingsFromDir(syncData.SourceDirPath);
            }
            else if (syncData.SyncMode == SyncMode.RemoteToLocal)
            {
                productSettings = ProductSettingsManager.Instance.GetProductSettingsFromDir(syncData.TargetDirPath);
            }

            if (productSettings == null)
            { return ""; }

            string strSharedFilesDirPath = SelectSharedFilesDirPath(productSettings.SharedFilesDirectoryPath);
            if(!Directory.Exists(strSharedFilesDirPath)) { return ""; }

            productSettings.SharedFilesDirectoryPath = strSharedFilesDirPath;

            string strMsgSavedData = "";
            if (syncData.SyncMode == SyncMode.RemoteToLocal)
            {
                // The save message is not read, so the chosen path is returned even if saving
                // fails.
                ProductSettingsManager.Instance.SaveProductSettings(productSettings, syncData.TargetDirPath, ref strMsgSavedData);
            }
            else if(syncData.SyncMode == SyncMode.LocalToRemote)
            {
                ProductSettingsManager.Instance.SaveProductSettings(productSettings, syncData.SourceDirPath, ref strMsgSavedData);
            }

            return productSettings.SharedFilesDirectoryPath;
        }
        #endregion
    }
}
