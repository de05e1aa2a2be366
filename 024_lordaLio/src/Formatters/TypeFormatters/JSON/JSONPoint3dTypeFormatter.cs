/*
 * Reads and writes single point entries tagged "pt", together with their transformation type.
 * EntryIn accepts a long form with "nm" and "vl" fields, or a three-field form where the point
 * sits under its own key beside "ty" and "trm". EntryOut chooses among the long form, that
 * three-field form and a bare {key:point} object, depending on the key and the transformation
 * type.
 */
using lordaLio.Collections;
using lordaLio.Collections.MapPrimitives;
using lordaLio.Formatters.FormatterEngine;
using lordaLio.Geometry;
using System.Text;

namespace lordaLio.Formatters.TypeFormatters.JSON
{
    internal class JSONPoint3dTypeFormatter : JSONTypeFormatter
    {
        public JSONPoint3dTypeFormatter(HsbMap map, JSONMapFormat formatterEngine)
            : base(map, formatterEngine) { }

        public override bool EntryIn()
        {
            // Long form: the point is read from the "vl" field and the name from "nm".
            if (ParentJSONObject.ContainsKey("nm") && ParentJSONObject.ContainsKey("vl"))
            {
                Point3d pt_value = JSONShared.GetPoint3d(ParentJSONObject, "vl");
                var keyname = ParentJSONObject.GetString("nm");
                TransformationType trans_type = JSONShared.GetTransformationType(ParentJSONObject);
                GetMap().Add(keyname, pt_value, trans_type);
                return true;
            }

            // Three-field form: the entry that is neither "ty" nor "trm" gives both the name and
            // the nested point map, e.g. {"ty":"pt","trm":...,"origin":{...}} adds a point named
            // origin.
            if (ParentJSONObject.Count == 3)
            {
                HsbMapEntry map_entry = null;
                Point3d pt_value;
                TransformationType trans_type;

                for (int i = 0; i < 3; i++)
                {
                    map_entry = ParentJSONObject.GetMapEntry(i);
                    if (AreJSONKeywordsEqual(map_entry.Key, "ty")) { continue; }
                    if (AreJSONKeywordsEqual(map_entry.Key, "trm")) { continue; }
                    break;
                }

                pt_value = JSONShared.GetPoint3d(ParentJSONObject.GetMap(map_entry.Key));
                trans_type = JSONShared.GetTransformationType(ParentJSONObject);

                GetMap().Add(map_entry.Key, pt_value, trans_type);

                return true;
            }

            return false;
        }

        protected internal override bool IsMyCode(string key)
        {
            return AreJSONKeywordsEqual(key, "pt");
        }

        public override void EntryOut()
        {
            var formaterEngine = Parent;
            var writter = Parent.ListEntry;
            var mapEntry = OutMapEntry;

            var point3d = (mapEntry as HsbPoint3dMapEntry);
            // Converted to its keyword up front because two of the three output shapes write it
            // under "trm".
            var transformation_type = JSONShared.GetTransformationType(point3d.TransformationType);
            var point = point3d.GetPoint3d();
            // An empty key cannot be a property name, so the long form with "nm" and "vl" is used.
            if (string.IsNullOrEmpty(mapEntry.Key))
            {
                writter.Write('{');
                formaterEngine.WriteStringKeyStringValueWithComa("nm", mapEntry.Key, writter);
                formaterEngine.WriteStringKeyStringValueWithComa("ty", "pt", writter);
                formaterEngine.WriteStringKeyStringValueWithComa("trm", transformation_type, writter);

                formaterEngine.WriteString("vl", writter);
                writter.Write(':');
                formaterEngine.WritePoint3d(point, writter);
                writter.Write('}');
            }
            else
            {
                // Non-fixed points keep "ty" and "trm" so the type and transformation are written;
                // a Fixed point is written as only {key:point}, with no type tag.
                if (point3d.TransformationType != TransformationType.Fixed)
                {
                    writter.Write('{');
                    formaterEngine.WriteStringKeyStringValueWithComa("ty", "pt", writter);
                    formaterEngine.WriteStringKeyStringValueWithComa("trm", transformation_type, writter);
                    formaterEngine.WriteString(mapEntry.Key, writter);
                    writter.Write(':');
                    formaterEngine.WritePoint3d(point, writter);
                    writter.Write('}');
                }
                else
                {
                    writter.Write('{');
                    formaterEngine.WriteString(mapEntry.Key, writter);
                    writter.Write(':');
                    formaterEngine.WritePoint3d(point, writter);
                    writter.Write('}');
                }
            }
        }
    }
}
