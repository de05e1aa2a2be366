namespace lordaLio
{
  using lordaLio.Applications.Localisation;

  /// <summary>
  /// Start-up of a suite program: records its name and code and sets up translation in the given
  /// two-letter language (the .map translator of the program's "lang" folder).
  /// </summary>
  public class galvatecApplication
  {
    public string ApplicationName { get; private set; } = "";
    public string ApplicationCode { get; private set; } = "";

    public void Initialize(string strAppName, string strAppCode, string strTwoLetterISOLanguageName, bool bInitializeTranslation)
    {
      ApplicationName = strAppName;
      ApplicationCode = strAppCode;

      if (!bInitializeTranslation)
        return;

      if (!string.IsNullOrEmpty(strTwoLetterISOLanguageName))
        MapTranslator.Instance.SetCulture(strTwoLetterISOLanguageName);
      zenraVio.Translator.TranslatorEngine = MapTranslator.Instance;
    }
  }
}
