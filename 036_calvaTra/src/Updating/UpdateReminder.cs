using System.ComponentModel;

using calvaTra.Settings;

namespace calvaTra.Updating
{
	/// <summary>
	/// Implementation of <seealso cref="INotifyPropertyChanged"/> for the Update Reminder
	/// </summary>
	public class UpdateReminder : INotifyPropertyChanged
	{
		/// <summary>
		/// Defaults kept by the zero-args constructor: remind again after one day.
		/// </summary>
		private ReminderTime m_ReminderTime = ReminderTime.Days;
        private int m_iUnitsOfTime = 1;

		/// <summary>
		/// The time unit of the reminder
		/// </summary>
        public ReminderTime ReminderTime
        {
            get { return m_ReminderTime; }
            set
            {
                // Setting the current value again raises no event, so a bound control writing back
                // an unchanged value does not start another update round.
                if (ReminderTime == value)
                    return;

                m_ReminderTime = value;
                NotifyPropertyChanged("ReminderTime");
            }
        }

		/// <summary>
		/// The amount of time units
		/// </summary>
        public int UnitsOfTime
        {
            get { return m_iUnitsOfTime; }
            set
            {
                if (UnitsOfTime == value)
                    return;

                m_iUnitsOfTime = value;
                NotifyPropertyChanged("UnitsOfTime");
            }
        }

        /// <summary>
        /// Zero-args constructor
        /// </summary>
		public UpdateReminder()
        {
		}

        /// <summary>
        /// Constructor with initial settings
        /// </summary>
		public UpdateReminder(ReminderTime reminderTime, int iUnitsOfTime)
            : this()
        {
            // Goes through the setters, but no handler can be attached yet, so construction raises
            // no event.
            ReminderTime = reminderTime;
			UnitsOfTime = iUnitsOfTime;
		}

        /// <summary>
        /// Implements the <seealso cref="INotifyPropertyChanged"/> interface
        /// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Protected helper that raises the PropertyChanged event
        /// </summary>
		protected void NotifyPropertyChanged(string strPropertyName)
        {
            // With no subscribers there is nothing to notify.
            if (PropertyChanged == null)
                return;

            PropertyChanged(this, new PropertyChangedEventArgs(strPropertyName));
        }
    }
}
