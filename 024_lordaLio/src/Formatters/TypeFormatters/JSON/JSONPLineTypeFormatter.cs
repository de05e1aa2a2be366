/*
 * Reads and writes polyline entries tagged "crv". The polyline and its transformation type are
 * parsed from the current JSON object through JSONShared, and the whole output object is delegated
 * to the engine's WritePline.
 */
using lordaLio.Collections;
using lordaLio.Collections.MapPrimitives;
using lordaLio.Formatters.FormatterEngine;
using lordaLio.Geometry;
using System.Text;

namespace lordaLio.Formatters.TypeFormatters.JSON
{
    internal class JSONPLineTypeFormatter : JSONTypeFormatter
    {
        public JSONPLineTypeFormatter(HsbMap map, JSONMapFormat formatterEngine)
            : base(map, formatterEngine) { }

        public override bool EntryIn()
        {
            if (ParentJSONObject == null)
            {
                return false;
            }
            PLine pline = JSONShared.GetPline(ParentJSONObject);
            TransformationType type = JSONShared.GetTransformationType(ParentJSONObject);
            var map_name = ParentJSONObject.GetString("nm");
            map_name = CorrectKey(map_name);
            GetMap().Add(map_name, pline, type);
            return true;
        }

        /// <summary>
        /// A missing or empty name is replaced by "Curve", so the added entry always has a
        /// non-empty key.
        /// </summary>
        private string CorrectKey(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                return "Curve";
            }
            return key;
        }

        protected internal override bool IsMyCode(string key)
        {
            return AreJSONKeywordsEqual(key, "crv");
        }

        public override void EntryOut()
        {
            var formaterEngine = Parent;
            var writter = Parent.ListEntry;
            var mapEntry = OutMapEntry;
            // The entry is expected to be an HsbPLineMapEntry; the cast gives access to both the
            // polyline and its transformation type.
            var pline_item = (mapEntry as HsbPLineMapEntry);
            var pline = pline_item.GetPLine();
            formaterEngine.WritePline(mapEntry.Key, pline_item.TransformationType, pline, writter);
        }
    }
}
