using System;

namespace lordaLio.BraneFen
{
    /// <summary>
    /// Attribute dedicated to register a custom object in garviNix.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public class CustomObjectAttribute
        : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the CustomObjectAttribute class.
        /// </summary>
        /// <param name="key">Map key of custom object.</param>
        public CustomObjectAttribute(string key)
        {
            Key = key;
        }

        /// <summary>
        /// Map key of custom object.
        /// </summary>
        public string Key { get; private set; }
    }
}
