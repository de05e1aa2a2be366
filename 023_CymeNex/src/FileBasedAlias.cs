/*
 * Keeps each alias set as an XML file named "{name}Aliases.dat" in an "Aliases" folder below a
 * base directory, and builds lookup, listing, create, rename and delete on those files. Loading by
 * name tries the Aliases folder first, then the base directory; a file found only in the base
 * directory is rewritten into the Aliases folder and removed from the base. The global set has an
 * empty name and so lives in "Aliases.dat".
 */
using System;
using System.Collections.Generic;
using System.IO;
using garviNix.General;
using lordaLio.Collections;
using lordaLio.Formatters;
using NLog;
namespace CymeNex
{
	public class FileBasedAlias : IAlias
	{
		private static readonly Logger logger = LogManager.GetCurrentClassLogger();
		private string aliasPath;
		private string strCompanyPath;
		public FileBasedAlias(string strCompPath)
		{
			strCompanyPath = strCompPath;
			aliasPath = Path.Combine(strCompanyPath, "Aliases");
		}
		public AliasSet GetAliasSet(string setName)
		{
			// A missing file yields an empty set named setName rather than an error.
			AliasSet aliasSet = new AliasSet();
			LoadAliasFile(aliasSet, aliasPath, setName);
			return aliasSet;
		}

		public AliasSet GetGlobal()
		{
			AliasSet aliasSet = new AliasSet();
			LoadAliasFile(aliasSet, aliasPath, string.Empty);
			return aliasSet;
		}
		public AliasSet Add(string name)
		{
			// An existing set is returned as stored; otherwise an empty file is written and the
			// new set returned.
			if (Exists(name))
			{
				AliasSet aliasSet = new AliasSet();
				LoadAliasFile(aliasSet, aliasPath, name);
				return aliasSet;
			}

			var newSet = new AliasSet();
			newSet.Name = name;
			Save(newSet);
			return newSet;
		}
		public IEnumerable<AliasSet> GetAliasSets()
		{
			if (!Directory.Exists(aliasPath))
			{
				yield break;
			}
			string[] files = Directory.GetFiles(aliasPath, "*Aliases.Dat", SearchOption.TopDirectoryOnly);
			foreach (string fileName in files)
			{
				FileInfo fileInfo = new FileInfo(fileName);
				// The search pattern also finds the global "Aliases.dat", which this check leaves
				// out of the listing.
				if (!fileInfo.Name.Equals("Aliases.dat", StringComparison.OrdinalIgnoreCase))
				{
					AliasSet aliasSet = new AliasSet();
					// This overload leaves Name unset, so it is derived from the file name, e.g.
					// "PumpAliases.dat" gives "Pump".
					LoadAliasFile(aliasSet, fileInfo.FullName);
					yield return aliasSet;
				}
			}
		}

		public void Rename(string fromName, string toName)
		{
			if (!Exists(fromName))
			{
				return;
			}
			// A target that already exists is refused unless it differs from the source only by
			// case, so "pump" can become "Pump".
			if (Exists(toName) && !string.Equals(fromName, toName, StringComparison.OrdinalIgnoreCase))
			{
				return;
			}

			var aliasSet = new AliasSet();
			LoadAliasFile(aliasSet, aliasPath, fromName);
			// Deleting before saving keeps a case-only rename from removing the file it has just
			// written where file names ignore case.
			Delete(fromName);
			aliasSet.Name = toName;
			Save(aliasSet);
		}
		public void Delete(string name)
		{
			if (!Exists(name))
			{
				return;
			}

			File.Delete(Path.Combine(aliasPath, $@"{name}Aliases.dat"));
		}
		public bool Exists(string name)
		{
			return File.Exists(Path.Combine(aliasPath, $@"{name}Aliases.dat"));
		}
		public void Save(AliasSet set)
		{
			HsbMap hsbMap = set.SaveToMap();
			if (!Directory.Exists(aliasPath))
			{
				// Creating the folder on first save lets later Exists and load calls find files
				// there.
				Directory.CreateDirectory(aliasPath);
				logger.Info("Alias path '{0}' created.", aliasPath);
			}
			string filePath = Path.Combine(aliasPath, $@"{set.Name}Aliases.dat");
			hsbMap.WriteToFile(filePath, FormatterEngineType.Xml);
			set.AliasSetSource = filePath;
		}
		private static void LoadAliasFile(AliasSet set, string aliasSetFilePath)
		{
			HsbMap map = new HsbMap(aliasSetFilePath, FormatterEngineType.Xml);
			set.LoadFromMap(map);
			set.AliasSetSource = aliasSetFilePath;
			// The named overload sets Name beforehand, so the file name is used only when the
			// caller did not.
			if (set.Name == null)
			{
				set.Name = Path.GetFileNameWithoutExtension(new FileInfo(aliasSetFilePath).Name).Replace("Aliases", "");
			}
		}
		private void LoadAliasFile(AliasSet set, string path, string name)
		{
			set.Name = name;
			bool foundInCompanyPath = false;
			string filePath = Path.Combine(path, $@"{name}Aliases.dat");
			if (!File.Exists(filePath))
			{
				logger.Info("Alias file '{0}' not found.", filePath);
				// Fallback to a file placed directly in the base directory.
				filePath = Path.Combine(strCompanyPath, $@"{name}Aliases.dat");
				if (!File.Exists(filePath))
				{
					logger.Info("Alias file '{0}' not found.", filePath);
					return;
				}
				foundInCompanyPath = true;
			}
			LoadAliasFile(set, filePath);
			if (foundInCompanyPath)
			{
				// Moves the set into the Aliases folder so the next load finds it there.
				Save(set);
				File.Delete(filePath);
			}
		}

		public string GetAlias(string setName, string value)
		{
			// Each call reads the file again; nothing is cached between lookups.
			AliasSet aliasSet = new AliasSet();
			LoadAliasFile(aliasSet, aliasPath, setName);
			return aliasSet.Match(value);
		}
	}
}
