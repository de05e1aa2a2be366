/*
 * Fluent helpers for building dynamic details. Two of them bind a beam's Width or Thickness to a
 * named context parameter, which is resolved later when the beam's Update runs, and OffsetBy wraps
 * an anchor in a TransformAnchor.
 */
namespace lordaLio.Cad.Details.Dynamic
{
    using lordaLio.Geometry;
    using System;

    [Obsolete("The detail API have been moved to hsbDetails.dll")]
    public static class DynamicDetails
    {
        #region Public Methods

        public static DynamicDetailBeam SetWidthTo(this DynamicDetailBeam beam, string contextParameter)
        {
            ParameterBinding binding = new ParameterBinding("Width", contextParameter);
            beam.ParameterBindings.Add(binding);
            return beam;
        }

        public static DynamicDetailBeam SetThicknessTo(this DynamicDetailBeam beam, string contextParameter)
        {
            ParameterBinding binding = new ParameterBinding("Thickness", contextParameter);
            beam.ParameterBindings.Add(binding);
            return beam;
        }

        public static Anchor OffsetBy(this Anchor anchor, double offset)
        {
            // The transform is a pure translation of offset along world Z, which TransformAnchor
            // applies between its align-plane-to-world and align-back steps.
            return new TransformAnchor(new CoordSys(Point3d.WorldOrigin + Vector3d.WorldZ * offset, Vector3d.WorldX, Vector3d.WorldY, Vector3d.WorldZ))
            {
                Anchor = anchor
            };
        }

        #endregion Public Methods
    }
}
