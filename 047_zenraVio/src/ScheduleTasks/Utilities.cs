using System;
using System.Diagnostics;
using System.IO;

namespace zenraVio.ScheduleTasks
{
    /// <summary>
    /// Scheduled tasks of Windows, created, exported and deleted with schtasks.exe.
    /// </summary>
    public static class Utilities
    {
        /// <summary>
        /// Runs schtasks with the arguments; true when it exits with 0 (its output in strOutput,
        /// the reason of a failure in strReturnMsg).
        /// </summary>
        private static bool RunSchTasks(string strArguments, ref string strOutput, ref string strReturnMsg)
        {
            // Both streams are read to the end before WaitForExit, because waiting first could
            // block once schtasks fills a pipe.
            try
            {
                ProcessStartInfo psi = new ProcessStartInfo("schtasks.exe", strArguments);
                psi.UseShellExecute = false;
                psi.CreateNoWindow = true;
                psi.RedirectStandardOutput = true;
                psi.RedirectStandardError = true;
                using (Process pro = Process.Start(psi))
                {
                    strOutput = pro.StandardOutput.ReadToEnd();
                    string strError = pro.StandardError.ReadToEnd();
                    pro.WaitForExit();
                    // strOutput is set whatever the exit code. strReturnMsg is written only on
                    // failure, so on success it keeps the caller's value.
                    if (pro.ExitCode != 0)
                    {
                        strReturnMsg = strError;
                        return false;
                    }
                }
            }
            catch (Exception e)
            {
                strReturnMsg = zenraVio.Utilities.GetExceptionMsg(e);
                return false;
            }
            return true;
        }

        public static bool CreateScheduleTaskWidthHighestPrivileges(string strTaskName, string strExeFilePath, string strSchedule, ref string strReturnMsg)
        {
            string strOutput = "";
            // /F replaces a task of that name, and /RL HIGHEST runs it with its user's highest
            // privileges. The exe path sits in escaped quotes inside the /TR quotes, so spaces are
            // kept. strSchedule follows /SC unchecked. Names and paths must not contain a double
            // quote.
            return RunSchTasks("/Create /F /RL HIGHEST /TN \"" + strTaskName + "\" /TR \"\\\"" + strExeFilePath + "\\\"\" /SC " + strSchedule, ref strOutput, ref strReturnMsg);
        }

        public static bool ExportTaskToXmlFile(string strTaskName, string strXmlFilePath, ref string strReturnMsg)
        {
            string strOutput = "";
            // /Query /XML prints the task definition to standard output, and that text becomes the
            // file.
            if (!RunSchTasks("/Query /XML /TN \"" + strTaskName + "\"", ref strOutput, ref strReturnMsg))
                return false;

            try
            {
                File.WriteAllText(strXmlFilePath, strOutput);
            }
            catch (Exception e)
            {
                strReturnMsg = zenraVio.Utilities.GetExceptionMsg(e);
                return false;
            }
            return true;
        }

        public static bool CreateScheduleTaskFromXmlFile(string strTaskName, string strXmlFilePath, ref string strReturnMsg)
        {
            string strOutput = "";
            return RunSchTasks("/Create /F /TN \"" + strTaskName + "\" /XML \"" + strXmlFilePath + "\"", ref strOutput, ref strReturnMsg);
        }

        /// <summary>
        /// Only success or failure is reported; the reason of a failure is not passed on.
        /// </summary>
        public static bool DeleteTask(string strTaskName)
        {
            string strOutput = "";
            string strReturnMsg = "";
            return RunSchTasks("/Delete /F /TN \"" + strTaskName + "\"", ref strOutput, ref strReturnMsg);
        }
    }
}
