/*
 * Extension methods on HsbMap that write CSG parts into child maps and read them back. Each part
 * becomes a child map keyed by its type constant, optionally tagged with a name through
 * SetMapName. Type-neutral calls such as ToMap and AddCsgPart go through CsgPartFactory, which
 * picks the typed Add method for the part's runtime type. The typed Get methods find the child map
 * by key, and by name if one is given, then hand it to the matching helper to rebuild the part.
 */
using 
	lordaLio.Collections;
using lordaLio.Geometry.CSGBody;
using System.Collections.Generic;

namespace briraZo.CSGBody
{
	public static class CsgPartExt
	{
		/// <summary>
		/// CsgPartFactory also uses these keys to recognise part maps. There they are compared
		/// ordinally and ignoring case.
		/// </summary>
		public const string CsgBodyMapKey = "CsgBody";
		public const string CsgQuaderMapKey = "CsgQuader";
		public const string CsgExtrudedPolygonMapKey = "CsgExtrudedPolygon";
		public const string CsgBrepMapKey = "CsgBrep";
        public const string CsgCylinderMapKey = "CsgCylinder";

        /// <summary>
        /// Builds a map keyed strKey and adds every part to it unnamed. An empty sequence gives an
        /// empty map. A part whose runtime type the factory does not handle adds nothing.
        /// </summary>
        public static HsbMap ToMap(this IEnumerable<ICsgPart> parts, string strKey, TransformationType tt)
		{
			HsbMap map = new HsbMap(strKey);

			foreach (var stb in parts)
				AddCsgPart(map, "", stb, tt);

			return map;
		}

        /// <summary>
        /// The method is lazy through yield, so the children are read only when the result is
        /// enumerated. It returns a part only for children whose own key is a part key and whose
        /// content reads successfully, and it skips the rest.
        /// </summary>
        public static IEnumerable<ICsgPart> CsgPartsFromMap(this HsbMap sourceMap)
		{
            ICsgPart iPart;
            for (int i = 0; i < sourceMap.Count; i++)
            {
                if((iPart=GetCgsPartFromMe(sourceMap.GetMap(i)))!=null)
                    yield return iPart;
            }
		}

        /// <summary>
        /// The factory chooses the typed Add method from the part's runtime type.
        /// </summary>
        public static void AddCsgPart(this HsbMap mapParent, string strName, ICsgPart part, TransformationType tt)
        {
            CsgPartFactory.AddToMap(mapParent, strName, part, tt);
        }

        /// <summary>
        /// An empty name makes the lookup go by key alone, not by key and name.
        /// </summary>
        public static ICsgPart GetCgsPart(this HsbMap mapParent)
        {
            return GetCgsPart(mapParent, "");
        }

        /// <summary>
        /// Part types are tried in the fixed order body, quader, cylinder, extruded polygon, brep.
        /// The factory's success flag is dropped, so callers only see a part or null.
        /// </summary>
        public static ICsgPart GetCgsPart(this HsbMap mapParent, string strName)
        {
            ICsgPart iPart;
            CsgPartFactory.GetCgsPart(mapParent, strName, out iPart);
            return iPart;
        }

        /// <summary>
        /// Only this map's own key is checked; its children are not inspected.
        /// </summary>
        public static bool MyKeyIdentifiesCsgPart(this HsbMap map)
        {
            return CsgPartFactory.KeyIdentifiesCsgPart(map);
        }

        /// <summary>
        /// Unlike GetCgsPart, this reads the given map itself as the part instead of searching its
        /// children.
        /// </summary>
        public static ICsgPart GetCgsPartFromMe(this HsbMap mapThis)
        {
            ICsgPart iPart;
            CsgPartFactory.GetCgsPartFromMe(mapThis, out iPart);
            return iPart;
        }

        // CsgBody 
        public static void AddCsgBody(this HsbMap map, string strName, CsgBody part, TransformationType tt)
		{
			// The child map's key is the type constant, which is what CsgPartFactory matches when
			// reading back.
			HsbMap mapCsgBody = new HsbMap(CsgBodyMapKey);
			CsgBodyHelper.AddCsgBodyContent(mapCsgBody, part, tt);
			mapCsgBody.SetMapName(strName);
			map.Add(mapCsgBody);
		}

		public static CsgBody GetCsgBody(this HsbMap map)
		{
			return GetCsgBody(map, "");
		}

		public static CsgBody GetCsgBody(this HsbMap map, string strName)
		{
			// The result is null when no child map with this key, and this name if one is given,
			// exists.
			HsbMap mapCsgBody = CsgPartFactory.GetNamedMapOrDefault(map, CsgBodyMapKey, strName);
			if (mapCsgBody == null)
				return null;

            CsgBody body;
            // The helper's success flag is ignored, so the result is whatever the helper leaves in
            // body.
            CsgBodyHelper.TryGetCsgBodyContent(mapCsgBody, out body);
            return body;
        }

		// CsgQuader 
		public static void AddCsgQuader(this HsbMap map, string strName, CsgQuader part, TransformationType tt)
		{
			HsbMap mapCsgQuader = new HsbMap(CsgQuaderMapKey);
			CsgQuaderHelper.AddCsgQuaderContent(mapCsgQuader, part, tt);
			mapCsgQuader.SetMapName(strName);
			map.Add(mapCsgQuader);
		}

		public static CsgQuader GetCsgQuader(this HsbMap map)
		{
			return GetCsgQuader(map, "");
		}

		public static CsgQuader GetCsgQuader(this HsbMap map, string strName)
		{
			// The lookup works the same way as for CsgBody.
			HsbMap mapCsgQuader = CsgPartFactory.GetNamedMapOrDefault(map, CsgQuaderMapKey, strName);
			if (mapCsgQuader == null)
				return null;
			CsgQuader body;
			// The quader helper leaves body null when dX, dY, dZ or the coordinate system is
			// missing, so this returns null in that case.
			CsgQuaderHelper.TryGetCsgQuaderContent(mapCsgQuader, out body);
			return body;
		}

		// CsgExtrudedPolygon 
		public static void AddCsgExtrudedPolygon(this HsbMap map, string strName, CsgExtrudedPolygon part, TransformationType tt)
		{
			HsbMap mapCsgExtrudedPolygon = new HsbMap(CsgExtrudedPolygonMapKey);
			CsgExtrudedPolygonHelper.AddCsgExtrudedPolygonContent(mapCsgExtrudedPolygon, part, tt);
			mapCsgExtrudedPolygon.SetMapName(strName);
			map.Add(mapCsgExtrudedPolygon);
		}

		public static CsgExtrudedPolygon GetCsgExtrudedPolygon(this HsbMap map)
		{
			return GetCsgExtrudedPolygon(map, "");
		}

		public static CsgExtrudedPolygon GetCsgExtrudedPolygon(this HsbMap map, string strName)
		{
			// A null result means no matching child map exists.
			HsbMap mapCsgExtrudedPolygon = CsgPartFactory.GetNamedMapOrDefault(map, CsgExtrudedPolygonMapKey, strName);
			if (mapCsgExtrudedPolygon == null)
				return null;
			CsgExtrudedPolygon body;
			CsgExtrudedPolygonHelper.TryGetCsgExtrudedPolygonContent(mapCsgExtrudedPolygon, out body);
			return body;
		}

		// CsgBrep 
		public static void AddCsgBrep(this HsbMap map, string strName, CsgBrep part, TransformationType tt)
		{
			HsbMap mapCsgBrep = new HsbMap(CsgBrepMapKey);
			CsgBrepHelper.AddCsgBrepContent(mapCsgBrep, part, tt);
			mapCsgBrep.SetMapName(strName);
			map.Add(mapCsgBrep);
		}

		public static CsgBrep GetCsgBrep(this HsbMap map)
		{
			return GetCsgBrep(map, "");
		}

		public static CsgBrep GetCsgBrep(this HsbMap map, string strName)
		{
			// A null result means no matching child map exists.
			HsbMap mapCsgBrep = CsgPartFactory.GetNamedMapOrDefault(map, CsgBrepMapKey, strName);
			if (mapCsgBrep == null)
				return null;
			CsgBrep body;
			CsgBrepHelper.TryGetCsgBrepContent(mapCsgBrep, out body);
			return body;
		}

        // CsgCylinder 
        public static void AddCsgCylinder(this HsbMap map, string strName, CsgCylinder part, TransformationType tt)
        {
            HsbMap mapCsgCylinder = new HsbMap(CsgCylinderMapKey);
            CsgCylinderHelper.AddCsgCylinderContent(mapCsgCylinder, part, tt);
            mapCsgCylinder.SetMapName(strName);
            map.Add(mapCsgCylinder);
        }

        public static CsgCylinder GetCsgCylinder(this HsbMap map)
        {
            return GetCsgCylinder(map, "");
        }

        public static CsgCylinder GetCsgCylinder(this HsbMap map, string strName)
        {
            // A null result means no matching child map exists.
            HsbMap mapCsgCylinder = CsgPartFactory.GetNamedMapOrDefault(map, CsgCylinderMapKey, strName);
            if (mapCsgCylinder == null)
                return null;
            CsgCylinder body;
            CsgCylinderHelper.TryGetCsgCylinderContent(mapCsgCylinder, out body);
            return body;
        }
    }
}
