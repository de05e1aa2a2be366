using System;
using System.Reflection;
using lordaLio.Collections;

namespace lordaLio.altaNo
{
    /// <summary>
    /// The Facade class for ObjectToMap and MapToObject classes.
    /// </summary>
    public static class MapFacade
    {
        /// <summary>
        /// Converts the passed object to an <see cref="HsbMap"/>
        /// map where all values can be stored to disk using HsbMap
        /// serialization functionality.
        /// </summary>
        /// <param name="instance">Any instance object to be converted.</param>
        /// <returns>a complete <see cref="HsbMap"/> containing values of passed object.</returns>
        public static HsbMap ToMap(Object instance)
        {
            return ObjectToMap.ToMap(instance);
        }

        /// <summary>
        /// Converts the passed map object to an object. The map object has been 
        /// created by a prvious call to to ToMap method.
        /// </summary>
        /// <param name="map">An <see cref="HsbMap"/> map containing converted object.</param>
        /// <returns>An object containing reconstructed values passed in the map object.</returns>
        public static Object FromMap(HsbMap map)
        {
            if (map == null)
                return null;

            // ToMap output is read from its first nested map, so a map whose entry 0 is missing
            // yields null instead of an exception from MapToObject.
            if (map.GetMap(0) == null)
                return null;

            // Only the entry at index 0 is converted; any further entries in the map are ignored.
            return MapToObject.FromMap(map.GetMap(0));
        }

        /// <summary>
        /// Converts the passed map object to an object using an explicit Assembly.
        /// This is useful if the map contains a class not within either the altaNo or
        /// the calling object assemblies. In that case the
        /// required assembly is passed in.The map object has been created by a prvious
        /// call to the ToMap method.  
        /// </summary>
        /// <param name="map">An <see cref="HsbMap"/>map containing converted object.</param>
        /// <param name="assembly">An <see cref="Assembly"/> object containing the target class.</param>
        /// <returns>An object containing reconstructed values passed in the map object.</returns>
        public static Object FromMap(HsbMap map, Assembly assembly)
        {
            // Same guards as the single-argument overload; the assembly is only used once a map at
            // index 0 exists.
            if (map == null)
                return null;

            if (map.GetMap(0) == null)
                return null;

            // The assembly lets MapToObject resolve a type that is in neither this assembly nor
            // the caller's.
            return MapToObject.FromMap(map.GetMap(0), assembly);
        }
    }
}
