using zenraVio.Localization;
using System;
using System.Collections.Generic;

namespace zenraVio.Setup
{
    //Used for recording and passing information coming from calls starting with -instpath/-instcompdir/-instmode etc as arguments which trigger
    //auto/unattended product setup process.
    public class AutoSetupInfo
    {
        //pasted/generated from 'CommandLineArguments' from Setup module (CompanyInstallationDirectoryCreatorApp project- 'Form1.cs')
        public bool InstallCompanyDirectory { get; set; }
        public string InstallationDirectoryPath { get; set; } = "";
        public string CompanyDirectoryPath { get; set; } = "";
        public InstallationMode MakeInstallationMode { get; set; } = InstallationMode.Unknown;
        //introduced later on (March 2025)
        public bool InstallComponents { get; set; }
        /// <summary>
        /// //one ore more components separated by comma no space (a,b,c..)
        /// </summary>
        public string ComponentNamesToInstallSeparatedByComma { get; set; } = "";
        /// <summary>
        /// Builds a new list on every read, so changes to the returned list are not kept.
        /// </summary>
        public List<string> ComponentNamesToInstall
        {
            get { return GetComponentNamesToInstall(); }
        }
        /// <summary>
        /// The default comes from RegionsManager.Instance when each instance is created.
        /// </summary>
        public Region Region { get; set; } = RegionsManager.Instance.GeneralRegion;
        public AutoSetupInfo() { }
        /// <summary>
        /// Splits on commas only, without trimming, so "a, b" gives "a" and " b"; empty entries and
        /// exact duplicates are dropped. Example: "a,,b,a" gives [a, b].
        /// </summary>
        private List<string> GetComponentNamesToInstall()
        {
            List<string> componentNames = new List<string>();
            if (string.IsNullOrEmpty(ComponentNamesToInstallSeparatedByComma)) return componentNames;
            string[] splittedNames  = ComponentNamesToInstallSeparatedByComma.Split(',');
            if (splittedNames == null || splittedNames.Length == 0) return componentNames;
            foreach (string name in splittedNames)
            {
                if (string.IsNullOrEmpty(name)) continue;
                if (!componentNames.Contains(name)) componentNames.Add(name);
            }
            return componentNames;
        }
    }
}
