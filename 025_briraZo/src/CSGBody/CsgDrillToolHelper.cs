/*
 * Converts a drill tool to and from a map by storing its cylinder as a capsule. Reading fails with
 * a null tool unless a non-null capsule is read back.
 */
namespace briraZo.CSGBody
{
	static class CsgDrillToolHelper
	{
		#region CsgDrillTool
		internal static void AddCsgDrillToolContent(lordaLio.Collections.HsbMap map, lordaLio.Geometry.CSGBody.CsgDrillTool tool, lordaLio.Collections.TransformationType tt)
		{
			GeoLibExt.AddCapsule(map, tool.Cylinder, tt);
		}

		internal static bool TryGetCsgDrillToolContent(lordaLio.Collections.HsbMap map, out lordaLio.Geometry.CSGBody.CsgDrillTool tool)
		{
			if (!GeoLibExt.TryGetCapsule(map, out lordaLio.Geometry.Capsule cps) || cps == null)
			{
				tool = null;
				return false;
			}

			tool = new lordaLio.Geometry.CSGBody.CsgDrillTool(cps);
			return true;
		}
		#endregion
	}
}
