/*
 * Maps updater preferences onto properties, with every key under ProductManager's
 * TalneNexProductName except one setter. Booleans are stored as "True" or "False" text and enums
 * as member names. AutoCAD version lists are semicolon-separated names split across two keys: one
 * for versions to update and one for versions forced not to. The company directory comes from one
 * of three sources chosen by two boolean preferences, and the Tsl path is built beneath it. The
 * static constructor creates the one shared instance that Instance returns.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.IO;
using System.ServiceModel;

namespace zenraVio.Updating
{
    /// <summary>
    /// Reads and writes the updater's preferences through GalvatecIO under the updater product
    /// name. Most getters read the store on every access, so values are not cached.
    /// </summary>
    public class TalneNexSettings
    {
        #region VARIABLES
        /// <summary>
        /// Assigned once by the static constructor. The public constructor still allows separate
        /// instances, which read and write the same store.
        /// </summary>
        static TalneNexSettings m_Instance = null;
        public TalneNexSettings() { }

        public static TalneNexSettings Instance
        {
            get { return m_Instance; }
        }

        public string CompanyDirectoryPath
        {
            // Reading this may open a folder dialog when UseCustomizedCompanyFolder and
            // AskForCompanyFolder are both true.
            get{return GetCompanyDirectoryPath();}
        }
        public string TslCompanyDirectoryPath
        {
            // Passes true, so merely reading this property can create the Tsl folder on disk.
            get { return GetTslCompanyDirectoryPath(true); }
        }
        #endregion

        #region OPTIONS TO UPDATE DIALOG
        public string[] X86AcadVersions
        {
            // Queried per registry platform: Win32 here and x64 in the next property.
            get { return GalvatecIO.GetAcadVersions(zenraVio.galvatecRegistry.RegistryPlatform.Win32); }
        }
        public string[] X64AcadVersions
        {
            get { return GalvatecIO.GetAcadVersions(zenraVio.galvatecRegistry.RegistryPlatform.x64); }
        }
        public List<zenraVio.Acad.AcadVersion> AcadVersionsToUpdate
        {
            get
            {
                // Stored as a semicolon list. GetAcadVersionsList handles blanks, unknown names
                // and repeats.
                string acadVersionsToUpdate = zenraVio.GalvatecIO.GetKeyValueFromProductPreferences(zenraVio.Applications.ProductManager.Instance.TalneNexProductName, "AcadVerX");
                return GetAcadVersionsList(acadVersionsToUpdate);
            }
        }
        public List<zenraVio.Acad.AcadVersion> AcadVersionsToNotUpdate
        {
            get
            {
                // Uses the same format as AcadVerX. SaveAutocadVersionsUpdateOption writes both
                // keys from one list.
                string acadVersionsToNotUpdate = zenraVio.GalvatecIO.GetKeyValueFromProductPreferences(zenraVio.Applications.ProductManager.Instance.TalneNexProductName, "AcadVerXForcedToNotUpdate");
                return GetAcadVersionsList(acadVersionsToNotUpdate);
            }
        }
        public bool DownloadAllFiles
        {
            get
            {
                bool bVal=false;
                // Convert.ToBoolean accepts "True" or "False" in any case and returns false for
                // null. Any other text throws, and that is mapped to false here, so a missing or
                // unreadable value reads as false.
                try
                {
                    bVal=System.Convert.ToBoolean(GalvatecIO.GetKeyValueFromProductPreferences(zenraVio.Applications.ProductManager.Instance.TalneNexProductName, "DOWNLOAD_ALL_FILES"));
                }
                catch(System.Exception){bVal=false;}
                return bVal;
            }
            set 
            { 
                // bool.ToString gives "True" or "False", which the getter parses back.
                string strVal=value.ToString();
                GalvatecIO.SetKeyValueForProductPreferences(zenraVio.Applications.ProductManager.Instance.TalneNexProductName, "DOWNLOAD_ALL_FILES", strVal, false); 
            }
        }
        public bool AllowToCheckSpecificZipFileTypes
        {
            get
            {
                bool bVal = false;
                try
                {
                    bVal = System.Convert.ToBoolean(GalvatecIO.GetKeyValueFromProductPreferences(zenraVio.Applications.ProductManager.Instance.TalneNexProductName, "ALLOW_TO_CHECK_SPECIFIC_ZIP_FILE_TYPES"));
                }
                catch (System.Exception) { bVal = false; }
                return bVal;
            }
            set
            {
                string strVal = value.ToString();
                GalvatecIO.SetKeyValueForProductPreferences(zenraVio.Applications.ProductManager.Instance.TalneNexProductName, "ALLOW_TO_CHECK_SPECIFIC_ZIP_FILE_TYPES", strVal, false);
            }
        }
        public bool IsUpdaterAdministrator
        {
            get
            {
                bool bVal = false;
                try
                {
                    // Read with the same parse-or-false rule as DownloadAllFiles.
                    bVal = System.Convert.ToBoolean(GalvatecIO.GetKeyValueFromProductPreferences(zenraVio.Applications.ProductManager.Instance.TalneNexProductName, "CADMINPASS"));
                }
                catch (System.Exception) { bVal = false; }
                return bVal;
            }
            set
            {
                string strVal = value.ToString();
                GalvatecIO.SetKeyValueForProductPreferences(zenraVio.Applications.ProductManager.Instance.TalneNexProductName, "CADMINPASS", strVal, false);
            }
        }
        public string DownloadLocalServerPath
        {
            get
            {
                // The key is the enum member's name as text, so renaming that member changes which
                // key is read and written.
                return GalvatecIO.GetKeyValueFromProductPreferences(zenraVio.Applications.ProductManager.Instance.TalneNexProductName, LocalServer.RegKeyNameToLocalServerPath.DOWNLOAD_LOCAL_SERVER_PATH.ToString());
            }
            set 
            { 
                GalvatecIO.SetKeyValueForProductPreferences(zenraVio.Applications.ProductManager.Instance.TalneNexProductName, LocalServer.RegKeyNameToLocalServerPath.DOWNLOAD_LOCAL_SERVER_PATH.ToString(), value, false); 
            }
        }
        public string UploadLocalServerPath
        {
            get
            {
                return GalvatecIO.GetKeyValueFromProductPreferences(zenraVio.Applications.ProductManager.Instance.TalneNexProductName, LocalServer.RegKeyNameToLocalServerPath.UPLOAD_LOCAL_SERVER_PATH.ToString());
            }
            set
            {
                GalvatecIO.SetKeyValueForProductPreferences(zenraVio.Applications.ProductManager.Instance.TalneNexProductName, LocalServer.RegKeyNameToLocalServerPath.UPLOAD_LOCAL_SERVER_PATH.ToString(), value, false);
            }
        }
        public string CustomerPassword
        {
            // Read and written as plain preference text, with no conversion.
            get { return GalvatecIO.GetKeyValueFromProductPreferences(zenraVio.Applications.ProductManager.Instance.TalneNexProductName, "UPASS"); }
            set
            {
                GalvatecIO.SetKeyValueForProductPreferences(zenraVio.Applications.ProductManager.Instance.TalneNexProductName, "UPASS", value, false);
            }
        }
        public downloadSource DownloadSourceAssociated
        {
            get
            {
                // Returned when the stored text is empty.
                downloadSource dsource = downloadSource.hsbWebSite;
                string strGotDS = GalvatecIO.GetKeyValueFromProductPreferences(zenraVio.Applications.ProductManager.Instance.TalneNexProductName, "DOWNLOAD_SOURCE");
                if (strGotDS.Length > 0)
                {
                    // Parsing ignores case. Unlike the boolean getters there is no try block, so
                    // stored text that names no member throws out of this getter.
                    dsource = (downloadSource)Enum.Parse(dsource.GetType(), strGotDS, true);
                }
                return dsource;
            }
            set
            {
                GalvatecIO.SetKeyValueForProductPreferences(zenraVio.Applications.ProductManager.Instance.TalneNexProductName, "DOWNLOAD_SOURCE", value.ToString(), false);
            }
        }

        public ListToDownload ListToDownloadAssociated
        {
            get
            {
                // kUpdateModules is returned when nothing is stored. A stored name is parsed like
                // DownloadSourceAssociated's, and likewise throws if it names no member.
                ListToDownload lstToDownload = ListToDownload.kUpdateModules;
                string strGotLstToDownload = GalvatecIO.GetKeyValueFromProductPreferences(zenraVio.Applications.ProductManager.Instance.TalneNexProductName, "LIST_TO_DOWNLOAD");
                if (strGotLstToDownload.Length > 0)
                {
                    lstToDownload = (ListToDownload)Enum.Parse(lstToDownload.GetType(), strGotLstToDownload, true);
                }
                return lstToDownload;
            }
            set
            {
                GalvatecIO.SetKeyValueForProductPreferences(zenraVio.Applications.ProductManager.Instance.TalneNexProductName, "LIST_TO_DOWNLOAD", value.ToString(), false);
            }
        }

        public InstallMode InstallModeAssociated
        {
            get
            {
                InstallMode installMode = InstallMode.DeleteFolders;
                string strInstallMode = GalvatecIO.GetKeyValueFromProductPreferences(zenraVio.Applications.ProductManager.Instance.TalneNexProductName, "INSTALL_MODE");
                // The text is trimmed before the length check, so blank text also yields
                // DeleteFolders.
                if (strInstallMode.Trim().Length > 0)
                    installMode = (InstallMode)Enum.Parse(installMode.GetType(), strInstallMode, true);
                return installMode;
            }
            set
            {
                GalvatecIO.SetKeyValueForProductPreferences(zenraVio.Applications.ProductManager.Instance.TalneNexProductName, "INSTALL_MODE", value.ToString(), false);
            }
        }
        public ProductInfoShowOption ProductInfoShowOptionAssociated
        {
            get
            {
                // ShowAllways is returned for empty or blank stored text.
                ProductInfoShowOption prodInfoShowOption = ProductInfoShowOption.ShowAllways;
                string strProdInfoShowOption = GalvatecIO.GetKeyValueFromProductPreferences(zenraVio.Applications.ProductManager.Instance.TalneNexProductName, "PRODUCT_INFO_SHOW_OPTION");
                if (strProdInfoShowOption.Trim().Length > 0)
                    prodInfoShowOption = (ProductInfoShowOption)Enum.Parse(prodInfoShowOption.GetType(), strProdInfoShowOption, true);
                return prodInfoShowOption;
            }
            set
            {
                // Writes under a fixed product name while the getter reads under
                // TalneNexProductName, so the two only agree when that name has this value.
                GalvatecIO.SetKeyValueForProductPreferences("talneNex", "PRODUCT_INFO_SHOW_OPTION", value.ToString(), false);
            }
        }

        #endregion OPTIONS TO UPDATE DIALOG

        #region TEST

        public bool UseCustomizedCompanyFolder
        {
            get
            {
                bool bVal = false;
                try
                {
                    // False selects the last company path used. True leaves the choice to
                    // AskForCompanyFolder in GetCompanyDirectoryPath.
                    bVal = System.Convert.ToBoolean(GalvatecIO.GetKeyValueFromProductPreferences(zenraVio.Applications.ProductManager.Instance.TalneNexProductName, "USE_CUSTOMIZED_COMPANY_FOLDER"));
                }
                catch (Exception) {bVal=false;}
                return bVal;
            }
            set
            {
                string strVal = value.ToString();
                GalvatecIO.SetKeyValueForProductPreferences(zenraVio.Applications.ProductManager.Instance.TalneNexProductName, "USE_CUSTOMIZED_COMPANY_FOLDER", strVal,false);
            }
        }
        public bool AskForCompanyFolder
        {
            get
            {
                bool bVal = false;
                try
                {
                    // Only consulted when UseCustomizedCompanyFolder is true. True shows the
                    // folder dialog instead of using SpecificCompanyFolderPath.
                    bVal=System.Convert.ToBoolean(GalvatecIO.GetKeyValueFromProductPreferences(zenraVio.Applications.ProductManager.Instance.TalneNexProductName, "ASK_FOR_COMPANY_FOLDER"));
                }
                catch (Exception) {bVal=false;}
                return bVal;
            }
            set
            {
                string strVal = value.ToString();
                GalvatecIO.SetKeyValueForProductPreferences(zenraVio.Applications.ProductManager.Instance.TalneNexProductName, "ASK_FOR_COMPANY_FOLDER", strVal, false);
            }
        }
        public string SpecificCompanyFolderPath
        {
            get
            {
                // Returned as stored. GetCompanyDirectoryPath discards it if the folder does not
                // exist.
                return GalvatecIO.GetKeyValueFromProductPreferences(zenraVio.Applications.ProductManager.Instance.TalneNexProductName, "SPECIFIC_COMPANY_FOLDER_PATH");
            }
            set
            {
                GalvatecIO.SetKeyValueForProductPreferences(zenraVio.Applications.ProductManager.Instance.TalneNexProductName, "SPECIFIC_COMPANY_FOLDER_PATH", value, false);
            }
        }
        public string LastCompanyDirectoryPathUsed
        {
            get
            {
                // Comes from GalvatecIO.GetCompanyPath rather than a preferences key of this
                // class, so there is no setter.
                return GalvatecIO.GetCompanyPath();
            }
        }
        #endregion TEST

        #region INITS
        static TalneNexSettings()
        {
            // Runs once before the type is first used, so Instance is never null.
            m_Instance = new TalneNexSettings();
        }
        #endregion INITS

        #region UTILS
        /// <summary>
        /// Parses semicolon-separated version names into a list without repeats, skipping blank
        /// entries and any name Enum.Parse rejects. For example, "k2007; ;xyz;k2007" yields one
        /// k2007: the blank is skipped, xyz fails to parse and the repeat is dropped. Enum.Parse
        /// also accepts numeric text, so a number becomes a version value even when no member has
        /// it. Null or empty input gives an empty list.
        /// </summary>
        private List<zenraVio.Acad.AcadVersion> GetAcadVersionsList(string strAcadVersions)
        {
            List<zenraVio.Acad.AcadVersion> lstAcadVersions = new List<zenraVio.Acad.AcadVersion>();
            if (string.IsNullOrEmpty(strAcadVersions)) return lstAcadVersions;
            // This starting value only provides the type for Enum.Parse. Every value added to the
            // list comes from a successful parse.
            zenraVio.Acad.AcadVersion acadVersion = zenraVio.Acad.AcadVersion.k2007;

            string[] strAcadVersionsSlpit=strAcadVersions.Split(';');
            if (strAcadVersionsSlpit == null) return lstAcadVersions;
            if (strAcadVersionsSlpit.Length == 0) return lstAcadVersions;
            foreach (string strAcadV in strAcadVersionsSlpit)
            {
                if (strAcadV.Trim().Length == 0) continue;
                try
                {
                    acadVersion = (zenraVio.Acad.AcadVersion)Enum.Parse(acadVersion.GetType(), strAcadV, true);
                }
                catch (Exception) { continue; }
                if (!lstAcadVersions.Contains(acadVersion)) lstAcadVersions.Add(acadVersion);
            }
            return lstAcadVersions;
        }
        /// <summary>
        /// Joins the versions that updateOption selects, each followed by ';'. Two matches give
        /// "a;b;", and the trailing separator is skipped as blank when read back. All takes every
        /// non-null entry, Update only those with Update true, and NotUpdate only those with it
        /// false. A null or empty list gives an empty string. The GetVersion().ToString() text must
        /// parse as AcadVersion for the saved list to read back.
        /// </summary>
        private string GetAcadVersionsAsString(List<zenraVio.Acad.AutocadVersion> lstAcadVersions, UpdateOption updateOption)
        {
            if(lstAcadVersions==null)return "";
            if (lstAcadVersions.Count == 0) return "";
            string strAcadVersions = "";
            bool bInclude = false;
            foreach (zenraVio.Acad.AutocadVersion acadV in lstAcadVersions)
            {
                bInclude = false;
                if (acadV == null) continue;
                if (updateOption == UpdateOption.All)
                {
                    bInclude = true;
                }
                else if (updateOption == UpdateOption.Update)
                {
                    if (acadV.Update) bInclude = true;
                }
                else if (updateOption == UpdateOption.NotUpdate)
                {
                    if (!acadV.Update) bInclude = true;
                }
                if (bInclude) strAcadVersions += acadV.GetVersion().ToString() + ";";
            }
            return strAcadVersions;
        }
        private void SaveAutocadVersionsToUpdate(List<zenraVio.Acad.AutocadVersion> lstAcadVersions)
        {
            // Entries with Update true go to AcadVerX.
            string strAcadVersions = GetAcadVersionsAsString(lstAcadVersions, UpdateOption.Update);
            GalvatecIO.SetKeyValueForProductPreferences(zenraVio.Applications.ProductManager.Instance.TalneNexProductName, "AcadVerX", strAcadVersions, true);
        }
        private void SaveAutocadVersionsToNotUpdate(List<zenraVio.Acad.AutocadVersion> lstAcadVersions)
        {
            // Entries with Update false go to the forced-not-update key.
            string strAcadVersions = GetAcadVersionsAsString(lstAcadVersions, UpdateOption.NotUpdate);
            GalvatecIO.SetKeyValueForProductPreferences(zenraVio.Applications.ProductManager.Instance.TalneNexProductName, "AcadVerXForcedToNotUpdate", strAcadVersions, true);
        }

        /// <summary>
        /// Save the changes for the Autocad Versions
        /// </summary>
        /// <param name="lstAcadVersions"></param>
        public void SaveAutocadVersionsUpdateOption(List<zenraVio.Acad.AutocadVersion> lstAcadVersions)
        { 
            // Both keys are rewritten from the same list. Each non-null version lands in exactly
            // one of them, and a null or empty list writes empty text to both.
            SaveAutocadVersionsToUpdate(lstAcadVersions); 
            SaveAutocadVersionsToNotUpdate(lstAcadVersions);
        }

        /// <summary>
        /// Delete old Keys
        /// </summary>
        public void DeleteOldKeys()
        {
            GalvatecIO.DeleteKeyValueFromPreferences(zenraVio.Applications.ProductManager.Instance.TalneNexProductName, "CENGBETAID");
            GalvatecIO.DeleteKeyValueFromPreferences(zenraVio.Applications.ProductManager.Instance.TalneNexProductName, "CHSBID");
            GalvatecIO.DeleteKeyValueFromPreferences(zenraVio.Applications.ProductManager.Instance.TalneNexProductName, "ENGBETAID");
            GalvatecIO.DeleteKeyValueFromPreferences(zenraVio.Applications.ProductManager.Instance.TalneNexProductName, "HSBID");
            GalvatecIO.DeleteKeyValueFromPreferences(zenraVio.Applications.ProductManager.Instance.TalneNexProductName, "GARVINIX_DIR");

            GalvatecIO.DeleteKeyValueFromPreferences(zenraVio.Applications.ProductManager.Instance.TalneNexProductName, "GARVINIX_COMPANY");
        }
        public string GetCompanyDirectoryPathFromFBDialog()
        {
            string strDescription="Select your Company folder";

            System.Windows.Forms.FolderBrowserDialog fbDialog = new System.Windows.Forms.FolderBrowserDialog();
            fbDialog.Description=strDescription;
            fbDialog.ShowNewFolderButton=true;
            // Any result other than OK, such as Cancel, gives an empty string, which
            // GetCompanyDirectoryPath treats as no folder.
            if(fbDialog.ShowDialog()!=System.Windows.Forms.DialogResult.OK) 
            {
                return "";
            }
            return fbDialog.SelectedPath;
        }
        public string GetCompanyDirectoryPath()
        {
            string strCompanyDirectoryPath="";
            // Sources in order of the checks: the last path used by default, otherwise the stored
            // specific path, otherwise the dialog.
            if (!UseCustomizedCompanyFolder)
            {
                strCompanyDirectoryPath=LastCompanyDirectoryPathUsed;
            }
            else
            {
                if (!AskForCompanyFolder)
                {
                    strCompanyDirectoryPath = SpecificCompanyFolderPath;
                }
                else
                {
                    strCompanyDirectoryPath = GetCompanyDirectoryPathFromFBDialog();
                }
            }
            // Whatever the source, an empty or non-existent path becomes empty text, so callers
            // only need to test for empty.
            if (string.IsNullOrEmpty(strCompanyDirectoryPath)) return "";
            if (!System.IO.Directory.Exists(strCompanyDirectoryPath)) return "";
            return strCompanyDirectoryPath;
        }
        public string GetTslCompanyDirectoryPath(bool bCreateTslDirPathIfNotExists)
        {
            string strCompanyDirectoryPath = GetCompanyDirectoryPath();
            if (string.IsNullOrEmpty(strCompanyDirectoryPath)) return "";
            if (!System.IO.Directory.Exists(strCompanyDirectoryPath)) return "";
            // A company folder C:\Company gives C:\Company\Tsl.
            string strTslDirPath = strCompanyDirectoryPath + "\\Tsl";
            if (!System.IO.Directory.Exists(strTslDirPath))
            {
                // Without the create flag, a missing Tsl folder yields empty text rather than a
                // path to a folder that does not exist.
                if (bCreateTslDirPathIfNotExists)
                    System.IO.Directory.CreateDirectory(strTslDirPath);
                else
                    return "";
            }
            return strTslDirPath;
        }
        #endregion UTILS

        #region
        /// <summary>
        /// A plain in-memory value on this instance. Unlike the other settings, it is never written
        /// to the preferences store.
        /// </summary>
        public bool IsDowngrade { get; set; }

        #endregion
    }
}
