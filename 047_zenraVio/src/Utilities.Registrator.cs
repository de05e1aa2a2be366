using System;
using System.IO;

namespace zenraVio
{
    /// <summary>
    /// Members of the shared Utilities that the licence registrator (017) calls: its restart
    /// arguments, the clean-up of files left by its self-update, and the look-up of a program
    /// beside it.
    /// </summary>
    public static partial class Utilities
    {
        /// <summary>
        /// The strings joined with the separator; empty for a null array.
        /// </summary>
        public static string GetStringTokensSeparatedBySeparatorFromStringArray(string[] arStrings, string strSeparator)
        {
            if (arStrings == null)
                return "";

            return string.Join(strSeparator, arStrings);
        }

        /// <summary>
        /// Deletes the files of the directory (not of its subdirectories) whose extension is the
        /// given one. False with the reason in strError when a file cannot be deleted.
        /// </summary>
        public static bool DeleteFilesWithSpecificFileExtension(string strDirPath, string strExtension, ref string strError)
        {
            strError = "";
            if (!Directory.Exists(strDirPath))
                return true;

            bool bOk = true;
            foreach (FileInfo fi in new DirectoryInfo(strDirPath).GetFiles("*" + strExtension))
            {
                if (string.Compare(fi.Extension, strExtension, true) != 0)
                    continue;
                try
                {
                    fi.Delete();
                }
                catch (Exception e)
                {
                    strError += GetExceptionMsg(e) + "\n";
                    bOk = false;
                }
            }
            return bOk;
        }

        /// <summary>
        /// Whether the file name is present directly in the directory.
        /// </summary>
        public static bool IsFilePresentInDir(string strFileName, string strDirPath)
        {
            if (string.IsNullOrEmpty(strFileName) || string.IsNullOrEmpty(strDirPath))
                return false;

            return File.Exists(strDirPath + "\\" + strFileName);
        }
    }
}
