/*
 * Reads and writes double-valued map entries in the JSON map format, optionally tagged with a unit
 * type. EntryIn looks at the JSON object already collected in ParentJSONObject and adds one double
 * to the map from GetMap. It takes the name and value either from explicit nm/vl fields or from a
 * compact three-field object whose one non-keyword field carries them. EntryOut writes OutMapEntry
 * through Parent's ListEntry, using the explicit layout when the key is empty. Otherwise it writes
 * a compact layout that leaves out ty and ut when the entry has no unit.
 */
using lordaLio.Collections;
using lordaLio.Collections.MapPrimitives;
using lordaLio.Formatters.FormatterEngine;

namespace lordaLio.Formatters.TypeFormatters.JSON
{
    class JSONDoubleTypeFormatter : JSONTypeFormatter
    {
        public JSONDoubleTypeFormatter(HsbMap map, JSONMapFormat formatterEngine) : base(map, formatterEngine)
        {
        }

        /// <summary>
        /// Returns true when the object was consumed as a double, and false when neither recognised
        /// layout matches. In both branches the unit type comes from the ut field.
        /// </summary>
        public override bool EntryIn()
        {
            if (ParentJSONObject.ContainsKey("nm") && ParentJSONObject.ContainsKey(("vl")))
            {
                UnitType unitType = JSONShared.GetUnitType(ParentJSONObject.GetString("ut"));
                string nm = ParentJSONObject.GetString("nm");
                double vl = ParentJSONObject.GetDouble("vl");
                GetMap().Add(nm, vl, unitType);
                return true;
            }
            // The compact layout has exactly three fields: ty, ut and the entry itself. For fields
            // ty, ut and width = 2.5 in that order, the loop skips the first two and adds width
            // with the value 2.5.
            if (ParentJSONObject.Count == 3)
            {
                UnitType unitType = JSONShared.GetUnitType(ParentJSONObject.GetString("ut"));
                HsbMapEntry entry = null;
                // The loop stops at the first field whose key is neither ty nor ut. Keys are
                // compared through AreJSONKeywordsEqual rather than plain string equality.
                for (int i = 0; i < 3; i++)
                {
                    entry = ParentJSONObject.GetMapEntry(i);
                    if (!AreJSONKeywordsEqual(entry.Key, "ty") && !AreJSONKeywordsEqual(entry.Key, "ut"))
                        break;
                }
                string nm = entry.Key;
                double vl = entry.GetDouble();
                GetMap().Add(nm, vl, unitType);

                return true;

            }

            return false;
        }

        /// <summary>
        /// This keyword is written as the ty value and is also matched by IsMyCode.
        /// </summary>
        public override string getTypeFormaterTypeKeyword()
        {
            return "dbl";
        }

        protected internal override bool IsMyCode(string key)
        {
            return AreJSONKeywordsEqual(key, "dbl");
        }

        public override void EntryOut()
        {
            JSONMapFormat jsonMapFormat = Parent;
            ListEntry listEntry = Parent.ListEntry;
            HsbMapEntry galvatecMapEntry = OutMapEntry;
            // The entry must be a HsbDoubleMapEntry. Otherwise the cast yields null and
            // reading UnitType throws.
            HsbDoubleMapEntry doubleMapEntry = galvatecMapEntry as HsbDoubleMapEntry;

            string unitType = JSONShared.GetUnitType(doubleMapEntry.UnitType);
            // A null or empty key cannot serve as a member name, so the name goes into an explicit
            // nm field, with ty, ut and vl beside it. Only vl, written last, has no trailing
            // comma.
            if (string.IsNullOrEmpty(galvatecMapEntry.Key))
            {
                listEntry.Write('{');
                jsonMapFormat.WriteStringKeyStringValueWithComa("nm", galvatecMapEntry.Key, listEntry);
                jsonMapFormat.WriteStringKeyStringValueWithComa("ty", "dbl", listEntry);
                jsonMapFormat.WriteStringKeyStringValueWithComa("ut", unitType, listEntry);
                jsonMapFormat.WriteStringKeyDoubleValue("vl", galvatecMapEntry.GetDouble(), listEntry);
                listEntry.Write('}');
            }
            else
            {
                // Only entries with a unit carry ty and ut. The key itself becomes the member
                // name, as in ty, ut, then "width":2.5.
                if (doubleMapEntry.UnitType!=UnitType.NoUnit)
                {
                    listEntry.Write('{');
                    jsonMapFormat.WriteStringKeyStringValueWithComa("ty", "dbl", listEntry);
                    jsonMapFormat.WriteStringKeyStringValueWithComa("ut", unitType, listEntry);
                    jsonMapFormat.WriteString(galvatecMapEntry.Key, listEntry);
                    listEntry.Write(':');
                    jsonMapFormat.WriteDouble(galvatecMapEntry.GetDouble(), listEntry);
                    listEntry.Write('}');
                }
                else
                {
                    // With no unit the object holds only key: value, such as {"width":2.5}.
                    listEntry.Write('{');
                    jsonMapFormat.WriteStringKeyDoubleValue(galvatecMapEntry.Key, galvatecMapEntry.GetDouble(), listEntry);
                    listEntry.Write('}');
                }
            }
        }
    }
}
