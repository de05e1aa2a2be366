/*
 * Holds a building model: a store of entities keyed by handle, the subset of them that contain
 * other entities, groups, per-type collections of dictionary objects, and optional named
 * sub-projects. LoadEntities and LoadEntityContainers turn maps into entities, choosing a concrete
 * class per map key or one found by reflection in LoadCustomClasses, and then run each type's
 * post-load method. ExportModelX walks the same stores back into a map tree under "ProjectInfo",
 * "Model", "Group[]", "Collections" and "SubProject[]". AddEntity and RemoveEntity keep the entity
 * store, container list, groups and element-number cache in step, and ResolveEntity follows
 * handles through sub-projects and block references. The unit system is shared state: setting it
 * also replaces the static default, and incoming entities and maps are converted to it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using garviNix.Model;
using lordaLio.BraneFen.Comparers;
using lordaLio.Collections;
using NLog;

namespace lordaLio.BraneFen
{
    /// <summary>
    /// A project is top-level when ParentProject refers to itself, and a sub-project once
    /// AddSubProject has set a parent; several members (AddEntity, ResolveEntity, ExportModelX)
    /// behave differently in the two states.
    /// </summary>
    public class Project : IProject, IEntityContainer, IEntityReader, IEntityWriter, IConvertable, IMapX, IUnitSystemAware
    {
        #region Fields

        /// <summary>
        /// Starts as millimetres and degrees; the constructor sets it again through the UnitSystem
        /// property, which also writes the static default.
        /// </summary>
        private UnitSystem unitSystem = new UnitSystem(LengthUnit.Millimeter, AngleUnit.Degrees);
        private ProjectInfo projectInfo;
        /// <summary>
        /// RemoveEntity appends a DeletedEntity here only when the handle was really removed from
        /// the store; ExportModelX writes these when ExportConfiguration.IncludeDeletedEntities is
        /// set.
        /// </summary>
        private readonly List<Entity> deletedEntities = new List<Entity>();
        private readonly GroupCollection groups;
        /// <summary>
        /// Key is the item type. The value is a DictionaryObjectCollection&lt;key&gt; when created
        /// by GetCollection&lt;T&gt;, or a DictionaryObjectCollection&lt;DictionaryObject&gt; when
        /// created by GetDictObjectCollection. Values are stored as object, so Convert and
        /// GetCollectionsMap reach Convert, Count and ToMap on them by reflection.
        /// </summary>
        private readonly Dictionary<Type, object> collections;
        private readonly BvnDataSetCollection bvnDataSets;
        /// <summary>
        /// Every local entity added through AddEntity, including the children of containers,
        /// because AddEntity recurses into them.
        /// </summary>
        private readonly EntityCollection<Entity> entities = new EntityCollection<Entity>();
        /// <summary>
        /// The entities that implement IEntityContainer; GetElement(Entity) searches these and
        /// RemoveEntity detaches a removed entity from each of them.
        /// </summary>
        private readonly EntityCollection<Entity> entityContainers = new EntityCollection<Entity>();
        private readonly MMCommandCollection mmCommandQueue = new MMCommandCollection();
        private static readonly Logger logger;
        private static UnitSystem defaultUnitSystem;
        /// <summary>
        /// Sentinel assigned as ParentProject to removed entities; IsNull compares by reference and
        /// its id is Guid.Empty.
        /// </summary>
        public static readonly Project NullProject;

        /// <summary>
        /// Cache from element number to element, ignoring case. Entries can outlive a change of
        /// number, so GetElement checks the element's current number before trusting a hit.
        /// </summary>
        protected Dictionary<string, Element> NumberToElementLookup
        {
            get { return numberToElementLookup; }
        }

        /// <summary>
        /// Keys ignore case because the dictionary uses OrdinalIgnoreCase, so "Sub" and "SUB" name
        /// the same sub-project.
        /// </summary>
        public IDictionary<string, Project> SubProjects { get { return subprojects; } }

        /// <summary>
        /// Returns null when no sub-project has that name; TryGetValue leaves the out value null on
        /// a miss.
        /// </summary>
        public Project GetSubProject(string name)
        {
            Project subProject = null;
            subprojects.TryGetValue(name, out subProject);
            return subProject;
        }

        /// <summary>
        /// The constructor and ResetAsSubProject set this to the project itself; IsSubProject is
        /// true only when it points elsewhere.
        /// </summary>
        public Project ParentProject { get; set; }

        /// <summary>
        /// Called by AddSubProject. The SubProjectName set here is compared with a handle's
        /// ProjectName in AddEntity and ResolveEntity, so it must match the key the parent stores
        /// this project under.
        /// </summary>
        public void SetAsSubProject(Project parentProject, string subProjectName)
        {
            this.ParentProject = parentProject;
            this.ProjectInfo.SubProjectName = subProjectName;
        }

        /// <summary>
        /// Returns the project to the top-level state; the parent's SubProjects entry and the Block
        /// created for it by AddSubProject are left as they are.
        /// </summary>
        public void ResetAsSubProject()
        {
            this.ParentProject = this;
            this.ProjectInfo.SubProjectName = string.Empty;
        }

        /// <summary>
        /// Compared in ExportModelX to decide which passed-in entities belong to which sub-project;
        /// Guid.Empty only for NullProject.
        /// </summary>
        private Guid id;

        private Dictionary<string, Project> subprojects = new Dictionary<string, Project>(StringComparer.OrdinalIgnoreCase);
        private Dictionary<string, Element> numberToElementLookup = new Dictionary<string, Element>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Map key to Entity subclass carrying an EntityAttribute, filled by LoadCustomClasses and
        /// consulted by the default branch of LoadEntities.
        /// </summary>
        private readonly Dictionary<string, Type> entityTypes = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Keys have the form "TypeName[]" and are rebuilt by LoadCustomClasses through
        /// FindDictionaryObjectCollectionClasses.
        /// </summary>
        protected Dictionary<string, Type> dictionaryObjectCollectionTypes = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Names from CustomEntityAttribute; a key starting with "*" is a substring pattern, and
        /// TryGetCustomEntityType adds each script name it matches as an exact key.
        /// </summary>
        private readonly Dictionary<string, Type> customEntityTypes = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Assemblies searched by LoadCustomClasses after this project's own assembly;
        /// AddCustomTypesFrom and SetCustomTypesFrom only change this list and load no types
        /// themselves.
        /// </summary>
        private readonly List<Assembly> customTypeAssemblies = new List<Assembly>();
        private Dictionary<string, Type> customToolTypes = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
        private Dictionary<string, Type> customConstructionToolTypes = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
        private ExportConfiguration exportConfiguration;
        /// <summary>
        /// Chooses between the two branches of GetEntities, which GetElement, ApplyNumbers and
        /// GetUniqueElements rely on.
        /// </summary>
        private bool isSubProjectContentReturned = true;

        public bool IsSubProjectContentReturned
        {
            get { return isSubProjectContentReturned; }
            set { isSubProjectContentReturned = value; }
        }

        public bool IsSubProject
        {
            get { return this.ParentProject != this; }
        }
        #endregion

        /// <summary>
        /// Handlers answer by setting Entity on the event arguments.
        /// </summary>
        public event EventHandler<EntityResolveEventArgs> ResolveTslInst;

        /// <summary>
        /// Returns null when nobody subscribes. With several handlers, all run in order on the same
        /// arguments, and the value left in Entity by the last one to set it is returned.
        /// </summary>
        protected virtual Entity OnCustomTslInstance(string scriptName, HsbMap tslMap)
        {
            if (ResolveTslInst == null)
                return null;

            var args = new EntityResolveEventArgs(scriptName, tslMap);
            ResolveTslInst(this, args);
            return args.Entity;
        }

        /// <summary>
        /// Merges extrusion profiles from disk into the project's extrusion profile collection.
        /// Missing company folder means nothing happens. Profiles are matched by name ignoring
        /// case: an existing proxy is filled in from the file, an existing non-proxy is kept
        /// unchanged, and an unknown name is added.
        /// </summary>
        public void LoadExtrusionProfiles()
        {
            if (!Directory.Exists(GarviNix.CompanyPath))
                return;

            // The test runs on the full lower-cased path of each direct subfolder, so a company
            // path that itself contains "profile" selects every subfolder.
            var profileFolders = Directory.GetDirectories(GarviNix.CompanyPath).Where(s => s.ToLower().Contains("profile"));
            var extrusionProfiles = new List<ExtrusionProfile>();
            foreach (var profileFolder in profileFolders)
            {
                var di = new DirectoryInfo(profileFolder);
                // GetFiles with a plain name searches only the top level of that folder, so at
                // most one file per folder is read.
                var fileInfos = di.GetFiles("profiel.dat");
                if (fileInfos.Any())
                {
                    foreach (var fileInfo in fileInfos)
                    {
                        extrusionProfiles.AddRange(GarviNix.GetExtrusionProfilesFromProfileDat(fileInfo.FullName));
                    }
                }
            }

            var collection = GarviNix.GetExtrusionProfiles(this);
            // When two files define the same name, the first is added and the later one finds it,
            // changing it only if that earlier profile reports IsProxy.
            foreach (var datExtrusion in extrusionProfiles)
            {
                var ep = collection.FirstOrDefault(n => n.Name.Equals(datExtrusion.Name, StringComparison.InvariantCultureIgnoreCase));
                if (ep != null)
                {
                    if (ep.IsProxy)
                    {
                        // copy over all the infos
                        ep.CopyFrom(datExtrusion);
                    }
                }
                else
                {
                    collection.Add(datExtrusion);
                }
            }
        }

        /// <summary>
        /// Converts groups, entities and each typed or untyped dictionary collection to the target
        /// units, and then assigns UnitSystem, which also replaces the static DefaultUnitSystem.
        /// </summary>
        public void Convert(UnitSystem toUnitSystem)
        {
            foreach (Group group in groups)
                group.Convert(toUnitSystem);

            entities.Convert(toUnitSystem);

            Type gd = typeof(DictionaryObjectCollection<>);
            foreach (var collection in collections)
            {
                var expectedCollectionType = gd.MakeGenericType(collection.Key);

                // A collection from GetCollection<Block>() stored under typeof(Block) matches on
                // the first test; one created by GetDictObjectCollection(t) matches
                // DictionaryObjectCollection<DictionaryObject> on the second; any other value type
                // is skipped.
                if (collection.Value.GetType() != expectedCollectionType)
                {
                    expectedCollectionType = gd.MakeGenericType(typeof(DictionaryObject));
                    if (collection.Value.GetType() != expectedCollectionType)
                    {
                        continue;
                    }
                }

                // Convert is looked up by name on the closed generic type and invoked on the
                // stored collection.
                expectedCollectionType.GetMethod("Convert").Invoke(collection.Value, new object[] { toUnitSystem });
            }

            UnitSystem = toUnitSystem;
        }

        /// <summary>
        /// Static, so one value is shared by every project; each assignment to any project's
        /// UnitSystem (the constructor, Convert, AddSubProject) overwrites it, and the last one
        /// assigned wins.
        /// </summary>
        public static UnitSystem DefaultUnitSystem
        {
            get
            {
                if (defaultUnitSystem == null)
                {
                    defaultUnitSystem = new UnitSystem(LengthUnit.Millimeter, AngleUnit.Degrees);
                }
                return defaultUnitSystem;
            }
            set { defaultUnitSystem = value; }
        }

        /// <summary>
        /// Creates the typed collection on first request, so calling this adds a key to
        /// collections; use HasCollection to test without creating.
        /// </summary>
        public DictionaryObjectCollection<T> GetCollection<T>() where T : DictionaryObject
        {
            object existing;
            DictionaryObjectCollection<T> collection;
            if (!collections.TryGetValue(typeof(T), out existing))
            {
                // The collection is created on first request.
                collection = new DictionaryObjectCollection<T>(this);
                collections.Add(typeof(T), collection);
            }
            else
            {
                collection = existing as DictionaryObjectCollection<T>;
                // A custom collection loaded from a model map (GetDictObjectCollection) holds
                // DictionaryObject: its items move into a collection of T that takes its place.
                if (collection == null && existing is DictionaryObjectCollection<DictionaryObject> loaded)
                {
                    // Only items that are T are carried over; anything else in the loaded
                    // collection is dropped when it is cleared.
                    var items = loaded.OfType<T>().ToList();
                    loaded.Clear();
                    collection = new DictionaryObjectCollection<T>(this);
                    items.ForEach(i => collection.Add(i));
                    collections[typeof(T)] = collection;
                }
            }
            return collection;
        }

        /// <summary>
        /// Creates an untyped collection under t on first request. An existing entry is returned
        /// only when it is exactly DictionaryObjectCollection&lt;DictionaryObject&gt;; a typed
        /// collection stored by GetCollection&lt;T&gt; makes the as-cast yield null, since generic
        /// classes are not covariant.
        /// </summary>
        public DictionaryObjectCollection<DictionaryObject> GetDictObjectCollection(Type t)
        {
            object existing;
            if (collections.TryGetValue(t, out existing))
                return existing as DictionaryObjectCollection<DictionaryObject>;
            var collection = new DictionaryObjectCollection<DictionaryObject>(this);
            collections.Add(t, collection);
            return collection;
        }

        /// <summary>
        /// True only once a collection for t has been created, by either getter; it never creates
        /// one itself.
        /// </summary>
        public bool HasCollection(Type t)
        {
            return collections.ContainsKey(t);
        }

        /// <summary>
        /// Lazily walks every collection whose key is T or a subclass of T and yields the items
        /// that cast to T. With T as DictionaryObject, every collection whose key derives from
        /// DictionaryObject is visited.
        /// </summary>
        public IEnumerable<T> GetCollectionEntries<T>() where T : DictionaryObject
        {
            foreach (var collectionType in collections.Keys.Where(k => k == typeof(T) || k.IsSubclassOf(typeof(T))))
            {
                object collection;
                if (collections.TryGetValue(collectionType, out collection))
                {
                    foreach (var item in (IEnumerable)collection)
                    {
                        var entry = item as T;
                        if (entry != null)
                            yield return entry;
                    }
                }
            }
        }

        public bool IsNull
        {
            get { return this == NullProject; }
        }

        #region Constructors

        /// <summary>
        /// The instance constructor runs for NullProject and writes defaultUnitSystem through the
        /// UnitSystem setter, after which its random id is replaced by Guid.Empty.
        /// </summary>
        static Project()
        {
            logger = LogManager.GetLogger("lordaLio.BraneFen.Project");
            defaultUnitSystem = new UnitSystem(LengthUnit.Millimeter, AngleUnit.Degrees);
            NullProject = new Project();
            NullProject.id = Guid.Empty;
        }

        /// <summary>
        /// The ProjectInfo created by this() is discarded and replaced by a clone of the argument
        /// that points back at this project, so DrawingUnit comes from the passed info rather than
        /// from the constructor's unit system.
        /// </summary>
        public Project(ProjectInfo projectInfo)
            : this()
        {
            this.projectInfo = projectInfo.Clone() as ProjectInfo;
            this.projectInfo.Project = this;
        }

        /// <summary>
        /// ProjectInfo is created before the unit system, so DrawingUnit is copied from the unit
        /// system set two steps later. ParentProject is set to this last, which marks the project
        /// as top-level.
        /// </summary>
        public Project()
        {
            projectInfo = new ProjectInfo(this);
            UnitSystem = new UnitSystem(LengthUnit.Millimeter, AngleUnit.Degrees);
            groups = new GroupCollection(this);
            collections = new Dictionary<Type, object>();
            bvnDataSets = new BvnDataSetCollection();
            id = Guid.NewGuid();
            projectInfo.DrawingUnit = unitSystem.LengthUnit;
            exportConfiguration = null;
            ParentProject = this;
        }

        #endregion

        #region Import/Export

        /// <summary>
        /// Virtual so subclasses can choose what an export contains; the ExportConfiguration getter
        /// calls it lazily on first use.
        /// </summary>
        protected virtual ExportConfiguration CreateDefaultExportConfiguration()
        {
            return new ExportConfiguration().WithBodyData();
        }

        protected EntityCollection<Entity> Entities
        {
            get { return entities; }
        }

        protected EntityCollection<Entity> EntityContainers
        {
            get { return entityContainers; }
        }

        /// <summary>
        /// Built on first access; GetImportMap(ExportConfiguration) replaces the field, and that
        /// choice then applies to every later export too.
        /// </summary>
        public ExportConfiguration ExportConfiguration
        {
            get
            {
                if (exportConfiguration == null)
                    exportConfiguration = CreateDefaultExportConfiguration();
                return exportConfiguration;
            }
        }
        #endregion

        internal Handle NewHandle()
        {
            return Handle.NewHandle(this);
        }

        /// <summary>
        /// Wraps an existing handle id for this project; NewHandle asks Handle for a fresh one.
        /// </summary>
        internal Handle GetHandle(string handleId)
        {
            return new Handle(this, handleId);
        }

        internal Guid Guid { get { return id; } }

        /// <summary>
        /// Recreates millimetres and degrees if the field was nulled. The setter also replaces the
        /// static default shared by all projects.
        /// </summary>
        public UnitSystem UnitSystem
        {
            get
            {
                if (unitSystem == null)
                {
                    unitSystem = new UnitSystem(LengthUnit.Millimeter, AngleUnit.Degrees);
                }
                return unitSystem;
            }
            set
            {
                unitSystem = value;
                defaultUnitSystem = value;
            }
        }

        /// <summary>
        /// Trims the number first. A cache hit counts only if the element's current Number still
        /// equals the key ignoring case; otherwise every element from GetEntities is scanned with a
        /// culture-aware, case-insensitive comparison, and a match is cached under the trimmed
        /// number. Returns null when none matches.
        /// </summary>
        public Element GetElement(string elementNumber)
        {
            string elementNumberTrimmed = elementNumber.Trim();
            Element element;
            if (NumberToElementLookup.TryGetValue(elementNumberTrimmed, out element))
            {
                if (element.Number.Equals(elementNumberTrimmed, StringComparison.OrdinalIgnoreCase))
                    return element;
            }
            element = (from e in this.GetEntities<Element>() where e.Number.Equals(elementNumberTrimmed, StringComparison.CurrentCultureIgnoreCase) select e).FirstOrDefault();
            if (element != null)
                NumberToElementLookup[elementNumberTrimmed] = element;
            return element;
        }

        public ProjectInfo ProjectInfo
        {
            get { return projectInfo; }
            protected set { projectInfo = value; }
        }

        public GroupCollection Groups
        {
            get { return groups; }
        }

        public BvnDataSetCollection BvnDataSets
        {
            get { return bvnDataSets; }
        }

        public MMCommandCollection MMCommandQueue
        {
            get { return mmCommandQueue; }
        }

        public IEnumerable<Group> GetElementFloorGroups()
        {
            // Filters the groups flagged as element floor groups, evaluated lazily on enumeration.
            return from g in groups where g.IsElementFloorGroup select g;
        }


        /// <summary>
        /// Only entities whose Owner is this project, so children owned by a container entity are
        /// left out.
        /// </summary>
        public IEnumerable<T> GetLocalEntities<T>() where T : Entity
        {
            return entities.GetLocalEntities<T>().Where(e => e.Owner == this);
        }

        /// <summary>
        /// Entities reached through this project's block references, as each BlockReference reports
        /// them.
        /// </summary>
        public IEnumerable<T> GetExternalEntities<T>() where T : Entity
        {
            return entities.GetLocalEntities<BlockReference>().SelectMany(b => b.GetEntities<T>());
        }

        /// <summary>
        /// Replaces single elements by the ElementMulti that lists them. Example: elements W1, W2,
        /// W3 and a multi M listing W1 and W2 give W3 followed by M. Numbers compare with ordinal,
        /// case-sensitive equality, and each listed reference removes at most one matching element.
        /// </summary>
        public IEnumerable<Element> GetUniqueElements()
        {
            List<Element> elements = this.GetEntities<Element>().Where(e => !(e is ElementMulti)).ToList();
            var elementMultis = this.GetEntities<ElementMulti>().ToList();

            foreach (var elementMulti in elementMultis)
            {
                foreach (SingleElementRef sw in elementMulti.SingleElements)
                {
                    var el = elements.Find(e => e.Number == sw.Number);
                    if (el != null)
                        elements.Remove(el);
                }
            }

            foreach (var elementMulti in elementMultis)
            {
                elements.Add(elementMulti);
            }

            return elements;
        }

        /// <summary>
        /// Each child map of groupsMap becomes one Group added to Groups. LoadEntityContainers
        /// looks groups up by name, so groups must be loaded before element containers for the
        /// element-group flag to be set.
        /// </summary>
        protected void LoadGroups(HsbMap groupsMap)
        {
            foreach (HsbMap groupMap in groupsMap)
            {
                Group group = new Group(groupMap, this);
                Groups.Add(group);
            }
        }

        /// <summary>
        /// An empty list makes the overload below export all local entities.
        /// </summary>
        public HsbMap ExportModelX()
        {
            return ExportModelX(Enumerable.Empty<Entity>());
        }

        /// <summary>
        /// Writes project info, entities, deleted entities, groups, collections and, when
        /// configured, sub-projects into one map in this project's unit system. Passing entities
        /// limits the "Model" part to those, and also drives which sub-project entities are
        /// exported.
        /// </summary>
        public HsbMap ExportModelX(IEnumerable<Entity> entities)
        {
            // True both for null (null is not equal to true) and for an empty sequence.
            var isNullOrEmpty = entities?.Any() != true;

            HsbMap map = new HsbMap();
            map.SetUnitSystem(unitSystem);
            // The command queue is written only when it holds commands.
            if (mmCommandQueue.Count != 0)
                map.Add(MMCommandCollection.MMKey, mmCommandQueue.ToMap());

            var projectHsbMap = projectInfo.ToMap();
            map.Add("ProjectInfo", projectHsbMap);
            map.GetMap("ProjectInfo").SetUnitSystem(unitSystem);

            HsbMap entitiesMap = new HsbMap();
            map.Add("Model", entitiesMap);
            entitiesMap.UnitSystem = unitSystem;
            map.GetMap("Model").SetUnitSystem(unitSystem);

            // Caller-given entities are still filtered by IsLocal below, so non-local ones are
            // never written here.
            var entitiesToExport = isNullOrEmpty ? this.GetLocalEntities<Entity>() : entities;

            foreach (Entity entity in entitiesToExport.Where(e => e.IsLocal))
            {
                if (entity.IsValid())
                {
                    // OnlyChanges writes ToUpdateMap output instead of the full map; a null map is
                    // skipped, and any map in another unit system is converted before it is added.
                    if (this.ExportConfiguration.OnlyChanges)
                    {
                        var updateMap = entity.ToUpdateMap();
                        if (updateMap != null)
                        {
                            if (updateMap.UnitSystem != unitSystem)
                                updateMap.Convert(unitSystem);

                            entitiesMap.Add(updateMap);
                        }
                    }
                    else
                    {
                        var entityMap = entity.ToMap();
                        if (entityMap != null)
                        {
                            if (entityMap.UnitSystem != unitSystem)
                                entityMap.Convert(unitSystem);
                            
                            entitiesMap.Add(entityMap);
                        }
                    }
                }
            }

            if (this.ExportConfiguration.IncludeDeletedEntities)
            {
                // Deleted entities are written with ToMap as they are, with no IsValid check and
                // no unit conversion.
                deletedEntities.ForEach(e => entitiesMap.Add(e.ToMap()));
            }

            if (groups.Any())
            {
                HsbMap groupsMap = groups.ToMap();
                groupsMap.UnitSystem = unitSystem;
                map.Add("Group[]", groupsMap);
                map.GetMap("Group[]").UnitSystem = unitSystem;
            }

            // Every path reaches this call, so the exportConfiguration field is filled by the
            // getter before it is read directly in the sub-project branch below.
            HsbMap dictionaryMap = GetCollectionsMap(this.ExportConfiguration.IncludeUnreferencedCollections);

            // The data sets are written as one more entry inside the collections map.
            if (!bvnDataSets.IsEmpty)
                dictionaryMap.Add(bvnDataSets.ToMap());

            if (dictionaryMap.Any())
            {
                dictionaryMap.Convert(unitSystem);
                map.Add("Collections", dictionaryMap);
                map.GetMap("Collections").UnitSystem = unitSystem;
            }

            if (exportConfiguration.IncludeSubProjects && this.subprojects.Any())
            {
                // Shared by all sub-projects in the loop, so a referencing entity used by several
                // of them is written into this project's Model map once.
                var exportedEntities = new HashSet<Entity>();
                var subProjectListContainerMap = new HsbMap("SubProject[]");
                subProjectListContainerMap.UnitSystem = unitSystem;

                foreach (var subProject in this.subprojects.Values)
                {
                    HsbMap subProjectMap;
                    if (!isNullOrEmpty)
                    {
                        // Entities passed in that belong to this sub-project, matched by the
                        // project Guid; their handle ids select the sub-project's entities to
                        // export.
                        var entitiesInProject = entities.Where(e => e.ParentProject.id == subProject.id);
                        var entitiesToExportLookup = new HashSet<string>(from e in entitiesInProject select e.Handle.Id);

                        foreach (var entityModel in entitiesInProject)
                        {
                            // A nested handle ends with the handle of the referencing entity in
                            // this project, which is resolved and written into this project's own
                            // Model map so the sub-project entity can be reached.
                            if (entityModel.Handle.Handles.Any())
                            {
                                Entity entityReference = ResolveEntity(entityModel.Handle.Handles.LastOrDefault());
                                if (entityReference != null && !exportedEntities.Contains(entityReference))
                                {
                                    entitiesMap.Add(entityReference.ToMap());
                                    exportedEntities.Add(entityReference);
                                }
                            }
                        }

                        // Picks the matching entities from the sub-project's own store by handle
                        // id and exports it recursively with that selection.
                        var entitiesInProjectToExport = (from e in subProject.entities where entitiesToExportLookup.Contains(e.Handle.Id) select e).ToArray();
                        subProjectMap = subProject.ExportModelX(entitiesInProjectToExport);
                    }
                    else
                    {
                        // With no selection the sub-project exports all of its local entities.
                        subProjectMap = subProject.ExportModelX();
                    }
                    subProjectListContainerMap.UnitSystem = unitSystem;
                    // Every sub-project map goes under the same key "SubProject" inside
                    // "SubProject[]".
                    subProjectListContainerMap.Add("SubProject", subProjectMap);
                }
                map.Add(subProjectListContainerMap);
            }

            // The Model key is dropped when no entity was written, including when all selected
            // entities were filtered out.
            if (!entitiesMap.Any())
                map.Remove("Model");

            return map;
        }

        /// <summary>
        /// Copies the set into a new untyped collection owned by this project so its ToMap can be
        /// used.
        /// </summary>
        private DictionaryObjectCollection<DictionaryObject> HashSetToDictionaryList(HashSet<DictionaryObject> hashSet)
        {
            DictionaryObjectCollection<DictionaryObject> list = new DictionaryObjectCollection<DictionaryObject>(this);
            foreach (var obj in hashSet)
                list.Add(obj);
            return list;
        }

        [System.Obsolete("The GetImportMap is now obsolete. Use the ExportModelX method instead.")]
        public HsbMap GetImportMap(ExportConfiguration configuration)
        {
            exportConfiguration = configuration;
            return GetImportMap();
        }


        [System.Obsolete("The GetImportMap is now obsolete. Use the ExportModelX method instead.")]
        public HsbMap GetImportMap()
        {
            HsbMap map = new HsbMap();
            map.UnitSystem = unitSystem;
            HsbMap projectHsbMap = projectInfo.ToMap();
            map.Add("ProjectInfo", projectHsbMap);
            map.GetMap("ProjectInfo").UnitSystem = unitSystem;

            // Add model entities
            HsbMap entitiesMap = new HsbMap();
            foreach (Entity entity in this.GetEntities<Entity>())
            {
                if (entity.IsValid())
                {
                    if (this.ExportConfiguration.OnlyChanges)
                    {
                        var updateMap = entity.ToUpdateMap();
                        if (updateMap != null)
                            entitiesMap.Add(updateMap);
                    }
                    else entitiesMap.Add(entity.ToMap());
                }
            }

            if (entitiesMap.Count > 0)
            {
                map.Add("Model", entitiesMap);
                map.GetMap("Model").UnitSystem = unitSystem;
            }

            // Add groups
            if (groups.Count > 0)
            {
                HsbMap groupsMap = groups.ToMap();
                groupsMap.UnitSystem = unitSystem;
                map.Add("Group[]", groupsMap);
                map.GetMap("Group[]").UnitSystem = unitSystem;
            }

            HsbMap dictionaryMap = GetCollectionsMap(false);
            if (dictionaryMap.Count > 0)
            {
                map.Add("Collections", dictionaryMap);
                map.GetMap("Collections").UnitSystem = unitSystem;
            }

            return map;
        }

        /// <summary>
        /// Builds the "Collections" map from every non-empty typed or untyped collection. Without
        /// includeUnreferencedCollection, truss definitions, collection definitions and blocks are
        /// written only as far as local entities or definitions use them.
        /// </summary>
        private HsbMap GetCollectionsMap(bool includeUnreferencedCollection)
        {
            var collectionsMap = GarviNix.WithKey(new HsbMap(), "Collections");
            collectionsMap.SetUnitSystem(unitSystem);
            Type gd = typeof(DictionaryObjectCollection<>);
            foreach (var collection in collections)
            {
                var expectedCollectionType = gd.MakeGenericType(collection.Key);

                if (collection.Value.GetType() != expectedCollectionType)
                {
                    expectedCollectionType = gd.MakeGenericType(typeof(DictionaryObject));
                    if (collection.Value.GetType() != expectedCollectionType)
                    {
                        continue;
                    }
                }

                // Optimization: Only export collections that are in the model
                if (!includeUnreferencedCollection)
                {
                    // Truss Definitions
                    if (collection.Key == typeof(TrussDefinition))
                    {
                        // The HashSet removes repeats, so a definition used by many truss entities
                        // is written once; with none in use the collection is left out.
                        var trussDefinitions = new HashSet<DictionaryObject>(from t in this.GetLocalEntities<TrussEntity>() where t.Definition != null select t.Definition);
                        if (!trussDefinitions.Any()) continue;
                        collectionsMap.Add(HashSetToDictionaryList(trussDefinitions).ToMap());
                        continue;
                    }

                    // Collection Definitions
                    if (collection.Key == typeof(CollectionDefinition))
                    {
                        var collectionDefinitions = new HashSet<DictionaryObject>(from t in this.GetLocalEntities<CollectionEntity>() where t.Definition != null select t.Definition);
                        if (!collectionDefinitions.Any()) continue;
                        collectionsMap.Add(HashSetToDictionaryList(collectionDefinitions).ToMap());
                        continue;
                    }

                    // Dependency Block Collection
                    if (collection.Key == typeof(Block))
                    {
                        // Blocks come from local block references plus the blocks of every
                        // definition in the three definition collections, whether or not those
                        // definitions are in use.
                        IEnumerable<Block> blocks = 
                        from b in this.GetLocalEntities<BlockReference>() where b.Block != null select b.Block;

                        // Each GetCollection call is guarded by HasCollection because
                        // GetCollection would add a missing key to collections, which the outer
                        // loop is enumerating, and changing a Dictionary during enumeration
                        // throws.
                        if (HasCollection(typeof(CollectionDefinition)))
                        {
                            blocks = blocks.Concat(this.GetCollection<CollectionDefinition>().Select(d => d.Block));
                        }

                        if (HasCollection(typeof(TrussDefinition)))
                        {
                            blocks = blocks.Concat(this.GetCollection<TrussDefinition>().Select(d => d.Block));
                        }

                        if (HasCollection(typeof(MetalPartCollectionDefinition)))
                        {
                            blocks = blocks.Concat(this.GetCollection<MetalPartCollectionDefinition>().Select(d => d.Block));
                        }

                        if (!blocks.Any())
                            continue;

                        var blockDefinitions = new HashSet<DictionaryObject>(blocks);
                        collectionsMap.Add(HashSetToDictionaryList(blockDefinitions).ToMap());
                        continue;
                    }
                }

                // Count and ToMap are read by reflection on the closed collection type matched
                // above.
                if ((int)expectedCollectionType.GetProperty("Count").GetValue(collection.Value, null) == 0)
                    continue;

                var collectionObjectsMap = expectedCollectionType.GetMethod("ToMap").Invoke(collection.Value, null) as HsbMap;
                collectionsMap.Add(collectionObjectsMap);
            }

            return collectionsMap;
        }

        /// <summary>
        /// Lazily yields every group that contains the entity, in group order.
        /// </summary>
        internal IEnumerable<Group> GetGroups(Entity e)
        {
            foreach (Group group in groups)
                if (group.Contains(e))
                    yield return group;

            yield break;
        }

        /// <summary>
        /// Returns the first Element among the containers that contains the entity, or null.
        /// </summary>
        internal Element GetElement(Entity e)
        {
            foreach (IEntityContainer container in entityContainers)
            {
                if (container is Element && container.Contains(e))
                    return container as Element;
            }
            return null;
        }

        /// <summary>
        /// A non-proxy is returned unchanged; a proxy whose handle cannot be resolved is also
        /// returned unchanged.
        /// </summary>
        internal Entity ResolveEntity(Entity proxy)
        {
            if (!proxy.IsProxy)
                return proxy;
            return ResolveEntity(proxy.Handle) ?? proxy;
        }


        /// <summary>
        /// Detaches the entity whether or not it was stored: ParentProject becomes NullProject and
        /// Owner null. A DeletedEntity is recorded only when the handle was actually removed. Every
        /// container and group then drops the entity; a container also leaves entityContainers and
        /// passes each of its own children to its RemoveEntity. Cached element numbers pointing at
        /// it are cleared.
        /// </summary>
        public void RemoveEntity(Entity entity)
        {
            // Potential NullReferenceError Exception!
            bool removed = entities.Remove(entity.Handle);
            entity.ParentProject = NullProject;

            // Orphaned entities should have a null Owner property
            entity.Owner = null;

            if (removed)
                deletedEntities.Add(new DeletedEntity(entity));

            foreach (Entity e in entityContainers)
                ((IEntityContainer)e).RemoveEntity(entity);
            foreach (Group group in groups)
                group.RemoveEntity(entity);

            if (entity is IEntityContainer)
            {
                entityContainers.Remove(entity);
                IEntityContainer container = entity as IEntityContainer;
                // The child list is copied first so removal does not change the sequence being
                // walked.
                if (container != null)
                    foreach (Entity containerEntity in container.GetEntities<Entity>().ToList())
                        container.RemoveEntity(containerEntity);
            }

            var element = entity as Element;
            if (element != null)
            {
                // Several keys can point at one element, since GetElement and the loaders cache
                // under different spellings; all of them are collected before removing, as a
                // Dictionary cannot change while being enumerated.
                foreach (var item in NumberToElementLookup.Where(e => e.Value == element).ToArray())
                    NumberToElementLookup.Remove(item.Key);
            }
        }


        /// <summary>
        /// With the flag set, every stored entity except those owned by a Block is returned;
        /// otherwise only local entities owned by this project, where the extra Owner test repeats
        /// the one in GetLocalEntities.
        /// </summary>
        public virtual IEnumerable<T> GetEntities<T>() where T : Entity
        {
            return isSubProjectContentReturned
                ? entities.GetEntities<T>().Where(e => !(e.Owner is Block))
                : GetLocalEntities<T>().Where(e => e.Owner == this);
        }

        /// <summary>
        /// A non-local entity only gets this project as parent and owner and is not stored. A local
        /// one is first removed from any other real project, given a new handle when this is a
        /// sub-project and its handle names another project, and skipped if its handle path is
        /// already stored. Otherwise it is stored, owned by this project, its children are added
        /// recursively, a numbered Element is cached, and finally it is converted to the project's
        /// units.
        /// </summary>
        public virtual void AddEntity(Entity entity)
        {
            if (!entity.IsLocal)
            {
                entity.ParentProject = this;
                entity.Owner = this;
                return;
            }

            if (!entity.ParentProject.IsNull && entity.ParentProject != this)
                entity.ParentProject.RemoveEntity(entity);

            // Example: in sub-project "A", an entity whose handle names "" or "B" gets a handle
            // from NewHandle; one naming "a" keeps its handle because case is ignored.
            if (IsSubProject && !entity.Handle.ProjectName.Equals(projectInfo.SubProjectName, StringComparison.OrdinalIgnoreCase))
                entity.Handle = NewHandle();

            // On a duplicate handle path the method returns before ParentProject and Owner are
            // set.
            if (entities.Contains(new Handle(entity.Handle.HandlePath)))
                return;

            entities.Add(entity);
            entity.ParentProject = this;
            entity.Owner = this;

            if (entity is IEntityContainer)
            {
                entityContainers.Add(entity);

                // Each child goes through AddEntity as well, so it is stored and its Owner set to
                // this project; the loaders set Owner to the container afterwards.
                foreach (var containerEntity in (entity as IEntityContainer).GetEntities<Entity>())
                {
                    AddEntity(containerEntity);
                }

                // Update the lookup cache of entity number to element in the project
                var elementEntity = entity as Element;
                // Only container Elements with a non-empty number are cached, under the number as
                // it stands.
                if (elementEntity != null && !string.IsNullOrEmpty(elementEntity.Number))
                    NumberToElementLookup[elementEntity.Number] = elementEntity;
            }

            // Convert the entity unit system if entity unit system does not match the project,
            // for example, if the entity came from an ElementX.
            if (entity.LengthUnit != unitSystem.LengthUnit ||
                entity.AngleUnit != unitSystem.AngleUnit)
                entity.Convert(unitSystem);
        }

        public virtual bool Contains(Entity entity)
        {
            return entities.Contains(entity.Handle);
        }

        /// <summary>
        /// Public callers cannot reach a sub-project entity by a bare handle; it has to come
        /// through a block reference.
        /// </summary>
        public virtual Entity ResolveEntity(Handle handle)
        {
            return ResolveEntity(handle, false);
        }

        /// <summary>
        /// First a handle with no nested handles that names another project is refused unless
        /// allowSubProject is set. A handle naming this project (or none) is looked up directly. A
        /// top-level project looks a bare handle naming a sub-project up in that sub-project's
        /// store. A nested handle resolves its last handle through ParentProject, and the result,
        /// if an IEntityReader, resolves the full handle.
        /// </summary>
        internal Entity ResolveEntity(Handle handle, bool allowSubProject)
        {
            // In a top-level project SubProjectName is empty, so a bare handle naming "Sub" is
            // refused here and logged unless allowSubProject is true.
            if(!allowSubProject && !handle.Handles.Any() && handle.ProjectName != this.ProjectInfo.SubProjectName)
            {
                Project.logger.Error("Entity '{0}' from sub-project '{1}' can not be directly resolved without being referenced through a blockreference.", handle.HandlePath, handle.ProjectName);
                return null;
            }
            if (handle.ProjectName == string.Empty || handle.ProjectName.Equals(projectInfo.SubProjectName))
            {
                // Only bare handles are looked up directly; a nested one falls through to the
                // block-reference path.
                if (!handle.Handles.Any()  && entities.Contains(handle))
                    return entities[handle];
            }
            if (this.projectInfo.SubProjectName == string.Empty && handle.ProjectName != string.Empty && !handle.Handles.Any())
            {
                if (subprojects.ContainsKey(handle.ProjectName))
                {
                    var subProject = subprojects[handle.ProjectName];
                    if (subProject.entities.Contains(handle))
                        return subProject.entities[handle];
                }
            }
            else if(handle.Handles.Any())
            {
                // Example: a handle naming "Sub" with nested handles ending in h1 resolves h1 in
                // the parent project, which must be an IEntityReader such as a block reference,
                // and that reader resolves the whole handle.
                var blockReference = this.ParentProject.ResolveEntity(handle.Handles.LastOrDefault()) as IEntityReader;
                if (blockReference == null)
                    return null;
                try
                {
                    return blockReference.ResolveEntity(handle);
                }
                catch (UnresolvedEntityException ex)
                {
                    Project.logger.Error(ex.Message);
                    return null;
                }
            }
            return null;
        }

        /// <summary>
        /// Builds only element containers from the maps; keys it does not know give no entity and
        /// are skipped. An element with a floor group flags the group named floor group name, a
        /// backslash and element number, for example "00\W1", as an element group if it already
        /// exists. Numbered elements are cached, then added to the container and owned by it.
        /// </summary>
        internal void LoadEntityContainers(IEntityContainer container, HsbMap map)
        {
            foreach (HsbMap entityMap in map.GetEntries<HsbMap>())
            {
                Entity entity = null;
                switch (entityMap.Key.ToUpper())
                {
                    case "ELEMENTWALLSF":
                        entity = new ElementWallStickFrame(entityMap, this);
                        break;

                    case "ELEMENTMULTI":
                        entity = new ElementMulti(entityMap, this);
                        break;

                    case "ELEMENTROOF":
                        entity = new ElementRoof(entityMap, this);
                        break;

                    case "ELEMENTGENERIC":
                        entity = new lordaLio.BraneFen.ElementFiller.ElementGeneric(entityMap, this);
                        break;

                    case "ELEMENTROOFSIP":
                        entity = new ElementRoofSip(entityMap, this);
                        break;

                    case "ELEMENTWALLSIP":
                        entity = new ElementWallSip(entityMap, this);
                        break;

                    case "ELEMENTLOG":
                        entity = new ElementLog(entityMap, this);
                        break;
                }

                var element = entity as Element;
                if(element != null)
                {
                    if (element.FloorGroup != null)
                    {
                        string name = String.Format("{0}\\{1}", element.FloorGroup.Name, element.Number);
                        Group elementGroup = null;
                        if (Groups.TryGetByName(name, out elementGroup))
                        {
                            elementGroup.IsElementGroup = true;
                        }
                    }
                    // Update the lookup cache of entity number to element in the project
                    var elementNumber = element.Number;
                    // The key is the untrimmed number, while blank numbers are not cached.
                    if (!string.IsNullOrEmpty(elementNumber.Trim()))
                        NumberToElementLookup[elementNumber] = element;
                }

                if (entity != null)
                {
                    container.AddEntity(entity);
                    entity.Owner = container;
                }
            }
        }

        /// <summary>
        /// Builds entities from the maps, converting each map to targetUnitSystem first, adds each
        /// to the container with the container as owner, and only after every map is processed runs
        /// the post-load method found for each entity's type.
        /// </summary>
        internal void LoadEntities(IEntityContainer container, HsbMap entitiesMap, UnitSystem targetUnitSystem)
        {
            var postLoadActionCache = new Dictionary<Type, MethodInfo>();
            var knownEntityTypes = new Dictionary<Type, Type>();
            var entitiesWithPostLoadActions = new List<Entity>();
            var blockCollection = this.GetCollection<Block>(); // TSLs reference this collection later.
                                                               // Loading it before encountering any TSLs will ensure that the collection
                                                               // is properly ordered.
            
            foreach (HsbMap entityMap in entitiesMap.GetEntries<HsbMap>())
            {
                // A map is converted when either its length or its angle unit differs from the
                // target.
                if (entityMap.UnitSystem.LengthUnit != targetUnitSystem.LengthUnit ||
                    entityMap.UnitSystem.AngleUnit != targetUnitSystem.AngleUnit)
                    entityMap.Convert(targetUnitSystem);

                Entity entity = null;
                switch (entityMap.Key.ToUpper())
                {
                    case "BLOCKREFERENCE":
                        // A map with a BlockRef entry becomes a BlockReference; one without
                        // becomes a BlockItem.
                        if (entityMap.ContainsKey("BlockRef"))
                            entity = new BlockReference(entityMap, this);
                        else
                            entity = new BlockItem(entityMap, this);
                        break;

                    case "BEAM":
                        entity = new Beam(entityMap, this);
                        break;

                    case "SHEET":
                        entity = new Sheet(entityMap, this);
                        break;

                    case "SIP":
                        entity = new Sip(entityMap, this);
                        break;

                    case "OPENING":
                        entity = new Opening(entityMap, this);
                        break;

                    case "OPENINGSF":
                        entity = new OpeningStickFrame(entityMap, this);
                        break;

                    case "OPENINGLOG":
                        entity = new OpeningLog(entityMap, this);
                        break;

                    case "OPENINGSIP":
                        entity = new OpeningSip(entityMap, this);
                        break;

                    case "OPENINGROOF":
                        entity = new OpeningRoof(entityMap, this);
                        break;

                    case "SUPPORTROOF":
                        entity = new SupportRoof(entityMap, this);
                        break;

                    case "TOOLENT":
                        entity = new ToolEntity(entityMap, this);
                        break;

                    // A script name matching a custom entity type, exactly or by a "*" pattern,
                    // builds that type; otherwise a map with SubAssemblyName becomes a
                    // TslSubAssembly and any other a TslInstance.
                    case "TSLINST":
                        string scriptName = entityMap.GetString("ScriptName");
                        Type type;
                        // Check for TSL proxies.
                        if (this.TryGetCustomEntityType(scriptName.ToUpper(), out type))
                            entity = Activator.CreateInstance(type, entityMap, this) as Entity;
                        else if (entityMap.ContainsKey("SubAssemblyName"))
                            entity = new TslSubAssembly(entityMap, this);
                        else
                            entity = new TslInstance(entityMap, this);
                        break;

                    case "CONNECTOR":
                        entity = new Connector(entityMap, this);
                        break;

                    case "NAILLINE":
                        entity = new NailLine(entityMap, this);
                        break;

                    case "SAWLINE":
                        entity = new SawLine(entityMap, this);
                        break;

                    case "MILLLINE":
                        entity = new MillLine(entityMap, this);
                        break;

                    case "DRILLINELEMENT":
                        entity = new DrillInElement(entityMap, this);
                        break;

                    case "MARKERLINE":
                        entity = new MarkerLine(entityMap, this);
                        break;

                    case "NONAILAREA":
                        entity = new NoNailArea(entityMap, this);
                        break;

                    case "GRID":
                        entity = new Grid(entityMap, this);
                        break;

                    case "ROOFSECTION":
                        entity = new RoofSection(entityMap, this);
                        break;

                    case "EROOFPLANE":
                        entity = new ERoofPlane(entityMap, this);
                        break;

                    case "COLLECTIONENTITY":
                        entity = new CollectionEntity(entityMap, this);
                        break;
                    case "FASTENERASSEMBLYENT":
                        entity = new FastenerAssemblyEntity(entityMap, this);
                        break;
                    case "TRUSSENTITY":
                        entity = new TrussEntity(entityMap, this);
                        break;
                    case "METALPARTCOLLECTIONENT":
                        entity = new MetalPartCollectionEntity(entityMap, this);
                        break;
                    case "WALL":
                        entity = new Wall(entityMap, this);
                        break;
                    case "MASTERPANEL":
                        entity = new MasterPanel(entityMap, this);
                        break;
                    case "MASSGROUP":
                        entity = new MassGroup(entityMap, this);
                        break;
                    case "MASSELEMENT":
                        entity = new MassElement(entityMap, this);
                        break;
                    case "PERIMETEROUTLINE":
                        entity = new PerimeterOutline(entityMap, this);
                        break;
                    case "ENTITY":
                        // Deleted database entity
                        if (entityMap.ContainsKey("bDbErase"))
                            break;
                        entity = Entity.CreateEntity(entityMap, this);
                        break;

                    // keep these entity cases at the bottom. They are dupilicates of
                    // entities that are not expected to come from the PC.
                    case "ELEMENTGENERIC":
                        break;

                    case "ELEMENTROOFSIP":
                        break;

                    case "ELEMENTWALLSIP":
                        break;

                    case "ELEMENTLOG":
                        break;

                    case "ELEMENTROOF":
                        break;

                    case "ELEMENTWALLSF":
                        break;

                    case "ELEMENTMULTI":
                        break;

                    // Keys registered through EntityAttribute build their type with an (HsbMap,
                    // Project) constructor. Any exception, including a missing constructor, is
                    // logged and the map kept as a ProxyEntity, as is any unregistered key.
                    default:
                        string entityName = entityMap.Key;
                        if (this.TryGetEntityType(entityName.ToUpper(), out type))
                        {
                            try
                            {
                                // A plug-in type that fails to build is logged, and a proxy
                                // stands in for it.
                                entity = Activator.CreateInstance(type, entityMap, this) as Entity;
                            }
                            catch (Exception ex)
                            {
                                Project.logger.Warn(String.Format("Error creating entity '{0}'.", entityName), ex);
                                entity = new ProxyEntity(entityMap, this);
                            }
                        }
                        else
                        {
                            // This occurs when a model contains entities in a schema version not yet
                            // understood by the deserialization, or for entities that are simply unknown by the CNC.
                            entity = new ProxyEntity(entityMap, this);
                        }
                        break;
                }

                // Each runtime type is searched for a post-load method once. knownEntityTypes
                // holds types without one, postLoadActionCache types with one. Example: three Beam
                // maps where Beam declares a PostEntityLoad method: the first beam pays for the
                // reflection search and caches the method, the other two hit the cache, and all
                // three are queued.
                if (entity != null)
                {
                    var type = entity.GetType();
                    if (!knownEntityTypes.ContainsKey(type))
                    {
                        // create information that informs about the post deserialization state of this entity type
                        if (postLoadActionCache.ContainsKey(type))
                        {
                            // we have an entity that has a post-load-object and we have seen this type
                            entitiesWithPostLoadActions.Add(entity);
                        }
                        else
                        {
                            // we haven't seen this type (or haven't seen this type with a post load method
                            MethodInfo method;
                            if (this.TryGetPostLoadAction(type, out method))
                            {
                                // we've found a post load method
                                postLoadActionCache.Add(type, method);
                                entitiesWithPostLoadActions.Add(entity);
                            }
                            else
                            {
                                // we haven't seen this type before but we don't have to execute any post deserialization because
                                // the method can't be found
                                knownEntityTypes.Add(type, type);
                            }
                        }
                    }

                    // AddEntity sets Owner to the project, so it is set to the container
                    // afterwards; this also happens when AddEntity skipped a duplicate handle.
                    container.AddEntity(entity);
                    entity.Owner = container;
                }
            }

            // Post-load methods run in load order, only after every entity in this call has been
            // added to the container.
            foreach (Entity entity in entitiesWithPostLoadActions)
            {
                var type = entity.GetType();
                MethodInfo method = postLoadActionCache[type];
                // Invoked with no arguments, so a marked method has to be parameterless.
                method.Invoke(entity, null);
            }
        }
        
        /// <summary>
        /// DeclaredOnly limits the search to methods the type itself declares, so a marked method
        /// on a base class is not found for a subclass. The first marked method found is used.
        /// </summary>
        private bool TryGetPostLoadAction(Type type, out MethodInfo method)
        {
            var methods = type.GetMethods(BindingFlags.Public | BindingFlags.NonPublic |
                BindingFlags.Instance | BindingFlags.DeclaredOnly);
            method = (from m in methods
                           where m.GetCustomAttributes(typeof(PostEntityLoadAttribute), false).Count() > 0
                           select m).FirstOrDefault();
            return method != null;
        }
        
        /// <summary>
        /// The dictionary ignores case, so the caller's upper-casing does not change the result.
        /// </summary>
        protected  bool TryGetEntityType(string entityName, out Type entityType)
        {
            if (entityTypes.TryGetValue(entityName, out entityType))
                return true;
            return false;
        }

        /// <summary>
        /// Tries the exact name, then each "*" pattern as a case-insensitive substring. Example:
        /// pattern "*Hanger" matches script "MYHANGER01", which is then added as an exact key so
        /// the next lookup hits directly. If several patterns match, the dictionary's enumeration
        /// order decides.
        /// </summary>
        protected bool TryGetCustomEntityType(string entityName, out Type entityType)
        {
            if (customEntityTypes.TryGetValue(entityName, out entityType))
                return true;
            foreach (var entry in this.customEntityTypes)
            {
                if (entry.Key.StartsWith("*") && entityName.ToUpper().Contains(entry.Key.ToUpper().Substring(1)))
                {
                    entityType = entry.Value;
                    // The method returns right after adding, so the dictionary is not enumerated
                    // further after it changes.
                    customEntityTypes.Add(entityName, entityType);
                    return true;
                }
            }
            entityType = null;
            return false;
        }

        /// <summary>
        /// Assemblies are de-duplicated by full name ignoring case; their types become available
        /// only when LoadCustomClasses next runs.
        /// </summary>
        public void AddCustomTypesFrom(Assembly assembly)
        {
            if (customTypeAssemblies.Any(a => a.FullName.Equals(assembly.FullName, StringComparison.OrdinalIgnoreCase)))
                return;
            customTypeAssemblies.Add(assembly);
        }

        /// <summary>
        /// Clears the assembly list and the custom entity, tool and construction tool registries
        /// even for an empty array; entityTypes and the dictionary object collection types keep
        /// their contents until LoadCustomClasses runs.
        /// </summary>
        public void SetCustomTypesFrom(Assembly[] assemblies)
        {
            customTypeAssemblies.Clear();
            customEntityTypes.Clear();
            customToolTypes.Clear();
            customConstructionToolTypes.Clear();
            if (assemblies.Length == 0)
                return;
            customTypeAssemblies.AddRange(assemblies);
        }

        internal Dictionary<string, Type> CustomToolTypes
        {
            get { return customToolTypes; }
        }

        internal Dictionary<string, Type> CustomConstructionToolTypes
        {
            get { return customConstructionToolTypes; }
        }

        /// <summary>
        /// Keeps the first type for each full name and drops later ones; evaluated lazily, so each
        /// enumeration starts a fresh set.
        /// </summary>
        private IEnumerable<Type> Distinct(IEnumerable<Type> types)
        {
            var processedTypes = new HashSet<string>();
            foreach (var type in types)
            {
                if (processedTypes.Contains(type.FullName))
                    continue;
                processedTypes.Add(type.FullName);
                yield return type;
            }
            yield break;
        }

        /// <summary>
        /// Rebuilds all type registries. The project's runtime assembly is searched first, so its
        /// types win because each registry keeps the first name it sees. An assembly whose GetTypes
        /// throws ReflectionTypeLoadException contributes no types at all, since AddRange is never
        /// reached.
        /// </summary>
        protected void LoadCustomClasses()
        {
            customEntityTypes.Clear();
            customToolTypes.Clear();
            entityTypes.Clear();
            customConstructionToolTypes.Clear(); 
            var definedTypes = new List<Type>();
           
            var searchAssemblies = new List<Assembly>(customTypeAssemblies.Where(t => t != null));
            
            // Extensions defined in the Project.cs assembly will override any with the
            // same name in the user-defined libraries.
            searchAssemblies.Insert(0, this.GetType().Assembly);
            
            foreach (var assembly in searchAssemblies)
            {
                Project.logger.Trace("Searching '{0}' for custom types", assembly.Location);
                
                try
                {
                    definedTypes.AddRange(assembly.GetTypes());
                }
                catch (ReflectionTypeLoadException ex)
                {
                    Project.logger.Warn(String.Format("Error loading one or more types from '{0}'.", assembly.Location), ex);
                }
            }

            var uniqueTypes = Distinct(definedTypes);
            LoadCustomClasses(uniqueTypes);

            // The executing assembly is the one holding this code; when the runtime type is
            // Project itself its types are already in the list, and Distinct below removes the
            // repeats.
            var entryAssembly = Assembly.GetExecutingAssembly();
            var combinedTypes = uniqueTypes.ToList();
            if (!customTypeAssemblies.Contains(entryAssembly))
            {
                try
                {
                    combinedTypes.AddRange(entryAssembly.GetTypes());
                }
                catch (ReflectionTypeLoadException ex)
                {
                    Project.logger.Warn(String.Format("Error loading one or more types from '{0}'.", entryAssembly.Location), ex);
                }
            }
            dictionaryObjectCollectionTypes = FindDictionaryObjectCollectionClasses(Distinct(combinedTypes), logger);
        }

        /// <summary>
        /// Registers each DictionaryObject subclass with a DictionaryObjectCollectionAttribute
        /// under its short name plus "[]". Example: a type Foo gives "Foo[]". Short names from
        /// different namespaces collide, and the first one found is kept.
        /// </summary>
        private static Dictionary<string, Type> FindDictionaryObjectCollectionClasses(IEnumerable<Type> types, Logger logger)
        {
            var dictionaryObjectCollectionTypes = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
            foreach (Type type in types.Where(d => d.IsSubclassOf(typeof(DictionaryObject))))
            {
                DictionaryObjectCollectionAttribute attr;
                try
                {
                    attr = type.GetCustomAttributes(typeof(DictionaryObjectCollectionAttribute), true).FirstOrDefault() as DictionaryObjectCollectionAttribute;
                }
                catch (ReflectionTypeLoadException ex)
                {
                    logger.Warn(String.Format("Error loading one or more types from '{0}'.", type.Assembly.Location), ex);
                    continue;
                }

                if (attr != null)
                {
                    var name = type.Name + "[]";
                    if (dictionaryObjectCollectionTypes.ContainsKey(name))
                    {
                        logger.Trace("Dictionary object '({1}) {0}' already loaded.", type.FullName, name);
                        continue;
                    }
                    dictionaryObjectCollectionTypes[name] = type;
                    logger.Trace("Dictionary object '{0}' found.", type.FullName);
                }
            }
            return dictionaryObjectCollectionTypes;
        }

        /// <summary>
        /// Sorts each type into at most one registry by testing CustomEntity, then Entity, then
        /// CustomTool, then ConstructionTool; in each, the first type to claim a name keeps it and
        /// later ones are only traced.
        /// </summary>
        private void LoadCustomClasses(IEnumerable<Type> types)
        {
            if (types == null || types.Count() == 0)
                return;
            foreach (var type in types)
            {
                var typeAssembly = type.Assembly;
                if (type.IsSubclassOf(typeof(CustomEntity)))
                {
                    CustomEntityAttribute attr;
                    try
                    {
                        attr = type.GetCustomAttributes(typeof(CustomEntityAttribute), true).FirstOrDefault() as CustomEntityAttribute;
                    }
                    catch (ReflectionTypeLoadException ex)
                    {
                        Project.logger.Warn(String.Format("Error loading one or more types from '{0}'.", typeAssembly.Location), ex);
                        continue;
                    }

                    if (attr != null)
                    {
                        string name;
                        // An Exact search option registers the plain name; any other option
                        // registers "*" plus the name, which TryGetCustomEntityType treats as a
                        // substring pattern.
                        if (attr.SearchOption == CustomEntitySearchOption.Exact)
                            name = attr.Name;
                        else
                            name = "*" + attr.Name;

                        if (customEntityTypes.ContainsKey(name))
                        {
                            Project.logger.Trace("Custom entity '({1}) {0}' already loaded.", type.FullName, name);
                            continue;
                        }
                        customEntityTypes[name] = type;
                        Project.logger.Trace("CustomEntity '{0}' found.", type.FullName);
                    }
                }
                else if (type.IsSubclassOf(typeof(Entity)))
                {
                    EntityAttribute attr;
                    try
                    {
                        attr = type.GetCustomAttributes(typeof(EntityAttribute), true).FirstOrDefault() as EntityAttribute;
                    }
                    catch (ReflectionTypeLoadException ex)
                    {
                        Project.logger.Warn(String.Format("Error loading one or more types from '{0}'.", typeAssembly.Location), ex);
                        continue;
                    }

                    if (attr != null)
                    {
                        var name = attr.Name;
                        if (entityTypes.ContainsKey(name))
                        {
                            Project.logger.Trace("Custom entity '({1}) {0}' already loaded.", type.FullName, name);
                            continue;
                        }
                        entityTypes[name] = type;
                        Project.logger.Trace("Custom entity '{0}' found.", type.FullName);
                    }
                }
                else if (type.IsSubclassOf(typeof(CustomTool)))
                {
                    try
                    {
                        // The attribute is read without inheritance. No attribute registers the
                        // type name; an alias attribute registers both the type name and the
                        // alias; otherwise the attribute's name alone.
                        CustomToolAttribute attr = type.GetCustomAttributes(typeof(CustomToolAttribute), false).FirstOrDefault() as CustomToolAttribute;
                        string name;
                        string alias = null;
                        if (attr == null)
                            name = type.Name;
                        else if (attr.IsAlias)
                        {
                            alias = attr.Name;
                            name = type.Name;
                        }
                        else
                            name = attr.Name;
                        if (customToolTypes.ContainsKey(name))
                        {
                            Project.logger.Trace("Custom tool '({1}) {0}' already loaded.", type.FullName, name);
                            continue;
                        }
                        customToolTypes.Add(name, type);
                        Project.logger.Trace("Custom tool alias '({1}) {0}' found.", type.FullName, alias);

                        if (alias != null)
                        {
                            if (customToolTypes.ContainsKey(alias))
                            {
                                Project.logger.Trace("Custom tool alias '({1}) {0}' already loaded.", type.FullName, alias);
                                continue;
                            }
                            customToolTypes.Add(alias, type);
                        }
                        continue;
                    }
                    catch (ReflectionTypeLoadException ex)
                    {
                        Project.logger.Warn(String.Format("Error loading one or more types from '{0}'.", typeAssembly.Location), ex);
                        continue;
                    }
                }
                else if (typeAssembly != typeof(Project).Assembly && type.IsSubclassOf(typeof(ConstructionTool)))
                {
                    try
                    {
                        CustomConstructionToolAttribute attr = type.GetCustomAttributes(typeof(CustomConstructionToolAttribute), false).FirstOrDefault() as CustomConstructionToolAttribute;
                        string name;
                        if (attr == null)
                            name = type.Name;
                        else
                            name = attr.Name;
                        if (customConstructionToolTypes.ContainsKey(name))
                        {
                            Project.logger.Trace("Custom construction tool '({1}) {0}' already loaded.", type.FullName, name);
                            continue;
                        }
                        customConstructionToolTypes.Add(name, type);
                        Project.logger.Trace("Custom construction tool '({1}) {0}' found.", type.FullName, name);
                    }
                    catch (ReflectionTypeLoadException ex)
                    {
                        Project.logger.Warn(String.Format("Error loading one or more types from '{0}'.", typeAssembly.Location), ex);
                        continue;
                    }
                }
            }
        }

        #region Numbering

        /// <summary>
        /// Existing numbered objects are taken from GetEntities, so the IsSubProjectContentReturned
        /// flag affects which numbers count as taken.
        /// </summary>
        public void ApplyNumbers(IEnumerable<INumberedObject> objectsToNumber, NumberingSettings settings, NumberingMode mode, int startNumber)
        {
            var numberer = new NumberingEngine<INumberedObject>(new NumberingComparer(settings));
            var existingItems = GetEntities<Entity>().OfType<INumberedObject>();
            numberer.ApplyNumbers(objectsToNumber, existingItems, mode, startNumber);
        }
        #endregion

        #region IMapX Interface

        /// <summary>
        /// All IMapX members pass through to ProjectInfo, so sub-maps are stored on the project
        /// info.
        /// </summary>
        string[] IMapX.SubMapXKeys()
        {
            return projectInfo.SubMapXKeys();
        }

        bool IMapX.ContainsMapX(string key)
        {
            return projectInfo.ContainsMapX(key);
        }

        HsbMap IMapX.SubMapX(string key)
        {
            return projectInfo.SubMapX(key);
        }

        void IMapX.SetSubMapX(string key, HsbMap subMap)
        {
            projectInfo.SetSubMapX(key, subMap);
        }

        bool IMapX.RemoveSubMapX(string key)
        {
            return projectInfo.RemoveSubMapX(key);
        }

        #endregion

        // FamilyResolver
        internal T ResolveDictionaryObject<T>(T dictionaryObject) where T : DictionaryObject
        {
            // Ignore null and local dictionary objects
            if (dictionaryObject == null || dictionaryObject.ParentProject == this)
                return default(T);

            // Returns the object in this project's typed collection with the same handle.
            // Otherwise an external (non-internal) object is matched by name ignoring case, and
            // when nothing matches, the incoming object is added to the collection and returned.
            // Example: an external object "Pine" with a foreign handle resolves to the local
            // "PINE" if present.
            var dictionaryObjectCollection = this.GetCollection<T>();
            if (dictionaryObjectCollection.Contains(dictionaryObject.Handle))
                return dictionaryObjectCollection[dictionaryObject.Handle];

            T matchingObject = default(T);

            // Internal objects are matched only by handle, never by name.
            if (!dictionaryObject.IsInternal)
            {
                // External dictionaries don't have the same handle
                // Search the existing dictionary for an equivalent internal object
                matchingObject = dictionaryObjectCollection.Where(p => p.Name.Equals(dictionaryObject.Name, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
            }

            if (matchingObject == null)
            {
                dictionaryObjectCollection.Add(dictionaryObject);
                return dictionaryObject;
            }
            return matchingObject;
        }

        /// <summary>
        /// Accepts only when this project is top-level, the candidate is top-level and completely
        /// empty (no collections, sub-projects, entities, containers or groups), and the name is
        /// taken neither by a Block nor by another sub-project. It then marks the candidate as a
        /// sub-project, converts it to this unit system, registers it, and adds a Block under the
        /// same name.
        /// </summary>
        public bool AddSubProject(Project subProject, string name)
        {
            if (IsSubProject)
                return false;
            if (subProject.IsSubProject)
                return false;
            if (this.GetCollection<Block>().Contains(name))
                return false;
            if (SubProjects.ContainsKey(name))
                return false;
            // GetCollection creates collections on demand, so a candidate on which any collection
            // was requested counts as non-empty and is refused.
            if (subProject.collections.Any())
                return false;
            if (subProject.subprojects.Any())
                return false;
            if (subProject.Entities.Any())
                return false;
            if (subProject.EntityContainers.Any())
                return false;
            if (subProject.Groups.Any())
                return false;

            subProject.SetAsSubProject(this, name);
            // Convert also assigns the static DefaultUnitSystem through the UnitSystem setter.
            subProject.Convert(UnitSystem);
            SubProjects.Add(name, subProject);
            var blockItem = new Block(name, true);
            this.GetCollection<Block>().Add(blockItem);
            return true;
        }
    }
}
