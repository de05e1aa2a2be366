/*
 * Backs the main updater dialog: a startup wait dialog, bookkeeping of downloaded files, license
 * or account validation, filling the zip download list, and the program entry points.
 * ValidateUserCredentials clears and refills m_arModuleIds and m_htAllowedZips from either the
 * account permissions or the license lookup. It also reports module mismatches against the
 * fingerprint. LoadZipFilesList asks the server for dates and sizes of a semicolon-separated zip
 * list and passes each usable entry to InsertZipFile, which compares the server date with the
 * locally recorded date to decide whether a row is added and whether it starts checked. Main runs
 * RunApp on an STA thread, and the command-line auto-updating path updates the updater product
 * before relaunching the local executable with rebuilt switches.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using calvaTra.Applications;
using lordaLio;
using zenraVio;
using zenraVio.Acad;
using zenraVio.Applications;
using zenraVio.DataBase;
using zenraVio.Licensing;
using zenraVio.Updating;
using zenraVio.WebServices;
using selneLix;
using ListView=System.Windows.Forms.ListView;
using Parser=lordaLio.Applications.Parser;

namespace talneNex
{
	public partial class DlgMain : Form
	{
		#region Start Functions

		#region UpdaterInfo DataFile

		#region Functions

		#region ProcessRunning

		#region ProcessRunningFinished

		/// <summary>
		/// Handler attached in ShowGettingWebInfo and raised by TriggerGettingWebInfoFinished with
		/// a null sender. It closes the wait dialog first, then runs m_DlgMain as the application's
		/// message loop, and Application.Run blocks until that form closes.
		/// </summary>
		private static void NotifyInformationWasGotten(object sender, EventArgs args)
		{
			if (m_FrmProcessRunning != null)
				m_FrmProcessRunning.CloseDialog();

			if (m_DlgMain != null)
				Application.Run(m_DlgMain);
		}

		#endregion

		/// <summary>
		/// The {0} placeholders in the message are replaced with "\n\n", so the text shows as three
		/// paragraphs.
		/// </summary>
		private static void ShowGettingWebInfo()
		{
			string msg = String.Format(
				Translator.TM("|Getting Information for talneNex.{0}talneNex can take some time in order to get information about your garvinix Products.{0}Please wait.|"),
				"\n\n");

			m_FrmProcessRunning = new FrmProcessRunning(msg);
			// The handler must be attached before ShowDialog, because ShowDialog blocks this
			// thread until the dialog closes, and the handler is what calls CloseDialog.
			NotifyProcessRunningFinished += new
				Utilities.NotifyProcessRunningFinishedEventHandler(NotifyInformationWasGotten);
			m_FrmProcessRunning.BackColor = System.Drawing.Color.WhiteSmoke;
			m_FrmProcessRunning.ShowDialog();
		}

		/// <summary>
		/// Triggers the process running finished, if it was set
		/// </summary>
		private static void TriggerGettingWebInfoFinished()
		{
			// An event with no subscribers is null, so raising it without this check would throw a
			// NullReferenceException.
			if (NotifyProcessRunningFinished != null)
				NotifyProcessRunningFinished(null, new EventArgs());
		}
		#endregion

		#endregion

		/// <summary>
		/// Notifies a file was downloaded
		/// </summary>
		/// <param name="strFilePath"></param>
		/// <param name="iAttemptsToDownload"></param>
		public void NotifyFileDownloaded(string strFilePath, int iAttemptsToDownload)
		{
			// Paths that do not exist on disk are ignored, so nothing is recorded and no row
			// status changes.
			if (!File.Exists(strFilePath))
				return;

			FileInfo fi = new FileInfo(strFilePath);

			// Entries are keyed by the full path, so a file reported twice, even under a relative
			// path, is recorded only once and its status is not refilled.
			if (m_htDownloadedFiles.ContainsKey(fi.FullName))
				return;

			DownloadedFile df = new DownloadedFile(fi.FullName, fi.Name, iAttemptsToDownload);

			if (!m_htDownloadedFiles.Contains(df.LocalFilePath))
				m_htDownloadedFiles.Add(df.LocalFilePath, df);

			// The list row is matched by the bare file name, not the full path, because rows are
			// named after the zip name.
			ListViewItem lvi = GetZipItem(fi.Name);

			if (lvi == null)
				return;

			// The status enum value is wrapped in bars like the other translatable strings before
			// going through Translator.TM.
			string msg = Translator.TM("|" + FileUpdatingStatus.Downloaded + "|");

			FillListViewSubItem(lvi, "chStatus", msg, System.Drawing.Color.YellowGreen);
		}

		/// <summary>
		/// Notifies a file was not downloaded
		/// </summary>
		/// <param name="strFile"></param>
		public void NotifyFileNotDownloaded(string strFile)
		{
			// Failed downloads are kept as plain names without duplicates; unlike
			// NotifyFileDownloaded, no list row is touched.
			if (!m_arNotDownloadedFiles.Contains(strFile))
				m_arNotDownloadedFiles.Add(strFile);
		}
		#region FPAndDBModulesDifferences

		/// <summary>
		/// Upload to the local server is first disabled, then enabled only when the setting is
		/// true, so the final state always matches IsUpdaterAdministrator.
		/// </summary>
		private void ValidateUpdaterAdministrator()
		{
			EnableUploadToLocalServer(false);

			if (TalneNexSettings.Instance.IsUpdaterAdministrator)
				EnableUploadToLocalServer(TalneNexSettings.Instance.IsUpdaterAdministrator);
		}

		/// <summary>
		/// Lists modules present on one side only, one "- name" line each. Example: DB {A,B} and FP
		/// {B,C} gives A in the first list, and since that list is non-empty, C in the second. With
		/// DB {A} and FP {A,B} the first list is empty, but the counts differ, so B is still found.
		/// </summary>
		private void NotifyFPAndDBModulesDifferences(ArrayList arDBModules, ArrayList arFPModules)
		{
			string strModulesInDBButNoFingerprint = "";
			string strModulesInFPButNoDB = "";

			foreach (string strDBModule in arDBModules)
			{
				if (!arFPModules.Contains(strDBModule))
					strModulesInDBButNoFingerprint +=
						"- " + strDBModule + "\r\n";
			}

			// The reverse scan runs only when the first scan found something or the counts differ;
			// when all DB modules are in the fingerprint and the counts match, it is skipped.
			if (strModulesInDBButNoFingerprint.Length > 0 ||
			    (arDBModules.Count != arFPModules.Count))
			{
				foreach (string strFPModule in arFPModules)
				{
					if (!arDBModules.Contains(strFPModule))
						strModulesInFPButNoDB +=
							"- " + strFPModule + "\r\n";
				}
			}

			string strNotify = "";

			if (strModulesInDBButNoFingerprint.Length > 0)
			{
				strNotify = Translator.TM("|\r\nPlease note that you have the following modules registered within our license database that are not available with your current fingerprint:|\r\n\r\n") +
				            strModulesInDBButNoFingerprint +
				            Translator.TM("\r\n|Please submit for an updated Fingerprint to allow you to update your product for all your available modules. If you are unsure of how to do this, please contact a member of your local support team.|");

				// The empty Notify call puts a blank line in the details before each block of
				// text.
				Notify(""); Notify(strNotify);
			}

			if (strModulesInFPButNoDB.Length > 0)
			{
				strNotify = Translator.TM("|\r\nPlease note that you have the following modules registered with your current fingerprint that are not registered within our license database:|\r\n\r\n") +
				            strModulesInFPButNoDB +
				            Translator.TM("\r\n|Please contact a member of your local support team.|");

				Notify(""); Notify(strNotify);
			}
		}

		#endregion

		/// <summary>
		/// Validates user credentials
		/// </summary>
		/// <param name="pr"></param>
		private void ValidateUserCredentials(Product pr)
		{
			// Fills m_arModuleIds with distinct module ids and m_htAllowedZips with the zips of
			// those modules for the current AutoCAD versions. Both are cleared first, so an early
			// return or an exception leaves them empty or partly filled.
			if (pr == null)
				return;

			ValidateUpdaterAdministrator();

			Cursor.Current = Cursors.WaitCursor;
			ShowInStatusBar(Translator.TM("|Validating user credentials on garvinix server|"));

			m_arModuleIds.Clear();
			m_htAllowedZips.Clear();

			try
			{
				string[] arModuleIds = null;
				string[] arModulesNames = null;
				// Stays "Unknown" in the fingerprint message when the license lookup returns no
				// License object.
				string strLicenseNumber = "Unknown";

				if (UserAppsPermsManager.Instance.IsUserAppsPermissionsInUse())
					ProductMgrExts.GetProductModuleIdsAndNames(ProductManager.Instance,
						UserAppsPermsManager.Instance.UserAppsPermissionsAssociated,
						pr.Name, ref arModuleIds, ref arModulesNames);
				else
				{
					string strLicenseName = "";
					License license = null;

					// The returned string is either a message starting with "Status", which means
					// validation failed, or comma-separated module ids. strLicenseName receives
					// the matching comma-separated names in the same order.
					string strNotify = Utilities.GetModuleIdsAndNameForLicense(pr, m_iLicenseId,
						TalneNexSettings.Instance.CustomerPassword,
						ref license, ref strLicenseName);

					if (license != null)
						strLicenseNumber = license.LicenseId.ToString();
					
					// Reapplied after the lookup so the wait cursor stays visible for the rest of
					// the validation.
					Cursor.Current = Cursors.WaitCursor;

					// On a failure status the message is shown, along with the fingerprint path
					// when there is one, and the method returns with both collections empty.
					if (strNotify.StartsWith("Status"))
					{
						Notify(""); Notify(Translator.TM(strNotify));

						if (m_fiFP != null)
						{
							Notify("");
							Notify(String.Format(Translator.TM("|Fingerprint used to validate: '{0}' - License # {1}|"),
								m_fiFP.FullName, strLicenseNumber));
						}

						ShowInStatusBar("");

						return;
					}

					// Names and ids are paired by position. Example: names "Base,Extra" and ids
					// "12,15" give Base→12 and Extra→15. If there are fewer ids than names,
					// indexing throws and the general catch reports it.
					arModulesNames = strLicenseName.Split(',');
					arModuleIds = strNotify.Split(',');
				}

				// The AutoCAD versions are turned into a string that limits which zips
				// GetZipFilesForModule returns for each module.
				List<AutocadVersion> arCADs = AutocadVersionManager.GetAutocadVersionsToUpdate();

				// Calculate Modules Ids and Licenses Ids
				// When the license has no restrictions, modules count is zero,
				// in this case, all modules from the Server, will be used
				int i = 0;
				string strModuleId = "0";

				foreach (string strModuleName in arModulesNames)
				{
					strModuleId = "0";
					strModuleId = arModuleIds[i];

					// Modules Ids
					if (!m_arModuleIds.Contains(strModuleId))
						m_arModuleIds.Add(strModuleId);

					// Get All zip files for the selected module with no filters
					string strModuleZipFiles =
						ModuleManager.Instance.GetZipFilesForModule(strModuleName, Utilities.GetAcadVersionsAsString(arCADs),
							TalneNexSettings.Instance.DownloadAllFiles);

					// The zip names come back separated by semicolons. Null zips and blank names
					// are dropped, and when several modules share a zip, the first ZipFile object
					// is kept.
					if (strModuleZipFiles.Length >= 1)
					{
						List<string> lstZipFiles = strModuleZipFiles.Split(';').ToList<string>();
						Dictionary<string, ZipFile> htZipFiles = GALVATECUserFPLocal.Instance.GetZipFilesFromZipFileNames(lstZipFiles);

						foreach (ZipFile zipFile in htZipFiles.Values)
							if (zipFile != null)
								if (zipFile.Name.Trim().Length != 0)
									if (!m_htAllowedZips.ContainsKey(zipFile.Name))
										m_htAllowedZips.Add(zipFile.Name, zipFile);

					}

					// i advances for every module name, so names and ids stay in the same order.
					i++;
				}

				// Collects module names that are not in the license's unrestricted-product
				// modules. When account permissions are in use, htLicensedModules stays empty, but
				// the result is then not used.
				ArrayList arDifferences = new ArrayList();
				Hashtable htLicensedModules = new Hashtable();
				if (!UserAppsPermsManager.Instance.IsUserAppsPermissionsInUse())
				{
					htLicensedModules =
						ProductManager.Instance.GetModulesOnlyAddedToUnrestrictedProductsByLicense(LicenseId, true);
				}

				foreach (string strModuleName in arModulesNames)
				{
					if (!htLicensedModules.ContainsKey(strModuleName) &&
					    !arDifferences.Contains(strModuleName))
						arDifferences.Add(strModuleName);
				}

				// When there is not user apps permissions in use, the notification for this case is suppressed
				if (!UserAppsPermsManager.Instance.IsUserAppsPermissionsInUse())
					NotifyFPAndDBModulesDifferences(arDifferences, m_arFPModules);

				// The status bar and cursor are reset before the result messages, so the cursor is
				// not left busy.
				ShowInStatusBar("");
				Cursor.Current = Cursors.Default;

				AddSepartorToDetails();
				// Any collected module id counts as valid, and the wording depends on whether
				// account permissions or a user ID and password were checked.
				if (m_arModuleIds.Count > 0)
				{
					if (UserAppsPermsManager.Instance.IsUserAppsPermissionsInUse())
						Notify(String.Format(Translator.TM("|Your account has valid packages and modules enabled for '{0}'.|"),
							pr.DisplayName));
					else
						Notify(String.Format(Translator.TM("|User ID and password are valid for '{0}'|"),
							pr.DisplayName));
				}
				else
				{
					if (UserAppsPermsManager.Instance.IsUserAppsPermissionsInUse())
						Notify(String.Format(Translator.TM("|Your account does not have packages and modules enabled for '{0}'. Downloads are not accessible!|"),
							pr.DisplayName));

					else
						Notify(String.Format(Translator.TM("|User ID and password are invalid for '{0}'. Downloads are not accessible!|"),
							pr.DisplayName));
				}

				if (!UserAppsPermsManager.Instance.IsUserAppsPermissionsInUse() &&
				    m_fiFP != null)
				{
					Notify("");

					Notify(String.Format(Translator.TM("|Fingerprint used to validate: '{0}' - License # {1}|"),
						m_fiFP.FullName, strLicenseNumber));
				}
			}
			catch (WebException exc)
			{
				// A DNS failure is shown as no Internet connection; any other web error shows its
				// message, response and status.
				if (exc.Status == WebExceptionStatus.NameResolutionFailure)
				{
					string strMsg = Translator.TM("|No connection to the Internet could be established!|");

					MessageManager.ShowMessage(Application.ProductName,
						messageType.Warning, strMsg);
				}
				else
					MessageManager.ShowMessage(Application.ProductName,
						messageType.Warning,
						"Message: " + exc.Message + "\n\n" +
						"Response: " + exc.Response + "\n\n" +
						"Status: " + exc.Status);

				// Returns without notifying results; the finally block still runs.
				return;
			}
			catch (Exception exc)
			{
				string strMessage = zenraVio.Utilities.GetExceptionMsg(exc);
				MessageManager.ShowMessage(Application.ProductName,
					messageType.Error, strMessage);
			}
			finally
			{
				// Runs on every way out of the try, including the early return and both catches,
				// so the form never stays disabled after validation.
				Enabled = true;
			}
		}

		/// <summary>
		/// Runs LaunchOptionsDialog on a new STA thread, which Windows Forms dialogs need. The
		/// catch covers only starting the thread here, not exceptions raised inside the dialog
		/// thread.
		/// </summary>
		private void LaunchOptionsFormUsingThread()
		{
			try
			{
				new Thread(LaunchOptionsDialog) { ApartmentState = ApartmentState.STA }.Start();
			}
			catch (ThreadAbortException)
			{
			}
		}

		/// <summary>
		/// DeleteOldKeys runs before the dialog whatever the user chooses. On OK, the labels, zip
		/// list and progress bar are reset and the admin options and zip file types are reapplied.
		/// Credentials are then checked only for the web source when a connection exists, and
		/// product information is reloaded whenever a product is selected.
		/// </summary>
		private void LaunchOptionsDialog()
		{
			DlgOptions dlgOptions = new DlgOptions(m_fiFP);
			TalneNexSettings.Instance.DeleteOldKeys();

			dlgOptions.Visible = false;

			if (dlgOptions.ShowDialog() != DialogResult.OK)
				return;

			SetProductText(Translator.TM("|Select the product to update|..."));
			SetVersionToUpdateText(Translator.TM("|Select the download source|..."));
			ClearZipDownloadList();
			ResetProgressBar();

			EnableUploadToLocalServerOptions(TalneNexSettings.Instance.IsUpdaterAdministrator);
			InitializeZipFileTypesToUpdate();

			Product pr = GetSelectedProductInComboBox();

			if (pr == null)
				return;

			// Get Web or Local Server Information, for that product
			if (m_rbGalvatecWebSite.Checked &&
			    InternetConnectedState.IsConnected(true, false))
			{
				ValidateUserCredentials(pr);
			}

			LoadProductInformation();
		}

		#region Launch Options Dialog

		private void OnbnOptions(object sender, EventArgs e)
		{
			// The button calls the dialog directly on the UI thread, not through
			// LaunchOptionsFormUsingThread.
			LaunchOptionsDialog();
		}
		#endregion

		#region AddZipFile

		/// <summary>
		/// Determines whether [is zip file in zip files list view] [the specified zip].
		/// </summary>
		/// <param name="zip">The zip.</param>
		/// <returns>
		///   <c>true</c> if [is zip file in zip files list view] [the specified zip]; otherwise, <c>false</c>.
		/// </returns>
		private bool IsZipFileInZipFilesListView(ZipFile zip)
		{
			// Names are compared in invariant upper case, so "Base.ZIP" matches an existing
			// "base.zip" row. Every row's Tag must be a ZipFile, or the cast throws.
			if (zip == null)
				return false;

			if (GetListViewItems(m_ctrlLvZipDownload) == null)
				return false;

			if (GetListViewItems(m_ctrlLvZipDownload).Count == 0)
				return false;

			IEnumerable<ZipFile> zips =
				GetListViewItems(m_ctrlLvZipDownload).Cast<ListViewItem>().Where(lvi =>
					((ZipFile)lvi.Tag).Name.ToUpper(CultureInfo.InvariantCulture) == zip.Name.ToUpper(CultureInfo.InvariantCulture)).Select(lvi => (ZipFile)lvi.Tag);

			if (zips == null)
				return false;

			if (zips.Count() < 1)
				return false;

			return true;
		}

		/// <summary>
		/// Determines whether [is zip file type selected in zip file type list] [the specified zf].
		/// </summary>
		/// <param name="zf">The zf.</param>
		/// <returns>
		///   <c>true</c> if [is zip file type selected in zip file type list] [the specified zf]; otherwise, <c>false</c>.
		/// </returns>
		private bool IsZipFileTypeSelectedInZipFileTypeList(ZipFile zf)
		{
			// True only when the zip has a type object and that object is among the checked
			// entries of m_clbZipFileTypes; an empty check list rejects everything.
			if (zf == null)
				return false;

			if (zf.ZipFileTypeAssociated == null)
				return false;

			if (m_clbZipFileTypes.CheckedItems == null)
				return false;

			if (m_clbZipFileTypes.CheckedItems.Count == 0)
				return false;

			if (!m_clbZipFileTypes.CheckedItems.Contains(zf.ZipFileTypeAssociated))
				return false;

			return true;
		}

		/// <summary>
		/// Inserts a zip file to a list view of items
		/// </summary>
		/// <param name="p"></param>
		/// <param name="cpsv"></param>
		/// <param name="zip"></param>
		/// <returns></returns>
		private bool InsertZipFile(Product p,
			CPSubVersion cpsv, ZipFile zip)
		{
			// Returns false when the zip is rejected or filtered out, and true when it is inserted
			// or already listed, so a duplicate counts as success without adding a second row.
			if (p == null)
				return false;

			if (cpsv == null)
				return false;

			if (zip == null)
				return false;

			if (zip.Name.Trim().Length == 0)
				return false;

			// Compared in invariant lower case, so every casing of the backup zip name is
			// excluded.
			if (zip.Name.ToLower(CultureInfo.InvariantCulture) == "galvatec_backup.zip")
				return false;

			// Control Added to not Duplicate Insertion of Files
			if (IsZipFileInZipFilesListView(zip))
				return true;

			// The default DateTime equals DateTime.MinValue, the same value
			// Convert.ToDateTime(null) gives, and stands for an unknown local date throughout.
			DateTime dtDateForZip = new DateTime();
			bool bDateForZipGotten = false;

			try
			{
				// Local dates are looked up only when previous updating information is reviewed;
				// otherwise the PC date shows "Not Known" and the row starts checked.
				if (m_bRevPreviousUpdatingInformationToDownloadFiles)
				{
					CustomerProduct cliPr = null;

					if (CustomerProduct.GetCustomerProductsInstalled.ContainsKey(p.Name))
						cliPr = (CustomerProduct)
							CustomerProduct.GetCustomerProductsInstalled[p.Name];

					// A product not installed on this PC gets no rows at all.
					if (cliPr == null)
						return false;

					string dateForZip = "";
					Hashtable htModules = new Hashtable();

					// For module zips, the modules that contain this zip come from the web or
					// local server product. The first one the customer has installed decides where
					// the local date is read.
					if (zip.ZipTypeAssociated == ZipType.Module)
					{
						// When neither source radio button applies to the product type, htModules
						// stays empty and the zip is rejected below.
						switch (m_rbGalvatecWebSite.Checked)
						{
							case true:
								if (p is WebProduct)
								{
									WebProduct wp = (WebProduct)p;
									htModules = ProductManager.Instance.GetModulesForZipFromWebProducts(wp, zip.Name);
								}

								break;
							case false:
								if (m_rbLocalServer.Checked)
									if (p is LocalServerProduct)
									{
										LocalServerProduct lsp = (LocalServerProduct)p;
										htModules =
											ProductManager.Instance.GetModulesForZipFromLocalServerProduct(lsp,
												zip.Name);
									}

								break;
						}

						if (htModules.Count == 0)
							return false;

						Module md = null;

						foreach (Module mdToUse in htModules.Values)
						{
							if (cliPr.Modules.ContainsKey(mdToUse.Name))
							{
								md = mdToUse;
								break;
							}
						}

						if (md == null)
							return false;

						// Without the customer products XML files, dates come from the older
						// per-file store in GalvatecIO.
						if (!ProductManager.Instance.ExistCustomerProductsXmlFiles())
						{
							dateForZip = GalvatecIO.GetDateForZipModule(p.Name,
								md.Name, zip.Name);
						}
						else
						{
							dateForZip = cliPr.GetDateForModuleZip(cpsv,
								md.Name, zip.Name);
						}
					}
					else if (zip.ZipTypeAssociated == ZipType.CompanyFile)
					{
						dateForZip = cliPr.GetDateForCompanyFile(cpsv, zip.Name);
					}
					else if (zip.ZipTypeAssociated == ZipType.CustomerFile)
					{
						if (!ProductManager.Instance.ExistCustomerProductsXmlFiles())
						{
							dateForZip = GalvatecIO.GetDateForCustomerFile(p.Name, zip.Name);
						}
						else
						{
							dateForZip = cliPr.GetDateForCustomerFile(cpsv, zip.Name);
						}
					}
					else if (zip.ZipTypeAssociated == ZipType.TslFile)
					{
						dateForZip = cliPr.GetDateForTslFile(cpsv, zip.Name);
					}
					else if (zip.ZipTypeAssociated == ZipType.CustomFile)
					{
						dateForZip = cliPr.GetDateForCustomFile(cpsv, zip.Name);
					}

					// A non-empty date that fails to parse becomes MinValue but still counts as
					// found, so it shows "Not Known" and is treated as older than the server copy.
					if (dateForZip.Length > 0)
					{
						try
						{
							dtDateForZip = DateManager.GetDateFromString(dateForZip, false);
						}
						catch (Exception)
						{
							dtDateForZip = Convert.ToDateTime(null);
						}

						bDateForZipGotten = true;

						// When the zip's target directory is required but missing, the date is
						// reset to MinValue so the zip is offered again.
						if (Utilities.MustBeReviewedIfDirectoryForZipFileExits(zip))
							if (!Utilities.ExistDirectoryForZipFile(cliPr, cpsv, zip))
								dtDateForZip = Convert.ToDateTime(null);
					}
				}
			}
			catch (Exception exc)
			{
				// The error is shown, but insertion goes on with whatever date state was reached
				// before the exception.
				string strMessage = zenraVio.Utilities.GetExceptionMsg(exc);
				MessageManager.ShowMessage(Application.ProductName,
					messageType.Error, strMessage);
			}

			// Sub-items are added in a fixed column order, and their Names let later code find a
			// cell by key, as NotifyFileDownloaded does with "chStatus".
			ListViewItem lvi = new ListViewItem();
			lvi.Tag = zip;

			// File Name
			ListViewItem.ListViewSubItem lvsi = lvi.SubItems[0];
			lvsi.Text = zip.Name; lvsi.Name = "chFileName";

			// Zip Type
			lvi.SubItems.Add(zip.ZipTypeAssociated + "").Name = "chZipType";

			ListViewItem.ListViewSubItem lvsiZipFileType = null;

			if (zip.ZipFileTypeAssociated != null)
				lvsiZipFileType = lvi.SubItems.Add(zip.ZipFileTypeAssociated + "");
			else
				lvsiZipFileType = lvi.SubItems.Add("");

			lvsiZipFileType.Name = "chZipFileType";

			m_ctrlMsg.Refresh();

			bool bInsert = true;

			// Date in Server
			lvi.SubItems.Add(zip.ModifiedDate.ToLongDateString()).Name = "chFileDateInServer";

			// Date in PC
			ListViewItem.ListViewSubItem lvsiDatePc = new ListViewItem.ListViewSubItem();
			lvsiDatePc.Name = "chLastUpdatingDateInPC";
			bool bSelectedForDownload = true;

			// Example: local 2020-05-01 against server 2020-04-01 is not older. With downgrade on,
			// the row stays checked; in kUpdateModules mode it is listed unchecked; otherwise it
			// is not listed and false is returned. A MinValue local date is always older, so the
			// row stays checked.
			if (m_bRevPreviousUpdatingInformationToDownloadFiles)
			{
				if (bDateForZipGotten)
				{
					if (dtDateForZip != Convert.ToDateTime(null))
						lvsiDatePc.Text = dtDateForZip.ToLongDateString();
					else
						lvsiDatePc.Text = "Not Known";

					if (dtDateForZip >= zip.ModifiedDate)
					{
						if (TalneNexSettings.Instance.IsDowngrade)
							bSelectedForDownload = true;
						else
						{
							if (TalneNexSettings.Instance.ListToDownloadAssociated ==
							    ListToDownload.kUpdateModules)
								bSelectedForDownload = false;
							else
								bInsert = false;
						}
					}
				}
				else
					lvsiDatePc.Text = "Not Known";
			}
			else
				lvsiDatePc.Text = "Not Known";

			lvi.SubItems.Add(lvsiDatePc);

			// Size
			lvi.SubItems.Add(TextManager.FormatAsIntegerNumber(zip.FileSizeInKBRounded + "")).Name = "chSize";

			lvi.SubItems.Add("").Name = "chStatus";

			// Rows judged up to date are dropped here, after being built but before being added to
			// the list.
			if (!bInsert)
				return bInsert;

			// File will be added and the check settings is applied
			lvi.Checked = bSelectedForDownload;

			// Check if file type is selected, only in some cases
			if (TalneNexSettings.Instance.AllowToCheckSpecificZipFileTypes &&
			    m_rbUpdateSpecificZipFileTypes.Checked &&
			    !IsZipFileTypeSelectedInZipFileTypeList(zip))
			{
				// The type filter only unchecks the row; it never removes it from the list.
				lvi.Checked = false;
			}

			m_ctrlLvZipDownload.Items.Add(lvi);

			// Refreshed after each row, so the list updates while a long zip list loads.
			RefreshZipDownloadList();

			return bInsert;
		}

		/// <summary>
		/// Loads the zip files list
		/// </summary>
		/// <param name="cpsv"></param>
		/// <param name="downloadLoc"></param>
		/// <param name="strZipFiles"></param>
		private void LoadZipFilesList(WebProduct wp, CPSubVersion cpsv,
			CDownloadLocation downloadLoc, string strZipFiles)
		{
			// Dates and sizes come back as arrays parallel to the split names. Example: for
			// "a.zip;b.zip", dates[0] and sizes[0] belong to a.zip. Any mismatch aborts the whole
			// load without a message.
			try
			{
				// Only gets Files to Download
				DateTime[] arDatesOfZipsFiles = ValidationService.Instance.
					GetLastModifyDate(downloadLoc.DirectoryPath, strZipFiles);

				// Without server dates nothing is listed.
				if (arDatesOfZipsFiles == null ||
				    arDatesOfZipsFiles.Length == 0)
					return;

				long[] arFilesSizesInBytes =
					ValidationService.Instance.GetFilesSizeInBytes(m_strFTPSerRootFolder,
						downloadLoc.DirectoryPath, strZipFiles);

				// If some file doesn't exist, the array of files sizes in bytes will be null
				if (arFilesSizesInBytes == null)
					return;

				if (arDatesOfZipsFiles.Length != arFilesSizesInBytes.Length)
					return;

				string[] arFiles = strZipFiles.Split(';');

				if (arFiles == null ||
				    arFiles.Length == 0)
					return;

				List<string> lstZipFiles = arFiles.ToList<string>();
				Dictionary<string, ZipFile> htAllowedZips =
					GALVATECUserFPLocal.Instance.GetZipFilesFromZipFileNames(lstZipFiles);

				if (htAllowedZips == null ||
				    htAllowedZips.Count == 0)
					return;

				int iPos = -1;
				foreach (string strZipFile in arFiles)
				{
					// iPos grows before the empty-name skip, so indexes stay aligned with the date
					// and size arrays even for empty entries such as those from a trailing
					// semicolon.
					iPos++;

					if (String.IsNullOrEmpty(strZipFile))
						continue;

					// Names that do not resolve to a ZipFile are skipped silently.
					if (htAllowedZips.ContainsKey(strZipFile))
					{
						ZipFile zf = htAllowedZips[strZipFile];
						if (zf == null)
							continue;

						// Insert only files that could be recovered from Web
						if (arDatesOfZipsFiles[iPos] == Convert.ToDateTime(null))
							continue;

						// The server values are written onto the shared ZipFile object before
						// insertion, so InsertZipFile compares against them.
						zf.ModifiedDate = arDatesOfZipsFiles[iPos];
						zf.FileSizeInBytes = arFilesSizesInBytes[iPos];

						// Not Date
						if (arDatesOfZipsFiles[iPos].Year >= 2000)
							InsertZipFile(wp, cpsv, zf);
					}
				}
			}
			catch (Exception exc)
			{
				string strMsg = zenraVio.Utilities.GetExceptionMsg(exc);
				MessageManager.ShowMessage(Application.ProductName, messageType.Error, strMsg);
			}
		}

		/// <summary>
		/// Inserts zip files in the listview to select for downloading
		/// </summary>
		/// <param name="wp"></param>
		/// <param name="cpsv"></param>
		/// <param name="lstZipFiles"></param>
		/// <returns></returns>
		private bool InsertZipFiles(WebProduct wp, CPSubVersion cpsv,
			List<ZipFile> lstZipFiles)
		{
			// True means only that the arguments were usable; the results of the individual
			// insertions are ignored.
			if (wp == null)
				return false;

			if (cpsv == null)
				return false;

			if (lstZipFiles == null ||
			    lstZipFiles.Count == 0)
				return false;

			foreach (ZipFile zip in lstZipFiles)
			{
				if (zip != null)
					InsertZipFile(wp, cpsv, zip);
			}

			return true;
		}

		#endregion

		/// <summary>
		/// Environment.GetCommandLineArgs puts the program path first. When that first entry is an
		/// existing file it is dropped and the rest are trimmed; otherwise every entry is parsed as
		/// is. Example: the exe path followed by "/licId:5" leaves only "/licId:5".
		/// </summary>
		private static AppArguments GetAppArguments()
		{
			string[] arStrArgs = Environment.GetCommandLineArgs();

			if (arStrArgs == null ||
			    arStrArgs.Length < 1)
				return null;

			string strExePath = arStrArgs.First();
			bool bAppRunning = true;

			if (!String.IsNullOrEmpty(strExePath))
			{
				if (File.Exists(strExePath))
					bAppRunning = false;
			}

			List<string> lstStrArgs = new List<string>();

			if (bAppRunning)
				lstStrArgs = arStrArgs.ToList<string>();
			else
			{
				if (arStrArgs.Length > 1)
				{
					int iVal = 0;
					foreach (string strArg in arStrArgs)
					{
						iVal++;

						if (iVal == 1)
							continue;

						lstStrArgs.Add(strArg.Trim());
					}
				}
			}

			string[] arStrArgsAux = lstStrArgs.ToArray();

			// No arguments left, or a failed parse, gives null, which the callers treat as having
			// no command-line arguments.
			if (arStrArgsAux == null ||
			    arStrArgsAux.Length == 0)
				return null;

			AppArguments appArguments = new AppArguments();

			if (!Parser.ParseArgumentsWithUsage(arStrArgsAux, appArguments))
			{
				return null;
			}

			return appArguments;
		}

		/// <summary>
		/// Builds the arguments from strings. A value that TryParse rejects leaves the AppArguments
		/// field at its default; for example, the "" version type passed by the auto-updating path
		/// leaves softwareVersionType unset.
		/// </summary>
		private static AppArguments GetAppArguments(
			string strProductName, string strSoftwareVersionType,
			string strModulesList, string strZipsList, string strCPSubVersionInstallPath,
			string strLicenseId, string strUserPassword, string strUpdateMode,
			bool bShowMessages, bool bRestartAlroLix,
			bool bRunAlroLixToCheckUpdates,
			bool bNotifyUpdateFinished)
		{
			AppArguments appArguments = new AppArguments();

			appArguments.productName = strProductName;
			softVersionType svt = softVersionType.Unknown;
			if (Enum.TryParse(strSoftwareVersionType, out svt))
			{
				appArguments.softwareVersionType = (int) svt;
			}

			appArguments.moduleNamesList = strModulesList;
			appArguments.zipNamesList = strZipsList;
			appArguments.installationPath = strCPSubVersionInstallPath;

			int iLicenseId;
			if (int.TryParse(strLicenseId, out iLicenseId))
			{
				appArguments.licenseId = iLicenseId;
			}

			appArguments.userPassword = strUserPassword;
			UpdateMode updateMode = UpdateMode.UpdateAll;
			if (Enum.TryParse(strUpdateMode, out updateMode))
			{
				appArguments.updateMode = (int) updateMode;
			}

			appArguments.showMessages = bShowMessages;
			appArguments.restartAlroLix = bRestartAlroLix;
			appArguments.runAlroLixToCheckUpdates = bRunAlroLixToCheckUpdates;
			appArguments.notifyUpdateFinished = bNotifyUpdateFinished;

			return appArguments;
		}

		private static void CurrentDomain_ProcessExit(object sender, EventArgs args)
		{
		}
		
		#region Main Function

		/// <summary>
		/// Main blocks on a separate STA thread that runs the updater, then ends the process with
		/// its result through Environment.Exit. The async lambda is treated as async void, so Join
		/// returns once its first await yields; Main then awaits the result, so the run still ends
		/// with RunApp's exit code.
		/// </summary>
		[STAThread]
		static async Task<int> Main(string[] arStrArgs)
		{
			// iResult and tcsResult are captured by the thread's lambda, which is how the result
			// gets back to Main.
			int iResult = 0;
			TaskCompletionSource<int> tcsResult = new TaskCompletionSource<int>();
			Thread thread = new Thread(async () =>
			{
				iResult = await RunApp(arStrArgs);
				tcsResult.SetResult(iResult);
				
				Environment.Exit(iResult);
			});
			
			// The apartment state has to be set before Start, since SetApartmentState throws once
			// the thread is running.
			thread.SetApartmentState(ApartmentState.STA);
			thread.Start();
			thread.Join();

			return await tcsResult.Task;
		}

		/// <summary>
		/// Updates the updater product first, then runs the local executable with the original
		/// request turned into switches, and returns that process's exit code.
		/// </summary>
		private static async Task<int> LaunchAutoRunningFromCommandLineWithAutoUpdating(AppArguments appArguments)
		{
			if (appArguments == null)
				return (int)talneNexResult.NoExistArguments;

			string strUpdaterInstallPath = "";
			// The updater is a product component when a folder named UpdaterFolderName exists
			// directly under the installation path; otherwise GetTalneNexDirectoryPath is called
			// with false.
			string strUpdaterPathWithoutVersionNumber = appArguments.installationPath + "\\" + ProductManager.Instance.UpdaterFolderName;
			bool bUpdaterDirectoryIsProductComponent = false;

			if (Directory.Exists(strUpdaterPathWithoutVersionNumber))
			{
				strUpdaterInstallPath = appArguments.installationPath;
				bUpdaterDirectoryIsProductComponent = true;
			}
			else
			{
				strUpdaterInstallPath = Utilities.GetTalneNexDirectoryPath(bUpdaterDirectoryIsProductComponent);
			}

			Console.WriteLine("Updater Install Path = " + strUpdaterInstallPath);
			Console.WriteLine("Is Updater Directory a Product Component = " + bUpdaterDirectoryIsProductComponent);

			// The updater itself is updated with "All" modules and zips and reuses the caller's
			// license, password, mode and message flags.
			AppArguments appArgumentsForUpdaterProduct = GetAppArguments(ProductManager.Instance.TalneNexProductName,
				"",
				"All",
				"All",
				strUpdaterInstallPath,
				appArguments.licenseId.ToString(),
				appArguments.userPassword,
				appArguments.UpdateModeAssociated.ToString(),
				appArguments.showMessages,
				appArguments.restartAlroLix,
				appArguments.runAlroLixToCheckUpdates,
				appArguments.notifyUpdateFinished);

			// The updater updates itself first. Any failure code (above None) stops the run
			// before relaunching.
			if (await AutomaticUpdatesManager.Instance.UpdateProductManager(appArgumentsForUpdaterProduct) >
			    talneNexResult.None)
				return (int)talneNexResult.AutoUpdatingFail;

			// The relaunched executable is named after the updater product and sits in the startup
			// folder; if it is missing, the run fails with UpdateAfterAutoUpdateFail.
			string strTalneNexLocalPath = Application.StartupPath + "\\" +
			                                ProductManager.Instance.TalneNexProductName + ".exe";

			if (!File.Exists(strTalneNexLocalPath))
				return (int) talneNexResult.UpdateAfterAutoUpdateFail;

			// Only the installation path is quoted, so the other values must contain no spaces to
			// stay single arguments.
			string strArguments = "/runMod:2 " + "/chkLic:+ " + "/startIfUpdIsNotRun:- " +
			                      "/proName:" + appArguments.productName + " " +
			                      "/softVerType:" + appArguments.softwareVersionType + " " +
			                      "/modsList:" + appArguments.moduleNamesList + " " +
			                      "/zipsList:" + appArguments.zipNamesList + " " +
			                      "/instPath:\"" + appArguments.installationPath + "\" " +
			                      "/licId:" + appArguments.licenseId;

			// The password switch is added only when a password exists.
			if (!String.IsNullOrEmpty(appArguments.userPassword))
				strArguments = strArguments + " /usrPass:" + appArguments.userPassword;

			strArguments = strArguments + " /updMod:" + appArguments.updateMode;

			// Shows Messages
			string strVal = "";
			// Each boolean flag is written as "+" for true and "-" for false, the form the
			// switches expect.
			if (appArguments.showMessages)
				strVal = "+";
			else
				strVal = "-";

			strArguments = strArguments + " /shwMsgs:" + strVal;

			// Restarts GarviNixProductsNotifer
			if (appArguments.restartAlroLix)
				strVal = "+";
			else
				strVal = "-";

			strArguments = strArguments + " /restProdNotif:" + strVal;

			// Run GarviNixProductsNotifer to Check Updates
			if (appArguments.runAlroLixToCheckUpdates)
				strVal = "+";
			else
				strVal = "-";

			strArguments = strArguments + " /runProdNotifToChkUpd:" + strVal;

			// Notify Update Finished
			if (appArguments.notifyUpdateFinished)
				strVal = "+";
			else
				strVal = "-";

			strArguments = strArguments + " /notifUpdFin:" + strVal;
			
			// A target version is passed only when a specific version was requested.
			if (appArguments.UpdateToSpecificVersion)
				strArguments = strArguments + " /verToUpdate:" + appArguments.ProductVersionToUpdate.FullVersion;

			Process proc = null;
			try
			{
				proc = new Process();
				ProcessStartInfo startInfo =
					new ProcessStartInfo(strTalneNexLocalPath, strArguments);

				proc.StartInfo = startInfo;
				proc.Start();
				// Blocks until the relaunched process ends, so its exit code becomes this method's
				// result.
				proc.WaitForExit();

				return proc.ExitCode;
			}
			catch (Exception)
			{
				// Any failure to start or wait on the process is reported as
				// UpdateAfterAutoUpdateFail.
				return (int)talneNexResult.UpdateAfterAutoUpdateFail;
			}
			finally
			{
				// The Process object is released on every path, including after a successful
				// return.
				if (proc != null)
					proc.Close();
			}
		}
		#endregion

		#endregion

		#endregion
	}
}
