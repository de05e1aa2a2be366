/*
 * Translates the visible text of a Windows Forms control tree in place, walking depth first from
 * the control given to Translate. Each control's Text goes through the translator. List views,
 * tool strips, tree views, combo boxes and list boxes also pass their column headers, items or
 * nodes to the private helpers. A field shared across the recursion records whether a scrollable
 * container is being walked, and while it is set, combo box and list box items are left
 * untranslated.
 */
using System.Windows.Forms;



namespace lordaLio.Applications.Localisation
{
    public partial class WinFormsTranslator : ITranslateWindowsForms
    {

        private bool containerTranslation;
        public void Translate(Control control)
        {
            // Saved so that the flag can be put back once this control's subtree is done.
            bool outerContainerTranslation = containerTranslation;
            // The control itself counts here, so calling Translate directly on a Form or other
            // scrollable control sets the flag for its whole subtree.
            if (control is System.Windows.Forms.ScrollableControl)
            {
                containerTranslation = true;
            }
            control.Text = zenraVio.Translator.TM(control.Text);
            if (control is ListView)
            {
                TranslateListView(control as ListView);
            }
            else if (control is ToolStrip)
            {
                TranslateToolStrip(control as ToolStrip);
            }
            else if (!containerTranslation && control is ComboBox)
            {
                TranslateComboBox(control as ComboBox);
            }
            else if (!containerTranslation && control is ListBox)
            {
                TranslateListBox(control as ListBox);
            }
            else if (control is TreeView)
            {
                TranslateTreeNodes((control as TreeView).Nodes);
            }
            // Children are handled after the control's own text and items, with the flag as it
            // stands for this subtree.
            foreach (Control innerControl in control.Controls)
            {
                Translate(innerControl);
            }
            if (control is System.Windows.Forms.ScrollableControl)
            {
                // Restoring here keeps the flag set by any outer scrollable container, so later
                // siblings of this control are treated the same as earlier ones.
                containerTranslation = outerContainerTranslation;
            }
        }

        private void TranslateComboBox(ComboBox comboBox)
        {
            for (int i = 0; i < comboBox.Items.Count; i++)
            {
                object item = comboBox.Items[i];
                // Only string items are replaced, by index at the same position. Items of other
                // types keep their own display text.
                if (item is string)
                {
                    comboBox.Items[i] = zenraVio.Translator.TM((string)item);
                }
            }
        }

        private void TranslateTreeNodes(TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                // Node text goes through a different translate call from the other controls, and
                // each node's children are translated recursively.
                node.Text = garviNix.Localisation.Localisation.Translate(node.Text);
                TranslateTreeNodes(node.Nodes);
            }
        }

        private void TranslateListBox(ListBox listBox)
        {
            for (int i = 0; i < listBox.Items.Count; i++)
            {
                object item = listBox.Items[i];
                if (item is string)
                {
                    listBox.Items[i] = zenraVio.Translator.TM((string)item);
                }
            }
        }

        private void TranslateToolStrip(ToolStrip toolStrip)
        {
            foreach (ToolStripItem toolStripItem in toolStrip.Items)
            {
                TranslateToolStripItem(toolStripItem);
            }
        }

        private void TranslateListView(ListView listView)
        {
            foreach (ColumnHeader columnHeader in listView.Columns)
            {
                columnHeader.Text = zenraVio.Translator.TM(columnHeader.Text);
            }
        }
    }
}
