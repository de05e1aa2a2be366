/*
 * Stores a planar cut tool as just its plane and rebuilds the tool from that plane. Reading fails,
 * with a null tool, when no plane is found or the plane read is null.
 */
using
	lordaLio.Geometry;
using lordaLio.Collections;
using lordaLio.Geometry.CSGBody;

namespace briraZo.CSGBody
{
	static class CsgPlanarCutToolHelper
	{
		internal static void AddCsgPlanarCutToolContent(HsbMap map, CsgPlanarCutTool tool, TransformationType tt)
		{
			map.AddPlane(tool.Plane, tt);
		}

		internal static bool TryGetCsgPlanarCutToolContent(HsbMap map, out CsgPlanarCutTool tool)
		{
			Plane plane;
			if (!map.TryGetPlane(out plane) || plane==null)
			{
				tool = null;
				return false;
			}
			tool = new CsgPlanarCutTool(plane);
			return true;
		}
	}
}
