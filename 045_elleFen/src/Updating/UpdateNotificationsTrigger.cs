/*
 * Passes an update check for an AppInfo to the UpdateNotificationsManager singleton through one
 * shared instance, and shows any exception from that call as an error message box instead of
 * letting it escape.
 */
using garviNix.cysaRel;
using zenraVio.Applications;
using System;
using System.Windows;

namespace elleFen.Updating
{
    public class UpdateNotificationsTrigger
    {
        public static UpdateNotificationsTrigger Instance { get; private set; } = new UpdateNotificationsTrigger();

        public void CheckUpdate(AppInfo appInfo, bool bShowWaitCursor = false)
        {
            try
            {
                calvaTra.Updating.Notifications.UpdateNotificationsManager.Instance.CheckUpdateX(appInfo, bShowWaitCursor);
            }
            catch (Exception ex)
            {
                // Get the ex.ToString message
                string strException = ex.ToString();
                
                // The translated message is followed by a blank line and the full exception text,
                // stack trace included.
                MessageBox.Show(garviNix.Localisation.Localisation.Translate("|There was an error to check updates.|") + "\n\n" + strException, ProductManager.Instance.ElleFenAppName, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
