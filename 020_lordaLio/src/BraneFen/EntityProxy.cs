using lordaLio.Geometry;

namespace lordaLio.BraneFen
{
    /// <summary>
    /// Represents a temporary entity used to acquire specific entities without loading them into memory.
    /// </summary>
    public class EntityProxy : Entity
    {
        /// <summary>
        /// Creates a new instance of the EntityProxy class.
        /// </summary>
        /// <param name="handle">Handle of the entity to be proxied.</param>
        /// <param name="owner">The owner of the entity to be proxied.</param>
        public EntityProxy(Handle handle, IEntityContainer owner): base(handle)
        {
            this.IsProxy = true;
            this.Owner = owner;
        }

        /// <summary>
        /// Gets a value indicating whether the object is valid.
        /// </summary>
        public override bool IsValid()
        {
            // Always invalid, so EntityList enumeration never yields a proxy.
            return false;
        }

        /// <summary>
        /// Transforms an entity with the specified CoordSys.
        /// </summary>
        /// <param name="coordSys">The CoordSys to transform the entity by.</param>
        public override void TransformBy(CoordSys coordSys)
        {
        }

        /// <summary>
        /// Transforms an entity by the specified vector.
        /// </summary>
        /// <param name="vector">The vector to transform the entity by.</param>
        public override void TransformBy(Vector3d vector)
        {
        }

        /// <summary>
        /// Clones a entity.
        /// </summary>
        /// <returns>The cloned entity.</returns>
        public override object Clone()
        {
            // The clone shares the handle and owner, so it resolves to the same entity.
            return new EntityProxy(this.Handle, this.Owner);
        }
    }
}
