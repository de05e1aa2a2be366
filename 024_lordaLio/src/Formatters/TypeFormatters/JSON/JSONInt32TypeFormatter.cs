/*
 * Reads and writes integer entries in the JSON map format. It accepts a long form with "nm" and
 * "vl" fields and a compact two-field form where the value sits under its own key, and it writes
 * whichever form matches the entry's key.
 */
using lordaLio.Collections;
using lordaLio.Formatters.FormatterEngine;
using System.Text;

namespace lordaLio.Formatters.TypeFormatters.JSON
{
    internal class JSONInt32TypeFormatter : JSONTypeFormatter
    {
        public JSONInt32TypeFormatter(HsbMap map, JSONMapFormat formatterEngine)
        : base(map, formatterEngine) { }

        public override bool EntryIn()
        {
            if (ParentJSONObject.ContainsKey("nm") &&
                ParentJSONObject.ContainsKey("vl"))
            {
                var key_name = ParentJSONObject.GetString("nm");
                // The value is read as a double and then cast, so 3.9 becomes 3.
                var int_value = (int)ParentJSONObject.GetDouble("vl");
                GetMap().Add(key_name, int_value);
                return true;
            }

            // Compact form: the one entry whose key is not "ty" holds both the name and the value,
            // e.g. {"ty":"int","width":5} adds width = 5.
            if (ParentJSONObject.Count == 2)
            {
                HsbMapEntry map_entry = null;
                for (int i = 0; i < 2; i++)
                {
                    map_entry = ParentJSONObject.GetMapEntry(i);
                    if (AreJSONKeywordsEqual(map_entry.Key, "ty")) { continue; }
                    break;
                }
                GetMap().Add(map_entry.Key, (int)map_entry.GetDouble());
                return true;
            }
            return false;
        }

        public override string getTypeFormaterTypeKeyword() => "int";

        protected internal override bool IsMyCode(string key)
        {
            return AreJSONKeywordsEqual(key, "int");
        }

        public override void EntryOut()
        {
            var formaterEngine = Parent;
            var writter = Parent.ListEntry;
            var mapEntry = OutMapEntry;
            // An empty key cannot serve as a property name, so the long form is written; otherwise
            // {"ty":"int","<key>":value} is written, which the two-field read path accepts.
            if (string.IsNullOrEmpty(mapEntry.Key))
            {
                writter.Write('{');
                formaterEngine.WriteStringKeyStringValueWithComa("nm", mapEntry.Key, writter);
                formaterEngine.WriteStringKeyStringValueWithComa("ty", "int", writter);
                formaterEngine.WriteStringKeyIntValue("vl", mapEntry.GetInt(), writter);
                writter.Write('}');
            }
            else 
            {
                writter.Write('{');
                formaterEngine.WriteStringKeyStringValueWithComa("ty", "int", writter);
                formaterEngine.WriteStringKeyIntValue(mapEntry.Key, mapEntry.GetInt(), writter);
                writter.Write('}');
            }
        }
    }
}
