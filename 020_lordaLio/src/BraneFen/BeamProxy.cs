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
        /// The clone is a BeamProxy sharing the same handle and owner.
        /// </summary>
        public override object Clone() {
            BeamProxy clone = new BeamProxy(Handle, Owner);
            this.CopyMembersTo(clone);
            return clone;
        }
    }
    #endregion
}
