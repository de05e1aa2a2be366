/*
 * Exposes the plugin-list catalogue stored in "PluginListCat.dat" as typed
 * ConstructionPluginCollection entries. Each stored entry is applied onto a fresh collection when
 * it is read, so callers get new objects, not shared ones. Add and Delete save the catalogue right
 * after each change. Name lookups ignore case.
 */
using System.Collections.Generic;
using System.Linq;
using lordaLio.Collections;

namespace lordaLio.BraneFen
{
  public class ElementPluginsCatalogue : ICatalogue<ConstructionPluginCollection>
  {
    Catalogue internalCatalogue;

    public ElementPluginsCatalogue()
    {
      internalCatalogue = Catalogue.OpenCatalogue(typeof(ConstructionPluginCollection), "PluginListCat.dat");
    }

    public CatalogueEntry<ConstructionPluginCollection> Add(string name, ConstructionPluginCollection openingPlugins)
    {
      // The store is saved after every addition, so the change is written without a separate save
      // call.
      var res = CreateCatalogueEntry(internalCatalogue.Add(name, openingPlugins));
      internalCatalogue.Save();
      return res;
    }

    public void Delete(string name)
    {
      internalCatalogue.Delete(name);
      internalCatalogue.Save();
    }

    public IEnumerable<CatalogueEntry<ConstructionPluginCollection>> Entries()
    {
      // The query is lazy: each enumeration applies the entries again onto new collections.
      return internalCatalogue.Entries().Select(e => CreateCatalogueEntry(e));
    }

    private CatalogueEntry<ConstructionPluginCollection> CreateCatalogueEntry(CatalogueEntry entry)
    {
      var ConstructionPlugins = new ConstructionPluginCollection();
      entry.Apply(ConstructionPlugins);
      return new CatalogueEntry<ConstructionPluginCollection>(entry.Name, ConstructionPlugins);
    }

    public bool Contains(string name)
    {
      // Matches names without regard to case, so "Wall" and "wall" count as the same entry.
      return internalCatalogue.Entries().Any(e => e.Name.Equals(name, System.StringComparison.OrdinalIgnoreCase));
    }

    public ConstructionPluginCollection GetEntry(string name)
    {
      // With no match, entry is null and no collection is returned.
      var entry = internalCatalogue.Entries().FirstOrDefault(e => e.Name.Equals(name, System.StringComparison.OrdinalIgnoreCase));
      if (entry == null)
        return null;
      return CreateCatalogueEntry(entry).Content;
    }

    public ConstructionPluginCollection LastUsed
    {
      get
      {
        // A new collection is filled on each access, so changing it does not change the stored
        // last-used entry.
        var ConstructionPlugins = new ConstructionPluginCollection();
        internalCatalogue.LastUsedEntry.Apply(ConstructionPlugins);

        return ConstructionPlugins;
      }
    }
  }
}
