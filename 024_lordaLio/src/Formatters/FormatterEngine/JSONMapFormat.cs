using System.Collections.Generic;
using System.Globalization;
using System.IO;
using lordaLio.Collections;
using lordaLio.Collections.Tools;
using lordaLio.Formatters.TypeFormatters;
using lordaLio.Formatters.TypeFormatters.JSON;
using lordaLio.Geometry;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace lordaLio.Formatters.FormatterEngine
{
    /// <summary>
    /// Reads and writes maps as JSON. A map is {"nm":key,"ty":type,"arr":[entries]}; each entry is
    /// an object written by the JSON type formatter of its kind. Reading turns every JSON object into
    /// a map of its members (texts, numbers as doubles without unit, objects as keyed child maps) and
    /// hands it to the type formatter named by its "ty" through ParentJSONObject.
    /// </summary>
    public class JSONMapFormat : BaseJSONFormatEngine
    {
        private string readText;

        public JSONMapFormat(HsbMap map, FormatterEngineType formatterEngineType, string inputParameter, IOType ioType)
            : base(map, inputParameter, ioType)
        {
        }

        protected override void InitilizeTypeFormatters()
        {
            // The base dictionary is filled with one formatter per valid type, and only while it
            // is empty, so a repeated call keeps the formatters already made.
            IDictionary<ValidTypes, ITypeFormatter> formatters = ((FormatterEngine)this).MapTypeFormatters;
            if (formatters.Count == 0)
            {
                foreach (var validType in HsbMapEntryValidator.GetValidTypes)
                {
                    formatters.Add(validType, FormatterFactory.CreateTypeFormatter(activeMap, this, FormatterEngineType.JSON, validType));
                }
            }
            MapTypeFormatters = formatters;
        }

        #region Writing

        protected override void InitWrite()
        {
            if (InputOutputType == IOType.File)
            {
                // append false overwrites an existing file.
                listEntry = new ForwardStreamWriter();
                ListEntry.SetStream(new StreamWriter(FileName, false, WriteEncoding));
            }
            else
            {
                listEntry = new ForwardStringWriter();
            }
        }

        /// <summary>
        /// Like the Dxx engine: unit entries are added for the write and removed again.
        /// </summary>
        public override void EntryOut()
        {
            ITypeFormatter mapFormatter = MapTypeFormatters[ValidTypes.HsbMap];
            mapFormatter.SetMap(GetMap());
            // Unit entries are added just before the write and removed right after it, so the
            // caller's map does not keep them.
            GetMap().AddUnitEntriesToMap();
            mapFormatter.EntryOut();
            GetMap().RemoveUnitEntriesFromMap();
        }

        protected override void EndWrite()
        {
            if (InputOutputType == IOType.StringBuilder)
            {
                // The text is taken before the writer is closed and disposed.
                InputOutputString = ListEntry.GetOutputStringBuilder().ToString();
            }
            ListEntry.CloseAndDispose();
        }

        public void WriteString(string value, ListEntry writer)
        {
            // JsonConvert.ToString quotes and escapes, e.g. a"b becomes "a\"b". Null is written as
            // "" and never as JSON null.
            writer.Write(JsonConvert.ToString(value ?? string.Empty));
        }

        public void WriteDouble(double value, ListEntry writer)
        {
            // "R" round-trips the double exactly, and the invariant culture writes 0.5, never 0,5.
            writer.Write(value.ToString("R", CultureInfo.InvariantCulture));
        }

        public void WriteStringKeyStringValue(string key, string value, ListEntry writer)
        {
            WriteString(key, writer);
            writer.Write(':');
            WriteString(value, writer);
        }

        /// <summary>
        /// The WithComa variants leave a trailing comma, so another member must always follow them
        /// before the closing brace.
        /// </summary>
        public void WriteStringKeyStringValueWithComa(string key, string value, ListEntry writer)
        {
            WriteStringKeyStringValue(key, value, writer);
            writer.Write(',');
        }

        public void WriteStringKeyDoubleValue(string key, double value, ListEntry writer)
        {
            WriteString(key, writer);
            writer.Write(':');
            WriteDouble(value, writer);
        }

        public void WriteStringKeyIntValue(string key, int value, ListEntry writer)
        {
            WriteString(key, writer);
            writer.Write(':');
            writer.Write(value.ToString(CultureInfo.InvariantCulture));
        }

        public void WriteStringKeyBoolValueWithComa(string key, bool value, ListEntry writer)
        {
            WriteString(key, writer);
            writer.Write(':');
            // Lower-case JSON literals, unlike bool.ToString(), which gives "True".
            writer.Write(value ? "true" : "false");
            writer.Write(',');
        }

        public void WriteStringKeyPointValueWithComa(string key, Point3d value, ListEntry writer)
        {
            WriteString(key, writer);
            writer.Write(':');
            WritePoint3d(value, writer);
            writer.Write(',');
        }

        public void WriteStringKeyVectorValueWithComa(string key, Vector3d value, ListEntry writer)
        {
            WriteString(key, writer);
            writer.Write(':');
            WriteVector3d(value, writer);
            writer.Write(',');
        }

        public void WritePoint3d(Point3d value, ListEntry writer)
        {
            WriteCoordinates(value.X, value.Y, value.Z, writer);
        }

        public void WriteVector3d(Vector3d value, ListEntry writer)
        {
            WriteCoordinates(value.X, value.Y, value.Z, writer);
        }

        /// <summary>
        /// E.g. {"x":1,"y":2,"z":0}.
        /// </summary>
        private void WriteCoordinates(double x, double y, double z, ListEntry writer)
        {
            writer.Write('{');
            WriteStringKeyDoubleValue("x", x, writer);
            writer.Write(',');
            WriteStringKeyDoubleValue("y", y, writer);
            writer.Write(',');
            WriteStringKeyDoubleValue("z", z, writer);
            writer.Write('}');
        }

        /// <summary>
        /// {"nm":key,"ty":"crv","trm":..,"nrm":normal,"arr":[vertices]}, read back by the PLine formatter.
        /// </summary>
        public void WritePline(string key, TransformationType transformationType, PLine pline, ListEntry writer)
        {
            writer.Write('{');
            WriteStringKeyStringValueWithComa("nm", key, writer);
            WriteStringKeyStringValueWithComa("ty", "crv", writer);
            WriteStringKeyStringValueWithComa("trm", JSONShared.GetTransformationType(transformationType), writer);
            WriteStringKeyVectorValueWithComa("nrm", pline.Normal(), writer);
            // "arr" is written last, so no comma follows it. Vertices are written in 3D.
            WritePointBulgeList(pline.VertexPoints(false), pline.BulgeList(), writer, false);
            writer.Write('}');
        }

        /// <summary>
        /// "arr":[{"x":..,"y":..[,"z":..][,"bg":..]},..]; a vertex gets "bg" where the bulge list has one.
        /// </summary>
        public void WritePointBulgeList(Point3dCollection points, DoubleCollection bulges, ListEntry writer, bool is2d)
        {
            WriteString("arr", writer);
            writer.Write(':');
            writer.Write('[');
            for (int i = 0; i < points.Count; i++)
            {
                // A comma goes before every item but the first.
                if (i > 0)
                    writer.Write(',');
                writer.Write('{');
                WriteStringKeyDoubleValue("x", points[i].X, writer);
                writer.Write(',');
                WriteStringKeyDoubleValue("y", points[i].Y, writer);
                if (!is2d)
                {
                    writer.Write(',');
                    WriteStringKeyDoubleValue("z", points[i].Z, writer);
                }
                // Bulges may be null or fewer than the points. With 3 points and 2 bulges, the
                // third vertex gets no "bg".
                if (bulges != null && i < bulges.Count)
                {
                    writer.Write(',');
                    WriteStringKeyDoubleValue("bg", bulges[i], writer);
                }
                writer.Write('}');
            }
            writer.Write(']');
        }

        #endregion

        #region Reading

        protected override void InitRead()
        {
            // The whole input is held in memory until EntryIn parses it.
            readText = InputOutputType == IOType.File ? File.ReadAllText(FileName, ReadEncoding) : InputOutputString;
        }

        /// <summary>
        /// The root object fills the map itself: its "nm" becomes the key, the entries of its "arr"
        /// the content. Units are handled as in the Dxx engine.
        /// </summary>
        public override bool EntryIn()
        {
            try
            {
                // Throws on invalid JSON or a root that is not an object. The exception passes on
                // after the finally, so this never returns false.
                HsbMap rootObject = ToJSONObject(JObject.Parse(readText));
                HsbMap map = GetMap();
                // A missing "nm" gives an empty key, which goes through KeyEmptyHook.
                map.Key = rootObject.ContainsKey("nm") ? rootObject.GetString("nm") : string.Empty;
                for (int i = 0; i < rootObject.Count; i++)
                {
                    HsbMapEntry entry = rootObject.GetMapEntry(i);
                    // "nm" and "ty" are dropped only as the first two entries, where the writer
                    // puts them. A later entry with either name is kept as content.
                    if (i < 2 && (AreJSONKeywordEqual(entry.Key, "nm") || AreJSONKeywordEqual(entry.Key, "ty")))
                        continue;
                    // The items of "arr" were added straight into rootObject, so they arrive here
                    // as ordinary entries.
                    map.Add(entry);
                }
                return true;
            }
            finally
            {
                // Runs even when parsing fails, so unit entries never stay in the map.
                GetMap().PropagateUnitsToChildMaps();
                GetMap().RemoveUnitEntriesFromMap();
            }
        }

        /// <summary>
        /// The members of one JSON object as a map. Array items are entries, read through the type
        /// formatters, except in polylines, point lists and plane profiles, where they are vertices
        /// and rings: child maps with an empty key.
        /// </summary>
        private HsbMap ToJSONObject(JObject jsonObject)
        {
            HsbMap result = new HsbMap();
            JValue type = jsonObject["ty"] as JValue;
            // A missing or non-string "ty" leaves typeName null, and array items are then read as
            // entries.
            string typeName = type == null ? null : type.Value as string;
            bool itemsAreMaps = typeName == "crv" || typeName == "coord2" || typeName == "coord3" || typeName == "planeprof";

            foreach (JProperty property in jsonObject.Properties())
            {
                JToken value = property.Value;
                // JSON null and other token kinds add nothing.
                switch (value.Type)
                {
                    case JTokenType.String:
                        result.Add(property.Name, (string)value);
                        break;
                    case JTokenType.Integer:
                    case JTokenType.Float:
                        // Integers and floats both become doubles without unit: 3 is read as 3.0.
                        result.Add(property.Name, (double)value, UnitType.NoUnit);
                        break;
                    case JTokenType.Boolean:
                        result.Add(property.Name, (bool)value);
                        break;
                    case JTokenType.Object:
                        // A nested object becomes a child map keyed by the property name.
                        result.Add(property.Name, ToJSONObject((JObject)value));
                        break;
                    case JTokenType.Array:
                        // Items go into this object itself and not under the array's name, so the
                        // "arr" key is lost.
                        foreach (JToken item in (JArray)value)
                        {
                            JObject itemObject = item as JObject;
                            // Items that are not objects, e.g. the numbers in [1,2], are dropped.
                            if (itemObject == null)
                                continue;
                            // In geometry objects every item is a vertex or ring map with an empty
                            // key.
                            if (itemsAreMaps)
                                result.Add(string.Empty, ToJSONObject(itemObject));
                            else
                                AddEntry(result, ToJSONObject(itemObject));
                        }
                        break;
                }
            }
            return result;
        }

        /// <summary>
        /// An object with "ty" goes to the type formatter of that code. One without is a keyed value
        /// of its own: {"key":"text"}, {"key":1.5} (a double without unit) or {"key":{"x":..}} (a
        /// fixed point).
        /// </summary>
        private void AddEntry(HsbMap target, HsbMap jsonObject)
        {
            if (!jsonObject.ContainsKey("ty"))
            {
                foreach (HsbMapEntry entry in jsonObject)
                {
                    if (entry.GetMapPrimitiveType == ValidTypes.HsbMap)
                        target.Add(entry.Key, JSONShared.GetPoint3d(entry.GetMap()), TransformationType.Fixed);
                    else
                        target.Add(entry);
                }
                return;
            }

            string typeName = jsonObject.GetString("ty");
            // The first formatter whose IsMyCode matches handles the object. An unknown code adds
            // nothing.
            foreach (ITypeFormatter typeFormatter in MapTypeFormatters.Values)
            {
                JSONTypeFormatter jsonTypeFormatter = typeFormatter as JSONTypeFormatter;
                if (jsonTypeFormatter == null || !jsonTypeFormatter.IsMyCode(typeName))
                    continue;
                // The formatter writes into target and reads its members from ParentJSONObject, so
                // both must be set before EntryIn.
                jsonTypeFormatter.SetMap(target);
                jsonTypeFormatter.ParentJSONObject = jsonObject;
                jsonTypeFormatter.EntryIn();
                return;
            }
        }

        #endregion
    }
}
