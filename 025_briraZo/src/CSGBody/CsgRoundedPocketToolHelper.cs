/*
 * Stores a rounded pocket tool as a box, which is its coordinate system plus three dimensions,
 * together with a radius and a male flag. The read mirrors the quader layout. The three dimensions
 * and the coordinate system are required, and any missing one makes the read fail with a null
 * tool.
 */
using
	lordaLio.Geometry;
using lordaLio.Collections;
using lordaLio.Geometry.CSGBody;

namespace briraZo.CSGBody
{
	static class CsgRoundedPocketToolHelper
	{
		internal static void AddCsgRoundedPocketToolContent(HsbMap map, CsgRoundedPocketTool tool, TransformationType tt)
		{
			map.AddQuaderCoordSys(tool.Quader.CoordSys, tt);
			map.Add("dX", tool.Quader.Length, UnitType.Length);
			map.Add("dY", tool.Quader.Width, UnitType.Length);
			map.Add("dZ", tool.Quader.Height, UnitType.Length);
            // Unlike the box keys, radius and isMale are optional when reading.
            map.Add("radius", tool.Radius, UnitType.Length);
            map.Add("isMale", tool.IsMale);
        }

        internal static bool TryGetCsgRoundedPocketToolContent(HsbMap map, out CsgRoundedPocketTool tool)
        {
            tool = null;
            if (!map.ContainsKey("dX"))
                return false;
            double dX = map.Get<double>("dX");

            if (!map.ContainsKey("dY"))
                return false;
            double dY = map.Get<double>("dY");

            if (!map.ContainsKey("dZ"))
                return false;
            double dZ = map.Get<double>("dZ");

            CoordSys coordSys;
            // The coordinate system is checked only after all three dimensions are present.
            if (!map.TryGetCoordSys(out coordSys) || coordSys == null)
                return false;
            
            // A map without these entries still reads, giving radius 0 and isMale false.
            double radius = map.Get<double>("radius", 0);
            bool isMale = map.Get<bool>("isMale", false);

            tool = new CsgRoundedPocketTool(new Quader(coordSys, dX, dY, dZ), radius, isMale);
			return true;
        }
    }
}
