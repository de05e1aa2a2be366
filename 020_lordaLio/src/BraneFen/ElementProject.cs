/*
 * Presents a subset of a project, namely the given elements plus their entities, through the same
 * IProject and IMapX members as a full project. One underlying project backs it: the shared parent
 * of every element. Most members pass straight through to that project. Entity queries, element
 * lookup and the no-argument export are narrowed to a set of entities captured at construction.
 * AddEntity and RemoveEntity change both the underlying project and that set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using lordaLio.Collections;
using lordaLio.Geometry;
using Element = lordaLio.BraneFen.Element;

namespace lordaLio.BraneFen
{
    public class ElementProject : IProject
    {
        /// <summary>
        /// The parent project shared by all given elements; anything changed through this wrapper
        /// is changed in that project.
        /// </summary>
        private readonly Project internalProject;
        private readonly GroupCollection groups;
        /// <summary>
        /// Same object as internalProject, seen as IMapX, so sub-map reads and writes act on the
        /// whole project's map data.
        /// </summary>
        private readonly IMapX mapX;
        /// <summary>
        /// The subset: each given element and every entity it returned from
        /// GetEntities&lt;Entity&gt;() at construction. Entities added later are included only if
        /// they go through AddEntity.
        /// </summary>
        private readonly HashSet<Entity> projectEntities;

        public IDictionary<string, Project> SubProjects { get; } = new Dictionary<string, Project>();

        public ElementProject(IEnumerable<Element> elements)
        {
            if(!elements.Any())
            {
                throw new ArgumentException("Element list cannot be empty.", nameof(elements));
            }

            // Grouping by ParentProject must give exactly one group, so a list whose elements
            // belong to different projects is rejected.
            if(elements.GroupBy(e => e.ParentProject).Count() > 1)
            {
                throw new ArgumentException("Element list contains content for more than one element.", nameof(elements));
            }

            this.internalProject = elements.FirstOrDefault().ParentProject;
            this.groups = new GroupCollection(internalProject);
            this.mapX = internalProject;
            // For elements A and B this yields A's entities, then A, then B's entities, then B;
            // the hash set drops any duplicates.
            var entities = elements.SelectMany(e => e.GetEntities<Entity>().Concat(new[] { e }));
            this.projectEntities = new HashSet<Entity>(entities);
        }

        #region IProject 

        public GroupCollection Groups => groups;

        public bool IsNull => false;

        public bool IsSubProject => internalProject.IsSubProject;

        public bool IsSubProjectContentReturned
        {
            get => internalProject.IsSubProjectContentReturned;
            set => this.internalProject.IsSubProjectContentReturned = value;
        }

        public MMCommandCollection MMCommandQueue => internalProject.MMCommandQueue;

        public Project ParentProject
        {
            get => internalProject.ParentProject;
            set => internalProject.ParentProject = value;
        }

        public ProjectInfo ProjectInfo => this.internalProject.ProjectInfo;

        public UnitSystem UnitSystem
        {
            get => internalProject.UnitSystem;
            set => internalProject.UnitSystem = value;
        }

        UnitSystem IUnitSystemAware.UnitSystem => ((IUnitSystemAware)internalProject).UnitSystem;

        public ExportConfiguration ExportConfiguration => this.internalProject.ExportConfiguration;

        public event EventHandler<EntityResolveEventArgs> ResolveTslInst;
        private void OnResolveTslInst(EntityResolveEventArgs e) => ResolveTslInst?.Invoke(this, e);

        /// <summary>
        /// Adds to the underlying project first and then to the subset, so an add that throws
        /// leaves the subset unchanged.
        /// </summary>
        public void AddEntity(Entity entity)
        {
            this.internalProject.AddEntity(entity);
            this.projectEntities.Add(entity);
        }

        /// <summary>
        /// Asks the whole underlying project, so an entity outside the subset still counts as
        /// contained.
        /// </summary>
        public bool Contains(Entity entity)
        {
            return this.internalProject.Contains(entity);
        }

        public void Convert(UnitSystem toUnitSystem)
        {
            this.internalProject.Convert(toUnitSystem);
        }

        /// <summary>
        /// Exports only the subset; the overload below exports whatever entities it is given.
        /// </summary>
        public HsbMap ExportModelX()
        {
            return this.internalProject.ExportModelX(projectEntities);
        }

        public HsbMap ExportModelX(IEnumerable<Entity> entities)
        {
            return this.internalProject.ExportModelX(entities);
        }

        public DictionaryObjectCollection<T> GetCollection<T>() where T : DictionaryObject
        {
            return this.internalProject.GetCollection<T>();
        }

        /// <summary>
        /// Matches Number case-insensitively among subset elements. Returns null when none matches,
        /// and whichever match the set yields first when several do.
        /// </summary>
        public Element GetElement(string elementNumber)
        {
            return this.projectEntities
                .Where(e => e is Element element && element.Number.Equals(elementNumber, StringComparison.OrdinalIgnoreCase))
                .Select(e => (Element)e)
                .FirstOrDefault();
        }

        public IEnumerable<Group> GetElementFloorGroups()
        {
            return this.internalProject.GetElementFloorGroups();
        }

        /// <summary>
        /// Keeps entities of the underlying project that are in the subset, or whose GetElement()
        /// result is in it. An entity that the underlying project ties to a subset element
        /// therefore appears even if it was not captured at construction.
        /// </summary>
        public IEnumerable<T> GetEntities<T>() where T: Entity
        {
            return this.internalProject.GetEntities<T>().Where(e => this.projectEntities.Contains(e) || this.projectEntities.Contains(e.GetElement()));
        }

        /// <summary>
        /// Yields nothing, so the subset reports no external entities, and GetLocalEntities returns
        /// the same sequence as GetEntities.
        /// </summary>
        public IEnumerable<T> GetExternalEntities<T>() where T: Entity
        {
            yield break;
        }

        public IEnumerable<T> GetLocalEntities<T>() where T: Entity
        {
            return this.GetEntities<T>();
        }

        /// <summary>
        /// Returns null for every name.
        /// </summary>
        public Project GetSubProject(string name)
        {
            return null;
        }

        /// <summary>
        /// Unique elements of the underlying project, narrowed to those in the subset.
        /// </summary>
        public IEnumerable<Element> GetUniqueElements()
        {
            return this.internalProject.GetUniqueElements().Where(e => this.projectEntities.Contains(e));
        }

        public void LoadExtrusionProfiles()
        {
            this.internalProject.LoadExtrusionProfiles();
        }

        public void RemoveEntity(Entity entity)
        {
            this.internalProject.RemoveEntity(entity);
            this.projectEntities.Remove(entity);
        }

        public Entity ResolveEntity(Handle handle)
        {
            return this.internalProject.ResolveEntity(handle);
        }
        #endregion

        #region IMapX

        public bool RemoveSubMapX(string key)
        {
            return this.mapX.RemoveSubMapX(key);
        }

        public void SetSubMapX(string key, HsbMap subMap)
        {
            this.mapX.SetSubMapX(key, subMap);
        }

        public HsbMap SubMapX(string key)
        {
            return this.mapX.SubMapX(key);
        }

        public string[] SubMapXKeys()
        {
            return this.mapX.SubMapXKeys();
        }

        public bool ContainsMapX(string key)
        {
            return this.mapX.ContainsMapX(key);
        }

        #endregion IMapX

        public void ApplyNumbers(IEnumerable<garviNix.Model.INumberedObject> objectsToNumber, NumberingSettings settings, garviNix.Model.NumberingMode mode, int startNumber)
        {
            internalProject.ApplyNumbers(objectsToNumber, settings, mode, startNumber);
        }
    }
}
