/*
 * Wraps an execute delegate that takes a parameter, and an optional can-execute predicate, as an
 * ICommand. CanExecuteChanged is tied to CommandManager.RequerySuggested, so bound controls
 * re-query whenever WPF suggests it.
 */
using System;
using System.Windows.Input;

namespace lordaLio.WPFUtils
{
    public class ArgumentCommand : ICommand
    {
        public bool CommandSucceeded { get; set; }
        public Predicate<object> CanExecuteDelegate { get; set; }
        public Action<object> ExecuteDelegate { get; set; }

        public ArgumentCommand() { }

        public ArgumentCommand(Action<object> executeDelegate, Predicate<object> canExecuteDelegate)
        {
            ExecuteDelegate = executeDelegate;
            CanExecuteDelegate = canExecuteDelegate;
        }
        public bool CanExecute(object parameter)
        {
            // A missing predicate means the command can always execute.
            return CanExecuteDelegate == null || CanExecuteDelegate.Invoke(parameter);
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public void Execute(object parameter)
        {
            if (ExecuteDelegate != null)
            {
                ExecuteDelegate.Invoke(parameter);
                // Set only after the delegate returns without throwing, and never reset here, so
                // it stays true after the first successful run.
                CommandSucceeded = true;
            }
        }
    }
}
