using System.IO;
using System.Xml;
using zenraVio;
using zenraVio.Applications;
using zenraVio.MSI;

namespace norraNia
{
    /// <summary>
    /// Setup steps the updater (042) runs on an installed product version: the Java runtime
    /// shipped with it, and the SetupInfo.xml the uninstaller reads.
    /// </summary>
    public class SetupOperations
    {
        public static SetupOperations Instance { get; } = new SetupOperations();

        /// <summary>
        /// Installs the version's JRE folder's jre.msi when it is newer than the one installed.
        /// A version without that file needs nothing.
        /// </summary>
        public bool InstallJREIfItIsNeeded(string strInstallPath)
        {
            string strJREDirPath = strInstallPath + "\\" + SetupData.Instance.JREDirName;
            if (!File.Exists(strJREDirPath + "\\" + SetupData.Instance.JREMsiFileName))
                return true;

            string strReturnMsg = "";
            return MSIManager.Instance.RunUpdatedMsiFilesOfDirectory(strJREDirPath, ref strReturnMsg);
        }

        /// <summary>
        /// Writes into the SetupInfo.xml the operation (Uninstall), product, folder and version type
        /// of the installed version, so the uninstaller started from it removes that version.
        /// </summary>
        public void ModifySetupInfoXmlFileToUninstall(string strSetupInfoXmlFilePath, Product pr, string strInstallPath, softVersionType versionType)
        {
            XmlDocument xml = new XmlDocument();
            xml.Load(strSetupInfoXmlFilePath);
            if (xml.DocumentElement == null)
                return;

            SetValue(xml, "SetupOperationAssociated", SetupOperation.Uninstall.ToString());
            SetValue(xml, "ProductName", pr.Name);
            SetValue(xml, "ProductDirectoryPath", strInstallPath);
            SetValue(xml, "SoftVersionType", versionType.ToString());
            xml.Save(strSetupInfoXmlFilePath);
        }

        private static void SetValue(XmlDocument xml, string strName, string strValue)
        {
            XmlNodeList nodes = xml.GetElementsByTagName(strName);
            XmlNode node = nodes.Count > 0 ? nodes[0] : xml.DocumentElement.AppendChild(xml.CreateElement(strName));
            node.InnerText = strValue;
        }
    }
}
