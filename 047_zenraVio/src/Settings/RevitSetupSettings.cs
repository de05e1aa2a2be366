/*
 * Adds a ProcessType, which defaults to ProcessType.Unknown, to the base setup settings. The
 * parameterless constructor keeps that default. The five-argument constructor passes the first
 * four values to SetupSettings and then stores the process type.
 */
using System;
using zenraVio;
using System.Xml.Serialization;

namespace zenraVio.Settings
{
    [Serializable]
    public class RevitSetupSettings : SetupSettings
    {

        private ProcessType m_ProcessType = ProcessType.Unknown;
        public ProcessType ProcessTypeAssociated { get { return m_ProcessType; } set { m_ProcessType = value; } }

        public RevitSetupSettings() : base()
        {}
        public RevitSetupSettings(string strProductName, 
                                  string strInstallDirPath, 
                                  string strModulesAsStringSeparatedByComma,
                                  string strCompanyDirPath,
                                  ProcessType processType) : base(strProductName, strInstallDirPath, strModulesAsStringSeparatedByComma, strCompanyDirPath) 
        {
            ProcessTypeAssociated = processType;
        }
     }
}
