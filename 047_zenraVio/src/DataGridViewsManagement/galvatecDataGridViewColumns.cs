using System;
using System.Windows.Forms;

namespace zenraVio.DataGridViewsManagement
{
    /// <summary>
    /// A DataGridView column of galvatecDataGridViewRitchTextBoxCell cells.
    /// </summary>
    public class galvatecDataGridViewRitchTextBoxColumn : DataGridViewColumn
    {
        public galvatecDataGridViewRitchTextBoxColumn() : base(new galvatecDataGridViewRitchTextBoxCell())
        {
        }
    }

    /// <summary>
    /// A DataGridView column whose cells edit a product version with galvatecDataGridViewVersionControl.
    /// </summary>
    public class galvatecDataGridViewVersionColumn : DataGridViewColumn
    {
        public galvatecDataGridViewVersionColumn() : base(new galvatecDataGridViewVersionCell())
        {
        }
    }

    public class galvatecDataGridViewVersionCell : DataGridViewTextBoxCell
    {
        public override Type EditType
        {
            get { return typeof(galvatecDataGridViewVersionControl); }
        }

        public override Type ValueType
        {
            // Object lets the cell hold any value the version control gives back.
            get { return typeof(object); }
        }

        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
            IDataGridViewEditingControl ctl = DataGridView.EditingControl as IDataGridViewEditingControl;
            // The base call does not fill this control, so it gets the initial formatted value
            // here.
            if (ctl != null)
                ctl.EditingControlFormattedValue = initialFormattedValue;
        }
    }
}
