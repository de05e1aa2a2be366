/*
 * Stores one integer under a key. A bool may also be given, and it is kept in integer form through
 * the ToInt extension. The object setter and the typed setter share one field, which GetInt reads
 * for cloning, equality, hashing and text output.
 */
namespace lordaLio.Collections.MapPrimitives
{
    using System;

    [Serializable]
    internal class HsbInt32MapEntry : HsbMapEntry
    {
        private int value;

        #region Public Rules Methods

        /// <summary>
        /// Accepts a boxed int, or a bool turned into an int with ToInt. Any other object, null
        /// included, is ignored and the previous value remains.
        /// </summary>
        protected internal override void SetValueInternal(object value)
        {
            if (value is int)
            {
                this.value = (int)value;
            }
            else if (value is bool)
            {
                this.value = ((bool)value).ToInt();
            }
        }

        protected internal override object GetValueInternal()
        {
            return value;
        }

        #endregion Public Rules Methods

        #region Protected Internal Rules Methods

        protected internal override void SetValue(int value)
        {
            this.value = value;
        }

        #endregion Protected Internal Rules Methods

        #region Interface Implementations

        #region IMapPrimitive Members

        public override ValidTypes GetMapPrimitiveType
        {
            get { return ValidTypes.Int32; }
        }

        #endregion IMapPrimitive Members

        #endregion Interface Implementations
        #region Constructors

        protected internal HsbInt32MapEntry() : base("")
        {
        }

        /// <summary>
        /// Delegates to the int constructor, so afterwards a bool-built entry cannot be told apart
        /// from an int entry; its type tag stays Int32.
        /// </summary>
        protected internal HsbInt32MapEntry(string key, bool value)
            : this(key, value.ToInt())
        {
        }

        protected internal HsbInt32MapEntry(string key, int value)
            : base(key)
        {
            SetValue(value);
        }

        #endregion Constructors

        #region Public Rules Methods

        public override object Clone()
        {
            return new HsbInt32MapEntry(Key, GetInt());
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            HsbInt32MapEntry entry = obj as HsbInt32MapEntry;

            if (entry == null)
            {
                return false;
            }

            // Equality needs the base key comparison plus an exact integer match; no tolerance
            // applies.
            return Equals(entry, CompareType.Key) && entry.GetInt() == GetInt();
        }

        public override int GetHashCode()
        {
            return GetKeyEntryHashCode() ^ GetInt().GetHashCode();
        }

        public override string ToString()
        {
            int i = GetInt();
            // Key N with value 3 prints as GalvatecInteger:{Key:{N} ; Value:{3}}.
            return string.Format(Culture, "GalvatecInteger:{{Key:{{{0}}} ; Value:{{{1}}}}}", Key.ToString(Culture), i.ToString(Culture));
        }

        #endregion Public Rules Methods

        protected internal override int GetInt()
        {
            return value;
        }
    }
}
