/*
 * Provides shared file-system and process helpers through a single instance created in the static
 * constructor and exposed by Instance. Path properties locate the executing assembly and its
 * directory. The copy helper uses that directory to find taltaRio.exe, launches it with a request
 * for elevation and waits for it to finish. Other members check path syntax, generate random
 * uppercase text, delete a file and then its directory when that directory is left empty, and
 * format exception details into one string.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;

namespace meldaVex.Utilities
{
    public class GeneralUtilities
    {
        #region GeneralUtilities Members

        #region Singleton pattern
        private static GeneralUtilities m_Instance = null;

        static GeneralUtilities()
        {
            m_Instance = new GeneralUtilities();
        }

        public GeneralUtilities()
        {
        }

        // The public static Instance property is used to return the shared instance 
        // of the class.
        public static GeneralUtilities Instance
        {
            get
            {
                return m_Instance;
            }
        }
        #endregion

        #region Properties

        public string TalneNexProductName
        {
            get
            {
                return "talneNex";
            }
        }

        public string TalneNexProductLocalPath
        {
            get
            {
                // Joins the Program Files folder reported for the current process with the fixed
                // subfolder lordaLio and TalneNexProductName.
                return System.Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + "\\lordaLio\\" + TalneNexProductName;
            }
        }

        public string TaltaRioFileName
        {
            get
            {
                return "taltaRio.exe";
            }
        }

        public string CurrentFilePath
        {
            get
            {
                // GetExecutingAssembly returns the assembly holding this class, so the path is
                // that library's file, not necessarily the main executable's.
                Assembly assemblyApplication = System.Reflection.Assembly.GetExecutingAssembly();
                
                if (assemblyApplication == null)
                {
                    return "";
                }

                return assemblyApplication.Location;
            }
        }

        public string CurrentDllDirPath
        {
            get
            {
                string strFilePath = CurrentFilePath;

                // Returns an empty string instead of throwing when the location is empty or the
                // file cannot be found, so callers must handle an empty directory.
                if (!File.Exists(strFilePath))
                {
                    return "";
                }

                FileInfo file = new FileInfo(strFilePath);
                return file.Directory.FullName;
            }
        }
        #endregion

        #region Utilitiy Methods

        /// <summary>
        /// Check enter file path is valid or not
        /// </summary>
        /// <param name="strPath"></param>
        /// <returns></returns>
        public bool IsValidPath(string strPath)
        {
            // Accepts a path that starts with a drive letter and colon, or with a backslash,
            // followed either by a single backslash or by segments that each begin with a
            // backslash and a non-backslash character. For example, "C:\dir\file.txt" and "C:\"
            // match, while "C:" and "dir\file" do not. A null argument makes IsMatch throw.
            Regex r = new Regex(@"^(([a-zA-Z]\:)|(\\))(\\{1}|((\\{1})[^\\]([^/:*?<>""|]*))+)$");
            return r.IsMatch(strPath);
        }

        private static Random m_Random = new Random();

        /// <summary>
        /// Generate random text
        /// </summary>
        /// <param name="iNumberOfChars"></param>
        /// <returns></returns>
        public string GenerateRandomText(int iNumberOfChars)
        {
            if (iNumberOfChars <= 0)
            {
                return "";
            }

            string strRandomChars = "";
            byte bChar = 0;

            for (int iPos = 0; iPos < iNumberOfChars; ++iPos)
            {
                // NextDouble lies in [0, 1), so the value runs from 65 to just below 90 and rounds
                // to 65 through 90, the ASCII codes for 'A' to 'Z'. For example, 0.3 gives 72.5,
                // which Math.Round takes to the even 72, 'H'; 'A' and 'Z' come up about half as
                // often as the other letters.
                bChar = (byte)System.Math.Round(m_Random.NextDouble() * 25 + 65);
                strRandomChars += System.Text.Encoding.ASCII.GetString(new Byte[] { bChar });
            }

            return strRandomChars;
        }

        /// <summary>
        /// Sent as the first argument to the helper executable, ahead of the quoted source and
        /// destination paths.
        /// </summary>
        private string m_strCopyFilesOperationName = "CopyFiles";

        /// <summary>
        /// Remove file directory if it is empty
        /// </summary>
        /// <param name="strDirPath"></param>
        /// <returns></returns>
        public bool RemoveDirectoryIfItIsEmpty(string strDirPath)
        {
            try
            {
                // A missing directory counts as success, as does a directory that still holds
                // files or subdirectories. True means only that nothing failed, not that anything
                // was deleted.
                if (!Directory.Exists(strDirPath))
                {
                    return true;
                }

                DirectoryInfo dir = new DirectoryInfo(strDirPath);

                DirectoryInfo[] subDirs = dir.GetDirectories();
                FileInfo[] filesInDir = dir.GetFiles();

                bool bDirsInside = false;

                if (subDirs == null)
                {
                    bDirsInside = false;
                }
                else if (subDirs.Length == 0)
                {
                    bDirsInside = false;
                }
                else
                {
                    bDirsInside = true;
                }

                bool bFilesInside = false;

                if (filesInDir == null)
                {
                    bFilesInside = false;
                }
                else if (filesInDir.Length == 0)
                {
                    bFilesInside = false;
                }
                else
                {
                    bFilesInside = true;
                }

                bool bIsEmpty = false;

                if (bDirsInside == false && bFilesInside == false)
                {
                    bIsEmpty = true;
                }

                if (bIsEmpty == false)
                {
                    return true;
                }

                dir.Delete(true);

                return true;
            }
            catch (System.Exception ex)
            {
                // Any exception, such as access being denied, is swallowed and reported only as a
                // false return.
                string strErrorMsg = ex.Message;
            }

            return false;
        }

        /// <summary>
        /// Remove file and its directory if its directory is empty
        /// </summary>
        /// <param name="strFilePath"></param>
        /// <returns></returns>
        public bool RemoveFileAndDirectoryIfItIsEmpty(string strFilePath)
        {
            try
            {
                if (!File.Exists(strFilePath))
                {
                    return true;
                }

                FileInfo fileToRemove = new FileInfo(strFilePath);
                fileToRemove.Delete();

                // Only the file's immediate parent is checked; emptied directories above it stay
                // in place.
                return RemoveDirectoryIfItIsEmpty(fileToRemove.Directory.FullName);
            }
            catch (System.Exception ex)
            {
                string strErrorMsg = ex.Message;
            }

            return false;
        }

        public string GetTaltaRioProductFilePath()
        {
            // The helper executable must sit beside this assembly; if CurrentDllDirPath is empty
            // the path becomes "\taltaRio.exe" on the current drive.
            return CurrentDllDirPath + "\\" + TaltaRioFileName;
        }

        public bool CopyFileUsingTaltaRio(string strSourceFilePath, string strDestinyFilePath, ref string strReturnMsg)
        {
            strReturnMsg = "";

            if (!File.Exists(strSourceFilePath))
            {
                strReturnMsg = string.Format("There is no the '{0}' file to copy from.", strSourceFilePath);
                return false;
            }

            string strTaltaRioProductPath = Instance.GetTaltaRioProductFilePath();

            if (!File.Exists(strTaltaRioProductPath))
            {
                strReturnMsg = string.Format("The '{0}' Utility to copy files could not be found.", strTaltaRioProductPath);
                return false;
            }
            
            System.Diagnostics.Process process = new System.Diagnostics.Process();

            // Each path is wrapped in double quotes and the two are joined by a comma. For
            // example, source "C:\a.txt" and destination "D:\b.txt" give the arguments CopyFiles
            // "C:\a.txt","D:\b.txt".
            string strParameters = "\"" + strSourceFilePath + "\",\"" + strDestinyFilePath + "\"";
            string strArguments = m_strCopyFilesOperationName + " " + strParameters;

            System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo(strTaltaRioProductPath, strArguments);
            // The runas verb asks Windows to start the helper with elevated rights, which can show
            // a consent prompt. Exceptions from Start, such as one raised when elevation is
            // refused, are not caught here and reach the caller.
            startInfo.Verb = "runas";
            process.StartInfo = startInfo;

            process.Start();

            // Blocks the calling thread until the helper exits, then treats exit code 0 as success
            // and anything else as failure.
            process.WaitForExit();
            int iExitCode = process.ExitCode;

            if (iExitCode != 0)
            {
                strReturnMsg = string.Format("The '{0}' Utility to copy files failed with Exit Code: '{1}'.", strTaltaRioProductPath, iExitCode.ToString());
                return false;
            }

            return true;
        }

        public string GetErrorMsgFromException(Exception ex)
        {
            if (ex == null)
            {
                return "";
            }

            // Only the first inner exception's message is included; deeper nested exceptions are
            // not walked.
            string strError = "Exception = " + ex.Message;

            if (ex.InnerException != null)
            {
                strError = strError + "\n\nInner Exception = " + ex.InnerException.Message;
            }

            strError = strError + "\n\n" + ex.StackTrace;
            strError = strError + "\n\n" + ex.Source;

            return strError;
        }
        #endregion

        #endregion

    }
}
