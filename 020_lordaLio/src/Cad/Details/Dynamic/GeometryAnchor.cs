/*
 * An anchor backed by one fixed plane that ignores the detail context; the map constructor reads
 * PtOrg and Normal, the same keys ToMap writes, so the plane round-trips.
 */
namespace lordaLio.Cad.Details.Dynamic
{
    using lordaLio.Collections;
    using lordaLio.Geometry;
    using System;

    [Obsolete("The detail API have been moved to hsbDetails.dll")]
    public class GeometryAnchor : Anchor
    {
        private Plane plane;

        internal GeometryAnchor(HsbMap map)
        {
            Point3d origin = map.GetPoint3d("PtOrg");
            Vector3d normal = map.GetVector3d("Normal");
            this.plane = new Plane(origin, normal);
        }

        public GeometryAnchor(Plane plane)
        {
            this.plane = plane;
        }

        public override Plane GetPlane(DetailContext context)
        {
            // Returns the stored plane object itself; TransformAnchor clones it before
            // transforming it.
            return this.plane;
        }

        internal override HsbMap ToMap()
        {
            HsbMap anchor = new HsbMap("GeometryAnchor", MapType.Object);
            anchor.Add("PtOrg", this.plane.PtOrg);
            anchor.Add("Normal", this.plane.Normal);
            return anchor;
        }
    }
}
