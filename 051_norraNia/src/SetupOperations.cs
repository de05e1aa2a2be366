using System;
using System.IO;
using System.Xml;
using zenraVio;
using zenraVio.Applications;
using zenraVio.Java;

namespace norraNia
{
    /// <summary>
    /// Setup steps that the updater runs for an installed product version: the Java runtime the
    /// product ships, and the setup information file read when the version is uninstalled.
    /// </summary>
    public class SetupOperations
    {
        private static readonly SetupOperations m_Instance = new SetupOperations();

        public static SetupOperations Instance { get { return m_Instance; } }

        private SetupOperations() { }

        /// <summary>
        /// Installs the product's JRE msi (&lt;installPath&gt;\JRE\jre.msi) when this machine has an
        /// older Java runtime; true when nothing had to be installed.
        /// </summary>
        public bool InstallJREIfItIsNeeded(string strInstallPath)
        {
            string strJREMsiFilePath = strInstallPath + "\\" + SetupData.Instance.JREDirName + "\\" + SetupData.Instance.JREMsiFileName;
            if (!File.Exists(strJREMsiFilePath))
                return true;

            return JavaManager.Instance.InstallJREIfLocalMachineIsNotUpdated(strJREMsiFilePath);
        }

        /// <summary>
        /// Writes into the setup information file the operation (Uninstall), the product, its
        /// directory and its version type, as the setup arguments name them.
        /// </summary>
        public bool ModifySetupInfoXmlFileToUninstall(string strSetupInfoXmlFilePath, Product product, string strInstallPath, softVersionType versionType)
        {
            if (product == null || !File.Exists(strSetupInfoXmlFilePath))
                return false;

            try
            {
                XmlDocument xml = new XmlDocument();
                xml.Load(strSetupInfoXmlFilePath);
                if (xml.DocumentElement == null)
                    return false;

                SetElement(xml, "SetupOperationAssociated", SetupOperation.Uninstall.ToString());
                SetElement(xml, "ProductName", product.Name);
                SetElement(xml, "ProductDirectoryPath", strInstallPath);
                SetElement(xml, "SoftVersionType", versionType.ToString());
                xml.Save(strSetupInfoXmlFilePath);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        private static void SetElement(XmlDocument xml, string strName, string strValue)
        {
            XmlNode node = xml.DocumentElement.SelectSingleNode(strName);
            if (node == null)
                node = xml.DocumentElement.AppendChild(xml.CreateElement(strName));
            node.InnerText = strValue ?? "";
        }
    }
}
