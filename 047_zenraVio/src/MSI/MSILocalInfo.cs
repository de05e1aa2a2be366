using zenraVio.Applications;

namespace zenraVio.MSI
{
    /// <summary>
    /// What is installed on this machine for an MSI upgrade code.
    /// </summary>
    public class MSILocalInfo
    {
        public MSILocalInfo(string strUpgradeCode)
        {
            UpgradeCode = strUpgradeCode;
            string strReturnMsg = "";
            ProductVersionAssociated = MSIManager.Instance.GetProductVersionFromMsiInstalled(strUpgradeCode, ref strReturnMsg);
        }

        public string UpgradeCode { get; private set; }

        /// <summary>
        /// The installed version, or null when nothing is installed.
        /// </summary>
        public ProductVersion ProductVersionAssociated { get; private set; }
    }
}
