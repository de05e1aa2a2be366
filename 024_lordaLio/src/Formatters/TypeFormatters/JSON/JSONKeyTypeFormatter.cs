/*
 * Reads and writes key-only entries, which carry a name but no value: EntryIn adds the "nm"
 * field's name to the target map, and EntryOut writes it back as {"nm":key,"ty":"key"}.
 */
using lordaLio.Collections;
using lordaLio.Formatters.FormatterEngine;

namespace lordaLio.Formatters.TypeFormatters.JSON
{
    internal class JSONKeyTypeFormatter : JSONTypeFormatter
    {
        public JSONKeyTypeFormatter(HsbMap map, JSONMapFormat formatterEngine)
            : base(map, formatterEngine) { }

        public override bool EntryIn()
        {
            // Without a current JSON object nothing is read, and the entry is reported as not
            // handled.
            if (ParentJSONObject == null)
            {
                return false;
            }
            string keyname = ParentJSONObject.GetString("nm");
            GetMap().Add(keyname);
            return true;
        }

        protected internal override bool IsMyCode(string key)
        {
            return AreJSONKeywordsEqual(key, "key");
        }

        public override void EntryOut()
        {
            var formaterEngine = Parent;
            var writter = Parent.ListEntry;
            var mapEntry = OutMapEntry;

            writter.Write('{');
            formaterEngine.WriteStringKeyStringValueWithComa("nm", mapEntry.Key, writter);
            formaterEngine.WriteStringKeyStringValue("ty", "key", writter);
            writter.Write('}');
        }
    }
}
