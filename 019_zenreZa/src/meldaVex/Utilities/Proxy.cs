/*
 * Caches proxy settings in static fields, loaded from the registry through GalvatecIO when the
 * class is first used and reloadable by calling GetProxySettingsFromReg again. Read-only
 * properties expose the cached values, and GetProxy builds a WebProxy from them for callers such
 * as InternetConnectionState, which check ProxyEnable first. IsProxyConnectionValid tests settings
 * supplied by the caller without changing the cache.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Net;

using meldaVex;
using meldaVex.WebServices;

namespace meldaVex.Utilities
{
    public abstract class Proxy
    {
        /// <summary>
        /// Only ProxyEnable can be changed from outside; the other fields change only when
        /// GetProxySettingsFromReg runs.
        /// </summary>
        private static bool m_bProxyEnable = false;
        private static bool m_bShowProxyConfigMessage = true;
        private static string m_strProxyHost = "";
        private static int m_iProxyPort = 0;
        private static bool m_bUseAnonymousUser = false;
        private static string m_strProxyUserName = "";
        private static string m_strProxyPassword = "";
        private static string m_strProxyDomain = "";

        /// <summary>
        /// Must match the key path used by GalvatecIO, which hard-codes the same string separately.
        /// </summary>
        private static string m_strRegistryPath = "Software\\LordaLio\\GARVINIX\\ProxySettings";

        /// <summary>
        /// Runs before the first access to any static member, so the cache is filled from the
        /// registry, creating the key if absent, before any value is read.
        /// </summary>
        static Proxy()
        {
            GetProxySettingsFromReg();
        }

        public static bool ProxyEnable
        {
            get 
            { 
                return m_bProxyEnable; 
            }
            set
            {
                m_bProxyEnable = value;
            }
        }

        public static bool ShowProxyConfigMessage
        {
            get { return m_bShowProxyConfigMessage; }
        }

        public static string ProxyHost
        {
            get { return m_strProxyHost; }
        }

        public static int ProxyPort
        {
            get { return m_iProxyPort; }
        }

        public static bool UseAnonymousUser
        {
            get { return m_bUseAnonymousUser; }
        }

        public static string ProxyUserName
        {
            get { return m_strProxyUserName; }
        }

        public static string ProxyPassword
        {
            get { return m_strProxyPassword; }
        }

        public static string ProxyDomain
        {
            get { return m_strProxyDomain; }
        }

        public static string ProxyUri
        {
            get { return @"http://" + ProxyHost + ":" + ProxyPort.ToString() + @"/"; }
        }

        public static WebProxy GetProxy()
        {
            // The second argument makes requests to local addresses bypass the proxy.
            WebProxy webProxy = new WebProxy(@"http://" + ProxyHost + ":" + ProxyPort.ToString(), true);

            // The configured credentials are used unless UseAnonymousUser is set.
            webProxy.UseDefaultCredentials = false;
            if (m_bUseAnonymousUser == false)
            {
                webProxy.Credentials = new NetworkCredential(m_strProxyUserName, m_strProxyPassword, m_strProxyDomain);
            }

            return webProxy;
        }

        public static string RegistryPath
        {
            get { return m_strRegistryPath; }
        }

        public static bool GetProxySettingsFromReg()
        {
            try
            {
                // Fields are assigned one by one, so if a reader throws, the fields before it hold
                // new values while the rest keep their previous ones, and false is returned. The
                // enabled flag is read last.
                m_strProxyHost = GalvatecIO.GetProxyHost();
                m_iProxyPort = GalvatecIO.GetProxyPort();
                m_bUseAnonymousUser = GalvatecIO.ProxyUseAnonymousUser();
                m_strProxyUserName = GalvatecIO.GetProxyUserName();
                m_strProxyPassword = GalvatecIO.GetProxyPassword();
                m_strProxyDomain = GalvatecIO.GetProxyDomain();
                m_bShowProxyConfigMessage = GalvatecIO.GetShowProxyConfigurationMessage();

                m_bProxyEnable = GalvatecIO.GetPxoxySettingsEnabled();

                return true;
            }
            catch (System.Exception)
            {
            }

            return false;
        }

        public static bool IsProxyConnectionValid(string strProxyHost, string strProxyPort, bool bUseAnonymousUser,
            string strProxyUserName, string strProxyPassword, string strProxyDomain, ref string strError)
        
        {
            strError = "";

            WebProxy webProxy = null;

            try
            {
                webProxy = new WebProxy(@"http://" + strProxyHost + ":" + strProxyPort, true);
                
                if (bUseAnonymousUser == false)
                {
                    webProxy.UseDefaultCredentials = false;
                    webProxy.Credentials = new NetworkCredential(strProxyUserName, strProxyPassword, strProxyDomain);
                }

                var bc = System.Net.WebRequest.Create("http://www.google.com");
                var cr = new NetworkCredential(strProxyUserName, strProxyPassword, strProxyDomain);
                bc.Credentials = cr;
                bc.Proxy = webProxy;
                // The default HttpWebRequest timeout is 100 seconds, so this allows up to 500
                // seconds for the response.
                bc.Timeout = bc.Timeout * 5;

                HttpWebResponse response = (HttpWebResponse)bc.GetResponse();
            }
            catch (System.Exception ex)
            {
                strError = "Invalid Proxy\n\n" + ex.ToString();
                return false;
            }

            // After the proxy request succeeds, a second stage requires the ValidationService web
            // service to exist and answer TestConnection; a false answer is returned with strError
            // left empty.
            if (ValidationService.Instance.WebService == null)
            {
                strError = "The connection to the zenreZa could not be established.";
                return false;
            }

            try
            {
                return ValidationService.Instance.WebService.TestConnection();
            }
            catch (System.Exception ex)
            {
                strError = "Lock to access Web Methods\n\n" + ex.Message;
            }

            return false;
        }
    }
}
