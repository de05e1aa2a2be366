using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;

namespace zenraVio
{
    /// <summary>
    /// Members of the shared Utilities that only the small programs call: running-process names
    /// (010, 042), copying files by pattern (012) and the scheduled removal of a folder (013).
    /// </summary>
    public static partial class Utilities
    {
        /// <summary>
        /// One entry of the list for each running process with that file name, so a program finds
        /// itself once and a second instance twice.
        /// </summary>
        public static List<string> GetApplicationNamesRunningFromList(List<string> lstApplicationNames)
        {
            List<string> lstRunning = new List<string>();
            if (lstApplicationNames == null || lstApplicationNames.Count == 0)
                return lstRunning;

            foreach (Process process in Process.GetProcesses())
            {
                string strProcessName;
                try
                {
                    strProcessName = process.ProcessName;
                }
                catch (Exception)
                {
                    continue;
                }
                foreach (string strApplicationName in lstApplicationNames)
                {
                    if (string.Equals(Path.GetFileNameWithoutExtension(strApplicationName), strProcessName, StringComparison.OrdinalIgnoreCase))
                        lstRunning.Add(strApplicationName);
                }
            }
            return lstRunning;
        }

        /// <summary>
        /// Copies the files of strSourceDirPath matching strFilter (e.g. "fingerprint*.*") into
        /// strDestinyDirPath, which is created when missing; existing files are overwritten.
        /// </summary>
        public static bool CopySpecificFilesFromDir1ToDir2(string strSourceDirPath, string strDestinyDirPath, string strFilter)
        {
            if (!Directory.Exists(strSourceDirPath))
                return false;
            try
            {
                if (!Directory.Exists(strDestinyDirPath))
                    Directory.CreateDirectory(strDestinyDirPath);
                foreach (string strFilePath in Directory.GetFiles(strSourceDirPath, strFilter))
                    File.Copy(strFilePath, Path.Combine(strDestinyDirPath, Path.GetFileName(strFilePath)), true);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Creates a one-time scheduled task (schtasks) named strSubject that removes strDirPath
        /// iMinutesDelay minutes from now; false with the reason when the task cannot be created.
        /// </summary>
        public static bool CreateScheduleTaskToRemoveDirectory(string strDirPath, string strSubject, int iMinutesDelay, ref string strReturnMsg)
        {
            strReturnMsg = "";
            string strStartTime = DateTime.Now.AddMinutes(iMinutesDelay).ToString("HH:mm", CultureInfo.InvariantCulture);
            string strArguments = "/Create /F /SC ONCE /TN \"" + strSubject + "\" /ST " + strStartTime +
                                  " /TR \"cmd.exe /c rmdir /s /q \\\"" + strDirPath + "\\\"\"";
            try
            {
                ProcessStartInfo psi = new ProcessStartInfo("schtasks.exe", strArguments);
                psi.UseShellExecute = false;
                psi.CreateNoWindow = true;
                using (Process process = Process.Start(psi))
                {
                    process.WaitForExit();
                    if (process.ExitCode != 0)
                    {
                        strReturnMsg = string.Format(Translator.TM("|The scheduled task '{0}' could not be created.|"), strSubject);
                        return false;
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                strReturnMsg = GetExceptionMsg(e);
                return false;
            }
        }
    }
}
