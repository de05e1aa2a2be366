namespace calvaTra.Settings
{
    /// <summary>
    /// Reminder choices are Never, Days or Weeks, numbered from zero.
    /// </summary>
    public enum ReminderTime
    {
        Never,
        Days,
        Weeks
    }
}
