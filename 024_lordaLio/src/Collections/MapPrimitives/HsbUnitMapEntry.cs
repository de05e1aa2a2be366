/*
 * Map entry that holds a unit of measurement; its constructors always give it an empty key.
 * Equality and hashing combine the key with the unit, and Clone builds a new entry from the
 * current unit.
 */
using System;
using lordaLio.Collections.Tools;

namespace lordaLio.Collections.MapPrimitives
{
    [Serializable]
    class HsbUnitMapEntry : HsbMapEntry
    {
        private UnitsOfMeasurement value;

        #region HsbMapEntry methods
        /// <summary>
        /// Casts the object straight to UnitsOfMeasurement, so callers must pass that enum.
        /// </summary>
        protected internal override void SetValueInternal(object value)
        {
            this.value = (UnitsOfMeasurement)value;
        }

        protected internal override object GetValueInternal()
        {
            return value;
        }
        #endregion

        #region IHsbMapEntry Members

        internal override void SetValue(UnitsOfMeasurement value)
        {
            this.value = value;
        }

        public override ValidTypes GetMapPrimitiveType
        {
            get { return ValidTypes.Unit; }
        }
        #endregion

        #region Constructors
        protected internal HsbUnitMapEntry()
            : base("")
        { }

        internal HsbUnitMapEntry(UnitsOfMeasurement value)
            : base("")
        {
            SetValue(value);
        }
        #endregion

        #region Object methods
        /// <summary>
        /// The copy is made through the unit constructor, so it gets an empty key whatever key this
        /// entry holds.
        /// </summary>
        public override object Clone()
        {
            return new HsbUnitMapEntry(GetUnitsOfMeasurement());
        }

        /// <summary>
        /// Two entries are equal only when their keys match under CompareType.Key and their units
        /// are the same.
        /// </summary>
        public override bool Equals(object obj)
        {
            #region HsbMapEntry null check
            if (obj == null)//a null ref is obviously not equal to us
            {
                return false;
            }

            HsbUnitMapEntry hsbEntry = obj as HsbUnitMapEntry;

            if (hsbEntry == null)//if cast wasn't possible then it's not an HsbUnitMapEntry entry
            {
                return false;
            }
            #endregion

            // check to see if the key is the same
            // we need this function because null would fail on the GetHashCode

            return this.Equals(hsbEntry, CompareType.Key) && hsbEntry.GetUnitsOfMeasurement() == this.GetUnitsOfMeasurement();
        }

        /// <summary>
        /// Combines the same two parts that Equals compares, so equal entries hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return this.GetKeyEntryHashCode() ^ GetUnitsOfMeasurement().GetHashCode();
        }

        /// <summary>
        /// With key "a" and Millimeter this gives HsbUnitMapEntry:{Key:{a} ; Value:{Millimeter}};
        /// the doubled braces in the format are literal braces.
        /// </summary>
        public override string ToString()
        {
            UnitsOfMeasurement value = GetUnitsOfMeasurement();

            return String.Format(HsbMapEntry.Culture, "HsbUnitMapEntry:{{Key:{{{0}}} ; Value:{{{1}}}}}", this.Key.ToString(HsbMapEntry.Culture), value.ToString());
        }
        #endregion

        #region Unit specific methods
        internal override UnitsOfMeasurement GetUnitsOfMeasurement()
        {
            return value;
        }
        #endregion
    }
}
