using System;

namespace lordaLio.Cad.Details
{
    /// <summary>
    /// Class containing extension methods for HsbDetails.
    /// </summary>
    [Obsolete("The detail API have been moved to hsbDetails.dll")]
    public static class HsbDetails
    {
        /// <summary>
        /// Converts a Elementzone That have a negative value to valid garviNix Zone index
        /// </summary>
        public static int ToGarviNixZone(this int modelZone)
        {
            // A negative zone n becomes 5 - n, so -1 maps to 6 and -5 maps to 10. Zero and
            // positive zones are unchanged.
            return modelZone < 0 ? 5 - modelZone : modelZone;
        }

        /// <summary>
        /// Converts a garviNix Zone to an element zone
        /// </summary>
        public static int ToModelZone(this int garviNixZone)
        {
            // Inverse of ToGarviNixZone for values above 5: 6 maps to -1 and 10 maps to -5. Zones
            // 0 to 5 pass through.
            return garviNixZone > 5 ? 5 - garviNixZone : garviNixZone;
        }

        /// <summary>
        /// Converts a bool value to a string value
        /// </summary>
        public static string BoolToString(this bool itemToString)
        {
            return itemToString ? "1" : "0";
        }
        
        /// <summary>
        /// Converts a string value to a bool value
        /// </summary>
        public static bool StringToBool(this string itemToBool)
        {
            // Only the exact string "1" is true. "true", " 1" and null all give false.
            return itemToBool == "1";
        }
        
        /// <summary>
        /// Converts a <see cref="string"/> to an <see cref="Enum"/>
        /// </summary>
        public static T StringToEnum<T>(this string name)
        {
            // Enum.Parse is case-sensitive. It throws for a null or unknown name, and also when T
            // is not an enum type.
            return (T)Enum.Parse(typeof (T), name);
        }
    }
}
