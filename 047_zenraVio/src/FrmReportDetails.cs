/*
 * A report text is shown read-only, with a link that opens a log file and an OK button that closes
 * the form. The OK button is also the accept button, so Enter closes the form. The log path is
 * fixed at construction; clicking the link either opens the file with its associated program or
 * writes an error to the status bar.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.IO;

namespace zenraVio
{
	public class FrmReportDetails : System.Windows.Forms.Form
	{
		private System.Windows.Forms.RichTextBox RTBErrorMessage;
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.PictureBox pictureBox1;
		private String logFile;
		private System.Windows.Forms.LinkLabel linkLogFIle;
		private System.Windows.Forms.StatusStrip statusStrip1;
		private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Path.GetTempFileName creates a new empty file and returns its path, so with this
		/// overload the link opens an empty file rather than failing the existence check.
		/// </summary>
		public FrmReportDetails(string reportText): this(reportText, Path.GetTempFileName())
		{
		}
		public FrmReportDetails(string reportText, String logFile)
		{
			this.logFile = logFile;
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			Galvatec_Translater.RegisterFormForTranslation (this);	
			Galvatec_Translater.TranslateForm(this);
			// The text is set after the two translation calls, so it is not passed through them.
			this.RTBErrorMessage.Text = reportText;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmReportDetails));
			RTBErrorMessage = new System.Windows.Forms.RichTextBox();
			btnClose = new System.Windows.Forms.Button();
			label1 = new System.Windows.Forms.Label();
			pictureBox1 = new System.Windows.Forms.PictureBox();
			linkLogFIle = new System.Windows.Forms.LinkLabel();
			statusStrip1 = new System.Windows.Forms.StatusStrip();
			toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
			((System.ComponentModel.ISupportInitialize)(pictureBox1)).BeginInit();
			statusStrip1.SuspendLayout();
			SuspendLayout();
			// 
			// RTBErrorMessage
			// 
			RTBErrorMessage.Anchor = (System.Windows.Forms.AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom) 
				| AnchorStyles.Left) 
				| AnchorStyles.Right);
			RTBErrorMessage.BackColor = System.Drawing.Color.White;
			RTBErrorMessage.BorderStyle = System.Windows.Forms.BorderStyle.None;
			RTBErrorMessage.Location = new System.Drawing.Point(3, 57);
			RTBErrorMessage.Name = "RTBErrorMessage";
			RTBErrorMessage.ReadOnly = true;
			RTBErrorMessage.Size = new System.Drawing.Size(1142, 457);
			RTBErrorMessage.TabIndex = 1;
			RTBErrorMessage.Text = "";
			// 
			// btnClose
			// 
			btnClose.Anchor = (System.Windows.Forms.AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right);
			btnClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			btnClose.Location = new System.Drawing.Point(1035, 522);
			btnClose.Name = "btnClose";
			btnClose.Size = new System.Drawing.Size(100, 20);
			btnClose.TabIndex = 2;
			btnClose.Text = "Ok";
			btnClose.Click += new System.EventHandler(btnClose_Click);
			// 
			// label1
			// 
			label1.Location = new System.Drawing.Point(1, 1);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(514, 20);
			label1.TabIndex = 3;
			label1.Text = "|Error Details:|";
			label1.Visible = false;
			// 
			// pictureBox1
			// 
			pictureBox1.Anchor = (System.Windows.Forms.AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right);
			pictureBox1.Image = (Image)(resources.GetObject("pictureBox1.Image"));
			pictureBox1.Location = new System.Drawing.Point(1087, 2);
			pictureBox1.Name = "pictureBox1";
			pictureBox1.Size = new System.Drawing.Size(54, 52);
			pictureBox1.TabIndex = 3;
			pictureBox1.TabStop = false;
			// 
			// linkLogFIle
			// 
			linkLogFIle.Location = new System.Drawing.Point(0, 21);
			linkLogFIle.Name = "linkLogFIle";
			linkLogFIle.Size = new System.Drawing.Size(207, 21);
			linkLogFIle.TabIndex = 6;
			linkLogFIle.TabStop = true;
			linkLogFIle.Text = "|Open Error Log File|";
			linkLogFIle.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(linkLogFIle_LinkClicked);
			// 
			// statusStrip1
			// 
			statusStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
			statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {toolStripStatusLabel1});
			statusStrip1.Location = new System.Drawing.Point(0, 546);
			statusStrip1.Name = "statusStrip1";
			statusStrip1.Size = new System.Drawing.Size(1145, 22);
			statusStrip1.TabIndex = 7;
			statusStrip1.Text = "statusStrip1";
			// 
			// toolStripStatusLabel1
			// 
			toolStripStatusLabel1.Name = "toolStripStatusLabel1";
			toolStripStatusLabel1.Size = new System.Drawing.Size(0, 17);
			// 
			// FrmReportDetails
			// 
			this.AcceptButton = this.btnClose;
			AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			ClientSize = new System.Drawing.Size(1145, 568);
			Controls.Add(pictureBox1);
			Controls.Add(statusStrip1);
			Controls.Add(linkLogFIle);
			Controls.Add(label1);
			Controls.Add(btnClose);
			Controls.Add(RTBErrorMessage);
			Icon = (System.Drawing.Icon)(resources.GetObject("$this.Icon"));
			MinimumSize = new System.Drawing.Size(250, 303);
			Name = "FrmReportDetails";
			Text = "|Error Report Details|";
			Load += new System.EventHandler(FrmReportDetails_Load);
			((System.ComponentModel.ISupportInitialize)(pictureBox1)).EndInit();
			statusStrip1.ResumeLayout(false);
			statusStrip1.PerformLayout();
			ResumeLayout(false);
			PerformLayout();
		}
		#endregion


		private void btnClose_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void FrmReportDetails_Load(object sender, System.EventArgs e)
		{
		}

		private void panel1_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
		
		}

		private void linkLogFIle_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			try
			{
				
				if(File.Exists(logFile))
				{
					// UseShellExecute lets the shell open the file with the program registered for
					// its type, instead of starting the file as an executable.
					System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo{FileName =  logFile, UseShellExecute = true});
				}
				else
				{
					toolStripStatusLabel1.Text = Translator.TM("|There has been an error creating/opening log file.|");
				}
			}
			catch (Exception  ex)
			{
				// Here the exception message is joined to the pipe-wrapped text before the whole
				// string goes to Translator.TM.
				this.toolStripStatusLabel1.Text = Translator.TM("|There has been an error creating/opening log file.|\n" + ex.Message);
			}
		}
	}
	

}
