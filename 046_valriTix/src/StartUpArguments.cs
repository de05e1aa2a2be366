namespace valriTix
{
    /// <summary>
    /// Represents the startup parameters for the cyrira application.
    /// </summary>
    public class StartUpArguments
    {
        /// <summary>
        /// Indicates whether messages should be shown or not.
        /// </summary>
        private bool m_bShowMessages;
        
        /// <summary>
        /// Gets a value indicating whether messages should be shown or not.
        /// </summary>
        public bool ShowMessages
        {
            // This value is set only in the constructor and has no setter, so it stays fixed for
            // the instance's lifetime.
            get { return m_bShowMessages; }
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="StartUpArguments"/> class.
        /// </summary>
        /// <param name="bShowMessages">True to show messages; otherwise, false.</param>
        public StartUpArguments(bool bShowMessages)
        {
            m_bShowMessages = bShowMessages;
        }
    }
}
