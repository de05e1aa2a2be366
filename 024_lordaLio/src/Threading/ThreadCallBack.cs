/*
 * Runs an action and then its callback on one newly created thread and returns at once: the static
 * Start builds an instance and starts its thread, and no handle is kept to join or wait on. It
 * reuses ThreadHelper from the semaphore code but takes no semaphore, so concurrent calls are not
 * limited.
 */
using System;
using System.Threading;

namespace lordaLio.Threading
{
    public class ThreadCallBack
    {
        private Thread callingThread = null;
        private ThreadHelper callingArguments = null;
        public static void Start(Action actionToExecute, Action callbackToExecute)
        {
            ThreadCallBack threadCallBack = new ThreadCallBack(actionToExecute, callbackToExecute);
            threadCallBack.Start();

        }
        private void Start()
        {
            if (callingThread == null || callingArguments == null)
                return;

            callingThread.Start(callingArguments);
        }

        private ThreadCallBack(Action actionToExecute, Action callbackToExecute)
        {
            callingArguments = new ThreadHelper(actionToExecute, () => { callbackToExecute();});
            callingThread = new Thread(ParameterizedThreadStart);
            // The name joins the type name with the current local time in the culture's default
            // format, so calls within the same second get the same name.
            callingThread.Name = this.GetType().Name + DateTime.Now.ToString();
            callingArguments.Thread = callingThread;
        }

        private void ParameterizedThreadStart(Object param)
        {
            var actualParam = param as ThreadHelper;
            if (actualParam == null)
            {
                LogHelper logHelper = new LogHelper(this.GetType());
                logHelper.Log.Fatal("ParameterizedThreadStart param is null.");
                return;
            }

            // The callback runs on this same thread only after Execute returns; if the action
            // throws, the callback is skipped.
            actualParam.Execute();
            actualParam.Callback();
        }
    }
}
