using selneLix.Process.ViewModels;
using System;
using System.Windows.Input;

namespace selneLix.Process.Commands
{
    /// <summary>
    /// Calls StartAutoProcessProgress on the view model passed as the command parameter.
    /// </summary>
    public class StartAutoProcessProgressCommand : ICommand
    {
        public bool CanExecute(object parameter) { return true; }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public void Execute(object parameter)
        {
            // The window passes its DataContext. Anything that is not a ProcessRunningVM is
            // ignored.
            if (!(parameter is ProcessRunningVM processRunningVM)) return;

            processRunningVM.StartAutoProcessProgress();
        }
    }
}
