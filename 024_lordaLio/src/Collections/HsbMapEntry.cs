namespace lordaLio.Collections
{
	using System;
	using System.Globalization;

	using lordaLio.Geometry;

	/// <summary>
	/// Base of the map and of every map entry: a key and a value of one of the <see cref="ValidTypes"/>.
	/// Each entry kind overrides the SetValue/Get method of its own type; the others throw.
	/// </summary>
	[Serializable]
	public abstract class HsbMapEntry : IKey
	{
		private string key;

		/// <summary>
		/// Culture used for keys, numbers and texts of maps.
		/// </summary>
		public static CultureInfo Culture
		{
			get { return CultureInfo.InvariantCulture; }
		}

		protected HsbMapEntry(string key)
		{
			Key = key;
		}

		/// <summary>
		/// A null or empty key is stored as empty and then handed to <see cref="KeyEmptyHook"/>.
		/// </summary>
		public string Key
		{
			get { return key; }
			set
			{
				key = value ?? string.Empty;
				if (key.Length == 0)
					KeyEmptyHook();
			}
		}

		/// <summary>
		/// Keys are compared case-insensitively in the map culture.
		/// </summary>
		public static bool AreKeysEqual(string key1, string key2)
		{
			return string.Compare(key1, key2, true, Culture) == 0;
		}

		protected int GetKeyEntryHashCode()
		{
			return Key.ToUpper(Culture).GetHashCode();
		}

		protected virtual void KeyEmptyHook()
		{
		}

		public abstract ValidTypes GetMapPrimitiveType { get; }

		protected internal abstract void SetValueInternal(object value);

		protected internal abstract object GetValueInternal();

		public virtual object Value
		{
			get { return GetValueInternal(); }
			set { SetValueInternal(value); }
		}

		public abstract object Clone();

		public bool Equals(HsbMapEntry entry, CompareType compareType)
		{
			if (entry == null)
				return false;
			if (compareType == CompareType.Key)
				return AreKeysEqual(Key, entry.Key);
			return Equals(entry);
		}

		private NotSupportedException NotOfType(string typeName)
		{
			return new NotSupportedException("HsbMapEntry " + Key + " of type " + GetMapPrimitiveType + " is not a " + typeName + ".");
		}

		protected internal virtual void SetValue(string value) { throw NotOfType("String"); }
		protected internal virtual void SetValue(int value) { throw NotOfType("Int32"); }
		protected internal virtual void SetValue(double value) { throw NotOfType("Double"); }
		protected internal virtual void SetValue(Point3d value) { throw NotOfType("Point3d"); }
		protected internal virtual void SetValue(Vector3d value) { throw NotOfType("Vector3d"); }
		protected internal virtual void SetValue(PLine value) { throw NotOfType("PLine"); }
		protected internal virtual void SetValue(PlaneProfile value) { throw NotOfType("PlaneProfile"); }
		protected internal virtual void SetValue(Point3dCollection value) { throw NotOfType("Point3dCollection"); }
		internal virtual void SetValue(UnitsOfMeasurement value) { throw NotOfType("Unit"); }

		protected internal virtual string GetString() { throw NotOfType("String"); }
		protected internal virtual int GetInt() { throw NotOfType("Int32"); }
		protected internal virtual double GetDouble() { throw NotOfType("Double"); }
		protected internal virtual Point3d GetPoint3d() { throw NotOfType("Point3d"); }
		protected internal virtual Vector3d GetVector3d() { throw NotOfType("Vector3d"); }
		protected internal virtual PLine GetPLine() { throw NotOfType("PLine"); }
		protected internal virtual PlaneProfile GetPlaneProfile() { throw NotOfType("PlaneProfile"); }
		protected internal virtual Point3dCollection GetPoint3dCollection() { throw NotOfType("Point3dCollection"); }
		protected internal virtual HsbMap GetMap() { throw NotOfType("HsbMap"); }
		internal virtual UnitsOfMeasurement GetUnitsOfMeasurement() { throw NotOfType("Unit"); }
	}
}
