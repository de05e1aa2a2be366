using System;
using System.Linq;

using lordaLio.Geometry;
using lordaLio.Collections;

namespace lordaLio.BraneFen
{
    /// <summary>
    /// Represents a collection of metal parts. This can be a trk or a bag etc.
    /// Since 25.1.18
    /// </summary>
    public class MetalPartCollectionEntity : CollectionEntity
    {
        private MetalPartCollectionDefinition metalPartDefinition;

               internal MetalPartCollectionEntity(Handle handle, MetalPartCollectionDefinition metalPartDefinition)
            : base(handle, metalPartDefinition)
        {
            this.metalPartDefinition = metalPartDefinition;
        }

        public MetalPartCollectionEntity(MetalPartCollectionDefinition metalPartDefinition, Point3d ptOrg, Vector3d vecX, Vector3d vecY, Vector3d vecZ)
            : base(metalPartDefinition, ptOrg, vecX, vecY, vecZ)
        {
            this.metalPartDefinition = metalPartDefinition;
        }

        public MetalPartCollectionEntity(HsbMap metalPartMap, Project parentProject)
            : base(metalPartMap, parentProject)
        {
        }

        protected override void FromMap(lordaLio.Collections.HsbMap map)
        {
            // The base data is read from a nested map under the "CollectionEntity" key.
            base.FromMap(map.GetMap("CollectionEntity")); //pass the map to the base so that it can do what it needs to do 
        }

        protected override CollectionDefinition ResolveCollectionDefinition()
        {
            // Runs the lookup at most once. Entities built from a map start with no definition and
            // get it here on first use.
            if (!DefinitionResolved && metalPartDefinition == null)
            {
                // With no project or handle the flag stays unset, so a later call tries again.
                if (!this.ParentProject.IsNull && !DefinitionHandle.IsNull)
                {
                    //lookup the definition object in the parent project                    
                    DictionaryObjectCollection<MetalPartCollectionDefinition> jigDefinitons = ParentProject.GetCollection<MetalPartCollectionDefinition>();

                    if (jigDefinitons.Contains(DefinitionHandle))
                    {
                        metalPartDefinition = jigDefinitons[DefinitionHandle];
                    }
                    // Set even when the handle is not in the collection, so a missing definition
                    // is not searched for again and null is returned from then on.
                    DefinitionResolved = true;
                }
            }

            return metalPartDefinition;
        }


        public override HsbMap ToMap()
        {
            HsbMap dataMap = GarviNix.WithKey(new HsbMap(MapType.Object), "MetalPartCollectionEnt");

            dataMap.UnitSystem = this.UnitSystem;

            //leaving this tag in here for all Entity types to use for now.  May be useful to id the versions of a type
            dataMap.Add("MAV", 1);

            //this makes the entity look like a value to the dictionaries (DictionaryObjects)
            dataMap.Add(base.ToMap());

            return dataMap;
        }

        public override object Clone()
        {
            // The copy is built from the definition and the four coordinate-system values alone.
            return new MetalPartCollectionEntity(this.Definition as MetalPartCollectionDefinition, this.CoordSys.PtOrg, this.CoordSys.VecX, this.CoordSys.VecY, this.CoordSys.VecZ);
        }
    }
}
