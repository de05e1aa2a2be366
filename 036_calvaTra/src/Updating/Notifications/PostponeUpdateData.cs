/*
 * Carries what PostponeUpdateCommand needs: the application whose reminder is saved, the chosen
 * reminder, and whether the notification window should close afterwards.
 */
using garviNix.cysaRel;

namespace calvaTra.Updating.Notifications
{
    public class PostponeUpdateData
    {
        public AppInfo AppInfo { get; set; }
        public UpdateReminder UpdateReminder { get; set; }
        public bool CloseDialog { get; set; }

        public PostponeUpdateData() 
        {
        }

        public PostponeUpdateData(AppInfo appInfo, UpdateReminder updateReminder, bool bCloseDialog) 
        {
            AppInfo = appInfo;
            UpdateReminder = updateReminder;
            CloseDialog = bCloseDialog;
        }
    }
}
