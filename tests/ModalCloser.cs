using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace Galvatec.Tests
{
    /// <summary>
    /// While a test runs a WinForms program in this process, closes every window it opens (modal ones
    /// too) after a short delay, so no test waits on a dialog; Texts keeps each window's caption and the
    /// texts of its controls.
    /// </summary>
    sealed class ModalCloser : IDisposable
    {
        readonly System.Threading.Timer m_timer;
        readonly HashSet<Form> m_seen = new HashSet<Form>();
        public List<string> Texts { get; } = new List<string>();

        public ModalCloser(int delayMs = 500)
        {
            m_timer = new System.Threading.Timer(_ => CloseAll(), null, delayMs, delayMs);
        }

        static IEnumerable<string> TextsOf(Control c) =>
            new[] { c.Text }.Concat(c.Controls.Cast<Control>().SelectMany(TextsOf));

        void CloseAll()
        {
            Form[] forms;
            try { forms = Application.OpenForms.Cast<Form>().ToArray(); } catch (InvalidOperationException) { return; }
            foreach (Form f in forms)
            {
                try
                {
                    if (!f.IsHandleCreated)
                        continue;
                    f.BeginInvoke((Action)(() =>
                    {
                        lock (Texts)
                            if (m_seen.Add(f))
                                Texts.Add(string.Join("\n", TextsOf(f)));
                        f.Close();
                    }));
                }
                catch (Exception) { }
            }
        }

        public string AllText { get { lock (Texts) return string.Join("\n", Texts); } }

        public void Dispose()
        {
            m_timer.Dispose();
        }
    }
}
