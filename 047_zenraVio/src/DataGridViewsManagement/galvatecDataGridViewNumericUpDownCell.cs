/*
 * A DataGridView text-box cell whose editor is a NumericUpDown hosted in
 * galvatecDataGridViewNumericUpDownControl. Range, value and increment are registered per column
 * name in a static dictionary shared by every cell. The registering constructor stores them there.
 * When editing starts, InitializeEditingControl finds them by the owning column's Name and loads
 * them into the grid's editing control. When editing ends, DetachEditingControl writes the
 * control's value back into the current cell as text.
 */
using System.Windows.Forms;
using System.Windows.Controls;
using zenraVio.Controls;
using System.Collections.Generic;

namespace zenraVio.DataGridViewsManagement
{
    /// <summary>
    /// This class manages DataGridViewCell which shows a NumericUpDown control
    /// </summary>
    public class galvatecDataGridViewNumericUpDownCell : DataGridViewTextBoxCell
    {
        #region Private Properties
        //the control used to show the NumericUpDown
        private galvatecDataGridViewNumericUpDownControl m_gridCell = new galvatecDataGridViewNumericUpDownControl();
        //
        private static Dictionary<string, NumericUpDownInfo> m_dicNumericUpDownInfoByColumnNames;
        #endregion
        #region Public Properties
        /// <summary>
        /// The control used to show the NumericUpDown Control
        /// </summary>
        public override System.Type EditType
        {
            get { return typeof(galvatecDataGridViewNumericUpDownControl); }
        }

        /// <summary>
        /// To return the Value directly.
        /// </summary>
        public override System.Type ValueType
        {
            // Declared as object, so the cell accepts what DetachEditingControl stores, which is
            // the value's text.
            get { return typeof(object); }
        }

        /// <summary>
        /// Before editing, this is the cell's own control, filled by the registering constructor;
        /// once editing starts it refers to the grid's editing control.
        /// </summary>
        public galvatecDataGridViewNumericUpDownControl GridCell
        {
            get { return m_gridCell; }
        }
        #endregion
        #region Constructors
        static galvatecDataGridViewNumericUpDownCell()
        {
            m_dicNumericUpDownInfoByColumnNames = new Dictionary<string, NumericUpDownInfo>();
        }

        public galvatecDataGridViewNumericUpDownCell()
        {
        }

        /// <summary>
        /// Because the dictionary is static, a later registration under the same column name
        /// replaces the earlier settings for every cell of that column. With a null info nothing is
        /// registered and the control keeps its defaults.
        /// </summary>
        public galvatecDataGridViewNumericUpDownCell(string strColumnName,
                                                NumericUpDownInfo numericUpDownInfo)
        {
            if (numericUpDownInfo == null)
            {
                return;
            }
            //------------------------------------------
            if (m_dicNumericUpDownInfoByColumnNames == null)
            {
                m_dicNumericUpDownInfoByColumnNames = new Dictionary<string, NumericUpDownInfo>();
            }
            //-------------------------------------------------
            if (m_dicNumericUpDownInfoByColumnNames.ContainsKey(strColumnName))
            {
                m_dicNumericUpDownInfoByColumnNames[strColumnName] = numericUpDownInfo;
            }
            else
            {
                m_dicNumericUpDownInfoByColumnNames.Add(strColumnName,numericUpDownInfo);
            }
            this.LoadNumericUpDownInfoToControl(numericUpDownInfo);
        }
        #endregion
        #region Private Methods

        private void LoadNumericUpDownInfoToControl(NumericUpDownInfo numericUpDownInfo)
        {
            if (numericUpDownInfo == null)
            {
                return;
            }
            // Minimum and Maximum are set before Value, so the value is checked against the new
            // range; NumericUpDown throws ArgumentOutOfRangeException for a value outside it.
            this.m_gridCell.Minimum= (decimal )numericUpDownInfo.MinValue;
            this.m_gridCell.Maximum = (decimal)numericUpDownInfo.MaxValue;
            this.m_gridCell.Value = (decimal)numericUpDownInfo.Value;
            this.m_gridCell.Increment = (decimal)numericUpDownInfo.Increment;
            
        }
        #endregion
        #region Public Methods
        /// <summary>
        /// When the cell is in edit mode, this method provide a default initialization for the cell
        /// </summary>
        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            string strColumnName;
            strColumnName = "";
            if (this.OwningColumn == null)
            {
                return;
            }
            // The lookup key is the column's Name property, so a column registered under one name
            // but carrying a different Name gets the defaults.
            strColumnName = this.OwningColumn.Name;
            // Cells whose column was never registered keep the control's default range and increment.
            if (!m_dicNumericUpDownInfoByColumnNames.ContainsKey(strColumnName))
            {
                base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
                // EditingControl exists only after the base call has set it up, so the cast comes
                // after it; the cast works because EditType names this control type.
                this.m_gridCell = (galvatecDataGridViewNumericUpDownControl)this.DataGridView.EditingControl;
                this.m_gridCell.EditingControlFormattedValue = initialFormattedValue;
                return ;
            }
            //
            NumericUpDownInfo numericUpDownInfo;
            numericUpDownInfo = (NumericUpDownInfo)m_dicNumericUpDownInfoByColumnNames[strColumnName];

            if (numericUpDownInfo == null)
            {
                return ;
            }
            //----------------------------------------------
            
            base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
            this.m_gridCell = (galvatecDataGridViewNumericUpDownControl)this.DataGridView.EditingControl;

            // The range is loaded before the initial value is applied, so an initial value outside
            // MinValue to MaxValue makes the value setter throw.
            LoadNumericUpDownInfoToControl(numericUpDownInfo);

            this.m_gridCell.EditingControlFormattedValue = initialFormattedValue;
        }

        /// <summary>
        /// To finish edition
        /// </summary>
        public override void DetachEditingControl()
        {
            base.DetachEditingControl();
            this.m_gridCell = (galvatecDataGridViewNumericUpDownControl)this.DataGridView.EditingControl;
            // This runs after the base detach. The decimal is stored as its ToString text in the
            // current culture, so 2.5 becomes "2.5" or "2,5".
            this.DataGridView.CurrentCell.Value = m_gridCell.EditingControlFormattedValue.ToString();
        }
        #endregion
    }
}
