/*
 * Checks Internet reachability by requesting fixed public web pages, through the configured proxy
 * when Proxy.ProxyEnable is set, and can warn the user when no page is reached. IsConnected is the
 * public entry point. It calls the private check, which collects formatted exception details for
 * the warning message.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.ServiceModel;
using System.Net;

namespace meldaVex.Utilities
{
    public class InternetConnectionState
    {
        [DllImport("wininet.dll")]
        private extern static bool InternetGetConnectedState(out int Description, int ReservedValue);

        public InternetConnectionState()
        { }

        /// <summary>
        /// Tries a first URL and, if that request fails in any way, a second one, each with a
        /// 30-second timeout, so a failure can block for about a minute. Returns true as soon as
        /// either responds; the message gathers the details of every failed attempt, separated by
        /// blank lines.
        /// </summary>
        static bool IsInternetConnectionAvailable(ref string strReturnMsg)
        {
            strReturnMsg = "";

            WebRequest webRequest = null;

            try
            {
                webRequest = WebRequest.Create(new Uri("http://www.google.com"));

                if (Proxy.ProxyEnable)
                {
                    webRequest.Proxy = Proxy.GetProxy();
                }

                webRequest.Timeout = 30000; // 30 seconds timeout

                webRequest.GetResponse().Close();

                return true;
            }
            catch (System.Exception ex)
            {
                strReturnMsg = strReturnMsg + GeneralUtilities.Instance.GetErrorMsgFromException(ex);

                try
                {
                    webRequest = WebRequest.Create(new Uri("http://www.microsoft.com"));

                    if (Proxy.ProxyEnable)
                    {
                        webRequest.Proxy = Proxy.GetProxy();
                    }
                    webRequest.Timeout = 30000; // 30 seconds timeout
                    webRequest.GetResponse();

                    return true;
                }
                catch(System.Exception ex2)
                {
                    strReturnMsg = strReturnMsg + "\n\n\n" + GeneralUtilities.Instance.GetErrorMsgFromException(ex2);
                    return false;
                }
            }
        }

        /// <summary>
        /// Runs the same check and discards the collected error details.
        /// </summary>
        static bool IsInternetConnectionAvailable()
        {
            string strReturnMsg = "";
            return IsInternetConnectionAvailable(ref strReturnMsg);
        }

        public static string NoConnectionMessage()
        {
            return "No connection to the Internet could be established!";
        }

        /// <summary>
        /// With bSilent false, a warning box is shown on failure, including the collected error
        /// details when the check returned false; if the check throws, only the generic message is
        /// shown. Either way the result is false.
        /// </summary>
        public static bool IsConnected(bool bSilent)
        {
            try
            {
                string strReturnMsg = "";

                if (!IsInternetConnectionAvailable(ref strReturnMsg))
                {
                    if (!bSilent)
                    {
                        MessageBox.Show(NoConnectionMessage() + "\n\n" + strReturnMsg, Application.ProductName, MessageBoxButtons.OK,
                            MessageBoxIcon.Warning);
                    }

                    return false;
                }

                return true;
            }
            catch(Exception)
            {
                if (!bSilent)
                {
                    MessageBox.Show(NoConnectionMessage(), Application.ProductName, MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                }
            }

            return false;
        }
    }
}
