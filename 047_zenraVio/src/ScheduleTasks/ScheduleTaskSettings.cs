/*
 * Holds two scheduled-task settings as name/value pairs, both created with true.ToString(), which
 * gives "True".
 */
namespace zenraVio.ScheduleTasks
{
    public class ScheduleTaskSettings
    {
        private ScheduleTaskProperty m_stpDisallowStartIfOnBatteries = new ScheduleTaskProperty("DisallowStartIfOnBatteries", true.ToString());
        private ScheduleTaskProperty m_stpStopIfGoingOnBatteries = new ScheduleTaskProperty("StopIfGoingOnBatteries", true.ToString());

        /// <summary>
        /// The getters return the same instances on every call, so callers change a setting by
        /// assigning its Value.
        /// </summary>
        public ScheduleTaskProperty DisallowStartIfOnBatteries
        {
            get { return m_stpDisallowStartIfOnBatteries; }
        }

        public ScheduleTaskProperty StopIfGoingOnBatteries
        {
            get { return m_stpStopIfGoingOnBatteries; }
        }

        public ScheduleTaskSettings()
        {
        }
    }
}
