/*
 * Lets a bound control ask the user for a shared files directory and store it as the source
 * directory of a synchronization data object; the command is always enabled and is re-queried
 * whenever WPF raises RequerySuggested.
 */
using garviNix.cysaRel;
using calvaTra.Applications;
using calvaTra.Updating.ViewModels;
using garviNix.Localisation;
using zenraVio;
using zenraVio.Applications;
using System;
using System.Windows.Input;

namespace calvaTra.Updating.Commands
{
    public class GetSourceDirPathCommand : ICommand
    {
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }


        #region Constructors
        public GetSourceDirPathCommand() { }
        #endregion


        #region Public methods
        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            // Any other parameter, null included, is ignored.
            if (!(parameter is Synchronization.SyncData))
            {
                return;
            }

            Synchronization.SyncData syncData = (Synchronization.SyncData)parameter;
            // The result is assigned even when it is empty, so cancelling the folder dialog clears
            // SourceDirPath.
            syncData.SourceDirPath = Synchronization.SyncManager.Instance.GetOrSelect_SharedFilesDirPath(syncData);
        }
        #endregion
    }
}
