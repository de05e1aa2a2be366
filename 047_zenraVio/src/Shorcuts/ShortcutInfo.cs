/*
 * Describes one Windows shortcut to be written: the .lnk path, target, arguments, description,
 * icon file and icon index. Only LnkFilePath can change after construction. IsShorcutInfoValid
 * checks the two paths with Utilities.IsValidFilePath and reports the first failure as a message
 * passed through Translator.TM.
 */
using System;
using System.IO;

namespace zenraVio.Shorcuts
{
    public class ShortcutInfo
    {
        private string m_strTargetFilePath = String.Empty;
        public string TargetFilePath
        {
            get { return m_strTargetFilePath; }
        }
        private string m_strLnkFilePath = String.Empty;
        public string LnkFilePath
        {
            get { return m_strLnkFilePath; }
            set { m_strLnkFilePath = value; }//for internal usage only
        }
        private string m_strArguments = String.Empty;
        public string Arguments
        {
            get { return m_strArguments; }
        }
        private string m_strDescription = String.Empty;
        public string Description
        {
            get { return m_strDescription; }
        }
        private string m_strIconFilePath = String.Empty;
        public string IconFilePath
        {
            get { return m_strIconFilePath; }
        }
        /// <summary>
        /// Stays -1 unless the constructor is given another index.
        /// </summary>
        private int m_iIcon = -1;
        public int iIcon
        {
            get { return m_iIcon; }
        }
        public ShortcutInfo(string strLnkFilePath, string strTargetFilePath, string strArguments, string strDescription,  string strIconFilePath, int iIcon)
        {
            m_strLnkFilePath = strLnkFilePath;
            m_strTargetFilePath = strTargetFilePath;
            m_strArguments = strArguments;
            m_strDescription = strDescription;
            m_strIconFilePath = strIconFilePath;
            m_iIcon = iIcon;
        }

        /// <summary>
        /// The target path is checked before the link path, and checking stops at the first
        /// failure. On success strReturnMsg is left empty. Arguments, description and icon are not
        /// checked.
        /// </summary>
        public bool IsShorcutInfoValid(ref string strReturnMsg)
        {
            strReturnMsg = string.Empty;
            if (!Utilities.IsValidFilePath(m_strTargetFilePath))
            {
                strReturnMsg = string.Format(Translator.TM("|The Target File Path {0} is invalid.|"), m_strTargetFilePath);
                return false;
            }
            if (!Utilities.IsValidFilePath(m_strLnkFilePath))
            {
                strReturnMsg = string.Format(Translator.TM("|The Shortcut File Path {0} is invalid.|"), m_strLnkFilePath);
                return false;
            }
            return true;
        }
    }
}
