/*
 * Converts an extruded polygon, a 2D outline in a coordinate system with a Z scale, to and from a
 * map. The outline is stored as a 3D point collection, so it is lifted to Z = 0 on writing and
 * flattened back on reading.
 */
namespace briraZo.CSGBody
{
	static class CsgExtrudedPolygonHelper
	{
		#region CsgExtrudedPolygon

		// Hilfsroutinen zum konvertieren der Punktlisten
		static lordaLio.Geometry.Point3dCollection asPoint3dCollection(lordaLio.Geometry.Point2dCollection pnts)
		{
			lordaLio.Geometry.Point3dCollection coll = new lordaLio.Geometry.Point3dCollection(pnts.Count);
			foreach (lordaLio.Geometry.Point2d pt in pnts)
			{
				// For example, the point (2, 5) is stored as (2, 5, 0).
				coll.Add(new lordaLio.Geometry.Point3d(pt.X, pt.Y, 0));
			}
			return coll;
		}
		static lordaLio.Geometry.Point2dCollection asPoint2dCollection(lordaLio.Geometry.Point3dCollection pnts)
		{
			lordaLio.Geometry.Point2dCollection coll = new lordaLio.Geometry.Point2dCollection(pnts.Count);
			foreach (lordaLio.Geometry.Point3d pt in pnts)
			{
				// Z is dropped here, so any Z value in the stored points is lost.
				coll.Add(new lordaLio.Geometry.Point2d(pt.X, pt.Y));
			}
			return coll;
		}

		internal static void AddCsgExtrudedPolygonContent(lordaLio.Collections.HsbMap map, lordaLio.Geometry.CSGBody.CsgExtrudedPolygon part, lordaLio.Collections.TransformationType tt)
		{
			GeoLibExt.AddQuaderCoordSys(map, part.CoordSys, tt);
			map.SetAddPoint3dCollection("Points2d", asPoint3dCollection(part.Points2d));
			map.Add("ScaleZ", part.ScaleZ);
		}
		internal static bool TryGetCsgExtrudedPolygonContent(lordaLio.Collections.HsbMap mapSB, out lordaLio.Geometry.CSGBody.CsgExtrudedPolygon body)
		{
			body = null;

			// ScaleZ is optional and defaults to 0.0, while the coordinate system and the point
			// list are both required.
			double scaleZ = mapSB.Get<double>("ScaleZ", 0.0);

			if (!GeoLibExt.TryGetCoordSys(mapSB, out lordaLio.Geometry.CoordSys coordSys) || coordSys == null)
				return false;

			var ptList = mapSB.GetPoint3dCollection("Points2d");

			if (ptList == null)
				return false;

			body = new lordaLio.Geometry.CSGBody.CsgExtrudedPolygon(coordSys,asPoint2dCollection(ptList), scaleZ);

			return true;
		}
		#endregion
	}
}
