/*
 * Holds the state a progress display binds to: an icon, a main and a secondary message, a progress
 * range with its current value and step, and an indeterminate flag. Each property setter raises
 * PropertyChanged only when the new value differs from the stored one. StartAutoProcessProgress
 * runs a DispatcherTimer whose ticks advance ProcessValue by ProcessStep and wrap it back to
 * ProcessStartValue, until EndAutoProcessProgress stops it. The range, step and ProcessInterval
 * should be set before starting, because the interval is copied into the timer only at start.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using selneLix.Process.Commands;

namespace selneLix.Process.ViewModels
{
    public class ProcessRunningVM : System.ComponentModel.INotifyPropertyChanged
    {
        #region Events
        public event PropertyChangedEventHandler? PropertyChanged;
        #endregion

        #region Properties

        #region Icon Image
        private System.Windows.Media.ImageSource? m_IconImgSource = null;
        public System.Windows.Media.ImageSource? Icon
        {
            set
            {
                // Compares references, so assigning the same ImageSource instance again raises no
                // notification.
                if (m_IconImgSource == value)
                {
                    return;
                }
                m_IconImgSource = value;
                NotifyPropertyChanged(nameof(Icon));
            }
            get
            {
                return m_IconImgSource;
            }
        }
        #endregion

        #region Message
        private string m_strMainMsg = "";
        public string MainMsg
        {
            set
            {
                if (m_strMainMsg == value)
                {
                    return;
                }
                m_strMainMsg = value;
                NotifyPropertyChanged(nameof(MainMsg));
            }
            get
            {
                return m_strMainMsg;
            }
        }
        public string m_strSecondaryMsg = "";
        public string SecondaryMsg
        {
            set
            {
                if (m_strSecondaryMsg == value)
                {
                    return;
                }
                m_strSecondaryMsg = value;
                NotifyPropertyChanged(nameof(SecondaryMsg));
            }
            get
            {
                return m_strSecondaryMsg;
            }
        }
        #endregion

        #region  Progress
        public double m_dProcessStartValue = 0;
        public double ProcessStartValue
        {
            set
            {
                if (m_dProcessStartValue == value)
                {
                    return;
                }
                m_dProcessStartValue = value;
                NotifyPropertyChanged(nameof(ProcessStartValue));
            }
            get
            {
                return m_dProcessStartValue;
            }
        }
        public double m_dProcessEndValue = 0;
        public double ProcessEndValue
        {
            set
            {
                if (m_dProcessEndValue == value)
                {
                    return;
                }
                m_dProcessEndValue = value;
                NotifyPropertyChanged(nameof(ProcessEndValue));
            }
            get
            {
                return m_dProcessEndValue;
            }
        }
        public double m_dProcessValue = 0;
        public double ProcessValue
        {
            set
            {
                if (m_dProcessValue == value)
                {
                    return;
                }
                m_dProcessValue = value;
                NotifyPropertyChanged(nameof(ProcessValue));
            }
            get
            {
                return m_dProcessValue;
            }
        }
        public double m_dProcessStep = 0;
        public double ProcessStep
        {
            set
            {
                if (m_dProcessStep == value)
                {
                    return;
                }
                m_dProcessStep = value;
                NotifyPropertyChanged(nameof(ProcessStep));
            }
            get
            {
                return m_dProcessStep;
            }
        }
        /// <summary>
        /// Only stored and announced here; the timer tick never reads it, so a bound indeterminate
        /// bar and the animated value are independent.
        /// </summary>
        public bool m_bIsIndeterminate = false;
        public bool IsIndeterminate
        {
            set
            {
                if (m_bIsIndeterminate == value)
                {
                    return;
                }
                m_bIsIndeterminate = value;
                NotifyPropertyChanged(nameof(IsIndeterminate));
            }
            get
            {
                return m_bIsIndeterminate;
            }
        }
        /// <summary>
        /// Created lazily by StartAutoProcessProgress and dropped by EndAutoProcessProgress; null
        /// means no animation is running.
        /// </summary>
        private DispatcherTimer? m_DispTimerForProcessProgress = null;
        /// <summary>
        /// Zero by default; a new value reaches a running timer only when StartAutoProcessProgress
        /// is called again.
        /// </summary>
        public TimeSpan m_tsProcessInterval = new TimeSpan(0);
        public TimeSpan ProcessInterval
        {
            set
            {
                if (m_tsProcessInterval == value)
                {
                    return;
                }
                m_tsProcessInterval = value;
                NotifyPropertyChanged(nameof(ProcessInterval));
            }
            get
            {
                return m_tsProcessInterval;
            }
        }
        #endregion
        #endregion

        #region Commands
        public StartAutoProcessProgressCommand StartAutoProcessProgressCommand { get; set; } = new StartAutoProcessProgressCommand();
        public EndAutoProcessProgressCommand EndAutoProcessProgressCommand { get; set; } = new EndAutoProcessProgressCommand();
        #endregion

        #region Constructors
        public ProcessRunningVM()
        {

        }
        #endregion

        #region Methods
        /// <summary>
        /// Wraps before stepping, so the start value itself is never shown after a wrap. Example:
        /// start 0, end 100, step 10; at 100 the value resets to 0 and then becomes 10. With step
        /// -25 from 100 toward 0, the value 0 resets to 100 and then becomes 75.
        /// </summary>
        private void M_DispTimerForProcessProgress_Tick(object? sender, EventArgs e)
        {
            if (ProcessStep > 0 && ProcessValue >= ProcessEndValue)
            {
                ProcessValue = ProcessStartValue;
            }
            else if (ProcessStep < 0 && ProcessValue <= ProcessEndValue)
            {
                ProcessValue = ProcessStartValue;
            }
            // With a step of zero neither branch matches and the value stays where it is.
            ProcessValue += ProcessStep;
        }

        /// <summary>
        /// Reuses the existing timer when one is already present, so calling it again while running
        /// only refreshes the interval. The DispatcherTimer ticks on the dispatcher of the thread
        /// that created it.
        /// </summary>
        public void StartAutoProcessProgress()
        {
            if (m_DispTimerForProcessProgress == null)
            {
                m_DispTimerForProcessProgress = new DispatcherTimer();
            }
            m_DispTimerForProcessProgress.Interval = ProcessInterval;
            // Removing the handler before adding it keeps a single subscription, so repeated
            // starts do not advance the value several times per tick.
            m_DispTimerForProcessProgress.Tick -= M_DispTimerForProcessProgress_Tick;
            m_DispTimerForProcessProgress.Tick += M_DispTimerForProcessProgress_Tick;
            m_DispTimerForProcessProgress.Start();
        }

        /// <summary>
        /// Does nothing when no timer exists, so calling it twice or before any start is harmless.
        /// </summary>
        public void EndAutoProcessProgress()
        {
            if (m_DispTimerForProcessProgress == null)
            {
                return;
            }
            m_DispTimerForProcessProgress.Stop();
            // Clearing the field makes the next start build a new timer rather than restart this
            // one.
            m_DispTimerForProcessProgress = null;
        }

        /// <summary>
        /// The setters pass their names explicitly; CallerMemberName fills in the name only when a
        /// caller inside a property omits it. Returning early on null skips building event args
        /// when nothing is subscribed.
        /// </summary>
        protected void NotifyPropertyChanged([CallerMemberName] string? strPropertyName = null)
        {
            if (PropertyChanged == null)
            {
                return;
            }
            PropertyChanged.Invoke(this, new PropertyChangedEventArgs(strPropertyName));
        }
        #endregion
    }
}
