using System;
using System.Drawing;
using System.Windows.Forms;

namespace zenraVio
{
    /// <summary>
    /// The error box of ExceptionHandler.Log: the report text, a status bar, and buttons that
    /// open the error-report mail (FrmErrorReportEmail) and the log details (FrmReportDetails).
    /// </summary>
    public class FrmDisplayError : Form
    {
        private TextBox txtError;
        private Button btnClose;
        private Button btnReport;
        private Button btnDetails;
        private StatusStrip statusStrip;
        private ToolStripStatusLabel lblStatus;
        private string m_strLogFilePath = "";

        public FrmDisplayError()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Path of a file sent with the error report.
        /// </summary>
        public string Attachment { get; set; }

        /// <summary>
        /// The report text in the form of a mail body.
        /// </summary>
        public string EmailText { get; set; }

        public string StatusBarMessage
        {
            get { return lblStatus.Text; }
            set { lblStatus.Text = value; }
        }

        /// <summary>
        /// Whether the user could write the error log; only then are the log details offered.
        /// </summary>
        public bool PrivilegedUser
        {
            // The Details button's Enabled state is what holds this value.
            get { return btnDetails.Enabled; }
            set { btnDetails.Enabled = value; }
        }

        public void SetText(string strText, string strLogFilePath)
        {
            // "\r\n" is replaced first so its "\n" is not doubled; lone "\n" lines then also show
            // as line breaks in the TextBox.
            txtError.Text = (strText ?? "").Replace("\r\n", "\n").Replace("\n", Environment.NewLine);
            m_strLogFilePath = strLogFilePath;
        }

        private void btnReport_Click(object sender, EventArgs e)
        {
            using (FrmErrorReportEmail frm = new FrmErrorReportEmail(EmailText, false))
            {
                // A null attachment is passed as an empty path.
                frm.Atachment = Attachment ?? "";
                frm.ShowDialog(this);
            }
        }

        private void btnDetails_Click(object sender, EventArgs e)
        {
            using (FrmReportDetails frm = new FrmReportDetails(txtError.Text, m_strLogFilePath))
            {
                frm.ShowDialog(this);
            }
        }

        /// <summary>
        /// Close is both AcceptButton and CancelButton and returns OK, so Enter and Esc both close
        /// the box.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtError = new TextBox();
            this.btnClose = new Button();
            this.btnReport = new Button();
            this.btnDetails = new Button();
            this.statusStrip = new StatusStrip();
            this.lblStatus = new ToolStripStatusLabel();
            this.statusStrip.SuspendLayout();
            this.SuspendLayout();
            //
            // txtError
            //
            this.txtError.Location = new Point(12, 12);
            this.txtError.Multiline = true;
            this.txtError.Name = "txtError";
            this.txtError.ReadOnly = true;
            this.txtError.ScrollBars = ScrollBars.Both;
            this.txtError.Size = new Size(468, 200);
            //
            // btnReport
            //
            this.btnReport.Location = new Point(12, 222);
            this.btnReport.Name = "btnReport";
            this.btnReport.Size = new Size(120, 25);
            this.btnReport.Text = Translator.TM("|Send Report|");
            this.btnReport.Click += new EventHandler(this.btnReport_Click);
            //
            // btnDetails
            //
            this.btnDetails.Location = new Point(138, 222);
            this.btnDetails.Name = "btnDetails";
            this.btnDetails.Size = new Size(120, 25);
            this.btnDetails.Text = Translator.TM("|Details|");
            this.btnDetails.Click += new EventHandler(this.btnDetails_Click);
            //
            // btnClose
            //
            this.btnClose.DialogResult = DialogResult.OK;
            this.btnClose.Location = new Point(405, 222);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new Size(75, 25);
            this.btnClose.Text = Translator.TM("|Close|");
            //
            // statusStrip
            //
            this.statusStrip.Items.AddRange(new ToolStripItem[] { this.lblStatus });
            this.statusStrip.Name = "statusStrip";
            //
            // FrmDisplayError
            //
            this.AcceptButton = this.btnClose;
            this.CancelButton = this.btnClose;
            this.ClientSize = new Size(492, 280);
            this.Controls.Add(this.txtError);
            this.Controls.Add(this.btnReport);
            this.Controls.Add(this.btnDetails);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.statusStrip);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmDisplayError";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = Translator.TM("|Error|");
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
