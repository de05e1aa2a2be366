using lordaLio.Collections;
using NLog;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace lordaLio.BraneFen
{
    public class Group : HandledObject, IEntityContainer, IEntityReader, IEntityWriter
    {
        private static readonly Logger logger = LogManager.GetLogger("lordaLio.BraneFen.Group");
        

        // if true the groupd has an 'Element' inside
        private bool isElementFloorGroup = false;

        // Name of this Group's levels in order from Root to Child
        // e.g. { "parentgroup", "childgroup", "subchildgroup" }
        private readonly List<string> levels = new List<string>();

        private string name;
        private readonly EntityCollection<Entity> entities = new EntityCollection<Entity>();
        private double? floorHeight = null;
        private bool? isDeliverableContainer = null;

        
        internal Group(Handle handle) : base(handle)
        {
            this.floorHeight = null;
            isDeliverableContainer = null;
            EquivalentStory = 0;
        }

        /// <summary>
        /// If the map has no bIsDeliverableContainer, a floor group (internalLevel 2) defaults to
        /// deliverable. Name must be set before that, because internalLevel comes from the parsed
        /// levels.
        /// </summary>
        internal Group(HsbMap groupMap, Project parentProject)
        {
            this.UnitSystem = groupMap.UnitSystem.Clone();

            string handle = groupMap.GetHandle("Handle");
            this.Handle = parentProject.GetHandle(handle);

            Name = groupMap.GetString("Name");

            if (groupMap.ContainsKey("dFloorHeight"))
                FloorHeight = groupMap.GetDouble("dFloorHeight");

            if (groupMap.ContainsKey("bIsDeliverableContainer"))
                IsDeliverableContainer = (groupMap.GetInt("bIsDeliverableContainer") == 1);
            else if (this.internalLevel == 2)
                IsDeliverableContainer = true;

            EquivalentStory = groupMap.Get<int>("nEquivalentStory",0);

            ParentProject = parentProject;
        }

        #region IEntityContainer
        /// <summary>
        /// Only entities whose Owner matches this group's Owner are returned, so entities belonging
        /// to another container are left out.
        /// </summary>
        public IEnumerable<T> GetEntities<T>() where T : Entity
        {
            // Entities directly contained in the Group
            return entities.GetEntities<T>().Where(e => e.Owner == this.Owner);
        }

        public void AddEntity(Entity entity)
        {
            // The entity is registered with the project first, then kept by the group.
            ParentProject.AddEntity(entity);
            entities.Add(entity);

            if (entity is Element)
            {
                Element el = (Element)entity;
                // The first group at Level 1 to receive an element, and only one that has no floor
                // group yet, becomes that element's floor group.
                if (el.FloorGroup == null && this.Level == 1)
                {
                    el.FloorGroup = this;
                    isElementFloorGroup = true;
                }
            }
                
        }

        /// <summary>
        /// An element that loses its floor group causes this group to rescan, so the floor flag
        /// follows any remaining elements.
        /// </summary>
        public void RemoveEntity(Entity entity)
        {
            entities.Remove(entity.Handle);

            if (entity is Element)
            {
                Element el = (Element)entity;
                if(el.FloorGroup == this)
                {
                    el.FloorGroup = null;
                    CheckElementFloorGroup();
                }
            }
                
        }

        public bool Contains(Entity entity)
        {
            return entities.Contains(entity.Handle);
        }

        /// <summary>
        /// Returns the Entity with the given Handle or null if the Entity is not found.
        /// </summary>
        public Entity ResolveEntity(Handle handle)
        {
            // NOTE: This method must not create a proxy of the referenced Entity, if it's not found.

            if (!entities.Contains(handle))
                return null;

            return entities[handle];
        }
        #endregion

        internal void CheckElementFloorGroup()
        {
            foreach (Entity entity in entities)
            {
                if (entity is Element)
                {
                    isElementFloorGroup = true;
                    return;
                }
            }
            isElementFloorGroup = false;
        }

        public bool IsElementFloorGroup
        {
            get { return isElementFloorGroup; }
        }

        /// <summary>
        /// Gets or sets an integer Value indicating the Building Story counter if any
        /// </summary>
        public int EquivalentStory { get; set; }

        /// <summary>
        /// Adds and entity to this Group and removes the Entity if exists in any other group
        /// </summary>
        public void AddEntity(Entity entity, bool exclusive)
        {
            if (exclusive)
                foreach (Group group in ParentProject.Groups)
                    group.RemoveEntity(entity);

            this.AddEntity(entity);
        }

        /// <summary>
        /// Indicates whether this is the hidden GroupName &lt;none&gt;
        /// </summary>
        public bool IsElementGroup { get; internal set; }

        /// <summary>
        /// Gets whether the Group is an exportable Group (an Assembly) or not
        /// </summary>
        public bool IsDeliverableContainer
        {
            get
            {
                // A root group (one level) is never deliverable, and assignments to it are
                // ignored.
                if (this.internalLevel == 1)
                    return false;
    
                // Being an element floor group makes the group deliverable, but only once the flag
                // has been given a value; null counts as not deliverable.
                return (isDeliverableContainer.HasValue && (isDeliverableContainer.Value || isElementFloorGroup));
            }
            set
            {
                if (this.internalLevel == 1)
                    return;

                isDeliverableContainer = value;
            }
        }

        /// <summary>
        /// This is the number of path parts, from 1 to 3. Level is one less.
        /// </summary>
        internal int internalLevel { get { return levels.Count; } }

        /// <summary>
        /// Gets the level of this Group in the group tree. Zero is the root, (sub)floor is 1, first child is 2, etc.
        /// </summary>
        public int Level { get { return internalLevel - 1; } }


        public string Name
        {
            get { return name; }
            set
            {
                // ignore any trailing slashes or spaces
                string levelpart = value.TrimEnd(new char[] { '\\', ' ' });

                // Parse the levels from the Name
                // e.g. parentgroup\childgroup\grand\children
                // And add them to the levels array in order from root to child
                string[] value_parts = levelpart.Split(new char[] { '\\' }, 3, StringSplitOptions.RemoveEmptyEntries);

                levels.Clear();
                for (int i = 0; i < value_parts.Length; i++)
                {
                    if (value_parts[i].IndexOfAny(new char[] { '\\', '/', ':', '*', '?', '"', '<', '>', '|' }) >= 0)
                    {
                        // Warn User
                        logger.Warn("Illegal characters in the Group name '{0}' have been replaced with '_' characters.", levelpart);
                    }

                    // Replace all illegal characters in the name with underscores
                    string val = CheckAndReplace(value_parts[i]);

                    levels.Add(val);
                }

                // Now, assemble the Name back, removing empty levels that is parts left by rootgroup
                name = string.Join(@"\", levels.Where(s => !string.IsNullOrEmpty(s)).ToArray());
            }
        }
        private string CheckAndReplace(string name)
        {
            return name.Replace('\\', '_')
                .Replace('/', '_')
                .Replace(':', '_')
                .Replace('*', '_')
                .Replace('?', '_')
                .Replace('"', '_')
                .Replace('<', '_')
                .Replace('>', '_')
                .Replace('|', '_');
        }
        public Group GetParent()
        {
            if (this.internalLevel == 1)
            {
                return null;
            }
            string parent = GetParentName();
            // The parent is found by its exact name; null comes back if no such group exists in
            // the project.
            return ParentProject.Groups[parent];
        }
        public string GetParentName()
        {
            if (this.internalLevel == 1)
            {
                return null;
            }
            else
            {
                // take all intermediate levels
                IEnumerable<string> parts = this.levels.Take(this.internalLevel - 1);
                string parent = string.Empty;
                foreach (string item in parts)
                {
                    parent += item + @"\";
                }
                // For "a\b\c" this gives "a\b". A group with no levels also falls through to this
                // branch and gets an empty string.
                return parent.TrimEnd(new char[] { '\\' });
            }
        }
        /// <summary>
        /// Gets the individual parts of the path (names of the parent levels) from the root to the child, including its own name.
        /// </summary>
        public string[] GetParts()
        {
            return levels.ToArray();
        }

        /// <summary>
        /// Gets or sets the static floor height if this group represents a floor of a building. Otherwise 0.0 is returned or the value is ignored.
        /// </summary>
        [UnitTypeAttribute(UnitType.Length)]
        public double FloorHeight
        {
            get
            {
                // Only floor groups (internalLevel 2) keep a height; at other levels the setter
                // does nothing and the getter returns 0.
                if (this.internalLevel != 2)
                    return 0.0;
                if (this.floorHeight.HasValue)
                { return this.floorHeight.Value; }
                else
                { return 0; }
            }
            set
            {
                if (this.internalLevel != 2)
                    return;
                this.floorHeight = value;
            }
        }

        public override HsbMap ToMap()
        {
            HsbMap map = new HsbMap("Group", MapType.Object);
            map.UnitSystem = this.UnitSystem;
            map.Add("MAV", 1);
            map.Add("Handle", Handle.HandlePath, true);
            map.Add("Name", Name);

            if (this.internalLevel == 2)
            {
                if(floorHeight.HasValue)
                    map.Add("dFloorHeight", FloorHeight, UnitType.Length);

                map.Add("nEquivalentStory", EquivalentStory);
            }

            // For deliverable Groups and all sub-floor Groups we must always set IsDeliverableContainer
            if (internalLevel > 1 && isDeliverableContainer.HasValue)
                map.Add("bIsDeliverableContainer", IsDeliverableContainer == true ? 1 : 0);

            return map;
        }

        public override string ToString()
        {
            return Name;
        }

        public override HsbMap ToUpdateMap()
        {
            return ToMap();
        }

        /// <summary>
        /// The unit system is switched only when a floor height exists; a group with no height
        /// keeps its old unit system.
        /// </summary>
        public override void Convert(UnitSystem toUnitSystem)
        {
            if (this.floorHeight.HasValue)
            {
                floorHeight = UnitSystem.ConvertLengthUnit(this.UnitSystem.LengthUnit, toUnitSystem.LengthUnit, floorHeight.Value);
                this.UnitSystem = toUnitSystem;
            }
        }

    }

    public class GroupCollection : KeyedCollection<Handle, Group>
    {
        private Project parentProject;

        public GroupCollection(Project parentProject)
        {
            this.parentProject = parentProject;
        }

        protected override Handle GetKeyForItem(Group item)
        {
            return item.Handle;
        }

        /// <summary>
        /// Gets the group with the given path.
        /// </summary>
        public Group this[string name]
        {
            get
            {
                // Matching is ordinal and exact on the stored Name, which has already been
                // normalised; use TryGetByName for raw input.
                return this.FirstOrDefault(g => g.Name.Equals(name, StringComparison.Ordinal));
            }
        }

        public bool TryGetByHandle(Handle handle, out Group group)
        {
            if (Contains(handle))
            {
                group = this[handle];
                return true;
            }
            else
            {
                group = null;
                return false;
            }
        }

        /// <summary>
        /// Gets a group by path. The path is normalized the same way as a Group name before searching.
        /// </summary>
        public bool TryGetByName(string name, out Group group)
        {
            // A throwaway group normalises the path using the same rules as Name.
            Group searchKey = new Group(Handle.NullHandle);
            searchKey.Name = name;

            group = this[searchKey.Name];

            // return true if group was found, false otherwise
            return (group != null);
        }




        public Group Add(string name, double floorHeight)
        {
            // The group is created and named first, because FloorHeight is ignored unless the name
            // has two levels.
            Group group = Add(name);
            group.FloorHeight = floorHeight;
            group.ParentProject = parentProject;
            return group;
        }

        public Group Add(string name)
        {
            Group group = new Group(parentProject.NewHandle()) { Name = name };
            // The duplicate check uses the normalised Name, so it matches the stored Name of a
            // group that already exists.
            if (this[group.Name] != null)
            {
                throw new ArgumentException("A Group with the same name already exists in the Project.");
            }
            group.ParentProject = parentProject;
            base.Add(group);
            return group;
        }

        public HsbMap ToMap()
        {
            var vecMap = new HsbMap(MapType.List);
            foreach (var item in this)
            {
                vecMap.Add(item.ToMap());
            }
            return vecMap;
        }
    }
}
