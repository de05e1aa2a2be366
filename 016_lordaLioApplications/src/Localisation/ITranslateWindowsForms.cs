using System.Windows.Forms;

namespace lordaLio.Applications.Localisation
{
    /// <summary>
    /// Provides a standard interface for localising Windows forms controls hierarchies
    /// </summary>
    public interface ITranslateWindowsForms
    {
        /// <summary>
        /// Translate the given controls hierarchy
        /// </summary>
        /// <param name="control">root control of the hierarchy to translate</param>
        void Translate(Control control);
    }
}
