/*
 * HsbMap keeps an ordered list of keyed, typed entries and is itself an entry, so maps nest into
 * trees joined by parent links. Lookups by key go through IndexAt, which scans the list from the
 * start and returns the first match, so duplicate keys can exist and later ones are hidden behind
 * earlier ones. Every change goes through a few helpers that insert, append, remove or replace an
 * entry, keep the parent links of child maps, and raise HsbMapChanged only when a handler is
 * attached. Typed Set methods change an entry only when its stored type fits the requested one,
 * and SetAdd methods append when that fails. Reading and writing are handed to formatter engines
 * from FormatterFactory, and unit systems are pushed down through nested maps.
 */
namespace lordaLio.Collections
{
	using lordaLio.Collections.Tools;
	using lordaLio.Formatters.FormatterEngine;

	using lordaLio.Geometry;

	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;
	using System.Text;
	using lordaLio.Collections.MapPrimitives.Factories;
	using lordaLio.Collections.MapPrimitives;
	using lordaLio.Formatters;
	[VersioningAttribute("Alex Doe", "2.0.0", Tested = true, Contact = "dev@vendor.example", Url = "http://www.vendor.example")]
	#region hsbMap CSharp Source
	[Serializable]
	public class HsbMap :HsbMapEntry, ITransformable, IEnumerable<HsbMapEntry>
	{

		#region variables

		/// <summary>
		/// The entries in insertion order. CopyMapToSelf can swap this for another map's list
		/// object, and the nested enumerators read it by index.
		/// </summary>
		private List<HsbMapEntry> items;
		/// <summary>
		/// Set to MapType.List by the key constructor unless a constructor or the MapType setter
		/// overrides it.
		/// </summary>
		MapType mapType;

		// For Jig "BEGIN" -----------------
		[NonSerialized]
		private IFormatterEngine formatterEngine; // Should not be serialized
													// For Jig "END" -----------------
		private HsbMap parent = null;
		/// <summary>
		/// Stays null until the UnitSystem getter first reads it, which then creates a millimetre
		/// and degree system.
		/// </summary>
		private UnitSystem unitSystem;
		#endregion

		#region Properties
		/// <summary>
		/// A value that is not an HsbMap becomes null through the `as` cast, and CopyMapToSelf
		/// ignores null, so such a value leaves the map unchanged.
		/// </summary>
		protected internal override void SetValueInternal(object value)
		{
			CopyMapToSelf(value as HsbMap);
		}

		/// <summary>
		/// The value of a map entry is the map itself. That is why code such as GetMapPrimitives
		/// can match nested maps by testing Value against HsbMap.
		/// </summary>
		protected internal override object GetValueInternal()
		{
			return this;
		}

		/// <summary>
		/// A map entry answers GetMap with itself. The parent and unit loops use this to reach
		/// child maps without casting.
		/// </summary>
		protected internal override HsbMap GetMap()
		{
			return this;
		}

		/// <summary>
		/// The rest of this class tests this tag to recognise nested maps, for example when it sets
		/// parent links or recurses into sub-maps.
		/// </summary>
		public override ValidTypes GetMapPrimitiveType
		{
			get
			{
				return ValidTypes.HsbMap;
			}
		}

		/// <summary>
		/// Returns the live list, not a copy. Changes made through it skip the change events and
		/// the parent bookkeeping.
		/// </summary>
		protected List<HsbMapEntry> Items
		{
			get
			{
				return items;
			}
		}

		public MapType MapType
		{
			get { return mapType; }
			set { mapType = value; }
		}

		public HsbMap GetParent
		{
			get { return parent; }
		}

		/// <summary>
		/// Write-only setter that only records the link. It does not add this map to the parent's
		/// entries.
		/// </summary>
		protected HsbMap SetParent
		{
			set { parent = value; }
		}

		/// <summary>
		/// True for a map that was never added to another map. It is also true after Remove has
		/// cleared the link.
		/// </summary>
		public bool IsRoot
		{
			get { return parent == null; }
		}

		/// <summary>
		/// Assigning a map here takes over its contents, in the same way as SetValueInternal.
		/// </summary>
		public override object Value
		{
			get
			{
				return this;
			}
			set
			{
				CopyMapToSelf(value as HsbMap);
			}
		}

		/// <summary>
		/// Takes over the entries, map type, unit system and formatter engine of another map. The
		/// key and the parent link of this map stay as they were.
		/// </summary>
		private void CopyMapToSelf(HsbMap value)
		{
			if (value == null)
				return;

			// a map copied onto itself is cloned first
			HsbMap source = (object)value == (object)this ? value.Clone() as HsbMap : value;
			// The field now points at the source's List object, so this map and the source share
			// one entry list. An add or remove through either map is seen by both.
			items = source.Items;
			// Child maps in the adopted list now name this map as their parent, even though the
			// source still holds them.
			SetParentOnChildMaps();
			mapType = source.MapType;
			// OnlyToCurrentMap only assigns the field. Child maps keep whatever unit system they
			// already carry.
			SetUnitSystem(source.UnitSystem, ApplyUnitSystem.OnlyToCurrentMap);
			// The engine reference is carried across as it is. It is marked NonSerialized, so it
			// is not kept through binary serialization.
			formatterEngine = source.formatterEngine;
		}

		private void SetParentOnChildMaps()
		{
			// Count is read once before the loop. Only the entries present at the start are
			// visited.
			for (int count = Count, i = 0; i < count; i++)
			{
				if (Items[i].GetMapPrimitiveType == ValidTypes.HsbMap)
				{
					// Entries that report the HsbMap type return themselves from GetMap, so this
					// makes each direct child point at this map.
					Items[i].GetMap().SetParent = this;
				}
			}
		}

		/// <summary>
		/// Follows parent links up to a map that has none. The walk ends only if the links form no
		/// cycle. FireAddChangedEvent clones a map that is added to itself so that it cannot become
		/// its own parent.
		/// </summary>
		public HsbMap GetRootMap
		{
			get
			{
				HsbMap root = this;
				while (root.GetParent != null)
				{
					root = root.GetParent;
				}
				return root;
			}
		}
		#endregion

		#region Constructors
		/// <summary>
		/// The parameterless constructor gives the map an empty key.
		/// </summary>
		public HsbMap() : this("") { }
		/// <summary>
		/// Defaults to true. When it is false, all the unit-entry helpers below return at once.
		/// </summary>
		private bool outputUnits = true;

		/// <summary>
		/// Every other constructor chains to this one, so every map starts with an empty list, the
		/// List map type and no parent.
		/// </summary>
		public HsbMap(string key) : base(key)
		{
			items = new List<HsbMapEntry>();
			mapType = MapType.List;
			parent = null;
		}

		public HsbMap(MapType mapType) : this("", mapType)
		{

		}
		public HsbMap(string key, MapType mapType) : this(key)
		{
			this.mapType = mapType;
		}

		/// <summary>
		/// The factory picks the read encoding from the file name and format before the file is
		/// loaded.
		/// </summary>
		public HsbMap(string fileName, FormatterEngineType fileType) : this("")
		{
			Encoding readEncoding = FormatterFactory.GetReadEncoding(fileName, fileType);
			CreateFromFile(fileName, fileType, readEncoding);
		}
		public HsbMap(string fileName, FormatterEngineType fileType, Encoding readEncoding) : this("")
		{
			CreateFromFile(fileName, fileType, readEncoding);
		}
		/// <summary>
		/// A null sequence leaves the map empty. The entries are kept as the same instances, not
		/// cloned. For example, a sequence of three entries where one is null and one has a null
		/// Value gives a map with Count 1.
		/// </summary>
		public HsbMap(string key, IEnumerable<HsbMapEntry> items) : this(key)
		{
			if (items == null)
				return;
			var listOfEntries = new List<HsbMapEntry>();
			// don't copy nulls or entries without values
			foreach (HsbMapEntry entry in items)
			{
				if (entry != null && entry.Value != null)
				{
					listOfEntries.Add(entry);
				}
			}
			// The filtered list replaces the empty list that the chained constructor created.
			this.items = listOfEntries;
			// This runs after the list is assigned, so nested maps in the sequence get this map as
			// their parent.
			SetParentOnChildMaps();
		}
		public HsbMap(IEnumerable<HsbMapEntry> items) : this(string.Empty, items)
		{

		}
		/// <summary>
		/// Keeps the source's key. Through CopyMapToSelf the new map shares the source's entry
		/// list.
		/// </summary>
		protected internal HsbMap(HsbMap value) : this(value.Key, value)
		{

		}

		/// <summary>
		/// The key given here is kept, because CopyMapToSelf does not touch Key.
		/// </summary>
		protected internal HsbMap(string key, HsbMap value) : this(key)
		{
			CopyMapToSelf(value);
		}
		/// <summary>
		/// The map type is assigned last, so it overrides the type copied from the source.
		/// </summary>
		protected internal HsbMap(string key, HsbMap value, MapType mapType) : this(key, value)
		{
			this.mapType = mapType;
		}

		#endregion

		#region private.
		/// <summary>
		/// Builds a file engine for reading with the default write encoding and the given read
		/// encoding, then loads it through CreateFromFormatter.
		/// </summary>
		protected void CreateFromFile(string fileName, FormatterEngineType fileType, Encoding readEncoding)
		{
			var engine = FormatterFactory.CreateFileReadFormatterEngine(fileType, fileName, FileFormatEngine.GetDefaultWriteEncoding, readEncoding);

			CreateFromFormatter(fileName, engine);
		}
		#endregion

		#region Private Methods
		void CreateFromFormatter(string fileName, IFileFormatterEngine formatter)
		{
			// The engine does the parsing. The map it returns is taken over wholesale, and its
			// entry list is then shared with this map.
			HsbMap readMap = formatter.Read();
			CopyMapToSelf(readMap);
			// Originaly not Here - Checking on Constructor for this.Key value as Key could be already claimed by subclass, but it was needed at construction
			if (readMap.Key != string.Empty || readMap.Key != null)
				this.Key = readMap.Key;
			else
				readMap.Key = fileName;

			// The map type and the units are set again from the read map after CopyMapToSelf. The
			// unit system is assigned only to this map, not to its children.
			mapType = readMap.MapType;

			// whenever a map is (re)created we need to set the unitsystem to its value before creation.
			SetUnitSystem(readMap.UnitSystem, ApplyUnitSystem.OnlyToCurrentMap);

			// The parent link is taken from the map that was read, not kept from this instance.
			SetParent = readMap.GetParent;
		}

		#region Jig Methods
		/// <summary>
		/// Takes a file engine from CreateFileReadFormatterEngine, hands it this map and calls
		/// Write. The map itself is not changed.
		/// </summary>
		public void WriteToFile(string fileName, FormatterEngineType fileType)
		{
			var formatter = FormatterFactory.CreateFileReadFormatterEngine(fileType, fileName);
			formatter.SetMap(this);
			formatter.Write();
		}
		#endregion
		#endregion
		#region Static Methods

		/// <summary>
		/// Static factory. The engine parses the text, and the map it returns is handed back
		/// unchanged.
		/// </summary>
		public static HsbMap CreateFromString(string stringRepresetation, FormatterEngineType format)
		{
			var formatter = FormatterFactory.CreateStringReadFormatterEngine(format, stringRepresetation);
			return formatter.Read();
		}

		/// <summary>
		/// The separator character is passed to the engine as a one-character string before Read
		/// runs, so the setting applies to the parse.
		/// </summary>
		public static HsbMap CreateFromString(string stringRepresetation, FormatterEngineType format, char separator)
		{
			IStringFormatterEngine formatter = FormatterFactory.CreateStringReadFormatterEngine(format, stringRepresetation);
			formatter.Separator = new string(separator, 1);
			return formatter.Read();
		}

		/// <summary>
		/// Both the separator and the escape are set before Read. Setting them after Read would not
		/// change the map that was parsed.
		/// </summary>
		public static HsbMap CreateFromString(string stringRepresetation, FormatterEngineType format, char separator, char escape)
		{
			IStringFormatterEngine formatter = FormatterFactory.CreateStringReadFormatterEngine(format, stringRepresetation);
			formatter.Separator = new string(separator, 1);
			formatter.Escape = new string(escape, 1);
			return formatter.Read();
		}
		#endregion
		/// <summary>
		/// The text is read from InputOutputString only after Write has filled it. Reading it first
		/// would give whatever the engine held before.
		/// </summary>
		public string WriteToString(FormatterEngineType format)
		{
			IStringFormatterEngine formatter = FormatterFactory.CreateStringWriteFormatterEngine(this, format);
			formatter.Write();
			return formatter.InputOutputString;
		}

		/// <summary>
		/// Same as the plain overload, but the separator is set on the engine before Write.
		/// </summary>
		public string WriteToString(FormatterEngineType format, char separator)
		{
			IStringFormatterEngine formatter = FormatterFactory.CreateStringWriteFormatterEngine(this, format);
			formatter.Separator = new string(separator, 1);
			formatter.Write();
			string result = formatter.InputOutputString;

			return result;
		}

		/// <summary>
		/// The separator and the escape are both set before Write runs.
		/// </summary>
		public string WriteToString(FormatterEngineType format, char separator, char escape)
		{
			IStringFormatterEngine formatter = FormatterFactory.CreateStringWriteFormatterEngine(this, format);
			formatter.Separator = new string(separator, 1);
			formatter.Escape = new string(escape, 1);
			formatter.Write();
			string result = formatter.InputOutputString;

			return result;
		}
		/// <summary>
		/// Raised at once, on the calling thread, after each change has been applied. The handler
		/// sees the map already in its new state.
		/// </summary>
		public event EventHandler HsbMapChanged;

		/// <summary>
		/// Checks for null so that a change with no subscribers costs only this test.
		/// </summary>
		void DataChanged(HsbMapChangedEventArgs args)
		{
			if (HsbMapChanged != null)
			{
				HsbMapChanged(this, args);
			}
		}


		/// <summary>
		/// Removal by key and value: the first entry that Equals the given one is removed, which
		/// may be a different but equal instance.
		/// </summary>
		public void Remove(HsbMapEntry entry)
		{
			Remove(entry, CompareType.KeyAndValue);
		}

		/// <summary>
		/// Removes only the first entry whose key matches and returns false when no key matches.
		/// Later entries with the same key stay.
		/// </summary>
		public bool Remove(string key)
		{
			int index = this.Contains(key);
			if (index < 0)
				return false;

			return FireRemoveAtChangedEvent(index);
		}

		/// <summary>
		/// The caller must pass an index that exists, because List.RemoveAt throws otherwise. The
		/// Removed event carries the old index and -1 as the new index. A removed child map keeps
		/// its parent link here.
		/// </summary>
		private bool FireRemoveAtChangedEvent(int index)
		{
			HsbMapEntry entry = items[index];
			int preRemovalCount = items.Count;

			items.RemoveAt(index);
			bool removed = items.Count < preRemovalCount;

			if (removed && HsbMapChanged != null)
				DataChanged(new HsbMapChangedEventArgs(Action.Removed, entry, index, -1));

			return removed;
		}

		public bool RemoveAt(int index)
		{
			return RemoveAt(index, true);
		}

		/// <summary>
		/// Returns false for an index out of range. With keepSequence false, the last entry moves
		/// into the gap, so the list need not shift. Example: in [A,B,C,D], RemoveAt(1, false)
		/// copies D over B, then removes the last slot, giving [A,D,C]. The Removed event is raised
		/// for index 3.
		/// </summary>
		public bool RemoveAt(int index, bool keepSequence)
		{
			if (Contains(index) == false)
				return false;

			bool removed = false;
			if (keepSequence)
			{
				removed = FireRemoveAtChangedEvent(index);
			}
			else
			{
				if (index != Count - 1)
				{
					items[index] = items[Count - 1];
				}

				removed = FireRemoveAtChangedEvent(Count - 1);
			}

			return removed;
		}

		/// <summary>
		/// Returns the count of
		/// </summary>
		public int Count
		{
			get
			{
				return items.Count;
			}
		}

		/// <summary>
		/// A null entry throws NullReferenceException. List.Insert accepts an index from 0 to
		/// Count, where Count appends, and throws for anything else. Unlike the add path, there is
		/// no clone here for a map inserted into itself.
		/// </summary>
		private void FireInsertChangedEvent(int index, HsbMapEntry mapEntryToInsert)
		{
			if (mapEntryToInsert == null)
			{
				throw new NullReferenceException("adding null values to a map is not allowed");
			}

			// The entry goes in before its parent is set and before the event, so a handler sees
			// the entry already at its index.
			items.Insert(index, mapEntryToInsert);
			// sets a parent to child maps
			if (mapEntryToInsert.GetMapPrimitiveType == ValidTypes.HsbMap)
			{
				HsbMap childMap = mapEntryToInsert as HsbMap;
				childMap.SetParent = this;
			}
			// The Added event gives -1 as the old index and the insert position as the new one.
			if (this.HsbMapChanged != null)
			{
				DataChanged(new HsbMapChangedEventArgs(Action.Added, mapEntryToInsert, -1, index));
			}
		}

		/// <summary>
		/// Inserts the given entry instance as it is, without copying it.
		/// </summary>
		public void Insert(int index, HsbMapEntry entry)
		{
			FireInsertChangedEvent(index, entry);
		}

		/// <summary>
		/// Every typed Insert overload builds its entry with HsbMapPrimitivesFactory.GetDataEntry
		/// and then goes through FireInsertChangedEvent, so all of them check for null and raise
		/// events in the same way.
		/// </summary>
		public void Insert(int index, string key, int value)
		{
			HsbMapEntry mapentry = HsbMapPrimitivesFactory.GetDataEntry(key, value);
			FireInsertChangedEvent(index, mapentry);
		}
		/// <summary>
		/// A bool is stored as an int entry through ToInt. It is read back with GetBool or GetInt.
		/// </summary>
		public void Insert(int index, string key, bool value)
		{
			Insert(index, key, value.ToInt());
		}
		/// <summary>
		/// A byte array is stored as a Base64 string entry. GetByteArray converts it back.
		/// </summary>
		public void Insert(int index, string key, byte[] value)
		{
			Insert(index, key, value.ToBase64());
		}

		/// <summary>
		/// Adds an entry that has only a key. GetMapName and SetKey look for entries of this Key
		/// type.
		/// </summary>
		public void Insert(int index, string key)
		{
			HsbMapEntry mapentry = HsbMapPrimitivesFactory.GetDataEntry(key);
			FireInsertChangedEvent(index, mapentry);
		}
		internal void Insert(int index, UnitsOfMeasurement entry)
		{
			HsbMapEntry primitiveEntry = HsbMapPrimitivesFactory.GetDataEntry(entry);
			FireInsertChangedEvent(index, primitiveEntry);
		}

		public void Insert(int index, string key, string value, bool isHandle)
		{
			HsbMapEntry mapentry = HsbMapPrimitivesFactory.GetDataEntry(key, value, isHandle);
			FireInsertChangedEvent(index, mapentry);
		}

		public void Insert(int index, string key, string value)
		{
			Insert(index, key, value, false);
		}

		public void Insert(int index, string key, double value, UnitType unitType)
		{
			HsbMapEntry mapentry = HsbMapPrimitivesFactory.GetDataEntry(key, value, unitType);
			FireInsertChangedEvent(index, mapentry);
		}

		/// <summary>
		/// The parent is set on the given map before the factory wraps it. FireInsertChangedEvent
		/// sets the parent again on whatever map entry the factory returns.
		/// </summary>
		public void Insert(int index, string key, HsbMap value)
		{
			value.SetParent = this;
			HsbMapEntry mapentry = HsbMapPrimitivesFactory.GetDataEntry(key, value);
			FireInsertChangedEvent(index, mapentry);
		}
		public void Insert(int index, string key, HsbMap value, MapType mapType)
		{
			value.SetParent = this;
			HsbMapEntry mapentry = HsbMapPrimitivesFactory.GetDataEntry(key, value, mapType);
			FireInsertChangedEvent(index, mapentry);
		}

		public void Insert(int index, string key, Point3d value)
		{
			HsbMapEntry mapentry = HsbMapPrimitivesFactory.GetDataEntry(key, value);
			FireInsertChangedEvent(index, mapentry);
		}

		public void Insert(int index, string key, Point3d value, TransformationType transformationType)
		{
			HsbMapEntry mapentry = HsbMapPrimitivesFactory.GetDataEntry(key, value, transformationType);
			FireInsertChangedEvent(index, mapentry);
		}

		public void Insert(int index, string key, Vector3d value)
		{
			HsbMapEntry mapentry = HsbMapPrimitivesFactory.GetDataEntry(key, value);
			FireInsertChangedEvent(index, mapentry);
		}
		public void Insert(int index, string key, Vector3d value, ScaleType scaleType)
		{
			HsbMapEntry mapentry = HsbMapPrimitivesFactory.GetDataEntry(key, value, scaleType);
			FireInsertChangedEvent(index, mapentry);
		}
		public void Insert(int index, string key, PLine value, TransformationType transformationType)
		{
			HsbMapEntry mapentry = HsbMapPrimitivesFactory.GetDataEntry(key, value, transformationType);
			FireInsertChangedEvent(index, mapentry);
		}

		public void Insert(int index, string key, PlaneProfile value, TransformationType transformationType)
		{
			HsbMapEntry mapentry = HsbMapPrimitivesFactory.GetDataEntry(key, value, transformationType);
			FireInsertChangedEvent(index, mapentry);
		}

		public void Insert(int index, string key, Point3dCollection value, SpaceType spaceType)
		{
			HsbMapEntry mapentry = HsbMapPrimitivesFactory.GetDataEntry(key, value, spaceType);
			FireInsertChangedEvent(index, mapentry);
		}

		public void Insert(int index, string key, Point3dCollection value, DoubleCollection bulges, SpaceType spaceType)
		{
			HsbMapEntry mapentry = HsbMapPrimitivesFactory.GetDataEntry(key, value, spaceType, bulges);
			FireInsertChangedEvent(index, mapentry);
		}

		/// <summary>
		/// Empties the list with one Cleared event. The removed child maps keep their parent links.
		/// </summary>
		public void Clear()
		{
			items.Clear();
			if(this.HsbMapChanged != null)
			DataChanged( new HsbMapChangedEventArgs( Action.Cleared ) );
		}

		#region AddMethods
		/// <summary>
		/// Returns the index the entry lands at, which is the count before the add. Example: a map
		/// holding two entries returns 2. A null entry throws NullReferenceException, like the
		/// insert path.
		/// </summary>
		private int FireAddChangedEvent(HsbMapEntry mapEntryToInsert)
		{
			if (mapEntryToInsert == null)
			{
				throw new NullReferenceException("adding null values to a map is not allowed");
			}

			HsbMapEntry entry = mapEntryToInsert;
			// The count is read before items.Add, so it is both the return value and the new index
			// in the event.
			int count = this.Count;
			if (entry.GetMapPrimitiveType == ValidTypes.HsbMap)
			{
				// avoid endless loops due to a MAP containing itself and then setting its own parent. (in SetParent)
				if ((object)mapEntryToInsert == (object)this)
				{
					entry = mapEntryToInsert.Clone() as HsbMap;
				}
				HsbMap childMap = entry as HsbMap;
				// Sets the parent on the entry actually stored. When a map is added to itself,
				// that entry is the clone, so no map ends up as its own parent.
				childMap.SetParent = this;
			}
			items.Add(entry);

			if (this.HsbMapChanged != null)
			{
				DataChanged(new HsbMapChangedEventArgs(Action.Added, entry, -1, count));
			}

			// Returns the position of the new entry, not the new Count.
			return count;
		}

		/// <summary>
		/// Appends the given entry instance unchanged. Every typed Add overload ends in the same
		/// helper, so all of them return the new index.
		/// </summary>
		public int Add(HsbMapEntry entry)
		{
			return FireAddChangedEvent(entry);
		}

		public int Add(string key, int value)
		{
			HsbMapEntry mapentry = HsbMapPrimitivesFactory.GetDataEntry(key, value);
			return FireAddChangedEvent(mapentry);
		}
		/// <summary>
		/// Stored as an int entry, like the bool Insert overload.
		/// </summary>
		public int Add(string key, bool value)
		{
			return Add(key, value.ToInt());
		}
		/// <summary>
		/// Stored as a Base64 string entry.
		/// </summary>
		public int Add(string key, byte[] value)
		{
			return Add(key, value.ToBase64());
		}

		/// <summary>
		/// Internal, because unit entries are added and removed by the unit-output helpers near the
		/// end of this class.
		/// </summary>
		internal int Add(UnitsOfMeasurement value)
		{
			var primitiveEntry = HsbMapPrimitivesFactory.GetDataEntry(value);
			return FireAddChangedEvent(primitiveEntry);
		}

		public int Add(string key)
		{
			HsbMapEntry mapentry = HsbMapPrimitivesFactory.GetDataEntry(key);
			return FireAddChangedEvent(mapentry);
		}

		public int Add(string key, string value, bool isHandle)
		{
			HsbMapEntry mapentry = HsbMapPrimitivesFactory.GetDataEntry(key, value, isHandle);
			return FireAddChangedEvent(mapentry);
		}

		/// <summary>
		/// Same as Add(key, value, false): the string is stored as a plain string, not as a handle.
		/// </summary>
		public int Add(string key, string value)
		{
			HsbMapEntry mapentry = HsbMapPrimitivesFactory.GetDataEntry(key, value, false);
			return FireAddChangedEvent(mapentry);
		}

		public int Add(string key, double value, UnitType unitType)
		{
			HsbMapEntry mapentry = HsbMapPrimitivesFactory.GetDataEntry(key, value, unitType);
			return FireAddChangedEvent(mapentry);
		}

		/// <summary>
		/// A double added without a unit is tagged UnitType.NoUnit.
		/// </summary>
		public int Add(string key, double value)
		{
			return Add(key, value, UnitType.NoUnit);
		}

		/// <summary>
		/// A null map throws. A map added to itself is cloned first, so the child is a snapshot and
		/// the tree has no cycle.
		/// </summary>
		public int Add(string key, HsbMap value)
		{
			CannotBeNull(value);

			HsbMap map = (object)value != (object)this ? value : value.Clone() as HsbMap;
			map.SetParent = this;
			return FireAddChangedEvent(HsbMapPrimitivesFactory.GetDataEntry(key, map));
		}

		/// <summary>
		/// Throws NullReferenceException instead of ArgumentNullException. Code that calls Add may
		/// catch that type.
		/// </summary>
		private void CannotBeNull(HsbMap value)
		{
			if (value == null)
			{
				throw new NullReferenceException("HsbMap instance cannot be null");
			}
		}

		/// <summary>
		/// Same as the two-argument map Add, with the map type passed to the factory.
		/// </summary>
		public int Add(string key, HsbMap value, MapType mapType)
		{
			CannotBeNull(value);
			HsbMap map = (object)value != (object)this ? value : value.Clone() as HsbMap ;
			map.SetParent = this;
			return FireAddChangedEvent(HsbMapPrimitivesFactory.GetDataEntry(key, map, mapType));
		}

		public int Add(string key, Point3d value)
		{
			HsbMapEntry mapentry = HsbMapPrimitivesFactory.GetDataEntry(key, value);
			return FireAddChangedEvent(mapentry);
		}

		public int Add(string key, Point3d value, TransformationType transformationType)
		{
			HsbMapEntry mapentry = HsbMapPrimitivesFactory.GetDataEntry(key, value, transformationType);
			return FireAddChangedEvent(mapentry);
		}

		public int Add(string key, Vector3d value)
		{

			HsbMapEntry mapentry = HsbMapPrimitivesFactory.GetDataEntry(key, value);
			return FireAddChangedEvent(mapentry);
		}

		public int Add(string key, Vector3d value, ScaleType scaleType)
		{
			HsbMapEntry mapentry = HsbMapPrimitivesFactory.GetDataEntry(key, value, scaleType);
			return FireAddChangedEvent(mapentry);
		}

		/// <summary>
		/// A polyline added without a type is tagged TransformationType.Transformable.
		/// </summary>
		public int Add(string key, PLine value)
		{
			return Add(key, value, TransformationType.Transformable);
		}

		public int Add(string key, PLine value, TransformationType transformationType)
		{
			HsbMapEntry mapentry = HsbMapPrimitivesFactory.GetDataEntry(key, value, transformationType);
			return FireAddChangedEvent(mapentry);
		}

		public int Add(string key, PlaneProfile value, TransformationType transformationType)
		{
			HsbMapEntry mapentry = HsbMapPrimitivesFactory.GetDataEntry(key, value, transformationType);
			return FireAddChangedEvent(mapentry);
		}

		public int Add(string key, Point3dCollection value, SpaceType spaceType)
		{
			HsbMapEntry mapentry = HsbMapPrimitivesFactory.GetDataEntry(key, value, spaceType);
			return FireAddChangedEvent(mapentry);
		}

		public int Add(string key, Point3dCollection value, DoubleCollection bulges, SpaceType spaceType)
		{
			HsbMapEntry mapentry = HsbMapPrimitivesFactory.GetDataEntry(key, value, spaceType, bulges);
			return FireAddChangedEvent(mapentry);
		}
		#endregion
		/// <summary>
		/// Builds a new array on each call, in list order. Duplicate keys appear as often as they
		/// are stored.
		/// </summary>
		public ICollection Keys
		{
			get
			{
				string[] keys = new string[Count];
				for (int i = 0; i < Count; i++)
				{
					keys[i] = items[i].Key;
				}

				return keys;
			}
		}
		/// <summary>
		/// Values are in the same order as Keys. A nested map's value is the map itself.
		/// </summary>
		public ICollection Values
		{
			get
			{
				object[] values = new object[Count];

				for (int i = 0; i < Count; i++)
				{
					values[i] = items[i].Value;
				}

				return values;
			}
		}


		#region GetMethods
		/// <summary>
		/// GetCorrectValue does the lookup and the conversion. Cast and index failures are rethrown
		/// as ArgumentOutOfRangeException with the index and type in the message. Any other
		/// exception passes through unchanged.
		/// </summary>
		public T Get<T>(int index)
		{

			try
			{
				return (T)this.GetCorrectValue<T>(index);
			}
			catch (InvalidCastException ex)
			{

				throw new ArgumentOutOfRangeException("Could not find an entry with the index: " + index +
				                                      " with the type " + typeof(T).Name, ex);
			}
			catch (IndexOutOfRangeException ex)
			{
				throw new ArgumentOutOfRangeException("Could not find an entry with the index: " + index +
				                                      " with the type " + typeof(T).Name, ex);
			}
		}


		/// <summary>
		/// Same as the overload with an index output, with the index thrown away.
		/// </summary>
		public T Get<T>(string key)
		{
			int index;
			return this.Get<T>(key, out index);
		}

		/// <summary>
		/// The index starts at -1. It is set only through GetCorrectValue, so on an exception the
		/// caller never sees it.
		/// </summary>
		public T Get<T>(string key, out int index)
		{
			index = -1;
			try
			{
				return (T)this.GetCorrectValue<T>(key, out index);
			}
			catch (InvalidCastException ex)
			{

				throw new ArgumentOutOfRangeException("Could not find an entry with the key: " + key +
				                                      " with the type " + typeof(T).Name, ex);
			}
			catch (IndexOutOfRangeException ex)
			{
				throw new ArgumentOutOfRangeException("Could not find an entry with the key: " + key +
				                                      " with the type " + typeof(T).Name, ex);

			}
		}


		/// <summary>
		/// Same as the default-value overload with an index output, with the index thrown away.
		/// </summary>
		public T Get<T>(string key, T defaultValue)
		{

			int index;
			return this.Get<T>(key, defaultValue, out index);
		}

		/// <summary>
		/// Returns defaultValue when the key is missing or when the stored type does not fit T by
		/// name. In those cases the index stays -1. Both tests are computed before the
		/// non-short-circuit `&amp;` combines them.
		/// </summary>
		public T Get<T>(string key, T defaultValue, out int index)
		{
			index = -1;
			bool isSupportedType = false;
			int contains = Contains(key, typeof(T).Name, out isSupportedType);
			if ((contains >= 0) & isSupportedType)
			{
				return Get<T>(key, out index);
			}
			else
			{
				return defaultValue;
			}
		}

		/// <summary>
		/// Checks the key and the type by T's name first, then reads by the index it found. The
		/// read therefore hits the first entry with that key, the same one that was checked.
		/// </summary>
		public bool TryGet<T>(string key, out T value)
		{
			bool isSupportedType = false;
			int contains = Contains(key, typeof(T).Name, out isSupportedType);
			if ((contains >= 0) & isSupportedType)
			{
				value = this.Get<T>(contains);
				return true;
			}
			else
			{
				value = default(T);
				return false;
			}
		}

		/// <summary>
		/// A null type or null key returns null without searching, and the index stays -1.
		/// </summary>
		public object Get(Type type, string key, out int index)
		{
			index = -1;

			if (type == null || key == null)
				return null;

			return this.GetCorrectValue(type, key, out index);
		}

		/// <summary>
		/// Same null handling as the overload with an index output. GetCorrectValue decides what a
		/// missing key gives.
		/// </summary>
		public object Get(Type type, string key)
		{
			if (type == null || key == null)
				return null;

			return this.GetCorrectValue(type, key);
		}

		/// <summary>
		/// Same as the overload with an index output, with the index thrown away.
		/// </summary>
		public bool TryGet<T>(out T value)
		{
			int index;
			return this.TryGet<T>(out value, out index);
		}

		/// <summary>
		/// Scans from the start and returns the first entry for which GetCorrectValue gives a
		/// non-null result for T, so the key plays no part. Returns false with the default value
		/// when no entry fits.
		/// </summary>
		public bool TryGet<T>(out T value, out int index)
		{

			index = -1;
			value = default(T);
			Type type = typeof(T);
			for (int i = 0; i < this.Count; i++)
			{
				object result = this.GetCorrectValue(type, i);
				if (result != null)
				{
					index = i;
					value = (T)result;
					return true;
				}
			}
			return false;


		}

		/// <summary>
		/// No bounds check: a bad index throws from the list indexer before the action runs.
		/// </summary>
		public void DoAt(int index, Action<HsbMapEntry> predicate)
		{
			predicate(items[index]);
		}

		/// <summary>
		/// Runs the action only when the index is in range, and returns whether it ran.
		/// </summary>
		public bool DoAtSafe(int index, Action<HsbMapEntry> predicate)
		{
			if (Contains(index))
			{
				predicate(items[index]);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Runs the action on the first entry with the key. Returns false without calling it when
		/// the key is missing.
		/// </summary>
		public bool DoAtSafe(string key, Action<HsbMapEntry> predicate)
		{
			int index = Contains(key);
			if (index >= 0)
			{
				predicate(items[index]);
				return true;
			}
			return false;
		}

		/// <summary>
		/// A missing key makes IndexAt return -1, and the list indexer then throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		public void DoAt(string key, Action<HsbMapEntry> predicate)
		{
			predicate(GetMapEntry(key));
		}


		public bool TryGet(ValidTypes type, out object value)
		{
			int index;
			return this.TryGet(type, out value, out index);
		}

		/// <summary>
		/// Returns the first entry in list order for which GetCorrectValue gives a non-null result
		/// for the requested ValidTypes tag.
		/// </summary>
		public bool TryGet(ValidTypes type, out object value, out int index)
		{

			index = -1;
			value = null;
			for (int i = 0; i < this.Count; i++)
			{
				object result = this.GetCorrectValue(type, i);
				if (result != null)
				{
					index = i;
					value = result;
					return true;
				}
			}
			return false;
		}


		/// <summary>
		/// use with care. number of items might change in time
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		public HsbMapEntry GetMapEntry(int index)
		{
			// Returns the stored instance itself, so changing it changes the map without raising
			// any event.
			return items[index];
		}

		/// <summary>
		/// A missing key makes IndexAt return -1, and the list indexer throws
		/// ArgumentOutOfRangeException. Use ContainsKey or GetMap(key) to test first.
		/// </summary>
		public HsbMapEntry GetMapEntry(string key)
		{
			return items[IndexAt(key)];
		}


		/// <summary>
		/// Unifies bool and int
		/// </summary>
		public bool GetBool(string key)
		{
			// Reads the entry as an int and maps it through ToBool, so a bool stored with SetBool
			// or Add comes back as it was stored.
			return GetInt(key).ToBool();
		}

		public bool GetBool(int index)
		{
			return GetInt(index).ToBool();
		}


		/// <summary>
		/// Helper function.
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		public byte[] GetByteArray(string key)
		{
			// Reverses the Base64 storage used by Add and SetByteArray with a byte array.
			return GetString(key).ToByteArray();
		}

		/// <summary>
		/// Helper function.
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		public byte[] GetByteArray(int index)
		{
			return GetString(index).ToByteArray();
		}
		/// <summary>
		/// All the plain getters by key follow this pattern: the first matching key is read and
		/// converted by the entry. A missing key throws from the list indexer.
		/// </summary>
		public int GetInt(string key)
		{
			return items[IndexAt(key)].GetInt();
		}

		public int GetInt(int index)
		{
			return items[index].GetInt();
		}
		
		/// <summary>
		/// Internal counterpart to Add(UnitsOfMeasurement), used for unit entries.
		/// </summary>
		internal UnitsOfMeasurement GetUnit(string key)
		{
			return items[IndexAt(key)].GetUnitsOfMeasurement();
		}
		

		internal UnitsOfMeasurement GetUnit(int index)
		{
			return items[index].GetUnitsOfMeasurement();
		}
		public double GetDouble(string key)
		{
			return items[IndexAt(key)].GetDouble();
		}

		/// <summary>
		/// Retrieves the double and a unit that may be used if available
		/// </summary>
		/// <param name="key">name of the value</param>
		/// <param name="unitType">output type</param>
		/// <returns>the value</returns>
		/// <exception cref="NotSupportedException">if there is no double value at the index</exception>
		public double GetDouble(string key, out UnitType unitType)
		{
			// This needs the concrete double entry class. Any other entry type throws
			// NotSupportedException, while a missing key fails earlier, in the list indexer.
			HsbDoubleMapEntry mapEntry = items[IndexAt(key)] as HsbDoubleMapEntry;
			if (mapEntry == null)
				throw new NotSupportedException("HsbMapEntry not a double.");
			unitType = mapEntry.UnitType;
			return mapEntry.GetDouble();
		}

		public double GetDouble(int index)
		{
			return items[index].GetDouble();
		}
		/// <summary>
		/// Retrieves the double and a unit that may be used if available
		/// </summary>
		/// <param name="index">Index</param>
		/// <param name="unitType">output type</param>
		/// <returns>the value.</returns>
		/// <exception cref="NotSupportedException">if there is no double value at the index</exception>
		public double GetDouble(int index, out UnitType unitType)
		{
			HsbDoubleMapEntry mapEntry = items[index] as HsbDoubleMapEntry;
			if (mapEntry == null)
				throw new NotSupportedException("HsbMapEntry not a double.");
			unitType = mapEntry.UnitType;
			return mapEntry.GetDouble();
		}
		public string GetString(string key)
		{
			return items[IndexAt(key)].GetString();
		}

		public string GetString(int index)
		{
			return items[index].GetString();
		}
		/// <summary>
		/// Reads the entry through GetString, the same as GetString(key). The stored type is not
		/// checked here.
		/// </summary>
		public string GetHandle(string key)
		{
			return items[IndexAt(key)].GetString();
		}
		public string GetHandle(int index)
		{
			return items[index].GetString();
		}
		/// <summary>
		/// Returns the key as it is stored on the first entry that AreKeysEqual matches. The
		/// spelling can differ from the argument if that comparison is loose.
		/// </summary>
		public string GetKey(string key)
		{
			return items[IndexAt(key)].Key;
		}

		public string GetKey(int index)
		{
			return items[index].Key;
		}


		/// <summary>
		/// The typed geometry getters by key and by index follow the same pattern as GetInt. The
		/// overloads with a type output need the concrete entry class and otherwise throw
		/// NotSupportedException.
		/// </summary>
		public Point3d GetPoint3d(string key)
		{
			return items[IndexAt(key)].GetPoint3d();
		}

		public Point3d GetPoint3d(string key, out TransformationType transformationType)
		{
			HsbPoint3dMapEntry mapEntry = items[IndexAt(key)] as HsbPoint3dMapEntry;
			if (mapEntry == null)
				throw new NotSupportedException("HsbMapEntry not a point3d.");
			transformationType = mapEntry.TransformationType;
			return mapEntry.GetPoint3d();
		}

		public Point3d GetPoint3d(int index)
		{
			return items[index].GetPoint3d();
		}

		public Point3d GetPoint3d(int index, out TransformationType transformationType)
		{
			HsbPoint3dMapEntry mapEntry = items[index] as HsbPoint3dMapEntry;
			if (mapEntry == null)
				throw new NotSupportedException("HsbMapEntry not a point3d.");
			transformationType = mapEntry.TransformationType;
			return mapEntry.GetPoint3d();
		}

		public Vector3d GetVector3d(string key)
		{
			return items[IndexAt(key)].GetVector3d();
		}

		public Vector3d GetVector3d(string key, out ScaleType scaleType)
		{
			HsbVector3dMapEntry mapEntry = items[IndexAt(key)] as HsbVector3dMapEntry;
			if (mapEntry == null)
				throw new NotSupportedException("HsbMapEntry not a vector3d.");
			scaleType = mapEntry.ScaleType;
			return mapEntry.GetVector3d();
		}

		public Vector3d GetVector3d(int index)
		{
			return items[index].GetVector3d();
		}

		public Vector3d GetVector3d(int index, out ScaleType scaleType)
		{
			HsbVector3dMapEntry mapEntry = items[index] as HsbVector3dMapEntry;
			if (mapEntry == null)
				throw new NotSupportedException("HsbMapEntry not a vector3d.");
			scaleType = mapEntry.ScaleType;
			return mapEntry.GetVector3d();
		}

		public PLine GetPLine(string key)
		{
			return items[IndexAt(key)].GetPLine();
		}

		public PLine GetPLine(string key, out TransformationType transformationType)
		{
			HsbPLineMapEntry mapEntry = items[IndexAt(key)] as HsbPLineMapEntry;
			if (mapEntry == null)
				throw new NotSupportedException("HsbMapEntry not a pline.");
			transformationType = mapEntry.TransformationType;
			return mapEntry.GetPLine();
		}

		public PLine GetPLine(int index, out TransformationType transformationType)
		{
			HsbPLineMapEntry mapEntry = items[index] as HsbPLineMapEntry;
			if (mapEntry == null)
				throw new NotSupportedException("HsbMapEntry not a pline.");
			transformationType = mapEntry.TransformationType;
			return mapEntry.GetPLine();
		}

		public PLine GetPLine(int index)
		{
			return items[index].GetPLine();
		}

		public PlaneProfile GetPlaneProfile(string key)
		{
			return items[IndexAt(key)].GetPlaneProfile();
		}

		public PlaneProfile GetPlaneProfile(string key, out TransformationType transformationType)
		{
			HsbPlaneProfileMapEntry mapEntry = items[IndexAt(key)] as HsbPlaneProfileMapEntry;
			if (mapEntry == null)
				throw new NotSupportedException("HsbMapEntry not a plane profile.");
			transformationType = mapEntry.TransformationType;
			return mapEntry.GetPlaneProfile();
		}

		public PlaneProfile GetPlaneProfile(int index, out TransformationType transformationType)
		{
			HsbPlaneProfileMapEntry mapEntry = items[index] as HsbPlaneProfileMapEntry;
			if (mapEntry == null)
				throw new NotSupportedException("HsbMapEntry not a plane profile.");
			transformationType = mapEntry.TransformationType;
			return mapEntry.GetPlaneProfile();
		}

		public PlaneProfile GetPlaneProfile(int index)
		{
			return items[index].GetPlaneProfile();
		}

		/// <summary>
		/// Stores the name as a key-only entry at position 0 when no such entry exists yet. See
		/// SetInsertKey.
		/// </summary>
		public void SetMapName(string name)
		{
			SetInsertKey(0, name);
		}

		/// <summary>
		/// The map's name is the key of its first entry of the Key type, or null when it has none.
		/// </summary>
		public string GetMapName()
		{
			return GetFirstKeyEntry();
		}

		/// <summary>
		/// Unlike the other getters by key, a missing key gives null here instead of throwing.
		/// </summary>
		public HsbMap GetMap(string key)
		{
			int index = IndexAt(key);
			if (index == -1)
				return null;
			return items[index].GetMap();

		}


		/// <summary>
		/// Searches every nesting level for map entries with the key whose map name matches name.
		/// Returns null when none is found.
		/// </summary>
		public HsbMap GetNamedMap(string key, string name)
		{
			HsbMap namedMap;
			if (TryGetNamedMap(key, name, out namedMap))
				return namedMap;
			else
				return null;
		}

		/// <summary>
		/// Same as the overload with a key, but every nested map is a candidate whatever its key.
		/// </summary>
		public HsbMap GetNamedMap(string name)
		{
			HsbMap namedMap;
			if (TryGetNamedMap(name, out namedMap))
				return namedMap;
			else
				return null;
		}

		/// <summary>
		/// The map type output defaults to List, so it reads List when the key is missing.
		/// </summary>
		public HsbMap GetMap(string key, out MapType mapType)
		{
			mapType = MapType.List;
			int index = IndexAt(key);
			if (index == -1)
				return null;
			HsbMap map = items[index].GetMap();
			mapType = map.MapType;
			return map;
		}

		/// <summary>
		/// Out-of-range indexes give null instead of throwing.
		/// </summary>
		public HsbMap GetMap(int index)
		{
			if (Contains(index) == false)
				return null;
			return items[index].GetMap();
		}
		public HsbMap GetMap(int index, out MapType mapType)
		{
			mapType = MapType.List;
			if (Contains(index) == false)
				return null;
			HsbMap map = items[index].GetMap();
			mapType = map.MapType;
			return map;
		}

		public Point3dCollection GetPoint3dCollection(int index)
		{
			return items[index].GetPoint3dCollection();
		}

		/// <summary>
		/// The space type and the bulges come from the stored entry. Any other entry type throws
		/// NotSupportedException.
		/// </summary>
		public Point3dCollection GetPoint3dCollection(int index, out SpaceType spaceType, out DoubleCollection bulges)
		{
			HsbPoint3dCollectionMapEntry mapEntry = items[index] as HsbPoint3dCollectionMapEntry;
			if (mapEntry == null)
				throw new NotSupportedException("HsbMapEntry not a point3dCollection.");
			spaceType = mapEntry.SpaceType;
			bulges = mapEntry.Bulges;
			return mapEntry.GetPoint3dCollection();
		}

		public Point3dCollection GetPoint3dCollection(string key)
		{
			return items[IndexAt(key)].GetPoint3dCollection();
		}

		public Point3dCollection GetPoint3dCollection(string key, out SpaceType spaceType, out DoubleCollection bulges)
		{
			HsbPoint3dCollectionMapEntry mapEntry = items[IndexAt(key)] as HsbPoint3dCollectionMapEntry;
			if (mapEntry == null)
				throw new NotSupportedException("HsbMapEntry not a point3dCollection.");
			spaceType = mapEntry.SpaceType;
			bulges = mapEntry.Bulges;
			return mapEntry.GetPoint3dCollection();
		}
		#endregion

		#region SetMethods
		/// <summary>
		/// Replaces the entry at index only when the new entry's type is accepted where the old one
		/// stands. The new entry takes the old key. A null entry throws on the first line.
		/// </summary>
		public bool SetMapEntry(int index, HsbMapEntry mapentry)
		{
			ValidTypes type = mapentry.GetMapPrimitiveType;
			if (Contains(index, type))
			{
				mapentry.Key = this.items[index].Key;
				// The old entry is cloned before it is overwritten, so the event still holds its
				// earlier state.
				HsbMapEntry oldEntry = this.items[index].Clone() as HsbMapEntry;
				items[index] = mapentry;
				FireSetChangedEvent(oldEntry, mapentry, index);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Takes the old entry, the new entry and the index, and reports them as a replacement.
		/// </summary>
		void FireSetChangedEvent(HsbMapEntry oldEntry, HsbMapEntry newEntry, int replacedIndex)
		{
			if (HsbMapChanged != null)
			{
				DataChanged(new HsbMapChangedEventArgs(oldEntry, newEntry, replacedIndex));
			}
		}

		/// <summary>
		/// Tries to replace the entry with this key and appends when that fails. SetMapEntry has
		/// already set the entry's key, so the appended entry carries the key too.
		/// </summary>
		public int SetAddMapEntry(string key, HsbMapEntry mapentry)
		{
			int result = SetMapEntry(key, mapentry);
			if (result >= 0)
				return result;
			else
				return FireAddChangedEvent(mapentry);
		}

		private int SetMapEntry(string key, HsbMapEntry mapentry)
		{
			ValidTypes type = mapentry.GetMapPrimitiveType;
			bool isSameTypeAsTarget;
			int contains = Contains(key, type, out isSameTypeAsTarget);
			// The key is assigned before the type test, so it stays on the entry even when the
			// method returns -1.
			mapentry.Key = key;
			// When the key exists but holds an incompatible type, -1 is returned and nothing is
			// replaced.
			if ((contains >= 0) & isSameTypeAsTarget)
			{
				HsbMapEntry oldEntry = items[contains].Clone() as HsbMapEntry;
				items[contains] = mapentry;
				FireSetChangedEvent(oldEntry, mapentry, contains);
				return contains;
			}
			return -1;
		}

		/// <summary>
		/// A bool is stored as an int, so this updates or appends an int entry.
		/// </summary>
		public int SetAddBool(string key, bool value)
		{
			return this.SetAddInt(key, value.ToInt());
		}
		/// <summary>
		/// A byte array is stored as Base64 text, so this goes through the string entry path.
		/// </summary>
		public int SetAddByteArray(string key, byte[] value)
		{
			return this.SetAddString(key, value.ToBase64());
		}


		/// <summary>
		/// Returns the index that was updated, or -1. No entry is created.
		/// </summary>
		public int SetBool(string key, bool value)
		{
			return SetInt(key, value.ToInt());
		}
		public int SetByteArray(string key, byte[] value)
		{
			return SetString(key, value.ToBase64());
		}
		public bool SetBool(int index, bool value)
		{
			return SetInt(index, value.ToInt());
		}

		/// <summary>
		/// Updates the first entry with this key if it holds an int, and appends a new entry
		/// otherwise. Example: when key "a" holds a string, SetInt returns -1 and a second "a"
		/// entry is appended. Reads by "a" still find the string first.
		/// </summary>
		public int SetAddInt(string key, int value)
		{
			int result = SetInt(key, value);
			if (result >= 0)
				return result;
			else
				return Add(key, value);
		}
		/// <summary>
		/// Changes the stored entry in place through SetValue instead of replacing it, so
		/// references to that entry see the new value. Returns the index, or -1 when the key is
		/// missing or holds another type.
		/// </summary>
		public int SetInt(string key, int value)
		{
			bool isSameTypeAsTarget = false;
			int contains = Contains(key, ValidTypes.Int32, out isSameTypeAsTarget);
			if ((contains >= 0) & isSameTypeAsTarget)
			{
				// The old entry is cloned before SetValue. The event's old entry would otherwise
				// show the new value.
				HsbMapEntry oldEntry = items[contains].Clone() as HsbMapEntry;
				items[contains].SetValue(value);
				FireSetChangedEvent(oldEntry, items[contains], contains);
				return contains;
			}
			else
			{
				return -1;
			}
		}

		/// <summary>
		/// Returns false for an index out of range or an entry whose type does not fit. Otherwise
		/// it works like the overload by key.
		/// </summary>
		public bool SetInt(int index, int value)
		{
			if (Contains(index, ValidTypes.Int32))
			{

				HsbMapEntry oldEntry = items[index].Clone() as HsbMapEntry;
				items[index].SetValue(value);
				FireSetChangedEvent(oldEntry, items[index], index);
				return true;
			}
			return false;
		}

		/// <summary>
		/// When the value is appended it gets UnitType.NoUnit. An existing entry keeps its unit,
		/// because SetDouble without a unit does not change it.
		/// </summary>
		public int SetAddDouble(string key, double value)
		{
			int result = SetDouble(key, value);
			if (result >= 0)
				return result;
			else
				return Add(key, value, UnitType.NoUnit);
		}

		/// <summary>
		/// Only the number changes. The stored UnitType stays as it was.
		/// </summary>
		public int SetDouble(string key, double value)
		{
			bool isSameTypeAsTarget = false;
			int contains = Contains(key, ValidTypes.Double, out isSameTypeAsTarget);
			if ((contains >= 0) & isSameTypeAsTarget)
			{
				HsbMapEntry oldEntry = items[contains].Clone() as HsbMapEntry;
				items[contains].SetValue(value);
				FireSetChangedEvent(oldEntry, items[contains], contains);
				return contains;
			}
			else
			{
				return -1;
			}
		}


		public int SetAddDouble(string key, double value, UnitType unitType)
		{
			int result = SetDouble(key, value, unitType);
			if (result >= 0)
				return result;
			else
				return Add(key, value, unitType);
		}
		/// <summary>
		/// The value is set before the unit. The cast to the double entry class relies on an entry
		/// that passed the Double type test being that class.
		/// </summary>
		public int SetDouble(string key, double value, UnitType unitType)
		{
			bool isSameTypeAsTarget = false;
			int contains = Contains(key, ValidTypes.Double, out isSameTypeAsTarget);
			if ((contains >= 0) & isSameTypeAsTarget)
			{
				HsbMapEntry oldEntry = items[contains].Clone() as HsbMapEntry;
				items[contains].SetValue(value);
				((HsbDoubleMapEntry)items[contains]).UnitType = unitType;
				FireSetChangedEvent(oldEntry, items[contains], contains);
				return contains;
			}
			else
			{
				return -1;
			}
		}

		public bool SetDouble(int index, double value)
		{
			if (Contains(index, ValidTypes.Double))
			{
				HsbMapEntry oldEntry = items[index].Clone() as HsbMapEntry;
				items[index].SetValue(value);
				FireSetChangedEvent(oldEntry, items[index], index);
				return true;
			}
			return false;
		}

		public bool SetDouble(int index, double value, UnitType unitType)
		{
			if (Contains(index, ValidTypes.Double))
			{
				HsbMapEntry oldEntry = items[index].Clone() as HsbMapEntry;
				items[index].SetValue(value);
				((HsbDoubleMapEntry)items[index]).UnitType = unitType;
				FireSetChangedEvent(oldEntry, items[index], index);
				return true;
			}
			return false;
		}


		/// <summary>
		/// Appends a plain string, not a handle, when the key cannot be updated.
		/// </summary>
		public int SetAddString(string key, string value)
		{
			int result = SetString(key, value);
			if (result >= 0)
				return result;
			else
				return Add(key, value, false);
		}
		public int SetString(string key, string value)
		{
			bool isSameTypeAsTarget = false;
			int contains = Contains(key, ValidTypes.String, out isSameTypeAsTarget);
			if ((contains >= 0) & isSameTypeAsTarget)
			{
				HsbMapEntry oldEntry = items[contains].Clone() as HsbMapEntry;
				items[contains].SetValue(value);
				FireSetChangedEvent(oldEntry, items[contains], contains);
				return contains;
			}
			else
			{
				return -1;
			}

		}

		public bool SetString(int index, string value)
		{
			if (Contains(index, ValidTypes.String))
			{
				HsbMapEntry oldEntry = items[index].Clone() as HsbMapEntry;
				items[index].SetValue(value);
				FireSetChangedEvent(oldEntry, items[index], index);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Appends a handle entry, created with isHandle true, when no handle is stored under the
		/// key.
		/// </summary>
		public int SetAddHandle(string key, string value)
		{
			int result = SetHandle(key, value);
			if (result >= 0)
				return result;
			else
				return Add(key, value, true);
		}
		public int SetHandle(string key, string value)
		{
			bool isSameTypeAsTarget = false;
			int contains = Contains(key, ValidTypes.Handle, out isSameTypeAsTarget);
			if ((contains >= 0) & isSameTypeAsTarget)
			{
				HsbMapEntry oldEntry = items[contains].Clone() as HsbMapEntry;
				items[contains].SetValue(value);
				FireSetChangedEvent(oldEntry, items[contains], contains);
				return contains;
			}
			else
			{
				return -1;
			}
		}

		public bool SetHandle(int index, string value)
		{
			if (Contains(index, ValidTypes.Handle))
			{
				HsbMapEntry oldEntry = items[index].Clone() as HsbMapEntry;
				items[index].SetValue(value);
				FireSetChangedEvent(oldEntry, items[index], index);
				return true;
			}
			return false;
		}

		/// <summary>
		/// When no key entry can be renamed, appends a key-only entry named newKey.
		/// </summary>
		public int SetAddKey(string key, string newKey)
		{
			int result = SetKey(key, newKey);
			if (result >= 0)
				return result;
			else
				return Add(newKey);
		}
		/// <summary>
		/// Renames the first entry under key, provided it is a key-only entry. Afterwards, lookups
		/// by the old key no longer find it.
		/// </summary>
		public int SetKey(string key, string newKey)
		{
			bool isSameTypeAsTarget = false;
			int contains = Contains(key, ValidTypes.Key, out isSameTypeAsTarget);
			if ((contains >= 0) & isSameTypeAsTarget)
			{
				HsbMapEntry oldEntry = items[contains].Clone() as HsbMapEntry;
				items[contains].Key = newKey;
				FireSetChangedEvent(oldEntry, items[contains], contains);
				return contains;
			}
			return -1;
		}

		/// <summary>
		/// Sets the key, inserting a key entry if the key does not exist.
		/// </summary>
		/// <param name="indexToInserIfNoKeyExists"></param>
		/// <param name="key"></param>
		protected void SetInsertKey(int indexToInserIfNoKeyExists, string key)
		{
			// When the key is found, the given spelling is written back over the matching key.
			// Otherwise a key-only entry is inserted at the index if that index exists, or
			// appended. Example: an empty map appends it, and a map of three entries inserts it at
			// 0.
			bool isSameTypeAsTarget = false;
			int contains = Contains(key, ValidTypes.Key, out isSameTypeAsTarget);
			if ((contains >= 0) & isSameTypeAsTarget)
			{
				HsbMapEntry oldEntry = items[contains].Clone() as HsbMapEntry;
				items[contains].Key = key;
				FireSetChangedEvent(oldEntry, items[contains], contains);
			}
			else
			{
				if (Contains(indexToInserIfNoKeyExists))
				{
					Insert(indexToInserIfNoKeyExists, key);
				}
				else
				{
					Add(key);
				}
			}
		}

		/// <summary>
		/// Renames a key-only entry at the index and returns false for other types or a bad index.
		/// </summary>
		public bool SetKey(int index, string key)
		{
			if (Contains(index, ValidTypes.Key))
			{
				HsbMapEntry oldEntry = items[index].Clone() as HsbMapEntry;
				items[index].Key = key;
				FireSetChangedEvent(oldEntry, items[index], index);
				return true;
			}
			return false;
		}

		/// <summary>
		/// The Point3d, Vector3d, PLine, PlaneProfile and Point3dCollection setters follow the int
		/// pattern. Overloads that take a tag also write it onto the concrete entry after the
		/// value.
		/// </summary>
		public int SetAddPoint3d(string key, Point3d value)
		{
			int result = SetPoint3d(key, value);
			if (result >= 0)
				return result;
			else
				return Add(key, value);
		}
		public int SetPoint3d(string key, Point3d value)
		{
			bool isSameTypeAsTarget = false;
			int contains = Contains(key, ValidTypes.Point3d, out isSameTypeAsTarget);
			if ((contains >= 0) & isSameTypeAsTarget)
			{
				HsbMapEntry oldEntry = items[contains].Clone() as HsbMapEntry;
				items[contains].SetValue(value);
				FireSetChangedEvent(oldEntry, items[contains], contains);
				return contains;
			}
			else
			{
				return -1;
			}
		}

		public int SetAddPoint3d(string key, Point3d value, TransformationType transformationType)
		{
			int result = SetPoint3d(key, value, transformationType);
			if (result >= 0)
				return result;
			else
				return Add(key, value, transformationType);
		}
		/// <summary>
		/// The transformation type is written after the value through a cast to the point entry
		/// class.
		/// </summary>
		public int SetPoint3d(string key, Point3d value, TransformationType transformationType)
		{
			bool isSameTypeAsTarget = false;
			int contains = Contains(key, ValidTypes.Point3d, out isSameTypeAsTarget);
			if ((contains >= 0) & isSameTypeAsTarget)
			{
				HsbMapEntry oldEntry = items[contains].Clone() as HsbMapEntry;
				items[contains].SetValue(value);
				((HsbPoint3dMapEntry)items[contains]).TransformationType = transformationType;
				FireSetChangedEvent(oldEntry, items[contains], contains);
				return contains;
			}
			else
			{
				return -1;
			}
		}


		public bool SetPoint3d(int index, Point3d value)
		{
			if (Contains(index, ValidTypes.Point3d))
			{
				HsbMapEntry oldEntry = items[index].Clone() as HsbMapEntry;
				items[index].SetValue(value);
				FireSetChangedEvent(oldEntry, items[index], index);
				return true;
			}
			return false;
		}

		public bool SetPoint3d(int index, Point3d value, TransformationType transformationType)
		{
			if (Contains(index, ValidTypes.Point3d))
			{
				HsbMapEntry oldEntry = items[index].Clone() as HsbMapEntry;
				items[index].SetValue(value);
				((HsbPoint3dMapEntry)items[index]).TransformationType = transformationType;
				FireSetChangedEvent(oldEntry, items[index], index);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Appends through the vector Add overload without a scale type when the key cannot be
		/// updated.
		/// </summary>
		public int SetAddVector3d(string key, Vector3d value)
		{
			int result = SetVector3d(key, value);
			if (result >= 0)
				return result;
			else
				return Add(key, value);
		}
		public int SetVector3d(string key, Vector3d value)
		{
			bool isSameTypeAsTarget = false;
			int contains = Contains(key, ValidTypes.Vector3d, out isSameTypeAsTarget);
			if ((contains >= 0) & isSameTypeAsTarget)
			{
				HsbMapEntry oldEntry = items[contains].Clone() as HsbMapEntry;
				items[contains].SetValue(value);
				FireSetChangedEvent(oldEntry, items[contains], contains);
				return contains;
			}
			else
			{
				return -1;
			}
		}


		public int SetAddVector3d(string key, Vector3d value, ScaleType scaleType)
		{
			int result = SetVector3d(key, value, scaleType);
			if (result >= 0)
				return result;
			else
				return Add(key, value, scaleType);
		}
		/// <summary>
		/// The scale type is set after the value, on the concrete vector entry.
		/// </summary>
		public int SetVector3d(string key, Vector3d value, ScaleType scaleType)
		{
			bool isSameTypeAsTarget = false;
			int contains = Contains(key, ValidTypes.Vector3d, out isSameTypeAsTarget);
			if ((contains >= 0) & isSameTypeAsTarget)
			{
				HsbMapEntry oldEntry = items[contains].Clone() as HsbMapEntry;
				items[contains].SetValue(value);
				((HsbVector3dMapEntry)items[contains]).ScaleType = scaleType;
				FireSetChangedEvent(oldEntry, items[contains], contains);
				return contains;
			}
			else
			{
				return -1;
			}
		}

		public bool SetVector3d(int index, Vector3d value)
		{
			if (Contains(index, ValidTypes.Vector3d))
			{
				HsbMapEntry oldEntry = items[index].Clone() as HsbMapEntry;
				items[index].SetValue(value);
				FireSetChangedEvent(oldEntry, items[index], index);
				return true;
			}
			return false;
		}

		public bool SetVector3d(int index, Vector3d value, ScaleType scaleType)
		{
			if (Contains(index, ValidTypes.Vector3d))
			{
				HsbMapEntry oldEntry = items[index].Clone() as HsbMapEntry;
				items[index].SetValue(value);
				((HsbVector3dMapEntry)items[index]).ScaleType = scaleType;
				FireSetChangedEvent(oldEntry, items[index], index);

				return true;
			}
			return false;
		}

		/// <summary>
		/// When the polyline is appended it is tagged Transformable, the same default as Add(key,
		/// PLine).
		/// </summary>
		public int SetAddPLine(string key, PLine value)
		{
			int result = SetPLine(key, value);
			if (result >= 0)
				return result;
			else
				return Add(key, value, TransformationType.Transformable);
		}
		public int SetPLine(string key, PLine value)
		{
			bool isSameTypeAsTarget = false;
			int contains = Contains(key, ValidTypes.PLine, out isSameTypeAsTarget);
			if ((contains >= 0) & isSameTypeAsTarget)
			{
				HsbMapEntry oldEntry = items[contains].Clone() as HsbMapEntry;
				items[contains].SetValue(value);
				FireSetChangedEvent(oldEntry, items[contains], contains);
				return contains;
			}
			else
			{
				return -1;
			}
		}

		public int SetAddPLine(string key, PLine value, TransformationType transformationType)
		{
			int result = SetPLine(key, value, transformationType);
			if (result >= 0)
				return result;
			else
				return Add(key, value, transformationType);
		}
		public int SetPLine(string key, PLine value, TransformationType transformationType)
		{
			bool isSameTypeAsTarget = false;
			int contains = Contains(key, ValidTypes.PLine, out isSameTypeAsTarget);
			if ((contains >= 0) & isSameTypeAsTarget)
			{
				HsbMapEntry oldEntry = items[contains].Clone() as HsbMapEntry;
				items[contains].SetValue(value);
				((HsbPLineMapEntry)items[contains]).TransformationType = transformationType;
				FireSetChangedEvent(oldEntry, items[contains], contains);
				return contains;
			}
			else
			{
				return -1;
			}
		}

		public bool SetPLine(int index, PLine value)
		{
			if (Contains(index, ValidTypes.PLine))
			{
				HsbMapEntry oldEntry = items[index].Clone() as HsbMapEntry;
				items[index].SetValue(value);
				FireSetChangedEvent(oldEntry, items[index], index);
				return true;
			}
			return false;
		}

		public bool SetPLine(int index, PLine value, TransformationType transformationType)
		{
			if (Contains(index, ValidTypes.PLine))
			{
				HsbMapEntry oldEntry = items[index].Clone() as HsbMapEntry;
				items[index].SetValue(value);
				((HsbPLineMapEntry)items[index]).TransformationType = transformationType;
				FireSetChangedEvent(oldEntry, items[index], index);
				return true;
			}
			return false;
		}


		/// <summary>
		/// When the plane profile is appended it is tagged Transformable.
		/// </summary>
		public int SetAddPlaneProfile(string key, PlaneProfile value)
		{
			int result = SetPlaneProfile(key, value);
			if (result >= 0)
				return result;
			else
				return Add(key, value, TransformationType.Transformable);
		}
		public int SetPlaneProfile(string key, PlaneProfile value)
		{
			bool isSameTypeAsTarget = false;
			int contains = Contains(key, ValidTypes.PlaneProfile, out isSameTypeAsTarget);
			if ((contains >= 0) & isSameTypeAsTarget)
			{
				HsbMapEntry oldEntry = items[contains].Clone() as HsbMapEntry;
				items[contains].SetValue(value);
				FireSetChangedEvent(oldEntry, items[contains], contains);
				return contains;
			}
			else
			{
				return -1;
			}
		}

		public int SetAddPlaneProfile(string key, PlaneProfile value, TransformationType transformationType)
		{
			int result = SetPlaneProfile(key, value, transformationType);
			if (result >= 0)
				return result;
			else
				return Add(key, value, transformationType);
		}
		public int SetPlaneProfile(string key, PlaneProfile value, TransformationType transformationType)
		{
			bool isSameTypeAsTarget = false;
			int contains = Contains(key, ValidTypes.PlaneProfile, out isSameTypeAsTarget);
			if ((contains >= 0) & isSameTypeAsTarget)
			{
				HsbMapEntry oldEntry = items[contains].Clone() as HsbMapEntry;
				items[contains].SetValue(value);
				((HsbPlaneProfileMapEntry)items[contains]).TransformationType = transformationType;
				FireSetChangedEvent(oldEntry, items[contains], contains);
				return contains;
			}
			else
			{
				return -1;
			}
		}

		public bool SetPlaneProfile(int index, PLine value)
		{
			if (Contains(index, ValidTypes.PlaneProfile))
			{
				HsbMapEntry oldEntry = items[index].Clone() as HsbMapEntry;
				items[index].SetValue(value);
				FireSetChangedEvent(oldEntry, items[index], index);
				return true;
			}
			return false;
		}

		public bool SetPlaneProfile(int index, PlaneProfile value, TransformationType transformationType)
		{
			if (Contains(index, ValidTypes.PlaneProfile))
			{
				HsbMapEntry oldEntry = items[index].Clone() as HsbMapEntry;
				items[index].SetValue(value);
				((HsbPlaneProfileMapEntry)items[index]).TransformationType = transformationType;
				FireSetChangedEvent(oldEntry, items[index], index);
				return true;
			}
			return false;
		}

		/// <summary>
		/// The Add overload takes the bulges before the space type, which is the reverse of this
		/// method's parameter order.
		/// </summary>
		public int SetAddPoint3dCollection(string key, Point3dCollection value, SpaceType spaceType, DoubleCollection bulges)
		{
			int result = SetPoint3dCollection(key, value, spaceType, bulges);
			if (result >= 0)
				return result;
			else
				return Add(key, value, bulges, spaceType);
		}

		public int SetAddPoint3dCollection(string key, Point3dCollection value, SpaceType spaceType)
		{
			int result = SetPoint3dCollection(key, value, spaceType);
			if (result >= 0)
				return result;
			else
				return Add(key, value, spaceType);
		}

		/// <summary>
		/// When the collection is appended it gets SpaceType.Point3d.
		/// </summary>
		public int SetAddPoint3dCollection(string key, Point3dCollection value)
		{
			int result = SetPoint3dCollection(key, value);
			if (result >= 0)
				return result;
			else
				return Add(key, value, SpaceType.Point3d);
		}

		public int SetPoint3dCollection(string key, Point3dCollection value, SpaceType spaceType, DoubleCollection bulges)
		{
			bool isSameTypeAsTarget = false;
			int contains = Contains(key, ValidTypes.Point3dCollection, out isSameTypeAsTarget);
			if ((contains >= 0) & isSameTypeAsTarget)
			{
				HsbMapEntry oldEntry = items[contains].Clone() as HsbMapEntry;
				items[contains].SetValue(value);
				((HsbPoint3dCollectionMapEntry)items[contains]).SpaceType = spaceType;
				((HsbPoint3dCollectionMapEntry)items[contains]).Bulges = bulges;
				FireSetChangedEvent(oldEntry, items[contains], contains);
				return contains;
			}
			else
			{
				return -1;
			}
		}

		public int SetPoint3dCollection(string key, Point3dCollection value, SpaceType spaceType)
		{
			bool isSameTypeAsTarget = false;
			int contains = Contains(key, ValidTypes.Point3dCollection, out isSameTypeAsTarget);
			if ((contains >= 0) & isSameTypeAsTarget)
			{
				HsbMapEntry oldEntry = items[contains].Clone() as HsbMapEntry;
				items[contains].SetValue(value);
				((HsbPoint3dCollectionMapEntry)items[contains]).SpaceType = spaceType;
				FireSetChangedEvent(oldEntry, items[contains], contains);
				return contains;
			}
			else
			{
				return -1;
			}
		}

		public int SetPoint3dCollection(string key, Point3dCollection value)
		{
			bool isSameTypeAsTarget = false;
			int contains = Contains(key, ValidTypes.Point3dCollection, out isSameTypeAsTarget);
			if ((contains >= 0) & isSameTypeAsTarget)
			{
				HsbMapEntry oldEntry = items[contains].Clone() as HsbMapEntry;
				items[contains].SetValue(value);
				FireSetChangedEvent(oldEntry, items[contains], contains);
				return contains;
			}
			else
			{
				return -1;
			}
		}

		public bool SetPoint3dCollection(int index, Point3dCollection value)
		{
			if (Contains(index, ValidTypes.Point3dCollection))
			{
				HsbMapEntry oldEntry = items[index].Clone() as HsbMapEntry;
				items[index].SetValue(value);
				FireSetChangedEvent(oldEntry, items[index], index);
				return true;
			}
			return false;
		}

		public bool SetPoint3dCollection(int index, Point3dCollection value, SpaceType spaceType)
		{
			if (Contains(index, ValidTypes.Point3dCollection))
			{
				HsbMapEntry oldEntry = items[index].Clone() as HsbMapEntry;
				items[index].SetValue(value);
				((HsbPoint3dCollectionMapEntry)items[index]).SpaceType = spaceType;
				FireSetChangedEvent(oldEntry, items[index], index);
				return true;
			}
			return false;
		}

		public bool SetPoint3dCollection(int index, Point3dCollection value, SpaceType spaceType, DoubleCollection bulges)
		{
			if (Contains(index, ValidTypes.Point3dCollection))
			{
				HsbMapEntry oldEntry = items[index].Clone() as HsbMapEntry;
				items[index].SetValue(value);
				((HsbPoint3dCollectionMapEntry)items[index]).SpaceType = spaceType;
				((HsbPoint3dCollectionMapEntry)items[index]).Bulges = bulges;
				FireSetChangedEvent(oldEntry, items[index], index);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Updates the map under key, or appends it through Add, which also clones a map that is
		/// being added to itself.
		/// </summary>
		public int SetAddMap(string key, HsbMap value)
		{
			int result = SetMap(key, value);
			if (result >= 0)
				return result;
			else
				return Add(key, value);
		}
		/// <summary>
		/// Replaces the stored map object with value itself, not a copy. It renames value to key
		/// and makes this map its parent. The replaced map keeps its own parent link.
		/// </summary>
		public int SetMap(string key, HsbMap value)
		{
			bool isSameTypeAsTarget = false;
			int contains = Contains(key, ValidTypes.HsbMap, out isSameTypeAsTarget);
			if ((contains >= 0) & isSameTypeAsTarget)
			{
				HsbMapEntry oldEntry = items[contains].Clone() as HsbMapEntry;
				value.Key = key;
				value.parent = this;
				items[contains] = value;
				FireSetChangedEvent(oldEntry, items[contains], contains);
				return contains;
			}
			else
			{
				return -1;
			}
		}


		/// <summary>
		/// Same as SetAddMap, with the map type applied on either path.
		/// </summary>
		public int SetAddMap(string key, HsbMap value, MapType mapType)
		{
			int result = SetMap(key, value, mapType);
			if (result >= 0)
				return result;
			else
				return Add(key, value, mapType);
		}
		public int SetMap(string key, HsbMap value, MapType mapType)
		{
			bool isSameTypeAsTarget = false;
			int contains = Contains(key, ValidTypes.HsbMap, out isSameTypeAsTarget);
			if ((contains >= 0) & isSameTypeAsTarget)
			{
				HsbMapEntry oldEntry = items[contains].Clone() as HsbMapEntry;
				value.Key = key;
				value.parent = this;
				items[contains] = value;
				((HsbMap)items[contains]).MapType = mapType;
				FireSetChangedEvent(oldEntry, items[contains], contains);
				return contains;
			}
			else
			{
				return -1;
			}
		}

		/// <summary>
		/// The new map keeps the key of the entry it replaces, so the map's layout by key does not
		/// change.
		/// </summary>
		public bool SetMap(int index, HsbMap value)
		{
			if (Contains(index, ValidTypes.HsbMap))
			{
				HsbMapEntry oldEntry = items[index].Clone() as HsbMapEntry;
				value.Key = items[index].Key;
				value.parent = this;
				items[index] = value;
				FireSetChangedEvent(oldEntry, items[index], index);
				return true;
			}
			return false;
		}

		public bool SetMap(int index, HsbMap value, MapType mapType)
		{
			if (Contains(index, ValidTypes.HsbMap))
			{
				HsbMapEntry oldEntry = items[index].Clone() as HsbMapEntry;
				value.Key = items[index].Key;
				value.parent = this;
				items[index] = value;
				((HsbMap)items[index]).MapType = mapType;
				FireSetChangedEvent(oldEntry, items[index], index);
				return true;
			}
			return false;
		}
		#endregion

		#region Indexer
		/// <summary>
		/// Reading an index out of range returns null instead of throwing.
		/// </summary>
		public object this[int index]
		{
			get
			{
				if (Contains(index))
					return items[index].Value;
				else
					return null;


			}
			set
			{
				// Writing to an index out of range does nothing, and nothing reports the failure.
				if (Contains(index))
				{
					this.SetMapValue(value, index);
				}
			}
		}
		/// <summary>
		/// Gets or sets value
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		public object this[string key]
		{
			// A missing key reads as null, so it cannot be told apart from a stored null value.
			get
			{
				int index = IndexAt(key);
				if (index < 0)
					return null;

				return items[index].Value;
			}
			// Assigning to an existing key goes through SetMapValue. Assigning to a new key
			// appends through AddObject, which ignores a null value.
			set
			{
				int index = IndexAt(key);
				if (index >= 0)
				{
					this.SetMapValue(value, index);
					return;
				}

				this.AddObject(key, value);
			}
		}

		/// <summary>
		/// Returns false when the validator says the stored value cannot be replaced by this one.
		/// Nothing is changed in that case.
		/// </summary>
		protected bool SetMapValue(object value, int index)
		{
			if (HsbMapEntryValidator.ItemEditableCheck(items[index].Value, value) == false)
				return false;
			// The old entry is cloned only when a handler is attached, so with no listeners no
			// copy is made.
			HsbMapEntry oldEntry = HsbMapChanged != null ? items[index].Clone() as HsbMapEntry : null;
			items[index].Value = value;
			// A map assigned as a value gets this map as its parent.
			if (value is HsbMap)
			{
				HsbMap map = value as HsbMap;
				map.parent = this;
			}
			if (HsbMapChanged != null)
			{
				DataChanged(new HsbMapChangedEventArgs(oldEntry, items[index], index));
			}
			return true;
		}
		/// <summary>
		/// Unlike the string indexer, this never adds. It returns false when the key is missing or
		/// the value is rejected.
		/// </summary>
		public bool Replace(string key, object value)
		{
			int index = IndexAt(key);
			if (index >= 0)
			{
				object test = items[index].Value;
				if (this.SetMapValue(value, index) == true)
					return true;
				return false;
			}
			return false;
		}
		#endregion

		#region HasLetiryMethods
		/// <summary>
		/// Returns the value at a key, where the keys are seperated with '.' eg "start.end","main.profile.loops"
		/// where keys are name of entries and maps.
		/// </summary>
		/// <param name="path">The path to the value.</param>
		/// <returns></returns>
		public object GetValueAtPath(string path)
		{
			// Paths use '.' between keys by default.
			return GetValueAtPath(path, '.');
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="path"></param>
		/// <param name="separator"></param>
		/// <returns></returns>
		public object GetValueAtPath(string path, char separator)
		{
			// A missing path and a stored null both give null.
			object value;
			ContainsPath(path, separator, out value);
			return value;
		}

		public bool ContainsPath(string path)
		{
			object value;
			return ContainsPath(path, '.', out value);
		}
		public bool ContainsPath(string path, out object value)
		{
			return ContainsPath(path, '.', out value);
		}

		/// <summary>
		/// Walks nested maps by key. Example: "main.profile.loops" takes the map "main", then its
		/// map "profile", then reads "loops" from it. A null path throws in Split. An empty map
		/// returns false at once.
		/// </summary>
		public bool ContainsPath(string path, char separator, out object value)
		{
			value = null;

			if (Count == 0)
				return false;

			// An empty key between separators, as in "a..b", becomes an empty segment and is
			// looked up as a key.
			string[] temp = path.Split(separator);

			// A single segment is read with this map's string indexer, so no nesting is needed.
			if (temp.Length == 1) // only key. 
			{
				value = this[temp[0]];
				return (value != null);
			}

			int currentindex = 0;

			// Every segment but the last must name a map. GetMap returns null for a missing key,
			// which ends the walk with false.
			HsbMap map = this.GetMap(temp[currentindex]);

			if (map == null)
				return false;
			// The pre-increment skips segment 0, which was already resolved above. With three
			// segments the loop body runs once, for segment 1, and segment 2 is the final key.
			while (++currentindex < temp.Length - 1)
			{
				map = map.GetMap(temp[currentindex]);
				if (map == null)
					return false;
			}
			// we are at last map in chain;
			value = map[temp[temp.Length - 1]];
			return (value != null);
		}

		/// <summary>
		/// The class constraint makes the default null, so a missing path gives null.
		/// </summary>
		public T GetValueAtPath<T>(string path) where T : class
		{
			return this.GetValueAtPath<T>(path, '.', default(T));
		}
		public T GetValueAtPath<T>(string path, T defaultValue)
		{
			return this.GetValueAtPath<T>(path, '.', defaultValue);
		}
		/// <summary>
		/// When the value is missing or GetConvertedValue cannot produce a T, defaultValue is
		/// returned.
		/// </summary>
		public T GetValueAtPath<T>(string path, char separator, T defaultValue)
		{
			object value = this.GetValueAtPath(path, separator);
			if (value == null)
				return defaultValue;
			object converted = this.GetConvertedValue<T>(value);
			if (converted != null)
			{
				return (T)converted;
			}
			else
			{
				return defaultValue;
			}
		}

		/// <summary>
		/// Returns the index after replacing, -1 when the key is missing, or -2 when the stored
		/// type differs. The type test here is exact equality, not the validator.
		/// </summary>
		public int FindAndReplace(string key, object entry, ValidTypes type)
		{
			int index = IndexAt(key);
			if (index >= 0)
			{
				ValidTypes oldType = GetMapPrimitive(index);

				if (type == oldType)
				{
					HsbMapEntry oldEntry = items[index].Clone() as HsbMapEntry;
					items[index].Value = entry;
					if (entry is HsbMap)
					{
						HsbMap map = entry as HsbMap;
						map.parent = this;
					}
					FireSetChangedEvent(oldEntry, items[index], index);
					return index;
				}
				else
				{
					return -2;
				}
			}
			return index;
		}

		/// <summary>
		/// Linear search from the start, so the cost grows with Count and the first of any
		/// duplicate keys wins. The comparison is HsbMapEntry.AreKeysEqual.
		/// </summary>
		public int IndexAt(string key)
		{
			for (int i = 0; i < items.Count; i++)
			{
				if (HsbMapEntry.AreKeysEqual(items[i].Key, key))
				{
					return i;
				}
			}

			return -1;
		}

		/// <summary>
		/// Finds by key and value through List.IndexOf, which uses the entries' Equals.
		/// </summary>
		public int IndexOf(HsbMapEntry entry)
		{
			return IndexOf(entry, CompareType.KeyAndValue);
		}

		/// <summary>
		/// Returns null for an index out of range instead of throwing.
		/// </summary>
		public string KeyAt(int index)
		{
			if (Contains(index))
				return items[index].Key;
			else
				return null;
		}

		/// <summary>
		/// Throws ArgumentOutOfRangeException for a bad index. It never returns a default.
		/// </summary>
		public ValidTypes GetMapPrimitive(int index)
		{
			if (Contains(index))
				return items[index].GetMapPrimitiveType;
			else
				throw new ArgumentOutOfRangeException("Invalid Index.");
		}

		public ValidTypes GetMapPrimitive(string key)
		{
			int dummy;
			return GetMapPrimitive(key, out dummy);
		}

		/// <summary>
		/// Throws ArgumentException for a missing key. The index is left at -1 before the throw.
		/// </summary>
		public ValidTypes GetMapPrimitive(string key, out int index)
		{
			index = IndexAt(key);
			if (index >= 0)
				return items[index].GetMapPrimitiveType;
			else
				throw new ArgumentException("Key Not found");
		}
		#endregion
		#region Contains Methods

		/// <summary>
		/// Checks only the range from 0 to Count - 1. The typed overloads add the type test.
		/// </summary>
		public bool Contains(int index)
		{
			if (index >= items.Count || index < 0)
			{
				return false;
			}
			else
			{
				return true;
			}
		}

		public int Contains(string key)
		{
			return IndexAt(key);
		}
		/// <summary>
		/// True when any entry has the key by AreKeysEqual.
		/// </summary>
		public bool ContainsKey(string key)
		{
			return IndexAt(key) >= 0;
		}

		/// <summary>
		/// The enum tag is turned into its name, and the comparison by name is left to the
		/// validator.
		/// </summary>
		public int Contains(string key, ValidTypes type, out bool sameTypeAsTarget)
		{
			return Contains(key, type.ToString(), out sameTypeAsTarget);
		}

		public bool ContainsKey(string key, ValidTypes type, out bool sameTypeAsTarget)
		{
			return Contains(key, type.ToString(), out sameTypeAsTarget) >= 0;
		}
		public int Contains<T>(string key, out bool sameTypeAsTarget)
		{
			return Contains(key, typeof(T).Name, out sameTypeAsTarget);
		}
		public bool ContainsKey<T>(string key, out bool sameTypeAsTarget)
		{
			return Contains(key, typeof(T).Name, out sameTypeAsTarget) >= 0;
		}

		/// <summary>
		/// Returns if there is a entry at the index <paramref name="index"/> of type <paramref name="type"/>.
		/// </summary>
		/// <param name="index"></param>
		/// <param name="type"></param>
		/// <returns>true if the index exists and is of type <paramref name="type"/>, otherwise false.</returns>
		public bool Contains(int index, ValidTypes type)
		{
			return Contains(index, type.ToString());
		}

		/// <summary>
		/// Returns if there is A entry with the type <paramref name="type"/>.
		/// </summary>
		/// <param name="type"></param>
		/// <returns></returns>
		public bool Contains(ValidTypes type)
		{
			// Exact tag equality over the direct entries only. Nested maps are not searched.
			foreach (HsbMapEntry entry in this)
			{
				if (entry.GetMapPrimitiveType == type)
					return true;
			}
			return false;
		}

		/// <summary>
		/// For code that needs only the index.
		/// </summary>
		protected int Contains(string key, string typeName)
		{
			bool dummy = false;
			return Contains(key, typeName, out dummy);
		}

		public bool Contains<T>(int index)
		{
			return Contains(index, typeof(T).Name);
		}
		protected int Contains<T>(string key)
		{
			return Contains(key, typeof(T).Name);
		}

		/// <summary>
		/// Returns if there is A entry with the type T.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <returns></returns>
		public bool Contains<T>()
		{
			// Uses the validator, so T counts as present when it is compatible with any entry
			// type. An exact match is not needed.
			Type target = typeof(T);
			foreach (HsbMapEntry entry in this)
			{
				if (HsbMapEntryValidator.IsTypeSupported(target, entry.GetMapPrimitiveType))
				{
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Returns the index of the key even when the type does not fit. Callers must check both
		/// the index and sameTypeAsTarget, as the setters do with `&amp;`.
		/// </summary>
		protected int Contains(string key, string typeName, out bool sameTypeAsTarget)
		{
			sameTypeAsTarget = false;
			int index = this.IndexAt(key);
			if (index >= 0)
			{
				ValidTypes type = this.GetMapPrimitive(index);
				sameTypeAsTarget = HsbMapEntryValidator.IsTypeSupported(typeName, type);
			}
			return index;
		}

		/// <summary>
		/// False when the index is out of range or the type does not fit, and true only when both
		/// hold.
		/// </summary>
		protected bool Contains(int index, string typeName)
		{
			if ((this.Contains(index) == false) || (HsbMapEntryValidator.IsTypeSupported(typeName, this.GetMapPrimitive(index)) == false))
				return false;
			return true;
		}

		/// <summary>
		/// Tries each ValidTypes value in the order GetValidTypes returns them. The first type the
		/// validator accepts decides the entry type. Returns false for a null key or value, or for
		/// a type with no match.
		/// </summary>
		public bool AddObject(string key, object value)
		{
			if (value == null || key == null) return false;
			foreach (ValidTypes type in HsbMapEntryValidator.GetValidTypes)
			{
				if (HsbMapEntryValidator.IsTypeSupported(value.GetType(), type))
				{
					HsbMapEntry entry = HsbMapPrimitivesFactory.GetDataEntry(type);
					entry.Value = value;
					entry.Key = key;
					this.Add(entry);
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Returns if <paramref name="obj"/> is insertable into a HsbMap.
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public bool IsTypeSupported(object obj)
		{
			// A null object is reported as not supported.
			if (obj == null)
				return false;
			Type type = obj.GetType();
			return HsbMapEntryValidator.IsTypeSupported(type);
		}

		/// <summary>
		/// Matches by key and value through List.Contains.
		/// </summary>
		public bool Contains(HsbMapEntry entry)
		{
			return this.Contains(entry, CompareType.KeyAndValue);
		}

		/// <summary>
		/// The type must match by exact name. A missing key or a different type gives null.
		/// </summary>
		public object GetValue(string key, ValidTypes type)
		{
			return this.GetValue(key, type.ToString());
		}

		public object GetValue(int index, ValidTypes type)
		{
			return this.GetValue(index, type.ToString());
		}

		protected object GetValue(string key, string typeName)
		{
			int index = IndexAt(key);
			if (index >= 0)
			{
				if (this.GetMapPrimitive(index).ToString() == typeName)
				{
					return items[index].Value;
				}
			}
			return null;
		}

		protected object GetValue(int index, string typeName)
		{
			if (Contains(index))
			{
				if (GetMapPrimitive(index).ToString() == typeName)
				{
					return items[index].Value;
				}
			}
			return null;
		}
		#endregion
		/// <summary>
		/// A negative index is treated as 0. When index is at or past the last position, nothing
		/// moves. Example: in [A,B,C,D], MoveLastTo(1) gives [A,D,B,C].
		/// </summary>
		public void MoveLastTo(int index)
		{
			if (index < 0)
				index = 0;
			if (index >= Count - 1)
				return;
			HsbMapEntry entry = items[this.Count - 1];
			// RemoveAt raises its own Removed event. The direct items.Insert that follows raises
			// no Added event.
			this.RemoveAt(Count - 1);
			items.Insert(index, entry);

			if (this.HsbMapChanged != null)
			{
				// After the reinsert, items.Count - 1 equals the original last index, so the Moved
				// event reports the move from there to index.
				DataChanged(new HsbMapChangedEventArgs(Action.Moved, items[index], items.Count - 1, index));
			}
		}

		/// <summary>
		/// No bounds check: a bad index throws from the list indexer. The Moved event names the
		/// entry that ended up at indexTo.
		/// </summary>
		public void Swap(int indexFrom, int indexTo)
		{
			if (indexFrom != indexTo)
			{
				HsbMapEntry entry = items[indexFrom];
				items[indexFrom] = items[indexTo];
				items[indexTo] = entry;

				if (this.HsbMapChanged != null)
				{
					DataChanged(new HsbMapChangedEventArgs(Action.Moved, items[indexTo], indexFrom, indexTo));
				}
			}
		}

		/// <summary>
		/// On an empty map Count - 1 is -1, and the swap throws unless index is also -1.
		/// </summary>
		public void SwapLastWith(int index)
		{
			Swap(index, this.Count - 1);
		}
		/// <summary>
		/// Returns the key of the first key-only entry, or null when the map has none.
		/// </summary>
		public string GetFirstKeyEntry()
		{
			for (int i = 0; i < Count; i++)
			{
				if (Contains(i, ValidTypes.Key))
					return GetKey(i);
			}
			return null;
		}

		/// <summary>
		/// KeyAndValue uses List.Contains, which relies on the entries' Equals. Key only needs the
		/// key to be present.
		/// </summary>
		protected bool Contains(HsbMapEntry entry, CompareType compareType)
		{
			switch (compareType)
			{
				case CompareType.KeyAndValue:
					return items.Contains(entry);
				case CompareType.Key:
					if (IndexAt(entry.Key) >= 0) return true; else return false;
				default:
					return false;
			}
		}
		/// <summary>
		/// Returns -1 for an unknown compare type, the same as for a miss.
		/// </summary>
		protected int IndexOf(HsbMapEntry entry, CompareType compareType)
		{
			switch (compareType)
			{
				case CompareType.KeyAndValue:
					return items.IndexOf(entry);
				case CompareType.Key:
					return IndexAt(entry.Key);
				default:
					return -1;
			}
		}

		/// <summary>
		/// By key and value, this removes the first equal entry and clears the parent link of the
		/// passed entry. By key, it removes the first entry with that key, keeping the order.
		/// Either way at most one entry goes.
		/// </summary>
		protected void Remove(HsbMapEntry entry, CompareType compareType)
		{
			int originalCount, index;
			switch (compareType)
			{
				case CompareType.KeyAndValue:
					originalCount = items.Count;
					index = IndexOf(entry);
					if (index < 0)
						break;
					items.RemoveAt(index);
					// The parent link cleared is the one on the entry passed in, which may be an
					// equal map rather than the instance that was removed.
					if (entry.GetMapPrimitiveType == ValidTypes.HsbMap)
					{
						HsbMap map = entry as HsbMap;
						map.parent = null;
					}
					if (items.Count < originalCount)
					{
						if (HsbMapChanged != null)
						{
							DataChanged(new HsbMapChangedEventArgs(Action.Removed, entry, index, -1));
						}
					}
					break;
				// RemoveAt raises the Removed event here, so this branch raises none of its own.
				case CompareType.Key:
					int indexer = IndexOf(entry, compareType);
					if (indexer >= 0)
					{
						if (RemoveAt(indexer))
						{
							if (entry.GetMapPrimitiveType == ValidTypes.HsbMap)
							{
								HsbMap map = entry as HsbMap;
								map.parent = null;
							}
						}
					}
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// The public enumerator. foreach over an HsbMap binds to this method.
		/// </summary>
		public IMapEnumerator GetEnumerator()
		{
			return new MapEnumerator(this);
		}

		/// <summary>
		/// Wraps the iterator of IEnumerable&lt;HsbMapEntry&gt; and adds Key and Value shortcuts
		/// for the current entry.
		/// </summary>
		struct MapEnumerator : IMapEnumerator
		{
			private IEnumerator<HsbMapEntry> enumerator;

			/// <summary>
			/// The constructor receives the map as IEnumerable&lt;HsbMapEntry&gt;, so this call
			/// reaches the explicit iterator below and not the public GetEnumerator.
			/// </summary>
			internal MapEnumerator(IEnumerable<HsbMapEntry> enumerable)
			{
				enumerator = enumerable.GetEnumerator();
			}

			public HsbMapEntry Entry
			{
				get
				{
					return enumerator.Current;
				}
			}
			/// <summary>
			/// Key and Value read the current entry, so they are only valid after MoveNext has
			/// returned true.
			/// </summary>
			public string Key
			{
				get
				{
					return enumerator.Current.Key;
				}
			}
			public object Value
			{
				get
				{
					return enumerator.Current.Value;
				}
			}
			public HsbMapEntry Current
			{
				get
				{
					return enumerator.Current;
				}
			}
			object IEnumerator.Current
			{
				get
				{
					return enumerator.Current;
				}
			}
			public bool MoveNext()
			{
				return enumerator.MoveNext();
			}
			/// <summary>
			/// C# iterator blocks throw NotSupportedException from Reset, so calling it on this
			/// wrapper throws.
			/// </summary>
			public void Reset()
			{
				enumerator.Reset();
			}
			public void Dispose()
			{
				enumerator.Dispose();
			}
		}
		/// <summary>
		/// Takes the list and its count when enumeration starts. Entries appended later are not
		/// visited, and removals during the loop can push the index past the end. There is no
		/// version check, so changes do not raise InvalidOperationException.
		/// </summary>
		IEnumerator<HsbMapEntry> IEnumerable<HsbMapEntry>.GetEnumerator()
		{
			List<HsbMapEntry> items = this.Items;
			for (int count = Count, i = 0; i < count; i++)
			{
				yield return items[i];
			}
		}


		/// <summary>
		/// Returns the same struct enumerator, boxed.
		/// </summary>
		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		#region ICloneable Members
		/// <summary>
		/// Creates a new Object that is a copy of the current instance.
		/// Override for special clone treatment.
		/// </summary>
		/// <returns></returns>
		public override object Clone()
		{
			// Deep copy: the key, a cloned unit system and the map type are copied, then each
			// entry is cloned and appended through Add, so nested clones point at the new map. The
			// parent, the formatter engine and OutputUnits are not copied.
			HsbMap clone = new HsbMap(this.Key);

			// The unit system is assigned while the clone is still empty, so the setter has no
			// children to pass it on to.
			clone.UnitSystem = this.UnitSystem.Clone();
			clone.mapType = this.MapType;
			foreach (var mapentry in this.items)
			{
				clone.Add(mapentry.Clone() as HsbMapEntry);
			}
			return clone;

		}
		#endregion

		#region object Member Overrides
		/// <summary>
		/// Equal maps have the same map type, the same unit system by its != operator, keys equal
		/// by AreKeysEqual, and equal entries in the same order. The parent and the formatter
		/// engine are not compared.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}
			HsbMap other = obj as HsbMap;
			if (other == null)
				return false;
			else
			{
				if (other.MapType != this.MapType)
					return false;
				if (other.UnitSystem != this.UnitSystem)
					return false;
				if (HsbMapEntry.AreKeysEqual(other.Key, this.Key) == false)
					return false;

				// The entries are compared pairwise by position, so the same entries in a
				// different order are not equal.
				if (this.items != null && other.items != null)
				{
					if (this.items.Count != other.items.Count)
						return false;
					for (int i = 0; i < this.items.Count; i++)
					{
						if (!this.items[i].Equals(other.items[i]))
						{
							return false;
						}
					}
					return true;
				}
				else
				{
					return other.items == null && this.items == null;
				}
			}
		}
		/// <summary>
		/// Two nulls are equal and one null is not. Otherwise Equals decides. The casts to object
		/// keep this from calling itself.
		/// </summary>
		public static bool operator ==(HsbMap entry1, HsbMap entry2)
		{
			if ((object)entry1 == null && (object)entry2 == null)
				return true;
			if ((object)entry1 == null || (object)entry2 == null)
				return false;
			return entry1.Equals(entry2);
		}

		public static bool operator !=(HsbMap entry1, HsbMap entry2)
		{
			return !(entry1 == entry2);
		}


		/// <summary>
		/// Serves as a hash function for a particular type, suitable for use in hashing algorithms and data structures like a hash table.
		/// </summary>
		/// <returns>A hash code for the current Object.</returns>
		public override int GetHashCode()
		{
			// Mixes the key, map type and unit system hashes with a sample of entries, each
			// weighted by index + 1. Example: for 30 entries, indexes 0 to 4, 10 to 14 and 29 down
			// to 26 are used. Below five entries, all of them are used.
			int result = this.GetKeyEntryHashCode() ^ this.MapType.GetHashCode() ^ this.UnitSystem.GetHashCode();

			int count = this.items.Count;
			int n = 5;

			if (count >= n)
			{
				// 1)
				for (int i = 0; i < n; i++)
				{
					result = result ^ ((i + 1) * items[i].GetHashCode());
				}

				// 2)                    
				int middle = (int)(count * 0.5) - n;
				// The middle block is used only when it lies clear of both ends. For 12 entries,
				// middle is 1, which fails the test, so only the ends are sampled.
				if (middle >= n && middle < count - n)
				{
					for (int i = middle; i < n + middle; i++)
					{
						result = result ^ ((i + 1) * items[i].GetHashCode());
					}
				}

				// 3) 
				for (int i = count - 1; i > (count) - n; i--)
				{
					result = result ^ ((i + 1) * items[i].GetHashCode());
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					result = result ^ ((i + 1) * items[i].GetHashCode());
				}

			}


			return result;
		}

		/// <summary>
		/// Write must run before InputOutputString is read, because Write is what fills it.
		/// </summary>
		protected string GetStringFromFormatter(IStringFormatterEngine formatter)
		{
			formatter.Write();
			return formatter.InputOutputString;
		}
		/// <summary>
		/// The separator and the escape are passed to the factory as strings, unlike the
		/// WriteToString overloads, which take chars.
		/// </summary>
		public virtual string ToString(FormatterEngineType formatterType,
									   string separator,
									   string escape)
		{
			return GetStringFromFormatter(FormatterFactory.CreateStringWriteFormatterEngine(this,
																							formatterType,
																							separator,
																							escape));

		}
		public virtual string ToString(FormatterEngineType formatterType)
		{
			return GetStringFromFormatter(FormatterFactory.CreateStringWriteFormatterEngine(this, formatterType));
		}
		/// <summary>
		/// Builds a one-line summary, not serialized data. For a map with key "beam", three entries
		/// and default units it reads HsbMap[3]:{Key:{beam} ; Value:{HsbMapEntry[3]} ;
		/// MapType:{List} ; UnitSystem:{AngleUnit: {Degrees}; LengthUnit:{Millimeter}}}.
		/// </summary>
		public override string ToString()
		{

			const string formatString =

				"HsbMap[{0}]:{{" +
					"Key:{{{1}}} ; " +
					"Value:{{HsbMapEntry[{2}]}} ; " +
					"MapType:{{{3}}} ; " +
					"UnitSystem:{{" +
						"AngleUnit: {{{4}}}; " +
						"LengthUnit:{{{5}}}" +
					"}}" +
				"}}";

			// Count fills both the header and the Value part. Doubled braces in the format string
			// come out as single braces.
			var result = string.Format(Culture, formatString, this.Count.ToString(Culture),
									   this.Key.ToString(Culture), this.Count.ToString(Culture), this.MapType.ToString(),
									   this.UnitSystem.AngleUnit.ToString(), this.UnitSystem.LengthUnit.ToString());
			return result;
		}
		#endregion

		#region Jig Methods
		/// <summary>
		/// Gives direct access to the engine field. CopyMapToSelf carries the field across, and
		/// Clone does not copy it.
		/// </summary>
		[Obsolete]
		public IFormatterEngine FormatterEngine
		{
			get { return this.formatterEngine; }
			set { this.formatterEngine = value; }
		}
		#endregion

		/// <summary>
		/// The array holds the entries, not their values. Its runtime type is HsbMapEntry[], so
		/// storing any other object in it throws ArrayTypeMismatchException.
		/// </summary>
		public object[] ToArray()
		{
			object[] temparray = items.ToArray();
			return temparray;
		}
		/// <summary>
		/// Copies the entry references in list order. The array must have room for Count entries.
		/// </summary>
		public void CopyTo(HsbMapEntry[] array)
		{
			items.CopyTo(array);
		}
		public void CopyTo(HsbMapEntry[] array, int index)
		{
			items.CopyTo(array, index);
		}

		/// <summary>
		/// Only entries that implement ITransformable are changed. HsbMap implements it, so nested
		/// maps are transformed through this same method. One event is raised for each transformed
		/// entry and carries the transform.
		/// </summary>
		public void TransformBy(lordaLio.Geometry.CoordSys transform)
		{
			for (int i = items.Count, j = 0; j < i; j++)
			{
				if (items[j] is ITransformable)
				{
					(items[j] as ITransformable).TransformBy(transform);
					if (this.HsbMapChanged != null)
					{
						HsbMapEntry oldEntry = items[j].Clone() as HsbMapEntry;
						DataChanged(new HsbMapChangedEventArgs(oldEntry, items[j], transform));
					}
				}
			}
		}
		/// <summary>
		/// Same as the CoordSys overload. The translation is wrapped with CoordSys.NewTranslation
		/// for the event arguments.
		/// </summary>
		public void TransformBy(lordaLio.Geometry.Vector3d translate)
		{
			for (int i = items.Count, j = 0; j < i; j++)
			{
				if (items[j] is ITransformable)
				{
					(items[j] as ITransformable).TransformBy(translate);
					if (this.HsbMapChanged != null)
					{
						HsbMapEntry oldEntry = items[j].Clone() as HsbMapEntry;
						DataChanged(new HsbMapChangedEventArgs(oldEntry, items[j], CoordSys.NewTranslation(translate)));
					}
				}
			}
		}

		#region @Mono
		/// <summary>
		/// Gets the UnitSystem for this map (unstring/instring the writing gets only fired on rootmaps)
		/// </summary>
		public UnitSystem UnitSystem
		{
			get
			{
				// A map that never had units set reports millimetres and degrees.
				if (unitSystem == null)
					unitSystem = new UnitSystem(LengthUnit.Millimeter, AngleUnit.Degrees);
				return unitSystem;
			}
			set
			{
				// The same instance is assigned to this map and, recursively, to every nested map,
				// so the whole subtree shares one unit system object.
				unitSystem = value;
				for (int i = Count, j = 0; j < i; j++)
				{
					if (items[j].GetMapPrimitiveType == ValidTypes.HsbMap)
					{
						items[j].GetMap().UnitSystem = value;
					}
				}
			}
		}
		/// <summary>
		/// The default mode, ToAllMaps, goes through the property setter and so reaches every
		/// nested map.
		/// </summary>
		public void SetUnitSystem(UnitSystem unitSystemToSet)
		{
			SetUnitSystem(unitSystemToSet, ApplyUnitSystem.ToAllMaps);
		}

		/// <summary>
		/// OnlyToCurrentMap sets the field alone, ToAllMaps sets the whole subtree, and
		/// ToAllMapsAndConvertContents also converts the stored values. Any other mode does
		/// nothing.
		/// </summary>
		public void SetUnitSystem(UnitSystem unitSystemToSet, ApplyUnitSystem setting)
		{
			switch (setting)
			{
				case ApplyUnitSystem.OnlyToCurrentMap:
					{
						unitSystem = unitSystemToSet;
					}
					break;
				case ApplyUnitSystem.ToAllMaps:
					{
						UnitSystem = unitSystemToSet;
					}
					break;
				case ApplyUnitSystem.ToAllMapsAndConvertContents:
					{
						Convert(unitSystemToSet);
					}
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Converts this maps UnitSystem and all its contents and all submaps contents UnitSystems to the UnitSystem.
		/// </summary>
		/// <param name="unitSystemTo"></param>

		public void Convert(UnitSystem unitSystemTo)
		{
			// A null target leaves the map and its contents unchanged.
			if (unitSystemTo == null)
				return;
			// Each map stores its own clone, so the caller's object and the maps of different
			// levels are never shared.
			unitSystemTo = unitSystemTo.Clone();
			UnitSystem currentUnit = this.UnitSystem;
			for (int i = 0; i < Count; i++)
			{
				HsbMapEntry entry = items[i];
				// Nested maps convert from their own current units. Other convertible entries
				// convert from this map's units, read before the loop.
				if (entry is HsbMap)
				{
					(entry as HsbMap).Convert(unitSystemTo);
				}
				else if (entry is IUnitConverter)
				{
					(entry as IUnitConverter).Convert(currentUnit, unitSystemTo);
					if (this.HsbMapChanged != null)
					{
						HsbMapEntry oldentry = entry.Clone() as HsbMapEntry;
						DataChanged(new HsbMapChangedEventArgs(oldentry, entry, unitSystemTo));
					}
				}
			}
			// The new units are assigned only after the contents are converted, so each entry
			// converts from the old units.
			unitSystem = unitSystemTo;
		}
		#endregion

		#region GarviNix
		#region garviNix Unit handling methods
		/// <summary>
		/// When false, the unit-entry helpers on this map return at once and do not recurse into
		/// its children.
		/// </summary>
		public bool OutputUnits
		{
			set { outputUnits = value; }
			get { return outputUnits; }
		}

		internal void RemoveUnitEntriesFromMap()
		{
			if (!outputUnits) return;

			// Matches are collected first and removed afterwards, so the index loop never runs
			// over a list that is shrinking.
			System.Collections.ArrayList tobeRemoved = new System.Collections.ArrayList();

			for (int i = 0; i < Count; i++)
			{
				if (items[i].GetMapPrimitiveType == ValidTypes.Unit)
					tobeRemoved.Add(items[i]);
				else if (items[i].GetMapPrimitiveType == ValidTypes.HsbMap)
					items[i].GetMap().RemoveUnitEntriesFromMap();
			}

			// Each removal uses Remove by key and value, which takes the first equal entry and
			// raises a Removed event.
			for (int i = 0; i < tobeRemoved.Count; i++)
				Remove(tobeRemoved[i] as HsbUnitMapEntry);
		}

		internal void AddUnitEntriesToMap()
		{
			// Entry point for writing units. This map acts as the initiator and is treated like a
			// root.
			if (!outputUnits) return;

			AddUnitEntriesToMap(true);
		}

		/// <summary>
		/// The initiator strips every unit entry in the tree, then appends its length and angle
		/// units. A nested map appends its own only when they differ from its parent's. Example: a
		/// root in mm and degrees with a child in inches gets entries at both levels, and a
		/// grandchild also in inches gets none.
		/// </summary>
		protected void AddUnitEntriesToMap(bool initiator)
		{
			if (!outputUnits) return;

			if (initiator)
				RemoveUnitEntriesFromMap();

			if (initiator)
			{
				Add(UnitSystem.GetEquivalent(this.UnitSystem.LengthUnit));
				Add(UnitSystem.GetEquivalent(this.UnitSystem.AngleUnit));
			}
			else if (this.UnitSystem.LengthUnit != this.GetParent.UnitSystem.LengthUnit ||
					this.UnitSystem.AngleUnit != this.GetParent.UnitSystem.AngleUnit)
			{
				Add(UnitSystem.GetEquivalent(this.UnitSystem.LengthUnit));
				Add(UnitSystem.GetEquivalent(this.UnitSystem.AngleUnit));
			}

			// Count is read on every pass and includes the unit entries just appended. Those are
			// not maps, so they are skipped.
			for (int i = 0; i < Count; i++)
			{
				if (items[i].GetMapPrimitiveType == ValidTypes.HsbMap)
					items[i].GetMap().AddUnitEntriesToMap(false);
			}
		}

		internal bool ContainsUnitEntriesSameLevel()
		{
			// Looks only at direct entries. Nested maps are not searched.
			if (!outputUnits) return false;

			for (int i = 0; i < Count; i++)
			{
				if (items[i].GetMapPrimitiveType == ValidTypes.Unit)
					return true;
			}

			return false;
		}

		internal void PropagateUnitsToChildMaps()
		{
			// Reads unit entries back into unit systems, which is the reverse of
			// AddUnitEntriesToMap. Child maps without unit entries copy their parent's units, and
			// the others read their own. The walk is depth-first.
			if (!outputUnits) return;

			// Reads this map's unit entries only when it has no parent. Called on a nested map, it
			// goes straight to the children.
			SetUnitsRootMap(this);

			for (int i = 0; i < Count; i++)
			{
				if (items[i].GetMapPrimitiveType == ValidTypes.HsbMap)
				{
					HsbMap map = items[i].GetMap();
					if (!map.ContainsUnitEntriesSameLevel())
					{
						// Copies the two enum values into the child's existing unit system object
						// instead of replacing it.
						map.UnitSystem.LengthUnit = map.GetParent.UnitSystem.LengthUnit;
						map.UnitSystem.AngleUnit = map.GetParent.UnitSystem.AngleUnit;
					}
					else
					{
						SetUnits(map);
					}
					map.PropagateUnitsToChildMaps();
				}
			}
		}
		#region private, garviNix Unit handling methods
		static private void SetUnitsRootMap(HsbMap rootMap)
		{
			// Only a map without a parent is read. For each unit entry, a length value sets
			// LengthUnit and an angle value sets AngleUnit, so a later entry of the same kind
			// overrides an earlier one.
			if (rootMap == null || rootMap.GetParent != null) return;

			foreach (HsbMapEntry entry in rootMap)
			{
				if (entry.GetMapPrimitiveType == ValidTypes.Unit)
				{
					UnitsOfMeasurement unitMeasure = (entry as lordaLio.Collections.MapPrimitives.HsbUnitMapEntry).GetUnitsOfMeasurement();
					switch (unitMeasure)
					{
						case UnitsOfMeasurement.Centimeter:
							rootMap.UnitSystem.LengthUnit = LengthUnit.Centimeter;
							break;
						case UnitsOfMeasurement.Foot:
							rootMap.UnitSystem.LengthUnit = LengthUnit.Foot;
							break;
						case UnitsOfMeasurement.Inch:
							rootMap.UnitSystem.LengthUnit = LengthUnit.Inch;
							break;
						case UnitsOfMeasurement.Meter:
							rootMap.UnitSystem.LengthUnit = LengthUnit.Meter;
							break;
						case UnitsOfMeasurement.Millimeter:
							rootMap.UnitSystem.LengthUnit = LengthUnit.Millimeter;
							break;
						case UnitsOfMeasurement.Degrees:
							rootMap.UnitSystem.AngleUnit = AngleUnit.Degrees;
							break;
						case UnitsOfMeasurement.Radians:
							rootMap.UnitSystem.AngleUnit = AngleUnit.Radians;
							break;
						default:
							break;
					}
				}
			}
		}

		/// <summary>
		/// Same mapping as SetUnitsRootMap, but applied to any map whatever its parent.
		/// </summary>
		static private void SetUnits(HsbMap childMap)
		{
			if (childMap == null) return;

			foreach (HsbMapEntry entry in childMap)
			{
				if (entry.GetMapPrimitiveType == ValidTypes.Unit)
				{
					UnitsOfMeasurement unitMeasure = (entry as lordaLio.Collections.MapPrimitives.HsbUnitMapEntry).GetUnitsOfMeasurement();
					switch (unitMeasure)
					{
						case UnitsOfMeasurement.Centimeter:
							childMap.UnitSystem.LengthUnit = LengthUnit.Centimeter;
							break;
						case UnitsOfMeasurement.Foot:
							childMap.UnitSystem.LengthUnit = LengthUnit.Foot;
							break;
						case UnitsOfMeasurement.Inch:
							childMap.UnitSystem.LengthUnit = LengthUnit.Inch;
							break;
						case UnitsOfMeasurement.Meter:
							childMap.UnitSystem.LengthUnit = LengthUnit.Meter;
							break;
						case UnitsOfMeasurement.Millimeter:
							childMap.UnitSystem.LengthUnit = LengthUnit.Millimeter;
							break;
						case UnitsOfMeasurement.Degrees:
							childMap.UnitSystem.AngleUnit = AngleUnit.Degrees;
							break;
						case UnitsOfMeasurement.Radians:
							childMap.UnitSystem.AngleUnit = AngleUnit.Radians;
							break;
						default:
							break;
					}
				}
			}
		}
		#endregion
		#endregion
		#endregion

		#region Add Children maps without key to current map
		public void ShiftUpMapsWithEmptyKeys()
		{
			// Count is read on every pass because flattening changes the list. When the entry at i
			// is no longer the one processed, i steps back so the entry now there is visited.
			// Example: [A, m(x, y), B], with m keyed empty, becomes [A, B, x, y], and index 1 is
			// visited again for B.
			for (int i = 0; i < this.Items.Count; i++)
			{
				HsbMapEntry entry = this.Items[i];
				ShiftUpMapsWithEmptyKeys(entry);
				if (i < this.Items.Count && (object)this.Items[i] != (object)entry)
					i--;
			}
		}

		private void ShiftUpMapsWithEmptyKeys(HsbMapEntry mapEntry)
		{
			// Only map entries whose key is null or empty are flattened. Other entries are left
			// alone.
			if (mapEntry.GetMapPrimitiveType == ValidTypes.HsbMap && String.IsNullOrEmpty(mapEntry.Key))
			{
				var containerChildMap = mapEntry.GetMap();

				// Nested empty-keyed maps inside the container are flattened first, so their
				// entries move up one level before the container itself is handled.
				foreach (var currentMapEntryOfContainer in containerChildMap)
					ShiftUpMapsWithEmptyKeys(currentMapEntryOfContainer);

				// Empty-keyed maps still left in the container are collected and removed from it,
				// so they do not move up with the rest.
				var childChildMaps = new List<HsbMap>();
				foreach (var currentMapEntryOfContainer in containerChildMap)
					if (currentMapEntryOfContainer.Key == "" && currentMapEntryOfContainer.GetMapPrimitiveType == ValidTypes.HsbMap)
						childChildMaps.Add(currentMapEntryOfContainer as HsbMap); // add wronlyEmbeddedMap

				foreach (var currentMap in childChildMaps)
					containerChildMap.Remove(currentMap);
					
				// A container without a parent has nowhere to move into and stays as it is.
				var containerParentMap = containerChildMap.GetParent;
				if (containerChildMap != null && containerParentMap != null)
				{
					containerParentMap.Remove(containerChildMap);
					// The container's entries are appended at the end of the parent, not at the
					// container's old position, and Add makes the parent their new parent.
					foreach (var currentMap in containerChildMap)
						containerParentMap.Add(currentMap);
				}
			} // else: ignore entry
		}
		#endregion
		#region Enumeration Methods

		/// <summary>
		/// Visits only the direct entries, in list order.
		/// </summary>
		public void ForEach(System.Action<HsbMapEntry> action)
		{
			items.ForEach(action);
		}
		/// <summary>
		/// With lookInSubMaps, all entries in the tree are collected into a list first, so the
		/// action can change keys or values without disturbing the walk. The order is each entry
		/// followed by its contents.
		/// </summary>
		public void ForEach(System.Action<HsbMapEntry> action, bool lookInSubMaps)
		{
			if (lookInSubMaps)
			{
				GetEntries(mapentry => true, lookInSubMaps).ToList().ForEach(action);
			}
			else
			{
				this.ForEach(action);
			}
		}
		/// <summary>
		/// Lazy pre-order walk: an entry is yielded if it matches, and a map entry's contents are
		/// searched whether or not the map itself matched. The using block disposes the enumerator
		/// when iteration stops early.
		/// </summary>
		public IEnumerable<HsbMapEntry> GetEntries(System.Predicate<HsbMapEntry> predicate,
												   Boolean lookInSubMaps)
		{
			using (IMapEnumerator enumerator = GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					HsbMapEntry entry = enumerator.Current;
					if (predicate(entry))
						yield return entry;
					// The search goes down only through entries tagged HsbMap.
					if (lookInSubMaps && entry.GetMapPrimitiveType == ValidTypes.HsbMap)
					{
						IEnumerable<HsbMapEntry> enumerable = entry.GetMap().GetEntries(predicate, lookInSubMaps);
						foreach (HsbMapEntry subenumerator in enumerable)
							yield return subenumerator;
					}
				}
			}
		}
		public IEnumerable<HsbMap> GetMaps(Predicate<HsbMap> predicate)
		{
			return GetMaps(predicate, true);
		}
		/// <summary>
		/// Yields nested maps that match the predicate. Each match comes before the maps inside it,
		/// and the children are searched even when the parent did not match.
		/// </summary>
		public IEnumerable<HsbMap> GetMaps(Predicate<HsbMap> predicate, bool lookInSubMaps)
		{
			for (int count = Count, i = 0; i < count; i++)
			{
				HsbMapEntry entry = items[i];
				if (entry.GetMapPrimitiveType == ValidTypes.HsbMap)
				{
					HsbMap map = entry as HsbMap;
					if (predicate(map))
						yield return map;

					if (lookInSubMaps && entry.GetMapPrimitiveType == ValidTypes.HsbMap)
					{
						IEnumerable<HsbMap> enumerables = map.GetMaps(predicate, lookInSubMaps);
						int countChild = enumerables.Count();

						for (int j = 0; j < countChild; j++)
							yield return enumerables.ElementAt(j);
					}
				}
			}
		}
		public IEnumerable<HsbMapEntry> GetEntries(System.Predicate<HsbMapEntry> predicate)
		{
			return GetEntries(predicate, false);
		}
		public HsbMapEntry GetEntry(Predicate<HsbMapEntry> predicate)
		{
			return GetEntry(predicate, false);
		}
		/// <summary>
		/// Returns the first match in the pre-order walk, or null when nothing matches.
		/// </summary>
		public HsbMapEntry GetEntry(Predicate<HsbMapEntry> predicate, Boolean lookInSubMaps)
		{
			IEnumerable<HsbMapEntry> enumerable = GetEntries(predicate, lookInSubMaps);
			int count = enumerable.Count();

			if (count > 0)
				return enumerable.First();

			return null;
		}
		public IEnumerable<HsbMapEntry> GetEntries(String key)
		{
			return GetEntries(key, false);
		}
		/// <summary>
		/// Matches keys with a case-insensitive current-culture comparison, which can differ from
		/// AreKeysEqual.
		/// </summary>
		public IEnumerable<HsbMapEntry> GetEntries(String key, Boolean lookInSubMaps)
		{
			return GetEntries(entry => entry.Key.Equals(key, StringComparison.CurrentCultureIgnoreCase),
							  lookInSubMaps);
		}

		/// <summary>
		/// With no filter, every entry of T's type on the top level is returned.
		/// </summary>
		public IEnumerable<T> GetEntries<T>()
		{
			return GetEntries<T>(mapEntry => true, false);
		}
		public IEnumerable<T> GetEntries<T>(Boolean lookInSubMaps)
		{
			return GetEntries<T>(mapEntry => true, lookInSubMaps);
		}
		public IEnumerable<T> GetEntries<T>(String key)
		{
			return GetEntries<T>(key, false);
		}
		public IEnumerable<T> GetEntries<T>(String key, Boolean lookInSubMaps)
		{
			return GetEntries<T>(entry => entry.Key.Equals(key, StringComparison.CurrentCultureIgnoreCase), lookInSubMaps);
		}

		/// <summary>
		/// T's exact ValidTypes tag selects the entries and their values are cast to T. A T with no
		/// tag that implements IMapObject is built from each matching map. Anything else gives an
		/// empty array.
		/// </summary>
		public IEnumerable<T> GetEntries<T>(System.Predicate<HsbMapEntry> predicate, Boolean lookInSubMaps)
		{
			Nullable<ValidTypes> nullablePrimitiveType = HsbMapEntryValidator.GetValidTypeStrict<T>();

			if (nullablePrimitiveType == null)
			{
				Type type = typeof(T);
				// This branch fills a list at once, while the tagged branch below stays lazy.
				if(typeof(IMapObject).IsAssignableFrom(type))
				{
					var maps = GetEntries(predicate, lookInSubMaps)
									.Where(mapentry => mapentry.GetMapPrimitiveType == ValidTypes.HsbMap)
									.Select(mapentry => mapentry as HsbMap);
					
					var returnList = new List<T>();
					
					foreach(HsbMap map in maps)
					{
						// Needs a public parameterless constructor. Activator.CreateInstance
						// throws MissingMethodException otherwise.
						var mapObject = Activator.CreateInstance(type) as IMapObject;
						mapObject.FromMap(map);
						returnList.Add((T) mapObject);
					}
					return returnList; 
				}
				return new T[0]; //t does not correspond to a ValidTypes and its not a Interface.
			}

			// Captured for the lambdas below. Only entries with exactly this tag pass, so the
			// casts to T match the stored values.
			ValidTypes primitiveType = (ValidTypes) nullablePrimitiveType;
			return GetEntries(predicate, lookInSubMaps)
						.Where(mapentry => mapentry.GetMapPrimitiveType == primitiveType)
						.Select(mapentry => (T) mapentry.Value);
		}
		public IEnumerable<HsbMapEntry> GetEntries(ValidTypes mapEntryType)
		{
			return GetEntries(mapEntry => mapEntry.GetMapPrimitiveType == mapEntryType, false);
		}
		public IEnumerable<HsbMapEntry> GetEntries(ValidTypes mapEntryType, Boolean lookInSubMaps)
		{
			return GetEntries(mapEntry => mapEntry.GetMapPrimitiveType == mapEntryType, lookInSubMaps);
		}

		#endregion

		#region Getting Value Methods

		#region By Type
		/// <summary>
		/// Selects by the runtime type of each Value, not by tag. Because a map's Value is the map,
		/// T = HsbMap also returns the maps on the top level.
		/// </summary>
		public IEnumerable<T> GetMapPrimitives<T>()
		{
			return GetMapPrimitives<T>(mapEntry => true, false);
		}
		public IEnumerable<T> GetMapPrimitives<T>(Boolean lookInSubMaps)
		{
			return GetMapPrimitives<T>(mapEntry => true, lookInSubMaps);
		}
		public IEnumerable<T> GetMapPrimitives<T>(System.Predicate<T> predicate)
		{
			return GetMapPrimitives<T>(predicate, false);
		}
		/// <summary>
		/// A matching entry is yielded before the search goes into it, so with lookInSubMaps a map
		/// can be yielded and then searched.
		/// </summary>
		public IEnumerable<T> GetMapPrimitives<T>(System.Predicate<T> predicate, Boolean lookInSubMaps)
		{
			for (int count = Count, i = 0; i < count; i++)
			{
				HsbMapEntry entry = items[i];
				if (entry.Value is T && predicate((T)entry.Value))
					yield return (T)entry.Value;

				if (lookInSubMaps && entry.GetMapPrimitiveType == ValidTypes.HsbMap)
				{
					IEnumerable<T> enumerables = entry.GetMap().GetMapPrimitives<T>(predicate, lookInSubMaps);
					int countChild = enumerables.Count();

					for (int j = 0; j < countChild; j++)
						yield return enumerables.ElementAt(j);
				}
			}
		}
		public T GetMapPrimitive<T>(System.Predicate<T> predicate, T defaultValue)
		{
			return GetMapPrimitive<T>(predicate, false, defaultValue);
		}
		/// <summary>
		/// Returns the first match of a depth-first search, or defaultValue when nothing matches.
		/// </summary>
		public T GetMapPrimitive<T>(System.Predicate<T> predicate, Boolean lookInSubMaps, T defaultValue)
		{
			T value = default(T);
			if (GetMapPrimitive<T>(predicate, lookInSubMaps, out value))
				return value;

			return defaultValue;
		}
		/// <summary>
		/// An entry that itself matches is returned before the search goes into it. Otherwise the
		/// search tries nested maps and stops at the first hit found there.
		/// </summary>
		protected Boolean GetMapPrimitive<T>(System.Predicate<T> predicate, Boolean lookInSubMaps, out T returnValue)
		{
			int count = Count;
			returnValue = default(T);
			for (int i = 0; i < count; i++)
			{
				HsbMapEntry entry = items[i];
				if (entry.Value is T && predicate((T)entry.Value))
				{
					returnValue = (T)entry.Value;
					return true;
				}
				else if (lookInSubMaps && entry.GetMapPrimitiveType == ValidTypes.HsbMap)
				{
					if (entry.GetMap().GetMapPrimitive(predicate, lookInSubMaps, out returnValue))
						return true;
				}
			}

			return false;
		}
		#endregion

		#region NamedMap

		/// <summary>
		/// The key narrows the candidates at any depth, and the first whose map name matches by
		/// AreKeysEqual is returned.
		/// </summary>
		public bool TryGetNamedMap(String key, String name, out HsbMap namedMap)
		{
			foreach (HsbMap map in this.GetEntries<HsbMap>(key, true))
			{
				if (HsbMapEntry.AreKeysEqual(map.GetMapName(), name))
				{
					namedMap = map;
					return true;
				}
			}

			namedMap = null;
			return false;
		}

		/// <summary>
		/// Checks every nested map in pre-order, whatever its key.
		/// </summary>
		public bool TryGetNamedMap(String name, out HsbMap namedMap)
		{
			foreach (HsbMap map in this.GetEntries<HsbMap>(true))
			{
				if (HsbMapEntry.AreKeysEqual(map.GetMapName(), name))
				{
					namedMap = map;
					return true;
				}
			}

			namedMap = null;
			return false;
		}
		#endregion
		#endregion
		#region HsbGis Methods
		/// <summary>
		/// Takes the list and count once, so entries added by the action are not visited.
		/// </summary>
		public void EachWithIndex(System.Action<HsbMapEntry, Int32> action)
		{
			List<HsbMapEntry> items = this.Items;
			for (int count = this.Count, i = 0; i < count; i++)
			{
				action(items[i], i);
			}
		}
		/// <summary>
		/// Applies a culture-sensitive ToUpper to this map's key and to every entry key at every
		/// depth. Nested maps change through their own entries.
		/// </summary>
		public void ToUpperKeys()
		{
			this.Key = this.Key.ToUpper();
			this.ForEach(entry =>
			{
				entry.Key = entry.Key.ToUpper();
			}, true);
		}
		/// <summary>
		/// Same traversal as ToUpperKeys, using ToLower.
		/// </summary>
		public void ToLowerKeys()
		{
			this.Key = this.Key.ToLower();
			this.ForEach(entry =>
			{
				entry.Key = entry.Key.ToLower();
			}, true);
		}
		#endregion
		#region Encryption

		/// <summary>
		/// Writes through a password-aware engine from the factory. The map itself is not changed.
		/// </summary>
		public void WriteToMMXFile(string fileName, string password)
		{
			var formatter = FormatterFactory.CreateMMXFileFormatterEngine( fileName, password );
			formatter.SetMap(this);
			formatter.Write();
		}

		/// <summary>
		/// Reads the encrypted file through CreateFromMMXFile, which then follows the same path as
		/// the plain file constructors.
		/// </summary>
		public HsbMap( string fileName, string password )
			:
			this("")
		{
			CreateFromMMXFile(fileName, password);
		}
		/// <summary>
		/// Passes the file name on to CreateFromFormatter, in the same way as CreateFromFile.
		/// </summary>
		protected void CreateFromMMXFile(string fileName, string password)
		{
			var engine = FormatterFactory.CreateMMXFileFormatterEngine(fileName, password);
			this.CreateFromFormatter(fileName, engine);
		}
		/// <summary>
		/// Write must run before InputOutputString is read, because Write is what fills it.
		/// </summary>
		public string WriteToMMXString(string password)
			{
			var formatter = FormatterFactory.CreateMMXStringWriteFormatterEngine(this, password);
			formatter.Write();
			return formatter.InputOutputString;
		}
		/// <summary>
		/// Static factory. It returns whatever the password-aware engine reads from the text.
		/// </summary>
		public static HsbMap CreateFromMMXString( string stringRepresetation, string password)
		{
			var formatter = FormatterFactory.CreateMMXStringReadFormatterEngine(stringRepresetation, password);
			return formatter.Read();
		}

		#endregion

		#region "Add, Get, Set T methods for IMapObject interface"
		#region "Add Methods"
		/// <summary>
		/// Adds a range of keyed IMapObject class instances into HsbMap 
		/// </summary> 
		public bool AddMapObjects<T>( IDictionary<string, T> collection ) where T : IMapObject, new()
		{
			// The result is true when at least one value was null and so was skipped. Example:
			// three pairs, one with a null value, add two maps and return true. The other pairs
			// are still added.
			bool error = false;
			foreach (var pair in collection)
			{
				if( AddMapObject(pair.Key, pair.Value) == -1)
					error = true;				
			}
			return error;
		}		

		/// <summary>
		/// Adds a IMapObject class instance into HsbMap 
		/// </summary> 
		public int AddMapObject<T>( string key, T value ) where T : IMapObject, new()
		{		
		        // A null value returns -1 without adding. Otherwise the map from ToMap is appended
		        // through Add(key, HsbMap), which throws if ToMap returns null.
		        if ( CheckIMapObjectIsNull( value ) )
			        return -1;
		        return Add(key, value.ToMap());
		}
		/// <summary>
		/// Inserts an IMapObject class instance into HsbMap 
		/// </summary>
		public int InsertMapObject<T>( int index, string key, T value) where T : IMapObject, new()
		{
			// A null value returns -1 and nothing is inserted.
			if ( CheckIMapObjectIsNull( value ) ) 
				return -1;
		        
			Insert(index, key, value.ToMap());
			return index; // Insert returns nothing, so the index is returned.
		}
		#endregion

		#region "Set Methods"
		/// <summary>
		/// Sets a IMapObject class instance into HsbMap
		/// </summary>        
		/// <returns>index</returns>
		public int SetMapObject<T>( string key, T value) where T : IMapObject, new()
		{
			// Only replaces an existing map under key and never appends. Returns -1 for a null
			// value, a missing key or an entry that is not a map.
			if ( CheckIMapObjectIsNull( value ) )
				return -1;
			
			return SetMap(key, value.ToMap());
		}

		/// <summary>
        /// Sets a IMapObject class instance into HsbMap 
		/// </summary>        
		public bool SetMapObject<T>( int index, T value) where T : IMapObject, new()
		{	
			// Returns false for a null value, an index out of range or an entry that is not a map.
			// The existing key is kept.
			if ( CheckIMapObjectIsNull( value ) )
				return false;
			
			return SetMap(index, value.ToMap());
		}

		/// <summary>
        /// Sets a IMapObject class instance into HsbMap 
		/// </summary>        
		public int SetAddMapObject<T>( string key, T value) where T : IMapObject, new()
		{
			// Replaces the map under key, or appends one when the key is missing. A null value
			// returns -1.
			if ( CheckIMapObjectIsNull( value ) )
				return -1;

			return SetAddMap(key, value.ToMap());
		}
		#endregion

		#region "Get Methods"
		/// <summary>
		/// Gets an IMapObject class instance from HsbMap by index, default value can be specified
		/// </summary>        
		public T GetMapObject<T>(int index, T defaultValue) where T : IMapObject, new()
		{
			// A new T is built before the lookup, so it is constructed even when the index misses
			// and defaultValue is returned. Otherwise FromMap fills it from the nested map.
			T result = new T();
			var hsbMap = this.GetMap(index); 
			if ( hsbMap == null ) return defaultValue;
						
			result.FromMap( hsbMap );
                
			return result;
		}

		/// <summary>
		/// Gets an IMapObject class instance from HsbMap by index 
		/// </summary>        
		public T GetMapObject<T>(int index) where T : IMapObject, new()
		{
			// For a reference type, default(T) is null, so a miss returns null.
			return GetMapObject<T>(index, default(T));
		}
		

		/// <summary>
		/// Gets an IMapObject class instance from HsbMap by key
		/// </summary>
        public T GetMapObject<T>(string key ) where T : IMapObject, new()
		{
			return GetMapObject<T>(key, default(T));
		}
		/// <summary>
		/// Gets an IMapObject class instance from HsbMap by key, default value can be specified
		/// </summary>
		public T GetMapObject<T>(string key, T defaultValue) where T : IMapObject, new()
		{
			// The same as the overload by index, but the map is found by key. A missing key gives
			// defaultValue.
			T result = new T();
			var hsbMap = this.GetMap(key);
			if ( hsbMap == null ) return defaultValue;
			result.FromMap( hsbMap );			
			
			return result;
		}
		#endregion
		#region "Null-Checker"
		// extracted to method to so that no harm is done if argument is null when method is called
		
		private bool CheckIMapObjectIsNull(IMapObject value)
		{
			// A struct T is boxed when it is passed here, so it never counts as null.
			if (value == null) 
				return true;			
			return false;
		}
		#endregion
		#endregion
	}
	#endregion


}
