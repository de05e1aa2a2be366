/*
 * Shows plugin UI inside one host control: ShowControl replaces the host's children with a single
 * control docked to fill it, and ShowDialog opens a form modally, owned by the host's top-level
 * form.
 */
using System.Windows.Forms;
using lordaLio.Applications.Plugins;

namespace lordaLio.Applications.Plugins
{
    /// <summary>
    /// Plugin context hosting plugin controls and dialogs in a Windows Forms container.
    /// </summary>
    public class WindowsPluginContext : PluginContext
    {
        private Control container;

        public WindowsPluginContext(Control container)
        {
            this.container = container;
        }

        public void ShowControl(Control control)
        {
            container.Controls.Clear();
            container.Controls.Add(control);
            control.Dock = DockStyle.Fill;
            control.BringToFront();
        }
        public DialogResult ShowDialog(Form form)
        {
            Form f = container.TopLevelControl as Form;

            if (f != null)
            {
                form.Owner = f;
                return form.ShowDialog();
            }

            // The form is not shown when the host is not inside a Form.
            return DialogResult.None;
        }
    }
}
