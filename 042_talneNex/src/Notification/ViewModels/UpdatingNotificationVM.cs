using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using zenraVio;

namespace talneNex.Notification.ViewModels
{
    /// <summary>
    /// View model of the automatic update's progress window. AutomaticUpdatesManager writes the
    /// messages and progress from the updating thread and polls WaitToCloseDialog.
    /// </summary>
    public class UpdatingNotificationVM : INotifyPropertyChanged
    {
        private string m_strMainMsg = "";
        private string m_strSecondaryMsg = "";
        private string m_strDetailMsgs = "";
        private ImageSource m_Icon;
        private double m_dProcessProgressValue;
        private Visibility m_ProcessProgressVisibility = Visibility.Visible;
        private Visibility m_ResultIconVisibility = Visibility.Collapsed;
        private Visibility m_OkCancelVisibility = Visibility.Visible;
        private string m_strOkCancelMsg = Translator.TM("|Cancel|");
        private bool m_bRunSuccessfully;

        public event PropertyChangedEventHandler PropertyChanged;

        public Window UpdatingNotificationWindow { get; set; }

        /// <summary>Set when the code, not the user, ends the application after the result is shown.</summary>
        public bool CloseAppFromCode { get; set; }

        /// <summary>Polled by AutomaticUpdatesManager; cleared when the user confirms the result.</summary>
        public bool WaitToCloseDialog { get; set; }

        /// <summary>Set once the update has started; from then on Cancel ends the application.</summary>
        public bool AllowedToExitApp { get; set; }

        public string MainMsg { get { return m_strMainMsg; } set { m_strMainMsg = value; OnPropertyChanged(nameof(MainMsg)); } }

        public string SecondaryMsg { get { return m_strSecondaryMsg; } set { m_strSecondaryMsg = value; OnPropertyChanged(nameof(SecondaryMsg)); } }

        public string DetailMsgs { get { return m_strDetailMsgs; } }

        public ImageSource Icon { get { return m_Icon; } set { m_Icon = value; OnPropertyChanged(nameof(Icon)); } }

        public double ProcessProgressValue { get { return m_dProcessProgressValue; } set { m_dProcessProgressValue = value; OnPropertyChanged(nameof(ProcessProgressValue)); } }

        public Visibility ProcessProgressVisibility { get { return m_ProcessProgressVisibility; } set { m_ProcessProgressVisibility = value; OnPropertyChanged(nameof(ProcessProgressVisibility)); } }

        public Visibility ResultIconVisibility { get { return m_ResultIconVisibility; } set { m_ResultIconVisibility = value; OnPropertyChanged(nameof(ResultIconVisibility)); } }

        public Visibility OkCancelVisbility { get { return m_OkCancelVisibility; } set { m_OkCancelVisibility = value; OnPropertyChanged(nameof(OkCancelVisbility)); } }

        public string OkCancelMsg { get { return m_strOkCancelMsg; } set { m_strOkCancelMsg = value; OnPropertyChanged(nameof(OkCancelMsg)); } }

        public bool RunSuccessfully
        {
            get { return m_bRunSuccessfully; }
            set { m_bRunSuccessfully = value; OnPropertyChanged(nameof(RunSuccessfully)); OnPropertyChanged(nameof(ResultSymbol)); }
        }

        public string ResultSymbol { get { return m_bRunSuccessfully ? "\u2714" : "\u2716"; } }

        public void AddDetailMsg(string strMsg)
        {
            m_strDetailMsgs += (m_strDetailMsgs.Length > 0 ? Environment.NewLine : "") + strMsg;
            OnPropertyChanged(nameof(DetailMsgs));
        }

        /// <summary>
        /// The Ok/Cancel button: after the result it releases the waiting updater and closes the
        /// window; during the update it ends the application as cancelled.
        /// </summary>
        public void OkCancel()
        {
            if (CloseAppFromCode)
            {
                WaitToCloseDialog = false;
                UpdatingNotificationWindow?.Close();
                return;
            }

            if (AllowedToExitApp)
            {
                Environment.Exit((int)talneNexResult.SecurityPassportLoginCancelled);
            }
        }

        private void OnPropertyChanged(string strName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(strName));
        }
    }
}
