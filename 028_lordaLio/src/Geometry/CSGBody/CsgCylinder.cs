/*
 * A CSG part that is a cylinder stored as a Capsule. Transforms and clones act on the capsule, and
 * GetBody asks the shared provider for a cylinder body built from it.
 */
namespace lordaLio.Geometry.CSGBody
{
    public class CsgCylinder : ICsgPart
    {
        public Capsule Capsule { get; private set; }

        public CsgCylinder()
        {
            // The default is a unit cylinder: an axis from the origin to (0,0,1) with radius 1.
            Capsule = new Capsule(new LineSeg(new Point3d(0, 0, 0), new Point3d(0, 0, 1)), 1);
        }
        public CsgCylinder(Capsule capsule)
        {
            Capsule = capsule;
        }

        #region interface implementation
        public void TransformBy(Vector3d vecTranslate)
        {
            Capsule.TransformBy(vecTranslate);
        }

        public void TransformBy(CoordSys csTrans)
        {
            Capsule.TransformBy(csTrans);
        }

        public object Clone()
        {
            return new CsgCylinder() { Capsule = Capsule.Clone() as Capsule };
        }

        public bool IsInvalid()
        {
            return Capsule.IsInvalid();
        }

        public IABody GetBody()
        {
            return ABodyCurrentProvider.Instance.NewCylinderBody(Capsule);
        }
        #endregion
    }
}
