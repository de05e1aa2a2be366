using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using lordaLio.Collections;
using lordaLio.Geometry;

namespace lordaLio.BraneFen
{
    public abstract class Element : Entity, IEntityContainer, IEntityReader, IEntityWriter, ILocatable
    {
        private static readonly NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        private Dictionary<int, ElementZone> elemZones;
        
        private ElementToolCollection tools;

        private ElementTextCollection texts;
        
        private ConstructionToolCollection constructionTools;

        private CoordSys coordSys;

        private ZoneProfileCollection zoneProfiles = new ZoneProfileCollection();

        private readonly EntityCollection<Entity> entities = new EntityCollection<Entity>();

        private string number;

        private double? positionFrontZ;

        private double? positionBackZ;

        private double? beamWidth;

        private double? beamHeight;

        private ConstructionPluginCollection constructionPlugins = new ConstructionPluginCollection();

        /// <summary>
        /// Resolves all entities in the element of the specified type that can be cast into the target type.
        /// </summary>
        /// <typeparam name="T">
        /// The type of the entities that is returned.
        /// </typeparam>
        /// <returns>
        /// All entities in the element of the specified type.
        /// </returns>
        public IEnumerable<T> GetEntities<T>() where T : Entity
        {
            return entities.GetEntities<T>();
        }

        /// <summary>
        /// Adds an entity to the element.
        /// </summary>
        /// <param name="entity">
        /// The entity to add.
        /// </param>
        public virtual void AddEntity(Entity entity)
        {
            // The entity is registered with the project even when the element already holds it, so
            // a repeated call still reaches ParentProject.AddEntity.
            if (!ParentProject.IsNull)
            {
                ParentProject.AddEntity(entity);
            }

            // Entities are identified by handle. A second entity with the same handle is ignored
            // and does not replace the first.
            if (entities.Contains(entity.Handle))
            {
                return;
            }

            entities.Add(entity);
            // The back-link is only set when the entity is newly added.
            entity.SetElement(this);
        }

        /// <summary>
        /// Removes an entity from the element.
        /// </summary>
        /// <param name="entity">
        /// The entity to remove.
        /// </param>
        public virtual void RemoveEntity(Entity entity)
        {
            // RemoveEntity only drops the entity from this element's collection. The entity's
            // element link and its project registration are not changed here.
            entities.Remove(entity.Handle);
        }

        /// <summary>
        /// Gets or sets the definition, which is identical for all elements in an element diff.
        /// The definition is used to rebuild elements with a plug-in.
        /// </summary>
        public string Definition
        {
            get;
            set;
        }

        /// <summary>
        /// Determines whether the element contains the specified entity.
        /// </summary>
        /// <param name="entity">
        /// The entity to check.
        /// </param>
        /// <returns>
        /// True if the element contains the specified entity; False otherwise.
        /// </returns>
        public bool Contains(Entity entity)
        {
            return entities.Contains(entity.Handle);
        }

        /// <summary>
        /// Resolves an entity of the element by its handle.
        /// </summary>
        /// <param name="handle">
        /// The entity handle to resolve.
        /// </param>
        /// <returns>
        /// The resolved entity; null when the entity is not contained by the element.
        /// </returns>
        public Entity ResolveEntity(Handle handle)
        {
            // Returns null for an unknown handle, not an exception.
            return entities.Contains(handle) ? entities[handle] : null;
        }

        /// <summary>
        /// Initialises a new instance of the Element class based on the specified handle.
        /// </summary>
        /// <param name="handle">
        /// The element handle of the element.
        /// </param>
        protected Element(Handle handle)
            : base(handle)
        {
            InitialiseElement();
        }

        /// <summary>
        /// Initialises the element with default properties.
        /// </summary>
        protected void InitialiseElement()
        {
            tools = new ElementToolCollection(this);
            texts = new ElementTextCollection(this);
            coordSys = CoordSys.NewWorld();
            Number = string.Empty;
            Code = string.Empty;
            Definition = string.Empty;
            Information = string.Empty;
            SubType = string.Empty;
            AreaGross = 0;
            AreaNett = 0;
            // An element counts as one piece unless the map or the caller says otherwise.
            Quantity = 1;
            constructionTools = new ConstructionToolCollection(this);
            elemZones = new Dictionary<int, ElementZone>();
        }

        /// <summary>
        /// Initialises a new instance of the Element class based on the specified Group.
        /// </summary>
        /// <param name="group">
        /// The parent group of the element.
        /// </param>
        protected Element(Group group)
            : this()
        {
            AssignTo(group);
            // A second collection is created here after the base constructor has already made one,
            // which is why it depends on constructor order.
            constructionTools = new ConstructionToolCollection(this);
        }

        /// <summary>
        /// Initialises a new instance of the Element class with a null handle.
        /// </summary>
        protected Element()
            : this(Handle.NullHandle)
        {
        }

        /// <summary>
        /// Initialises a new instance of the Element class based on the specified element map.
        /// </summary>
        /// <param name="elementMap">
        /// The element map that is used to initialise the element.
        /// </param>
        /// <param name="parentProject">
        /// The parent project of the element.
        /// </param>
        protected Element(HsbMap elementMap, Project parentProject)
            : base(elementMap, parentProject)
        {
        }

        /// <summary>
        /// Loads the Element from the specified HsbMap.
        /// </summary>
        /// <param name="map">
        /// The map storage from which the element is loaded.
        /// </param>
        protected override void FromMap(HsbMap map)
        {
            // The entity data sits in a nested "Entity" submap and must be loaded first.
            // InitialiseElement then resets collections and default values before
            // LoadElementFromMap fills them from the map.
            base.FromMap(map.GetMap("Entity"));

            // InitialiseElement replaces tools, texts, constructionTools and elemZones with new
            // instances. This must happen before loading, because the load code clears and fills
            // these fields.
            InitialiseElement();
            LoadElementFromMap(map, this, ParentProject);
        }

        /// <summary>
        /// Loads the Element from the specified HsbMap.
        /// </summary>
        /// <param name="elementMap">
        /// The HsbMap storage from which the element is loaded.
        /// </param>
        /// <param name="element">
        /// The element instance that is filled with extracted data.
        /// </param>
        /// <param name="parentProject">
        /// The parent project of the element.
        /// </param>
        protected static void LoadElementFromMap(HsbMap elementMap, Element element, Project parentProject)
        {
            // The coordinate system is set first. Zone layout and any later geometry read from the
            // map depend on it.
            element.CoordSys = GarviNix.GetCoordSys(elementMap, true);
            element.Code = elementMap.Get("Code", string.Empty);
            element.PositionZOutlineBack = elementMap.Get("dPosZOutlineBack", 0.0);
            element.PositionZOutlineFront = elementMap.Get("dPosZOutlineFront", 0.0);
            element.BeamWidth = elementMap.Get("dBeamWidth", 0.0);
            element.BeamHeight = elementMap.Get("dBeamHeight", 0.0);
            string beamExtrProfile = elementMap.Get("BeamExtrProfile", string.Empty);
            // An empty or missing name leaves BeamExtrusionProfile unset. A name the project does
            // not know is ignored without error.
            if (beamExtrProfile != string.Empty)
            {
                var collection = parentProject.GetCollection<ExtrusionProfile>();
                Handle extrusionProfileHandle = parentProject.GetHandle(beamExtrProfile);
                if (collection.Contains(extrusionProfileHandle))
                {
                    element.BeamExtrusionProfile = collection[extrusionProfileHandle];
                }
            }

            element.Number = elementMap.Get("Number", string.Empty);
            element.Information = elementMap.Get("Information", string.Empty);
            element.SubType = elementMap.Get("SubType", string.Empty);
            element.Quantity = elementMap.Get("Quantity", 1);
            element.DeltaDistribution = elementMap.Get("DeltaDistribution", 0.0);
            // The lock is stored as an integer, and only the value 1 counts as locked.
            element.Lock = elementMap.Get("Lock", 0) == 1;
            element.AreaNett = elementMap.Get("ProfNettoArea", 0.0);
            element.AreaGross = elementMap.Get("ProfBruttoArea", 0.0);
            element.Definition = elementMap.Get("Definition", string.Empty);
            // Texts are only replaced when the key is present. Without the key, any existing texts
            // are kept, unlike plug-ins, zone profiles and zones, which are always cleared.
            if (elementMap.ContainsKey("ElemText[]"))
            {
                element.texts.Clear();
                foreach (HsbMap map in elementMap.GetMap("ElemText[]"))
                {
                    element.Texts.Add(GetElementText(map, parentProject));
                }
            }

            element.constructionPlugins.Clear();
            if (elementMap.ContainsKey("Plugin[]"))
            {
                foreach (
                    HsbMap plugin in elementMap.GetMap("Plugin[]").GetEntries<HsbMap>("Plugin"))
                {
                    var p = new ConstructionPlugin();
                    p.LoadFromMap(plugin);
                    element.constructionPlugins.Add(p);
                }
            }

            element.zoneProfiles.Clear();
            if (elementMap.ContainsKey("ZoneProfile[]"))
            {
                foreach (HsbMap map in elementMap.GetMap("ZoneProfile[]"))
                {
                    var profile = new ZoneProfile(map);
                    element.zoneProfiles.Add(profile);
                }
            }

            element.elemZones.Clear();
            if (elementMap.ContainsKey("ElemZone[]"))
            {
                foreach (HsbMap map in elementMap.GetMap("ElemZone[]").GetEntries<HsbMap>("ElemZone"))
                {
                    // GetZone creates the zone if it does not exist yet, so any index found in the
                    // map becomes a zone even if it was never declared before.
                    int zoneIndex = map.GetInt("ZoneIndex");
                    var zone = element.GetZone(zoneIndex);
                    zone.Code = map.GetString("Code");
                    zone.Thickness = map.GetDouble("dH");
                    zone.LoadVarList(map);
                }

                // The positions are computed again from the thicknesses and BeamWidth. BeamWidth
                // has already been loaded above, so the negative zones start at the right depth.
                UpdateElementZones(element);
            }

            // Construction tools are added without clearing the collection first, so loading into
            // a reused element adds to the tools already there.
            if (elementMap.ContainsKey("ConstructionTools"))
            {
                foreach (HsbMap map in elementMap.GetMap("ConstructionTools").GetEntries<HsbMap>())
                {
                    ConstructionTool tool = null;
                    // The tool type comes from the entry key and is compared without regard to
                    // case. Unknown keys give null and are skipped below without error.
                    switch (map.Key.ToUpper())
                    {
                        case "SHEETCUTLOCATION":
                            tool = new SheetCutLocationTool(map, element);
                            break;
                        case "DISTRIBUTIONSTUDLOCATION":
                            tool = new DistributionStudLocationTool(map, element);
                            break;
                        case "RANGENODISTRIBUTIONSTUD":
                            tool = new RangeNoDistributionStudTool(map, element);
                            break;
                        case "AREASTUD":
                            tool = new AreaStudTool(map, element);
                            break;
                        case "AREANOSHEET":
                            tool = new AreaNoSheetTool(map, element);
                            break;
                        case "BLOCKINGRUN":
                            tool = new BlockingRunTool(map, element);
                            break;
                        case "OPENINGOVERWRITE":
                            tool = new OpeningOverwriteTool(map, element);
                            break;
                        case "CUSTOMCONSTRUCTION":
                            // A custom tool whose Name is registered on the project is built
                            // through its own type, using the constructor (HsbMap, Element). If no
                            // type is registered, it falls back to the generic
                            // CustomConstructionTool.
                            if (parentProject.CustomConstructionToolTypes.TryGetValue(map.GetString("Name"),
                                out var t))
                            {
                                // The "as" cast gives null if the registered type does not derive
                                // from ConstructionTool, and the null check below then drops the
                                // tool without error.
                                tool = Activator.CreateInstance(t, map, element) as ConstructionTool;
                            }
                            else
                            {
                                tool = new CustomConstructionTool(map, element);
                            }

                            break;
                    }

                    if (tool != null)
                    {
                        element.constructionTools.Add(tool);
                    }
                }
            }

            element.tools.Clear();
            if (elementMap.ContainsKey("ElemTools"))
            {
                ElementToolFactory.FillElementToolsCollectionFromMap(elementMap,
                    "ElemTools",
                    element.Tools,
                    element);
            }
        }

        /// <summary>
        /// Lays out the zones along the element's z axis. Positive indices stack outward from the
        /// origin in ascending order, and negative indices stack from BeamWidth in descending order
        /// (-1 first). Zones with zero or negative thickness are skipped and take no space.
        /// Example: zones 1..3 with thickness 10, 0 and 20 get PosZ 0 and 10, and zone 2 keeps its
        /// old position.
        /// </summary>
        private static void UpdateElementZones(Element element)
        {
            var preZones = element.elemZones
                .Where(z => z.Key > 0)
                .OrderBy(z => z.Key)
                .Select(z => z.Value);

            double thickness = 0;
            double pos = 0;
            foreach (var preZone in preZones)
            {
                // Only positive thicknesses advance pos. A zero-thickness zone keeps whatever PosZ
                // and CoordSys it had before.
                thickness = preZone.Thickness;
                if (thickness <= 0)
                {
                    continue;
                }

                preZone.PosZ = pos;

                // The origin is moved by the running offset along VecZ, so each zone sits directly
                // on the one before it.
                var cs = element.CoordSys.PtOrg + element.CoordSys.VecZ * pos;
                // Each zone gets its own clone so later changes to the element's CoordSys do not
                // move the zone origins, and the reverse.
                preZone.CoordSys = (element.CoordSys.Clone() as CoordSys);
                preZone.CoordSys.PtOrg = cs;
                pos += thickness;
            }

            var afterZones = element.elemZones
                .Where(z => z.Key < 0)
                .OrderByDescending(z => z.Key)
                .Select(z => z.Value);

            thickness = 0;
            // Negative zones start at BeamWidth and run the other way. With BeamWidth 140 and zone
            // -1 of thickness 12, zone -1 has PosZ 140 and zone -2 starts at 152.
            pos = element.BeamWidth;
            foreach (var afterZone in afterZones)
            {
                thickness = afterZone.Thickness;
                if (thickness <= 0)
                {
                    continue;
                }

                afterZone.PosZ = pos;

                // The subtraction places negative zones on the opposite side of the origin from
                // the positive ones.
                var cs = element.CoordSys.PtOrg - element.CoordSys.VecZ * pos;
                afterZone.CoordSys = (element.CoordSys.Clone() as CoordSys);
                afterZone.CoordSys.PtOrg = cs;
                // Both VecZ and VecY are flipped, which keeps the system right-handed while it
                // faces backward. GetZone flips the same pair for new negative zones.
                afterZone.CoordSys.VecZ = -element.CoordSys.VecZ;
                afterZone.CoordSys.VecY = -element.CoordSys.VecY;
                pos += thickness;
            }
        }

        /// <summary>
        /// Loads an element text from the specified Hsb map.
        /// </summary>
        /// <param name="elementTextMap">
        /// The Hsb map that contains the element text data.
        /// </param>
        /// <param name="parentProject">
        /// The parent project from which the element text is loaded.
        /// </param>
        /// <returns>
        /// The element text that has been loaded from the Hsb map.
        /// </returns>
        private static ElementText GetElementText(HsbMap elementTextMap, Project parentProject)
        {
            // Keys are compared without regard to case and unknown keys are ignored. A value of an
            // unexpected type makes the cast throw.
            var elementText = new ElementText();
            foreach (HsbMapEntry entry in elementTextMap)
            {
                switch (entry.Key.ToUpper())
                {
                    case "PTORG":
                        elementText.Origin = (Point3d) entry.Value;
                        break;
                    case "PT1":
                        elementText.Point1 = (Point3d) entry.Value;
                        break;
                    case "PT2":
                        elementText.Point2 = (Point3d) entry.Value;
                        break;
                    case "VECDIR":
                        elementText.Direction = (Vector3d) entry.Value;
                        break;
                    case "DH":
                        elementText.Height = (double) entry.Value;
                        break;
                    case "TEXT":
                        elementText.Text = entry.Value.ToString();
                        break;
                    case "CODE":
                        elementText.Code = entry.Value.ToString();
                        break;
                    case "SUBCODE":
                        elementText.SubCode = entry.Value.ToString();
                        break;
                    case "ZONEINDEX":
                        elementText.ZoneIndex = (int) entry.Value;
                        break;
                    case "AUTOERASE":
                        elementText.AutoErase = (int) entry.Value == 1;
                        break;
                    case "INDEXREF":
                        elementText.IndexRef = (int) entry.Value;
                        break;
                    case "IDREF":
                        string handlePath = entry.Value.ToString();
                        // An empty handle path leaves IdRef unset.
                        if (handlePath != string.Empty)
                        {
                            elementText.IdRef = new EntityProxy(new Handle(handlePath), parentProject);
                        }

                        break;
                }
            }

            return elementText;
        }

        public ConstructionPluginCollection ConstructionPlugins
        {
            get { return constructionPlugins; }
        }

        /// <summary>
        /// Gets or sets the floor group of the element.
        /// </summary>
        public Group FloorGroup
        {
            get; internal set;
        }

        /// <summary>
        /// Sets the profile of a zone including fills and connections.
        /// </summary>
        /// <param name="zoneIndex">
        /// The index of the zone in which the profile is set.
        /// </param>
        /// <param name="profile">
        /// The plane profile to be set.
        /// </param>
        public void SetProfNetto(int zoneIndex, PlaneProfile profile)
        {
            // This replaces contours and openings but leaves ElementConnection profiles of the
            // zone untouched.
            SetProfNettoRings(zoneIndex, profile, ZoneProfileRingType.Contour);
            SetProfNettoRings(zoneIndex, profile, ZoneProfileRingType.Opening);
        }

        public void SetProfNettoRings(int zoneIndex, PlaneProfile profile, ZoneProfileRingType ringTypeToReplace)
        {
            // ToList takes a snapshot of the matching profiles, so removing them does not change
            // the sequence while it is being enumerated.
            foreach (ZoneProfile zoneProfile in zoneProfiles.Where(p =>
                p.ZoneIndex == zoneIndex && ringTypeToReplace == p.RingType).ToList())
            {
                zoneProfiles.Remove(zoneProfile);
            }

            // Only rings of the requested type are added again. Contour rings come from
            // non-opening rings and opening rings from opening rings. Element connection profiles
            // are never added here.
            foreach (Ring ring in profile.AllRings())
            {
                if (ringTypeToReplace == ZoneProfileRingType.Contour)
                {
                    if (!ring.IsOpening)
                    {
                        var zoneProfile = new ZoneProfile(ring.PLine, zoneIndex, ringTypeToReplace);
                        zoneProfiles.Add(zoneProfile);
                    }
                }
                else
                {
                    if (ring.IsOpening)
                    {
                        var zoneProfile = new ZoneProfile(ring.PLine, zoneIndex, ringTypeToReplace);
                        zoneProfiles.Add(zoneProfile);
                    }
                }
            }
        }

        internal ZoneProfileCollection ZoneProfiles
        {
            get { return zoneProfiles; }
        }

        public void CloneZoneProfilesFromElement(Element elOther)
        {
            zoneProfiles.Clear();
            foreach (ZoneProfile zoneProfile in elOther.zoneProfiles)
            {
                zoneProfiles.Add(zoneProfile.Clone() as ZoneProfile);
            }
        }

        public IEnumerable<PLine> GetProfNettoRings(int zoneIndex, ZoneProfileRingType ringType)
        {
            return zoneProfiles
                .Where(zp => zp.RingType == ringType && zp.ZoneIndex == zoneIndex)
                .Select(zp => zp.Ring);
        }

        /// <summary>
        /// Gets the profile of a zone.
        /// </summary>
        /// <param name="zoneIndex">
        /// The index of the zone from which the profile is returned.
        /// </param>
        /// <param name="bIncludeOpenings">
        /// True if openings are part of the returned profile.
        /// </param>
        /// <param name="bIncludeElementConnections">
        /// True if element connection profiles are part of the returned profile.
        /// </param>
        /// <returns>
        /// The plane profile.
        /// </returns>
        public PlaneProfile GetProfNetto(int zoneIndex, bool bIncludeOpenings, bool bIncludeElementConnections)
        {
            // The profile uses the element's coordinate system, not the zone's own system.
            PlaneProfile profile = new PlaneProfile(coordSys);
            foreach (ZoneProfile zoneProfile in zoneProfiles.Where(p => p.ZoneIndex == zoneIndex))
            {
                // Contours are always included. Openings and element connections are only included
                // when asked for, so GetProfBrutto returns the contours only.
                if (zoneProfile.RingType == ZoneProfileRingType.Contour ||
                    (bIncludeOpenings && zoneProfile.RingType == ZoneProfileRingType.Opening) ||
                    (bIncludeElementConnections && zoneProfile.RingType == ZoneProfileRingType.ElementConnection))
                {
                    profile.Add(zoneProfile.Ring);
                }
            }

            return profile;
        }

        public PlaneProfile GetProfNetto(int zoneIndex)
        {
            return GetProfNetto(zoneIndex, true, true);
        }

        public PlaneProfile GetProfBrutto(int zoneIndex)
        {
            return GetProfNetto(zoneIndex, false, false);
        }

        public CoordSys CoordSys
        {
            get { return coordSys; }
            set { coordSys = value; }
        }

        [TypeConverter(typeof(ExpandableObjectConverter))]
        public ElementToolCollection Tools
        {
            get
            {
                return tools;
            }
        }

        [TypeConverter(typeof(ExpandableObjectConverter))]
        public ElementTextCollection Texts
        {
            get
            {
                return texts;
            }
        }

        /// <summary>
        /// Gets the construction operations which automate the creation of sheetings and studs.
        /// </summary>
        public ConstructionToolCollection ConstructionTools
        {
            get { return constructionTools; }
        }

        /// <summary>
        /// Gets or sets the z-position of the element's front outline.
        /// </summary>
        [UnitType(UnitType.Length)]
        public double PositionZOutlineFront
        {
            // The getter gives 0 when no value is set. ToMap checks the backing field so it can
            // tell "unset" apart from 0.
            get { return positionFrontZ.GetValueOrDefault(); }
            set { positionFrontZ = value; }
        }

        /// <summary>
        /// Gets or sets the z-position of the element's back outline.
        /// </summary>
        [UnitType(UnitType.Length)]
        public double PositionZOutlineBack
        {
            get { return positionBackZ.GetValueOrDefault(); }
            set { positionBackZ = value; }
        }

        /// <summary>
        /// Gets or sets the beam width of the element.
        /// </summary>
        [UnitType(UnitType.Length)]
        public double BeamWidth
        {
            get { return beamWidth.GetValueOrDefault(); }
            set { beamWidth = value; }
        }

        /// <summary>
        /// Gets or sets the beam height of the element.
        /// </summary>
        [UnitType(UnitType.Length)]
        public double BeamHeight
        {
            get { return beamHeight.GetValueOrDefault(); }
            set { beamHeight = value; }
        }

        /// <summary>
        /// Gets or sets the beam extrusion profile of the element.
        /// </summary>
        public ExtrusionProfile BeamExtrusionProfile { get; set; }

        /// <summary>
        /// Gets or sets the number of the element.
        /// </summary>
        public string Number
        {
            get
            {
                return number;
            }
            set
            {
                number = value;
            }
        }

        /// <summary>
        /// Gets or sets the code of the element.
        /// </summary>
        public string Code
        {
            get; set;
        }

        public string Information
        {
            get; set;
        }

        public string SubType
        {
            get; set;
        }

        public int Quantity
        {
            get; set;
        }

        public bool Lock
        {
            get; set;
        }

        [UnitType(UnitType.Length)]
        public double DeltaDistribution
        {
            get; set;
        }

        /// <summary>
        /// Gets the floor group height of the floor group containing this element.
        /// </summary>
        /// <returns>
        /// The floor group height of the element.
        /// </returns>
        [UnitType(UnitType.Length)]
        public double FloorGroupHeight
        {
            get
            {
                return FloorGroup == null ? 0 : FloorGroup.FloorHeight;
            }
        }

        /// <summary>
        /// Sets an element zone.
        /// </summary>
        /// <param name="zoneIndex">
        /// The zone index in which the zone is created.
        /// </param>
        /// <param name="zone">
        /// The element zone to set.
        /// </param>
        public void SetZone(int zoneIndex, ElementZone zone)
        {
            // The zone is stored under the given index, which overrides any index it already had.
            // It first gets a copy of the element's CoordSys, and UpdateElementZones then
            // replaces that with a placed clone if the zone has a positive thickness.
            zone.ZoneIndex = zoneIndex;
            zone.CoordSys = new CoordSys(coordSys);
            elemZones[zoneIndex] = zone;
            // Every call lays out all zones again, so adding one zone can shift the PosZ of the
            // zones outside it.
            UpdateElementZones(this);
        }

        public void ClearZones()
        {
            elemZones.Clear();
        }

        public IEnumerable<ElementZone> Zones
        {
            get
            {
                return elemZones.Values;
            }
        }

        /// <summary>
        /// Gets a zone.
        /// </summary>
        /// <param name="zoneIndex">
        /// The index of the zone.
        /// </param>
        /// <returns>
        /// The element zone at the specified index.
        /// </returns>
        public ElementZone GetZone(int zoneIndex)
        {
            // GetZone never returns null. An unknown index creates an empty zone and stores it, so
            // even a read lookup adds an entry to elemZones.
            if (!elemZones.TryGetValue(zoneIndex, out var zone))
            {
                zone = new ElementZone {ZoneIndex = zoneIndex};
                // A copy is used here so that flipping the axes of a negative zone does not change
                // the element's own coordinate system.
                zone.CoordSys = new CoordSys(coordSys);
                if (zone.ZoneIndex < 0)
                {
                    zone.CoordSys.VecZ = -CoordSys.VecZ;
                    zone.CoordSys.VecY = -CoordSys.VecY;
                }

                elemZones.Add(zoneIndex, zone);
            }

            return zone;
        }

        /// <summary>
        /// Retrieves all entities in the element of type Beam or a derived type.
        /// </summary>
        /// <returns>
        /// All entities in the element of type Beam or a derived type.
        /// </returns>
        public IEnumerable<Beam> GetBeams()
        {
            return GetEntities<Beam>();
        }

        /// <summary>
        /// Retrieves all entities in the element of type Sheet or a derived type.
        /// </summary>
        /// <returns>
        /// All entities in the element of type Sheet or a derived type.
        /// </returns>
        public IEnumerable<Sheet> GetSheets()
        {
            return GetEntities<Sheet>();
        }

        public override void TransformBy(CoordSys coordSys)
        {
            base.TransformBy(coordSys);

            // The element's own coordinate system, tools, texts, construction tools, zone profiles
            // and zone systems all move together, so zone layout and profiles stay matched to the
            // element. Contained entities are not moved here. Use TransformWithEntitiesBy for
            // that.
            this.coordSys.TransformBy(coordSys);
            tools.TransformBy(coordSys);
            texts.TransformBy(coordSys);
            ConstructionTools.ToList().ForEach(t => { t.TransformBy(coordSys); });
            zoneProfiles.ToList().ForEach(z => { z.TransformBy(coordSys); });
            // Each zone holds its own CoordSys instance, so every system is transformed once.
            elemZones.ToList().ForEach(z => { z.Value.CoordSys.TransformBy(coordSys); });
        }

        public override void TransformBy(Vector3d vector)
        {
            base.TransformBy(vector);

            coordSys.TransformBy(vector);
            tools.TransformBy(vector);
            texts.TransformBy(vector);
            ConstructionTools.ToList().ForEach(t => { t.TransformBy(vector); });
            zoneProfiles.ToList().ForEach(z => { z.TransformBy(vector); });
            elemZones.ToList().ForEach(z => { z.Value.CoordSys.TransformBy(vector); });
        }

        [UnitType(UnitType.Area)]
        public double AreaNett
        {
            get; set;
        }

        [UnitType(UnitType.Area)]
        public double AreaGross
        {
            get; set;
        }

        /// <summary>
        /// Elements provide no update map.
        /// </summary>
        /// <returns>
        /// Always null.
        /// </returns>
        public override HsbMap ToUpdateMap()
        {
            // ToUpdateMap always returns null for elements.
            return null;
        }

        /// <summary>
        /// Generates a HsbMap from an element.
        /// </summary>
        /// <returns>
        /// An HsbMap that represents the element.
        /// </returns>
        public override HsbMap ToMap()
        {
            var map = new HsbMap("Element", MapType.Object);
            var entityMap = base.ToMap();

            if (GetGroups().Count() > 0)
            {
                // An explicitly set FloorGroup wins. Otherwise the first group at level 1 is used.
                var parentGroup = FloorGroup ?? GetGroups().Where(g => g.Level == 1).FirstOrDefault();
                if (parentGroup != null)
                {
                    entityMap.Add("ElementFloorGroup", parentGroup.Handle.HandlePath, true);
                    
                    // The floor group is moved from the general Group entries to
                    // ElementFloorGroup, so it is not listed twice.
                    var existingEntryInEntityMap = entityMap.GetEntries("Group").FirstOrDefault(e => e.Value.ToString() == parentGroup.Handle.HandlePath);
                    if (existingEntryInEntityMap != null)
                        entityMap.Remove(existingEntryInEntityMap);
                }               
            }

            map.UnitSystem = UnitSystem;

            map.Add(entityMap);

            map.Add("Mav", 2);

            // Unlike the plug-in check below, ParentProject is used here without a null check.
            if (ParentProject.ExportConfiguration.IsEntityContentExcluded(typeof(Element)))
            {
                map.Add("IgnoreContent", true);
            }

            map.Add("Code", Code, false);
            map.Add("Number", Number, false);
            map.Add("DeltaDistribution", DeltaDistribution, UnitType.Length);
            map.Add("Lock", Lock);
            // Both outline positions are written only if both were set. If only one was set,
            // neither is written.
            if (positionFrontZ != null && positionBackZ != null)
            {
                map.Add("dPosZOutlineFront", PositionZOutlineFront, UnitType.Length);
                map.Add("dPosZOutlineBack", PositionZOutlineBack, UnitType.Length);
            }
            // Beam width and height are likewise written only as a pair.
            if (beamWidth != null && beamHeight != null)
            {
                map.Add("dBeamHeight", BeamHeight, UnitType.Length);
                map.Add("dBeamWidth", BeamWidth, UnitType.Length);
            }
            map.Add("ptOrg", CoordSys.PtOrg, TransformationType.Transformable);
            map.Add("vecX", CoordSys.VecX, ScaleType.FixedSize);
            map.Add("vecY", CoordSys.VecY, ScaleType.FixedSize);
            map.Add("vecZ", CoordSys.VecZ, ScaleType.FixedSize);
            map.Add("SubType", SubType, false);
            map.Add("Information", Information, false);
            map.Add("ProfNettoArea", AreaNett, UnitType.Area);
            map.Add("ProfBruttoArea", AreaGross, UnitType.Area);
            map.Add("Quantity", Quantity);
            map.Add("Definition", Definition);

            Point3d minPoint;
            Point3d maxPoint;
            // Only Beam instances count toward the bounds. With no beams, both points fall back to
            // the element origin.
            if (!GetBounds(b => b is Beam, out minPoint, out maxPoint))
            {
                minPoint = coordSys.PtOrg;
                maxPoint = coordSys.PtOrg;
            }

            // Invalid points are replaced by the zero point so that the map never holds invalid
            // coordinates.
            if (minPoint.IsInvalid())
            {
                minPoint = Point3d.Zero;
            }
            if (maxPoint.IsInvalid())
            {
                maxPoint = Point3d.Zero;
            }
            map.Add("ptMinBeams", minPoint, TransformationType.Transformable);
            map.Add("ptMaxBeams", maxPoint, TransformationType.Transformable);

            ElementToolFactory.AddToolsListToMap(tools, map, "ElemTools");


            // The key is written only when there are tools. On load, a missing key then adds
            // nothing.
            if (ConstructionTools.Count() > 0)
            {
                var mapConstructionTools = new HsbMap();
                mapConstructionTools.UnitSystem = UnitSystem;
                foreach (ConstructionTool constructionTool in ConstructionTools)
                {
                    var constructionToolMap = constructionTool.ToMap();
                    constructionToolMap.UnitSystem = UnitSystem;
                    mapConstructionTools.Add(constructionToolMap);
                }

                map.Add("ConstructionTools", mapConstructionTools);
            }

            if (texts.Count > 0)
            {
                var textsMap = new HsbMap(MapType.List);
                textsMap.UnitSystem = UnitSystem;
                foreach (ElementText elementText in texts)
                {
                    var textMap = elementText.ToMap();
                    textMap.UnitSystem = UnitSystem;
                    textsMap.Add(textMap);
                }

                map.Add("ElemText[]", textsMap);
            }

            if (zoneProfiles.Count > 0)
            {
                var zoneProfilesMap = new HsbMap(MapType.List);
                zoneProfilesMap.UnitSystem = UnitSystem;
                foreach (ZoneProfile zoneProfile in zoneProfiles.OrderBy(p => p.ZoneIndex))
                {
                    var zoneProfileMap = zoneProfile.ToMap();
                    zoneProfileMap.UnitSystem = UnitSystem;
                    zoneProfilesMap.Add(zoneProfileMap);
                }

                // This second check repeats the outer Count test. The array is only added when it
                // actually holds entries.
                if (zoneProfilesMap.Count > 0)
                {
                    map.Add("ZoneProfile[]", zoneProfilesMap);
                }
            }

            var elemZoneMap = new HsbMap(MapType.List);
            elemZoneMap.UnitSystem = UnitSystem;
            // Only indices -5..5 are written, and only zones with non-zero thickness. Zones
            // outside this range are not saved. Because GetZone is used, this loop also adds empty
            // zones to elemZones for every missing index.
            for (int i = -5; i <= 5; i++)
            {
                var zone = GetZone(i);
                if (zone.Thickness != 0)
                {
                    var zoneMap = zone.ToMap();
                    zoneMap.UnitSystem = UnitSystem;
                    elemZoneMap.Add(zoneMap);
                }
            }

            if (elemZoneMap.Count > 0)
            {
                map.Add("ElemZone[]", elemZoneMap);
            }

            var content = ExportAction.Include;
            // Without a real parent project, plug-ins are always written.
            if (ParentProject != null && !ParentProject.IsNull)
            {
                content = ParentProject.ExportConfiguration.GetExportAction(ExportContent.ElementPlugins);
            }

            // With ExcludeEmpty, the plug-in array is left out when it is empty. Any other action
            // apart from Include leaves it out entirely.
            if (content == ExportAction.Include || 
                (content == ExportAction.ExcludeEmpty && constructionPlugins.Count > 0))
            {
                var mapPlugins = new HsbMap("Plugin[]");
                foreach (var constructionPlugin in constructionPlugins)
                {
                    mapPlugins.Add(constructionPlugin.SaveToMap());
                }

                mapPlugins.UnitSystem = UnitSystem;
                map.Add(mapPlugins);
            }

            return map;
        }

        /// <summary>
        /// Gets the min and max coordinates of the bounding box defined by all contained beams.
        /// </summary>
        /// <param name="minPoint">
        /// Minimum point of the bounding box.
        /// </param>
        /// <param name="maxPoint">
        /// Maximum point of the bounding box.
        /// </param>
        /// <returns>
        /// True if the element contains at least one beam; false otherwise.
        /// </returns>
        public bool GetBounds(out Point3d minPoint, out Point3d maxPoint)
        {
            // All GenBeam entities count here. ToMap, by contrast, uses only Beam instances.
            return GetBounds(g => true, out minPoint, out maxPoint);
        }

        /// <summary>
        /// Gets the min and max coordinates of the bounding box defined by the beams matching a specific filter condition.
        /// </summary>
        /// <param name="minPoint">
        /// Minimum point of the bounding box.
        /// </param>
        /// <param name="maxPoint">
        /// Maximum point of the bounding box.
        /// </param>
        /// <returns>
        /// True if at least one beam matching the filter condition is contained by the element; false otherwise.
        /// </returns>
        public bool GetBounds(Predicate<GenBeam> predicate, out Point3d minPoint, out Point3d maxPoint)
        {
            return GarviNix.GetBounds(GetEntities<GenBeam>(), coordSys, predicate, out minPoint, out maxPoint);
        }

        /// <summary>
        /// Gets the projected outline profile of the beams contained within this element.
        /// </summary>
        /// <param name="predicate">
        /// The predicate to filter beams.
        /// </param>
        /// <param name="dBlowupShrinkDistance">
        /// Blow-up and shrink are performed to join the individual profiles together.
        /// This value represents the blow-up and shrink distance.
        /// </param>
        /// <returns>
        /// The projected outline profile.
        /// </returns>
        public PlaneProfile GetProjectedProfile(Predicate<GenBeam> predicate, double dBlowupShrinkDistance)
        {
            return GarviNix.GetProjectedProfile(GetEntities<GenBeam>(),
                coordSys,
                predicate,
                dBlowupShrinkDistance);
        }

        /// <summary>
        /// Transforms all entities accepted by the predicate and the element object itself by the specified vector.
        /// </summary>
        /// <param name="predicate">
        /// The predicate.
        /// </param>
        /// <param name="vector">
        /// The vector.
        /// </param>
        public void TransformWithEntitiesBy(Predicate<Entity> predicate, Vector3d vector)
        {
            // The element moves before its entities. Entities the predicate rejects stay where
            // they are.
            TransformBy(vector);

            foreach (var entity in GetEntities<Entity>())
            {
                if (predicate(entity))
                {
                    entity.TransformBy(vector);
                }
            }
        }

        /// <summary>
        /// Transforms all entities, including the element object itself, by the specified vector.
        /// </summary>
        /// <param name="vector">
        /// The vector.
        /// </param>
        public void TransformWithEntitiesBy(Vector3d vector)
        {
            TransformWithEntitiesBy(e => true, vector);
        }

        /// <summary>
        /// Transforms all entities accepted by the predicate and the element itself by the specified coordinate system.
        /// </summary>
        /// <param name="predicate">
        /// The predicate.
        /// </param>
        /// <param name="coordSys">
        /// The coordinate system.
        /// </param>
        public void TransformWithEntitiesBy(Predicate<Entity> predicate, CoordSys coordSys)
        {
            TransformBy(coordSys);
            TransformEntitiesBy(predicate, coordSys);
        }

        /// <summary>
        /// Transforms all entities by the specified coordinate system.
        /// </summary>
        /// <param name="coordSys">
        /// The coordinate system.
        /// </param>
        public void TransformEntitiesBy(CoordSys coordSys)
        {
            TransformEntitiesBy(_ => true, coordSys);
        }

        /// <summary>
        /// Transforms all entities accepted by the predicate by the specified coordinate system.
        /// </summary>
        /// <param name="predicate">
        /// The predicate.
        /// </param>
        /// <param name="coordSys">
        /// The coordinate system.
        /// </param>
        public void TransformEntitiesBy(Predicate<Entity> predicate, CoordSys coordSys)
        {
            foreach (var entity in GetEntities<Entity>())
            {
                if (predicate(entity))
                {
                    entity.TransformBy(coordSys);
                }
            }
        }

        /// <summary>
        /// Transforms all entities, including the element itself, by the specified coordinate system.
        /// </summary>
        /// <param name="coordSys">
        /// The coordinate system.
        /// </param>
        public void TransformWithEntitiesBy(CoordSys coordSys)
        {
            TransformWithEntitiesBy(e => true, coordSys);
        }

        /// <summary>
        /// Gets the length, width, and height of the element.
        /// </summary>
        /// <param name="length">
        /// The length.
        /// </param>
        /// <param name="width">
        /// The width.
        /// </param>
        /// <param name="height">
        /// The height.
        /// </param>
        public void GetDimensions(out double length, out double width, out double height)
        {
            GetDimensions(g => true, out length, out width, out height);
        }

        /// <summary>
        /// Gets the length, width, and height of the element considering beams for which the predicate condition is true.
        /// </summary>
        /// <param name="predicate">
        /// The predicate.
        /// </param>
        /// <param name="length">
        /// The length.
        /// </param>
        /// <param name="width">
        /// The width.
        /// </param>
        /// <param name="height">
        /// The height.
        /// </param>
        public void GetDimensions(Predicate<GenBeam> predicate, out double length, out double width, out double height)
        {
            GarviNix.GetDimensions(GetEntities<GenBeam>(), coordSys, predicate, out length, out width, out height);
        }

        /// <summary>
        /// Retrieves the points of the element's bounding box.
        /// </summary>
        /// <returns>
        /// The points of the element's bounding box.
        /// </returns>
        public virtual Point3dCollection GetBoundingBoxPoints()
        {
            Point3d min;
            Point3d max;
            if (CoordSys == null || !GetBounds(out min, out max))
            {
                // An element with no coordinate system or no GenBeam gives an empty collection,
                // never null.
                return new Point3dCollection();
            }

            // The corners are built in the element's local frame and then mapped back, so the box
            // follows the element's axes and not the world axes.
            var wcsBox = CoordSys.Inverse();
            min.TransformBy(wcsBox);
            max.TransformBy(wcsBox);

            var points = new Point3dCollection
            {
                new Point3d(min.X, max.Y, max.Z),
                new Point3d(max.X, max.Y, max.Z),
                new Point3d(max.X, min.Y, max.Z),
                new Point3d(min.X, min.Y, max.Z),
                new Point3d(min.X, max.Y, min.Z),
                new Point3d(max.X, max.Y, min.Z),
                new Point3d(max.X, min.Y, min.Z),
                new Point3d(min.X, min.Y, min.Z)
            };

            points.TransformBy(CoordSys);
            return points;
        }

        protected override void OnObjectAddedToProject()
        {
            // Entities added before the element joined a project take over its project here,
            // before the base notification runs.
            foreach (Entity entity in entities)
            {
                entity.ParentProject = ParentProject;
            }

            base.OnObjectAddedToProject();
        }

        /// <summary>
        /// A null copy is ignored. Tools, profiles, texts and zones are added to what the copy
        /// already has. Construction tools, plug-ins and contained entities are not copied. Zone
        /// clones keep their stored positions, and no layout is run again.
        /// </summary>
        protected void CopyMembersTo(Element copy)
        {
            if (copy == null)
            {
                return;
            }

            base.CopyMembersTo(copy);
            copy.Code = Code;
            copy.Number = Number;
            copy.SubType = SubType;
            copy.Information = Information;
            copy.AreaGross = AreaGross;
            copy.AreaNett = AreaNett;
            // The extrusion profile is shared, not cloned.
            copy.BeamExtrusionProfile = BeamExtrusionProfile;
            // The getters give 0 for unset values. Once assigned here, those values count as set,
            // and ToMap will then write them.
            copy.BeamHeight = BeamHeight;
            copy.BeamWidth = BeamWidth;
            // The coordinate system is cloned so that moving the copy does not move the original.
            copy.CoordSys = CoordSys.Clone() as CoordSys;
            copy.Definition = Definition;
            copy.DeltaDistribution = DeltaDistribution;
            copy.Lock = Lock;
            copy.PositionZOutlineBack = PositionZOutlineBack;
            copy.PositionZOutlineFront = PositionZOutlineFront;
            copy.Quantity = Quantity;
            foreach (ElementTool tool in Tools)
            {
                copy.Tools.Add(tool.Clone() as ElementTool);
            }

            foreach (ZoneProfile zoneProfile in ZoneProfiles)
            {
                copy.zoneProfiles.Add(zoneProfile.Clone() as ZoneProfile);
            }

            foreach (ElementText text in Texts)
            {
                copy.texts.Add(text.Clone() as ElementText);
            }

            foreach (KeyValuePair<int, ElementZone> keyValuePair in elemZones)
            {
                copy.elemZones.Add(keyValuePair.Key, keyValuePair.Value.Clone() as ElementZone);
            }
        }

        /// <summary>
        /// A floor group which can be delivered with this object.
        /// </summary>
        /// <returns>A floor group</returns>
        public override Group DeliverableFloorGroup()
        {
            return FloorGroup;
        }
    }
}
