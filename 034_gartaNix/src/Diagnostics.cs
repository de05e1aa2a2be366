/*
 * Repairs the installation by placing bundled DLLs and OCX controls in the Windows system
 * directory that matches their bitness, and registers OCXs with Regsvr32. RepairGarviNix scans
 * fixed subfolders of the install location, and RegisterDllsAndOCXs dispatches each file by
 * extension to InstallDll or RegisterOcxFile. Each of those two picks the target folder from the
 * process bitness and the file's platform. Every non-empty status message they set is gathered
 * into the array handed back to the caller, so a file that needed no action leaves no trace in the
 * report.
 */
using System;
using System.Collections;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using zenraVio;
using zenraVio.Hardware;



namespace gartaNix
{
    public abstract class Diagnostics
    {

        /// <summary>
        /// Runs Regsvr32 silently on an existing .ocx file and waits for it to finish; a missing
        /// file or any other extension returns false without starting a process.
        /// </summary>
        private static bool RegisterOCXFile_Helper(string strOcxFilePath)
        {
            if (false == File.Exists(strOcxFilePath))
                return false;

            FileInfo fiOcxFile = new FileInfo(strOcxFilePath);
            if (fiOcxFile.Extension.ToUpperInvariant() != ".OCX")
                return false;

            Process lProcess = new Process();

            // Quotes the full path so that folders containing spaces reach Regsvr32 as one
            // argument; /s suppresses its message boxes.
            string strParameters = " /s " + "\"" + fiOcxFile.FullName + "\"";

            ProcessStartInfo psi = new ProcessStartInfo("Regsvr32.exe", strParameters);
            psi.CreateNoWindow = true;
            psi.WindowStyle = ProcessWindowStyle.Hidden;
            // UseShellExecute must be false for the stream redirections below to be allowed.
            psi.UseShellExecute = false;
            psi.RedirectStandardInput = true;
            psi.RedirectStandardError = true;
            psi.RedirectStandardOutput = true;


            lProcess.StartInfo = psi;

            lProcess.Start();

            lProcess.WaitForExit();

            int exitCode = lProcess.ExitCode;
            lProcess.Close();
            // Only an exit code above zero counts as failure.
            if (exitCode > 0)
                return false;

            return true;

        }






        /// <summary>
        /// Returns false with an explanatory strMsg when the source is missing, the platform
        /// doesn't fit, copying fails or registration fails. strMsg stays empty only when the file
        /// was already in the system folder and registered again there; every copy path leaves a
        /// message, even on success.
        /// </summary>
        public static bool RegisterOcxFile(string strSourceOcxFilePath, OSPlatform osPlatformOcx, ref string strMsg)
        {
            strMsg = "";
            if (File.Exists(strSourceOcxFilePath) == false)
            {
                strMsg = String.Format(Translator.TM("|The '{0}' File is missing. The application could not review if it needs to be installed and registered.|"), strSourceOcxFilePath);
                return false;
            }

            string strSystemPath = "";

            // Example: in a 64-bit process a Win32 OCX goes to the x86 system directory and an x64
            // OCX goes to System32; in a 32-bit process only Win32 is accepted, and it goes to
            // System32.
            if (ProcessPlatform.Is64Bit())
            {
                // x64
                // x64 dll should go to 'system32' folder
                // x86 dll should go to 'SysWOW64' folder
                if (osPlatformOcx == OSPlatform.x64)
                    strSystemPath = PlatformEnvironment.GetSystem32DirectoryPath();
                else if (osPlatformOcx == OSPlatform.Win32)
                    strSystemPath = PlatformEnvironment.GetSystemX86DirectoryPath();
            }
            else
            {

                // x86
                if (osPlatformOcx != OSPlatform.Win32)
                {
                    strMsg = String.Format(Translator.TM("|The '{0}' File is not compatible with the current Operating System platform.|"), strSourceOcxFilePath);
                    return false;
                }
                strSystemPath = PlatformEnvironment.GetSystem32DirectoryPath();
            }

            // Check if the file exists in the system path
            FileInfo fiSourceOcxFilePath = new FileInfo(strSourceOcxFilePath);
            string strExistingOcxFilePath = strSystemPath + "\\" + fiSourceOcxFilePath.Name;
            // A file already present is registered where it is and is never replaced, even if the
            // source is newer.
            if (File.Exists(strExistingOcxFilePath))
            {
                strMsg = "";
                if (!RegisterOCXFile_Helper(strExistingOcxFilePath))
                {
                    strMsg = String.Format(Translator.TM("|The '{0}' File was found in: '{1}', but it could not be registered.|"), strExistingOcxFilePath, strSystemPath);
                    return false;
                }
                return true;
            }


            // Copy file to 'systemPath' path
            try
            {
                // Copy failures, such as missing rights on the system folder, end here with the
                // exception message placed in strMsg.
                File.Copy(strSourceOcxFilePath, strExistingOcxFilePath, true);
            }
            catch (Exception e)
            {
                strMsg = String.Format(Translator.TM("|The '{0}' is missing. It could not be copied to: '{1}' because: '{2}'|"), strSourceOcxFilePath, strSystemPath, e.Message); ;
                return false;
            }

            // Confirms the copy really landed before trying to register it.
            if (File.Exists(strExistingOcxFilePath) == false)
            {
                strMsg = String.Format(Translator.TM("|The '{0}' File could not be copied to: '{1}'|"), strSourceOcxFilePath, strExistingOcxFilePath);
                return false;
            }
            bool retVal = RegisterOCXFile_Helper(strExistingOcxFilePath);
            if (retVal)
            {
                strMsg = String.Format(Translator.TM("|The '{0}' File was missing. It was copied and registered to: '{1}'|"), strExistingOcxFilePath, strSystemPath);
                return retVal;
            }

            strMsg = String.Format(Translator.TM("|The '{0}' File was missing. It was copied to: '{1}', but it could not be registered.|"), strExistingOcxFilePath, strSystemPath);
            return retVal;

        }














        /// <summary>
        /// Returns true only when the source file's last write time is later than the existing
        /// file's; exceptions from reading the times propagate to the caller.
        /// </summary>
        public static bool OverwriteExistingSystemFile(string strSourceFilePath, string strExistingFilePath)
        {
            try
            {
                FileInfo fiSourceFile = new FileInfo(strSourceFilePath);
                FileInfo fiExistingFile = new FileInfo(strExistingFilePath);

                if (fiSourceFile.LastWriteTime > fiExistingFile.LastWriteTime)
                    return true;
            }
            catch (Exception)
            {
                throw;
            }
            return false;
        }


        /// <summary>
        /// Works like RegisterOcxFile but only copies and registers nothing. A DLL already in the
        /// system folder counts as success with an empty message, whatever its date.
        /// </summary>
        public static bool InstallDll(string strSourceDllFilePath, OSPlatform osPlatformDll, ref string strMsg)
        {
            strMsg = "";
            if (File.Exists(strSourceDllFilePath) == false)
            {
                strMsg = String.Format(Translator.TM("|The '{0}' File is missing. The application could not review if it needs to be installed.|"), strSourceDllFilePath);
                return false;
            }

            string strSystemPath = "";

            if (ProcessPlatform.Is64Bit())
            {
                // x64
                // x64 dll should go to 'system32' folder
                // x86 dll should go to 'SysWOW64' folder
                if (osPlatformDll == OSPlatform.x64)
                    strSystemPath = PlatformEnvironment.GetSystem32DirectoryPath();
                else if (osPlatformDll == OSPlatform.Win32)
                    strSystemPath = PlatformEnvironment.GetSystemX86DirectoryPath();
            }
            else
            {
                // x86
                if (osPlatformDll != OSPlatform.Win32)
                {
                    strMsg = String.Format(Translator.TM("|The '{0}' File is not compatible with the current Operating System platform.|"), strSourceDllFilePath);
                    return false;
                }
                strSystemPath = PlatformEnvironment.GetSystem32DirectoryPath();
            }

            // Check if the file exists in the system path
            FileInfo fiSourceDllFilePath = new FileInfo(strSourceDllFilePath);
            string strExistingDllFilePath = strSystemPath + "\\" + fiSourceDllFilePath.Name;
            if (File.Exists(strExistingDllFilePath))
            {
                strMsg = "";
                return true;
            }

            // Copy file to 'systemPath' path
            try
            {
                File.Copy(strSourceDllFilePath, strExistingDllFilePath, true);
                strMsg = String.Format(Translator.TM("|The '{0}' File was missing. It was copied to: '{1}'|"), strExistingDllFilePath, strSystemPath);
                return true;
            }
            catch (Exception e)
            {
                strMsg = String.Format(Translator.TM("|The '{0}' File could not be copied to: '{1}' because: '{2}'|"), strSourceDllFilePath, strSystemPath, e.Message); ;
                return false;
            }

        }



        /// <summary>
        /// Builds a two-part message for an access-denied copy, returning an empty string when
        /// either path is blank or no exception is given.
        /// </summary>
        private static string GetDllNotCopiedByUnauthorizedExceptionMessage(string strSourceDllFilePath, string strDestinyDllFilePath, System.UnauthorizedAccessException uex)
        {
            if (strSourceDllFilePath.Trim().Length == 0)
                return "";
            if (strDestinyDllFilePath.Trim().Length == 0)
                return "";
            if (uex == null)
                return "";

            return String.Format(zenraVio.Translator.TM("\n|The file: '{0}' could not be copied to: '{1}' because: '{2}'|"), strSourceDllFilePath, strDestinyDllFilePath, uex.Message) + "\n" + zenraVio.Translator.TM("|Please verify that you are using a windows administrator account. It is required to register some dlls in the system.|");
        }



        /// <summary>
        /// Processes only the files directly inside strFilesDirPath, not its subfolders. A missing
        /// or empty directory is skipped silently, and arRegisteredFiles is created if null so that
        /// callers can pass one list through several calls.
        /// </summary>
        private static void RegisterDllsAndOCXs(string strFilesDirPath, OSPlatform osPlatform, ref ArrayList arRegisteredFiles)
        {
            try
            {
                if (arRegisteredFiles == null)
                    arRegisteredFiles = new ArrayList();

                // Any directory to process?
                if (String.IsNullOrEmpty(strFilesDirPath))
                    return;
                // Does directory exist?
                if (!Directory.Exists(strFilesDirPath))
                    return;
                // Does dir contain files?
                DirectoryInfo info = new DirectoryInfo(strFilesDirPath);
                FileInfo[] arFIVBFiles = info.GetFiles();
                if (arFIVBFiles == null || arFIVBFiles.Length == 0)
                    return;

                string StrMsg = "";
                foreach (FileInfo fi in arFIVBFiles)
                {
                    if (fi == null)
                        continue;

                    // StrMsg is reset for each file so that one file's message never carries over
                    // to the next. Extensions are compared case-insensitively, and files other
                    // than .dll or .ocx are ignored. Only non-empty messages are kept, so files
                    // already in place that needed no action add nothing.
                    StrMsg = "";

                    // Dll case
                    if (fi.Extension.ToLowerInvariant() == ".dll")
                        InstallDll(fi.FullName, osPlatform, ref StrMsg);

                    // Ocx file
                    if (fi.Extension.ToLowerInvariant() == ".ocx")
                        RegisterOcxFile(fi.FullName, osPlatform, ref StrMsg);

                    // Check for messages
                    if (StrMsg.Length > 0)
                        arRegisteredFiles.Add(StrMsg);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }


        /// <summary>
        /// Returns false and leaves arStrRegisteredFiles unchanged when the location doesn't exist;
        /// otherwise returns true with at least one message in the array.
        /// </summary>
        public static bool RepairGarviNix(string strGarviNixLocation, ref string[] arStrRegisteredFiles)
        {

            // Does the 'Location' Directory exist?
            if (!Directory.Exists(strGarviNixLocation))
                return false;


            // Check for new versions of 'VB' and 'SlideActiveX' Dlls and OCXs
            ArrayList arReturn = new ArrayList();
            // 32 bits Section
            RegisterDllsAndOCXs(strGarviNixLocation + "\\system\\VB", OSPlatform.Win32, ref arReturn);
            RegisterDllsAndOCXs(strGarviNixLocation + "\\system\\SlideActiveX", OSPlatform.Win32, ref arReturn);
            // 64 bits Section
            if (ProcessPlatform.Is64Bit())
            {
                // The x64 folders are visited only from a 64-bit process; in a 32-bit one,
                // InstallDll and RegisterOcxFile would reject x64 files anyway.
                RegisterDllsAndOCXs(strGarviNixLocation + "\\systemx64\\VB", OSPlatform.x64, ref arReturn);
                RegisterDllsAndOCXs(strGarviNixLocation + "\\systemx64\\SlideActiveX", OSPlatform.x64, ref arReturn);
            }


            // Messages
            if (arReturn.Count == 0)
                arReturn.Add(Translator.TM("|No problems found.|"));


            // An empty result has already been replaced by a single "no problems" message, so the
            // array always has at least one entry.
            arStrRegisteredFiles = new string[arReturn.Count];

            int iItr = 0;
            foreach (object objStr in arReturn)
            {
                if (objStr == null)
                    continue;
                arStrRegisteredFiles[iItr] = (string)objStr;
                iItr++;
            }

            return true;
        }

    }


}
