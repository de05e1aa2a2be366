using System;
using System.Globalization;

using lordaLio.Collections;
using lordaLio.Formatters.FormatterEngine;
using lordaLio.Geometry;

namespace lordaLio.Formatters.TypeFormatters
{
    /// <summary>
    /// Represents an abstract type formatter that can be inherited from and all the necessary
    /// reading and writing formats derived from the base class.
    /// </summary>
    [Versioning("Diabolo", "1.1.0.0", Tested = true,
       LastModified = "10/11/06",
       Contact = "dev@vendor.example",
       Url = "http://www.vendor.example",
       Remarks = "Developed by: Dev One, Design: Designer Two, Dev One, Designer Three"
       )]
    public abstract class TypeFormatter : ITypeFormatter, IMapClient
    {
        private int positionInMap;
        private HsbMap activeMap;
        protected internal static CultureInfo MapCultureInfo { get { return mapCultureInfo; } set { mapCultureInfo = value; } }
        /// <summary>
        /// Invariant culture keeps '.' as the decimal point, so a file written on one machine
        /// parses on another whatever its regional settings.
        /// </summary>
        static private CultureInfo mapCultureInfo = CultureInfo.InvariantCulture;


        /// <summary>
        /// Serialize or write to serialized stream, or quoted dxx serialized format the current data element.
        /// </summary>
        /// <exception cref="DataTypeMismatchException">Used if the set methods are called with wrong type data.</exception>
        /// <exception cref="ArgumentException">If the serialized data stream cannot be loaded, or serialized, or if HsbMap doesnt match serialized data.</exception>
        public abstract void EntryOut();

        /// <summary>
        /// Deserialize the current entry from the serialization stream, from the quoted dxx format to the engine instance.
        /// </summary>
        /// <exception cref="DataTypeMismatchException">Used if the set methods are called with wrong type data.</exception>
        /// <exception cref="ArgumentException">If the serialized data stream cannot be loaded, or serialized, or if HsbMap doesnt match serialized data.</exception>
        public abstract bool EntryIn();

        /// <summary>
        /// Get or set the position of the current entry in the associated <c>HsbMap</c>.
        /// </summary>
        public int PositionInMap { get { return positionInMap; } set { positionInMap = value; } }

        /// <summary>
        /// Get the <c>HsbMap</c> associated with this TypeFormatter.
        /// </summary>
        public HsbMap GetMap() { return activeMap; }

        /// <summary>
        /// Set the <c>HsbMap</c> that is associated with this TypeFormatter.
        /// </summary>
        /// <param name="map">The <c>HsbMap</c> into which the type formatter fetches its types.</param>
        public void SetMap(HsbMap map) { activeMap = map; }

        /// <summary>
        /// TypeFormatter constructor which takes an <code>HsbMap</code> as a parameter.
        /// This type <code>TypeFormatter</code> will own the given map and cannot be shared with
        /// any other type formatter.
        /// </summary>
        /// <param name="map">An <c>HsbMap</c></param>
        /// <param name="engine">The formatter engine.</param>
        protected TypeFormatter(HsbMap map, IFormatterEngine engine)
        {
            activeMap = map;
            this.Engine = engine;
        }

        /// <summary>
        /// Formats a double value.
        /// </summary>
        /// <param name="value">The value to be formatted.</param>
        /// <returns>The formatted value to a string.</returns>
        static public string FormatValue(double value)
        {
            // Up to eight decimal places, with trailing zeros left off: 1.5 gives "1.5", 2.0 gives
            // "2", and 0.123456789 gives "0.12345679".
            return value.ToString("0.########", MapCultureInfo);
        }
        /// <summary>
        /// <para>Gets the double equivalent of a string.</para>
        /// <para>(This method is included just to decrement the potential for
        /// regional errors.)</para>
        /// </summary>
        /// <param name="value">String representaion of a double value.</param>
        /// <returns>The double from the string value.</returns>
        static public double GetDouble(string value)
        {
            // Unlike DoubleParse this throws on input it cannot parse and has no special cases for
            // infinity text.
            return Double.Parse(value, MapCultureInfo);
        }
        /// <summary>
        /// Compares two string keys.
        /// </summary>
        /// <param name="key1">A string key.</param>
        /// <param name="key2">A string key.</param>
        /// <param name="ignoreCase">True to ignore case, false to honor case.</param>
        /// <returns>True if both are equal, else false.</returns>
        static private bool AreStringsEqual(string key1, string key2, bool ignoreCase)
        {
            return (String.Compare(key1, key2, ignoreCase, CultureInfo.InvariantCulture) == 0);
        }
        /// <summary>
        /// Locale independent parsing of floating point types in culture invariant manner.
        /// </summary>
        /// <param name="strValue">String value</param>
        /// <param name="provider">Format provider object from (NumberFormatInfo)</param>
        /// <returns>The parsed value, or negative infinity if it cannot be parsed.</returns>
	    static internal double DoubleParse(string strValue, System.IFormatProvider provider)
        {
            // Infinity and nan(ind) are matched without regard to case, before general parsing,
            // and both NaN forms map to an infinity rather than to NaN.
            if (AreStringsEqual(strValue, "Infinity", true))
            {
                return Double.PositiveInfinity;
            }
            if (AreStringsEqual(strValue, "nan(ind)", true))
            {
                return Double.PositiveInfinity;
            }
            if (AreStringsEqual(strValue, "-Infinity", true))
            {
                return Double.NegativeInfinity;
            }
            if (AreStringsEqual(strValue, "-nan(ind)", true))
            {
                return Double.NegativeInfinity;
            }

            double d;
            // NumberStyles.Any accepts thousands separators, currency symbols and parentheses as
            // well, so the result depends on the provider passed in.
            if (!Double.TryParse(strValue,
                                 System.Globalization.NumberStyles.Any,
                                 provider,
                                 out d))
            {
                // Any text that cannot be parsed gives negative infinity rather than an exception,
                // so callers cannot tell it apart from the text "-Infinity".
                return Double.NegativeInfinity;
            }
            return d;
        }

        /// <summary>
        /// Gets the string equivalent of a double.
        /// </summary>
        /// <param name="value">Double value.</param>
        /// <returns>The string from the double value.</returns>
        static public string GetString(double value)
        {
            return FormatValue(value);
        }
        /// <summary>
        /// Get or set the formatter engine reference. 
        /// </summary>
        public Formatters.FormatterEngine.IFormatterEngine Engine { get; set; }

    }
}
