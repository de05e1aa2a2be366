using System;

namespace CymeNex.FunctionResolvers {
    internal static class HelperExtensions {
        public static string AsString(this object obj) {
            // Null becomes an empty string so string methods can be called on the result without a
            // null check.
            return obj?.ToString() ?? "";
        }

        /// <summary>
        /// Check whether an object can be converted to double.
        /// </summary>
        /// <param name="obj">
        /// The parameter is an object to be converted to double.
        /// </param>
        /// <returns>
        /// Return value is true if object can be converted to double,
        /// otherwise return value is false.
        /// </returns>
        public static bool CanConvertToDouble(this object obj) {
            try {
                // Using an exception as the test makes each failing check costly; a null converts
                // to 0 and therefore counts as convertible.
                _ = Convert.ToDouble(obj);
                return true;
            } catch (Exception) {
                return false;
            }
        }

        /// <summary>
        /// Convert object to double.
        /// </summary>
        /// <param name="obj">
        /// The parameter is an object to be converted to double.
        /// </param>
        /// <returns>
        /// Return value is the double value of the object.
        /// </returns>
        public static double AsDouble(this object obj) {

            //string can be converted to a double value with this if clause
            if (CanConvertToDouble(obj)) {
                return Convert.ToDouble(obj);
            }

            //otherwise try to parse the text of the object
            //if the TryParse fail the function returns 0
            if (double.TryParse(obj.ToString(), out double numericValue)) {
                // Reached only if the conversion above failed; a null obj never gets here because
                // null converts to 0.
                return numericValue;
            }

            return 0;
        }

        /// <summary>
        /// Check if the object is a numeric type.
        /// TypeCodes between SByte and Decimal are numeric type, including decimal, floats, and unsigned integers
        /// </summary>
        /// <param name="obj">
        /// The parameter is an object to be checked if it is a numeric type.
        /// </param>
        /// <returns>
        /// Returns true if the object is a numeric type.
        /// </returns>
        public static bool IsNumericType(this object obj) {
            if (obj == null) {
                return false;
            }

            var typeCode = Type.GetTypeCode(obj.GetType());

            // Use direct comparisons instead of the switch to have better performance.
            // TypeCodes between SByte and Decimal are numeric type, including decimal, floats, and unsigned integers
            if (typeCode >= TypeCode.SByte && typeCode <= TypeCode.Decimal) {
                return true;
            }

            return false;
        }
    }

}
