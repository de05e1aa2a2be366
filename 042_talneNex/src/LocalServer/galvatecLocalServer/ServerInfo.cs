using System;
using System.IO;
using talneNex.LocalServer;
using zenraVio;
using zenraVio.Applications;

namespace galvatecLocalServer
{
    /// <summary>
    /// The local server share chosen in WndLocalServer.
    /// </summary>
    public class ServerInfo
    {
        public string LocalServerPath { get; set; } = "";

        /// <summary>
        /// A share to download from must hold local server products; a share to upload to must be
        /// a rooted path, created here when it does not exist yet.
        /// </summary>
        public bool IsServerPathValid(string strPath, ServerDlg eDlgType, ref string strException)
        {
            strException = "";

            if (string.IsNullOrEmpty(strPath) || !Path.IsPathRooted(strPath))
            {
                strException = Translator.TM("|The local server path is not valid.|");
                return false;
            }

            if (eDlgType == ServerDlg.Download)
            {
                if (!ProductManager.Instance.IsLocalServerRepository(strPath))
                {
                    strException = string.Format(Translator.TM("|The folder '{0}' does not contain any product of a local server.|"), strPath);
                    return false;
                }

                return true;
            }

            try
            {
                if (!Directory.Exists(strPath))
                    Directory.CreateDirectory(strPath);
            }
            catch (Exception ex)
            {
                strException = ex.Message;
                return false;
            }

            return true;
        }
    }
}
