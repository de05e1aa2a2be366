/*
 * Keeps named map entries in a file whose folder, name, format, keys and optional converter come
 * from CatalogueAttribute on a type, or from defaults. OpenCatalogue is the only way in: it calls
 * LoadCatalogue, which resolves the file path, creates an empty file if none exists, and reads the
 * entries. Add, Delete and Clear change the in-memory list only; Save rewrites the whole file from
 * that list. A "_LastUsed" entry is created on demand and hidden from Entries.
 */
using lordaLio.Collections;
using lordaLio.Formatters;
using lordaLio.Formatters.FormatterEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace lordaLio.BraneFen
{
    public class Catalogue
    {
        private Type type = null;
        private List<CatalogueEntry> entries = null;
        private string catalogueFile = null;
        private string entryKey = null;
        private string nameKey = null;
        private FormatterEngineType formatType = FormatterEngineType.Auto;
        private bool defaultEncoding = false;
        private IMapFileConverter converter = null;
        private string catalogueName = null;


        /// <summary>
        /// Constructors are private; instances come only from OpenCatalogue, which always runs
        /// LoadCatalogue so that entries is set.
        /// </summary>
        private Catalogue() { }
        private Catalogue(string catalogueName):this() {
            this.catalogueName = catalogueName;
        }
        public static Catalogue OpenCatalogue(Type type, string name)
        {
            Catalogue result = new Catalogue(name);
            result.LoadCatalogue(type, null);
            return result;
        }
        public static Catalogue OpenCatalogue(Type type)
        {
            return OpenCatalogue(type, null);
        }
        [Obsolete("Use IMapObject instead.")]
        public static Catalogue OpenCatalogue(IMapPersistable target, string name)
        {
            if (target == null)
                return null;
            Catalogue result = new Catalogue(name);
            result.LoadCatalogue(target.GetType(), target);
            return result;
        }
        public static Catalogue OpenCatalogue(IMapObject target, string name)
        {
            if (target == null)
                return null;
            Catalogue result = new Catalogue(name);
            result.LoadCatalogue(target.GetType(), target);
            return result;
        }
        [Obsolete("Use IMapObject instead.")]
        public static Catalogue OpenCatalogue(IMapPersistable target)
        {
            return OpenCatalogue(target, null);
        }
        public static Catalogue OpenCatalogue(IMapObject target)
        {
            return OpenCatalogue(target, null);
        }
        /// <summary>
        /// The new entry has a null map, and Save skips entries without one, so it is not written
        /// until a map is assigned.
        /// </summary>
        private CatalogueEntry CreateNewEntry(string name)
        {
            CatalogueEntry result = new CatalogueEntry(name, null);
            result.Key = nameKey;
            entries.Add(result);
            return result;
        }

        public string Name
        {
            get => catalogueName;

        }

        private void LoadCatalogue(Type type, object target)
        {
            this.type = type;
            // Whether a name was passed is recorded before the default is applied, so the
            // attribute's Name can replace only the default, never an explicit name.
            bool nameGiven = catalogueName != null;
            if( catalogueName == null)
                this.catalogueName = type.FullName+ ".catalogue";
            this.entryKey = "Entry";
            this.nameKey = "EntryName";
            string directory; 
            CatalogueAttribute att = type.GetCustomAttributes(typeof(CatalogueAttribute), false).FirstOrDefault() as CatalogueAttribute;
            if (att != null)
            {
                string directoryPath = GarviNix.GetGarviNixFolderPath(att.Directory);
                // A null subfolder becomes empty, so Combine leaves the attribute directory
                // unchanged.
                string subFolder = att.SubFolder != null ? att.SubFolder : string.Empty;
               
                directory = System.IO.Path.Combine(directoryPath, subFolder);
                if (nameGiven == false && string.IsNullOrEmpty(att.Name) == false)
                    this.catalogueName = att.Name;
                this.formatType = att.FormatType;
                if (string.IsNullOrEmpty(att.NameKey) == false)
                    this.nameKey = att.NameKey;
                if (string.IsNullOrEmpty(att.EntryKey) == false)
                    this.entryKey = att.EntryKey;
                this.defaultEncoding = att.DefaultEncoding;
                if (att.FileConverter != null)
                    this.converter = Activator.CreateInstance(att.FileConverter) as IMapFileConverter;


            }
            else
            {
                // Without the attribute, the folder is "Catalogue" under CompanyPath, the keys
                // stay "Entry" and "EntryName", and the format stays Auto.
                directory = System.IO.Path.Combine(GarviNix.CompanyPath, "Catalogue");
            }
            foreach (PropertyInfo pi in type.GetProperties().Where(p => p.PropertyType == typeof(string)))
            {
                CatalogueNameAttribute catalogueNameAtt = pi.GetCustomAttributes(typeof(CatalogueNameAttribute), true).FirstOrDefault() as CatalogueNameAttribute;
                if (catalogueNameAtt != null)
                {
                    // A type with such a property can only be opened with an instance; opening it
                    // by Type alone throws. With several such properties, the last non-empty value
                    // decides the name.
                    if (target != null)
                    {
                        // The property value, trimmed and with the attribute extension appended,
                        // becomes the file name; a null or empty value keeps the current name.
                        string extraCatalogueName = pi.GetValue(target, null)?.ToString();
                        if (string.IsNullOrEmpty(extraCatalogueName) == false)
                            this.catalogueName = extraCatalogueName.Trim() + catalogueNameAtt.Extension.Trim();
                    }
                    else
                        throw new ArgumentException(string.Format("Instance required for catalogue of type '{0}'", type.FullName));
                }
            }
            // The folder is created if missing, so the empty-file write below always has a target.
            if (System.IO.Directory.Exists(directory) == false)
                System.IO.Directory.CreateDirectory(directory);
            this.catalogueFile = System.IO.Path.Combine(directory, catalogueName);
            HsbMap catMap;

            // A missing file is immediately written as an empty list, so it exists on disk after
            // opening even if Save is never called.
            if (System.IO.File.Exists(catalogueFile) == false)
            {
                catMap = new HsbMap(MapType.List);
                if (converter == null)
                {
                    // The same encoding is passed for both encoding arguments: the system default
                    // when DefaultEncoding is set, UTF-8 otherwise.
                    var encoding = defaultEncoding ? System.Text.Encoding.Default : System.Text.Encoding.UTF8;
                    IFormatterEngine engine = FormatterFactory.CreateFileWriteFormatterEngine(
                                catMap,
                                formatType,
                                catalogueFile,
                              encoding,
                              encoding);
                    engine.Write();
                }
                else
                    converter.MapToFile(catMap, catalogueFile);
            }
            else
            {
                if (converter == null)
                    catMap = new HsbMap(catalogueFile, formatType);
                else
                    catMap = converter.FileToMap(catalogueFile);
            }
            LoadEntries(catMap);
        }
        public bool TryGetEntry(string name, out CatalogueEntry entry)
        {
            // Names match case-insensitively under the current culture; if names collide, the
            // first entry in the list wins.
            entry = entries.Where(e => e.Name.Equals(name, StringComparison.CurrentCultureIgnoreCase)).FirstOrDefault();
            return entry != null;
        }
        public CatalogueEntry GetEntry(string name)
        {
            TryGetEntry(name, out CatalogueEntry result);
            return result;
        }
        public CatalogueEntry LastUsedEntry
        {
            get
            {
                // Reading this property adds a "_LastUsed" entry when none exists; that entry
                // persists only once its map is set.
                if(!TryGetEntry("_LastUsed", out CatalogueEntry result))
                {
                    result = CreateNewEntry("_LastUsed");
                }
                return result;
            }
            
        }

        public void Delete(string name)
        {
            // Removes every entry whose name matches, ignoring case, not just the first.
            entries.RemoveAll(e => e.Name.Equals(name, StringComparison.CurrentCultureIgnoreCase));
        }

        [Obsolete("Use IMapObject instead.")]
        public CatalogueEntry Add(string name, IMapPersistable target)
        {
            return Add(name, target.SaveToMap());
        }
        public CatalogueEntry Add(string name, IMapObject target)
        {
            return Add(name, target.ToMap());
        }
        public void Clear()
        {
            entries.Clear();
        }
        internal CatalogueEntry Add(CatalogueEntry entry)
        {
            return Add(entry.Name, entry.Map);
        }
        internal CatalogueEntry Add(string name, HsbMap map)
        {
            CatalogueEntry entry;
            // An existing entry keeps its original name casing and only has its map replaced.
            if (TryGetEntry(name, out entry))
            {
                entry.Map = map;
            }
            else
            {
                entry = new CatalogueEntry(name, map);
                entry.Key = nameKey;
                entries.Add(entry);
            }
            return entry;
        }
        /// <summary>
        /// Rebuilds the whole file from the in-memory list, writing each entry under entryKey with
        /// its name inserted by SaveToMap.
        /// </summary>
        public void Save()
        {
            HsbMap map = new HsbMap(MapType.List);
            foreach (CatalogueEntry entry in entries)
            {
                if (entry.Map == null)
                    continue;
                HsbMap entryMap = entry.SaveToMap();
                map.Add(entryKey,entryMap);
            }
            if (converter == null)
            {
                var encoding = defaultEncoding ? System.Text.Encoding.Default : System.Text.Encoding.UTF8;
                IFormatterEngine engine = FormatterFactory.CreateFileWriteFormatterEngine(
                            map,
                            formatType,
                            catalogueFile,
                          encoding,
                          encoding);
                engine.Write();
            }
            else
                converter.MapToFile(map, catalogueFile);
        }
    
        public IEnumerable<CatalogueEntry> Entries()
        {
            // This filter compares exactly, while lookups ignore case, so an entry named
            // "_lastused" still appears here.
            return entries.Where(e=> e.Name != "_LastUsed");
        }
        /// <summary>
        /// Replaces the entry list; each child map's name is read from nameKey, and the map itself
        /// becomes the entry content.
        /// </summary>
        private void LoadEntries(HsbMap catalogueMap)
        {
            entries = new List<CatalogueEntry>();
            foreach (HsbMap entryMap in catalogueMap.GetEntries<HsbMap>())
            {
                CatalogueEntry entry = new CatalogueEntry(entryMap.GetString(nameKey), entryMap);
                entry.Key = nameKey;
                entries.Add(entry);
            }
        }
    }
}
