/*
 * MessageProcessor is a single shared instance that forwards every DisplayMessage call to one
 * replaceable IMessageProcessorEngine. It starts with DefaultMessageProcessorEngine, which does
 * nothing with the text. Any engine can be plugged in instead, for example Log, which buffers the
 * messages. Assigning null to MessageProcessorEngine is ignored, so the engine field is never
 * null.
 */
using zenraVio.Diagnostics;
using zenraVio.WebServices;

namespace zenraVio.Diagnostics
{
    /// <summary>
    /// Manages the message processing of the process.
    /// </summary>
    public class MessageProcessor
    {
        #region Attributes

        /// <summary>
        /// Created once by the static constructor before first use, and never replaced.
        /// </summary>
        private static MessageProcessor m_Instance;

        public static MessageProcessor Instance
        {
            get { return m_Instance; }
        }

        IMessageProcessorEngine m_IMessageProcessorEngine = new DefaultMessageProcessorEngine();
        public IMessageProcessorEngine MessageProcessorEngine
        {
            get { return m_IMessageProcessorEngine; }
            set
            {
                // A null engine is silently rejected so that DisplayMessage never has to check for
                // null; the previous engine stays in place.
                if (value == null)
                    return;

                m_IMessageProcessorEngine = value;
            }
        }
        #endregion Attributes

        #region Constructors

        /// <summary>
        /// The private constructor leaves Instance as the only way to get a MessageProcessor.
        /// </summary>
        private MessageProcessor() { }

        static MessageProcessor()
        {
            m_Instance = new MessageProcessor();
        }
        #endregion Constructors

        #region DisplayMessage
        public void DisplayMessage(string strMessage)
        {
            m_IMessageProcessorEngine.DisplayMessage(strMessage);
        }
        #endregion DisplayMessage
    }

    /// <summary>
    /// Class used for defining the required interface for a IMessageProcessorEngine
    /// </summary>
    public interface IMessageProcessorEngine
    {
        void DisplayMessage(string strMessage);
    }

    /// <summary>
    /// Class used to manage the message processor engine by default.
    /// </summary>
    public class DefaultMessageProcessorEngine : IMessageProcessorEngine
    {
        #region Constructors

        public DefaultMessageProcessorEngine() { }
        #endregion Constructors

        #region DisplayMessage
        /// <summary>
        /// The empty body means messages are discarded until another engine is assigned.
        /// </summary>
        public void DisplayMessage(string strMessage)
        {
        }
        #endregion DisplayMessage
    }
}
