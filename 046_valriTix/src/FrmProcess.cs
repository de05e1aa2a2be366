/*
 * Displays the progress of an update run that the form hands to UpdateManager when it loads. The
 * public methods can be called from any thread: each one checks InvokeRequired and re-invokes
 * itself on the UI thread, and it does nothing once the form is disposed. StartDownloadProcess or
 * StartInstallProcess picks a mode and starts a timer, and the Finalize methods stop it. On each
 * tick the form either sums the file sizes in the download folder or shows the installed-file
 * count that the caller keeps updated. A user close during an operation asks for confirmation and
 * then raises FormClosedByCustomer.
 */
using zenraVio;
using System;
using System.Windows.Forms;

namespace valriTix
{
    /// <summary>
    /// Class FrmProcess
    /// </summary>
    public partial class FrmProcess : Form
    {
        #region Private Members

        /// <summary>
        /// Folder polled on each download tick; only the files directly inside it are summed, so
        /// leftover files already in it count toward progress.
        /// </summary>
        private string m_strDownloadFolderPath = "";
        /// <summary>
        /// Expected download total in KB; while it is zero a download tick does nothing, and
        /// FinalizeDownloadProcess sets it back to zero.
        /// </summary>
        private double m_dTotalFilesSizeToDownloadInKB = 0;
        /// <summary>
        /// Chooses which message the timer tick builds; with None a tick does nothing, and the
        /// Finalize methods leave the mode set but stop the timer.
        /// </summary>
        private UpdateOperationType m_UpdateOperationType = UpdateOperationType.None;
        /// <summary>
        /// Denominator of the install message; zero suppresses that message entirely.
        /// </summary>
        private int m_iNumberOfFilesToInstall = 0;
        private int m_iNumberOfFilesInstalled = 0;
        /// <summary>
        /// Only the property setter changes this flag; the form reads it in FrmProcess_FormClosing
        /// to decide whether a user close needs confirmation.
        /// </summary>
        private bool m_bIsAnyOperationInProgress = false;
        #endregion //Private Members

        #region Properties

        /// <summary>
        /// Accessor DownloadFolderPath
        /// </summary>
        public string DownloadFolderPath
        {
            get
            { 
                return m_strDownloadFolderPath;
            }
            set
            { 
                m_strDownloadFolderPath = value;
            }
        }

        /// <summary>
        /// Accessor TotalFilesSizeToDownloadInKB
        /// </summary>
        public double TotalFilesSizeToDownloadInKB
        {
            get
            { 
                return m_dTotalFilesSizeToDownloadInKB;
            }
            set
            { 
                m_dTotalFilesSizeToDownloadInKB = value;
            }
        }

        /// <summary>
        /// Accessor NumberOfFilesInstalled
        /// </summary>
        public int NumberOfFilesInstalled
        {
            get
            { 
                return m_iNumberOfFilesInstalled;
            }
            // Install ticks show this value, so the label advances only as the caller raises it;
            // the progress bar moves separately through PerformProcessProgressBarStep.
            set
            { 
                m_iNumberOfFilesInstalled = value;
            }
        }

        /// <summary>
        /// Accessor IsAnyOperationInProgress.
        /// </summary>
        public bool IsAnyOperationInProgress
        {
            get
            { 
                return m_bIsAnyOperationInProgress;
            }
            set
            { 
                m_bIsAnyOperationInProgress = value;
            }
        }

        #endregion //Properties

        #region Events

        /// <summary>
        /// Event FormClosedByCustomer
        /// </summary>
        public event EventHandler FormClosedByCustomer;

        #endregion //Events

        #region Delegates

        /// <summary>
        /// Delegate SetStringDelegate.
        /// </summary>
        public delegate void SetStringDelegate(string strText);
        
        /// <summary>
        /// Delegate SetBoolDelegate.
        /// </summary>
        public delegate void SetBoolDelegate(bool bValue);
        
        /// <summary>
        /// Delegate SetIntDelegate.
        /// </summary>
        public delegate void SetIntDelegate(int iValue);

        /// <summary>
        /// Delegate GetIntDelegate.
        /// </summary>
        public delegate int GetIntDelegate();

        /// <summary>
        /// Delegate VoidDelegate.
        /// </summary>
        public delegate void VoidDelegate();

        #endregion

        #region Constructors
        
        /// <summary>
        /// Default constructor.
        /// </summary>
        public FrmProcess()
        {
            // Must run first so that the controls exist before the translator registers and
            // translates the form.
            InitializeComponent();
            //Translations
            zenraVio.Galvatec_Translater.RegisterFormForTranslation(this);
            zenraVio.Galvatec_Translater.TranslateForm(this);
        }
        #endregion //Constructors
        
        #region Events Triggered
        
        /// <summary>
        /// Load fires once the window handle exists, which the Invoke calls made from other threads
        /// need in order to marshal onto the UI thread.
        /// </summary>
        private void FrmProcess_Load(object sender, EventArgs e)
        {
            //Launch the process to execute the updates
            UpdateManager.DownloadAndInstallNecessaryUpdateFilesUsingThread(this);
        }
        
        /// <summary>
        /// Method StartDownloadProcess.
        /// </summary>
        public void StartDownloadProcess(string strDownloadFolderPath, double dTotalFilesSizeToDownloadInKB)
        {
            // No bar range is set here; ticks move Value in KB steps, and ProgressBar clamps Value
            // to Maximum, so the bar fills only as far as the range set through
            // SetProcessProgressBarMaxValue allows.
            m_strDownloadFolderPath = strDownloadFolderPath;
            m_dTotalFilesSizeToDownloadInKB = dTotalFilesSizeToDownloadInKB;
            m_UpdateOperationType = UpdateOperationType.Download;
            StartProcessTimer();
        }
         
        /// <summary>
        /// Method StartInstallProcess.
        /// </summary>
        public void StartInstallProcess(int iNumberOfFilesToInstall)
        {
            // The count read by the install message; for example, with 4 files the range below
            // becomes 0..4 with step 1, so four PerformProcessProgressBarStep calls fill the bar.
            m_iNumberOfFilesToInstall = iNumberOfFilesToInstall;
            m_iNumberOfFilesInstalled = 0;
            m_UpdateOperationType = UpdateOperationType.Install;
            // Minimum and Maximum are set before Value, so that 0 lies inside the range when Value
            // is assigned.
            SetProcessProgressBarMinValue(0);
            SetProcessProgressBarMaxValue(m_iNumberOfFilesToInstall);
            SetProcessProgressBarValue(0);
            SetProcessProgressBarStep(1);
            StartProcessTimer();
        }
 
        /// <summary>
        /// Method FinalizeDownloadProcess.
        /// </summary>
        public void FinalizeDownloadProcess()
        {
            // The timer stops before the reset so that no later tick rewrites the label that the
            // reset clears.
            StopProcessTimer();
            ResetProcessProgressBarAndProgressLabel();
            m_dTotalFilesSizeToDownloadInKB = 0;
        }
        
        /// <summary>
        /// Method FinalizeInstallProcess.
        /// </summary>
        public void FinalizeInstallProcess()
        {
            StopProcessTimer();
            ResetProcessProgressBarAndProgressLabel();
            // Zeroing the total makes any tick still pending skip the install message.
            m_iNumberOfFilesToInstall = 0;
            m_iNumberOfFilesInstalled = 0;
        }
        
        /// <summary>
        /// Method Notify.
        /// </summary>
        public void Notify(string strText)
        {
            // Calls arriving after the form has closed are dropped instead of touching disposed
            // controls.
            if(IsDisposed)
                return;
            // From another thread, Invoke blocks the caller until the UI thread runs this same
            // method, where InvokeRequired is false; there, assigning SelectedText inserts a
            // newline and the text at the caret, so each message starts on a new line.
            if (rtbNotifier.InvokeRequired)
            {
                SetStringDelegate d = new SetStringDelegate(Notify);
                Invoke(d, new object[] {strText});
            }
            else 
                rtbNotifier.SelectedText+= "\n" + strText;            
        }

        /// <summary>
        /// Method SetProgressInfoMessage.
        /// </summary>
        public void SetProgressInfoMessage(string strText)
        {
            if(IsDisposed)
                return;
            if (lblProgressInfo.InvokeRequired)
            {
                SetStringDelegate d = new SetStringDelegate(SetProgressInfoMessage);
                Invoke(d, new object[] {strText});
            }
            else 
                lblProgressInfo.Text = strText;            
        }

        /// <summary>
        /// Method SetProcessProgressBarMinValue.
        /// </summary>
        public void SetProcessProgressBarMinValue(int iValue)
        {
            if(IsDisposed)
                return;
            if (pbProcess.InvokeRequired)
            {
                SetIntDelegate d = new SetIntDelegate(SetProcessProgressBarMinValue);
                Invoke(d, new object[] {iValue});
            }
            else
                pbProcess.Minimum = iValue;            
        }

        /// <summary>
        /// Method SetProcessProgressBarMaxValue.
        /// </summary>
        public void SetProcessProgressBarMaxValue(int iValue)
        {
            if(IsDisposed)
                return;
            if (pbProcess.InvokeRequired)
            {
                SetIntDelegate d = new SetIntDelegate(SetProcessProgressBarMaxValue);
                Invoke(d, new object[] {iValue});
            }
            else
                pbProcess.Maximum = iValue;            
        }

        /// <summary>
        /// Method SetProcessProgressBarValue.
        /// </summary>
        public void SetProcessProgressBarValue(int iValue)
        {
            if(IsDisposed)
                return;
            if (pbProcess.InvokeRequired)
            {
                SetIntDelegate d = new SetIntDelegate(SetProcessProgressBarValue);
                Invoke(d, new object[] { iValue });
            }
            else
                pbProcess.Value = iValue;            
        }

        /// <summary>
        /// Method SetProcessProgressBarStep.
        /// </summary>
        public void SetProcessProgressBarStep(int iValue)
        {
            if(IsDisposed)
                return;
            if (pbProcess.InvokeRequired)
            {
                SetIntDelegate d = new SetIntDelegate(SetProcessProgressBarStep);
                Invoke(d, new object[] { iValue });
            }
            else
                pbProcess.Step = iValue;
        }

        /// <summary>
        /// Method EnableCancelButton.
        /// </summary>
        public void EnableCancelButton(bool bEnable)
        {
            if(IsDisposed)
                return;
            if (btnCancel.InvokeRequired)
            {
                SetBoolDelegate d = new SetBoolDelegate(EnableCancelButton);
                Invoke(d, new object[] {bEnable});
            }
            else
                btnCancel.Enabled = bEnable;            
        }

        /// <summary>
        /// Method PerformProcessProgressBarStep.
        /// </summary>
        public void PerformProcessProgressBarStep()
        {
            if(IsDisposed)
                return;
            if (pbProcess.InvokeRequired)
            {
                VoidDelegate d = new VoidDelegate(PerformProcessProgressBarStep);
                Invoke(d, new object[0]);
            }
            else
                pbProcess.PerformStep();            
        }

        /// <summary>
        /// Method ResetProcessProgressBarAndProgressLabel.
        /// </summary>
        public void ResetProcessProgressBarAndProgressLabel()
        {
            // Also serves as the last step of both Finalize methods, which can run on the UI
            // thread from a timer tick.
            if (IsDisposed)
                return;
            if (pbProcess.InvokeRequired)
            {
                VoidDelegate d = new VoidDelegate(ResetProcessProgressBarAndProgressLabel);
                Invoke(d, new object[0]);
            }
            else
            {
                pbProcess.Minimum = 0;
                // Value drops to 0 before Maximum does, and Step 0 turns any later PerformStep
                // into a no-op.
                pbProcess.Value = 0;
                pbProcess.Maximum = 0;
                pbProcess.Step = 0;
                lblProgressInfo.Text = "";
            }
        }

        /// <summary>
        /// Method GetProcessProgressBarValue.
        /// </summary>
        public int GetProcessProgressBarValue()
        {
            // Returns 0 after disposal, which looks the same as an empty bar.
            if(IsDisposed)
                return 0;
            if (pbProcess.InvokeRequired)
            {
                GetIntDelegate d = new GetIntDelegate(GetProcessProgressBarValue);
                // Invoke returns an object, and the cast unboxes the int that the UI-thread call
                // produced.
                return (int)Invoke(d, new object[0]);
            }
            return pbProcess.Value;
        }

        /// <summary>
        /// Method CloseForm.
        /// </summary>
        public void CloseForm()
        {
            if(IsDisposed)
                return;
            //Invokes the delagate on the main thred
			if(this.InvokeRequired)
			{
                VoidDelegate d = new VoidDelegate(CloseForm);
                Invoke(d, new object[0]);
				return;
			}
            // Close raises FrmProcess_FormClosing, so the in-progress confirmation logic there
            // applies to this call as well.
            this.Close();
            return;
        }

        /// <summary>
        /// Method StartProcessTimer.
        /// </summary>
        public void StartProcessTimer()
        {
            if (IsDisposed)
                return;
            if (this.InvokeRequired)
            {
                VoidDelegate d = new VoidDelegate(StartProcessTimer);
                Invoke(d, new object[0]);
                return;
            }
            // The designer sets no Interval, so the timer ticks at the WinForms default of 100 ms.
            tmrProcess.Start();
        }
        
        /// <summary>
        /// Method StopProcessTimer.
        /// </summary>
        public void StopProcessTimer()
        {
            if (IsDisposed)
                return;
            if (this.InvokeRequired)
            {
                VoidDelegate d = new VoidDelegate(StopProcessTimer);
                Invoke(d, new object[0]);
                return;
            }
            tmrProcess.Stop();
        }
        
        /// <summary>
        /// Method SetWaitCursor.
        /// </summary>
        public void SetWaitCursor()
        {
            if (IsDisposed)
                return;
            if (this.InvokeRequired)
            {
                VoidDelegate d = new VoidDelegate(SetWaitCursor);
                Invoke(d, new object[0]);
                return;
            }
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
        }
        
        /// <summary>
        /// Method SetDefaultCursor.
        /// </summary>
        public void SetDefaultCursor()
        {
            if (IsDisposed)
                return;
            if (this.InvokeRequired)
            {
                VoidDelegate d = new VoidDelegate(SetDefaultCursor);
                Invoke(d, new object[0]);
                return;
            }
            this.Cursor = System.Windows.Forms.Cursors.Default;
        }
        #endregion //Events Triggered
        
        #region Other Events

        /// <summary>
        /// Method tmrProcess_Tick.
        /// </summary>
        private void tmrProcess_Tick(object sender, EventArgs e)
        {
            // Download mode returns early, so the install message is never built on the same tick.
            if (m_UpdateOperationType == UpdateOperationType.Download)
            {
                GenerateDownloadProcessMessage();
                return;
            }
            if (m_UpdateOperationType == UpdateOperationType.Install)
                GenerateInstallProcessMessage();
        }

        /// <summary>
        /// Method GenerateDownloadProcessMessage
        /// </summary>
        private void GenerateDownloadProcessMessage()
        {
            // The folder may not exist until the first file arrives; until then the tick shows
            // nothing.
            if (System.IO.Directory.Exists(m_strDownloadFolderPath) == false)
                return;
            if (m_dTotalFilesSizeToDownloadInKB ==0 )
                return;
            //Generate Percentage of downloaded bytes according to the total bytes that are the sum of the KB of the selected files to download
            System.IO.DirectoryInfo myDirectoryInfo = new System.IO.DirectoryInfo(m_strDownloadFolderPath);
            // Each tick re-reads every file in the folder instead of tracking increments.
            System.IO.FileInfo[] ariFi = myDirectoryInfo.GetFiles();
            if (ariFi == null || ariFi.Length == 0)
                return;
            long lBytes = 0;
            foreach (System.IO.FileInfo fiCurrentFileinfo in ariFi) 
                lBytes += fiCurrentFileinfo.Length;
            // lBytes/1024 is integer division, so the fraction is dropped before the double
            // conversion; 1535 bytes give 1, and the Math.Round that follows has no fraction left
            // to round.
            double dKBDownloaded = lBytes/1024;
            dKBDownloaded = Math.Round(dKBDownloaded);
            // Step is the gap between the downloaded KB and the current Value, so PerformStep
            // lands Value on the KB figure, clamped to the bar range; for example, Value 300 and
            // 512 KB give a step of 212, and a shrinking folder gives a negative step.
            pbProcess.Step = (int)dKBDownloaded - pbProcess.Value;            
            pbProcess.PerformStep();
            // The numbers are formatted with the current culture and inserted between translated
            // fragments. Once the downloaded KB reaches or passes the total, the code below
            // finalizes the download, which stops further ticks.
            string strMessage = Translator.TM("Downloding files (") + dKBDownloaded.ToString() + Translator.TM(" |KB. of| ") + m_dTotalFilesSizeToDownloadInKB.ToString() + Translator.TM(" |KB. downloaded.)|");
            lblProgressInfo.Text = strMessage;
            //Verify if we complete the download process
            if (dKBDownloaded >= m_dTotalFilesSizeToDownloadInKB)
                FinalizeDownloadProcess();
        }
                
        /// <summary>
        /// Method GenerateInstallProcessMessage
        /// </summary>
        private void GenerateInstallProcessMessage()
        {
            // Avoids the "0 of 0" message before StartInstallProcess has given a count.
            if (m_iNumberOfFilesToInstall == 0)
                return;
            string strMessage = Translator.TM("Installing files (") + m_iNumberOfFilesInstalled.ToString() + Translator.TM(" |of| ") + m_iNumberOfFilesToInstall.ToString() + Translator.TM(" |installed.)|"); 
            lblProgressInfo.Text = strMessage;
        }
        
        /// <summary>
        /// Method IsValidToClose.
        /// </summary>
        private bool IsValidToClose()
        {
            // The translated confirmation text combines a warning and a question, separated by
            // blank lines.
            string strMessage = Translator.TM("|Some updates are being installed.|") + "\n\n" + Translator.TM("|If you cancel it, some programs could not work properly.|") + "\n\n" +
                Translator.TM("|Are you sure that you want to Cancel?|");
            // Only a Yes answer allows the close; any other result keeps the form open.
            if (MessageManager.ShowMessage(Application.ProductName, messageType.Question, strMessage) == DialogResult.Yes)
                return true;
            return false;
        }
        
        #endregion //Other Events

        #region Handles

        /// <summary>
        /// Method btnCancel_Click
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            //The user cancels the installation
            Close();
        }

        /// <summary>
        /// Method FrmProcess_FormClosing.
        /// </summary>
        private void FrmProcess_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closes that the user did not start (for example a Windows shutdown) skip the
            // confirmation.
            if (e.CloseReason != CloseReason.UserClosing)
                return;
            // When no operation is running, the form closes without asking.
            if (!m_bIsAnyOperationInProgress)
                return;
            if (!IsValidToClose())
            {
                // Cancelling the close keeps the form and the running process alive; after a
                // confirmed close, FormClosedByCustomer is raised before the form finishes
                // closing.
                e.Cancel = true;
                return;
            }
            //Envía un evento para informar que el usuario canceló el proceso.
            FormClosedByCustomer(this, new EventArgs());
        }

        #endregion
    }
}
