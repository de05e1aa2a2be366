using System;

namespace talneNex
{
    /// <summary>
    /// Class to notify the messages to other applications.
    /// </summary>
    public class NotifyMessageEventArgs : EventArgs
    {
        #region Variables

        private string m_strMessage = "";

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public NotifyMessageEventArgs(string strMessage)
        {
            // Keeps the text exactly as given; a null message stays null and is not replaced by
            // the empty initial value.
            m_strMessage = strMessage; ;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Property to get the message.
        /// </summary>
        public string Message
        {
            // Read-only, so handlers of one event all see the same message.
            get
            {
                return m_strMessage;
            }
        }

        #endregion
    }
}
