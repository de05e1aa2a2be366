/*
 * A CSG tool defined by a polyline extruded along VecExtrude. It also carries a reference point
 * and vector, an index, a name, an info text and a male flag. Transforms move the polyline and the
 * reference data together. VolumeAsSimpleBody approximates the polyline with line pieces and
 * extrudes it into a SimpleBody. ApplyTool returns the incoming body unchanged.
 */
using lordaLio.Geometry.Extensions;

namespace lordaLio.Geometry.CSGBody
{
    public class CsgPLineTool : ICsgTool
    {
        public PLine PLine { get; set; }
        public Vector3d VecExtrude { get; set; }
        public Vector3d VecReference { get; set; } = Vector3d.Zero;
        public Point3d PtReference { get; set; } = Point3d.Zero;
        public int ToolIndex { get; set; }
        public string Name { get; set; } = "";
        public string Info { get; set; } = "";
        public bool IsMale { get; set; }

        public CsgPLineTool()
        {
            VecExtrude = Vector3d.WorldX;
            PLine = new PLine();
        }

        public CsgPLineTool(PLine pline, Vector3d vecExtrude)
        {
            PLine = pline;
            VecExtrude = vecExtrude;
        }

        #region interface implementation
        public void TransformBy(Vector3d vecTranslate)
        {
            PLine.TransformBy(vecTranslate);
            // A translation moves the reference point only; direction vectors are unaffected by
            // translation.
            PtReference += vecTranslate;
        }

        public void TransformBy(CoordSys csTrans)
        {
            PLine.TransformBy(csTrans);
            // Points go through TransformPoint and directions through TransformVector, so the
            // vectors pick up rotation and scale but not the offset.
            PtReference = csTrans.TransformPoint(PtReference);
            VecReference = csTrans.TransformVector(VecReference);
            VecExtrude = csTrans.TransformVector(VecExtrude);
        }

        public object Clone()
        {
            // Each value is copied. String.Clone returns the same instance, which is harmless
            // because strings cannot be changed.
            return new CsgPLineTool()
            {
                PLine = (PLine)PLine.Clone(),
                VecExtrude = (Vector3d)VecExtrude.Clone(),
                PtReference = (Point3d)PtReference.Clone(), 
                VecReference = (Vector3d)VecReference.Clone(),
                ToolIndex = ToolIndex,
                Name = (string)Name.Clone(),
                Info = (string)Info.Clone(),
                IsMale = IsMale
            };
        }

        /// <summary>
        /// returns the volume as a faceted body
        /// </summary>
        /// <returns></returns>
        public SimpleBody VolumeAsSimpleBody()
        {
            // The approximation runs on a copy, so the stored polyline keeps its original
            // segments.
            var pline = (PLine)PLine.Clone();
            var resolution = Tolerance.TheGlobal.MMToCurrentGeoUnit(1);
            // The tolerance is a tenth of what MMToCurrentGeoUnit returns for 1.
            pline.ConvertToLineApprox(resolution * 0.1, 4);
            return new SimpleBody(pline, VecExtrude);
        }
        public bool IsInvalid()
        {
            // The reference point, reference vector and metadata are not part of the validity
            // check.
            return PLine.IsInvalid() || VecExtrude.IsInvalid();
        }

        /// <summary>
        /// applies the tool to the supplied body
        /// </summary>
        /// <param name="bdOriginal"></param>
        /// <returns></returns>
        public IABody ApplyTool(IABody bdOriginal)
        {
            return bdOriginal;
        }
        #endregion
    }
}
