/*
 * A fixed-size Yes/No dialog asks whether to set up proxy settings after a failed Internet
 * connection. On load it fills its label with lines built from Translator.TM results. Each button
 * stores its answer in DialogResult and closes the form. On every close, the Closing handler sends
 * the inverse of the checkbox to SetShowProxyConfigMessage; the box starts checked, so a close
 * that leaves it untouched sends false.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace zenraVio
{
	public class FrmProxyConfigMessage : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblProxyConfigMessage;
		private System.Windows.Forms.Button bnOK;
		private System.Windows.Forms.Button bnCancel;
		private System.Windows.Forms.CheckBox chkDoNotAskAgain;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public FrmProxyConfigMessage()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			Galvatec_Translater.RegisterFormForTranslation (this);	
			Galvatec_Translater.TranslateForm(this);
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmProxyConfigMessage));
			lblProxyConfigMessage = new System.Windows.Forms.Label();
			bnOK = new System.Windows.Forms.Button();
			bnCancel = new System.Windows.Forms.Button();
			chkDoNotAskAgain = new System.Windows.Forms.CheckBox();
			SuspendLayout();
			// 
			// lblProxyConfigMessage
			// 
			lblProxyConfigMessage.BackColor = System.Drawing.Color.Transparent;
			lblProxyConfigMessage.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, 0);
			lblProxyConfigMessage.ForeColor = System.Drawing.Color.Black;
			lblProxyConfigMessage.Location = new System.Drawing.Point(12, 10);
			lblProxyConfigMessage.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			lblProxyConfigMessage.Name = "lblProxyConfigMessage";
			lblProxyConfigMessage.Size = new System.Drawing.Size(468, 200);
			lblProxyConfigMessage.TabIndex = 0;
			// 
			// bnOK
			// 
			bnOK.Anchor = (System.Windows.Forms.AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Left);
			bnOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			bnOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, 0);
			bnOK.ForeColor = System.Drawing.Color.Black;
			bnOK.Location = new System.Drawing.Point(10, 220);
			bnOK.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			bnOK.Name = "bnOK";
			bnOK.Size = new System.Drawing.Size(190, 29);
			bnOK.TabIndex = 32;
			bnOK.Text = "|Yes|";
			bnOK.Click += new System.EventHandler(bnOK_Click);
			// 
			// bnCancel
			// 
			bnCancel.Anchor = (System.Windows.Forms.AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right);
			bnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			bnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			bnCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, 0);
			bnCancel.ForeColor = System.Drawing.Color.Black;
			bnCancel.Location = new System.Drawing.Point(290, 220);
			bnCancel.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			bnCancel.Name = "bnCancel";
			bnCancel.Size = new System.Drawing.Size(190, 29);
			bnCancel.TabIndex = 33;
			bnCancel.Text = "|No|";
			bnCancel.Click += new System.EventHandler(bnCancel_Click);
			// 
			// chkDoNotAskAgain
			// 
			chkDoNotAskAgain.BackColor = System.Drawing.Color.Transparent;
			chkDoNotAskAgain.Checked = true;
			chkDoNotAskAgain.CheckState = System.Windows.Forms.CheckState.Checked;
			chkDoNotAskAgain.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, 0);
			chkDoNotAskAgain.ForeColor = System.Drawing.Color.Black;
			chkDoNotAskAgain.Location = new System.Drawing.Point(10, 270);
			chkDoNotAskAgain.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			chkDoNotAskAgain.Name = "chkDoNotAskAgain";
			chkDoNotAskAgain.Size = new System.Drawing.Size(470, 24);
			chkDoNotAskAgain.TabIndex = 34;
			chkDoNotAskAgain.Text = "|Do not ask again|";
			chkDoNotAskAgain.UseVisualStyleBackColor = false;
			// 
			// FrmProxyConfigMessage
			// 
			AutoScaleDimensions = new System.Drawing.SizeF(120f, 120f);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			BackColor = System.Drawing.SystemColors.Control;
			ClientSize = new System.Drawing.Size(492, 309);
			Controls.Add(chkDoNotAskAgain);
			Controls.Add(bnOK);
			Controls.Add(bnCancel);
			Controls.Add(lblProxyConfigMessage);
			Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, 0);
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
			Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "FrmProxyConfigMessage";
			Text = "|Proxy Configuration|";
			Closing += new System.ComponentModel.CancelEventHandler(FrmProxyConfigMessage_Closing);
			Load += new System.EventHandler(FrmProxyConfigMessage_Load);
			ResumeLayout(false);
		}
		#endregion


		/// <summary>
		/// Lines are joined with \n, and a blank line comes before the final question, so the 468
		/// by 200 label shows the reason and the question as separate paragraphs.
		/// </summary>
		private void FrmProxyConfigMessage_Load(object sender, System.EventArgs e)
		{
			string strText = Translator.TM("|garvinix failed to connect to the Internet|") + "\n";
			strText += Translator.TM("|A possible reason is that the proxy settings have not been set.|") + "\n";
			strText += Translator.TM("|This is only necessary when a proxy server is used.|") + "\n";
			strText += Translator.TM("|Please contact your network administrator for information regarding the proxy server.|") + "\n\n";
			strText += Translator.TM("|Would you like to configure the proxy settings for accessing the Internet now?|");
			lblProxyConfigMessage.Text = strText;
		}

		private void bnOK_Click(object sender, System.EventArgs e)
		{
			DialogResult = System.Windows.Forms.DialogResult.Yes;
			this.Close ();
		}

		private void bnCancel_Click(object sender, System.EventArgs e)
		{
			// The button first applies its designer DialogResult of Cancel, and then this handler
			// runs and overwrites it, so callers see No.
			DialogResult = System.Windows.Forms.DialogResult.No;
			this.Close ();
		}

		private void FrmProxyConfigMessage_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Checked means stop asking, so the negation is sent: checked gives false and
			// unchecked gives true.
			GalvatecIO.SetShowProxyConfigMessage (!chkDoNotAskAgain.Checked);
		}

	}
}
