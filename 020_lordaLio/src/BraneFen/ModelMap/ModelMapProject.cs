/*
 * Builds a project from an HsbMap model map. Load records the target unit system and loads custom
 * classes, then takes a Clone of the source map, converts it if its unit system differs, and hands
 * it to LoadModel. LoadModel fills the project in a fixed order: subprojects, project info,
 * groups, typed and custom collections, entity containers and entities, BvN data sets, and the
 * command queue. Each collection loader clears that type's collection before filling it, so a load
 * replaces what an earlier one put there. Subprojects are separate ModelMapProject instances that
 * get the parent's unit system and point back to it through ParentProject.
 */
using lordaLio.BraneFen.ElementFiller;
using lordaLio.Collections;
using lordaLio.Formatters;
using NLog;
using System;
using System.Collections.Generic;

namespace lordaLio.BraneFen.ModelMap
{
    public class ModelMapProject : Project
    {
        /// <summary>
        /// Written to here only to warn when a custom collection type is met while a collection for
        /// that type already exists.
        /// </summary>
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();
        private readonly Dictionary<Handle, HsbMap> handleToMapLookup;

        /// <summary>
        /// Raised once for each entry under "Collections" whose key matches neither a registered
        /// custom key nor one of the known keys in LoadModel's switch; the event args carry that
        /// entry's map.
        /// </summary>
        public event EventHandler<HsbMapEventArgs> UnhandledCollection;

        private void OnUnhandledCollection(HsbMap collectionMap)
        {
            // Without this check, raising the event with no subscribers would dereference a null
            // delegate.
            if (UnhandledCollection != null)
            {
                UnhandledCollection(this, new HsbMapEventArgs(collectionMap));
            }
        }

        #region -> Constructor(s) <-

        /// <summary>
        /// Only sets up the lookup and loads nothing; LoadSubProject uses this constructor and then
        /// sets UnitSystem and ParentProject before calling LoadModel.
        /// </summary>
        public ModelMapProject()
        {
            handleToMapLookup = new Dictionary<Handle, HsbMap>();
        }

        /// <summary>
        /// Passes the map's own unit system, so Load finds no unit mismatch and skips conversion.
        /// </summary>
        public ModelMapProject(HsbMap modelMap)
            : this(modelMap, modelMap.UnitSystem)
        {
        }

        /// <summary>
        /// Chains to the parameterless constructor first so the lookup exists before Load runs.
        /// </summary>
        public ModelMapProject(HsbMap modelMap, UnitSystem unitSystem)
            : this()
        {
            Load(modelMap, unitSystem);
        }

        #endregion

        /// <summary>
        /// Turns each HsbMap entry under "Model" into an element when its key, ignoring case, names
        /// one of seven element kinds. Any other key leaves entityContainer null, and that entry is
        /// not added here. Entities themselves are read from the same map afterwards by
        /// LoadEntities.
        /// </summary>
        private void LoadEntityContainers(HsbMap modelMap)
        {
            // load entity containers
            foreach (HsbMap entityContainerMap in modelMap.GetEntries<HsbMap>())
            {
                Entity entityContainer = null;
                // ToUpper makes the match case-insensitive, so "ElementRoof" and "ELEMENTROOF"
                // both build an ElementRoof.
                switch (entityContainerMap.Key.ToUpper())
                {
                    case "ELEMENTWALLSF":
                        entityContainer = new ElementWallStickFrame(entityContainerMap, this);
                        break;
                    case "ELEMENTMULTI":
                        entityContainer = new ElementMulti(entityContainerMap, this);
                        break;
                    case "ELEMENTROOF":
                        entityContainer = new ElementRoof(entityContainerMap, this);
                        break;
                    case "ELEMENTGENERIC":
                        entityContainer = new ElementGeneric(entityContainerMap, this);
                        break;
                    case "ELEMENTROOFSIP":
                        entityContainer = new ElementRoofSip(entityContainerMap, this);
                        break;
                    case "ELEMENTWALLSIP":
                        entityContainer = new ElementWallSip(entityContainerMap, this);
                        break;
                    case "ELEMENTLOG":
                        entityContainer = new ElementLog(entityContainerMap, this);
                        break;
                }
                // Only containers that are an Element take part in the group flag and number
                // index; a null container for an unknown key fails this test too.
                Element element = entityContainer as Element;
                if (element != null)
                {
                    if (element.FloorGroup != null)
                    {
                        // The group name is the floor group's name, a backslash, then the element
                        // number, e.g. floor group "F1" and number "W1" give "F1\W1". It only
                        // finds something if LoadGroups has already run, which is why groups load
                        // before "Model".
                        string elementGroupName = string.Format("{0}\\{1}", element.FloorGroup.Name,
                                                                element.Number);
                        Group elementGroup;
                        if (Groups.TryGetByName(elementGroupName, out elementGroup))
                        {
                            elementGroup.IsElementGroup = true;
                        }
                    }
                    // Numbers that are empty or only whitespace are kept out of the index.
                    if (!string.IsNullOrEmpty(element.Number.Trim()))
                    {
                        // The indexer overwrites, so a later element with the same number replaces
                        // the earlier one. The key is stored untrimmed, so " W1" and "W1" are
                        // separate keys.
                        this.NumberToElementLookup[element.Number] = element;
                    }
                }

                // Unrecognized keys reach here with null and are not added.
                if (entityContainer != null)
                    AddEntity(entityContainer);
            }
        }

        /// <summary>
        /// Uses the map's own unit system, so no conversion takes place.
        /// </summary>
        public void Load(HsbMap sourceModelMap)
        {
            Load(sourceModelMap, sourceModelMap.UnitSystem);
        }

        /// <summary>
        /// UnitSystem is set before LoadCustomClasses and before the comparison below, which checks
        /// the map against the newly set value.
        /// </summary>
        public void Load(HsbMap sourceModelMap, UnitSystem unitSystem)
        {
            UnitSystem = unitSystem;
            LoadCustomClasses();
            // Convert below acts on the object Clone returns, not on sourceModelMap.
            HsbMap modelMap = sourceModelMap.Clone() as HsbMap;
            if (modelMap.UnitSystem != unitSystem)
            {
                modelMap.Convert(UnitSystem);
            }

            // The top-level project is its own parent; subprojects get the loading project as
            // their parent in LoadSubProject.
            ParentProject = this;
            LoadModel(modelMap);
        }

        /// <summary>
        /// Converts the given map in place when its unit system differs, then builds a child
        /// project with the same unit system and this project as its parent. It loads the child
        /// with LoadModel, so nested "SubProject[]" entries recurse the same way.
        /// </summary>
        private Project LoadSubProject(HsbMap modelMap)
        {
            if (modelMap.UnitSystem != UnitSystem)
            {
                modelMap.Convert(UnitSystem);
            }
            ModelMapProject sub = new ModelMapProject
            {
                UnitSystem = UnitSystem,
                ParentProject = this
            };
            sub.LoadModel(modelMap);
            return sub;
        }

        /// <summary>
        /// The order of steps matters. Groups must exist before LoadEntityContainers looks them up
        /// by name. Known collections are loaded before unhandled ones are reported, and BvN data
        /// sets are read only after the model's entities.
        /// </summary>
        private void LoadModel(HsbMap modelMap)
        {
            // 1a.) Load subprojects
            if (modelMap.ContainsKey("SubProject[]"))
            {
                // Only entries keyed "SubProject" inside "SubProject[]" are loaded.
                foreach (HsbMap submmm in modelMap.GetMap("SubProject[]").GetEntries<HsbMap>("SubProject"))
                {
                    Project subProject = LoadSubProject(submmm);
                    // Subprojects are keyed by the SubProjectName that each child read from its
                    // own "ProjectInfo".
                    this.SubProjects.Add(subProject.ProjectInfo.SubProjectName, subProject);
                }
            }

            // 1b.) Load ProjectInfo
            if (modelMap.ContainsKey("ProjectInfo"))
            {
                // If there is no "ProjectInfo" key, the existing ProjectInfo is left as it was.
                ProjectInfo = new ProjectInfo(modelMap.GetMap("ProjectInfo"), this);
            }

            // 2.) Load Groups first
            if (modelMap.ContainsKey("GROUP[]"))
            {
                HsbMap groupsMap = modelMap.GetMap("GROUP[]");
                LoadGroups(groupsMap);
            }
            // 3.) Load any collections
            if (modelMap.ContainsKey("Collections"))
            {
                HsbMap collectionsMap = modelMap.GetMap("Collections");

                // 3.1) Load Extrusion Profiles
                if (collectionsMap.ContainsKey("ExtrProfile[]"))
                {
                    LoadCollection<ExtrusionProfile>(collectionsMap.GetMap("ExtrProfile[]"));
                }

                // 3.2) Check for TSL scripts
                if (collectionsMap.ContainsKey("TslScript[]"))
                {
                    LoadTslScripts(collectionsMap.GetMap("TslScript[]"));
                }

                // 3.3) Check for CurvedStyles
                if (collectionsMap.ContainsKey("CurvedStyle[]"))
                {
                    LoadCurvedStyles(collectionsMap.GetMap("CurvedStyle[]"));
                }

                // 3.4) Check for ElementFillerStyle
                if (collectionsMap.ContainsKey("ElementFillerStyle[]"))
                {
                    LoadElementFillerStyles(collectionsMap.GetMap("ElementFillerStyle[]"));
                }

                // 3.5) Check for ElementsConnectionData
                if (collectionsMap.ContainsKey("ElementsConnectionData[]"))
                {
                    LoadElementsConnectionData(collectionsMap.GetMap("ElementsConnectionData[]"));
                }

                // 3.6) Check for ElementWallSipStyle
                if (collectionsMap.ContainsKey("ElementWallSipStyle[]"))
                {
                    LoadElementWallSipStyles(collectionsMap.GetMap("ElementWallSipStyle[]"));
                }

                // 3.7) Check for ElementRoofSipStyle
                if (collectionsMap.ContainsKey("ElementRoofSipStyle[]"))
                {
                    LoadElementRoofSipStyles(collectionsMap.GetMap("ElementRoofSipStyle[]"));
                }

                // 3.8) Check for LamDistributionStyle
                if (collectionsMap.ContainsKey("LamDistributionStyle[]"))
                {
                    LoadCollection<LamDistributionStyle>(collectionsMap.GetMap("LamDistributionStyle[]"));
                }

                // 4.) Check for Blocks
                if (collectionsMap.ContainsKey("Block[]"))
                {
                    LoadBlocks(collectionsMap.GetMap("Block[]"));
                }

                // 5.) Check for generic collection definitions
                if (collectionsMap.ContainsKey("CollectionDefinition[]"))
                {
                    LoadCollectionDefinitions(collectionsMap.GetMap("CollectionDefinition[]"));
                }

                // 6.) Check for truss definitions
                if (collectionsMap.ContainsKey("TrussDefinition[]"))
                {
                    LoadTrussDefinitions(collectionsMap.GetMap("TrussDefinition[]"));
                }

                // 6.Fast) Check for fastener assembly definitions
                if (collectionsMap.ContainsKey("FastenerAssemblyDef[]"))
                {
                    LoadFastenerAssemblyDefinitions(collectionsMap.GetMap("FastenerAssemblyDef[]"));
                }

                // 7.) Check for metal part collection definitions
                if (collectionsMap.ContainsKey("MetalPartCollectionDef[]"))
                {
                    LoadMetalPartCollectionDefinitions(collectionsMap.GetMap("MetalPartCollectionDef[]"));
                }

                // 8.) Load WindowStyles
                if (collectionsMap.ContainsKey("WindowStyle[]"))
                {
                    LoadCollection<WindowStyle>(collectionsMap.GetMap("WindowStyle[]"));
                }

                // 9.) Load DoorStyles
                if (collectionsMap.ContainsKey("DoorStyle[]"))
                {
                    LoadCollection<DoorStyle>(collectionsMap.GetMap("DoorStyle[]"));
                }

                // 9.) Load WAStyles
                if (collectionsMap.ContainsKey("WindowAssemblyStyle[]"))
                {
                    LoadCollection<WindowAssemblyStyle>(collectionsMap.GetMap("WindowAssemblyStyle[]"));
                }

                // 9.) Load WallStyles
                if (collectionsMap.ContainsKey("WallStyle[]"))
                {
                    LoadCollection<WallStyle>(collectionsMap.GetMap("WallStyle[]"));
                }

                // 10.) Load SIP Styles
                if (collectionsMap.ContainsKey("SipStyle[]"))
                {
                    LoadCollection<SipStyle>(collectionsMap.GetMap("SipStyle[]"));
                }

                // 11.) Load MasterPanelStyles
                if (collectionsMap.ContainsKey("MasterPanelStyle[]"))
                {
                    LoadCollection<MasterPanelStyle>(collectionsMap.GetMap("MasterPanelStyle[]"));
                }

                // 12.) Load SQStyles
                if (collectionsMap.ContainsKey("SurfaceQualityStyle[]"))
                {
                    LoadCollection<SurfaceQualityStyle>(collectionsMap.GetMap("SurfaceQualityStyle[]"));
                }


                // 9.xx) Check for any custom class collections.
                foreach (KeyValuePair<string, Type> kvp in dictionaryObjectCollectionTypes)
                {
                    // A null result means the collections map has no entry for this registered
                    // key, and that type is skipped.
                    HsbMap entry = collectionsMap.GetMap(kvp.Key);
                    if (entry != null)
                    {
                        Type dictObjType = kvp.Value;
                        // Only the first fill of a type goes ahead; if a collection for the type
                        // already exists it is left untouched and only a warning is logged.
                        if (!HasCollection(dictObjType))
                        {
                            DictionaryObjectCollection<DictionaryObject> collection = GetDictObjectCollection(dictObjType);
                            collection.Clear();
                            foreach (HsbMap map in entry.GetEntries<HsbMap>())
                            {
                                DictionaryObject dictObject = null;
                                try
                                {
                                    // Each custom type is built from its entry map and this
                                    // project. A failing constructor is swallowed, and a result
                                    // that isn't a DictionaryObject becomes null through "as";
                                    // either way the entry is dropped and loading goes on.
                                    dictObject = Activator.CreateInstance(dictObjType, map, this) as DictionaryObject;
                                }
                                catch (Exception)
                                {
                                }
                                if (dictObject != null)
                                {
                                    collection.Add(dictObject);
                                }
                            }
                        }
                        else
                        {
                            logger.Warn("duplicate collection for type " + dictObjType.FullName);
                        }
                    }
                }

                // This pass only reports collections; every collection with a registered custom
                // key, or with one of the keys loaded above and listed below, is passed over, and
                // any other key raises UnhandledCollection.
                foreach (HsbMap entry in collectionsMap.GetEntries<HsbMap>())
                {
                    // The registered custom keys are compared ignoring case (string.Compare with
                    // ignoreCase true), so such entries are never reported as unhandled.
                    bool isDictionaryObject = false;
                    foreach (KeyValuePair<string, Type> kvp in dictionaryObjectCollectionTypes)
                    {
                        if (string.Compare(entry.Key, kvp.Key, true) == 0)
                        {
                            isDictionaryObject = true;
                            break;
                        }
                    }
                    if (!isDictionaryObject)
                    {
                        // This switch is the list of built-in keys treated as handled; a new
                        // loader above also needs its key here, or its entries are reported too.
                        // "BVNDATASET[]" is listed here even though it is loaded later, in step
                        // 12.
                        switch (entry.Key.ToUpper())
                        {
                            case "EXTRPROFILE[]":
                            case "TSLSCRIPT[]":
                            case "CURVEDSTYLE[]":
                            case "ELEMENTFILLERSTYLE[]":
                            case "LAMDISTRIBUTIONSTYLE[]":
                            case "BVNDATASET[]":
                            case "BLOCK[]":
                            case "COLLECTIONDEFINITION[]":
                            case "TRUSSDEFINITION[]":
                            case "METALPARTCOLLECTIONDEF[]":
                            case "WINDOWSTYLE[]":
                            case "DOORSTYLE[]":
                            case "WINDOWASSEMBLYSTYLE[]":
                            case "FASTENERASSEMBLYDEF[]":
                            case "ELEMENTSCONNECTIONDATA[]":
                            case "ELEMENTWALLSIPSTYLE[]":
                            case "ELEMENTROOFSIPSTYLE[]":
                            case "WALLSTYLE[]":
                            case "SIPSTYLE[]":
                            case "MASTERPANELSTYLE[]":
                            case "SURFACEQUALITYSTYLE[]":
                                break;
                            default:
                                // Subscribers get the raw entry map. At this point no entity
                                // containers or entities have been loaded yet.
                                OnUnhandledCollection(entry);
                                break;
                        }
                    }
                }
            }

            // 10.) Load any Entity Containers
            if (modelMap.ContainsKey("Model"))
            {
                HsbMap entityContainersMap = modelMap.GetMap("Model");
                // Element containers go in before LoadEntities reads the same "Model" map.
                LoadEntityContainers(entityContainersMap);
                // 11.) Load Entities
                LoadEntities(this, entityContainersMap, UnitSystem);
            }

            // 12.) Load any BvN data sets
            if ((modelMap.ContainsKey("Collections")) && (modelMap.GetMap("Collections").ContainsKey("BvnDataSet[]")))
            {
                // BvN data sets are read after the entities; each one refers to beams by handle
                // through BeamProxy objects.
                LoadBvnDataSets(modelMap.GetMap("Collections").GetMap("BvnDataSet[]"));
            }


            if (modelMap.ContainsKey(MMCommandCollection.MMKey))
            {
                // The command queue is read last, from the entry under MMCommandCollection.MMKey.
                MMCommandQueue.FromMap(modelMap.GetMap(MMCommandCollection.MMKey));
            }
        }

        /// <summary>
        /// Builds T through a constructor that takes only the HsbMap, for every HsbMap entry
        /// whatever its key. Unlike the custom-class path, a failing or missing constructor throws
        /// out of the whole load.
        /// </summary>
        private void LoadCollection<T>(HsbMap collectionMap) where T : DictionaryObject
        {
            DictionaryObjectCollection<T> collection = this.GetCollection<T>();
            collection.Clear();
            foreach (HsbMap map in collectionMap.GetEntries<HsbMap>())
            {
                T dictObject = (T) Activator.CreateInstance(typeof(T), map);
                collection.Add(dictObject);
            }
        }

        /// <summary>
        /// Only entries keyed "BLOCK" become blocks, and each one is built with this project.
        /// </summary>
        private void LoadBlocks(HsbMap blocksMap)
        {
            DictionaryObjectCollection<Block> blocks = this.GetCollection<Block>();
            blocks.Clear();
            foreach (HsbMap blockMap in blocksMap.GetEntries<HsbMap>("BLOCK"))
            {
                Block block = new Block(blockMap, this);
                blocks.Add(block);
            }
        }

        private void LoadMetalPartCollectionDefinitions(HsbMap metalPartDefinitionsMap)
        {
            DictionaryObjectCollection<MetalPartCollectionDefinition> metalPartCollectionDefinitions = this.GetCollection<MetalPartCollectionDefinition>();
            metalPartCollectionDefinitions.Clear();
            foreach (HsbMap metalPartCollectionDefinitionMap in metalPartDefinitionsMap.GetEntries<HsbMap>("MetalPartCollectionDef"))
            {
                MetalPartCollectionDefinition metalPartCollectionDefinition = new MetalPartCollectionDefinition(metalPartCollectionDefinitionMap, this);
                // A definition whose Block resolved to null is dropped; the same rule applies to
                // trusses and collection definitions below.
                if (metalPartCollectionDefinition.Block != null)
                {
                    metalPartCollectionDefinitions.Add(metalPartCollectionDefinition);
                }
            }
        }

        private void LoadTrussDefinitions(HsbMap trussDefinitionsMap)
        {
            DictionaryObjectCollection<TrussDefinition> trusses = this.GetCollection<TrussDefinition>();
            trusses.Clear();
            foreach (HsbMap trussMap in trussDefinitionsMap.GetEntries<HsbMap>("TrussDefinition"))
            {
                TrussDefinition truss = new TrussDefinition(trussMap, this);
                if (truss.Block != null)
                {
                    trusses.Add(truss);
                }
            }
        }

        private void LoadCollectionDefinitions(HsbMap collectionDefinitionsMap)
        {
            DictionaryObjectCollection<CollectionDefinition> collections = this.GetCollection<CollectionDefinition>();
            collections.Clear();
            foreach (HsbMap collectionMap in collectionDefinitionsMap.GetEntries<HsbMap>("CollectionDefinition"))
            {
                CollectionDefinition collectionDefinition = new CollectionDefinition(collectionMap, this);
                if (collectionDefinition.Block != null)
                {
                    collections.Add(collectionDefinition);
                }
            }
        }

        /// <summary>
        /// Unlike the truss and collection loaders, these definitions are kept without any Block
        /// check.
        /// </summary>
        private void LoadFastenerAssemblyDefinitions(HsbMap fastenerAssemblyDefinitionsMap)
        {
            DictionaryObjectCollection<FastenerAssemblyDefinition> collections = this.GetCollection<FastenerAssemblyDefinition>();
            collections.Clear();
            foreach (HsbMap collectionMap in fastenerAssemblyDefinitionsMap.GetEntries<HsbMap>("FastenerAssemblyDef"))
            {
                FastenerAssemblyDefinition collectionDefinition = new FastenerAssemblyDefinition(collectionMap, this);
                collections.Add(collectionDefinition);
            }
        }

        private void LoadCurvedStyles(HsbMap collectionMap)
        {
            DictionaryObjectCollection<CurvedStyle> stylesColleciton = this.GetCollection<CurvedStyle>();
            stylesColleciton.Clear();
            // Enumerates the map itself instead of GetEntries with a key, so the entries are not
            // filtered by key the way most other loaders filter them.
            foreach (HsbMap map in collectionMap)
            {
                CurvedStyle instance = new CurvedStyle(map, this);
                stylesColleciton.Add(instance);
            }
        }

        private void LoadElementFillerStyles(HsbMap collectionMap)
        {
            DictionaryObjectCollection<ElementFillerStyle> stylesCollection = this.GetCollection<ElementFillerStyle>();
            stylesCollection.Clear();
            foreach (HsbMap map in collectionMap.GetEntries<HsbMap>("ElementFillerStyle"))
            {
                ElementFillerStyle instance = new ElementFillerStyle(map, this);
                stylesCollection.Add(instance);
            }
        }

        private void LoadElementsConnectionData(HsbMap collectionMap)
        {
            DictionaryObjectCollection<ElementsConnectionData> dataCollection = this.GetCollection<ElementsConnectionData>();
            dataCollection.Clear();
            foreach (HsbMap map in collectionMap.GetEntries<HsbMap>("ElementsConnectionData"))
            {
                ElementsConnectionData instance = new ElementsConnectionData(map, this);
                dataCollection.Add(instance);
            }
        }

        private void LoadElementWallSipStyles(HsbMap collectionMap)
        {
            DictionaryObjectCollection<ElementWallSipStyle> stylesColleciton = this.GetCollection<ElementWallSipStyle>();
            stylesColleciton.Clear();
            foreach (HsbMap map in collectionMap.GetEntries<HsbMap>("ElementWallSipStyle"))
            {
                ElementWallSipStyle instance = new ElementWallSipStyle(map, this);
                stylesColleciton.Add(instance);
            }
        }

        private void LoadElementRoofSipStyles(HsbMap collectionMap)
        {
            DictionaryObjectCollection<ElementRoofSipStyle> stylesColleciton = this.GetCollection<ElementRoofSipStyle>();
            stylesColleciton.Clear();
            foreach (HsbMap map in collectionMap.GetEntries<HsbMap>("ElementRoofSipStyle"))
            {
                ElementRoofSipStyle instance = new ElementRoofSipStyle(map, this);
                stylesColleciton.Add(instance);
            }
        }

        private void LoadTslScripts(HsbMap collectionMap)
        {
            DictionaryObjectCollection<TslScript> tslScripts = this.GetCollection<TslScript>();
            tslScripts.Clear();
            foreach (HsbMap map in collectionMap)
            {
                // TSL scripts are built from their map alone, with no project reference.
                TslScript tslScript = new TslScript(map);
                tslScripts.Add(tslScript);
            }
        }

        /// <summary>
        /// Reads the map from a file in the given format, then loads it in that map's own unit
        /// system.
        /// </summary>
        public void Load(string modelMapFile, FormatterEngineType mapFormatType)
        {
            HsbMap map = new HsbMap(modelMapFile, mapFormatType);
            Load(map);
        }

        /// <summary>
        /// Builds a group from its map. "dFloorHeight" is applied only when present. A
        /// "bIsDeliverableContainer" value of 1 gives true and any other value gives false. With no
        /// such key, the flag defaults to whether internalLevel is something other than 2.
        /// </summary>
        private Group CreateGroup(HsbMap groupMap)
        {
            string handle = groupMap.GetHandle("Handle");
            Group group = new Group(GetHandle(handle));
            group.Name = groupMap.GetString("Name");

            if (groupMap.ContainsKey("dFloorHeight"))
            {
                group.FloorHeight = groupMap.GetDouble("dFloorHeight");
            }
            if (groupMap.ContainsKey("bIsDeliverableContainer"))
            {
                group.IsDeliverableContainer = (groupMap.GetInt("bIsDeliverableContainer") == 1);
            }
            else
            {
                // For example, a group with no flag key and internalLevel 2 is not a deliverable
                // container, while one at level 1 is.
                group.IsDeliverableContainer = group.internalLevel != 2;
            }
            group.EquivalentStory = groupMap.Get<int>("nEquivalentStory");
            group.ParentProject = this;
            return group;
        }

        private void LoadBvnDataSets(HsbMap bvnDataSetMap)
        {
            // Existing data sets are cleared, so each load replaces them.
            BvnDataSets.Clear();
            foreach (HsbMap map in bvnDataSetMap)
            {
                BvnDataSet bvnSet = new BvnDataSet();
                bvnSet.PosNum = map.GetInt("POSNUM");
                bvnSet.Flip = map.Get<int>("HUNDEGGERDXAFLIP");
                bvnSet.Rotation = map.Get<int>("HUNDEGGERDXAROTATION");
                List<string> lines = new List<string>();
                // The "LINE" entries keep their order in the Lines array.
                foreach (string line in map.GetEntries<string>("LINE"))
                {
                    lines.Add(line);
                }
                bvnSet.Lines = lines.ToArray();

                HsbMap handleMap = map.GetMap("HANDLE[]");
                EntityCollection<Beam> beams = new EntityCollection<Beam>();
                foreach (HsbMapEntry entry in handleMap)
                {
                    // Only "HAN" entries, compared ignoring case, become beams; other keys under
                    // "HANDLE[]" are ignored. Each resolved handle is wrapped in a BeamProxy that
                    // refers to this project.
                    if (entry.Key.ToUpper() == "HAN")
                    {
                        Handle handle = this.GetHandle(entry.Value.ToString());
                        beams.Add(new BeamProxy(handle, this));
                    }
                }
                bvnSet.Beams = beams;

                BvnDataSets.Add(bvnSet);
            }
        }

        /// <summary>
        /// Fills the command queue from the given map, the same way the last step of LoadModel
        /// does.
        /// </summary>
        private void LoadMMCommandQueue(HsbMap map)
        {
            MMCommandQueue.FromMap(map);
        }
    }
}
