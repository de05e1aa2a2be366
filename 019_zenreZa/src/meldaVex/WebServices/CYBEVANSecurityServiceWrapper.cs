/*
 * Holds the single client for the remote security service, created and connection-tested when the
 * type is first used. The constructor tries the configured links in order, optionally through the
 * system proxy, and records whether the test passed. If it did not, it shows a warning box; it
 * then samples Internet connectivity once. AppSecurityProcessor reads IsConnectionEstablished and
 * SecurityService, and the latter returns null whenever that one-time sample found no Internet,
 * even if the connection test passed.
 */
using System;
using System.ServiceModel; 

namespace meldaVex.WebServices
{
    public class CYBEVANSecurityServiceWrapper
    {
        private static CYBEVANSecurityServiceWrapper m_Instance;

        private belmeVel.I_CYBEVANServiceClient m_ws = null;
        /// <summary>
        /// Sampled once at construction and never refreshed, so SecurityService gives the same
        /// answer for the life of the process.
        /// </summary>
        private bool m_bIsThereInternet = false;
        private bool m_bIsConnectionEstablished = false;
        private string m_strGalvatecSecurityService = "galvatec Security Service";

        /// <summary>
        /// Connection fallback order. An empty link first tries the Garvinix link from settings,
        /// and on failure recurses once with the Galvatec link. That second call has a non-empty
        /// link, so it cannot loop. When an explicit link fails and proxy use is allowed, the
        /// system proxy is installed and the connection is retried from the start with proxy use
        /// turned off, which stops any further recursion.
        /// </summary>
        private bool InitializeCYBEVANSecurityService(string strSecurityServiceHttpLink, ref belmeVel.I_CYBEVANServiceClient ws, bool bTryToUseProxyIfConnectionFails, ref string strReturnMsg)
        {            
            strReturnMsg = "";
            // A fresh client is built on every attempt, recursive ones included, and assigned
            // through ref, so the caller ends up holding the client from the last attempt.
            ws = new belmeVel.I_CYBEVANServiceClient(belmeVel.I_CYBEVANServiceClient.EndpointConfiguration.WSHttpBinding_I_CYBEVANService);

            bool bTryGalvatecSecurityServiceHttpLink = false;
            if (String.IsNullOrEmpty(strSecurityServiceHttpLink))
            {
                strSecurityServiceHttpLink = zenraVio.Settings.ConnectionSettingsManager.Instance.BelmeVelHttpLink;
                bTryGalvatecSecurityServiceHttpLink = true;
            }
            if (ws.Endpoint != null) ws.Endpoint.Address = new EndpointAddress(strSecurityServiceHttpLink);

            // Credentials are set before the test call, so the test runs under the same
            // credentials as later operations.
            ws.ClientCredentials.UserName.UserName = meldaVex.Utilities.Build.getName();
            ws.ClientCredentials.UserName.Password = meldaVex.Utilities.Build.getBuild();
            ws.InnerChannel.OperationTimeout = new TimeSpan(0, 10, 0); //10 minutes to wait for a reply on the Service for each operation

            try
            {
                // Only an exception triggers the fallbacks below; a false return from
                // TestConnection is passed straight back.
                return ws.TestConnection();
            }
            catch (Exception ex)
            {
                if (bTryGalvatecSecurityServiceHttpLink)
                {
                    return InitializeCYBEVANSecurityService(zenraVio.Settings.ConnectionSettingsManager.Instance.HsbSecurityServiceHttpLink, ref ws, bTryToUseProxyIfConnectionFails, ref strReturnMsg);
                }
                else
                {
                    // This message survives the proxy retry, because the retry goes through an
                    // overload that keeps its own local message, even when the retry succeeds.
                    strReturnMsg = ex.Message;
                    if (!bTryToUseProxyIfConnectionFails)
                    {
                        return false;
                    }
                    System.Net.IWebProxy proxy = System.Net.WebRequest.GetSystemWebProxy();
                    if (proxy == null)
                    {
                        return false;
                    }
                    if (proxy.Credentials == null)
                    {
                        proxy.Credentials = System.Net.CredentialCache.DefaultCredentials;
                    }
                    // Sets the process-wide default proxy, which stays in effect for later
                    // requests in this process that rely on the default proxy.
                    System.Net.WebRequest.DefaultWebProxy = proxy;

                    return InitializeCYBEVANSecurityService(ref ws, false);
                }                
            }
        }

        private bool InitializeCYBEVANSecurityService(ref belmeVel.I_CYBEVANServiceClient ws, bool bTryToUseProxyIfConnectionFails, ref string strReturnMsg)
        {
            return InitializeCYBEVANSecurityService("", ref ws, bTryToUseProxyIfConnectionFails, ref strReturnMsg);
        }

        private bool InitializeCYBEVANSecurityService(ref belmeVel.I_CYBEVANServiceClient ws, bool bTryToUseProxyIfConnectionFails)
        {
            string strReturnMsg = "";
            return InitializeCYBEVANSecurityService(ref ws, bTryToUseProxyIfConnectionFails, ref strReturnMsg);
        }

        private bool InitializeCYBEVANSecurityService(ref belmeVel.I_CYBEVANServiceClient ws)
        {
            return InitializeCYBEVANSecurityService(ref ws, true);
        }

        private CYBEVANSecurityServiceWrapper()
        {
            string strReturnMsg = "";
            // Proxy fallback is allowed on this first connection.
            this.m_bIsConnectionEstablished = InitializeCYBEVANSecurityService(ref this.m_ws, true, ref strReturnMsg);
            if (!this.m_bIsConnectionEstablished)
            {
                string strMessage = "The connection to the galvatec Security Service on Internet failed." + (!String.IsNullOrEmpty(strReturnMsg) ? "\n\n" + strReturnMsg : "");
                try
                {
                    System.Windows.Forms.MessageBox.Show(strMessage, m_strGalvatecSecurityService, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                }
                catch (Exception)
                {
                }
            }
            // Checked after the connection attempt; a false result makes SecurityService return
            // null.
            this.m_bIsThereInternet = meldaVex.Utilities.InternetConnectionState.IsConnected(true);
        }

        /// <summary>
        /// Callers must handle null here: calling a service method on it throws.
        /// </summary>
        public belmeVel.I_CYBEVANServiceClient SecurityService
        {
            get
            {
                if (!this.m_bIsThereInternet)
                {
                    return null;
                }
                else
                {
                    return this.m_ws;
                }
            }
        }

        /// <summary>
        /// Because the instance is built here, the first access to Instance performs the network
        /// test and may show a message box.
        /// </summary>
        static CYBEVANSecurityServiceWrapper()
        {
            m_Instance = new CYBEVANSecurityServiceWrapper();
        }

        public static CYBEVANSecurityServiceWrapper Instance
        {
            get
            {
                return m_Instance;
            }
        }

        public bool IsConnectionEstablished
        {
            get
            {
                return this.m_bIsConnectionEstablished;
            }
        }
    }
}
