using selneLix.Process.ViewModels;
using System;
using System.Windows.Input;

namespace selneLix.Process.Commands
{
    /// <summary>
    /// Cancels the job of the view model passed as the command parameter.
    /// </summary>
    public class CancelProcessCommand : ICommand
    {
        public bool CanExecute(object parameter) { return true; }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public void Execute(object parameter)
        {
            // Parameters of any other type are ignored.
            if (!(parameter is ExecutingProcessVM executingProcessVM)) return;

            if (!ProcessCommandUtils.Instance.ConfirmOperation(executingProcessVM, CommandType.CancelProcess)) return;

            // A job with no token source still has its progress stopped and is still marked
            // cancelled.
            executingProcessVM.CancellationTokenSource?.Cancel();
            ProcessCommandUtils.Instance.StopProcessProgress(executingProcessVM);
            executingProcessVM.IsProcessCancelled = true;
        }
    }
}
