/*
 * Singleton holding a WCF client for the CYBEVAN security service, created and connection-tested
 * once in the static constructor. Initialization tries BelmeVelHttpLink, then
 * HsbSecurityServiceHttpLink. If both fail, it may switch the process-wide default proxy to the
 * system proxy and repeat both links once. A failed initialization only shows a warning.
 * SecurityService returns the client when the connectivity check succeeded and null otherwise.
 */
using System;
using System.Windows.Forms;
using System.Net;
using System.ServiceModel;
using zenraVio.Settings;

namespace zenraVio.WebServices
{
    public class CYBEVANSecurityServiceWrapper
    {
        private static CYBEVANSecurityServiceWrapper m_Instance = null;

        private belmeVel.I_CYBEVANServiceClient m_ws;
        private bool m_bIsThereInternet = false;

        public belmeVel.I_CYBEVANServiceClient SecurityService
        {
            get
            {
                if (!m_bIsThereInternet)
                    return null;
                return m_ws;
            }
        }

        public static CYBEVANSecurityServiceWrapper Instance
        {
            get { return m_Instance; }
        }

        #region Private methods
        /// <summary>
        /// Creates a new client on each call and stores it in ws. The result is what TestConnection
        /// returns, and only an exception triggers the fallbacks. Worst case: the first link
        /// throws, then the second, the proxy is set, and both throw again, giving four tests and
        /// false.
        /// </summary>
        private bool InitializeCYBEVANSecurityService(string strSecurityServiceHttpLink,
                                                   ref belmeVel.I_CYBEVANServiceClient ws,
                                                   bool bTryToUseProxyIfConnectionFails, 
                                                   ref string strReturnMsg)
        {
            strReturnMsg = "";
            ws = new belmeVel.I_CYBEVANServiceClient(belmeVel.I_CYBEVANServiceClient.EndpointConfiguration.WSHttpBinding_I_CYBEVANService);
            
            bool bWithDefaultHttpLinks = false;

            // An empty link means starting from the default pair, and the flag sends the first
            // failure on to the second link.
            if (string.IsNullOrEmpty(strSecurityServiceHttpLink))
            {
                strSecurityServiceHttpLink = ConnectionSettingsManager.Instance.BelmeVelHttpLink;
                bWithDefaultHttpLinks = true;
            }
            
            if (ws.Endpoint != null)
                ws.Endpoint.Address = new EndpointAddress(strSecurityServiceHttpLink);
            ws.ClientCredentials.UserName.UserName = zenraVio.Build.getName();
            ws.ClientCredentials.UserName.Password = zenraVio.Build.getBuild();
            ((IContextChannel)ws.InnerChannel).OperationTimeout = new TimeSpan(0, 0, 600);
            try
            {
                return ws.TestConnection();
            }
            catch (Exception ex)
            {
                // The retry passes a non-empty link, so a failure there skips this branch and
                // moves on to the proxy step.
                if (bWithDefaultHttpLinks)
                    return InitializeCYBEVANSecurityService(ConnectionSettingsManager.Instance.HsbSecurityServiceHttpLink, 
                                                         ref ws, 
                                                         bTryToUseProxyIfConnectionFails, 
                                                         ref strReturnMsg);

                // The proxy retry below keeps its message in a local variable, so this text is
                // what reaches the caller.
                strReturnMsg = ex.Message;

                if (!bTryToUseProxyIfConnectionFails)
                    return false;

                IWebProxy wpProxy = WebRequest.GetSystemWebProxy();
                if (wpProxy == null)
                    return false;

                if (wpProxy.Credentials == null)
                    wpProxy.Credentials = CredentialCache.DefaultCredentials;
                // This changes WebRequest.DefaultWebProxy for the whole process, not only for this
                // client.
                WebRequest.DefaultWebProxy = wpProxy;

                // Passing false prevents further proxy retries, so the recursion ends after both
                // links are tried again.
                return InitializeCYBEVANSecurityService(ref ws, false);
            }
        }

        private bool InitializeCYBEVANSecurityService(ref belmeVel.I_CYBEVANServiceClient ws, 
                                                   bool bTryToUseProxyIfConnectionFails,
                                                   ref string strReturnMsg)
        {
            return InitializeCYBEVANSecurityService("", ref ws, bTryToUseProxyIfConnectionFails, ref strReturnMsg);
        }

        private bool InitializeCYBEVANSecurityService(ref belmeVel.I_CYBEVANServiceClient ws,
                                                   bool bTryToUseProxyIfConnectionFails)
        {
            string strReturnMsg = "";
            return InitializeCYBEVANSecurityService(ref ws, bTryToUseProxyIfConnectionFails, ref strReturnMsg);
        }

        private bool InitializeCYBEVANSecurityService(ref belmeVel.I_CYBEVANServiceClient ws)
        {
            return InitializeCYBEVANSecurityService(ref ws, true);
        }

        #endregion

        #region Constructor
        private CYBEVANSecurityServiceWrapper()
        {
            // Exceptions from showing the warning are swallowed so the static constructor still
            // completes.
            if (!InitializeCYBEVANSecurityService(ref m_ws))
            {
                string strCaption = Translator.TM("|You have problems to connect to the CYBEVAN Security Service on Internet|\n\n");
                try
                {
                    MessageManager.ShowMessage("zenraVio", messageType.Warning, strCaption);
                }
                catch (Exception)
                { 
                }
            }

            // Set regardless of the initialization result, so SecurityService can hand out a
            // client whose test failed.
            m_bIsThereInternet = InternetConnectedState.IsConnected(true, false);
        }

        static CYBEVANSecurityServiceWrapper()
        {
            m_Instance = new CYBEVANSecurityServiceWrapper();
        }
        #endregion
    }
}
