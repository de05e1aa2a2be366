/*
 * Reads and writes handle entries, stored in the map as strings under the hdl keyword, in the JSON
 * map format. EntryIn adds a string from an object with nm and vl fields, or from a two-field
 * object in which the field other than ty gives both name and value. The map's Add is called with
 * true here, where the XML string formatter passes false. EntryOut writes the explicit nm/ty/vl
 * layout for an empty key, and otherwise ty followed by key: value.
 */
using lordaLio.Collections;
using lordaLio.Formatters.FormatterEngine;
using lordaLio.Geometry;
using lordaLio.Collections.MapPrimitives;

namespace lordaLio.Formatters.TypeFormatters.JSON
{
    class JSONHandleTypeFormatter : JSONTypeFormatter
    {
        public JSONHandleTypeFormatter(HsbMap map, JSONMapFormat formatterEngine) : base(map, formatterEngine)
        {
        }

        public override bool EntryIn()
        {
            if (ParentJSONObject.ContainsKey("nm") && ParentJSONObject.ContainsKey(("vl")))
            {
                string nm = ParentJSONObject.GetString("nm");
                string vl = ParentJSONObject.GetString("vl");
                GetMap().Add(nm, vl, true);
                return true;
            }
            // In the compact layout, fields ty = hdl and owner = "A1" add an entry owner with the
            // string A1.
            if (ParentJSONObject.Count == 2)
            {
                HsbMapEntry entry = null;
                // The loop stops at the first field not named ty; with exactly two fields, this is
                // the other one.
                for (int i = 0; i < 2; i++)
                {
                    entry = ParentJSONObject.GetMapEntry(i);
                    if (!AreJSONKeywordsEqual(entry.Key, "ty"))
                        break;
                }
                GetMap().Add(entry.Key, entry.GetString(), true);
                return true;

            }

            return false;
        }

        protected internal override bool IsMyCode(string key)
        {
            return AreJSONKeywordsEqual(key, "hdl");
        }

        public override void EntryOut()
        {
            JSONMapFormat jsonMapFormat = Parent;
            ListEntry listEntry = Parent.ListEntry;
            HsbMapEntry galvatecMapEntry = OutMapEntry;

            // A null or empty key cannot be a member name, so it goes into nm and the value into
            // vl. Only the last pair is written without a trailing comma.
            if (string.IsNullOrEmpty(galvatecMapEntry.Key))
            {
                listEntry.Write('{');
                jsonMapFormat.WriteStringKeyStringValueWithComa("nm", galvatecMapEntry.Key, listEntry);
                jsonMapFormat.WriteStringKeyStringValueWithComa("ty", "hdl", listEntry);
                jsonMapFormat.WriteStringKeyStringValue("vl", galvatecMapEntry.GetString(), listEntry);
                listEntry.Write('}');
            }
            else
            {
                listEntry.Write('{');
                jsonMapFormat.WriteStringKeyStringValueWithComa("ty", "hdl", listEntry);
                jsonMapFormat.WriteStringKeyStringValue(galvatecMapEntry.Key, galvatecMapEntry.GetString(), listEntry);
                listEntry.Write('}');
            }
        }
    }
}
