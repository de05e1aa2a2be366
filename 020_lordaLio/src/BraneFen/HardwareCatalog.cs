/*
 * Keeps an observable list of hardware catalog entries and moves it to and from an HsbMap file in
 * the Dxx format, by default "nhardware.dat" in the "Abbund" folder under the project's company
 * path. A collection-changed handler keeps each entry's Parent pointing at this catalog as entries
 * are added or removed. Loading takes the unit system from the map and rebuilds the entries from
 * each "Hardware" sub-map, and Convert does the same after converting a map made by ToMap. Saving
 * first tries to copy the old file to a backup, beside it or under local application data, and
 * then writes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using System.Collections.ObjectModel;
using System.Collections.Specialized;
using lordaLio.Collections;
using HsbFormatters = lordaLio.Formatters;

namespace lordaLio.BraneFen
{
    /// <summary>
    /// Hardware catalog
    /// </summary>
    public sealed class HardwareCatalog : IEnumerable<HardwareCatalogEntry>, IUnitSystemAware
    {
        #region Fields

        /// <summary>
        /// One logger shared by every catalog instance, used by the static open methods as well.
        /// </summary>
        private static LogHelper LogHelper = new LogHelper(typeof(HardwareCatalog));
        #endregion

        #region Construction

        /// <summary>
        /// Each constructor chains here or calls it, so Entries exists and the Parent-tracking
        /// handler is subscribed before any entry is loaded.
        /// </summary>
        private HardwareCatalog()
        {
            this.Entries = new ObservableCollection<HardwareCatalogEntry>();
            this.Entries.CollectionChanged += Entries_CollectionChanged;
        }

        /// <summary>
        /// Add and Insert raise NewItems, Remove raises OldItems, and replacing by index raises
        /// both. ObservableCollection.Clear raises a Reset with neither, so entries dropped by
        /// Clear or by a reload keep their old Parent value.
        /// </summary>
        private void Entries_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (var item in e.NewItems)
                {
                    (item as HardwareCatalogEntry).Parent = this;
                }
            }
            if (e.OldItems != null)
            {
                foreach (var item in e.OldItems)
                {
                    (item as HardwareCatalogEntry).Parent = null;
                }
            }
        } 
        #endregion

        #region Init

        /// <summary>
        /// Loads from an in-memory map without touching a file, so HardwareCatalogFilePath stays
        /// null for catalogs built this way.
        /// </summary>
        internal HardwareCatalog(HsbMap map, Project parentProject) : this()
        {
            this.ParentProject = parentProject;
            LoadFromMap(map);
        }

        /// <summary>
        /// Opens the hardware catalog for the specified parent project.
        /// </summary>
        /// <param name="parentProject">The parent project.</param>
        /// <returns></returns>
        public static HardwareCatalog OpenHardwareCatalog(Project parentProject)
        {
            // A missing project or project info gives null rather than an exception.
            if (parentProject == null)
            {
                return null;
            }

            var pi = parentProject.ProjectInfo;
            if (pi == null)
            {
                return null;
            }

            // The folder is not created here; if it is missing the open fails with null.
            var abbundFolder = GetAbbundFolder(pi);
            if (!Directory.Exists(abbundFolder))
            {
                return null;
            }

            string hardwareCatalogFileName = Path.Combine(abbundFolder, "nhardware.dat");
            return OpenHardwareCatalog(parentProject, hardwareCatalogFileName);
        }

        /// <summary>
        /// Opens the hardware catalog for the specified parent project and catalog file name.
        /// </summary>
        /// <param name="parentProject">The parent project.</param>
        /// <param name="catalogFileName">Name of the catalog file.</param>
        /// <returns></returns>
        public static HardwareCatalog OpenHardwareCatalog(Project parentProject, string catalogFileName)
        {
            if (parentProject == null)
            {
                return null;
            }

            var pi = parentProject.ProjectInfo;
            if (pi == null)
            {
                return null;
            }

            // A missing file is created empty, so a first open in a valid folder gives an empty
            // catalog instead of null.
            if (!CreateEmptyCatalogIfNone(catalogFileName))
            {
                return null;
            }

            // The project's length and angle units become the target units, and the loaded catalog
            // is converted to them if its stored units differ.
            return OpenHardwareCatalog(catalogFileName, new UnitSystem(pi.LengthUnit, pi.AngleUnit), parentProject);
        }

        /// <summary>
        /// Returns true when the file already exists or was just created as a zero-length file.
        /// Returns false only when creation throws, and the exception is logged.
        /// </summary>
        private static bool CreateEmptyCatalogIfNone(string catalogFileName)
        {
            bool result;
            if (!File.Exists(catalogFileName))
            {
                try
                {
                    // Opening and at once disposing the writer is what creates the empty file.
                    using (var sw = new StreamWriter(catalogFileName))
                    {
                    }
                    result = true;
                }
                catch (Exception e)
                {
                    LogHelper.Log.Error(e, "Could not create hardware catalog file");
                    result = false;
                }
            }
            else
            {
                return true;
            }

            return result;
        }

        /// <summary>
        /// Used by both open and save, so they resolve the same catalog file.
        /// </summary>
        private static string GetAbbundFolder(ProjectInfo projectInfo)
        {
            return Path.Combine(projectInfo.CompanyPath, "Abbund");
        }

        /// <summary>
        /// Saves the hardware catalog.
        /// </summary>
        /// <param name="projectInfo">The project information.</param>
        /// <returns></returns>
        public bool SaveHardwareCatalog(ProjectInfo projectInfo)
        {
            // Exceptions from building the path, for example a null CompanyPath, are logged and
            // reported as false.
            try
            {
                if (projectInfo == null)
                {
                    return false;
                }

                // Unlike opening, saving does not create the catalog file when the folder is
                // missing; it returns false.
                var abbundFolder = GetAbbundFolder(projectInfo);
                if (!Directory.Exists(abbundFolder))
                {
                    return false;
                }

                string hardwareCatalogFileName = Path.Combine(abbundFolder, "nhardware.dat");
                return SaveHardwareCatalog(hardwareCatalogFileName);
            }
            catch (Exception e)
            {
                LogHelper.Log.Error("Error writing catalog: " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Saves the hardware catalog.
        /// </summary>
        /// <param name="fileName">The path to the file to save.</param>
        /// <returns></returns>
        public bool SaveHardwareCatalog(string fileName)
        {
            try
            {
                var hardwareCatalogMap = this.ToMap();
                if (hardwareCatalogMap == null)
                {
                    return false;
                }

                // For "C:\data\nhardware.dat" the backup name is "nhardwarebk.dat" in "C:\data".
                var fileNameBKFile = Path.GetFileNameWithoutExtension(fileName) + "bk" + Path.GetExtension(fileName);
                var backupFileName = Path.Combine(Path.GetDirectoryName(fileName), fileNameBKFile);

                //  make a backup if possible but do not stop if it fails! (It fails many times!)
                if (File.Exists(fileName) && !File.Exists(backupFileName))
                {
                    // A backup is attempted only while none exists yet, so the first backup is
                    // kept and later saves never overwrite it.
                    try
                    {
                        File.Copy(fileName, backupFileName, true);
                    }
                    catch (Exception ex)
                    {
                        // If copying beside the file fails, the same backup name is tried under
                        // LocalApplicationData\lordaLio\HardwareCatalog. If that also throws, the
                        // save stops and returns false without overwriting the catalog.
                        try
                        {
                            LogHelper.Log.Error(ex, "Error trying to save hardware catalog backup first attemp.");

                            var applicationDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                            var altesHardwareCatalogBackupFolder = Path.Combine(applicationDataFolder, @"lordaLio\HardwareCatalog");
                            if (!Directory.Exists(altesHardwareCatalogBackupFolder))
                            {
                                Directory.CreateDirectory(altesHardwareCatalogBackupFolder);
                            }

                            var alteHardwareCatalogBackupFileName = Path.Combine(altesHardwareCatalogBackupFolder, fileNameBKFile);

                            // An existing fallback backup is left as it is and the save continues.
                            if (File.Exists(fileName) && !File.Exists(alteHardwareCatalogBackupFileName))
                            {
                                File.Copy(fileName, alteHardwareCatalogBackupFileName, true);
                            }
                        }
                        catch (Exception ex2)
                        {
                            LogHelper.Log.Error(ex2, "Error trying to save hardware catalog backup second attemp. Function will exit");
                            return false;
                        }

                    }

                }

                // Reached only after the backup step succeeded, was skipped, or found a backup
                // already present.
                hardwareCatalogMap.WriteToFile(fileName, HsbFormatters.FormatterEngineType.Dxx);
                return true;
            }
            catch (Exception e)
            {
                LogHelper.Log.Error("Error writing map hardware catalog: " + e.Message);
                return false;
            }
        }


        /// <summary>
        /// Opens the hardware catalog from a map file.
        /// </summary>
        /// <param name="filename">Path to the hardware catalog map file.</param>
        /// <param name="unitSystem">The unit system.</param>
        /// <param name="parentProject">The parent project.</param>
        /// <returns>The hardware catalog.</returns>
        public static HardwareCatalog OpenHardwareCatalog(string filename, UnitSystem unitSystem, Project parentProject)
        {
            //  create an empty file if none exists
            if (!CreateEmptyCatalogIfNone(filename))
            {
                return null;
            }

            try
            {
                // The file is read first; HardwareCatalogFilePath is set only on this path.
                var map = new HsbMap(filename, HsbFormatters .FormatterEngineType.Dxx);
                var hardwareCatalog = new HardwareCatalog() {ParentProject = parentProject };
                hardwareCatalog.HardwareCatalogFilePath = filename;
                hardwareCatalog.LoadFromMap(map);
                // Convert returns at once for a null target, so a null unitSystem leaves the
                // catalog in the units stored in the file.
                if (hardwareCatalog.UnitSystem != unitSystem)
                {
                    hardwareCatalog.Convert(unitSystem);
                }
                return hardwareCatalog;
            }
            catch (Exception ex)
            {
                // Any read or parse failure is logged and gives null; the file is left as it was.
                LogHelper.Log.Error(ex, "Error loading the catalog file. Message: " + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Does nothing for a null target or when the units already match. Otherwise it serializes
        /// to a map, converts the map, and reloads, so new entry objects replace the old ones.
        /// </summary>
        public void Convert(UnitSystem unitSystemTo)
        {
            if (unitSystemTo == null)
            {
                return;
            }

            if (this.UnitSystem == unitSystemTo)
            {
                return;
            }

            //  get the current map
            var map = this.ToMap();
            //  convert it
            map.Convert(unitSystemTo);
            LoadFromMap(map);
        }

        /// <summary>
        /// A null map leaves the entries and the units unchanged.
        /// </summary>
        private void LoadFromMap(HsbMap map)
        {
            if (map == null)
            {
                return;
            }

            //  make sure that the catalog keeps reference to the right project
            this.ParentProject = this.parentProject;

            //  no matter if UnitSystem is provided in the map or not, the
            //  the current values of the units should be taken from map!
            UnitSystem = new UnitSystem(map.UnitSystem.LengthUnit, map.UnitSystem.AngleUnit);

            // Clearing first makes a reload replace the entries instead of appending to them.
            this.Entries.Clear();
            //  read out hardware components
            var hardwareCatalogEntryMaps = map.GetEntries<HsbMap>("Hardware");
            foreach (var hardwareCatalogEntryMap in hardwareCatalogEntryMaps)
            {
                // ParentProject creates a blank Project when none is set, so entries never receive
                // a null project here.
                var entry = new HardwareCatalogEntry();
                entry.LoadFromMap(hardwareCatalogEntryMap, this.ParentProject);
                // Goes through Entries.Add, so the handler sets the entry's Parent. Duplicate
                // names from the file are kept as they are.
                this.AddCatalogEntry(entry);
            }
        }

        /// <summary>
        /// Returns the live backing collection, not a snapshot.
        /// </summary>
        public IEnumerable<HardwareCatalogEntry> GetCatalogueEntries()
        {
            return this.Entries;
        }

        /// <summary>
        /// Null gives null. The name match ignores case, so "bolt" finds an entry named "BOLT", and
        /// the first match in list order wins.
        /// </summary>
        public HardwareCatalogEntry GetCatalogueEntry(string hardwareName)
        {
            if (hardwareName == null)
            {
                return null;
            }

            var query = from catalogEntry in this.Entries
                        where string.Compare(catalogEntry.HardwareName, hardwareName, true) == 0
                        select catalogEntry;



            // The query runs over Entries again for Count and again for ElementAt.
            if (query.Count() > 0)
            {
                return query.ElementAt(0);
            }

            return null;
        }

        #endregion

        /// <summary>
        /// Each entry is added under the repeated key "Hardware", in list order.
        /// </summary>
        internal HsbMap ToMap()
        {
            var hardwareCatalogMap = new HsbMap(MapType.Object);

            foreach (var item in this.Entries)
            {
                var entryMap = item.ToMap();
                hardwareCatalogMap.Add("Hardware", entryMap);
            }

            // The units are set only on this top-level map; the entry maps keep their values as
            // they are.
            hardwareCatalogMap.SetUnitSystem(this.UnitSystem, ApplyUnitSystem.OnlyToCurrentMap);
            return hardwareCatalogMap;
        }

        /// <summary>
        /// Adds or replaces the variation used in the specified fastener assembly.
        /// </summary>
        /// <param name="fastenerAssembly">The fastener assembly.</param>
        /// <returns></returns>
        public bool AddOrReplaceFastenerAssembly(FastenerAssemblyDefinition fastenerAssembly)
        {
            // A null assembly gives false and leaves the catalog unchanged.
            if (fastenerAssembly == null)
            {
                return false;
            }

            try
            {
                // Makes one catalog entry per article of the list component. With 3 articles, 1
                // head and 2 tail components, 3 entries are made, and each holds one list
                // component with 3 child components.
                var listComponentData = fastenerAssembly.ListComponent.ComponentData;

                foreach (var articleData in fastenerAssembly.ListComponent.Articles)
                {
                    var entry = new HardwareCatalogEntry(fastenerAssembly.GetDescriptionForAssembly(articleData));
                    var listComponent = new HardwareComponent(
                        listComponentData, articleData);
                    foreach (var headComponent in fastenerAssembly.HeadComponents)
                    {
                        var comp = new HardwareComponent(
                            headComponent.ComponentData,
                            headComponent.Article);

                        listComponent.Components.Add(comp);
                    }

                    foreach (var tailComponent in fastenerAssembly.TailComponents)
                    {
                        var comp = new HardwareComponent(
                            tailComponent.ComponentData,
                            tailComponent.Article);
                        listComponent.Components.Add(comp);
                    }

                    entry.Add(listComponent);
                    // Replaces any entry whose name matches exactly; unlike GetCatalogueEntry,
                    // this match is case-sensitive.
                    this.AddOrReplaceByName(entry);
                }
                return true;
            }
            catch (Exception ex)
            {
                // If an exception occurs partway, entries already added for earlier articles stay
                // in the catalog.
                LogHelper.Log.Error(ex, "Error adding a fastener assembly definition to the hardware catalog: " + ex.Message);
                return false;
            }
        }

        #region IList<HardwareCatalogEntry> Members
        /// <summary>
        /// Readonly, so the handler subscribed in the constructor stays attached to the only
        /// backing list.
        /// </summary>
        private readonly ObservableCollection<HardwareCatalogEntry> Entries;
        private Project parentProject;
        /// <summary>
        /// The getter creates a blank Project when none is set, so it never returns null. Setting
        /// null makes the next get create a new one.
        /// </summary>
        public Project ParentProject
        {
            get
            {
                if (this.parentProject == null)
                {
                    this.parentProject = new Project();
                }

                return this.parentProject;
            }

            set
            {
                this.parentProject = value;
            }
        }

        #region IUnitSystemAware Members

        /// <summary>
        /// Set by LoadFromMap from the map's units and used by ToMap and Convert.
        /// </summary>
        public UnitSystem UnitSystem
        {
            get;
            set;
        }

        #endregion

        /// <summary>
        /// Only the file-based open sets this; it is not changed by saving to another file.
        /// </summary>
        public string HardwareCatalogFilePath { get; private set; }

        /// <summary>
        /// The list-style members forward to Entries, so Insert and RemoveAt also raise the
        /// Parent-tracking event.
        /// </summary>
        public int IndexOf(HardwareCatalogEntry item)
        {
            return this.Entries.IndexOf(item);
        }

        public void Insert(int index, HardwareCatalogEntry item)
        {
            this.Entries.Insert(index, item);
        }

        public void RemoveAt(int index)
        {
            this.Entries.RemoveAt(index);
        }

        #endregion

        #region ICollection<HardwareCatalogEntry> Members

        /// <summary>
        /// No duplicate-name check; AddOrReplaceByName keeps names unique.
        /// </summary>
        public void Add(HardwareCatalogEntry item)
        {
            this.Entries.Add(item);
        }

        /// <summary>
        /// Adds the item, replacing any entries with the same hardware name.
        /// </summary>
        /// <param name="item"></param>
        public void AddOrReplaceByName(HardwareCatalogEntry item)
        {
            if (item == null)
            {
                return;
            }

            // Names are compared exactly, with case. ToArray takes a snapshot, because removing
            // entries while enumerating the live query would throw.
            var removeEntries = from entry in this.Entries
                                where entry.HardwareName == item.HardwareName
                                select entry;
            foreach (var entryToRemove in removeEntries.ToArray())
            {
                this.Remove(entryToRemove);
            }

            // The new item goes to the end of the list, not to the position of the entry it
            // replaced.
            this.Add(item);
        }

        public void Clear()
        {
            this.Entries.Clear();
        }

        /// <summary>
        /// Matches by the entry's equality, not by hardware name.
        /// </summary>
        public bool Contains(HardwareCatalogEntry item)
        {
            return this.Entries.Contains(item);
        }

        public void CopyTo(HardwareCatalogEntry[] array, int arrayIndex)
        {
            this.Entries.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return this.Entries.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool Remove(HardwareCatalogEntry item)
        {
            return this.Entries.Remove(item);
        }

        /// <summary>
        /// Returns false only for null; any other entry is added and gives true.
        /// </summary>
        public bool AddCatalogEntry(HardwareCatalogEntry hardwareCatalogEntry)
        {
            var result = true;
            if (hardwareCatalogEntry == null)
            {
                return false;
            }
            this.Entries.Add(hardwareCatalogEntry);
            return result;
        }

        /// <summary>
        /// Gives false for null or for an entry that is not in the list. A removed entry's Parent
        /// is cleared by the handler.
        /// </summary>
        public bool RemoveCatalogEntry(HardwareCatalogEntry hardwareCatalogEntry)
        {
            if (hardwareCatalogEntry == null)
            {
                return false;
            }

            var result = this.Entries.Remove(hardwareCatalogEntry);
            return result;
        }
        #endregion

        #region IEnumerable<HardwareCatalogEntry> Members

        /// <summary>
        /// Enumerates the live list, so adding or removing entries while enumerating throws
        /// InvalidOperationException.
        /// </summary>
        public IEnumerator<HardwareCatalogEntry> GetEnumerator()
        {
            return this.Entries.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.Entries.GetEnumerator();
        }

        #endregion
    }


}
