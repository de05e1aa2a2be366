/*
 * Assigns and remembers numeric ids for objects in one static dictionary keyed by the object. The
 * counter behind it numbers new objects from 1 and is reset by Clear.
 */
using System.Collections.Generic;

namespace lordaLio.altaNo
{
    internal static class ObjectIdTable
    {
        private static long objectCounter;

        private static Dictionary<object, long> objectTable;

        static ObjectIdTable()
        {
            objectTable = new Dictionary<object, long>();
            objectCounter = 0;
        }

        /// <summary>
        /// Stores a caller-given id without advancing the counter, and returns false if the object
        /// is already present.
        /// </summary>
        public static bool Add(object obj, long id)
        {
            if (Contains(obj))
                return false;

            objectTable.Add(obj, id);
            return true;
        }

        /// <summary>
        /// Returns -1 for an object already present and keeps its id; otherwise the counter is
        /// incremented first, so the first object after Clear gets 1.
        /// </summary>
        public static long Add(object obj)
        {
            if (Contains(obj))
                return -1;

            objectCounter++;
            long localCounter = objectCounter;
            objectTable.Add(obj, localCounter);

            return localCounter;
        }

        public static bool Contains(object obj)
        {
            // A null object is reported as absent instead of being passed to ContainsKey, which
            // throws on a null key.
            if (obj == null)
                return false;

            return objectTable.ContainsKey(obj);
        }

        /// <summary>
        /// Unknown objects get -1, the same value Add returns for a duplicate.
        /// </summary>
        public static long GetId(object obj)
        {
            if (objectTable.ContainsKey(obj))
                return objectTable[obj];

            return -1;
        }

        public static void Clear()
        {
            objectTable.Clear();
            objectCounter = 0;
        }
    }
}
