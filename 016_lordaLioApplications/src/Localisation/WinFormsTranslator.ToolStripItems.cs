/*
 * Replaces a tool strip item's text with its translation and recurses into drop-down children, so
 * one call translates a whole menu tree.
 */
using System.Windows.Forms;

namespace lordaLio.Applications.Localisation
{
    public partial class WinFormsTranslator
    {
        private void TranslateToolStripItem(ToolStripItem toolStripItem)
        {
            toolStripItem.Text = zenraVio.Translator.TM(toolStripItem.Text);
            // Only drop-down items have children; any other item ends the recursion.
            if (toolStripItem is ToolStripDropDownItem)
            {
                foreach (ToolStripItem dropDownItem in (toolStripItem as ToolStripDropDownItem).DropDownItems)
                {
                    TranslateToolStripItem(dropDownItem);
                }
            }
        }
    }
}
