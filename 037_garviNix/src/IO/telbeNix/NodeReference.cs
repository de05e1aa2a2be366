/*
 * Maps a node reference, given either as a bare string or as key/value pairs, to pathid and model,
 * and back to an ExpandoObject; only pathid is needed for it to be valid.
 */
using System;
using System.Dynamic;

namespace garviNix.IO.telbeNix
{
    public class NodeReference
    {
        public string pathid { get; set; }
        public string model { get; set; }

        public NodeReference()
        {

        }

        public NodeReference(dynamic data)
        {
            // A bare string becomes pathid unchanged, so "a\b" keeps its backslash until ToDynamic
            // writes "a/b".
            if (data is string)
            {
                this.pathid = data;
            }
            else
            {
                foreach (var item in data)
                {
                    if (item.Key == "pathid")
                    {
                        if (item.Value is string)
                        {
                            this.pathid = item.Value.Replace("\\", "/");
                        }
                    }
                    else if (item.Key == "model")
                    {
                        // Unlike pathid, model is cast without a type check, so a non-string value
                        // fails the conversion at run time.
                        this.model = (string)item.Value;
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
            if (this.pathid != null)
            {
                result.pathid = this.pathid.Replace("\\", "/");
            }
            if (this.model != null)
            {
                result.model = this.model;
            }
            return result;
        }

        public bool IsValid()
        {
            return this.pathid != null;
        }
    }
}
