/*
 * Places the contents of a collection definition in the model through its own coordinate system.
 * The definition is either passed in directly or identified by a handle read from the
 * DefinitionRef map key, and that handle is looked up in the parent project's CollectionDefinition
 * collection on first use. GetEntities returns transformed clones of the definition's entities, so
 * this call leaves the definition's own entities where they are. TransformBy moves both the base
 * tool entity and this coordinate system. ToMap and FromMap round-trip the reference and the
 * coordinate system, and keep the ToolEntity data in a nested map.
 */
namespace lordaLio.BraneFen
{
    using lordaLio.Collections;
    using lordaLio.Geometry;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    public class CollectionEntity : ToolEntity, ILocatable
    {
        private CollectionDefinition collectionDefinition;
        /// <summary>
        /// Starts as the world system, so an entity built from a handle alone places the
        /// definition's contents untransformed until a coordinate system is assigned or loaded.
        /// </summary>
        private CoordSys coordSys = CoordSys.NewWorld();
        private Handle definitionHandle = Handle.NullHandle;

        protected CollectionEntity(Handle handle, CollectionDefinition collectionDefinition) : base(handle)
        {
            this.collectionDefinition = collectionDefinition;
        }

        public CollectionEntity(CollectionDefinition collectionDefinition, Point3d ptOrg, Vector3d vecX, Vector3d vecY, Vector3d vecZ) : this(Handle.NullHandle,collectionDefinition)
        {
            coordSys.PtOrg = ptOrg;
            coordSys.VecX = vecX;
            coordSys.VecY = vecY;
            coordSys.VecZ = vecZ;
        }

        public CollectionEntity(HsbMap collectionEntityMap, Project parentProject) : base(collectionEntityMap, parentProject)
        {
        }

        private static void LoadCollectionEntityFromMap(HsbMap collectionEntityMap, CollectionEntity collectionEntity, Project parentProject)
        {
            // The reference is optional; without it the handle stays NullHandle and resolution
            // finds no definition.
            if (collectionEntityMap.ContainsKey("DefinitionRef"))
            {
                collectionEntity.definitionHandle = parentProject.GetHandle(collectionEntityMap.GetHandle("DefinitionRef"));
            }

            collectionEntity.CoordSys = GarviNix.GetCoordSys(collectionEntityMap);
        }

        protected override void FromMap(HsbMap map)
        {
            // The base class reads only the nested ToolEnt sub-map, while this class's own keys
            // sit at the outer level.
            base.FromMap(map.GetMap("ToolEnt"));
            LoadCollectionEntityFromMap(map, this, ParentProject);
        }

        protected Handle DefinitionHandle 
        { 
            get { return definitionHandle; }
            set { definitionHandle = value; }
        }

        public CoordSys CoordSys
        {
            get { return coordSys; }
            set { coordSys = value; }
        }

        public virtual double Length
        {
            get 
            {
                // With no resolvable definition the size falls back to 0.0 rather than throwing.
                return Definition?.Length ?? 0.0;
            }
        }

        public virtual double Width
        {
            get
            {
                return Definition?.Width ?? 0.0;
            }
        }

        public virtual double Height
        {
            get
            {
                return Definition?.Height ?? 0.0;
            }
        }

        protected bool DefinitionResolved { get; set; }

        public virtual CollectionDefinition Definition
        {
            get { return ResolveCollectionDefinition(); }
        }

        protected virtual CollectionDefinition ResolveCollectionDefinition()
        {
            // Runs at most once, because DefinitionResolved is set even when the handle is missing
            // from the collection, so a definition added to the project later is not picked up; a
            // definition supplied directly skips the lookup entirely.
            if (!DefinitionResolved && collectionDefinition == null && !ParentProject.IsNull)
            {
                var entities = ParentProject.GetCollection<CollectionDefinition>();
                if (entities.Contains(DefinitionHandle))
                {
                    collectionDefinition = entities[definitionHandle];
                }
                DefinitionResolved = true;
            }
            return collectionDefinition;
        }

        public IEnumerable<T> GetEntities<T>() where T : Entity
        {
            CollectionDefinition definition = ResolveCollectionDefinition();
            IEnumerable<T> entities = definition == null ? null : definition.GetEntities<T>();
            if (entities == null)
            {
                // Make sure iterator is empty for a null enumeration.
                yield break;
            }
            foreach(T entity in entities)
            {
                // Cloning before TransformBy leaves the definition's own entities in place, and
                // each call yields fresh copies.
                Entity clonedEntity = entity.Clone() as Entity;
                clonedEntity.TransformBy(coordSys);
                yield return (T) clonedEntity;
            }
        }

        public override HsbMap ToMap()
        {
            HsbMap collectionEntityMap = new HsbMap(MapType.Object).WithKey("CollectionEntity");
            collectionEntityMap.UnitSystem = UnitSystem;
            collectionEntityMap.Add("MAV", 1);
            collectionEntityMap.Add(base.ToMap());
            // Reading Definition here triggers resolution, so a handle not yet resolved is looked
            // up before being written; with no definition an empty string is stored.
            collectionEntityMap.Add("DefinitionRef", Definition == null ? string.Empty : Definition.Handle.Id);
            GarviNix.AddCoordSys(collectionEntityMap, coordSys);
            return collectionEntityMap;
        }

        #region Construction Tool functionality

        public override object Clone()
        {
            // The copy goes through the public constructor, so it gets a NullHandle and carries
            // only the definition and the coordinate-system vectors.
            return new CollectionEntity(Definition, coordSys.PtOrg, coordSys.VecX, coordSys.VecY, coordSys.VecZ);
        }

        public override void TransformBy(CoordSys coordSys)
        {
            base.TransformBy(coordSys);
            this.coordSys.TransformBy(coordSys);
        }

        public override void TransformBy(Vector3d vector)
        {
            base.TransformBy(vector);
            this.coordSys.TransformBy(vector);
        }

        #endregion
    }
}
