/*
 * A named container of entities that belongs to a project and can be saved to and loaded from an
 * HsbMap. The map constructor and FromMap both go through LoadBlockFromMap. That method sets the
 * parent project, creates entity containers and then loads the entities from "EntitySet", and
 * reads the external and overlay flags. Entities added to the block take its ParentProject, and
 * OnObjectAddedToProject reassigns it to every held entity. ToMap writes the entity set only for
 * blocks that are not external and hold at least one entity.
 */
using lordaLio.Collections;
using lordaLio.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;

namespace lordaLio.BraneFen
{
    public class Block : DictionaryObject, IEntityContainer, IEntityReader, IEntityWriter
    {
        //child entities
        EntityCollection<Entity> entities = new EntityCollection<Entity>();

        internal Block(Handle handle) : base(handle) { }

        public Block(string name, bool isExternal = false) : base(name)
        {
            IsExternal = isExternal;
        }

        public Block(HsbMap blockMap, Project parentProject)
            : base(blockMap.GetMap("DictObject"))
        {
            LoadBlockFromMap(blockMap, this, parentProject);
        }

        /// <summary>
        /// Entity containers are created before the entities are loaded. When "EntitySet" is
        /// absent, no entities are loaded and only the two flags are read, each defaulting to
        /// false.
        /// </summary>
        private static void LoadBlockFromMap(HsbMap blockMap, Block block, Project parentProject)
        {
            block.ParentProject = parentProject;
            if (blockMap.ContainsKey("EntitySet"))
            {
                HsbMap entSetMap = blockMap.GetMap("EntitySet");
                // Create new entity containers from map
                parentProject.LoadEntityContainers(block, entSetMap);
                // Load entities from map
                parentProject.LoadEntities(block, entSetMap, block.UnitSystem);
            }

            block.IsExternal = blockMap.Get("bIsFromExternalReference", false);
            block.IsOverlay = blockMap.Get("bIsFromOverlayReference", false);
        }

        /// <summary>
        /// The entity collection is cleared first, so reloading replaces the block's contents
        /// instead of adding to them. The existing ParentProject is reused.
        /// </summary>
        protected override void FromMap(HsbMap map)
        {
            base.FromMap(map.GetMap("DictObject"));
            entities.Clear();
            LoadBlockFromMap(map, this, ParentProject);
        }

        public bool IsExternal { get; private set; }

        public bool IsOverlay { get; private set; }


        //
        // Summary:
        //     Adds a sequence of entities to the object model.
        //
        // Parameters:
        //   entities:
        //     The sequence of entities to be added to the collection.
        public void AddRange(IEnumerable<Entity> entities)
        {
            foreach(var ent in entities) {
                this.AddEntity(ent);
            }
        }

        public IEnumerable<T> GetEntities<T>() where T : Entity
        {
            return entities.GetEntities<T>();
        }


        /// <summary>
        /// The added entity is given this block's ParentProject, which may still be null before the
        /// block is added to a project.
        /// </summary>
        public void AddEntity(Entity entity)
        {
            entities.Add(entity);
            entity.ParentProject = ParentProject;
        }

        /// <summary>
        /// Removal and lookup go by the entity's handle only.
        /// </summary>
        public void RemoveEntity(Entity entity)
        {
            this.entities.Remove(entity.Handle);
        }

        public bool Contains(Entity entity)
        {
            return this.entities.Contains(entity.Handle);
        }

        /// <summary>
        /// A handle whose project name equals the current sub-project name is rebuilt from just its
        /// project name and Id before lookup. Other handles are used as given. Returns null when no
        /// entity matches. ParentProject must be set.
        /// </summary>
        public Entity ResolveEntity(Handle handle)
        {
            Handle tempHan;
            if(handle.ProjectName == ParentProject.ProjectInfo.SubProjectName)
                tempHan = new Handle(handle.ProjectName, handle.Id);
            else
                tempHan = handle;

            return entities.Contains(tempHan) ? entities[tempHan] : ((Entity)null);
        }

        protected override void OnObjectAddedToProject()
        {
            base.OnObjectAddedToProject();
            foreach (Entity entity in entities)
                entity.ParentProject = ParentProject;
        }

        /// <summary>
        /// The entity set is left out for external blocks and for empty blocks. On load,
        /// LoadBlockFromMap then skips entity loading for such a map.
        /// </summary>
        public override HsbMap ToMap()
        {
            HsbMap map = new HsbMap("Block", MapType.Object) { UnitSystem = this.UnitSystem };
            map.Add("MAV", 1);
            map.Add("DictObject", base.ToMap());
            map.Add("bIsFromExternalReference", IsExternal);
            map.Add("bIsFromOverlayReference", IsOverlay);
            if (!IsExternal && entities.Count > 0)
            {
                HsbMap entMap = new HsbMap("EntitySet", MapType.Object) { UnitSystem = this.UnitSystem };
                entities.ForEach(e => entMap.Add(e.ToMap()));
                map.Add(entMap);
            }
            return map;
        }
    }
}
