/*
 * Holds four strings describing a product setup: the product name, the install directory, a
 * comma-separated module list and a company directory. They are kept as a serializable
 * SerializationBase object, and a helper names a temporary XML file.
 */
using System;
using System.Text.Json;
using zenraVio.Serialization;
using System.Xml.Serialization;
using System.IO;

namespace zenraVio.Settings
{
    [Serializable]
    public class SetupSettings : SerializationBase
    {
        private string m_strProductName = "";
        public string ProductName
        { 
            get { return m_strProductName; } 
            set { m_strProductName = value; } 
        }
        private string m_strInstallDirPath = "";
        public string InstallDirPath
        { 
            get { return m_strInstallDirPath; } 
            set { m_strInstallDirPath = value; } 
        }
        private string m_strModulesAsStringSeparatedByComma = "";
        public string ModulesAsStringSeparatedByComma 
        { 
            get { return m_strModulesAsStringSeparatedByComma; } 
            set { m_strModulesAsStringSeparatedByComma = value; } 
        }
        private string m_strCompanyDirPath = "";
        public string CompanyDirPath 
        { 
            get { return m_strCompanyDirPath; } 
            set { m_strCompanyDirPath = value; }
        }

        public SetupSettings() : base() 
        {}

        /// <summary>
        /// Chains to this() so the base constructor runs first. The values are stored as given,
        /// with no checks, so a null argument replaces the "" default.
        /// </summary>
        public SetupSettings(string strProductName, string strInstallDirPath, string strModulesAsStringSeparatedByComma, string strCompanyDirPath) : this()
        {
            this.ProductName = strProductName;
            this.InstallDirPath = strInstallDirPath;
            this.ModulesAsStringSeparatedByComma = strModulesAsStringSeparatedByComma;
            this.CompanyDirPath = strCompanyDirPath;
        }

        /// <summary>
        /// Builds the path from the temp directory, adds a backslash if one is missing, then adds a
        /// random name and ".xml". The file is not created. Each call produces a new random name.
        /// </summary>
        public static string GetSetupSettingsTempXmlFilePath()
        {
            string strDirPath = Path.GetTempPath();
            if (!strDirPath.EndsWith("\\"))
                strDirPath = strDirPath + '\\';
            strDirPath = strDirPath + Path.GetRandomFileName() + ".xml";
            return strDirPath;
        }
    }
}
