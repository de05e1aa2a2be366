/*
 * A Windows Forms window lets the user choose an IFC file, either by typing its path or through a
 * file dialog, and then convert it. Each change to the path re-evaluates whether the convert
 * button is enabled. Clicking convert builds an IFCtoMap, loads the chosen file and calls RunTest,
 * showing a wait cursor meanwhile.
 */
using System;
using System.Windows.Forms;

using System.IO;
using System.Drawing;

namespace garveVio
{
    public class IFCtoMapIO : Form {
        private System.ComponentModel.IContainer components;
        private Button btnChooseIFCFile;
        private TextBox tbIFCFilename;
        private Label label3;
        private Button btnCreateMap;
        private GroupBox gbInclude;
        private CheckBox cbOpenings;
        private CheckBox cbRoofPlanes;
        private CheckBox cbWalls;
        private CheckBox cbFloorPlanes;

        public IFCtoMapIO() {
            InitializeComponent();
            // The filename box is still empty here, so the convert button starts disabled.
            setButtonStatus();
            cbWalls.Checked = true;
            cbRoofPlanes.Checked = true;
            cbFloorPlanes.Checked = true;
            cbOpenings.Checked = true;
        }

        private void setButtonStatus() {
            if (tbIFCFilename.Text.Length > 0) {
                // The file's existence is checked only when this runs, so a file deleted later
                // leaves the button enabled until the text changes again.
                btnCreateMap.Enabled = File.Exists(tbIFCFilename.Text);
            } else {
                btnCreateMap.Enabled = false;
            }
        }

        private void btnChooseIFCFile_Click(object sender, EventArgs e) {
            OpenFileDialog openFileDialog1 = new OpenFileDialog();
            openFileDialog1.Filter = "IFC Data Files (*.ifc)|*.ifc";
            openFileDialog1.FilterIndex = 2;
            openFileDialog1.RestoreDirectory = true;
            if (openFileDialog1.ShowDialog() == DialogResult.OK) {
                tbIFCFilename.Text = openFileDialog1.FileName;
                // Picking the same path again raises no TextChanged event, so this call still
                // refreshes the button.
                setButtonStatus();
            }
        }

        private void tbIFCFilename_TextChanged(object sender, EventArgs e) {
            setButtonStatus();
        }

        private void btnCreateMap_Click(object sender, EventArgs e) {
            IFCtoMap aConverter = new IFCtoMap();
            // The load and RunTest run synchronously on the UI thread, which is why the cursor is
            // changed around them.
            Cursor.Current = Cursors.WaitCursor;
            aConverter.LoadIFC(tbIFCFilename.Text);
            aConverter.RunTest();
            Cursor.Current = Cursors.Default;
        }

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The handlers are wired here, and layout stays suspended until every control has been
        /// added.
        /// </summary>
        private void InitializeComponent() {
            btnChooseIFCFile = new Button();
            tbIFCFilename = new TextBox();
            label3 = new Label();
            btnCreateMap = new Button();
            gbInclude = new GroupBox();
            cbFloorPlanes = new CheckBox();
            cbOpenings = new CheckBox();
            cbRoofPlanes = new CheckBox();
            cbWalls = new CheckBox();
            gbInclude.SuspendLayout();
            SuspendLayout();

            btnChooseIFCFile.Location = new Point(450, 48);
            btnChooseIFCFile.Name = "btnChooseIFCFile";
            btnChooseIFCFile.Size = new Size(32, 23);
            btnChooseIFCFile.TabIndex = 11;
            btnChooseIFCFile.Text = "...";
            btnChooseIFCFile.UseVisualStyleBackColor = true;
            btnChooseIFCFile.Click += btnChooseIFCFile_Click;

            tbIFCFilename.Location = new Point(107, 50);
            tbIFCFilename.Name = "tbIFCFilename";
            tbIFCFilename.Size = new Size(337, 20);
            tbIFCFilename.TabIndex = 10;
            tbIFCFilename.TextChanged += tbIFCFilename_TextChanged;

            label3.AutoSize = true;
            label3.Location = new Point(28, 53);
            label3.Name = "label3";
            label3.Size = new Size(68, 13);
            label3.TabIndex = 9;
            label3.Text = "IFC Filename";

            btnCreateMap.Location = new Point(344, 170);
            btnCreateMap.Name = "btnCreateMap";
            btnCreateMap.Size = new Size(138, 23);
            btnCreateMap.TabIndex = 12;
            btnCreateMap.Text = "Convert to Model Map";
            btnCreateMap.UseVisualStyleBackColor = true;
            btnCreateMap.Click += btnCreateMap_Click;

            gbInclude.Controls.Add(cbFloorPlanes);
            gbInclude.Controls.Add(cbOpenings);
            gbInclude.Controls.Add(cbRoofPlanes);
            gbInclude.Controls.Add(cbWalls);
            gbInclude.Location = new Point(31, 86);
            gbInclude.Name = "gbInclude";
            gbInclude.Size = new Size(200, 135);
            gbInclude.TabIndex = 13;
            gbInclude.TabStop = false;
            gbInclude.Text = "Include";

            cbFloorPlanes.AutoSize = true;
            cbFloorPlanes.Location = new Point(24, 73);
            cbFloorPlanes.Name = "cbFloorPlanes";
            cbFloorPlanes.Size = new Size(84, 17);
            cbFloorPlanes.TabIndex = 3;
            cbFloorPlanes.Text = "Floor Planes";
            cbFloorPlanes.UseVisualStyleBackColor = true;

            cbOpenings.AutoSize = true;
            cbOpenings.Location = new Point(24, 98);
            cbOpenings.Name = "cbOpenings";
            cbOpenings.Size = new Size(71, 17);
            cbOpenings.TabIndex = 2;
            cbOpenings.Text = "Openings";
            cbOpenings.UseVisualStyleBackColor = true;

            cbRoofPlanes.AutoSize = true;
            cbRoofPlanes.Location = new Point(24, 50);
            cbRoofPlanes.Name = "cbRoofPlanes";
            cbRoofPlanes.Size = new Size(84, 17);
            cbRoofPlanes.TabIndex = 1;
            cbRoofPlanes.Text = "Roof Planes";
            cbRoofPlanes.UseVisualStyleBackColor = true;

            cbWalls.AutoSize = true;
            cbWalls.Location = new Point(24, 26);
            cbWalls.Name = "cbWalls";
            cbWalls.Size = new Size(52, 17);
            cbWalls.TabIndex = 0;
            cbWalls.Text = "Walls";
            cbWalls.UseVisualStyleBackColor = true;

            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(518, 242);
            Controls.Add(gbInclude);
            Controls.Add(btnCreateMap);
            Controls.Add(btnChooseIFCFile);
            Controls.Add(tbIFCFilename);
            Controls.Add(label3);
            Name = "IFCtoMapIO";
            Text = "IFC to ModelMap Converter";
            gbInclude.ResumeLayout(false);
            gbInclude.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
