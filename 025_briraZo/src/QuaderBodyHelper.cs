/*
 * Writes a quader body's coordinate system, its length, width and height as dX, dY and dZ, and its
 * cut planes into an HsbMap, and rebuilds the body from these entries.
 */
using lordaLio.Collections;
using lordaLio.Geometry;
using lordaLio.Geometry.Body;

namespace briraZo
{
    internal static class QuaderBodyHelper
    {
		#region internal (complicated) methods
		internal static void AddQuaderBodyContent(HsbMap map, QuaderBody body, TransformationType tt)		
		{
			map.AddQuaderCoordSys(body.Quader.CoordSys, tt, false);
			map.Add("dX", body.Quader.Length);
			map.Add("dY", body.Quader.Width);
			map.Add("dZ", body.Quader.Height);
			CutPlanesHelper.AddCutPlanesBodyContent(map, body.CutPlanes);
		}

		internal static bool TryGetQuaderBodyContent(HsbMap mapSB, out QuaderBody body)
		{
			// Missing sizes read as 0.0; only a coordinate system is required, and cut planes are
			// optional.
			double dx = mapSB.Get<double>("dX", 0.0);
			double dy = mapSB.Get<double>("dY", 0.0);
			double dz = mapSB.Get<double>("dZ", 0.0);
			CoordSys coordSys;
			if (!mapSB.TryGetCoordSys(out coordSys) || coordSys == null)
			{
				body = null;
				return false;
			}
			body = new QuaderBody(new Quader(coordSys, dx, dy, dz));
			CutPlanesHelper.TryGetCutPlanes(mapSB, body.CutPlanes);
			return true;
		}
		#endregion
    };
}
