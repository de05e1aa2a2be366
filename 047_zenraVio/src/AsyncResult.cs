/*
 * An IAsyncResult that always reports completed, not synchronously, with no wait handle and no
 * state. Callers must not wait on AsyncWaitHandle, because it is null.
 */
using System;
using System.Threading;

namespace zenraVio
{
  public class AsyncResult : IAsyncResult
  {
    #region Public fields

    public bool IsCompleted { get { return (true); } }

    public System.Threading.WaitHandle AsyncWaitHandle { get { return (null); } }

    public object AsyncState { get { return (null); } }

    public bool CompletedSynchronously { get { return (false); } }
    #endregion

    #region Constructor

    /// <summary>
    /// Default constructor
    /// </summary>
    public AsyncResult()
        : base()
    {
    }

    #endregion
    }
}
