using System;
using lordaLio.Collections;
namespace lordaLio.BraneFen
{
    /// <summary>
    /// Carries the name and map used to look up an entity; the Entity property is never set by the
    /// code shown.
    /// </summary>
    public class EntityResolveEventArgs : EventArgs
    {
        public EntityResolveEventArgs(string name, HsbMap map)
        {
            EntityMap = map;
            EntityName = name;
        }
        /// <summary>
        /// Gets/Sets value
        /// </summary>
        public HsbMap EntityMap { get; private set; }
        /// <summary>
        /// Gets/Sets value
        /// </summary>
        public string EntityName { get; private set; }
        /// <summary>
        /// Gets/Sets value
        /// </summary>
        public Entity Entity { get; set; }
    }
}
