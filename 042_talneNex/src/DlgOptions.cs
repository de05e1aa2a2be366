using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using zenraVio;
using zenraVio.Acad;
using zenraVio.Updating;
using selneLix.Fingerprint;
using calvaTra.Applications;


namespace talneNex
{
	/// <summary>
	/// Form
	/// </summary>
	public class DlgOptions : System.Windows.Forms.Form
	{
		#region members...
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		private InstallMode m_eInstallMode = InstallMode.DeleteFolders;
		private ProductInfoShowOption m_eProductInfoShowOption = ProductInfoShowOption.ShowAllways;
		private WndFingerPrintInfo m_wndFingerPrintInfo = null;

		// this is the fingerprint associated to the current Product. 
		// If the Product does not have a fingerprint this variable is null.
		private FileInfo m_fiFP = null;

		#region controls

		private System.Windows.Forms.Label m_lblPassword;
		private System.Windows.Forms.Button bnOK;
		private System.Windows.Forms.CheckBox cbAcad2004;
        private System.Windows.Forms.CheckBox cbAcad2005;
        private System.Windows.Forms.CheckBox cbAcad2006;
        private System.Windows.Forms.CheckBox cbAcad2000;
		private System.Windows.Forms.GroupBox gbAutoCADVersion;
        private System.Windows.Forms.GroupBox gbFileFilters;
        private System.Windows.Forms.GroupBox gbListOptToDownload;
        private System.Windows.Forms.GroupBox gbCredentials;
        private System.Windows.Forms.RadioButton rbAllModules;
        private System.Windows.Forms.RadioButton rbUpdateModules;
        private System.Windows.Forms.CheckBox cbAdmin;
        private System.Windows.Forms.CheckBox cbAcad2007;
        private System.Windows.Forms.Button bnCancel;
		private System.Windows.Forms.TextBox m_ebPassword;
		private System.Windows.Forms.GroupBox grbProxy;
		private System.Windows.Forms.PictureBox pctLock;
		private System.Windows.Forms.CheckBox cbAcad2008;
        private System.Windows.Forms.CheckBox cbAcad2009x86;
		private System.Windows.Forms.Button m_bnViewFP;
		private System.Windows.Forms.GroupBox grbInstallingOptions;
		private System.Windows.Forms.RadioButton rbuDelFoldersBeforeInstall;
		private System.Windows.Forms.RadioButton rbuOverwriteFoldersWhenInstall;
        private System.Windows.Forms.CheckBox cbAcad2010x86;
        private System.Windows.Forms.CheckBox cbAcad2009x64;
        private System.Windows.Forms.CheckBox cbAcad2010x64;
		private System.Windows.Forms.GroupBox grbProducInfo;
		private System.Windows.Forms.RadioButton rbuShowAllwaysProductInfo;
		private System.Windows.Forms.RadioButton rbuShowOnlyNewProductInfo;
        private System.Windows.Forms.CheckBox cbAcad2011x64;
        private System.Windows.Forms.CheckBox cbAcad2011x86;
        private System.Windows.Forms.CheckBox cbAcad2012x64;
        private System.Windows.Forms.CheckBox cbAcad2012x86;
		private System.Windows.Forms.GroupBox grbCompanyFolderToInstallCompanyFiles;
		private System.Windows.Forms.RadioButton rbuUseLastCompanyFolder;
		private System.Windows.Forms.RadioButton rbuUseCustomizedCompanyFolder;
		private System.Windows.Forms.GroupBox grbCustomCompanyFolder;
		private System.Windows.Forms.GroupBox grbLastCompnayFolder;
		private System.Windows.Forms.Label lblLastCompanyFolderPath;
		private System.Windows.Forms.RadioButton rbuUseSpecificCompanyFolder;
		private System.Windows.Forms.RadioButton rbuAskForCompanyFolder;
		private System.Windows.Forms.Button btnGetSpecificCompanyFolderPath;
		private System.Windows.Forms.TextBox txtSpecificCompanyFolderPath;
		private System.Windows.Forms.TextBox txtLastCompanyFolderPath;
		private System.Windows.Forms.CheckBox chkDownloadAllFiles;
        private System.Windows.Forms.CheckBox cbAcad2013x64;
        private System.Windows.Forms.CheckBox cbAcad2013x86;
		private System.Windows.Forms.GroupBox grbFileFilters;
		private System.Windows.Forms.CheckBox cbAllowToCheckSpecificZipFileTypes;
		private System.Windows.Forms.CheckBox cbAcad2014x64;
		private System.Windows.Forms.CheckBox cbAcad2014x86;
		private System.Windows.Forms.CheckBox cbAcad2015x64;
		private System.Windows.Forms.CheckBox cbAcad2015x86;
		private System.Windows.Forms.CheckBox cbAcad2016x86;
		private System.Windows.Forms.CheckBox cbAcad2016x64;
		private System.Windows.Forms.CheckBox cbAcad2017x64;
		private System.Windows.Forms.CheckBox cbAcad2017x86;
		private System.Windows.Forms.CheckBox cbAcad2018x64;
		private System.Windows.Forms.CheckBox cbAcad2019x64;
		private System.Windows.Forms.CheckBox cbAcad2020x64;
		private System.Windows.Forms.CheckBox cbAcad2021x64;
		private System.Windows.Forms.Button btnProxySettings;
		#endregion
		public string CustomerPassword
		{
			get
			{
				return m_ebPassword.Text;
			}
		}

		ListToDownload m_eListToDownload = ListToDownload.kUpdateModules;
		/// <summary>
		/// These properties read the radio buttons at call time, not the m_e fields, so they
		/// reflect edits made after Initialize.
		/// </summary>
		public ListToDownload ListToDownloadAssociated
		{
			get
			{
				return GetListToDownload();
			}
		}
        public InstallMode InstallModeAssociated
        {
            get
            {
                return GetInstallMode();
            }
        }
        public ProductInfoShowOption ProductInfoShowOptionAssociated
        {
            get
            {
                return GetProductInfoShowOption();
            }
        }
        public bool IsUpdaterAdministrator
        {
            get
            {
                return cbAdmin.Checked;
            }
        }
        public FileInfo FPFileInfo
        {
            get { return m_fiFP; }
            set { m_fiFP = value; }
        }
		#endregion

		#region private methods

        /// <summary>
        /// Only the two listed systems change anything; any other value leaves the label and
        /// controls as the designer set them. In passport mode the password box is hidden but still
        /// holds the stored password, which CustomerPassword returns and SaveSettings writes back.
        /// </summary>
        void ConfigureLicensingCtrls(LicensingSystem licSys)
        {
            if (licSys == LicensingSystem.eSecPpt)
            {
                m_lblPassword.Text = Translator.TM("|The 'Security Passport' licensing system is enabled.|");
                m_ebPassword.Visible = false;
                m_bnViewFP.Visible = false;
            }

            else if (licSys == LicensingSystem.eTraditionalPwd)
            {
                m_lblPassword.Text = Translator.TM("|Password|:");
                m_ebPassword.Visible = true;
                m_bnViewFP.Visible = true;
            }
        }

		/// <summary>
		/// Loads every control from TalneNexSettings.Instance and the version manager. It runs from
		/// the constructor after InitializeComponent, so all controls exist, and designer defaults
		/// remain wherever a stored value matches no option.
		/// </summary>
		public void Initialize()
		{
			Galvatec_Translater.RegisterFormForTranslation(this);

			// Translation runs before the stored password is put into the box, so the box ends up
			// holding the stored value whatever translation did to the designer placeholder text.
			Galvatec_Translater.TranslateForm(this);

            // remember login parameters
            m_ebPassword.Text = TalneNexSettings.Instance.CustomerPassword;

            // When the stored value is true this raises CheckedChanged, which disables the version
            // group box before ConfigureAcadVersions fills in the checkboxes.
            chkDownloadAllFiles.Checked = TalneNexSettings.Instance.DownloadAllFiles;
			cbAllowToCheckSpecificZipFileTypes.Checked = TalneNexSettings.Instance.AllowToCheckSpecificZipFileTypes;

			cbAdmin.Checked = TalneNexSettings.Instance.IsUpdaterAdministrator;

            ConfigureAcadVersions();

            // Products to filter zip files once they are downloaded
            m_eListToDownload = TalneNexSettings.Instance.ListToDownloadAssociated;
			// A stored value matching neither option leaves the designer default checked, which is
			// updated files only.
			if(m_eListToDownload == ListToDownload.kAllModules)
			{
				rbAllModules.Checked = true;
			}
			else if(m_eListToDownload == ListToDownload.kUpdateModules)
			{
                rbUpdateModules.Checked = true;
            }

            m_eInstallMode = TalneNexSettings.Instance.InstallModeAssociated;
            // A stored value matching neither option leaves the designer default checked, which is
            // overwrite.
            if (m_eInstallMode == InstallMode.OverwriteFolders)
			{
			   rbuOverwriteFoldersWhenInstall.Checked = true;
			}
			else if (m_eInstallMode == InstallMode.DeleteFolders)
            {
               rbuDelFoldersBeforeInstall.Checked = true;
            }

			m_eProductInfoShowOption = TalneNexSettings.Instance.ProductInfoShowOptionAssociated;
			// A stored value matching neither option leaves the designer default checked, which is
			// show always.
			if(m_eProductInfoShowOption == ProductInfoShowOption.ShowAllways)
			{
				rbuShowAllwaysProductInfo.Checked = true;
			}
			else if(m_eProductInfoShowOption == ProductInfoShowOption.ShowOnlyNewInfo)
			{
				rbuShowOnlyNewProductInfo.Checked = true;
			}

			txtLastCompanyFolderPath.Text = TalneNexSettings.Instance.LastCompanyDirectoryPathUsed;
			// A stored folder that no longer exists is not shown, so the box stays empty. OK is
			// then refused while the specific-folder option is active, and otherwise SaveSettings
			// stores an empty path.
			if(Directory.Exists(TalneNexSettings.Instance.SpecificCompanyFolderPath))
			{
				txtSpecificCompanyFolderPath.Text = TalneNexSettings.Instance.SpecificCompanyFolderPath;
			}
			// Setting this to true raises CheckedChanged, unchecks the last-folder option and
			// swaps which folder group box is enabled. When the stored value is false no event
			// fires, and the designer state stays: last folder checked, custom group disabled.
			rbuUseCustomizedCompanyFolder.Checked = TalneNexSettings.Instance.UseCustomizedCompanyFolder;
			// Same pattern here. True unchecks the specific-folder option and disables the browse
			// button. False keeps the designer's specific-folder choice with the button enabled.
			rbuAskForCompanyFolder.Checked = TalneNexSettings.Instance.AskForCompanyFolder;

            if (garviNix.cysaRel.SecurityPortal.IsPassportKeyCreated())
                ConfigureLicensingCtrls(LicensingSystem.eSecPpt);
            else
                ConfigureLicensingCtrls(LicensingSystem.eTraditionalPwd);
        }
		#endregion

		#region public methods
		/// <summary>
		/// Constructor
		/// </summary>
		public DlgOptions(FileInfo fiFP)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Initialize does not read m_fiFP, so the fingerprint can be stored afterwards. m_fiFP
			// is read only when the fingerprint button is clicked.
			Initialize();

			m_fiFP = fiFP;
		}

		/// <summary>
		/// overloaded Dispose method...
		/// </summary>
		/// <param name="disposing"></param>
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgOptions));
            this.m_lblPassword = new System.Windows.Forms.Label();
            this.gbAutoCADVersion = new System.Windows.Forms.GroupBox();
            this.cbAcad2021x64 = new System.Windows.Forms.CheckBox();
            this.cbAcad2020x64 = new System.Windows.Forms.CheckBox();
            this.cbAcad2019x64 = new System.Windows.Forms.CheckBox();
            this.cbAcad2018x64 = new System.Windows.Forms.CheckBox();
            this.cbAcad2017x86 = new System.Windows.Forms.CheckBox();
            this.cbAcad2017x64 = new System.Windows.Forms.CheckBox();
            this.cbAcad2016x86 = new System.Windows.Forms.CheckBox();
            this.cbAcad2016x64 = new System.Windows.Forms.CheckBox();
            this.cbAcad2015x64 = new System.Windows.Forms.CheckBox();
            this.cbAcad2015x86 = new System.Windows.Forms.CheckBox();
            this.cbAcad2014x64 = new System.Windows.Forms.CheckBox();
            this.cbAcad2014x86 = new System.Windows.Forms.CheckBox();
            this.cbAcad2013x64 = new System.Windows.Forms.CheckBox();
            this.cbAcad2013x86 = new System.Windows.Forms.CheckBox();
            this.cbAcad2012x64 = new System.Windows.Forms.CheckBox();
            this.cbAcad2012x86 = new System.Windows.Forms.CheckBox();
            this.cbAcad2011x64 = new System.Windows.Forms.CheckBox();
            this.cbAcad2011x86 = new System.Windows.Forms.CheckBox();
            this.cbAcad2010x64 = new System.Windows.Forms.CheckBox();
            this.cbAcad2009x64 = new System.Windows.Forms.CheckBox();
            this.cbAcad2010x86 = new System.Windows.Forms.CheckBox();
            this.cbAcad2009x86 = new System.Windows.Forms.CheckBox();
            this.cbAcad2007 = new System.Windows.Forms.CheckBox();
            this.cbAcad2000 = new System.Windows.Forms.CheckBox();
            this.cbAcad2004 = new System.Windows.Forms.CheckBox();
            this.cbAcad2005 = new System.Windows.Forms.CheckBox();
            this.cbAcad2006 = new System.Windows.Forms.CheckBox();
            this.cbAcad2008 = new System.Windows.Forms.CheckBox();
            this.bnOK = new System.Windows.Forms.Button();
            this.bnCancel = new System.Windows.Forms.Button();
            this.gbFileFilters = new System.Windows.Forms.GroupBox();
            this.grbFileFilters = new System.Windows.Forms.GroupBox();
            this.cbAllowToCheckSpecificZipFileTypes = new System.Windows.Forms.CheckBox();
            this.chkDownloadAllFiles = new System.Windows.Forms.CheckBox();
            this.gbListOptToDownload = new System.Windows.Forms.GroupBox();
            this.rbUpdateModules = new System.Windows.Forms.RadioButton();
            this.rbAllModules = new System.Windows.Forms.RadioButton();
            this.gbCredentials = new System.Windows.Forms.GroupBox();
            this.m_bnViewFP = new System.Windows.Forms.Button();
            this.pctLock = new System.Windows.Forms.PictureBox();
            this.m_ebPassword = new System.Windows.Forms.TextBox();
            this.cbAdmin = new System.Windows.Forms.CheckBox();
            this.btnProxySettings = new System.Windows.Forms.Button();
            this.grbProxy = new System.Windows.Forms.GroupBox();
            this.grbInstallingOptions = new System.Windows.Forms.GroupBox();
            this.rbuOverwriteFoldersWhenInstall = new System.Windows.Forms.RadioButton();
            this.rbuDelFoldersBeforeInstall = new System.Windows.Forms.RadioButton();
            this.grbProducInfo = new System.Windows.Forms.GroupBox();
            this.rbuShowAllwaysProductInfo = new System.Windows.Forms.RadioButton();
            this.rbuShowOnlyNewProductInfo = new System.Windows.Forms.RadioButton();
            this.grbCompanyFolderToInstallCompanyFiles = new System.Windows.Forms.GroupBox();
            this.grbLastCompnayFolder = new System.Windows.Forms.GroupBox();
            this.txtLastCompanyFolderPath = new System.Windows.Forms.TextBox();
            this.lblLastCompanyFolderPath = new System.Windows.Forms.Label();
            this.rbuUseCustomizedCompanyFolder = new System.Windows.Forms.RadioButton();
            this.grbCustomCompanyFolder = new System.Windows.Forms.GroupBox();
            this.btnGetSpecificCompanyFolderPath = new System.Windows.Forms.Button();
            this.txtSpecificCompanyFolderPath = new System.Windows.Forms.TextBox();
            this.rbuAskForCompanyFolder = new System.Windows.Forms.RadioButton();
            this.rbuUseSpecificCompanyFolder = new System.Windows.Forms.RadioButton();
            this.rbuUseLastCompanyFolder = new System.Windows.Forms.RadioButton();
            this.gbAutoCADVersion.SuspendLayout();
            this.gbFileFilters.SuspendLayout();
            this.grbFileFilters.SuspendLayout();
            this.gbListOptToDownload.SuspendLayout();
            this.gbCredentials.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pctLock)).BeginInit();
            this.grbProxy.SuspendLayout();
            this.grbInstallingOptions.SuspendLayout();
            this.grbProducInfo.SuspendLayout();
            this.grbCompanyFolderToInstallCompanyFiles.SuspendLayout();
            this.grbLastCompnayFolder.SuspendLayout();
            this.grbCustomCompanyFolder.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_lblPassword
            // 
            this.m_lblPassword.AutoSize = true;
            this.m_lblPassword.BackColor = System.Drawing.Color.Transparent;
            this.m_lblPassword.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lblPassword.ForeColor = System.Drawing.Color.Black;
            this.m_lblPassword.Location = new System.Drawing.Point(7, 27);
            this.m_lblPassword.Name = "m_lblPassword";
            this.m_lblPassword.Size = new System.Drawing.Size(70, 15);
            this.m_lblPassword.TabIndex = 0;
            this.m_lblPassword.Text = "|Password|:";
            // 
            // gbAutoCADVersion
            // 
            this.gbAutoCADVersion.Controls.Add(this.cbAcad2021x64);
            this.gbAutoCADVersion.Controls.Add(this.cbAcad2020x64);
            this.gbAutoCADVersion.Controls.Add(this.cbAcad2019x64);
            this.gbAutoCADVersion.Controls.Add(this.cbAcad2018x64);
            this.gbAutoCADVersion.Controls.Add(this.cbAcad2017x86);
            this.gbAutoCADVersion.Controls.Add(this.cbAcad2017x64);
            this.gbAutoCADVersion.Controls.Add(this.cbAcad2016x86);
            this.gbAutoCADVersion.Controls.Add(this.cbAcad2016x64);
            this.gbAutoCADVersion.Controls.Add(this.cbAcad2015x64);
            this.gbAutoCADVersion.Controls.Add(this.cbAcad2015x86);
            this.gbAutoCADVersion.Controls.Add(this.cbAcad2014x64);
            this.gbAutoCADVersion.Controls.Add(this.cbAcad2014x86);
            this.gbAutoCADVersion.Controls.Add(this.cbAcad2013x64);
            this.gbAutoCADVersion.Controls.Add(this.cbAcad2013x86);
            this.gbAutoCADVersion.Controls.Add(this.cbAcad2012x64);
            this.gbAutoCADVersion.Controls.Add(this.cbAcad2012x86);
            this.gbAutoCADVersion.Controls.Add(this.cbAcad2011x64);
            this.gbAutoCADVersion.Controls.Add(this.cbAcad2011x86);
            this.gbAutoCADVersion.Controls.Add(this.cbAcad2010x64);
            this.gbAutoCADVersion.Controls.Add(this.cbAcad2009x64);
            this.gbAutoCADVersion.Controls.Add(this.cbAcad2010x86);
            this.gbAutoCADVersion.Controls.Add(this.cbAcad2009x86);
            this.gbAutoCADVersion.Controls.Add(this.cbAcad2007);
            this.gbAutoCADVersion.Controls.Add(this.cbAcad2000);
            this.gbAutoCADVersion.Controls.Add(this.cbAcad2004);
            this.gbAutoCADVersion.Controls.Add(this.cbAcad2005);
            this.gbAutoCADVersion.Controls.Add(this.cbAcad2006);
            this.gbAutoCADVersion.Controls.Add(this.cbAcad2008);
            this.gbAutoCADVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbAutoCADVersion.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(55)))), ((int)(((byte)(255)))));
            this.gbAutoCADVersion.Location = new System.Drawing.Point(10, 43);
            this.gbAutoCADVersion.Name = "gbAutoCADVersion";
            this.gbAutoCADVersion.Size = new System.Drawing.Size(934, 182);
            this.gbAutoCADVersion.TabIndex = 0;
            this.gbAutoCADVersion.TabStop = false;
            this.gbAutoCADVersion.Text = "|AutoCAD version|";
            // 
            // cbAcad2020x64
            // 
            this.cbAcad2020x64.BackColor = System.Drawing.Color.Transparent;
            this.cbAcad2020x64.Enabled = false;
            this.cbAcad2020x64.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbAcad2020x64.ForeColor = System.Drawing.Color.Black;
            this.cbAcad2020x64.Location = new System.Drawing.Point(750, 73);
            this.cbAcad2020x64.Name = "cbAcad2020x64";
            this.cbAcad2020x64.Size = new System.Drawing.Size(168, 24);
            this.cbAcad2020x64.TabIndex = 26;
            this.cbAcad2020x64.Text = "|AutoCAD 2020 (64 bits)|";
            this.cbAcad2020x64.UseVisualStyleBackColor = false;
            // 
            // cbAcad2019x64
            // 
            this.cbAcad2019x64.BackColor = System.Drawing.Color.Transparent;
            this.cbAcad2019x64.Enabled = false;
            this.cbAcad2019x64.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbAcad2019x64.ForeColor = System.Drawing.Color.Black;
            this.cbAcad2019x64.Location = new System.Drawing.Point(750, 47);
            this.cbAcad2019x64.Name = "cbAcad2019x64";
            this.cbAcad2019x64.Size = new System.Drawing.Size(168, 24);
            this.cbAcad2019x64.TabIndex = 25;
            this.cbAcad2019x64.Text = "|AutoCAD 2019 (64 bits)|";
            this.cbAcad2019x64.UseVisualStyleBackColor = false;
            // 
            // cbAcad2018x64
            // 
            this.cbAcad2018x64.BackColor = System.Drawing.Color.Transparent;
            this.cbAcad2018x64.Enabled = false;
            this.cbAcad2018x64.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbAcad2018x64.ForeColor = System.Drawing.Color.Black;
            this.cbAcad2018x64.Location = new System.Drawing.Point(750, 21);
            this.cbAcad2018x64.Name = "cbAcad2018x64";
            this.cbAcad2018x64.Size = new System.Drawing.Size(168, 24);
            this.cbAcad2018x64.TabIndex = 24;
            this.cbAcad2018x64.Text = "|AutoCAD 2018 (64 bits)|";
            this.cbAcad2018x64.UseVisualStyleBackColor = false;
            // 
            // cbAcad2017x86
            // 
            this.cbAcad2017x86.BackColor = System.Drawing.Color.Transparent;
            this.cbAcad2017x86.Enabled = false;
            this.cbAcad2017x86.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbAcad2017x86.ForeColor = System.Drawing.Color.Black;
            this.cbAcad2017x86.Location = new System.Drawing.Point(566, 151);
            this.cbAcad2017x86.Name = "cbAcad2017x86";
            this.cbAcad2017x86.Size = new System.Drawing.Size(168, 24);
            this.cbAcad2017x86.TabIndex = 23;
            this.cbAcad2017x86.Text = "|AutoCAD 2017 (32 bits)|";
            this.cbAcad2017x86.UseVisualStyleBackColor = false;
            // 
            // cbAcad2017x64
            // 
            this.cbAcad2017x64.BackColor = System.Drawing.Color.Transparent;
            this.cbAcad2017x64.Enabled = false;
            this.cbAcad2017x64.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbAcad2017x64.ForeColor = System.Drawing.Color.Black;
            this.cbAcad2017x64.Location = new System.Drawing.Point(566, 125);
            this.cbAcad2017x64.Name = "cbAcad2017x64";
            this.cbAcad2017x64.Size = new System.Drawing.Size(168, 24);
            this.cbAcad2017x64.TabIndex = 22;
            this.cbAcad2017x64.Text = "|AutoCAD 2017 (64 bits)|";
            this.cbAcad2017x64.UseVisualStyleBackColor = false;
            // 
            // cbAcad2016x86
            // 
            this.cbAcad2016x86.BackColor = System.Drawing.Color.Transparent;
            this.cbAcad2016x86.Enabled = false;
            this.cbAcad2016x86.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbAcad2016x86.ForeColor = System.Drawing.Color.Black;
            this.cbAcad2016x86.Location = new System.Drawing.Point(566, 99);
            this.cbAcad2016x86.Name = "cbAcad2016x86";
            this.cbAcad2016x86.Size = new System.Drawing.Size(168, 24);
            this.cbAcad2016x86.TabIndex = 21;
            this.cbAcad2016x86.Text = "|AutoCAD 2016 (32 bits)|";
            this.cbAcad2016x86.UseVisualStyleBackColor = false;
            // 
            // cbAcad2016x64
            // 
            this.cbAcad2016x64.BackColor = System.Drawing.Color.Transparent;
            this.cbAcad2016x64.Enabled = false;
            this.cbAcad2016x64.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbAcad2016x64.ForeColor = System.Drawing.Color.Black;
            this.cbAcad2016x64.Location = new System.Drawing.Point(566, 73);
            this.cbAcad2016x64.Name = "cbAcad2016x64";
            this.cbAcad2016x64.Size = new System.Drawing.Size(168, 24);
            this.cbAcad2016x64.TabIndex = 20;
            this.cbAcad2016x64.Text = "|AutoCAD 2016 (64 bits)|";
            this.cbAcad2016x64.UseVisualStyleBackColor = false;
            // 
            // cbAcad2015x64
            // 
            this.cbAcad2015x64.BackColor = System.Drawing.Color.Transparent;
            this.cbAcad2015x64.Enabled = false;
            this.cbAcad2015x64.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbAcad2015x64.ForeColor = System.Drawing.Color.Black;
            this.cbAcad2015x64.Location = new System.Drawing.Point(566, 21);
            this.cbAcad2015x64.Name = "cbAcad2015x64";
            this.cbAcad2015x64.Size = new System.Drawing.Size(168, 24);
            this.cbAcad2015x64.TabIndex = 18;
            this.cbAcad2015x64.Text = "|AutoCAD 2015 (64 bits)|";
            this.cbAcad2015x64.UseVisualStyleBackColor = false;
            // 
            // cbAcad2015x86
            // 
            this.cbAcad2015x86.BackColor = System.Drawing.Color.Transparent;
            this.cbAcad2015x86.Enabled = false;
            this.cbAcad2015x86.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbAcad2015x86.ForeColor = System.Drawing.Color.Black;
            this.cbAcad2015x86.Location = new System.Drawing.Point(566, 47);
            this.cbAcad2015x86.Name = "cbAcad2015x86";
            this.cbAcad2015x86.Size = new System.Drawing.Size(168, 24);
            this.cbAcad2015x86.TabIndex = 19;
            this.cbAcad2015x86.Text = "|AutoCAD 2015 (32 bits)|";
            this.cbAcad2015x86.UseVisualStyleBackColor = false;
            // 
            // cbAcad2014x64
            // 
            this.cbAcad2014x64.BackColor = System.Drawing.Color.Transparent;
            this.cbAcad2014x64.Enabled = false;
            this.cbAcad2014x64.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbAcad2014x64.ForeColor = System.Drawing.Color.Black;
            this.cbAcad2014x64.Location = new System.Drawing.Point(382, 125);
            this.cbAcad2014x64.Name = "cbAcad2014x64";
            this.cbAcad2014x64.Size = new System.Drawing.Size(168, 24);
            this.cbAcad2014x64.TabIndex = 16;
            this.cbAcad2014x64.Text = "|AutoCAD 2014 (64 bits)|";
            this.cbAcad2014x64.UseVisualStyleBackColor = false;
            // 
            // cbAcad2014x86
            // 
            this.cbAcad2014x86.BackColor = System.Drawing.Color.Transparent;
            this.cbAcad2014x86.Enabled = false;
            this.cbAcad2014x86.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbAcad2014x86.ForeColor = System.Drawing.Color.Black;
            this.cbAcad2014x86.Location = new System.Drawing.Point(382, 151);
            this.cbAcad2014x86.Name = "cbAcad2014x86";
            this.cbAcad2014x86.Size = new System.Drawing.Size(168, 24);
            this.cbAcad2014x86.TabIndex = 17;
            this.cbAcad2014x86.Text = "|AutoCAD 2014 (32 bits)|";
            this.cbAcad2014x86.UseVisualStyleBackColor = false;
            // 
            // cbAcad2013x64
            // 
            this.cbAcad2013x64.BackColor = System.Drawing.Color.Transparent;
            this.cbAcad2013x64.Enabled = false;
            this.cbAcad2013x64.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbAcad2013x64.ForeColor = System.Drawing.Color.Black;
            this.cbAcad2013x64.Location = new System.Drawing.Point(382, 73);
            this.cbAcad2013x64.Name = "cbAcad2013x64";
            this.cbAcad2013x64.Size = new System.Drawing.Size(168, 24);
            this.cbAcad2013x64.TabIndex = 14;
            this.cbAcad2013x64.Text = "|AutoCAD 2013 (64 bits)|";
            this.cbAcad2013x64.UseVisualStyleBackColor = false;
            // 
            // cbAcad2013x86
            // 
            this.cbAcad2013x86.BackColor = System.Drawing.Color.Transparent;
            this.cbAcad2013x86.Enabled = false;
            this.cbAcad2013x86.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbAcad2013x86.ForeColor = System.Drawing.Color.Black;
            this.cbAcad2013x86.Location = new System.Drawing.Point(382, 99);
            this.cbAcad2013x86.Name = "cbAcad2013x86";
            this.cbAcad2013x86.Size = new System.Drawing.Size(168, 24);
            this.cbAcad2013x86.TabIndex = 15;
            this.cbAcad2013x86.Text = "|AutoCAD 2013 (32 bits)|";
            this.cbAcad2013x86.UseVisualStyleBackColor = false;
            // 
            // cbAcad2012x64
            // 
            this.cbAcad2012x64.BackColor = System.Drawing.Color.Transparent;
            this.cbAcad2012x64.Enabled = false;
            this.cbAcad2012x64.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbAcad2012x64.ForeColor = System.Drawing.Color.Black;
            this.cbAcad2012x64.Location = new System.Drawing.Point(382, 21);
            this.cbAcad2012x64.Name = "cbAcad2012x64";
            this.cbAcad2012x64.Size = new System.Drawing.Size(168, 24);
            this.cbAcad2012x64.TabIndex = 12;
            this.cbAcad2012x64.Text = "|AutoCAD 2012 (64 bits)|";
            this.cbAcad2012x64.UseVisualStyleBackColor = false;
            // 
            // cbAcad2012x86
            // 
            this.cbAcad2012x86.BackColor = System.Drawing.Color.Transparent;
            this.cbAcad2012x86.Enabled = false;
            this.cbAcad2012x86.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbAcad2012x86.ForeColor = System.Drawing.Color.Black;
            this.cbAcad2012x86.Location = new System.Drawing.Point(382, 47);
            this.cbAcad2012x86.Name = "cbAcad2012x86";
            this.cbAcad2012x86.Size = new System.Drawing.Size(168, 24);
            this.cbAcad2012x86.TabIndex = 13;
            this.cbAcad2012x86.Text = "|AutoCAD 2012 (32 bits)|";
            this.cbAcad2012x86.UseVisualStyleBackColor = false;
            // 
            // cbAcad2011x64
            // 
            this.cbAcad2011x64.BackColor = System.Drawing.Color.Transparent;
            this.cbAcad2011x64.Enabled = false;
            this.cbAcad2011x64.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbAcad2011x64.ForeColor = System.Drawing.Color.Black;
            this.cbAcad2011x64.Location = new System.Drawing.Point(198, 151);
            this.cbAcad2011x64.Name = "cbAcad2011x64";
            this.cbAcad2011x64.Size = new System.Drawing.Size(168, 24);
            this.cbAcad2011x64.TabIndex = 11;
            this.cbAcad2011x64.Text = "|AutoCAD 2011 (64 bits)|";
            this.cbAcad2011x64.UseVisualStyleBackColor = false;
            // 
            // cbAcad2011x86
            // 
            this.cbAcad2011x86.BackColor = System.Drawing.Color.Transparent;
            this.cbAcad2011x86.Enabled = false;
            this.cbAcad2011x86.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbAcad2011x86.ForeColor = System.Drawing.Color.Black;
            this.cbAcad2011x86.Location = new System.Drawing.Point(198, 125);
            this.cbAcad2011x86.Name = "cbAcad2011x86";
            this.cbAcad2011x86.Size = new System.Drawing.Size(168, 24);
            this.cbAcad2011x86.TabIndex = 10;
            this.cbAcad2011x86.Text = "|AutoCAD 2011 (32 bits)|";
            this.cbAcad2011x86.UseVisualStyleBackColor = false;
            // 
            // cbAcad2010x64
            // 
            this.cbAcad2010x64.BackColor = System.Drawing.Color.Transparent;
            this.cbAcad2010x64.Enabled = false;
            this.cbAcad2010x64.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbAcad2010x64.ForeColor = System.Drawing.Color.Black;
            this.cbAcad2010x64.Location = new System.Drawing.Point(198, 99);
            this.cbAcad2010x64.Name = "cbAcad2010x64";
            this.cbAcad2010x64.Size = new System.Drawing.Size(168, 24);
            this.cbAcad2010x64.TabIndex = 9;
            this.cbAcad2010x64.Text = "|AutoCAD 2010 (64 bits)|";
            this.cbAcad2010x64.UseVisualStyleBackColor = false;
            // 
            // cbAcad2009x64
            // 
            this.cbAcad2009x64.BackColor = System.Drawing.Color.Transparent;
            this.cbAcad2009x64.Enabled = false;
            this.cbAcad2009x64.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbAcad2009x64.ForeColor = System.Drawing.Color.Black;
            this.cbAcad2009x64.Location = new System.Drawing.Point(198, 47);
            this.cbAcad2009x64.Name = "cbAcad2009x64";
            this.cbAcad2009x64.Size = new System.Drawing.Size(168, 24);
            this.cbAcad2009x64.TabIndex = 7;
            this.cbAcad2009x64.Text = "|AutoCAD 2009 (64 bits)|";
            this.cbAcad2009x64.UseVisualStyleBackColor = false;
            // 
            // cbAcad2010x86
            // 
            this.cbAcad2010x86.BackColor = System.Drawing.Color.Transparent;
            this.cbAcad2010x86.Enabled = false;
            this.cbAcad2010x86.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbAcad2010x86.ForeColor = System.Drawing.Color.Black;
            this.cbAcad2010x86.Location = new System.Drawing.Point(198, 73);
            this.cbAcad2010x86.Name = "cbAcad2010x86";
            this.cbAcad2010x86.Size = new System.Drawing.Size(168, 24);
            this.cbAcad2010x86.TabIndex = 8;
            this.cbAcad2010x86.Text = "|AutoCAD 2010 (32 bits)|";
            this.cbAcad2010x86.UseVisualStyleBackColor = false;
            // 
            // cbAcad2009x86
            // 
            this.cbAcad2009x86.BackColor = System.Drawing.Color.Transparent;
            this.cbAcad2009x86.Enabled = false;
            this.cbAcad2009x86.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbAcad2009x86.ForeColor = System.Drawing.Color.Black;
            this.cbAcad2009x86.Location = new System.Drawing.Point(198, 21);
            this.cbAcad2009x86.Name = "cbAcad2009x86";
            this.cbAcad2009x86.Size = new System.Drawing.Size(168, 24);
            this.cbAcad2009x86.TabIndex = 6;
            this.cbAcad2009x86.Text = "|AutoCAD 2009 (32 bits)|";
            this.cbAcad2009x86.UseVisualStyleBackColor = false;
            // 
            // cbAcad2007
            // 
            this.cbAcad2007.BackColor = System.Drawing.Color.Transparent;
            this.cbAcad2007.Enabled = false;
            this.cbAcad2007.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbAcad2007.ForeColor = System.Drawing.Color.Black;
            this.cbAcad2007.Location = new System.Drawing.Point(14, 125);
            this.cbAcad2007.Name = "cbAcad2007";
            this.cbAcad2007.Size = new System.Drawing.Size(168, 24);
            this.cbAcad2007.TabIndex = 4;
            this.cbAcad2007.Text = "|AutoCAD 2007|";
            this.cbAcad2007.UseVisualStyleBackColor = false;
            // 
            // cbAcad2000
            // 
            this.cbAcad2000.BackColor = System.Drawing.Color.Transparent;
            this.cbAcad2000.Enabled = false;
            this.cbAcad2000.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbAcad2000.ForeColor = System.Drawing.Color.Black;
            this.cbAcad2000.Location = new System.Drawing.Point(14, 21);
            this.cbAcad2000.Name = "cbAcad2000";
            this.cbAcad2000.Size = new System.Drawing.Size(168, 24);
            this.cbAcad2000.TabIndex = 0;
            this.cbAcad2000.Text = "|AutoCAD 2000, 2002|";
            this.cbAcad2000.UseVisualStyleBackColor = false;
            // 
            // cbAcad2004
            // 
            this.cbAcad2004.BackColor = System.Drawing.Color.Transparent;
            this.cbAcad2004.Enabled = false;
            this.cbAcad2004.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbAcad2004.ForeColor = System.Drawing.Color.Black;
            this.cbAcad2004.Location = new System.Drawing.Point(14, 47);
            this.cbAcad2004.Name = "cbAcad2004";
            this.cbAcad2004.Size = new System.Drawing.Size(168, 24);
            this.cbAcad2004.TabIndex = 1;
            this.cbAcad2004.Text = "|AutoCAD 2004|";
            this.cbAcad2004.UseVisualStyleBackColor = false;
            // 
            // cbAcad2005
            // 
            this.cbAcad2005.BackColor = System.Drawing.Color.Transparent;
            this.cbAcad2005.Enabled = false;
            this.cbAcad2005.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbAcad2005.ForeColor = System.Drawing.Color.Black;
            this.cbAcad2005.Location = new System.Drawing.Point(14, 73);
            this.cbAcad2005.Name = "cbAcad2005";
            this.cbAcad2005.Size = new System.Drawing.Size(168, 24);
            this.cbAcad2005.TabIndex = 2;
            this.cbAcad2005.Text = "|AutoCAD 2005|";
            this.cbAcad2005.UseVisualStyleBackColor = false;
            // 
            // cbAcad2006
            // 
            this.cbAcad2006.BackColor = System.Drawing.Color.Transparent;
            this.cbAcad2006.Enabled = false;
            this.cbAcad2006.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbAcad2006.ForeColor = System.Drawing.Color.Black;
            this.cbAcad2006.Location = new System.Drawing.Point(14, 99);
            this.cbAcad2006.Name = "cbAcad2006";
            this.cbAcad2006.Size = new System.Drawing.Size(168, 24);
            this.cbAcad2006.TabIndex = 3;
            this.cbAcad2006.Text = "|AutoCAD 2006|";
            this.cbAcad2006.UseVisualStyleBackColor = false;
            // 
            // cbAcad2008
            // 
            this.cbAcad2008.BackColor = System.Drawing.Color.Transparent;
            this.cbAcad2008.Enabled = false;
            this.cbAcad2008.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbAcad2008.ForeColor = System.Drawing.Color.Black;
            this.cbAcad2008.Location = new System.Drawing.Point(14, 151);
            this.cbAcad2008.Name = "cbAcad2008";
            this.cbAcad2008.Size = new System.Drawing.Size(168, 24);
            this.cbAcad2008.TabIndex = 5;
            this.cbAcad2008.Text = "|AutoCAD 2008|";
            this.cbAcad2008.UseVisualStyleBackColor = false;
            // 
            // bnOK
            // 
            this.bnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.bnOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bnOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bnOK.ForeColor = System.Drawing.Color.Black;
            this.bnOK.Location = new System.Drawing.Point(8, 680);
            this.bnOK.Name = "bnOK";
            this.bnOK.Size = new System.Drawing.Size(152, 23);
            this.bnOK.TabIndex = 6;
            this.bnOK.Text = "|OK|";
            this.bnOK.Click += new System.EventHandler(this.bnOK_Click);
            // 
            // bnCancel
            // 
            this.bnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bnCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bnCancel.ForeColor = System.Drawing.Color.Black;
            this.bnCancel.Location = new System.Drawing.Point(814, 680);
            this.bnCancel.Name = "bnCancel";
            this.bnCancel.Size = new System.Drawing.Size(152, 23);
            this.bnCancel.TabIndex = 7;
            this.bnCancel.Text = "|Cancel|";
            // 
            // gbFileFilters
            // 
            this.gbFileFilters.BackColor = System.Drawing.Color.White;
            this.gbFileFilters.Controls.Add(this.grbFileFilters);
            this.gbFileFilters.Controls.Add(this.chkDownloadAllFiles);
            this.gbFileFilters.Controls.Add(this.gbListOptToDownload);
            this.gbFileFilters.Controls.Add(this.gbAutoCADVersion);
            this.gbFileFilters.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbFileFilters.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(55)))), ((int)(((byte)(255)))));
            this.gbFileFilters.Location = new System.Drawing.Point(7, 116);
            this.gbFileFilters.Name = "gbFileFilters";
            this.gbFileFilters.Size = new System.Drawing.Size(958, 312);
            this.gbFileFilters.TabIndex = 2;
            this.gbFileFilters.TabStop = false;
            this.gbFileFilters.Text = "|File Filters|";
            // 
            // grbFileFilters
            // 
            this.grbFileFilters.Controls.Add(this.cbAllowToCheckSpecificZipFileTypes);
            this.grbFileFilters.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grbFileFilters.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(55)))), ((int)(((byte)(255)))));
            this.grbFileFilters.Location = new System.Drawing.Point(443, 232);
            this.grbFileFilters.Name = "grbFileFilters";
            this.grbFileFilters.Size = new System.Drawing.Size(501, 68);
            this.grbFileFilters.TabIndex = 2;
            this.grbFileFilters.TabStop = false;
            this.grbFileFilters.Text = "|File Filters|";
            this.grbFileFilters.Visible = false;
            // 
            // cbAllowToCheckSpecificZipFileTypes
            // 
            this.cbAllowToCheckSpecificZipFileTypes.AutoSize = true;
            this.cbAllowToCheckSpecificZipFileTypes.ForeColor = System.Drawing.Color.Black;
            this.cbAllowToCheckSpecificZipFileTypes.Location = new System.Drawing.Point(15, 21);
            this.cbAllowToCheckSpecificZipFileTypes.Name = "cbAllowToCheckSpecificZipFileTypes";
            this.cbAllowToCheckSpecificZipFileTypes.Size = new System.Drawing.Size(392, 19);
            this.cbAllowToCheckSpecificZipFileTypes.TabIndex = 0;
            this.cbAllowToCheckSpecificZipFileTypes.Text = "Allow to check Specific Zip File Types Allowed To Be Updated Alone";
            this.cbAllowToCheckSpecificZipFileTypes.UseVisualStyleBackColor = true;
            // 
            // chkDownloadAllFiles
            // 
            this.chkDownloadAllFiles.AutoSize = true;
            this.chkDownloadAllFiles.ForeColor = System.Drawing.Color.Black;
            this.chkDownloadAllFiles.Location = new System.Drawing.Point(10, 20);
            this.chkDownloadAllFiles.Name = "chkDownloadAllFiles";
            this.chkDownloadAllFiles.Size = new System.Drawing.Size(375, 19);
            this.chkDownloadAllFiles.TabIndex = 2;
            this.chkDownloadAllFiles.Text = "|Download All Files to 32 Bits and 64 Bits (Used for Local Server)";
            this.chkDownloadAllFiles.UseVisualStyleBackColor = true;
            this.chkDownloadAllFiles.CheckedChanged += new System.EventHandler(this.chkDownloadAllFiles_CheckedChanged);
            // 
            // gbListOptToDownload
            // 
            this.gbListOptToDownload.Controls.Add(this.rbUpdateModules);
            this.gbListOptToDownload.Controls.Add(this.rbAllModules);
            this.gbListOptToDownload.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbListOptToDownload.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(55)))), ((int)(((byte)(255)))));
            this.gbListOptToDownload.Location = new System.Drawing.Point(10, 232);
            this.gbListOptToDownload.Name = "gbListOptToDownload";
            this.gbListOptToDownload.Size = new System.Drawing.Size(255, 68);
            this.gbListOptToDownload.TabIndex = 1;
            this.gbListOptToDownload.TabStop = false;
            this.gbListOptToDownload.Text = "|Download list|";
            // 
            // rbUpdateModules
            // 
            this.rbUpdateModules.BackColor = System.Drawing.Color.Transparent;
            this.rbUpdateModules.Checked = true;
            this.rbUpdateModules.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rbUpdateModules.ForeColor = System.Drawing.Color.Black;
            this.rbUpdateModules.Location = new System.Drawing.Point(14, 41);
            this.rbUpdateModules.Name = "rbUpdateModules";
            this.rbUpdateModules.Size = new System.Drawing.Size(226, 18);
            this.rbUpdateModules.TabIndex = 1;
            this.rbUpdateModules.TabStop = true;
            this.rbUpdateModules.Text = "|Display updated files only|";
            this.rbUpdateModules.UseVisualStyleBackColor = false;
            // 
            // rbAllModules
            // 
            this.rbAllModules.BackColor = System.Drawing.Color.Transparent;
            this.rbAllModules.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rbAllModules.ForeColor = System.Drawing.Color.Black;
            this.rbAllModules.Location = new System.Drawing.Point(14, 20);
            this.rbAllModules.Name = "rbAllModules";
            this.rbAllModules.Size = new System.Drawing.Size(226, 18);
            this.rbAllModules.TabIndex = 0;
            this.rbAllModules.Text = "|Display all files|";
            this.rbAllModules.UseVisualStyleBackColor = false;
            // 
            // gbCredentials
            // 
            this.gbCredentials.BackColor = System.Drawing.Color.White;
            this.gbCredentials.Controls.Add(this.m_bnViewFP);
            this.gbCredentials.Controls.Add(this.pctLock);
            this.gbCredentials.Controls.Add(this.m_ebPassword);
            this.gbCredentials.Controls.Add(this.cbAdmin);
            this.gbCredentials.Controls.Add(this.m_lblPassword);
            this.gbCredentials.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbCredentials.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(55)))), ((int)(((byte)(255)))));
            this.gbCredentials.Location = new System.Drawing.Point(7, 6);
            this.gbCredentials.Name = "gbCredentials";
            this.gbCredentials.Size = new System.Drawing.Size(499, 104);
            this.gbCredentials.TabIndex = 0;
            this.gbCredentials.TabStop = false;
            this.gbCredentials.Text = "|Permissions|";
            // 
            // m_bnViewFP
            // 
            this.m_bnViewFP.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_bnViewFP.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.m_bnViewFP.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_bnViewFP.ForeColor = System.Drawing.Color.Black;
            this.m_bnViewFP.Location = new System.Drawing.Point(226, 62);
            this.m_bnViewFP.Name = "m_bnViewFP";
            this.m_bnViewFP.Size = new System.Drawing.Size(207, 23);
            this.m_bnViewFP.TabIndex = 3;
            this.m_bnViewFP.Text = "|FingerPrint Information...|";
            this.m_bnViewFP.Click += new System.EventHandler(this.m_bnViewFP_Click);
            // 
            // pctLock
            // 
            this.pctLock.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pctLock.BackColor = System.Drawing.Color.Transparent;
            this.pctLock.Image = ((System.Drawing.Image)(resources.GetObject("pctLock.Image")));
            this.pctLock.Location = new System.Drawing.Point(452, 59);
            this.pctLock.Name = "pctLock";
            this.pctLock.Size = new System.Drawing.Size(29, 30);
            this.pctLock.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pctLock.TabIndex = 8;
            this.pctLock.TabStop = false;
            // 
            // m_ebPassword
            // 
            this.m_ebPassword.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_ebPassword.Location = new System.Drawing.Point(226, 24);
            this.m_ebPassword.Name = "m_ebPassword";
            this.m_ebPassword.PasswordChar = '*';
            this.m_ebPassword.Size = new System.Drawing.Size(207, 21);
            this.m_ebPassword.TabIndex = 1;
            this.m_ebPassword.Text = "|your password|";
            // 
            // cbAdmin
            // 
            this.cbAdmin.BackColor = System.Drawing.Color.Transparent;
            this.cbAdmin.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbAdmin.ForeColor = System.Drawing.Color.Black;
            this.cbAdmin.Location = new System.Drawing.Point(7, 65);
            this.cbAdmin.Name = "cbAdmin";
            this.cbAdmin.Size = new System.Drawing.Size(198, 18);
            this.cbAdmin.TabIndex = 2;
            this.cbAdmin.Text = "|Updater Administrator|";
            this.cbAdmin.UseVisualStyleBackColor = false;
            // 
            // btnProxySettings
            // 
            this.btnProxySettings.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.btnProxySettings.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnProxySettings.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnProxySettings.ForeColor = System.Drawing.Color.Black;
            this.btnProxySettings.Location = new System.Drawing.Point(20, 39);
            this.btnProxySettings.Name = "btnProxySettings";
            this.btnProxySettings.Size = new System.Drawing.Size(215, 24);
            this.btnProxySettings.TabIndex = 0;
            this.btnProxySettings.Text = "&|Settings...|";
            this.btnProxySettings.Click += new System.EventHandler(this.btnProxySettings_Click);
            // 
            // grbProxy
            // 
            this.grbProxy.BackColor = System.Drawing.Color.White;
            this.grbProxy.Controls.Add(this.btnProxySettings);
            this.grbProxy.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grbProxy.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(55)))), ((int)(((byte)(255)))));
            this.grbProxy.Location = new System.Drawing.Point(715, 6);
            this.grbProxy.Name = "grbProxy";
            this.grbProxy.Size = new System.Drawing.Size(250, 104);
            this.grbProxy.TabIndex = 1;
            this.grbProxy.TabStop = false;
            this.grbProxy.Text = "|Proxy|";
            // 
            // grbInstallingOptions
            // 
            this.grbInstallingOptions.Controls.Add(this.rbuOverwriteFoldersWhenInstall);
            this.grbInstallingOptions.Controls.Add(this.rbuDelFoldersBeforeInstall);
            this.grbInstallingOptions.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(55)))), ((int)(((byte)(255)))));
            this.grbInstallingOptions.Location = new System.Drawing.Point(7, 436);
            this.grbInstallingOptions.Name = "grbInstallingOptions";
            this.grbInstallingOptions.Size = new System.Drawing.Size(363, 69);
            this.grbInstallingOptions.TabIndex = 3;
            this.grbInstallingOptions.TabStop = false;
            this.grbInstallingOptions.Text = "|Installation Settings|";
            // 
            // rbuOverwriteFoldersWhenInstall
            // 
            this.rbuOverwriteFoldersWhenInstall.Checked = true;
            this.rbuOverwriteFoldersWhenInstall.ForeColor = System.Drawing.Color.Black;
            this.rbuOverwriteFoldersWhenInstall.Location = new System.Drawing.Point(10, 20);
            this.rbuOverwriteFoldersWhenInstall.Name = "rbuOverwriteFoldersWhenInstall";
            this.rbuOverwriteFoldersWhenInstall.Size = new System.Drawing.Size(315, 17);
            this.rbuOverwriteFoldersWhenInstall.TabIndex = 0;
            this.rbuOverwriteFoldersWhenInstall.TabStop = true;
            this.rbuOverwriteFoldersWhenInstall.Text = "|Overwrite folders when zip files are installed|";
            this.rbuOverwriteFoldersWhenInstall.UseVisualStyleBackColor = true;
            // 
            // rbuDelFoldersBeforeInstall
            // 
            this.rbuDelFoldersBeforeInstall.ForeColor = System.Drawing.Color.Black;
            this.rbuDelFoldersBeforeInstall.Location = new System.Drawing.Point(10, 43);
            this.rbuDelFoldersBeforeInstall.Name = "rbuDelFoldersBeforeInstall";
            this.rbuDelFoldersBeforeInstall.Size = new System.Drawing.Size(315, 17);
            this.rbuDelFoldersBeforeInstall.TabIndex = 1;
            this.rbuDelFoldersBeforeInstall.Text = "|Delete folders before zip files are installed|";
            this.rbuDelFoldersBeforeInstall.UseVisualStyleBackColor = true;
            // 
            // grbProducInfo
            // 
            this.grbProducInfo.Controls.Add(this.rbuShowAllwaysProductInfo);
            this.grbProducInfo.Controls.Add(this.rbuShowOnlyNewProductInfo);
            this.grbProducInfo.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(55)))), ((int)(((byte)(255)))));
            this.grbProducInfo.Location = new System.Drawing.Point(537, 436);
            this.grbProducInfo.Name = "grbProducInfo";
            this.grbProducInfo.Size = new System.Drawing.Size(428, 69);
            this.grbProducInfo.TabIndex = 4;
            this.grbProducInfo.TabStop = false;
            this.grbProducInfo.Text = "|Product Info (Showed before Update)|";
            // 
            // rbuShowAllwaysProductInfo
            // 
            this.rbuShowAllwaysProductInfo.Checked = true;
            this.rbuShowAllwaysProductInfo.ForeColor = System.Drawing.Color.Black;
            this.rbuShowAllwaysProductInfo.Location = new System.Drawing.Point(10, 20);
            this.rbuShowAllwaysProductInfo.Name = "rbuShowAllwaysProductInfo";
            this.rbuShowAllwaysProductInfo.Size = new System.Drawing.Size(276, 17);
            this.rbuShowAllwaysProductInfo.TabIndex = 0;
            this.rbuShowAllwaysProductInfo.TabStop = true;
            this.rbuShowAllwaysProductInfo.Text = "|Show Always|";
            this.rbuShowAllwaysProductInfo.UseVisualStyleBackColor = true;
            // 
            // rbuShowOnlyNewProductInfo
            // 
            this.rbuShowOnlyNewProductInfo.ForeColor = System.Drawing.Color.Black;
            this.rbuShowOnlyNewProductInfo.Location = new System.Drawing.Point(10, 43);
            this.rbuShowOnlyNewProductInfo.Name = "rbuShowOnlyNewProductInfo";
            this.rbuShowOnlyNewProductInfo.Size = new System.Drawing.Size(276, 17);
            this.rbuShowOnlyNewProductInfo.TabIndex = 1;
            this.rbuShowOnlyNewProductInfo.Text = "|Show only when new info exists|";
            this.rbuShowOnlyNewProductInfo.UseVisualStyleBackColor = true;
            // 
            // grbCompanyFolderToInstallCompanyFiles
            // 
            this.grbCompanyFolderToInstallCompanyFiles.Controls.Add(this.grbLastCompnayFolder);
            this.grbCompanyFolderToInstallCompanyFiles.Controls.Add(this.rbuUseCustomizedCompanyFolder);
            this.grbCompanyFolderToInstallCompanyFiles.Controls.Add(this.grbCustomCompanyFolder);
            this.grbCompanyFolderToInstallCompanyFiles.Controls.Add(this.rbuUseLastCompanyFolder);
            this.grbCompanyFolderToInstallCompanyFiles.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(55)))), ((int)(((byte)(255)))));
            this.grbCompanyFolderToInstallCompanyFiles.Location = new System.Drawing.Point(7, 509);
            this.grbCompanyFolderToInstallCompanyFiles.Name = "grbCompanyFolderToInstallCompanyFiles";
            this.grbCompanyFolderToInstallCompanyFiles.Size = new System.Drawing.Size(958, 164);
            this.grbCompanyFolderToInstallCompanyFiles.TabIndex = 5;
            this.grbCompanyFolderToInstallCompanyFiles.TabStop = false;
            this.grbCompanyFolderToInstallCompanyFiles.Text = "|Company Folder To Install Company Files|";
            // 
            // grbLastCompnayFolder
            // 
            this.grbLastCompnayFolder.Controls.Add(this.txtLastCompanyFolderPath);
            this.grbLastCompnayFolder.Controls.Add(this.lblLastCompanyFolderPath);
            this.grbLastCompnayFolder.ForeColor = System.Drawing.Color.Black;
            this.grbLastCompnayFolder.Location = new System.Drawing.Point(10, 43);
            this.grbLastCompnayFolder.Name = "grbLastCompnayFolder";
            this.grbLastCompnayFolder.Size = new System.Drawing.Size(353, 106);
            this.grbLastCompnayFolder.TabIndex = 1;
            this.grbLastCompnayFolder.TabStop = false;
            // 
            // txtLastCompanyFolderPath
            // 
            this.txtLastCompanyFolderPath.Location = new System.Drawing.Point(14, 43);
            this.txtLastCompanyFolderPath.Name = "txtLastCompanyFolderPath";
            this.txtLastCompanyFolderPath.ReadOnly = true;
            this.txtLastCompanyFolderPath.Size = new System.Drawing.Size(321, 21);
            this.txtLastCompanyFolderPath.TabIndex = 1;
            // 
            // lblLastCompanyFolderPath
            // 
            this.lblLastCompanyFolderPath.AutoSize = true;
            this.lblLastCompanyFolderPath.ForeColor = System.Drawing.Color.Black;
            this.lblLastCompanyFolderPath.Location = new System.Drawing.Point(14, 21);
            this.lblLastCompanyFolderPath.Name = "lblLastCompanyFolderPath";
            this.lblLastCompanyFolderPath.Size = new System.Drawing.Size(160, 15);
            this.lblLastCompanyFolderPath.TabIndex = 0;
            this.lblLastCompanyFolderPath.Text = "|Last Company Folder Path|:";
            // 
            // rbuUseCustomizedCompanyFolder
            // 
            this.rbuUseCustomizedCompanyFolder.AutoSize = true;
            this.rbuUseCustomizedCompanyFolder.ForeColor = System.Drawing.Color.Black;
            this.rbuUseCustomizedCompanyFolder.Location = new System.Drawing.Point(530, 22);
            this.rbuUseCustomizedCompanyFolder.Name = "rbuUseCustomizedCompanyFolder";
            this.rbuUseCustomizedCompanyFolder.Size = new System.Drawing.Size(214, 19);
            this.rbuUseCustomizedCompanyFolder.TabIndex = 2;
            this.rbuUseCustomizedCompanyFolder.Text = "|Use Customized Company Folder|";
            this.rbuUseCustomizedCompanyFolder.UseVisualStyleBackColor = true;
            this.rbuUseCustomizedCompanyFolder.CheckedChanged += new System.EventHandler(this.rbuUseCustomizedCompanyFolder_CheckedChanged);
            // 
            // grbCustomCompanyFolder
            // 
            this.grbCustomCompanyFolder.Controls.Add(this.btnGetSpecificCompanyFolderPath);
            this.grbCustomCompanyFolder.Controls.Add(this.txtSpecificCompanyFolderPath);
            this.grbCustomCompanyFolder.Controls.Add(this.rbuAskForCompanyFolder);
            this.grbCustomCompanyFolder.Controls.Add(this.rbuUseSpecificCompanyFolder);
            this.grbCustomCompanyFolder.Enabled = false;
            this.grbCustomCompanyFolder.ForeColor = System.Drawing.Color.Black;
            this.grbCustomCompanyFolder.Location = new System.Drawing.Point(530, 43);
            this.grbCustomCompanyFolder.Name = "grbCustomCompanyFolder";
            this.grbCustomCompanyFolder.Size = new System.Drawing.Size(414, 106);
            this.grbCustomCompanyFolder.TabIndex = 3;
            this.grbCustomCompanyFolder.TabStop = false;
            // 
            // btnGetSpecificCompanyFolderPath
            // 
            this.btnGetSpecificCompanyFolderPath.Location = new System.Drawing.Point(374, 41);
            this.btnGetSpecificCompanyFolderPath.Name = "btnGetSpecificCompanyFolderPath";
            this.btnGetSpecificCompanyFolderPath.Size = new System.Drawing.Size(28, 23);
            this.btnGetSpecificCompanyFolderPath.TabIndex = 2;
            this.btnGetSpecificCompanyFolderPath.Text = "...";
            this.btnGetSpecificCompanyFolderPath.UseVisualStyleBackColor = true;
            this.btnGetSpecificCompanyFolderPath.Click += new System.EventHandler(this.btnGetSpecificCompanyFolderPath_Click);
            // 
            // txtSpecificCompanyFolderPath
            // 
            this.txtSpecificCompanyFolderPath.Enabled = false;
            this.txtSpecificCompanyFolderPath.Location = new System.Drawing.Point(35, 43);
            this.txtSpecificCompanyFolderPath.Name = "txtSpecificCompanyFolderPath";
            this.txtSpecificCompanyFolderPath.Size = new System.Drawing.Size(333, 21);
            this.txtSpecificCompanyFolderPath.TabIndex = 1;
            // 
            // rbuAskForCompanyFolder
            // 
            this.rbuAskForCompanyFolder.AutoSize = true;
            this.rbuAskForCompanyFolder.Location = new System.Drawing.Point(16, 75);
            this.rbuAskForCompanyFolder.Name = "rbuAskForCompanyFolder";
            this.rbuAskForCompanyFolder.Size = new System.Drawing.Size(304, 19);
            this.rbuAskForCompanyFolder.TabIndex = 3;
            this.rbuAskForCompanyFolder.Text = "|Ask For Company Folder To Install a Company File|";
            this.rbuAskForCompanyFolder.UseVisualStyleBackColor = true;
            this.rbuAskForCompanyFolder.CheckedChanged += new System.EventHandler(this.rbuAskForCompanyFolder_CheckedChanged);
            // 
            // rbuUseSpecificCompanyFolder
            // 
            this.rbuUseSpecificCompanyFolder.AutoSize = true;
            this.rbuUseSpecificCompanyFolder.Checked = true;
            this.rbuUseSpecificCompanyFolder.Location = new System.Drawing.Point(16, 17);
            this.rbuUseSpecificCompanyFolder.Name = "rbuUseSpecificCompanyFolder";
            this.rbuUseSpecificCompanyFolder.Size = new System.Drawing.Size(218, 19);
            this.rbuUseSpecificCompanyFolder.TabIndex = 0;
            this.rbuUseSpecificCompanyFolder.TabStop = true;
            this.rbuUseSpecificCompanyFolder.Text = "|Use This Specific Company Folder|";
            this.rbuUseSpecificCompanyFolder.UseVisualStyleBackColor = true;
            this.rbuUseSpecificCompanyFolder.CheckedChanged += new System.EventHandler(this.rbuUseSpecificCompanyFolder_CheckedChanged);
            // 
            // rbuUseLastCompanyFolder
            // 
            this.rbuUseLastCompanyFolder.AutoSize = true;
            this.rbuUseLastCompanyFolder.Checked = true;
            this.rbuUseLastCompanyFolder.ForeColor = System.Drawing.Color.Black;
            this.rbuUseLastCompanyFolder.Location = new System.Drawing.Point(10, 22);
            this.rbuUseLastCompanyFolder.Name = "rbuUseLastCompanyFolder";
            this.rbuUseLastCompanyFolder.Size = new System.Drawing.Size(311, 19);
            this.rbuUseLastCompanyFolder.TabIndex = 0;
            this.rbuUseLastCompanyFolder.TabStop = true;
            this.rbuUseLastCompanyFolder.Text = "|Use Last Company Folder Used by any Galvatec Product|";
            this.rbuUseLastCompanyFolder.UseVisualStyleBackColor = true;
            this.rbuUseLastCompanyFolder.CheckedChanged += new System.EventHandler(this.rbuUseLastCompanyFolder_CheckedChanged);
            // 
            // cbAcad2021x64
            // 
            this.cbAcad2021x64.BackColor = System.Drawing.Color.Transparent;
            this.cbAcad2021x64.Enabled = false;
            this.cbAcad2021x64.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbAcad2021x64.ForeColor = System.Drawing.Color.Black;
            this.cbAcad2021x64.Location = new System.Drawing.Point(750, 99);
            this.cbAcad2021x64.Name = "cbAcad2021x64";
            this.cbAcad2021x64.Size = new System.Drawing.Size(168, 24);
            this.cbAcad2021x64.TabIndex = 27;
            this.cbAcad2021x64.Text = "|AutoCAD 2021 (64 bits)|";
            this.cbAcad2021x64.UseVisualStyleBackColor = false;
            // 
            // DlgOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(974, 710);
            this.Controls.Add(this.grbCompanyFolderToInstallCompanyFiles);
            this.Controls.Add(this.grbProducInfo);
            this.Controls.Add(this.grbInstallingOptions);
            this.Controls.Add(this.grbProxy);
            this.Controls.Add(this.gbCredentials);
            this.Controls.Add(this.gbFileFilters);
            this.Controls.Add(this.bnOK);
            this.Controls.Add(this.bnCancel);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DlgOptions";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "|Options|";
            this.gbAutoCADVersion.ResumeLayout(false);
            this.gbFileFilters.ResumeLayout(false);
            this.gbFileFilters.PerformLayout();
            this.grbFileFilters.ResumeLayout(false);
            this.grbFileFilters.PerformLayout();
            this.gbListOptToDownload.ResumeLayout(false);
            this.gbCredentials.ResumeLayout(false);
            this.gbCredentials.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pctLock)).EndInit();
            this.grbProxy.ResumeLayout(false);
            this.grbInstallingOptions.ResumeLayout(false);
            this.grbProducInfo.ResumeLayout(false);
            this.grbCompanyFolderToInstallCompanyFiles.ResumeLayout(false);
            this.grbCompanyFolderToInstallCompanyFiles.PerformLayout();
            this.grbLastCompnayFolder.ResumeLayout(false);
            this.grbLastCompnayFolder.PerformLayout();
            this.grbCustomCompanyFolder.ResumeLayout(false);
            this.grbCustomCompanyFolder.PerformLayout();
            this.ResumeLayout(false);

        }
		#endregion

        /// <summary>
        /// The designer creates every version checkbox disabled. Only versions the manager reports
        /// as installed become editable.
        /// </summary>
        private void EnableInstalledAcadVersions()
        {
            cbAcad2000.Enabled = AutocadVersionManager.IsVersionInstalled(AcadVersion.e2000);
            cbAcad2004.Enabled = AutocadVersionManager.IsVersionInstalled(AcadVersion.e2004);
            cbAcad2005.Enabled = AutocadVersionManager.IsVersionInstalled(AcadVersion.e2005);
            cbAcad2006.Enabled = AutocadVersionManager.IsVersionInstalled(AcadVersion.e2006);
            cbAcad2007.Enabled = AutocadVersionManager.IsVersionInstalled(AcadVersion.e2007);
            cbAcad2008.Enabled = AutocadVersionManager.IsVersionInstalled(AcadVersion.e2008);
            cbAcad2009x86.Enabled = AutocadVersionManager.IsVersionInstalled(AcadVersion.e2009);
            cbAcad2009x64.Enabled = AutocadVersionManager.IsVersionInstalled(AcadVersion.e200964);
            cbAcad2010x86.Enabled = AutocadVersionManager.IsVersionInstalled(AcadVersion.e2010);
            cbAcad2010x64.Enabled = AutocadVersionManager.IsVersionInstalled(AcadVersion.e201064);
            cbAcad2011x86.Enabled = AutocadVersionManager.IsVersionInstalled(AcadVersion.e2011);
            cbAcad2011x64.Enabled = AutocadVersionManager.IsVersionInstalled(AcadVersion.e201164);
            cbAcad2012x86.Enabled = AutocadVersionManager.IsVersionInstalled(AcadVersion.e2012);
            cbAcad2012x64.Enabled = AutocadVersionManager.IsVersionInstalled(AcadVersion.e201264);
            cbAcad2013x86.Enabled = AutocadVersionManager.IsVersionInstalled(AcadVersion.e2013);
            cbAcad2013x64.Enabled = AutocadVersionManager.IsVersionInstalled(AcadVersion.e201364);
            cbAcad2014x86.Enabled = AutocadVersionManager.IsVersionInstalled(AcadVersion.e2014);
            cbAcad2014x64.Enabled = AutocadVersionManager.IsVersionInstalled(AcadVersion.e201464);
            cbAcad2015x86.Enabled = AutocadVersionManager.IsVersionInstalled(AcadVersion.e2015);
            cbAcad2015x64.Enabled = AutocadVersionManager.IsVersionInstalled(AcadVersion.e201564);
            cbAcad2016x86.Enabled = AutocadVersionManager.IsVersionInstalled(AcadVersion.e2016);
            cbAcad2016x64.Enabled = AutocadVersionManager.IsVersionInstalled(AcadVersion.e201664);
            cbAcad2017x86.Enabled = AutocadVersionManager.IsVersionInstalled(AcadVersion.e2017);
            cbAcad2017x64.Enabled = AutocadVersionManager.IsVersionInstalled(AcadVersion.e201764);
            cbAcad2018x64.Enabled = AutocadVersionManager.IsVersionInstalled(AcadVersion.e201864);
            cbAcad2019x64.Enabled = AutocadVersionManager.IsVersionInstalled(AcadVersion.e201964);
            cbAcad2020x64.Enabled = AutocadVersionManager.IsVersionInstalled(AcadVersion.e202064);
            cbAcad2021x64.Enabled = AutocadVersionManager.IsVersionInstalled(AcadVersion.e202164);
        }

        /// <summary>
        /// Checked is set on disabled boxes too. A version that is selected but not installed still
        /// shows as checked and is written back unchanged by SetAcadVersionsToUpdate.
        /// </summary>
        private void CheckSelectedToUpdateAcadVersions()
        {
            cbAcad2000.Checked = AutocadVersionManager.IsSelectedToUpdate(AcadVersion.e2000);
            cbAcad2004.Checked = AutocadVersionManager.IsSelectedToUpdate(AcadVersion.e2004);
            cbAcad2005.Checked = AutocadVersionManager.IsSelectedToUpdate(AcadVersion.e2005);
            cbAcad2006.Checked = AutocadVersionManager.IsSelectedToUpdate(AcadVersion.e2006);
            cbAcad2007.Checked = AutocadVersionManager.IsSelectedToUpdate(AcadVersion.e2007);
            cbAcad2008.Checked = AutocadVersionManager.IsSelectedToUpdate(AcadVersion.e2008);
            cbAcad2009x86.Checked = AutocadVersionManager.IsSelectedToUpdate(AcadVersion.e2009);
            cbAcad2009x64.Checked = AutocadVersionManager.IsSelectedToUpdate(AcadVersion.e200964);
            cbAcad2010x86.Checked = AutocadVersionManager.IsSelectedToUpdate(AcadVersion.e2010);
            cbAcad2010x64.Checked = AutocadVersionManager.IsSelectedToUpdate(AcadVersion.e201064);
            cbAcad2011x86.Checked = AutocadVersionManager.IsSelectedToUpdate(AcadVersion.e2011);
            cbAcad2011x64.Checked = AutocadVersionManager.IsSelectedToUpdate(AcadVersion.e201164);
            cbAcad2012x86.Checked = AutocadVersionManager.IsSelectedToUpdate(AcadVersion.e2012);
            cbAcad2012x64.Checked = AutocadVersionManager.IsSelectedToUpdate(AcadVersion.e201264);
            cbAcad2013x86.Checked = AutocadVersionManager.IsSelectedToUpdate(AcadVersion.e2013);
            cbAcad2013x64.Checked = AutocadVersionManager.IsSelectedToUpdate(AcadVersion.e201364);
            cbAcad2014x86.Checked = AutocadVersionManager.IsSelectedToUpdate(AcadVersion.e2014);
            cbAcad2014x64.Checked = AutocadVersionManager.IsSelectedToUpdate(AcadVersion.e201464);
            cbAcad2015x86.Checked = AutocadVersionManager.IsSelectedToUpdate(AcadVersion.e2015);
            cbAcad2015x64.Checked = AutocadVersionManager.IsSelectedToUpdate(AcadVersion.e201564);
            cbAcad2016x86.Checked = AutocadVersionManager.IsSelectedToUpdate(AcadVersion.e2016);
            cbAcad2016x64.Checked = AutocadVersionManager.IsSelectedToUpdate(AcadVersion.e201664);
            cbAcad2017x86.Checked = AutocadVersionManager.IsSelectedToUpdate(AcadVersion.e2017);
            cbAcad2017x64.Checked = AutocadVersionManager.IsSelectedToUpdate(AcadVersion.e201764);
            cbAcad2018x64.Checked = AutocadVersionManager.IsSelectedToUpdate(AcadVersion.e201864);
            cbAcad2019x64.Checked = AutocadVersionManager.IsSelectedToUpdate(AcadVersion.e201964);
            cbAcad2020x64.Checked = AutocadVersionManager.IsSelectedToUpdate(AcadVersion.e202064);
            cbAcad2021x64.Checked = AutocadVersionManager.IsSelectedToUpdate(AcadVersion.e202164);
        }

        private void ConfigureAcadVersions()
        {
            EnableInstalledAcadVersions();
            CheckSelectedToUpdateAcadVersions();
        }

        /// <summary>
        /// Pushes every checkbox state, enabled or not, including while the group box is disabled
        /// by the download-all option.
        /// </summary>
        private void SetAcadVersionsToUpdate()
        {
            AutocadVersionManager.SetAcadVersionUpdateOption(AcadVersion.e2000, cbAcad2000.Checked);
            AutocadVersionManager.SetAcadVersionUpdateOption(AcadVersion.e2004, cbAcad2004.Checked);
            AutocadVersionManager.SetAcadVersionUpdateOption(AcadVersion.e2005, cbAcad2005.Checked);
            AutocadVersionManager.SetAcadVersionUpdateOption(AcadVersion.e2006, cbAcad2006.Checked);
            AutocadVersionManager.SetAcadVersionUpdateOption(AcadVersion.e2007, cbAcad2007.Checked);
            AutocadVersionManager.SetAcadVersionUpdateOption(AcadVersion.e2008, cbAcad2008.Checked);
            AutocadVersionManager.SetAcadVersionUpdateOption(AcadVersion.e2009, cbAcad2009x86.Checked);
            AutocadVersionManager.SetAcadVersionUpdateOption(AcadVersion.e200964, cbAcad2009x64.Checked);
            AutocadVersionManager.SetAcadVersionUpdateOption(AcadVersion.e2010, cbAcad2010x86.Checked);
            AutocadVersionManager.SetAcadVersionUpdateOption(AcadVersion.e201064, cbAcad2010x64.Checked);
            AutocadVersionManager.SetAcadVersionUpdateOption(AcadVersion.e2011, cbAcad2011x86.Checked);
            AutocadVersionManager.SetAcadVersionUpdateOption(AcadVersion.e201164, cbAcad2011x64.Checked);
            AutocadVersionManager.SetAcadVersionUpdateOption(AcadVersion.e2012, cbAcad2012x86.Checked);
            AutocadVersionManager.SetAcadVersionUpdateOption(AcadVersion.e201264, cbAcad2012x64.Checked);
            AutocadVersionManager.SetAcadVersionUpdateOption(AcadVersion.e2013, cbAcad2013x86.Checked);
            AutocadVersionManager.SetAcadVersionUpdateOption(AcadVersion.e201364, cbAcad2013x64.Checked);
            AutocadVersionManager.SetAcadVersionUpdateOption(AcadVersion.e2014, cbAcad2014x86.Checked);
            AutocadVersionManager.SetAcadVersionUpdateOption(AcadVersion.e201464, cbAcad2014x64.Checked);
            AutocadVersionManager.SetAcadVersionUpdateOption(AcadVersion.e2015, cbAcad2015x86.Checked);
            AutocadVersionManager.SetAcadVersionUpdateOption(AcadVersion.e201564, cbAcad2015x64.Checked);
            AutocadVersionManager.SetAcadVersionUpdateOption(AcadVersion.e2016, cbAcad2016x86.Checked);
            AutocadVersionManager.SetAcadVersionUpdateOption(AcadVersion.e201664, cbAcad2016x64.Checked);
            AutocadVersionManager.SetAcadVersionUpdateOption(AcadVersion.e2017, cbAcad2017x86.Checked);
            AutocadVersionManager.SetAcadVersionUpdateOption(AcadVersion.e201764, cbAcad2017x64.Checked);
            AutocadVersionManager.SetAcadVersionUpdateOption(AcadVersion.e201864, cbAcad2018x64.Checked);
            AutocadVersionManager.SetAcadVersionUpdateOption(AcadVersion.e201964, cbAcad2019x64.Checked);
            AutocadVersionManager.SetAcadVersionUpdateOption(AcadVersion.e202064, cbAcad2020x64.Checked);
            AutocadVersionManager.SetAcadVersionUpdateOption(AcadVersion.e202164, cbAcad2021x64.Checked);
        }

		/// <summary>
		/// Falls back to updated files only if neither button is checked.
		/// </summary>
		private ListToDownload GetListToDownload()
		{
			ListToDownload eListToDownload = ListToDownload.kUpdateModules;
			if(rbAllModules.Checked)
			{
				eListToDownload = ListToDownload.kAllModules;
			}
			else if(rbUpdateModules.Checked)
			{
				eListToDownload = ListToDownload.kUpdateModules;
			}
			return eListToDownload;
		}

		/// <summary>
		/// Falls back to deleting folders before install if neither button is checked.
		/// </summary>
		private InstallMode GetInstallMode()
		{
			InstallMode eInstallMode = InstallMode.DeleteFolders;
			if(rbuOverwriteFoldersWhenInstall.Checked)
			{
				eInstallMode = InstallMode.OverwriteFolders;
			}
			else if(rbuDelFoldersBeforeInstall.Checked)
			{
				eInstallMode = InstallMode.DeleteFolders;
			}
			return eInstallMode;
		}

		/// <summary>
		/// Falls back to show always if neither button is checked.
		/// </summary>
		private ProductInfoShowOption GetProductInfoShowOption()
		{
			ProductInfoShowOption eProductInfoShowOption = ProductInfoShowOption.ShowAllways;
			if(rbuShowAllwaysProductInfo.Checked)
			{
				eProductInfoShowOption = ProductInfoShowOption.ShowAllways;
			}
			else if(rbuShowOnlyNewProductInfo.Checked)
			{
				eProductInfoShowOption = ProductInfoShowOption.ShowOnlyNewInfo;
			}
			return eProductInfoShowOption;
		}
		#endregion

		/// <summary>
		/// There is only one rule: when both the customized folder and the specific-folder option
		/// are chosen, the path must be an existing directory. Ask-for mode needs no path. Returns
		/// true with strError empty when nothing failed.
		/// </summary>
		private bool IsDataValid(ref string strError)
		{
			strError = "";
			if(rbuUseCustomizedCompanyFolder.Checked)
			{
				if(rbuUseSpecificCompanyFolder.Checked)
				{
					if(!Directory.Exists(txtSpecificCompanyFolderPath.Text))
					{
						strError += "- Select a Specific Company Folder according to your Setting of Company Folder to Install Company Files\n";
					}
				}
			}

			if(strError.Trim().Length > 0)
			{
				// Each message ends with \n, and dropping the last character removes only the
				// final one. For example, "- A\n- B\n" becomes "- A\n- B" before the heading is
				// prepended.
				strError = strError.Substring(0, strError.Length - 1);
				strError = "Please review the next Information:\n\n" + strError;
			}

			if(strError.Trim().Length > 0)
			{
				return false;
			}
			return true;
		}

		private bool SaveSettings()
		{
            string strError = "";
            // Validation runs before anything is written, so a refused OK leaves every setting and
            // the version options untouched.
            if (!IsDataValid(ref strError))
			{
				MessageManager.ShowMessage(Application.ProductName, messageType.Error, strError);
				return false;
			}

            SetAcadVersionsToUpdate();

            // Called once after all versions are set, so the save sees the complete selection.
            AutocadVersionManager.SaveAcadVersionsUpdateOption();

            TalneNexSettings.Instance.DownloadAllFiles = chkDownloadAllFiles.Checked;
            TalneNexSettings.Instance.AllowToCheckSpecificZipFileTypes = cbAllowToCheckSpecificZipFileTypes.Checked;

            TalneNexSettings.Instance.IsUpdaterAdministrator = cbAdmin.Checked;
            TalneNexSettings.Instance.CustomerPassword = m_ebPassword.Text;

            TalneNexSettings.Instance.ListToDownloadAssociated = GetListToDownload();
            TalneNexSettings.Instance.InstallModeAssociated = GetInstallMode();

            TalneNexSettings.Instance.ProductInfoShowOptionAssociated = GetProductInfoShowOption();

            TalneNexSettings.Instance.UseCustomizedCompanyFolder = rbuUseCustomizedCompanyFolder.Checked;
            // The path is kept only if the directory exists, whichever company folder option is
            // active. Otherwise it is cleared.
            if(Directory.Exists(txtSpecificCompanyFolderPath.Text))
            {
                TalneNexSettings.Instance.SpecificCompanyFolderPath = txtSpecificCompanyFolderPath.Text;
            }
            else
            {
                TalneNexSettings.Instance.SpecificCompanyFolderPath = "";
            }
            TalneNexSettings.Instance.AskForCompanyFolder = rbuAskForCompanyFolder.Checked;
            return true;
        }

		#region event handling

		private void bnOK_Click(object sender, System.EventArgs e)
        {
            // The error has already been shown, and returning keeps the dialog open with the
            // user's edits.
            if (!SaveSettings())
            {
                return;
            }

            this.DialogResult = DialogResult.OK;
			Close();
		}

		private void btnProxySettings_Click(object sender, EventArgs e)
		{
			// Proxy settings are handled entirely by FrmProxy, and its dialog result is not used
			// here.
			FrmProxy frmProxy = new FrmProxy();
			frmProxy.ShowDialog();
		}


		private void m_bnViewFP_Click(object sender, System.EventArgs e)
		{
			// This is null when the caller passed no fingerprint file, and the user gets a warning
			// instead of the viewer.
			if(m_fiFP == null) 
			{
				string sMsg = Translator.TM("|talneNex does not have a fingerprint*.bmp file.|");
				MessageManager.ShowMessage(Application.ProductName, messageType.Warning, sMsg);
				return;
			}

			string strError = "";
			if(!Utilities.DisplayFingerprintInFPViewer(m_fiFP.FullName, ref strError))
			{
				MessageManager.ShowMessage(Application.ProductName, messageType.Error, strError);
			}
		}


		/// <summary>
		/// Exactly one of the two folder groups is enabled at a time.
		/// </summary>
		private void ConfigureCompanyFolderToInstall(bool bUseCustomCompanyFolder)
		{
			if(!bUseCustomCompanyFolder)
			{
				grbLastCompnayFolder.Enabled = true;
				grbCustomCompanyFolder.Enabled = false;
				return;
			}
			grbLastCompnayFolder.Enabled = false;
			grbCustomCompanyFolder.Enabled = true;
		}

		private void rbuUseLastCompanyFolder_CheckedChanged(object sender, EventArgs e)
		{
			ConfigureCompanyFolderToInstall(false);
		}

		private void rbuUseCustomizedCompanyFolder_CheckedChanged(object sender, EventArgs e)
		{
			ConfigureCompanyFolderToInstall(true);
		}


		/// <summary>
		/// The path box is disabled in the designer, so this button is the only way to set a
		/// specific folder. It is disabled in ask-for mode.
		/// </summary>
		private void ConfigureCustomizedCompanyFolderToInstall(bool bAskForCompanyFolder)
		{
			if(!bAskForCompanyFolder)
			{
				btnGetSpecificCompanyFolderPath.Enabled = true;
				return;
			}
			btnGetSpecificCompanyFolderPath.Enabled = false;
		}

		private void rbuUseSpecificCompanyFolder_CheckedChanged(object sender, EventArgs e)
		{
			ConfigureCustomizedCompanyFolderToInstall(false);
		}

		private void rbuAskForCompanyFolder_CheckedChanged(object sender, EventArgs e)
		{
			ConfigureCustomizedCompanyFolderToInstall(true);
		}


		private void GetCompanyDirectoryPathFromFBDialog()
		{
			// A path that doesn't exist, including an empty or null one, leaves the current text
			// as it was.
			string strPath = TalneNexSettings.Instance.GetCompanyDirectoryPathFromFBDialog();
			if(!Directory.Exists(strPath))
			{
				return;
			}
			txtSpecificCompanyFolderPath.Text = strPath;
		}

		private void btnGetSpecificCompanyFolderPath_Click(object sender, EventArgs e)
		{
			GetCompanyDirectoryPathFromFBDialog();
		}

		private void chkDownloadAllFiles_CheckedChanged(object sender, EventArgs e)
		{
			// The version checkboxes keep their values while the group is disabled, and those
			// values are still saved.
			gbAutoCADVersion.Enabled = !chkDownloadAllFiles.Checked;
		}

		#endregion
	}
}
