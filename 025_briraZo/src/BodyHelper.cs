/*
 * Converts between the generic IBody interface and the three concrete body kinds stored in HsbMap
 * trees. Writing picks the per-kind Add method by the body's runtime type. Reading either checks a
 * map's own key (GetBodyFromMe) or searches a parent for a child map of each kind in turn
 * (GetBody). Key comparisons are ordinal and ignore case, and the parsing itself is handed to the
 * per-kind helper classes, whose Try methods decide success.
 */
using lordaLio.Collections;
using lordaLio.Geometry;
using lordaLio.Geometry.Body;
using System;

namespace briraZo
{
    internal static class BodyHelper
	{
		#region internal (complicated) methods
		/// <summary>
		/// True only when the map's key equals one of the three body keys from GeoLibBodyExt,
		/// ignoring case; for example "quaderbody" matches QuaderBodyMapKey.
		/// </summary>
		internal static bool KeyIdentifiesBody(HsbMap map)
		{
			if (string.Compare(map.Key, GeoLibBodyExt.SimpleBodyMapKey, StringComparison.OrdinalIgnoreCase) == 0
				|| string.Compare(map.Key, GeoLibBodyExt.QuaderBodyMapKey, StringComparison.OrdinalIgnoreCase) == 0
				|| string.Compare(map.Key, GeoLibBodyExt.ExtrudedPolygonBodyMapKey, StringComparison.OrdinalIgnoreCase) == 0)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// The writer is chosen by the body's runtime type; an IBody of none of the three kinds
		/// leaves the map unchanged.
		/// </summary>
		internal static void AddToMap(HsbMap map, string strName, IBody body, TransformationType tt)
		{
			if (body is SimpleBody)
			{
				map.AddSimpleBody(strName, body as SimpleBody, tt);
			}
			else if (body is QuaderBody)
			{
				map.AddQuaderBody(strName, body as QuaderBody, tt);
			}
			else if (body is ExtrudedPolygonBody)
			{
				map.AddExtrudedPolygonBody(strName, body as ExtrudedPolygonBody, tt);
			}
		}

		/// <summary>
		/// A null or empty name means a lookup by key alone; otherwise the child map is chosen by
		/// both key and name.
		/// </summary>
		internal static HsbMap GetNamedMapOrDefault(HsbMap map, string strKey, string strName)
		{
			if (string.IsNullOrEmpty(strName))
			{
				return map.Get<HsbMap>(strKey);
			}
			return map.GetNamedMap(strKey, strName);
		}
		#endregion

		#region public methods
		/// <summary>
		/// Reads the body that map itself represents, using its own key to pick the parser. iBody
		/// stays null and the result is false when the key is none of the three or the parser
		/// fails.
		/// </summary>
		internal static bool GetBodyFromMe(HsbMap map, out IBody iBody)
		{
            iBody = null;
            if (string.Compare(map.Key, GeoLibBodyExt.SimpleBodyMapKey, StringComparison.OrdinalIgnoreCase) == 0)
            {
                SimpleBody simpleBody;
                bool b = SimpleBodyHelper.TryGetSimpleBodyContent(map, out simpleBody);
                if (b)
                {
                    iBody = simpleBody;
                }
                return b;
            }
            if (string.Compare(map.Key, GeoLibBodyExt.QuaderBodyMapKey, StringComparison.OrdinalIgnoreCase) == 0)
            {
                QuaderBody quaderBody;
                bool b = QuaderBodyHelper.TryGetQuaderBodyContent(map, out quaderBody);
                if (b)
                {
                    iBody = quaderBody;
                }
                return b;
            }
            if (string.Compare(map.Key, GeoLibBodyExt.ExtrudedPolygonBodyMapKey, StringComparison.OrdinalIgnoreCase) == 0)
            {
                ExtrudedPolygonBody epBody;
                bool b = ExtrudedPolygonBodyHelper.TryGetExtrudedPolygonBodyContent(map, out epBody);
                if (b)
                {
                    iBody = epBody;
                }
                return b;
            }
            return false;
		}

		/// <summary>
		/// Searches the children of map in a fixed order: simple, quader, extruded polygon. The
		/// first kind whose sub-map exists decides the result, so a simple-body map that fails to
		/// parse returns false without trying the other kinds.
		/// </summary>
		internal static bool GetBody(HsbMap map, string strName, out IBody iBody)
		{
            iBody = null;
            HsbMap subMap = GetNamedMapOrDefault(map, GeoLibBodyExt.SimpleBodyMapKey, strName);
            if (subMap != null)
            {
                SimpleBody simpleBody;
                bool b = SimpleBodyHelper.TryGetSimpleBodyContent(subMap, out simpleBody);
                if (b)
                {
                    iBody = simpleBody;
                }
                return b;
            }
            subMap = GetNamedMapOrDefault(map, GeoLibBodyExt.QuaderBodyMapKey, strName);
            if (subMap != null)
            {
                QuaderBody quaderBody;
                bool b = QuaderBodyHelper.TryGetQuaderBodyContent(subMap, out quaderBody);
                if (b)
                {
                    iBody = quaderBody;
                }
                return b;
            }
            subMap = GetNamedMapOrDefault(map, GeoLibBodyExt.ExtrudedPolygonBodyMapKey, strName);
            if (subMap != null)
            {
                ExtrudedPolygonBody epBody;
                bool b = ExtrudedPolygonBodyHelper.TryGetExtrudedPolygonBodyContent(subMap, out epBody);
                if (b)
                {
                    iBody = epBody;
                }
                return b;
            }
            return false;
        }
		#endregion
	};
}
