/*
 * Postpones an update notification once per command instance. It raises a start event, asks for
 * confirmation when the chosen reminder is Never, and turns the reminder into a date. That date is
 * stored in the registry for the given application, and a finish event then carries the data's
 * CloseDialog flag. PostponeUpdateData supplies the application, the reminder and that flag.
 */
using garviNix.cysaRel;
using calvaTra.Updating.Notifications;
using zenraVio.Applications;
using System.Windows.Input;
using FrameWind = System.Windows.Forms;
using garviNix.Localisation;
using System;

namespace calvaTra.Updating.Commands
{
    public class PostponeUpdateCommand : ICommand
    {
        public delegate void PostponeUpdateStartedDel();
        public delegate void PostponeUpdateFinishedDel(bool bCloseDialog);

        #region  Events
        public event PostponeUpdateStartedDel PostponeUpdateStarted;
        public event PostponeUpdateFinishedDel PostponeUpdateFinished;

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }
        #endregion


        #region Fields
        private bool m_bHasBeenExecuted = false;
        #endregion


        #region Constructors
        public PostponeUpdateCommand() { }
        #endregion


        #region Public methods
        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            // The flag is set before the parameter is checked, so after the first call every later
            // call returns at once, even if that first call stopped early.
            if (m_bHasBeenExecuted) { return; }
            m_bHasBeenExecuted = true;

            if (PostponeUpdateStarted != null)
            {
                PostponeUpdateStarted();
            }

            // Returning here skips the finish event, because the try block has not been entered
            // yet, while the start event has already fired.
            if (!(parameter is PostponeUpdateData))
            {
                return;
            }

            PostponeUpdateData postponeUpdateData = (PostponeUpdateData)parameter;
            if(postponeUpdateData.AppInfo == null || postponeUpdateData.UpdateReminder == null)
            {
                return;
            }

            DateTime dtReminder;
            try
            {
                if(postponeUpdateData.UpdateReminder.ReminderTime == calvaTra.Settings.ReminderTime.Never)
                {
                    string strMessage = Localisation.Translate("|You are going to turn off the update notifications. Are you sure?|");
                    string strCaption = postponeUpdateData.AppInfo != null ? postponeUpdateData.AppInfo.ProductDisplayName :
                        ProductManager.Instance.TalneNexProductName;

                    FrameWind.DialogResult result = FrameWind.MessageBox.Show(strMessage, strCaption, FrameWind.MessageBoxButtons.YesNo, FrameWind.MessageBoxIcon.Question);
                    if(result == FrameWind.DialogResult.No)
                    {
                        // Answering No still runs the finally block, so listeners get the finish
                        // event although nothing was saved.
                        return;
                    }
                }

                dtReminder = UpdateReminder.GetDateTimeFromUpdateReminder(postponeUpdateData.UpdateReminder);

                Utils.Registry.RegistryTools.Instance.SaveUpdateReminderDateToRegistry(dtReminder, postponeUpdateData.AppInfo);
            }
            finally
            {
                // The finish event also fires when the date conversion or the registry write
                // throws; the exception then continues to the caller.
                if (PostponeUpdateFinished != null)
                {
                    PostponeUpdateFinished(postponeUpdateData.CloseDialog);
                }
            }
        }
        #endregion
    }
}
