/*
 * Shows update messages in an always-on-top window that the user is kept from closing. AddMessage
 * appends text and CloseDialog closes the form; when called from a worker thread, both wait until
 * the form is created and then Invoke themselves on the UI thread. The overloads taking event args
 * adapt them to notification events. FormClosing lets a user-reason close through only when
 * CloseDialog passed true.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;

namespace talneNex
{
	/// <summary>
	/// Summary description for FrmNotifier.
	/// </summary>
	public class FrmNotifier : Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.RichTextBox rtbMessage;
		private delegate void SetStringDelegate(string strValue);
		private delegate void VoidDelegate();
		private delegate void SendBooleanDelegate(bool bValue);
		private bool m_bCloseFromCode;
		public FrmNotifier()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            zenraVio.Galvatec_Translater.RegisterFormForTranslation(this);
            zenraVio.Galvatec_Translater.TranslateForm(this);
		}

        public void AddMessage(string strMessage)
        {
            if (this.InvokeRequired == true)
            {
                //Esperar hasta que al control esté data
                while (this.Created == false)
                {
                    // Polls every 100 ms with no timeout, because Invoke needs the window handle
                    // that creation makes.
                    Thread.Sleep(100);
                }

                SetStringDelegate stringDelegate = new SetStringDelegate(this.AddMessage);
                // Invoke blocks the caller until the UI thread has run this method again, now with
                // InvokeRequired false.
                this.Invoke(stringDelegate, new object[] { strMessage });
            }
            else
            {
                if (this.rtbMessage.Text.Length > 0)
                {
                    // Assigning SelectedText replaces the selection with itself plus the added
                    // text, so text is inserted after the selection at the caret; a blank line
                    // separates each message from the previous one.
                    this.rtbMessage.SelectedText = this.rtbMessage.SelectedText + "\n\n";
                }
                this.rtbMessage.SelectedText = this.rtbMessage.SelectedText + strMessage;
                // Refresh repaints at once rather than waiting for the next paint message.
                this.rtbMessage.Refresh();
            }
        }

		public void CloseDialog(bool bCloseFromCode)
		{
			if (this.InvokeRequired == true)
			{
				//Esperar hasta que al control esté data
				while (this.Created == false)
				{
					Thread.Sleep(100);
				}

				SendBooleanDelegate tempSendDelegate = new SendBooleanDelegate(this.CloseDialog);
				this.Invoke(tempSendDelegate, new object[] {bCloseFromCode});
			}
			else
			{
				// The flag is set before Close so FormClosing can read it.
				this.m_bCloseFromCode = bCloseFromCode;
				this.Close();
			}
		}

        public void AddMessage(object sender, NotifyMessageEventArgs args)
        {
            if (args == null)
            {
                return;
            }
            this.AddMessage(args.Message);
        }

		public void CloseDialog(object sender, NotifyProcessFinishedEventArgs args)
		{
			this.CloseDialog(args.IsTriggeredByCode);
		}

		private void FrmNotifier_FormClosing(object sender, FormClosingEventArgs e)
		{
			//El proceso de actualización automática no se puede parar desde el usuario
			//Hay que avisar que pare desde el proceso de actualización si ha ocurrido un error.
			if (e.CloseReason == CloseReason.UserClosing && this.m_bCloseFromCode == false)
			{
                // Close called from code also reports CloseReason.UserClosing, so the flag is what
                // separates CloseDialog(true) from a user close; CloseDialog(false) is warned
                // about and cancelled as well.
                string strErrorMessage = zenraVio.Translator.TM("|The Automatic Update process can not be stopped manually. Please abort the process if you want to stop it.|");
                zenraVio.MessageManager.ShowMessage(Application.ProductName, zenraVio.messageType.Warning, strErrorMessage, true);
				e.Cancel = true;
			}
		}
		
		private void FrmNotifier_Load(object sender, EventArgs e)
		{
            this.Text = this.Text + zenraVio.Translator.TM(" - |Version:| [") + this.ProductVersion + "]";
		}
        #region Windows Form Designer generated code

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

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmNotifier));
            this.rtbMessage = new System.Windows.Forms.RichTextBox();
            this.SuspendLayout();
            // 
            // rtbMessage
            // 
            this.rtbMessage.Location = new System.Drawing.Point(14, 15);
            this.rtbMessage.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.rtbMessage.Name = "rtbMessage";
            this.rtbMessage.ReadOnly = true;
            this.rtbMessage.Size = new System.Drawing.Size(544, 117);
            this.rtbMessage.TabIndex = 0;
            this.rtbMessage.Text = "";
            // 
            // FrmNotifier
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 18F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(573, 154);
            this.Controls.Add(this.rtbMessage);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.Name = "FrmNotifier";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "|Automatic Update Notifier|";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmNotifier_FormClosing);
            this.Load += new System.EventHandler(this.FrmNotifier_Load);
            this.ResumeLayout(false);

		}
		#endregion
	}
}
