/*
 * Reads license data out of fingerprint BMP files through a native fingerprint DLL, choosing the
 * 64-bit or 32-bit wrapper once per process in the static constructor. LoadFingerPrintAtlDll loads
 * that DLL first. Each query after that runs in the same order: find a candidate file by walking
 * directories or searching a known location, load it with LoadFingerPrint, then read named int or
 * string tokens from the DLL's current contents. Higher-level methods combine these steps. They
 * try the product install folder, then the License Manager folder read from the registry, then the
 * updater folder, and return the first license id above zero.
 */
using Microsoft.Win32.SafeHandles;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

using zenraVio.Applications;
using zenraVio.Diagnostics;
using zenraVio.galvatecRegistry;
using zenraVio.Hardware;
using zenraVio.Licensing;
using zenraVio.OldFiles;
using lordaLio.galvatecFPWrapper;

namespace zenraVio
{
    /// <summary>
    /// Class that wraps the fingerprint functions of the fingerprint DLL.
    /// </summary>
    public static class FpDllLink
    {
        #region VARIABLES AND PROPERTIES

        /// <summary>
        /// Chooses FingerPrintAtl64 or FingerPrintAtl32 for every native call in this class. Only
        /// the static constructor sets it, so it is fixed for the life of the process.
        /// </summary>
        private static bool m_bIs64BitsProcess = false;

        /// <summary>
        /// Passed to mySetupFingerPrint before every descramble in LoadFingerPrint. Each file
        /// loaded by this class is opened with this one key.
        /// </summary>
        private static string m_strFingerprintInitKey = "GalvatecDataBase10";

        /// <summary>
        /// Registry key under LocalMachine whose value named by m_strLicenseManagerLocationName
        /// holds the License Manager folder path.
        /// </summary>
        private static string m_strLicenseManagerKeyPath = @"Software\BRIDALIX\License Manager";
        private static string m_strLicenseManagerLocationName = "Location";


        /// <summary>
        /// Exact name of the preferred file. GetPreferedFingerprintFileInfoFromFileInfoArray
        /// returns a file with this name at once, ignoring case.
        /// </summary>
        private static string m_strDefaultFingerprintFileName = "fingerprint.bmp";
        private static string m_strFingerprintFileNameWithoutExt = "fingerprint";
        /// <summary>
        /// Base pattern for the non-exact search. GetFingerPrintFiles uppercases it and appends
        /// ".BMP", which gives "FINGERPRINT*.BMP".
        /// </summary>
        private static string m_strFingerprintFileNameSearchPatternWithoutExt = "fingerprint*";
        private static string m_strFingerprintFileNameSearchPattern = "fingerprint*.bmp";
        /// <summary>
        /// Matches files produced by the Rename mode of ModifyFingerprintFileNames, which is what
        /// the Reset mode looks for.
        /// </summary>
        private static string m_strFingerprintFileRenamedSearchPattern = "ren_fingerprint*.bmpren_";
        /// <summary>
        /// Added to both the start and the end of a name when renaming, and stripped from both ends
        /// on reset. Its length is used twice in the Substring that restores the name.
        /// </summary>
        private static string m_strFingerprintRenamedPrefix = "ren_";
        private static string m_strDefaultHardwareName = "Computer-H0";
        /// <summary>
        /// Compared case-insensitively as a substring of file names. Any name containing it counts
        /// as a trial fingerprint, wherever it appears in the name.
        /// </summary>
        private static string m_strTrialName = "Trial";

        /// <summary>
        /// SetLastError is true, so Marshal.GetLastWin32Error in LoadFingerPrintAtlDll reports the
        /// failure code of this call.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern IntPtr LoadLibrary(string lpFileName);

        public static string LicenseManagerKeyPath => m_strLicenseManagerKeyPath;

        public static string LicenseManagerLocationName => m_strLicenseManagerLocationName;

        /// <summary>
        /// Evaluated on every get, so each use reads the registry again. It returns whatever
        /// RegistryAccess gives for the Location value, which callers pass to Directory.Exists
        /// before use.
        /// </summary>
        public static string CYBEVANLicenseManagerDirPath
        {
            get
            {
                // The registry view follows ProcessPlatform.Is64Bit() rather than
                // m_bIs64BitsProcess. A 32-bit process on a 64-bit system therefore still reads
                // the x64 view.
                var platform = RegistryPlatform.Win32;
                if (ProcessPlatform.Is64Bit())
                {
                    platform = RegistryPlatform.x64;
                }
                return RegistryAccess.GetRegValueFromLocalMachine(LicenseManagerKeyPath,
                                                                  LicenseManagerLocationName, platform);

            }
        }

        public static string DefaultFingerprintFileName => m_strDefaultFingerprintFileName;

        public static string FingerprintFileNameWithoutExt => m_strFingerprintFileNameWithoutExt;

        public static string DefaultHardwareName => m_strDefaultHardwareName;

        #endregion //VARIABLES AND PROPERTIES
        #region CONSTRUCTORS

        /// <summary>
        /// Sets m_bIs64BitsProcess to true only when ProcessPlatform.Is64Bit() is true and
        /// Is32BitProcessOn64BitProcessor() is false. A 32-bit system and a 32-bit process on a
        /// 64-bit system both select the 32-bit wrapper.
        /// </summary>
        static FpDllLink()
        {
            if (!ProcessPlatform.Is64Bit())
            {
                m_bIs64BitsProcess = false;
                return;
            }

            if (ProcessPlatform.Is32BitProcessOn64BitProcessor())
            {
                m_bIs64BitsProcess = false;
                return;
            }

            m_bIs64BitsProcess = true;
            return;
        }

        
        #endregion //CONSTRUCTORS
        #region FINGERPRINT INT AND STRING TOKENS

        /// <summary>
        /// Loads the DLL by full path from the given folder, picking the file name from the wrapper
        /// that matches the process bitness. It returns true when LoadLibrary gives a non-zero
        /// handle. On failure it returns false, with iErrorNumber holding the Win32 error, or 0
        /// when the file is missing or the call threw.
        /// </summary>
        public static bool LoadFingerPrintAtlDll(string strFingerPrintAtlDllFolderPath, ref int iErrorNumber)
        {
            iErrorNumber = 0;

            string dllPath = strFingerPrintAtlDllFolderPath;
            if(m_bIs64BitsProcess)
            {
                dllPath += "\\" + FingerPrintAtl64.FingerPrintDllName;
            }
            else
            {
                dllPath += @"\" + FingerPrintAtl32.FingerPrintDllName;
            }
            // A missing DLL returns false with iErrorNumber left at 0, which tells callers apart
            // from a load failure that has a Win32 code.
            if(!File.Exists(dllPath)) { return false; }

            IntPtr ptrdll = new IntPtr(0);

            try
            {
                // The handle is not kept or freed here. The module stays loaded for the rest of
                // the process, so later calls through the wrapper find it already loaded.
                ptrdll = LoadLibrary(dllPath);
            }
            catch (Exception ex)
            {
                string strException = ex.Message;
                return false;
            }

            // Both branches test the same thing, a zero handle meaning failure. The width of the
            // conversion follows the process bitness.
            bool bSuccess = false;
            if (m_bIs64BitsProcess)
            {
                if (ptrdll.ToInt64() != 0)
                {
                    bSuccess = true;
                }
                else
                {
                    bSuccess = false;
                }
            }
            else
            {
                if (ptrdll.ToInt32() != 0)
                {
                    bSuccess = true;
                }
                else
                {
                    bSuccess = false;
                }
            }

            if (bSuccess)
            {
                return true;
            }

            // Read right after the failed LoadLibrary, before any other call could overwrite the
            // thread's last error.
            iErrorNumber = Marshal.GetLastWin32Error();
            return false;
        }

        /// <summary>
        /// Same behavior as LoadFingerPrintAtlDll. The folder is passed through unchanged.
        /// </summary>
        public static bool LoadFingerPrintAtl60Dll(string strFingerPrintAtl60DllFolderPath, ref int iErrorNumber)
        {
            return LoadFingerPrintAtlDll(strFingerPrintAtl60DllFolderPath, ref iErrorNumber);
        }

        #endregion //FINGERPRINT INT AND STRING TOKENS
        #region FINGERPRINT METHODS

        /// <summary>
        /// Picks one file from a search result. Null, missing and "FINGERPRINT_OLD_" files are
        /// dropped. An exact "FINGERPRINT.BMP" is returned as soon as it is met. Otherwise the
        /// choice goes to Utilities.GetNewestFileInfo. For example, {fingerprint_old_1.bmp,
        /// fingerprint_a.bmp, fingerprint.bmp} yields fingerprint.bmp. The message is reset here
        /// first, so an earlier message from GetFingerPrintFiles is replaced whenever the input is
        /// null or empty.
        /// </summary>
        private static FileInfo GetPreferedFingerprintFileInfoFromFileInfoArray(FileInfo[] arFi, ref string strReturnMsg)
        {
            strReturnMsg = ""; ;
            if ((arFi == null) || (arFi.Length == 0))
            {
                strReturnMsg = Translator.TM("|There is no any fingerprint file.|");
                return null;
            }

            List<FileInfo> arFiOut = new List<FileInfo>();

            foreach (var fi in arFi)
            {
                if (fi == null) { continue; }
                if (!fi.Exists) { continue; }
                // Files with this prefix match the FINGERPRINT* search, so they have to be
                // excluded by name here.
                if (fi.Name.ToUpper().StartsWith("FINGERPRINT_OLD_")) { continue; }
                if (fi.Name.ToUpper() == "FINGERPRINT.BMP") { return fi; }

                arFiOut.Add(fi);
            }

            // Only the local parameter is replaced. The caller's array is left unchanged.
            arFi = arFiOut.ToArray();

            if (arFi.Length == 0)
            {
                strReturnMsg = Translator.TM("|There is no any fingerprint file with name accepted.|");
                return null;
            }

            return Utilities.GetNewestFileInfo(arFi);
        }

        /// <summary>
        /// Fucntions that looks for a fingerprint and returns the fingerprint FileInfo
        /// </summary>
        /// <param name="diFP">Directory Information where the Fingerprint could be. Usually this parameters is the directory where the current installation runs.</param>
        /// <param name="strReturnMsg">Output Return Message to know what happened.</param>
        /// <returns>FileInfo with the Fingerrint found. Null if the Fingerprint is not found.</returns>
        public static FileInfo[] GetFingerPrintFiles(DirectoryInfo diFP, string strFingerprintFileNameWithoutExtPattern, ref string strReturnMsg)
        {
            strReturnMsg = "";

            if (diFP == null)
            {
                strReturnMsg = Translator.TM("|The fingerprint file cannot be gotten from an Unknown Directory.|");
                return null;
            }

            if (!diFP.Exists)
            {
                strReturnMsg = string.Format(Translator.TM("|The directory '{0}' to get the fingerprint file does not exist.|"), diFP.FullName);
                return null;
            }

            if (string.IsNullOrEmpty(strFingerprintFileNameWithoutExtPattern))
            {
                strReturnMsg = string.Format("|There is no a valid fingerprint file name pattern to look for the fingerprint.|");
                return null;
            }

            // The pattern is uppercased and ".BMP" appended, so "FINGERPRINT" searches for one
            // exact name and "FINGERPRINT*" searches for every name that starts with it.
            FileInfo[] arFi = diFP.GetFiles(strFingerprintFileNameWithoutExtPattern.ToUpper() + ".BMP");
            if (arFi == null)
            {
                strReturnMsg = string.Format(Translator.TM("|The directory '{0}' does not contain any fingerprint bmp file.|"), diFP.FullName);
                return null;
            }

            // An empty result is reported as null with a message, not as an empty array. The
            // parent-walking methods rely on this to decide whether to go up another level.
            if (arFi.Length == 0)
            {
                strReturnMsg = string.Format(
                                   Translator.TM("|The directory '{0}' doesn't contain a fingerprint bmp file.{1}Please copy manually your fingerprint in the first directory.|"),
                                   diFP.FullName, "\r\n\r\n");
                return null;
            }

            return arFi;
        }

        /// <summary>
        /// Combines the search and the selection. The message that comes back is the selection
        /// step's message, or empty when a file was chosen.
        /// </summary>
        public static FileInfo GetFingerPrintFile(DirectoryInfo diFP, string strFingerprintFileNameWithoutExtPattern, ref string strReturnMsg)
        {
            strReturnMsg = "";
            return GetPreferedFingerprintFileInfoFromFileInfoArray(GetFingerPrintFiles(diFP, strFingerprintFileNameWithoutExtPattern, ref strReturnMsg), ref strReturnMsg);
        }

        public static FileInfo GetFingerPrintFile(DirectoryInfo diFP, bool bMatchFingerprintBmpName, ref string strReturnMsg)
        {
            strReturnMsg = "";

            FileInfo fiFingerPrint = null;
            // True searches only for fingerprint.bmp. False accepts any fingerprint*.bmp and then
            // prefers fingerprint.bmp or the newest candidate.
            if (bMatchFingerprintBmpName)
            {
                fiFingerPrint = GetFingerPrintFile(diFP, m_strFingerprintFileNameWithoutExt.ToUpper(), ref strReturnMsg);
            }
            else
            {
                fiFingerPrint = GetFingerPrintFile(diFP, m_strFingerprintFileNameSearchPatternWithoutExt.ToUpper(), ref strReturnMsg);
            }

            return fiFingerPrint;
        }

        /// <summary>
        /// Fucntions that looks for a fingerprint and returns the fingerprint FileInfo
        /// </summary>
        /// <param name="diFP">Directory Information where the Fingerprint could be. Usually this parameters is the directory where the current installation runs.</param>
        /// <param name="strReturnMsg">Output Return Message to know what happened.</param>
        /// <returns>FileInfo with the Fingerrint found. Null if the Fingerprint is not found.</returns>
        public static FileInfo GetFingerPrintFile(DirectoryInfo diFP, ref string strReturnMsg)
        {
            // Defaults to the wider fingerprint*.bmp search.
            return GetFingerPrintFile(diFP, false, ref strReturnMsg);
        }

        /// <summary>
        /// Fucntions that looks for a fingerprint and returns the fingerprint FileInfo
        /// </summary>
        /// <param name="strFPDirPath">Directory Information where the Fingerprint could be. Usually this parameters is the directory where the current installation runs.</param>
        /// <param name="strReturnMsg">Output Return Message to know what happened.</param>
        /// <returns>FileInfo with the Fingerrint found. Null if the Fingerprint is not found.</returns>
        public static FileInfo GetFingerPrintFile(string strFPDirPath, bool bMatchFingerprintBmpName, ref string strReturnMsg)
        {
            // A missing directory returns null without setting strReturnMsg, unlike the
            // DirectoryInfo overloads, which explain the failure.
            if (!Directory.Exists(strFPDirPath)) { return null; }

            return GetFingerPrintFile(new DirectoryInfo(strFPDirPath), bMatchFingerprintBmpName, ref strReturnMsg);
        }

        /// <summary>
        /// Fucntions that looks for a fingerprint and returns the fingerprint FileInfo
        /// </summary>
        /// <param name="strFPDirPath">Directory Information where the Fingerprint could be. Usually this parameters is the directory where the current installation runs.</param>
        /// <param name="strReturnMsg">Output Return Message to know what happened.</param>
        /// <returns>FileInfo with the Fingerrint found. Null if the Fingerprint is not found.</returns>
        public static FileInfo GetFingerPrintFile(string strFPDirPath, ref string strReturnMsg)
        {
            return GetFingerPrintFile(strFPDirPath, false, ref strReturnMsg);
        }

        /// <summary>
        /// Function that returns a Fingerprint File in the specific directory
        /// or in any of the parent directories where a fingerprint exists.
        /// </summary>
        public static FileInfo GetFingerprintFileFromParentDirectoriesOfSpecificDir(string strDirPath, bool bMatchFingerprintBmpName)
        {
            // Starts at the given folder and moves up one parent at a time. It returns the first
            // file found, so a file in C:\A is returned for C:\A\B\C only when B and C have none.
            if (!Directory.Exists(strDirPath)) { return null; }

            DirectoryInfo diIni = new DirectoryInfo(strDirPath);
            string strResult = "";
            FileInfo fiFingerprint = null;

            do
            {
                if (!diIni.Exists) { return null; }

                fiFingerprint = GetFingerPrintFile(diIni, bMatchFingerprintBmpName, ref strResult);
                if (fiFingerprint != null) { return fiFingerprint; }

                // Reaching the root without a match ends the walk. The loop condition itself stays
                // true, because every match returns early.
                if (diIni.Parent == null) { break; }
                diIni = diIni.Parent;
            }
            while (fiFingerprint == null);

            return null;
        }

        /// <summary>
        /// Same upward walk as GetFingerprintFileFromParentDirectoriesOfSpecificDir, but it returns
        /// the whole unfiltered match list of the first folder that has any, with no preferred-file
        /// selection. Old and trial files are therefore included.
        /// </summary>
        public static FileInfo[] GetFingerprintFilesFromAnyParentDirectoryWhereThereAreFingerprints(string strInitialDirPath, string strFingerprintFileNameWithoutExtPattern)
        {
            if (!Directory.Exists(strInitialDirPath)) { return null; }

            DirectoryInfo diIni = new DirectoryInfo(strInitialDirPath);
            string strResult = "";
            FileInfo[] arFingerprints = null;

            do
            {
                if (!diIni.Exists) { return null; }

                arFingerprints = GetFingerPrintFiles(diIni, strFingerprintFileNameWithoutExtPattern, ref strResult);
                // GetFingerPrintFiles returns null for an empty folder, so the length test only
                // guards the return.
                if ((arFingerprints != null) && (arFingerprints.Length > 0)) { return arFingerprints; }

                if (diIni.Parent == null) { break; }
                diIni = diIni.Parent;
            }
            while (arFingerprints == null);

            return null;
        }

        /// <summary>
        /// True when at least one file both has a readable license id of 1 or more and is not
        /// trial-named. Each check loads the file through the DLL, which replaces whatever file was
        /// loaded before.
        /// </summary>
        private static bool AreThereRegisteredFingerprintsInFiles(FileInfo[] arFiFPs)
        {
            if ((arFiFPs == null) || (arFiFPs.Length == 0))
            {
                return false;
            }

            string strReturnMsg = "";
            foreach (var fi in arFiFPs)
            {
                if (fi == null) { continue; }

                // Non-positive ids are skipped, which includes the -1 that GetLicenseID returns
                // for unreadable files.
                if (GetLicenseID(fi, ref strReturnMsg) < 1) { continue; }
                if (fi.Name.ToUpper().Contains(m_strTrialName.ToUpper())) { continue; }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Case-insensitive substring test. For example, "fingerprint_TRIAL.bmp" and "mytrialfile"
        /// both return true, and null or empty returns false.
        /// </summary>
        public static bool IsTrialFingerPrintFileName(string strFingerPrintFileName)
        {
            if (string.IsNullOrEmpty(strFingerPrintFileName)) { return false; }

            if (strFingerPrintFileName.ToUpper().Contains(m_strTrialName.ToUpper()))
            {
                return true;
            }

            return false;
        }

        public static bool IsTrialFingerPrintFile(string strFingerPrintFilePath)
        {
            if (string.IsNullOrEmpty(strFingerPrintFilePath)) { return false; }

            // The test applies to the file name only, so a folder named "Trial" in the path does
            // not make the file count as trial.
            string name = Path.GetFileName(strFingerPrintFilePath);
            if(string.IsNullOrEmpty(name)) { return false; }

            return IsTrialFingerPrintFileName(name);
        }

        /// <summary>
        /// Deletes the trial-named entries of the array from disk. With
        /// bDeleteOnlyIfThereAreRegisteredFPs it deletes nothing, and still returns true, unless a
        /// registered non-trial file is also present. It returns false for a null or empty array,
        /// or when a delete failed through both File.Delete and the TaltaRio fallback.
        /// </summary>
        private static bool RemoveTrialFingerprintFilesFromLocalMachineAndArray(FileInfo[] arFiFPs,
                                                                                bool bDeleteOnlyIfThereAreRegisteredFPs)
        {
            if ((arFiFPs == null) || (arFiFPs.Length == 0))
            {
                return false;
            }

            // Keeps trial files when they are the only license source, so a trial install is not
            // left with no fingerprint at all.
            if (bDeleteOnlyIfThereAreRegisteredFPs)
            {
                if (!AreThereRegisteredFingerprintsInFiles(arFiFPs))
                {
                    return true;
                }
            }

            bool bHadToUseOldFileManager = false;
            string strResult = "";
            foreach (FileInfo fi in arFiFPs)
            {
                if (fi == null) { continue; }
                if (string.IsNullOrEmpty(fi.Name)) { continue; }
                if (!IsTrialFingerPrintFileName(fi.Name)) { continue; }
                try
                {
                    // When File.Delete fails, the file is passed to
                    // TaltaRio.Instance.DeleteFileUsingTaltaRio as a second attempt. Only when
                    // that also fails is the overall result marked false.
                    File.Delete(fi.FullName);
                }
                catch (Exception ex)
                {
                    ex.ToString();
                    if (TaltaRio.Instance.DeleteFileUsingTaltaRio(fi.FullName, ref strResult))
                    {
                        continue;
                    }
                    
                    bHadToUseOldFileManager = true;
                }
            }

            // A single file that could not be removed either way makes the method return false,
            // even when other trial files were deleted.
            if (!bHadToUseOldFileManager)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Finds the nearest folder at or above the start that has matching fingerprints, then
        /// removes trial files from it under the registered-files condition.
        /// </summary>
        public static bool RemoveTrialFingerprintFilesFromFirstParentDirectoryWhereThereAreFingerprints(string strInitialDirPath,
                                            string strFingerprintFileNameWithoutExtPattern, bool bDeleteOnlyIfThereAreRegisteredFPs)
        {
            FileInfo[] arFiFPs = GetFingerprintFilesFromAnyParentDirectoryWhereThereAreFingerprints(strInitialDirPath, strFingerprintFileNameWithoutExtPattern);
            // Finding nothing anywhere counts as success, because there is nothing to remove.
            if ((arFiFPs == null) || (arFiFPs.Length == 0))
            {
                return true;
            }

            return RemoveTrialFingerprintFilesFromLocalMachineAndArray(arFiFPs, bDeleteOnlyIfThereAreRegisteredFPs);
        }

        /// <summary>
        /// Same as the method above, but it deletes trial-named files even when no registered
        /// fingerprint sits beside them.
        /// </summary>
        public static bool RemoveTrialFingerprintFilesFromFirstParentDirectoryWhereItIsFound(string strInitialDirPath, string strFingerprintFileNameWithoutExtPattern)
        {
            FileInfo[] arFiFPs = GetFingerprintFilesFromAnyParentDirectoryWhereThereAreFingerprints(strInitialDirPath, strFingerprintFileNameWithoutExtPattern);
            if ((arFiFPs == null) || (arFiFPs.Length == 0))
            {
                return true;
            }

            return RemoveTrialFingerprintFilesFromLocalMachineAndArray(arFiFPs, false);
        }

        /// <summary>
        /// Function that returns a Fingerprint File in the specific directory
        /// or in any of the parent directories where a fingerprint exists.
        /// </summary>
        public static FileInfo GetFingerprintFileFromParentDirectoriesOfSpecificDir(string strDirPath)
        {
            // Uses the wider fingerprint*.bmp search.
            return GetFingerprintFileFromParentDirectoriesOfSpecificDir(strDirPath, false);
        }

        /// <summary>
        /// Function that returns a Fingerprint File in a parent directory from
        /// any directory whrer an assembly (.exe or .dll) exists.
        /// </summary>
        public static FileInfo GetFingerprintFileFromParentDirectoriesOfCurrentDir(bool bMatchFingerprintBmpName)
        {
            string strDirPath = "";
            // The start folder is the folder of the assembly that contains this class, not the
            // entry executable. An empty or missing Location fails File.Exists and gives null.
            Assembly asmExec = System.Reflection.Assembly.GetExecutingAssembly();
            if (asmExec == null) { return null; }

            if (!File.Exists(asmExec.Location)) { return null; }

            strDirPath = (new FileInfo(asmExec.Location)).Directory.FullName;
            if (!Directory.Exists(strDirPath)) { return null; }

            return GetFingerprintFileFromParentDirectoriesOfSpecificDir(strDirPath, bMatchFingerprintBmpName);
        }

        /// <summary>
        /// Function that returns a Fingerprint File in a parent directory from
        /// any directory whrer an assembly (.exe or .dll) exists.
        /// </summary>
        public static FileInfo GetFingerprintFileFromParentDirectoriesOfCurrentDir()
        {
            return GetFingerprintFileFromParentDirectoriesOfCurrentDir(false);
        }

        /// <summary>
        /// Returns -1 when the folder is missing or no file is found up the chain. Otherwise it
        /// returns the value GetLicenseID reads, which may also be -1.
        /// </summary>
        public static int GetLicenseIdFromFirstFingerprintFileFoundInParentDirectoriesOfDir(string strDirectoryPath)
        {
            if (!Directory.Exists(strDirectoryPath)) { return -1; }

            FileInfo fi = GetFingerprintFileFromParentDirectoriesOfSpecificDir(strDirectoryPath);
            if (fi == null) { return -1; }

            string strResult = "";
            return GetLicenseID(fi, ref strResult);
        }

        /// <summary>
        /// Same start folder as GetFingerprintFileFromParentDirectoriesOfCurrentDir, but it reports
        /// failure as -1 instead of null.
        /// </summary>
        public static int GetLicenseIdFromFirstFingerprintFileFoundInParentDirectoriesOfCurrentDir()
        {
            string strDirPath = "";
            Assembly asmExec = System.Reflection.Assembly.GetExecutingAssembly();
            if (asmExec == null) { return -1; }

            if (!File.Exists(asmExec.Location)) { return -1; }

            strDirPath = (new FileInfo(asmExec.Location)).Directory.FullName;
            if (!Directory.Exists(strDirPath)) { return -1; }

            return GetLicenseIdFromFirstFingerprintFileFoundInParentDirectoriesOfDir(strDirPath);
        }

        /// <summary>
        /// Accepts a name that starts with "fingerprint" and has the extension ".bmp", both checked
        /// with the invariant culture and ignoring case. Renamed "ren_" files fail the first test,
        /// while "fingerprint_old_*.bmp" passes.
        /// </summary>
        private static bool IsFingerPrintFileNameValid(FileInfo fiFP, ref string strReturnMsg)
        {
            strReturnMsg = "";
            if (fiFP == null)
            {
                strReturnMsg = Translator.TM("|There is no Information of the fingerprint file to check.|");
                return false;
            }

            if (!fiFP.Name.ToLower(CultureInfo.InvariantCulture).StartsWith("fingerprint"))
            {
                strReturnMsg = string.Format(Translator.TM("|The name of the '{0}' File is not a valid bmp fingerprint name.|"), fiFP.FullName);
                return false;
            }

            if(fiFP.Extension.ToLower(CultureInfo.InvariantCulture) != ".bmp")
            {
                strReturnMsg = string.Format(Translator.TM("|The '{0}' File is not a bmp fingerprint.|"), fiFP.FullName);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reads an int token from the file most recently loaded into the native DLL.
        /// LoadFingerPrint must run first. It returns -1 for an empty token or when the native call
        /// throws, and sets strReturn only in those cases.
        /// </summary>
        private static int GetIntToken(string strToken, ref string strReturn)
        {
            if (String.IsNullOrEmpty(strToken))
            {
                strReturn = Translator.TM("|There is no Token Information to Query the Int Field in the Fingerprint.|");
                return -1;
            }

            // The same constant is passed to every token call in this class. It is forwarded
            // unchanged.
            int idMethodCalling = 1961;
            // A one-element array serves as the output slot that the native call writes into.
            int[] value = new int[1] { 0 };

            try
            {
                if (m_bIs64BitsProcess)
                {
                    FingerPrintAtl64.myRetrieveSpecialInt(strToken, idMethodCalling, value);
                }
                else
                {
                    FingerPrintAtl32.myRetrieveSpecialInt(strToken, idMethodCalling, value);
                }

                return value[0];
            }
            catch (Exception ex)
            {
                strReturn = string.Format(Translator.TM("|The '{0}' Field in the Fingerprint File could not be queried.|"),
                                          strToken) + "\n\n" + zenraVio.Utilities.GetExceptionMsg(ex);
                return -1;
            }
        }

        /// <summary>
        /// Reads a string token from the file currently loaded in the DLL. It passes a 256-byte
        /// buffer and its capacity, and the DLL writes back the used length. The first iLen[0]
        /// bytes are decoded as ASCII. It returns an empty string on an empty token or an
        /// exception.
        /// </summary>
        private static string GetStringToken(string strToken, ref string strReturn)
        {
            strReturn = "";
            if (String.IsNullOrEmpty(strToken))
            {
                strReturn = Translator.TM("|There is no Token Information to Query the String Field in the Fingerprint.|");
                return "";
            }

            int idMethodCalling = 1961;
            // The buffer size and the starting value of iLen must agree. The DLL sees iLen[0] as
            // the room it may fill.
            byte[] cValue = new byte[256];
            int[] iLen = new int[1] { 256 };

            try
            {
                if (m_bIs64BitsProcess)
                {
                    FingerPrintAtl64.myRetrieveSpecialString(strToken, idMethodCalling, cValue, iLen);
                }
                else
                {
                    FingerPrintAtl32.myRetrieveSpecialString(strToken, idMethodCalling, cValue, iLen);
                }

                string strValue = "";
                if (iLen.Length == 1)
                {
                    strValue = System.Text.Encoding.ASCII.GetString(cValue, 0, iLen[0]);
                }

                return strValue;
            }
            catch (Exception ex)
            {
                strReturn = string.Format(Translator.TM("|The '{0}' Field in the Fingerprint File could not be queried.|"),
                                          strToken) + "\n\n" + zenraVio.Utilities.GetExceptionMsg(ex);

                return "";
            }
        }

        /// <summary>
        /// Loads a file into the DLL's shared state. The steps are: check that the file exists,
        /// check its name, reset the contents, set up with the key, descramble, and finally require
        /// that the "FileIsFingerPrint" token is not 0. Every token read in this class depends on
        /// this order. Loading another file replaces the state for all later reads.
        /// </summary>
        private static bool LoadFingerPrint(FileInfo fiFP, string strFingerprintInitKey, ref string strReturnMsg)
        {
            strReturnMsg = "";
            if (fiFP == null)
            {
                strReturnMsg = Translator.TM("|There is no Fingerprint File Information.|");
                return false;
            }
            if (!fiFP.Exists)
            {
                strReturnMsg = string.Format(Translator.TM("|The '{0}' Fingerprint File does not exist.|"), fiFP.FullName);
                return false;
            }

            strReturnMsg = "";
            if (!IsFingerPrintFileNameValid(fiFP, ref strReturnMsg))
            {
                return false;
            }

            // The reset and setup calls sit outside the try, so an exception from them reaches the
            // caller. Only the descramble has its error caught.
            if (m_bIs64BitsProcess)
            {
                FingerPrintAtl64.myResetContents();
                FingerPrintAtl64.mySetupFingerPrint(strFingerprintInitKey);
                try
                {
                    // A descramble exception only sets strReturnMsg. Whether the load counts as a
                    // success is still decided by the FileIsFingerPrint check below.
                    FingerPrintAtl64.myDeScrambleBmp(fiFP.FullName);
                }
                catch (Exception ex)
                {
                    strReturnMsg = string.Format(Translator.TM("|The Descramble of the '{0}' Fingerprint File failed.|"), fiFP.FullName)
                                 + "\n\n" + zenraVio.Utilities.GetExceptionMsg(ex);
                }
            }
            else
            {
                FingerPrintAtl32.myResetContents();
                FingerPrintAtl32.mySetupFingerPrint(strFingerprintInitKey);
                try
                {
                    FingerPrintAtl32.myDeScrambleBmp(fiFP.FullName);
                }
                catch (Exception ex)
                {
                    strReturnMsg = string.Format(Translator.TM("|The Descramble of the '{0}' Fingerprint File failed.|"), fiFP.FullName)
                                 + "\n\n" + zenraVio.Utilities.GetExceptionMsg(ex);
                }
            }

            string strResult = "";
            // Only a value of exactly 0 rejects the file. The query's own message, when present,
            // is appended to the invalid-file text.
            if (GetIntToken("FileIsFingerPrint", ref strResult) == 0)
            {
                strReturnMsg = string.Format(Translator.TM("|The '{0}' Fingerprint File is invalid.|"), fiFP.FullName);
                if (strResult.Trim().Length > 0)
                {
                    strReturnMsg = strReturnMsg + "\n\n" + strResult;
                }
                return false;
            }

            return true;
        }

        /// <summary>
        /// Loads the file and then reads one string token from it, so every call through this
        /// overload descrambles the file again.
        /// </summary>
        private static string GetStringToken(FileInfo fiFP, string strToken, ref string strReturnMsg)
        {
            if (fiFP == null)
            {
                strReturnMsg = Translator.TM("|The Fingerprint file doesn't exist.|");
                return "";
            }

            if (!LoadFingerPrint(fiFP, m_strFingerprintInitKey, ref strReturnMsg))
            {
                return "";
            }

            return GetStringToken(strToken, ref strReturnMsg);
        }

        /// <summary>
        /// Loads the file and then lists module tokens by asking the DLL for module ids 0, 1, 2 and
        /// onward. A token is kept when its module int is above 0. The loop stops at the first
        /// empty token. If the load fails or a call throws, the list gathered so far is returned
        /// and strErrorMsg is set.
        /// </summary>
        public static ArrayList GetAllowedModules(string strFPFilePath, out string strErrorMsg)
        {
            strErrorMsg = "";
            ArrayList arAllowedModules = new ArrayList();

            if (string.IsNullOrEmpty(strFPFilePath))
            {
                strErrorMsg = Translator.TM("|The Fingerprint Information does not exist.|");
                return arAllowedModules;
            }
            else if (!File.Exists(strFPFilePath))
            {
                strErrorMsg = string.Format(Translator.TM("|The '{0}' Fingerprint File does not exist.|"), strFPFilePath);
                return arAllowedModules;
            }

            try
            {
                if (!LoadFingerPrint(new System.IO.FileInfo(strFPFilePath), m_strFingerprintInitKey, ref strErrorMsg))
                {
                    return arAllowedModules;
                }

                string strModuleToken = "";
                int iModuleId = 0;
                int idMethodCalling = 1961;
                // For example, if ids 0, 1 and 2 give "A", "B" and "" and only "B" has a positive
                // int, the result is ["B"] after three rounds. The id is post-incremented in each
                // call.
                do
                {
                    byte[] cModuleToken = new byte[350];
                    // Fresh 350-byte buffer and capacity for each id, so a shorter token does not
                    // leave bytes from the previous one.
                    int[] iLen = new int[1] { 350 };

                    if (m_bIs64BitsProcess)
                    {
                        FingerPrintAtl64.myTokenFromModuleId(iModuleId++, cModuleToken, iLen);
                    }
                    else
                    {
                        FingerPrintAtl32.myTokenFromModuleId(iModuleId++, cModuleToken, iLen);
                    }

                    string strResult = System.Text.Encoding.ASCII.GetString(cModuleToken, 0, iLen[0]);
                    if (strResult == null) { break; }
                    strModuleToken = strResult;

                    // The length array is reused as the output slot for the module int. It is set
                    // to 0 first, so a call that writes nothing leaves the module out.
                    iLen[0] = 0;
                    if (m_bIs64BitsProcess)
                    {
                        FingerPrintAtl64.myRetrieveModuleInt(strModuleToken, idMethodCalling, iLen);
                    }
                    else
                    {
                        FingerPrintAtl32.myRetrieveModuleInt(strModuleToken, idMethodCalling, iLen);
                    }

                    if ((iLen[0] > 0) && (strModuleToken.Length > 0))
                    {
                        arAllowedModules.Add(strModuleToken);
                    }
                }
                while (strModuleToken.Length > 0);
            }
            catch (Exception ex)
            {
                // Any exception ends the enumeration. Modules already added are kept in the
                // returned list.
                strErrorMsg = zenraVio.Utilities.GetExceptionMsg(ex);
            }

            return arAllowedModules;
        }

        /// <summary>
        /// Reads the "LicenseId" string token and converts it to an int. "1234" gives 1234, while
        /// text that is not numeric or an empty token gives -1 with a message. Modules are read
        /// only when bReadModules is true and the caller passed a non-null list. The list is then
        /// replaced by a new one, not filled in place.
        /// </summary>
        private static int ReadLicenseIdAndModules(FileInfo fiFP,
                                                   bool bReadModules, ref ArrayList arFPModules, ref string strReturnMsg)
        {
            strReturnMsg = "";

            int iLicenseID = -1;

            string strResult = "";
            if(fiFP != null)
            {
                // A null file leaves strResult empty and falls into the else branch below.
                strResult = GetStringToken(fiFP, "LicenseId", ref strReturnMsg);
            }
            if (!string.IsNullOrEmpty(strResult))
            {
                try
                {
                    // Convert.ToInt32 uses the current culture. An overflow or a format error is
                    // caught, and either one gives -1.
                    iLicenseID = Convert.ToInt32(strResult);
                }
                catch (Exception)
                {
                    strReturnMsg = string.Format(Translator.TM("|The '{0}' Fingerprint File has an invalid license number.|"), fiFP.FullName);
                    iLicenseID = -1;
                }
            }
            else
            {
                strReturnMsg = string.Format(Translator.TM("|The '{0}' Fingerprint File does not contain a license number.|"), fiFP.FullName);
            }

            if (bReadModules && (arFPModules != null))
            {
                string strErrorMsg = "";
                // GetAllowedModules loads the file again on its own. Its error message is dropped,
                // so strReturnMsg still reflects the license id read.
                arFPModules = FpDllLink.GetAllowedModules(fiFP.FullName, out strErrorMsg);
            }
            return iLicenseID;
        }

        /// <summary>
        /// The temporary list only fills the ref parameter. Modules are never read on this path.
        /// </summary>
        public static int GetLicenseID(FileInfo fiFP, ref string strReturnMsg)
        {
            ArrayList arFPModules = new ArrayList();
            return ReadLicenseIdAndModules(fiFP, false, ref arFPModules, ref strReturnMsg);
        }

        /// <summary>
        /// Uses the wider fingerprint*.bmp search with preferred-file selection, and returns -1
        /// when no file is chosen.
        /// </summary>
        public static int GetLicenseID(DirectoryInfo diFP, ref string strReturnMsg)
        {
            strReturnMsg = "";

            FileInfo fiFP = GetFingerPrintFile(diFP, ref strReturnMsg);
            if (fiFP == null)
            {
                return -1;
            }

            return GetLicenseID(fiFP, ref strReturnMsg);
        }

        /// <summary>
        /// Same as the overload above, but it also hands back the file that was chosen, which is
        /// null on failure.
        /// </summary>
        public static int GetLicenseID(DirectoryInfo diFP, ref FileInfo fiUsedFP, ref string strReturn)
        {
            strReturn = "";

            fiUsedFP = GetFingerPrintFile(diFP, ref strReturn);
            if (fiUsedFP == null)
            {
                return -1;
            }

            return GetLicenseID(fiUsedFP, ref strReturn);
        }

        /// <summary>
        /// Picks the file in the folder, then reads both its license id and modules. fiFP is always
        /// overwritten, and it is null when no file was found.
        /// </summary>
        public static int GetLicenseIDAndModules(DirectoryInfo diFP,
                                                 ref FileInfo fiFP, ref ArrayList arFPModules, ref string strReturn)
        {
            strReturn = "";

            fiFP = GetFingerPrintFile(diFP, ref strReturn);
            if (fiFP == null)
            {
                return -1;
            }

            return ReadLicenseIdAndModules(fiFP, true, ref arFPModules, ref strReturn);
        }

        /// <summary>
        /// Gathers fingerprint BMPs from the products folder into the updater folder, then tries
        /// three places in order: the product's release install folder, the License Manager folder,
        /// and the updater folder. The first id above 0 is returned. strResult collects one message
        /// per place tried. fiFP and arFPModules come from the last place tried.
        /// </summary>
        public static int GetLicenseIDAndModules(Product product, int iLicenseIdToCheckProduct, bool bNeedLicenseToDownload, bool bIsInternetAvailable,
                                               ref FileInfo fiFP, ref ArrayList arFPModules, ref string strResult)
        {
            strResult = "";
            // Returns -1 before any file work when no license is needed, leaving fiFP and
            // arFPModules untouched.
            if (!bNeedLicenseToDownload) { return -1; }

            string strReturn = "";

            string strTalneNexDirPath = ProductManager.Instance.UpdaterProductLocalPath;

            // The move happens only when both the products folder and the updater folder exist.
            // Otherwise the files stay where they are.
            if (Directory.Exists(ProductManager.Instance.LordaLioProductsPath))
            {
                DirectoryInfo diSoftwareProducts = new DirectoryInfo(ProductManager.Instance.LordaLioProductsPath);
                FileInfo[] arFiFiles = diSoftwareProducts.GetFiles();
                ArrayList arFpInstallersToDeleteFromSoftwareProductsDir = new ArrayList();

                if (Directory.Exists(strTalneNexDirPath))
                {
                    foreach (FileInfo fi in arFiFiles)
                    {
                        if (fi.Extension.ToUpper(CultureInfo.InvariantCulture) != ".BMP") { continue; }
                        if (!fi.Name.ToUpper(CultureInfo.InvariantCulture).StartsWith("FINGERPRINT")) { continue; }

                        // Overwrites any file of the same name in the updater folder. The source
                        // is deleted only after every matching file has been copied.
                        File.Copy(fi.FullName, strTalneNexDirPath + @"\" + fi.Name, true);
                        if (!arFpInstallersToDeleteFromSoftwareProductsDir.Contains(fi.FullName))
                        {
                            arFpInstallersToDeleteFromSoftwareProductsDir.Add(fi.FullName);
                        }
                    }

                    foreach (string strFilePathToDelete in arFpInstallersToDeleteFromSoftwareProductsDir)
                    {
                        bool bFileHasBeenCopied = false;
                        // Retries the delete without limit. Each failure shows a message asking
                        // the user to close the file, so this call blocks until the delete
                        // succeeds.
                        do
                        {
                            try
                            {
                                File.SetAttributes(strFilePathToDelete, System.IO.FileAttributes.Normal);
                                File.Delete(strFilePathToDelete);
                                bFileHasBeenCopied = true;
                            }
                            catch (Exception)
                            {
                                string strLocal = Translator.TM("|Please close this file: {0} in order to continue the process. Click Ok after you close this file.|");
                                string s = string.Format(strLocal, strFilePathToDelete);
                                MessageManager.ShowMessage(Application.ProductName, messageType.Information, s);
                            }
                        } while (!bFileHasBeenCopied);
                    }
                }
            }

            if (product == null) { return -1; }

            // The customer product is looked up by product id and iLicenseIdToCheckProduct. A
            // missing customer product, release sub-version or install folder all give -1 or skip
            // that step.
            CustomerProduct cProduct = ProductManager.Instance.GetCustomerProductBasedOnHsbWebSite(product.ProductId, iLicenseIdToCheckProduct, false);
            if (cProduct == null) { return -1; }

            CPSubVersion cpSubVersion = CustomerProduct.GetMajorCPSubVerFromSoftVerType(cProduct, softVersionType.Release);
            if (cpSubVersion == null) { return -1; }

            string strProductDirectoryPath = cpSubVersion.InstallPath;
            int iLicenseIdForFingerprint = -1;

            // A missing install folder skips this step but does not stop the search, so the
            // License Manager folder is still tried.
            if (Directory.Exists(strProductDirectoryPath))
            {
                iLicenseIdForFingerprint = GetLicenseIDAndModules(new DirectoryInfo(strProductDirectoryPath),
                                                                         ref fiFP, ref arFPModules, ref strReturn);
                strResult += "\r\n\r\n- " + strReturn + " " + product.DisplayName + Translator.TM(" [|directory|]");
            }

            if(iLicenseIdForFingerprint > 0) { return iLicenseIdForFingerprint; }

            // Reached only when the product folder gave no positive id. The same ref outputs are
            // overwritten by this attempt.
            iLicenseIdForFingerprint = GetLicenseIDAndModulesFromLicManagerDir(bIsInternetAvailable,
                                                      ref fiFP, ref arFPModules, ref strReturn);
            strResult += "\r\n\r\n- " + strReturn + Translator.TM(" [|License Manager directory|]");
            if (iLicenseIdForFingerprint > 0) { return iLicenseIdForFingerprint; }

            // Last place tried. Its result is returned even when it is -1 or 0.
            if (Directory.Exists(strTalneNexDirPath))
            {
                iLicenseIdForFingerprint = GetLicenseIDAndModules(new DirectoryInfo(strTalneNexDirPath),
                                                                         ref fiFP, ref arFPModules, ref strReturn);
                strResult += "- " + strReturn + Translator.TM(" [|Startup Path directory|]");
            }

            return iLicenseIdForFingerprint;
        }

        /// <summary>
        /// Runs the three-place search above, then fetches the License object only for a positive
        /// id when the internet is available. Otherwise license stays null.
        /// </summary>
        public static int GetLicenseIDAndModules(Product product, int iLicenseIdToCheckProduct, bool bNeedLicenseToDownload, bool bIsInternetAvailable,
                                                ref FileInfo fiFP, ref ArrayList arFPModules,
                                                ref License license, ref string strResult)
        {
            license = null;
            int iLicenseIdForFingerprint = GetLicenseIDAndModules(product,
                                                               iLicenseIdToCheckProduct,
                                                               bNeedLicenseToDownload,
                                                               bIsInternetAvailable,
                                                               ref fiFP, ref arFPModules, ref strResult);
            // Ids of 0 or less, or no connection, skip the LicensesManager lookup.
            if ((iLicenseIdForFingerprint <= 0) || (!bIsInternetAvailable)) { return iLicenseIdForFingerprint; }

            license = LicensesManager.Instance.GetLicenseFromLicenseId(iLicenseIdForFingerprint);

            return iLicenseIdForFingerprint;
        }

        /// <summary>
        /// Reads the license from one sub-version's install folder only, with no fallback folders.
        /// It returns -1 when no license is needed, when cpsv is null, or when the folder is
        /// missing.
        /// </summary>
        public static int GetLicenseIDAndModulesFromCPSubVesion(CPSubVersion cpsv,
                                                                bool bNeedLicenseToDownload,
                                                                bool bIsInternetAvailable,
                                                                ref FileInfo fiFP, ref ArrayList arFPModules,
                                                                ref License license, ref string strResult)
        {
            license = null;
            strResult = "";
            int iLicenseIdForFingerprint = -1;

            // strResult has already been cleared, so this early return hands back an empty
            // message.
            if (!bNeedLicenseToDownload) { return iLicenseIdForFingerprint; }
            
            string strReturn = "";
            if (cpsv == null) { return iLicenseIdForFingerprint; }
            string strPropDirPath = cpsv.InstallPath;
            if (!Directory.Exists(cpsv.InstallPath)) { return iLicenseIdForFingerprint; }

            iLicenseIdForFingerprint = GetLicenseIDAndModules(new DirectoryInfo(cpsv.InstallPath), 
                                                              ref fiFP, ref arFPModules, ref strReturn);
            strResult += "- " + strReturn + " " + cpsv.PropietaryProductName + Translator.TM(" [|directory|]\r\n\r\n");
            // The License object is fetched only for a positive id while online.
            if ((iLicenseIdForFingerprint <= 0) || (!bIsInternetAvailable)) { return iLicenseIdForFingerprint; }

            license = LicensesManager.Instance.GetLicenseFromLicenseId(iLicenseIdForFingerprint);

            return iLicenseIdForFingerprint;
        }

        /// <summary>
        /// Discards the License result and returns only the id and file data.
        /// </summary>
        public static int GetLicenseIDAndModulesFromLicManagerDir(bool bIsInternetAvailable,
                                                                  ref FileInfo fiFP, ref ArrayList arFPModules,
                                                                  ref string strReturn)
        {
            License license = null;
            return GetLicenseIDAndModulesFromLicManagerDir(bIsInternetAvailable, ref fiFP, ref arFPModules, ref license, ref strReturn);
        }

        /// <summary>
        /// Reads the id and modules from the folder named in the registry. A missing or unset
        /// folder gives -1 without touching fiFP or arFPModules.
        /// </summary>
        public static int GetLicenseIDAndModulesFromLicManagerDir(bool bIsInternetAvailable,
                                                                  ref FileInfo fiFP, ref ArrayList arFPModules, 
                                                                  ref License license,
                                                                  ref string strReturn)
        {
            // The registry is read twice in this method, once here and again when building the
            // DirectoryInfo below.
            if (!Directory.Exists(CYBEVANLicenseManagerDirPath)) { return -1; }

            int iLicenseIdForFingerprint = GetLicenseIDAndModules(new DirectoryInfo(CYBEVANLicenseManagerDirPath),
                                                                  ref fiFP, ref arFPModules, ref strReturn);
            if ((iLicenseIdForFingerprint <= 0) || (!bIsInternetAvailable)) { return iLicenseIdForFingerprint; }

            license = LicensesManager.Instance.GetLicenseFromLicenseId(iLicenseIdForFingerprint);
            return iLicenseIdForFingerprint;
        }

        /// <summary>
        /// Returns a reference for the given product id when the preferred fingerprint in the
        /// folder has a license id of 1 or more. A missing folder, a missing file or an id below 1
        /// gives null.
        /// </summary>
        private static ProductLicenseReference GetProductLicenseReferenceFromFingerPrintFileInDirectory(string strDirPath, int iProductId, ref string strReturnMsg)
        {
            strReturnMsg = "";

            if(!Directory.Exists(strDirPath))
            {
                return null;
            }

            // Uses the wider fingerprint*.bmp search with preferred-file selection.
            FileInfo fiFp = FpDllLink.GetFingerPrintFile(new DirectoryInfo(strDirPath), ref strReturnMsg);
            if (fiFp == null || !fiFp.Exists)
            {
                return null;
            }

            int iLicenseId = -1;
            strReturnMsg = "";
            iLicenseId = FpDllLink.GetLicenseID(fiFp, ref strReturnMsg);
            if (iLicenseId < 1)
            {
                return null;
            }

            return new ProductLicenseReference(iProductId, iLicenseId);
        }

        /// <summary>
        /// Same check applied to the License Manager folder, with null when that folder is missing.
        /// </summary>
        private static ProductLicenseReference GetProductLicenseReferenceFromCYBEVANLicenseManagerDirectory(int iProductId, ref string strReturnMsg)
        {
            strReturnMsg = "";

            if (!Directory.Exists(CYBEVANLicenseManagerDirPath))
            {
                return null;
            }

            return FpDllLink.GetProductLicenseReferenceFromFingerPrintFileInDirectory(CYBEVANLicenseManagerDirPath,
                                                                                       iProductId, ref strReturnMsg);
        }

        /// <summary>
        /// Same check applied to the updater product folder.
        /// </summary>
        private static ProductLicenseReference GetProductLicenseReferenceFromTalneNexDirectory(int iProductId, ref string strReturnMsg)
        {
            strReturnMsg = "";

            if (!Directory.Exists(ProductManager.Instance.UpdaterProductLocalPath))
            {
                return null;
            }

            return FpDllLink.GetProductLicenseReferenceFromFingerPrintFileInDirectory(ProductManager.Instance.UpdaterProductLocalPath, 
                                                                                       iProductId, ref strReturnMsg);
        }

        /// <summary>
        /// Gets a Product License Reference from the fingrprints stored in the local machine
        /// </summary>
        /// <param name="strDirPath">Product directory to look for a fingerprint file</param>
        /// <param name="iProductId">Product id of the product installed in the directory strDirPath</param>
        /// <param name="strReturnMsg">Return message explaining the behavior of the method</param>
        /// <returns>A valid Product License Reference or null</returns>
        private static ProductLicenseReference GetProductLicenseReferenceFromLocalFingerprints(string strDirPath, int iProductId, ref string strReturnMsg)
        {
            strReturnMsg = "";

            // First try is the product's own install folder.
            ProductLicenseReference plrFromFileInProductDir = FpDllLink.GetProductLicenseReferenceFromFingerPrintFileInDirectory(strDirPath,
                                                                                                                                 iProductId, ref strReturnMsg);
            if (plrFromFileInProductDir != null) { return plrFromFileInProductDir; }

            strReturnMsg = "";

            // Fallback folders are shared by all products. A product with no fingerprint of its
            // own therefore gets the license id of the License Manager or updater file.
            ProductLicenseReference plrFromCYBEVANLicenseManager = FpDllLink.GetProductLicenseReferenceFromCYBEVANLicenseManagerDirectory(iProductId, ref strReturnMsg);
            if (plrFromCYBEVANLicenseManager != null) { return plrFromCYBEVANLicenseManager; }

            // Last fallback. Its message is not cleared first, so strReturnMsg can carry text from
            // the License Manager attempt.
            ProductLicenseReference plrFromTalneNex = FpDllLink.GetProductLicenseReferenceFromTalneNexDirectory(iProductId, ref strReturnMsg);
            return plrFromTalneNex;
        }

        /// <summary>
        /// Builds a list without duplicates, holding one reference per installed sub-version that
        /// resolves to a license, using the same folder fallbacks. Products with an id below 1 are
        /// skipped. Duplicates are judged by ProductLicenseReferenceManager. The list is empty when
        /// nothing is installed.
        /// </summary>
        public static List<ProductLicenseReference> GetProductLicenseReferencesFromLocalFingerprints()
        {
            List<ProductLicenseReference> prlList = new List<ProductLicenseReference>();

            Hashtable cpInstalled = CustomerProduct.GetCustomerProductsInstalled;
            if (cpInstalled == null || cpInstalled.Count == 0) { return prlList; }

            string strReturnMsg = "";
            foreach (CustomerProduct cp in cpInstalled.Values)
            {
                if (cp == null) { continue; }
                if (cp.ProductId < 1) { continue; }

                Hashtable cpSubVersions = cp.GetCPSubVersions;
                if(cpSubVersions == null || cpSubVersions.Count == 0) { continue; }

                foreach (CPSubVersion cpSubVer in cpSubVersions.Values)
                {
                    if(cpSubVer == null) { continue; }
                    if(!Directory.Exists(cpSubVer.InstallPath)) { continue; }

                    strReturnMsg = "";
                    // Each sub-version with an existing install folder is checked on its own, so
                    // one product can add several references when its folders hold different
                    // licenses.
                    ProductLicenseReference plr = GetProductLicenseReferenceFromLocalFingerprints(cpSubVer.InstallPath, cp.ProductId, ref strReturnMsg);

                    if(plr == null) { continue; }

                    // A reference already judged present by the manager is not added again. This
                    // happens often when several products fall back to the same shared folder.
                    if(!ProductLicenseReferenceManager.Instance.ProductLicenseReferencesListContainsProductLicenseReference(prlList, plr))
                    {
                        prlList.Add(plr);
                    }
                }
            }

            if (Directory.Exists(CYBEVANLicenseManagerDirPath))
            {
                // The License Manager file is added once more under product id 0, unless an equal
                // reference is already in the list.
                ProductLicenseReference plr = GetProductLicenseReferenceFromFingerPrintFileInDirectory(CYBEVANLicenseManagerDirPath, 0, ref strReturnMsg);
                if(plr != null && !ProductLicenseReferenceManager.Instance.ProductLicenseReferencesListContainsProductLicenseReference(prlList, plr))
                {
                    prlList.Add(plr);
                }
            }

            return prlList;
        }

        /// <summary>
        /// Rename turns "fingerprint.bmp" into "ren_fingerprint.bmpren_". Reset turns it back. The
        /// new name starts with "ren_", so the FINGERPRINT* searches in this class no longer find
        /// it. A failed move is ignored. The result is true whenever the folder exists.
        /// </summary>
        public static bool ModifyFingerprintFileNames(DirectoryInfo di, FingerprintRenamedMode fingerprintRenamedMode)
        {
            if(di == null || !di.Exists) { return false; }

            string strFilenameSearchPattern = "";
            if(fingerprintRenamedMode == FingerprintRenamedMode.Rename)
            {
                strFilenameSearchPattern = m_strFingerprintFileNameSearchPattern;
            }
            else if (fingerprintRenamedMode == FingerprintRenamedMode.Reset)
            {
                strFilenameSearchPattern = m_strFingerprintFileRenamedSearchPattern;
            }

            // A match count of zero is a success. Nothing needs renaming in that case.
            FileInfo[] arFI = di.GetFiles(strFilenameSearchPattern);
            if(arFI == null || arFI.Length == 0) { return true; }

            string strPath = "";
            string strPathRenamed = "";
            foreach (FileInfo fi in arFI)
            {
                if (fi == null || !fi.Exists) { continue; }

                strPath = fi.FullName;
                strPathRenamed = fi.DirectoryName;

                if (fingerprintRenamedMode == FingerprintRenamedMode.Rename)
                {
                    // Builds the path by joining with a backslash, and adds the prefix at both
                    // ends of the original name.
                    strPathRenamed = strPathRenamed + @"\" + m_strFingerprintRenamedPrefix + fi.Name + m_strFingerprintRenamedPrefix;
                }
                else if (fingerprintRenamedMode == FingerprintRenamedMode.Reset)
                {
                    // Removes 4 characters from each end. "ren_fingerprint.bmpren_" has 23
                    // characters, so Substring(4, 15) gives "fingerprint.bmp".
                    strPathRenamed = strPathRenamed + @"\" + fi.Name.Substring(m_strFingerprintRenamedPrefix.Length, fi.Name.Length - m_strFingerprintRenamedPrefix.Length * 2);
                }

                try
                {
                    // File.Move fails when the target name already exists. That error is caught
                    // here and the loop goes on with the next file.
                    File.Move(strPath, strPathRenamed);
                }
                catch(Exception ex)
                {
                    zenraVio.Utilities.GetExceptionMsg(ex);
                }
            }

            return true;
        }

        /// <summary>
        /// Loads the file, reads the "ExpiryTime" token and parses it with the pattern "ddd MMM dd
        /// HH:mm:ss yyyy" in the invariant culture. A missing token or one that does not parse
        /// gives DateTime.MinValue.
        /// </summary>
        public static DateTime GetExpirationDate(FileInfo fiFP, ref string strReturn)
        {
            string strResult = GetStringToken(fiFP, "ExpiryTime", ref strReturn);

            // Convert.ToDateTime(null) is DateTime.MinValue, which callers receive as the "no
            // date" result.
            DateTime dtExpirationTime = Convert.ToDateTime(null);
            if (string.IsNullOrEmpty(strResult))
            {
                return dtExpirationTime;
            }

            try
            {
                // ParseExact needs the exact layout: an English day and month abbreviation, a
                // two-digit day, a 24-hour time, and a four-digit year, each separated by one
                // space.
                dtExpirationTime = DateTime.ParseExact(strResult,
                                                "ddd MMM dd HH:mm:ss yyyy", CultureInfo.InvariantCulture);
            }
            catch (Exception ex)
            {
                string strMessage = ex.Message;
                dtExpirationTime = Convert.ToDateTime(null);
            }

            return dtExpirationTime;
        }

        /// <summary>
        /// Loads the file and returns its "CVolumeSerialNumber" token as text. The result is empty
        /// when loading or the query fails, with the reason in strReturn.
        /// </summary>
        public static string GerHardwareKey(FileInfo fiFP, ref string strReturn)
        {
            return GetStringToken(fiFP, "CVolumeSerialNumber", ref strReturn);
        }

        #endregion //FINGERPRINT METHODS
    }//end of public class FpDllLink
}//end of namespace zenraVio
