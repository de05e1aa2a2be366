/*
 * Singleton holding a WCF client for the belviTorShare service, created and tested once in the
 * static constructor. When the test call throws, the user either sees an error or, if
 * Proxy.ShowProxyConfigMessage is set, goes through proxy dialogs. The connection is then retried
 * once a proxy is enabled. WebService returns the client only if the connectivity check succeeded,
 * while SendMail uses the stored client directly.
 */
using System;
using zenraVio.Settings;
using eldaLix;
using System.ServiceModel;
using System.Windows.Forms;

namespace zenraVio.WebServices
{
    public class TslShareService
    {
        private static TslShareService m_Instance = null;

        private eldaLix.belviTorShareSoapClient m_ws;
        private bool m_bIsThereInternet = false;

        public eldaLix.belviTorShareSoapClient WebService
        {
            get
            {
                if (!m_bIsThereInternet)
                    return null;
                return m_ws;
            }
        }

        public static TslShareService Instance
        {
            get { return m_Instance; }
        }

        #region Private methods
        /// <summary>
        /// Returns true unless TestConnection throws, since its return value is ignored. Each call
        /// replaces ws with a new client using BelviTorShareServiceHttpLink and a 600-second
        /// operation timeout.
        /// </summary>
        private bool InitializeBelviTorShareService(ref eldaLix.belviTorShareSoapClient ws)
        {
            ws = new eldaLix.belviTorShareSoapClient(eldaLix.belviTorShareSoapClient.EndpointConfiguration.belviTorShareSoap);
            ws.ClientCredentials.UserName.UserName = Build.getName();
            ws.ClientCredentials.UserName.Password = Build.getBuild();
            ws.Endpoint.Address = new System.ServiceModel.EndpointAddress(ConnectionSettingsManager.Instance.BelviTorShareServiceHttpLink);
            ((System.ServiceModel.IContextChannel)ws.InnerChannel).OperationTimeout = new TimeSpan(0, 0, 600);
            try
            {
                ws.TestConnection();
            }
            catch (Exception ex)
            {
                try
                {
                    // es posible que no tenga habilidtada la configuración de proxy
                    if (!Proxy.ShowProxyConfigMessage)
                    {
                        // With proxy prompts off, the user sees the service exception details and
                        // the method returns false.
                        string strMessage = Translator.TM("|There is a problem connecting to garvinix services. The connection to web services was closed: An error occurred when attempting to connect.|\n\n") +
                                           Translator.TM("|The issue may be with your local connection, or the garvinix web services site may be temporarily unavailable. Please check your connection. If this does not resolve the problem, please contact your garvinix support administrator.|\n\n") +
                                           Translator.TM("|Error Detail:|") + "\n\n" + Utilities.GetExceptionMsg(ex);

                        try
                        {
                            MessageManager.ShowMessage("zenraVio", messageType.Error, strMessage);
                        }
                        catch (Exception exMessage)
                        {
                            // The outer catch below catches this wrapping exception, so a failing
                            // message box also ends in false.
                            throw new Exception("Error generated in eldaLix.\n" + "Url = " + ws.Endpoint.Address, exMessage);
                        }

                        return false;
                    }

                    FrmProxyConfigMessage frmProxyConfigMessage = new FrmProxyConfigMessage();
                    // Choosing No returns false; otherwise the proxy settings form opens.
                    if (frmProxyConfigMessage.ShowDialog() == DialogResult.No)
                        return false;

                    FrmProxy frmProxy = new FrmProxy();
                    if (frmProxy.ShowDialog() == DialogResult.OK)
                    {
                        if (Proxy.ProxyEnable)
                        {
                            // Retries with a new client once an enabled proxy is confirmed.
                            // Further failures bring the dialogs back, so retries continue for as
                            // long as the user keeps confirming.
                            return InitializeBelviTorShareService(ref ws);
                        }
                    }
                }
                catch (Exception)
                { 
                }

                // Reached when the dialogs end without an enabled proxy, or when anything in the
                // handling throws.
                return false;
            }

            return true;
        }
        #endregion

        #region Constructor
        private TslShareService()
        {
            // Failure only shows a warning, and exceptions from showing it are swallowed so that
            // Instance is still assigned.
            if (!InitializeBelviTorShareService(ref m_ws))
            {
                string strCaption = Translator.TM("|There is an issue connecting to garvinix web services. The issue may be with your local connection, or the garvinix web services site may be temporarily unavailable. Please check your connection.|\n\n") +
                                    Translator.TM("|Validation and authorizations of garvinix software is currently unavailable. Please try again later. You should contact tech support with any concerns.|");
                try
                {
                    MessageManager.ShowMessage("zenraVio", messageType.Warning, strCaption);
                }
                catch (Exception)
                { 
                }
            }

            // Set regardless of the initialization result.
            m_bIsThereInternet = InternetConnectedState.IsConnected(true, false);
        }

        static TslShareService()
        {
            m_Instance = new TslShareService();
        }
        #endregion


        #region Public methods
        /// <summary>
        /// Works whatever the connectivity flag says. strReturnMsg receives the service reply, and
        /// only the exact text Success! counts as success. Without a client, it gets a translated
        /// message and the method returns false.
        /// </summary>
        public bool SendMail(string strFrom, string strTo, string strCc, string strSubject, string strBody, string strInternalFolder, string strAttachFile, ref string strReturnMsg)
        {
            if (m_ws == null)
            {
                strReturnMsg = Galvatec_Translater.TM("|The TslShareService is not loaded.|");
                return false;
            }

            strReturnMsg = m_ws.sendMail(strFrom, strTo, strCc, strSubject, strBody, strInternalFolder, strAttachFile);

            if (strReturnMsg == "Success!")
                return true;
            return false;
        }
        #endregion
    }
}
