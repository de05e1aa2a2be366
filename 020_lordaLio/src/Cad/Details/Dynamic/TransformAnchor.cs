/*
 * An anchor whose plane is another anchor's plane moved by a coordinate system. GetPlane clones
 * the inner plane so the source anchor's plane is left untouched, maps it with the
 * align-plane-to-world transform, applies Transform, and maps it back with the
 * align-world-to-plane transform. ToMap writes the coordinate system and the nested anchor map,
 * which the map constructor reads back.
 */
namespace lordaLio.Cad.Details.Dynamic
{
    using lordaLio.BraneFen;
    using lordaLio.Collections;
    using lordaLio.Geometry;
    using System;

    [Obsolete("The detail API have been moved to hsbDetails.dll")]
    public class TransformAnchor : Anchor
    {
        public TransformAnchor(CoordSys coordsys)
        {
            this.Transform = coordsys;
        }

        /// <summary>
        /// Either part stays null when its key is missing from the map, while GetPlane and ToMap
        /// both dereference Anchor and ToMap also dereferences Transform.
        /// </summary>
        internal TransformAnchor(HsbMap map, DynamicDetail detail)
        {
            CoordSys transform;

            if (GarviNix.TryGetCoordSys(map, out transform))
            {
                this.Transform = transform;
            }

            if (map.ContainsKey("Anchor"))
            {
                this.Anchor = detail.GetAnchor(map);
            }
        }

        public Anchor Anchor { get; set; }

        public CoordSys Transform { get; set; }

        public override Plane GetPlane(DetailContext context)
        {
            Plane plane = this.Anchor.GetPlane(context).Clone() as Plane;
            CoordSys worldToPlane = CoordSys.NewAlignWorldToPlane(plane);
            CoordSys planeToWorld = CoordSys.NewAlignPlaneToWorld(plane);

            plane.TransformBy(planeToWorld);
            plane.TransformBy(this.Transform);
            plane.TransformBy(worldToPlane);

            return plane;
        }

        internal override HsbMap ToMap()
        {
            HsbMap transformMap = new HsbMap("TransformAnchor", MapType.Object);
            transformMap.Add("PtOrg", this.Transform.PtOrg);
            transformMap.Add("vecX", this.Transform.VecX);
            transformMap.Add("vecY", this.Transform.VecY);
            transformMap.Add("vecZ", this.Transform.VecZ);
            transformMap.Add("Anchor", this.Anchor.ToMap());
            return transformMap;
        }
    }
}
