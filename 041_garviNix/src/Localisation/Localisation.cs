/*
 * Adds string extension methods that hand text to Translator, in either direction, and return its
 * result unchanged.
 */
namespace garviNix.Localisation
{
	/// <summary>
	/// Contains globalization methods in C#
	/// </summary>
	public static class Localisation
	{
		public static string Translate(this string textToTranslate)
		{
			return Translator.Translate(textToTranslate);
		}

		public static string Untranslate(this string textToUntranslate)
		{
			return Translator.Untranslate(textToUntranslate);
		}
	}
}
