/*
 * Converts a CSG cylinder to and from a map as its axis end points Pt1 and Pt2 plus dRadius,
 * rebuilding the capsule from a line segment between the two points.
 */
namespace briraZo.CSGBody
{
	static class CsgCylinderHelper
	{
		#region CsgCylinder
		internal static void AddCsgCylinderContent(lordaLio.Collections.HsbMap map, lordaLio.Geometry.CSGBody.CsgCylinder body, lordaLio.Collections.TransformationType tt)
		{
			map.SetAddPoint3d("Pt1", body.Capsule.SegAxis.PtStart, tt);
			map.SetAddPoint3d("Pt2", body.Capsule.SegAxis.PtEnd, tt);
			map.Add("dRadius", body.Capsule.Radius);
		}

		internal static bool TryGetCsgCylinderContent(lordaLio.Collections.HsbMap mapSB, out lordaLio.Geometry.CSGBody.CsgCylinder body)
		{
			// The body stays null until all three keys are found, so any missing key returns false
			// with no body.
			body = null;

			if (!mapSB.ContainsKey("Pt1"))
				return false;
			lordaLio.Geometry.Point3d pt1 = mapSB.GetPoint3d("Pt1");

			if (!mapSB.ContainsKey("Pt2"))
				return false;
			lordaLio.Geometry.Point3d pt2 = mapSB.GetPoint3d("Pt2");

			if (!mapSB.ContainsKey("dRadius"))
				return false;
			double dRadius = mapSB.Get<double>("dRadius", 0.0);

			body = new lordaLio.Geometry.CSGBody.CsgCylinder(new lordaLio.Geometry.Capsule(new lordaLio.Geometry.LineSeg(pt1, pt2), dRadius));

			return true;
		}
		#endregion

	}

}
