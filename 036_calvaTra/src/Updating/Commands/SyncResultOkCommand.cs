/*
 * Command whose execution ends the whole process with exit code 0; CanExecute always allows it,
 * and its change notifications are tied to CommandManager.RequerySuggested.
 */
using System;
using System.Windows.Input;

namespace calvaTra.Updating.Commands
{
    public class SyncResultOkCommand : ICommand
    {
        public delegate void SyncProductFilesDel();
        
        public event EventHandler? CanExecuteChanged
        {
            add => CommandManager.RequerySuggested += value;
            remove => CommandManager.RequerySuggested -= value;
        }

        public SyncResultOkCommand()
        {
        }
        public bool CanExecute(object? parameter)
        {
            return true;
        }
        
        public void Execute(object? parameter)
        {
            System.Environment.Exit(0);
        }
    }
}
