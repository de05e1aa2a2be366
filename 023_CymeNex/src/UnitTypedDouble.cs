/*
 * Holds a double paired with a unit tag; every ToString overload formats only the number and
 * leaves the unit out.
 */
using lordaLio.Collections;
using System;
using System.Globalization;

namespace CymeNex
{
    public class UnitTypedDouble
    {
        public Double Value { get; set; }
        public UnitType UnitType { get; set; }
        /// <summary>
        /// With no arguments the value is zero with NoUnit.
        /// </summary>
        public UnitTypedDouble(Double dd = 0, UnitType ut = UnitType.NoUnit)
        {
            Value = dd;
            UnitType = ut;
        }
        /// <summary>
        /// Formats with the current culture.
        /// </summary>
        public override String ToString()
        {
            return Value.ToString();
        }
        public String ToString(IFormatProvider provider)
        {
            return Value.ToString(provider);
        }
        /// <summary>
        /// A NumberFormatInfo is itself an IFormatProvider, so this gives the same text as the
        /// provider overload.
        /// </summary>
        public String ToString(NumberFormatInfo numberFormat)
        {
            return Value.ToString(numberFormat);
        }
    }
}
