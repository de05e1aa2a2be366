using lordaLio.Applications.Localisation;

namespace dalvoFen.Localisation
{
    /// <summary>
    /// Points the suite's translator at the program's .map translator; an empty culture name keeps
    /// the current UI culture.
    /// </summary>
    public static class Translation
    {
        public static void ConfigureTranslationEngine(string strCultureName)
        {
            if (!string.IsNullOrEmpty(strCultureName))
            {
                MapTranslator.Instance.SetCulture(strCultureName);
            }
            zenraVio.Translator.TranslatorEngine = MapTranslator.Instance;
        }
    }
}
