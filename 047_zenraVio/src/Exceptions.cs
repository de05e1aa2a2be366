/*
 * Defines the delegate type for e-mail error events and their argument, which carries either a
 * message or an exception. Each constructor sets only its own field and leaves the other property
 * null, so SetInfoMessage checks the message first.
 */
using System;

namespace zenraVio
{
    // Event type for eMails.
    public delegate void EmailErrorEventHandler(object sender, ErrorEventArg exception);

    public class ErrorEventArg : EventArgs
    {
        private Exception exception;
        private string errorMessage;
        public Exception Exception
        {
            get
            {
                return exception;
            }
        }
        public string ErrorMessage
        {
            get
            {
                return errorMessage;
            }
        }
        public ErrorEventArg(Exception exception)
        {
            this.exception = exception;
        }
        public ErrorEventArg(string errorMessage)
        {
            this.errorMessage = errorMessage;
        }
    }
}
