/*
 * A notification window that offers one automatic update, fades out after a delay and runs the
 * update on a worker thread. Several can be open at once. Static dialog ids keep only the newest
 * one enabled, while the others stay disabled with a waiting title until the newer ones close. A
 * DispatcherTimer ticks every second. The active dialog counts ticks, and once the count reaches
 * the configured display time it lowers opacity by 0.01 per tick and closes at 0.5. Hovering stops
 * the timer and leaving restarts it, and while an update runs the Closing handler keeps the window
 * open.
 */
using zenraVio.Notification;
using zenraVio.Updating;
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace selneLix.Notification
{
    /// <summary>
    /// Interaction logic for WndUpdateNotification.xaml
    /// </summary>
    public partial class WndUpdateNotification : Window
    {
        #region Public Methods
        public WndUpdateNotification(AutomaticUpdate au, PVsUpdatingSettings pvsus, string strTitle, string strMsg)
        {
            InitializeComponent();
            m_AutomaticUpdate = au;
            m_PVsUpdatingSettings = pvsus;
            m_strDefaultTitle = strTitle;
            this.Title = m_strDefaultTitle;
            tblUpdateNotificationMsg.Text = strMsg;

            // The static counter holds the id of the newest notification. Each new dialog takes the
            // incremented value as its id, so only the most recently opened one matches the
            // counter and is treated as active.
            m_iCurrentDialogId++;
            m_iDialogId = m_iCurrentDialogId;
            m_lstOpenDialogIds.Add(m_iDialogId);
            // Starts disabled; the first tick, about one second later, enables it if it is still
            // the newest dialog.
            IsEnabled = false;

            InitializeDialog();
        }
        #endregion
        #region Private Methods
        /// <summary>
        /// Queued through the dispatcher so the worker thread can restore full opacity via
        /// Update(UpdateResult).
        /// </summary>
        private void InitializeDialogOpacity()
        {
            Dispatcher.BeginInvoke((Action)(() =>
            {
                Opacity = 1;
            }), Array.Empty<object>());
        }
        /// <summary>
        /// Runs on each timer tick; older dialogs only disable themselves and neither count nor
        /// fade.
        /// </summary>
        private void OvershadowDialog(object sender, EventArgs e)
        {
            //if this is not the active dialog, nothing to do
            if (m_iDialogId != m_iCurrentDialogId)
            {
                //disable this dialog
                if (IsEnabled)
                {
                    IsEnabled = false;
                }
                return;
            }

            //if this is the active dialog, activates it
            if (!IsEnabled)
            {
                IsEnabled = true;
            }

            m_iTimeFromWhichDialogWasActive++;
            if (m_PVsUpdatingSettings == null)
            {
                m_PVsUpdatingSettings = PVsUpdatingSettings.GetDefaultPVsUpdatingSettings();
            }

            // The count is raised before this check, so with a 10-second setting and 1-second
            // ticks fading begins on the 10th tick.
            if (m_iTimeFromWhichDialogWasActive < m_PVsUpdatingSettings.TimeInSecondsToShowUpdateNotifications)
            {
                return;
            }

            // From full opacity, about 50 steps of 0.01 reach the 0.5 threshold, so fading lasts
            // roughly 50 seconds.
            Opacity -= m_dStepToOvershadowDialog;
            if(Opacity <= m_iMinimunOpacityValue)
            {
                Close();
            }
        }
        private void StartOvershadowingDialog()
        {
            // Resetting the count makes every restart, such as after the mouse leaves, wait the
            // full display time again.
            m_iTimeFromWhichDialogWasActive = 0;
            InitializeDialogOpacity();
            m_DispatcherTimer.Interval = new TimeSpan(0,0, m_iFrecuencyTimeToOvershadowDialog);
            m_DispatcherTimer.Start();
        }

        private void InitializeDialog()
        {
            // Removing before adding keeps one handler attached however often InitializeDialog
            // runs; otherwise repeated mouse-leave restarts would fade several steps per tick.
            m_DispatcherTimer.Tick -= OvershadowDialog;
            m_DispatcherTimer.Tick += OvershadowDialog;
            StartOvershadowingDialog();
        }
        private void StopOvershadowingDialog()
        {
            if (m_DispatcherTimer.IsEnabled)
            {
                m_DispatcherTimer.Stop();
            }
        }
        private void ConfigureControlsToUpdate(bool bEnable)
        {
            Dispatcher.BeginInvoke((Action)(() =>
            {
                btnUpdate.IsEnabled = bEnable;
                btnClose.IsEnabled = bEnable;
            }), Array.Empty<object>());
        }

        /// <summary>
        /// The worker thread may not touch the window directly, so the close is queued on the UI
        /// thread.
        /// </summary>
        private void CloseDialog()
        {
            Dispatcher.BeginInvoke((Action)(() =>
            {
                Close();
            }), Array.Empty<object>());
        }

        /// <summary>
        /// Returns false with a translated message when no update is set; otherwise it returns the
        /// result of ExecuteUpdate. The finally block copies ExecuteUpdate's message even when that
        /// call throws, and the exception then reaches the caller's catch.
        /// </summary>
        private bool Update(UpdateResult updateResult)
        {
            if(updateResult == null)
            {
                updateResult = new UpdateResult();
            }
            StopOvershadowingDialog();
            InitializeDialogOpacity();
            updateResult.ReturnMsg = "";
            if (m_AutomaticUpdate == null)
            {
                updateResult.ReturnMsg = zenraVio.Translator.TM("|There is no Information To Update The Product.|");
                updateResult.Result = false;
                return updateResult.Result;
            }

            updateResult.ReturnMsg = "";
            string strMsg = "";
            try
            {
                if (!ProductUpdatesController.Instance.ExecuteUpdate(m_AutomaticUpdate, ref strMsg))
                {
                    updateResult.Result = false;
                    return updateResult.Result;
                }
            }
            finally
            {
                updateResult.ReturnMsg = strMsg;
            }
            
            updateResult.Result = true;
            return updateResult.Result;
        }
        /// <summary>
        /// Runs on the thread started by TriggerUpdate and shows the outcome with message boxes
        /// that have no owner window.
        /// </summary>
        private void Update()
        {
            m_bIsUpdateInProgress = true;
            UpdateResult updateResult = new UpdateResult();
            string strMsg = "";
            try
            {
                if (!Update(updateResult))
                {
                    strMsg = zenraVio.Translator.TM("|The Product Update failed!|");
                    if (updateResult != null)
                    {
                        strMsg = updateResult.ReturnMsg;
                    }
                    MessageBox.Show(strMsg, System.Windows.Forms.Application.ProductName, MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }

                if(m_AutomaticUpdate == null)
                {
                    return;
                }

                // When a restart is required, no success message appears; the finally block still
                // closes the dialog.
                if (m_AutomaticUpdate.RestartAlroLix)
                {
                    return;
                }

                if (m_AutomaticUpdate.ProductAssociated != null && m_AutomaticUpdate.DownloadLocation != null)
                {
                    strMsg = string.Format(zenraVio.Translator.TM("|The Update for the Version '{0}' of the '{1}' Product was successful.|"),
                        m_AutomaticUpdate.DownloadLocation.ToString(), m_AutomaticUpdate.ProductAssociated.Name);
                    MessageBox.Show(strMsg, System.Windows.Forms.Application.ProductName, MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                strMsg = zenraVio.Translator.TM("|The Product Update was successful.|");
                MessageBox.Show(strMsg, System.Windows.Forms.Application.ProductName, MessageBoxButton.OK, MessageBoxImage.Information);
            }
            catch (Exception)
            {
                MessageBox.Show(zenraVio.Translator.TM("|The Product Update failed!|"), System.Windows.Forms.Application.ProductName, MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            finally
            {
                
                // The flag is cleared before the close is queued, so Window_Closing sees no update
                // in progress and lets the window close.
                m_bIsUpdateInProgress = false;
                CloseDialog();
            }
        }
        /// <summary>
        /// A non-empty customer password is required. If it is missing, the user is told,
        /// WndUpdaterSettings opens modally, and the password is checked again once that window
        /// closes.
        /// </summary>
        private bool AreRequirementsValidToUpdate()
        {
            if (!string.IsNullOrEmpty(zenraVio.Updating.TalneNexSettings.Instance.CustomerPassword))
            {
                return true;
            }

            string strMsg = zenraVio.Translator.TM("|Please enter your Updater Password to Update.|");
            zenraVio.MessageManager.ShowMessage(System.Windows.Forms.Application.ProductName, zenraVio.messageType.Information, strMsg);
            new WndUpdaterSettings().ShowDialog();

            if (!string.IsNullOrEmpty(zenraVio.Updating.TalneNexSettings.Instance.CustomerPassword))
            {
                return true;
            }

            strMsg = zenraVio.Translator.TM("|The Update can not be executed because the Updater Password has not been set.|");
            zenraVio.MessageManager.ShowMessage(System.Windows.Forms.Application.ProductName, zenraVio.messageType.Information, strMsg);
            return false;
        }

        private void TriggerUpdate() 
        {
            // Set on the UI thread before the thread starts, so a close attempt in between is
            // already refused.
            m_bIsUpdateInProgress = true;
            ConfigureControlsToUpdate(false);
            // A thread created this way is a foreground thread, so the process stays alive until
            // the update finishes.
            Thread t = new Thread(Update);
            t.Start();
        }
        #endregion
        #region Events

        private void btnUpdate_Click(object sender, RoutedEventArgs e)
        {
            if (!AreRequirementsValidToUpdate())
            {
                return;
            }

            TriggerUpdate();
        }

        /// <summary>
        /// Refuses every close, including the timer's fade-out close, while an update runs.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (m_bIsUpdateInProgress)
            {
                e.Cancel = true;
                MessageBox.Show(zenraVio.Translator.TM("|There is one Update in Progress. The Dialog can not be closed.|"), System.Windows.Forms.Application.ProductName, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
        }

        private void Window_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            StopOvershadowingDialog();
        }

        private void Window_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Fading does not resume during an update; the worker closes the dialog when it is
            // done.
            if(!m_bIsUpdateInProgress)
            {
                InitializeDialog();
            }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // Stops the timer so the closed window receives no more ticks.
            StopOvershadowingDialog();
            // Sets the counter to the newest open dialog, which becomes active on its next tick.
            m_lstOpenDialogIds.Remove(m_iDialogId);
            // The list stays ascending because each new id is one more than its last entry, so ids
            // are unique. For example, with ids 1, 2 and 3 open, closing 3 makes 2 active, while
            // closing 2 leaves 3 active; an empty list resets the counter to 0.
            m_iCurrentDialogId = m_lstOpenDialogIds.Count > 0 ? m_lstOpenDialogIds[m_lstOpenDialogIds.Count - 1] : 0;
        }

        private void Window_IsEnabledChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            if(e.NewValue != null)
            {
                if ((bool)e.NewValue)
                {
                    this.Title = m_strDefaultTitle;
                    return;
                }

                // Disabled dialogs show why they are inactive in their title.
                this.Title = m_strDefaultTitle + zenraVio.Translator.TM(" - |There is Other Update active. Please Wait.|");
            }
        }
        #endregion
        #region Private Attributes
        /// <summary>
        /// Replaced by defaults on a tick if the constructor received null.
        /// </summary>
        PVsUpdatingSettings m_PVsUpdatingSettings = PVsUpdatingSettings.GetDefaultPVsUpdatingSettings();
        private string m_strDefaultTitle = "";
        private static bool m_bIsAnyInstanceActive;
        private bool m_bIsThisInstanceActive;
        private AutomaticUpdate m_AutomaticUpdate;
        private DispatcherTimer m_DispatcherTimer = new DispatcherTimer();
        /// <summary>
        /// Tick interval in seconds, opacity step per tick and the opacity at which the dialog
        /// closes.
        /// </summary>
        private int m_iFrecuencyTimeToOvershadowDialog = 1;
        private double m_dStepToOvershadowDialog = 0.01;
        private double m_iMinimunOpacityValue = 0.5;
        /// <summary>
        /// Shared by all instances; the dialog carrying this id is the active one.
        /// </summary>
        private static int m_iCurrentDialogId;
        private static System.Collections.Generic.List<int> m_lstOpenDialogIds = new System.Collections.Generic.List<int>();
        private int m_iDialogId;
        private int m_iTimeFromWhichDialogWasActive;
        private bool m_bIsUpdateInProgress;
        #endregion
    }
}
