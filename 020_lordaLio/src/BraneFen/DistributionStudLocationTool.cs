/*
 * Construction tool holding one location point, read from the "Pt" entry and written back under
 * that name. It is stored under the "DistributionStudLocation" key. Both transforms move only the
 * point and leave the base tool data as it is.
 */
#region

using lordaLio.Collections;
using lordaLio.Geometry;

#endregion

namespace lordaLio.BraneFen
{
    public class DistributionStudLocationTool : ConstructionTool
    {
        Point3d location;

        internal DistributionStudLocationTool(HsbMap map, Element element)
            : base(map, element)
        {
            location = map.GetPoint3d("Pt");
        }

        public Point3d Location
        {
            get { return location; }
        }

        public override HsbMap ToMap()
        {
            HsbMap map = base.ToMap().WithKey("DistributionStudLocation");
            map.Add("Pt", location);
            return map;
        }

        public override void TransformBy(CoordSys csTrans)
        {
            location.TransformBy(csTrans);
        }

        public override void TransformBy(Vector3d vecTranslate)
        {
            location.TransformBy(vecTranslate);
        }
    }
}
