/*
 * Stores a box body as its coordinate system plus its three length-typed dimensions and rebuilds
 * it. All three dimensions and the coordinate system are required. If any is missing, the body is
 * null and the result false.
 */
using
	lordaLio.Geometry;
using lordaLio.Collections;
using lordaLio.Geometry.CSGBody;

namespace briraZo.CSGBody
{
	static class CsgQuaderHelper
	{
		internal static void AddCsgQuaderContent(HsbMap map, CsgQuader body, TransformationType tt)
		{
			map.AddQuaderCoordSys(body.Quader.CoordSys, tt);
			map.Add("dX", body.Quader.Length, UnitType.Length);
			map.Add("dY", body.Quader.Width, UnitType.Length);
			map.Add("dZ", body.Quader.Height, UnitType.Length);
		}

		internal static bool TryGetCsgQuaderContent(HsbMap mapSB, out CsgQuader body)
		{
			body = null;
			// The dimensions are checked one at a time and in order, so a missing dX returns
			// before dY or dZ are read.
			if (!mapSB.ContainsKey("dX"))
				return false;
			double dX = mapSB.Get<double>("dX");

			if (!mapSB.ContainsKey("dY"))
				return false;
			double dY = mapSB.Get<double>("dY");

			if (!mapSB.ContainsKey("dZ"))
				return false;
			double dZ = mapSB.Get<double>("dZ");

			CoordSys coordSys;
			if (!mapSB.TryGetCoordSys(out coordSys) || coordSys == null)
			{
				body = null;
				return false;
			}

			// dX, dY and dZ map back to Length, Width and Height, in the same order they were
			// written.
			body = new CsgQuader(new Quader(coordSys, dX, dY, dZ));

			return true;
		}
	}
}
