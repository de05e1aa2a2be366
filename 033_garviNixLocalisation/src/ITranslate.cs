namespace garviNix.Localisation
{
	/// <summary>
	/// A translation engine for texts whose key stands between '|' characters.
	/// </summary>
	public interface ITranslate
	{
		string Translate(string textToTranslate);

		string Untranslate(string textToUntranslate);
	}
}
