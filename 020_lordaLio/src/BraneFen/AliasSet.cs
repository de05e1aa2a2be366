using lordaLio.Collections;
using lordaLio.Formatters;
using NLog;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;

namespace lordaLio.BraneFen
{
    /// <summary>
    /// An expression with optional '*' wildcards and the text returned when a value matches it.
    /// </summary>
    public class Alias
    {
        public Alias()
        {
            Text = string.Empty;
            Expression = string.Empty;
        }

        public string Expression { get; set; }
        public string Text { get; set; }

        public string Match(Object value)
        {
            if (value == null || Expression == null)
            {
                return null;
            }
            string strValue;
            // Doubles are formatted invariantly so a decimal value always shows a point whatever
            // the culture.
            if (typeof(double).IsAssignableFrom(value.GetType()))
            {
                strValue = Convert.ToDouble(value).ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
            else
            {
                strValue = value.ToString();
            }
            if (WildCardEquals(strValue, Expression))
            {
                return Text;
            }
            return null;
        }

        private bool WildCardEquals(string searchIn, string searchFor)
        {
            var opts = RegexOptions.IgnoreCase;
            // Only '*' is a wildcard; everything else is escaped, so "2*" matches "2.5" and "20"
            // but "2.5" matches only itself, ignoring case.
            if (searchFor.Contains("*"))
            {
                string pattern = string.Format("^{0}$", Regex.Escape(searchFor).Replace("\\*", ".*"));
                return Regex.IsMatch(searchIn, pattern, opts);
            }
            return searchIn.Equals(searchFor, StringComparison.OrdinalIgnoreCase);
        }

        internal void LoadFromMap(HsbMap map)
        {
            Expression = map.Get<string>("Expression", string.Empty);
            Text = map.Get<string>("Text", string.Empty);
        }

        internal HsbMap SaveToMap()
        {
            var map = new HsbMap("Alias");
            map.Add("Expression", Expression);
            map.Add("Text", Text);
            return map;
        }
    }

    /// <summary>
    /// A named list of aliases read from and saved to "&lt;name&gt;Aliases.dat" in the company
    /// alias folder, with a shared cache of loaded sets.
    /// </summary>
    public class AliasSet
    {
        private List<Alias> aliases = new List<Alias>();
        private static readonly Logger logger = LogManager.GetLogger("lordaLio.BraneFen.Alias");
        private static readonly ConcurrentDictionary<string, AliasSet> aliasSetCache = 
            new ConcurrentDictionary<string, AliasSet>(StringComparer.OrdinalIgnoreCase);
        private static FileSystemWatcher aliasSetWatcher;
        private static string aliasPath;

        static AliasSet()
        {
            // The folder and watcher are set up once per process, and again whenever the company
            // path changes.
            InitialiseAliases();
            GarviNix.CompanyPathChanged += new EventHandler(GarviNix_CompanyPathChanged);
        }

        private static void InitialiseAliases()
        {
            aliasPath = Path.Combine(GarviNix.CompanyPath, "Aliases");
            if (!Directory.Exists(aliasPath))
            {
                Directory.CreateDirectory(aliasPath);
                logger.Info($"Alias path '{aliasPath}' created.");
            }

            var file = Path.Combine(aliasPath, $"Aliases.dat");
            if (!File.Exists(file))
            {
                // Makes sure the unnamed generic set exists on disk.
                Add(string.Empty);
            }

            // The old watcher is unhooked before a new one is made so events from the old folder
            // stop clearing the cache.
            if (aliasSetWatcher != null)
            {
                aliasSetWatcher.EnableRaisingEvents = false;
                aliasSetWatcher.Changed -= new FileSystemEventHandler(AliasSetWatcher_Changed);
                aliasSetWatcher.Created -= new FileSystemEventHandler(AliasSetWatcher_Changed);
                aliasSetWatcher.Deleted -= new FileSystemEventHandler(AliasSetWatcher_Changed);
                aliasSetWatcher.Renamed -= new RenamedEventHandler(AliasSetWatcher_Changed);
                aliasSetWatcher = null;
            }

            aliasSetWatcher = new FileSystemWatcher(aliasPath);
            aliasSetWatcher.Changed += new FileSystemEventHandler(AliasSetWatcher_Changed);
            aliasSetWatcher.Created += new FileSystemEventHandler(AliasSetWatcher_Changed);
            aliasSetWatcher.Deleted += new FileSystemEventHandler(AliasSetWatcher_Changed);
            aliasSetWatcher.Renamed += new RenamedEventHandler(AliasSetWatcher_Changed);
            aliasSetWatcher.EnableRaisingEvents = true;
        }

        private static void GarviNix_CompanyPathChanged(object sender, EventArgs e)
        {
            // Cached sets belong to the old folder, so they are dropped before reloading.
            aliasSetCache.Clear();
            InitialiseAliases();
        }

        private static void AliasSetWatcher_Changed(object sender, FileSystemEventArgs e)
        {
            // Any file change in the folder empties the whole cache, so the next GetAliasSet reads
            // from disk again.
            aliasSetCache.Clear();
        }

        public IList<Alias> Aliases { get { return aliases;}}

        /// <summary>
        /// Creates an <see cref="AliasSet">AliasSet</see> which does not have a name. This AliasSet
        /// will thus search in the generic AliasSet only and not in the company or project
        /// specific AliasSets. See <see cref="AliasSet(string)">AliasSet</see> for a way to 
        /// specify the AliasSet name.
        /// <para>See <see cref="AliasSet(string)">AliasSet(string)</see> for more information on 
        /// how to specify an AliasSet name.</para>
        /// </summary>
        public static AliasSet Global()
        {
            return new AliasSet(string.Empty);
        }
        /// <summary>
        /// Adds an alias set with the specified name to the default alias set folder
        /// and returns the new <see cref="AliasSet">AliasSet</see> object.
        /// <para>If the alias set already exists the existing one is returned.</para> 
        /// </summary>
        /// <param name="name">The name to give this aliased set.</param>
        /// <returns><see cref="AliasSet"/> the new instance.</returns>
        public static AliasSet Add(string name)
        {
            // An existing set is returned rather than overwritten.
            if (Exists(name))
            {
                return GetAliasSet(name);
            }
            AliasSet a = new AliasSet { Name = name };
            a.Save();
            return a;
        }

        /// <summary>
        /// Factory method for caching instances of existing AliasSets. If the AliasSet instance
        /// has already been created it will be in the cache and this cached item will be 
        /// returned. If there is no instance in the cache then a new <see cref="AliasSet">AliasSet</see> 
        /// object is created.
        /// </summary>
        /// <param name="name">The name of the AliasSet</param>
        public static AliasSet GetAliasSet(string name)
        {
            // Names are matched ignoring case; if two threads miss at once both load, and the
            // first added stays cached.
            if (!aliasSetCache.TryGetValue(name, out AliasSet result))
            {
                result = new AliasSet(name);
                aliasSetCache.TryAdd(name, result);
            }
            return result;
        }

        /// <summary>
        /// Gets a sequence of existing <see cref="AliasSet">AliasSets</see> in the company folder.
        /// </summary>
        public static IEnumerable<AliasSet> GetAliasSets()
        {
            // The generic set file is skipped; other sets are read fresh, bypassing the cache.
            string[] aliasSetFiles = Directory.GetFiles(aliasPath, "*Aliases.Dat", SearchOption.TopDirectoryOnly);
            foreach (string file in aliasSetFiles)
            {
                FileInfo fi = new FileInfo(file);
                if (!fi.Name.Equals("Aliases.dat", StringComparison.OrdinalIgnoreCase))
                {
                    AliasSet set = new AliasSet();
                    set.LoadAliasFile(fi.FullName);
                    yield return set;
                }
            }
        }

        /// <summary>
        /// Renames the specified AliasSet to the given name. Note that this cannot be 
        /// undone once the file has been written to disk.
        /// </summary>
        /// <param name="fromName">The AliasSet name to rename.</param>
        /// <param name="toName">The new name to give this AliasSet.</param>
        public static void Rename(string fromName, string toName)
        {
            if (!Exists(fromName))
            {
                return;
            }
            if (Exists(toName) && !string.Equals(fromName, toName, StringComparison.OrdinalIgnoreCase))
            {
                return;
            }
            // Read before deleting, since the set's aliases exist only in its file.
            AliasSet a = GetAliasSet(fromName);
            Delete(fromName);
            a.Name = toName;
            a.Save();
        }

        /// <summary>
        /// Deletes the specified AliasSet from disk.
        /// </summary>
        /// <param name="name">The AliasSet name to delete.</param>
        public static void Delete(string name)
        {
            if (!Exists(name))
            {
                return;
            }
            // Does nothing if the file is missing.
            File.Delete(Path.Combine(aliasPath, $"{name}Aliases.dat"));
        }

        /// <summary>
        /// Checks whether the AliasSet with the given name already exists by checking for 
        /// the existence of the corresponding file on disk.
        /// <para>See <see cref="AliasSet(string)">AliasSet(string)</see> for more information on 
        /// how to specify an AliasSet name.</para>
        /// </summary>
        /// <param name="name">The name of the AliasSet to check for.</param>
        public static bool Exists(string name)
        {
            return File.Exists(Path.Combine(aliasPath, $"{name}Aliases.dat"));
        }

        /// <summary>
        /// Reads the <see cref="AliasSet">AliasSet</see> with the specified name from disk.
        /// <para>This constructor does not use the cache. Use 
        /// <see cref="GetAliasSet">GetAliasSet</see>() to get a cached instance.</para>
        /// <para>This constructor should only be called when a new AliasSet object is to be read
        /// from disk regardless of whether there is an instance in the cache.</para>
        /// </summary>
        /// <param name="name">The name of the AliasSet to read and create.</param>
        public AliasSet(string name)
        {
            LoadAliasFile(aliasPath, name);
        }

        /// <summary>
        /// Hide default constructor.
        /// </summary>
        private AliasSet()
        {
        }

        /// <summary>
        /// Saves the AliasSet using the defined <see cref="Name"/>. If a file with 
        /// that name already exists it is overwritten.
        /// </summary>
        public void Save()
        {
            HsbMap map = new HsbMap();
            foreach (var kw in aliases)
            {
                map.Add(kw.SaveToMap());
            }
            if (!Directory.Exists(aliasPath))
            {
                Directory.CreateDirectory(aliasPath);
                logger.Info($"Alias path '{aliasPath}' created.");
            }

            string file = Path.Combine(aliasPath, $"{Name}Aliases.dat");
            map.WriteToFile(file, FormatterEngineType.Dxx);
            AliasSetSource = file;
        }

        /// <summary>
        /// Gets the name of the AliasSet.
        /// </summary>
        public string Name
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the file path from which the alias set was read or to which it was saved.
        /// </summary>
        public string AliasSetSource
        {
            get;
            private set;
        }

        private void LoadAliasFile(string aliasSetFilePath)
        {
            HsbMap map = new HsbMap(aliasSetFilePath, FormatterEngineType.Dxx);
            foreach (HsbMap m in map.GetEntries<HsbMap>("Alias"))
            {
                Alias a = new Alias();
                a.LoadFromMap(m);
                aliases.Add(a);
            }

            AliasSetSource = aliasSetFilePath;

            if (Name == null)
            {
                // Takes the name from the file, so "WallAliases.dat" gives "Wall".
                Name = Path.GetFileNameWithoutExtension(new FileInfo(aliasSetFilePath).Name).Replace("Aliases", "");
            }
        }

        private void LoadAliasFile(string path, string name) 
        {
            // The name is set first, so a set whose file is missing is still named but holds no
            // aliases.
            Name = name;

            bool isTakenFromServer = false;
            string file = Path.Combine(path, $"{name}Aliases.dat");
            if (!File.Exists(file))
            {
                logger.Info($"Alias file '{file}' not found.");
                file = Path.Combine(GarviNix.CompanyPath, $"{name}Aliases.dat");
                if (!File.Exists(file))
                {
                    logger.Info($"Alias file '{file}' not found.");
                    return;
                }
                else
                {
                    // Located on the server so flag that it must be saved
                    // to ensure that changes are written to file.
                    isTakenFromServer = true;
                }
            }

            LoadAliasFile(file);

            if (isTakenFromServer)
            {
                // Saved into the alias folder before the company-folder copy is deleted, so its
                // data is not lost.
                Save();
                // Delete the file so that any other AliasSet can be found
                // later down the hierarchy.
                File.Delete(file);
            }
        }

        public string Match(Object value)
        {
            // Aliases are tried in list order and the first match wins, so order matters when
            // expressions overlap.
            foreach (Alias a in aliases)
            {
                string match = a.Match(value);
                if (match != null)
                {
                    return match;
                }
            }
            return null;
        }
    }
}
