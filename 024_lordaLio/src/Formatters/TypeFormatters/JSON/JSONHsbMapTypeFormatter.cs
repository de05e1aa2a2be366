/*
 * Reads and writes nested map entries in the JSON map format. On input, EntryIn builds a new
 * HsbMap from the current JSON object's name and type fields, adds it to the target map, and then
 * copies the object's remaining entries into it. On output, EntryOut writes the map's name and
 * type and, when the map has entries, an "arr" array. Each entry in that array is handed to the
 * type formatter registered for its primitive type, so nested maps recurse through this same class
 * and share one writer.
 */
using lordaLio.Collections;
using lordaLio.Formatters.FormatterEngine;
using System;
using System.Collections.Generic;
using System.Text;

namespace lordaLio.Formatters.TypeFormatters.JSON
{
    internal class JSONHsbMapTypeFormatter : JSONTypeFormatter
    {
        public JSONHsbMapTypeFormatter(HsbMap map, JSONMapFormat formatterEngine)
            : base(map, formatterEngine) { }

        protected internal override bool IsMap()
        {
            return true;
        }

        public override bool EntryIn()
        {
            // Without a current JSON object there is nothing to read, so the entry is reported as
            // not handled.
            if (ParentJSONObject == null)
            {
                return false;
            }

            var map_type = GetMapType(ParentJSONObject.GetString("ty"));
            var map_name = ParentJSONObject.GetString("nm");
            var map = new HsbMap(map_name, map_type);
            GetMap().Add(map_name, map);

            // Starts at index 2, skipping the first two entries, which this reader takes to be the
            // name and type fields it already read.
            for (int i = 2; i < ParentJSONObject.Count; i++)
            {
                map.Add(ParentJSONObject.GetMapEntry(i));
            }

            return true;
        }

        /// <summary>
        /// Lower-cases the keyword first, so "Hsb_Map" and "hsb_map" both give List, and any
        /// unknown keyword also falls back to List; a null key throws on ToLower.
        /// </summary>
        private MapType GetMapType(string key)
        {
            switch (key.ToLower())
            {
                case "obj":
                    return MapType.Object;
                case "lst":
                case "hsb_map":
                    return MapType.List;
                case "tool":
                    return MapType.Tool;
            }
            return MapType.List;
        }

        protected internal override bool IsMyCode(string key)
        {
            return AreJSONKeywordsEqual(key, "obj") ||
                AreJSONKeywordsEqual(key, "lst") ||
                AreJSONKeywordsEqual(key, "tool") ||
                AreJSONKeywordsEqual(key, "Hsb_Map");
        }

        protected internal string GetMapType(MapType mapType)
        {
            switch (mapType)
            {
                case MapType.Object:
                    return "obj";
                case MapType.List:
                    return "lst";
                case MapType.Tool:
                    return "tool";
            }
            return "lst";
        }

        public override void EntryOut()
        {
            var formaterEngine = Parent;
            var writter = Parent.ListEntry;
            var map = GetMap();
            var map_type = GetMapType(map.MapType);
            // A map with no parent is the root and is tagged "Hsb_Map" instead of its own type
            // keyword.
            if (map.GetParent == null)
            {
                map_type = "Hsb_Map";
            }

            writter.Write('{');
            formaterEngine.WriteStringKeyStringValueWithComa("nm", map.Key, writter);
            // An empty map writes its type as the last field with no comma and omits "arr"
            // entirely.
            if (map.Count > 0)
            {
                formaterEngine.WriteStringKeyStringValueWithComa("ty", map_type, writter);
                formaterEngine.WriteString("arr", writter);
                writter.Write(':');

                writter.Write('[');
                for (int i = 0; i < map.Count; i++)
                {
                    HsbMapEntry entry = map.GetMapEntry(i);

                    // Formatters come from the engine's table and are reused across entries, so
                    // the map, OutMapEntry and ParentJSONObject must be set before each EntryOut
                    // call reads them.
                    JSONTypeFormatter formatter = formaterEngine.MapTypeFormatters[entry.GetMapPrimitiveType] as JSONTypeFormatter;
                    if (formatter.IsMap())
                    {
                        formatter.SetMap(entry.GetMap());
                    }
                    formatter.OutMapEntry = entry;
                    formatter.ParentJSONObject = map;
                    formatter.EntryOut();

                    if (i < map.Count - 1)
                    {
                        writter.Write(',');
                    }
                }
                writter.Write(']');
            }
            else
            {
                formaterEngine.WriteStringKeyStringValue("ty", map_type, writter);
            }
            writter.Write('}');
        }
    }
}
