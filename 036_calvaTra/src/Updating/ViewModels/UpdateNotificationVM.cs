using calvaTra.Updating.Commands;
using calvaTra.Updating.Notifications;
using garviNix.cysaRel;
using zenraVio;

namespace calvaTra.Updating.ViewModels
{
    /// <summary>
    /// View model of the update notification window: the product, the version to update to, the
    /// update and postpone commands, whose start and end are passed on with this view model.
    /// </summary>
    public class UpdateNotificationVM
    {
        public delegate void UpdateNotificationVMDel(UpdateNotificationVM updateNotificationVM);
        public delegate void PostponeUpdateFinishedDel(UpdateNotificationVM updateNotificationVM, bool bCloseDialog);

        public event UpdateNotificationVMDel UpdateToNewestVersionShotStarted;
        public event UpdateNotificationVMDel UpdateToNewestVersionShotFinished;
        public event UpdateNotificationVMDel PostponeUpdateStarted;
        public event PostponeUpdateFinishedDel PostponeUpdateFinished;

        public AppInfo AppInfo { get; set; }
        public CDownloadLocation DownloadLocationToUpdate { get; set; }
        public object Tag { get; set; }
        public UpdateReminderUCVM UpdateReminderUCVM { get; set; }
        /// <summary>
        /// One day unless the owner sets another number.
        /// </summary>
        public int DefaultDaysForNextReminder { get; set; } = 1;

        public string UpdateMsg
        {
            get
            {
                // Empty until both the product and the version are set, so a binding shows nothing
                // rather than throwing.
                if (AppInfo == null || DownloadLocationToUpdate == null) return "";
                return string.Format(garviNix.Localisation.Localisation.Translate("|A new version '{0}' of '{1}' is available.|"), DownloadLocationToUpdate.ToString(), AppInfo.ProductDisplayName);
            }
        }

        public UpdateToNewestVersionCommand UpdateToNewestVersionCommand { get; } = new UpdateToNewestVersionCommand();
        public PostponeUpdateCommand PostponeUpdateCommand { get; } = new PostponeUpdateCommand();

        public PostponeUpdateData PostponeUpdateData
        {
            // A new PostponeUpdateData on every read, built from the current product and reminder.
            // The reminder is null while there is no UpdateReminderUCVM.
            get { return new PostponeUpdateData(AppInfo, UpdateReminderUCVM?.UpdateReminder, true); }
        }

        /// <summary>
        /// The commands are created with the instance, so they are wired once here. Each relayed
        /// event carries this view model, so one listener can tell many notifications apart.
        /// </summary>
        public UpdateNotificationVM()
        {
            UpdateToNewestVersionCommand.UpdateShotStarted += () => UpdateToNewestVersionShotStarted?.Invoke(this);
            UpdateToNewestVersionCommand.UpdateShotFinished += () => UpdateToNewestVersionShotFinished?.Invoke(this);
            PostponeUpdateCommand.PostponeUpdateStarted += () => PostponeUpdateStarted?.Invoke(this);
            PostponeUpdateCommand.PostponeUpdateFinished += bCloseDialog => PostponeUpdateFinished?.Invoke(this, bCloseDialog);
        }
    }
}
