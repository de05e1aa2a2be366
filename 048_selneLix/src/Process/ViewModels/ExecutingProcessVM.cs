/*
 * Backs a progress dialog for a long-running process through WPF data binding. Setters store a
 * value, raise PropertyChanged and pump pending window messages, so bound controls repaint even
 * while work runs on the UI thread. Log output reaches the dialog through an NLog rule that this
 * instance adds for every logger, pointed at an async wrapper whose inner rich-text-box target is
 * filtered by the four Show*Messages switches. The outcome is kept in three flags, and setting any
 * one true clears the other two, moves the main message into the result text and clears the status
 * line. NotifyProcessFinished cancels the current token, stops progress tracking, updates the log
 * view, stores the result and raises ProcessFinished, and ResetDataToNextRun must supply a fresh
 * token before another run.
 */
using selneLix.Process.Commands;
using selneLix.Process.Utils;
using selneLix.Process.Utils.NLog;
using NLog;
using NLog.Config;
using NLog.Targets;
using NLog.Targets.Wrappers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using Localisation = garviNix.Localisation;

namespace selneLix.Process.ViewModels
{
    /// <summary>
    /// Setters that compare before storing notify only on a real change. RenderData and the three
    /// outcome flags have no such check, so they notify on every assignment.
    /// </summary>
    public class ExecutingProcessVM : INotifyPropertyChanged
    {
        #region Variables
        /// <summary>
        /// Signature of ForceToCloseDialog, which OnForceToCloseDialog raises with no data.
        /// </summary>
        public delegate void ForceToCloseDialogDel();
        /// <summary>
        /// Handlers receive the same value that NotifyProcessFinished has already stored in
        /// ProcessProgressResult.
        /// </summary>
        public delegate void ProcessFinishDel(ProcessProgressResult processProgressResult);
        /// <summary>
        /// Carries the image passed to CallToUpdateImage.
        /// </summary>
        public delegate void UpdateImageDel(ImageSource imageSource);

        private WindowStartupLocation m_WindowStartupLocation = WindowStartupLocation.CenterScreen;
        /// <summary>
        /// NaN is the starting value for each window size and position here. Because NaN never
        /// equals itself, assigning NaN again still passes the equality check in the setter and
        /// raises PropertyChanged.
        /// </summary>
        private double m_dWindowWidth = double.NaN;
        private double m_dWindowTop = double.NaN;
        private double m_dWindowLeft = double.NaN;
        private double m_dMinWindowWidth = double.NaN;
        private double m_dMinWindowHeight = double.NaN;
        private double m_dMaxWindowHeight = double.NaN;
        private bool m_bRenderData = false;

        /// <summary>
        /// Messages logged through this logger reach the dialog only while the rule added by
        /// SetLoggingRules is in place.
        /// </summary>
        private Logger m_Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// ImagesDirPath replaces this list, and LoadImageFilePaths then refills that same instance
        /// in place.
        /// </summary>
        private List<string> m_lstImageFilePaths = new List<string>();

        private string m_strIconFilePath = "";
        /// <summary>
        /// These defaults are translated once, when the instance is built. Values assigned later
        /// through the setters are stored as given, without translation.
        /// </summary>
        private string m_strTitle = Localisation.Localisation.Translate("|garvinix App|");
        private Stretch m_ImageStretch = Stretch.Fill;
        private string m_strMainMessage = Localisation.Localisation.Translate("|Main Message|");
        private string m_strResultMessage = Localisation.Localisation.Translate("");
        private string m_strStatusMessage = Localisation.Localisation.Translate("|Status Message|");

        private string m_strDetailsTitle = Localisation.Localisation.Translate("|Details Title|");
        private string m_strDetails = Localisation.Localisation.Translate("|Details|");
        /// <summary>
        /// Backing store for StepToUpdateProcessProgress, starting at 5.
        /// </summary>
        private double m_dStepToUpdateProcessProgress { get; set; } = 5;
        private string m_strStopProcessDisplayName = Localisation.Localisation.Translate("|Stop process|");
        private string m_strCancelProcessDisplayName = Localisation.Localisation.Translate("|Cancel process|");
        private string m_strStopProcessConfirmMessage = Localisation.Localisation.Translate("|Are you sure that you want to stop the process?|");
        private string m_strCancelProcessConfirmMessage = Localisation.Localisation.Translate("|Are you sure that you want to cancel the process?|");
        private string m_strExportProcessResultsDisplayName = Localisation.Localisation.Translate("|Export Results|");
        private string m_strCloseDisplayName = Localisation.Localisation.Translate("|Close|");

        /// <summary>
        /// Convert.ToDateTime on a null string yields DateTime.MinValue. That value marks a time as
        /// not set here, in ElapsedTime and in ResetProcessStartAndEndTime.
        /// </summary>
        private DateTime m_dtProcessStart = Convert.ToDateTime(null);
        private DateTime m_dtProcessEnd = Convert.ToDateTime(null);
        /// <summary>
        /// ResetDataToNextRun keeps the previous start and end times when this is true.
        /// </summary>
        private bool m_bCloseDialogAfterRun = false;
        private bool m_bCloseDialogAutomaticallyIfNoErrorsOrWarns = false;

        private ImageSource m_Icon = null;
        private ImageSource m_CurrentImage = null;
        private Visibility m_DialogVisbility = Visibility.Visible;
        private WindowState m_WindowState = WindowState.Normal;
        private Visibility m_ElapsedTimeVisbility = Visibility.Visible;

        private bool m_bShowDetails;
        private Visibility m_PercentageVisibility = Visibility.Collapsed;
        private double m_dMaximum;
        private double m_dMinimum;
        private double m_dValue;
        private double m_dProgressBarHeight { get; set; }
        private Brush m_ProgressBarBackground { get; set; }

        private Brush m_ProgressBarForeground { get; set; }

        /// <summary>
        /// These interval settings are only stored and exposed here. No code in this class reads
        /// them to drive the timers.
        /// </summary>
        public int m_iFrecuencyTimeToShowEachImage = 10;
        private int m_iFrecuencyTimeToUpdateProcessProgress = 1;
        private bool m_bShowDebugMessages, m_bShowInfoMessages, m_bShowWarningMessages, m_bShowErrorMessages;
        public int FrecuencyTimeToShowEachImage { get { return m_iFrecuencyTimeToShowEachImage; } set { if (m_iFrecuencyTimeToShowEachImage == value) return; m_iFrecuencyTimeToShowEachImage = value; NotifyPropertyChanged(); } }
        public int FrecuencyTimeToUpdateProcessProgressInSeconds { get { return m_iFrecuencyTimeToUpdateProcessProgress; } set { if (m_iFrecuencyTimeToUpdateProcessProgress == value) return; m_iFrecuencyTimeToUpdateProcessProgress = value; NotifyPropertyChanged(); } }

        /// <summary>
        /// Set through LogAsyncTargetWrapper, which rebuilds the NLog rule on each change.
        /// </summary>
        private NLog.Targets.Wrappers.AsyncTargetWrapper m_AsyncTargetWrapper = null;
        /// <summary>
        /// Rule this instance last added to the global NLog configuration. It is kept so
        /// SetLoggingRules can remove it before adding another.
        /// </summary>
        private LoggingRule m_LoggingRule = null;
        private string m_strProcessProgressRTBAsyncName = "ProcessProgressRTBAsync";

        public event PropertyChangedEventHandler PropertyChanged;

        public event ProcessFinishDel ProcessFinished = null;
        public event UpdateImageDel UpdateImage = null;
        public event ForceToCloseDialogDel ForceToCloseDialog = null;

        /// <summary>
        /// The three timers are created with the instance and exposed read-only. Nothing in this
        /// class starts or stops them.
        /// </summary>
        private DispatcherTimer m_DispTimerForImages = new DispatcherTimer();
        private DispatcherTimer m_DispTimerForProcessProgress = new DispatcherTimer();
        private DispatcherTimer m_DispTimerToShowElapsedTime = new DispatcherTimer();

        /// <summary>
        /// -1 means no image has been selected yet.
        /// </summary>
        private int m_iCurrentImage = -1;

        private bool m_bIsProcessRunning = false;
        private bool m_bIsProcessFinished = false;
        private bool m_bIsProcessCancelled = false;
        private bool m_bIsProcessStopped = false;
        private bool m_bConfirmCancelProcess = false;
        private bool m_bConfirmStopProcess = false;
        #endregion Variables

        #region Properties Definition
        /// <summary>
        /// No equality check, so every assignment raises PropertyChanged, even the same value.
        /// </summary>
        public bool RenderData
        {
            get
            {
                return m_bRenderData;
            }
            set
            {
                m_bRenderData = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Reads the token from whichever source is current. A token fetched before
        /// ResetDataToNextRun stays tied to the old source, which NotifyProcessFinished may already
        /// have cancelled.
        /// </summary>
        public CancellationToken CancelationToken
        {
            get
            {
                return CancellationTokenSource.Token;
            }
        }

        public Visibility DialogVisibility
        {
            get { return m_DialogVisbility; }
            set
            {
                if (m_DialogVisbility == value)
                    return;

                m_DialogVisbility = value;
                NotifyPropertyChanged();
            }
        }

        public WindowState WindowState
        {
            get { return m_WindowState; }
            set
            {
                if (m_WindowState == value)
                    return;

                m_WindowState = value;
                NotifyPropertyChanged();
            }
        }

        public WindowStartupLocation WindowStartupLocation
        {
            get { return m_WindowStartupLocation; }
            set
            {
                if (m_WindowStartupLocation == value)
                    return;

                m_WindowStartupLocation = value;
                NotifyPropertyChanged();
            }
        }
        public double WindowTop
        {
            get { return m_dWindowTop; }
            set
            {
                if (m_dWindowTop == value)
                    return;

                m_dWindowTop = value;
                NotifyPropertyChanged();
            }
        }

        public double WindowLeft
        {
            get { return m_dWindowLeft; }
            set
            {
                if (m_dWindowLeft == value)
                    return;

                m_dWindowLeft = value;
                NotifyPropertyChanged();
            }
        }
        public double MinWindowWidth
        {
            get { return m_dMinWindowWidth; }
            set
            {
                if (m_dMinWindowWidth == value)
                    return;

                m_dMinWindowWidth = value;
                NotifyPropertyChanged();
            }
        }
        public double MinWindowHeight
        {
            get { return m_dMinWindowHeight; }
            set
            {
                if (m_dMinWindowHeight == value)
                    return;

                m_dMinWindowHeight = value;
                NotifyPropertyChanged();
            }
        }
        public double MaxWindowHeight
        {
            get { return m_dMaxWindowHeight; }
            set
            {
                if (m_dMaxWindowHeight == value)
                    return;

                m_dMaxWindowHeight = value;
                NotifyPropertyChanged();
            }
        }
        public double WindowWidth
        {
            get { return m_dWindowWidth; }
            set
            {
                if (m_dWindowWidth == value)
                    return;

                m_dWindowWidth = value;
                NotifyPropertyChanged();
            }
        }

        public bool CloseDialogAfterRun
        {
            get { return m_bCloseDialogAfterRun; }
            set
            {
                if (m_bCloseDialogAfterRun == value)
                    return;

                m_bCloseDialogAfterRun = value;
                NotifyPropertyChanged();
            }
        }

        public bool CloseDialogAutomaticallyIfNoErrorsOrWarns
        {
            get { return m_bCloseDialogAutomaticallyIfNoErrorsOrWarns; }
            set
            {
                if (m_bCloseDialogAutomaticallyIfNoErrorsOrWarns == value)
                    return;

                m_bCloseDialogAutomaticallyIfNoErrorsOrWarns = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Also set by IconFilePath when the file it names exists.
        /// </summary>
        public ImageSource Icon
        {
            get { return m_Icon; }
            set
            {
                if (m_Icon == value)
                    return;

                m_Icon = value;
                NotifyPropertyChanged();
            }
        }
        public string IconFilePath
        {
            get
            {
                return m_strIconFilePath;
            }
            set
            {
                if (m_strIconFilePath == value)
                    return;

                m_strIconFilePath = value;

                // A relative path is made absolute, because new Uri on a relative path throws
                // UriFormatException. When no file exists at the path, Icon keeps its previous
                // image.
                if (File.Exists(m_strIconFilePath))
                    Icon = new System.Windows.Media.Imaging.BitmapImage(new Uri(Path.GetFullPath(m_strIconFilePath)));

                // Raised for IconFilePath whether or not a file was found. When a file was found,
                // this follows Icon's own notification.
                NotifyPropertyChanged();
            }
        }
        public string Title
        {
            get
            {
                return m_strTitle;
            }
            set
            {
                if (m_strTitle == value)
                    return;


                m_strTitle = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Compared by reference, so assigning the same list after changing its contents raises
        /// nothing.
        /// </summary>
        public List<string> ImageFilePaths
        {
            get { return m_lstImageFilePaths; }
            set
            {
                if (m_lstImageFilePaths == value)
                    return;

                m_lstImageFilePaths = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Write-only. Assigning a new empty list raises ImageFilePaths once. LoadImageFilePaths
        /// then fills that same list in place, which raises no further notification. A missing
        /// directory leaves the list empty.
        /// </summary>
        public string ImagesDirPath
        {
            set
            {
                ImageFilePaths = new List<string>();

                if (Directory.Exists(value))
                    LoadImageFilePaths(value);
            }
        }
        public ImageSource CurrentImage
        {
            get
            {
                return this.m_CurrentImage;
            }
            set
            {
                if (m_CurrentImage == value)
                    return;

                m_CurrentImage = value;
                NotifyPropertyChanged();
            }
        }

        public Stretch ImageStretch
        {
            get
            {
                return m_ImageStretch;
            }
            set
            {
                if (m_ImageStretch == value)
                    return;

                m_ImageStretch = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// MainMessageVisbility is derived from this text, so it is raised here as well.
        /// </summary>
        public string MainMessage
        {
            get
            {
                return m_strMainMessage;
            }
            set
            {
                if (m_strMainMessage == value)
                    return;

                m_strMainMessage = value;
                NotifyPropertyChanged();
                NotifyPropertyChanged("MainMessageVisbility");
            }
        }

        /// <summary>
        /// AdvancePercentage embeds this text, but this setter does not raise it.
        /// NotifyProcessEnded raises AdvancePercentage after copying MainMessage here.
        /// </summary>
        public string ResultMessage
        {
            get
            {
                return m_strResultMessage;
            }
            set
            {
                if (m_strResultMessage == value)
                    return;

                m_strResultMessage = value;
                NotifyPropertyChanged();
            }
        }

        public string StatusMessage
        {
            get
            {
                return m_strStatusMessage;
            }
            set
            {
                if (m_strStatusMessage == value)
                    return;

                m_strStatusMessage = value;
                NotifyPropertyChanged();
                NotifyPropertyChanged("StatusMessageVisbility");
            }
        }
        /// <summary>
        /// Collapsed for null or empty text. MainMessage raises this name whenever it changes.
        /// </summary>
        public Visibility MainMessageVisbility
        {
            get
            {
                if (string.IsNullOrEmpty(m_strMainMessage))
                    return Visibility.Collapsed;

                return Visibility.Visible;
            }
        }
        public Visibility StatusMessageVisbility
        {
            get
            {
                if (string.IsNullOrEmpty(m_strStatusMessage))
                    return Visibility.Collapsed;

                return Visibility.Visible;
            }
        }
        /// <summary>
        /// Built from ShowDetails on each read, for example the translated Hide plus a space plus
        /// Details while details are shown. ShowDetails raises this name when it flips.
        /// </summary>
        public string DetailsTitle
        {
            get
            {
                return (ShowDetails ? Localisation.Localisation.Translate("|Hide|") : Localisation.Localisation.Translate("|Show|")) + " " + Localisation.Localisation.Translate("|Details|");
            }
        }
        public string Details
        {
            get
            {
                return m_strDetails;
            }
            set
            {
                if (m_strDetails == value)
                    return;

                m_strDetails = value;
                NotifyPropertyChanged();
            }
        }
        public string StopProcessDisplayName
        {
            get
            {
                return m_strStopProcessDisplayName;
            }
            set
            {
                if (m_strStopProcessDisplayName == value)
                    return;

                m_strStopProcessDisplayName = value;
                NotifyPropertyChanged();
            }
        }
        public string CancelProcessDisplayName
        {
            get
            {
                return m_strCancelProcessDisplayName;
            }
            set
            {
                if (m_strCancelProcessDisplayName == value)
                    return;

                m_strCancelProcessDisplayName = value;
                NotifyPropertyChanged();
            }
        }
        public string ExportProcessResultsDisplayName
        {
            get
            {
                return m_strExportProcessResultsDisplayName;
            }
            set
            {
                if (m_strExportProcessResultsDisplayName == value)
                    return;

                m_strExportProcessResultsDisplayName = value;
                NotifyPropertyChanged();
            }
        }
        /// <summary>
        /// Translated again on every read and never cached.
        /// </summary>
        public string ExportProcessResultsToolTipMsg
        {
            get
            {
                return Localisation.Localisation.Translate("|It exports the process results. Only the shown messages are exported!|");
            }
        }
        public string CloseDisplayName
        {
            get
            {
                return m_strCloseDisplayName;
            }
            set
            {
                if (m_strCloseDisplayName == value)
                    return;

                m_strCloseDisplayName = value;
                NotifyPropertyChanged();
            }
        }

        public string StopProcessConfirmMessage
        {
            get
            {
                return m_strStopProcessConfirmMessage;
            }
            set
            {
                if (m_strStopProcessConfirmMessage == value)
                    return;

                m_strStopProcessConfirmMessage = value;
                NotifyPropertyChanged();
            }
        }
        public string CancelProcessConfirmMessage
        {
            get
            {
                return m_strCancelProcessConfirmMessage;
            }
            set
            {
                if (m_strCancelProcessConfirmMessage == value)
                    return;

                m_strCancelProcessConfirmMessage = value;
                NotifyPropertyChanged();
            }
        }
        /// <summary>
        /// DetailsTitle and DetailsVisibility both depend on this flag, so all three names are
        /// raised together.
        /// </summary>
        public bool ShowDetails
        {
            get
            {
                return m_bShowDetails;
            }
            set
            {
                if (m_bShowDetails == value)
                    return;

                m_bShowDetails = value;
                NotifyPropertyChanged();
                NotifyPropertyChanged("DetailsTitle");
                NotifyPropertyChanged("DetailsVisibility");
            }
        }
        /// <summary>
        /// Collapsed whenever ShowDetails is false.
        /// </summary>
        public Visibility DetailsVisibility
        {
            get
            {
                if (false == ShowDetails)
                    return Visibility.Collapsed;

                return Visibility.Visible;
            }
        }
        public Visibility ElapsedTimeVisbility
        {
            get
            {
                return m_ElapsedTimeVisbility;
            }
            set
            {
                if (m_ElapsedTimeVisbility == value)
                    return;

                m_ElapsedTimeVisbility = value;
                NotifyPropertyChanged();
            }
        }
        /// <summary>
        /// Private setter. Only StartTimeTracking and ResetProcessStartAndEndTime change it.
        /// </summary>
        public DateTime ProcessStartDateTime
        {
            get
            {
                return m_dtProcessStart;
            }
            private set
            {
                if (m_dtProcessStart == value)
                    return;

                m_dtProcessStart = value;
                NotifyPropertyChanged();
            }
        }
        public DateTime ProcessEndDateTime
        {
            get
            {
                return m_dtProcessEnd;
            }
            private set
            {
                if (m_dtProcessEnd == value)
                    return;

                m_dtProcessEnd = value;
                NotifyPropertyChanged();
            }
        }
        /// <summary>
        /// The end time counts only when it is set (above MinValue) and already in the past.
        /// Otherwise DateTime.Now is used. With start 10:00:00 and end 10:05:30 read at 10:07, the
        /// result is 5m30s. With no end set, the same read gives 7m. With no start set, the span is
        /// measured from DateTime.MinValue.
        /// </summary>
        public TimeSpan ElapsedTime
        {
            get
            {
                DateTime dtEnd = Convert.ToDateTime(null);
                if (ProcessEndDateTime < DateTime.Now && ProcessEndDateTime > Convert.ToDateTime(null))
                    dtEnd = ProcessEndDateTime;
                else
                    dtEnd = DateTime.Now;

                return dtEnd.Subtract(ProcessStartDateTime);
            }
        }
        /// <summary>
        /// Uses the Hours, Minutes and Seconds components rather than the totals, so whole days are
        /// dropped. One day, 2 h, 3 min and 4 s shows as 2h:3m:4s. The numbers are inserted before
        /// Translate receives the text.
        /// </summary>
        public string ElapsedTimeString
        {
            get
            {
                TimeSpan elapsedTime = ElapsedTime;
                return Localisation.Localisation.Translate($"|Elapsed Time|: {elapsedTime.Hours}h:{elapsedTime.Minutes}m:{elapsedTime.Seconds}s");
            }
        }

        /// <summary>
        /// Clamps into the range [Minimum, Maximum]. With 0 and 100, assigning 150 stores 100 and
        /// assigning -5 stores 0. The equality check compares the raw input with the stored value,
        /// so assigning 150 again clamps and notifies again. Changing Minimum or Maximum later does
        /// not re-clamp the stored value.
        /// </summary>
        public double Value
        {
            get { return m_dValue; }
            set
            {
                if (m_dValue == value)
                    return;

                if (value > m_dMaximum)
                {
                    m_dValue = m_dMaximum;
                }
                else if (value < m_dMinimum)
                {
                    m_dValue = m_dMinimum;
                }
                else
                {
                    m_dValue = value;
                }

                NotifyPropertyChanged();
                NotifyPropertyChanged("AdvancePercentage");
            }
        }
        /// <summary>
        /// A maximum below the current minimum moves Minimum down first, so Minimum never ends
        /// above Maximum. With 10 to 100, setting Maximum to 5 sets Minimum to 5 and then Maximum
        /// to 5. During that nested call the old maximum is still stored, so Minimum does not call
        /// back into Maximum.
        /// </summary>
        public double Maximum
        {
            get { return m_dMaximum; }
            set
            {
                if (m_dMaximum == value)
                    return;

                if (value < m_dMinimum)
                    Minimum = value;

                m_dMaximum = value;
                NotifyPropertyChanged();
            }
        }
        /// <summary>
        /// Mirrors Maximum. With 0 to 100, setting Minimum to 150 raises Maximum to 150 first.
        /// Maximum's own check then sees that 150 is not below the old minimum of 0, so there is no
        /// recursion.
        /// </summary>
        public double Minimum
        {
            get { return m_dMinimum; }
            set
            {
                if (m_dMinimum == value)
                    return;

                if (value > m_dMaximum)
                    Maximum = value;

                m_dMinimum = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Recomputed as Maximum minus Minimum on every read. No notification is raised for it.
        /// </summary>
        public double Range
        {
            get
            {
                return GetRange();
            }
        }
        /// <summary>
        /// The format 0.## keeps at most two decimals and drops trailing zeros. Value 1 over a
        /// range of 3 gives 33.33%, and Value 50 over 200 gives 25%. A non-empty ResultMessage
        /// follows after a space, giving for example 25% Done.
        /// </summary>
        public string AdvancePercentage
        {
            get
            {
                return string.Format("{0:0.##}", GetAdvancePercentage()) + "%" + (!string.IsNullOrEmpty(ResultMessage) ? " " + ResultMessage : "");
            }
        }
        /// <summary>
        /// Starts collapsed. This class only stores the value.
        /// </summary>
        public Visibility PercentageVisibility
        {
            get
            {
                return m_PercentageVisibility;
            }
            set
            {
                if (m_PercentageVisibility == value)
                    return;

                m_PercentageVisibility = value;
                NotifyPropertyChanged();
            }
        }

        public double StepToUpdateProcessProgress
        {
            get { return m_dStepToUpdateProcessProgress; }
            set { if (m_dStepToUpdateProcessProgress == value) return; m_dStepToUpdateProcessProgress = value; NotifyPropertyChanged(); }
        }

        /// <summary>
        /// With no assignment, the height is 0 and both brushes are null.
        /// </summary>
        public double ProgressBarHeight
        {
            get { return m_dProgressBarHeight; }
            set { if (m_dProgressBarHeight == value) return; m_dProgressBarHeight = value; NotifyPropertyChanged(); }
        }
        public Brush ProgressBarBackground
        {
            get { return m_ProgressBarBackground; }

            set { if (m_ProgressBarBackground == value) { return; } m_ProgressBarBackground = value; NotifyPropertyChanged(); }
        }

        public Brush ProgressBarForeground
        {
            get { return m_ProgressBarForeground; }

            set { if (m_ProgressBarForeground == value) { return; } m_ProgressBarForeground = value; NotifyPropertyChanged(); }
        }

        /// <summary>
        /// Each switch first copies its flag to the rich-text-box target. It then rebuilds the
        /// shown messages when the switch turns on, or when it turns off and no other level is
        /// still on. With Info on, clearing Debug only updates the target's Debug flag. Clearing
        /// the last enabled level rebuilds with an empty level list.
        /// </summary>
        public bool ShowDebugMessages { get { return m_bShowDebugMessages; } set { if (m_bShowDebugMessages == value) return; m_bShowDebugMessages = value; UpdateLogLevelDisplay(LogLevel.Debug); if (value == true || AreOtherLogLevelsEnabled(LogLevel.Debug) == false) ShowMessagesByLogLevels(LogLevel.Debug); NotifyPropertyChanged(); } }
        public bool ShowInfoMessages { get { return m_bShowInfoMessages; } set { if (m_bShowInfoMessages == value) return; m_bShowInfoMessages = value; UpdateLogLevelDisplay(LogLevel.Info); if (value == true || AreOtherLogLevelsEnabled(LogLevel.Info) == false) ShowMessagesByLogLevels(LogLevel.Info); NotifyPropertyChanged(); } }
        public bool ShowWarningMessages { get { return m_bShowWarningMessages; } set { if (m_bShowWarningMessages == value) return; m_bShowWarningMessages = value; UpdateLogLevelDisplay(LogLevel.Warn); if (value == true || AreOtherLogLevelsEnabled(LogLevel.Warn) == false) ShowMessagesByLogLevels(LogLevel.Warn); NotifyPropertyChanged(); } }
        public bool ShowErrorMessages { get { return m_bShowErrorMessages; } set { if (m_bShowErrorMessages == value) return; m_bShowErrorMessages = value; UpdateLogLevelDisplay(LogLevel.Error); if (value == true || AreOtherLogLevelsEnabled(LogLevel.Error) == false) ShowMessagesByLogLevels(LogLevel.Error); NotifyPropertyChanged(); } }

        public string ProcessProgressRTBAsyncName
        {
            get { return m_strProcessProgressRTBAsyncName; }
        }
        /// <summary>
        /// Assigning a wrapper, or null, swaps the NLog rule through SetLoggingRules before
        /// notifying. Assigning null only removes the previous rule.
        /// </summary>
        public AsyncTargetWrapper LogAsyncTargetWrapper
        {
            get { return m_AsyncTargetWrapper; }
            set { if (m_AsyncTargetWrapper == value) return; m_AsyncTargetWrapper = value; SetLoggingRules(); NotifyPropertyChanged(); }
        }
        public DispatcherTimer DispTimerForImages
        {
            get { return m_DispTimerForImages; }
        }
        public DispatcherTimer DispTimerForProcessProgress
        {
            get { return m_DispTimerForProcessProgress; }
        }
        public DispatcherTimer DispTimerToShowElapsedTime
        {
            get { return m_DispTimerToShowElapsedTime; }
        }
        /// <summary>
        /// Holds -1 until an image index is assigned.
        /// </summary>
        public int CurrentImageIndex
        {
            get
            {
                return this.m_iCurrentImage;
            }
            set
            {
                if (m_iCurrentImage == value)
                    return;

                m_iCurrentImage = value;
                NotifyPropertyChanged();
            }
        }
        /// <summary>
        /// A cancelled source cannot be un-cancelled. Each run therefore needs
        /// ResetCancellationTokenSource after NotifyProcessFinished has cancelled this one.
        /// </summary>
        public CancellationTokenSource CancellationTokenSource { get; private set; } = new CancellationTokenSource();
        /// <summary>
        /// Only this assembly can set it. VisibilityBasedOnProcessRunning is raised with it because
        /// it is derived from this flag.
        /// </summary>
        public bool IsProcessRunning
        {
            get
            {
                return m_bIsProcessRunning;
            }
            internal set
            {
                if (m_bIsProcessRunning == value)
                    return;

                m_bIsProcessRunning = value;
                NotifyPropertyChanged();
                NotifyPropertyChanged("VisibilityBasedOnProcessRunning");
            }
        }
        /// <summary>
        /// No equality check: every assignment notifies. Each assignment of true clears the other
        /// two flags and runs NotifyProcessEnded again. Clearing those flags with false triggers no
        /// end handling in their setters. A second true therefore copies the now empty MainMessage
        /// into ResultMessage.
        /// </summary>
        public bool IsProcessFinished
        {
            get
            {
                return m_bIsProcessFinished;
            }
            set
            {
                if (value == true)
                {
                    IsProcessCancelled = false;
                    IsProcessStopped = false;
                }

                m_bIsProcessFinished = value;
                NotifyPropertyChanged();

                if (value == true)
                    NotifyProcessEnded();
            }
        }
        /// <summary>
        /// Same pattern as IsProcessFinished: true clears Finished and Stopped, then runs
        /// NotifyProcessEnded.
        /// </summary>
        public bool IsProcessCancelled
        {
            get
            {
                return m_bIsProcessCancelled;
            }
            set
            {
                if (value == true)
                {
                    IsProcessFinished = false;
                    IsProcessStopped = false;
                }

                m_bIsProcessCancelled = value;
                NotifyPropertyChanged();

                if (value == true)
                    NotifyProcessEnded();
            }
        }
        /// <summary>
        /// Same pattern again: true clears Finished and Cancelled, then runs NotifyProcessEnded.
        /// </summary>
        public bool IsProcessStopped
        {
            get
            {
                return m_bIsProcessStopped;
            }
            set
            {
                if (value == true)
                {
                    IsProcessFinished = false;
                    IsProcessCancelled = false;
                }

                m_bIsProcessStopped = value;
                NotifyPropertyChanged();

                if (value == true)
                    NotifyProcessEnded();
            }
        }
        /// <summary>
        /// True when any of the three outcome flags is set. This name is raised only from
        /// NotifyProcessEnded, not when a flag is cleared.
        /// </summary>
        public bool IsProcessEnded
        {
            get
            {
                return (m_bIsProcessFinished || m_bIsProcessCancelled || m_bIsProcessStopped);
            }
        }

        public bool ConfirmStopProcess
        {
            get { return m_bConfirmStopProcess; }
            set
            {
                if (m_bConfirmStopProcess == value)
                    return;

                m_bConfirmStopProcess = value;
                NotifyPropertyChanged();
            }
        }
        public bool ConfirmCancelProcess
        {
            get { return m_bConfirmCancelProcess; }
            set
            {
                if (m_bConfirmCancelProcess == value)
                    return;

                m_bConfirmCancelProcess = value;
                NotifyPropertyChanged();
            }
        }

        public Visibility VisibilityBasedOnProcessRunning
        {
            get
            {
                if (IsProcessRunning)
                    return Visibility.Visible;

                return Visibility.Collapsed;
            }
        }
        /// <summary>
        /// Visible once any outcome flag is true. It is raised alongside IsProcessEnded.
        /// </summary>
        public Visibility VisibilityBasedOnProcessEnded
        {
            get
            {
                if (IsProcessEnded == true)
                    return Visibility.Visible;

                return Visibility.Collapsed;
            }
        }
        /// <summary>
        /// Defaults to time-based advance. This class only stores the choice.
        /// </summary>
        public ProcessAdvanceType ProcessAdvanceType { get; set; } = ProcessAdvanceType.BasedOnTime;
        /// <summary>
        /// Each instance gets its own command objects, and the setters allow replacing them.
        /// </summary>
        public RunProcessCommand RunProcessCommand { get; set; } = new RunProcessCommand();
        public StopProcessCommand StopProcessCommand { get; set; } = new StopProcessCommand();
        public CancelProcessCommand CancelProcessCommand { get; set; } = new CancelProcessCommand();
        public ModifyDetailsVisbilityCommand ModifyDetailsVisbilityCommand { get; set; } = new ModifyDetailsVisbilityCommand();
        public ExportProcessResultsCommand ExportProcessResultsCommand { get; set; } = new ExportProcessResultsCommand();

        /// <summary>
        /// Stays UNKNOWN until NotifyProcessFinished stores the reported result.
        /// </summary>
        public ProcessProgressResult ProcessProgressResult { get; private set; } = ProcessProgressResult.UNKNOWN;
        #endregion Properties Definition

        #region Methods Definition
        /// <summary>
        /// Logged at Info through this class's logger. The dialog sees it only while the rule from
        /// SetLoggingRules is in place, and the other three Notify methods behave the same at their
        /// levels.
        /// </summary>
        public void NotifyInfoMsg(string strMsg)
        {
            m_Logger.Info(strMsg);
        }
        public void NotifyWarningMsg(string strMsg)
        {
            m_Logger.Warn(strMsg);
        }
        public void NotifyErrorMsg(string strMsg)
        {
            m_Logger.Error(strMsg);
        }
        public void NotifyDebugMsg(string strMsg)
        {
            m_Logger.Debug(strMsg);
        }
        /// <summary>
        /// Returns an empty list, never null, for a null or missing directory or an empty
        /// extension. The pattern is an asterisk followed by the extension, searched in the top
        /// folder only, and each match is added as its full path.
        /// </summary>
        private List<string> GetImageFilePathsByExt(DirectoryInfo di, string strExt)
        {
            List<string> lstFilePaths = new List<string>();

            if (di == null)
                return lstFilePaths;

            if (di.Exists == false)
                return lstFilePaths;

            if (string.IsNullOrEmpty(strExt))
                return lstFilePaths;

            FileInfo[] fileInfos = di.GetFiles("*" + strExt, SearchOption.TopDirectoryOnly);
            if (fileInfos == null || fileInfos.Count() == 0)
                return lstFilePaths;

            foreach (var fileInfo in fileInfos)
            {
                if (fileInfo == null)
                    continue;

                lstFilePaths.Add(fileInfo.FullName);
            }

            return lstFilePaths;
        }
        /// <summary>
        /// Empties the current list in place, then appends all .jpg files, then all .jpeg files,
        /// then all .gif files. The result is grouped by extension, with each group in the order
        /// GetFiles returns.
        /// </summary>
        private void LoadImageFilePaths(string strImagesDirPath)
        {
            if (m_lstImageFilePaths == null)
            {
                m_lstImageFilePaths = new List<string>();
            }
            else
            {
                m_lstImageFilePaths.Clear();
            }

            if (Directory.Exists(strImagesDirPath) == false)
                return;

            if (m_lstImageFilePaths == null)
                return;

            DirectoryInfo di = new DirectoryInfo(strImagesDirPath);
            List<string> lstFilePaths_jpg = GetImageFilePathsByExt(di, ".jpg");
            if (lstFilePaths_jpg != null && lstFilePaths_jpg.Count > 0)
                m_lstImageFilePaths.AddRange(lstFilePaths_jpg);

            List<string> lstFilePaths_jpeg = GetImageFilePathsByExt(di, ".jpeg");
            if (lstFilePaths_jpeg != null && lstFilePaths_jpeg.Count > 0)
                m_lstImageFilePaths.AddRange(lstFilePaths_jpeg);

            List<string> lstFilePaths_gif = GetImageFilePathsByExt(di, ".gif");
            if (lstFilePaths_gif != null && lstFilePaths_gif.Count > 0)
                m_lstImageFilePaths.AddRange(lstFilePaths_gif);
        }
        private double GetRange()
        {
            return (Maximum - Minimum);
        }
        /// <summary>
        /// Divides Value by the whole range without subtracting Minimum. A range of 0 to 200 with
        /// Value 50 gives 25, while 50 to 150 with Value 100 gives 100. A zero range divides by
        /// zero in double arithmetic, which gives infinity or NaN instead of throwing.
        /// </summary>
        private double GetAdvancePercentage()
        {
            return (Value / Range) * 100;
        }
        /// <summary>
        /// Raises UpdateImage only when a handler is subscribed. Without one, the image is dropped.
        /// </summary>
        public void CallToUpdateImage(ImageSource imageSource)
        {
            if (UpdateImage != null)
            {
                UpdateImage.Invoke(imageSource);
            }
        }
        /// <summary>
        /// ElapsedTime runs from this moment against DateTime.Now until StopTimeTracking records an
        /// end.
        /// </summary>
        public void StartTimeTracking()
        {
            ProcessStartDateTime = DateTime.Now;
        }
        public void StopTimeTracking()
        {
            ProcessEndDateTime = DateTime.Now;
        }

        #region PrivateMethods
        /// <summary>
        /// Returns null unless a wrapper is set and its wrapped target is a WpfRichTextBoxTarget.
        /// Every log-view operation in this class goes through this method and does nothing on
        /// null.
        /// </summary>
        private WpfRichTextBoxTarget GetRitchTextBoxTarget()
        {
            if (LogAsyncTargetWrapper == null)
                return null;

            if (LogAsyncTargetWrapper.WrappedTarget == null)
                return null;

            if (LogAsyncTargetWrapper.WrappedTarget is WpfRichTextBoxTarget == false)
                return null;

            return (WpfRichTextBoxTarget)LogAsyncTargetWrapper.WrappedTarget;
        }
        /// <summary>
        /// Cancels the current token first, so work observing it can stop. It then has
        /// ProcessCommandUtils stop progress tracking and asks the rich-text-box target to update
        /// its messages. Finally it stores the result before raising ProcessFinished, so handlers
        /// already read the new ProcessProgressResult.
        /// </summary>
        public void NotifyProcessFinished(ProcessProgressResult processProgressResult)
        {
            if (CancellationTokenSource != null)
                CancellationTokenSource.Cancel();

            ProcessCommandUtils.Instance.StopProcessProgress(this);

            WpfRichTextBoxTarget wpfRichTextBoxTarget = GetRitchTextBoxTarget();
            if (wpfRichTextBoxTarget != null)
                wpfRichTextBoxTarget.UpdateLogMsgs();

            ProcessProgressResult = processProgressResult;

            if (ProcessFinished != null)
                ProcessFinished.Invoke(processProgressResult);
        }
        /// <summary>
        /// Raises ForceToCloseDialog only when a handler is subscribed.
        /// </summary>
        public void OnForceToCloseDialog()
        {
            if (ForceToCloseDialog != null)
                ForceToCloseDialog.Invoke();
        }


        private void ResetCancellationTokenSource()
        {
            CancellationTokenSource = new CancellationTokenSource();
        }
        private void ResetProcessStartAndEndTime()
        {
            ProcessStartDateTime = Convert.ToDateTime(null);
            ProcessEndDateTime = Convert.ToDateTime(null);
        }

        /// <summary>
        /// Always supplies a fresh token source, because the previous one may already be cancelled.
        /// Start and end times are cleared only when CloseDialogAfterRun is false; otherwise the
        /// last run's times are kept.
        /// </summary>
        public void ResetDataToNextRun()
        {
            ResetCancellationTokenSource();

            if (CloseDialogAfterRun == false)
                ResetProcessStartAndEndTime();
        }

        /// <summary>
        /// ElapsedTimeString has no setter and is computed from DateTime.Now. Callers raise it on
        /// each tick to refresh the bound text.
        /// </summary>
        public void UpdateElapsedTime()
        {
            NotifyPropertyChanged("ElapsedTimeString");
        }
        /// <summary>
        /// Routes Debug through Error into the wrapper. The logger name pattern is "*", so messages
        /// from every logger, not only this class, show in this window. Trace and Fatal fall
        /// outside the range. Each call first removes the rule this instance added before, so a
        /// previous wrapper stops receiving messages.
        /// </summary>
        public void SetLoggingRules()
        {
            // Removes the earlier rule first, so at most one rule from this instance is present at
            // a time.
            if (m_LoggingRule != null)
            {
                if (NLog.LogManager.Configuration != null)
                {
                    NLog.LogManager.Configuration.LoggingRules.Remove(m_LoggingRule);
                    // ReconfigExistingLoggers makes loggers that already exist, such as m_Logger,
                    // pick up the changed rule list.
                    NLog.LogManager.ReconfigExistingLoggers();
                }
                m_LoggingRule = null;
            }

            if (LogAsyncTargetWrapper == null)
                return;

            // Without a configuration there is nowhere to add the rule, so an empty one is
            // created.
            if (NLog.LogManager.Configuration == null)
                NLog.LogManager.Configuration = new LoggingConfiguration();

            LoggingRule loggingRule = new NLog.Config.LoggingRule("*", NLog.LogLevel.Debug, NLog.LogLevel.Error, LogAsyncTargetWrapper);
            NLog.LogManager.Configuration.LoggingRules.Add(loggingRule);
            m_LoggingRule = loggingRule;
            NLog.LogManager.ReconfigExistingLoggers();
        }
        /// <summary>
        /// Always built in Debug, Info, Warn, Error order. It is empty when all four switches are
        /// off.
        /// </summary>
        private List<LogLevel> GetLogLevels()
        {
            List<LogLevel> lstLogLevels = new List<LogLevel>();

            if (ShowDebugMessages == true)
                lstLogLevels.Add(LogLevel.Debug);

            if (ShowInfoMessages == true)
                lstLogLevels.Add(LogLevel.Info);

            if (ShowWarningMessages == true)
                lstLogLevels.Add(LogLevel.Warn);

            if (ShowErrorMessages == true)
                lstLogLevels.Add(LogLevel.Error);

            return lstLogLevels;
        }
        /// <summary>
        /// Copies only the one flag named by logLevel. Any other level, such as Trace, changes
        /// nothing.
        /// </summary>
        private void UpdateLogLevelDisplay(LogLevel logLevel)
        {
            WpfRichTextBoxTarget wpfRichTextBoxTarget = GetRitchTextBoxTarget();
            if (wpfRichTextBoxTarget == null)
                return;

            if (logLevel == LogLevel.Debug)
                wpfRichTextBoxTarget.ShowDebugMessages = ShowDebugMessages;
            else if (logLevel == LogLevel.Info)
                wpfRichTextBoxTarget.ShowInfoMessages = ShowInfoMessages;
            else if (logLevel == LogLevel.Warn)
                wpfRichTextBoxTarget.ShowWarningMessages = ShowWarningMessages;
            else if (logLevel == LogLevel.Error)
                wpfRichTextBoxTarget.ShowErrorMessages = ShowErrorMessages;
        }
        /// <summary>
        /// Returns without rebuilding when the target holds no messages of this level and another
        /// level is still on. Otherwise it passes every currently enabled level, possibly none, to
        /// the target.
        /// </summary>
        public void ShowMessagesByLogLevels(LogLevel logLevel)
        {
            WpfRichTextBoxTarget wpfRichTextBoxTarget = GetRitchTextBoxTarget();
            if (wpfRichTextBoxTarget == null)
                return;

            if (wpfRichTextBoxTarget.GetNumOfMsgsByLogLevel(logLevel) == 0 && AreOtherLogLevelsEnabled(logLevel) == true)
                return;

            List<LogLevel> lstLogLevels = GetLogLevels();
            wpfRichTextBoxTarget.SetMsgsByLogLevels(lstLogLevels);
        }

        /// <summary>
        /// Moves the dialog to fixed coordinates, 50 from the left and 200 from the top.
        /// </summary>
        public void SetProcessProgressDialogAtLeft()
        {
            this.WindowTop = 200;
            this.WindowLeft = 50;
        }

        public bool IsProcessCancelledOrStopped()
        {
            return IsProcessCancelled || IsProcessStopped;
        }
        #endregion PrivateMethods

        /// <summary>
        /// CallerMemberName fills in the calling property's name, so setters call this with no
        /// argument and derived names are passed explicitly. After raising, Application.DoEvents
        /// processes pending window messages, so bound controls repaint during work on the UI
        /// thread. Queued input and timer ticks can also run inside any setter here.
        /// </summary>
        protected void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string strPropertyName = null)
        {
            if (this.PropertyChanged == null)
                return;

            this.PropertyChanged(this, new PropertyChangedEventArgs(strPropertyName));
            System.Windows.Forms.Application.DoEvents();
        }

        /// <summary>
        /// The last main message becomes the result text shown after the percentage. Clearing
        /// MainMessage and StatusMessage through their setters also collapses both through their
        /// visibility notifications. AdvancePercentage is raised last because it embeds
        /// ResultMessage.
        /// </summary>
        private void NotifyProcessEnded()
        {
            NotifyPropertyChanged("IsProcessEnded");
            NotifyPropertyChanged("VisibilityBasedOnProcessEnded");
            ResultMessage = MainMessage;
            MainMessage = "";
            StatusMessage = "";
            NotifyPropertyChanged("AdvancePercentage");
        }
        /// <summary>
        /// Counts enabled switches other than logLevel. With Info and Warn on, asking about Info
        /// counts only Warn and returns true, while asking about Debug counts both.
        /// </summary>
        private bool AreOtherLogLevelsEnabled(LogLevel logLevel)
        {
            int iEnabledLogLevels = 0;

            if (logLevel != LogLevel.Error && ShowErrorMessages == true)
                iEnabledLogLevels++;

            if (logLevel != LogLevel.Warn && ShowWarningMessages == true)
                iEnabledLogLevels++;

            if (logLevel != LogLevel.Info && ShowInfoMessages == true)
                iEnabledLogLevels++;

            if (logLevel != LogLevel.Debug && ShowDebugMessages == true)
                iEnabledLogLevels++;

            return iEnabledLogLevels > 0;
        }
        #endregion Methods Definition

    }
}
