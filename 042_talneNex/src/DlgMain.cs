/*
 * Main window of the talneNex updater. The constructor sets the window up in one of two modes,
 * licensed or web setup, then chooses whether files come from the galvatec web site or from a
 * local server, and exits the process when no usable source is left. A download runs on several
 * worker threads that share this form's counters and flags. Each worker reports back through
 * NotifyThreadComplete, and only the last one to finish checks the result: it may offer a retry,
 * close programs that would block the update, and start an STA thread that installs the downloaded
 * files. ReviewAndDownloadNewTalneNex picks the newest allowed download location for talneNex
 * itself and starts that download.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Drawing;
using System.Globalization;

using zenraVio;
using zenraVio.Files;
using zenraVio.Applications;
using zenraVio.Diagnostics;
using zenraVio.Settings;
using zenraVio.Updating;
using zenraVio.Notification;

using garviNix.cysaRel;


using talneNex.LocalServer;

using zenraVio.Licensing;
using static talneNex.Utilities;

namespace talneNex
{
	public partial class DlgMain : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button m_bnAbortDownload;
		private System.Windows.Forms.Label m_ctrlMsg;
		private System.Windows.Forms.ListView m_ctrlLvZipDownload;
		private System.Windows.Forms.ComboBox m_cbVersionToUpdate;
		private System.Windows.Forms.Button m_bnClose;
		private System.Windows.Forms.Button m_bnBackVersion;
		private System.Windows.Forms.Button m_bnDownload;
		private System.Windows.Forms.Button m_bnOptions;
		private System.Windows.Forms.Label m_lblTimeToDownAllFiles;
		private System.Windows.Forms.ComboBox m_cbProduct;
		private System.Windows.Forms.Label m_lbProductPath;
		private System.Windows.Forms.Label m_lbProductPathMsg;
		private System.Windows.Forms.Label m_lbProductVersionMsg;
		private System.Windows.Forms.Label m_lbProductVersion;
		private System.Windows.Forms.RadioButton m_rbGalvatecWebSite;
		private System.Windows.Forms.RadioButton m_rbLocalServer;
		private System.Windows.Forms.Button m_bnLocalServerPath;
		private System.Windows.Forms.Label m_lbLocalServerToDownloadPath;
		private System.Windows.Forms.Label m_lbLocalServerToDownloadMsg;
		private System.Windows.Forms.Button m_bnUploadLocalServer;
		private System.Windows.Forms.Label m_lbLocalServerToUploadMsg;
		private System.Windows.Forms.Label m_lbLocalServerToUploadPath;
		private System.Windows.Forms.Label m_lbUpdateProducts;
		private System.Windows.Forms.Button m_bnHelp;
		private System.Windows.Forms.GroupBox m_grbDownloadInformation;
		private System.Windows.Forms.GroupBox m_grbGalvatecComponents;
		private System.Windows.Forms.Label m_lbProduct;
		private System.Windows.Forms.Label m_lbComponents;
		private System.Windows.Forms.Label m_lbVersionToUpdate;
		private System.Windows.Forms.Button m_bnLoadProVer;
		private System.Windows.Forms.Label m_lbDownloadLocation;
		private System.Windows.Forms.ComboBox m_cbDownloadLocation;
		private System.Windows.Forms.ToolTip m_ttMessage;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		private ArrayList m_arThreads = new ArrayList();
		private System.Windows.Forms.PictureBox pctTalneNexName;
		private System.Windows.Forms.Button m_bnViewDetails;

		private gartaNix.galvatecProgressBar m_hpbProcess;

		/// <summary>
		/// Buffer for process messages, exposed to other classes through the ProcessInformation
		/// property.
		/// </summary>
		private MemoryStream m_msInformationToNotify = new MemoryStream();
		private System.Windows.Forms.GroupBox m_grbZipFileTypesToUpdate;
		private System.Windows.Forms.RadioButton m_rbUpdateSpecificZipFileTypes;
		private System.Windows.Forms.RadioButton m_rbUpdateAllZipFileTypes;
		private System.Windows.Forms.CheckedListBox m_clbZipFileTypes;

		private Product m_prToAutoDownload = null;
		private CDownloadLocation m_dlToAutoDownload = null;

		private TimerCallback m_DownloadTimerDelegate = null;
		private TimerCallback m_IsServerBeingUpdatedCheckTimerDelegate = null;

		/// <summary>
		/// Timers built on the thread pool; EndTimers is called once the last download thread has
		/// finished.
		/// </summary>
		private System.Threading.Timer m_DownloadTimer = null;
		private System.Threading.Timer m_IsServerBeingUpdatedCheckTimer = null;

		private FrmDetails m_FrmDetails = null;
		private FileInfo m_fiFP = null;

		private WndLocalServer m_WndLocalServer = null;

		////////////////////////////////
		// Variables
		private bool m_bIsInternetAvailable = false;
		/// <summary>
		/// Abort flag exposed through Aborted. When it is set, NotifyThreadCompleteHelper skips all
		/// completion work.
		/// </summary>
		private bool m_bAbortDownload = false;
		private bool m_bIsLoaded = false;
		/// <summary>
		/// Set to false when the downloaded files are handed to the install thread, and again by
		/// NotifyThreadComplete once the cycle has ended.
		/// </summary>
		private bool m_bDownloading = false;
		private bool m_bInstalling = false;
		private bool m_bReturningToPreviousVersion = false;
		/// <summary>
		/// Read only while some download threads are still running. If it is set when one of them
		/// reports back, the update is aborted and the user is warned.
		/// </summary>
		private bool m_bIsServerBeingUpdated = false;

		private long m_lSizeOfFilesToDownload =  0;
		/// <summary>
		/// Total download time in seconds; the completion message splits it into minutes and
		/// seconds.
		/// </summary>
		private long m_lDownloadTimeInSecs = 0;
		private long m_lSizeOfDownloadedFiles = 0;
		
		private int m_iNumDownloadedFiles = 0;
		private int m_iNumFilesToDownload = 0;
		/// <summary>
		/// Attempt number passed to Download. ReviewAndDownloadNewTalneNex sets it to 1, and each
		/// retry the user accepts adds one.
		/// </summary>
		private int m_iAttemptToDownload = 0;
		/// <summary>
		/// Number of worker threads the current download expects. BeginNewDownload sets it and
		/// resets the completed count to zero, so the two counters must be reset together before
		/// threads start.
		/// </summary>
		private int m_iCurrentThreadCount = 0;
		private int m_iCompletedThreadCount = 0;

		/// <summary>
		/// The constructor subscribes InitializeDlg to FinishExecutingWebSiteOperations, so the
		/// dialog is initialized each time that event is raised.
		/// </summary>
		public event ExecutingWebSiteOperationsDel StartExecutingWebSiteOperations = null;
		public event ExecutingWebSiteOperationsDel FinishExecutingWebSiteOperations = null;

		private List<zenraVio.Applications.ZipFile> m_lstCheckedItems = new List<zenraVio.Applications.ZipFile>();

		private ArrayList m_arModuleIds = new ArrayList();
		private ArrayList m_arFPModules = new ArrayList();
		private ArrayList m_arZipFilesToAutomaticDownload = new ArrayList();
		/// <summary>
		/// Names listed to the user in the retry question when DownloadThread reports errors.
		/// </summary>
		private ArrayList m_arNotDownloadedFiles = new ArrayList();

		private Hashtable m_htAllowedZips = new Hashtable();
		/// <summary>
		/// Downloaded files; their zip file names decide which running processes must be closed
		/// before installing.
		/// </summary>
		private Hashtable m_htDownloadedFiles = new Hashtable();

		/// <summary>
		/// Dictionary that contains all the zip files that are going to be updated
		/// </summary>
		private Dictionary<string, ZipFileInfoToDownload> m_dicZipFileInfoToDownload = new Dictionary<string, ZipFileInfoToDownload>();

		private string m_strLocalServerPath = "";
		private string m_strZipFileLocationToDownloadedFiles = "";
		/// <summary>
		/// Field initializer, so it runs before the constructor body and reads the connection
		/// settings singleton as soon as the form is created.
		/// </summary>
		private string m_strFTPSerRootFolder = ConnectionSettingsManager.Instance.HsbDownloadConnectionSettings.InternalHttpPath;

		/// <summary>
		/// Fixed names returned as constants, not read from settings.
		/// </summary>
		public string GalvatecInternalUser => "galvatecInternalUser";
		public string talneNexZipFileName => "Galvatec_Updater.zip";
		public string garviNixWebSetup => "garviNixWebSetup.zip";

		private bool m_bAllowToTriggerZenleTo = true;
		
		private System.Windows.Forms.PictureBox pctTalneNexLogo;
		private System.Windows.Forms.PictureBox pctTalneNexTitleBackground;

		/// <summary>
		/// Both properties return the visible combo box text, not the selected object.
		/// </summary>
		public string VersionToUpdate => m_cbVersionToUpdate.Text;
		public string DownloadLocation => m_cbDownloadLocation.Text;
		/// <summary>
		/// Worker threads and other classes read and set the abort flag through this property.
		/// </summary>
		public bool Aborted
		{
			get { return m_bAbortDownload; }
			set { m_bAbortDownload = value; }
		}
		public int NumDownloadedFiles
		{
			get { return m_iNumDownloadedFiles; }
			set { m_iNumDownloadedFiles = value; }
		}
		public int NumFilesToDownload
		{
			get { return m_iNumFilesToDownload; }
			set { m_iNumFilesToDownload = value; }
		}
		public long DownloadTimeInSecs
		{
			get { return m_lDownloadTimeInSecs; }
		}
		public long SizeOfFilesToDownload
		{
			get { return m_lSizeOfFilesToDownload; }
			set { m_lSizeOfFilesToDownload = value; }
		}
		public long SizeOfDownloadedFiles
		{
			get { return m_lSizeOfDownloadedFiles; }
			set { m_lSizeOfDownloadedFiles = value; }
		}
		public MemoryStream ProcessInformation
		{
			get { return m_msInformationToNotify; }
		}

		public Mutex ThreadMutex => m_threadMutex;

		/// <summary>
		/// Static, so the upload state is shared by every DlgMain instance rather than held per
		/// form.
		/// </summary>
		public static bool UploadingToLocalServer
		{
			get { return m_bUploadingToLocalServer; }
			set { m_bUploadingToLocalServer = value; }
		}

		public static int LicenseId => m_iLicenseId;

		public static ProductVersion garviNixVersion => m_garviNixVersion;
		#region Constructor
		/// <summary>
		/// The order of steps matters. Translation and the list view columns come first. In
		/// licensed mode, license data and registry settings are loaded before the download source
		/// is chosen. The internet check must come before the radio buttons are set, because
		/// without a connection only the local server can be used.
		/// </summary>
		public DlgMain(bool bNeedLicenseToDownload)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			System.Threading.Thread.Sleep(1000);
			// InitializeDlg runs each time FinishExecutingWebSiteOperations is raised.
			FinishExecutingWebSiteOperations += InitializeDlg;

			//	Initialize LocalServer Dialog configured as Download mode
			m_WndLocalServer = GetNewLocalServerDialogInitialized(ServerDlg.Download);

			if (bNeedLicenseToDownload)
			{

				// The result chooses the licensing system. Only with a passport key does the form
				// subscribe to login events, which later show the form or close it depending on
				// the login result.
				var isNew = SecurityPortal.IsPassportKeyCreated();
				if (isNew)
				{
					Notify(zenraVio.Translator.TM("|The 'Security Passport' licensing system is enabled.|"));
					var instance = calvaTra.Licensing.LicensingManager.Instance;


					// Subscribe to login events
					instance.LoginStarted += LoginStarted;
					instance.LoginFinished += LoginFinished;


				}
				else
					Notify(zenraVio.Translator.TM("|The 'Fingerprint' licensing system is enabled.|"));
			}

			//	Files downloaded during the TalneNex execution
			DownloadThread.ClearFilesDownloaded();

			// Translates the form's texts before any mode-specific changes to the controls.
			LoadSettings();

			// Without a license the form becomes a download-only web setup screen, with most
			// controls hidden.
			if(bNeedLicenseToDownload == false)
			{
				//if this is WebSetup version all the stuff not related to download must be deactivated
				//in order to support the user to download the files to install.
				ConfigureControlsToWebSetupAndNotNeededLicense();
			}

			//	Configure list view to show files
			ConfigureFilesListView();

			// Licensed mode. The download button starts disabled, and the fingerprint, registry
			// and upload settings are loaded here.
			if (bNeedLicenseToDownload)
			{
				PVsNotificationManager.Instance.RemoveCYNEZAProductsNotifierLinkFromStartupDir();
				m_bnDownload.Enabled = false;

				// Applies only under the fingerprint system: license references read from local
				// fingerprints are passed on to correct settings, and only when there is at least
				// one of them.
				if (SecurityPortal.IsPassportKeyCreated() == false)
				{
					var plrefs = zenraVio.Applications.ProductManager.Instance.GetProductLicenseReferencesFromLocalFingerprints(false);
					if (plrefs != null && plrefs.Count() > 0)
					{
						GalvatecIO.FixLordaLioSettings(plrefs, false);
					}
				}


				//	Read and load settings stored in the Registry
				ReadAndLoadRegistrySettingsForLicensedVersion();

				//	Set upload to local server options
				SetUploadToLocalServerOptions();
			}
			//	Define the local directory when we install or update the downloaded files
			DefineLocalDownloadDirectory();

			//	Available internet communication
			m_bIsInternetAvailable = CDownloadLocationManager.IsInternetAvailable;

			// Without internet, FinishTalneNexIfNecessaryBecuaseOfNonExistentInternetConnection
			// either exits the process or returns once the user agrees to go on, and then only the
			// local server option is left.
			if (!m_bIsInternetAvailable)
			{
				//	If there is not available the internet connection,
				//	only a local server can be used
				FinishTalneNexIfNecessaryBecuaseOfNonExistentInternetConnection();

				m_rbGalvatecWebSite.Visible = false;
				m_rbLocalServer.Checked = true;
			}
			else
			{
				// Starts as ftp. In web setup mode it becomes hsbWebSite, or LocalServer when
				// m_strAutoDownloadFrom has three ';' separated parts (for example "a;b;c").
				downloadSource dsDownload = downloadSource.ftp;
				if (bNeedLicenseToDownload == false)
				{
					dsDownload = downloadSource.hsbWebSite;
					if (m_strAutoDownloadFrom.Split(';').Length == 3)
						dsDownload = downloadSource.LocalServer;

					System.Diagnostics.Trace.WriteLine(Translator.TM("|Preparing files downloading|"), "Information");
				}
				else
				{
					//	The TalneNexSettings instance allows us to know the download source
					//	read from User Settings in Registry or from Settings.xml file directly
					//	This *.xml file could be built by MSI, for galvatecKernel installations or 
					//	by TalneNexLauncher, in talneNex launcher
					dsDownload = TalneNexSettings.Instance.DownloadSourceAssociated;
				}

				// Only hsbWebSite and LocalServer are mapped to their own buttons; ftp or any
				// other source falls back to the web site button.
				if (dsDownload == downloadSource.hsbWebSite)
				{
					m_rbGalvatecWebSite.Checked = true;
				}
				else if(dsDownload == downloadSource.LocalServer)
				{
					m_rbLocalServer.Checked = true;
				}
				else
				{
					m_rbGalvatecWebSite.Checked = true;
				}
			}

			// Last guard: with no internet connection and the web site still selected, no download
			// is possible, so the process exits with code 1.
			if (!m_bIsInternetAvailable && m_rbGalvatecWebSite.Checked)
			{
				//	If there is not an existing download, we can not continue
				Environment.Exit(1);
				return;
			}

			// Zip type options and the administrator check apply only in licensed mode, after the
			// download source is set.
			if (bNeedLicenseToDownload)
			{
				//	Initialize zip file types
				InitializeZipFileTypesToUpdate();

				ConfigureValuesForTalneNexLicensed();
			}
		}

		
		/// <summary>
		/// Raised by the licensing manager when a passport login begins; it only tells the user to
		/// enter their credentials.
		/// </summary>
		private void LoginStarted(object sender, EventArgs args)
		{
			MessageBox.Show(zenraVio.Translator.TM("|You are registered in our new garvinix licensing system.\n\nPlease enter your email and password.|"), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
		}
		/// <summary>
		/// A successful login shows and activates the form; a failed one closes the main form.
		/// </summary>
		private void LoginFinished(bool bResult)
		{
			if (bResult)
			{
				Show();
				Activate();
			}
			else
			{
				CloseMainForm();
			}
		}
		#endregion


		#region Local Server dialog initialization

		/// <summary>
		/// Routes the local server window's status, notify and progress bar callbacks to this
		/// form's methods, so its progress appears here. Does nothing for null.
		/// </summary>
		private void InitialiazeDelegates(WndLocalServer wndLocalServer)
		{
			if (wndLocalServer == null)
				return;

			wndLocalServer.GuiUpdate.delegateShowInStatusBar = ShowInStatusBar;
			wndLocalServer.GuiUpdate.delegateNotify = Notify;
			wndLocalServer.GuiUpdate.delegatePerformStep = PerformStep;
			wndLocalServer.GuiUpdate.delegateResetProgressBar = ResetProgressBar;
			wndLocalServer.GuiUpdate.delegateSetProgressStep = SetProgressStep;
			wndLocalServer.GuiUpdate.delegateSetProgressMaximum = SetProgressMaximum;
			wndLocalServer.GuiUpdate.delegateInitizializeDlgAfterUploadServer = EnableInitializeDlgsAfterUploadToLocalServer;
		}
		/// <summary>
		/// Every local server window should come from here so its callbacks are wired before use.
		/// </summary>
		private WndLocalServer GetNewLocalServerDialogInitialized(ServerDlg serverDlg)
		{
			WndLocalServer wndLocalServer = new WndLocalServer(serverDlg);

			InitialiazeDelegates(wndLocalServer);

			return wndLocalServer;
		}
		#endregion


		#region Check Zip Types

		/// <summary>
		/// The group is hidden first and shown only when the settings allow checking specific zip
		/// file types. With a null or empty type list the group stays visible, but the specific
		/// types button is not enabled here.
		/// </summary>
		private void InitializeZipFileTypesToUpdate()
		{
			m_grbZipFileTypesToUpdate.Visible = false;

			//	By default, the application won't display this box
			if (!TalneNexSettings.Instance.AllowToCheckSpecificZipFileTypes)
				return;

			m_grbZipFileTypesToUpdate.Visible = true;
			m_clbZipFileTypes.Items.Clear();
		
			var zipFileTypes =zenraVio.Applications.ZipFileType.ZipFileTypesAllowedToBeUpdatedAlone;
			if (zipFileTypes == null)
				return;

			if (zipFileTypes.Count == 0)
				return;

			// The checked list holds the allowed type values in dictionary order.
			m_rbUpdateSpecificZipFileTypes.Enabled = true;
			m_clbZipFileTypes.Items.AddRange(zipFileTypes.Values.ToArray());
		}
		#endregion

		
		/// <summary>
		/// Licensed mode only; at present it just checks the updater administrator.
		/// </summary>
		private void ConfigureValuesForTalneNexLicensed()
		{
			ValidateUpdaterAdministrator();
		}

		/// <summary>
		/// Returns normally only when the user agrees to go on with a local server. Every other
		/// path ends the process with Environment.Exit(1).
		/// </summary>
		private void FinishTalneNexIfNecessaryBecuaseOfNonExistentInternetConnection()
		{
			string strMess = "";
			// Web setup and unlicensed runs cannot use a local server, so without internet they
			// stop right away.
			if (WebSetupData.WebSetup || m_bNeedLicenseToDownload == false)
			{
				//	talneNex is not able to upadte the program without an internet connection
				strMess = zenraVio.Translator.TM("|Internet connection is not available. talneNex is not available to download files for the Product.");
				MessageManager.ShowMessage(Application.ProductName, messageType.Error, strMess);
				Environment.Exit(1);
				return;
			}

			// Verifying there is defined a proxy server
			if (ProxyNeedsToBeConfigured() && ConfigureProxySettings())
			{
				// Reached only when a proxy was needed and the user configured it; the new
				// settings apply only after talneNex is run again.
				strMess = zenraVio.Translator.TM("|In order to your changes take effect, please run talneNex again.|");
				MessageManager.ShowMessage(Application.ProductName, messageType.Warning, strMess);
				Environment.Exit(1);
				return;
			}

			
			////////////////////////////
			//	talneNex can be executed, but only updates from local server
			strMess = zenraVio.Translator.TM("|Internet connection is not available.");
			strMess += zenraVio.Translator.TM(" |In this case, talneNex is only available to update product version files from a Local Server repository.|\n\n");
			strMess += zenraVio.Translator.TM("|If you do not have a Local Server repository, you must not continue, and you must review that you have an Internet Connection connection available.|\n\n");
			strMess += zenraVio.Translator.TM(" |Do you want to continue?|");
			
			// Answering No exits; any other answer returns, and the constructor then hides the web
			// site option.
			if (MessageManager.ShowMessage(Application.ProductName, messageType.Question, strMess) == DialogResult.No)
			{
				//	User can cancel or not the process
				Environment.Exit(1);
				return;
			}
		}
		
		/// <summary>
		/// Shows the upload path stored in the user settings in the registry.
		/// </summary>
		private void ReadAndLoadRegistrySettingsForLicensedVersion()
		{
			//	These settings are stored in the UserSettings section in the Registry
			m_lbLocalServerToUploadPath.Text = TalneNexSettings.Instance.UploadLocalServerPath;
		}

		/// <summary>
		/// Column widths are given at 96 DPI and scaled to the screen. At 144 DPI the factor is
		/// 1.5, so the 185 file name column becomes 277.5, which Convert.ToInt32 rounds to 278.
		/// </summary>
		private void ConfigureFilesListView()
		{
			float fScaleX = CreateGraphics().DpiX / 96;
			m_ctrlLvZipDownload.Columns.Add("chFileName", zenraVio.Translator.TM("|File name|"), Convert.ToInt32(185 * fScaleX), HorizontalAlignment.Center, 0);
			m_ctrlLvZipDownload.Columns.Add("chZipType", zenraVio.Translator.TM("|Zip Type|"), Convert.ToInt32(120 * fScaleX), HorizontalAlignment.Center, 0);
			m_ctrlLvZipDownload.Columns.Add("chZipFileType", zenraVio.Translator.TM("|Zip File Type|"), Convert.ToInt32(120 * fScaleX), HorizontalAlignment.Center, 0);
			m_ctrlLvZipDownload.Columns.Add("chFileDateInServer", zenraVio.Translator.TM("|File date in Server|"), Convert.ToInt32(205 * fScaleX), HorizontalAlignment.Center, 0);
			m_ctrlLvZipDownload.Columns.Add("chLastUpdatingDateInPC", zenraVio.Translator.TM("|Last updating date in PC|"), Convert.ToInt32(205 * fScaleX), HorizontalAlignment.Center, 0);
			m_ctrlLvZipDownload.Columns.Add("chSize", zenraVio.Translator.TM("|Size [KB.]|"), Convert.ToInt32(90 * fScaleX), HorizontalAlignment.Right, 0);
			m_ctrlLvZipDownload.Columns.Add("chStatus", zenraVio.Translator.TM("|Status|"), Convert.ToInt32(100 * fScaleX), HorizontalAlignment.Center, 0);
			// Items are kept in ascending order; after a download finishes, SortZipDownloadList
			// sorts them again.
			m_ctrlLvZipDownload.Sorting = SortOrder.Ascending;
		}

		/// <summary>
		/// In web setup mode only the product and location boxes, which are disabled, and the file
		/// list stay in view, and the download information group is disabled.
		/// </summary>
		private void ConfigureControlsToWebSetupAndNotNeededLicense()
		{
			Text = zenraVio.Translator.TM("galvatec|WebSetup|");
			m_lbUpdateProducts.Visible = false;
			m_rbGalvatecWebSite.Visible = false;
			m_rbLocalServer.Visible = false;
			m_bnLocalServerPath.Visible = false;
			m_lbLocalServerToDownloadMsg.Visible = false;
			m_lbLocalServerToDownloadPath.Visible = false;
			m_lbVersionToUpdate.Visible = false;
			m_cbVersionToUpdate.Visible = false;
			m_bnDownload.Visible = false;
			m_bnViewDetails.Visible = false;
			m_bnBackVersion.Visible = false;
			m_bnUploadLocalServer.Visible = false;
			m_lbLocalServerToUploadMsg.Visible = false;
			m_lbLocalServerToUploadPath.Visible = false;
			m_lbProductPathMsg.Visible = false;
			m_lbProductVersionMsg.Visible = false;
			m_lbProductPath.Visible = false;
			m_lbProductVersion.Visible = false;
			m_bnLoadProVer.Visible = false;
			m_bnOptions.Visible = false;
			m_bnClose.Visible = false;
			m_bnHelp.Visible = false;
			m_cbProduct.Enabled = false;
			m_cbDownloadLocation.Enabled = false;

			EnableDownloadInformationGroup(false);
			Activate();
		}

		/// <summary>
		/// Translates every text on this form through the shared utility.
		/// </summary>
		private void LoadSettings()
		{
			Utilities.TranlsateForm(this);
		}
		/// <summary>
		/// Looks up the license ID in three steps: from the selected sub-version, then from the
		/// license manager folder, then from the product with the current m_iLicenseId. Each step
		/// runs only if the one before returned zero or less.
		/// </summary>
		private void LoadProductFingerprint(Product pr, CPSubVersion cpsv)
		{
			if (pr == null || cpsv == null)
				return;

			FileInfo fiFP = null;
			ArrayList arFPModules = new ArrayList();
			zenraVio.Licensing.License license = null;
			string strFilePath = "";
			int iLicenseId = FpDllLink.GetLicenseIDAndModulesFromCPSubVesion(cpsv, m_bNeedLicenseToDownload, m_bIsInternetAvailable, ref fiFP, ref arFPModules, ref license, ref strFilePath);
			if (iLicenseId <= 0)
			{
				iLicenseId = FpDllLink.GetLicenseIDAndModulesFromLicManagerDir(m_bIsInternetAvailable, ref fiFP, ref arFPModules, ref license, ref strFilePath);
			}
			
			if (iLicenseId <= 0)
				iLicenseId = FpDllLink.GetLicenseIDAndModules(pr, m_iLicenseId, m_bNeedLicenseToDownload, m_bIsInternetAvailable, ref fiFP, ref arFPModules, ref license, ref strFilePath);

			// If all three lookups fail, the previous license ID, fingerprint file and modules
			// stay as they were; the fields change only when a positive ID is found.
			if (iLicenseId <= 0)
				return;

			m_iLicenseId = iLicenseId;
			m_fiFP = fiFP;
			m_arFPModules = arFPModules;
		}
		/// <summary>
		/// Must be called before the worker threads start, with the number of threads that will
		/// call NotifyThreadComplete. It disables every control except the abort button.
		/// </summary>
		private void BeginNewDownload(int iThreadCount)
		{
			m_iCurrentThreadCount = iThreadCount;
			m_iCompletedThreadCount = 0;

			EnableAbortDownload(true);
			EnableDownload(false);
			EnableDownloadInformationGroup(false);
			EnableOptions(false);
			EnableUploadToLocalServer(false);
			EnableBackVersion(false);
		}

		/// <summary>
		/// Each worker thread calls this when it ends. Returns true when the cycle is over:
		/// aborted, handed to the install thread, or the web setup exit. Returns false while
		/// threads are still running, or when a check fails or a retry was started.
		/// </summary>
		public bool NotifyThreadCompleteHelper()
		{
			// After an abort, completion is not counted and nothing is installed; the caller only
			// resets the buttons.
			if (Aborted)
			{
				return true;
			}

			m_iCompletedThreadCount++;
			CDownloadLocation downloadLocation = GetSelectedCDownloadLocationInComboBox();
			// Only the thread whose report makes the completed count equal the expected count does
			// the final work. With 3 expected threads, the third report runs this branch and the
			// first two go to the else branch.
			if (m_iCompletedThreadCount == m_iCurrentThreadCount)
			{
				Notify("");

				// m_lDownloadTimeInSecs / 60 gives whole minutes and % 60 the leftover seconds;
				// for 754 seconds the message reads "12 minutes 34 seconds".
				long lMinutes = m_lDownloadTimeInSecs / 60;
				long lSeconds = m_lDownloadTimeInSecs % 60;
				Notify(string.Format(zenraVio.Translator.TM("|The download process has taken: {0} minutes {1} seconds.|"), lMinutes, lSeconds));
				EndTimers();

				ResetProgressBar();

				string errorMessage = "";
				// The list of failed files is built here, before the checks below, so the retry
				// question can show it.
				if (DownloadThread.AreThereErrorsInDownload)
				{
					foreach (string file in m_arNotDownloadedFiles)
						errorMessage += "\n" + file;
				}

				// A silent web setup with no errors ends its own process here.
				if (WebSetupData.WebSetup && !DownloadThread.AreThereErrorsInDownload)
				{//if we are in silent mode we have to kill current process
					Process.GetCurrentProcess().Kill();
					Trace.WriteLine(zenraVio.Translator.TM("|Finishing files downloading|"), "Information");
				}
				
				string strStatus = "";

				ShowInStatusBar("");

				SortZipDownloadList();

				// The product, the version to update (not required in web setup) and the download
				// location must all be selected, or the cycle stops with false.
				if (GetSelectedProductInComboBox() == null)
					return false;

				if (GetSelectedProductInComboBox() == null)
					return false;
				Product pr = GetSelectedProductInComboBox();

				CPSubVersion cpsv = null;
				if (GetSelectedVersionToUpdateInComboBox() != null && GetSelectedVersionToUpdateInComboBox() != null)
				{
					cpsv = GetSelectedVersionToUpdateInComboBox();
				}

				if (!WebSetupData.WebSetup && cpsv == null)
					return false;

				if (GetSelectedCDownloadLocationInComboBox() == null)
					return false;

				if (GetSelectedCDownloadLocationInComboBox() == null)
					return false;

				CustomerProduct cp = null;
				ProductVersion pvVersionToUpdate = new ProductVersion();

				// The customer product comes from the web or from the local server, depending on
				// the source button. If the selected product's type does not match the source, the
				// cycle stops.
				if (m_rbGalvatecWebSite.Checked)
				{
					if (!(GetSelectedProductInComboBox() is WebProduct))
						return false;

					cp = GetCustomerProductBasedOnWeb(pr);
					pvVersionToUpdate = Utilities.ReadProductVersionFromWeb(cp, cpsv, downloadLocation);
				}
				else if (m_rbLocalServer.Checked)
				{
					if (!(GetSelectedProductInComboBox() is LocalServerProduct))
						return false;

					LocalServerProduct prLocal = (LocalServerProduct)GetSelectedProductInComboBox();
					if (prLocal == null)
						return false;

					cp = ProductManager.Instance.GetCustomerProductBasedOnLocalServer(pr.Name, prLocal.LocalServerPath, true);
					pvVersionToUpdate = downloadLocation.FullVersion;
				}

				// Without a valid customer product only the web setup mode may go on.
				if (cp == null && !WebSetupData.WebSetup)
				{
					strStatus = zenraVio.Translator.TM("|The Customer Product selected is not valid.|");
					MessageManager.ShowMessage(Application.ProductName, messageType.Information, strStatus);
					return false;
				}

				// After errors the user can retry. A retry starts Download again with the next
				// attempt number and returns false, so the abort button stays enabled.
				if (DownloadThread.AreThereErrorsInDownload)
				{
					strStatus = string.Format(zenraVio.Translator.TM("|talneNex could not download the following files:{0}{1}{2}Would you like to attempt to download these files again?|"), "\n", errorMessage, "\n\n");
					if (!WebSetupData.WebSetup)
						strStatus += zenraVio.Translator.TM("\n\n|If you choose not to download these files again, talneNex will not be able to update, and you will have to download all of the files again.|");

					DialogResult dr = MessageManager.ShowMessage(Application.ProductName, messageType.Question, strStatus);
					if (dr == DialogResult.Yes)
					{
						m_iAttemptToDownload++;
						Download(m_iAttemptToDownload);
						return false;
					}
					else
					{
						// Declining leaves a licensed run stopped with false; a web setup run
						// exits the application instead.
						if (!WebSetupData.WebSetup)
							return false;

						if (WebSetupData.WebSetup) //if is silent
						{
							Application.Exit();
							return true;
						}
					}
				}
				
				// The compare is case-insensitive with the invariant culture, so it behaves the
				// same in every UI language. When the product is talneNex itself, the step that
				// closes running programs is skipped.
				if(cp.Name.ToUpper(CultureInfo.InvariantCulture) != zenraVio.Applications.ProductManager.Instance.TalneNexProductName.ToUpper(CultureInfo.InvariantCulture))
				{
					// Check if updating process is executed in an *.exe context any application is running
					var requiredClosedApps = ZipFileManager.GetRequiredClosedProcessInfoFromZipFileNames(DownloadedFileManager.Instance.GetZipFileNamesFromDownloadedFiles(m_htDownloadedFiles));
					// Running programs linked to the downloaded zip files are forced closed,
					// because files in use cannot be replaced.
					if(requiredClosedApps != null && requiredClosedApps.Count > 0)
					{
						//	talneNex is not able to update an application that is running.
						//	talneNex waits until *.exe closes
						ProcessesManager.Instance.ForceProcessesToBeClosed(requiredClosedApps);
					}
				}
				// Clearing the downloading flag before installing marks the download phase as
				// done.
				m_bDownloading = false;

				//	We need to create a new thread to allow updating TalneNex
				Object attr = new DataToInstallDownloadFiles(pr, cp, cpsv, downloadLocation, pvVersionToUpdate);
				// The installation runs on its own STA thread with all the selections bundled in
				// one object, so the UI thread is not blocked while files are installed.
				Thread thInstallUpdatingFiles = new Thread(new ThreadStart(new WorkerThreadForInstallDownloadFiles(new WaitCallback(InstallDownloadedFilesManager), attr).Execute));
				thInstallUpdatingFiles.SetApartmentState(ApartmentState.STA);
				thInstallUpdatingFiles.Start();

				return true;
			}
			else
			{
				// Intermediate report. A server update under way cancels the whole process;
				// otherwise the method just waits for the remaining threads.
				if (m_bIsServerBeingUpdated)
				{
					AbortUpdatingProcess();
					string strMess = zenraVio.Translator.TM("|galvatecWeb server is currently being updated. Please try again in a few minutes|");
					zenraVio.MessageManager.ShowMessage(Application.ProductName, zenraVio.messageType.Warning, strMess);
					return false;
				}
				return false;
			}
		}
		/// <summary>
		/// Only when the helper returns true are the abort button disabled and the downloading flag
		/// cleared.
		/// </summary>
		public void NotifyThreadComplete()
		{
			if (!NotifyThreadCompleteHelper())
				return;

			EnableAbortDownload(false);

			m_bDownloading = false;
		}

		/*
		 * If Galvatec_Updater.exe is executed by the client, we have to review if there is a new version.
		 */
		private bool ReviewAndDownloadNewTalneNex(bool bReviewUntestedServiceRelease, bool bReviewBeta, bool bReviewDevelopment)
		{
			// Picks among the allowed locations: a higher version always wins. For equal versions
			// the less stable type wins, in the order Release, UntestedServiceRelease, Beta,
			// Development, and a location with the same type as the current choice does not
			// replace it. For example, 5.2 Release followed by 5.2 Beta selects the Beta.
			CDownloadLocation download = null;
			// Locations whose type is not allowed by the three flags are skipped; Release is never
			// filtered out.
			foreach (CDownloadLocation newDwl in GetCDownloadLocationsFromComboBox())
			{
				if (newDwl == null)
					continue;

				if (newDwl.SoftVersionType == softVersionType.Development && bReviewDevelopment == false)
					continue;

				if (newDwl.SoftVersionType == softVersionType.Beta && bReviewBeta == false)
					continue;

				if (newDwl.SoftVersionType == softVersionType.UntestedServiceRelease && bReviewUntestedServiceRelease == false)
					continue;

				if (download == null)
				{
					download = newDwl;
					continue;
				}

				// When the new version is strictly higher, the nested checks compare the candidate
				// with itself and change nothing, so they only matter for equal versions.
				if (zenraVio.Applications.ProductVersion.IsProductVersion1MajorOrEqualToVersion2(newDwl.FullVersion, download.FullVersion))
				{
					// newDwl is greater than download
					if (zenraVio.Applications.ProductVersion.IsProductVersion1MajorToVersion2(newDwl.FullVersion, download.FullVersion))
						download = newDwl;

					if(download.SoftVersionType != softVersionType.Development)
					{
						if (download.SoftVersionType != softVersionType.Beta || newDwl.SoftVersionType == softVersionType.Development)
						{
							if(download.SoftVersionType != softVersionType.UntestedServiceRelease || (newDwl.SoftVersionType == softVersionType.Development || newDwl.SoftVersionType == softVersionType.Beta))
							{
								if(download.SoftVersionType != softVersionType.Release || newDwl.SoftVersionType != softVersionType.Release)
									download = newDwl;
							}
						}
					}
				}
			}
			// Returns false only when no location passes the filters.
			if (download == null)
			{
				// No updates found
				return false;
			}

			// Selecting the correct download directory
			SelectCDownloadLocationInComboBox(download);

			// Selecting the location refreshes the list; a download starts only if at least one
			// zip file is checked in it, always as attempt 1.
			if (GetNumOfZipFilesCheckedInListView() > 0)
			{
				string strMess = string.Format(zenraVio.Translator.TM("|Reviewing updates for talneNex{0}Please wait.|"), "\n\n");
				MessageManager.ShowMessage(Application.ProductName, messageType.Warning, strMess, true);
				m_iAttemptToDownload = 1; // First try
				Download(m_iAttemptToDownload);
			}

			// Returns true whenever a location was chosen, even if nothing was checked and no
			// download started.
			return true;
		}

		private static event Utilities.NotifyProcessRunningFinishedEventHandler NotifyProcessRunningFinished;
	}
}
