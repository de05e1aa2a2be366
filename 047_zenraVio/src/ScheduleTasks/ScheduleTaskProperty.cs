/*
 * Pairs a property name with its value, both kept as strings, to describe one scheduled-task
 * setting.
 */
namespace zenraVio.ScheduleTasks
{
    public class ScheduleTaskProperty
    {
        #region Members

        string m_strPropertyName = "";
        string m_strValue = "";

        #region Properties

        public string PropertyName
        {
            get { return m_strPropertyName; }
            set { m_strPropertyName = value; }
        }

        public string Value
        {
            get { return m_strValue; }
            set { m_strValue = value; }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Stores both arguments as given, without checks; a null argument replaces the
        /// empty-string default.
        /// </summary>
        public ScheduleTaskProperty(string strPropertyName, string strValue)
        {
            m_strPropertyName = strPropertyName;
            m_strValue = strValue;
        }
        #endregion Constructors

        #endregion Members
    }
}
