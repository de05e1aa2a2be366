/*
 * Wraps a Block holding a group of entities as a dictionary object. All container operations
 * delegate to that block. When the object joins a project, an unregistered block is added to the
 * project's block collection, renamed first if its generic "*BLOCK" name is taken. Length, Width
 * and Height come from the block's bounding box, computed lazily and reset whenever the contents
 * or the block change.
 */
using lordaLio.Collections;
using lordaLio.Geometry;
using System.Collections.Generic;

namespace lordaLio.BraneFen
{
    public class CollectionDefinition : DictionaryObject, IEntityContainer
    {
        private Block block = null;
        /// <summary>
        /// The base data is read from the nested "DictObject" map; the block is then taken from the
        /// project by the "BLOCKREF" handle.
        /// </summary>
        public CollectionDefinition(HsbMap collectionDefinitionMap, Project parentProject) :
             base(collectionDefinitionMap.GetMap("DictObject"))
        {
            LoadCollectionDefinitionFromMap(collectionDefinitionMap, this, parentProject);
        }

        private static void LoadCollectionDefinitionFromMap(HsbMap collectionDefinitionMap, CollectionDefinition collectionDefinition, Project parentProject)
        {
            Handle blockHandle = parentProject.GetHandle(collectionDefinitionMap.GetHandle("BLOCKREF"));
            Block sourceBlock = parentProject.GetCollection<Block>()[blockHandle];
            collectionDefinition.Block = sourceBlock;            
        }

        protected override void FromMap(HsbMap map)
        {
            base.FromMap(map.GetMap("DictObject"));
            LoadCollectionDefinitionFromMap(map, this, ParentProject);
        }

        internal CollectionDefinition(Handle handle):base(handle)
        { }
        public CollectionDefinition(string name, IEnumerable<Entity> entities)
        {
            this.Name = name;
            // A new definition owns a fresh block named "*BLOCK"; a null entity list leaves it
            // empty.
            this.block = new Block("*BLOCK", false);
            if (entities != null)
                this.block.AddRange(entities);
         
        }
        public CollectionDefinition(string name):this(name, null)
        {}

        /// <summary>
        /// Assigning a block discards the cached dimensions so they are recomputed for the new
        /// contents.
        /// </summary>
        public Block Block { get => block; internal set { block = value; dimensions = null; } }

        public override HsbMap ToMap()
        {
            HsbMap map = new HsbMap(MapType.Object).WithKey("CollectionDefinition");
            map.UnitSystem = this.UnitSystem;
            map.Add("MAV", 1);
                map.Add("DictObject", base.ToMap());
            if (block != null)
            {
                // Only the block handle's Id is written, and only when a block is set.
                map.Add("BlockRef", block.Handle.Id, true);
            }
            return map;
        }

        protected override void OnObjectAddedToProject()
        {
            DictionaryObjectCollection<Block> blocks = ParentProject.GetCollection<Block>();
            if (!blocks.Contains(block))
            {
                // Example: if "*BLOCK" and "*BLOCK1" already exist, the block is renamed
                // "*BLOCK2". Blocks with other names are added unchanged.
                if (block.Name == "*BLOCK" && blocks.Contains(block.Name))
                {
                    int blockNumber = 1;
                    string blockName = "*BLOCK" + blockNumber.ToString();
                    while (blocks.Contains(blockName))
                    {
                        blockNumber++;
                        blockName = "*BLOCK" + blockNumber.ToString();
                    }
                    block.Name = blockName;
                }
                blocks.Add(block);
            }
            base.OnObjectAddedToProject();
        }

        public IEnumerable<T> GetEntities<T>() where T : Entity
        {
            return block.GetEntities<T>();
        }


        public void AddEntity(Entity entity)
        {
            block.AddEntity(entity);
            dimensions = null;
        }
        /// <summary>
        /// Besides removing the entity, this detaches it by clearing its owner and setting its
        /// project to NullProject.
        /// </summary>
        public void RemoveEntity(Entity entity)
        {
            block.RemoveEntity(entity);
            entity.Owner = null;
            entity.ParentProject = Project.NullProject;
            dimensions = null;
        }
        public bool Contains(Entity entity)
        {
            return block.Contains(entity);
        }

        public Entity ResolveEntity(Handle handle)
        {
            return block.ResolveEntity(handle);
        }

        /// <summary>
        /// Built on first use and kept until AddEntity, RemoveEntity or the Block setter clears it.
        /// </summary>
        protected DimensionsHelper Dimensions
        {
            get { return dimensions != null ? dimensions : dimensions = new DimensionsHelper(this.Block); }
        }

        protected class DimensionsHelper
        {
            /// <summary>
            /// Bounds are measured in identity coordinates over every entity. Example: min (0,0,0)
            /// and max (2,1,3) give Length 2, Width 1 and Height 3. With no block, or when no
            /// bounds are found, all three stay 0.
            /// </summary>
            public DimensionsHelper(Block block)
            {
                if (block != null)
                {
                    Point3d minPoint;
                    Point3d maxPoint;
                    if (GarviNix.GetEntityBounds(block.GetEntities<Entity>(),
                        CoordSys.NewIdentity(),
                        e => true,
                        out minPoint, out maxPoint))
                    {
                        Length = maxPoint.X - minPoint.X;
                        Width = maxPoint.Y - minPoint.Y;
                        Height = maxPoint.Z - minPoint.Z;
                    }
                }

            }
            public double Length { get; private set; }
            public double Width { get; private set; }
            public double Height { get; private set; }
        }
        protected DimensionsHelper dimensions = null;
        public virtual double Length { get => Dimensions.Length; }
        public virtual double Width { get => Dimensions.Width; }
        public virtual double Height { get => Dimensions.Height; }
    }
}
