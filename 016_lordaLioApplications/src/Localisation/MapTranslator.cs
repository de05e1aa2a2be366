using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace lordaLio.Applications.Localisation
{
    /// <summary>
    /// The program's translator: a .map-file translator (garviNix.Localisation.MapTranslator) over
    /// the "lang" folder beside the program, usable as zenraVio.Translator.TranslatorEngine.
    /// </summary>
    public class MapTranslator : zenraVio.ITranslate
    {
        /// <summary>
        /// Created on first access to Instance.
        /// </summary>
        private static MapTranslator m_Instance;
        private readonly garviNix.Localisation.MapTranslator m_MapTranslator;

        public static MapTranslator Instance
        {
            get
            {
                if (m_Instance == null)
                    m_Instance = new MapTranslator();
                return m_Instance;
            }
        }

        private MapTranslator()
        {
            // GetEntryAssembly returns null when there is no managed entry point, so this
            // library's assembly locates the "lang" folder instead.
            Assembly assembly = Assembly.GetEntryAssembly() ?? typeof(MapTranslator).Assembly;
            string strLangDirPath = Path.Combine(Path.GetDirectoryName(assembly.Location), "lang");
            // Starts in the current UI culture until SetCulture or Culture changes it.
            m_MapTranslator = new garviNix.Localisation.MapTranslator(CultureInfo.CurrentUICulture.Name, strLangDirPath);
        }

        public CultureInfo Culture
        {
            get { return m_MapTranslator.Culture; }
            set { m_MapTranslator.Culture = value; }
        }

        public void SetCulture(string strCultureName)
        {
            m_MapTranslator.SetCulture(strCultureName);
        }

        public string TM(string messageToTranslate)
        {
            return m_MapTranslator.Translate(messageToTranslate);
        }

        public string UnTranslate(string messageToUntranslate)
        {
            return m_MapTranslator.Untranslate(messageToUntranslate);
        }

        /// <summary>
        /// Translates the texts of a form and its controls.
        /// </summary>
        public void Translate(Control control)
        {
            // A new WinFormsTranslator is created for every call, so no state carries over between
            // forms.
            new WinFormsTranslator().Translate(control);
        }
    }
}
