using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace garviNix.Localisation
{
	public class MapTranslator : ITranslate
	{
		/// <summary>
		/// Keyed by MapDirectory reference, so two instances with the same path get separate
		/// tables.
		/// </summary>
		private Dictionary<MapDirectory, Dictionary<string, string>> translationLookups = new Dictionary<MapDirectory, Dictionary<string, string>>();
		private CultureInfo currentCulture;
		private readonly MapDirectory[] mapDirectories;
		private bool doNotTranslate;

		public MapTranslator(string culture, params MapDirectory[] directories)
		{
			mapDirectories = directories.ToArray();

			foreach (var dir in directories)
				dir.DirectoryChanged += Directory_DirectoryChanged;

			SetCulture(culture);
		}

		private void Directory_DirectoryChanged(object sender, System.EventArgs e)
		{
			var dir = sender as MapDirectory;

			// Reloads only the changed directory and adds into its existing table, so entries from
			// the old path stay.
			if (dir != null)
				LoadLanguageFiles(dir, currentCulture.Name);
		}

		public void SetCulture(string cultureName)
		{
			CultureInfo cultureInfo;
			if (TryGetCultureInfo(cultureName, out cultureInfo))
				currentCulture = cultureInfo;
			else
				currentCulture = CultureInfo.CurrentUICulture;

			// "galvatec" is no real culture, so it is passed on by name to switch translation off;
			// any other name uses the resolved culture.
			if (cultureName.Equals("galvatec", StringComparison.OrdinalIgnoreCase))
				LoadLanguageFiles(cultureName);
			else
				LoadLanguageFiles(currentCulture.Name);
		}

		/// <summary>
		/// Accepts neutral two-letter cultures and exact culture names such as "de-DE"; for any
		/// other name the caller falls back to CurrentUICulture.
		/// </summary>
		private static bool TryGetCultureInfo(string cultureName, out CultureInfo cultureInfo)
		{
			cultureInfo = CultureInfo.CurrentUICulture;
			if (cultureName == string.Empty)
				return false;

			if (cultureName.Length == 2)
			{
				var normalizedCultureInfo = CultureInfo.GetCultures(CultureTypes.NeutralCultures).Where(c => c.Name == cultureName).FirstOrDefault();
				if (normalizedCultureInfo != null)
				{
					cultureInfo = normalizedCultureInfo;
					return true;
				}
			}
			else if (cultureName.Length > 2)
			{
				if (CultureInfo.GetCultures(CultureTypes.AllCultures).Any(c => c.Name == cultureName))
				{
					var normalizedCultureInfo = CultureInfo.GetCultures(CultureTypes.AllCultures).Where(c => c.Name == cultureName).FirstOrDefault();
					
					if (normalizedCultureInfo != null)
					{
						cultureInfo = normalizedCultureInfo;
						return true;
					}	
				}
				
			}
			return false;
		}

		public CultureInfo Culture
		{
			get { return currentCulture; }
			set
			{
				// Reference comparison; an equal but separate CultureInfo still triggers a reload.
				if (value == currentCulture)
					return;

				currentCulture = value;

				LoadLanguageFiles(currentCulture.Name);
			}
		}

		public string LanguageName
		{
			get
			{
				return currentCulture.Name;
			}
		}

		private void LoadLanguageFiles(string languageName)
		{
			// Clearing first means a failed or skipped load leaves no stale entries from the
			// previous language.
			translationLookups.Clear();
			doNotTranslate = languageName.Equals("galvatec", StringComparison.OrdinalIgnoreCase);

			if (doNotTranslate)
				return;

			foreach (var directory in mapDirectories)
				LoadLanguageFiles(directory, languageName);
		}

		private void LoadLanguageFiles(MapDirectory mapDirectory, string languageName)
		{
			if (doNotTranslate)
				return;

			if (!Directory.Exists(mapDirectory.DirectoryPath))
				return;

			Dictionary<string, string> lookup;
			if (!translationLookups.TryGetValue(mapDirectory, out lookup))
			{
				lookup = new Dictionary<string, string>();
				translationLookups.Add(mapDirectory, lookup);
			}

			var languageDir = Directory.GetDirectories(mapDirectory.DirectoryPath);
			// A directory counts as "with subfolders" only if some direct subfolder holds a .map
			// file; empty or unrelated subfolders are ignored.
			var directoryHasSubfolders = languageDir.Any() && languageDir.SelectMany(f => Directory.GetFiles(f, "*.map", SearchOption.TopDirectoryOnly)).Any();
			var folder = mapDirectory.DirectoryPath;
			var combinedPath = Path.Combine(mapDirectory.DirectoryPath, languageName);
			if (directoryHasSubfolders && Directory.Exists(combinedPath))
				folder = combinedPath;

			// For English the keys themselves are English, so every root-level map is loaded to
			// collect all keys; language-folder maps below may then overwrite them.
			if (languageName.Equals("en", StringComparison.OrdinalIgnoreCase))
			{
				// if directory has subdirectories, the root en.map is usually empty. That's why we need to search all language folders fore *.map if langCode equals 'en'
				// if directory has no subdirectories, then it's the lang folder and we only need to read it's root en.map
				var enMaps = directoryHasSubfolders ? Directory.GetFiles(mapDirectory.DirectoryPath, "*.map", SearchOption.TopDirectoryOnly)
					: Directory.GetFiles(mapDirectory.DirectoryPath, "en.map", SearchOption.TopDirectoryOnly);

				foreach (var enMap in enMaps)
					LoadLanguageFile(enMap, lookup);
			}

			foreach (var languageFile in GetMapFilesFromLanguageCode(folder))
				LoadLanguageFile(languageFile, lookup);
		}

		#region Utility to Detect Encoding
		/// <summary>
		/// Find the <see cref="Encoding"/> of the given file path.
		/// </summary>
		/// <param name="path">The path to the file whose encoding should be determined.</param>
		/// <returns>The encoding of the file.</returns>
		/// <remarks>The encoding is determined by scanning the first few bytes (the Byte Order Mark) of the file.</remarks>
		/// <exception cref="ArgumentNullException"><paramref name="path"/> is <see langword="null" />.</exception>
		/// <exception cref="ArgumentException"><paramref name="path"/> is a zero-length <see cref="System.String"/>.</exception>
		/// <exception cref="ArgumentException"><paramref name="path"/> contains invalid path characters.</exception>
		private static Encoding DetectEncoding(string path)
		{
			// A missing file yields UTF8 here, though the StreamReader opened afterwards will
			// still fail on it.
			if (!File.Exists(path))
				return Encoding.UTF8;

			if (path == null)
				throw new ArgumentNullException("path");

			// Analyze the BOM
			var bomEncodings = Encoding.GetEncodings()
				.Select(e => e.GetEncoding())
				.Select(e => new
				{
					Encoding = e,
					Preamble = e.GetPreamble(),
				})
				.Where(e => e.Preamble.Any())
				.ToArray()
				;
			// Reads only as many bytes as the longest BOM; shorter files leave the rest of the
			// buffer zero.
			var maxBufferSize = bomEncodings.Max(e => e.Preamble.Length);

			var buffer = new byte[maxBufferSize];
			using (var file = File.OpenRead(path))
				file.Read(buffer, 0, (int)Math.Min(maxBufferSize, file.Length));

			// Without a recognised BOM, Encoding.Default is used.
			return bomEncodings
					.Where(enc => enc.Preamble.SequenceEqual(buffer.Take(enc.Preamble.Length)))
					.Select(enc => enc.Encoding)
					.FirstOrDefault()
					?? Encoding.Default
					;
		}
		#endregion

		private void LoadLanguageFile(string languageFile, IDictionary<string, string> lookup)
		{
			var splitCriteria = new[] {';'};
			var trim = new[] {'|'};
			var encoding = DetectEncoding(languageFile);
			using (var fileStream = new StreamReader(languageFile, encoding))
			{
				string strLine;
				while ((strLine = fileStream.ReadLine()) != null)
				{
					// Limit of 2 splits on the first ';' only, so translations may themselves
					// contain ';'. Lines without ';' are skipped.
					var strParsing = strLine.Split(splitCriteria, 2);

					if (strParsing.Length != 2)
						continue;

					var key = strParsing[0].Trim();
					var strTranslation = strParsing[1].Trim();

					// remove |...| if part of the string
					key=key.Trim(trim);
					strTranslation=strTranslation.Trim(trim);
					// Later files and later lines overwrite earlier entries for the same key.
					lookup[key] = strTranslation;

					var escapeLength = key.Length;
					var unescapedKey = Unescaper.UnescapeSimple(key);
					// A length change means escapes were resolved; the unescaped form is stored as
					// an extra key so both spellings match.
					if (unescapedKey.Length != escapeLength)
					{
						var unescapedTranslation=Unescaper.UnescapeSimple(strTranslation);
						lookup[unescapedKey]=unescapedTranslation;
					}

				}
			}
		}

		private string[] GetMapFilesFromLanguageCode(string languagePath)
		{
			var langCode = currentCulture.TwoLetterISOLanguageName;

			// Inside a folder named for the language, every .map file is taken; elsewhere only
			// files ending ".xx.map" or "_xx.map", for example "doc.de.map".
			var dontExpectQualifiedName = new DirectoryInfo(languagePath).Name
					.Equals(langCode, StringComparison.CurrentCultureIgnoreCase);

			// only load files with name end with .en.map or _en.map for example
			var qualifiedPostFixDot = string.Format(".{0}.map",langCode);
			var qualifiedPostFixUnderscore = string.Format("_{0}.map",langCode);


			return Directory.GetFiles(languagePath, "*.map")
							.Where(file => dontExpectQualifiedName ||
										   file.EndsWith(qualifiedPostFixDot, StringComparison.CurrentCultureIgnoreCase) ||
										   file.EndsWith(qualifiedPostFixUnderscore, StringComparison.CurrentCultureIgnoreCase))
							.ToArray();
		}

		public System.Globalization.CultureInfo[] GetAvailableCultures()
		{
			var cultures = new List<string>();

			// add the default culture
			cultures.Add("en");

			foreach (var dir in mapDirectories)
			{
				if (!Directory.Exists(dir.DirectoryPath))
					continue;

				var dirs = Directory.GetDirectories(dir.DirectoryPath);


				if (dirs.Length > 0)
				{
					var subFolderCultures = dirs.Select(folder => new { folder, name = new DirectoryInfo(folder).Name })
							.Where(c => Directory.GetFiles(c.folder, "*.map").Length > 0
										&& (
											CultureInfo.GetCultures(CultureTypes.NeutralCultures).Any(cult => cult.Name == c.name)
											|| CultureInfo.GetCultures(CultureTypes.AllCultures).Any(cult => cult.Name == c.name)
											)
									)
							// select folder name here to be able to use distinct
							.Select(c => c.name)
							.Distinct();

					cultures.AddRange(subFolderCultures);
				}
			}

			// Root-level file names are scanned only when no language subfolder produced a
			// culture.
			if (cultures.Count == 1) // only the default one so lets find default maps as cultures
			{
				// search for default files with the nameing scheme doc.en.map and extract the language  using the folder path as a distinct list
				foreach (var dir in mapDirectories)
				{
					if (!Directory.Exists(dir.DirectoryPath))
						continue;

					// Takes the two characters before ".map", so "doc.de.map" yields "de"; names
					// under 8 characters are skipped.
					var cultureDefined = Directory.GetFiles(dir.DirectoryPath, "*.map")
						.Where(f => f.Length >= 8)
						.Select(file => new { file, name = file.Substring(file.Length - 6, 2) })
						.Where(c => CultureInfo.GetCultures(CultureTypes.NeutralCultures).Any(cult => cult.Name == c.name)
						            || CultureInfo.GetCultures(CultureTypes.AllCultures).Any(cult => cult.Name == c.name)
						           )
						// select folder name here to be able to use distinct
						.Select(c => c.name)
						.Distinct();

					cultures.AddRange(cultureDefined);
				}
			}

			var availableCultures = new List<System.Globalization.CultureInfo>();
			cultures.Distinct().ToList().ForEach(n =>
				availableCultures.Add(new System.Globalization.CultureInfo(n)));

			return availableCultures.ToArray();
		}

		/// <summary>
		/// Removes part of a string starting at '@@'
		/// This usually gets introuduced and translated in GALVATEC-Script
		/// </summary>
		/// <param name="strTranslated"></param>
		/// <returns></returns>
		private static string CutOffAfterAtAt(string strTranslated)
		{
			// A single '@' is kept; only "@@" truncates, e.g. "Save @@x" becomes "Save".
			int jPosAtAt = strTranslated?.IndexOf("@") ?? -1;
			if (jPosAtAt >= 0 && strTranslated.Length>jPosAtAt+1 && strTranslated.ElementAt(jPosAtAt+1)=='@')
			{
				if (jPosAtAt == 0) strTranslated = string.Empty;
				else strTranslated = strTranslated.Substring(0, jPosAtAt);
				strTranslated = strTranslated.TrimEnd();
			}
			return strTranslated;
		}

		public string Translate(string textToTranslate)
		{
			if (textToTranslate == null)
				return null;

			if (doNotTranslate)
				return textToTranslate;

			// if textToTranslate contains |...| already, then remember the leading and trailing part so that they dont get translated either
			var strParsing = textToTranslate.Split(new[] { '|' }, 3);
			if (strParsing.Length != 3)
				return textToTranslate;

			var strLeading = strParsing[0];
			textToTranslate = strParsing[1];
			var strTrailing = strParsing[2];

			string strTranslated = null;
			// Directories are searched in order and the first hit wins, so earlier directories
			// override the "lang" fallback.
			foreach (var directory in mapDirectories)
			{
				Dictionary<string, string> lookup;
				if (!translationLookups.TryGetValue(directory, out lookup))
					continue;

				if (lookup.TryGetValue(textToTranslate, out strTranslated))
					break;
			}

			if (strTranslated == null)
				strTranslated = textToTranslate;

			strTranslated = CutOffAfterAtAt(strTranslated);

			return strLeading + strTranslated + strTrailing;
		}

		public string Untranslate(string textToTranslate)
		{
			// Unlike Translate, null becomes an empty string here.
			if (textToTranslate == null)
				return "";

			if (doNotTranslate)
				return textToTranslate;

			// if textToTranslate contains |...| already, then remember the leading and trailing part so that they dont get translated either
			var strParsing = textToTranslate.Split(new[] { '|' }, 3);
			if (strParsing.Length != 3)
				return textToTranslate;

			var strLeading = strParsing[0];
			textToTranslate = strParsing[1];
			var strTrailing = strParsing[2];

			foreach (var directory in mapDirectories)
			{
				Dictionary<string, string> lookup;
				if (!translationLookups.TryGetValue(directory, out lookup))
					continue;

				// check whether the name is already the item that we are looking for

				if (lookup.ContainsValue(textToTranslate))
				{
					// if this is the case then get back the value that returns textToTranslate, which should be the item we are looking for
					var untranslatedText = lookup.Keys.FirstOrDefault(key => string.Compare(lookup[key] as string, textToTranslate, true) == 0);

					return strLeading + untranslatedText + strTrailing;
				}
			}
			return strLeading + textToTranslate + strTrailing;
		}
	}
}
