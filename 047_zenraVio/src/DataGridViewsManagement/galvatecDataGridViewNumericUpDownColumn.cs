/*
 * A DataGridView column that uses galvatecDataGridViewNumericUpDownCell as its cell template, so
 * new rows get numeric up-down cells. The two-argument constructor builds a template that
 * registers the range settings under the given column name before the template is installed.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel.Design;
using zenraVio.Controls;

namespace zenraVio.DataGridViewsManagement
{
    /// <summary>
    /// DataGridViewColumn whose cells show a NumericUpDown control
    /// </summary>
    public class galvatecDataGridViewNumericUpDownColumn : DataGridViewColumn
    {
        #region Private Properties
        private galvatecDataGridViewNumericUpDownCell m_MyCell = new galvatecDataGridViewNumericUpDownCell();
        
        #endregion
   
        /// <summary>
        /// Type of cell template
        /// </summary>
        public override DataGridViewCell CellTemplate
        {
            get
            {
                return this.m_MyCell;
            }
            set
            {
                // Ensure that the cell used for the template is a galvatecDataGridViewNumericUpDownCell. 
                if (!(value is galvatecDataGridViewNumericUpDownCell))
                {
                    throw new System.InvalidCastException("Must be a galvatecDataGridViewNumericUpDownCell");
                }
                // The field and the base template are kept on the same cell, since the getter
                // returns the field.
                this.m_MyCell = (galvatecDataGridViewNumericUpDownCell)value;
                base.CellTemplate = value;
            }
        }

        #region Constructors
        public galvatecDataGridViewNumericUpDownColumn() : base(new galvatecDataGridViewNumericUpDownCell())
        {
        }

        public galvatecDataGridViewNumericUpDownColumn(string strColumnName,
                                                   NumericUpDownInfo numericUpDownInfo)
        {
            m_MyCell = new galvatecDataGridViewNumericUpDownCell(strColumnName,numericUpDownInfo);
            // Name is not set here, and the cell looks up its settings by Name, so Name has to
            // equal strColumnName for the settings to apply.
            base.CellTemplate = m_MyCell;
        }
        #endregion
        #region Public Methods
        /// <summary>
        /// Clones this object and update the parent property
        /// </summary>
        public override object Clone()
        {
            // The as cast gives null if base.Clone returns another type; the base template of this
            // column is then set to m_MyCell again.
            galvatecDataGridViewNumericUpDownColumn col = base.Clone() as galvatecDataGridViewNumericUpDownColumn;
            base.CellTemplate = m_MyCell;
            return col;
        }
        #endregion
    }
}
