using System;
using System.Reflection;
using lordaLio.Collections;


namespace lordaLio.altaNo
{
    /// <summary>
    /// Extension methods used by the map conversion classes.
    /// </summary>
    public static class ExtentionMethods
    {
        private static Type stringType = typeof(string);

        /// <summary>
        /// Wrapper function around accessing the propertyType.IsClass property.
        /// 
        /// We only want to know about a class if the propertyType is not a string.
        /// This function can be extended to push other non-simple types.
        /// 
        /// The motivation here is to be able to map generic classes. If we need class
        /// specific checks they should be encapsulated in this method.
        /// </summary>
        /// <param name="propertyType">An Object of value type Type</param>
        /// <returns>True if PropertyType is any Class except System.String, false otherwise.</returns>
        public static bool IsClass(this Type propertyType)
        {
            // Strings are excluded, so they are handled as simple values rather than as nested
            // classes.
            return propertyType.IsClass && (ExtentionMethods.stringType != propertyType);
        }

        /// <summary>
        /// Encapsulates the removed HsbMap.GetHandle method. We need the handle for creating object references.
        /// 
        /// Extends the HsbMap object by adding a convenience method for retrieving an existing handle based on the handleKey.
        /// </summary>
        /// <param name="map">The HsbMap to extend.</param>
        /// <param name="handleKey">The handleKey to use to lookup a handle in the map.</param>
        /// <returns>The specified handle for the object instance created from the map using the specified handleKey.</returns>
        public static long? GetHandleFromMap(this HsbMap map, string handleKey)
        {
            bool exists = false;
            long handle;
            // A handle is returned only when the key exists with handle type and its text parses
            // as a 64-bit integer; otherwise the result is null.
            if (map.ContainsKey(handleKey, ValidTypes.Handle, out exists) && exists)
                if (Int64.TryParse(map.GetHandle(handleKey), out handle))
                return handle;

            return null;
        }

        /// <summary>
        /// Extends the HsbMapEntry and encapsulates the hsbSer 3.0.7 IsNull feature.
        /// </summary>
        /// <param name="mapEntry">The map entry to test for being null.</param>
        /// <returns>True if the entry is null, false otherwise.</returns>
        public static bool IsNull(this HsbMapEntry mapEntry)
        {
            // A missing entry is not treated as a null value, so this returns false for it.
            if (mapEntry == null)
                return false;

            // The entry counts as null only when it is a handle and its value
            // prints as the text "null", as ObjectToMap writes a null value.
            return (((mapEntry.GetMapPrimitiveType == ValidTypes.Handle) && (mapEntry.Value != null) && (mapEntry.Value.ToString() == "null")));
        }

        /// <summary>
        /// Extends the PropertyInfo object and adds an IsIndexer convenience method.
        /// </summary>
        /// <param name="propertyInfo">The property info object.</param>
        /// <returns>True if it's an array (this is called an indexer), false otherwise.</returns>
        public static bool IsIndexer(this PropertyInfo propertyInfo)
        {
            ParameterInfo[] indexParameters = propertyInfo.GetIndexParameters();
            // Any index parameter marks an indexer, for example this[int i]; such properties
            // cannot be read without arguments.
            return (indexParameters != null && indexParameters.Length > 0);
        }
    }
}
