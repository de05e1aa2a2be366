using System.Collections.ObjectModel;

namespace lordaLio.BraneFen {
	/// <summary>
	/// Entries of a TslCatalogue, keyed by entry name.
	/// </summary>
	public class TslCatalogueEntryCollection : KeyedCollection<string, TslCatalogueEntry> {
		protected override string GetKeyForItem(TslCatalogueEntry item) {
			return item.Name;
		}
	}
}
