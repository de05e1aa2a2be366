namespace zenraVio.Text
{
    /// <summary>
    /// A message kept with its type until it is shown (e.g. the messages of an upload).
    /// </summary>
    public class MessageWrapper
    {
        public MessageWrapper() { }

        public MessageWrapper(messageType eMessageType, string strMessage)
        {
            MessageType = eMessageType;
            Message = strMessage;
        }

        public messageType MessageType { get; set; }

        public string Message { get; set; }
    }
}
