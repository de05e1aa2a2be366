namespace talneNex
{
    partial class DlgMain
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgMain));
            this.m_bnOptions = new System.Windows.Forms.Button();
            this.m_ctrlMsg = new System.Windows.Forms.Label();
            this.m_bnAbortDownload = new System.Windows.Forms.Button();
            this.m_bnDownload = new System.Windows.Forms.Button();
            this.m_grbGalvatecComponents = new System.Windows.Forms.GroupBox();
            this.m_lbLocalServerToUploadMsg = new System.Windows.Forms.Label();
            this.m_lbLocalServerToUploadPath = new System.Windows.Forms.Label();
            this.m_bnBackVersion = new System.Windows.Forms.Button();
            this.m_lbComponents = new System.Windows.Forms.Label();
            this.m_ctrlLvZipDownload = new System.Windows.Forms.ListView();
            this.m_bnUploadLocalServer = new System.Windows.Forms.Button();
            this.m_grbDownloadInformation = new System.Windows.Forms.GroupBox();
            this.m_grbZipFileTypesToUpdate = new System.Windows.Forms.GroupBox();
            this.m_clbZipFileTypes = new System.Windows.Forms.CheckedListBox();
            this.m_rbUpdateSpecificZipFileTypes = new System.Windows.Forms.RadioButton();
            this.m_rbUpdateAllZipFileTypes = new System.Windows.Forms.RadioButton();
            this.m_lbDownloadLocation = new System.Windows.Forms.Label();
            this.m_cbDownloadLocation = new System.Windows.Forms.ComboBox();
            this.m_lbVersionToUpdate = new System.Windows.Forms.Label();
            this.m_cbVersionToUpdate = new System.Windows.Forms.ComboBox();
            this.m_cbProduct = new System.Windows.Forms.ComboBox();
            this.m_lbProductPath = new System.Windows.Forms.Label();
            this.m_lbLocalServerToDownloadMsg = new System.Windows.Forms.Label();
            this.m_bnLocalServerPath = new System.Windows.Forms.Button();
            this.m_lbLocalServerToDownloadPath = new System.Windows.Forms.Label();
            this.m_lbUpdateProducts = new System.Windows.Forms.Label();
            this.m_rbLocalServer = new System.Windows.Forms.RadioButton();
            this.m_rbGalvatecWebSite = new System.Windows.Forms.RadioButton();
            this.m_lbProductVersion = new System.Windows.Forms.Label();
            this.m_lbProductVersionMsg = new System.Windows.Forms.Label();
            this.m_lbProductPathMsg = new System.Windows.Forms.Label();
            this.m_lbProduct = new System.Windows.Forms.Label();
            this.m_bnLoadProVer = new System.Windows.Forms.Button();
            this.m_bnClose = new System.Windows.Forms.Button();
            this.m_lblTimeToDownAllFiles = new System.Windows.Forms.Label();
            this.m_bnHelp = new System.Windows.Forms.Button();
            this.m_ttMessage = new System.Windows.Forms.ToolTip(this.components);
            this.pctTalneNexName = new System.Windows.Forms.PictureBox();
            this.m_bnViewDetails = new System.Windows.Forms.Button();
            this.m_hpbProcess = new gartaNix.galvatecProgressBar();
            this.pctTalneNexLogo = new System.Windows.Forms.PictureBox();
            this.pctTalneNexTitleBackground = new System.Windows.Forms.PictureBox();
            this.m_grbGalvatecComponents.SuspendLayout();
            this.m_grbDownloadInformation.SuspendLayout();
            this.m_grbZipFileTypesToUpdate.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pctTalneNexName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pctTalneNexLogo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pctTalneNexTitleBackground)).BeginInit();
            this.SuspendLayout();
            // 
            // m_bnOptions
            // 
            this.m_bnOptions.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.m_bnOptions.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.m_bnOptions.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_bnOptions.ForeColor = System.Drawing.Color.Black;
            this.m_bnOptions.Location = new System.Drawing.Point(457, 681);
            this.m_bnOptions.Name = "m_bnOptions";
            this.m_bnOptions.Size = new System.Drawing.Size(174, 23);
            this.m_bnOptions.TabIndex = 7;
            this.m_bnOptions.Text = "|Options|";
            this.m_bnOptions.Click += new System.EventHandler(this.OnbnOptions);
            // 
            // m_ctrlMsg
            // 
            this.m_ctrlMsg.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_ctrlMsg.BackColor = System.Drawing.Color.Transparent;
            this.m_ctrlMsg.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_ctrlMsg.ForeColor = System.Drawing.Color.Black;
            this.m_ctrlMsg.Location = new System.Drawing.Point(8, 611);
            this.m_ctrlMsg.Name = "m_ctrlMsg";
            this.m_ctrlMsg.Size = new System.Drawing.Size(1073, 23);
            this.m_ctrlMsg.TabIndex = 2;
            // 
            // m_bnAbortDownload
            // 
            this.m_bnAbortDownload.AccessibleDescription = "";
            this.m_bnAbortDownload.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.m_bnAbortDownload.Enabled = false;
            this.m_bnAbortDownload.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.m_bnAbortDownload.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_bnAbortDownload.ForeColor = System.Drawing.Color.Black;
            this.m_bnAbortDownload.Location = new System.Drawing.Point(450, 277);
            this.m_bnAbortDownload.Name = "m_bnAbortDownload";
            this.m_bnAbortDownload.Size = new System.Drawing.Size(174, 23);
            this.m_bnAbortDownload.TabIndex = 19;
            this.m_bnAbortDownload.Text = "|Abort|";
            this.m_bnAbortDownload.Click += new System.EventHandler(this.OnBnAbortDownload);
            // 
            // m_bnDownload
            // 
            this.m_bnDownload.AccessibleDescription = "";
            this.m_bnDownload.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_bnDownload.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.m_bnDownload.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_bnDownload.ForeColor = System.Drawing.Color.Black;
            this.m_bnDownload.Location = new System.Drawing.Point(10, 277);
            this.m_bnDownload.Name = "m_bnDownload";
            this.m_bnDownload.Size = new System.Drawing.Size(176, 23);
            this.m_bnDownload.TabIndex = 18;
            this.m_bnDownload.Text = "|Update|";
            this.m_bnDownload.Click += new System.EventHandler(this.OnBnDownloadClick);
            // 
            // m_grbGalvatecComponents
            // 
            this.m_grbGalvatecComponents.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_grbGalvatecComponents.Controls.Add(this.m_lbLocalServerToUploadMsg);
            this.m_grbGalvatecComponents.Controls.Add(this.m_lbLocalServerToUploadPath);
            this.m_grbGalvatecComponents.Controls.Add(this.m_bnBackVersion);
            this.m_grbGalvatecComponents.Controls.Add(this.m_lbComponents);
            this.m_grbGalvatecComponents.Controls.Add(this.m_ctrlLvZipDownload);
            this.m_grbGalvatecComponents.Controls.Add(this.m_bnDownload);
            this.m_grbGalvatecComponents.Controls.Add(this.m_bnAbortDownload);
            this.m_grbGalvatecComponents.Controls.Add(this.m_bnUploadLocalServer);
            this.m_grbGalvatecComponents.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_grbGalvatecComponents.ForeColor = System.Drawing.Color.Teal;
            this.m_grbGalvatecComponents.Location = new System.Drawing.Point(8, 270);
            this.m_grbGalvatecComponents.Name = "m_grbGalvatecComponents";
            this.m_grbGalvatecComponents.Size = new System.Drawing.Size(1073, 329);
            this.m_grbGalvatecComponents.TabIndex = 1;
            this.m_grbGalvatecComponents.TabStop = false;
            // 
            // m_lbLocalServerToUploadMsg
            // 
            this.m_lbLocalServerToUploadMsg.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_lbLocalServerToUploadMsg.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lbLocalServerToUploadMsg.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(55)))), ((int)(((byte)(255)))));
            this.m_lbLocalServerToUploadMsg.Location = new System.Drawing.Point(190, 305);
            this.m_lbLocalServerToUploadMsg.Name = "m_lbLocalServerToUploadMsg";
            this.m_lbLocalServerToUploadMsg.Size = new System.Drawing.Size(52, 18);
            this.m_lbLocalServerToUploadMsg.TabIndex = 22;
            this.m_lbLocalServerToUploadMsg.Text = "|Path:|";
            this.m_lbLocalServerToUploadMsg.Visible = false;
            // 
            // m_lbLocalServerToUploadPath
            // 
            this.m_lbLocalServerToUploadPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_lbLocalServerToUploadPath.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lbLocalServerToUploadPath.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(55)))), ((int)(((byte)(255)))));
            this.m_lbLocalServerToUploadPath.Location = new System.Drawing.Point(248, 305);
            this.m_lbLocalServerToUploadPath.Name = "m_lbLocalServerToUploadPath";
            this.m_lbLocalServerToUploadPath.Size = new System.Drawing.Size(817, 18);
            this.m_lbLocalServerToUploadPath.TabIndex = 23;
            this.m_lbLocalServerToUploadPath.Text = "||";
            this.m_lbLocalServerToUploadPath.Visible = false;
            // 
            // m_bnBackVersion
            // 
            this.m_bnBackVersion.AccessibleDescription = "";
            this.m_bnBackVersion.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_bnBackVersion.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.m_bnBackVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_bnBackVersion.ForeColor = System.Drawing.Color.Black;
            this.m_bnBackVersion.Location = new System.Drawing.Point(895, 277);
            this.m_bnBackVersion.Name = "m_bnBackVersion";
            this.m_bnBackVersion.Size = new System.Drawing.Size(170, 23);
            this.m_bnBackVersion.TabIndex = 20;
            this.m_bnBackVersion.Text = "|Restore Previous Version|";
            this.m_bnBackVersion.Click += new System.EventHandler(this.m_bnBackVersion_Click);
            // 
            // m_lbComponents
            // 
            this.m_lbComponents.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_lbComponents.BackColor = System.Drawing.Color.Transparent;
            this.m_lbComponents.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lbComponents.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(55)))), ((int)(((byte)(255)))));
            this.m_lbComponents.Location = new System.Drawing.Point(10, 12);
            this.m_lbComponents.Name = "m_lbComponents";
            this.m_lbComponents.Size = new System.Drawing.Size(1055, 16);
            this.m_lbComponents.TabIndex = 16;
            this.m_lbComponents.Text = "|Components that need to be updated|";
            // 
            // m_ctrlLvZipDownload
            // 
            this.m_ctrlLvZipDownload.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_ctrlLvZipDownload.BackColor = System.Drawing.Color.White;
            this.m_ctrlLvZipDownload.CheckBoxes = true;
            this.m_ctrlLvZipDownload.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.m_ctrlLvZipDownload.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_ctrlLvZipDownload.ForeColor = System.Drawing.Color.Black;
            this.m_ctrlLvZipDownload.FullRowSelect = true;
            this.m_ctrlLvZipDownload.GridLines = true;
            this.m_ctrlLvZipDownload.HideSelection = false;
            this.m_ctrlLvZipDownload.HoverSelection = true;
            this.m_ctrlLvZipDownload.Location = new System.Drawing.Point(10, 30);
            this.m_ctrlLvZipDownload.Name = "m_ctrlLvZipDownload";
            this.m_ctrlLvZipDownload.Size = new System.Drawing.Size(1055, 242);
            this.m_ctrlLvZipDownload.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.m_ctrlLvZipDownload.TabIndex = 17;
            this.m_ctrlLvZipDownload.UseCompatibleStateImageBehavior = false;
            this.m_ctrlLvZipDownload.View = System.Windows.Forms.View.Details;
            this.m_ctrlLvZipDownload.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.OnColumnClickServerFiles);
            this.m_ctrlLvZipDownload.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.m_ctrlLvZipDownload_ItemCheck);
            // 
            // m_bnUploadLocalServer
            // 
            this.m_bnUploadLocalServer.AccessibleDescription = "";
            this.m_bnUploadLocalServer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_bnUploadLocalServer.Enabled = false;
            this.m_bnUploadLocalServer.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.m_bnUploadLocalServer.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_bnUploadLocalServer.ForeColor = System.Drawing.Color.Black;
            this.m_bnUploadLocalServer.Location = new System.Drawing.Point(10, 301);
            this.m_bnUploadLocalServer.Name = "m_bnUploadLocalServer";
            this.m_bnUploadLocalServer.Size = new System.Drawing.Size(176, 23);
            this.m_bnUploadLocalServer.TabIndex = 21;
            this.m_bnUploadLocalServer.Text = "|Upload to Local Server|";
            this.m_bnUploadLocalServer.Visible = false;
            this.m_bnUploadLocalServer.Click += new System.EventHandler(this.m_bnUploadLocalServer_Click);
            // 
            // m_grbDownloadInformation
            // 
            this.m_grbDownloadInformation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_grbDownloadInformation.Controls.Add(this.m_grbZipFileTypesToUpdate);
            this.m_grbDownloadInformation.Controls.Add(this.m_lbDownloadLocation);
            this.m_grbDownloadInformation.Controls.Add(this.m_cbDownloadLocation);
            this.m_grbDownloadInformation.Controls.Add(this.m_lbVersionToUpdate);
            this.m_grbDownloadInformation.Controls.Add(this.m_cbVersionToUpdate);
            this.m_grbDownloadInformation.Controls.Add(this.m_cbProduct);
            this.m_grbDownloadInformation.Controls.Add(this.m_lbProductPath);
            this.m_grbDownloadInformation.Controls.Add(this.m_lbLocalServerToDownloadMsg);
            this.m_grbDownloadInformation.Controls.Add(this.m_bnLocalServerPath);
            this.m_grbDownloadInformation.Controls.Add(this.m_lbLocalServerToDownloadPath);
            this.m_grbDownloadInformation.Controls.Add(this.m_lbUpdateProducts);
            this.m_grbDownloadInformation.Controls.Add(this.m_rbLocalServer);
            this.m_grbDownloadInformation.Controls.Add(this.m_rbGalvatecWebSite);
            this.m_grbDownloadInformation.Controls.Add(this.m_lbProductVersion);
            this.m_grbDownloadInformation.Controls.Add(this.m_lbProductVersionMsg);
            this.m_grbDownloadInformation.Controls.Add(this.m_lbProductPathMsg);
            this.m_grbDownloadInformation.Controls.Add(this.m_lbProduct);
            this.m_grbDownloadInformation.Controls.Add(this.m_bnLoadProVer);
            this.m_grbDownloadInformation.Location = new System.Drawing.Point(8, 47);
            this.m_grbDownloadInformation.Name = "m_grbDownloadInformation";
            this.m_grbDownloadInformation.Size = new System.Drawing.Size(1073, 217);
            this.m_grbDownloadInformation.TabIndex = 0;
            this.m_grbDownloadInformation.TabStop = false;
            // 
            // m_grbZipFileTypesToUpdate
            // 
            this.m_grbZipFileTypesToUpdate.Controls.Add(this.m_clbZipFileTypes);
            this.m_grbZipFileTypesToUpdate.Controls.Add(this.m_rbUpdateSpecificZipFileTypes);
            this.m_grbZipFileTypesToUpdate.Controls.Add(this.m_rbUpdateAllZipFileTypes);
            this.m_grbZipFileTypesToUpdate.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(55)))), ((int)(((byte)(255)))));
            this.m_grbZipFileTypesToUpdate.Location = new System.Drawing.Point(862, 83);
            this.m_grbZipFileTypesToUpdate.Name = "m_grbZipFileTypesToUpdate";
            this.m_grbZipFileTypesToUpdate.Size = new System.Drawing.Size(203, 122);
            this.m_grbZipFileTypesToUpdate.TabIndex = 17;
            this.m_grbZipFileTypesToUpdate.TabStop = false;
            this.m_grbZipFileTypesToUpdate.Text = "|Zip File Types To Update|";
            this.m_grbZipFileTypesToUpdate.Visible = false;
            // 
            // m_clbZipFileTypes
            // 
            this.m_clbZipFileTypes.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_clbZipFileTypes.Enabled = false;
            this.m_clbZipFileTypes.FormattingEnabled = true;
            this.m_clbZipFileTypes.Location = new System.Drawing.Point(35, 76);
            this.m_clbZipFileTypes.Name = "m_clbZipFileTypes";
            this.m_clbZipFileTypes.Size = new System.Drawing.Size(307, 16);
            this.m_clbZipFileTypes.TabIndex = 2;
            this.m_clbZipFileTypes.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.m_clbZipFileTypes_ItemCheck);
            // 
            // m_rbUpdateSpecificZipFileTypes
            // 
            this.m_rbUpdateSpecificZipFileTypes.AutoSize = true;
            this.m_rbUpdateSpecificZipFileTypes.Enabled = false;
            this.m_rbUpdateSpecificZipFileTypes.ForeColor = System.Drawing.Color.Black;
            this.m_rbUpdateSpecificZipFileTypes.Location = new System.Drawing.Point(16, 48);
            this.m_rbUpdateSpecificZipFileTypes.Name = "m_rbUpdateSpecificZipFileTypes";
            this.m_rbUpdateSpecificZipFileTypes.Size = new System.Drawing.Size(74, 19);
            this.m_rbUpdateSpecificZipFileTypes.TabIndex = 1;
            this.m_rbUpdateSpecificZipFileTypes.Text = "|Specific|";
            this.m_rbUpdateSpecificZipFileTypes.UseVisualStyleBackColor = true;
            this.m_rbUpdateSpecificZipFileTypes.CheckedChanged += new System.EventHandler(this.m_rbUpdateSpecificZipFileTypes_CheckedChanged);
            // 
            // m_rbUpdateAllZipFileTypes
            // 
            this.m_rbUpdateAllZipFileTypes.AutoSize = true;
            this.m_rbUpdateAllZipFileTypes.Checked = true;
            this.m_rbUpdateAllZipFileTypes.ForeColor = System.Drawing.Color.Black;
            this.m_rbUpdateAllZipFileTypes.Location = new System.Drawing.Point(16, 18);
            this.m_rbUpdateAllZipFileTypes.Name = "m_rbUpdateAllZipFileTypes";
            this.m_rbUpdateAllZipFileTypes.Size = new System.Drawing.Size(44, 19);
            this.m_rbUpdateAllZipFileTypes.TabIndex = 0;
            this.m_rbUpdateAllZipFileTypes.TabStop = true;
            this.m_rbUpdateAllZipFileTypes.Text = "|All|";
            this.m_rbUpdateAllZipFileTypes.UseVisualStyleBackColor = true;
            // 
            // m_lbDownloadLocation
            // 
            this.m_lbDownloadLocation.BackColor = System.Drawing.Color.Transparent;
            this.m_lbDownloadLocation.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lbDownloadLocation.ForeColor = System.Drawing.Color.Black;
            this.m_lbDownloadLocation.Location = new System.Drawing.Point(10, 190);
            this.m_lbDownloadLocation.Name = "m_lbDownloadLocation";
            this.m_lbDownloadLocation.Size = new System.Drawing.Size(178, 16);
            this.m_lbDownloadLocation.TabIndex = 15;
            this.m_lbDownloadLocation.Text = "|Select Update From|";
            // 
            // m_cbDownloadLocation
            // 
            this.m_cbDownloadLocation.BackColor = System.Drawing.Color.White;
            this.m_cbDownloadLocation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cbDownloadLocation.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_cbDownloadLocation.ForeColor = System.Drawing.Color.Black;
            this.m_cbDownloadLocation.Location = new System.Drawing.Point(190, 188);
            this.m_cbDownloadLocation.Name = "m_cbDownloadLocation";
            this.m_cbDownloadLocation.Size = new System.Drawing.Size(474, 21);
            this.m_cbDownloadLocation.Sorted = true;
            this.m_cbDownloadLocation.TabIndex = 16;
            this.m_cbDownloadLocation.SelectedIndexChanged += new System.EventHandler(this.m_cbDownloadLocation_SelectedIndexChanged);
            // 
            // m_lbVersionToUpdate
            // 
            this.m_lbVersionToUpdate.BackColor = System.Drawing.Color.Transparent;
            this.m_lbVersionToUpdate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lbVersionToUpdate.ForeColor = System.Drawing.Color.Black;
            this.m_lbVersionToUpdate.Location = new System.Drawing.Point(12, 115);
            this.m_lbVersionToUpdate.Name = "m_lbVersionToUpdate";
            this.m_lbVersionToUpdate.Size = new System.Drawing.Size(176, 16);
            this.m_lbVersionToUpdate.TabIndex = 8;
            this.m_lbVersionToUpdate.Text = "|Select Version To Update|";
            // 
            // m_cbVersionToUpdate
            // 
            this.m_cbVersionToUpdate.BackColor = System.Drawing.Color.White;
            this.m_cbVersionToUpdate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cbVersionToUpdate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_cbVersionToUpdate.ForeColor = System.Drawing.Color.Black;
            this.m_cbVersionToUpdate.Location = new System.Drawing.Point(190, 113);
            this.m_cbVersionToUpdate.Name = "m_cbVersionToUpdate";
            this.m_cbVersionToUpdate.Size = new System.Drawing.Size(276, 23);
            this.m_cbVersionToUpdate.Sorted = true;
            this.m_cbVersionToUpdate.TabIndex = 9;
            this.m_cbVersionToUpdate.SelectedIndexChanged += new System.EventHandler(this.OnVersionToUpdateChanged);
            // 
            // m_cbProduct
            // 
            this.m_cbProduct.BackColor = System.Drawing.Color.White;
            this.m_cbProduct.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cbProduct.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_cbProduct.ForeColor = System.Drawing.Color.Black;
            this.m_cbProduct.Location = new System.Drawing.Point(190, 85);
            this.m_cbProduct.Name = "m_cbProduct";
            this.m_cbProduct.Size = new System.Drawing.Size(276, 23);
            this.m_cbProduct.Sorted = true;
            this.m_cbProduct.TabIndex = 7;
            this.m_cbProduct.SelectedIndexChanged += new System.EventHandler(this.m_cbProduct_SelectedIndexChanged);
            // 
            // m_lbProductPath
            // 
            this.m_lbProductPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_lbProductPath.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lbProductPath.ForeColor = System.Drawing.Color.Black;
            this.m_lbProductPath.Location = new System.Drawing.Point(190, 141);
            this.m_lbProductPath.Name = "m_lbProductPath";
            this.m_lbProductPath.Size = new System.Drawing.Size(665, 16);
            this.m_lbProductPath.TabIndex = 12;
            // 
            // m_lbLocalServerToDownloadMsg
            // 
            this.m_lbLocalServerToDownloadMsg.AutoSize = true;
            this.m_lbLocalServerToDownloadMsg.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(55)))), ((int)(((byte)(255)))));
            this.m_lbLocalServerToDownloadMsg.Location = new System.Drawing.Point(419, 54);
            this.m_lbLocalServerToDownloadMsg.Name = "m_lbLocalServerToDownloadMsg";
            this.m_lbLocalServerToDownloadMsg.Size = new System.Drawing.Size(41, 15);
            this.m_lbLocalServerToDownloadMsg.TabIndex = 4;
            this.m_lbLocalServerToDownloadMsg.Text = "|Path:|";
            // 
            // m_bnLocalServerPath
            // 
            this.m_bnLocalServerPath.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.m_bnLocalServerPath.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_bnLocalServerPath.Location = new System.Drawing.Point(363, 54);
            this.m_bnLocalServerPath.Name = "m_bnLocalServerPath";
            this.m_bnLocalServerPath.Size = new System.Drawing.Size(28, 18);
            this.m_bnLocalServerPath.TabIndex = 3;
            this.m_bnLocalServerPath.Text = "...";
            this.m_bnLocalServerPath.Click += new System.EventHandler(this.m_bnLocalServerPath_Click);
            // 
            // m_lbLocalServerToDownloadPath
            // 
            this.m_lbLocalServerToDownloadPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_lbLocalServerToDownloadPath.AutoSize = true;
            this.m_lbLocalServerToDownloadPath.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(55)))), ((int)(((byte)(255)))));
            this.m_lbLocalServerToDownloadPath.Location = new System.Drawing.Point(490, 54);
            this.m_lbLocalServerToDownloadPath.Name = "m_lbLocalServerToDownloadPath";
            this.m_lbLocalServerToDownloadPath.Size = new System.Drawing.Size(13, 15);
            this.m_lbLocalServerToDownloadPath.TabIndex = 5;
            this.m_lbLocalServerToDownloadPath.Text = "||";
            // 
            // m_lbUpdateProducts
            // 
            this.m_lbUpdateProducts.AutoSize = true;
            this.m_lbUpdateProducts.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(55)))), ((int)(((byte)(255)))));
            this.m_lbUpdateProducts.Location = new System.Drawing.Point(12, 20);
            this.m_lbUpdateProducts.Name = "m_lbUpdateProducts";
            this.m_lbUpdateProducts.Size = new System.Drawing.Size(134, 15);
            this.m_lbUpdateProducts.TabIndex = 0;
            this.m_lbUpdateProducts.Text = "|Update products from:|";
            // 
            // m_rbLocalServer
            // 
            this.m_rbLocalServer.ForeColor = System.Drawing.Color.Black;
            this.m_rbLocalServer.Location = new System.Drawing.Point(190, 50);
            this.m_rbLocalServer.Name = "m_rbLocalServer";
            this.m_rbLocalServer.Size = new System.Drawing.Size(140, 28);
            this.m_rbLocalServer.TabIndex = 2;
            this.m_rbLocalServer.Text = "|Local Server|";
            this.m_rbLocalServer.CheckedChanged += new System.EventHandler(this.m_rbLocalServer_CheckedChanged);
            // 
            // m_rbGalvatecWebSite
            // 
            this.m_rbGalvatecWebSite.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_rbGalvatecWebSite.ForeColor = System.Drawing.Color.Black;
            this.m_rbGalvatecWebSite.Location = new System.Drawing.Point(190, 14);
            this.m_rbGalvatecWebSite.Name = "m_rbGalvatecWebSite";
            this.m_rbGalvatecWebSite.Size = new System.Drawing.Size(140, 28);
            this.m_rbGalvatecWebSite.TabIndex = 1;
            this.m_rbGalvatecWebSite.Text = "|galvatec Web Site|";
            this.m_rbGalvatecWebSite.CheckedChanged += new System.EventHandler(this.m_rbGalvatecWebSite_CheckedChanged);
            // 
            // m_lbProductVersion
            // 
            this.m_lbProductVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lbProductVersion.ForeColor = System.Drawing.Color.Black;
            this.m_lbProductVersion.Location = new System.Drawing.Point(190, 165);
            this.m_lbProductVersion.Name = "m_lbProductVersion";
            this.m_lbProductVersion.Size = new System.Drawing.Size(276, 16);
            this.m_lbProductVersion.TabIndex = 14;
            // 
            // m_lbProductVersionMsg
            // 
            this.m_lbProductVersionMsg.AutoSize = true;
            this.m_lbProductVersionMsg.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lbProductVersionMsg.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(55)))), ((int)(((byte)(255)))));
            this.m_lbProductVersionMsg.Location = new System.Drawing.Point(36, 165);
            this.m_lbProductVersionMsg.Name = "m_lbProductVersionMsg";
            this.m_lbProductVersionMsg.Size = new System.Drawing.Size(90, 15);
            this.m_lbProductVersionMsg.TabIndex = 13;
            this.m_lbProductVersionMsg.Text = "|Local Version:|";
            // 
            // m_lbProductPathMsg
            // 
            this.m_lbProductPathMsg.AutoSize = true;
            this.m_lbProductPathMsg.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lbProductPathMsg.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(55)))), ((int)(((byte)(255)))));
            this.m_lbProductPathMsg.Location = new System.Drawing.Point(36, 141);
            this.m_lbProductPathMsg.Name = "m_lbProductPathMsg";
            this.m_lbProductPathMsg.Size = new System.Drawing.Size(74, 15);
            this.m_lbProductPathMsg.TabIndex = 11;
            this.m_lbProductPathMsg.Text = "|Local Path:|";
            // 
            // m_lbProduct
            // 
            this.m_lbProduct.BackColor = System.Drawing.Color.Transparent;
            this.m_lbProduct.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lbProduct.ForeColor = System.Drawing.Color.Black;
            this.m_lbProduct.Location = new System.Drawing.Point(12, 86);
            this.m_lbProduct.Name = "m_lbProduct";
            this.m_lbProduct.Size = new System.Drawing.Size(176, 16);
            this.m_lbProduct.TabIndex = 6;
            this.m_lbProduct.Text = "|Select Product|";
            // 
            // m_bnLoadProVer
            // 
            this.m_bnLoadProVer.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.m_bnLoadProVer.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_bnLoadProVer.ForeColor = System.Drawing.Color.Black;
            this.m_bnLoadProVer.Location = new System.Drawing.Point(488, 112);
            this.m_bnLoadProVer.Name = "m_bnLoadProVer";
            this.m_bnLoadProVer.Size = new System.Drawing.Size(176, 23);
            this.m_bnLoadProVer.TabIndex = 10;
            this.m_bnLoadProVer.Text = "|Load an additional Version|";
            this.m_ttMessage.SetToolTip(this.m_bnLoadProVer, "|This is used to load an additional version of the product|");
            this.m_bnLoadProVer.Click += new System.EventHandler(this.btnLoadProVer_Click);
            // 
            // m_bnClose
            // 
            this.m_bnClose.AccessibleDescription = "";
            this.m_bnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_bnClose.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.m_bnClose.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_bnClose.ForeColor = System.Drawing.Color.Black;
            this.m_bnClose.Location = new System.Drawing.Point(907, 681);
            this.m_bnClose.Name = "m_bnClose";
            this.m_bnClose.Size = new System.Drawing.Size(174, 23);
            this.m_bnClose.TabIndex = 8;
            this.m_bnClose.Text = "|Close|";
            this.m_bnClose.Click += new System.EventHandler(this.m_bnClose_Click);
            // 
            // m_lblTimeToDownAllFiles
            // 
            this.m_lblTimeToDownAllFiles.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_lblTimeToDownAllFiles.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lblTimeToDownAllFiles.ForeColor = System.Drawing.Color.Black;
            this.m_lblTimeToDownAllFiles.Location = new System.Drawing.Point(8, 656);
            this.m_lblTimeToDownAllFiles.Name = "m_lblTimeToDownAllFiles";
            this.m_lblTimeToDownAllFiles.Size = new System.Drawing.Size(875, 23);
            this.m_lblTimeToDownAllFiles.TabIndex = 4;
            // 
            // m_bnHelp
            // 
            this.m_bnHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_bnHelp.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.m_bnHelp.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_bnHelp.ForeColor = System.Drawing.Color.Black;
            this.m_bnHelp.Location = new System.Drawing.Point(8, 681);
            this.m_bnHelp.Name = "m_bnHelp";
            this.m_bnHelp.Size = new System.Drawing.Size(174, 23);
            this.m_bnHelp.TabIndex = 6;
            this.m_bnHelp.Text = "|Help|";
            this.m_bnHelp.Click += new System.EventHandler(this.m_bnHelp_Click);
            // 
            // m_ttMessage
            // 
            this.m_ttMessage.AutoPopDelay = 5000;
            this.m_ttMessage.InitialDelay = 100;
            this.m_ttMessage.ReshowDelay = 100;
            // 
            // pctTalneNexName
            // 
            this.pctTalneNexName.Image = ((System.Drawing.Image)(resources.GetObject("pctTalneNexName.Image")));
            this.pctTalneNexName.InitialImage = null;
            this.pctTalneNexName.Location = new System.Drawing.Point(8, 4);
            this.pctTalneNexName.Name = "pctTalneNexName";
            this.pctTalneNexName.Size = new System.Drawing.Size(215, 44);
            this.pctTalneNexName.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pctTalneNexName.TabIndex = 34;
            this.pctTalneNexName.TabStop = false;
            // 
            // m_bnViewDetails
            // 
            this.m_bnViewDetails.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_bnViewDetails.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.m_bnViewDetails.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_bnViewDetails.ForeColor = System.Drawing.Color.Black;
            this.m_bnViewDetails.Location = new System.Drawing.Point(907, 656);
            this.m_bnViewDetails.Name = "m_bnViewDetails";
            this.m_bnViewDetails.Size = new System.Drawing.Size(174, 23);
            this.m_bnViewDetails.TabIndex = 5;
            this.m_bnViewDetails.Text = "|View Details...|";
            this.m_bnViewDetails.Click += new System.EventHandler(this.m_bnViewDetails_Click);
            // 
            // m_hpbProcess
            // 
            this.m_hpbProcess.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_hpbProcess.AngleToGradient = 90;
            this.m_hpbProcess.BackColor = System.Drawing.Color.WhiteSmoke;
            this.m_hpbProcess.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_hpbProcess.GradientColor1 = System.Drawing.Color.FromArgb(((int)(((byte)(80)))), ((int)(((byte)(210)))), ((int)(((byte)(255)))));
            this.m_hpbProcess.GradientColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(14)))), ((int)(((byte)(73)))), ((int)(((byte)(255)))));
            this.m_hpbProcess.Location = new System.Drawing.Point(8, 637);
            this.m_hpbProcess.MaxValue = 1;
            this.m_hpbProcess.MinValue = 0;
            this.m_hpbProcess.Name = "m_hpbProcess";
            this.m_hpbProcess.PercentageFont = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_hpbProcess.PercentageFontColor = System.Drawing.Color.Silver;
            this.m_hpbProcess.ShowPercentage = false;
            this.m_hpbProcess.Size = new System.Drawing.Size(1073, 13);
            this.m_hpbProcess.Step = 1;
            this.m_hpbProcess.TabIndex = 3;
            this.m_hpbProcess.Value = 0;
            // 
            // pctTalneNexLogo
            // 
            this.pctTalneNexLogo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pctTalneNexLogo.Image = ((System.Drawing.Image)(resources.GetObject("pctTalneNexLogo.Image")));
            this.pctTalneNexLogo.Location = new System.Drawing.Point(785, 4);
            this.pctTalneNexLogo.Name = "pctTalneNexLogo";
            this.pctTalneNexLogo.Size = new System.Drawing.Size(297, 44);
            this.pctTalneNexLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pctTalneNexLogo.TabIndex = 38;
            this.pctTalneNexLogo.TabStop = false;
            // 
            // pctTalneNexTitleBackground
            // 
            this.pctTalneNexTitleBackground.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pctTalneNexTitleBackground.Image = ((System.Drawing.Image)(resources.GetObject("pctTalneNexTitleBackground.Image")));
            this.pctTalneNexTitleBackground.Location = new System.Drawing.Point(219, 4);
            this.pctTalneNexTitleBackground.Name = "pctTalneNexTitleBackground";
            this.pctTalneNexTitleBackground.Size = new System.Drawing.Size(569, 44);
            this.pctTalneNexTitleBackground.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pctTalneNexTitleBackground.TabIndex = 39;
            this.pctTalneNexTitleBackground.TabStop = false;
            // 
            // DlgMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(1089, 711);
            this.Controls.Add(this.pctTalneNexTitleBackground);
            this.Controls.Add(this.pctTalneNexLogo);
            this.Controls.Add(this.m_hpbProcess);
            this.Controls.Add(this.m_bnViewDetails);
            this.Controls.Add(this.pctTalneNexName);
            this.Controls.Add(this.m_bnHelp);
            this.Controls.Add(this.m_lblTimeToDownAllFiles);
            this.Controls.Add(this.m_bnClose);
            this.Controls.Add(this.m_grbGalvatecComponents);
            this.Controls.Add(this.m_ctrlMsg);
            this.Controls.Add(this.m_bnOptions);
            this.Controls.Add(this.m_grbDownloadInformation);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.Green;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Location = new System.Drawing.Point(8, 8);
            this.MinimumSize = new System.Drawing.Size(1105, 750);
            this.Name = "DlgMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "talneNex";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.DlgMain_Closing);
            this.Load += new System.EventHandler(this.DlgMain_Load);
            this.m_grbGalvatecComponents.ResumeLayout(false);
            this.m_grbDownloadInformation.ResumeLayout(false);
            this.m_grbDownloadInformation.PerformLayout();
            this.m_grbZipFileTypesToUpdate.ResumeLayout(false);
            this.m_grbZipFileTypesToUpdate.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pctTalneNexName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pctTalneNexLogo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pctTalneNexTitleBackground)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
