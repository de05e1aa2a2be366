using System;
using System.Collections.Generic;
using Microsoft.Win32;

namespace zenraVio.Revit
{
    /// <summary>
    /// Reads installed product entries from the HKLM registry. Registry.LocalMachine follows the
    /// process bitness, so a 32-bit process reads the WOW6432Node view.
    /// </summary>
    public class RevitProductManager
    {
        #region Constant entries

        private string InstallationLocationKey
        {
            get { return "InstallationLocation"; }
        }

        private string LanguageKey
        {
            get { return "Language"; }
        }

        private string ProductNameKey
        {
            get { return "ProductName"; }
        }

        private string SerialNumberKey
        {
            get { return "SerialNumber"; }
        }

        private string VersionKey
        {
            get { return "Version"; }
        }

        #endregion Constant entries
        private RevitProductManager()
        {
        }

        public static RevitProductManager Instance { get; set; } = new RevitProductManager();

        /// <summary>
        /// Method to get registry value.
        /// </summary>
        /// <param name="regKey">Registry key</param>
        /// <param name="strEntryName">Entry name</param>
        /// <returns>Registry value</returns>
        private string GetRegEntryValue(RegistryKey regKey, string strEntryName)
        {
            if (regKey == null || string.IsNullOrEmpty(strEntryName))
            {
                return "";
            }
            //get the entry value
            object objValue = regKey.GetValue(strEntryName, "");
            if (objValue == null)
            {
                return "";
            }
            return objValue.ToString();
        }

        /// <summary>
        /// Group the collection of Revits products by version.
        /// </summary>
        /// <param name="lstRevitVersionsToGet">List of Revit versions to get</param>
        /// <returns>Collection of Revits products grouped by version</returns>
        public Dictionary<int, RevitProductInfo> GetRevitProductsByVersion(List<int> lstRevitVersionsToGet)
        {
            //return value
            Dictionary<int, RevitProductInfo> dicRet = new Dictionary<int, RevitProductInfo>();

            if (lstRevitVersionsToGet == null || lstRevitVersionsToGet.Count == 0)
            {
                return dicRet;
            }

            //get Revit product main key
            string strRevitProductMainKey = @"Software\Autodesk\Revit";
            // If the key is missing or cannot be opened, an empty dictionary is returned.
            RegistryKey regKey = Registry.LocalMachine.OpenSubKey(strRevitProductMainKey);
            if (regKey == null)
            {
                return dicRet;
            }
            //get the sub-keys under 'strRevitProductMainKey', the reg keys are like 'Software\Autodesk\Revit\Autodesk Revit 2022\'
            string[] arrSubKeysRevitRegKeys = regKey.GetSubKeyNames();
            if (arrSubKeysRevitRegKeys == null || arrSubKeysRevitRegKeys.Length == 0)
            {
                return dicRet;
            }

            //variables needed inside the loop
            string strProductName = "";
            string strInstallationLocation = "";
            string strLanguage = "";
            string strSerialNumber = "";
            string strVersion = "";
            //the reg keys are like 'Software\Autodesk\Revit\Autodesk Revit 2022\'
            string strRevitRegKeyFullName = "";

            //loop 'arrSubKeysRevitRegKeys'
            foreach (string strSubKeysRevitRegKeys in arrSubKeysRevitRegKeys)
            {
                if (string.IsNullOrEmpty(strSubKeysRevitRegKeys))
                {
                    continue;
                }
                //the strings in 'arrSubKeysRevitRegKeys' are the reg keys like 'Autodesk Revit 2022', we need to concatenate the them with 'Software\Autodesk\Revit\' to get 'Software\Autodesk\Revit\Autodesk Revit 2022'
                strRevitRegKeyFullName = strRevitProductMainKey + "\\" + strSubKeysRevitRegKeys;
                regKey = Registry.LocalMachine.OpenSubKey(strRevitRegKeyFullName);
                if (regKey == null)
                {
                    continue;
                }

                //get the reg keys that are under 'strRevitRegKeyFullName'
                string[] arrSubKeysRevitRegValues = regKey.GetSubKeyNames();
                if (arrSubKeysRevitRegValues == null || arrSubKeysRevitRegValues.Length == 0)
                {
                    continue;
                }

                //loop reg keys
                for (int i = arrSubKeysRevitRegValues.Length - 1; i >= 0; i--)
                {
                    //Revit like new reg version storage
                    //get reg key 'Software\Autodesk\Revit\Autodesk Revit 2022\AutoCAD\'
                    strRevitRegKeyFullName = strRevitProductMainKey + "\\" + strSubKeysRevitRegKeys + "\\" + arrSubKeysRevitRegValues[i];
                    RegistryKey regKeyRevitValueLatestVersion = Registry.LocalMachine.OpenSubKey(strRevitRegKeyFullName);
                    if (regKeyRevitValueLatestVersion == null)
                    {
                        continue;
                    }
                    //get product name
                    strProductName = GetRegEntryValue(regKeyRevitValueLatestVersion, ProductNameKey);
                    // A subkey counts only if all five values are non-empty; one missing value
                    // skips it.
                    if (string.IsNullOrEmpty(strProductName))
                    {
                        continue;
                    }

                    //get installation location
                    strInstallationLocation = GetRegEntryValue(regKeyRevitValueLatestVersion, InstallationLocationKey);
                    if (string.IsNullOrEmpty(strInstallationLocation))
                    {
                        continue;
                    }
                    //get language
                    strLanguage = GetRegEntryValue(regKeyRevitValueLatestVersion, LanguageKey);
                    if (string.IsNullOrEmpty(strLanguage))
                    {
                        continue;
                    }

                    //get serial number
                    strSerialNumber = GetRegEntryValue(regKeyRevitValueLatestVersion, SerialNumberKey);
                    if (string.IsNullOrEmpty(strSerialNumber))
                    {
                        continue;
                    }
                    //get version
                    strVersion = GetRegEntryValue(regKeyRevitValueLatestVersion, VersionKey);
                    if (string.IsNullOrEmpty(strVersion))
                    {
                        continue;
                    }
                    // add to collection of Revit AutoCAD versions installed
                    RevitProductInfo revitProductInfoLatestVersion = new RevitProductInfo()
                    {
                        ProductName = strProductName,
                        InstallationLocation = strInstallationLocation,
                        Language = strLanguage,
                        SerialNumber = strSerialNumber,
                        Version = strVersion
                    };
                    // Versions that do not start with an integer all share key 0. Only the first
                    // of them is kept.
                    if (!dicRet.ContainsKey(revitProductInfoLatestVersion.MainVersion))
                    {
                        dicRet.Add(revitProductInfoLatestVersion.MainVersion, revitProductInfoLatestVersion);
                    }
                }
            }

            return dicRet;
        }
    }
}
