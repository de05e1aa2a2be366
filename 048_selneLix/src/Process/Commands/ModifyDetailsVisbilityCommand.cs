/*
 * Toggles the ShowDetails flag of the ExecutingProcessVM passed as the command parameter, so a
 * single command can show or hide details on any process view model.
 */
using selneLix.Process.ViewModels;
using System;
using System.Windows.Input;

namespace selneLix.Process.Commands
{
    public class ModifyDetailsVisbilityCommand : ICommand
    {
        private ExecutingProcessVM ExecutingProcessVM { get; set; }
        public bool CanExecute(object parameter) { return true; }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public ModifyDetailsVisbilityCommand() { }

        public void Execute(object parameter)
        {
            // Non-view-model parameters do nothing.
            if (!(parameter is ExecutingProcessVM)) return;

            // The property keeps only the most recent parameter and is overwritten on every call.
            ExecutingProcessVM = (ExecutingProcessVM)parameter;
            ExecutingProcessVM.ShowDetails = !ExecutingProcessVM.ShowDetails;
        }
    }
}
