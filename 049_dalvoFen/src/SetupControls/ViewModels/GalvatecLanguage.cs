/*
 * Holds one language choice for the setup controls: an image, a display name and a two-letter
 * code, plus a static default code of "en".
 */
using System.Windows.Media.Imaging;

namespace dalvoFen.SetupControls.ViewModels
{
    public class GalvatecLanguage
    {
        #region Properties...
        /// <summary>
        /// Returns this same instance, not any shared current selection.
        /// </summary>
        public GalvatecLanguage Current { get { return this; } }

        public BitmapFrame Image
        {
            get;
            set;
        }

        public string LanguageName
        {
            get;
            set;
        }

        public string TwoLetterISOLanguageName
        {
            get;
            set;
        }

        public static string DefaultTwoLetterISOLanguageName { get { return "en"; } }
        #endregion

        #region Constructor and Overrides...
        /// <summary>
        /// The text form is LanguageName, which is null until it is set.
        /// </summary>
        public override string ToString()
        {
            return this.LanguageName;
        }
        #endregion
    }
}
