/*
 * Describes a cone as a Capsule, meaning an axis segment plus a radius, for use as a CSG tool.
 * Transforms and clones act on the capsule. VolumeAsSimpleBody turns it into a faceted SimpleBody.
 * ApplyTool returns the incoming body unchanged.
 */
using lordaLio.Geometry.Extensions;
using System;

namespace lordaLio.Geometry.CSGBody
{
    /// <summary>
    /// Creates a cone
    /// </summary>
    public class CsgConeTool : ICsgTool
    {
        public Capsule Cone { get; private set; }

        public CsgConeTool()
        {
            Cone = new Capsule();
        }
        public CsgConeTool(LineSeg seg, double dRadius)
        {
            Cone = new Capsule(seg, dRadius);
        }

        public CsgConeTool(Point3d ptCenter, Vector3d vecDirectionToApex, double radius, double openingAngle)
        {
            // A negative angle is shifted by a full turn, so -π/2 becomes 3π/2 and is caught by
            // the second check below.
            double dAngle = openingAngle < 0 ? openingAngle + Math.PI * 2.0 : openingAngle;

            // At 90° or 270° the axis length would be unbounded, so the axis gets Point3d.Invalid
            // as its far end.
            if (Tolerance.AreValuesEqual(dAngle, Math.PI / 2.0, Tolerance.ComparisonType.Double) ||
                Tolerance.AreValuesEqual(dAngle, Math.PI * 1.5, Tolerance.ComparisonType.Double))
            {
                // this would create an infinite tool length expanded in plane of opening angle
                Cone = new Capsule(new LineSeg(ptCenter, Point3d.Invalid), radius);
                return;
            }
            // The unshifted angle is used here; tangent repeats every π, so the 2π shift would
            // give the same value.
            var dTan = Math.Tan(openingAngle);
            // A zero tangent (angle 0 or π) would make the division below unbounded, so the same
            // invalid-ended axis is used.
            if (Tolerance.AreValuesEqual(dTan, 0.0, Tolerance.ComparisonType.Double))
            {
                Cone = new Capsule(new LineSeg(ptCenter, Point3d.Invalid), radius);
                return;
            }

            // Example: radius 10 at π/4 gives tan 1 and length 10, so the axis ends 10 times
            // vecDirectionToApex from the center. A negative tangent reverses the axis.
            var dLength = radius / Math.Tan(openingAngle);
            Cone = new Capsule(new LineSeg(ptCenter, ptCenter + dLength * vecDirectionToApex), radius);
        }
        public CsgConeTool(Capsule cyl)
        {
            Cone = cyl;
        }

        #region interface implementations
        public void TransformBy(Vector3d vecTranslate)
        {
            Cone.TransformBy(vecTranslate);
        }

        public void TransformBy(CoordSys csTrans)
        {
            Cone.TransformBy(csTrans);
        }

        public object Clone()
        {
            return new CsgConeTool() { Cone = Cone.Clone() as Capsule };
        }

        /// <summary>
        /// returns the volume as a faceted body
        /// </summary>
        /// <returns></returns>
        public SimpleBody VolumeAsSimpleBody(int numberOfCircleSegments = 32)
        {
            return new SimpleBody(Cone.SegAxis, Cone.Radius, numberOfCircleSegments, true);
        }
        public bool IsInvalid()
        {
            return Cone.IsInvalid();
        }

        /// <summary>
        /// applies the tool to the supplied body
        /// </summary>
        /// <param name="bdOriginal"></param>
        /// <returns></returns>
        public IABody ApplyTool(IABody bdOriginal)
        {
            // The body passes through unchanged.
            return bdOriginal;
        }
        #endregion
    }
}
