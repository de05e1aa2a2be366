/*
 * Holds the licenses report settings: the application data folder, the path of the last used
 * report filters file, and whether to load those filters at start. It also holds a name/value
 * collection of further settings, whether to remember export settings, and the
 * LicensesExportSettings to keep. Each property reads and writes its own private field with no
 * checks. The only constructor takes every value, and whatever it receives, nulls included, is
 * stored as given.
 */
using System.Collections.Specialized;

namespace zenraVio.Reports
{
    public class LicensesReportSettings
    {
        private string m_strAppDataDirPath = "";
        private string m_strLastUseLicensesReportFiltersdFilePath = "";
        /// <summary>
        /// The empty default is replaced by whatever the constructor receives, so NameValueSettings
        /// is null if the caller passes null.
        /// </summary>
        private NameValueCollection m_nvcSettings = new NameValueCollection();
        private bool m_bLoadLastLicenseReportFiltersAtStart;
        private bool m_bRememberLicensesExportSettings;
        /// <summary>
        /// Stays null until the constructor or the property sets it.
        /// </summary>
        private LicensesExportSettings m_LicensesExportSettings;

        public string AppDataDirPath { get { return m_strAppDataDirPath; } set { m_strAppDataDirPath = value; } }
        public string LastUsedLicensesReportFiltersFilePath { get { return m_strLastUseLicensesReportFiltersdFilePath; } set { m_strLastUseLicensesReportFiltersdFilePath = value; } }
        public bool LoadLastLicenseReportFiltersAtStart { get { return m_bLoadLastLicenseReportFiltersAtStart; } set { m_bLoadLastLicenseReportFiltersAtStart = value; } }
        public NameValueCollection NameValueSettings { get { return m_nvcSettings; } set { m_nvcSettings = value; } }
        public bool RememberLicensesExportSettings { get { return m_bRememberLicensesExportSettings; } set { m_bRememberLicensesExportSettings = value; } }
        public LicensesExportSettings LicensesExportSettingsAssociated { get { return m_LicensesExportSettings; } set { m_LicensesExportSettings = value; } }

        public LicensesReportSettings(string strAppDataDirPath, string strLastUsedLicensesReportFiltersFilePath,
            bool bLoadLastLicenseReportFiltersAtStart, NameValueCollection nvcSettings, bool bRememberLicensesExportSettings,
            LicensesExportSettings licensesExportSettings)
        {
            m_strAppDataDirPath = strAppDataDirPath;
            m_strLastUseLicensesReportFiltersdFilePath = strLastUsedLicensesReportFiltersFilePath;
            m_bLoadLastLicenseReportFiltersAtStart = bLoadLastLicenseReportFiltersAtStart;
            m_nvcSettings = nvcSettings;
            m_bRememberLicensesExportSettings = bRememberLicensesExportSettings;
            m_LicensesExportSettings = licensesExportSettings;
        }
    }
}
