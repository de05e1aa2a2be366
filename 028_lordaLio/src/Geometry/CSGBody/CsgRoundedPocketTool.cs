/*
 * A CSG tool for a box-shaped pocket with a Radius and a male flag. Transforms keep the radius in
 * step with any scaling of the box. VolumeAsSimpleBody builds the volume from the box and the
 * radius. ApplyTool returns the incoming body unchanged.
 */
using lordaLio.Geometry.Extensions;

namespace lordaLio.Geometry.CSGBody
{
    public class CsgRoundedPocketTool : ICsgTool
    {
        public Quader Quader { get; private set; }

        public double Radius { get; set; }

        public bool IsMale { get; set; }

        public CsgRoundedPocketTool()
        {
            Quader = new Quader(CoordSys.NewIdentity(), 1, 1, 1);
        }
        public CsgRoundedPocketTool(Quader qdr, double radius = 0.0, bool isMale = false)
        {
            Quader = qdr;
            Quader.NormalizeCoordSys();
            Radius = radius;
            IsMale = isMale;
        }

        #region interface implementation
        public void TransformBy(Vector3d vecTranslate)
        {
            // A translation does not scale anything, so Radius is left as it is.
            Quader.TransformBy(vecTranslate);
        }

        public void TransformBy(CoordSys csTrans)
        {
            // Normalizing first gives VecX a known length before the transform, and VecX's length
            // afterwards is used as the scale factor for Radius. Example: if the transform doubles
            // VecX's length, a Radius of 5 becomes 10.
            Quader.NormalizeCoordSys();
            Quader.TransformBy(csTrans);
            var dScale = Quader.VecX.Length();
            Radius *= dScale;
            // Normalizing again gives the stored box the same normalized form it had after
            // construction.
            Quader.NormalizeCoordSys();
        }

        public object Clone()
        {
            // Radius and the flag are copied along with a clone of the box.
            return new CsgRoundedPocketTool() { Quader = (Quader)Quader.Clone(), Radius = Radius, IsMale = IsMale };
        }

        /// <summary>
        /// returns the volume as a faceted body
        /// </summary>
        /// <returns></returns>
        public SimpleBody VolumeAsSimpleBody()
        {
            return new SimpleBody(Quader, Radius);
        }

        public bool IsInvalid()
        {
            return Quader.IsInvalid();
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
