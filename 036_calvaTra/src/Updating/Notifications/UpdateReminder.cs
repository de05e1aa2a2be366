/*
 * Holds a reminder setting made of a unit (days, weeks or never) and a count, and turns it into
 * the date of the next reminder. The ReminderTime and UnitsOfTime setters keep the count inside
 * the range for the current unit. Switching the unit re-runs the count setter, so the stored count
 * is checked again against the new unit. Changes raise PropertyChanged so a bound interface can
 * refresh, and changes that affect the limit text also raise a change for TooltipLimitMsg.
 * GetDateTimeFromUpdateReminder reads both values to work out how many days to add to the current
 * time.
 */
using calvaTra.Settings;
using garviNix.Localisation;
using zenraVio;
using System;
using System.Xml.Serialization;

namespace calvaTra.Updating.Notifications
{
    public class UpdateReminder : System.ComponentModel.INotifyPropertyChanged
    {
        #region events

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        #endregion events

        #region properties

        public int MaximumDays
        {
            get { return m_iMaximumDays; }
            set
            {
                if (m_iMaximumDays == value)
                    return;

                m_iMaximumDays = value;
                NotifyPropertyChanged();
            }
        }

        public int MaximumWeeks
        {
            get { return m_iMaximumWeeks; }
            set
            {
                if (m_iMaximumWeeks == value)
                    return;

                m_iMaximumWeeks = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Built anew on each read from the current unit and its limit. The number is put into the
        /// text before it is passed to Translate. Any unit other than Days or Weeks gives an empty
        /// string.
        /// </summary>
        public string TooltipLimitMsg
        {
            get
            {
                if (ReminderTime == ReminderTime.Days)
                    return Localisation.Translate($"|The maximum number of days is {MaximumDays}|");
                if(ReminderTime == ReminderTime.Weeks)
                    return Localisation.Translate($"|The maximum number of weeks is {MaximumWeeks}|");

                return "";
            }
        }

        public ReminderTime ReminderTime
        {
            get { return m_ReminderTime; }
            set
            {
                if (ReminderTime == value)
                    return ;

                m_ReminderTime = value;
                UnitsOfTime = m_iUnitsOfTime; //call the setter because the limits of the number of days and weeks depend on the calendar unit. The userInterface will use this property anyways.
                NotifyPropertyChanged();
            }
        }

        public int UnitsOfTime
        {
            get { return m_iUnitsOfTime; }
            set
            {
                // Under Never any value becomes 0. Otherwise values below 1 become 1, and then the
                // value is capped at the unit's maximum. For example, with Weeks and the default
                // 10000 limit, -5 stores 1 and 12000 stores 10000. PropertyChanged is raised on
                // every assignment, even when the stored value stays the same.
                int iNewVal = value;

                if(ReminderTime == ReminderTime.Never && iNewVal != 0)
                    iNewVal = 0;
                else if (iNewVal < 1)
                    iNewVal = 1;

                if (ReminderTime == ReminderTime.Days && iNewVal > m_iMaximumDays)
                    iNewVal = m_iMaximumDays;
                else if (ReminderTime == ReminderTime.Weeks && iNewVal > m_iMaximumWeeks)
                    iNewVal = m_iMaximumWeeks;
                else if (ReminderTime == ReminderTime.Never)
                    iNewVal = 0;

                m_iUnitsOfTime = iNewVal;
                NotifyPropertyChanged();
            }
        }

        #endregion properties

        #region private properties

        /// <summary>
        /// Days with a count of 1 already lies inside the allowed range, so a parameterless
        /// instance starts in a consistent state.
        /// </summary>
        private ReminderTime m_ReminderTime = ReminderTime.Days;

        private int m_iMaximumDays = 70000; //This is an arbitrary limit, it's worth going back a long way in the calendar however to hopefully accomodate the majority of the user base
        private int m_iMaximumWeeks = 10000;
        private int m_iUnitsOfTime = 1;

        private int m_iDefaultWeeksForNextReminder = 2;
        private int m_iDefaultDaysForNextReminder = 14;

        #endregion private properties

        #region constructors

        public UpdateReminder()
        {

        }

        public UpdateReminder(ReminderTime reminderTime, int iUnitsOfTime) : this()
        {
            // The unit is set first so that the count is checked against the requested unit rather
            // than the default Days.
            ReminderTime = reminderTime;
            UnitsOfTime = iUnitsOfTime;
        }

        #endregion constructors

        #region methods

        protected void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string strPropertyName = null  /*The compiler will pass it automatically even if we don't pass it as a parameter*/)
        {
            // With no subscribers nothing is raised, and that includes the tooltip notification.
            if (PropertyChanged == null)
                return;

            PropertyChanged.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(strPropertyName));

            // The tooltip text depends on these three properties, so it is also reported as
            // changed, using a case-insensitive name match. The nested call stops after one level
            // because "TooltipLimitMsg" matches none of the three names.
            if (string.Compare(strPropertyName, "ReminderTime", true) == 0
                || string.Compare(strPropertyName, "MaximumDays", true) == 0
                || string.Compare(strPropertyName, "MaximumWeeks", true) == 0
            )
                NotifyPropertyChanged("TooltipLimitMsg");
        }

        public static DateTime GetDateTimeFromUpdateReminder(UpdateReminder updateReminder)
        {
            // Converting a null string gives DateTime.MinValue, which is returned when no reminder
            // is given.
            DateTime dtNextReminder = Convert.ToDateTime((string)null);

            if (updateReminder == null)
                return dtNextReminder;

            // A unit that matches no case below falls back to one day.
            int iDaysForNextReminder = 1;
            switch (updateReminder.ReminderTime)
            {
                case ReminderTime.Days:
                    iDaysForNextReminder = updateReminder.UnitsOfTime;
                    break;

                case ReminderTime.Weeks:
                    iDaysForNextReminder = updateReminder.UnitsOfTime * 7; //AddDays can take double values as parameter
                    break;

                case ReminderTime.Never:
                    // This counts the days in the next ten years from today, which is 3652 or 3653
                    // depending on leap days.
                    iDaysForNextReminder = (DateTime.Today.AddYears(10) - DateTime.Today).Days;
                    break;
            }

            // DateTime.Now is used, so the result keeps the current time of day. For example,
            // Weeks with 3 units gives now plus 21 days.
            dtNextReminder = DateTime.Now.AddDays(iDaysForNextReminder);

            return dtNextReminder;
        }

        #endregion methods
    }
}
