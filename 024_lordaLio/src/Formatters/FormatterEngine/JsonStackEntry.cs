/*
 * Holds the state for one nesting level: a map stored as either Object or Array, the pending key,
 * and nullable token flags that start unset.
 */
using System;
using lordaLio.Collections;
namespace lordaLio.Formatters.FormatterEngine
{
    class JsonStackEntry
    {
        public HsbMap Object;
        public HsbMap Array;
        public String key;
        public Boolean? prevColonToken;
        public char? firstDigit;
        public Boolean readingMapType;

        public JsonStackEntry(HsbMap obj, Boolean isObject)
        {
            // Only one of Object and Array receives obj; the other is set to null.
            if (isObject)
            {
                Object = obj;
                Array = null;
            }
            else
            {
                Object = null;
                Array = obj;
            }

            key = null;
            firstDigit = null;
            prevColonToken = null;
            readingMapType = false;
        }
    }
}
