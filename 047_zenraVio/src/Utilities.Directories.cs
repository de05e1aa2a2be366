using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using zenraVio.Diagnostics;

namespace zenraVio
{
    /// <summary>
    /// File and process helpers the updater (042) and syveZo (017) call.
    /// </summary>
    public static partial class Utilities
    {
        /// <summary>
        /// Sets the attributes on the directory, its files and its subdirectories.
        /// </summary>
        public static bool SetFileAttributesToDirectory(string strDirPath, FileAttributes attributes)
        {
            if (!Directory.Exists(strDirPath))
                return false;

            DirectoryInfo di = new DirectoryInfo(strDirPath);
            foreach (FileInfo fi in di.GetFiles("*", SearchOption.AllDirectories))
                fi.Attributes = attributes;
            foreach (DirectoryInfo diSub in di.GetDirectories("*", SearchOption.AllDirectories))
                diSub.Attributes = attributes | FileAttributes.Directory;
            di.Attributes = attributes | FileAttributes.Directory;
            return true;
        }

        /// <summary>
        /// Deletes the files directly in the directory; its subdirectories stay.
        /// </summary>
        public static bool DeleteFilesInFirstLevelOfDir(string strDirPath, DeleteFileMode deleteFileMode, bool bShowNotifications)
        {
            if (!Directory.Exists(strDirPath))
                return true;

            return DeleteDirectoryContent(strDirPath, bShowNotifications, deleteFileMode,
                new DirectoryInfo(strDirPath).GetDirectories().Select(d => d.Name).ToList(), null);
        }

        /// <summary>
        /// Closes the processes listed for the directory in processesDataToClose (process name to
        /// the directories it runs from) and records them as closed, then deletes the directory as
        /// DeleteDirectoryWithNotifications does.
        /// </summary>
        public static bool DeleteDirectoryWithNotifications(string strDirPath, DeleteFileMode deleteFileMode, ProcessesDataToClose processesDataToClose)
        {
            if (processesDataToClose != null)
            {
                string strFullDirPath = Path.GetFullPath(strDirPath).TrimEnd('\\', '/');
                foreach (KeyValuePair<string, HashSet<string>> kv in processesDataToClose.ProcessesRunningOnSpecificDirectories)
                {
                    if (kv.Value == null || !kv.Value.Any(d => string.Compare(Path.GetFullPath(d).TrimEnd('\\', '/'), strFullDirPath, true) == 0))
                        continue;

                    ProcessesManager.Instance.KillProcessesRunning(kv.Key);
                    processesDataToClose.AddProcessClosed(kv.Key);
                }
            }

            return DeleteDirectoryWithNotifications(strDirPath, deleteFileMode);
        }

        /// <summary>
        /// Renames every file of the directory (and of its subdirectories when asked) to
        /// name + extension, so files in use can be replaced.
        /// </summary>
        public static bool AddExtensionToAllDirectoryFiles(string strDirPath, string strExtension, bool bIncludeSubDirectories = false)
        {
            if (!Directory.Exists(strDirPath))
                return false;

            bool bOk = true;
            SearchOption option = bIncludeSubDirectories ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;
            foreach (FileInfo fi in new DirectoryInfo(strDirPath).GetFiles("*", option))
            {
                if (fi.Name.EndsWith(strExtension, StringComparison.OrdinalIgnoreCase))
                    continue;
                try
                {
                    string strTarget = fi.FullName + strExtension;
                    if (File.Exists(strTarget))
                        File.Delete(strTarget);
                    fi.MoveTo(strTarget);
                }
                catch (Exception)
                {
                    bOk = false;
                }
            }
            return bOk;
        }

        /// <summary>
        /// Writes the icon of the assembly's file to the temp folder and returns its path, or ""
        /// when the icon cannot be read.
        /// </summary>
        public static string SaveTalneNexIconToDiskAndGetPath(Assembly assembly)
        {
            try
            {
                string strIconPath = Path.Combine(Path.GetTempPath(), Path.GetFileNameWithoutExtension(assembly.Location) + ".ico");
                using (Icon icon = Icon.ExtractAssociatedIcon(assembly.Location))
                using (FileStream fs = new FileStream(strIconPath, FileMode.Create))
                    icon.Save(fs);
                return strIconPath;
            }
            catch (Exception)
            {
                return "";
            }
        }
    }
}
