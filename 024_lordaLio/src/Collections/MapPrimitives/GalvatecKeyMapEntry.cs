/*
 * Represents an entry whose only content is its key. The key doubles as the value, so reading the
 * value returns Key and writing a string replaces Key. Cloning, equality and hashing therefore
 * depend on the key alone.
 */
namespace lordaLio.Collections.MapPrimitives
{
    using System;

    [Serializable]
    internal class HsbKeyMapEntry : HsbMapEntry
    {
        #region Public Rules Methods

        protected internal override void SetValueInternal(object value)
        {
            // A non-string argument, null included, resets the key to the empty string rather than
            // leaving it unchanged.
            Key = value is string
            ? value as string
            : string.Empty;
        }

        protected internal override object GetValueInternal()
        {
            return Key;
        }

        #endregion Public Rules Methods

        #region Protected Internal Rules Methods

        protected internal override void SetValue(string value)
        {
            Key = value;
        }

        #endregion Protected Internal Rules Methods

        #region Interface Implementations

        #region IMapPrimitive Members

        public override ValidTypes GetMapPrimitiveType
        {
            get { return ValidTypes.Key; }
        }

        #endregion IMapPrimitive Members
        #endregion Interface Implementations
        #region Constructors

        protected internal HsbKeyMapEntry() : base("")
        {
        }

        protected internal HsbKeyMapEntry(string key)
            : base(key)
        {
        }

        #endregion Constructors

        #region Public Rules Methods

        /// <summary>
        /// The getter returns Key directly. The setter first hands the value to the base Value
        /// setter, then copies it into Key only if it is a string. A non-string value therefore
        /// reaches only the base setter.
        /// </summary>
        public override object Value
        {
            get
            {
                return Key;
            }
            set
            {
                base.Value = value;
                if (value is string)
                {
                    Key = value as string;
                }
            }
        }

        public override object Clone()
        {
            // Only the key is copied, because there is no separate value field.
            return new HsbKeyMapEntry(Key);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            HsbKeyMapEntry entry = obj as HsbKeyMapEntry;

            if (entry == null)
            {
                return false;
            }

            // Only the base key comparison counts, so two key entries with the same key are equal.
            return Equals(entry, CompareType.Key);
        }

        public override int GetHashCode()
        {
            return GetKeyEntryHashCode();
        }

        public override string ToString()
        {
            GetString();
            // Key ROOT prints as GalvatecKey:{Key:{ROOT}}.
            return string.Format(Culture, "GalvatecKey:{{Key:{{{0}}}}}", Key.ToString(Culture));
        }

        #endregion Public Rules Methods

        protected internal override string GetString()
        {
            return Key;
        }
    }
}
