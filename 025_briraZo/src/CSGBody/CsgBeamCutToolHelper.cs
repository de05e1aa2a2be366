/*
 * Converts a beam cut tool, a box given by a coordinate system and three extents, to and from a
 * map. Writing stores the coordinate system plus dX, dY and dZ. Reading rebuilds the box only when
 * all three keys and a non-null coordinate system are present.
 */
namespace briraZo.CSGBody
{
	static class CsgBeamCutToolHelper
	{
		#region CsgBeamCutTool
		internal static void AddCsgBeamCutToolContent(lordaLio.Collections.HsbMap map, lordaLio.Geometry.CSGBody.CsgBeamCutTool tool, lordaLio.Collections.TransformationType tt)
		{

			GeoLibExt.AddQuaderCoordSys(map, tool.Quader.CoordSys, tt);
			map.Add("dX", tool.Quader.Length);
			map.Add("dY", tool.Quader.Width);
			map.Add("dZ", tool.Quader.Height);
		}

		internal static bool TryGetCsgBeamCutToolContent(lordaLio.Collections.HsbMap map, out lordaLio.Geometry.CSGBody.CsgBeamCutTool tool)
		{
			// This is set first so that every early false return hands back null.
			tool = null;

			if (!map.ContainsKey("dX"))
				return false;
			double dX = map.Get<double>("dX", 0.0);

			if (!map.ContainsKey("dY"))
				return false;
			double dY = map.Get<double>("dY", 0.0);

			if (!map.ContainsKey("dZ"))
				return false;
			double dZ = map.Get<double>("dZ", 0.0);

			if (!GeoLibExt.TryGetCoordSys(map, out lordaLio.Geometry.CoordSys coordSys) || coordSys == null)
				return false;

			tool = new lordaLio.Geometry.CSGBody.CsgBeamCutTool(new lordaLio.Geometry.Quader(coordSys, dX, dY, dZ));

			return true;
		}
		#endregion
	}
}
