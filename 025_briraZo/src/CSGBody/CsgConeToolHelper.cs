/*
 * Converts a cone tool to and from a map by storing its cone as a capsule. Reading fails with a
 * null tool when no non-null capsule can be read.
 */
namespace briraZo.CSGBody
{
	static class CsgConeToolHelper
	{
		#region CsgConeTool
		internal static void AddCsgConeToolContent(lordaLio.Collections.HsbMap map, lordaLio.Geometry.CSGBody.CsgConeTool tool, lordaLio.Collections.TransformationType tt)
		{
			GeoLibExt.AddCapsule(map, tool.Cone, tt);
		}

		internal static bool TryGetCsgConeToolContent(lordaLio.Collections.HsbMap map, out lordaLio.Geometry.CSGBody.CsgConeTool tool)
		{
			if (!GeoLibExt.TryGetCapsule(map, out lordaLio.Geometry.Capsule cps) || cps == null)
			{
				tool = null;
				return false;
			}

			tool = new lordaLio.Geometry.CSGBody.CsgConeTool(cps);
			return true;
		}
		#endregion

	}

}
