/*
 * Parameterless ICommand: Execute ignores its argument and runs the stored action, while
 * CanExecute asks the optional predicate and treats none as always enabled. Re-query follows
 * CommandManager.RequerySuggested.
 */
using System;
using System.Windows.Input;

namespace lordaLio.WPFUtils
{
    public class Command : ICommand
    {
        private readonly Action execute;

        private readonly Func<bool> canExecute;

        public Command(Action execute, Func<bool> canExecute)
        {
            this.execute = execute;
            this.canExecute = canExecute;
        }

        /// <summary>
        /// Passes null for canExecute, so this command is always enabled.
        /// </summary>
        public Command(Action execute)
            : this(execute, null)
        {
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public void Execute(object parameter)
        {
            if (this.execute != null)
                this.execute();
        }

        public bool CanExecute(object parameter)
        {
            return this.canExecute == null || this.canExecute();
        }
    }
}
