/*
 * Creates and extracts zip archives, and prepares product directories for zipping by copying them
 * to a temporary folder and pruning the copy down to the path encoded in a split file name.
 * ZipManager is a single shared instance built by its static constructor. ZipProductDir goes
 * through ZipProductDir_Helper, which resolves the source directory, copies it, prunes the copy
 * and hands it to ZipDirectoryTrigger. ZipDirectoryTrigger runs a caller-supplied zip delegate
 * chosen by its delegate type. ZipDirectory and UnzipFile use System.IO.Compression directly and
 * report failures through a bool and a translated message.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Globalization;
using zenraVio;
using System.IO.Compression;
using zenraVio.DataBase;
using zenraVio.References;
using System.Collections.Generic;

namespace zenraVio.Packing
{
    public class ZipManager
    {
        #region Properties.Public

        public event StringDel NotifyMessage;
        /// <summary>
        /// Each private event holds at most one handler at a time: the trigger clears it,
        /// subscribes the caller's delegate and invokes it immediately.
        /// </summary>
        private event ZipDirDel ExecuteZipOfDirectory;
        private event ZipDirDel2 ExecuteZipOfDirectory2;
        private event ZipDirDel3 ExecuteZipOfDirectory3;

        #endregion Properties.Public

        #region Properties.Static.Public

        public static ZipManager Instance
        {
            get { return ZipManager.m_Instance; }
        }

        private static ZipManager m_Instance;

        #endregion Properties.Static.Public

        #region ZipManager

        /// <summary>
        /// Runs once per application domain before the class is first used, creating the shared
        /// instance and activating the loader in the same step.
        /// </summary>
        static ZipManager()
        {
            ZipManager.m_Instance = new ZipManager();
            // load assembly if not yet loaded
            zenraVio.References.DllsLoader.Instance.ActivateLoader();
        }
        private ZipManager()
        {

        }

        #endregion ZipManager

        #region Public

        /// <summary>
        /// Replaces any existing subscribers with notifyMessageDel and calls it with strMsg, so
        /// exactly one handler receives each message. A null delegate means nothing is sent.
        /// </summary>
        public void NotifyMessageTrigger(string strMsg, StringDel notifyMessageDel)
        {
            if (notifyMessageDel == null)
                return;

            if (this.NotifyMessage != null)
                this.NotifyMessage = null;

            this.NotifyMessage += new StringDel(notifyMessageDel);
            this.NotifyMessage(strMsg);
        }

        /// <summary>
        /// Runs zipDirDel and returns its result; strReturnMsg is cleared first and then filled by
        /// the delegate or by this method. The case is chosen by the delegate's type name alone,
        /// without its namespace. ZipDirDel receives the four path pieces, ZipDirDel2 also receives
        /// the argument string and both flags, and ZipDirDel3 receives a single combined zip path
        /// and bZipFilesOnly. Any other delegate type returns false with a message.
        /// </summary>
        public bool ZipDirectoryTrigger(string strDirPathToZip
                                      , string strZipFileName
                                      , string strZipFileNamePrefix
                                      , string strDestDirPath
                                      , string strSpecificArgumentsToZip
                                      , bool bAllowExes
                                      , bool bZipFilesOnly
                                      , Delegate zipDirDel
                                      , ref string strReturnMsg)
        {
            strReturnMsg = "";

            if (zipDirDel == null)
            {
                strReturnMsg = string.Format(Translator.TM("|The Zip Directory Trigger does not have a Zip Directory Method to Zip the '{0}' Directory.|"), strDirPathToZip);
                return false;
            }

            switch(zipDirDel.GetType().Name)
            { 
                case "ZipDirDel":
                {
                    if (this.ExecuteZipOfDirectory != null)
                        this.ExecuteZipOfDirectory = null;

                    ZipDirDel execZipDirDel = (ZipDirDel)zipDirDel;

                    this.ExecuteZipOfDirectory += new ZipDirDel(execZipDirDel);
                    return this.ExecuteZipOfDirectory(strDirPathToZip
                                                    , strZipFileName
                                                    , strZipFileNamePrefix
                                                    , strDestDirPath
                                                    , ref strReturnMsg);
                }

                case "ZipDirDel2":
                {
                    if (this.ExecuteZipOfDirectory2 != null)
                        this.ExecuteZipOfDirectory2 = null;

                    ZipDirDel2 execZipDirDel2 = (ZipDirDel2)zipDirDel;

                    this.ExecuteZipOfDirectory2 += new ZipDirDel2(execZipDirDel2);
                    return this.ExecuteZipOfDirectory2(strDirPathToZip
                                                     , strZipFileName
                                                     , strZipFileNamePrefix
                                                     , strDestDirPath
                                                     , strSpecificArgumentsToZip
                                                     , bAllowExes
                                                     , bZipFilesOnly
                                                     , ref strReturnMsg);
                }

                case "ZipDirDel3":
                {
                    if (this.ExecuteZipOfDirectory3 != null)
                        this.ExecuteZipOfDirectory3 = null;

                    ZipDirDel3 execZipDirDel3 = (ZipDirDel3)zipDirDel;

                    this.ExecuteZipOfDirectory3 += new ZipDirDel3(execZipDirDel3);

                    // For example, destination C:\Out, prefix v2_ and name Prod give
                    // C:\Out\v2_Prod.zip. A name already ending in .zip, in any letter case, keeps
                    // its extension.
                    string strZipFilePath = strDestDirPath + "\\" + strZipFileNamePrefix + strZipFileName;
                    if (!strZipFilePath.ToUpperInvariant().EndsWith(".ZIP"))
                        strZipFilePath = strZipFilePath + ".zip";

                    return this.ExecuteZipOfDirectory3(strDirPathToZip
                                                     , strZipFilePath
                                                     , bZipFilesOnly
                                                     , ref strReturnMsg);
                }

                default: break;
            }

            strReturnMsg = string.Format(Translator.TM("|There is not a Zip Directory Method to Zip the {0} Directory.|"), strDirPathToZip);
            return false;
        }

        /// <summary>
        /// Short form: returns false without a message when the directory is missing; otherwise
        /// calls the full overload with bZipFilesOnly false and discards its message.
        /// </summary>
        public bool ZipDirectory(string strDirectoryPath, string strZipFilePath)
        {
            if (!Directory.Exists(strDirectoryPath))
                return false;

            DirectoryInfo diDir = new DirectoryInfo(strDirectoryPath);
            bool bZipFilesOnly = false;
            string strReturnMsg = "";

            return this.ZipDirectory(strDirectoryPath, strZipFilePath, bZipFilesOnly, ref strReturnMsg);
        }

        /// <summary>
        /// Returns true only when the archive file exists after CreateFromDirectory. Any exception
        /// becomes a false result carrying the translated text plus the exception details. This
        /// includes the IOException that CreateFromDirectory throws when strZipFilePath already
        /// exists.
        /// </summary>
        public bool ZipDirectory(string strDirectoryPath, string strZipFilePath, bool bZipFilesOnly, ref string strReturnMsg)
        {
            strReturnMsg = "";
            try
            {
                if (!Directory.Exists(strDirectoryPath))
                {
                    strReturnMsg = string.Format(Translator.TM("|The Directory {0} to Zip does not exist.|"), strDirectoryPath);
                    return false;
                }

                ZipFile.CreateFromDirectory(strDirectoryPath, strZipFilePath);

                if (File.Exists(strZipFilePath))
                    return true;

                strReturnMsg = string.Format(Translator.TM("|The Zip File {0} could not be created.|"), strZipFilePath);
                return false;            
            }

            catch (Exception exc)
            {
                strReturnMsg = string.Format(Translator.TM("|The Directory {0} could not be Zipped.|"), strDirectoryPath) + "\n\n" + zenraVio.Utilities.GetExceptionMsg(exc);
                return false;
            }
        }

        /// <summary>
        /// Returns the part before the first split character; for example, Prod^Bin^Lib with '^'
        /// gives Prod. A blank name, or one without that character, comes back whole.
        /// </summary>
        private string GetFirstDirNameOfHsbFileName(string strHsbFileName, char charUsedToSplitDirectoryNamesFromFileName)
        {
            if (strHsbFileName.Trim().Length == 0)
                return strHsbFileName;

            string[] vDirsAndNameOfHsbFile = strHsbFileName.Split(charUsedToSplitDirectoryNamesFromFileName);
            if (vDirsAndNameOfHsbFile == null || vDirsAndNameOfHsbFile.Length == 0)
                return strHsbFileName;

            return vDirsAndNameOfHsbFile[0];
        }

        /// <summary>
        /// Tries '^' first and uses '_' only when '^' does not split the name, taking the first
        /// piece whenever there are at least two. Examples: A^B_C gives A, Prod_2_1 gives Prod, and
        /// Prod stays Prod.
        /// </summary>
        public string GetFirstDirNameOfHsbFileName(string strHsbFileName)
        {
            if (strHsbFileName.Trim().Length == 0)
                return strHsbFileName;

            string[] vDirsAndNameOfHsbFile = strHsbFileName.Split('^');
            if (vDirsAndNameOfHsbFile != null && vDirsAndNameOfHsbFile.Length > 1)
                return vDirsAndNameOfHsbFile[0];

            vDirsAndNameOfHsbFile = strHsbFileName.Split('_');
            if (vDirsAndNameOfHsbFile != null && vDirsAndNameOfHsbFile.Length > 1)
                return vDirsAndNameOfHsbFile[0];

            return strHsbFileName;
        }

        /// <summary>
        /// Prunes the copied tree so that only the path named by the split file name remains. Piece
        /// 0 names the start directory itself, and each following piece names the subdirectory to
        /// keep at the next level. At each level, every other subdirectory and every file is
        /// deleted before the walk descends into the kept one. Example: A^B^C keeps B under the
        /// start directory and C under B, ending at start\B\C. Returns false if a named
        /// subdirectory is missing.
        /// </summary>
        private bool AdjustDirectoryStructureToHsbFileName(string strDirPathToAdjust, string strHsbFileName, char charUsedToSplitDirectoryNamesFromFileName, bool bZipFilesOnly)
        {
            if (!Directory.Exists(strDirPathToAdjust))
                return false;

            DirectoryInfo diSoftest = new DirectoryInfo(strDirPathToAdjust);
            string[] vDirsAndNameOfHsbFile = strHsbFileName.Split(charUsedToSplitDirectoryNamesFromFileName);
            if (vDirsAndNameOfHsbFile == null || vDirsAndNameOfHsbFile.Length == 0)
                return false;

            // A name with no split character needs no pruning. This return happens before the try,
            // so the bZipFilesOnly cleanup in finally does not run.
            if (vDirsAndNameOfHsbFile.Length == 1)
                return true;

            int count = 0;
            DirectoryInfo[] vDirs = null;
            FileInfo[] vFiles = null;
            string strDirToDelete = "";
            System.Collections.Generic.List<string> lstDirNamesToDelete = new System.Collections.Generic.List<string>();
            System.Collections.Generic.List<string> lstFileNamesToDelete = new System.Collections.Generic.List<string>();

            try
            {
                while (count < vDirsAndNameOfHsbFile.Length - 1)
                {
                    count++;

                    lstDirNamesToDelete.Clear();
                    lstFileNamesToDelete.Clear();

                    // Path of the subdirectory that survives this level. The loop below skips it
                    // by full path, ignoring case, and queues every other subdirectory for
                    // deletion.
                    strDirToDelete = diSoftest.FullName + "\\" + vDirsAndNameOfHsbFile[count];

                    if (!Directory.Exists(strDirToDelete))
                        return false;

                    vDirs = diSoftest.GetDirectories();
                    if (vDirs == null || vDirs.Length == 0)
                        return false;

                    foreach (DirectoryInfo diSubDir in vDirs)
                        if (diSubDir == null)
                            continue;
                        else if (!diSubDir.Exists)
                            continue;
                        else if (diSubDir.FullName.ToUpper(System.Globalization.CultureInfo.InvariantCulture) == strDirToDelete.ToUpper(System.Globalization.CultureInfo.InvariantCulture))
                            continue;
                        else
                            lstDirNamesToDelete.Add(diSubDir.FullName);

                    foreach (string strSubDirPathToDelete in lstDirNamesToDelete)
                        if (Directory.Exists(strSubDirPathToDelete))
                            Utilities.DeleteDirectory(strSubDirPathToDelete);

                    // Files lying directly in the current level are deleted too, so only the kept
                    // subdirectory remains before the walk descends into it.
                    vFiles = diSoftest.GetFiles();
                    if (vFiles != null && vFiles.Length != 0)
                    {
                        foreach (FileInfo fiFile2Delete in vFiles)
                            if (fiFile2Delete == null)
                                continue;
                            else if (!fiFile2Delete.Exists)
                                continue;
                            else
                                lstFileNamesToDelete.Add(fiFile2Delete.FullName);

                        foreach (string strFilePathToDelete in lstFileNamesToDelete)
                            if (File.Exists(strFilePathToDelete))
                                File.Delete(strFilePathToDelete);
                    }

                    if (!Directory.Exists(strDirToDelete))
                        return false;

                    diSoftest = new DirectoryInfo(strDirToDelete);
                }
            }
            finally
            { 
                // Runs on every exit from the try, including early false returns and exceptions.
                // With bZipFilesOnly set, it deletes every subdirectory of the deepest directory
                // reached, leaving only that directory's files.
                if (bZipFilesOnly && diSoftest != null)
                {
                    DirectoryInfo[] vSubDirs = diSoftest.GetDirectories();
                    if (vSubDirs != null && vSubDirs.Length != 0)
                        foreach (DirectoryInfo diSubDir in vSubDirs)
                            if (diSubDir == null)
                                continue;
                            else if (!diSubDir.Exists)
                                continue;
                            else
                                Utilities.DeleteDirectory(diSubDir.FullName);
                }
            }

            return true;
        }

        /// <summary>
        /// Shared body of both ZipProductDir overloads. strDirName is the split file name, and its
        /// first piece names the product directory under strRootDirPath. For example, root C:\Src
        /// and Prod^Bin with '^' give C:\Src\Prod. If that directory is missing and the piece has
        /// no underscore, C:\Src\ProdRel is tried instead. The directory is then copied into the
        /// temporary path, the copy is pruned, and the copy is zipped.
        /// </summary>
        private bool ZipProductDir_Helper(string strRootDirPath
                                        , string strDirName
                                        , string strRenamedDirToZip
                                        , string strSpecificArgumentsToZip
                                        , string strDestDirPath
                                        , string strZipFileNamePrefix
                                        , string strTempDirPathToZip
                                        , bool bAllowExes
                                        , bool bZipFilesOnly
                                        , char charUsedToSplitDirectoryNamesFromFileName
                                        , StringDel notifyMsgDel
                                        , Delegate zipDirDel
                                        , ref string strReturnMsg)
        {
            strReturnMsg = "";

            // determine product dir to zip
            string strDirNameWithBaseVers = this.GetFirstDirNameOfHsbFileName(strDirName, charUsedToSplitDirectoryNamesFromFileName);

            if (strDirNameWithBaseVers.Trim().Length == 0)
            {
                strReturnMsg = string.Format(Translator.TM("|The Directory Name below the '{0}' Root Directory is Unknown.|"), strDirNameWithBaseVers);
                return false;
            }

            string strRootDirToZip = strRootDirPath + "\\" + strDirNameWithBaseVers;

            if (!Directory.Exists(strRootDirToZip))
            {
                if (strDirNameWithBaseVers.IndexOf('_') < 0)
                    strRootDirToZip = strRootDirPath + "\\" + strDirNameWithBaseVers + "Rel";

                if (!Directory.Exists(strRootDirToZip))
                {
                    strReturnMsg = string.Format(Translator.TM("|The '{0}' Directory Path to Zip does not exist.|"), strRootDirToZip);
                    return false;
                }
            }

            // get dir to zip
            if (strTempDirPathToZip.Trim().Length == 0)
            {
                strReturnMsg = string.Format(Translator.TM("|The '{0}' Temporal Directory Path used to Zip is Unknown.|"), strTempDirPathToZip);
                return false;
            }

            if (zipDirDel == null)
            {
                strReturnMsg = string.Format(Translator.TM("|There is not a Zip File Method to Zip the '{0}' Product Directory below '{1}'.|"), strDirName, strRootDirPath);
                return false;
            }

            string strDirToZip = "";
            string strTempDirToZip = "";
            string strDirNameForTempDir = "";

            strDirNameForTempDir = strDirNameWithBaseVers;

            // Any product name starting with UPDATER, in any letter case, is copied into a
            // temporary subdirectory named Updater.
            if (strDirNameForTempDir.ToUpper(System.Globalization.CultureInfo.InvariantCulture).StartsWith("UPDATER"))
                strDirNameForTempDir = "Updater";

            // strDirToZip only feeds the zip file name lookup; a blank strRenamedDirToZip falls
            // back to the product directory name.
            if (strRenamedDirToZip.Trim().Length == 0)
                strDirToZip = strDirNameWithBaseVers;
            else
                strDirToZip = strRenamedDirToZip;

            strTempDirToZip = strTempDirPathToZip + "\\" + strDirNameForTempDir;
            // A leftover copy from an earlier run is removed first, so the copy reflects the
            // current source.
            if (Directory.Exists(strTempDirToZip))
                Utilities.DeleteDirectory(strTempDirToZip);

            Utilities.CopyDirectory2(new DirectoryInfo(strRootDirToZip), new DirectoryInfo(strTempDirToZip), true);
            
            // Pruning acts on the temporary copy, never on strRootDirToZip.
            if (!this.AdjustDirectoryStructureToHsbFileName(strTempDirToZip
                                                          , strDirName
                                                          , charUsedToSplitDirectoryNamesFromFileName
                                                          , bZipFilesOnly))
            {
                strReturnMsg = string.Format(Translator.TM("|The Directory Structure below '{0}' could not be adjusted to the '{1}' Hsb File Name.|"), strTempDirToZip, strDirName);
                return false;
            }

            string strZipFileName = zenraVio.DataBase.GALVATECUserFPLocal.Instance.GetZipFileNameFromZipFileDirectoryName(strDirToZip);

            return this.ZipDirectoryTrigger(strTempDirToZip
                                          , strZipFileName
                                          , strZipFileNamePrefix
                                          , strDestDirPath
                                          , strSpecificArgumentsToZip
                                          , bAllowExes
                                          , bZipFilesOnly
                                          , zipDirDel
                                          , ref strReturnMsg);
        }

        /// <summary>
        /// This overload and the next differ only in the delegate type they accept. Both forward
        /// everything to ZipProductDir_Helper, where ZipDirectoryTrigger picks the call shape from
        /// that type.
        /// </summary>
        public bool ZipProductDir(string strRootDirPath
                                , string strDirName
                                , string strRenamedDirToZip
                                , string strSpecificArgumentsToZip
                                , string strDestDirPath
                                , string strZipFileNamePrefix
                                , string strTempDirPathToZip
                                , bool bAllowExes
                                , bool bZipFilesOnly
                                , char charUsedToSplitDirectoyNamesFromFileName
                                , StringDel notifyMsgDel
                                , ZipDirDel2 zipDirDel
                                , ref string strReturnMsg)
        {
            return this.ZipProductDir_Helper(strRootDirPath
                                           , strDirName
                                           , strRenamedDirToZip
                                           , strSpecificArgumentsToZip
                                           , strDestDirPath
                                           , strZipFileNamePrefix
                                           , strTempDirPathToZip
                                           , bAllowExes
                                           , bZipFilesOnly
                                           , charUsedToSplitDirectoyNamesFromFileName
                                           , notifyMsgDel
                                           , zipDirDel
                                           , ref strReturnMsg); 
        }
        public bool ZipProductDir(string strRootDirPath
                                , string strDirName
                                , string strRenamedDirToZip
                                , string strSpecificArgumentsToZip
                                , string strDestDirPath
                                , string strZipFileNamePrefix
                                , string strTempDirPathToZip
                                , bool bAllowExes
                                , bool bZipFilesOnly
                                , char charUsedToSplitDirectoyNamesFromFileName
                                , StringDel notifyMsgDel
                                , ZipDirDel3 zipDirDel
                                , ref string strReturnMsg)
        {
            return this.ZipProductDir_Helper(strRootDirPath
                                           , strDirName
                                           , strRenamedDirToZip
                                           , strSpecificArgumentsToZip
                                           , strDestDirPath
                                           , strZipFileNamePrefix
                                           , strTempDirPathToZip
                                           , bAllowExes
                                           , bZipFilesOnly
                                           , charUsedToSplitDirectoyNamesFromFileName
                                           , notifyMsgDel
                                           , zipDirDel
                                           , ref strReturnMsg);
        }

        /// <summary>
        /// Returns false with a message when the file is missing or its extension is not .zip,
        /// compared without regard to case. Entries whose names end in a slash or backslash are
        /// created as directories; for other entries the parent directory is created first. An
        /// exception returns false with the translated text and the exception details, and entries
        /// extracted before the failure stay on disk.
        /// </summary>
        public bool UnzipFile(string strFilePathToUnzip, string strDestinationDirectoryPath, ref DateTime dtLastFilesUpdating, ref string strReturnMsg)
        {
            strReturnMsg = "";

            try
            {
                if (!File.Exists(strFilePathToUnzip))
                {
                    strReturnMsg = string.Format(Translator.TM("|The File {0} to Unzip does not exist.|"), strFilePathToUnzip);
                    return false;
                }

                FileInfo fiInstallationZipFile = new FileInfo(strFilePathToUnzip);

                if (string.Compare(fiInstallationZipFile.Extension, ".ZIP", true) != 0)
                { 
                    strReturnMsg = string.Format(Translator.TM("|The File {0} is not a valid Zip File.|"), strFilePathToUnzip);
                    return false;
                }

                // Entry by entry, so files already present in the destination are overwritten.
                using (ZipArchive archive = ZipFile.OpenRead(fiInstallationZipFile.FullName))
                {
                    foreach (ZipArchiveEntry entry in archive.Entries)
                    {
                        string strEntryPath = Path.GetFullPath(Path.Combine(strDestinationDirectoryPath, entry.FullName));
                        if (entry.FullName.EndsWith("/") || entry.FullName.EndsWith("\\"))
                        {
                            Directory.CreateDirectory(strEntryPath);
                            continue;
                        }
                        Directory.CreateDirectory(Path.GetDirectoryName(strEntryPath));
                        entry.ExtractToFile(strEntryPath, true);
                    }
                }
                return true;
            }

            catch (Exception exc)
            {
                strReturnMsg = string.Format(Translator.TM("|The Zip File {0} could not be Unzipped.|"), strFilePathToUnzip) + "\n\n" + zenraVio.Utilities.GetExceptionMsg(exc);
                return false;          
            }
        }

        public bool UnzipFile(string strFilePathToUnzip, string strDestinationDirectoryPath, ref DateTime dtLastFilesUpdating)
        { 
            string strReturnMsg ="";
            return this.UnzipFile(strFilePathToUnzip, strDestinationDirectoryPath, ref dtLastFilesUpdating, ref strReturnMsg);
        }

        public bool UnzipFile(string strFilePathToUnzip, string strDestinationDirectoryPath, ref string strReturnMsg)
        { 
            strReturnMsg = "";
            // Convert.ToDateTime with a null string returns DateTime.MinValue, which is passed on
            // as the date.
            DateTime dtLastFilesUpdating = Convert.ToDateTime((string) null);
            return this.UnzipFile(strFilePathToUnzip, strDestinationDirectoryPath, ref dtLastFilesUpdating, ref strReturnMsg);
        }

        /// <summary>
        /// Simplest form: the message is dropped, so only the bool reports success.
        /// </summary>
        public bool UnzipFile(string strFilePathToUnzip, string strDestinationDirectoryPath)
        { 
            string strReturnMsg = "";
            return this.UnzipFile(strFilePathToUnzip, strDestinationDirectoryPath, ref strReturnMsg);
        }

        #endregion Public
    }
}
