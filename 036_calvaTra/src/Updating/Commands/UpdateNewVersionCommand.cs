/*
 * Runs an update of the application whose AppInfo arrives as the command parameter, with a
 * notification before and after. Execute raises UpdateShotStarted and passes the AppInfo to the
 * UpdatesManager singleton. A warning box shows the returned message when the update reports
 * failure. UpdateShotFinished is raised in a finally block, so listeners get it after every
 * Execute, even on exception.
 */
using garviNix.cysaRel; 
using zenraVio.Updating;
using System.Windows;
using System.Windows.Input;

namespace calvaTra.Updating.Commands
{
    public class UpdateNewVersionCommand : ICommand
    {
        public delegate void UpdateNotificationDel();
        public event UpdateNotificationDel UpdateShotStarted;
        public event UpdateNotificationDel UpdateShotFinished;
        public event System.EventHandler CanExecuteChanged
        {
            // Re-evaluation is tied to WPF's global RequerySuggested, though CanExecute here
            // always returns true.
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }
        public UpdateNewVersionCommand()
        {
        }
        public bool CanExecute(object parameter)
        {
            return true;
        }
        public void Execute(object parameter)
        {
            try
            {
                // This is raised before the parameter check, so a parameter that is not an AppInfo
                // still yields a started/finished pair with no update attempt.
                UpdateShotStarted?.Invoke();
                if (!(parameter is AppInfo appInfo)) 
                    return;

                System.Text.StringBuilder updateLog = new System.Text.StringBuilder();
                int procIdToWait = -1;
                if (updateLog == null) updateLog = new System.Text.StringBuilder();
                UpdateResult updRes = UpdatesManager.Instance.UpdateToNewVersion(appInfo, procIdToWait, updateLog);
                if (updRes.Result == false)
                {
                    MessageBox.Show(updRes.ReturnMsg, appInfo.ProductDisplayName, MessageBoxButton.OK,
                        MessageBoxImage.Warning, MessageBoxResult.OK, MessageBoxOptions.DefaultDesktopOnly);
                }
            }
            finally
            {
                UpdateShotFinished?.Invoke();
            }
        }
    }
}
