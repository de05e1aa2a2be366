/*
 * Gathers the state of one setup run: the associated ProductSetupInfo, the temporary extraction
 * folder, region, language, shortcut options, AutoCAD target info and chosen components. Resource
 * paths are chained from ProductExtractionTempDirectoryPath through Resources, the images folder,
 * Shortcuts and Icons. The regional-settings paths also check that their folders exist and give ""
 * otherwise. UpdateRelatedPropertiesToProductInstallPath rewrites the install path, and the paths
 * that contain it, in the associated ProductSetupInfo. SelectProductComponents marks components by
 * name and collects them, and IsAnyProductComponentSelected reads that collection.
 */
using zenraVio.Applications;
using zenraVio.Localization;
using System;
using System.Collections.Generic;
using System.Linq;

namespace zenraVio.Setup
{
    public class SetupInfo
    {
        public List<int> AcadProductVersions { get; set; } = new List<int>();
        public bool InstallSilently { get; set; }
        public bool InstallCompanyDirectory { get; set; }
        public string GalvatecCompanyDirectoryPath { get; set; } = "";
        public bool CreateDesktopShortcuts { get; set; } = true;    //indicates whether to 'create desktop shortcuts' or not(default) upon the completion of galvatec product(s)setup/installation
        public bool CreateStartMenuShortcuts { get; set; } = true;  //indicates whether to 'create start menu shortcuts' or not(default) upon the completion of galvatec product(s)setup/installation
        public AcadProductInfo AutocadProductInfo { get; set; }
        public AcadProfileInfo SelectedAutocadProfileInfo { get; set; }
        /// <summary>
        /// Starts as a fresh instance, so the methods below only return early if it is later set to
        /// null.
        /// </summary>
        public ProductSetupInfo ProductSetupInfoAssociated { get; set; } = new ProductSetupInfo();
        public string ProductExtractionTempDirectoryPath { get; set; } = "";
        public string DefaultRegion
        {
            get { return "General"; }
        }
        public string Region { get; set; } = "";
        public string TwoLetterISOLanguageName { get; set; } = ""; //Added subsequently to load company info and products relevant dial codes
        public string RegionalSettingsDirName
        {
            get { return "RegionalSettings"; }
        }
        public string RegionalSettingsDirPath
        {
            get
            {
                // Directory.Exists returns false for an empty or missing path, so an unset temp
                // folder gives "". The two paths built on this one then give "" as well.
                if (!System.IO.Directory.Exists(ProductExtractionTempDirectoryPath)) return "";
                return ProductExtractionTempDirectoryPath + "\\" + ResourcesDirName + "\\" + RegionalSettingsDirName;
            }
        }
        public string RegionSettingsSourceDirPath
        {
            get
            {
                // Example: temp folder "C:\T" and Region "General" give
                // "C:\T\Resources\RegionalSettings\General".
                if (!System.IO.Directory.Exists(RegionalSettingsDirPath)) return "";
                if (string.IsNullOrEmpty(Region)) return "";
                return RegionalSettingsDirPath +  "\\" + Region;
            }
        }
        private string m_strRegionalSettingsJsonFileName = "RegionalSettings.json";
        public string RegionalSettingsJsonFilePath
        {
            get
            {
                // Checks only that the folder path is non-empty. The JSON file itself is not
                // checked for existence.
                if (string.IsNullOrEmpty(RegionalSettingsDirPath)) return "";
                return RegionalSettingsDirPath + "\\" + m_strRegionalSettingsJsonFileName;
            }
        }
        public RegionalSettings RegionalSettingsAssociated { get; set; }
        public string DefaultGalvatecIconFileName
        {
            get { return "galvatec.ico"; }
        }
        public string IconsDirName
        {
            get { return "Icons"; }
        }
        public string ResourcesDirName
        {
            get { return "Resources"; }
        }
        public string ShortcutsDirName
        {
            get { return "Shortcuts"; }
        }
        public string ResourcesSourceDirPath
        {
            get { return ProductExtractionTempDirectoryPath + "\\" + ResourcesDirName; }
        }
        public string ImagesSourceDirPath
        {
            // Example: "C:\T" gives "C:\T\Resources\<ImagesDirectoryName>". Shortcuts and Icons
            // are appended below in that order.
            get { return ResourcesSourceDirPath + "\\" + CDownloadLocationManager.Instance.ImagesDirectoryName; }
        }
        public string ShortcutsSourceDirPath
        {
            get { return ImagesSourceDirPath + "\\" + ShortcutsDirName; }
        }
        public string IconsSourceDirPath
        {
            get { return ShortcutsSourceDirPath + "\\" + IconsDirName; }
        }
        /// <summary>
        /// Stays null until SelectProductComponents runs or a caller sets it.
        /// </summary>
        public List<ProComponent> SelectedProductComponents { get; set; }
        public InstallationMode MakeInstallationMode { get; set; }

        public SetupInfo() { }
        public SetupInfo(ProductSetupInfo psi, string strProductExtractionTempDirectoryPath)
        {
            ProductSetupInfoAssociated = psi;
            ProductExtractionTempDirectoryPath = strProductExtractionTempDirectoryPath;
        }
        public void UpdateRelatedPropertiesToProductInstallPath(string strNewProductInstallationDirPath)
        {
            if (ProductSetupInfoAssociated == null) return;
            // The old path is captured before it is overwritten, because it is the text searched
            // for in the lines below. It must be non-empty, since string.Replace throws
            // ArgumentException on an empty search string.
            string strOldProductInstallationDirPath = ProductSetupInfoAssociated.ProductInstallPath;
            ProductSetupInfoAssociated.ProductInstallPath = strNewProductInstallationDirPath;
            // The replacement is ordinal and case-sensitive and hits every occurrence. For
            // example, "C:\Old" becomes "C:\New" inside the quoted path argument of the uninstall
            // command.
            ProductSetupInfoAssociated.ProductUninstallerCommandToTriggerAtUninstallTime =
                ProductSetupInfoAssociated.ProductUninstallerCommandToTriggerAtUninstallTime.Replace(strOldProductInstallationDirPath,
                                                                                    ProductSetupInfoAssociated.ProductInstallPath);
            ProductSetupInfoAssociated.ProductIconFilePath = ProductSetupInfoAssociated.ProductIconFilePath.Replace(strOldProductInstallationDirPath,
                                                                                    ProductSetupInfoAssociated.ProductInstallPath);
        }
        /// <summary>
        /// Matches names exactly, including case, through List.Contains. For example, ["A","C"]
        /// against components A, B and C marks A and C. Calls add to earlier selections and never
        /// unmark anything.
        /// </summary>
        public void SelectProductComponents(List<string> lstComponentNamesToInstall)
        {
            if (ProductSetupInfoAssociated == null) return;
            ProductSetupInfo psi = ProductSetupInfoAssociated;
            if (lstComponentNamesToInstall == null || lstComponentNamesToInstall.Count == 0) return;
            if (psi.ProductComponents == null || psi.ProductComponents.Count == 0) return;
            if (SelectedProductComponents == null) SelectedProductComponents = new List<ProComponent>();
            foreach(ProComponent pc in psi.ProductComponents)
            {
                if (pc == null) continue;
                if (lstComponentNamesToInstall.Contains(pc.Name))
                {
                    pc.IsSelected = true; //this is the key; it basically selects component by comparing the name
                    // The Contains check keeps repeated calls from adding the same component
                    // twice.
                    if (!SelectedProductComponents.Contains(pc)) SelectedProductComponents.Add(pc);
                }
            }
        }
        public bool IsAnyProductComponentSelected()
        {
            if (SelectedProductComponents == null || SelectedProductComponents.Count == 0) return false;
            // Counts only non-null entries whose IsSelected is still true. A component unmarked
            // after being added therefore does not count.
            var selectedPCs = SelectedProductComponents.Where(pc => pc != null && pc.IsSelected);
            if (selectedPCs == null) return false;
            if (selectedPCs.Count() == 0) return false;
            return true;
        }
    }
}
