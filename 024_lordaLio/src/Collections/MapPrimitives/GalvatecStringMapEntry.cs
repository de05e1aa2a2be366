/*
 * Keeps one string value under a separate key. The object setter accepts only strings, and cloning
 * copies the reference. Equals applies the base class's AreKeysEqual rule to the values as well as
 * the keys.
 */
namespace lordaLio.Collections.MapPrimitives
{
    using System;

    [Serializable]
    internal class HsbStringMapEntry : HsbMapEntry
    {
        private string value;

        #region Public Rules Methods

        protected internal override void SetValueInternal(object value)
        {
            // Non-string arguments become null rather than being converted with ToString.
            this.value = value as string;
        }

        protected internal override object GetValueInternal()
        {
            return value;
        }

        #endregion Public Rules Methods

        #region Protected Internal Rules Methods

        protected internal override void SetValue(string value)
        {
            this.value = value;
        }

        #endregion Protected Internal Rules Methods

        #region Interface Implementations

        #region IMapPrimitive Members

        public override ValidTypes GetMapPrimitiveType
        {
            get { return ValidTypes.String; }
        }

        #endregion IMapPrimitive Members
        #endregion Interface Implementations
        #region Constructors

        protected internal HsbStringMapEntry() : base("")
        {
        }

        protected internal HsbStringMapEntry(string key, string value)
            : base(key)
        {
            SetValue(value);
        }

        #endregion Constructors

        #region Public Rules Methods

        public override object Clone()
        {
            // Strings are immutable, so sharing the reference with the clone is enough.
            return new HsbStringMapEntry(Key, GetString());
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            HsbStringMapEntry entry = obj as HsbStringMapEntry;

            if (entry == null)
            {
                return false;
            }

            // Values are compared through AreKeysEqual, so whatever matching rule keys follow
            // applies to the values too.
            return Equals(entry, CompareType.Key) && AreKeysEqual(entry.GetString(), GetString());
        }

        public override int GetHashCode()
        {
            // A null value contributes zero to the hash.
            string value = GetString();
            return GetKeyEntryHashCode() ^ (value == null ? 0 : value.GetHashCode());
        }

        public override string ToString()
        {
            string value = GetString();
            // A null value formats as nothing: key A with a null value prints as
            // GalvatecString:{Key:{A} ; Value:{}}.
            return string.Format(Culture, "GalvatecString:{{Key:{{{0}}} ; Value:{{{1}}}}}", Key.ToString(Culture),value);
        }

        #endregion Public Rules Methods

        protected internal override string GetString()
        {
            return value;
        }
    }
}
