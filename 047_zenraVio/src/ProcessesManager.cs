using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management;
using System.Windows.Forms;

namespace zenraVio
{
    /// <summary>
    /// Finds, closes and kills processes by name, and tells who runs the desktop shell.
    /// </summary>
    public class ProcessesManager
    {
        private static readonly ProcessesManager m_Instance = new ProcessesManager();

        public static ProcessesManager Instance { get { return m_Instance; } }

        private ProcessesManager() { }

        /// <summary>
        /// Reduces a path or file name to the bare process name, because Process.GetProcessesByName
        /// expects it without ".exe": "C:\x\App.exe" gives "App", and null gives "". Only a
        /// trailing ".exe" is removed, so "App.bat" stays "App.bat".
        /// </summary>
        private static string GetProcessName(string strName)
        {
            string strProcessName = Path.GetFileName(strName ?? "");
            if (strProcessName.EndsWith(".exe", StringComparison.OrdinalIgnoreCase))
                strProcessName = Path.GetFileNameWithoutExtension(strProcessName);
            return strProcessName;
        }

        public Process GetFirstProcessByName(string strName)
        {
            // Null when no process of that name runs.
            return Process.GetProcessesByName(GetProcessName(strName)).FirstOrDefault();
        }

        /// <summary>
        /// Kills every process of that name except the current one.
        /// </summary>
        public void KillProcessesRunning(string strName)
        {
            // The current process is skipped, so a program can kill its other instances without
            // ending itself.
            int iCurrentId = Process.GetCurrentProcess().Id;
            foreach (Process pro in Process.GetProcessesByName(GetProcessName(strName)))
            {
                if (pro.Id == iCurrentId)
                    continue;

                // A failed kill or a process that has already exited is ignored. WaitForExit gives
                // up after 5 seconds, so the loop can move on while a process is still ending.
                try
                {
                    pro.Kill();
                    pro.WaitForExit(5000);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Asks the user to close the listed programs and waits until none of them runs.
        /// </summary>
        public void ForceProcessesToBeClosed(List<ProcessInfo> lstProcessInfos)
        {
            if (lstProcessInfos == null)
                return;

            List<ProcessInfo> lstRunning;
            // The list is rebuilt on each pass, so the message names only the programs still
            // running. The loop ends only when none of them runs.
            while ((lstRunning = lstProcessInfos.Where(pi => GetFirstProcessByName(pi.ProcessName) != null).ToList()).Count > 0)
            {
                string strMsg = Translator.TM("|Please close the following applications to continue|:") + "\n\n"
                    + string.Join("\n", lstRunning.Select(pi => string.IsNullOrEmpty(pi.DisplayName) ? pi.ProcessName : pi.DisplayName));
                MessageManager.ShowMessage(Application.ProductName, messageType.Warning, strMsg);
            }
        }

        /// <summary>
        /// "DOMAIN\user" of the owner of explorer.exe, or "" when it cannot be told.
        /// </summary>
        public string GetUserNameRunningExplorerExe()
        {
            try
            {
                // GetOwner returns 0 on success and fills [0] with the user and [1] with the
                // domain, hence domain + "\" + user. The first explorer.exe whose owner can be
                // read wins.
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_Process WHERE Name = 'explorer.exe'"))
                {
                    foreach (ManagementObject mo in searcher.Get())
                    {
                        string[] arOwner = new string[] { "", "" };
                        if (Convert.ToInt32(mo.InvokeMethod("GetOwner", arOwner)) == 0)
                            return arOwner[1] + "\\" + arOwner[0];
                    }
                }
            }
            catch (Exception)
            {
            }
            // A failed WMI query and an unreadable owner both give "".
            return "";
        }
    }
}
