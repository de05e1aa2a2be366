using System;

namespace talneNex
{
    /// <summary>
    /// Class to notify the process finished to other applications.
    /// </summary>
    public class NotifyProcessFinishedEventArgs : EventArgs
    {
        #region Variables

        private bool m_bIsTriggeredByCode;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public NotifyProcessFinishedEventArgs(bool bIsTriggeredByCode)
        {
            // Fixed at construction, so every handler of one event sees the same value.
            m_bIsTriggeredByCode = bIsTriggeredByCode;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Tells handlers whether the finish was raised by the program itself rather than by
        /// another source of the event.
        /// </summary>
        public bool IsTriggeredByCode
        {
            get
            {
                return m_bIsTriggeredByCode;
            }
        }

        #endregion
    }
}
