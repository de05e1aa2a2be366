using lordaLio.Collections;
using lordaLio.Geometry;
using System;
using System.Linq;
using System.Text;

namespace lordaLio.BraneFen
{
    /// <summary>
    /// Represents a block item in a project.
    /// </summary>
    public class BlockItem : Entity
    {
        // The element item of the block.
        private ElementItem item;

        // The block of this block in the project.
        private Block block;

        // The block reference of the block in the project.
        private Handle blockRef;

        // The coordinate system of this block.
        private CoordSys coordSys;

        public BlockItem() : base()
        {
        }

        public BlockItem(HsbMap map, Project parentProject) : base(map, parentProject)
        {
        }

        /// <summary>
        /// Gets the block of this block in the project.
        /// </summary>
        public Block Block
        {
            get
            {
                // Resolves lazily from the project's block collection and caches the first hit;
                // while no match is found it stays null and is looked up again on the next read.
                if (block == null && ParentProject != null && blockRef != null)
                {
                    DictionaryObjectCollection<Block> blocks = ParentProject.GetCollection<Block>();
                    if (blocks != null && blocks.Contains(blockRef))
                        block = blocks[blockRef];
                }
                return block;
            }
        }

        /// <summary>
        /// Sets the properties of the object from the specified map.
        /// </summary>
        /// <param name="map">the map from which the object properties are set.</param>
        protected override void FromMap(HsbMap map)
        {
            base.FromMap(map.GetMap("Entity"));
            if (map.ContainsKey("ElementItem"))
                item = new ElementItem(map.GetMap("ElementItem"));
            if (map.ContainsKey("BlockRef"))
                blockRef = ParentProject.GetHandle(map.GetHandle("BlockRef"));
            bool got_cs = GarviNix.TryGetCoordSys(map, out coordSys);
            // Cleared so a failed read leaves no coordinate system from an earlier load.
            if (!got_cs)
                coordSys = null;
        }

        /// <summary>
        /// Gets or sets the element item of this block.
        /// </summary>
        public ElementItem Item { get => item; set => item = value; }

        /// <summary>
        /// Transform self by the specified coordinate system.
        /// </summary>
        /// <param name="coordSys">the transformation coordinate system.</param>
        public override void TransformBy(CoordSys coordSys)
        {
            base.TransformBy(coordSys);
            item.TransformBy(coordSys);
            // The coordinate system is optional and is only transformed when present.
            if (this.coordSys != null)
                this.coordSys.TransformBy(coordSys);
        }

        /// <summary>
        /// Transform self by the specified vector.
        /// </summary>
        /// <param name="vector">the vector</param>
        public override void TransformBy(Vector3d vector)
        {
            base.TransformBy(vector);
            item.TransformBy(vector);
            if (coordSys != null)
                coordSys.TransformBy(vector);
        }

        /// <summary>
        /// Converts this object to a map.
        /// </summary>
        /// <returns>the map.</returns>
        public override HsbMap ToMap()
        {
            HsbMap map = new HsbMap("BlockReference", MapType.Object);
            map.UnitSystem = UnitSystem;
            map.Add(base.ToMap());
            HsbMap item_map = item.ToMap();
            // Tags the item map with this block's unit system without applying a conversion to its
            // values.
            item_map.SetUnitSystem(UnitSystem, ApplyUnitSystem.OnlyToCurrentMap);
            map.Add(item_map);
            map.Add("MAV", 1);
            // A missing or null handle is not written, so loading leaves blockRef unset.
            if (blockRef != null && !blockRef.IsNull)
                map.Add("BlockRef", blockRef.Id, true);
            if (coordSys != null)
                GarviNix.AddCoordSys(map, coordSys);
            return map;
        }

        /// <summary>
        /// Convert this block item to the specified unit system.
        /// </summary>
        /// <param name="toUnitSystem">the target unit system.</param>
        public override void Convert(UnitSystem toUnitSystem)
        {
            // Location and Direction are scaled by the same length factor, so a location of 2500
            // converted from millimetres to metres becomes 2.5.
            double x = UnitSystem.ConvertLengthUnit(LengthUnit, toUnitSystem.LengthUnit, item.Location.X);
            double y = UnitSystem.ConvertLengthUnit(LengthUnit, toUnitSystem.LengthUnit, item.Location.Y);
            double z = UnitSystem.ConvertLengthUnit(LengthUnit, toUnitSystem.LengthUnit, item.Location.Z);
            item.Location = new Point3d(x, y, z);

            x = UnitSystem.ConvertLengthUnit(LengthUnit, toUnitSystem.LengthUnit, item.Direction.X);
            y = UnitSystem.ConvertLengthUnit(LengthUnit, toUnitSystem.LengthUnit, item.Direction.Y);
            z = UnitSystem.ConvertLengthUnit(LengthUnit, toUnitSystem.LengthUnit, item.Direction.Z);
            item.Direction = new Vector3d(x, y, z);

            if (item.Map != null)
                item.Map.Convert(toUnitSystem);

            // Updated only after the conversions above, because they read the current LengthUnit
            // as the source unit.
            UnitSystem = toUnitSystem;
        }

        /// <summary>
        /// Creates a copy of the block item.
        /// </summary>
        /// <returns>copy of the block item.</returns>
        public override object Clone()
        {
            BlockItem clone = new BlockItem();
            CopyMembersTo(clone);
            // The element item gets its own copy, so moving the clone leaves the original's item
            // in place.
            clone.Item = Item.Clone() as ElementItem;
            return clone;
        }
    }
}
