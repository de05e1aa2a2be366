/*
 * Provides shared helpers for the process commands, through a single instance. StopProcessProgress
 * halts a view model's elapsed-time, image and progress timers and clears IsProcessRunning.
 * ConfirmOperation decides whether a command may proceed, showing a Yes/No box only for a stop or
 * cancel whose confirmation is enabled and whose message is non-empty.
 */
using System.Windows;
using System.Windows.Threading;
using selneLix.Process.ViewModels;

namespace selneLix.Process.Commands
{
    public class ProcessCommandUtils
    {
        /// <summary>
        /// The private constructor makes Instance the only object of this class.
        /// </summary>
        public static ProcessCommandUtils Instance { get; } = new ProcessCommandUtils();
        private ProcessCommandUtils() { }

        public void StopProcessProgress(ExecutingProcessVM executingProcessVM)
        {
            if (executingProcessVM == null) return;
            // Each timer is checked for null, because a view model may not have created all of
            // them.
            if (executingProcessVM.DispTimerToShowElapsedTime != null)
            {
                executingProcessVM.DispTimerToShowElapsedTime.Stop();
            }

            if (executingProcessVM.DispTimerForImages != null)
            {
                executingProcessVM.DispTimerForImages.Stop();
            }

            if (executingProcessVM.DispTimerForProcessProgress != null)
            {
                // Time tracking stops only when the progress timer exists, and before that timer
                // is stopped.
                executingProcessVM.StopTimeTracking();
                executingProcessVM.DispTimerForProcessProgress.Stop();
            }

            executingProcessVM.IsProcessRunning = false;
            // Blocks the calling thread for 100 ms after the flag is cleared.
            System.Threading.Thread.Sleep(100);
        }

        public bool ConfirmOperation(ExecutingProcessVM executingProcessVM, CommandType commandType)
        {
            // A missing view model, or a RunProcess command, is never blocked.
            if (executingProcessVM == null) return true;

            if (commandType == CommandType.RunProcess) return true;
            else if ((commandType == CommandType.StopProcess && !executingProcessVM.ConfirmStopProcess) ||
                    (commandType == CommandType.CancelProcess && !executingProcessVM.ConfirmCancelProcess))
            { return true; }

            string msgToConfirm = "";
            if (commandType == CommandType.StopProcess)
            {
                msgToConfirm = executingProcessVM.StopProcessConfirmMessage;
            }
            else if (commandType == CommandType.CancelProcess)
            {
                msgToConfirm = executingProcessVM.CancelProcessConfirmMessage;
            }
            // An empty message means no prompt, and the operation proceeds.
            if (string.IsNullOrEmpty(msgToConfirm)) return true;

            // Only Yes allows the operation; closing the box or choosing No returns false.
            if (MessageBox.Show(msgToConfirm, System.Windows.Forms.Application.ProductName, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes) return true;
            return false;
        }
    }
}
