/*
 * Maps a node document between key/value dynamic data and plain properties, and back to an
 * ExpandoObject, keeping path in forward slashes; a document is valid once it has a path.
 */
using System;
using System.Dynamic;

namespace garviNix.IO.telbeNix
{
    public class NodeDocument
    {
        public string path { get; set; }

        public string provider { get; set; }

        public NodeDocument() { }

        /// <summary>
        /// Expects data to enumerate pairs with Key and Value. Unknown keys and non-string values
        /// are skipped, so a path of 5 leaves path null.
        /// </summary>
        public NodeDocument(dynamic data)
        {
            foreach (var item in data)
            {
                if (item.Key == "path")
                {
                    if (item.Value is string)
                    {
                        this.path = item.Value.Replace("\\", "/");
                    }
                }
                else if (item.Key == "provider")
                {
                    if (item.Value is string)
                    {
                        this.provider = item.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Converts the object to a dynamic.
        /// </summary>
        public dynamic ToDynamic()
        {
            dynamic result = new ExpandoObject();
            // Null members are left out of the result. Path is normalized again here because the
            // property setter stores values unchanged.
            if (this.path != null)
            {
                result.path = this.path.Replace("\\", "/");
            }
            if (this.provider != null)
            {
                result.provider = this.provider;
            }
            return result;
        }

        public bool IsValid()
        {
            return this.path != null;
        }
    }
}
