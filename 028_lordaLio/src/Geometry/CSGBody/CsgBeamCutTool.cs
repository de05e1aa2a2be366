/*
 * Makes a box (Quader) into a CSG tool that removes that box from a body. Transforms and clones
 * act on the box, and ApplyTool gives the incoming body and the box, wrapped as a SimpleBody, to
 * the shared provider's Boolean subtraction.
 */
namespace lordaLio.Geometry.CSGBody
{
    public class CsgBeamCutTool : ICsgTool
    {
        public Quader Quader { get; private set; }
        public CsgBeamCutTool()
        {
            Quader = new Quader(CoordSys.NewIdentity(), 1, 1, 1);
        }
        public CsgBeamCutTool(Quader qdr)
        {
            // The caller's box is stored by reference, so the normalization below and any later
            // transform act on the caller's object.
            Quader = qdr;
            Quader.NormalizeCoordSys();
        }

        #region interface implementation
        public void TransformBy(Vector3d vecTranslate)
        {
            Quader.TransformBy(vecTranslate);
        }

        public void TransformBy(CoordSys csTrans)
        {
            Quader.TransformBy(csTrans);
        }

        public object Clone()
        {
            // The default constructor's unit box is replaced by a copy, so the clone and the
            // original can be transformed independently.
            return new CsgBeamCutTool() { Quader = Quader.Clone() as Quader };
        }

        public bool IsInvalid()
        {
            return Quader.IsInvalid();
        }

        public IABody ApplyTool(IABody bdOriginal)
        {
            return ABodyCurrentProvider.Instance.DoBoolean(bdOriginal, new SimpleBody(Quader), BodyBooleanOperation.Subtract);
        }
        #endregion
    }
}
