/*
 * Starts the updater and runs its main window, which chooses a product, a version and a download
 * source, lists the zip files to fetch, downloads or copies them, and can restore a backed-up
 * version. RunApp reads the command line and either shows the window through RunMainDialog or runs
 * an automatic update with no window. Choices cascade through the handlers: a product fills the
 * versions, a version fills the download locations, and a location calls LoadProductInformation,
 * which fills the zip list. Download starts timers that feed the time-left estimate, and EndTimers
 * stops them on abort, on retry and on close. Static fields hold the run mode (license need,
 * auto-download text, parsed arguments), which the static start code and the instance handlers
 * both read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using evmeDex;
using talneNex.Automation;
using talneNex.LocalServer;
using zenraVio;
using zenraVio.Applications;
using zenraVio.DataBase;
using zenraVio.Hardware;
using zenraVio.Packing;
using zenraVio.Updating;

namespace talneNex
{
	/// <summary>
	/// Start of the program (RunApp), the handlers that the Designer wires and the window state
	/// that the other DlgMain partials share.
	/// </summary>
	public partial class DlgMain : Form
	{
		#region Fields

		/// <summary>
		/// Assigned on the thread that RunMainDialog starts, once the window's constructor has
		/// finished.
		/// </summary>
		private static DlgMain m_DlgMain = null;
		private static FrmProcessRunning m_FrmProcessRunning = null;
		/// <summary>
		/// Null when no arguments were parsed. LoadProductInformation reads its download flags only
		/// when it is set and no license is needed.
		/// </summary>
		private static AppArguments m_AppArguments = null;
		/// <summary>
		/// Stays -1 until a license id is stored; licensed runs pass it to
		/// Utilities.GetCustomerZipFiles when listing files.
		/// </summary>
		private static int m_iLicenseId = -1;
		private static bool m_bUploadingToLocalServer = false;
		private static ProductVersion m_garviNixVersion = null;
		/// <summary>
		/// Empty means no automatic download. When not empty it holds "product;location", and
		/// InitializeDlg calls AutoDownload in place of the updater's self-update check.
		/// </summary>
		private static string m_strAutoDownloadFrom = "";
		/// <summary>
		/// True for the user's own run. It decides whether files are limited to m_htAllowedZips,
		/// whether installed versions are listed, whether the updater updates itself, and whether
		/// zenleTo is triggered on close.
		/// </summary>
		private static bool m_bNeedLicenseToDownload = true;
		private static bool m_bRevPreviousUpdatingInformationToDownloadFiles = true;

		private Mutex m_threadMutex = new Mutex();

		#endregion

		#region Start

		/// <summary>
		/// Chooses the run mode from the command line: no arguments open the window; /runMod:1 opens
		/// the window for the web setup (download only, into /downLocPath); /runMod:2 updates the
		/// product automatically, with /autUpd:+ updating the updater itself first.
		/// </summary>
		private static async Task<int> RunApp(string[] arStrArgs)
		{
			// Set up before anything below can show text through Translator.TM.
			Utilities.InitializeTranslationMechanism();
			// The local database (DataBase\GALVATECUserFP.db3 beside the exe, or below the Updater2 folder).
			GalvatecUserFPDBManager.Instance.GalvatecUserFPSQLiteDBFilePath = Utilities.GalvatecUserFPSQLiteDBFilePath;
			// Registered before the mode is chosen, so the handler runs whether the window path or
			// the automatic path ends the process.
			AppDomain.CurrentDomain.ProcessExit += CurrentDomain_ProcessExit;

			AppArguments appArguments = GetAppArguments();
			m_AppArguments = appArguments;

			// Environment.GetCommandLineArgs always puts the executable path at index 0. "app.exe
			// /x" gives a Length of 2 and returns WrongParameters, while "app.exe" alone gives 1
			// and opens the window.
			if (appArguments == null)
			{
				// Command-line words that the parser refused are wrong parameters; none at all
				// opens the window.
				if (Environment.GetCommandLineArgs().Length > 1)
					return (int)talneNexResult.WrongParameters;

				// A run without arguments is the interactive, licensed mode.
				m_bNeedLicenseToDownload = true;
				RunMainDialog();
				return (int)talneNexResult.None;
			}

			// These flags are copied into statics before the switch because the window reads them
			// later, on another thread.
			m_bRevPreviousUpdatingInformationToDownloadFiles = appArguments.reviewPreviousUpdatingInformationToDownloadFiles;
			m_bNeedLicenseToDownload = appArguments.checkLicense;

			switch (appArguments.RunModeAssociated)
			{
				case RunMode.ByWebSetup:
					// WebSetupData is filled before the window is built, because the product
					// handler uses DownloadTo as the install path of its one version.
					WebSetupData.WebSetup = true;
					WebSetupData.DownloadTo = appArguments.downloadLocalPath;
					// A missing value becomes "", so the IsNullOrEmpty test in InitializeDlg skips
					// AutoDownload.
					m_strAutoDownloadFrom = appArguments.autoDownloadFromInfo ?? "";
					RunMainDialog();
					// RunMainDialog returns only when the window thread ends, so the error flag
					// read here covers the whole download.
					return DownloadThread.AreThereErrorsInDownload ? (int)talneNexResult.DownloadFilesFail : (int)talneNexResult.None;

				case RunMode.ByExternalApp:
					// Only callers that asked for this check are refused while another instance
					// runs.
					if (appArguments.startOnlyIfUpdaterIsNotRunning && Utilities.IsTalneNexAlreadyRunning())
						return (int)talneNexResult.ProductVersionIsBeingUpdated;

					// With autoUpdate set, the updater updates itself before the product.
					if (appArguments.autoUpdate)
						return await LaunchAutoRunningFromCommandLineWithAutoUpdating(appArguments);

					// The talneNexResult from the manager becomes the process exit code.
					return (int)await AutomaticUpdatesManager.Instance.UpdateProductManager(appArguments);

				default:
					return (int)talneNexResult.WrongParameters;
			}
		}

		/// <summary>
		/// Shows the "getting information" box while another STA thread builds the window; that
		/// thread then closes the box and runs the window's message loop.
		/// </summary>
		private static void RunMainDialog()
		{
			// Windows Forms controls need a single-threaded apartment, so the window is built and
			// run on a new STA thread. m_DlgMain is assigned before the "finished" signal goes
			// out.
			Thread thread = new Thread(() =>
			{
				m_DlgMain = new DlgMain(m_bNeedLicenseToDownload);
				TriggerGettingWebInfoFinished();
			});
			thread.SetApartmentState(ApartmentState.STA);
			thread.Start();

			ShowGettingWebInfo();
			// Join blocks until the window thread ends, which is what makes RunApp wait for the
			// whole window session.
			thread.Join();
		}

		#endregion

		#region Initialization

		/// <summary>
		/// Fills the product list from one of three sources: the local server, the web site's full
		/// catalog (web setup or unlicensed runs), or only the products with updates (licensed web
		/// runs). It then either starts the automatic download or checks for a newer updater.
		/// </summary>
		private void InitializeDlg()
		{
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				if (m_rbLocalServer.Checked)
				{
					AddUpdatedProductsBasedOnLocalServer(m_strLocalServerPath);
				}
				else if (WebSetupData.WebSetup || !m_bNeedLicenseToDownload)
				{
					AddAllProductsBasedOnHsbWebSite();
				}
				else
				{
					// Blocks on the task's Result, so the list is full before the auto-download
					// and self-update steps run.
					AddUpdatedProductsBasedOnWebSite(GetUpdatedProductsBasedOnWebSite().Result);
				}

				if (!string.IsNullOrEmpty(m_strAutoDownloadFrom))
				{
					AutoDownload();
					// Returning here skips the updater's self-update, so an automatic download
					// never replaces the updater.
					return;
				}

				// The user's own run first looks for a newer updater.
				if (m_bNeedLicenseToDownload)
				{
					// The updater's own update comes from the same source as the products. On the
					// web it is found by TalneNexProductName among GetWebProducts(true).
					if (m_rbLocalServer.Checked)
						AutoUpdateFromLocalServer(m_strLocalServerPath);
					else
						AutoUpdateFromGalvatecWebSite(ProductManager.Instance.GetWebProducts(true)[ProductManager.Instance.TalneNexProductName] as WebProduct);
				}
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// Web setup: "product;download location" (web site) or "product;download location;local
		/// server path" selects what to download, checks every listed file and starts the download.
		/// </summary>
		private void AutoDownload()
		{
			// Example: "ProdA;Loc2" splits into ["ProdA","Loc2"], and both names are matched
			// ignoring case. With only "ProdA", no location is chosen here and the current one
			// stays. A third part, if present, is not read.
			string[] arParts = m_strAutoDownloadFrom.Split(';');

			m_prToAutoDownload = GetProductsFromComboBox().Cast<Product>().FirstOrDefault(p => p != null &&
				string.Compare(p.Name, arParts[0], true) == 0);

			// Stops without downloading when the product is not listed or cannot be selected.
			if (m_prToAutoDownload == null || !SelectProductInComboBox(m_prToAutoDownload))
				return;

			if (arParts.Length > 1)
			{
				m_dlToAutoDownload = GetCDownloadLocationsFromComboBox().Cast<CDownloadLocation>().FirstOrDefault(dl => dl != null &&
					string.Compare(dl.Name, arParts[1], true) == 0);

				if (m_dlToAutoDownload != null)
					SelectCDownloadLocationInComboBox(m_dlToAutoDownload);
			}

			// Every listed file is checked, whatever type filter is set.
			foreach (ListViewItem lvi in GetListViewItems(m_ctrlLvZipDownload))
				lvi.Checked = true;

			// The attempt counter starts at 1, as it does for a manual download.
			m_iAttemptToDownload = 1;
			Download(m_iAttemptToDownload);
		}

		private void InitializeProducts()
		{
			ClearProductItems();
			SetProductText(Translator.TM("|Select the product to update|..."));
		}

		/// <summary>
		/// Returns at once on a disposed form. When called off the UI thread it calls itself again
		/// through Invoke, so the label is only set on the UI thread. SetProductVersion works the
		/// same way.
		/// </summary>
		private void SetProductPath(string strPath)
		{
			if (IsDisposed) return;
			if (m_lbProductPath.InvokeRequired)
			{
				Invoke(new SetStringDelegate(SetProductPath), strPath);
				return;
			}
			m_lbProductPath.Text = strPath;
		}

		private void SetProductVersion(string strVersion)
		{
			if (IsDisposed) return;
			if (m_lbProductVersion.InvokeRequired)
			{
				Invoke(new SetStringDelegate(SetProductVersion), strVersion);
				return;
			}
			m_lbProductVersion.Text = strVersion;
		}

		private void SetUploadToLocalServerOptions()
		{
			m_lbLocalServerToUploadPath.Text = TalneNexSettings.Instance.UploadLocalServerPath;
			EnableUploadToLocalServerOptions(TalneNexSettings.Instance.IsUpdaterAdministrator);
		}

		/// <summary>
		/// Only an updater administrator sees the upload to a local server.
		/// </summary>
		private void EnableUploadToLocalServerOptions(bool bEnable)
		{
			if (IsDisposed) return;
			if (InvokeRequired)
			{
				Invoke(new SetBoolValueDelegate(EnableUploadToLocalServerOptions), bEnable);
				return;
			}
			m_bnUploadLocalServer.Visible = bEnable;
			m_lbLocalServerToUploadMsg.Visible = bEnable;
			m_lbLocalServerToUploadPath.Visible = bEnable;
		}

		/// <summary>
		/// Turns back on the controls that m_bnUploadLocalServer_Click turns off. It marshals to
		/// the UI thread when called from another thread.
		/// </summary>
		private void EnableInitializeDlgsAfterUploadToLocalServer()
		{
			if (IsDisposed) return;
			if (InvokeRequired)
			{
				Invoke(new VoidDelegate(EnableInitializeDlgsAfterUploadToLocalServer));
				return;
			}
			// The label is read again from the settings.
			m_lbLocalServerToUploadPath.Text = TalneNexSettings.Instance.UploadLocalServerPath;
			EnableUploadToLocalServer(true);
			EnableDownloadInformationGroup(true);
			EnableDownload(true);
			EnableOptions(true);
			EnableClose(true);
		}

		#endregion

		#region Product information

		private CustomerProduct GetCustomerProductBasedOnWeb(Product pr)
		{
			// A null product gives null, which callers treat as "not installed".
			if (pr == null)
				return null;

			return CustomerProduct.GetCustomerProduct(pr.Name);
		}

		/// <summary>
		/// Lists the files of the selected product, version and download location.
		/// </summary>
		private void LoadProductInformation()
		{
			// The list is cleared before the checks, so a failed choice leaves it empty with
			// Download off.
			ClearZipDownloadList();
			ResetProgressBar();

			Product pr = GetSelectedProductInComboBox();
			CPSubVersion cpsv = GetSelectedVersionToUpdateInComboBox();
			CDownloadLocation dl = GetSelectedCDownloadLocationInComboBox();

			// A product, a version and a location are all needed; if any is missing, Download is
			// turned off.
			if (pr == null || cpsv == null || dl == null)
			{
				EnableDownload(false);
				return;
			}

			Cursor.Current = Cursors.WaitCursor;
			try
			{
				// A licensed run with an empty m_htAllowedZips has nothing it may list, so
				// Download is turned off.
				if (pr is WebProduct wp)
				{
					// Licensed runs list only the zip files the license allows.
					if (m_bNeedLicenseToDownload && m_htAllowedZips.Count == 0)
					{
						EnableDownload(false);
						return;
					}

					// Example: a licensed run with allowed keys {"a.zip","b.zip"} uses those two
					// names, and an unlicensed run takes every zip of every module. Distinct is
					// needed below because ToDictionary throws when the same zip name appears in
					// two modules.
					IEnumerable<string> zipNames = m_bNeedLicenseToDownload
						? m_htAllowedZips.Keys.Cast<string>()
						: wp.Modules.Values.Cast<Module>().SelectMany(md => md.ZipFiles.Values.Cast<ZipFile>()).Select(zf => zf.Name);

					// The product's updater plug-in leaves out the zip files this machine does not need.
					Dictionary<string, ZipWebFile> dicZipWebFiles = zipNames.Distinct().ToDictionary(name => name, name => new ZipWebFile(new WebFile(null, name), null));
					// If the plug-in cannot be loaded or its filter returns false, nothing is
					// listed. Otherwise the dictionary keys that remain are the names to keep.
					if (!UpdaterPluginsManager.Instance.LoadUpdaterPlugin(wp.Name) ||
						!UpdaterPluginsManager.Instance.CurrentUpdaterPlugin.FilterZipWebFilesToUpdate(dicZipWebFiles).Result)
					{
						EnableDownload(false);
						return;
					}

					// The names that remain are joined with ';', for example "a.zip;b.zip".
					LoadZipFilesList(wp, cpsv, dl, string.Join(";", dicZipWebFiles.Keys));

					if (m_bNeedLicenseToDownload)
					{
						// Licensed runs insert the customer's zip files for m_iLicenseId, with
						// progress messages going to the status bar.
						InsertZipFiles(wp, cpsv, Utilities.GetCustomerZipFiles(wp, dl, m_iLicenseId, ShowInStatusBar).Cast<ZipFile>().ToList());
					}
					else if (m_AppArguments != null)
					{
						// Unlicensed runs with arguments add each optional group only when its
						// flag is set. Requirements follow the process bitness: x64 for a 64-bit
						// process, Win32 otherwise.
						if (m_AppArguments.downloadRequirements)
							InsertZipFiles(wp, cpsv, Utilities.GetRequirementZipFiles(wp, ProcessPlatform.Is64Bit() ? OSPlatform.x64 : OSPlatform.Win32));
						if (m_AppArguments.downloadImagesUsedByNorraNia)
							InsertZipFiles(wp, cpsv, Utilities.GetImageZipFiles(wp));
						if (m_AppArguments.downloadCustomizedDllsUsedByNorraNia)
							InsertZipFiles(wp, cpsv, Utilities.GetCustomizedSetupDllsZipFiles(wp));
					}
				}
				else if (pr is LocalServerProduct lsp)
				{
					// The local server keeps each version under SourcePath\<location name>, and a
					// zip may sit in any folder below it.
					string strVersionDir = lsp.SourcePath + "\\" + dl.Name;
					foreach (Module md in lsp.Modules.Values)
					{
						foreach (ZipFile zf in md.ZipFiles.Values)
						{
							FileInfo fi = FindLocalServerZipFile(strVersionDir, zf.Name);
							// A zip that is missing on the server is skipped without a message, so
							// the list shows only files that are present.
							if (fi == null)
								continue;

							// Date and size come from the server copy and overwrite the ZipFile's
							// own values. The size later feeds GetSizeOfFilesToDownload.
							zf.ModifiedDate = fi.LastWriteTime;
							zf.FileSizeInBytes = fi.Length;
							InsertZipFile(lsp, cpsv, zf);
						}
					}
				}

				SortZipDownloadList();
				// Download is turned on only when at least one file was listed.
				EnableDownload(GetNumOfZipFilesInListView() > 0);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// Returns null when the folder does not exist or nothing matches. With several files of
		/// the same name in different subfolders it takes the first one found, and
		/// Directory.GetFiles does not guarantee the order.
		/// </summary>
		private static FileInfo FindLocalServerZipFile(string strVersionDir, string strZipName)
		{
			if (!Directory.Exists(strVersionDir))
				return null;

			string strPath = Directory.GetFiles(strVersionDir, strZipName, SearchOption.AllDirectories).FirstOrDefault();
			return strPath == null ? null : new FileInfo(strPath);
		}

		/// <summary>
		/// Copies the checked files from the local server into the download folder, then finishes
		/// as a web download does (NotifyThreadComplete installs them).
		/// </summary>
		private void DownloadLocalServerProductInfo(LocalServerProduct lsp, CDownloadLocation dl, List<ZipFile> lstZipFiles)
		{
			// The counters are reset before the copy thread starts, because the thread updates
			// them as it goes.
			BeginNewDownload(1);
			m_iNumDownloadedFiles = 0;
			m_lSizeOfDownloadedFiles = 0;
			m_iNumFilesToDownload = lstZipFiles.Count;
			// The progress maximum is the total bytes of the checked files.
			SetProgressMaximum(GetSizeOfFilesToDownload());

			// The thread works on its own copy of the list, so changes to the caller's list do not
			// affect the loop.
			List<ZipFile> lstToCopy = new List<ZipFile>(lstZipFiles);
			Thread thread = new Thread(() =>
			{
				string strVersionDir = lsp.SourcePath + "\\" + dl.Name;
				foreach (ZipFile zf in lstToCopy)
				{
					// Aborted is only checked between files; a copy already in progress finishes.
					if (Aborted)
						break;

					FileInfo fi = FindLocalServerZipFile(strVersionDir, zf.Name);
					if (fi == null)
					{
						// A missing file sets the shared error flag, which a web-setup exit code
						// reports, and the loop goes on with the rest.
						DownloadThread.AreThereErrorsInDownload = true;
						NotifyFileNotDownloaded(zf.Name);
						continue;
					}

					// Files land in <download folder>\<ZipTypeAssociated>\<name>. Overwriting
					// below lets a later attempt replace an earlier copy.
					string strTargetDir = m_strZipFileLocationToDownloadedFiles + "\\" + zf.ZipTypeAssociated;
					Directory.CreateDirectory(strTargetDir);
					string strTarget = strTargetDir + "\\" + zf.Name;
					NotifyFileBeingDownloadingInListView(zf.Name);
					fi.CopyTo(strTarget, true);
					m_iNumDownloadedFiles++;
					m_lSizeOfDownloadedFiles += fi.Length;
					// The progress step is an int, so a file larger than int.MaxValue is clamped:
					// a 3 GB file steps by 2,147,483,647.
					SetProgressStep(Convert.ToInt32(Math.Min(fi.Length, int.MaxValue)));
					PerformStep();
					NotifyFileDownloaded(strTarget, m_iAttemptToDownload);
				}

				// Runs after an abort or errors too, so the download always finishes the same way.
				NotifyThreadComplete();
			});
			thread.SetApartmentState(ApartmentState.STA);
			thread.Start();
		}

		private long GetSizeOfFilesToDownload()
		{
			// Null items are skipped. The total is also kept in the field that
			// CalculateTimeToDownAllFilesLabel divides against.
			m_lSizeOfFilesToDownload = m_lstCheckedItems.Where(zf => zf != null).Sum(zf => zf.FileSizeInBytes);
			return m_lSizeOfFilesToDownload;
		}

		#endregion

		#region Download

		private void Download(int iAttemptToDownload)
		{
			// Clearing Aborted and ending the old timers first means a retry never leaves two
			// timers counting.
			Aborted = false;
			EndTimers();

			m_lDownloadTimeInSecs = 0;
			// Ticks once a second, starting one second in; the count is the elapsed time used for
			// the byte rate.
			m_DownloadTimerDelegate = state => m_lDownloadTimeInSecs++;
			m_DownloadTimer = new System.Threading.Timer(m_DownloadTimerDelegate, null, 1000, 1000);

			if (m_rbGalvatecWebSite.Checked)
			{
				CDownloadLocation dl = GetSelectedCDownloadLocationInComboBox();
				m_bIsServerBeingUpdated = false;
				// Web-site downloads check at once, and then every 60 seconds, whether the server
				// is being updated. The location is captured once, so changing the combo later
				// does not change what is polled.
				m_IsServerBeingUpdatedCheckTimerDelegate = state => m_bIsServerBeingUpdated = Utilities.IsServerBeingUpdated(dl, null);
				m_IsServerBeingUpdatedCheckTimer = new System.Threading.Timer(m_IsServerBeingUpdatedCheckTimerDelegate, null, 0, 60000);
			}

			StartDownload(iAttemptToDownload);
		}

		/// <summary>
		/// Shows the time left from the bytes read so far and the seconds the download has run.
		/// </summary>
		public void CalculateTimeToDownAllFilesLabel(long lFileCopiedSize)
		{
			// lFileCopiedSize is the part of the current file read so far, added to the files
			// already finished.
			long lDownloaded = m_lSizeOfDownloadedFiles + lFileCopiedSize;
			// Nothing is shown before the first byte or the first tick, which also avoids dividing
			// by zero.
			if (lDownloaded <= 0 || m_lDownloadTimeInSecs <= 0)
				return;

			double dBytesPerSec = (double)lDownloaded / m_lDownloadTimeInSecs;
			// Example: 10,000,000 of 50,000,000 bytes in 20 s gives 500,000 B/s, so 40,000,000
			// bytes left take 80 s, shown as "1 minutes 20 seconds". Max keeps the remaining bytes
			// at 0 when more than the total were read.
			long lSecsLeft = (long)(Math.Max(0, m_lSizeOfFilesToDownload - lDownloaded) / dBytesPerSec);

			SetTimeToDownAllFilesMsg(string.Format(Translator.TM("|Time left to download all files: {0} minutes {1} seconds|"),
				lSecsLeft / 60, lSecsLeft % 60));
		}

		private void EndTimers()
		{
			// Each timer is disposed and set to null, so EndTimers can run again safely, for
			// example on abort and then on close.
			if (m_DownloadTimer != null)
			{
				m_DownloadTimer.Dispose();
				m_DownloadTimer = null;
			}

			if (m_IsServerBeingUpdatedCheckTimer != null)
			{
				m_IsServerBeingUpdatedCheckTimer.Dispose();
				m_IsServerBeingUpdatedCheckTimer = null;
			}
		}

		private void AbortUpdatingProcess()
		{
			// Aborted stops the copy loop at its next file. The controls come back as before the
			// download, and upload only for administrators.
			Aborted = true;
			EndTimers();
			m_bDownloading = false;

			ResetProgressBar();
			SetTimeToDownAllFilesMsg("");
			ShowInStatusBar(Translator.TM("|Connection aborted|"));

			EnableAbortDownload(false);
			EnableDownload(true);
			EnableDownloadInformationGroup(true);
			EnableOptions(true);
			EnableBackVersion(true);
			EnableUploadToLocalServer(TalneNexSettings.Instance.IsUpdaterAdministrator);
		}

		#endregion

		#region Closing

		private void CloseDatabaseConnections()
		{
			GalvatecUserFPDBManager.Instance.CloseLocalDBConnection();
		}

		/// <summary>
		/// Marshals Close onto the UI thread and does nothing on a disposed form.
		/// </summary>
		private void CloseMainForm()
		{
			if (IsDisposed) return;
			if (InvokeRequired)
			{
				Invoke(new VoidDelegate(CloseMainForm));
				return;
			}
			Close();
		}

		#endregion

		#region Event handlers

		private void DlgMain_Load(object sender, EventArgs e)
		{
			// Set first: the source radio buttons call InitializeDlg only once the form is loaded.
			m_bIsLoaded = true;
			m_lbLocalServerToDownloadPath.Text = m_strLocalServerPath;

			// Both events are raised back to back here; either may have no subscribers.
			StartExecutingWebSiteOperations?.Invoke();
			FinishExecutingWebSiteOperations?.Invoke();
		}

		private void DlgMain_Closing(object sender, CancelEventArgs e)
		{
			string strResult = "";
			// When closing is not allowed, the reason comes back in strResult, and cancelling
			// keeps the window open.
			if (!IsSafeToCloseApplication(ref strResult))
			{
				MessageManager.ShowMessage(Application.ProductName, messageType.Warning, strResult);
				e.Cancel = true;
				return;
			}

			// Timers stop only after the close is confirmed.
			EndTimers();

			// Updates that need the product closed run in zenleTo once the updater ends.
			if (m_bAllowToTriggerZenleTo && m_bNeedLicenseToDownload && !WebSetupData.WebSetup)
				Utilities.TriggerZenleToWithNotificationThread(Notify);

			// The local database is closed last, after zenleTo has been triggered.
			CloseDatabaseConnections();
		}

		private void OnBnDownloadClick(object sender, EventArgs e)
		{
			if (GetNumOfZipFilesCheckedInListView() == 0)
			{
				MessageManager.ShowMessage(Application.ProductName, messageType.Information,
					Translator.TM("|Select the files to download.|"));
				return;
			}

			// A manual download always starts again at attempt 1.
			m_iAttemptToDownload = 1;
			Download(m_iAttemptToDownload);
		}

		private void OnBnAbortDownload(object sender, EventArgs e)
		{
			AbortUpdatingProcess();
		}

		private void m_bnClose_Click(object sender, EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Puts back the folders saved in the version's Backup folder by the last update, and its
		/// version number and software version type.
		/// </summary>
		private void m_bnBackVersion_Click(object sender, EventArgs e)
		{
			Product pr = GetSelectedProductInComboBox();
			CPSubVersion cpsv = GetSelectedVersionToUpdateInComboBox();
			CustomerProduct cp = pr == null ? null : CustomerProduct.GetCustomerProduct(pr.Name);
			// Restoring needs the product installed and a version chosen.
			if (cp == null || cpsv == null)
				return;

			ProductVersion pvBack = Utilities.GetProductVersionFromBackupFolder(cpsv);
			// The backup lives in <InstallPath>\Backup of the chosen version.
			string strBackupDir = cpsv.InstallPath + "\\Backup";
			// Both the saved version number and the folder are required.
			if (pvBack == null || !Directory.Exists(strBackupDir))
			{
				MessageManager.ShowMessage(Application.ProductName, messageType.Information,
					Translator.TM("|There is no previous version to return to.|"));
				return;
			}

			string strMsg = string.Format(Translator.TM("|Do you want to return '{0}' to the version {1}?|"), cp.DisplayName, pvBack.FullVersion);
			if (MessageManager.ShowMessage(Application.ProductName, messageType.Question, strMsg) != DialogResult.Yes)
				return;

			// The flag stays set for the whole restore; finally clears it and reloads the file
			// list even when the restore fails.
			m_bReturningToPreviousVersion = true;
			try
			{
				AddSepartorToDetails();
				foreach (FileInfo fiZip in new DirectoryInfo(strBackupDir).GetFiles("*.zip"))
				{
					ZipType zipType = ZipType.Unknown;
					// Zips for which no destination path is found are skipped.
					string strDestiny = Utilities.GetDestinyPathForZipFile(cp, cpsv, fiZip, ref zipType);
					if (string.IsNullOrEmpty(strDestiny))
						continue;

					ShowInStatusBar(Translator.TM("|Restoring| ") + fiZip.Name);
					// Only a zip that unzips is reported. A failed unzip gives no message, and the
					// loop goes on.
					if (ZipManager.Instance.UnzipFile(fiZip.FullName, strDestiny))
						Notify(Translator.TM("|Restored:| ") + fiZip.Name);
				}

				// The version data is changed and saved only after every zip was handled. An
				// exception during the loop goes to the catch, so the saved xml keeps the old
				// version.
				cpsv.VersionInfo = pvBack;
				cpsv.VersionType = Utilities.GetSoftVersionTypeFromBackupFolder(cpsv);
				CustomerProduct.SerializeCustomerProduct(ProductManager.Instance.GetCustomerProductXmlFilesDirPath(), cp);
				SetProductVersion(pvBack.FullVersion);
				Notify(string.Format(Translator.TM("|'{0}' was returned to the version {1}.|"), cp.DisplayName, pvBack.FullVersion));
			}
			catch (Exception ex)
			{
				MessageManager.ShowMessage(Application.ProductName, messageType.Error, zenraVio.Utilities.GetExceptionMsg(ex));
			}
			finally
			{
				m_bReturningToPreviousVersion = false;
				ShowInStatusBar("");
				LoadProductInformation();
			}
		}

		private void m_bnViewDetails_Click(object sender, EventArgs e)
		{
			// The details window is reused unless it was closed and disposed.
			if (m_FrmDetails == null || m_FrmDetails.IsDisposed)
				m_FrmDetails = new FrmDetails(this);

			m_FrmDetails.Show();
			m_FrmDetails.Activate();
		}

		private void m_bnHelp_Click(object sender, EventArgs e)
		{
			Utilities.OpenHelp();
		}

		private void m_bnLocalServerPath_Click(object sender, EventArgs e)
		{
			m_WndLocalServer = GetNewLocalServerDialogInitialized(ServerDlg.Download);
			m_WndLocalServer.m_strZipFileLocation = m_strZipFileLocationToDownloadedFiles;

			// ShowDialog returns a nullable bool; anything but true counts as cancel.
			if (m_WndLocalServer.ShowDialog() != true)
				return;

			m_strLocalServerPath = m_WndLocalServer.ServerPath;
			m_lbLocalServerToDownloadPath.Text = m_strLocalServerPath;
			// Reloads the products from the newly chosen server path.
			InitializeDlg();
		}

		private void m_bnUploadLocalServer_Click(object sender, EventArgs e)
		{
			// Repeats the visibility rule, so only an administrator can start an upload.
			if (!TalneNexSettings.Instance.IsUpdaterAdministrator)
				return;

			WndLocalServer wndUpload = GetNewLocalServerDialogInitialized(ServerDlg.Upload);
			wndUpload.m_strZipFileLocation = m_strZipFileLocationToDownloadedFiles;

			if (wndUpload.ShowDialog() != true)
				return;

			// The upload runs on its own thread and enables the window again when it ends.
			EnableUploadToLocalServer(false);
			EnableDownloadInformationGroup(false);
			EnableDownload(false);
			EnableOptions(false);
			EnableClose(false);
		}

		/// <summary>
		/// Adds a product version installed elsewhere, from the Data_ xml file in its folder.
		/// </summary>
		private void btnLoadProVer_Click(object sender, EventArgs e)
		{
			string strXmlFilePath = "";
			if (Utilities.GetCPSVXmlFilePath(ref strXmlFilePath) != DialogResult.OK)
				return;

			// An OK result with an empty path means the file did not hold a product version.
			if (string.IsNullOrEmpty(strXmlFilePath))
			{
				MessageManager.ShowMessage(Application.ProductName, messageType.Warning,
					Translator.TM("|The selected file does not hold the information of a product version.|"));
				return;
			}

			CPSubVersion cpsv = CPSubVersion.DeserializeCPSubVersion(strXmlFilePath);
			// A file that cannot be read and a product that is not installed both lead to the same
			// warning.
			CustomerProduct cp = cpsv == null ? null : CustomerProduct.GetCustomerProduct(cpsv.PropietaryProductName);
			if (cp == null)
			{
				MessageManager.ShowMessage(Application.ProductName, messageType.Warning,
					Translator.TM("|The product of the selected version is not installed.|"));
				return;
			}

			cp.AddCPSubVersion(cpsv, true);
			// Saves the product's xml with the added version, then runs the product handler again
			// to refresh the version list.
			CustomerProduct.SerializeCustomerProduct(ProductManager.Instance.GetCustomerProductXmlFilesDirPath(), cp);
			m_cbProduct_SelectedIndexChanged(m_cbProduct, EventArgs.Empty);
		}

		private void m_cbProduct_SelectedIndexChanged(object sender, EventArgs e)
		{
			Product pr = GetSelectedProductInComboBox();
			// The lists that depend on the product are cleared before the null check, so choosing
			// nothing leaves them all empty.
			ClearVersionToUpdateItems();
			ClearDownloadLocationItems();
			ClearZipDownloadList();
			SetProductPath("");
			SetProductVersion("");

			if (pr == null)
				return;

			// With nothing installed, there is one placeholder version: its path is the web
			// setup's folder, its version is empty and its type is Unknown.
			if (WebSetupData.WebSetup || !m_bNeedLicenseToDownload)
			{
				// Nothing is installed yet: the files go to the web setup's folder.
				m_cbVersionToUpdate.Items.Add(new CPSubVersion(WebSetupData.DownloadTo, new ProductVersion(), softVersionType.Unknown, pr.Name));
				SelectCPSubVersionInComboBox();
				return;
			}

			// A local server product is looked up against its server path; a web product by name
			// only.
			CustomerProduct cp = pr is LocalServerProduct lsp
				? ProductManager.Instance.GetCustomerProductBasedOnLocalServer(pr.Name, lsp.LocalServerPath, true)
				: GetCustomerProductBasedOnWeb(pr);

			if (cp == null)
			{
				Notify(string.Format(Translator.TM("|'{0}' is not installed on this computer.|"), pr.DisplayName));
				return;
			}

			foreach (CPSubVersion cpsv in cp.GetCPSubVersions.Values)
			{
				if (cpsv != null)
					m_cbVersionToUpdate.Items.Add(cpsv);
			}

			SetVersionToUpdateText(Translator.TM("|Select the version to update|..."));
			SelectCPSubVersionInComboBox();
		}

		private void OnVersionToUpdateChanged(object sender, EventArgs e)
		{
			Product pr = GetSelectedProductInComboBox();
			CPSubVersion cpsv = GetSelectedVersionToUpdateInComboBox();
			ClearDownloadLocationItems();
			ClearZipDownloadList();

			if (pr == null || cpsv == null)
				return;

			SetProductPath(cpsv.InstallPath);
			SetProductVersion(cpsv.VersionInfo != null ? cpsv.VersionInfo.FullVersion : "");

			// The fingerprint is loaded only in licensed runs.
			if (m_bNeedLicenseToDownload)
				LoadProductFingerprint(pr, cpsv);

			Hashtable htDownloadLocations = null;
			// Downgrades, web setup and unlicensed runs offer every location; otherwise only the
			// locations newer than the installed VersionInfo are offered.
			if (pr is LocalServerProduct lsp)
				htDownloadLocations = LocalServerProduct.GetLSDownLocsToUpdateCPSV(lsp, cpsv);
			else if (pr is WebProduct wp)
				htDownloadLocations = (WebSetupData.WebSetup || !m_bNeedLicenseToDownload || TalneNexSettings.Instance.IsDowngrade)
					? wp.GetDownloadLocations(false)
					: wp.GetNewerDownloadLocations(cpsv.VersionInfo, true);

			if (htDownloadLocations != null)
			{
				foreach (CDownloadLocation dl in htDownloadLocations.Values)
				{
					if (dl != null)
						m_cbDownloadLocation.Items.Add(dl);
				}
			}

			// With no location there is nothing to list, so the user is told and nothing is
			// selected.
			if (m_cbDownloadLocation.Items.Count == 0)
			{
				Notify(string.Format(Translator.TM("|There are no newer versions of '{0}' to download.|"), pr.DisplayName));
				return;
			}

			// The license decides which files of the product may be listed.
			if (pr is WebProduct && m_bNeedLicenseToDownload)
				ValidateUserCredentials(pr);

			SetDownloadLocationText(Translator.TM("|Select the download source|..."));
			// A single location is selected at once; with more, the user chooses.
			if (m_cbDownloadLocation.Items.Count == 1)
				SelectCDownloadLocationInComboBox((CDownloadLocation)m_cbDownloadLocation.Items[0]);
		}

		private void m_cbDownloadLocation_SelectedIndexChanged(object sender, EventArgs e)
		{
			LoadProductInformation();
		}

		private void m_rbGalvatecWebSite_CheckedChanged(object sender, EventArgs e)
		{
			// CheckedChanged fires for the button losing the check too; acting only on the one
			// that gains it keeps InitializeDlg to one call.
			if (!m_rbGalvatecWebSite.Checked)
				return;

			EnableLocalServerPathControls(false);
			if (m_bIsLoaded)
				InitializeDlg();
		}

		private void m_rbLocalServer_CheckedChanged(object sender, EventArgs e)
		{
			if (!m_rbLocalServer.Checked)
				return;

			// Each switch to the local server takes the path saved in the settings again.
			m_strLocalServerPath = TalneNexSettings.Instance.DownloadLocalServerPath;
			m_lbLocalServerToDownloadPath.Text = m_strLocalServerPath;
			EnableLocalServerPathControls(true);
			if (m_bIsLoaded)
				InitializeDlg();
		}

		private void EnableLocalServerPathControls(bool bEnable)
		{
			m_bnLocalServerPath.Enabled = bEnable;
			m_lbLocalServerToDownloadMsg.Enabled = bEnable;
			m_lbLocalServerToDownloadPath.Enabled = bEnable;
		}

		private void m_rbUpdateSpecificZipFileTypes_CheckedChanged(object sender, EventArgs e)
		{
			// The type list is enabled only for "specific types", and the file checks are applied
			// again right away.
			m_clbZipFileTypes.Enabled = m_rbUpdateSpecificZipFileTypes.Checked;
			ApplyZipFileTypesToZipDownloadList();
		}

		private void m_clbZipFileTypes_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			// The new check state is applied after this event, so the list is updated afterwards.
			BeginInvoke(new VoidDelegate(ApplyZipFileTypesToZipDownloadList));
		}

		/// <summary>
		/// When specific types is off, every file is checked; otherwise only files whose type is
		/// ticked. Any manual checks are overwritten.
		/// </summary>
		private void ApplyZipFileTypesToZipDownloadList()
		{
			foreach (ListViewItem lvi in GetListViewItems(m_ctrlLvZipDownload))
			{
				if (lvi.Tag is ZipFile zf)
					lvi.Checked = !m_rbUpdateSpecificZipFileTypes.Checked || IsZipFileTypeSelectedInZipFileTypeList(zf);
			}
		}

		/// <summary>
		/// Setting NewValue to CurrentValue cancels the user's check change.
		/// </summary>
		private void m_ctrlLvZipDownload_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			// The list cannot change while its files are downloaded or installed.
			if (m_bDownloading || m_bInstalling)
				e.NewValue = e.CurrentValue;
		}

		#endregion
	}
}
