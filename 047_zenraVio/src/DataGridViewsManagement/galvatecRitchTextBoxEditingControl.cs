using System;
using System.Windows.Forms;

namespace zenraVio.DataGridViewsManagement
{
    /// <summary>
    /// The RichTextBox that edits a galvatecDataGridViewRitchTextBoxCell.
    /// </summary>
    public class galvatecRitchTextBoxEditingControl : RichTextBox, IDataGridViewEditingControl
    {
        private bool m_bValueChanged;

        public object EditingControlFormattedValue
        {
            get { return this.Text; }
            // Null becomes empty text, so a new or empty cell opens blank.
            set { this.Text = value == null ? "" : value.ToString(); }
        }

        public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
        {
            return EditingControlFormattedValue;
        }

        public void ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
        {
            this.Font = dataGridViewCellStyle.Font;
            this.ForeColor = dataGridViewCellStyle.ForeColor;
            this.BackColor = dataGridViewCellStyle.BackColor;
        }

        public int EditingControlRowIndex { get; set; }

        /// <summary>
        /// Unlike the date editor, Enter stays in the box and starts a new line instead of
        /// committing and moving down a row.
        /// </summary>
        public bool EditingControlWantsInputKey(Keys key, bool dataGridViewWantsInputKey)
        {
            switch (key & Keys.KeyCode)
            {
                case Keys.Left:
                case Keys.Up:
                case Keys.Down:
                case Keys.Right:
                case Keys.Home:
                case Keys.End:
                case Keys.Enter:
                    return true;
                default:
                    return !dataGridViewWantsInputKey;
            }
        }

        public void PrepareEditingControlForEdit(bool selectAll)
        {
            // Without selectAll, the caret stays where the RichTextBox put it.
            if (selectAll)
                this.SelectAll();
        }

        public bool RepositionEditingControlOnValueChange
        {
            get { return false; }
        }

        public DataGridView EditingControlDataGridView { get; set; }

        public bool EditingControlValueChanged
        {
            get { return m_bValueChanged; }
            set { m_bValueChanged = value; }
        }

        public Cursor EditingPanelCursor
        {
            get { return base.Cursor; }
        }

        /// <summary>
        /// Each text change marks the cell dirty before TextChanged handlers run, so the grid
        /// commits the edit when the cell is left.
        /// </summary>
        protected override void OnTextChanged(EventArgs e)
        {
            m_bValueChanged = true;
            if (EditingControlDataGridView != null)
                EditingControlDataGridView.NotifyCurrentCellDirty(true);
            base.OnTextChanged(e);
        }
    }
}
