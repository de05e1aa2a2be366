/*
 * A Windows Forms dialog that points a fingerprint licensing wrapper at a fingerprint file and
 * shows what that wrapper reports about the license. The constructor stores the application
 * details and the licensing key, builds and translates the controls, and restores persisted
 * values. It then initializes the shared wrapper singleton with the licensing object's file
 * location. Picking a different file re-initializes the wrapper, copies the file into the
 * application folder and refreshes the status boxes. The start buttons check the license state
 * before asking the wrapper to start the application, and closing the form persists the file box
 * text.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace lordaLio.Applications.Localisation
{
	class FrmSecurity : System.Windows.Forms.Form
	{
		private lordaLio.Application.Security.FingerprintLicensingOld m_licencing;
		/// <summary>
		/// Filled by the persistence loader in LoadControlValuesFromFile, and set from the file box
		/// just before PersistToFile on close.
		/// </summary>
		[zenraVio.Persistence.galvatecDefault("")]
		private string m_strFileName;
		private string m_strAppName="";
		private string m_strVersion="";
		private string m_strFPModule="";
		private string m_strSecurity="";
		private string m_applicationFolder="";

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.OpenFileDialog openFileDialog;
		private System.Windows.Forms.Button selectFileButton;
		private System.Windows.Forms.TextBox eFileName;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.TextBox eCannotStartReason;
		private System.Windows.Forms.TextBox eLicenseState;
		private System.Windows.Forms.TextBox eFingerPrintRemark;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Button bStartAppUnregistered;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.Button bRequestFingerprint;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.TextBox eStartedRemark;
		private System.Windows.Forms.Button bStartAppRegistered;
		private System.Windows.Forms.TextBox eLicenseRemark;
		private System.Windows.Forms.GroupBox groupBox5;
		private System.Windows.Forms.TextBox eFileCreatedRemark;
		private System.Windows.Forms.TextBox eModuleState;
		private System.Windows.Forms.TextBox eEmailSendRemark;

		public FrmSecurity(lordaLio.Application.Security.FingerprintLicensingOld licensing, string applicationFolder, string strAppName, string strVersion, string strFPModule)
		{
			m_licencing=licensing;
			m_applicationFolder=applicationFolder;
			m_strAppName=strAppName;
			m_strVersion=strVersion;
			m_strFPModule=strFPModule;
			// The key is kept so each ResetSecuritySystem call can pass it to the wrapper's
			// Initialize.
			m_strSecurity=licensing.Key;
			InitializeComponent();

			// Runs after InitializeComponent, so the bar-delimited captions set there exist and
			// can be translated.
			lordaLio.Applications.Localisation.MapTranslator.Instance.Translate(this);

			LoadControlValuesFromFile();
			// Replaces the path that LoadControlValuesFromFile just restored, so the wrapper
			// starts on the licensing object's location.
			eFileName.Text= licensing.FingerPrintLocation;
			ResetSecuritySystem(eFileName.Text);
		}

		private void selectFileButton_Click(object sender, System.EventArgs e)
		{
			openFileDialog.FileName="";
			openFileDialog.Filter="FingerPrint activation files (*.bmp)|fingerprint*.bmp|Fingerprint request files (*.bmp)|request*.bmp|All files (*.*)|*.*";			
			if (openFileDialog.ShowDialog()==DialogResult.OK)
			{
				// has file changed? if so, reset security system
				string s1=openFileDialog.FileName;
				string s2=eFileName.Text;
				// Uppercasing both paths makes the check case-insensitive: "c:\fp.bmp" and
				// "C:\FP.BMP" count as the same file, so nothing is reset or copied.
				s1=s1.ToUpper();
				s2=s2.ToUpper();
				if (s1.CompareTo(s2)!=0)
				{
					eFileName.Text=openFileDialog.FileName;

					// Initializing before the copy means the status boxes reflect the picked file
					// even if the copy fails.
					ResetSecuritySystem(eFileName.Text);

					string strDestinationFile=null;

					// copy file to installation folder					
					try
					{
						// Keeps only the file name, so "D:\Downloads\fingerprint1.bmp" becomes
						// fingerprint1.bmp inside the application folder; an existing copy is
						// overwritten.
						strDestinationFile=Path.Combine(m_applicationFolder, new FileInfo(openFileDialog.FileName).Name);
						File.Copy(openFileDialog.FileName, strDestinationFile, true);
						// Only the displayed path changes here; the wrapper is not re-initialized
						// and keeps the picked path.
						eFileName.Text=strDestinationFile;
					}
					catch(Exception ex)
					{
						// The message shows the destination's full path and the exception text,
						// and the dialog stays on the picked file.
						MessageBox.Show(
							"Unable to copy fingerprint file to the install location:\n"+
							new DirectoryInfo(strDestinationFile).FullName+"\n"+
							"Try restarting the application and running as administrator.\n"+
							"Error detail: "+ex.Message, 
							"Error copying file.", MessageBoxButtons.OK, MessageBoxIcon.Stop, MessageBoxDefaultButton.Button1,  MessageBoxOptions.ServiceNotification);
					}
				}
			}
		}

		private void FileNameChanged(object sender, System.EventArgs e)
		{
			ResetSecuritySystem(eFileName.Text);
		}

		private void OnFormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
		{
			SaveControlValuesToFile();
		}

		private void ResetSecuritySystem(string strFileName)
		{		
			bool bUserMachineHost=true;
			lordaLio.galvatecFPWrapper.FPSingletonWrapper.TheOnly.Initialize(strFileName, m_strSecurity, bUserMachineHost);				
			updateDialogWithInfo();
			// A previous start result no longer applies once the wrapper is re-initialized, so the
			// remark is cleared.
			eStartedRemark.Text="";
		}

		/// <summary>
		/// Updates dialog controls with info from the security system
		/// </summary>
		private void updateDialogWithInfo()
		{
			eFingerPrintRemark.Text=lordaLio.galvatecFPWrapper.FPSingletonWrapper.TheOnly.InternalStatusRemark();
			eCannotStartReason.Text=lordaLio.galvatecFPWrapper.FPSingletonWrapper.TheOnly.CannotStartReason();
			lordaLio.galvatecFPWrapper.FPSingletonWrapper.FPStatus status=lordaLio.galvatecFPWrapper.FPSingletonWrapper.TheOnly.LicenceStatus();
			// Wraps the enum name in bars, the same form as the other translatable texts, so
			// ok_unlimited is looked up as "|ok_unlimited|".
			eLicenseState.Text=zenraVio.Translator.TM("|"+status.ToString()+"|");
			// Only the two ok states add days left and a module check; in any other state
			// eModuleState keeps its earlier text.
			if (status==lordaLio.galvatecFPWrapper.FPSingletonWrapper.FPStatus.ok_dayslimit ||
				status==lordaLio.galvatecFPWrapper.FPSingletonWrapper.FPStatus.ok_unlimited)
			{
				int daysLeft =lordaLio.galvatecFPWrapper.FPSingletonWrapper.TheOnly.GetIntToken("DaysLeft");
				eLicenseState.Text+=String.Format(zenraVio.Translator.TM("|, {0} days left|"), daysLeft);

				if (m_strFPModule.Length==0)
				{
					eModuleState.Text=zenraVio.Translator.TM("|Module not specified.|");
				}
				else if (lordaLio.galvatecFPWrapper.FPSingletonWrapper.TheOnly.GetModules(true).Contains(m_strFPModule))
				{
					eModuleState.Text=String.Format(zenraVio.Translator.TM("|Module {0} allowed.|"), m_strFPModule);
				}
				else
				{
					eModuleState.Text=String.Format(zenraVio.Translator.TM("|Module {0} not allowed.|"), m_strFPModule);
				}
			}
			eLicenseRemark.Text=lordaLio.galvatecFPWrapper.FPSingletonWrapper.TheOnly.LicenceStatusMeaning();
		}	
			
		/// <summary>
		/// Try to start the application
		/// </summary>
		private void StartApp(bool bAllowUnregistered)
		{
			lordaLio.galvatecFPWrapper.FPSingletonWrapper.FPStatus status=lordaLio.galvatecFPWrapper.FPSingletonWrapper.TheOnly.LicenceStatus();
			// Registered start needs ok_unlimited; unregistered start also accepts ok_dayslimit.
			// With ok_dayslimit, the registered button reports that the license state prevents
			// starting.
			if (status==lordaLio.galvatecFPWrapper.FPSingletonWrapper.FPStatus.ok_unlimited ||
				(bAllowUnregistered && status==lordaLio.galvatecFPWrapper.FPSingletonWrapper.FPStatus.ok_dayslimit))
			{
				if (lordaLio.galvatecFPWrapper.FPSingletonWrapper.TheOnly.StartApplication())
				{
					eStartedRemark.Text = zenraVio.Translator.TM("|Application started fine.|");
				}
				else
				{
					eStartedRemark.Text = zenraVio.Translator.TM("|Application NOT started.|");
				}
			}
			else
			{
				eStartedRemark.Text = zenraVio.Translator.TM("|License state prevents starting.|");
			}
			// Starting may change what the wrapper reports, so the status boxes are refreshed
			// whatever the outcome.
			updateDialogWithInfo();
		}

		private void bStartAppUnregistered_Click(object sender, System.EventArgs e)
		{
			StartApp(true);
		}

		private void bStartAppRegistered_Click(object sender, System.EventArgs e)
		{
			StartApp(false);
		}

		private void bRequestFingerprint_Click(object sender, System.EventArgs e)
		{
			FrmSendRequest dlg= new FrmSendRequest(m_strAppName, m_strVersion);
			// The dialog is modal, so its status texts are read only after it closes.
			dlg.ShowDialog();
			eFileCreatedRemark.Text=dlg.StatusFile;
			eEmailSendRemark.Text=dlg.StatusEmail;
		}

		private void LoadControlValuesFromFile()
		{
			try
			{
				object savExec=this;
				// Exceptions are swallowed, so a missing or unreadable persistence file leaves the
				// fields at their initial values.
				zenraVio.Persistence.Forms.DefaultValueLoader.LoadDefaultOrPersistedValues(ref savExec, false);
				eFileName.Text=m_strFileName;
			}
			catch(Exception)
			{
			}
		}

		private void SaveControlValuesToFile()
		{
			try
			{
				// The field, not the text box, carries the value to the persister.
				m_strFileName=eFileName.Text;
				
				// write forms values to the default file
				zenraVio.Persistence.Forms.DefaultValueLoader.PersistToFile(this, false);
			}
			catch(Exception)
			{
			}
		}


		private void FrmSecurity_Load(object sender, System.EventArgs e)
		{		
		}

		#region Dispose and Designer code

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					// Releases the components created for this form.
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Caption and button texts are bar-delimited translation keys that MapTranslator replaces
		/// in the constructor.
		/// </summary>
		private void InitializeComponent()
		{
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.selectFileButton = new System.Windows.Forms.Button();
			this.eFileName = new System.Windows.Forms.TextBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.eFingerPrintRemark = new System.Windows.Forms.TextBox();
			this.eCannotStartReason = new System.Windows.Forms.TextBox();
			this.eLicenseState = new System.Windows.Forms.TextBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.eModuleState = new System.Windows.Forms.TextBox();
			this.eLicenseRemark = new System.Windows.Forms.TextBox();
			this.bStartAppUnregistered = new System.Windows.Forms.Button();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.bRequestFingerprint = new System.Windows.Forms.Button();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.eStartedRemark = new System.Windows.Forms.TextBox();
			this.bStartAppRegistered = new System.Windows.Forms.Button();
			this.groupBox5 = new System.Windows.Forms.GroupBox();
			this.eEmailSendRemark = new System.Windows.Forms.TextBox();
			this.eFileCreatedRemark = new System.Windows.Forms.TextBox();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.groupBox4.SuspendLayout();
			this.groupBox5.SuspendLayout();
			this.SuspendLayout();
			// 
			// openFileDialog
			// 
			this.openFileDialog.FileName = "openFileDialog";
			// 
			// selectFileButton
			// 
			this.selectFileButton.Location = new System.Drawing.Point(233, 16);
			this.selectFileButton.Name = "selectFileButton";
			this.selectFileButton.Size = new System.Drawing.Size(24, 20);
			this.selectFileButton.TabIndex = 0;
			this.selectFileButton.Text = "...";
			this.selectFileButton.UseVisualStyleBackColor = true;
			this.selectFileButton.Click += new System.EventHandler(this.selectFileButton_Click);
			// 
			// eFileName
			// 
			this.eFileName.Location = new System.Drawing.Point(7, 16);
			this.eFileName.Name = "eFileName";
			this.eFileName.Size = new System.Drawing.Size(220, 20);
			this.eFileName.TabIndex = 2;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.eFingerPrintRemark);
			this.groupBox1.Controls.Add(this.eCannotStartReason);
			this.groupBox1.Location = new System.Drawing.Point(16, 61);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(263, 76);
			this.groupBox1.TabIndex = 3;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "|Security system|";
			// 
			// eFingerPrintRemark
			// 
			this.eFingerPrintRemark.Location = new System.Drawing.Point(7, 45);
			this.eFingerPrintRemark.Name = "eFingerPrintRemark";
			this.eFingerPrintRemark.ReadOnly = true;
			this.eFingerPrintRemark.Size = new System.Drawing.Size(250, 20);
			this.eFingerPrintRemark.TabIndex = 0;
			// 
			// eCannotStartReason
			// 
			this.eCannotStartReason.Location = new System.Drawing.Point(7, 19);
			this.eCannotStartReason.Name = "eCannotStartReason";
			this.eCannotStartReason.ReadOnly = true;
			this.eCannotStartReason.Size = new System.Drawing.Size(250, 20);
			this.eCannotStartReason.TabIndex = 0;
			// 
			// eLicenseState
			// 
			this.eLicenseState.Location = new System.Drawing.Point(7, 19);
			this.eLicenseState.Name = "eLicenseState";
			this.eLicenseState.ReadOnly = true;
			this.eLicenseState.Size = new System.Drawing.Size(250, 20);
			this.eLicenseState.TabIndex = 0;
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.eModuleState);
			this.groupBox2.Controls.Add(this.eLicenseRemark);
			this.groupBox2.Controls.Add(this.eLicenseState);
			this.groupBox2.Location = new System.Drawing.Point(16, 143);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(263, 101);
			this.groupBox2.TabIndex = 4;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "|License state|";
			// 
			// eModuleState
			// 
			this.eModuleState.Location = new System.Drawing.Point(7, 71);
			this.eModuleState.Name = "eModuleState";
			this.eModuleState.ReadOnly = true;
			this.eModuleState.Size = new System.Drawing.Size(250, 20);
			this.eModuleState.TabIndex = 2;
			// 
			// eLicenseRemark
			// 
			this.eLicenseRemark.Location = new System.Drawing.Point(7, 45);
			this.eLicenseRemark.Name = "eLicenseRemark";
			this.eLicenseRemark.ReadOnly = true;
			this.eLicenseRemark.Size = new System.Drawing.Size(250, 20);
			this.eLicenseRemark.TabIndex = 1;
			// 
			// bStartAppUnregistered
			// 
			this.bStartAppUnregistered.Location = new System.Drawing.Point(8, 48);
			this.bStartAppUnregistered.Name = "bStartAppUnregistered";
			this.bStartAppUnregistered.Size = new System.Drawing.Size(250, 23);
			this.bStartAppUnregistered.TabIndex = 1;
			this.bStartAppUnregistered.Text = "|Start application unregistered|";
			this.bStartAppUnregistered.UseVisualStyleBackColor = true;
			this.bStartAppUnregistered.Click += new System.EventHandler(this.bStartAppUnregistered_Click);
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.eFileName);
			this.groupBox3.Controls.Add(this.selectFileButton);
			this.groupBox3.Location = new System.Drawing.Point(16, 12);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(263, 43);
			this.groupBox3.TabIndex = 5;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "|Finger print file|";
			// 
			// bRequestFingerprint
			// 
			this.bRequestFingerprint.Location = new System.Drawing.Point(7, 19);
			this.bRequestFingerprint.Name = "bRequestFingerprint";
			this.bRequestFingerprint.Size = new System.Drawing.Size(250, 23);
			this.bRequestFingerprint.TabIndex = 1;
			this.bRequestFingerprint.Text = "|Compose and send request bitmap|";
			this.bRequestFingerprint.UseVisualStyleBackColor = true;
			this.bRequestFingerprint.Click += new System.EventHandler(this.bRequestFingerprint_Click);
			// 
			// groupBox4
			// 
			this.groupBox4.Controls.Add(this.eStartedRemark);
			this.groupBox4.Controls.Add(this.bStartAppRegistered);
			this.groupBox4.Controls.Add(this.bStartAppUnregistered);
			this.groupBox4.Location = new System.Drawing.Point(16, 359);
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.Size = new System.Drawing.Size(263, 107);
			this.groupBox4.TabIndex = 6;
			this.groupBox4.TabStop = false;
			this.groupBox4.Text = "|Start application|";
			this.groupBox4.Visible = false;
			// 
			// eStartedRemark
			// 
			this.eStartedRemark.Location = new System.Drawing.Point(8, 77);
			this.eStartedRemark.Name = "eStartedRemark";
			this.eStartedRemark.ReadOnly = true;
			this.eStartedRemark.Size = new System.Drawing.Size(250, 20);
			this.eStartedRemark.TabIndex = 0;
			// 
			// bStartAppRegistered
			// 
			this.bStartAppRegistered.Location = new System.Drawing.Point(8, 19);
			this.bStartAppRegistered.Name = "bStartAppRegistered";
			this.bStartAppRegistered.Size = new System.Drawing.Size(250, 23);
			this.bStartAppRegistered.TabIndex = 1;
			this.bStartAppRegistered.Text = "|Start application registered|";
			this.bStartAppRegistered.UseVisualStyleBackColor = true;
			this.bStartAppRegistered.Click += new System.EventHandler(this.bStartAppRegistered_Click);
			// 
			// groupBox5
			// 
			this.groupBox5.Controls.Add(this.eEmailSendRemark);
			this.groupBox5.Controls.Add(this.eFileCreatedRemark);
			this.groupBox5.Controls.Add(this.bRequestFingerprint);
			this.groupBox5.Location = new System.Drawing.Point(16, 250);
			this.groupBox5.Name = "groupBox5";
			this.groupBox5.Size = new System.Drawing.Size(263, 103);
			this.groupBox5.TabIndex = 7;
			this.groupBox5.TabStop = false;
			this.groupBox5.Text = "|Request new finger print file|";
			// 
			// eEmailSendRemark
			// 
			this.eEmailSendRemark.Location = new System.Drawing.Point(7, 74);
			this.eEmailSendRemark.Name = "eEmailSendRemark";
			this.eEmailSendRemark.ReadOnly = true;
			this.eEmailSendRemark.Size = new System.Drawing.Size(250, 20);
			this.eEmailSendRemark.TabIndex = 3;
			// 
			// eFileCreatedRemark
			// 
			this.eFileCreatedRemark.Location = new System.Drawing.Point(7, 48);
			this.eFileCreatedRemark.Name = "eFileCreatedRemark";
			this.eFileCreatedRemark.ReadOnly = true;
			this.eFileCreatedRemark.Size = new System.Drawing.Size(250, 20);
			this.eFileCreatedRemark.TabIndex = 2;
			// 
			// FrmSecurity
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(298, 478);
			this.Controls.Add(this.groupBox5);
			this.Controls.Add(this.groupBox4);
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.Name = "FrmSecurity";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "hsbSecurity";
			this.Load += new System.EventHandler(this.FrmSecurity_Load);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OnFormClosed);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			this.groupBox4.ResumeLayout(false);
			this.groupBox4.PerformLayout();
			this.groupBox5.ResumeLayout(false);
			this.groupBox5.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
