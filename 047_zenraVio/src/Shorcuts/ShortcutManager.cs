/*
 * Creates .lnk files and reads or changes their targets through Windows Script Host
 * (IWshRuntimeLibrary) and Shell32 COM objects. The single instance is built in the static
 * constructor, which also calls DllsLoader.Instance.ActivateLoader() before any member runs. Each
 * create or update method has an overload without a message that discards it. Failures come back
 * as false with a translated message instead of an exception. GetShortcutPath catches nothing.
 */
using zenraVio.References;
using Shell32;
using System;
using System.IO;

namespace zenraVio.Shorcuts
{
    public class ShortcutManager
    {
        private static ShortcutManager m_Instance;
        public static ShortcutManager Instance
        {
            get { return m_Instance; }
        }
        static ShortcutManager()
        {
            // A static constructor runs once, on first use of the class, so the loader is
            // activated before the first shortcut call.
            m_Instance = new ShortcutManager();
            DllsLoader.Instance.ActivateLoader();
        }
        public bool CreateShortcut(ShortcutInfo shorcutInfo)
        {
            string strReturnMsg = string.Empty;
            return CreateShortcut(shorcutInfo, ref strReturnMsg);
        }
        /// <summary>
        /// Order: null check, then path validation, then COM work. WshShell.CreateShortcut opens
        /// the .lnk at that path or starts a new one in memory, and nothing reaches disk until
        /// Save.
        /// </summary>
        public bool CreateShortcut(ShortcutInfo shorcutInfo, ref string strReturnMsg)
        {
            strReturnMsg = string.Empty;
            if (shorcutInfo == null)
            {
                strReturnMsg = Translator.TM("|There is not the Shortcut Information.|");
                return false;
            }
            if(!shorcutInfo.IsShorcutInfoValid(ref strReturnMsg)) return false;
            IWshRuntimeLibrary.IWshShortcut shortcut = null;
            try
            {
                shortcut = (IWshRuntimeLibrary.IWshShortcut)new IWshRuntimeLibrary.WshShell().CreateShortcut(shorcutInfo.LnkFilePath);
                shortcut.TargetPath = shorcutInfo.TargetFilePath;
                shortcut.Description = shorcutInfo.Description;
                // The icon is set only when the file exists. Otherwise IconLocation is left
                // untouched.
                if (File.Exists(shorcutInfo.IconFilePath))
                {
                    shortcut.IconLocation = shorcutInfo.IconFilePath;
                }
                shortcut.Arguments = shorcutInfo.Arguments;
                shortcut.Save();
                return true;
            }
            catch (Exception ex)
            {
                // The translated text and the exception's message are joined with a blank line.
                strReturnMsg = string.Format(Translator.TM("|The Shortcut File {0} could not be created.|"), shorcutInfo.LnkFilePath) + "\n\n"
                    + Utilities.GetExceptionMsg(ex);
                return false;
            }
        }
        /// <summary>
        /// Used only for link shorcut generated as a result of copying/pasting a shorcut. (used by 'GalvatecInteractor'
        /// and 'GalvatecInteractorStarter' projects).
        /// </summary>
        /// <param name="shortcutPath"></param>
        /// <returns></returns>
        public string GetShortcutPath(string shortcutPath)
        {
            var shell = new Shell32.ShellClass();
            // A relative path is resolved against the current working directory before the folder
            // and file name are split off.
            shortcutPath = Path.GetFullPath(shortcutPath);
            FolderItem folderItem = shell.NameSpace(Path.GetDirectoryName(shortcutPath)).Items().Item(Path.GetFileName(shortcutPath));
            ShellLinkObject link = (ShellLinkObject)folderItem.GetLink;
            // Target and arguments are joined by one space, so a shortcut without arguments leaves
            // a trailing space.
            return link.Path + " " + link.Arguments;
        }
        /// <summary>
        /// Updates the Shortcut Target Path Other than 'UpdateShortcutPath(..)'
        /// </summary>
        public bool UpdateShortcutTargetFilePath(string strLinkFilePath, string strTargetFilePath)
        {
            string strReturnMsg = string.Empty;
            return UpdateShortcutTargetFilePath(strLinkFilePath, strTargetFilePath, ref strReturnMsg);
        }
        /// <summary>
        /// Updates the Shortcut Target Path Other than 'UpdateShortcutPath(..)'
        /// </summary>
        public bool UpdateShortcutTargetFilePath(string strLinkFilePath, string strTargetFilePath, ref string strReturnMsg)
        {
            // Both the .lnk and the new target must already exist. Because the existing shortcut
            // is opened, only TargetPath changes and its other settings are kept on Save.
            strReturnMsg = string.Empty;
            if (!File.Exists(strLinkFilePath))
            {
                strReturnMsg = string.Format(Translator.TM("|The Shortcut File {0} does not exist.|"), strLinkFilePath);
                return false;

            }
            if (!File.Exists(strTargetFilePath))
            {
                strReturnMsg = string.Format(Translator.TM("|The Target File {0} for the Shortcut does not exist.|"), strTargetFilePath);
                return false;
            }
            try
            {
                IWshRuntimeLibrary.IWshShortcut shortcut = (IWshRuntimeLibrary.IWshShortcut)new IWshRuntimeLibrary.WshShell().CreateShortcut(strLinkFilePath);
                shortcut.TargetPath = strTargetFilePath;
                shortcut.Save();
                return true;
            }
            catch (Exception ex)
            {
                strReturnMsg = string.Format(Translator.TM("|The Target File Path of the Shortcut File {0} could not be updated.|"), strLinkFilePath) + "\n\n"
                    + Utilities.GetExceptionMsg(ex);
                return false;
            }
        }
    }
}
