/*
 * Runs an update for the AppInfo passed as command parameter through UpdatesManager.ExecuteUpdate
 * and acts on the UpdateResult. On success it asks once for consent to usage data collection and
 * stores the answer under the logged-in user's Software\garvinix registry key. On failure it shows
 * the returned message as a warning. UpdateShotStarted and UpdateShotFinished bracket every call,
 * the latter raised from a finally block.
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
    public class UpdateCommand : ICommand
    {
        public delegate void UpdateNotificationDel();
        /// <summary>
        /// Raised before the parameter check. The finished event is raised in the finally block, so
        /// it also follows a non-AppInfo parameter or an exception, which is not caught here and
        /// propagates to the caller.
        /// </summary>
        public event UpdateNotificationDel? UpdateShotStarted;
        public event UpdateNotificationDel? UpdateShotFinished;
        
        public event EventHandler? CanExecuteChanged
        {
            add => CommandManager.RequerySuggested += value;
            remove => CommandManager.RequerySuggested -= value;
        }

        public UpdateCommand()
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
                
                UpdateResult uResult = UpdatesManager.Instance.ExecuteUpdate(appInfo, iPackageSizeMB, processState);
                if (uResult.Result)
                {
                    // The question appears only while the hsbAnalyticsEnabled value is missing,
                    // and through the null-conditional a missing key counts as missing too, so
                    // once an answer is stored it is not asked again. Yes is the default button,
                    // and the answer is written as a bool through a writable handle to the same
                    // key.
                    if (zenraVio.GalvatecIO.GetLoggedInUserRegistryKey("Software\\garvinix", false)?.GetValue("hsbAnalyticsEnabled") == null)
                    {
                        var hsbAnalyticsEnabled = MessageBox.Show(
                            Localisation.Translate("|garviNix is collecting application usage data to improve the user experience for you.|") + Environment.NewLine +
                            Localisation.Translate("|We use this data internally to improve our products, especially to monitor performance and to identify user workflows.|") + Environment.NewLine +
                            Localisation.Translate("|This data will not be shared with any third party.|") + Environment.NewLine +
                            Localisation.Translate("|By clicking \"yes\", you are giving consent for usage and performance data collection.|") + Environment.NewLine +
                            Localisation.Translate("|(you can change your choice later: a checkbox to change it is available in the license information window)|"),
                            Localisation.Translate("|Would you like to participate in usage experience improvement program?|"),
                            MessageBoxButton.YesNo,
                            MessageBoxImage.Question,
                            MessageBoxResult.Yes,
                            System.Windows.MessageBoxOptions.DefaultDesktopOnly
                        );
                        zenraVio.GalvatecIO.GetLoggedInUserRegistryKey("Software\\garvinix", true).SetValue("hsbAnalyticsEnabled", hsbAnalyticsEnabled == MessageBoxResult.Yes);
                    }

                    return;
                }
                else
                {
                    // A failure shows UpdateResult.ReturnMsg with the product display name as
                    // title; the command returns nothing to its caller either way.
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
