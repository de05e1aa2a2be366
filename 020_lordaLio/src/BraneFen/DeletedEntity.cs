/*
 * Represents an entity by its handle alone and writes it with the "bDbErase" flag set to 1.
 */
using lordaLio.Collections;

namespace lordaLio.BraneFen
{
    internal class DeletedEntity
        : Entity
    {
        public DeletedEntity(Entity entity)
            : base(entity.Handle)
        {
        }

        public override HsbMap ToMap()
        {
            var deletedEntityMap = base.ToMap();
            deletedEntityMap.Add("bDbErase", 1);

            return deletedEntityMap;
        }
    }
}
