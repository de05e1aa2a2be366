/*
 * Holds one named property as a field name, type tag, optional key and value, and converts it to
 * and from dynamic key/value structures. One constructor reads type, key and value entries from a
 * dynamic pair; the other derives the type tag from the runtime type of the value. ToDynamic emits
 * only non-null members, turning enums into strings and TruckLoadPackage values into their
 * ToObject result.
 */
using System;
using garviNix.telbeNix;

namespace garviNix.IO.telbeNix {
    public class NodePropertyData
    {
        public NodePropertyData(string fieldname, dynamic value)
        {
            SetNodePropertyData(fieldname, value);
        }

        public NodePropertyData(dynamic data)
        {
            fieldname = data.Key;

            // A null Key leaves type, key and value unset, so IsValid returns false.
            if (fieldname == null) return;

            // Entries other than type, key and value are ignored; a repeated entry overwrites the
            // earlier one.
            foreach (var prop in data.Value)
            {
                if(prop.Key == "type")
                {
                    type = prop.Value;
                }
                else if(prop.Key == "key")
                {
                    key = prop.Value;
                }
                else if(prop.Key == "value")
                {
                    value = prop.Value;
                }
            }
        }

        public void SetNodePropertyData(string fieldname, dynamic value)
        {
            this.fieldname = fieldname;
            this.key = null;
            this.value = value;
            // "string" is the fallback tag for any value not matched below, including null.
            type = "string";

            if (value is long)
            {
                type = "long";
                return;
            }

            if (value is double)
            {
                type = "double";
                return;
            }

            if (value is bool)
            {
                type = "bool";
                return;
            }

            if (value is int)
            {
                type = "int";
                return;
            }

            if (value is Enum)
            {
                Enum eVal = value as Enum;
                // For example, an enum type Color holding Red gives the key "Color.Red".
                string key = eVal.GetType().Name + "." + value;
                this.key = key;
                type = "select";
                return;
            }

        }

        public object ToDynamic()
        {
            dynamic result = new System.Dynamic.ExpandoObject();

            if (type != null)
            {
                result.type = type;
            }

            if (key != null)
            {
                result.key = key;
            }

            if (value != null)
            {
                result.value = value;
                // Enums are emitted by name rather than by numeric value.
                if (value is Enum)
                {
                    result.value = value.ToString();
                }
                else if(value is TruckLoadPackage)
                {
                    
                    TruckLoadPackage pack = value as TruckLoadPackage;
                    result.value = pack.ToObject();
                }
            }


            return result;
        }

        public bool IsValid()
        {
            // Type and key are not required for validity.
            return (this.fieldname != null) && (this.value != null);
        }

        public string fieldname { get; set; }
        public string type { get; set; }
        public string key { get; set; }
        public dynamic value { get; set; }
    }
}
