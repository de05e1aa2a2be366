using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.IO;

using zenraVio;
using zenraVio.Updating;
using galvatecLocalServer;

namespace talneNex.LocalServer
{
    /// <summary>
    /// Interaction logic for WndLocalServer.xaml
    /// </summary>
    public partial class WndLocalServer : Window
    {
        #region Members

        /// <summary>
        /// Supplies the folder picker and holds the chosen path in ServerInformation, which the
        /// Exec handler validates and writes back.
        /// </summary>
        private ServerUI m_ServerUI;

        /// <summary>
        /// This is a full path to a server instance in the file system in the source location.
        /// </summary>
        private string m_SourceLocation;

        /// <summary>
        /// This is a full path to a server instance in the file system in the target location.
        /// </summary>
        private string m_TargetLocation;

        /// <summary>
        /// Libray to handle all input/output from and to the server.
        /// </summary>
        private ServerIO m_ServerIO;

        /// <summary>
        /// Determines whether the dialog is used for upload or download.
        /// </summary>
        private ServerDlg m_eDlgType;

        /// <summary>
        /// This is a full path to the folder which contains the zip file.
        /// </summary>
        internal string m_strZipFileLocation;
        #endregion

        #region Gui Properties

        /// <summary>
        /// Expose the gui object responsible for downloading and updating.
        /// </summary>
        internal ServerIO GuiUpdate 
        { 
            get {return m_ServerIO; } 
        }
        #endregion


        #region Dialog Properties

        /// <summary>
        /// Specifies whether the dialog is used for upload or download.
        /// </summary>
        public ServerDlg DialogType
        {
            get { return m_eDlgType; }

            set { m_eDlgType = value; }
        }

        /// <summary>
        /// Exposes all local server information.
        /// </summary>
        public ServerInfo ServerInformation
        {
            get { return m_ServerUI.ServerInformation; }
        }

        /// <summary>
        /// Gets or sets the path to the local server.
        /// </summary>
        public string ServerPath
        {
            // This reads the text box directly, so it returns whatever the user typed, whether or
            // not it was validated.
            get { return this.txtLocalServerPath.Text; }
            set { this.txtLocalServerPath.Text = value; }
        }
        #endregion Dialog Properties

        #region Properties

        /// <summary>
        /// Specifies the location wher galvatec Products will be uploaded from.
        /// </summary>
        public string SourceLocation
        {
            get { return this.m_SourceLocation; }

            set 
            {
                // The value is dropped unless the folder exists and the dialog is in Upload mode,
                // so DialogType has to be set before this property.
                if ((Directory.Exists(value)) && (m_eDlgType == ServerDlg.Upload))
                {
                    this.m_SourceLocation = value;
                }
            }
        }

        /// <summary>
        /// Specifies the location wher galvatec Products will be downloaded to.
        /// </summary>
        public string TargetLocation
        {
            get { return this.m_TargetLocation; }

            set
            {
                // The value is dropped unless the folder exists and the dialog is in Download
                // mode, so DialogType has to be set before this property.
                if ((Directory.Exists(value)) && (m_eDlgType == ServerDlg.Download))
                {
                    this.m_TargetLocation = value;
                }
            }
        }

        #endregion Properties

        #region Construction
        /// <summary>
        /// C'tor
        /// </summary>
        /// <param name="eDlgOption">Specifies whether the dialog is used for upload or download.</param>
        public WndLocalServer(ServerDlg eDlgOption)
        {
            this.InitializeComponent();            

            this.m_ServerUI = new ServerUI();

            this.m_ServerIO = new ServerIO();

            this.m_eDlgType = eDlgOption;
            // Prefills the text box with the path remembered in the settings for this mode.
            this.SetServerPath(eDlgOption);
        }

        /// <summary>
        /// Sets the local server path based on the <paramref name="eDlgOption"/>.
        /// </summary>
        /// <param name="eDlgOption">Caller dialog option</param>
        private void SetServerPath(ServerDlg eDlgOption)
        {
            if (eDlgOption == ServerDlg.Download)
            {
                ServerPath = TalneNexSettings.Instance.DownloadLocalServerPath;
            }
            else if (eDlgOption == ServerDlg.Upload)
            {
                ServerPath = TalneNexSettings.Instance.UploadLocalServerPath;
            }
                
        }
        #endregion Construction

        #region Gui Events

        /// <summary>
        /// The On Loaded event handler of the form.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The event arguments.</param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // This reloads the path from the settings, so a ServerPath assigned after construction
            // but before the window loads is replaced here.
            if (m_eDlgType == ServerDlg.Download)
            {
                this.SetServerPath(m_eDlgType);
            }
            else if (m_eDlgType == ServerDlg.Upload)
            {
                this.SetServerPath(m_eDlgType);
            }

            if (m_eDlgType == ServerDlg.Upload)
            {
                this.lblMsg.Content = Translator.TM("|Browse to the Folder that you want to use to store galvatec Products|");
                this.btnExec.Content = Translator.TM("|Upload|");
            }
            else if (m_eDlgType == ServerDlg.Download)
            {
                this.lblMsg.Content = Translator.TM("|Browse to the Folder that you want to use to download galvatec Products|");
                this.btnExec.Content = Translator.TM("|Accept|");
                // The caller must set m_strZipFileLocation before the window is shown, because it
                // is copied to the ServerIO only at this point.
                this.m_ServerIO.tempDirectory = this.m_strZipFileLocation;
            }
        }
        #endregion Gui Events

        #region Buttons Events

        /// <summary>
        /// Opens a directory browser.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The event arguments.</param>
        private void btnBrowse_Click(object sender, RoutedEventArgs e)
        {
            // This returns false when the user cancels the folder browser, and the text box keeps
            // its current path.
            if (!this.m_ServerUI.GetLocalServerPath(this.m_eDlgType))
            {
                return;
            }

            this.ServerPath = m_ServerUI.ServerInformation.LocalServerPath;
        }

        /// <summary>
        /// Uploads all Customer Product to the server.
        /// </summary>
        private void UploadCustomerProductsToServer()
        {
            // The path is stored in the settings before the upload starts, so it is remembered
            // even if the upload later fails.
            TalneNexSettings.Instance.UploadLocalServerPath = m_ServerUI.ServerInformation.LocalServerPath;
            this.m_ServerIO.TargetDirectory = ServerInformation.LocalServerPath;
            // The upload runs on its own STA thread, and the dialog closes without waiting, so
            // DialogResult true does not mean the upload has finished.
            Thread _thread = new Thread(this.m_ServerIO.UploadCustomerProducts);
            _thread.SetApartmentState(ApartmentState.STA);
            _thread.Start();
        }

        /// <summary>
        /// Save the Local server path for the next time the custumer will run the updater.
        /// </summary>
        private void SaveLocalServerPath()
        {
            TalneNexSettings.Instance.DownloadLocalServerPath = m_ServerUI.ServerInformation.LocalServerPath;
        }

        /// <summary>
        /// Set the source and target paths of the local server.
        /// </summary>
        private void SetLocalServerPaths()
        {
            String strException = "";

            // A failed check shows the message and sets DialogResult to false, which closes a
            // modal dialog rather than letting the user correct the path.
            if (!this.m_ServerUI.ServerInformation.IsServerPathValid(this.txtLocalServerPath.Text, m_eDlgType, ref strException))
            {
                MessageManager.ShowMessage(System.Windows.Forms.Application.ProductName, messageType.Error, strException);
                this.DialogResult = false;
                return;
            }

            // The text box wins over the browse result, so a path typed or edited by hand is the
            // one that gets saved or uploaded to.
            if (this.ServerInformation.LocalServerPath != this.txtLocalServerPath.Text)
            {
                this.ServerInformation.LocalServerPath = this.txtLocalServerPath.Text;
            }            

            switch (this.m_eDlgType)
            {
                case ServerDlg.Upload:
                        UploadCustomerProductsToServer();
                    break;
                case ServerDlg.Download:
                        this.SaveLocalServerPath();
                    break;
            }

            // Setting DialogResult closes the modally shown window and returns true to the caller.
            this.DialogResult = true;
        }

        /// <summary>
        /// Closes the dialog.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The event arguments.</param>
        private void btnExec_Click(object sender, RoutedEventArgs e)
        {
            SetLocalServerPaths();
        }

        /// <summary>
        /// Cancels the dialog.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The event arguments.</param>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }
        #endregion Buttons Events
    }
}
