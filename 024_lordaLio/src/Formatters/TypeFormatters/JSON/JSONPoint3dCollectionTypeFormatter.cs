/*
 * Reads and writes point list entries, tagged "coord2" for 2D and "coord3" for 3D. EntryIn picks
 * the parser from the "ty" field and turns each nested map in the current JSON object into a point
 * with an optional bulge. It then adds the points, bulges and space type under the "nm" name.
 * EntryOut writes the same tag and hands the list to WritePointBulgeList.
 */
using lordaLio.Collections;
using lordaLio.Collections.MapPrimitives;
using lordaLio.Formatters.FormatterEngine;
using lordaLio.Geometry;
using System.Text;

namespace lordaLio.Formatters.TypeFormatters.JSON
{
    internal class JSONPoint3dCollectionTypeFormatter : JSONTypeFormatter
    {
        public JSONPoint3dCollectionTypeFormatter(HsbMap map, JSONMapFormat formatterEngine)
            : base(map, formatterEngine) { }

        public override bool EntryIn()
        {
            var name = ParentJSONObject.GetString("nm");
            var sc_key = ParentJSONObject.GetString("ty");
            var key_map = ParentJSONObject;
            var is2d = AreJSONKeywordsEqual(sc_key, "coord2");
            var space_type = GetSpaceType(is2d);
            var point_collection = new Point3dCollection();
            var bulge_collection = new DoubleCollection();
            // Only nested maps are treated as points, so the "nm" and "ty" string fields are
            // skipped.
            foreach (var point_value in key_map)
            {
                if (point_value.GetMapPrimitiveType == ValidTypes.HsbMap)
                {
                    var point_map = point_value.GetMap();
                    AddPointToCollection(point_collection, bulge_collection, is2d, point_map);
                }
            }
            GetMap().Add(name, point_collection, bulge_collection, space_type);
            return true;
        }

        /// <summary>
        /// A bulge is stored only when the point map supplies one, so the bulge collection can be
        /// shorter than the point list. For example, three points where only the second has a bulge
        /// give one bulge, and its position among the points is not recorded here.
        /// </summary>
        protected void AddPointToCollection(Point3dCollection points, DoubleCollection bulgeCollection, bool is2d, HsbMap point_map)
        {
            double? bulge_value;
            if (is2d)
            {
                points.Add(JSONShared.GetPointBulge2d(point_map, out bulge_value));
                if (bulge_value.HasValue)
                {
                    bulgeCollection.Add(bulge_value.Value);
                }
            }
            else
            {
                points.Add(JSONShared.GetPointBulge(point_map, out bulge_value));
                if (bulge_value.HasValue)
                {
                    bulgeCollection.Add(bulge_value.Value);
                }
            }
        }

        protected SpaceType GetSpaceType(bool is2d)
        {
            return is2d ? SpaceType.Point2d : SpaceType.Point3d;
        }

        protected internal override bool IsMyCode(string key)
        {
            return AreJSONKeywordsEqual(key, "coord2") ||
                AreJSONKeywordsEqual(key, "coord3");
        }

        public override void EntryOut()
        {
            var formaterEngine = Parent;
            var writter = Parent.ListEntry;
            var mapEntry = OutMapEntry;

            var point3d = (mapEntry as HsbPoint3dCollectionMapEntry);
            // The space type decides both the tag and whether WritePointBulgeList writes the
            // points as 2D.
            var is2d = point3d.SpaceType == SpaceType.Point2d;
            var key = is2d ? "coord2" : "coord3";
            var points = point3d.GetPoint3dCollection();
            var bulges = point3d.Bulges;

            writter.Write('{');
            formaterEngine.WriteStringKeyStringValueWithComa("nm", mapEntry.Key, writter);
            formaterEngine.WriteStringKeyStringValueWithComa("ty", key, writter);
            formaterEngine.WritePointBulgeList(points, bulges, writter, is2d);
            writter.Write('}');
        }
    }
}
