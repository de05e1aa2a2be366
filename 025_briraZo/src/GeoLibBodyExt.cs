/*
 * Public extension methods on HsbMap that store and load bodies. Each body is written as its own
 * child map whose key names the kind (the three constants below) and which carries the given name.
 * Reads find that child by key and name and hand it to the kind's helper. The generic IBody
 * methods go through BodyHelper, while the typed methods call the helpers directly.
 */
using lordaLio.Collections;
using lordaLio.Geometry;
using lordaLio.Geometry.Body;

namespace briraZo
{
	public static class GeoLibBodyExt
	{
		/// <summary>
		/// BodyHelper matches these same keys, ignoring case, to recognise body maps.
		/// </summary>
		public const string SimpleBodyMapKey = "SimpleBody";
		public const string QuaderBodyMapKey = "QuaderBody";
		public const string ExtrudedPolygonBodyMapKey = "ExtrudedPolygonBody";

		#region simple body & quader body & extruded polygon body
		/// <summary>
		/// An IBody of a kind other than the three leaves mapParent unchanged.
		/// </summary>
		public static void AddBody(this HsbMap mapParent, string strName, IBody body, TransformationType tt = default(TransformationType))
		{
			BodyHelper.AddToMap(mapParent, strName, body, tt);
		}

		/// <summary>
		/// The empty name selects the key-only lookup in GetNamedMapOrDefault.
		/// </summary>
		public static IBody GetBody(this HsbMap mapParent)
		{
			return GetBody(mapParent, "");
		}

		/// <summary>
		/// Returns null when no body child is found or it fails to parse; the success flag from
		/// BodyHelper is discarded.
		/// </summary>
		public static IBody GetBody(this HsbMap mapParent, string strName)
		{
			IBody iBody;
			BodyHelper.GetBody(mapParent, strName, out iBody);
			return iBody;
		}

		public static bool MyKeyIdentifiesBody(this HsbMap map)
		{
			return BodyHelper.KeyIdentifiesBody(map);
		}

		/// <summary>
		/// Unlike GetBody, this parses mapThis itself rather than one of its children.
		/// </summary>
		public static IBody GetBodyFromMe(this HsbMap mapThis)
		{
			IBody iBody;
			BodyHelper.GetBodyFromMe(mapThis, out iBody);
			return iBody;
		}
        #endregion

        #region simple body
		/// <summary>
		/// The content is filled in, then the name is set, and only then is the child added to map.
		/// </summary>
		public static void AddSimpleBody(this HsbMap map, string strName, SimpleBody simpleBody, TransformationType tt = default(TransformationType))
		{
			HsbMap mapSBody = new HsbMap(SimpleBodyMapKey);
			SimpleBodyHelper.AddSimpleBodyContent(mapSBody, simpleBody, tt);
			mapSBody.SetMapName(strName);
			map.Add(mapSBody);
		}

		public static SimpleBody GetSimpleBody(this HsbMap map)
		{
			return GetSimpleBody(map, "");
		}

		/// <summary>
		/// Null when no matching child exists; otherwise whatever SimpleBodyHelper puts in its out
		/// value.
		/// </summary>
		public static SimpleBody GetSimpleBody(this HsbMap map, string strName)
		{
			HsbMap sbMap = BodyHelper.GetNamedMapOrDefault(map, SimpleBodyMapKey, strName);
			if (sbMap == null)
			{
				return null;
			}
			SimpleBody simpleBody;
			SimpleBodyHelper.TryGetSimpleBodyContent(sbMap, out simpleBody);
			return simpleBody;
		}
        #endregion

        #region quader body
		public static void AddQuaderBody(this HsbMap map, string strName, QuaderBody quaderBody, TransformationType tt)
		{
			HsbMap quaderMap = new HsbMap(QuaderBodyMapKey);
			QuaderBodyHelper.AddQuaderBodyContent(quaderMap, quaderBody, tt);
			quaderMap.SetMapName(strName);
			map.Add(quaderMap);
		}

		public static QuaderBody GetQuaderBody(this HsbMap map)
		{
			return GetQuaderBody(map, "");
		}

		/// <summary>
		/// Null when no child exists or its coordinate system is missing, since
		/// TryGetQuaderBodyContent sets body to null on failure.
		/// </summary>
		public static QuaderBody GetQuaderBody(this HsbMap map, string strName)
		{
			HsbMap sbMap = BodyHelper.GetNamedMapOrDefault(map, QuaderBodyMapKey, strName);
			if (sbMap == null)
			{
				return null;
			}
			QuaderBody quaderBody;
			QuaderBodyHelper.TryGetQuaderBodyContent(sbMap, out quaderBody);
			return quaderBody;
		}
        #endregion

        #region extruded polygon body
		public static void AddExtrudedPolygonBody(this HsbMap map, string strName, ExtrudedPolygonBody epBody, TransformationType tt)
		{
			HsbMap epMap = new HsbMap(ExtrudedPolygonBodyMapKey);
			ExtrudedPolygonBodyHelper.AddExtrudedPolygonBodyContent(epMap, epBody, tt);
			epMap.SetMapName(strName);
			map.Add(epMap);
		}

		public static ExtrudedPolygonBody GetExtrudedPolygonBody(this HsbMap map)
		{
			return GetExtrudedPolygonBody(map, "");
		}

		/// <summary>
		/// Null when the child, its coordinate system or its points are missing.
		/// </summary>
		public static ExtrudedPolygonBody GetExtrudedPolygonBody(this HsbMap map, string strName)
		{
			HsbMap epMap = BodyHelper.GetNamedMapOrDefault(map, ExtrudedPolygonBodyMapKey, strName);
			if (epMap == null)
			{
				return null;
			}
			ExtrudedPolygonBody body;
			ExtrudedPolygonBodyHelper.TryGetExtrudedPolygonBodyContent(epMap, out body);
			return body;
		}
        #endregion
	};
}
