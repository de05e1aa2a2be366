/*
 * Blocks the caller until a condition holds or a limit passes, checking the condition on a timer
 * every pollingInterval milliseconds and returning whether it held.
 */
using System.Threading;

namespace lordaLio.altaNo
{
    public static class ServerPolling
    {
        public static bool Start(System.Func<bool> releasePoolingCheck, long timeout, long pollingInterval = 100)
        {
            bool returnValue = false;
            long timeoutAccumulator = 0;
            var autoResetEvent = new AutoResetEvent(false);
            var timer = new Timer(stateInfo =>
            {
                var localAutoResetEvent = stateInfo as AutoResetEvent;
                // The limit counts failed checks, not clock time: with a timeout of 120000 and an
                // interval of 100, 1201 failures push the count to 120100, and the 1202nd tick
                // returns false.
                if (timeoutAccumulator > timeout)
                {
                    returnValue = false;
                    localAutoResetEvent.Set();
                    return;
                }

                if (releasePoolingCheck())
                {
                    returnValue = true;
                    localAutoResetEvent.Set();
                    return;
                }
                timeoutAccumulator += pollingInterval;
            }, autoResetEvent, pollingInterval, pollingInterval);
            autoResetEvent.WaitOne();
            timer.Dispose();
            return returnValue;
        }
    }
}
