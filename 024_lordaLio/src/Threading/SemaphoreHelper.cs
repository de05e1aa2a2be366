using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace lordaLio.Threading
{
    /// <summary>
    /// Starts each action on its own thread but lets only as many run at once as the semaphore
    /// allows; extra threads block until a slot frees.
    /// </summary>
    public sealed class SemaphoreHelper
    {
        #region Events

        /// <summary>
        /// Incremented with Interlocked after each run, but read under syncLock.
        /// </summary>
        private int numberOfThreadsExecuted;

        public event EventHandler TaintedCalled;
        private void OnTaintedCalled(Object sender, EventArgs e)
        {
            if (this.TaintedCalled == null)
                return;
            // Event is never raised within this class.
            TaintedCalled(sender, e);
        }

        #endregion

        #region Properties

        public Int32 ConcurrentRequests { get; private set; }
        public Int32 MaxRequests { get; private set; }
        private Semaphore Semaphore { get; set; }
        public Int32 NumberOfThreadsExecuted
        {
            get
            {
                lock (syncLock)
                    return this.numberOfThreadsExecuted;
            }
        }
        public Int32 NumberOfActiveThreads
        {
            get
            {
                lock (syncLock)
                    return this.Threads.Count;
            }
        }

        #endregion

        #region Non public data.

        private LogHelper LogHelper = new LogHelper(typeof(SemaphoreHelper));

        private List<ThreadHelper> Threads = new List<ThreadHelper>();

        private object syncLock = new object();

        private void AddThread(ThreadHelper thread)
        {
            lock (this.syncLock)
                this.Threads.Add(thread);
        }

        private Boolean RemoveThread(Int32 Id)
        {
            lock (this.syncLock)
            {
                // Matches by managed thread id; the first match is removed if several share one.
                var foundThread = this.Threads.Where(thr => thr.Thread.ManagedThreadId == Id);
                if (foundThread.Count() > 0)
                    return this.Threads.Remove(foundThread.First());
            }
            return false;
        }

        #endregion

        #region C'Tors.

        public SemaphoreHelper(Int32 concurrentRequests, Int32 maxRequests)
        {
            this.ConcurrentRequests = concurrentRequests;
            this.MaxRequests = maxRequests;
            this.numberOfThreadsExecuted = 0;
            // concurrentRequests is the initial free count and maxRequests the ceiling; Semaphore
            // throws if the initial count exceeds the maximum or either is out of range.
            this.Semaphore = new Semaphore(concurrentRequests, maxRequests);
        }

        #endregion

        #region Methods.

        /// <summary>
        /// Start a thread executed by Semaphore helper.
        /// </summary>
        /// <typeparam name="T">The argument type.</typeparam>
        /// <param name="execute">The action to be executed in a separate thread.</param>
        /// <param name="executeParam">The argument of execute.</param>
        public void ThreadStart<T>(Action<T> execute, T executeParam)
        {
            this.ThreadStart(execute, executeParam, string.Empty);
        }

        /// <summary>
        /// Start a thread executed by Semaphore helper.
        /// </summary>
        /// <typeparam name="T">The argument type.</typeparam>
        /// <param name="execute">The action to be executed in a separate thread.</param>
        /// <param name="executeParam">The argument of execute.</param>
        /// <param name="threadName">The name ot the thread.</param>
        public void ThreadStart<T>(Action<T> execute, T executeParam, string threadName)
        {
            // The argument is captured now, so later changes to a reference type's contents are
            // still seen by the thread.
            this.ThreadStart(() => execute(executeParam), threadName);
        }

        /// <summary>
        /// Start a thread executed by Semaphore helper, then call the Callback method.
        /// </summary>
        /// <typeparam name="T">The argument type for action to execute.</typeparam>
        /// <typeparam name="TK">The argument type for the callback action.</typeparam>
        /// <param name="execute">The action to be executed in a separate thread.</param>
        /// <param name="executeParam">The argument of execute.</param>
        /// <param name="callback">The callback action to execute when the semaphore executed method completes.</param>
        /// <param name="callbackParam">The argument of the callback action.</param>
        /// <param name="threadName">The name of the thread.</param>
        public void ThreadStart<T, TK>(Action<T> execute, T executeParam, Action<TK> callback, TK callbackParam, string threadName)
        {
            this.ThreadStart(() => execute(executeParam), callback, callbackParam, threadName);
        }

        /// <summary>
        /// Start a thread executed by Semaphore helper.
        /// </summary>
        /// <param name="actionToExecute">The action to be executed in a separate thread.</param>
        public void ThreadStart(Action actionToExecute)
        {
            this.ThreadStart(actionToExecute, string.Empty);
        }

        /// <summary>
        /// Start a thread executed by Semaphore helper, with the given thread name.
        /// </summary>
        /// <param name="actionToExecute">The action to be executed in a separate thread.</param>
        /// <param name="threadName">The name of the thread.</param>
        public void ThreadStart(Action actionToExecute, string threadName)
        {
            if (actionToExecute == null)
                throw new NullReferenceException("actionToExecute cannot be null");

            ThreadHelper threadHelper = new ThreadHelper(actionToExecute);
            Thread thread = new Thread(ParameterizedThreadStart);
            thread.Name = threadName;
            threadHelper.Thread = thread;
            // Registered before starting so Join can wait for it even if it finishes at once.
            this.AddThread(threadHelper);
            thread.Start(threadHelper);
        }

        /// <summary>
        /// Start a thread executed by the Semaphore helper, then call the callback method.
        /// </summary>
        /// <param name="actionToExecute">The action to execute in a separate thread.</param>
        /// <param name="callbackToExecute">The callback action to when actionToExecute completes.</param>
        public void ThreadStart(Action actionToExecute, Action callbackToExecute)
        {
            this.ThreadStart(actionToExecute, callbackToExecute, string.Empty);
        }

        /// <summary>
        /// Start a named thread executed by the Semaphore helper, then call the callback method.
        /// </summary>
        /// <param name="actionToExecute">The action to execute in a separate thread.</param>
        /// <param name="callbackToExecute">The callback action to when actionToExecute completes.</param>
        /// <param name="threadName">The name of the thread.</param>
        public void ThreadStart(Action actionToExecute, Action callbackToExecute, string threadName)
        {
            if (actionToExecute == null)
                throw new NullReferenceException("actionToExecute cannot be null");

            ThreadHelper threadHelper = new ThreadHelper(actionToExecute, callbackToExecute);
            Thread thread = new Thread(ParameterizedThreadStart);
            thread.Name = threadName;
            threadHelper.Thread = thread;
            this.AddThread(threadHelper);
            thread.Start(threadHelper);
        }

        /// <summary>
        /// Start a thread executed by the Semaphore helper, then call the callback method.
        /// </summary>
        /// <typeparam name="K">The argument type for callback method.</typeparam>
        /// <param name="actionToExecute">The action to execute in a separate thread.</param>
        /// <param name="callbackToExecute">The callback action to when actionToExecute completes.</param>
        /// <param name="callbackParameter">The argument for callback action.</param>
        public void ThreadStart<K>(Action actionToExecute, Action<K> callbackToExecute, K callbackParameter)
        {
            this.ThreadStart(actionToExecute, callbackToExecute, callbackParameter, string.Empty);
        }

        /// <summary>
        /// Start a thread executed by the Semaphore helper, then call the callback method.
        /// </summary>
        /// <typeparam name="K">The argument type for callback method.</typeparam>
        /// <param name="actionToExecute">The action to execute in a separate thread.</param>
        /// <param name="callbackToExecute">The callback action to when actionToExecute completes.</param>
        /// <param name="callbackParameter">The argument for callback action.</param>
        /// <param name="threadName">The name of the thread.</param>
        public void ThreadStart<K>(Action actionToExecute, Action<K> callbackToExecute, K callbackParameter, string threadName)
        {
            if (actionToExecute == null)
                throw new NullReferenceException("actionToExecute cannot be null");

            if (callbackToExecute == null)
                throw new NullReferenceException("callbackToExecute cannot be null");

            // A null value-type argument cannot occur; this only rejects null references or null
            // nullables.
            if (callbackParameter == null)
                throw new NullReferenceException("callbackParameter cannot be null");

            ThreadHelper threadHelper = new ThreadHelper(actionToExecute, () => callbackToExecute(callbackParameter));
            Thread thread = new Thread(ParameterizedThreadStart);
            thread.Name = threadName;
            threadHelper.Thread = thread;
            this.AddThread(threadHelper);
            thread.Start(threadHelper);
        }

        private void ParameterizedThreadStart(Object param)
        {
            ThreadHelper threadHelper = param as ThreadHelper;
            // Rejects anything that is not a ThreadHelper, including null.
            if (!(param is ThreadHelper))
            {
                this.LogHelper.Log.Fatal("ParameterizedThreadStart param is null.");
                throw new NullReferenceException("ParameterizedThreadStart param.");
            }

            // Blocks here, so the thread exists and is listed in Threads while waiting for a slot.
            this.Semaphore.WaitOne();
            threadHelper.Execute();
            threadHelper.Callback();
            // Skipped if Execute or Callback throws, leaving the slot permanently taken and the
            // count never incremented.
            this.Semaphore.Release();

            // Finished threads stay in Threads until Join clears it, so NumberOfActiveThreads
            // counts them too.
            Interlocked.Increment(ref this.numberOfThreadsExecuted);
        }

        public void Join()
        {
            // Iterates without syncLock; starting threads from another thread during Join can
            // invalidate the enumerator.
            foreach (var thread in Threads)
            {
                try
                {
                    thread.Thread.Join();
                }
                catch (ThreadInterruptedException ex)
                {
                    this.LogHelper.Log.Error("Thread interrupted exception: {0}", ex.ToString());
                }
            }
            this.Threads.Clear();
        }

        #endregion
    }

    /// <summary>
    /// Holds the action, optional callback and thread for one job; callback runs after the action,
    /// on the same thread.
    /// </summary>
    class ThreadHelper
    {
        #region Properties

        public Thread Thread { get; set; }
        public Action ActionToExecute { get; private set; }
        public Action CallbackToExecute { get; private set; }

        #endregion

        #region C'Tors.

        public ThreadHelper(Action actionToExecute)
        {
            this.ActionToExecute = actionToExecute;
            CallbackToExecute = null;
        }
        public ThreadHelper(Action actionToExecute, Action callbackToExecute)
        {
            this.ActionToExecute = actionToExecute;
            this.CallbackToExecute = callbackToExecute;
        }

        #endregion

        #region Methods.

        public virtual void Execute()
        {
            if (this.ActionToExecute != null)
                this.ActionToExecute();
        }

        public virtual void Callback()
        {
            if (this.CallbackToExecute != null)
                this.CallbackToExecute();
        }

        #endregion
    }
}
