using System;
using System.Drawing;
using System.Windows.Forms;

namespace zenraVio
{
    /// <summary>
    /// The message box of MessageManager: a coloured title, an icon, the text, an OK button, and
    /// Yes/No buttons for a question (the answer is the DialogResult).
    /// </summary>
    public class FrmDisplayMessage : Form
    {
        private Label lblTitle;
        private PictureBox pctIcon;
        private TextBox txtMessage;
        private Button btnOk;
        private Button btnYes;
        private Button btnNo;
        private readonly messageType m_eMessageType;
        private readonly bool m_bIsAutomaticMsg;

        public FrmDisplayMessage(string strTitle, messageType eMessageType, string strMsg, bool bIsAutomaticMsg)
        {
            m_eMessageType = eMessageType;
            m_bIsAutomaticMsg = bIsAutomaticMsg;
            InitializeComponent();

            this.Text = strTitle;
            lblTitle.Text = strTitle;
            // "\r\n" is turned into "\n" first so the second Replace does not double it. Every
            // break then becomes Environment.NewLine, which the multiline TextBox needs to break
            // lines. A null message shows as empty.
            txtMessage.Text = (strMsg ?? "").Replace("\r\n", "\n").Replace("\n", Environment.NewLine);

            bool bQuestion = eMessageType == messageType.Question;
            // btnOk and btnNo sit at the same place, so only one of them may be visible.
            btnOk.Visible = !bQuestion;
            btnYes.Visible = bQuestion;
            btnNo.Visible = bQuestion;
            // Enter answers Yes to a question and OK otherwise. Escape answers No, or OK when OK
            // is the only button.
            this.AcceptButton = bQuestion ? btnYes : btnOk;
            this.CancelButton = bQuestion ? btnNo : btnOk;
        }

        public messageType MessageType { get { return m_eMessageType; } }

        /// <summary>
        /// True for a message the program raised by itself rather than on a user action.
        /// </summary>
        public bool IsAutomaticMessage { get { return m_bIsAutomaticMsg; } }

        public Bitmap MessageIcon
        {
            get { return pctIcon.Image as Bitmap; }
            set { pctIcon.Image = value; }
        }

        public Color TitleColor
        {
            get { return lblTitle.ForeColor; }
            set { lblTitle.ForeColor = value; }
        }

        private void InitializeComponent()
        {
            this.lblTitle = new Label();
            this.pctIcon = new PictureBox();
            this.txtMessage = new TextBox();
            this.btnOk = new Button();
            this.btnYes = new Button();
            this.btnNo = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.pctIcon)).BeginInit();
            this.SuspendLayout();
            //
            // lblTitle
            //
            this.lblTitle.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Bold);
            this.lblTitle.Location = new Point(60, 12);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new Size(360, 24);
            //
            // pctIcon
            //
            this.pctIcon.Location = new Point(12, 12);
            this.pctIcon.Name = "pctIcon";
            this.pctIcon.Size = new Size(40, 40);
            this.pctIcon.SizeMode = PictureBoxSizeMode.CenterImage;
            //
            // txtMessage
            //
            this.txtMessage.BorderStyle = BorderStyle.None;
            this.txtMessage.Location = new Point(60, 44);
            this.txtMessage.Multiline = true;
            this.txtMessage.Name = "txtMessage";
            this.txtMessage.ReadOnly = true;
            this.txtMessage.ScrollBars = ScrollBars.Vertical;
            this.txtMessage.Size = new Size(360, 120);
            this.txtMessage.TabStop = false;
            //
            // btnOk
            //
            this.btnOk.DialogResult = DialogResult.OK;
            this.btnOk.Location = new Point(345, 176);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(75, 25);
            this.btnOk.Text = Translator.TM("|OK|");
            //
            // btnYes
            //
            this.btnYes.DialogResult = DialogResult.Yes;
            this.btnYes.Location = new Point(264, 176);
            this.btnYes.Name = "btnYes";
            this.btnYes.Size = new Size(75, 25);
            this.btnYes.Text = Translator.TM("|Yes|");
            //
            // btnNo
            //
            this.btnNo.DialogResult = DialogResult.No;
            this.btnNo.Location = new Point(345, 176);
            this.btnNo.Name = "btnNo";
            this.btnNo.Size = new Size(75, 25);
            this.btnNo.Text = Translator.TM("|No|");
            //
            // FrmDisplayMessage
            //
            this.ClientSize = new Size(432, 213);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.pctIcon);
            this.Controls.Add(this.txtMessage);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnYes);
            this.Controls.Add(this.btnNo);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmDisplayMessage";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.TopMost = true;
            ((System.ComponentModel.ISupportInitialize)(this.pctIcon)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
