/*
 * Holds one double under a key, together with a UnitType that decides how the number changes when
 * the entry moves between unit systems. The object-based setter and getter, the typed SetValue and
 * GetDouble all use one field. Clone, Equals, GetHashCode and ToString therefore see whatever was
 * stored last. Convert picks a conversion routine from UnitType and writes the converted number
 * back in place. It never changes the unit type itself.
 */
namespace lordaLio.Collections.MapPrimitives
{
    #region Namespace Entirety

    using System;

    using lordaLio.Geometry;

    #endregion

    [Serializable]
    internal class HsbDoubleMapEntry : HsbMapEntry, IUnitConverter
    {
        private double value;
        private UnitType unitType;

        #region Public Rules Methods

        /// <summary>
        /// The cast unboxes, so the argument must be a boxed double exactly. A boxed int or float
        /// throws InvalidCastException, and null throws NullReferenceException.
        /// </summary>
        protected internal override void SetValueInternal(object value)
        {
            this.value = (double) value;
        }

        protected internal override object GetValueInternal()
        {
            return value;
        }

        #endregion Public Rules Methods

        #region Protected Internal Rules Methods

        protected internal override void SetValue(double value)
        {
            this.value = value;
        }

        #endregion Protected Internal Rules Methods

        #region Interface Implementations

        #region IMapPrimitive Members

        /// <summary>
        /// Reports Double whatever the UnitType is, so callers that switch on this tag treat every
        /// unit kind alike.
        /// </summary>
        public override ValidTypes GetMapPrimitiveType
        {
            get { return ValidTypes.Double; }
        }

        #endregion IMapPrimitive Members

        #endregion Interface Implementations

        #region Access Methods

        protected internal UnitType UnitType
        {
            get { return unitType; }
            set { unitType = value; }
        }

        #endregion Access Methods

        #region Constructors

        /// <summary>
        /// The parameterless form leaves the number at 0.0 and unitType at the enum's zero value.
        /// </summary>
        protected internal HsbDoubleMapEntry() : base("")
        {
        }

        protected internal HsbDoubleMapEntry(string key, double value, UnitType unitType)
            : base(key)
        {
            this.unitType = unitType;
            SetValue(value);
        }

        #endregion Constructors

        /// <summary>
        /// Clone copies the key, the number and the unit type. The value is a double, so the copy
        /// shares no value state with the original.
        /// </summary>
        public override object Clone()
        {
            return new HsbDoubleMapEntry(Key, GetDouble(), UnitType);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            HsbDoubleMapEntry entry = obj as HsbDoubleMapEntry;

            if (entry == null)
            {
                return false;
            }

            // Two entries are equal only when three things hold: the base key comparison passes,
            // the numbers agree under Tolerance.AreValuesEqual, and the unit types are identical.
            // For example, 2.0 as Length and 2.0 as Area are different entries.
            return
                Equals(entry, CompareType.Key) &&
                Tolerance.AreValuesEqual(GetDouble(), entry.GetDouble())
                && entry.UnitType == UnitType;
        }

        public override int GetHashCode()
        {
            return GetKeyEntryHashCode() ^ GetDouble().GetHashCode() ^ UnitType.GetHashCode();
        }

        public override string ToString()
        {
            double d = GetDouble();
            // The doubled braces print as literal braces, and the number is formatted by Culture.
            // Key W with value 2.5 and UnitType Length gives GalvatecDouble:{Key:{W} ; Value:{2.5}
            // ; UnitType:{Length}}.
            return string.Format(Culture, "GalvatecDouble:{{Key:{{{0}}} ; Value:{{{1}}} ; UnitType:{{{2}}}}}", Key.ToString(Culture), d.ToString(Culture), UnitType.ToString());
        }

        #region IUnitConvertable

        /// <summary>
        /// Reads the current number, converts it with the routine that matches UnitType, and stores
        /// the result over the old value. Angles use the two systems' angle units. Areas, lengths
        /// and volumes all use the length units, each through its own routine. Any other UnitType
        /// falls through the switch and leaves the value as it was.
        /// </summary>
        public void Convert(UnitSystem unitSystemFrom, UnitSystem unitSystemTo)
        {
            switch (UnitType)
            {
                case UnitType.Angle:
                    {
                        SetValue(
                            UnitSystem.ConvertAngleUnit(
                                unitSystemFrom.AngleUnit
                                , unitSystemTo.AngleUnit
                                , GetDouble()
                            )
                        );
                        break;
                    }
                case UnitType.Area:
                    {
                        SetValue(
                            UnitSystem.ConvertLengthUnitArea(
                                unitSystemFrom.LengthUnit
                                , unitSystemTo.LengthUnit
                                , GetDouble()
                            )
                        );
                        break;
                    }
                case UnitType.Length:
                    {
                        SetValue(
                            UnitSystem.ConvertLengthUnit(
                                unitSystemFrom.LengthUnit
                                , unitSystemTo.LengthUnit
                                , GetDouble()
                            )
                        );
                        break;
                    }
                case UnitType.Volume:
                    {
                        SetValue(
                            UnitSystem.ConvertLengthUnitVolume(
                                unitSystemFrom.LengthUnit
                                , unitSystemTo.LengthUnit
                                , GetDouble()
                            )
                        );
                        break;
                    }
            }
        }

        #endregion

        protected internal override double GetDouble()
        {
            return value;
        }
    }
}
