using lordaLio.Collections;
using lordaLio.Geometry;

namespace lordaLio.BraneFen
{
    internal class GenBeamProxy : GenBeam
    {
        public GenBeamProxy(Handle handle, IEntityContainer owner) : base(handle)
        {
            IsProxy = true;
            Owner = owner;
        }

        /// <summary>
        /// Transforms are ignored, since a proxy has no geometry of its own to move.
        /// </summary>
        public override void TransformBy(CoordSys coordSys)
        {
        }

        public override void TransformBy(Vector3d vector)
        {
        }

        public override object Clone()
        {
            // the proxy is different from the original gen beam
            // create a new proxy and copy members of the gen beam, after it has been created
            GenBeamProxy cloned = new GenBeamProxy(Handle, Owner);
            // Copies base members after construction, so the copy keeps IsProxy and the owner
            // passed to the constructor.
            CopyMembersTo(cloned);
            return cloned;
        }
    }
}
