namespace garviNix.Localisation
{
	/// <summary>
	/// The translator behind Localisation: the engine set here, else the suite's
	/// zenraVio.Translator (which passes the text through while it has no engine either).
	/// </summary>
	public static class Translator
	{
		public static ITranslate TranslatorEngine { get; set; }

		public static string Translate(string textToTranslate)
		{
			if (TranslatorEngine != null)
				return TranslatorEngine.Translate(textToTranslate);

			return zenraVio.Translator.TM(textToTranslate);
		}

		public static string Untranslate(string textToUntranslate)
		{
			if (TranslatorEngine != null)
				return TranslatorEngine.Untranslate(textToUntranslate);

			return zenraVio.Translator.UnTranslate(textToUntranslate);
		}
	}
}
