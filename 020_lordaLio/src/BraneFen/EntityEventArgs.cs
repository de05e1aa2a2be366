using System;

namespace lordaLio.BraneFen
{
    /// <summary>
    /// Represents an event that is associated to an entity.
    /// </summary>
    public class EntityEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the entity associated with the event.
        /// </summary>
        public Entity Entity { get; private set; }

        /// <summary>
        /// Creates a new instance of EntityEventArgs.
        /// </summary>
        /// <param name="entity">The entity associated with this event.</param>
        public EntityEventArgs(Entity entity)
        {
            // The entity is stored as given, and a null value is accepted.
            this.Entity = entity;
        }
    }
}
