/*
 * Builds typed columns for Windows Forms DataGridView grids and supplies the custom cells and
 * editing controls behind some of them. Each public Set...Column method creates one column, sets
 * its kind-specific options and passes it to a shared private helper that names it, binds it,
 * centers its header and appends it to the grid. The overloads differ only in taking a fixed width
 * or an auto-size mode. The module-grid cell edits through a nested read-only grid that lists the
 * modules linked to the license in the current row, found through a static license column name
 * that must be set on the column class before its columns are built. A two-spinner control edits a
 * "major,minor" version string, and the rich-text cell writes its editor text back into the cell
 * when editing ends.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using zenraVio;
using System.Drawing;
using zenraVio.Controls;


namespace zenraVio.DataGridViewsManagement
{
    /// <summary>
    /// Every public method here creates exactly one new column and appends it to the end of
    /// dgvGrid.Columns, so calling one twice adds two columns.
    /// </summary>
    public static class DataGridViewColumnFormats
    {
        /// <summary>
        /// Final step shared by every column. All properties are set before Add, so the column
        /// joins the grid fully configured. DataPropertyName links the column to the same-named
        /// field of the grid's data source, and the header text is centered in both directions.
        /// </summary>
        private static void SetColumnInGridView(DataGridView dgvGrid, DataGridViewColumn dgvColumn, string strColumnName, string strDataPropertyName, string strHeaderText)
        {
            dgvColumn.Name = strColumnName;
            dgvColumn.DataPropertyName = strDataPropertyName;
            dgvColumn.HeaderText = strHeaderText;
            dgvColumn.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dgvGrid.Columns.Add(dgvColumn);
        }

        /// <summary>
        /// Fixed-width path: the width is assigned first, then the common helper names, binds and
        /// adds the column.
        /// </summary>
        private static void SetColumnInGridView(DataGridView dgvGrid, DataGridViewColumn dgvColumn, string strColumnName, string strDataPropertyName, string strHeaderText, int iColSize)
        {
            dgvColumn.Width = iColSize;
            SetColumnInGridView(dgvGrid, dgvColumn, strColumnName, strDataPropertyName, strHeaderText);
        }

        /// <summary>
        /// Auto-size path: the grid computes the width from the mode, for example Fill shares
        /// leftover space among Fill columns, instead of using a fixed Width.
        /// </summary>
        private static void SetColumnInGridView(DataGridView dgvGrid, DataGridViewColumn dgvColumn, string strColumnName, string strDataPropertyName, string strHeaderText, DataGridViewAutoSizeColumnMode dgvAutoSizeColumnMode)
        {
            dgvColumn.AutoSizeMode = dgvAutoSizeColumnMode;
            SetColumnInGridView(dgvGrid, dgvColumn, strColumnName, strDataPropertyName, strHeaderText);
        }

        /// <summary>
        /// Plain text column; bIsReadOnly true blocks editing in every cell of the column, while
        /// false leaves cells editable unless the grid itself is read-only.
        /// </summary>
        public static void SetTextBoxColum(DataGridView dgvGrid, string strColumnName, string strDataPropertyName, string strHeaderText, int iColSize, bool bIsReadOnly)
        {
            DataGridViewTextBoxColumn dgvColumn = new DataGridViewTextBoxColumn();
            dgvColumn.ReadOnly = bIsReadOnly;
            SetColumnInGridView(dgvGrid, dgvColumn, strColumnName, strDataPropertyName, strHeaderText, iColSize);
        }

        public static void SetTextBoxColum(DataGridView dgvGrid, string strColumnName, string strDataPropertyName, string strHeaderText, DataGridViewAutoSizeColumnMode dgvAutoSizeColumnMode, bool bIsReadOnly)
        {
            DataGridViewTextBoxColumn dgvColumn = new DataGridViewTextBoxColumn();
            dgvColumn.ReadOnly = bIsReadOnly;
            SetColumnInGridView(dgvGrid, dgvColumn, strColumnName, strDataPropertyName, strHeaderText, dgvAutoSizeColumnMode);
        }

        /// <summary>
        /// Creates a calendar column, adds it through the common helper and returns the instance
        /// that was added, so both public date overloads share the creation step.
        /// </summary>
        private static CalendarColumn SetDateTimePickerColumnHelper(DataGridView dgvGrid, string strColumnName, string strDataPropertyName, string strHeaderText, int iColSize)
        {
            CalendarColumn dgvColumn = new CalendarColumn();
            SetColumnInGridView(dgvGrid, dgvColumn, strColumnName, strDataPropertyName, strHeaderText, iColSize);
            return dgvColumn;
        }

        private static CalendarColumn SetDateTimePickerColumnHelper(DataGridView dgvGrid, string strColumnName, string strDataPropertyName, string strHeaderText, DataGridViewAutoSizeColumnMode dgvAutoSizeColumnMode)
        {
            CalendarColumn dgvColumn = new CalendarColumn();
            SetColumnInGridView(dgvGrid, dgvColumn, strColumnName, strDataPropertyName, strHeaderText, dgvAutoSizeColumnMode);
            return dgvColumn;
        }

        public static void SetDateTimePickerColumn(DataGridView dgvGrid, string strColumnName, string strDataPropertyName, string strHeaderText, int iColSize)
        {
            CalendarColumn dgvColumn = SetDateTimePickerColumnHelper(dgvGrid, strColumnName, strDataPropertyName, strHeaderText, iColSize);
        }

        public static void SetDateTimePickerColumn(DataGridView dgvGrid, string strColumnName, string strDataPropertyName, string strHeaderText, DataGridViewAutoSizeColumnMode dgvAutoSizeColumnMode)
        {
            CalendarColumn dgvColumn = SetDateTimePickerColumnHelper(dgvGrid, strColumnName, strDataPropertyName, strHeaderText, dgvAutoSizeColumnMode);
        }

        /// <summary>
        /// Combo column whose drop-down list is bound to the first table of ds. When ds is null or
        /// has no tables, no list source is set, but DisplayMember and ValueMember are still
        /// assigned. DisplayMember names the field shown in the list, and ValueMember names the
        /// field stored in the bound cell, for example showing NAME while saving ID.
        /// </summary>
        public static void SetComboBoxColum(DataGridView dgvGrid, string strColumnName, string strDataPropertyName, string strHeaderText, string strDisplayMember, string strValueMember, DataSet ds, int iColSize)
        {
            DataGridViewComboBoxColumn dgvCol = new DataGridViewComboBoxColumn();
            dgvCol.FlatStyle = FlatStyle.Flat;
            if (ds != null)
                if (ds.Tables.Count > 0)
                    dgvCol.DataSource = ds.Tables[0];
            dgvCol.DisplayMember = strDisplayMember;
            dgvCol.ValueMember = strValueMember;
            SetColumnInGridView(dgvGrid, dgvCol, strColumnName, strDataPropertyName, strHeaderText, iColSize);
        }

        public static void SetComboBoxColum(DataGridView dgvGrid, string strColumnName, string strDataPropertyName, string strHeaderText, string strDisplayMember, string strValueMember, DataSet ds, DataGridViewAutoSizeColumnMode dgvAutoSizeColumnMode)
        {
            DataGridViewComboBoxColumn dgvCol = new DataGridViewComboBoxColumn();
            dgvCol.FlatStyle = FlatStyle.Flat;
            if (ds != null)
                if (ds.Tables.Count > 0)
                    dgvCol.DataSource = ds.Tables[0];
            dgvCol.DisplayMember = strDisplayMember;
            dgvCol.ValueMember = strValueMember;
            SetColumnInGridView(dgvGrid, dgvCol, strColumnName, strDataPropertyName, strHeaderText, dgvAutoSizeColumnMode);
        }

        /// <summary>
        /// Check-box column; bReadOnly defaults to false, so callers that omit it get an editable
        /// column.
        /// </summary>
        public static void SetCheckBoxColum(DataGridView dgvGrid, string strColumnName, string strDataPropertyName, string strHeaderText, int iColSize, bool bReadOnly = false)
        {
            DataGridViewCheckBoxColumn dgvColumn = new DataGridViewCheckBoxColumn();
            dgvColumn.ReadOnly = bReadOnly;

            SetColumnInGridView(dgvGrid, dgvColumn, strColumnName, strDataPropertyName, strHeaderText, iColSize);
        }

        public static void SetCheckBoxColum(DataGridView dgvGrid, string strColumnName, string strDataPropertyName, string strHeaderText, DataGridViewAutoSizeColumnMode dgvAutoSizeColumnMode, bool bReadOnly = false)
        {
            DataGridViewCheckBoxColumn dgvColumn = new DataGridViewCheckBoxColumn();
            dgvColumn.ReadOnly = bReadOnly;

            SetColumnInGridView(dgvGrid, dgvColumn, strColumnName, strDataPropertyName, strHeaderText, dgvAutoSizeColumnMode);
        }

        public static void SetRitchTextBoxColum(DataGridView dgvGrid, string strColumnName, string strDataPropertyName, string strHeaderText, int iColSize)
        {
            galvatecDataGridViewRitchTextBoxColumn dgvColumn = new galvatecDataGridViewRitchTextBoxColumn();
            SetColumnInGridView(dgvGrid, dgvColumn, strColumnName, strDataPropertyName, strHeaderText, iColSize);
        }

        public static void SetRitchTextBoxColum(DataGridView dgvGrid, string strColumnName, string strDataPropertyName, string strHeaderText, DataGridViewAutoSizeColumnMode dgvAutoSizeColumnMode)
        {
            galvatecDataGridViewRitchTextBoxColumn dgvColumn = new galvatecDataGridViewRitchTextBoxColumn();
            SetColumnInGridView(dgvGrid, dgvColumn, strColumnName, strDataPropertyName, strHeaderText, dgvAutoSizeColumnMode);
        }

        /// <summary>
        /// Module-grid column; its ValueType is object because its cells store a whole DataSet as
        /// their value rather than a scalar.
        /// </summary>
        public static void SetModuleGridColumn(DataGridView dgvGrid, string strColumnName, string strDataPropertyName, string strHeaderText, string strLicensePropertyName, int iColSize)
        {
            galvatecDataGridViewModuleGridColumn dgvColumn = new galvatecDataGridViewModuleGridColumn();
            dgvColumn.ValueType = typeof(System.Object);
            SetColumnInGridView(dgvGrid, dgvColumn, strColumnName, strDataPropertyName, strHeaderText, iColSize);
        }

        public static void SetModuleGridColumn(DataGridView dgvGrid, string strColumnName, string strDataPropertyName, string strHeaderText, string strLicensePropertyName, DataGridViewAutoSizeColumnMode dgvAutoSizeColumnMode)
        {
            galvatecDataGridViewModuleGridColumn dgvColumn = new galvatecDataGridViewModuleGridColumn();
            dgvColumn.ValueType = typeof(System.Object);
            SetColumnInGridView(dgvGrid, dgvColumn, strColumnName, strDataPropertyName, strHeaderText, dgvAutoSizeColumnMode);
        }

        /// <summary>
        /// Version column, also typed as object so the grid does not force its values into one
        /// scalar type.
        /// </summary>
        public static void SetVersionColumn(DataGridView dgvGrid, string strColumnName, string strDataPropertyName, string strHeaderText, int iColSize)
        {
            galvatecDataGridViewVersionColumn dgvColumn = new galvatecDataGridViewVersionColumn();
            dgvColumn.ValueType = typeof(System.Object);
            SetColumnInGridView(dgvGrid, dgvColumn, strColumnName, strDataPropertyName, strHeaderText, iColSize);
        }

        public static void SetVersionColumn(DataGridView dgvGrid, string strColumnName, string strDataPropertyName, string strHeaderText, DataGridViewAutoSizeColumnMode dgvAutoSizeColumnMode)
        {
            galvatecDataGridViewVersionColumn dgvColumn = new galvatecDataGridViewVersionColumn();
            dgvColumn.ValueType = typeof(System.Object);
            SetColumnInGridView(dgvGrid, dgvColumn, strColumnName, strDataPropertyName, strHeaderText, dgvAutoSizeColumnMode);
        }

        /// <summary>
        /// The numeric column receives its name and its up-down settings through its constructor;
        /// the shared helper then assigns the same name again when it adds the column.
        /// </summary>
        public static void SetNumericUpDownColumn(DataGridView dgvGrid, string strColumnName, string strDataPropertyName, string strHeaderText, int iColSize, NumericUpDownInfo numericUpDownInfo)
        {
            galvatecDataGridViewNumericUpDownColumn dgvColumn = new galvatecDataGridViewNumericUpDownColumn(strColumnName, numericUpDownInfo);
            SetColumnInGridView(dgvGrid, dgvColumn, strColumnName, strDataPropertyName, strHeaderText, iColSize);
        }

        public static void SetNumericUpDownColumn(DataGridView dgvGrid, string strColumnName, string strDataPropertyName, string strHeaderText, DataGridViewAutoSizeColumnMode dgvAutoSizeColumnMode, NumericUpDownInfo numericUpDownInfo)
        {
            galvatecDataGridViewNumericUpDownColumn dgvColumn = new galvatecDataGridViewNumericUpDownColumn(strColumnName, numericUpDownInfo);
            SetColumnInGridView(dgvGrid, dgvColumn, strColumnName, strDataPropertyName, strHeaderText, dgvAutoSizeColumnMode);
        }
    }

    #region galvatecDataGridViewVersionControl

    /// <summary>
    /// Editing control for a version value, made of two spinners (major and minor). The designer
    /// code ranges each spinner from -1 to 1000, and -1 means unset. The formatted value exchanged
    /// with the grid is "major", "major,minor", or "-1" when no major is set.
    /// </summary>
    public class galvatecDataGridViewVersionControl : UserControl, IDataGridViewEditingControl
    {
        private DataGridView m_dgvParent;
        private bool m_bValueChanged;
        private System.Windows.Forms.Label lblMajor;
        private System.Windows.Forms.Label lblMinor;
        private System.Windows.Forms.NumericUpDown nudMajor;
        private System.Windows.Forms.NumericUpDown nudMinor;
        /// <summary>
        /// Row being edited; -1 until the grid assigns a row.
        /// </summary>
        private int m_iRowIndex = -1;

        public galvatecDataGridViewVersionControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The getter rebuilds the string from the spinners on every call. The setter ignores any
        /// non-string value, null included, and leaves the spinners unchanged.
        /// </summary>
        public object EditingControlFormattedValue
        {
            get
            {
                return GetVersion();
            }
            set
            {
                if (!(value is string)) return;

                SetVersion((string)value);
            }
        }

        public int EditingControlRowIndex
        {
            get
            {
                return m_iRowIndex;
            }
            set
            {
                m_iRowIndex = value;
            }
        }

        /// <summary>
        /// false tells the grid to keep the control in place when its value changes.
        /// </summary>
        public bool RepositionEditingControlOnValueChange
        {
            get { return false; }
        }

        public DataGridView EditingControlDataGridView
        {
            get
            {
                return m_dgvParent;
            }
            set
            {
                m_dgvParent = value;
            }
        }

        public bool EditingControlValueChanged
        {
            get
            {
                return m_bValueChanged;
            }
            set
            {
                m_bValueChanged = value;
            }
        }

        public Cursor EditingPanelCursor
        {
            get { return this.Cursor; }
        }

        /// <summary>
        /// Worked cases: major 3 and minor 7 give "3,7"; major 3 and minor -1 give "3"; major -1
        /// gives "-1" whatever the minor holds.
        /// </summary>
        private string GetVersion()
        {
            if (nudMajor.Value == -1)
            {
                return "-1";
            }

            string strVersion = "";

            strVersion = nudMajor.Value.ToString();

            if (nudMinor.Value == -1)
            {
                return strVersion;
            }

            strVersion = strVersion + "," + nudMinor.Value.ToString();

            return strVersion;
        }

        /// <summary>
        /// Clearing goes through the major spinner only; when its value changes to -1,
        /// nudMajor_ValueChanged resets the minor to -1 and disables it.
        /// </summary>
        private void CleanVersion()
        {
            nudMajor.Value = -1;
        }

        /// <summary>
        /// Parses "major[,minor]" after clearing. Traces: "4,2" splits to ["4","2"], sets major 4,
        /// which re-enables the minor, then sets minor 2. "4" sets major 4 and returns before the
        /// minor is touched. "x,2" fails to parse, so the major becomes -1. "1,2,3" has three
        /// parts, so no version is set. Each part must lie between -1 and 1000 to fit the spinners.
        /// </summary>
        private void SetVersion(string strVersion)
        {
            CleanVersion();

            // Blank or whitespace-only input leaves the control cleared, which GetVersion reports
            // as "-1".
            if (strVersion.Trim().Length == 0)
                return;

            if (strVersion == "-1")
            {
                nudMajor.Value = -1;
                return;
            }

            string[] strVerArray = strVersion.Split(',');

            if (strVerArray == null)
            {
                nudMajor.Value = -1;
                return;
            }

            // More than one comma, as in "1,2,3", is treated as no version.
            if (strVerArray.Length < 1 || strVerArray.Length > 2)
            {
                nudMajor.Value = -1;
                return;
            }

            int iMajor = -1;
            int iMinor = -1;

            // Non-numeric or oversized text, such as "a", makes Convert.ToInt32 throw; the catch
            // turns it into -1, meaning unset.
            try
            {
                iMajor = Convert.ToInt32(strVerArray[0]);
            }
            catch (Exception e)
            {
                iMajor = -1;
            }

            nudMajor.Value = iMajor;

            // An explicit or failed -1 major stops here, so a minor is never read without a valid
            // major; input without a comma also ends here.
            if (nudMajor.Value == -1 || strVerArray.Length < 2)
                return;

            try
            {
                iMinor = Convert.ToInt32(strVerArray[1]);
            }
            catch (Exception e)
            {
                iMinor = -1;
            }
            nudMinor.Value = iMinor;
        }

        /// <summary>
        /// Hands the formatted value to the grid. If building it throws, the error text is shown to
        /// the user in a message box and null is returned instead.
        /// </summary>
        public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
        {
            try
            {
                return EditingControlFormattedValue;
            }
            catch (Exception ex)
            {
                string strMsg = Utilities.GetExceptionMsg(ex);
                MessageManager.ShowMessage(Application.ProductName, messageType.Error, strMsg);
                return null;
            }
        }

        /// <summary>
        /// Only the font is taken from the cell style; the control keeps its own white background.
        /// </summary>
        public void ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
        {
            Font = dataGridViewCellStyle.Font;
        }

        /// <summary>
        /// Masking with KeyCode drops modifier keys, so Shift+Up counts as Up. Arrow keys, Page
        /// Up/Down (Prior/Next), Home and End are claimed by the control, so the spinners receive
        /// them instead of the grid moving to another cell. Every other key is left to the grid.
        /// </summary>
        public bool EditingControlWantsInputKey(Keys key, bool dataGridViewWantsInputKey)
        {
            Keys code = key & Keys.KeyCode;
            if ((code == Keys.Left) || (code == Keys.Up) || (code == Keys.Right) || (code == Keys.Down) || 
                (code == Keys.Prior) || (code == Keys.Next) ||(code == Keys.Home) || (code == Keys.End))
                return true;
            return false;
        }

        public void PrepareEditingControlForEdit(bool selectAll)
        {
            return;
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            lblMajor = new System.Windows.Forms.Label();
            lblMinor = new System.Windows.Forms.Label();
            nudMajor = new System.Windows.Forms.NumericUpDown();
            nudMinor = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)nudMajor).BeginInit();
            ((System.ComponentModel.ISupportInitialize)nudMinor).BeginInit();
            SuspendLayout();
            // 
            // lblMajor
            // 
            lblMajor.AutoSize = true;
            lblMajor.Location = new System.Drawing.Point(13, 13);
            lblMajor.Name = "lblMajor";
            lblMajor.Size = new System.Drawing.Size(33, 13);
            lblMajor.TabIndex = 0;
            lblMajor.Text = "Major";
            // 
            // lblMinor
            // 
            lblMinor.AutoSize = true;
            lblMinor.Location = new System.Drawing.Point(85, 13);
            lblMinor.Name = "lblMinor";
            lblMinor.Size = new System.Drawing.Size(33, 13);
            lblMinor.TabIndex = 1;
            lblMinor.Text = "Minor";
            // 
            // nudMajor
            // 
            nudMajor.Location = new System.Drawing.Point(16, 29);
            nudMajor.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            nudMajor.Minimum = new decimal(new int[] { 1, 0, 0, int.MinValue });
            nudMajor.Name = "nudMajor";
            nudMajor.Size = new System.Drawing.Size(61, 20);
            nudMajor.TabIndex = 2;
            nudMajor.Value = new decimal(new int[] { 1, 0, 0, int.MinValue });
            nudMajor.ValueChanged += new System.EventHandler(nudMajor_ValueChanged);
            // 
            // nudMinor
            // 
            nudMinor.Location = new System.Drawing.Point(88, 29);
            nudMinor.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            nudMinor.Minimum = new decimal(new int[] { 1, 0, 0, int.MinValue });
            nudMinor.Name = "nudMinor";
            nudMinor.Size = new System.Drawing.Size(61, 20);
            nudMinor.TabIndex = 3;
            nudMinor.Value = new decimal(new int[] { 1, 0, 0, int.MinValue });
            // 
            // galvatecDataGridViewVersionControl
            // 
            BackColor = System.Drawing.Color.White;
            Controls.Add(nudMinor);
            Controls.Add(nudMajor);
            Controls.Add(lblMinor);
            Controls.Add(lblMajor);
            Name = "galvatecDataGridViewVersionControl";
            Size = new System.Drawing.Size(162, 66);
            ((System.ComponentModel.ISupportInitialize)nudMajor).EndInit();
            ((System.ComponentModel.ISupportInitialize)nudMinor).EndInit();
            ResumeLayout(false);
            PerformLayout();

        }
        #endregion

        /// <summary>
        /// Keeps the rule that there is no minor without a major. A major of -1 forces the minor to
        /// -1 and disables it. Any other major re-enables the minor without changing its value.
        /// </summary>
        private void nudMajor_ValueChanged(object sender, EventArgs e)
        {
            if (nudMajor.Value == -1)
            {
                nudMinor.Enabled = false;
                nudMinor.Value = -1;
            }
            else
            {
                nudMinor.Enabled = true;
            }
        }
    }
    #endregion

    #region galvatecDataGridViewEditingControl
    /// <summary>
    /// A read-only DataGridView used as a cell's editing control, so editing the cell opens a
    /// nested grid. Its formatted value is its bound data object rather than text.
    /// </summary>
    public class galvatecDataGridViewEditingControl : DataGridView, IDataGridViewEditingControl
    {
        private DataGridView m_dgvParent;        
        private bool m_bValueChanged;
        private int m_iRowIndex = -1;

        public galvatecDataGridViewEditingControl()
        {
            // Stops the nested grid from showing a new-row line or accepting edits, and hooks row
            // painting so the row headers show row numbers.
            AllowUserToAddRows = false;
            ReadOnly = true;
            RowPostPaint += OnRowPostPaint;
        }

        /// <summary>
        /// The value passed in and out is the data source itself; assigning it rebinds the nested
        /// grid, for example to a table of modules.
        /// </summary>
        public object EditingControlFormattedValue
        {
            get
            {
                return DataSource;
            }
            set
            {
                DataSource = value;
            }
        }

        public int EditingControlRowIndex
        {
            get
            {
                return m_iRowIndex;
            }
            set
            {
                m_iRowIndex = value;
            }
        }

        public bool RepositionEditingControlOnValueChange
        {
            get { return false; }
        }

        public DataGridView EditingControlDataGridView
        {
            get
            {
                return m_dgvParent;
            }
            set
            {
                m_dgvParent = value;
            }
        }

        public bool EditingControlValueChanged
        {
            get
            {
                return m_bValueChanged;
            }
            set
            {
                m_bValueChanged = value;
            }
        }

        public Cursor EditingPanelCursor
        {
            get { return this.Cursor; }
        }

        public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
        {
            return EditingControlFormattedValue;
        }

        public void ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
        {
            Font = dataGridViewCellStyle.Font;
        }

        /// <summary>
        /// Same key set as the version control: navigation keys move within the nested grid instead
        /// of leaving the cell.
        /// </summary>
        public bool EditingControlWantsInputKey(Keys key, bool dataGridViewWantsInputKey)
        {
            Keys code = key & Keys.KeyCode;
            if ((code == Keys.Left) || (code == Keys.Up) || (code == Keys.Right) || (code == Keys.Down) ||
                (code == Keys.Prior) || (code == Keys.Next) || (code == Keys.Home) || (code == Keys.End))
                return true;
            return false;
        }

        public void PrepareEditingControlForEdit(bool selectAll)
        {
            return;
        }

        /// <summary>
        /// Draws 1-based row numbers, zero-padded to the digit count of RowCount; with 120 rows,
        /// row index 4 becomes "005". The text starts 15 pixels into the row and is centered
        /// vertically within the row height.
        /// </summary>
        protected void OnRowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            string strRowNumber = (e.RowIndex + 1).ToString();
            while (strRowNumber.Length < RowCount.ToString().Length)
            {
                strRowNumber = "0" + strRowNumber;
            }
            SizeF size = e.Graphics.MeasureString(strRowNumber, Font);

            // The header only ever grows, to the text width plus 20 pixels. With a 30-pixel number
            // and a 40-pixel header, the width becomes 50; a wider header is left as it is.
            if (RowHeadersWidth < (int)(size.Width + 20))
            {
                RowHeadersWidth = (int)(size.Width + 20);
            }

            Brush brush = SystemBrushes.ControlText;

            e.Graphics.DrawString(strRowNumber, Font, brush, e.RowBounds.Location.X + 15,
                                  e.RowBounds.Location.Y + ((e.RowBounds.Height - size.Height) / 2));
        }
    }
    #endregion
    
    #region DataGridView Module Grid Cell

    /// <summary>
    /// Cell that edits through the nested grid control and keeps a DataSet of modules as its value.
    /// It paints its own beige background with a corner arrow over the normal text-cell drawing.
    /// </summary>
    public class galvatecDataGridViewModuleGridCell : DataGridViewTextBoxCell
    {
        public override Type EditType
        {
            get
            {
                return typeof(galvatecDataGridViewEditingControl);
            }
        }

        public override Type ValueType
        {
            get
            {
                return typeof(System.Object);
            }
        }

        /// <summary>
        /// Starts as a separate instance and is replaced by the grid's editing control whenever
        /// editing starts or ends.
        /// </summary>
        private galvatecDataGridViewEditingControl m_gridCell = new galvatecDataGridViewEditingControl();

        public galvatecDataGridViewModuleGridCell()
            : base()
        {
        }


        public galvatecDataGridViewEditingControl GridCell
        {
            get
            {
                return m_gridCell;
            }
        }

        /// <summary>
        /// Selects the module names linked to iLicenseId through the license-module table, sorted
        /// by name. The alias MODULE is the column name InitializeEditingControl looks for. Returns
        /// null when no DataSet comes back or it has no tables; a table with no rows is still
        /// returned.
        /// </summary>
        public DataSet GetModulesForLicense(galvatecDataGridViewEditingControl gridEditCtrl, int iLicenseId)
        {
            string strQuery = 
                " SELECT MODU0.MOD_MODULE AS [MODULE] " + 
                " FROM GALVATEC_MODULE AS MODU0, GALVATEC_LICENSE_MODULE AS LMOD0 " +
                " WHERE MODU0.MOD_ID = LMOD0.MOD_ID " +
                " AND LMOD0.LIC_ID = " + iLicenseId.ToString() +
                " ORDER BY MODU0.MOD_MODULE";

            DataSet ds = zenraVio.DataBase.GALVATECUserFPWeb.Instance.ExecuteQueryDS(strQuery, true);
            if (ds == null)
                return null ;

            if (ds.Tables.Count == 0)
                return null;

            return ds;
        }

        /// <summary>
        /// Finds the license id for this cell's row. Returns null when the cell is not in a grid,
        /// the grid has no columns, or no column carries the static LicensePropertyName. Each call
        /// also sets the owning grid's header height to auto-size and its license column to
        /// displayed-cells sizing.
        /// </summary>
        public DataSet GetModules()
        {           
            int iLicenseId = 0;

            if (DataGridView == null)
                return null;

            DataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;

            if (DataGridView.Columns.Count == 0)
                return null;

            if (!DataGridView.Columns.Contains(m_strLicensePropertyName))
                return null;

            DataGridView.Columns[m_strLicensePropertyName].AutoSizeMode = 
                DataGridViewAutoSizeColumnMode.DisplayedCells;

            DataGridViewColumn dgvLicenseCol = DataGridView.Columns[m_strLicensePropertyName];

            int iLicenseColIndex = DataGridView.Columns.IndexOf(dgvLicenseCol);

            // Goes through ToString, so an int 17 and a string "17" both give 17; non-numeric text
            // makes Convert.ToInt32 throw.
            iLicenseId = Convert.ToInt32(DataGridView.Rows[RowIndex].Cells[iLicenseColIndex].Value.ToString());

            return GetModulesForLicense(m_gridCell, iLicenseId);
        }

        /// <summary>
        /// Runs when editing starts. After base setup it takes the grid's current editing control,
        /// loads the modules for this row's license and stores the DataSet as the cell's value,
        /// then binds the first table to the nested grid.
        /// </summary>
        public override void InitializeEditingControl(int rowIndex, object
                                initialFormattedValue, DataGridViewCellStyle
                                dataGridViewCellStyle)
        {
            base.InitializeEditingControl(rowIndex,
                initialFormattedValue, dataGridViewCellStyle);

            m_gridCell = (galvatecDataGridViewEditingControl)DataGridView.EditingControl;

            DataSet ds = null;             
            ds = GetModules();
            // SetValue runs even when ds is null, so a row without a module list gets a null value
            // rather than keeping the old one.
            SetValue(RowIndex, ds);  

            if (ds == null)
                return;

            if (ds.Tables.Count == 0)
                return;

            // Binding the first table creates the nested grid's columns, which the checks below
            // then inspect.
            m_gridCell.DataSource = ds.Tables[0];

            m_gridCell.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;

            if (m_gridCell.Columns.Count == 0)
                return;

            // The MODULE column is sized to its visible cells only when the query's alias actually
            // produced it.
            if (!m_gridCell.Columns.Contains("MODULE"))
                    return;

            m_gridCell.Columns["MODULE"].AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
        }

        /// <summary>
        /// After base detaching, the cell points m_gridCell at whatever control the grid now
        /// reports as editing.
        /// </summary>
        public override void DetachEditingControl()
        {

            base.DetachEditingControl();
            m_gridCell = (galvatecDataGridViewEditingControl)DataGridView.EditingControl;

            return;
        }

        /// <summary>
        /// Static, so one license column name is shared by every module-grid cell. The column
        /// class's constructor copies its own static value into this one.
        /// </summary>
        private static string m_strLicensePropertyName = "";

        public static string LicensePropertyName
        {
            get
            {
                return m_strLicensePropertyName;
            }
            set
            {
                m_strLicensePropertyName = value;
            }
        }


        /// <summary>
        /// Fills the cell beige and outlines it in khaki. The rectangle is shifted one pixel up and
        /// left, so the fill and outline start on the grid lines of the neighbouring cells. Brush
        /// and pen are disposed right after drawing.
        /// </summary>
        private void SetBackground(Graphics gCell, Rectangle rectCell)
        {
            Rectangle recCell = rectCell;
            recCell.Offset(-1, -1);
            Brush solidBrush = new SolidBrush(Color.Beige);
            gCell.FillRectangle(solidBrush, recCell);
            solidBrush.Dispose();

            Pen pen = new Pen(Color.Khaki);
            pen.Alignment = System.Drawing.Drawing2D.PenAlignment.Center;
            pen.Width = 1;
            pen.LineJoin = System.Drawing.Drawing2D.LineJoin.Round;
            gCell.DrawRectangle(pen, recCell);
            pen.Dispose();
        }

        /// <summary>
        /// Draws a small khaki triangle anchored 20 pixels in from the bottom-right corner. For a
        /// cell at (0,0) sized 100 by 40, the anchor is (80,20) and the triangle's points are
        /// (80,25), (85,20) and (90,30). A null Graphics draws nothing.
        /// </summary>
        private void SetArrow(Graphics gCell, Rectangle rectCell)
        {
            if (gCell == null)
                return;

            SolidBrush solidBrush = new SolidBrush(Color.Khaki);            
            double dXArr = rectCell.X + rectCell.Width - 20;
            double dYArr = rectCell.Y + rectCell.Height - 20;
            Point pArr11 = new Point(Convert.ToInt32(dXArr), Convert.ToInt32(dYArr));
            double dXArr1 = dXArr;
            double dYArr1 = dYArr + 5;
            Point pArr12 = new Point(Convert.ToInt32(dXArr1), Convert.ToInt32(dYArr1));

            double dXArr2 = dXArr + 5;
            double dYArr2 = dYArr;
            Point pArr13 = new Point(Convert.ToInt32(dXArr2), Convert.ToInt32(dYArr2));

            Point pArr21 = new Point(pArr11.X + 10, pArr11.Y + 10);

            gCell.FillPolygon(solidBrush, new Point[] { pArr12, pArr13, pArr21 });
            solidBrush.Dispose();
        }

        /// <summary>
        /// Base painting runs first, so the beige background and the arrow end up on top of
        /// whatever the base cell drew.
        /// </summary>
        protected override void Paint(Graphics graphics, 
            Rectangle clipBounds, Rectangle 
            cellBounds, int rowIndex, 
            DataGridViewElementStates cellState, 
            object value, 
            object formattedValue, 
            string errorText, 
            DataGridViewCellStyle cellStyle, 
            DataGridViewAdvancedBorderStyle 
            advancedBorderStyle, 
            DataGridViewPaintParts paintParts)
        {
            base.Paint(graphics, clipBounds, cellBounds,  
                   rowIndex, cellState, value, 
                   formattedValue, errorText, cellStyle, 
                   advancedBorderStyle, paintParts);

            SetBackground(graphics, cellBounds);

            SetArrow(graphics, cellBounds);
        }
    }

    /// <summary>
    /// Column whose cell template is the module-grid cell; assigning CellTemplate any other cell
    /// type throws InvalidCastException.
    /// </summary>
    public class galvatecDataGridViewModuleGridColumn : DataGridViewColumn
    {
        public override DataGridViewCell CellTemplate
        {
            get
            {
                return m_MyModuleCell;
            }
            set
            {
                if (!(value is galvatecDataGridViewModuleGridCell))
                {
                    throw new InvalidCastException(
                        "Must be a DataGridViewMyModuleGridColumn");
                }
                m_MyModuleCell = (galvatecDataGridViewModuleGridCell)value;
                base.CellTemplate = value;
            }
        }

        /// <summary>
        /// Must be set before a column is constructed, because the constructor copies it into the
        /// cell class's static of the same name.
        /// </summary>
        private static string m_strLicensePropertyName = "";

        public static string LicensePropertyName
        {
            get
            {
                return m_strLicensePropertyName;
            }
            set
            {
                m_strLicensePropertyName = value;
            }
        }

        private galvatecDataGridViewModuleGridCell m_MyModuleCell = new galvatecDataGridViewModuleGridCell();

        public galvatecDataGridViewModuleGridColumn()
            : base(new galvatecDataGridViewModuleGridCell())
        {
            galvatecDataGridViewModuleGridCell.LicensePropertyName = m_strLicensePropertyName;
        }


        /// <summary>
        /// Lets the base class copy the column, then reassigns this column's base template from its
        /// stored module cell before returning the copy.
        /// </summary>
        public override object Clone()
        {
            galvatecDataGridViewModuleGridColumn dataGridViewCell = base.Clone() as galvatecDataGridViewModuleGridColumn;
            base.CellTemplate = m_MyModuleCell;
            return dataGridViewCell;
        }
    }
    #endregion
       
    #region DataGridView RitchTextBoxColunm
    /// <summary>
    /// Represents a DataGridView RitchTextBoxCell.
    /// </summary>
    public class galvatecDataGridViewRitchTextBoxCell : DataGridViewTextBoxCell
    {
        /// <summary>
        /// Editing uses the rich-text editing control; the value is typed as object so the grid
        /// does not convert it to a string on entry.
        /// </summary>
        public override Type EditType
        {
            get
            {
                return typeof(galvatecRitchTextBoxEditingControl);
            }
        }

        public override Type ValueType
        {
            get
            {
                return typeof(System.Object);
            }
        }

        /// <summary>
        /// Starts as a separate instance and is replaced by the grid's editing control when editing
        /// begins or ends.
        /// </summary>
        private galvatecRitchTextBoxEditingControl m_gridCell = new galvatecRitchTextBoxEditingControl();

        public galvatecDataGridViewRitchTextBoxCell()
            : base()
        {
        }

        public galvatecRitchTextBoxEditingControl GridCell
        {
            get
            {
                return m_gridCell;
            }
        }

        /// <summary>
        /// When editing starts, the cell's formatted value is copied as plain text into the editor
        /// through ToString.
        /// </summary>
        public override void InitializeEditingControl(int rowIndex, object
                                initialFormattedValue, DataGridViewCellStyle
                                dataGridViewCellStyle)
        {
            base.InitializeEditingControl(rowIndex,
                initialFormattedValue, dataGridViewCellStyle);

            m_gridCell = (galvatecRitchTextBoxEditingControl)DataGridView.EditingControl;

            m_gridCell.Text = initialFormattedValue.ToString();         
        }

        /// <summary>
        /// After base detaching, the editor's Text is written into the grid's current cell, so the
        /// text typed in the editor becomes the cell's value when editing ends.
        /// </summary>
        public override void DetachEditingControl()
        {

            base.DetachEditingControl();
            m_gridCell = (galvatecRitchTextBoxEditingControl)DataGridView.EditingControl;
            DataGridView.CurrentCell.Value = m_gridCell.Text;
            return;
        }

        protected override void Paint(Graphics graphics,
              Rectangle clipBounds, Rectangle
              cellBounds, int rowIndex,
              DataGridViewElementStates cellState,
              object value,
              object formattedValue,
              string errorText,
              DataGridViewCellStyle cellStyle,
              DataGridViewAdvancedBorderStyle
              advancedBorderStyle,
              DataGridViewPaintParts paintParts)
        {
            base.Paint(graphics, clipBounds, cellBounds,
                   rowIndex, cellState, value,
                   formattedValue, errorText, cellStyle,
                   advancedBorderStyle, paintParts);

        }
    }
    #endregion
}
