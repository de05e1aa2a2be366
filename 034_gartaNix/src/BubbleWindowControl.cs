/*
 * Carries the content of one bubble notification together with an optional callback, which
 * receives a return code and the caller's CallbackData.
 */
namespace gartaNix
{
    public class BubbleWindowControl
    {
        public string Title { get; set; }
        public int IconType { get; set; }
        public string Text { get; set; }
        public string Hyperlink { get; set; }
        public string Hypertext { get; set; }

        public object CallbackData { get; set; }

        public delegate void BubbleWindowCallBack(int returnCode, object data);
        public BubbleWindowCallBack Callback { get; set; }

        public BubbleWindowControl() { }

        /// <summary>
        /// Does nothing when no Callback is set; otherwise passes the code along with whatever
        /// CallbackData holds at the moment of the call.
        /// </summary>
        public void triggerCallback(int iBubbleWindowReturnCode)
        {
            Callback?.Invoke(iBubbleWindowReturnCode, CallbackData);
        }

    }

}
