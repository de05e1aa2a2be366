/*
 * Shows an update notice that fades out and lets the user start the update on a worker thread.
 * Static fields give each open notice an id and track which notices are open. On each one-second
 * timer tick, only the notice whose id matches the static current id is enabled; the others are
 * disabled and show a waiting title. After TimeInSecondsToShowUpdateNotifications ticks the active
 * notice loses opacity until it closes, and hovering over it pauses the fade. The Update button
 * checks the updater password, disables the buttons and runs the update in the background, and the
 * window refuses to close until the update finishes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

using zenraVio;
using zenraVio.Notification;
using zenraVio.Updating;
using MessageBox = System.Windows.MessageBox;

namespace selneLix.Notification
{
    /// <summary>
    /// Interaction logic for WndUpdateNotification.xaml
    /// </summary>
    public partial class WndUpdateNotification : System.Windows.Window
    {
        private PVsUpdatingSettings m_PVsUpdatingSettings = PVsUpdatingSettings.GetDefaultPVsUpdatingSettings();
        private string m_strDefaultTitle = "";
        private DispatcherTimer m_DispatcherTimer = new DispatcherTimer();
        /// <summary>
        /// Timer interval in seconds; with the 0.01 step and the 0.5 floor below, fading lasts
        /// about 50 ticks.
        /// </summary>
        private int m_iFrecuencyTimeToOvershadowDialog = 1;
        private double m_dStepToOvershadowDialog = 0.01;
        private double m_iMinimunOpacityValue = 50.0 / 100.0;

        private static bool m_bIsAnyInstanceActive = false;
        private bool m_bIsThisInstanceActive = false;
        /// <summary>
        /// Static and shared by all notices: the id of the notice allowed to be active. Each
        /// constructor raises it, and Window_Closed resets it.
        /// </summary>
        private static int m_iCurrentDialogId = 0;
        private static List<int> m_lstOpenDialogIds = new List<int>();
        private int m_iDialogId;
        /// <summary>
        /// Counts ticks since the fade was last restarted; compared against
        /// TimeInSecondsToShowUpdateNotifications.
        /// </summary>
        private int m_iTimeFromWhichDialogWasActive;

        private AutomaticUpdate m_AutomaticUpdate;

        private bool m_bIsUpdateInProgress = false;

        public WndUpdateNotification(AutomaticUpdate au, PVsUpdatingSettings pvsus, string strTitle, string strMsg)
        {
            InitializeComponent();

            m_AutomaticUpdate = au;
            m_PVsUpdatingSettings = pvsus;
            m_strDefaultTitle = strTitle;
            Title = m_strDefaultTitle;
            tblUpdateNotificationMsg.Text = strMsg;
            // Each new notice becomes the current one and starts disabled. Its first tick enables
            // it, and older notices are disabled on their next tick.
            m_iCurrentDialogId++;
            m_iDialogId = m_iCurrentDialogId;
            m_lstOpenDialogIds.Add(m_iDialogId);
            IsEnabled = false;
            InitializeDialog();
        }

        private void InitializeDialogOpacity()
        {
            // Queued to the dispatcher because Update also calls this from the worker thread.
            Dispatcher.BeginInvoke(
                new Action(() =>
                {
                    this.Opacity = 1.0;
                }
                )
            );
        }

        private void OvershadowDialog(object sender, EventArgs e)
        {
            // Notices that are not current stay disabled and never count or fade, so only one
            // notice fades at a time.
            if (m_iDialogId != m_iCurrentDialogId)
            {
                if (IsEnabled)
                {
                    IsEnabled = false;
                }
                return;
            }

            if (!IsEnabled)
            {
                IsEnabled = true;
            }

            m_iTimeFromWhichDialogWasActive += 1;
            // A null settings object passed to the constructor falls back to the defaults here.
            if (m_PVsUpdatingSettings == null)
            {
                m_PVsUpdatingSettings = PVsUpdatingSettings.GetDefaultPVsUpdatingSettings();
            }
            // Example: with the setting at 10, ticks 1 to 9 return here and fading starts on tick
            // 10.
            if (m_iTimeFromWhichDialogWasActive < m_PVsUpdatingSettings.TimeInSecondsToShowUpdateNotifications)
            {
                return;
            }

            // Each 'FRECUENCY TIME' TO OVERSHADOW reduce by 1% the Opacity of the Window until reach 'MINIMUM VALUE'
            Opacity -= m_dStepToOvershadowDialog;
            // Closing at or below 0.5 raises Window_Closed, which hands the current id to another
            // open notice.
            if (Opacity <= m_iMinimunOpacityValue)
            {
                this.Close();
            }
        }

        private void StartOvershadowingDialog()
        {
            m_iTimeFromWhichDialogWasActive = 0;
            InitializeDialogOpacity();
            m_DispatcherTimer.Interval = new TimeSpan(0, 0, m_iFrecuencyTimeToOvershadowDialog);
            m_DispatcherTimer.Start();
        }

        private void InitializeDialog()
        {
            // Removing the handler before adding it keeps a single Tick subscription when the
            // mouse leaves the window repeatedly.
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
            Dispatcher.BeginInvoke(
                new Action(() =>
                    {
                        btnUpdate.IsEnabled = bEnable;
                        btnClose.IsEnabled = bEnable;
                    }
                )
            );
        }

        private void CloseDialog()
        {
            // Update calls this from the worker thread, so the close is queued to the UI
            // dispatcher.
            Dispatcher.BeginInvoke(
                new Action(() =>
                {
                    this.Close();
                }
                )
            );
        }

        /// <summary>
        /// Runs on the worker thread. Stops the fade, restores full opacity and executes the
        /// update. The returned flag equals updateResult.Result, and ReturnMsg carries the error
        /// text from ExecuteUpdate.
        /// </summary>
        private bool Update(UpdateResult updateResult)
        {
            if (updateResult == null)
            {
                updateResult = new UpdateResult();
            }

            StopOvershadowingDialog();
            InitializeDialogOpacity();
            updateResult.ReturnMsg = "";

            if (m_AutomaticUpdate == null)
            {
                updateResult.ReturnMsg = Translator.TM("|There is no Information To Update The Product.|");
                updateResult.Result = false;
                return updateResult.Result;
            }

            updateResult.ReturnMsg = "";
            var strErrorMsg = "";
            try
            {
                if (!ProductUpdatesController.Instance.ExecuteUpdate(m_AutomaticUpdate, ref strErrorMsg))
                {
                    updateResult.Result = false;
                    return updateResult.Result;
                }
            }
            finally
            {
                // Runs whether ExecuteUpdate returns true, returns false or throws; an exception
                // still leaves the method and reaches the caller's catch.
                updateResult.ReturnMsg = strErrorMsg;
            }

            updateResult.Result = true;
            return updateResult.Result;
        }

        private void Update()
        {
            m_bIsUpdateInProgress = true;
            var objUpdateObject = new UpdateResult();
            var strMsgError = "";
            try
            {
                // On failure the update's own message replaces the generic text, since
                // objUpdateObject is set above.
                if (!Update(objUpdateObject))
                {
                    strMsgError = Translator.TM("|The Product Update failed!|");
                    if (objUpdateObject != null)
                    {
                        strMsgError = objUpdateObject.ReturnMsg;
                    }

                    MessageBox.Show(strMsgError, System.Windows.Forms.Application.ProductName, MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
                else
                {
                    if (m_AutomaticUpdate == null)
                    {
                        return;
                    }

                    // When the product is set to restart, no success message is shown; the finally
                    // block still closes the notice.
                    if (m_AutomaticUpdate.RestartAlroLix == true)
                    {
                        return;
                    }

                    if ((m_AutomaticUpdate.ProductAssociated != null) && (m_AutomaticUpdate.DownloadLocation != null))
                    {
                        // The DownloadLocation text fills the version slot of the message.
                        strMsgError = string.Format(Translator.TM("|The Update for the Version '{0}' of the '{1}' Product was successful.|"), m_AutomaticUpdate.DownloadLocation.ToString(), m_AutomaticUpdate.ProductAssociated.Name);
                        MessageBox.Show(strMsgError, System.Windows.Forms.Application.ProductName, MessageBoxButton.OK, MessageBoxImage.Information);
                        return;
                    }

                    strMsgError = Translator.TM("|The Product Update was successful.|");
                    MessageBox.Show(strMsgError, System.Windows.Forms.Application.ProductName, MessageBoxButton.OK, MessageBoxImage.Information);
                }
            }
            catch (Exception)
            {
                MessageBox.Show(Translator.TM("|The Product Update failed!|"), System.Windows.Forms.Application.ProductName, MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            finally
            {
                // Clearing the flag before queuing the close keeps Window_Closing from cancelling
                // that close.
                m_bIsUpdateInProgress = false;
                CloseDialog();
            }

            return;
        }

        private bool AreRequirementsValidToUpdate()
        {
            // With no password set, the user is told so and WndUpdaterSettings is shown modally.
            // The check runs again after that window closes, because it writes to the same shared
            // settings.
            if (!string.IsNullOrEmpty(TalneNexSettings.Instance.CustomerPassword))
            {
                return true;
            }
            var strMsg = Translator.TM("|Please enter your Updater Password to Update.|");
            MessageManager.ShowMessage(System.Windows.Forms.Application.ProductName, messageType.Error, strMsg);

            WndUpdaterSettings objWndUpdaterSettings = new WndUpdaterSettings();
            objWndUpdaterSettings.ShowDialog();

            if (!string.IsNullOrEmpty(TalneNexSettings.Instance.CustomerPassword))
            {
                return true;
            }

            strMsg = Translator.TM("|The Update can not be executed because the Updater Password has not been set.|");
            MessageManager.ShowMessage(System.Windows.Forms.Application.ProductName, messageType.Error, strMsg);

            return false;
        }

        private void TriggerUpdate()
        {
            m_bIsUpdateInProgress = true; // at the begining is not ready yet, it can never by 'true' if no Update is in progress
            ConfigureControlsToUpdate(false);
            // Update runs on this new thread while the UI thread keeps handling events such as
            // Window_Closing.
            Thread thrForUpdate = new Thread(new ThreadStart(Update));
            thrForUpdate.Start();
        }

        private void btnUpdate_Click(object sender, RoutedEventArgs e)
        {
            if (!AreRequirementsValidToUpdate())
            {
                return;
            }

            TriggerUpdate();
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Cancels any close attempt while the flag is set, including closes requested by the
            // fade.
            if (m_bIsUpdateInProgress)
            {
                e.Cancel = true;
                MessageBox.Show(Translator.TM("|There is one Update in Progress. The Dialog can not be closed.|"), System.Windows.Forms.Application.ProductName, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
        }

        private void Window_MouseEnter(object sender, MouseEventArgs e)
        {
            StopOvershadowingDialog();
        }

        private void Window_MouseLeave(object sender, MouseEventArgs e)
        {
            // InitializeDialog restarts the fade with a fresh count and full opacity. It is
            // skipped during an update so the notice cannot fade away.
            if (!m_bIsUpdateInProgress)
            {
                InitializeDialog();
            }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            StopOvershadowingDialog();
            // Sets the counter to the newest open popup, which becomes the active one on its next tick.
            m_lstOpenDialogIds.Remove(m_iDialogId);
            m_iCurrentDialogId = m_lstOpenDialogIds.Count > 0 ? m_lstOpenDialogIds[m_lstOpenDialogIds.Count - 1] : 0;
        }

        private void Window_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Enabled shows the plain title; disabled adds a note that another update is active.
            if (e.NewValue != null)
            {
                if (Convert.ToBoolean(e.NewValue) == true)
                {
                    Title = m_strDefaultTitle;
                }
                else
                {
                    Title = m_strDefaultTitle + Translator.TM(" - |There is Other Update active. Please Wait.|");
                }
            }
        }
    }
}
