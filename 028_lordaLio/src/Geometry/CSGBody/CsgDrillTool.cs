/*
 * A CSG tool for a drill hole held as a Capsule, meaning an axis segment and a radius. Transforms
 * and clones act on the capsule. ApplyTool gives the incoming body and the capsule to the shared
 * provider's drill operation. VolumeAsSimpleBody turns the same cylinder into a faceted
 * SimpleBody, for callers that need the tool's own volume.
 */
using lordaLio.Geometry.Extensions;

namespace lordaLio.Geometry.CSGBody
{
    /// <summary>
    /// Creates a cylinder
    /// </summary>
    public class CsgDrillTool : ICsgTool
    {
        public Capsule Cylinder { get; private set; }

        public CsgDrillTool()
        {
            Cylinder = new Capsule();
        }
        public CsgDrillTool(LineSeg seg, double dRadius)
        {
            Cylinder = new Capsule(seg, dRadius);
        }
        public CsgDrillTool(Capsule cyl)
        {
            // The capsule is stored by reference, so transforming this tool moves the caller's
            // capsule as well.
            Cylinder = cyl;
        }

        #region interface implementations
        public void TransformBy(Vector3d vecTranslate)
        {
            Cylinder.TransformBy(vecTranslate);
        }

        public void TransformBy(CoordSys csTrans)
        {
            Cylinder.TransformBy(csTrans);
        }

        public object Clone()
        {
            // The default capsule is replaced by a copy, so the clone can be transformed without
            // moving this tool.
            return new CsgDrillTool() { Cylinder = Cylinder.Clone() as Capsule };
        }

        /// <summary>
        /// returns the volume as a faceted body
        /// </summary>
        /// <returns></returns>
        public SimpleBody VolumeAsSimpleBody(int numberOfCircleSegments = 32)
        {
            // The segment count goes to SimpleBody, with 32 as the default; unlike the cone tool,
            // no final flag is passed.
            return new SimpleBody(Cylinder.SegAxis, Cylinder.Radius, numberOfCircleSegments);
        }
        public bool IsInvalid()
        {
            return Cylinder.IsInvalid();
        }

        /// <summary>
        /// applies the tool to the supplied body
        /// </summary>
        /// <param name="bdOriginal"></param>
        /// <returns></returns>
        public IABody ApplyTool(IABody bdOriginal)
        {
            return ABodyCurrentProvider.Instance.DoDrill(bdOriginal, Cylinder);
        }
        #endregion
    }
}
