using calvaTra.Updating.Notifications;

namespace calvaTra.Updating.ViewModels
{
    /// <summary>
    /// View model of the reminder part of the update notification: the reminder the user edits.
    /// </summary>
    public class UpdateReminderUCVM
    {
        public UpdateReminder UpdateReminder { get; set; } = new UpdateReminder();
    }
}
