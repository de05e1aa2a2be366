/*
 * Keeps dictionary objects in a list and, alongside it, a case-insensitive name index, so lookups
 * by name and duplicate checks need no scan. Insert, replace, remove and clear each update the
 * list and the index together. Each stored item gets a NameExists delegate over the index, which
 * its Name setter uses to refuse a name already taken. Removed or replaced items lose that
 * delegate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnitSystem=lordaLio.Collections.UnitSystem;
using lordaLio.Collections;
using lordaLio.Geometry;

namespace lordaLio.BraneFen
{
	public class DictionaryObjectCollection<T> : HandledObjectCollection<T>
		where T : DictionaryObject, IConvertable
  	{
		private Project project;
		/// <summary>
		/// Keys are the item names at the time they were stored, compared ignoring case, so "Wall"
		/// and "WALL" clash.
		/// </summary>
		private Dictionary<string, T> nameLookup = 
			new Dictionary<string, T>(StringComparer.OrdinalIgnoreCase);
  		
		internal DictionaryObjectCollection(Project project)
		{
			this.project = project;
		}
		
	  	protected override void InsertItem(int index, T item)
		{
	  		if (nameLookup.ContainsKey(item.Name))
	  		{
				// Internal names starting with "*" are made unique instead of rejected: if
				// "*Layer" and "*Layer1" exist, the new item becomes "*Layer2".
				if (item.Name.StartsWith("*"))
				{
					// in the project when layers are being read, they may want to change the name, so check this case
					// and if it's an internal object, change the name of the new object to make it unique.
					var name = item.Name;
					int i = 1;
					while (nameLookup.ContainsKey(item.Name))
					{
						item.Name = String.Format("{0}{1}", name, i++);
					}
				}
				else
				{
		  			throw new ArgumentException(
						"An entry with the same name already exists in the Dictionary.", "item");
				}
	  		}
	  		
	  		base.InsertItem(index, item);
	  		
	  		// The delegate is set only after the item is in the list, so the renaming loop above
	  		// is checked against this index.
	  		item.NameExists = delegate(string n) { return nameLookup.ContainsKey(n); };
			nameLookup.Add(item.Name, item);
		}
	  	
	  	protected override void SetItem(int index, T item)
		{
	  		// An index at or past the end is silently ignored rather than treated as an append.
	  		if (index >= Count)
	  			return;
	  		
			T t = this[index];
			T existing;
			// Reusing the name of the item being replaced is allowed; only a different item
			// holding the name makes this throw.
			if (nameLookup.TryGetValue(item.Name, out existing) && !ReferenceEquals(existing, t))
				throw new ArgumentException(
					"An entry with the same name already exists in the Dictionary.", "item");
			if (nameLookup.ContainsKey(t.Name))
				nameLookup.Remove(t.Name);	
			
			// The replaced item no longer belongs here, so its name checks must stop consulting
			// this index.
			t.NameExists = null;
			base.SetItem(index, item);
			item.NameExists = delegate(string n) { return nameLookup.ContainsKey(n); };
			nameLookup.Add(item.Name, item);
		}
		
		protected override void RemoveItem(int index)
		{
	  		if (index >= Count)
	  			return;
	  		
			T t = this[index];
			if (nameLookup.ContainsKey(t.Name))
				nameLookup.Remove(t.Name);
			
			t.NameExists = null;
			
			base.RemoveItem(index);
		}
	  	
	  	protected override void ClearItems()
		{
  			// Delegates are dropped before the list is emptied, while the items can still be
  			// reached.
  			Items.ToList().ForEach(i => i.NameExists = null);
	  		base.ClearItems();

			nameLookup.Clear();
		}
	  	
	  	public T this[string name]
	  	{
	  		get { return nameLookup[name]; }
	  	}

		public Boolean Contains(string name)
		{
			return nameLookup.ContainsKey(name);
		}
		
	  	public void Add(T item)
	  	{
	  		base.Add(item);
	  		// The parent project is set after insertion, so an insert that throws leaves the
	  		// item's project untouched.
	  		item.ParentProject = project;
	  	}
	  	
	  	public HsbMap ToMap()
	  	{
			HsbMap map = new HsbMap(MapType.Object);
			foreach(T t in this)
				map.Add(t.ToMap());
			// The list key is taken from the first item's map key with "[]" added.
			map.Key = map.KeyAt(0) + "[]";
			return map;
	  	}

		/// <summary>
		/// Converts the collection unit system to the requested <see cref="UnitSystem">UnitSystem</see> for all items contained in the collection.
		/// </summary>
		
		public void Convert(UnitSystem toUnitSystem)
		{
			foreach (T item in this)
			{
				item.Convert(toUnitSystem);
			}

		}
  	}
}
