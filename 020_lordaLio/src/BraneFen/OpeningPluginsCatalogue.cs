using System;
using System.Collections.Generic;
using System.Linq;

namespace lordaLio.BraneFen
{
    /// <summary>
    /// Catalogue for collections of opening plugins. Indexed my name
    /// </summary>
    public class OpeningPluginsCatalogue : ICatalogue<ConstructionPluginCollection>
    {
        private Catalogue internalCatalogue;


        /// <summary>
        /// Catalogue for collections of opening plugins. Indexed my name
        /// </summary>
        public OpeningPluginsCatalogue()
        {
            // The catalogue is opened from a fixed file name when this instance is made.
            internalCatalogue = Catalogue.OpenCatalogue(typeof(ConstructionPluginCollection), "PluginListOpeningCat.dat");
        }

        #region ICatalogue<ConstructionPluginCollection> Members

        /// <summary>
        /// Adds a plugin collection to the interal catalogue
        /// </summary>
        /// <param name="name"></param>
        /// <param name="openingPlugins"></param>
        /// <returns></returns>
        public CatalogueEntry<ConstructionPluginCollection> Add(string name, ConstructionPluginCollection openingPlugins)
        {
            // Each change is saved to the catalogue file at once.
            CatalogueEntry<ConstructionPluginCollection> entry = CreateCatalogueEntry(internalCatalogue.Add(name, openingPlugins));
            internalCatalogue.Save();
            return entry;
        }

        /// <summary>
        /// Deletes an entry from the internal catalogue
        /// </summary>
        /// <param name="name"></param>
        public void Delete(string name)
        {
            internalCatalogue.Delete(name);
            // The catalogue is saved after every delete, so removals are persisted immediately.
            internalCatalogue.Save();
        }

        /// <summary>
        /// Returns all entries of the internal catalogue
        /// </summary>
        /// <returns></returns>
        public IEnumerable<CatalogueEntry<ConstructionPluginCollection>> Entries()
        {
            // Entries are rebuilt as new plugin collections each time they are enumerated, so
            // changes to returned collections do not reach the catalogue.
            return internalCatalogue.Entries().Select(e => CreateCatalogueEntry(e));
        }

        /// <summary>
        /// Applies the stored entry onto a fresh collection, so each call returns its own copy.
        /// </summary>
        private CatalogueEntry<ConstructionPluginCollection> CreateCatalogueEntry(CatalogueEntry entry)
        {
            ConstructionPluginCollection plugins = new ConstructionPluginCollection();
            entry.Apply(plugins);
            return new CatalogueEntry<ConstructionPluginCollection>(entry.Name, plugins);
        }

        /// <summary>
        /// Determines if the catalogue contains an entry
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public bool Contains(string name)
        {
            // Names are matched without regard to case, so "Door" and "door" count as the same
            // entry.
            return internalCatalogue.Entries().Any(e => e.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Gets the a specific entry from the internal catalogue
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public ConstructionPluginCollection GetEntry(string name)
        {
            // Matching ignores case; FirstOrDefault gives null for an unknown name, and null is
            // then returned.
            CatalogueEntry entry = internalCatalogue.Entries().FirstOrDefault(e => e.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
            return entry == null ? null : CreateCatalogueEntry(entry).Content;
        }

        /// <summary>
        /// Gets the last used plugin collection
        /// </summary>
        public ConstructionPluginCollection LastUsed
        {
            get 
            { 
                // A new collection is filled on each read, so changing the result does not change
                // the stored last-used entry.
                ConstructionPluginCollection plugins = new ConstructionPluginCollection();
                internalCatalogue.LastUsedEntry.Apply(plugins);
                return plugins;
            }
        }

        #endregion
    }
}
