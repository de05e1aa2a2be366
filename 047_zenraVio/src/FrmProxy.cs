/*
 * Shows a proxy settings dialog that loads the current values from the static Proxy class when it
 * opens. Checking Enable Proxy unlocks the settings group, and checking Is Anonymous User locks
 * the username, password and domain boxes. OK validates the fields only when the proxy is enabled,
 * passes every field to GalvatecIO.SetProxySettingsInReg, reloads Proxy so the rest of the program
 * sees the new values, and closes with DialogResult.OK. The test button checks the unsaved text in
 * the boxes through Proxy.IsProxyConnectionValid.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Net.NetworkInformation;

namespace zenraVio
{
	/// <summary>
	/// Summary description for FrmProxy.
	/// </summary>
	public class FrmProxy : System.Windows.Forms.Form
	{
		private System.ComponentModel.Container components = null;
		
		private System.Windows.Forms.Button bnOK;
		private System.Windows.Forms.GroupBox gbProxySettings;
		private System.Windows.Forms.CheckBox cbEnableProxy;
		private System.Windows.Forms.Label lblProxyHost;
		private System.Windows.Forms.Label lblProxyPort;
		private System.Windows.Forms.Label lblProxyUserName;
		private System.Windows.Forms.Label lblProxyPassword;
		private System.Windows.Forms.Label lblProxyDomain;
		private System.Windows.Forms.Button bnCancel;
		private System.Windows.Forms.TextBox m_ebProxyDomain;
		private System.Windows.Forms.TextBox m_ebProxyPassword;
		private System.Windows.Forms.TextBox m_ebProxyPort;
		private System.Windows.Forms.TextBox m_ebProxyHost;
		private System.Windows.Forms.TextBox m_ebProxyUserName;
		private System.Windows.Forms.Button m_ebTestProxy;
		private System.Windows.Forms.Label lblProxyHostExample;
		private System.Windows.Forms.CheckBox cbUseAnonymousUser;
		private System.Windows.Forms.TextBox ebProxyUserName;
		public FrmProxy()
		{
			InitializeComponent();
			// Control texts are wrapped in | markers for the translator. These two calls must run
			// after InitializeComponent so the controls already exist.
			Galvatec_Translater.RegisterFormForTranslation(this);
			Galvatec_Translater.TranslateForm(this);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmProxy));
            bnOK = new System.Windows.Forms.Button();
            bnCancel = new System.Windows.Forms.Button();
            gbProxySettings = new System.Windows.Forms.GroupBox();
            cbUseAnonymousUser = new System.Windows.Forms.CheckBox();
            m_ebTestProxy = new System.Windows.Forms.Button();
            m_ebProxyUserName = new System.Windows.Forms.TextBox();
            m_ebProxyDomain = new System.Windows.Forms.TextBox();
            m_ebProxyPassword = new System.Windows.Forms.TextBox();
            m_ebProxyPort = new System.Windows.Forms.TextBox();
            m_ebProxyHost = new System.Windows.Forms.TextBox();
            lblProxyDomain = new System.Windows.Forms.Label();
            lblProxyPassword = new System.Windows.Forms.Label();
            lblProxyUserName = new System.Windows.Forms.Label();
            lblProxyPort = new System.Windows.Forms.Label();
            lblProxyHost = new System.Windows.Forms.Label();
            lblProxyHostExample = new System.Windows.Forms.Label();
            ebProxyUserName = new System.Windows.Forms.TextBox();
            cbEnableProxy = new System.Windows.Forms.CheckBox();
            gbProxySettings.SuspendLayout();
            SuspendLayout();
            // 
            // bnOK
            // 
            bnOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            bnOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            bnOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            bnOK.ForeColor = System.Drawing.Color.Black;
            bnOK.Location = new System.Drawing.Point(12, 479);
            bnOK.Margin = new System.Windows.Forms.Padding(4);
            bnOK.Name = "bnOK";
            bnOK.Size = new System.Drawing.Size(190, 29);
            bnOK.TabIndex = 30;
            bnOK.Text = "|OK|";
            bnOK.Click += new System.EventHandler(bnOK_Click);
            // 
            // bnCancel
            // 
            bnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            bnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            bnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            bnCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            bnCancel.ForeColor = System.Drawing.Color.Black;
            bnCancel.Location = new System.Drawing.Point(322, 479);
            bnCancel.Margin = new System.Windows.Forms.Padding(4);
            bnCancel.Name = "bnCancel";
            bnCancel.Size = new System.Drawing.Size(190, 29);
            bnCancel.TabIndex = 31;
            bnCancel.Text = "|Cancel|";
            // 
            // gbProxySettings
            // 
            gbProxySettings.Controls.Add(cbUseAnonymousUser);
            gbProxySettings.Controls.Add(m_ebTestProxy);
            gbProxySettings.Controls.Add(m_ebProxyUserName);
            gbProxySettings.Controls.Add(m_ebProxyDomain);
            gbProxySettings.Controls.Add(m_ebProxyPassword);
            gbProxySettings.Controls.Add(m_ebProxyPort);
            gbProxySettings.Controls.Add(m_ebProxyHost);
            gbProxySettings.Controls.Add(lblProxyDomain);
            gbProxySettings.Controls.Add(lblProxyPassword);
            gbProxySettings.Controls.Add(lblProxyUserName);
            gbProxySettings.Controls.Add(lblProxyPort);
            gbProxySettings.Controls.Add(lblProxyHost);
            gbProxySettings.Controls.Add(lblProxyHostExample);
            gbProxySettings.Enabled = false;
            gbProxySettings.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            gbProxySettings.ForeColor = System.Drawing.Color.FromArgb(0, 55, 255);
            gbProxySettings.Location = new System.Drawing.Point(11, 56);
            gbProxySettings.Margin = new System.Windows.Forms.Padding(4);
            gbProxySettings.Name = "gbProxySettings";
            gbProxySettings.Padding = new System.Windows.Forms.Padding(4);
            gbProxySettings.Size = new System.Drawing.Size(494, 415);
            gbProxySettings.TabIndex = 9;
            gbProxySettings.TabStop = false;
            gbProxySettings.Text = "|Proxy Settings|";
            // 
            // cbUseAnonymousUser
            // 
            cbUseAnonymousUser.AutoSize = true;
            cbUseAnonymousUser.ForeColor = System.Drawing.Color.Black;
            cbUseAnonymousUser.Location = new System.Drawing.Point(16, 169);
            cbUseAnonymousUser.Margin = new System.Windows.Forms.Padding(4);
            cbUseAnonymousUser.Name = "cbUseAnonymousUser";
            cbUseAnonymousUser.Size = new System.Drawing.Size(170, 22);
            cbUseAnonymousUser.TabIndex = 34;
            cbUseAnonymousUser.Text = "|Is Anonymous User|";
            cbUseAnonymousUser.UseVisualStyleBackColor = true;
            cbUseAnonymousUser.CheckedChanged += new System.EventHandler(cbUseAnonymousUser_CheckedChanged);
            // 
            // m_ebTestProxy
            // 
            m_ebTestProxy.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            m_ebTestProxy.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            m_ebTestProxy.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            m_ebTestProxy.ForeColor = System.Drawing.Color.Black;
            m_ebTestProxy.Location = new System.Drawing.Point(11, 364);
            m_ebTestProxy.Margin = new System.Windows.Forms.Padding(4);
            m_ebTestProxy.Name = "m_ebTestProxy";
            m_ebTestProxy.Size = new System.Drawing.Size(474, 29);
            m_ebTestProxy.TabIndex = 33;
            m_ebTestProxy.Text = "|Test Proxy Settings|";
            m_ebTestProxy.Click += new System.EventHandler(m_ebTestProxy_Click);
            // 
            // m_ebProxyUserName
            // 
            m_ebProxyUserName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            m_ebProxyUserName.Location = new System.Drawing.Point(275, 210);
            m_ebProxyUserName.Margin = new System.Windows.Forms.Padding(4);
            m_ebProxyUserName.Name = "m_ebProxyUserName";
            m_ebProxyUserName.Size = new System.Drawing.Size(209, 24);
            m_ebProxyUserName.TabIndex = 15;
            // 
            // m_ebProxyDomain
            // 
            m_ebProxyDomain.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            m_ebProxyDomain.Location = new System.Drawing.Point(275, 290);
            m_ebProxyDomain.Margin = new System.Windows.Forms.Padding(4);
            m_ebProxyDomain.Name = "m_ebProxyDomain";
            m_ebProxyDomain.Size = new System.Drawing.Size(209, 24);
            m_ebProxyDomain.TabIndex = 19;
            // 
            // m_ebProxyPassword
            // 
            m_ebProxyPassword.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            m_ebProxyPassword.Location = new System.Drawing.Point(275, 250);
            m_ebProxyPassword.Margin = new System.Windows.Forms.Padding(4);
            m_ebProxyPassword.Name = "m_ebProxyPassword";
            m_ebProxyPassword.PasswordChar = '*';
            m_ebProxyPassword.Size = new System.Drawing.Size(209, 24);
            m_ebProxyPassword.TabIndex = 17;
            // 
            // m_ebProxyPort
            // 
            m_ebProxyPort.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            m_ebProxyPort.Location = new System.Drawing.Point(275, 125);
            m_ebProxyPort.Margin = new System.Windows.Forms.Padding(4);
            m_ebProxyPort.Name = "m_ebProxyPort";
            m_ebProxyPort.Size = new System.Drawing.Size(209, 24);
            m_ebProxyPort.TabIndex = 13;
            m_ebProxyPort.KeyPress += new System.Windows.Forms.KeyPressEventHandler(m_ebProxyPort_KeyPress);
            // 
            // m_ebProxyHost
            // 
            m_ebProxyHost.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            m_ebProxyHost.Location = new System.Drawing.Point(275, 44);
            m_ebProxyHost.Margin = new System.Windows.Forms.Padding(4);
            m_ebProxyHost.Name = "m_ebProxyHost";
            m_ebProxyHost.Size = new System.Drawing.Size(209, 24);
            m_ebProxyHost.TabIndex = 11;
            // 
            // lblProxyDomain
            // 
            lblProxyDomain.BackColor = System.Drawing.Color.Transparent;
            lblProxyDomain.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            lblProxyDomain.ForeColor = System.Drawing.Color.Black;
            lblProxyDomain.Location = new System.Drawing.Point(11, 291);
            lblProxyDomain.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblProxyDomain.Name = "lblProxyDomain";
            lblProxyDomain.Size = new System.Drawing.Size(229, 22);
            lblProxyDomain.TabIndex = 18;
            lblProxyDomain.Text = "|Domain|:";
            // 
            // lblProxyPassword
            // 
            lblProxyPassword.BackColor = System.Drawing.Color.Transparent;
            lblProxyPassword.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            lblProxyPassword.ForeColor = System.Drawing.Color.Black;
            lblProxyPassword.Location = new System.Drawing.Point(11, 251);
            lblProxyPassword.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblProxyPassword.Name = "lblProxyPassword";
            lblProxyPassword.Size = new System.Drawing.Size(230, 22);
            lblProxyPassword.TabIndex = 16;
            lblProxyPassword.Text = "|Password|:";
            // 
            // lblProxyUserName
            // 
            lblProxyUserName.BackColor = System.Drawing.Color.Transparent;
            lblProxyUserName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            lblProxyUserName.ForeColor = System.Drawing.Color.Black;
            lblProxyUserName.Location = new System.Drawing.Point(11, 211);
            lblProxyUserName.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblProxyUserName.Name = "lblProxyUserName";
            lblProxyUserName.Size = new System.Drawing.Size(229, 22);
            lblProxyUserName.TabIndex = 14;
            lblProxyUserName.Text = "|Username|:";
            // 
            // lblProxyPort
            // 
            lblProxyPort.BackColor = System.Drawing.Color.Transparent;
            lblProxyPort.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            lblProxyPort.ForeColor = System.Drawing.Color.Black;
            lblProxyPort.Location = new System.Drawing.Point(11, 128);
            lblProxyPort.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblProxyPort.Name = "lblProxyPort";
            lblProxyPort.Size = new System.Drawing.Size(229, 22);
            lblProxyPort.TabIndex = 12;
            lblProxyPort.Text = "|Proxy Port|:";
            // 
            // lblProxyHost
            // 
            lblProxyHost.BackColor = System.Drawing.Color.Transparent;
            lblProxyHost.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            lblProxyHost.ForeColor = System.Drawing.Color.Black;
            lblProxyHost.Location = new System.Drawing.Point(12, 29);
            lblProxyHost.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblProxyHost.Name = "lblProxyHost";
            lblProxyHost.Size = new System.Drawing.Size(252, 60);
            lblProxyHost.TabIndex = 10;
            lblProxyHost.Text = "|Proxy Host [HTTP Server Name or IP Address]|:";
            // 
            // lblProxyHostExample
            // 
            lblProxyHostExample.BackColor = System.Drawing.Color.Transparent;
            lblProxyHostExample.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            lblProxyHostExample.ForeColor = System.Drawing.Color.FromArgb(0, 55, 255);
            lblProxyHostExample.Location = new System.Drawing.Point(11, 81);
            lblProxyHostExample.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblProxyHostExample.Name = "lblProxyHostExample";
            lblProxyHostExample.Size = new System.Drawing.Size(448, 32);
            lblProxyHostExample.TabIndex = 32;
            lblProxyHostExample.Text = "|Eg: ISA_SERVER or 192.168.1.116|";
            lblProxyHostExample.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ebProxyUserName
            // 
            ebProxyUserName.Location = new System.Drawing.Point(0, 0);
            ebProxyUserName.Name = "ebProxyUserName";
            ebProxyUserName.Size = new System.Drawing.Size(100, 22);
            ebProxyUserName.TabIndex = 0;
            // 
            // cbEnableProxy
            // 
            cbEnableProxy.BackColor = System.Drawing.Color.Transparent;
            cbEnableProxy.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            cbEnableProxy.ForeColor = System.Drawing.Color.Black;
            cbEnableProxy.Location = new System.Drawing.Point(12, 11);
            cbEnableProxy.Margin = new System.Windows.Forms.Padding(4);
            cbEnableProxy.Name = "cbEnableProxy";
            cbEnableProxy.Size = new System.Drawing.Size(190, 38);
            cbEnableProxy.TabIndex = 8;
            cbEnableProxy.Text = "|Enable Proxy|";
            cbEnableProxy.UseVisualStyleBackColor = false;
            cbEnableProxy.CheckedChanged += new System.EventHandler(cbEnableProxy_CheckedChanged);
            // 
            // FrmProxy
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            BackColor = System.Drawing.Color.White;
            ClientSize = new System.Drawing.Size(520, 525);
            Controls.Add(cbEnableProxy);
            Controls.Add(gbProxySettings);
            Controls.Add(bnOK);
            Controls.Add(bnCancel);
            Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            Margin = new System.Windows.Forms.Padding(4);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FrmProxy";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "|Proxy Settings|";
            Load += new System.EventHandler(DlgOptions_Load);
            gbProxySettings.ResumeLayout(false);
            gbProxySettings.PerformLayout();
            ResumeLayout(false);
        }
		#endregion
		
		/// <summary>
		/// Set the proxy settings into the registry
		/// </summary>
		private void bnOK_Click(object sender, System.EventArgs e)
		{
			// With the proxy disabled, validation is skipped, so empty fields can be saved. A
			// failed validation returns and leaves the dialog open.
			if ( cbEnableProxy.Checked && !ValidateProxySettingsInfo() )
				return;

			// If the save reports false, the dialog stays open and this method shows no message of
			// its own.
			if (GalvatecIO.SetProxySettingsInReg( cbEnableProxy.Checked, m_ebProxyHost.Text, 
                                             m_ebProxyPort.Text, cbUseAnonymousUser.Checked, 
                                             m_ebProxyUserName.Text, m_ebProxyPassword.Text, m_ebProxyDomain.Text ) == false)
				return;

            // Reload proxy settings
            Proxy.GetProxySettingsFromReg();

            // Setting DialogResult before Close lets the caller of ShowDialog tell OK apart from
            // Cancel.
            DialogResult = DialogResult.OK;
			Close();
		}
		/// <summary>
		/// Display the proxy settings in the form
		/// </summary>
		private void GetProxySettings()
		{
            // Setting Checked to a new value raises cbEnableProxy_CheckedChanged. That handler
            // enables the group box, which the designer creates disabled.
            cbEnableProxy.Checked = Proxy.ProxyEnable;
            m_ebProxyHost.Text = Proxy.ProxyHost;
            // A port of zero or less leaves the box empty, so OK or Test will then ask for a port.
            if ( Proxy.ProxyPort > 0 )
                m_ebProxyPort.Text = Proxy.ProxyPort.ToString();
            cbUseAnonymousUser.Checked = Proxy.UseAnonymousUser;
            // Called directly because CheckedChanged fires only when the value actually changes.
            // This keeps the credential boxes in step with the loaded flag either way.
            EnableUserInformation( cbUseAnonymousUser.Checked );
            m_ebProxyUserName.Text = Proxy.ProxyUserName;
            m_ebProxyPassword.Text = Proxy.ProxyPassword;
            m_ebProxyDomain.Text = Proxy.ProxyDomain;
        }
		/// <summary>
		/// Gathers every missing item into one warning rather than stopping at the first. For
		/// example, an empty host and port give two "- " lines. A username is required only when
		/// not anonymous, and password and domain are never required.
		/// </summary>
		private bool ValidateProxySettingsInfo()
		{
			string strProxySettingsInfo = "";
 
			if (m_ebProxyHost.Text.Length == 0 )
				strProxySettingsInfo += "\n- " + Galvatec_Translater.TM( "|Enter the Proxy Host|" );
	 		if (m_ebProxyPort.Text.Length == 0 )
				strProxySettingsInfo += "\n- " + Galvatec_Translater.TM( "|Enter the Proxy Port|" );
            if (!cbUseAnonymousUser.Checked && m_ebProxyUserName.Text.Length == 0)
                strProxySettingsInfo += "\n- " + Galvatec_Translater.TM("|Enter the Proxy Username|");
            if (strProxySettingsInfo.Length > 0)
			{
				MessageBox.Show(Galvatec_Translater.TM( "|Please review the following information|:\n" ) + strProxySettingsInfo , "zenraVio",MessageBoxButtons.OK ,MessageBoxIcon.Warning);
				return false;
			}
			return true;
		}

		private void cbEnableProxy_CheckedChanged(object sender, System.EventArgs e)
		{
			if ( cbEnableProxy.Checked )
				gbProxySettings.Enabled = true;
			else
				gbProxySettings.Enabled = false;
		}

		private void DlgOptions_Load(object sender, System.EventArgs e)
		{
			GetProxySettings();
		}

		private void TestProxyConnection()
		{
            string strErr = "";
 
            // Any missing fields have already been reported by ValidateProxySettingsInfo, so this
            // just returns.
            if (!ValidateProxySettingsInfo())
				return;

            string strMessage = "";
            // strErr is filled by reference when the check fails.
            if (Proxy.IsProxyConnectionValid(m_ebProxyHost.Text, m_ebProxyPort.Text, cbUseAnonymousUser.Checked,
                                             m_ebProxyUserName.Text, m_ebProxyPassword.Text, m_ebProxyDomain.Text, ref strErr))
            {
                strMessage = Galvatec_Translater.TM("|The application connected successfully to the proxy.|");
                MessageManager.ShowMessage(Application.ProductName, messageType.Information, strMessage);

            }
            else
		    {  
                // A failure that returns an empty strErr ends silently, with no message.
                if (strErr.Length == 0)
                    return;

                strMessage = Galvatec_Translater.TM("|The application could not connect to the proxy.|\n\n") +
                             Galvatec_Translater.TM("|Error|: ") + "\n\n" + strErr;
                MessageManager.ShowMessage(Application.ProductName, messageType.Warning, strMessage);
            }
        }

        private void m_ebTestProxy_Click(object sender, System.EventArgs e)
        {
            TestProxyConnection();
        }

        /// <summary>
        /// Control characters such as Backspace get through, so the box can still be edited. Any
        /// other non-digit key is marked handled and dropped.
        /// </summary>
        private void m_ebProxyPort_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // Don't allow any characters other than numbers
            if (!Char.IsDigit(e.KeyChar) && !Char.IsControl(e.KeyChar))
                e.Handled = true;
        }

        private void cbUseAnonymousUser_CheckedChanged(object sender, System.EventArgs e)
        {
            EnableUserInformation( cbUseAnonymousUser.Checked );
        }

        /// <summary>
        /// True means anonymous, which disables the three credential boxes. Their text is kept and
        /// still passed to the save on OK.
        /// </summary>
        private void EnableUserInformation( bool bEnable )
        {
            if (bEnable)
            {
                m_ebProxyUserName.Enabled = false;
                m_ebProxyPassword.Enabled = false;
                m_ebProxyDomain.Enabled = false;
            }
            else
            {
                m_ebProxyUserName.Enabled = true;
                m_ebProxyPassword.Enabled = true;
                m_ebProxyDomain.Enabled = true;
            }
        }
	}
}
