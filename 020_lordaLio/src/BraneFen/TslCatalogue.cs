/*
 * Loads a catalogue of named property sets from a shared XML file and a per-user file under local
 * application data, and writes them back. Construction runs Load, which first resolves the
 * translated names of the special default and last-inserted entries; LoadCatalogue then parses
 * both files through FillEntriesFromXml and the three Load*Property readers. The two special
 * entries are kept apart from Entries in their own fields, and when a file lacks one it is filled
 * from the other or from the first ordinary entry. Save writes the last-inserted entry to the
 * per-user file and, on a full save, every ordinary entry plus the default to the shared file. A
 * FileSystemWatcher on the shared file raises CatalogueChanged, and Refresh reloads on request.
 */
using lordaLio.Collections;
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.XPath;

namespace lordaLio.BraneFen
{
	public class TslCatalogue
	{
		public event EventHandler CatalogueChanged;

		/// <summary>
		/// Full path of the shared catalogue file, read by LoadCatalogue, written by Save and
		/// watched by fileWatcher.
		/// </summary>
		string path;
		readonly Func<string, string> translate;
		TslCatalogueEntryCollection entries;
		TslCatalogueEntry defaultEntry;
		TslCatalogueEntry lastInsertedEntry;
		FileSystemWatcher fileWatcher;
		/// <summary>
		/// Write time of the change that last raised CatalogueChanged; it starts at MinValue, so
		/// the first change event always fires.
		/// </summary>
		DateTime lastRead = DateTime.MinValue;
		/// <summary>
		/// Localized names of the two special entries, set by Load before any parsing because
		/// FillEntriesFromXml matches entry names against them.
		/// </summary>
		string defaultEntryName;
		string lastInsertedEntryName;
		/// <summary>
		/// Per-user file that holds only the last-inserted entry, named after the catalogue file.
		/// </summary>
		readonly string lastInsertedFilePath;

		public TslCatalogue(string catalogueFile, Func<string, string> translate)
		{
			path = catalogueFile;
			this.translate = translate;
			// Computing this path also creates its folder if it is missing, so construction
			// touches the file system before anything is read.
			this.lastInsertedFilePath = GetLastInsertedFilePath(Path.GetFileNameWithoutExtension(catalogueFile));
			Load();
		}

		public TslCatalogue(string catalogueFile)
			: this(catalogueFile, null)
		{ }

		void Load()
		{
			// On Refresh the collection is cleared, but defaultEntry and lastInsertedEntry keep
			// their current objects unless a file read replaces them.
			if (entries == null)
				entries = new TslCatalogueEntryCollection();
			else
				entries.Clear();

			if (translate == null)
			{
				defaultEntryName = "_Default";
				lastInsertedEntryName = "_LastInserted";
			}
			else
			{
				// The pipes are sent to translate and stripped from its answer; for example, an
				// unchanged answer "|_Default|" becomes "_Default".
				defaultEntryName = translate("|_Default|").Replace("|", "");
				lastInsertedEntryName = translate("|_LastInserted|").Replace("|", "");
			}
			LoadCatalogue();

		}

		/// <summary>
		/// Returns null rather than an empty catalogue when no file exists for tslName.
		/// </summary>
		public static TslCatalogue LoadCatalogue(string tslName, Func<string, string> translate)
		{
			string catalogueFile = GetCatalogueFilePath(tslName);
			if (File.Exists(catalogueFile) == false)
				return null;
			return new TslCatalogue(catalogueFile, translate);
		}

		public static TslCatalogue LoadCatalogue(string tslName)
		{
			return LoadCatalogue(tslName, null);
		}



		public static TslCatalogue CreateCatalogue(string tslName, Func<string, string> translate)
		{
			try
			{
				
				string catalogueFile = GetCatalogueFilePath(tslName);
				string folder = Path.GetDirectoryName(catalogueFile);
				if (Directory.Exists(folder) == false)
					Directory.CreateDirectory(folder);
				XmlElement element;
				XmlDocument xml = CreateBaseXmlCatalogueDocument(out element);
				// An existing file at this path is overwritten with a document that holds only the
				// empty root element.
				xml.Save(catalogueFile);

				return LoadCatalogue(tslName, translate);
				
			}
			catch (Exception)
			{ }
			// Reached when any step above throws, including creating the folder or saving the
			// file; the caller then sees only null.
			return null;
		}

		private static string GetCatalogueFilePath(string tslName)
		{
			// Catalogue files live in a TSL/Catalog folder below GarviNix.CompanyPath, one XML
			// file per TSL name.
			string path = Path.Combine(GarviNix.CompanyPath, "TSL", "Catalog");
			string catalogueFile = Path.Combine(path, tslName + ".xml");
			return catalogueFile;
		}

		private static string GetLastInsertedFilePath(string tslName)
		{
			string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "garvinix", "Tsl", "Catalog");
		
			if (Directory.Exists(folder) == false)
				Directory.CreateDirectory(folder);

			return Path.Combine(folder, tslName + ".xml");
		}

		static XmlReaderSettings CreateReaderSettings()
		{
			XmlReaderSettings settings = new XmlReaderSettings();
			// DTDs are refused and no resolver is set, so a catalogue containing a DOCTYPE fails
			// to parse and ends in the caller's catch.
			settings.DtdProcessing = DtdProcessing.Prohibit;
			settings.XmlResolver = null;
			return settings;
		}

		public TslCatalogueEntry LastInsertedEntry
		{
			get { return lastInsertedEntry; }
			// The setter renames the given entry to the localized special name, so value must not
			// be null.
			set
			{
				lastInsertedEntry = value;
				lastInsertedEntry.Name = lastInsertedEntryName;
			}
		}

		public TslCatalogueEntry DefaultEntry
		{
			get { return defaultEntry; }
			set
			{
				defaultEntry = value;
				defaultEntry.Name = defaultEntryName;
			}
		}

		public TslCatalogueEntryCollection Entries
		{
			get { return entries; }
		}

		public void Save(bool doFullSave = true)
		{
			// The last-inserted entry goes only to the per-user file, and it is written even when
			// doFullSave is false.
			if (lastInsertedEntry != null)
				SaveLastInserted();

			if (!doFullSave) return;

			XmlElement element;
			XmlDocument xml = CreateBaseXmlCatalogueDocument(out element);

			foreach (TslCatalogueEntry entry in entries)
				element.AppendChild(entry.GetXML(xml));

			// The default entry is written last and renamed first, so a later read matches it
			// against defaultEntryName.
			if (defaultEntry != null)
			{
				defaultEntry.Name = defaultEntryName;
				element.AppendChild(defaultEntry.GetXML(xml));
			}

			try
			{
				// OpenOrCreate combined with SetLength(0) empties an existing file before writing,
				// so a shorter document leaves no old tail behind; FileShare.Read still lets other
				// readers open the file. Writing here can also raise the watcher's Changed event.
				FileStream fileStream = new FileStream(path, FileMode.OpenOrCreate, FileAccess.Write, FileShare.Read);
				using (StreamWriter streamWriter = new StreamWriter(fileStream))
				{
					fileStream.SetLength(0);
					xml.Save(streamWriter);
					streamWriter.Close();
				}
			}
			catch (Exception e)
			{
				// Any write failure reaches the caller, unlike in SaveLastInserted.
				throw (e);
			}
		}

		static XmlDocument CreateBaseXmlCatalogueDocument(out XmlElement tslCatalogNode)
		{
			XmlDocument xml = new XmlDocument();
			XmlDeclaration declaration = xml.CreateXmlDeclaration("1.0", "UTF-8", null);
			xml.AppendChild(declaration);

			tslCatalogNode = xml.CreateElement("HSB_TSLCATALOG");
			xml.AppendChild(tslCatalogNode);
			return xml;
		}

		private void SaveLastInserted()
		{

			if (lastInsertedEntry == null) return;
			XmlElement element;
			XmlDocument xml = CreateBaseXmlCatalogueDocument(out element);

			element.AppendChild(lastInsertedEntry.GetXML(xml));

			try
			{
				// The per-user file is opened without sharing while it is being written.
				FileStream fileStream = new FileStream(lastInsertedFilePath, FileMode.OpenOrCreate, FileAccess.Write, FileShare.None);
				using (StreamWriter streamWriter = new StreamWriter(fileStream))
				{
					fileStream.SetLength(0);
					xml.Save(streamWriter);
					streamWriter.Close();
				}
			}
			catch (Exception e)
			{
				// Failures are only printed to the console and never reach the caller.
				Console.WriteLine(e);
			}
		}

		/// <summary>
		/// Returns nothing: it parses the per-user file with FillEntriesFromXml, which sorts its
		/// entries like those of any catalogue file, so a last-inserted entry found there replaces
		/// lastInsertedEntry.
		/// </summary>
		public void GetLastInsertedEntry()
		{
			string localLastInsertedFile = lastInsertedFilePath;
			// A missing file, or any read or parse error, leaves the current state unchanged.
			if (!File.Exists(localLastInsertedFile)) return;

			XPathDocument doc;
			try
			{
				FileStream fileStream = new FileStream(localLastInsertedFile, FileMode.Open, FileAccess.Read, FileShare.Read);
				using (StreamReader streamReader = new StreamReader(fileStream))
				{

					doc = new XPathDocument(XmlReader.Create(streamReader, CreateReaderSettings()));
					streamReader.Close();
				}
			}
			catch (Exception)
			{
				return;
			}
			FillEntriesFromXml(doc);
		}

		public TslCatalogueEntry NewCatalogueEntry()
		{
			// The new entry starts unnamed; if there is a default entry it gets Clone copies of
			// the default's properties, otherwise it has no properties.
			TslCatalogueEntry entry = new TslCatalogueEntry();
			entry.Name = string.Empty;
			if (DefaultEntry == null) return entry;

			foreach (TslProperty prop in defaultEntry.Properties)
				entry.Properties.Add(prop.Clone() as TslProperty);

			return entry;
		}

		public void Refresh()
		{
			Load();
		}



		private void LoadCatalogue()
		{
			bool exceptionOccured;
			try
			{
				XPathDocument doc;
				using (StreamReader streamReader = new StreamReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read)))
				{

					doc = new XPathDocument(XmlReader.Create(streamReader, CreateReaderSettings()));
					streamReader.Close();
				}
				FillEntriesFromXml(doc);
				exceptionOccured = false;
			}
			catch (Exception)
			{
				exceptionOccured = true;
			}
			// Fallback for a file that does not parse as a whole. Entries added before the first
			// attempt failed are kept, and FillEntriesFromXml skips names that repeat.
			if (exceptionOccured)
			{

				string content;
				string strResult = string.Empty;
				try
				{
					using (StreamReader streamReader = new StreamReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read)))
					{
						content = streamReader.ReadToEnd();
						streamReader.Close();
					}

					// The text is cut right after the first closing HSB_TSLCATALOG tag; for
					// example, "<HSB_TSLCATALOG>…</HSB_TSLCATALOG>xyz" keeps everything up to the
					// tag and drops "xyz".
					for (int i = 0; i < content.Length; i++)
					{
						strResult += content[i];
						if (strResult.EndsWith("</HSB_TSLCATALOG>"))
							break;
					}
					// If the cut text also fails to parse, the catalogue keeps whatever entries
					// were read so far.
					XPathDocument doc = new XPathDocument(XmlReader.Create(new MemoryStream(Encoding.UTF8.GetBytes(strResult)), CreateReaderSettings()));
					FillEntriesFromXml(doc);
				}
				catch (Exception)
				{ }
			}
			// The per-user file is read after the shared one, so a last-inserted entry found there
			// wins over one in the shared file.
			GetLastInsertedEntry();
			if (lastInsertedEntry == null)
			{
				// Checks the literal untranslated name, because an entry under the translated name
				// never reaches Entries: FillEntriesFromXml moves it to the field. Failing that, a
				// clone of the default entry, or of the first ordinary entry, is used instead.
				if (entries.Contains("_LastInserted"))
				{
					LastInsertedEntry = entries["_LastInserted"];
					lastInsertedEntry.Name = lastInsertedEntryName;
				}
				else if (defaultEntry != null)
				{
					LastInsertedEntry = defaultEntry.Clone() as TslCatalogueEntry;
					lastInsertedEntry.Name = lastInsertedEntryName;
				}
				else if (entries.Count > 0)
				{
					LastInsertedEntry = entries[0].Clone() as TslCatalogueEntry;
					lastInsertedEntry.Name = lastInsertedEntryName;
				}
			}

			// Resolved after the last-inserted entry, so a missing default can be copied from it;
			// the fallback chain mirrors the one above.
			if (defaultEntry == null)
			{
				if (entries.Contains("_Default"))
				{
					DefaultEntry = entries["_Default"];
					defaultEntry.Name = defaultEntryName;
				}
				else if (lastInsertedEntry != null)
				{
					DefaultEntry = lastInsertedEntry.Clone() as TslCatalogueEntry;
					defaultEntry.Name = defaultEntryName;
				}
				else if (entries.Count > 0)
				{
					DefaultEntry = entries[0].Clone() as TslCatalogueEntry;
					defaultEntry.Name = defaultEntryName;
				}
			}
			// The watcher is created only once, so Refresh reuses it and never attaches the
			// handler twice.
			if (fileWatcher == null)
			{
				FileInfo info = new FileInfo(path);
				fileWatcher = new FileSystemWatcher(info.DirectoryName, info.Name);
				fileWatcher.Changed += fileWatched_Changed;
				fileWatcher.EnableRaisingEvents = true;
				fileWatcher.IncludeSubdirectories = false;
			}
		}

		void FillEntriesFromXml(XPathDocument doc)
		{
			// The //HSB_ENTRY query finds entries at any depth, in document order.
			XPathNodeIterator iterator = doc.CreateNavigator().Select("//HSB_ENTRY");
			while (iterator.MoveNext())
			{
				TslCatalogueEntry entry = new TslCatalogueEntry();
				XPathNodeIterator propertyIterator = iterator.Current.SelectChildren(XPathNodeType.Element);
				while (propertyIterator.MoveNext())
				{
					TslProperty property = null;
					switch (propertyIterator.Current.Name)
					{
						case "HSB_NAME":
							entry.Name = propertyIterator.Current.Value;
							break;
						case "PROPDOUBLE":
							property = LoadDoubleProperty(propertyIterator.Current);
							break;
						case "PROPINT":
							property = LoadIntProperty(propertyIterator.Current);
							break;
						case "PROPSTRING":
							property = LoadStringProperty(propertyIterator.Current);
							break;
						default:
							break;
					}
					// Child elements of an unknown kind, and properties with no name, are dropped.
					if (property != null && string.IsNullOrEmpty(property.Name) == false)
						entry.Properties.Add(property);
				}
				// Names are compared case-insensitively using the current culture. Special entries
				// go to their fields and replace earlier ones, while an ordinary entry whose name
				// is already in Entries is skipped, so the first one read wins.
				if (entry.Name.Equals(defaultEntryName, StringComparison.CurrentCultureIgnoreCase))
					defaultEntry = entry;
				else if (entry.Name.Equals(lastInsertedEntryName, StringComparison.CurrentCultureIgnoreCase))
					lastInsertedEntry = entry;
				else if (!entries.Contains(entry.Name))
					entries.Add(entry);
			}
		}

		void fileWatched_Changed(object sender, FileSystemEventArgs e)
		{
			DateTime lastWriteTime = File.GetLastWriteTime(e.FullPath);
			// Only a write time more than one second after the last reported one raises the event,
			// so a burst of Changed events from one save yields a single notification; for
			// example, writes at 10.0 s and 10.4 s are reported once.
			if (lastWriteTime.Subtract(lastRead).TotalSeconds > 1)
			{
				OnCatalogueChanged();
				lastRead = lastWriteTime;
			}
		}

		void OnCatalogueChanged()
		{
			if (CatalogueChanged != null)
				CatalogueChanged(this, EventArgs.Empty);
		}


		TslProperty LoadStringProperty(XPathNavigator xPathNavigator)
		{
			TslStringProperty property = null;
			// Reads each attribute of the element by name. Missing attributes keep their defaults
			// (enum index -1, index and line number 0, empty strings), and unknown ones are
			// ignored. A non-numeric value in a number attribute makes int.Parse throw, which ends
			// the whole load attempt.
			if (xPathNavigator.MoveToFirstAttribute())
			{
				string name = string.Empty;
				string description = string.Empty;
				string value = string.Empty;
				int enumIndex = -1;
				int index = 0;
				int lineNumber = 0;
				do
				{
					switch (xPathNavigator.Name)
					{
						case "strName":
							name = xPathNavigator.Value;
							break;
						case "strDesc":
							description = xPathNavigator.Value;
							break;
						case "strValue":
							value = xPathNavigator.Value;
							break;
						case "nEnumIndex":
							enumIndex = int.Parse(xPathNavigator.Value);
							break;
						case "nIndex":
							index = int.Parse(xPathNavigator.Value);
							break;
						case "nVersion":
							int version = int.Parse(xPathNavigator.Value);
							break;
						case "nLineNr":
							lineNumber = int.Parse(xPathNavigator.Value);
							break;
						default:
							break;
					}
				}
				while (xPathNavigator.MoveToNextAttribute());
				property = new TslStringProperty(name, index, null, description);
				property.EnumIndex = enumIndex;
				property.Value = value;
				property.LineNumber = lineNumber;
			}
			// After the attribute loop the navigator sits on an attribute; MoveToParent puts it
			// back on the property element.
			xPathNavigator.MoveToParent();
			return property;
		}

		TslProperty LoadIntProperty(XPathNavigator xPathNavigator)
		{
			TslIntegerProperty property = null;
			if (xPathNavigator.MoveToFirstAttribute())
			{
				string name = string.Empty;
				string description = string.Empty;
				int enumIndex = -1;
				int index = 0;
				int value = 0;
				int lineNumber = 0;
				do
				{
					switch (xPathNavigator.Name)
					{
						case "strName":
							name = xPathNavigator.Value;
							break;
						case "strDesc":
							description = xPathNavigator.Value;
							break;
						case "lValue":
							value = int.Parse(xPathNavigator.Value);
							break;
						case "nEnumIndex":
							enumIndex = int.Parse(xPathNavigator.Value);
							break;
						case "nIndex":
							index = int.Parse(xPathNavigator.Value);
							break;
						case "nVersion":
							int version = int.Parse(xPathNavigator.Value);
							break;
						case "nLineNr":
							lineNumber = int.Parse(xPathNavigator.Value);
							break;
						default:
							break;
					}
				}
				while (xPathNavigator.MoveToNextAttribute());
				property = new TslIntegerProperty(name, index, null, description);
				property.EnumIndex = enumIndex;
				property.Value = value;
				property.LineNumber = lineNumber;
			}
			xPathNavigator.MoveToParent();
			return property;
		}

		TslProperty LoadDoubleProperty(XPathNavigator xPathNavigator)
		{
			TslDoubleProperty property = null;
			if (xPathNavigator.MoveToFirstAttribute())
			{
				string name = string.Empty;
				string description = string.Empty;
				int enumIndex = -1;
				int index = 0;
				int lineNumber = 0;
				UnitType unitType = UnitType.Length;
				double value = 0;
				do
				{
					switch (xPathNavigator.Name)
					{
						case "strName":
							name = xPathNavigator.Value;
							break;
						case "strDesc":
							description = xPathNavigator.Value;
							break;
						case "dValue":
							// double.Parse reads the value using the current culture's number
							// format.
							value = double.Parse(xPathNavigator.Value);
							break;
						case "nEnumIndex":
							enumIndex = int.Parse(xPathNavigator.Value);
							break;
						case "nIndex":
							index = int.Parse(xPathNavigator.Value);
							break;
						case "nVersion":
							int version = int.Parse(xPathNavigator.Value);
							break;
						case "nUnitType":
							int res;
							// nUnitType may be a number, which is cast directly to UnitType, or a
							// member name, which is read with Enum.Parse.
							if (int.TryParse(xPathNavigator.Value, out res))
								unitType = (UnitType)int.Parse(xPathNavigator.Value);
							else
								unitType = (UnitType)Enum.Parse(typeof(UnitType), xPathNavigator.Value);
							break;
						case "nLineNr":
							lineNumber = int.Parse(xPathNavigator.Value);
							break;
						default:
							break;
					}
				}
				while (xPathNavigator.MoveToNextAttribute());

				// Angle values are stored in radians; for example, a file value of 90 becomes 90 *
				// π / 180 ≈ 1.5708.
				if (unitType == UnitType.Angle)
					value = value * Math.PI / 180.0;

				property = new TslDoubleProperty(name, index, null, description);
				property.EnumIndex = enumIndex;
				property.Value = value;
				property.LineNumber = lineNumber;
				property.UnitType = unitType;
			}
			xPathNavigator.MoveToParent();
			return property;
		}
	}
}
