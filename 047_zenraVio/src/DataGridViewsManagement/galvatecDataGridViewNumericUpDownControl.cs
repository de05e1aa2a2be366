/*
 * A UserControl that wraps a single NumericUpDown and implements IDataGridViewEditingControl, so a
 * DataGridView can host it as the editor of numeric cells. The grid assigns the parent grid, row
 * index and changed flag through the interface properties. Values move in and out through
 * EditingControlFormattedValue, which exposes the decimal and converts incoming values. Minimum,
 * Maximum, Increment and Value pass straight through to the NumericUpDown and are set by the cell
 * class.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace zenraVio.DataGridViewsManagement
{
    /// <summary>
    /// To show a UserControl which shows a NumericUpDown Controlin a DataGridViewCell.
    /// </summary>
    public class galvatecDataGridViewNumericUpDownControl : UserControl, IDataGridViewEditingControl
    {
        #region Private Properties
        private NumericUpDown nudValue;
        //
        private DataGridView m_dgvParent;
        private int m_iRowIndex = -1;
        /// <summary>
        /// Only stored and returned here; the grid sets it and reads it.
        /// </summary>
        private bool m_bValueChanged;
        #endregion
        #region Public Properties
        public decimal Value
        {
            get { return this.nudValue.Value; }
            set { this.nudValue.Value = value; }
        }

        public decimal Minimum
        {
            get { return this.nudValue.Minimum; }
            set { this.nudValue.Minimum = value; }
        }

        public decimal Maximum
        {
            get { return this.nudValue.Maximum; }
            set { this.nudValue.Maximum = value; }
        }
        public decimal Increment
        {
            get { return this.nudValue.Increment; }
            set { this.nudValue.Increment = value; }
        }

        public object EditingControlFormattedValue
        {
            get
            { 
              return this.nudValue.Value; 
            }
            set
            {
                // Convert.ToDecimal uses the current culture, so "12.5" gives 12.5 where the
                // separator is a dot. The result must lie between Minimum and Maximum, or the
                // NumericUpDown throws.
                decimal VersionInfoAsObj;
                // Convert.ToDecimal throws on text that is not a number; a null value converts to
                // 0, as does empty text.
                if (value is string && ((string)value).Length == 0)
                {
                    value = null;
                }
                VersionInfoAsObj = Convert.ToDecimal(value);
                this.nudValue.Value = VersionInfoAsObj;
            }
        }

        public int EditingControlRowIndex
        {
            set { m_iRowIndex = value; }
            get { return m_iRowIndex; }
        }

        public bool RepositionEditingControlOnValueChange
        {
            get { return false; }
        }

        public DataGridView EditingControlDataGridView
        {
            get { return m_dgvParent; }
            set { m_dgvParent = value; }
        }
        
        public bool EditingControlValueChanged
        {
            get { return m_bValueChanged; }
            set { m_bValueChanged = value; }
        }

        public Cursor EditingPanelCursor
        {
            get { return base.Cursor; }
        }   
        #endregion
        #region Constructors
        public galvatecDataGridViewNumericUpDownControl()
        {
            InitializeComponent();   
        }
        #endregion
        #region IDataGridViewEditingControl Members
        /// <summary>
        /// To return the current value in the correct format.
        /// </summary>
        public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
        {
            try
            {
                // The getter only reads the decimal. The catch shows any exception's message in an
                // error box and returns null to the grid.
                return this.EditingControlFormattedValue;
            }
            catch (System.Exception caught)
            {
                string strMsg;                
                strMsg = Utilities.GetExceptionMsg(caught);
                MessageManager.ShowMessage(Application.ProductName, messageType.Error, strMsg);
                return null;
            }
        }

        public void ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
        {
            // Only the font is taken from the cell style; the colors stay as set in
            // InitializeComponent.
            this.Font = dataGridViewCellStyle.Font;
        }

        public bool EditingControlWantsInputKey(Keys key, bool dataGridViewWantsInputKey)
        {
            Keys keyCpy;
            // Masking with KeyCode drops modifiers, so Shift+Up counts as Up. PageUp through Down
            // covers PageUp, PageDown, End, Home and the four arrows; every other key goes to the
            // grid.
            keyCpy = (key & Keys.KeyCode);
            // Let the control handle the navigation keys listed.
            if (keyCpy >= Keys.PageUp && keyCpy <= Keys.Down)
            {
                return true;
            }            
            return false;
        }
        
        /// <summary>
        /// Empty, so selectAll has no effect.
        /// </summary>
        public void PrepareEditingControlForEdit(bool selectAll)
        {
        }
        #endregion
        #region Private Methods
        /// <summary>
        /// Creates the one NumericUpDown, 120x20 at (4,4) inside a white 129x29 control; every
        /// pass-through property above needs this to have run, which the constructor does.
        /// </summary>
        private void InitializeComponent()
        {
            this.nudValue = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.nudValue)).BeginInit();
            this.SuspendLayout();
            // 
            // nudValue
            // 
            this.nudValue.Location = new System.Drawing.Point(4, 4);
            this.nudValue.Name = "nudValue";
            this.nudValue.Size = new System.Drawing.Size(120, 20);
            this.nudValue.TabIndex = 0;
            // 
            // galvatecDataGridViewVersionControl
            // 
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.nudValue);
            this.Name = "galvatecDataGridViewVersionControl";
            this.Size = new System.Drawing.Size(129, 29);
            ((System.ComponentModel.ISupportInitialize)(this.nudValue)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
