/*
 * Writes an extruded polygon body into an HsbMap and reads it back: coordinate system, outline
 * points, thickness and optional cut planes. The outline is 2D but is stored through a 3D point
 * collection, so the two private converters translate between the forms.
 */
using lordaLio.Collections;
using lordaLio.Geometry;
using lordaLio.Geometry.Body;

namespace briraZo
{
    internal static class ExtrudedPolygonBodyHelper
    {
		#region local (private) methods
		/// <summary>
		/// Lifts each point to Z = 0; for example (3,4) becomes (3,4,0).
		/// </summary>
		private static Point3dCollection asPoint3dCollection(Point2dCollection pnts)
		{
            Point3dCollection coll = new Point3dCollection(pnts.Count);
            foreach (Point2d pnt2 in pnts)
            {
                coll.Add(new Point3d(pnt2.X, pnt2.Y, 0.0));
            }
            return coll;
		}

		/// <summary>
		/// Drops Z, so any Z value read from the map is lost; (3,4,0) becomes (3,4).
		/// </summary>
		private static Point2dCollection asPoint2dCollection(Point3dCollection pnts)
		{
            Point2dCollection coll = new Point2dCollection(pnts.Count);
            foreach (Point3d pnt in pnts)
            {
                coll.Add(new Point2d(pnt.X, pnt.Y));
            }
            return coll;
		}
		#endregion

		#region internal (complicated) methods
		internal static void AddExtrudedPolygonBodyContent(HsbMap map, ExtrudedPolygonBody body, TransformationType tt)
		{
			// Passing bWithUnits false adds dOneUnit = 1.0, which TryGetCoordSys divides the axes
			// by, leaving them as stored.
			map.AddQuaderCoordSys(body.CoordSys, tt, false);
			map.SetAddPoint3dCollection("Points2d", asPoint3dCollection(body.Points2d));
			map.Add("Thickness", body.Thickness);
            CutPlanesHelper.AddCutPlanesBodyContent(map, body.CutPlanes);
		}

		internal static bool TryGetExtrudedPolygonBodyContent(HsbMap mapSB, out ExtrudedPolygonBody body)
		{
			// A missing thickness reads as 0.0 rather than failing; only the coordinate system and
			// the point collection are required, and cut planes are optional.
			double thickness = mapSB.Get<double>("Thickness", 0.0);
			CoordSys coordSys;
			if (!mapSB.TryGetCoordSys(out coordSys) || coordSys == null)
			{
				body = null;
				return false;
			}
            Point3dCollection pnts3 = mapSB.GetPoint3dCollection("Points2d");
            if (pnts3 == null)
            {
                body = null;
                return false;
            }
            body = new ExtrudedPolygonBody(coordSys, asPoint2dCollection(pnts3), thickness);
            CutPlanesHelper.TryGetCutPlanes(mapSB, body.CutPlanes);
            return true;
		}
        #endregion
    };
}
