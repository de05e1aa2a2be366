using System.Threading;

namespace talneNex
{
    /// <summary>
    /// Raised by DlgMain before and after it reads the products from the web site.
    /// </summary>
    public delegate void ExecutingWebSiteOperationsDel();

    /// <summary>
    /// Carries the install callback and its data onto the thread that runs Execute.
    /// </summary>
    public class WorkerThreadForInstallDownloadFiles
    {
        private readonly WaitCallback m_Callback;
        private readonly object m_State;

        public WorkerThreadForInstallDownloadFiles(WaitCallback callback, object state)
        {
            m_Callback = callback;
            m_State = state;
        }

        public void Execute()
        {
            m_Callback(m_State);
        }
    }
}
