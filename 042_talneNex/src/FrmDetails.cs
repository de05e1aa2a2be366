/*
 * Shows a growing log held in DlgMain.ProcessInformation in a read-only text box. The constructor
 * reads once, then Load enables a two-second Windows Forms timer whose ticks call LoadInformation
 * to append only the bytes not yet shown. The stream is decoded as UTF-16, so the text length
 * times two gives the byte offset of the first unread byte. Text and size changes move the caret
 * to the end so the newest lines stay visible.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Text;

namespace talneNex
{
	/// <summary>
	/// Summary description for FrmDetails.
	/// </summary>
	public class FrmDetails : Form
	{
		private System.ComponentModel.IContainer components;
		private TextBox txtOutput;
		private Timer tmrShowInformation;

		private DlgMain m_dlgMain;

		public FrmDetails(DlgMain dlgMain)
		{
			//Variables
			m_dlgMain = dlgMain;			

			//
			// Required for Windows Form Designer support
			//
			this.InitializeComponent();
            zenraVio.Galvatec_Translater.RegisterFormForTranslation(this);
            zenraVio.Galvatec_Translater.TranslateForm(this);

			//Control Init
			this.txtOutput.Clear();
			LoadInformation();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmDetails));
			this.txtOutput = new System.Windows.Forms.TextBox();
			this.tmrShowInformation = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// txtOutput
			// 
			this.txtOutput.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.txtOutput.BackColor = System.Drawing.Color.White;
			this.txtOutput.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtOutput.ForeColor = System.Drawing.Color.Black;
			this.txtOutput.Location = new System.Drawing.Point(0, 0);
			this.txtOutput.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.txtOutput.Multiline = true;
			this.txtOutput.Name = "txtOutput";
			this.txtOutput.ReadOnly = true;
			this.txtOutput.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtOutput.Size = new System.Drawing.Size(469, 659);
			this.txtOutput.TabIndex = 32;
			this.txtOutput.SizeChanged += new System.EventHandler(this.txtOutput_SizeChanged);
			this.txtOutput.TextChanged += new System.EventHandler(this.txtOutput_TextChanged);
			// 
			// tmrShowInformation
			// 
			this.tmrShowInformation.Interval = 2000;
			this.tmrShowInformation.Tick += new System.EventHandler(this.tmrShowInformation_Tick);
			// 
			// FrmDetails
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(470, 658);
			this.Controls.Add(this.txtOutput);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.Name = "FrmDetails";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "|Details|";
			this.Load += new System.EventHandler(this.FrmDetails_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// Cargar Información de proceso.
		/// </summary>
		private void LoadInformation()
		{
			try
			{
                //Compendar la información del stream
                //Buscar a que posición hay que ir.

                //1º calcular en nº de bytes que nos hemso tragado.
                int iLinesReaded = this.txtOutput.Text.Length;
                // For example, a 1000-byte stream with 300 characters already shown leaves 1000 -
                // 600 = 400 bytes to read; a length past int range throws and lands in the catch.
                int iLinesAlreadyExistsInFile = System.Convert.ToInt32(m_dlgMain.ProcessInformation.Length - (iLinesReaded * 2));
                // With no new bytes the text box is left untouched.
                if (iLinesAlreadyExistsInFile == 0)
                {
                    return;
                }
              
                //Leer la información del stream.
                byte[] arBytes = new byte[iLinesAlreadyExistsInFile];
                // Seeking moves the position of the stream that DlgMain holds, to just after the
                // bytes already displayed.
                m_dlgMain.ProcessInformation.Seek(iLinesReaded * 2, System.IO.SeekOrigin.Begin);
                m_dlgMain.ProcessInformation.Read(arBytes, 0, iLinesAlreadyExistsInFile);

                //Esribir en el control
                System.Text.UnicodeEncoding enc = new System.Text.UnicodeEncoding();
                // UnicodeEncoding with no arguments is little-endian UTF-16.
                String strLastBytes = enc.GetString(arBytes, 0, arBytes.Length);
                this.txtOutput.Text = this.txtOutput.Text + strLastBytes;
                this.txtOutput.SelectionStart = this.txtOutput.Text.Length;
			}
			catch(Exception ex)
			{
				string strMessage = zenraVio.Translator.TM("|Load Information to view details can not be recovered.");
                strMessage = strMessage + "\n\n" + zenraVio.Utilities.GetExceptionMsg(ex);
				zenraVio.MessageManager.ShowMessage(Application.ProductName, zenraVio.messageType.Error, strMessage);
			}
		}

		private void FrmDetails_Load(object sender, EventArgs e)
		{
			// The timer ticks on the UI thread, so each LoadInformation call runs there alongside
			// other text box updates.
			this.tmrShowInformation.Enabled = true;
		}

		private void tmrShowInformation_Tick(object sender, EventArgs e)
		{
			LoadInformation();
		}

		private void SelectLastChar()
		{
			// A zero-length selection at the end plus ScrollToCaret keeps the last line in view.
			this.txtOutput.Select(this.txtOutput.Text.Length, 0);
			this.txtOutput.ScrollToCaret();
		}

		private void txtOutput_TextChanged(object sender, EventArgs e)
		{
			SelectLastChar();
		}

		private void txtOutput_SizeChanged(object sender, EventArgs e)
		{
			SelectLastChar();
		}
	}
}
