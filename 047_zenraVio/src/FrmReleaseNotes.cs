/*
 * Release notes from a text file are shown in a read-only rich text box, with a window title, a
 * group-box caption and a replaceable corner image. Both constructors run the designer setup and
 * the two translation calls, then set Title, Subtitle and the notes path. Assigning an existing
 * path runs LoadInformation at once, which inserts each line of the file with formatting chosen by
 * its prefix. The notes are therefore filled in during construction, before the form is shown, and
 * the OK button only closes the form.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace zenraVio
{
	public class FrmReleaseNotes : System.Windows.Forms.Form
	{
		private System.Windows.Forms.RichTextBox rtbNotes;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.GroupBox grbInfo;
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.PictureBox pctImage;
		private System.Windows.Forms.Label lblMsg;
		private string m_strRtfFilePathToLoadInformation = "";

		/// <summary>
		/// Gets or sets the title for this form.
		/// </summary>
		public string Title 
		{ 
			get
			{
				return this.Text;
			}
			set
			{
				this.Text = value;
			}
		}

		/// <summary>
		/// Gets or sets the subtitle for this form.
		/// </summary>
		public string Subtitle
		{
			get
			{
				return this.grbInfo.Text;
			}
			set
			{
				this.grbInfo.Text = value;
			}
		}

		/// <summary>
		/// Path to RTF file containing release information. Something like C:\NetworkInstall\20060118_083005\release_notes.rtf
		/// </summary>
		public string RtfFilePathToLoadInformation 
		{ 
			get
			{
				return this.m_strRtfFilePathToLoadInformation;
			}
			set
			{
				// A missing path is ignored, and the field and the box keep what they had. Text is
				// inserted at the current selection, so assigning a second file adds its lines
				// after the first file's lines instead of replacing them.
				if (System.IO.File.Exists(value))
				{
					this.m_strRtfFilePathToLoadInformation = value;
					this.LoadInformation();
				}
			}
		}

		/// <summary>
		/// Public method to load an image (bitmap, etc.).
		/// </summary>
		/// <param name="strImageFilePath">Path to image file.</param>
		/// <returns>True = Success. False = Failed.</returns>
		public bool LoadImage( string strImageFilePath )
		{
			// On a missing file it returns false, and the designer's resource image stays in
			// place.
			if ( !System.IO.File.Exists( strImageFilePath ) )
				return false;

			this.pctImage.Image = new Bitmap( strImageFilePath );

			return true;
		}

		public FrmReleaseNotes(string strTitle, string strSubtitle, string strRtfFilePathToLoadInformation) 
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			Galvatec_Translater.RegisterFormForTranslation (this);	
			Galvatec_Translater.TranslateForm(this);

			this.Title = strTitle;
			this.Subtitle = strSubtitle;
			this.RtfFilePathToLoadInformation = strRtfFilePathToLoadInformation;
		}

		public FrmReleaseNotes(string strTitle, string strSubtitle, string strRtfFilePathToLoadInformation, bool bShowControlBox, FormBorderStyle formBorderStyle) 
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			Galvatec_Translater.RegisterFormForTranslation (this);	
			Galvatec_Translater.TranslateForm(this);

			this.Title = strTitle;
			this.Subtitle = strSubtitle;
			this.RtfFilePathToLoadInformation = strRtfFilePathToLoadInformation;
			// The designer hides the control box and uses a fixed dialog border, so this overload
			// is the way to show the close button or use a different border.
			this.ControlBox = bShowControlBox;
			this.FormBorderStyle = formBorderStyle;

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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmReleaseNotes));
			rtbNotes = new System.Windows.Forms.RichTextBox();
			grbInfo = new System.Windows.Forms.GroupBox();
			btnOk = new System.Windows.Forms.Button();
			pctImage = new System.Windows.Forms.PictureBox();
			lblMsg = new System.Windows.Forms.Label();
			grbInfo.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(pctImage)).BeginInit();
			SuspendLayout();
			// 
			// rtbNotes
			// 
			rtbNotes.Anchor = (System.Windows.Forms.AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom) 
				| AnchorStyles.Left) 
				| AnchorStyles.Right);
			rtbNotes.Location = new System.Drawing.Point(8, 20);
			rtbNotes.Name = "rtbNotes";
			rtbNotes.ReadOnly = true;
			rtbNotes.Size = new System.Drawing.Size(600, 306);
			rtbNotes.TabIndex = 0;
			rtbNotes.Text = "";
			// 
			// grbInfo
			// 
			grbInfo.Anchor = (System.Windows.Forms.AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom) 
				| AnchorStyles.Left) 
				| AnchorStyles.Right);
			grbInfo.Controls.Add(this.rtbNotes);
			grbInfo.Location = new System.Drawing.Point(8, 44);
			grbInfo.Name = "grbInfo";
			grbInfo.Size = new System.Drawing.Size(616, 336);
			grbInfo.TabIndex = 1;
			grbInfo.TabStop = false;
			// 
			// btnOk
			// 
			btnOk.Anchor = (System.Windows.Forms.AnchorStyles)(AnchorStyles.Bottom);
			btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			btnOk.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			btnOk.Location = new System.Drawing.Point(262, 390);
			btnOk.Name = "btnOk";
			btnOk.Size = new System.Drawing.Size(108, 24);
			btnOk.TabIndex = 12;
			btnOk.Text = "|Ok|";
			btnOk.Click += new System.EventHandler(btnOk_Click);
			// 
			// pctImage
			// 
			pctImage.Anchor = (System.Windows.Forms.AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right);
			pctImage.Image = (Image)(resources.GetObject("pctImage.Image"));
			pctImage.Location = new System.Drawing.Point(514, 12);
			pctImage.Name = "pctImage";
			pctImage.Size = new System.Drawing.Size(102, 24);
			pctImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			pctImage.TabIndex = 13;
			pctImage.TabStop = false;
			// 
			// lblMsg
			// 
			lblMsg.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.749999f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, 0);
			lblMsg.Location = new System.Drawing.Point(8, 14);
			lblMsg.Name = "lblMsg";
			lblMsg.Size = new System.Drawing.Size(196, 20);
			lblMsg.TabIndex = 14;
			lblMsg.Text = "|Release Notes|";
			// 
			// FrmReleaseNotes
			// 
			AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			BackColor = System.Drawing.Color.White;
			ClientSize = new System.Drawing.Size(632, 422);
			ControlBox = false;
			Controls.Add(lblMsg);
			Controls.Add(pctImage);
			Controls.Add(btnOk);
			Controls.Add(grbInfo);
			Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, 0);
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			Icon = (System.Drawing.Icon)(resources.GetObject("$this.Icon"));
			Name = "FrmReleaseNotes";
			StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			TopMost = true;
			grbInfo.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(pctImage)).EndInit();
			ResumeLayout(false);
		}
		#endregion


		#region	Events
		private void btnOk_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
		#endregion


		/// <summary>
		/// Method to write the information found in the RTF release notes file to this form.
		/// </summary>
		/// <returns>True = Success.  False = Failed (viewable release notes were not found).</returns>
		private bool LoadInformation()
		{
			// These are declared before the try so that the finally block can close whichever
			// readers were opened, including when reading throws.
			System.IO.StreamReader srRtfFile = null;
			System.IO.StringReader srReleaseText = null;
			try
			{
				if (!System.IO.File.Exists(this.RtfFilePathToLoadInformation))
					return false;

				srRtfFile = new System.IO.StreamReader(this.RtfFilePathToLoadInformation);
				srReleaseText = new System.IO.StringReader(srRtfFile.ReadToEnd());

				string strLine = "";
				while ((strLine = srReleaseText.ReadLine()) != null)
				{
					// Prefixes are checked in order. A line starting with ';;;' is skipped. A line
					// starting with '||' but not '||~' is shown as bold 10-point text in the box's
					// colour. A line starting with '||~' is shown as bold dark blue text. Any
					// other line uses the box's own font and colour.
					if (strLine.StartsWith(";;;"))
					{
						//Lines that start with ';;;' indicate a comment.
						continue;
					}
					else if (strLine.StartsWith("||") && (!strLine.StartsWith("||~")))
					{
						// Font and colour are set on the empty selection before SelectedText is
						// assigned, so the inserted text takes them on and the caret moves past it
						// for the next line.
						this.rtbNotes.SelectionFont = new System.Drawing.Font("Microsoft Sans Serif", 10.0f, System.Drawing.FontStyle.Bold);
						this.rtbNotes.SelectionColor = this.rtbNotes.ForeColor;
						// This cuts off the two marker characters: '||Setup' (length 7) becomes
						// Substring(2, 5) = 'Setup', and \r ends the line.
						this.rtbNotes.SelectedText = strLine.Substring(2,strLine.Length - 2) + "\r";
					}
					else if (strLine.StartsWith("||~"))
					{
						this.rtbNotes.SelectionFont = new System.Drawing.Font("Microsoft Sans Serif", 10.0f, System.Drawing.FontStyle.Bold);
						this.rtbNotes.SelectionColor = System.Drawing.Color.DarkBlue;
						this.rtbNotes.SelectedText = strLine.Substring(3,strLine.Length - 3) + "\r";
					}
					else
					{
						this.rtbNotes.SelectionFont = this.rtbNotes.Font;
						this.rtbNotes.SelectionColor = this.rtbNotes.ForeColor;
						this.rtbNotes.SelectedText = strLine + "\r";
					}
				}
				srReleaseText.Close();
				srRtfFile.Close();
				return true;
			}
			catch (Exception ex)
			{
				// The failure is reported in a message box captioned with the product name; the
				// property setter that calls this method ignores the false result.
				string strMessageBoxText = Utilities.GetExceptionMsg(ex);
				MessageManager.ShowMessage( Application.ProductName, messageType.Error, strMessageBoxText );
				return false;
			}
			finally
			{
				if (srReleaseText != null)
				{
					srReleaseText.Close();
					srReleaseText = null;
				}
				if (srRtfFile != null)
				{
					srRtfFile.Close();
					srRtfFile = null;
				}
			}
		}

		private void FrmReleaseNotes_Load(object sender, System.EventArgs e)
		{
		
		}

	}
}
