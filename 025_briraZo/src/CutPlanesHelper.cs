/*
 * Stores a body's cut planes as a "cutPlane[]" child map holding one "cutPlane" map per plane, and
 * rebuilds the planes from that layout.
 */
using lordaLio.Collections;
using lordaLio.Geometry;
using lordaLio.Geometry.Body;

namespace briraZo
{
    internal static class CutPlanesHelper
    {
		#region internal (complicated) methods
		/// <summary>
		/// Nothing is written, not even the container map, when there are no planes. Each normal is
		/// stored as the point ptOrg + Normal, marked transformable, and recovered by subtraction;
		/// for example origin (1,0,0) with normal (0,0,1) stores ptNormal (1,0,1).
		/// </summary>
		internal static void AddCutPlanesBodyContent(HsbMap map, CutPlanes cpls)
		{
            if (cpls == null || cpls.Planes == null || cpls.Planes.Count == 0)
            {
                return;
            }
            // cutPlane[]
            HsbMap cutPlanesMap = new HsbMap("cutPlane[]");
            map.Add(cutPlanesMap);
            foreach (Plane pln in cpls.Planes)
            {
                // cutPlane
                HsbMap cutPlaneMap = new HsbMap("cutPlane");
                cutPlanesMap.Add(cutPlaneMap);
                cutPlaneMap.Add("ptOrg", pln.PtOrg, TransformationType.Transformable);
				cutPlaneMap.Add("ptNormal", pln.PtOrg + pln.Normal, TransformationType.Transformable);
			}
		}

		/// <summary>
		/// cpls is cleared first, so a map without cut planes leaves it empty. An entry missing
		/// either point is skipped.
		/// </summary>
		public static void TryGetCutPlanes(HsbMap mapSB, CutPlanes cpls)
		{
            cpls.Planes.Clear();
            HsbMap cutPlanesMap = mapSB.GetMap("cutPlane[]");
            if (cutPlanesMap == null)
            {
                return;
            }
            foreach (HsbMap cutPlaneMap in cutPlanesMap.GetEntries<HsbMap>("cutPlane"))
            {
                Point3d ptOrg = Point3d.Invalid;
                Point3d ptNoml = Point3d.Invalid;
				if (cutPlaneMap.TryGet("ptOrg", out ptOrg) && cutPlaneMap.TryGet("ptNormal", out ptNoml))
				{
                    cpls.Planes.Add(new Plane(ptOrg, ptNoml - ptOrg));
				}
            }
        }
		#endregion
    };
}
