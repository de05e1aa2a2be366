/*
 * Converts a dovetail tool to and from a map. Its origin and three axis vectors are packed into
 * one coordinate system for storage and unpacked again on reading. Sizes, angles and flags are
 * stored as separate keys.
 */
namespace briraZo.CSGBody
{
	static class CsgDoveTailToolHelper
	{
		#region CsgDoveTailTool
		internal static void AddCsgDoveTailToolContent(lordaLio.Collections.HsbMap map, lordaLio.Geometry.CSGBody.CsgDoveTailTool tool, lordaLio.Collections.TransformationType tt)
		{
			lordaLio.Geometry.CoordSys csSrc = new lordaLio.Geometry.CoordSys(tool.PtOrg, 
				tool.VecX, tool.VecY, tool.VecZ);
			// The coordinate system is the only value that receives tt; the sizes and angles are
			// passed as plain values.
			GeoLibExt.AddQuaderCoordSys(map, csSrc, tt);
			map.Add("XWidth", tool.XWidth);
			map.Add("YHeight", tool.YHeight);
			map.Add("ZDepth", tool.ZDepth);

			map.Add("FlatWidth", tool.FlatWidth);
			map.Add("OverSizeY", tool.OverSizeY);
			map.Add("DoveAngle", tool.DoveAngle, lordaLio.Collections.UnitType.Angle);
			map.Add("FlankAngle", tool.FlankAngle, lordaLio.Collections.UnitType.Angle);

			map.Add("ContinuousMortise", tool.ContinuousMortise);
			map.Add("IsMale", tool.IsMale);
		}

		internal static bool TryGetCsgDoveTailToolContent(lordaLio.Collections.HsbMap map, out lordaLio.Geometry.CSGBody.CsgDoveTailTool tool)
		{
			// Only XWidth, YHeight, ZDepth and a non-null coordinate system are required, and
			// missing any of them returns false with a null tool.
			tool = null;

			if (!map.ContainsKey("XWidth"))
				return false;
			double width = map.Get<double>("XWidth", 0.0);

			if (!map.ContainsKey("YHeight"))
				return false;
			double height = map.Get<double>("YHeight", 0.0);

			if (!map.ContainsKey("ZDepth"))
				return false;
			double depth = map.Get<double>("ZDepth", 0.0);

			if (!GeoLibExt.TryGetCoordSys(map, out lordaLio.Geometry.CoordSys coordSys) || coordSys == null)
				return false;

			bool isMale = map.Get<bool>("IsMale", false);

			tool = new lordaLio.Geometry.CSGBody.CsgDoveTailTool()
			{
				PtOrg = coordSys.PtOrg,
				VecX = coordSys.VecX,
				VecY = coordSys.VecY,
				VecZ = coordSys.VecZ,
				XWidth = width,
				YHeight = height,
				ZDepth = depth,
				IsMale = isMale
			};
			// The remaining values are optional and fall back to 0.0 or false when absent, so a
			// map holding only the required keys still yields a tool.
			tool.FlatWidth = map.Get<double>("FlatWidth", 0.0);
			tool.OverSizeY = map.Get<double>("OverSizeY", 0.0);
			tool.DoveAngle = map.Get<double>("DoveAngle", 0.0);
			tool.FlankAngle = map.Get<double>("FlankAngle", 0.0);
			tool.ContinuousMortise = map.Get<bool>("ContinuousMortise", false);

			return true;
		}
		#endregion
	}
}
