/*
 * A WPF command that is always enabled and, when run, ends the whole process at once with exit
 * code 0. Its CanExecuteChanged event is forwarded to CommandManager.RequerySuggested.
 */
using System.Windows.Input;

namespace calvaTra.Licensing.Commands
{
    public class CloseAppCommand : ICommand
    {
        public event System.EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public CloseAppCommand()
        {

        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            System.Environment.Exit(0);
        }
    }
}
