using System;
using System.IO;
using System.Linq;

namespace garviNix.Localisation
{
	/// <summary>
	/// Wraps a MapTranslator whose directory list always ends with the located "lang" folder, so
	/// caller-supplied directories win on lookup.
	/// </summary>
	public  class LangTranslator : ITranslate
	{
		readonly MapTranslator mapTranslator;

		public LangTranslator(string culture, params MapDirectory[] directories)
		{
			// add lang folder to list of directories. This one is last, because it's the most fallback option
			string path = GetLanguagePath();
			mapTranslator = new MapTranslator(culture, directories.Concat(new[] { (MapDirectory)path }).ToArray());
		}

		private static string GetLanguagePath()
		{
			// GetEntryAssembly is null when hosted from unmanaged code, so this assembly's own
			// location is used instead.
			var callAssembly = System.Reflection.Assembly.GetEntryAssembly();

			// support SPSDelegate etc. (Loader assembly style calling)
			if (callAssembly == null)
				callAssembly = typeof(MapTranslator).Assembly;

			var currentPath = Path.GetDirectoryName(callAssembly.Location);

			var result = FindLanguagePath(currentPath);

			// If no "lang" folder exists anywhere up the tree, the path beside the assembly is
			// returned even though it may not exist; callers check Directory.Exists.
			if (result == null)
				result = Path.Combine(currentPath, "lang");

			return result;
		}

		/// <summary>
		/// Walks up from currentPath to the drive root and returns the first "lang" subfolder
		/// found, or null.
		/// </summary>
		private static string FindLanguagePath(string currentPath)
		{
			string[] langPaths;
			try
			{
				langPaths = Directory.GetDirectories(currentPath, "lang");
			}
			catch (UnauthorizedAccessException)
			{
				// during unit tests we might spot an UnauthorizedAccessException when we are
				// close to the drive root so we just assume we didn't find a lang folder
				return null;
			}
			

			// Only the nearest ancestor's "lang" folder is used; folders higher up are never
			// considered.
			if (langPaths.Any())
				return langPaths[0];

			var dirInfo = new DirectoryInfo(currentPath);
			if (dirInfo.Parent != null)
				return FindLanguagePath(dirInfo.Parent.FullName);

			return null;
		}

		public string Translate(string messageToTranslate)
		{
			return mapTranslator.Translate(messageToTranslate);
		}

		public string Untranslate(string messageToUntranslate)
		{
			return mapTranslator.Untranslate(messageToUntranslate);
		}

		/// <summary>
		/// get list of all two-letter ISO 639-1 language code, of all languages present in our localisation files
		/// </summary>
		public static string[] GetLanguages()
		{
			string path = GetLanguagePath();

			if (!Directory.Exists(path))
				return new string[]{"en"};

			// A folder counts as a language only if it holds at least one .map file and its name
			// matches a neutral culture, compared case-insensitively; "de" qualifies, "de-DE" does
			// not.
			var languages = Directory.GetDirectories(path)
				.Select(folder => new {folder, name = new DirectoryInfo(folder).Name})
				.Where(c => Directory.GetFiles(c.folder, "*.map").Length > 0
							&& System.Globalization.CultureInfo.GetCultures(System.Globalization.CultureTypes.NeutralCultures)
								.Any(cult => cult.Name.Equals(c.name, StringComparison.OrdinalIgnoreCase)))
				.Select(c => c.name)
				.ToList();

			// "en" is always present, and Distinct drops a duplicate "en" or "EN" folder so it is
			// listed once.
			languages.Add("en");
			return languages.Distinct(StringComparer.OrdinalIgnoreCase).ToArray();
		}
	}
}
