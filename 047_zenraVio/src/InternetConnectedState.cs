/*
 * Decides whether the Internet is reachable by making HTTP requests to fixed URLs, and caches a
 * positive answer. IsConnected is the public entry point. It calls the cached
 * IsInternetConnectionAvailable(bool), which calls the WebClient-based check that tries each URL
 * in turn. Both request helpers use Proxy.GetProxy when Proxy.ProxyEnable is set. When the check
 * fails, IsConnected can show a translated warning.
 */
using System;
using System.Net;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace zenraVio
{
  public static class InternetConnectedState
  {
    /// <summary>
    /// Stays null until the first check. Only a cached true skips later checks; a false result
    /// leads to a new check on every call.
    /// </summary>
    private static bool? m_bIsInternetConnectionAvailable = null;
    private static string m_strGarvinixDownloadCenterHttpLink = "http://www.downloadcenter.example/Download/DownloadCenter.aspx";
    
    private static string m_strGoogleHttpLink = "http://www.google.com";
    private static string m_strMicrosoftHttpLink = "http://www.microsoft.com";

    [DllImport("wininet.dll")]
    private extern static bool InternetGetConnectedState(out int Description, int ReservedValue);
    /// <summary>
    /// Tries the first fixed URL with a 30-second timeout and then the second with a 200-second
    /// timeout, collecting both exception messages in strReturnMsg.
    /// </summary>
    private static bool IsInternetConnectionAvailable(ref string strReturnMsg)
    {
      strReturnMsg = "";
      WebRequest webRequest = null;
      try
      {
        webRequest = WebRequest.Create(new Uri(m_strGoogleHttpLink));
        if (Proxy.ProxyEnable)
          webRequest.Proxy = Proxy.GetProxy();
        webRequest.Timeout = 30000;
        webRequest.GetResponse().Close();
        return true;
      }
      catch (Exception e1)
      {
        strReturnMsg += Utilities.GetExceptionMsg(e1);
        try
        {
          webRequest = WebRequest.Create(new Uri(m_strMicrosoftHttpLink));
          if (Proxy.ProxyEnable)
            webRequest.Proxy = Proxy.GetProxy();
          webRequest.Timeout = 200000;
          webRequest.GetResponse();
          return true;
        }
        catch (Exception e2)
        {
          strReturnMsg += "\n\n\n" + Utilities.GetExceptionMsg(e2);
          return false;
        }
      }
    }
    /// <summary>
    /// Tries the URLs in array order and returns true on the first one that can be opened. Empty
    /// entries are skipped, and each failure's full exception text is appended, separated by blank
    /// lines.
    /// </summary>
    private static bool IsInternetConnectionAvailableX(ref string strReturnMsg)
    {
      strReturnMsg = "";
      string[] arConnectionCheckLinks = {
        m_strGoogleHttpLink,
        m_strMicrosoftHttpLink,
        m_strGarvinixDownloadCenterHttpLink
      };
      using (WebClient webClient = new WebClient())
      {
        if (Proxy.ProxyEnable)
          webClient.Proxy = Proxy.GetProxy();
        foreach (string strHttpLink in arConnectionCheckLinks)
        {
          if (string.IsNullOrEmpty(strHttpLink))
            continue;

          try
          {
            // Opening the response stream and disposing it without reading counts as reachable.
            using (webClient.OpenRead(strHttpLink))
            {
              return true;
            }
          }
          catch (Exception e)
          {
            if (string.IsNullOrEmpty(strReturnMsg) == false)
              strReturnMsg += "\n\n";

            strReturnMsg += e.ToString();
          }
        }
      }
      return false;
    }
    private static bool IsInternetConnectionAvailable(bool bRecheck = false)
    {
      string strReturnMsg = "";

      // This condition reduces to: the cached value is true and bRecheck is false.
      if (m_bIsInternetConnectionAvailable != null && !bRecheck &&
        m_bIsInternetConnectionAvailable == true)
        return true;

      bool bIsAvailable = IsInternetConnectionAvailableX(ref strReturnMsg);
      m_bIsInternetConnectionAvailable = bIsAvailable;
      return bIsAvailable;
    }
    /// <summary>
    /// Returns the internet connection is available
    /// </summary>
    public static bool IsConnected(bool bSilent, bool bRecheck = false)
    {
      try
      {
        // A false result and an exception lead to the same outcome: the warning is shown unless
        // bSilent is set, and false is returned.
        if (!IsInternetConnectionAvailable(bRecheck))
        {
          if (!bSilent)
            MessageManager.ShowMessage("garvinix", messageType.Warning, NoConnectionMessage());
          return false;
        }
        else
        {
          return true;
        }
      }
      catch (Exception)
      {
        if (!bSilent)
          MessageManager.ShowMessage("garvinix", messageType.Warning, NoConnectionMessage());
      }
      return false;
    }
    /// <summary>
    /// Returns the string NoConnectionMessage.
    /// </summary>
    public static string NoConnectionMessage()
    {
      // The text is wrapped in pipes so that TM looks it up in the active translation table.
      return Translator.TM("|No connection to the Internet could be established!|");
    }
  }
}
