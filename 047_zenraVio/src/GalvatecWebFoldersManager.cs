/*
 * Models the download area's folders and files on top of WebFolder and WebFile. galvatecWebFolder
 * lists its subfolders on demand through the validation web service and caches them by HTTP path.
 * GalvatecWebFoldersManager keeps one instance, built by its static constructor. When it is
 * created, it asks the same service for the top-level subfolders of the configured internal
 * download path and stores one root WebFolder for each name returned.
 */
using System;
using System.Xml.Serialization;
using System.Windows.Forms;
using zenraVio.Settings;
using System.Collections;
using zenraVio.WebServices;


namespace zenraVio
{
  [Serializable()]
  public class galvatecWebFile : WebFile
  {
    public galvatecWebFile()
    {
    }
    public galvatecWebFile(WebFolder wf, string strFileName, string strFileDisplayName, string strDescription, DateTime dtLastModifyDate, double dSize)
      :base(wf, strFileName, strFileDisplayName, strDescription, dtLastModifyDate, dSize)
	  {
	  }
  }


  [Serializable()]
  public class galvatecWebFolder : WebFolder
  {
    /// <summary>
    /// The path is read from the connection settings on every access, so a change to those settings
    /// affects the next query.
    /// </summary>
    public static string GalvatecDownloadFolder
    {
      get
      {
        return ConnectionSettingsManager.Instance.HsbDownloadConnectionSettings.InternalHttpPath;
      }
    }
    /// <summary>
    /// Caches child folders keyed by their HTTPPath. GetChildWebFolders clears and refills this
    /// same instance, so a reference a caller already holds sees every refresh.
    /// </summary>
    private Hashtable m_htChildWebFolders = new Hashtable();

    public galvatecWebFolder()
    { }
    public galvatecWebFolder(string strFTPPath, string strHTTPPath, string strFolderName)
      : base(strFTPPath, strHTTPPath, strFolderName)
    { }
    public galvatecWebFolder(WebFolder wfOwner, string strFTPPath, string strHTTPPath, string strFolderName, string strFolderDisplayName)
      : base(wfOwner, strFTPPath, strHTTPPath, strFolderName, strFolderDisplayName)
    { }

    public Hashtable GetChildWebFolders(bool bRefresh)
    {
      // A cache that ended up empty is never treated as filled. A folder that has no subfolders is
      // therefore queried again on each call, even when bRefresh is false.
      if (m_htChildWebFolders.Count > 0 && !bRefresh)
        return m_htChildWebFolders;

      m_htChildWebFolders.Clear();
      // The service receives the download base path and this folder's path without protocol,
      // domain and root folder, and answers with the bare subfolder names.
      string[] arSubFolders = ValidationService.Instance.WebService.GetFTPSubFolders(GalvatecDownloadFolder, FolderPathWithoutProtocol_DomainAndRootFolder);

      if (arSubFolders == null || arSubFolders.Length == 0)
        return m_htChildWebFolders;

      string strFtp = FTPPath;
      string strHttp = HTTPPath;
      foreach (string strSubFolder in arSubFolders)
      {
        galvatecWebFolder wfx = new galvatecWebFolder((WebFolder)this,
          strFtp + strSubFolder + @"/", strHttp + strSubFolder + @"/", strSubFolder, strSubFolder);

        // When names repeat, they produce the same key, and only the first folder is kept.
        if (!m_htChildWebFolders.ContainsKey(wfx.HTTPPath))
        {
          m_htChildWebFolders.Add(wfx.HTTPPath, wfx);
        }
      }
      return m_htChildWebFolders;
    }
  }

  public class GalvatecWebFoldersManager
  {
    private static GalvatecWebFoldersManager m_Instance;
    public static GalvatecWebFoldersManager Instance
    {
      get
      {
        return m_Instance;
      }
    }
    private ArrayList m_arDownloadFolders = new ArrayList();

    public GalvatecWebFoldersManager()
    {
      GetDownloadFolders();
    }
    public ArrayList DownloadFolders
    {
      get { return m_arDownloadFolders; }
    }

    static GalvatecWebFoldersManager()
    {
      m_Instance = new GalvatecWebFoldersManager();
    }

    /// <summary>
    /// Leaves the list empty when no web service is available. Any exception is shown in an error
    /// dialog, and folders added before the failure stay in the list.
    /// </summary>
    private void GetDownloadFolders()
    {
      try
      {
        if (ValidationService.Instance.WebService == null)
          return;

        string strInternalHttpPath = Settings.ConnectionSettingsManager.Instance.HsbDownloadConnectionSettings.InternalHttpPath + "/";
        string[] arSubFolders = ValidationService.Instance.WebService.GetFTPSubFolders(strInternalHttpPath, "");

        foreach (string strSubFolder in arSubFolders)
        {
          // Every root folder gets the same FTP and HTTP base paths with a trailing slash; only
          // the folder name differs.
          string strFTPPath = Settings.ConnectionSettingsManager.Instance.HsbDownloadConnectionSettings.FTPPath + "/";
          string strHTTPPath = Settings.ConnectionSettingsManager.Instance.HsbDownloadConnectionSettings.HttpPath + "/";
          WebFolder wfRoot = new WebFolder(strFTPPath, strHTTPPath, strSubFolder);
          m_arDownloadFolders.Add(wfRoot);
        }
      }
      catch (Exception e)
      {
        string strError = Utilities.GetExceptionMsg(e);
        MessageManager.ShowMessage(Application.ProductName, messageType.Error, strError);
      }
    }
  }
}
