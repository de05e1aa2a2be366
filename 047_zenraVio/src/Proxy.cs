/*
 * Keeps the proxy configuration in static fields, which other network code turns into a WebProxy
 * through GetProxy whenever ProxyEnable is set. IsProxyConnectionValid checks candidate settings
 * that are passed in, not the stored ones. It first makes an HTTP request through the candidate
 * proxy and then calls the validation web service's TestConnection. Its failures come back as
 * translated text in strError.
 */
using System;
using System.Net;
using System.Windows.Forms;

namespace zenraVio
{
  /// <summary>
  /// Holds proxy settings loaded once from GalvatecIO when the type is first used; only ProxyEnable
  /// can change later here.
  /// </summary>
  public abstract class Proxy
  {
    /// <summary>
    /// These defaults remain in effect when loading fails before a field is assigned.
    /// </summary>
    private static bool m_bProxyEnable = false;
    private static bool m_bShowProxyConfigMessage = true;
    private static string m_strProxyHost = "";
    private static int m_iProxyPort = 0;
    private static bool m_bUseAnonymousUser = false;
    private static string m_strProxyUserName = "";
    private static string m_strProxyPassword = "";
    private static string m_strProxyDomain = "";
    private static string m_strRegistryPath = "Software\\GALVATEC-Soft\\GALVATEC-CAD\\ProxySettings";

    /// <summary>
    /// Runs once, before the first use of any member. The success flag returned by the load is
    /// ignored here.
    /// </summary>
    static Proxy()
    {
      GetProxySettingsFromReg();
    }
    /// <summary>
    /// ProxyEnable
    /// </summary>
    public static bool ProxyEnable
    {
      get { return m_bProxyEnable; }
      set { m_bProxyEnable = value; }
    }
    /// <summary>
    /// ShowProxyConfigMessage
    /// </summary>
    public static bool ShowProxyConfigMessage
    {
      get { return m_bShowProxyConfigMessage; }
    }
    /// <summary>
    /// ProxyHost
    /// </summary>
    public static string ProxyHost
    {
      get { return m_strProxyHost; }
    }
    /// <summary>
    /// ProxyPort
    /// </summary>
    public static int ProxyPort
    {
      get { return m_iProxyPort; }
    }
    /// <summary>
    /// UseAnonymousUser
    /// </summary>
    public static bool UseAnonymousUser
    {
      get { return m_bUseAnonymousUser; }
    }
    /// <summary>
    /// ProxyUserName
    /// </summary>
    public static string ProxyUserName
    {
      get { return m_strProxyUserName; }
    }
    /// <summary>
    /// ProxyPassword
    /// </summary>
    public static string ProxyPassword
    {
      get { return m_strProxyPassword; }
    }
    /// <summary>
    /// ProxyDomain
    /// </summary>
    public static string ProxyDomain
    {
      get { return m_strProxyDomain; }
    }
    /// <summary>
    /// ProxyUri
    /// </summary>
    public static string ProxyUri
    {
      get { return @"http://" + ProxyHost + ":" + ProxyPort.ToString() + "/"; }
    }
    /// <summary>
    /// Get proxy
    /// </summary>
    public static WebProxy GetProxy()
    {
      // Bypasses the proxy for local addresses. The configured credentials are used unless
      // UseAnonymousUser is set.
      WebProxy proxy = new WebProxy(@"http://" + ProxyHost + ":" + ProxyPort.ToString(), true);
      if (!UseAnonymousUser)
        proxy.Credentials = new NetworkCredential(ProxyUserName, ProxyPassword, ProxyDomain);
      return proxy;
    }
    /// <summary>
    /// RegistryPath
    /// </summary>
    public static string RegistryPath
    {
      get { return m_strRegistryPath; }
    }
    /// <summary>
    /// Get proxy settings from configured registry location
    /// </summary>
    public static bool GetProxySettingsFromReg()
    {
      // Any exception returns false, and fields assigned before the failing getter keep their new
      // values. ProxyEnable is read last, so on the first load any earlier failure leaves the
      // proxy disabled.
      try
      {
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

    /// <summary>
    /// The port is inserted as text. A malformed host or port therefore surfaces as an exception
    /// and is reported as an invalid proxy.
    /// </summary>
    public static bool IsProxyConnectionValid(string strProxyHost, string strProxyPort, bool bUseAnonymousUser, string strProxyUserName, string strProxyPassword, string strProxyDomain, ref string strError)
    {
      strError = "";

      WebProxy proxyFromRegistry = null;
      try
      {
        proxyFromRegistry = new WebProxy(@"http://" + strProxyHost + ":" + strProxyPort, true);
        if (!bUseAnonymousUser)
        {
          proxyFromRegistry.Credentials = new NetworkCredential(strProxyUserName, strProxyPassword, strProxyDomain);
        }
        var proxiedRequest = (HttpWebRequest)WebRequest.Create("http://www.google.com");
        // The request carries these credentials whatever bUseAnonymousUser is; only the proxy's
        // own credentials depend on that flag.
        proxiedRequest.Credentials = new NetworkCredential(strProxyUserName, strProxyPassword, strProxyDomain);
        proxiedRequest.Proxy = proxyFromRegistry;
        // HttpWebRequest's default timeout is 100000 ms, so this multiplication gives 500000 ms.
        proxiedRequest.Timeout *= 5;
        // The response is never examined. The step counts as passed if GetResponse does not throw,
        // and an HTTP error status throws WebException.
        var response = (HttpWebResponse)proxiedRequest.GetResponse();
      }
      catch (Exception e)
      {
        strError = Translator.TM("|Invalid Proxy|\n\n") + Utilities.GetExceptionMsg(e);
        return false;
      }

      // This second stage runs only after the proxied request succeeds. The method's result is
      // then exactly what TestConnection returns.
      if (WebServices.ValidationService.Instance.WebService == null)
      {
        strError = Translator.TM("|The connection to the Validation Service could not be established.|\n\n");
        return false;
      }

      try
      {
        return WebServices.ValidationService.Instance.WebService.TestConnection();
      }
      catch (Exception e)
      {
        strError = Translator.TM("|Lock to access Web Methods|\n\n") + e.Message;
        return false;
      }
    }
  }
}
