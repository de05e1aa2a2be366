/*
 * A CSG tool that cuts a body with a plane through the shared provider's DoPlanarCut; transforms
 * and clones act on the stored plane.
 */
namespace lordaLio.Geometry.CSGBody
{
    public class CsgPlanarCutTool : ICsgTool
    {
        public Plane Plane { get; private set; }
        public CsgPlanarCutTool()
        {
            Plane = new Plane();
        }
        public CsgPlanarCutTool(Plane pln)
        {
            // The plane is stored by reference, so transforming the tool moves the caller's plane.
            Plane = pln;
        }

        #region interface implementation
        public void TransformBy(Vector3d vecTranslate)
        {
            Plane.TransformBy(vecTranslate);
        }

        public void TransformBy(CoordSys csTrans)
        {
            Plane.TransformBy(csTrans);
        }

        public object Clone()
        {
            return new CsgPlanarCutTool() { Plane = Plane.Clone() as Plane };
        }

        public bool IsInvalid()
        {
            return Plane.IsInvalid();
        }

        public IABody ApplyTool(IABody bdOriginal)
        {
            return ABodyCurrentProvider.Instance.DoPlanarCut(bdOriginal, Plane);
        }
        #endregion
    }
}
