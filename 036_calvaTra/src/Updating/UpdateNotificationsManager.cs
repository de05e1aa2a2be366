/*
 * Checks for an update and, on success, shows a modal notification window. The static constructor
 * creates the single instance behind Instance. CheckUpdate may show a wait cursor while it awaits
 * NotifyAndRunUpdate. Its finally block shows any failure or caught exception in an error box and
 * restores the previous cursor. Only a successful result reaches the code that builds the view
 * model and shows the window.
 */
using garviNix.cysaRel;
using cysaRel.GalvatecProductsLicensing;
using calvaTra.Updating.UI;
using calvaTra.Updating.ViewModels;
using garviNix.Localisation;
using zenraVio.Updating;
using System;
using System.Windows;
using System.Windows.Input;

namespace calvaTra.Updating
{
    public partial class UpdateNotificationsManager
    {
        public static UpdateNotificationsManager Instance { get; set; } 
        static UpdateNotificationsManager() 
        {
            Instance = new UpdateNotificationsManager ();
        }

        private UpdateNotificationsManager() 
        { 
        }

        public async void CheckUpdate(AppInfo appInfo, bool bShowWaitCursor=false)
        {
            // Created up front so the finally block has a result to inspect even when
            // NotifyAndRunUpdate throws.
            UpdatesNotificationResult updNotRes = new UpdatesNotificationResult();

            if (appInfo==null)
                return;

            Cursor prevCursor = Mouse.OverrideCursor;

            try
            {
                if (bShowWaitCursor) Mouse.OverrideCursor = Cursors.Wait;

                updNotRes = await NotifyAndRunUpdate(appInfo);
                if (!updNotRes.Result)
                    return;
            }
            catch (Exception exc)
            {
                updNotRes.Message = exc.ToString();
                updNotRes.Result = false;
                // The finally block still runs after this return, so the exception text shows in
                // the error box.
                return;
            }
            finally 
            {
                if (!updNotRes.Result)
                {
                    string sTxtA = "";
                    sTxtA = Localisation.Translate("|The check of the update failed.|");
                    sTxtA += string.IsNullOrEmpty(updNotRes.Message) == false ? "\n\n" + updNotRes.Message : "";
                    MessageBox.Show(sTxtA, System.Windows.Forms.Application.ProductName, MessageBoxButton.OK, MessageBoxImage.Error);
                }
                if (bShowWaitCursor) Mouse.OverrideCursor = prevCursor;
            }
            WndUpdateNotification wnd = new WndUpdateNotification();
            UpdateNotificationVM vm = new UpdateNotificationVM()
            { 
                AppInfo = appInfo, 
                DownloadLocationToUpdate = updNotRes.DownloadlocationToUpdate, 
                UpdateReminderUCVM = new UpdateReminderUCVM() 
            };
            wnd.DataContext = vm;
            // Blocks until the user closes the window.
            wnd.ShowDialog();
        }
    }
}
