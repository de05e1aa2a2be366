namespace valriTix
{
    partial class FrmProcess
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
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
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmProcess));
            pbProcess = new System.Windows.Forms.ProgressBar();
            rtbNotifier = new System.Windows.Forms.RichTextBox();
            lblProgressInfo = new System.Windows.Forms.Label();
            tmrProcess = new System.Windows.Forms.Timer(components);
            btnCancel = new System.Windows.Forms.Button();
            SuspendLayout();
            // 
            // pbProcess
            // 
            pbProcess.Location = new System.Drawing.Point(12, 12);
            pbProcess.Name = "pbProcess";
            pbProcess.Size = new System.Drawing.Size(550, 23);
            pbProcess.TabIndex = 0;
            // 
            // rtbNotifier
            // 
            rtbNotifier.Location = new System.Drawing.Point(12, 69);
            rtbNotifier.Name = "rtbNotifier";
            rtbNotifier.ReadOnly = true;
            rtbNotifier.Size = new System.Drawing.Size(550, 77);
            rtbNotifier.TabIndex = 1;
            rtbNotifier.Text = "";
            // 
            // lblProgressInfo
            // 
            lblProgressInfo.AutoSize = true;
            lblProgressInfo.Location = new System.Drawing.Point(12, 38);
            lblProgressInfo.Name = "lblProgressInfo";
            lblProgressInfo.Size = new System.Drawing.Size(0, 13);
            lblProgressInfo.TabIndex = 2;
            // 
            // tmrProcess
            // 
            tmrProcess.Tick += tmrProcess_Tick;
            // 
            // btnCancel
            // 
            btnCancel.Enabled = false;
            btnCancel.Location = new System.Drawing.Point(223, 156);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(127, 23);
            btnCancel.TabIndex = 3;
            btnCancel.Text = "|Cancel|";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += btnCancel_Click;
            // 
            // FrmProcess
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(578, 189);
            Controls.Add(btnCancel);
            Controls.Add(lblProgressInfo);
            Controls.Add(rtbNotifier);
            Controls.Add(pbProcess);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FrmProcess";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "|Installing Updates for galvatec products|";
            FormClosing += FrmProcess_FormClosing;
            Load += FrmProcess_Load;
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private System.Windows.Forms.ProgressBar pbProcess;
        private System.Windows.Forms.RichTextBox rtbNotifier;
        private System.Windows.Forms.Label lblProgressInfo;
        private System.Windows.Forms.Timer tmrProcess;
        private System.Windows.Forms.Button btnCancel;

    }
}
