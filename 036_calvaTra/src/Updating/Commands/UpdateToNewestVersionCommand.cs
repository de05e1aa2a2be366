/*
 * Follows the same flow as UpdateCommand but calls UpdatesManager.UpdateToNewestVersion, with no
 * consent question afterwards. For the AppInfo parameter, success returns quietly and failure
 * shows the returned message in a warning box. UpdateShotStarted is raised before the parameter
 * check and UpdateShotFinished in a finally block, so both fire on every call, including for
 * non-AppInfo parameters and exceptions, which propagate.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Input;
using garviNix.cysaRel;
using garviNix.Localisation;
using zenraVio.Updating;
using MessageBox = System.Windows.MessageBox;

namespace calvaTra.Updating.Commands
{
    public class UpdateToNewestVersionCommand : ICommand
    {
        public delegate void UpdateNotificationDel();
        public event UpdateNotificationDel? UpdateShotStarted;
        public event UpdateNotificationDel? UpdateShotFinished;
        
        public event EventHandler? CanExecuteChanged
        {
            add => CommandManager.RequerySuggested += value;
            remove => CommandManager.RequerySuggested -= value;
        }

        public UpdateToNewestVersionCommand()
        {
        }
        public bool CanExecute(object? parameter)
        {
            return true;
        }

        public void Execute(object? parameter)
        {
            try
            {
                if(UpdateShotStarted != null)
                {
                    UpdateShotStarted();
                }

                if (!(parameter is AppInfo))
                {
                    return;    
                }

                AppInfo appInfo = (AppInfo)parameter;
                
                var processState = new StringBuilder();
                int iPackageSizeMB = -1;
                if (processState == null)
                {
                    processState = new StringBuilder();
                }
                
                // The result carries both the success flag and the message shown on failure.
                UpdateResult uResult = UpdatesManager.Instance.UpdateToNewestVersion(appInfo, iPackageSizeMB, processState);
                if (uResult.Result)
                {
                    return;
                }
                else
                {
                    MessageBox.Show(uResult.ReturnMsg, appInfo.ProductDisplayName, 
                        MessageBoxButton.OK, MessageBoxImage.Warning,
                        MessageBoxResult.OK, System.Windows.MessageBoxOptions.DefaultDesktopOnly);
                }
            }
            finally
            {
                if(UpdateShotFinished != null)
                {
                    UpdateShotFinished();
                }
            }
        }
    }
}
