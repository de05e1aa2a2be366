namespace zenraVio
{
    /// <summary>
    /// Traductor 
    /// </summary>
    [CreatedBy("Developer One", "18/08/08", Url="http://www.vendor.example", Contact="developer.one@vendor.example")]
    public class Translator
    {
        /// <summary>
        /// Process-wide; while null, TM and UnTranslate return their input unchanged.
        /// </summary>
        private static ITranslate translatorEngine;

        /// <summary>
        /// IBaseTranslate
        /// </summary>
        public static ITranslate TranslatorEngine
        {
            get { return translatorEngine; }
            set { translatorEngine = value; }
        }

        private Translator() { }

        static Translator()
        {
            translatorEngine = null;
        }

        /// <summary>
        /// TM
        /// </summary>
        public static string TM(string messageToTranslate)
        {
            // Untranslated pass-through lets callers use TM before any engine is installed.
            if (translatorEngine == null)
                return messageToTranslate;

            return translatorEngine.TM(messageToTranslate);
        }

        /// <summary>
        /// UnTranslate
        /// </summary>
        public static string UnTranslate(string messageToUntranslate)
        {
            if (translatorEngine == null)
                return messageToUntranslate;

            return translatorEngine.UnTranslate(messageToUntranslate);
        }
    }

    /// <summary>
    /// Translation Engine (Singleton).
    /// </summary>
    [CreatedBy("Developer Two", "18/09/06", Url="http://www.vendor.example", Contact="developer.two@vendor.example")]
    public class TranslatorForSupportTool : ITranslate
    {
        /// <summary>
        /// The setter allows the singleton to be replaced or set to null, which
        /// InitializeTranslator would then install.
        /// </summary>
        private static TranslatorForSupportTool m_Instance;

        /// <summary>
        /// Return instance of Singleton.
        /// </summary>
        public static TranslatorForSupportTool Instance
        {
            get { return m_Instance; }
            set { m_Instance = value; }
        }
      
        /// <summary>
        /// Constructor privado de la clase.
        /// </summary>
        private TranslatorForSupportTool() { }
      
        /// <summary>
        /// Inicializador del traductor de este Softwear
        /// </summary>
        public void InitializeTranslator()
        {
            // Installs whichever instance is current in m_Instance, not necessarily this one.
            Translator.TranslatorEngine = m_Instance;
        }

        static TranslatorForSupportTool()
        {
            m_Instance = new TranslatorForSupportTool();
        }

        /// <summary>
        /// Solicita a la cola de mensajes la cadena en el idioma actual.
        /// </summary>
        /// <param name="messageToTranslate">Mensaje a traducir.</param>
        /// <returns>Cadena traducida.</returns>
        public string TM(string messageToTranslate)
        {
            return Galvatec_Translater.TM(messageToTranslate);
        }

        /// <summary>
        /// Devuelve el mensaje sin cambios.
        /// </summary>
        public string UnTranslate(string messageToUntranslate)
        {
            return messageToUntranslate;
        }
    }
}
