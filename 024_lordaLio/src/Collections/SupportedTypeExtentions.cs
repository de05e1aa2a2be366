/*
 * Reads values from an HsbMap by index or by key, returning null unless the entry exists and
 * HsbMapEntryValidator accepts the requested type for the entry's primitive type. Every overload
 * reduces its Type, generic or ValidTypes argument to a type-name string, and key lookups first
 * resolve an index through IndexAt. The value is then adapted: a stored Int32 becomes a Boolean
 * and a stored string becomes a byte array via base64, while anything else passes through
 * unchanged. Public base64 helpers are also exposed.
 */
using System;
using lordaLio.Collections.Tools;

namespace lordaLio.Collections
{
    /// <summary>
    /// methods to convert
    /// <see cref="Int32"/> &lt;=&gt; <see cref="bool"/>
    /// <see cref="byte"/> &lt;=&gt; <see cref="string"/>
    /// </summary>
    public static class SupportedTypeExtentions{
        #region internal using
        /// <summary>
        /// typeof(T) goes through the Type overload, so the comparison uses its short Name, for
        /// example "Boolean", not the full name.
        /// </summary>
        internal static Object GetCorrectValue<T>(this HsbMap map, int index)
        {
            return GetCorrectValue(map, typeof(T), index);
        }
        internal static Object GetCorrectValue(this HsbMap map, ValidTypes type, int index)
        {
            // The enum is reduced to its ToString name, so conversion only happens if that name
            // equals the type names compared in GetConvertedValue.
            return GetCorrectValue(map, type.ToString(), index);
        }
        internal static Object GetCorrectValue(this HsbMap map, Type type, int index)
        {
            if (type == null)
                return null;
            return GetCorrectValue(map, type.Name, index);
        }
        internal static Object GetCorrectValue(this HsbMap map, string typeName, int index)
        {
            if (typeName == null)
                return null;
            // A missing index and an unsupported type both give null, so callers cannot tell the
            // two apart from the result.
            if (!map.Contains(index) || !HsbMapEntryValidator.IsTypeSupported(typeName, map.GetMapEntry(index).GetMapPrimitiveType))
                return null;

            var returnValue = map[index];

            return GetConvertedValue(map, typeName, returnValue);
        }
        internal static Object GetConvertedValue<T>(this HsbMap map, Object value)
        {
            if (value == null)
                return null;
            return GetConvertedValue(map, typeof(T), value);
        }
        internal static Object GetConvertedValue(this HsbMap map, ValidTypes mapPrimitiveType, Object value)
        {
            if (value == null)
                return null;
            return GetConvertedValue(map, mapPrimitiveType.ToString(), value);
        }
        internal static Object GetConvertedValue(this HsbMap map, Type type, Object value)
        {
            if (type == null || value == null)
                return null;
            return GetConvertedValue(map, type.Name, value);
        }
        internal static Object GetConvertedValue(this HsbMap map, string typeName, Object value)
        {
            if (typeName == null || value == null)
                return null;

            // An Int32 asked for as Boolean is mapped through ToBool, for example 5 gives true and
            // 0 gives false.
            if (value is Int32 && typeName == typeof(Boolean).Name)
                return ((Int32)value).ToBool();
            // A string asked for as byte[] is base64-decoded, and Convert.FromBase64String throws
            // FormatException if the text is not valid base64.
            if (value is string && typeName == typeof(byte[]).Name)
                return ((string)value).ToByteArray();
            return value;
        }
        internal static Object GetCorrectValue<T>(this HsbMap map, string key)
        {
            int index;
            // The index found by the lookup is thrown away here.
            return GetCorrectValue<T>(map, key, out index);
        }
        internal static Object GetCorrectValue<T>(this HsbMap map, string key, out int index)
        {
            return GetCorrectValue(map, typeof(T), key, out index);
        }
        internal static Object GetCorrectValue(this HsbMap map, ValidTypes mapPrimitiveType, string key)
        {
            int index = -1;
            return GetCorrectValue(map, mapPrimitiveType, key, out index);
        }
        internal static Object GetCorrectValue(this HsbMap map, ValidTypes mapPrimitiveType, string key, out int index)
        {
            // The out parameter is set first so it holds -1 on the early null return.
            index = -1;
            if (key == null)
                return null;

            return GetCorrectValue(map, mapPrimitiveType.ToString(), key, out index);
        }
        internal static Object GetCorrectValue(this HsbMap map, Type type, string key)
        {
            int index = -1;
            return GetCorrectValue(map, type, key, out index);
        }
        internal static Object GetCorrectValue(this HsbMap map, Type type, string key, out int index)
        {
            index = -1;
            if (type == null || key == null)
                return null;
            return GetCorrectValue(map, type.Name, key, out index);
        }
        internal static Object GetCorrectValue(this HsbMap map, string typeName, string key)
        {
            int index;
            return GetCorrectValue(map, typeName, key, out index);
        }
        internal static Object GetCorrectValue(this HsbMap map, string typeName, string key, out int index)
        {
            // If the key is not found, the negative index is passed back to the caller together
            // with a null result.
            index = map.IndexAt(key);

            if (index < 0)
                return null;
            return GetCorrectValue(map, typeName, index);
        }

        internal static Int32 ToInt(this Boolean boolean)
        {
            // Maps false to 0 and true to 1, the reverse of ToBool.
            return boolean == false ? 0 : 1;
        }

        internal static Boolean ToBool(this Int32 integer)
        {
            // Any nonzero value counts as true, so the round trip is lossy: ToBool(5).ToInt()
            // gives 1, not 5.
            return integer == 0 ? false : true;
        }
        #endregion

        #region public using
        /// <summary>
        /// Converts a byte array to a base64 coded <see cref="String"/>.
        /// </summary>
        /// <param name="bytes">The data</param>
        /// <returns><paramref name="bytes"/> as base64 coded <see cref="string"/></returns>
        public static string ToBase64(this byte[] bytes)
        {
            // Convert.ToBase64String throws ArgumentNullException when bytes is null.
            return Convert.ToBase64String(bytes);
        }
        /// <summary>
        /// Converts to a byte Array
        /// using Base64 encoding. The string needs to be valid base64 code.
        /// </summary>
        /// <param name="value">base64 coded value</param>
        /// <returns>byte[]</returns>
        public static byte[] ToByteArray(this string value)
        {
            return Convert.FromBase64String(value as string);
        }
        #endregion
    }
}
