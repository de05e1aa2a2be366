/*
 * Checks for product updates either in-process through CheckUpdateX or by starting a separate
 * updater executable through CheckUpdate. CheckUpdateX asks UpdatesManager for the user's
 * permissions and the available update, and uses a registry reminder date to decide whether to
 * show anything. It then hosts a WPF window whose view model events come back here to save the
 * next reminder date and close the window. CheckUpdate finds the executable and starts it with the
 * application info as JSON in its only argument. Both return silently unless LicensingManager
 * reports a user version.
 */
using garviNix.cysaRel;
using calvaTra.Applications;
using calvaTra.Licensing;
using calvaTra.Updating.UI;
using calvaTra.Updating.ViewModels;
using calvaTra.Utils.Registry;
using garviNix.Localisation;
using zenraVio;
using zenraVio.Applications;
using zenraVio.Diagnostics;
using zenraVio.Updating;
using Newtonsoft.Json;
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Application = System.Windows.Forms.Application;

namespace calvaTra.Updating.Notifications
{
    public class UpdateNotificationsManager
    {
        #region Properties
        /// <summary>
        /// Single shared instance; the constructor is private, but the setter is public, so the
        /// instance can be replaced.
        /// </summary>
        public static UpdateNotificationsManager Instance { get; set; } = new UpdateNotificationsManager();
        #endregion
        

        #region Constructors
        private UpdateNotificationsManager() 
        {
        }
        #endregion


        #region Private
        /// <summary>
        /// Returns a failed result with a message when appInfo is null or the permissions query
        /// fails; otherwise the permissions, in parsed and JSON form, are passed on and
        /// UpdatesManager's result is returned unchanged.
        /// </summary>
        private async Task<UpdatesNotificationResult> GetUpdateNotification(AppInfo appInfo)
        {
            UpdatesNotificationResult updateNotificationRes = new UpdatesNotificationResult();

            if (appInfo == null) 
            {
                updateNotificationRes.Message = Localisation.Translate("|The application information could not be recovered to query new updates.|");
                updateNotificationRes.Result = false;
                return updateNotificationRes;
            }

            //get the products permissions for the user
            ReadUserAppsPermsReply readUserAppsResult = await UpdatesManager.Instance.GetReadUserAppsPermissionsFromDriveOrTacticalCloud(appInfo);
            if (!readUserAppsResult.Result)
            {
                updateNotificationRes.Message = readUserAppsResult.ReturnMsg;
                updateNotificationRes.Result = false;
                return updateNotificationRes;
            }

            //query the available product updates
            updateNotificationRes = UpdatesManager.Instance.GetUpdateNotification(appInfo, readUserAppsResult.Permissions, readUserAppsResult.JsonPermissions);

            return updateNotificationRes;
        }

        private void OperationStarted(UpdateNotificationVM updateNotificationVM)
        {

        }

        private void UpdateNotificationVM_UpdateToNewestVersionShotStarted(UpdateNotificationVM updateNotificationVM)
        {
            OperationStarted(updateNotificationVM);
        }

        private void UpdateNotificationVM_PostponeUpdateStarted(UpdateNotificationVM updateNotificationVM)
        {
            OperationStarted(updateNotificationVM);
        }

        /// <summary>
        /// Closes the window kept in the view model's Tag only when asked to; a null view model or
        /// a Tag that is not a WndUpdateNotification leaves everything open.
        /// </summary>
        private void OperationFinished(UpdateNotificationVM updateNotificationVM, bool bCloseDialog)
        {
            if (updateNotificationVM == null) { return; }

            if (!(updateNotificationVM.Tag is WndUpdateNotification)) { return; }

            WndUpdateNotification wndUpdateNotification = (WndUpdateNotification)updateNotificationVM.Tag;

            if (bCloseDialog)
            {
                wndUpdateNotification.Close();
            }

            wndUpdateNotification = null;
        }

        private void UpdateNotificationVM_UpdateToNewestVersionShotFinished(UpdateNotificationVM updateNotificationVM)
        {
            if(updateNotificationVM != null)
            {
                // After an update attempt the next reminder is pushed DefaultDaysForNextReminder
                // days ahead; with 7 and a run at noon on day 10, the stored date is noon on day
                // 17.
                RegistryTools.Instance.SaveUpdateReminderDateToRegistry(DateTime.Now.AddDays(updateNotificationVM.DefaultDaysForNextReminder), updateNotificationVM.AppInfo);
            }

            OperationFinished(updateNotificationVM, true);
        }

        private void UpdateNotificationVM_PostponeUpdateFinished(UpdateNotificationVM updateNotificationVM, bool bCloseDialog)
        {
            OperationFinished(updateNotificationVM, bCloseDialog);
        }

        /// <summary>
        /// The check is due once the current time reaches the date stored in the registry, so a
        /// stored date of tomorrow skips it until then; a null appInfo never requires a check.
        /// </summary>
        private bool IsUpdateCheckRequired(AppInfo appInfo)
        {
            if (appInfo == null) { return false; }

            DateTime dtNextCheck = RegistryTools.Instance.GetUpdateReminderDateFromRegistry(appInfo);

            if (DateTime.Now >= dtNextCheck)
            { return true; }

            return false;
        }

        /// <summary>
        /// Maps platform code "ACA" to process name "acad" and "RVT" to "Revit"; other codes, or no
        /// running match, give null, and with several matches the first one listed is used.
        /// </summary>
        private Process GetFirstProcessByProductPlatform(AppInfo appInfo)
        {
            if (appInfo == null) { return null; }

            string strProcessName = "";

            if (appInfo.PlatformCode == "ACA")
            {
                strProcessName = "acad";
            }
            else if (appInfo.PlatformCode == "RVT")
            {
                strProcessName = "Revit";
            }
            else
            { return  null; }

            Process[] processes = Process.GetProcessesByName(strProcessName);

            if (processes == null || processes.Length == 0) { return null; }

            return processes[0];
        }
        #endregion


        #region Public
        /// <summary>
        /// Being async void, this cannot be awaited by the caller; the modal window is shown from
        /// inside it after the awaits complete.
        /// </summary>
        public async void CheckUpdateX(AppInfo appInfo ,bool bShowWaitCursor = false)
        {
            if (!LicensingManager.Instance.IsUserVersion())
            { return; }

            UpdatesNotificationResult updateNotificationRes = new UpdatesNotificationResult();

            Cursor cursor = Mouse.OverrideCursor;

            if (appInfo == null)
            {
                updateNotificationRes.Message = Localisation.Translate("|The application information could not be recovered to query new updates.|");
                updateNotificationRes.Result = false;
                return;
            }

            try
            {
                DateTime dtInstallDate = GalvatecIO.GetProductInstallationDateFromRegistry(appInfo.ProductName);
                // Days counts whole days only, so an installation 2 days and 23 hours old still
                // gives 2 and takes the branch below.
                int iDaysInstalled = DateTime.Now.Subtract(dtInstallDate).Days;

                bool bUpdateNotificationChecked = false;

                // Soon after installation the notification is fetched at once and customer files
                // are updated from its download location; a failed file update is only written to
                // the console.
                if (iDaysInstalled <= 2)
                {
                    updateNotificationRes = await GetUpdateNotification(appInfo);
                    bUpdateNotificationChecked = true;

                    StringBuilder sbLog = new StringBuilder();
                    UpdateResult updateResult = await UpdatesManager.Instance.UpdateCustomerFiles(appInfo, updateNotificationRes.DownloadLocationToUpdate, sbLog);
                    if (!updateResult.Result)
                    {
                        Console.WriteLine(updateResult.ReturnMsg);
                        Console.WriteLine(sbLog.ToString());
                    }
                }

                // Result is set to true before each early return because the finally block shows
                // an error box whenever Result is false.
                if(updateNotificationRes.IsCurrentVersionUpdated)
                {
                    updateNotificationRes.Result = true;
                    return;
                }

                if (!IsUpdateCheckRequired(appInfo))
                { 
                    updateNotificationRes.Result = true;
                    return; 
                }

                // The wait cursor is set only once a check is due; the finally block puts the
                // saved cursor back.
                if (bShowWaitCursor)
                {
                    Mouse.OverrideCursor = Cursors.Wait;
                }

                if(!bUpdateNotificationChecked)
                {
                    updateNotificationRes = await GetUpdateNotification(appInfo);
                }

                // A failed query leaves Result false, so the finally block reports its message; an
                // empty message means there is nothing to announce and the method ends quietly.
                if (!updateNotificationRes.Result)
                { return; }

                if (string.IsNullOrEmpty(updateNotificationRes.Message))
                {
                    return;
                }

                WndUpdateNotification wndUpdateNotification = new WndUpdateNotification();

                // The window is kept in Tag so OperationFinished can close it when the view model
                // raises its finish events.
                UpdateNotificationVM updateNotificationVM = new UpdateNotificationVM() 
                { 
                    AppInfo = appInfo, 
                    DownloadLocationToUpdate = updateNotificationRes.DownloadLocationToUpdate, 
                    Tag = wndUpdateNotification, UpdateReminderUCVM = new UpdateReminderUCVM() 
                };

                updateNotificationVM.UpdateToNewestVersionShotStarted += UpdateNotificationVM_UpdateToNewestVersionShotStarted;
                updateNotificationVM.UpdateToNewestVersionShotFinished += UpdateNotificationVM_UpdateToNewestVersionShotFinished;

                updateNotificationVM.PostponeUpdateStarted += UpdateNotificationVM_PostponeUpdateStarted;
                updateNotificationVM.PostponeUpdateFinished += UpdateNotificationVM_PostponeUpdateFinished;

                // Reminder choices offered in the window are capped at 28 days or 4 weeks.
                if(updateNotificationVM.UpdateReminderUCVM.UpdateReminder != null)
                {
                    updateNotificationVM.UpdateReminderUCVM.UpdateReminder.MaximumDays = 28;
                    updateNotificationVM.UpdateReminderUCVM.UpdateReminder.MaximumWeeks = 4;
                }

                wndUpdateNotification.DataContext = updateNotificationVM;

                // Setting the host program's main window as owner keeps the dialog above that
                // window and minimizes it along with it.
                Process product = GetFirstProcessByProductPlatform(appInfo);

                if (product != null)
                {
                    System.Windows.Interop.WindowInteropHelper interopHelper = new System.Windows.Interop.WindowInteropHelper(wndUpdateNotification);
                    interopHelper.Owner = product.MainWindowHandle;
                }

                wndUpdateNotification.ShowDialog();
            }
            catch (Exception ex)
            {
                updateNotificationRes.Message = ex.ToString();
                updateNotificationRes.Result = false;
                return;
            }
            finally
            {
                string strMessage = "";
                // Runs on every exit from the try, so each failure path, exceptions included, ends
                // in one error box and the cursor is restored.
                if (!updateNotificationRes.Result)
                {
                    strMessage = Localisation.Translate("|The check of the update failed.|");
                    strMessage += !string.IsNullOrEmpty(updateNotificationRes.Message) ? "\n\n" + updateNotificationRes.Message : "";
                    MessageBox.Show(strMessage, Application.ProductName, MessageBoxButton.OK, MessageBoxImage.Error);
                }

                if (bShowWaitCursor)
                {
                    Mouse.OverrideCursor = cursor;
                }
            }
        }

        /// <summary>
        /// Looks for the updater executable in this assembly's directory first, then in the
        /// directory Utilities returns for UpdaterFolderName; an empty string means it was not
        /// found.
        /// </summary>
        private string GetElleFenApp()
        {
            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            if (executingAssembly == null) { return ""; }
            if(!File.Exists(executingAssembly.Location)) { return ""; }

            FileInfo fiExecutingAssembly = new FileInfo(executingAssembly.Location);

            string strPath = fiExecutingAssembly.Directory.FullName + "\\" + ProductManager.Instance.ElleFenAppName + ".exe";
            if (File.Exists(strPath)) { return strPath; }

            string strParentLevelDirPath = Utilities.GetFirstDirPathOfADirNameFromParentDirectoryLevels(fiExecutingAssembly.Directory.FullName, ProductManager.Instance.UpdaterFolderName);
            if (string.IsNullOrEmpty(strParentLevelDirPath) || !Directory.Exists(strParentLevelDirPath)) { return ""; }

            strPath = strParentLevelDirPath + "\\" + ProductManager.Instance.ElleFenAppName + ".exe";
            if (File.Exists(strPath)) { return strPath; }

            return "";
        }

        /// <summary>
        /// Quotes one argument by the Windows command-line rules so the receiver reads it back
        /// unchanged. Backslashes are counted: before a quote they are doubled plus one to escape
        /// it, before other characters they are copied, and at the end they are doubled because the
        /// closing quote follows. Example: a\"b becomes "a\\\"b" and C:\dir\ becomes "C:\dir\\".
        /// </summary>
        private static string QuoteCommandLineArgument(string strArg)
        {
            StringBuilder sb = new StringBuilder("\"");
            int iBackslashes = 0;
            foreach (char c in strArg)
            {
                if (c == '\\') { iBackslashes++; continue; }
                if (c == '"') { sb.Append('\\', iBackslashes * 2 + 1); sb.Append('"'); }
                else { sb.Append('\\', iBackslashes); sb.Append(c); }
                iBackslashes = 0;
            }
            sb.Append('\\', iBackslashes * 2);
            sb.Append('"');
            return sb.ToString();
        }

        public void CheckUpdate(AppInfo appInfo, bool bShowWaitCursor = false)
        {
            if (!LicensingManager.Instance.IsUserVersion())
            {
                return;
            }

            if (appInfo == null)
            {
                return;
            }

            try
            {
                string strElleFenApp = GetElleFenApp();
                // An empty path from GetElleFenApp fails this test too, and the message then shows
                // that empty path.
                if(!File.Exists(strElleFenApp))
                {
                    MessageBox.Show(Localisation.Translate("|The '" + ProductManager.Instance.ElleFenAppName + "' application to check new updates was not found.|") + "\n\n" +
                            Localisation.Translate("|Path = '" + strElleFenApp + "'|"), Application.ProductName, MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                // An updater process that is already running is left alone and no second one is
                // started.
                if(ProcessesManager.Instance.GetFirstProcessByName(ProductManager.Instance.ElleFenAppName) != null)
                {
                    return;
                }

                // The whole application info travels as JSON in one argument, quoted so that its
                // quotes and spaces survive.
                string strAppInfoSerialized = JsonConvert.SerializeObject(appInfo);

                Process.Start(strElleFenApp, QuoteCommandLineArgument(strAppInfoSerialized));
            }
            catch (Exception ex)
            {
                MessageBox.Show(Localisation.Translate("|The check of the update failed.|") + "\n\n" + ex.ToString(), Application.ProductName, MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
        }
        #endregion
    }
}
