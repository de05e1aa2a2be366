/*
 * Reads and writes string entries tagged "str". EntryIn needs both "nm" and "vl" and adds that
 * pair to the target map, while EntryOut writes a long form only when the key is empty and
 * otherwise a single {key:value} pair.
 */
using lordaLio.Collections;
using lordaLio.Formatters.FormatterEngine;
using System.Text;

namespace lordaLio.Formatters.TypeFormatters.JSON
{
    internal class JSONStringTypeFormatter : JSONTypeFormatter
    {
        public JSONStringTypeFormatter(HsbMap map, JSONMapFormat formatterEngine)
            : base(map, formatterEngine) { }

        public override bool EntryIn()
        {
            // If either field is missing, the object is reported as not handled and nothing is
            // added; no compact form is read here.
            if (!ParentJSONObject.ContainsKey("vl"))
            {
                return false;
            }

            if (!ParentJSONObject.ContainsKey("nm"))
            {
                return false;
            }

            var keyname = ParentJSONObject.GetString("nm");
            var str_value = ParentJSONObject.GetString("vl");
            GetMap().Add(keyname, str_value);
            return true;
        }

        protected internal override bool IsMyCode(string key)
        {
            return AreJSONKeywordsEqual(key, "str");
        }

        public override void EntryOut()
        {
            var formaterEngine = Parent;
            var writter = Parent.ListEntry;
            var mapEntry = OutMapEntry;

            // An empty key cannot serve as the property name, so the name, type and value are
            // written as separate fields.
            if (string.IsNullOrEmpty(mapEntry.Key))
            {
                writter.Write('{');
                formaterEngine.WriteStringKeyStringValueWithComa("nm", mapEntry.Key, writter);
                formaterEngine.WriteStringKeyStringValueWithComa("ty", "str", writter);
                formaterEngine.WriteStringKeyStringValue("vl", mapEntry.GetString(), writter);
                writter.Write('}');
            }
            else
            {
                writter.Write('{');
                formaterEngine.WriteStringKeyStringValue(mapEntry.Key, mapEntry.GetString(), writter);
                writter.Write('}');
            }
        }
    }
}
