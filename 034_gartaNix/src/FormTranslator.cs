/*
 * Translates a form's caption and, recursively, the text of every control inside it, including
 * ListView column headers.
 */
using System.Windows.Forms;
using zenraVio;

namespace gartaNix
{
    public class FormTranslator
    {
        public FormTranslator()
        {
        }
        public static void translateForm(Form frm)
        {
            frm.Text = Translator.TM(frm.Text);

            foreach (Control ctrl in frm.Controls)
            {
                translateCtrl(ctrl);
            }
        }

        static void translateCtrl(Control ctrl)
        {
            ctrl.Text = Translator.TM(ctrl.Text);
            // Matches by exact type name, so a control of a class derived from ListView keeps its
            // column headers untranslated.
            if (ctrl.GetType().Name == "ListView")
            {
                TranslateListView((ListView)ctrl);
            }

            // Recursion reaches controls nested inside panels and group boxes at any depth.
            foreach (Control childCtrl in ctrl.Controls)
            {
                translateCtrl(childCtrl);
            }
        }

        static void TranslateListView(ListView lv)
        {
            foreach (ColumnHeader ch in lv.Columns)
            {
                ch.Text = Translator.TM(ch.Text);
            }
        }
    }
}
