using System.Collections.Generic;

namespace lordaLio.altaNo
{
    /// <summary>
    /// Utility class to maintain a mapping of Handle keys to object instances while the <see cref="lordaLio.altaNo.MapToObject"/>
    /// class is reconstructing an <see cref="lordaLio.Collections.HsbMap"/> passed to it.
    /// </summary>
    internal static class ObjectTable
    {
        /// <summary>
        /// The counter is reset by Clear but never read or raised here.
        /// </summary>
        private static long objectCounter;
        /// <summary>
        /// Static state is shared by every reconstruction in the process; Clear it between maps, or
        /// handles from one map resolve to objects from another.
        /// </summary>
        private static Dictionary<long, object> objectTable;

        static ObjectTable()
        {
            objectTable = new Dictionary<long, object>();
            objectCounter = 0;
        }

        /// <summary>
        /// Add a new entry to the objectTable.
        /// </summary>
        /// <param name="id">The table key for adding to table.</param>
        /// <param name="obj">The instance to associate with key.</param>
        /// <returns>True if object added to the table, false otherwise.</returns>
        public static bool Add(long id, object obj)
        {
            //Don't allow the same handle to be added to the table twice
            if (Contains(id))
            {
                // The first object stored under a handle is kept; a later Add with the same handle
                // is refused, not an overwrite.
                return false;
            }
            objectTable.Add(id, obj);
            return true;
        }

        /// <summary>
        /// Returns True if table contains an entry with id.
        /// </summary>
        /// <param name="id">The entry id to check.</param>
        /// <returns>True if an entry with id exists, false otherwise.</returns>
        public static bool Contains(long id)
        {
            return objectTable.ContainsKey(id);
        }

        /// <summary>
        /// Returns the object instance with the specified key within the table or null if one does not exist.
        /// </summary>
        /// <param name="id">The handle key of the instance to retrieve.</param>
        /// <returns>The instance stored under the key, or null.</returns>
        public static object GetObject(long id)
        {
            if (objectTable.ContainsKey(id) == false)
            {
                return null;
            }
            // A stored null value and a missing key both come back as null.
            return objectTable[id];
        }

        /// <summary>
        /// Clear and reset the mapping table.
        /// </summary>
        public static void Clear()
        {
            objectTable.Clear();
            objectCounter = 0;
        }
    }
}
