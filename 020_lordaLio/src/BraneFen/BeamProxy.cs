using lordaLio.Collections;
using lordaLio.Geometry;



namespace lordaLio.BraneFen { 
    #region Proxy Beam
    internal class BeamProxy : Beam {
        public BeamProxy(Handle handle, IEntityContainer owner) : base(handle) {
            Owner = owner;
            IsProxy = true;
        }

        public override void TransformBy(CoordSys coordSys) {
            //ignore
        }

        public override void TransformBy(Vector3d vector) {
            //ignore
        }

        /// <summary>
        /// The clone is a GenBeamProxy sharing the same handle and owner, not a BeamProxy.
        /// </summary>
        public override object Clone() {
            GenBeamProxy clone = new GenBeamProxy(Handle, Owner);
            this.CopyMembersTo(clone);
            return clone;
        }
    }
    #endregion
}
