using System;
using System.IO;
using System.Windows.Forms;

namespace lordaLio.Applications.Localisation
{
	/// <summary>
	/// Composes a licence request bitmap for this machine through the fingerprint library and
	/// mails it to the licence office. StatusFile and StatusEmail tell FrmSecurity what happened.
	/// </summary>
	class FrmSendRequest : System.Windows.Forms.Form
	{
		private const string m_strLicenceOfficeEmail = "info@vendor.example";
		private string m_strAppName = "";
		private string m_strVersion = "";
		private string m_strStatusFile = "";
		private string m_strStatusEmail = "";
		private System.Windows.Forms.Label lCustomer;
		private System.Windows.Forms.TextBox eCustomer;
		private System.Windows.Forms.Label lEmail;
		private System.Windows.Forms.TextBox eEmail;
		private System.Windows.Forms.Label lHardware;
		private System.Windows.Forms.ComboBox cbHardware;
		private System.Windows.Forms.Button bCreateAndSend;
		private System.Windows.Forms.Button bClose;

		public FrmSendRequest(string strAppName, string strVersion)
		{
			m_strAppName = strAppName;
			m_strVersion = strVersion;
			// Closing the form without creating a bitmap leaves this status for FrmSecurity.
			m_strStatusFile = zenraVio.Translator.TM("|Request bitmap not created.|");
			InitializeComponent();
			lordaLio.Applications.Localisation.MapTranslator.Instance.Translate(this);
			foreach (object hardware in lordaLio.galvatecFPWrapper.FPSingletonWrapper.TheOnly.GetAvailableHardwareToAttachTo(false))
			{
				// Items are stored as text; the selected text is what MakeRequestBitmap receives.
				cbHardware.Items.Add(hardware.ToString());
			}
			// With no hardware, nothing is selected and cbHardware.Text stays empty.
			if (cbHardware.Items.Count > 0)
			{
				cbHardware.SelectedIndex = 0;
			}
		}

		public string StatusFile { get { return m_strStatusFile; } }

		public string StatusEmail { get { return m_strStatusEmail; } }

		private void bCreateAndSend_Click(object sender, System.EventArgs e)
		{
			// Fixed file name in the temp folder, so each request overwrites the previous one.
			string strRequestFile = Path.Combine(Path.GetTempPath(), "Request.bmp");
			if (!lordaLio.galvatecFPWrapper.FPSingletonWrapper.TheOnly.MakeRequestBitmap(strRequestFile, eCustomer.Text, eEmail.Text,
				m_strAppName + ";" + m_strVersion, cbHardware.Text))
			{
				m_strStatusFile = zenraVio.Translator.TM("|Request bitmap not created.|");
				// Clearing the email status stops FrmSecurity from showing the result of an
				// earlier send.
				m_strStatusEmail = "";
				return;
			}
			// Set before mailing, so the file status holds whether or not the mail goes out.
			m_strStatusFile = String.Format(zenraVio.Translator.TM("|Request bitmap created: {0}|"), strRequestFile);
			string strSubject = String.Format("Licence request {0} {1}", m_strAppName, m_strVersion);
			if (zenraVio.Email.SendMail(eEmail.Text, m_strLicenceOfficeEmail, "", strSubject, eCustomer.Text, strRequestFile))
			{
				m_strStatusEmail = zenraVio.Translator.TM("|Request sent by email.|");
			}
			else
			{
				m_strStatusEmail = zenraVio.Translator.TM("|The request could not be sent by email.|");
			}
			// Reached only after the bitmap was made. On failure the form stays open for another
			// attempt.
			Close();
		}

		private void bClose_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void InitializeComponent()
		{
			this.lCustomer = new System.Windows.Forms.Label();
			this.eCustomer = new System.Windows.Forms.TextBox();
			this.lEmail = new System.Windows.Forms.Label();
			this.eEmail = new System.Windows.Forms.TextBox();
			this.lHardware = new System.Windows.Forms.Label();
			this.cbHardware = new System.Windows.Forms.ComboBox();
			this.bCreateAndSend = new System.Windows.Forms.Button();
			this.bClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			this.lCustomer.Location = new System.Drawing.Point(12, 15);
			this.lCustomer.Size = new System.Drawing.Size(90, 20);
			this.lCustomer.Text = "|Customer|";
			this.eCustomer.Location = new System.Drawing.Point(110, 12);
			this.eCustomer.Size = new System.Drawing.Size(230, 20);
			this.lEmail.Location = new System.Drawing.Point(12, 41);
			this.lEmail.Size = new System.Drawing.Size(90, 20);
			this.lEmail.Text = "|Email|";
			this.eEmail.Location = new System.Drawing.Point(110, 38);
			this.eEmail.Size = new System.Drawing.Size(230, 20);
			this.lHardware.Location = new System.Drawing.Point(12, 67);
			this.lHardware.Size = new System.Drawing.Size(90, 20);
			this.lHardware.Text = "|Hardware|";
			this.cbHardware.Location = new System.Drawing.Point(110, 64);
			this.cbHardware.Size = new System.Drawing.Size(230, 21);
			this.bCreateAndSend.Location = new System.Drawing.Point(110, 96);
			this.bCreateAndSend.Size = new System.Drawing.Size(150, 23);
			this.bCreateAndSend.Text = "|Create and send request|";
			this.bCreateAndSend.Click += new System.EventHandler(this.bCreateAndSend_Click);
			this.bClose.Location = new System.Drawing.Point(265, 96);
			this.bClose.Size = new System.Drawing.Size(75, 23);
			this.bClose.Text = "|Close|";
			this.bClose.Click += new System.EventHandler(this.bClose_Click);
			this.ClientSize = new System.Drawing.Size(352, 131);
			this.Controls.Add(this.lCustomer);
			this.Controls.Add(this.eCustomer);
			this.Controls.Add(this.lEmail);
			this.Controls.Add(this.eEmail);
			this.Controls.Add(this.lHardware);
			this.Controls.Add(this.cbHardware);
			this.Controls.Add(this.bCreateAndSend);
			this.Controls.Add(this.bClose);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "|Request new finger print file|";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
