using System.Windows.Forms;
using talneNex.LocalServer;
using zenraVio;

namespace galvatecLocalServer
{
    /// <summary>
    /// Lets the user browse to the local server folder and keeps it in ServerInformation.
    /// </summary>
    public class ServerUI
    {
        public ServerInfo ServerInformation { get; } = new ServerInfo();

        /// <summary>
        /// Returns false when the user cancels the folder browser.
        /// </summary>
        public bool GetLocalServerPath(ServerDlg eDlgType)
        {
            using (FolderBrowserDialog dlg = new FolderBrowserDialog())
            {
                dlg.Description = eDlgType == ServerDlg.Upload
                    ? Translator.TM("|Browse to the Folder that you want to use to store galvatec Products|")
                    : Translator.TM("|Browse to the Folder that you want to use to download galvatec Products|");
                dlg.SelectedPath = ServerInformation.LocalServerPath;
                dlg.ShowNewFolderButton = eDlgType == ServerDlg.Upload;

                if (dlg.ShowDialog() != DialogResult.OK)
                    return false;

                ServerInformation.LocalServerPath = dlg.SelectedPath;
                return true;
            }
        }
    }
}
