/*
 * Shows a fingerprint file's data in a property grid, loaded from a path that comes from a host
 * setting FileName or from a file or text dropped on the control. The setter stores the path in
 * the read-only text box and reloads. Reloading clears the grid, asks the shared singleton wrapper
 * to initialize from that path, and on success shows the returned data and its path. On failure
 * the text box shows an error message instead. Drag-enter offers a link only for names ending in
 * .BMP.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;
using lordaLio.galvatecFPWrapper;

namespace lordaLio.galvatecFPControl
{
    public class FPViewerControl : UserControl
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TextBox eFileName;
        private System.Windows.Forms.PropertyGrid propertyGrid;

        public FPViewerControl()
        {
            InitializeComponent();
        }
        public string FileName
        {
            set
            {
                eFileName.Text = value;
                // Each set reloads, even when the path is unchanged.
                UpdateContolToNewData();
            }
            get { return eFileName.Text; }
        }
        #region overwrittenmethods

        private void UpdateContolToNewData()
        {
            // Any exception from the wrapper is swallowed here, so the grid stays cleared and the
            // text box keeps its last text.
            try
            {
                UpdatePropertyGridToNewData();
            }
            catch (Exception)
            { }
        }
        private void IntializeControls()
        {
            propertyGrid.SelectedObject = null;
        }
        private void UpdatePropertyGridToNewData()
        {
            IntializeControls();
            string strFileName = eFileName.Text;
            // Setting FileName to "" just empties the grid.
            if (strFileName.Length == 0) return;
            if(!FPSingletonWrapper.TheOnly.Initialize(strFileName,"<FINGERPRINT_KEY>", false, true))
            {
                eFileName.Text = String.Format("File {0} is not a valid FingerPrint", strFileName);
                return;
            }
            FingerPrintData oData = FPSingletonWrapper.TheOnly.GetData();
            propertyGrid.SelectedObject = oData;
            // The text box shows the path the data reports, which may differ from the one given.
            eFileName.Text = oData.FingerPrintFilePath;
        }
        private DragDropEffects isValidDragData(string strFile)
        {
            string strExt= ".BMP";
            // The name must be longer than 5 characters, so "a.bmp" (5) is refused while "ab.bmp"
            // passes; the suffix match ignores case.
            if ((strFile.Length > strExt.Length + 1) &&
                String.Compare(strFile.Substring(strFile.Length - strExt.Length, strExt.Length), strExt, true) == 0)
                return DragDropEffects.Link;
            return DragDropEffects.None;
        }
        private string getStringFromObject(object obj1)
        {
            string strFile = "";
            // Only the first of several dropped files is used; any other payload yields "".
            if (obj1 is string[])
            {
                string[] strFiles = obj1 as string[];
                if (strFiles.Length > 0)
                    strFile = strFiles[0];
            }
            return strFile;
        }
        private void OnDragEnterReceivedFingerPrint(object sender, DragEventArgs e)
        {
            string strFile = "";
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                object obj1 = e.Data.GetData(DataFormats.FileDrop);
                strFile = getStringFromObject(obj1);
            }
            else if (e.Data.GetDataPresent(DataFormats.Text))
            {
                strFile = (String)e.Data.GetData(DataFormats.Text);
            }
            e.Effect = isValidDragData(strFile);
        }
        private void OnDragDropReceivedFingerPrint(object sender, DragEventArgs e)
        {
            string strFile = "";
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                object obj1 = e.Data.GetData(DataFormats.FileDrop);
                strFile = getStringFromObject(obj1);
            }
            else if (e.Data.GetDataPresent(DataFormats.Text))
            {
                strFile = (String)e.Data.GetData(DataFormats.Text);
            }
            // Unlike DragEnter, this handler checks no extension before loading.
            FileName = strFile;
        }
        /// Clean up any resources being used.
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        private void InitializeComponent()
        {
            this.eFileName = new System.Windows.Forms.TextBox();
            this.propertyGrid = new System.Windows.Forms.PropertyGrid();
            this.SuspendLayout();
            // 
            // eFileName
            // 
            this.eFileName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.eFileName.Location = new System.Drawing.Point(0, 727);
            this.eFileName.Name = "eFileName";
            this.eFileName.ReadOnly = true;
            this.eFileName.Size = new System.Drawing.Size(323, 20);
            this.eFileName.TabIndex = 4;
            // 
            // propertyGrid
            // 
            this.propertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGrid.Location = new System.Drawing.Point(0, 0);
            this.propertyGrid.Name = "propertyGrid";
            this.propertyGrid.Size = new System.Drawing.Size(323, 747);
            this.propertyGrid.TabIndex = 5;
            // 
            // FPViewerControl
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.eFileName);
            this.Controls.Add(this.propertyGrid);
            this.Name = "FPViewerControl";
            this.Size = new System.Drawing.Size(323, 747);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.OnDragDropReceivedFingerPrint);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.OnDragEnterReceivedFingerPrint);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
