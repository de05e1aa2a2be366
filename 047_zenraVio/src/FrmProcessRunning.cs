/*
 * Shows a borderless, centered busy dialog with a message and a progress bar that loops while
 * other work runs. A one-second timer starts on Load and moves the bar forward by its step of 5.
 * Once the bar reaches 100 it wraps back to 0, so it never finishes on its own. Another thread can
 * show or close the dialog through ShowThisDialog and CloseDialog, which move the call onto the
 * form's thread. Stop only sets a flag that the next tick acts on.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;

namespace zenraVio
{
    public class FrmProcessRunning : Form
    {
        #region Delegates

        delegate void VoidDelegate();

        #endregion Delegates
        #region Fields

        private System.Windows.Forms.Timer tmrAdvance;
        private Label lblInfo;
        private gartaNix.galvatecProgressBar hpbAdvance;
        private GroupBox grbEdge;
        private IContainer components;
        private bool m_bStop;

        #endregion Fields
        #region Constructor

        public FrmProcessRunning(string strMsg)
        {
            InitializeComponent();
            Galvatec_Translater.TranslateForm(this);
            lblInfo.Text = strMsg;
        }

        #endregion Constructor
        #region Designer

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new(typeof(FrmProcessRunning));
            tmrAdvance = new System.Windows.Forms.Timer(components);
            lblInfo = new Label();
            hpbAdvance = new gartaNix.galvatecProgressBar();
            grbEdge = new GroupBox();
            grbEdge.SuspendLayout();
            SuspendLayout();
            // 
            // tmrAdvance
            // 
            tmrAdvance.Interval = 1000;
            tmrAdvance.Tick += new EventHandler(tmrAdvance_Tick);
            // 
            // lblInfo
            // 
            lblInfo.Font = new Font("Microsoft Sans Serif", 8.999999f, FontStyle.Regular, GraphicsUnit.Point, 0);
            lblInfo.Location = new Point(18, 28);
            lblInfo.Margin = new Padding(4, 0, 4, 0);
            lblInfo.Name = "lblInfo";
            lblInfo.Size = new Size(508, 118);
            lblInfo.TabIndex = 2;
            lblInfo.Text = "||";
            lblInfo.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // hpbAdvance
            // 
            hpbAdvance.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            hpbAdvance.AngleToGradient = 90;
            hpbAdvance.Font = new Font("Verdana", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            hpbAdvance.GradientColor1 = Color.FromArgb(80, 210, 255);
            hpbAdvance.GradientColor2 = Color.FromArgb(14, 73, 225);
            hpbAdvance.Location = new Point(18, 152);
            hpbAdvance.Margin = new Padding(4, 4, 4, 4);
            hpbAdvance.MaxValue = 100;
            hpbAdvance.MinValue = 0;
            hpbAdvance.Name = "hpbAdvance";
            hpbAdvance.PercentageFont = new Font("Verdana", 10f);
            hpbAdvance.PercentageFontColor = Color.White;
            hpbAdvance.ShowPercentage = false;
            hpbAdvance.Size = new Size(508, 16);
            hpbAdvance.Step = 5;
            hpbAdvance.TabIndex = 5;
            hpbAdvance.Value = 0;
            // 
            // grbEdge
            // 
            grbEdge.Controls.Add(lblInfo);
            grbEdge.Controls.Add(hpbAdvance);
            grbEdge.Font = new Font("Microsoft Sans Serif", 8.999999f, FontStyle.Regular, GraphicsUnit.Point, 0);
            grbEdge.Location = new Point(10, 5);
            grbEdge.Margin = new Padding(4, 4, 4, 4);
            grbEdge.Name = "grbEdge";
            grbEdge.Padding = new Padding(4, 4, 4, 4);
            grbEdge.Size = new Size(538, 178);
            grbEdge.TabIndex = 6;
            grbEdge.TabStop = false;
            // 
            // FrmProcessRunning
            // 
            AutoScaleDimensions = new SizeF(120f, 120f);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new Size(558, 192);
            Controls.Add(grbEdge);
            FormBorderStyle = FormBorderStyle.None;
            Icon = (Icon)resources.GetObject("$this.Icon");
            Margin = new Padding(4, 4, 4, 4);
            Name = "FrmProcessRunning";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "||";
            Closing += new CancelEventHandler(FrmPrerequisites_Closing);
            Load += new EventHandler(FrmPrerequisites_Load);
            grbEdge.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion Designer
        #region Public methods

        public void ShowThisDialog()
        {
            // From another thread, this waits until the window has been created, because Invoke
            // needs a handle, and then runs itself again on the form's thread.
            if (InvokeRequired)
            {
                // Wait for the form to be initialized
                while (!Created)
                    Thread.Sleep(100);

                VoidDelegate dlg = new(ShowThisDialog);
                Invoke(dlg, new object[] { });
            }
            else
            {
                // ShowDialog blocks the thread it runs on until the form closes.
                base.ShowDialog();
            }
        }

        public void CloseDialog()
        {
            if (InvokeRequired)
            {
                // Wait for the form to be initialized
                while (!Created)
                    Thread.Sleep(100);

                VoidDelegate dlg = new(CloseDialog);
                Invoke(dlg, new object[] { });
            }
            else
            {
                Close();
            }
        }

        #endregion
        #region Private methods

        private void StopTimer()
        {
            if (!tmrAdvance.Enabled)
                return;

            tmrAdvance.Stop();
        }
        private void tmrAdvance_Tick(object sender, EventArgs e)
        {
            // Close does not return early here, so the rest of this tick still runs.
            if (m_bStop)
            {
                StopTimer();
                Close();
            }
            // With Step 5, twenty ticks take Value from 0 to 100, and the tick after that resets
            // it to 0 and steps it to 5.
            if (hpbAdvance.Value == hpbAdvance.MaxValue)
            {
                hpbAdvance.Value = 0;
            }

            hpbAdvance.PerformStep();
        }
        #region Events

        private void FrmPrerequisites_Load(object sender, EventArgs e)
        {
            // Start the timer
            tmrAdvance.Start();
        }

        private void FrmPrerequisites_Closing(object sender, CancelEventArgs e)
        {
            // Stop the timer
            StopTimer();
        }
        #endregion Events

        public void Stop()
        {
            // The form closes on the next timer tick, up to a second later.
            m_bStop = true;
        }
        #endregion Private methods
        #region Properties

        public string Message
        {
            // read-only properties
            get
            {
                return lblInfo.Text;
            }
        }
        #endregion Properties
    }
}
