/*
 * Catalogue of T values keyed by string name. Add returns a CatalogueEntry for the given name and
 * value, and lookups go by the same name.
 */
using System.Collections.Generic;

namespace lordaLio.BraneFen {
	public interface ICatalogue<T> {
		CatalogueEntry<T> Add(string name, T openingPlugins);

		bool Contains(string name);

		void Delete(string name);

		IEnumerable<CatalogueEntry<T>> Entries();

		T GetEntry(string name);

		T LastUsed { get; }
	}
}
