using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Galvatec.Tests
{
    /// <summary>
    /// Runs a WinForms program's code on the calling thread and closes every window that this
    /// thread opens (modal ones too) shortly after it shows, so no test waits on a dialog; windows of
    /// other threads (other tests) are left alone. Texts keeps each closed window's caption and the
    /// texts of its controls.
    /// </summary>
    sealed class ModalCloser
    {
        readonly HashSet<Form> m_seen = new HashSet<Form>();
        public List<string> Texts { get; } = new List<string>();
        public string AllText => string.Join("\n", Texts);

        static IEnumerable<string> TextsOf(Control c) =>
            new[] { c.Text }.Concat(c.Controls.Cast<Control>().SelectMany(TextsOf));

        public T Run<T>(Func<T> program, int delayMs = 300)
        {
            // a WinForms timer ticks in the message loops of the thread that starts it
            using (var timer = new Timer { Interval = delayMs })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
                        if (!f.InvokeRequired && f.Visible && m_seen.Add(f))
                        {
                            Texts.Add(string.Join("\n", TextsOf(f)));
                            f.Close();
                        }
                };
                timer.Start();
                return program();
            }
        }
    }
}
