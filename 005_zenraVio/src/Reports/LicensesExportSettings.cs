/*
 * Holds three yes/no export options for the licenses report. They can be set through the
 * constructor or the properties, and each property reads and writes its own private field.
 */
using System;

namespace zenraVio.Reports
{
    /// <summary>
    /// Marked serializable so the object, with its three private fields, can pass through the .NET
    /// formatter-based serializers.
    /// </summary>
    [Serializable()]
    public class LicensesExportSettings
    {
        private bool m_bGetLicensesInfoWithModulePerLine;
        private bool m_bIncludeFingerprintData;
        private bool m_bCountAndDisplayOnlySelectedModules;

        public bool GetLicensesInfoWithModulePerLine { get { return m_bGetLicensesInfoWithModulePerLine; } set { m_bGetLicensesInfoWithModulePerLine = value; } }
        public bool IncludeFingerprintData { get { return m_bIncludeFingerprintData; } set { m_bIncludeFingerprintData = value; } }
        public bool CountAndDisplayOnlySelectedModules { get { return m_bCountAndDisplayOnlySelectedModules; } set { m_bCountAndDisplayOnlySelectedModules = value; } }

        /// <summary>
        /// Leaves all three options false.
        /// </summary>
        public LicensesExportSettings()
        {
        }

        public LicensesExportSettings(bool bGetLicensesInfoWithModulePerLine, bool bIncludeFingerprintData, bool bCountAndDisplayOnlySelectedModules)
        {
            m_bGetLicensesInfoWithModulePerLine = bGetLicensesInfoWithModulePerLine;
            m_bIncludeFingerprintData = bIncludeFingerprintData;
            m_bCountAndDisplayOnlySelectedModules = bCountAndDisplayOnlySelectedModules;
        }
    }
}
