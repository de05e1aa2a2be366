/*
 * Collects a user's description of a problem and emails it, together with a supplied error report,
 * to a fixed recipient, with an optional Cc list and a single attachment. The constructor fills
 * the sender from stored registry values and builds the subject from the entry assembly's name. On
 * Send, all addresses are validated, and the body is built as HTML-style text with <br> line
 * breaks. The code then calls a web service, which takes the attachment after it is uploaded by
 * FTP. If both web-service attempts fail, or anything throws, it opens the default mail client
 * through a mailto link instead.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Net.Mail;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using zenraVio.Settings;
using zenraVio.WebServices;

namespace zenraVio {
    [CreatedBy("Jane Doe", "12/09/06", Url = "http://www.vendor.example", Contact = "jane.doe@vendor.example")]
	public class FrmErrorReportEmail: Form {

		private Label    label1;
		private TextBox  txtFrom;
		private IContainer components;
		private Button   btnSend;
		private Button   brnCancel;
		private RichTextBox RTBCustomerFeedback;
		private Label    lblInfo;
		private Button   btnProxySettings;
		private Label    lblAtachments;
		private Label    lblAtatchmentInfo;
		private OpenFileDialog openFileDialog;
		private Label    label4;
		private TextBox  txtCc;
		private ToolTip  toolTip1;
		private Button   btnAttachment;
		private StatusStrip EmailStatusStrip;
		private Label    lblInfo2;
		private PictureBox pictureBox1;

		/// <summary>
		/// Report text supplied by the caller; it is appended after the user's own description and
		/// sender line when the body is built.
		/// </summary>
		private string emailContent = null;

		private string toEmail;
		private bool showExeptions;
		/// <summary>
		/// Local path of the file to send; an empty string means no attachment, and the web-service
		/// path only uploads when this file exists on disk.
		/// </summary>
		private string atachment = "";
		private string subject;
		private FTPManager ftp = null;

		/// <summary>
		/// Remote FTP folder with leading and trailing slashes, used both as the FTP manager's root
		/// and, minus its first segment, as the folder name passed to the web service.
		/// </summary>
		private string ftpEmailAttachmentInternalFolder = "/" + ConnectionSettingsManager.Instance.EmailAttachmentsConnectionSettings.InternalFTPPath + "/";

		public FrmErrorReportEmail(string emailContent, bool showExeptions) {
			InitializeComponent();
			try {
				this.showExeptions=showExeptions;
				toolTip1.SetToolTip(txtCc, Translator.TM("|Separate e-mails with a semicolon. Example:| email1@vendor.example;email2@vendor.example"));
				toolTip1.SetToolTip(btnAttachment, Translator.TM("|To attach multiple files please zip them, and send the zipped file.|"));
				this.emailContent = emailContent;
				
				// The address saved after the last successful send is preferred; the system
				// default account is read only when no saved address exists.
				txtFrom.Text = RegistryValues.GalvatecDefaultEmail;
				// if the galvatec default email value is empty
				if (txtFrom.Text == null || txtFrom.Text == "") {
					// set value of the registry key with the default email account on this computer
					try {
						txtFrom.Text = RegistryValues.GetSystemDefaultEmailAccount;
					} catch (System.Security.SecurityException) {
						// Lack of registry permission is reported quietly in the status strip
						// rather than in a dialog, and the From box stays empty for the user to
						// fill.
						EmailStatusStrip.Text = Translator.TM("|The user doesn’t have enough privileges to access the registry.|");
					} catch (Exception e) {
						if (ShowExeptions) {
							MessageBox.Show(Translator.TM("|There has been an error accessing the registry.|\n" + e.Message), "zenraVio");
						}
					}
				} 

				toEmail = "BugReport@vendor.example";
			
				try {
					// get the assembly using which this process was started
					Assembly ass = Assembly.GetEntryAssembly();
				
					// Entry assembly can be null when the process was not started from a managed
					// executable, so a generic subject is used then.
					if(ass!=null) {
						// get current assembly info
						AssemblyName assemblyName = ass.GetName();
					
						if(assemblyName!=null) {
							Subject = "Error Report for Assembly: " + assemblyName.Name;
						}
						else {
							Subject = "Error Report";
						}
					}
					else {
						Subject= "Error Report";
					}
				}
				catch(Exception ex) {
					Subject = "Error getting assembly name using Assembly.GetEntryAssembly() " + ex.Message;
				}

				// use default internal servers
				ftpEmailAttachmentInternalFolder = "/" + ConnectionSettingsManager.Instance.EmailAttachmentsConnectionSettings.InternalFTPPath + "/";
				this.emailContent = emailContent;
			} catch(Exception e) {
				if (ShowExeptions) {
					MessageBox.Show(Translator.TM("|There has been an error initializing email form.|\n" + e.Message));
				}
			} finally {
				// register this form for Language Translation
				Galvatec_Translater.RegisterFormForTranslation(this);
				Galvatec_Translater.TranslateForm(this);
			}
		}

		public string ToEmail {
			get {
				return toEmail;
			}
			set {
				toEmail = value;
			}
		}

		public bool ShowExeptions {
			get {
				return showExeptions;
			}
			set {
				showExeptions = value;
			}
		}

		public string Subject {
			get {
				return subject;
			}
			set {
				subject = value;
			}
		}

		protected override void Dispose(bool disposing) {
			if(disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
	
		private void InitializeComponent() {
			this.components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(FrmErrorReportEmail));
			this.label1 = new Label();
			this.txtFrom = new TextBox();
			this.btnSend = new Button();
			this.brnCancel = new Button();
			this.RTBCustomerFeedback = new RichTextBox();
			this.lblInfo = new Label();
			this.btnProxySettings = new Button();
			this.btnAttachment = new Button();
			this.lblAtachments = new Label();
			this.lblAtatchmentInfo = new Label();
			this.openFileDialog = new OpenFileDialog();
			this.label4 = new Label();
			this.txtCc = new TextBox();
			this.toolTip1 = new ToolTip(this.components);
			this.EmailStatusStrip = new StatusStrip();
			this.lblInfo2 = new Label();
			this.pictureBox1 = new PictureBox();
			((ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(17, 17);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(66, 20);
			this.label1.TabIndex = 9;
			this.label1.Text = "|From:|";
			// 
			// txtFrom
			// 
			this.txtFrom.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right)));
			this.txtFrom.BorderStyle = BorderStyle.FixedSingle;
			this.txtFrom.Location = new System.Drawing.Point(90, 17);
			this.txtFrom.Name = "txtFrom";
			this.txtFrom.Size = new System.Drawing.Size(376, 20);
			this.txtFrom.TabIndex = 0;
			this.txtFrom.Tag = "from";
			// 
			// btnSend
			// 
			this.btnSend.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
			this.btnSend.FlatStyle = FlatStyle.Flat;
			this.btnSend.Location = new System.Drawing.Point(53, 596);
			this.btnSend.Name = "btnSend";
			this.btnSend.Size = new System.Drawing.Size(160, 20);
			this.btnSend.TabIndex = 5;
			this.btnSend.Text = "|Send Mail|";
			this.btnSend.Click += new EventHandler(this.btnSend_Click);
			// 
			// brnCancel
			// 
			this.brnCancel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
			this.brnCancel.FlatStyle = FlatStyle.Flat;
			this.brnCancel.Location = new System.Drawing.Point(350, 596);
			this.brnCancel.Name = "brnCancel";
			this.brnCancel.Size = new System.Drawing.Size(160, 20);
			this.brnCancel.TabIndex = 6;
			this.brnCancel.Text = "|Cancel|";
			this.brnCancel.Click += new EventHandler(this.brnCancel_Click);
			// 
			// RTBCustomerFeedback
			// 
			this.RTBCustomerFeedback.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) 
            | AnchorStyles.Left) 
            | AnchorStyles.Right)));
			this.RTBCustomerFeedback.BorderStyle = BorderStyle.None;
			this.RTBCustomerFeedback.Location = new System.Drawing.Point(7, 191);
			this.RTBCustomerFeedback.Name = "RTBCustomerFeedback";
			this.RTBCustomerFeedback.Size = new System.Drawing.Size(543, 303);
			this.RTBCustomerFeedback.TabIndex = 2;
			this.RTBCustomerFeedback.Text = "";
			// 
			// lblInfo
			// 
			this.lblInfo.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right)));
			this.lblInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			this.lblInfo.Location = new System.Drawing.Point(13, 94);
			this.lblInfo.Name = "lblInfo";
			this.lblInfo.Size = new System.Drawing.Size(537, 20);
			this.lblInfo.TabIndex = 17;
			this.lblInfo.Text = "|Help garvinix to determine the cause of the problem.|";
			// 
			// btnProxySettings
			// 
			this.btnProxySettings.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left) 
            | AnchorStyles.Right)));
			this.btnProxySettings.FlatStyle = FlatStyle.Flat;
			this.btnProxySettings.Location = new System.Drawing.Point(16, 507);
			this.btnProxySettings.Name = "btnProxySettings";
			this.btnProxySettings.Size = new System.Drawing.Size(140, 24);
			this.btnProxySettings.TabIndex = 3;
			this.btnProxySettings.Text = "&|Edit Proxy Settings...|";
			this.btnProxySettings.Click += new EventHandler(this.btnProxySettings_Click);
			// 
			// btnAttachment
			// 
			this.btnAttachment.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
			this.btnAttachment.FlatStyle = FlatStyle.Flat;
			this.btnAttachment.Location = new System.Drawing.Point(515, 506);
			this.btnAttachment.Name = "btnAttachment";
			this.btnAttachment.Size = new System.Drawing.Size(31, 20);
			this.btnAttachment.TabIndex = 4;
			this.btnAttachment.Text = "... ";
			this.btnAttachment.Visible = false;
			this.btnAttachment.Click += new EventHandler(this.button1_Click);
			// 
			// lblAtachments
			// 
			this.lblAtachments.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
			this.lblAtachments.Location = new System.Drawing.Point(410, 506);
			this.lblAtachments.Name = "lblAtachments";
			this.lblAtachments.Size = new System.Drawing.Size(100, 20);
			this.lblAtachments.TabIndex = 20;
			this.lblAtachments.Text = "|Add Atachment.|";
			this.lblAtachments.Visible = false;
			// 
			// lblAtatchmentInfo
			// 
			this.lblAtatchmentInfo.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left) 
            | AnchorStyles.Right)));
			this.lblAtatchmentInfo.Location = new System.Drawing.Point(17, 544);
			this.lblAtatchmentInfo.Name = "lblAtatchmentInfo";
			this.lblAtatchmentInfo.Size = new System.Drawing.Size(529, 40);
			this.lblAtatchmentInfo.TabIndex = 21;
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(17, 45);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(66, 21);
			this.label4.TabIndex = 25;
			this.label4.Text = "|Cc:| ";
			// 
			// txtCc
			// 
			this.txtCc.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right)));
			this.txtCc.BorderStyle = BorderStyle.FixedSingle;
			this.txtCc.Location = new System.Drawing.Point(90, 45);
			this.txtCc.Name = "txtCc";
			this.txtCc.Size = new System.Drawing.Size(376, 20);
			this.txtCc.TabIndex = 1;
			this.txtCc.Tag = "cc";
			// 
			// EmailStatusStrip
			// 
			this.EmailStatusStrip.Location = new System.Drawing.Point(0, 635);
			this.EmailStatusStrip.Name = "EmailStatusStrip";
			this.EmailStatusStrip.Size = new System.Drawing.Size(557, 20);
			this.EmailStatusStrip.TabIndex = 26;
			// 
			// lblInfo2
			// 
			this.lblInfo2.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right)));
			this.lblInfo2.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.lblInfo2.Location = new System.Drawing.Point(13, 125);
			this.lblInfo2.Name = "lblInfo2";
			this.lblInfo2.Size = new System.Drawing.Size(537, 59);
			this.lblInfo2.TabIndex = 27;
			this.lblInfo2.Text = "|Please provide a step-by-step description of what you were doing when the problem" +
				" occurred. garvinix developers greatly appreciate your steps and use them to reprod" +
				"uce and solve the problem.|";
			// 
			// pictureBox1
			// 
			this.pictureBox1.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(496, 16);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(54, 50);
			this.pictureBox1.TabIndex = 3;
			this.pictureBox1.TabStop = false;
			// 
			// FrmErrorReportEmail
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(557, 655);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.lblInfo2);
			this.Controls.Add(this.EmailStatusStrip);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.txtCc);
			this.Controls.Add(this.txtFrom);
			this.Controls.Add(this.lblAtatchmentInfo);
			this.Controls.Add(this.lblAtachments);
			this.Controls.Add(this.btnAttachment);
			this.Controls.Add(this.RTBCustomerFeedback);
			this.Controls.Add(this.lblInfo);
			this.Controls.Add(this.brnCancel);
			this.Controls.Add(this.btnSend);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.btnProxySettings);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MinimumSize = new System.Drawing.Size(458, 520);
			this.Name = "FrmErrorReportEmail";
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "|garvinix Error Report|";
			this.Load += new EventHandler(this.FrmSendEmail_Load);
			((ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private void brnCancel_Click(object sender, EventArgs e) {
			this.DialogResult=DialogResult.Cancel;
			this.Close();
		}

		// This method is used if the sendEmailUsingWS fails.
		// It sends an email using the Default Mail application.
		private void SendEmailUsingOutlook(string toEmail, string body, string subject) {
			try {
				// %0d%0a is the URL-encoded CR LF pair, so each <br> becomes a real line break in
				// the mail client.
				body = body.Replace("<br>", "%0d%0a");
				// don't send more than 1646 characters, or Mail process will return an error
				int bodyMaxLength = 1646;
				// Example: a 2000-character body loses its last 354 characters, leaving exactly
				// 1646.
				if (body.Length > bodyMaxLength)
					body = body.Remove(bodyMaxLength, body.Length-bodyMaxLength);
				// Opens whatever program handles mailto links; recipient and subject are inserted
				// as they are, without URL encoding.
				Process.Start(String.Format("mailto:{0}?subject={1}&body={2}", toEmail, subject, body));
			}
			catch(Exception ex) {
				if(showExeptions)
					MessageBox.Show(Translator.TM("|There has been an error sending the email.|\n" + ex.Message));
			}
		}

		// Send email using Web Services.
		// Used to send the extended error report.
		private string SendMailUsingWebServices(string from, string to, string cc, string subject, string body, string attachmentFilePath) {

			// Returning an empty string rather than throwing makes the caller treat a missing
			// service as a failed send and move on to its fallback.
			if(TslShareService.Instance.WebService == null) {
				return "";
			}
			string result = "";
			if (File.Exists(atachment)) {
				if (atachment != null && atachment != "") {
					// An upload failure throws out of this method, so the caller's catch block
					// opens the mail client.
					UploadAttachment(atachment);
				}

				// Drops the first path segment: a folder of "/host/mail/att/" becomes
				// "/mail/att/", counted from the second slash.
				string remoteAttachmentFolder = ftpEmailAttachmentInternalFolder.Substring(ftpEmailAttachmentInternalFolder.IndexOf("/", 1));//folder without domain
				string attachmentFileName = new FileInfo(atachment).Name;
				try {
					result = TslShareService.Instance.WebService.sendMail(from, to, cc, subject, body, remoteAttachmentFolder, attachmentFileName);
				} finally {
					// The uploaded copy is removed from the FTP folder whether sendMail returned
					// or threw.
					Ftp.deleteRemoteFile(attachmentFileName);
				}
			}
			else {
				result = TslShareService.Instance.WebService.sendMail(from, to, cc, subject, body, "", "");
			}
			return result;
		}

		private void btnSend_Click(object sender, EventArgs e) {

			if (ValidateAllEmails()) {
				EmailStatusStrip.Text = Translator.TM("|Sending Email.....|");
				// The wait cursor and status text are reset in the finally block below on every
				// path.
				Cursor = Cursors.WaitCursor;
			
				string body = string.Empty;
			
				// The typed description is added only when it is non-empty. The sender
				// line and emailContent are always added.
				if(RTBCustomerFeedback.Text != null && RTBCustomerFeedback.Text.Length > 0)
					body = "<br>" + RTBCustomerFeedback.Text.Replace("\n", "<br>") + "<br>";
			
				// The sender line and emailContent are always added, even when no description was
				// typed.
				body += "<br>From Customer: " + txtFrom.Text + "<br>";
				body += emailContent;
			
				try {
					// if web service to send email fails try with outlook
					// if the mail was not sent using web services, because 
					// the firewall blocked the passport, send it using Default Outlook account
					body = body.Replace("%0d%0a", "<br>");
					
					while(body.Contains("\n"))
						body = body.Replace("\n", "<br>");
				
					string webSvcReturn = SendMailUsingWebServices(txtFrom.Text, toEmail, txtCc.Text, Subject, body, atachment);
					// the message for a successfull call to the web service sendMail() method return a sucess string
					if (webSvcReturn == "Success!") {
						PrintSuccessmessage();						
						
						// update the registry key to use this email Account as default
						RegistryValues.GalvatecDefaultEmail = txtFrom.Text;
					}
					else {
						if(showExeptions)
							MessageBox.Show(webSvcReturn);

						// A second web-service attempt with the same arguments before falling back
						// to the mail client.
						webSvcReturn = SendMailUsingWebServices(txtFrom.Text, ToEmail, txtCc.Text, Subject, body, atachment);
	
						// if the extended erro report could not be sent then 
						// open outlook, with the destination address and the error report into the 
						// email body text.
						if(webSvcReturn == "Success!") {
							PrintSuccessmessage();
						}
						else {
							if(showExeptions)
								MessageBox.Show(webSvcReturn);
							SendEmailUsingOutlook(ToEmail, body, Subject);
						}
					}
				}
				// if error sending email with web services - bad network connection,
				// or email body too big - then attempt to open outlook and send email with outlook
				// or if there has been an error accessing registry
				catch(Exception ex) {
					if(showExeptions)
						MessageBox.Show(ex.ToString());
					SendEmailUsingOutlook(ToEmail, body, Subject);
				}
				finally {
					Cursor = Cursors.Default;
					EmailStatusStrip.Text = "";
				}
				// The dialog reports OK once sending was attempted, whether the web service or the
				// mail-client fallback handled it.
				this.DialogResult=DialogResult.OK;
				this.Close();
			}
			else {
				// Validation failed and InvalidEmailmessage has already shown the reason.
				this.DialogResult=DialogResult.Cancel;
			}
		}

		private void PrintSuccessmessage() {
			MessageBox.Show(Translator.TM("|Email Sent!|"), Translator.TM("|Success!|"), MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		private void btnProxySettings_Click(object sender, EventArgs e) {
			FrmProxy proxySettings = new FrmProxy();
			proxySettings.ShowDialog();
		}

		public string Atachment {
			get {
				return atachment;
			}
			set {
				atachment = value;
			}
		}

		private void button1_Click(object sender, EventArgs e) {
			if(openFileDialog.ShowDialog(this) == DialogResult.OK) {
				atachment = openFileDialog.FileName;
				lblAtatchmentInfo.Text = openFileDialog.FileName;
			}
		}

		/// <summary>
		/// Creates the FTP manager on first use, rooted at the attachment folder, and reuses it for
		/// both the upload and the later delete.
		/// </summary>
		public FTPManager Ftp {
			get {
				if (ftp == null)
					ftp = new FTPManager(ftpEmailAttachmentInternalFolder);
				return ftp;
			}
		}

		/// <summary>
		/// Missing files are skipped silently; any FTP exception is replaced by a generic one so
		/// the send path can fall back.
		/// </summary>
		private void UploadAttachment(string filePath) {
			try {
				if (File.Exists(filePath)) {
					Ftp.upload(filePath);
				}
			}
			catch(Exception) {
				throw new Exception("error uploading ");
			}
		}

		// Validates that all the emails in the textboxes are valid
		private bool ValidateAllEmails() {
			// Wraps the fixed recipient in an off-screen TextBox so it passes through the same
			// validation as the visible fields; its Tag is left unset.
			TextBox txtGalvatecEmail = new TextBox();
			txtGalvatecEmail.Text = ToEmail;

			// Order matters: From is checked first, then the recipient, then Cc, and only the
			// first failure is shown.
			return ValidateAllEmails(true, ';', new TextBox[] {txtFrom, txtGalvatecEmail, txtCc});
		}

		// Validates that all the the emails are valid
		private bool ValidateAllEmails(bool PrintMessage, char separator, params TextBox[] emailToValidate) {
			string invalidEmailMessage;
			// Stops at the first box that fails, so later boxes are not checked.
			for (int i=0;i<emailToValidate.Length;i++) {
				if (!EmailValidation(emailToValidate[i], true, separator, out invalidEmailMessage)) {
					if (PrintMessage) 
						InvalidEmailmessage(invalidEmailMessage);
					return false;
				}
			}
			return true;
		}
	
		// Test if the email is valid.
		public bool IsEmailValid(string email) {
			// only char, number and @ ( surrounded by char or number ) are allowed

			// \w is equal to [a-zA-Z_0-9] in conjunction with RegEx.ECMAScript
			string pattern = @"^\s*\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*\s*$";
			return Regex.IsMatch(email, pattern);
		}

		public bool EmailValidation(TextBox email, bool multipleEmails, char separator, out string invalidEmailMessage) {
			invalidEmailMessage="";
			
			if (multipleEmails) {
				//Separate the email and validate each one.
				string[] addresses = email.Text.Split(separator);
				foreach (string address in addresses) {
					if (!IsEmailValid(address)) {
						if (address==null || address=="") {
							// Empty entries, including a wholly empty box, are skipped only for
							// the box tagged "cc". The same entry in From produces an "is empty"
							// message.
							if (((email.Tag as string).ToLower(CultureInfo.InvariantCulture) == "cc")) { // an empty email for cc is valid
								continue;
							} else {
								invalidEmailMessage=(email.Tag as string) + Translator.TM("|:  is empty. Please enter a valid email.|");
							}
						} else {
							// The message names the field by its Tag and repeats the offending
							// entry, for example "from : abc".
							invalidEmailMessage=(email.Tag as string) + " : " + address + Translator.TM("|:  is invalid Please enter a valid email.|");
						}
						return false;
					}
				}
			}
			// Also reached when multipleEmails is false, in which case nothing is checked.
			return true;
		}

		private void InvalidEmailmessage(string invalidEmailMessage) {
			MessageBox.Show(Translator.TM(invalidEmailMessage), Translator.TM("|Invalid Email!|"), MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		private void FrmSendEmail_Load(object sender, EventArgs e) {
		}
	}
}
