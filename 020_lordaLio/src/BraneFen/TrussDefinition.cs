/*
 * Stores a collection definition under the key "TRUSSDEFINITION". ToMap writes an "MAV" marker and
 * adds the base map as a child, while the map constructor and FromMap both read the base data from
 * the "CollectionDefinition" child.
 */
using System.Collections.Generic;
using lordaLio.Collections;

namespace lordaLio.BraneFen
{
    public class TrussDefinition : CollectionDefinition
    {
        /// <summary>
        /// The child map is passed straight to the base constructor, whereas FromMap does its own
        /// unwrapping of the map it is given.
        /// </summary>
        public TrussDefinition(HsbMap trussDefinitionMap, Project parentProject)
            : base(trussDefinitionMap.GetMap("CollectionDefinition"), parentProject)
        { }
        #region internal members
        protected override void FromMap(HsbMap map)
        {
            base.FromMap(map.GetMap("CollectionDefinition"));
        }
        #endregion
        internal TrussDefinition(Handle handle) : base(handle) { }

        public TrussDefinition(string name) : base(name) { }
        public TrussDefinition(string name, IEnumerable<Entity> entities) : base(name, entities) { }

        public override lordaLio.Collections.HsbMap ToMap()
        {
            lordaLio.Collections.HsbMap trussDefinitionMap = GarviNix.WithKey(
                new HsbMap(MapType.Object), "TRUSSDEFINITION");

            //total backwards compatibilität before v38.7.54
            trussDefinitionMap.Add("MAV", 1);

            // The base map is added as a child entry, mirroring how the readers fetch
            // "CollectionDefinition".
            trussDefinitionMap.Add(base.ToMap());
            return trussDefinitionMap;
        }
    }
}
