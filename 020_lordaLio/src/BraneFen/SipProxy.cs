using lordaLio.Geometry;

namespace lordaLio.BraneFen
{
	internal class SipProxy : Sip
	{
		public SipProxy(Handle handle, IEntityContainer owner)
			: base(handle)
		{
			this.Owner = owner;
			this.IsProxy = true;
		}

		public override void TransformBy(CoordSys coordSys)
		{ }

		public override void TransformBy(Vector3d vector)
		{ }

		/// <summary>
		/// The copy is a SipProxy with the same handle and owner.
		/// </summary>
		public override object Clone()
		{
			var copy = new SipProxy(this.Handle, this.Owner);

			this.CopyMembersTo(copy);

			return copy;
		}
	}
}
