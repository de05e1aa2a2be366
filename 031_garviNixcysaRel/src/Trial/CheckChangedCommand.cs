/*
 * A WPF command that, when given a TrialInfo, replaces its PackDataCol with a new
 * ObservableCollection holding the same items. It then asks the TrialInfo to refresh the
 * visibility of its select-package tooltip. Any other parameter is ignored, and CanExecute always
 * returns true.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using garviNix.cysaRel.Packs;

namespace garviNix.cysaRel.Trial
{
    public class CheckChangedCommand : ICommand
    {
        public bool CanExecute(object parameter)
        {
            return true;
        }

        public event EventHandler CanExecuteChanged
        {
            // Tied to CommandManager.RequerySuggested, so WPF re-queries CanExecute on its own
            // input events.
            add => CommandManager.RequerySuggested += value;
            remove => CommandManager.RequerySuggested -= value;
        }

        public async void Execute(object parameter)
        {
            if (!(parameter is TrialInfo))
                return;

            var t = (TrialInfo)parameter;
            // Assigns a new collection instance with the same items, so the setter receives a
            // different reference than before.
            var col = new ObservableCollection<PackData>(t.PackDataCol);
            t.PackDataCol = col;
            t.NotifySelectAnyPackageToolTipVisbility();
        }
    }
}
