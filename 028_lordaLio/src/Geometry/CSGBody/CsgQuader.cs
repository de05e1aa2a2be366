/*
 * A CSG part that is a box (Quader). Transforms and clones act on the box, and GetBody asks the
 * shared provider for a box body. Unlike the beam cut tool, this part stores the box's coordinate
 * system without normalizing it.
 */
namespace lordaLio.Geometry.CSGBody
{
    public class CsgQuader : ICsgPart
    {
        public Quader Quader { get; private set; }
        public CsgQuader()
        {
            Quader = new Quader(CoordSys.NewIdentity(), 1, 1, 1);
        }
        public CsgQuader(Quader qdr)
        {
            Quader = qdr;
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
            return new CsgQuader() { Quader = Quader.Clone() as Quader };
        }

        public bool IsInvalid()
        {
            return Quader.IsInvalid();
        }

        public IABody GetBody()
        {
            return ABodyCurrentProvider.Instance.NewQuaderBody(Quader);
        }
        #endregion
    }
}
