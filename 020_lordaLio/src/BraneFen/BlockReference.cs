/*
 * Represents one placement of a block: a coordinate system, an optional element item, dynamic
 * block properties, and either a direct block object or a handle to one in the parent project. The
 * block's entities are never handed out directly. GetEntities and TryResolveEntity clone each
 * source entity, give it a handle derived from this reference with From(this), and transform it by
 * CoordSys. They store it in entityCache keyed by handle path, so repeated lookups return the same
 * instance. Transforming the reference or assigning a new block clears that cache. For an external
 * block, the container is the sibling sub-project that has the block's name.
 */
using lordaLio.Geometry;
using lordaLio.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;


namespace lordaLio.BraneFen
{
    public class BlockReference : Entity, IEntityReader, ILocatable
    {
        private ElementItem item;
        private Block block;
        /// <summary>
        /// Stays null until FromMap or the property setter runs; FromMap always leaves a map here,
        /// empty when the source has no dynamic properties.
        /// </summary>
        private HsbMap dynamicProperties = null;
        private Handle blockRef;
        /// <summary>
        /// Lazily resolved by EntityContainer and reset by the Block setter, so a new block is
        /// looked up again on next use.
        /// </summary>
        IEntityContainer entityContainer;
        public CoordSys CoordSys { get; set; } = CoordSys.NewWorld();

        /// <summary>
        /// Holds transformed clones keyed by the HandlePath of their derived handles. It must be
        /// cleared whenever CoordSys or the block changes, since the cached copies were placed with
        /// the old values.
        /// </summary>
        private readonly Dictionary<string, Entity> entityCache = new Dictionary<string, Entity>();
        public BlockReference(HsbMap map, Project parentProject):base(map,parentProject) { }
        public BlockReference() : base(Handle.NullHandle) { }
        /// <summary>
        /// The coordinate system is cloned, so changing the caller's cs later does not move this
        /// reference. blockRef is left unset here; GetBlockRef derives it when the map is written.
        /// </summary>
        public BlockReference(Block myBlock, CoordSys cs) : this()
        {
            block = myBlock;
            CoordSys = cs.Clone() as CoordSys;
        }

        protected override void FromMap(HsbMap map)
        {
            // The inherited entity data sits in a nested map under the "Entity" key, not at the
            // top level.
            base.FromMap(map.GetMap("Entity"));
            if (map.ContainsKey("ElementItem"))
                item = new ElementItem(map.GetMap("ElementItem"));
            // Stores a clone of the nested map rather than the map itself, and falls back to an
            // empty map when the key is missing.
            dynamicProperties = map.ContainsKey("DynBlockProperties") ? (HsbMap)map.GetMap("DynBlockProperties").Clone() : new HsbMap();
            // The stored handle is passed through the project's GetHandle before being kept.
            blockRef = this.ParentProject.GetHandle(map.GetHandle("BlockRef"));
            CoordSys = GarviNix.GetCoordSys(map);
        }

        /// <summary>
        /// Gets the referenced block, setting the block ref from the active project if applicable.
        /// </summary>
        public Block Block
        {
            get
            {
                // A handle lookup happens only while no block object is held; once found, the
                // block is kept in the field and the collection is not queried again.
                if (block == null && ParentProject != null && blockRef != null)
                {
                    DictionaryObjectCollection<Block> blocks = ParentProject.GetCollection<Block>();
                    if (blocks != null && blocks.Contains(blockRef))
                        block = blocks[blockRef];
                }
                return block;
            }
            set
            {
                block = value;
                entityContainer = null;
                entityCache.Clear();
                // The handle is kept only when the block belongs to the parent project's block
                // collection. Otherwise it is nulled, and the getter relies on the block field
                // alone.
                if (block != null && ParentProject != null && ParentProject.GetCollection<Block>().Contains(block))
                    blockRef = block.Handle;
                else
                    blockRef = null;
            }
        }
        /// <summary>
        /// Prefers a stored non-null handle, then the handle of a block registered in the project,
        /// and otherwise NullHandle. ToMap therefore always writes a "BlockRef" value.
        /// </summary>
        private Handle GetBlockRef()
        {
            if (blockRef != null && !blockRef.IsNull)
                return blockRef;

            if (block != null && ParentProject != null && ParentProject.GetCollection<Block>().Contains(block))
                return block.Handle;

            return Handle.NullHandle;
        }


        public ElementItem Item { get => item; set => item = value; }
        public HsbMap DynamicProperties { get => dynamicProperties; set => dynamicProperties = value; }

        #region Entity Members
        public override void TransformBy(CoordSys coordSys)
        {
            base.TransformBy(coordSys);
            item?.TransformBy(coordSys);
            // The item and coordinate system move with the base entity, and the cache is dropped
            // because cached copies were transformed by the old CoordSys.
            CoordSys.TransformBy(coordSys);

            entityCache.Clear();
        }
        public override void TransformBy(Vector3d vector)
        {
            base.TransformBy(vector);
            item?.TransformBy(vector);
            CoordSys.TransformBy(vector);

            entityCache.Clear();
        }
        public override HsbMap ToMap()
        {
            HsbMap map = new HsbMap("BlockReference", MapType.Object)
            {
                UnitSystem = this.UnitSystem
            };
            map.Add(base.ToMap());
            
            if (item != null)
            {
                HsbMap itemMap = item.ToMap();
                itemMap.SetUnitSystem(this.UnitSystem);
                map.Add(itemMap);
            }

            map.Add("MAV", 1);
            map.Add("BlockRef", GetBlockRef().HandlePath, true);
            GarviNix.AddCoordSys(map, CoordSys);

            if (DynamicProperties != null)
                map.Add("DynBlockProperties", DynamicProperties);

            return map;
        }

        /// <summary>
        /// The clone shares the same Block object but gets its own coordinate system, item and
        /// dynamic properties, plus an empty cache.
        /// </summary>
        public override object Clone()
        {
            BlockReference result = new BlockReference();
            CopyMembersTo(result);
            result.CoordSys = CoordSys.Clone() as CoordSys;
            // Goes through the Block getter, so a reference that only had a handle passes the
            // resolved block to the clone.
            result.block = Block;
            // The handle is cleared so GetBlockRef recomputes it from the block when the clone is
            // written.
            result.blockRef = null;
            result.DynamicProperties = DynamicProperties != null ? DynamicProperties.Clone() as HsbMap : null;
            result.Item = Item != null ? Item.Clone() as ElementItem : null;

            return result;
        }
        #endregion
        
        /// <summary>
        /// Resolved once and cached. For an external block, it is the grandparent project's
        /// sub-project with the block's name. If no such sub-project exists, null is returned
        /// without caching, so the lookup is tried again on the next access.
        /// </summary>
        protected IEntityContainer EntityContainer
        {
            get
            {
                if (Block != null && entityContainer == null)
                {
                    if (Block.IsExternal && ParentProject != null && ParentProject.ParentProject != null)
                    {
                        if (ParentProject.ParentProject.SubProjects.ContainsKey(block.Name))
                            entityContainer = ParentProject.ParentProject.SubProjects[block.Name];
                        else
                            return null;
                    }
                    else
                        entityContainer = Block;
                }
                return entityContainer;
            }
        }
        public IEnumerable<T> GetEntities<T>() where T:Entity
        {
            if (EntityContainer == null)
                yield break;
            // The source entities are collected into a list before any yielding. Each one is then
            // served from the cache or resolved, which fills the cache.
            List<T> sourceEntities = EntityContainer.GetEntities<T>().ToList();
            foreach (T sourceEntity in sourceEntities)
            {
                Handle itemHandle = sourceEntity.Handle.From(this);
                if (entityCache.ContainsKey(itemHandle.HandlePath))
                    yield return (T)entityCache[itemHandle.HandlePath];
                else
                    yield return (T)ResolveEntity(sourceEntity);
            }
        }
        /// <summary>
        /// Throws UnresolvedEntityException, carrying the requested handle path, when
        /// TryResolveEntity cannot find the entity.
        /// </summary>
        public Entity ResolveEntity(Handle handle)
        {

            if (TryResolveEntity(handle, out Entity result) == false)
                throw new UnresolvedEntityException("Unable to resolve the handle '" + handle.HandlePath + "' from BlockReference '" + Handle.HandlePath + "'.", handle.HandlePath);

            return result;
        }
        /// <summary>
        /// Builds the placed copy of a source entity. The copy is cached before its children are
        /// processed. If it is a container, each child is also cloned, re-handled, transformed and
        /// added to the copy. For a MasterPanel, its Sips are swapped for placed copies.
        /// </summary>
        private Entity ResolveEntity(Entity sourceEntity)
        {
            Handle entityHandle = sourceEntity.Handle.From(this);
            if (entityCache.ContainsKey(entityHandle.HandlePath))
                return entityCache[entityHandle.HandlePath];

            Entity resultItem = (Entity)sourceEntity.Clone();
            resultItem.ParentProject = sourceEntity.ParentProject;
            resultItem.Handle = entityHandle;
            entityCache.Add(entityHandle.HandlePath, resultItem);
            resultItem.TransformBy(CoordSys);

            IEntityContainer sourceContainer = sourceEntity as IEntityContainer;
            if (sourceContainer != null)
            {   
                if (resultItem is Element resultElement)
                {
                    // The floor group is the first deliverable-container group of this reference
                    // when there is one; otherwise the source element's floor group is kept.
                    Group floorGroup = GetGroups().FirstOrDefault(g => g.IsDeliverableContainer);
                    if (floorGroup != null)
                        resultElement.FloorGroup = floorGroup;
                    else
                        resultElement.FloorGroup = ((Element)sourceEntity).FloorGroup;

                    if (ContainsPropertySet("UnitId"))
                    { 
                        HsbMap unitId = (HsbMap)GetPropertySet("UnitId");
                        // Number must contain a '|'. The part after the first '|' is combined with
                        // the UnitNumber, e.g. Number "X|W" and UnitNumber "12" give "W-12".
                        // Without a '|', Split returns a single part and indexing [1] throws.
                        string unitIdType = resultElement.Number.Split('|')[1];
                        resultElement.Number = string.Format("{0}-{1}", unitIdType, unitId.GetString("UnitNumber"));
                        resultElement.SetPropertySet("UnitId", unitId.Clone() as HsbMap);
                    }
                }

                // The source container must also implement IEntityReader for this cast; children
                // are snapshotted into a list first.
                List<Entity> resultChildren = ((IEntityReader)sourceContainer).GetEntities<Entity>().ToList();
                foreach (Entity sourceChild in resultChildren)
                {
                    Handle itemHandle = sourceChild.Handle.From(this);
                    Entity resultChild;
                    if (entityCache.ContainsKey(itemHandle.HandlePath))
                        resultChild = (Entity)entityCache[itemHandle.HandlePath];
                    else
                    {
                        resultChild = sourceChild.Clone() as Entity;
                        resultChild.ParentProject = resultItem.ParentProject;
                        resultChild.Handle = itemHandle;
                        resultChild.TransformBy(CoordSys);
                        entityCache.Add(itemHandle.HandlePath, resultChild);
                    }
                    ((IEntityContainer)resultItem).AddEntity(resultChild);
                }
            }
            else
            {
                // A non-container MasterPanel keeps its Sips in a list. The list is emptied and
                // refilled with derived copies, each cached under its own derived handle.
                if (resultItem is MasterPanel panel)
                {
                    List<Sip> sips = panel.Sips.ToList();
                    panel.Sips.Clear();
                    foreach (Sip sip in sips)
                    {
                        Handle entityRef = sip.Handle.From(this);
                        Sip resultSip;
                        if (entityCache.ContainsKey(entityRef.HandlePath))
                            resultSip = entityCache[entityRef.HandlePath] as Sip;
                        else
                        {
                            resultSip = sip.Clone() as Sip;
                            resultSip.ParentProject = resultItem.ParentProject;
                            resultSip.Handle = entityRef;
                            resultSip.TransformBy(CoordSys);
                            entityCache.Add(entityRef.HandlePath, resultSip);
                        }
                        panel.Sips.Add(resultSip);
                    }
                }
            }
            return resultItem;
        }

        /// <summary>
        /// Checks the cache first. Otherwise the last handle in the chain must be this reference's
        /// own handle. That handle is stripped and the remainder is resolved in the block
        /// container. Returns false when there is no container, the handle does not end with this
        /// reference, or the source entity is not found.
        /// </summary>
        public bool TryResolveEntity(Handle handle, out Entity entity)
        {
            entity = null;
            if (EntityContainer == null)
                return false;

            if (entityCache.ContainsKey(handle.HandlePath))
            {
                entity = entityCache[handle.HandlePath];
                return true;
            }
            Handle last = handle.Handles.LastOrDefault();
            if (last == null || last.HandlePath != Handle.HandlePath)
                return false;
            Handle containerHandle = handle.RemoveLast();
            Entity sourceEntity = EntityContainer.ResolveEntity(containerHandle);
            if (sourceEntity == null)
                return false;

            entity = ResolveEntity(sourceEntity);
            
            return true;
        }

        /// <summary>
        /// Delegates to the resolved container, so it depends on EntityContainer being available.
        /// </summary>
        public bool Contains(Entity entity) => EntityContainer.Contains(entity);
    }
}
