/*
 * An operation that carries the expiration settings and the path of a security checks XML file; it
 * holds data only and runs no check itself.
 */
namespace zenraVio.Operations
{
    public class PVsExpirationChecking : Operation
    {
        #region Private members.

        /// <summary>
        /// Starts as the default settings, but the only constructor always overwrites it with its
        /// argument, null included.
        /// </summary>
        zenraVio.Notification.PVsExpirationSettings m_PVsExpirationSettings = zenraVio.Notification.PVsExpirationSettings.GetDefaultPVsExpirationSettings();
        string m_strProductSecurityChecksXmlFilePath = "";

        #endregion Private members.

        #region Public properties.

        public zenraVio.Notification.PVsExpirationSettings PVsExpirationSettingsAssociated
        {
            get { return this.m_PVsExpirationSettings; }
            set { this.m_PVsExpirationSettings = value; }
        }

        /// <summary>
        /// Read-only, so the path can be given only through the constructor.
        /// </summary>
        public string ProductSecurityChecksXmlFilePath
        {
            get { return this.m_strProductSecurityChecksXmlFilePath; }
        }
        #endregion Public properties.

        #region PVsExpirationChecking

        public PVsExpirationChecking(zenraVio.Notification.PVsExpirationSettings pvses, string strProductSecurityChecksXmlFilePath)
        { 
            this.m_PVsExpirationSettings = pvses;
            this.m_strProductSecurityChecksXmlFilePath = strProductSecurityChecksXmlFilePath;
        }
        #endregion PVsExpirationChecking
    }
}
