/*
 * Creates one process-wide client for the CYBEVAN security service and tests its connection the
 * first time the type is used. The initializer takes the primary link from the connection
 * settings, sets credentials from the build, and calls TestConnection. If the primary link fails,
 * it tries the secondary link. If an explicit link fails, it can install the system proxy and
 * start again from the primary link. The outcome is stored in IsConnectionEstablished, and
 * failures are reported in a message box.
 */
using System;
using System.Net;
using System.Collections.Generic;
using System.Security.AccessControl;
using System.Windows.Forms;
using System.Diagnostics;

namespace meldaVex
{
    public class CYBEVANSecurityServiceWrapper
    {
        /// <summary>
        /// Set by the static constructor before any member of the type can be reached.
        /// </summary>
        private static CYBEVANSecurityServiceWrapper m_Instance;

        meldaVex.CYBEVANSecurityService.I_CYBEVANServiceClient m_ws;
        /// <summary>
        /// False when the connection test failed and also when an exception escaped the
        /// initializer.
        /// </summary>
        bool m_bIsConnectionEstablished;

        public meldaVex.CYBEVANSecurityService.I_CYBEVANServiceClient SecurityService
        {
            get { return m_ws; }
        }

        public bool IsConnectionEstablished
        {
            get { return m_bIsConnectionEstablished; }
        }

        public static CYBEVANSecurityServiceWrapper Instance
        {
            get
            {
                return m_Instance;
            }
        }

        /// <summary>
        /// Builds a new client in ws, points it at the given link (or the primary link when none is
        /// given) and returns the TestConnection result. Example: an empty link fails, so the
        /// method runs again with the secondary link. If that fails and proxy retry is on, it sets
        /// the system proxy and restarts with proxy retry off.
        /// </summary>
        bool InitializeCYBEVANSecurityService(string strSecurityServiceHttpLink, ref meldaVex.CYBEVANSecurityService.I_CYBEVANServiceClient ws, bool bTryToUseProxyIfConnectionFails, ref string strReturnMsg)
        {
            strReturnMsg = "";

            ws = new meldaVex.CYBEVANSecurityService.I_CYBEVANServiceClient();

            bool bWasSecLinkEmpty = false;

            if(String.IsNullOrEmpty(strSecurityServiceHttpLink))
            {
                strSecurityServiceHttpLink = meldaVex.Settings.ConnectionSettingsManager.Instance.BelmeVelHttpLink;
                bWasSecLinkEmpty = true;
            }

            // When Endpoint is null, the chosen link is never applied to the client.
            if(ws.Endpoint != null)
                ws.Endpoint.Address = new System.ServiceModel.EndpointAddress(strSecurityServiceHttpLink);

            ws.ClientCredentials.UserName.UserName = meldaVex.Builds.Build.GetName();
            ws.ClientCredentials.UserName.Password = meldaVex.Builds.Build.GetBuild();

            try
            {
                // Only the test call is guarded, so exceptions from building the client or reading
                // settings go to the caller, where the constructor catches them.
                return ws.TestConnection();
            }
            catch (Exception ex)
            {
                if(bWasSecLinkEmpty)
                {
                    // The proxy flag is passed through, so a failure on the secondary link can
                    // still reach the proxy retry.
                    return this.InitializeCYBEVANSecurityService(meldaVex.Settings.ConnectionSettingsManager.Instance.HsbSecurityServiceHttpLink, ref ws, bTryToUseProxyIfConnectionFails, ref strReturnMsg);
                }
                else
                {
                    strReturnMsg = ex.Message;

                    if (bTryToUseProxyIfConnectionFails == false)    
                        return false;

                    System.Net.IWebProxy defaultWebProxy = System.Net.WebRequest.GetSystemWebProxy();
                    if (defaultWebProxy == null)  
                        return false;
                    // Default credentials are filled in only when the proxy has none, so existing
                    // proxy credentials are kept.
                    if (defaultWebProxy.Credentials == null)
                        defaultWebProxy.Credentials = System.Net.CredentialCache.DefaultCredentials;

                    // The default proxy is process-wide, so this also affects later web requests
                    // outside this client.
                    System.Net.WebRequest.DefaultWebProxy = defaultWebProxy;

                    // Proxy retry is off for the new attempt, so this branch runs at most once per
                    // call chain. The retry's own message is dropped and strReturnMsg keeps this
                    // exception's message.
                    return this.InitializeCYBEVANSecurityService(ref ws, false);
                }
            }

        }

        bool InitializeCYBEVANSecurityService(ref meldaVex.CYBEVANSecurityService.I_CYBEVANServiceClient ws, bool bTryToUseProxyIfConnectionFails, ref string strReturnMsg)
        {
            return InitializeCYBEVANSecurityService("", ref ws, bTryToUseProxyIfConnectionFails, ref strReturnMsg);
        }

        bool InitializeCYBEVANSecurityService(ref meldaVex.CYBEVANSecurityService.I_CYBEVANServiceClient ws, bool bTryToUseProxyIfConnectionFails)
        {
            string strReturnMsg = "";

            return InitializeCYBEVANSecurityService(ref ws, bTryToUseProxyIfConnectionFails, ref strReturnMsg);
        }

        /// <summary>
        /// Because this runs on first use of the type, the connection test and any warnings happen
        /// then.
        /// </summary>
        static CYBEVANSecurityServiceWrapper()
        {
            m_Instance = new CYBEVANSecurityServiceWrapper();
        }

        private CYBEVANSecurityServiceWrapper()
        {
            bool bConfigFileIsAlreadyShown = false;
            string strReturnMsg = "";

            try
            {
                m_bIsConnectionEstablished = InitializeCYBEVANSecurityService(ref m_ws, true, ref strReturnMsg);
            }
            catch (Exception e)
            {
                m_bIsConnectionEstablished = false;

                string msg = "The next Error is produced when it tries to access to the CYBEVANSecurityService: "
                    + e.Message + "\n\n" + "Source: " + e.Source + "\n\n" + "Stack Trace: " + e.StackTrace + "\n\n";
                if(e.InnerException != null)
                {
                    msg += "\n\nInner Exception: " + e.InnerException.Message;
                }

                MessageBox.Show(msg, Application.ProductName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);

                bConfigFileIsAlreadyShown = true;
            }
            finally
            {
                // Shows the generic warning only when the catch block has not already shown one.
                if (m_bIsConnectionEstablished == false && bConfigFileIsAlreadyShown == false)
                {
                    string strErrorMsg = "You have problems to connect to the Security Service on Internet";

                    if(String.IsNullOrEmpty(strReturnMsg) == false)
                        strErrorMsg += "\n" + strReturnMsg;

                    MessageBox.Show(strErrorMsg, Application.ProductName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                }
            }
        }

        /// <summary>
        /// Close is skipped for a faulted client. If Close throws, Abort releases the client
        /// without a graceful shutdown.
        /// </summary>
        ~CYBEVANSecurityServiceWrapper()
        {
            if (m_ws != null)
            {
                try
                {
                    if (m_ws.State != System.ServiceModel.CommunicationState.Faulted)
                        m_ws.Close();
                }
                catch (Exception)
                {
                    m_ws.Abort();
                }
            }
        }
    }
}
