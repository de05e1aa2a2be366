/*
 * Reads DXI, DXA and DXM map data, from files, project folders or a JSON archive, into this
 * project's groups, elements, beams, sheets, openings and tools. A DXI creates a group and loads
 * the DXA files of the elements it lists. A DXA becomes one element with its children, and a DXM
 * becomes a multi-element of placed single elements. Every child map goes through one key-based
 * dispatcher, which either adds tools to the current element or builds entities placed in the
 * element's coordinate system and zone through the element handle stamped on the map. Because
 * state is shared in fields, order matters: hole sheets come first, then sheets, whose zone
 * positions later tools use.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using NLog;
using lordaLio.Formatters;
using lordaLio.Formatters.FormatterEngine;
using lordaLio.Collections;
using lordaLio.Geometry;

namespace lordaLio.BraneFen.Dxx
{
    /// <summary>
    /// Per-load state is kept in fields rather than passed along, so successive loads on one
    /// instance see what earlier ones left behind. An element's children read the currentElement
    /// and currentGroup values set by the method that created the element.
    /// </summary>
    public class DxxProject : Project
    {
        /// <summary>
        /// Folder that DXA files are resolved against in AddElementToModel. It is set by
        /// FindProjectInfo, by the folder Load and by LoadDxi(HsbMap) when FILE is given. While it
        /// is null or empty, MUURICON and PANEEL entries of a DXI load nothing.
        /// </summary>
        private string projectPath;
        private SearchOption searchOption;
        /// <summary>
        /// Candidate orphaned DXA paths, filled only when IncludeOrphanedDxa is set. DXA files
        /// reached through a DXI are removed from this list, so the ones left are loaded on their
        /// own afterwards.
        /// </summary>
        private List<string> dxaFiles;
        /// <summary>
        /// While true, SOLID and PLAAT entries get fresh handles even when the file supplies one.
        /// It is switched on only for the duration of DXM loading and reset afterwards.
        /// </summary>
        private bool autoHandle;
        /// <summary>
        /// Element whose children are being added; element-level tools, zone updates, texts and
        /// items read it. AddDxaToModel clears it at the end, while AddMultiElementToModel leaves
        /// it set.
        /// </summary>
        private Element currentElement;
        /// <summary>
        /// Group made current by the last DXI, DXA or DXM load. OPENING and STEUN maps are added
        /// only while it is non-null, and only into this group. Bottom-plate beams get a subgroup
        /// under its name.
        /// </summary>
        private Group currentGroup;
        /// <summary>
        /// Fixed en-GB number format, which uses '.' as the decimal separator, so parsing file
        /// numbers does not depend on the machine culture: "12.5" parses to 12.5 on any system.
        /// </summary>
        private static readonly System.Globalization.NumberFormatInfo formatInfo = System.Globalization.CultureInfo.GetCultureInfo("en-GB").NumberFormat;

        /// <summary>
        /// Hole outlines are keyed by element handle and zone. The dictionary is
        /// kept per project instance and is never cleared by this class.
        /// </summary>
        private readonly Dictionary<string, List<PLine>> holePLines = new Dictionary<string, List<PLine>>();
        /// <summary>
        /// Reset by each AddDxaToModel call and set to true only when the header has
        /// ELEMENTFLOORGROUP. RAAM entries are turned into openings only while it is true.
        /// </summary>
        private bool newDXAFormat;
        private static readonly NLog.Logger logger = NLog.LogManager.GetLogger("lordaLio.BraneFen.Dxx");

        /// <summary>
        /// Read only by the folder Load and AddElementToModel, so it must be set before Load is
        /// called. The constructors that take a path load before it can be set, so orphaned DXA
        /// files are not included there.
        /// </summary>
        public bool IncludeOrphanedDxa { get; set; }

        /// <summary>
        /// MUURICON and PANEEL maps keyed by element number (EXTDATA.NR), recorded while DXI files
        /// are read. GetElementWallSF builds the wall geometry from a matching entry. The first map
        /// for a number is kept; later duplicates are only logged.
        /// </summary>
        Dictionary<string, HsbMap> elementMaps = new Dictionary<string, HsbMap>();

        public DxxProject()
        {
        }

        public DxxProject(ProjectInfo projectInfo)
            : base(projectInfo)
        {
        }

        /// <summary>
        /// Loads every element type, from the top level of the folder only.
        /// </summary>
        public DxxProject(string projectPath)
            : this(projectPath, ElementType.All)
        {
        }

        /// <summary>
        /// Loads at once, so IncludeOrphanedDxa is still false during this load.
        /// </summary>
        public DxxProject(string projectPath, ElementType type)
            : this()
        {
            Load(projectPath, type);
        }

        /// <summary>
        /// Starts from the base defaults and changes only the element and opening plugin content,
        /// setting both to ExcludeEmpty.
        /// </summary>
        protected override ExportConfiguration CreateDefaultExportConfiguration()
        {
            ExportConfiguration exportConfiguration = base.CreateDefaultExportConfiguration();
            exportConfiguration.SetExportAction(ExportContent.ElementPlugins, ExportAction.ExcludeEmpty);
            exportConfiguration.SetExportAction(ExportContent.OpeningPlugins, ExportAction.ExcludeEmpty);
            return exportConfiguration;
        }


        /// <summary>
        /// Chooses the reader by extension, compared in upper case, so '.dxa' and '.DXA' are both
        /// accepted. An '.ini' file loads its whole folder as a project with all element types. Any
        /// other extension leaves the project unchanged.
        /// </summary>
        public void Load(string filename)
        {
            LoadCustomClasses();
            FileInfo fileInfo = new FileInfo(filename);
            string ext = fileInfo.Extension.ToUpper();
            switch (ext)
            {
                case ".DXA":
                    LoadDxa(filename);
                    break;
                case ".DXI":
                    LoadDxi(filename);
                    break;
                case ".INI":
                    Load(fileInfo.DirectoryName, ElementType.All);
                    break;
                case ".DXM":
                    LoadDxm(filename);
                    break;
                case ".DXARCHIVE":
                    this.LoadDxxArchive(filename);
                    break;
                default:
                    break;
            }
        }

        public void LoadDxxArchive(string archiveFile)
        {
            var archive = new HsbMap(archiveFile, FormatterEngineType.JSON);
            this.LoadDxxArchive(archive);
        }

        /// <summary>
        /// DXA entries are added without a parent group and without any project info lookup. DXM
        /// entries are loaded with autoHandle on; a DXM entry whose map is recognised as DXA type
        /// goes to AddDxaToModel instead. Entries without a 'Map' key are skipped.
        /// </summary>
        public void LoadDxxArchive(HsbMap archiveMap)
        {
            if (archiveMap.ContainsKey("Dxa[]"))
            {
                var dxaArray = archiveMap.GetMap("Dxa[]");
                foreach (HsbMap dxaEntryMap in dxaArray.GetEntries<HsbMap>("Dxa"))
                {
                    if (dxaEntryMap.ContainsKey("Map"))
                        this.AddDxaToModel(dxaEntryMap.GetMap("Map"), null);
                }
            }
            if (archiveMap.ContainsKey("Dxm[]"))
            {
                var dxmArray = archiveMap.GetMap("Dxm[]");
                this.autoHandle = true;
                foreach (HsbMap dxmEntryMap in dxmArray.GetEntries<HsbMap>("Dxm"))
                {
                    if (dxmEntryMap.ContainsKey("Map"))
                    {
                        var dxMap = dxmEntryMap.GetMap("Map");
                        if (GarviNix.GetDxxType(dxMap) == DxxMapType.DXA)
                        {
                            this.AddDxaToModel(dxMap, null);
                        }
                        else
                        {
                            dxMap.Add("File", dxmEntryMap.GetString("Name"));
                            this.LoadDxm(dxMap);
                        }
                    }
                }
                // Reset so that later loads keep the handles their files supply.
                this.autoHandle = false;
            }
        }

        public void Load(string projectFolder, ElementType type)
        {
            Load(projectFolder, type, SearchOption.TopDirectoryOnly);
        }

        /// <summary>
        /// The path is stored under FILE so that AddMultiElementToModel can take the element number
        /// from the file name: 'W12.dxm' gives NUMBER 'W12'.
        /// </summary>
        public void LoadDxm(string filename)
        {
            logger.Trace("Loading DXM file");
            LoadCustomClasses();
            FindProjectInfo(filename);
            HsbMap dxmMap = new HsbMap(filename, FormatterEngineType.JSON);
            dxmMap.Add("FILE", filename, false);
            AddMultiElementToModel(dxmMap);
            logger.Trace("DXM file load complete.");
        }

        /// <summary>
        /// The DXA is added without a parent, so its group comes from its own header
        /// (ELEMENTFLOORGROUP or DOMAIN).
        /// </summary>
        public void LoadDxa(string filename)
        {
            FindProjectInfo(filename);
            AddDxaToModel(filename, null);
        }

        public void LoadDxi(string filename)
        {
            LoadCustomClasses();
            FindProjectInfo(filename);
            AddDxiToModel(filename);
        }

        /// <summary>
        /// projectPath is taken from FILE when present, so MUURICON entries can find their DXA
        /// files next to it. Without FILE, the previous projectPath stays.
        /// </summary>
        public void LoadDxi(HsbMap dxiMap)
        {
            LoadCustomClasses();
            string filePath = dxiMap.Get<string>("FILE", string.Empty);
            if (filePath != string.Empty)
                this.projectPath = new FileInfo(filePath).DirectoryName;
            AddDxiToModel(dxiMap);
        }

        /// <summary>
        /// Works on a clone, which gets FILE 'Unknown' when the key is missing. Project info comes
        /// from an embedded PROJECTINFO map if there is one; otherwise the ini file is searched for
        /// only when the folder of FILE exists.
        /// </summary>
        public void LoadDxm(HsbMap dxmMap)
        {
            HsbMap cloneOfDxmMap = dxmMap.Clone() as HsbMap;
            LoadCustomClasses();

            if (cloneOfDxmMap.ContainsKey("PROJECTINFO"))
            {
                LoadProjectInfo(cloneOfDxmMap.GetMap("PROJECTINFO"));
            }
            else
            {
                string dxmFilename;

                if (cloneOfDxmMap.ContainsKey("FILE"))
                    dxmFilename = cloneOfDxmMap.GetString("FILE");
                else
                {
                    dxmFilename = "Unknown";
                    cloneOfDxmMap.Add("FILE", dxmFilename, false);
                }

                if (Directory.Exists(Path.GetDirectoryName(dxmFilename)))
                    FindProjectInfo(dxmFilename);
            }

            this.AddMultiElementToModel(cloneOfDxmMap);
        }

        /// <summary>
        /// OPENING or STEUN maps are not elements. Their objects go straight into the current
        /// group, and they are dropped when no group has been loaded yet. All other maps are added
        /// as elements without a parent.
        /// </summary>
        public void LoadDxa(HsbMap dxaMap)
        {
            logger.Trace("Loading DXA map started.");

            if (dxaMap.ContainsKey("OPENING") || dxaMap.ContainsKey("STEUN"))
            {
                if (currentGroup != null)
                {
                    this.AddNonElementDxaToModel(dxaMap);
                }
                return;
            }

            LoadCustomClasses();

            if (dxaMap.ContainsKey("PROJECTINFO"))
            {
                LoadProjectInfo(dxaMap.GetMap("PROJECTINFO"));
            }
            else
            {
                string dxaFilename;

                if (dxaMap.ContainsKey("DXAFILENAME"))
                    dxaFilename = dxaMap.GetString("DXAFILENAME");
                else
                    dxaFilename = dxaMap.GetValueAtPath("HEADER.EXTDATA.FILE").ToString();

                FileInfo info = new FileInfo(dxaFilename);
                // Project info from the folder is read only for a path that does not start with
                // '\' and whose folder exists. Otherwise the current ProjectInfo stays.
                if (!dxaFilename.StartsWith(@"\") && Directory.Exists(info.DirectoryName))
                    FindProjectInfo(dxaFilename);
            }
            AddDxaToModel(dxaMap, null);
            logger.Trace("Loading DXA map complete.");
        }

        /// <summary>
        /// Copies fields into the existing ProjectInfo instead of replacing it, so any field not
        /// listed here keeps its value.
        /// </summary>
        void LoadProjectInfo(HsbMap projectInfoMap)
        {
            ProjectInfo.Name = projectInfoMap.GetString("PROJECTNAME");
            ProjectInfo.Number = projectInfoMap.GetString("PROJECTNUMBER");
            ProjectInfo.Street = projectInfoMap.GetString("PROJECTSTREET");
            ProjectInfo.City = projectInfoMap.GetString("PROJECTCITY");
            ProjectInfo.Comment = projectInfoMap.GetString("PROJECTCOMMENT");
            ProjectInfo.User = projectInfoMap.GetString("PROJECTUSER");
            ProjectInfo.Revision = projectInfoMap.GetString("PROJECTREVISION");
            ProjectInfo.Special = projectInfoMap.GetString("PROJECTSPECIAL");
            ProjectInfo.TimberDetailPath = projectInfoMap.GetString("PATHHSBTIMBER");
            ProjectInfo.FloorDetailPath = projectInfoMap.GetString("PATHHSBROOFDETAIL");
            ProjectInfo.WallDetailPath = projectInfoMap.GetString("PATHHSBWALLDETAIL");
            ProjectInfo.DwgName = projectInfoMap.GetString("DWGNAME");
            ProjectInfo.DwgPath = projectInfoMap.GetString("PATHDWG");
        }

        /// <summary>
        /// Sets projectPath to the folder of the file. If an hsb-project.ini is there, ProjectInfo
        /// is replaced by one read from it and linked back to this project; if not, only DwgPath is
        /// set to the folder.
        /// </summary>
        void FindProjectInfo(string filename)
        {
            projectPath = Path.GetDirectoryName(filename);
            string projectIniFile = Path.Combine(projectPath, "hsb-project.ini");

            if (File.Exists(projectIniFile))
            {
                ProjectInfo = ProjectInfo.CreateFromProjectIni(projectIniFile);
                ProjectInfo.Project = this;
            }
            else
            {
                ProjectInfo.DwgPath = projectPath;
            }
        }

        /// <summary>
        /// Order of work: orphan candidates are listed first, then DXI files are read, which load
        /// the DXA files they reference and remove them from the candidates. The remaining DXA
        /// files come next, and DXM files last with autoHandle on. BvnDataSets is cleared here, but
        /// groups and entities already in the project are not.
        /// </summary>
        public void Load(string projectFolder, ElementType type, SearchOption searchOption)
        {
            if (!Directory.Exists(projectFolder))
                throw new DirectoryNotFoundException();

            LoadCustomClasses();
            BvnDataSets.Clear();
            projectPath = projectFolder;
            this.searchOption = searchOption;

            string projectIniFile = Path.Combine(projectFolder, "hsb-project.ini");

            // Unlike FindProjectInfo, this sets no back-link to the project, and a missing ini
            // leaves ProjectInfo unchanged.
            if (File.Exists(projectIniFile))
                ProjectInfo = ProjectInfo.CreateFromProjectIni(projectIniFile);

            if (IncludeOrphanedDxa)
            {
                string[] dxaFileArray = Directory.GetFiles(projectFolder, "*.dxa", searchOption);
                dxaFiles = new List<string>(dxaFileArray);
            }

            if (type == ElementType.All || type == ElementType.Element)
            {
                string[] dxiFileArray = Directory.GetFiles(projectFolder, "*.dxi", searchOption);

                // DXI files are handled in the order Directory.GetFiles returns them, which is not
                // guaranteed. Each file creates its group and pulls in the DXA files of its
                // elements.
                for (int i = 0; i < dxiFileArray.Length; i++)
                {
                    AddDxiToModel(dxiFileArray[i]);
                }
            }

            if (IncludeOrphanedDxa)
            {
                // Only DXA files not reached through a DXI remain in the list. They are added
                // without a parent, so each one takes its group from its own header.
                foreach (string dxaFile in dxaFiles)
                    AddDxaToModel(dxaFile, null);
            }

            if (type == ElementType.All || type == ElementType.MultiElement)
            {
                string[] dxmFileArray = Directory.GetFiles(projectFolder, "*.dxm", searchOption);
                autoHandle = true;
                foreach (string dxmFile in dxmFileArray)
                {
                    LoadDxm(dxmFile);
                }
                autoHandle = false;
            }
        }

        /// <summary>
        /// When the map has no GROUPNAME, the group name is the file name without extension passed
        /// through GetGroupFromDomain, so 'Floor1_Walls.dxi' yields the group 'Floor1\Walls'.
        /// </summary>
        void AddDxiToModel(string dxiFile)
        {
            var info = new FileInfo(dxiFile);
            HsbMap dxiMap = new HsbMap(dxiFile, FormatterEngineType.JSON);
            if (!dxiMap.ContainsKey("GROUPNAME"))
                dxiMap.Add("GROUPNAME", GetGroupFromDomain(info.Name.Replace(info.Extension, string.Empty)), false);

            AddDxiToModel(dxiMap);
        }

        /// <summary>
        /// Works on a clone. GROUPNAME falls back to the file name of FILE without extension (here
        /// without the underscore conversion) and then to 'Unknown'. The group becomes current and
        /// deliverable, and every child map except RAAM is dispatched; MUURICON and PANEEL entries
        /// then load their DXA files into this group.
        /// </summary>
        void AddDxiToModel(HsbMap groupMap)
        {
            var groupMapCopy = groupMap.Clone() as HsbMap;

            if (!groupMapCopy.ContainsKey("GROUPNAME") && groupMapCopy.ContainsKey("FILE"))
            {
                var info = new FileInfo(groupMapCopy.GetString("FILE"));
                groupMapCopy.Add("GROUPNAME", info.Name.Replace(info.Extension, string.Empty), false);
            }

            string groupName;

            if (groupMapCopy.ContainsKey("GROUPNAME"))
                groupName = groupMapCopy.GetString("GROUPNAME");
            else
                groupName = "Unknown";

            Group group = Groups.Add(groupName);
            group.IsDeliverableContainer = true;
            currentGroup = group;
            foreach (HsbMap objectMap in groupMapCopy.GetEntries<HsbMap>())
            {
                if (objectMap.Key.ToUpper() == "RAAM")
                    continue;
                this.AddObjectToModel(group, objectMap);
            }
        }

        /// <summary>
        /// Builds a multi-element from a DXM map. It settles the header, number, file and handle,
        /// then finds or creates the group and builds the ElementMulti from the header plus the DXA
        /// and SZ entries. Sheets are added before the other objects, and the contained single
        /// walls are updated at the end.
        /// </summary>
        void AddMultiElementToModel(HsbMap dxmMap)
        {
            var handle = Handle.NewHandle(this);
            HsbMap headerMap;
            HsbMap headerExtDataMap = dxmMap.GetMap("HEADER").GetMap("EXTDATA");

            // A newer DXM header marks itself as MULTIELEMENT and is used as it is. For an older
            // one a new header is built that keeps only Type and SubType, and all later header
            // values are written into that new header.
            if (headerExtDataMap.ContainsKey("ELEMENT") && headerExtDataMap.GetString("ELEMENT") == "MULTIELEMENT")
            {
                // Contains EXTDATA.ELEMENT == MULTIELEMENT
                headerMap = dxmMap.GetMap("HEADER");
            }
            else
            {
                // Oude format
                headerMap = new HsbMap(MapType.List);
                string type = headerExtDataMap.Get<string>("Type", string.Empty);
                string subType = headerExtDataMap.Get<string>("SubType", string.Empty);

                headerExtDataMap = new HsbMap(MapType.Object);
                headerExtDataMap.Add("Type", type);
                headerExtDataMap.Add("SubType", subType);
                headerMap.Add("EXTDATA", headerExtDataMap);
            }

            // NUMBER comes from the DXM FILE when present, otherwise from the header's FILE,
            // otherwise 'Unknown'; for example FILE 'C:\p\M3.dxm' gives NUMBER 'M3'. FILE in the
            // header is then overwritten with the DXM FILE, or with an empty string when only the
            // header had one.
            string fileName = string.Empty;

            if (dxmMap.ContainsKey("FILE"))
            {
                fileName = dxmMap.GetString("FILE");
                headerExtDataMap.Add("NUMBER", Path.GetFileNameWithoutExtension(dxmMap.GetString("FILE")), false);
            }
            else if (headerExtDataMap.ContainsKey("FILE"))
                headerExtDataMap.Add("NUMBER", Path.GetFileNameWithoutExtension(headerExtDataMap.GetString("FILE")), false);
            else
            {
                fileName = "Unknown";
                headerExtDataMap.Add("NUMBER", "Unknown", false);
            }

            headerExtDataMap.SetAddString("FILE", fileName);
            // A handle stored in the DXM map replaces the new one. The chosen id is written into
            // both the header and the map, so GetElementMulti and the child lookups use the same
            // id.
            if (dxmMap.ContainsKey("Handle"))
                handle = new Handle(this, dxmMap.GetHandle("Handle"));

            headerExtDataMap.SetAddHandle("HANDLE", handle.Id);
            dxmMap.SetAddHandle("HANDLE", handle.Id);

            // Multi-elements without ELEMENTFLOORGROUP go into a 'Multiwalls' group. A newly
            // created group name is written back into the header; an existing group is reused with
            // its settings untouched.
            string groupName = "Multiwalls";

            if (headerExtDataMap.ContainsKey("ELEMENTFLOORGROUP"))
                groupName = headerExtDataMap.GetString("ELEMENTFLOORGROUP");

            Group group;

            if (!Groups.TryGetByName(groupName, out group))
            {
                group = Groups.Add(groupName);
                group.IsDeliverableContainer = true;
                group.FloorHeight = 0.0;
                headerExtDataMap.SetAddString("ELEMENTFLOORGROUP", group.Name);
            }
            currentGroup = group;

            // Copies the placement entries into the header, because GetElementMulti reads DXA and
            // SZ only from the map it is given.
            foreach (HsbMapEntry objectMap in dxmMap)
            {
                if (objectMap.Key == "DXA" || objectMap.Key == "SZ")
                    headerMap.Add(objectMap);
            }

            // The element is made current and put in its group before any child is added, because
            // the children depend on currentElement and on the ElementHandle stamped on their
            // maps.
            ElementMulti element = this.GetElementMulti(headerMap);
            currentElement = element;
            group.AddEntity(currentElement);

            // Add all sheets first
            foreach (HsbMap sheetMap in dxmMap.GetEntries<HsbMap>("PLAAT"))
            {
                // Sheets go first because PLAAT handling sets each zone's position, thickness and
                // coordinate system, and the tools added later offset themselves by those values.
                sheetMap.SetAddHandle("ElementHandle", handle.Id);
                this.AddObjectToModel(currentElement, sheetMap);
            }

            // Second pass over all children. HEADER and PLAAT are skipped because they were
            // already used.
            foreach (HsbMap objectMap in dxmMap.GetEntries<HsbMap>())
            {
                string key = objectMap.Key.ToUpper();
                if (key == "HEADER" || key == "PLAAT")
                    continue;
                objectMap.SetAddHandle("ElementHandle", handle.Id);
                this.AddObjectToModel(currentElement, objectMap);
            }
            GarviNix.UpdateSingleWallEntities(element);
        }

        /// <summary>
        /// Dispatches one child map on its key, compared in upper case. Most cases first write a
        /// fresh handle into the map so the builder can read it back. Element-level tools are added
        /// to currentElement directly, and a builder's non-null result is added to parent. Unlisted
        /// keys are used only when a custom entity type is registered for them.
        /// </summary>
        void AddObjectToModel(IEntityContainer parent, HsbMap objectMap)
        {
            Entity entity = null;
            switch (objectMap.Key.ToUpper())
            {
                // MUURICON and PANEEL reference elements from a DXI and load that element's DXA
                // into the parent. When parent is not a Group, the cast gives null, and the DXA
                // then takes its group from its own header.
                case "MUURICON":
                case "PANEEL":
                    AddElementToModel(parent as Group, objectMap);
                    break;
                case "SOLID":
                    object objHandle = objectMap.GetValueAtPath("EXTDATA.HANDLE");
                    Handle beamHandle = Handle.NullHandle;

                    // A fresh handle is used when autoHandle is on or the map has none, and it is
                    // written back so GetBeam reads the same id. Otherwise the handle from the
                    // file is resolved.
                    if (autoHandle || objHandle == null)
                    {
                        beamHandle = Handle.NewHandle(this);
                        objectMap.GetMap("EXTDATA").SetAddHandle("HANDLE", beamHandle.Id);
                    }

                    if (beamHandle == Handle.NullHandle)
                        beamHandle = this.GetHandle(objHandle.ToString());

                    // HUNDEGGER data becomes a BvnDataSet linked to this beam through its handle.
                    if (objectMap.ContainsKey("HUNDEGGER"))
                        this.AddBvnDataSet(beamHandle, objectMap);

                    Beam beam = GetBeam(objectMap);

                    // Bottom-plate beams are also put into a subgroup named after the current
                    // group, for example 'Level1\Walls\Schwelle', which is created when missing.
                    // The beam is still added to parent below, so it ends up in both.
                    if (GarviNix.BeamCode(beam).BottomPlate)
                    {
                        string groupName = currentGroup.Name + @"\" + "Schwelle";
                        Group group;
                        if (!Groups.TryGetByName(groupName, out group))
                        {
                            group = Groups.Add(groupName);
                        }
                        group.AddEntity(beam);
                    }
                    entity = beam;
                    break;
                case "PLAAT":
                    // Sheets with material '@HOLE@' produce nothing here. In AddDxaToModel their
                    // outlines were already collected by UpdateSheetHoles and become openings in
                    // the other sheets of the zone.
                    HsbMap sheetExtDataMap = objectMap.GetMap("EXTDATA");
                    if (sheetExtDataMap.Get<string>("MAT", string.Empty) == "@HOLE@")
                        break;
                    if (autoHandle || !sheetExtDataMap.ContainsKey("Handle"))
                    {
                        Handle hdl = Handle.NewHandle(this);
                        sheetExtDataMap.SetAddHandle("Handle", hdl.Id);
                    }
                    // Each sheet widens its zone. A zone seen for the first time has PosZ NaN and
                    // is seeded with the extreme value for its side; it then takes whichever of Z1
                    // and Z2 lies nearer to 0.
                    int zoneIndex = HsbConvert.ToModelZone(int.Parse(sheetExtDataMap.GetString("ZONE")));
                    if (currentElement != null)
                    {
                        ElementZone ez = currentElement.GetZone(zoneIndex);
                        if (double.IsNaN(ez.PosZ))
                        {
                            ez.PosZ = (zoneIndex < 0) ? double.MinValue : double.MaxValue;
                        }
                        double zc1 = double.Parse(sheetExtDataMap.GetString("Z1"), formatInfo);
                        double zc2 = double.Parse(sheetExtDataMap.GetString("Z2"), formatInfo);
                        double zcClosest;
                        if (Math.Abs(zc1) < Math.Abs(zc2))
                            zcClosest = zc1;
                        else
                            zcClosest = zc2;

                        // Positive zones keep the lowest near face and negative zones the highest.
                        // For zone 1, sheets at Z 0..12 and 12..24 give near faces 0 and 12, so
                        // PosZ ends at 0 and Thickness at 12. For zone -1 at Z -100..-112, PosZ
                        // becomes -100.
                        if (zoneIndex < 0)
                        {
                            ez.PosZ = Math.Max(zcClosest, ez.PosZ);
                        }
                        else
                        {
                            ez.PosZ = Math.Min(zcClosest, ez.PosZ);
                        }
                        ez.Thickness = Math.Max(ez.Thickness, Math.Abs(zc1 - zc2));
                        // The zone coordinate system is rebuilt from the element for every sheet.
                        // Negative zones flip Z and Y so that their Z points away from the
                        // element, and the origin is moved to PosZ along the element's Z.
                        ez.CoordSys = currentElement.CoordSys.Clone() as CoordSys;
                        if (ez.ZoneIndex < 0)
                        {
                            ez.CoordSys.VecZ = -currentElement.CoordSys.VecZ;
                            ez.CoordSys.VecY = -currentElement.CoordSys.VecY;
                        }
                        ez.CoordSys.PtOrg.TransformBy(currentElement.CoordSys.VecZ * ez.PosZ);
                    }
                    entity = GetSheet(objectMap);
                    break;
                // RAAM entries give openings only for DXA headers with ELEMENTFLOORGROUP
                // (newDXAFormat); otherwise they add nothing.
                case "RAAM":
                    if (!newDXAFormat)
                        break;
                    var openingHandle = this.NewHandle();
                    objectMap.GetMap("EXTDATA").SetAddHandle("HANDLE", openingHandle.Id);
                    entity = GetOpening(objectMap);
                    break;
                // Roof openings keep their handle at the top level of the map rather than in
                // EXTDATA, which is where GetRoofOpening reads it.
                case "OPENING":
                    var roofOpeningHandle = this.NewHandle();
                    objectMap.SetAddHandle("HANDLE", roofOpeningHandle.Id);
                    entity = GetRoofOpening(objectMap);
                    break;
                case "TSL":
                    var tslHandle = this.NewHandle();
                    objectMap.GetMap("EXTDATA").SetAddHandle("HANDLE", tslHandle.Id);
                    entity = GetTsl(objectMap);
                    break;
                case "TSL_LEGACY":
                    var legacyTslHandle = this.NewHandle();
                    objectMap.GetMap("EXTDATA").SetAddHandle("HANDLE", legacyTslHandle.Id);
                    entity = GetLegacyTsl(objectMap);
                    break;
                case "TSL_LEGACY_DRILLELEMENT":
                    var legacyTslDrillElementHandle = this.NewHandle();
                    objectMap.GetMap("EXTDATA").SetAddHandle("HANDLE", legacyTslDrillElementHandle.Id);
                    entity = GetLegacyTslDrillElement(objectMap);
                    break;
                // Zone outlines are stored on currentElement and are not returned as entities.
                case "OMTREKPOLY":
                    this.AddElementZone(objectMap);
                    break;
                // This tool, like the saw, drill, nail, no-nail and marking entries, is added
                // twice under one handle: as an element tool on currentElement, and as a
                // standalone entity built by the matching Get method.
                case "FREES":
                    var millLineHandle = this.NewHandle();
                    objectMap.GetMap("EXTDATA").SetAddHandle("HANDLE", millLineHandle.Id);
                    AddElementMillingLine(objectMap, millLineHandle);
                    entity = GetMillLine(objectMap);
                    break;
                case "SPERZONE":
                    var nonailAreaHandle = this.NewHandle();
                    objectMap.GetMap("EXTDATA").SetAddHandle("HANDLE", nonailAreaHandle.Id);
                    this.AddElementNoNail(objectMap, nonailAreaHandle);
                    entity = GetNoNailZone(objectMap);
                    break;
                case "NAILCLUSTER":
                    this.AddElementNailCluster(objectMap);
                    break;
                case "BOORPLAAT":
                    var drillInElementHandle = this.NewHandle();
                    objectMap.GetMap("EXTDATA").SetAddHandle("HANDLE", drillInElementHandle.Id);
                    this.AddElementDrill(objectMap, drillInElementHandle);
                    entity = GetDrillInElement(objectMap);
                    break;
                case "NAGEL":
                    var nailLineHandle = this.NewHandle();
                    objectMap.GetMap("EXTDATA").SetAddHandle("HANDLE", nailLineHandle.Id);
                    this.AddElementNail(objectMap, nailLineHandle);
                    entity = this.GetNailLine(objectMap);
                    break;
                // Inside an element an item becomes an element tool. Without a current element it
                // becomes a BlockItem entity with its own handle.
                case "ITEM":
                    if (currentElement != null)
                    {
                        this.AddElementItem(objectMap);
                    }
                    else
                    {
                        var blockItemHandle = this.NewHandle();
                        objectMap.GetMap("EXTDATA").SetAddHandle("HANDLE", blockItemHandle.Id);
                        entity = GetBlockItem(objectMap);
                    }
                    break;
                case "ZAAG":
                    var sawLineHandle = this.NewHandle();
                    objectMap.GetMap("EXTDATA").SetAddHandle("HANDLE", sawLineHandle.Id);
                    AddElementSaw(objectMap, sawLineHandle);
                    entity = GetSawLine(objectMap);
                    break;
                case "MARKINGLINE":
                    var markingLineHandle = this.NewHandle();
                    // Marking lines use mixed-case keys ('ExtData', 'Handle'), and GetMarkingLine
                    // reads them with the same spelling.
                    objectMap.GetMap("ExtData").SetAddHandle("Handle", markingLineHandle.Id);
                    this.AddElementMarkingLine(objectMap, markingLineHandle);
                    entity = this.GetMarkingLine(objectMap);
                    break;
                case "TEXT":
                    this.AddElementText(objectMap);
                    break;
                case "HEADER":
                    break;
                default:
                    // A registered custom type is constructed from (map, project) and moved into
                    // the coordinate system of currentElement.
                    Type type;
                    if (this.TryGetCustomEntityType(objectMap.Key, out type))
                    {
                        entity = Activator.CreateInstance(type, new object[] { objectMap, this }) as Entity;
                        entity.TransformBy(currentElement.CoordSys);
                    }
                    break;
            }
            if (entity != null)
                parent.AddEntity(entity);
        }

        /// <summary>
        /// Collects one hole sheet's outline for its zone. The outline is closed, lifted to the
        /// lower of Z1 and Z2 and stored under '&lt;element handle id&gt;-&lt;zone&gt;', for
        /// example '5-1' for zone 1 of an element whose id prints as 5. GetSheet builds the same
        /// key to copy these outlines into the zone's sheets.
        /// </summary>
        private void UpdateSheetHoles(HsbMap objectMap)
        {
            var extDataMap = objectMap.GetMap("EXTDATA");
            int zoneIndex = HsbConvert.ToModelZone(int.Parse(extDataMap.GetString("ZONE")));
            var plineHoleShape = new PLine(objectMap.GetPoint3dCollection("COORD2"));
            plineHoleShape.Close();
            double zc1 = System.Convert.ToDouble(extDataMap.GetString("Z1"), formatInfo);
            double zc2 = System.Convert.ToDouble(extDataMap.GetString("Z2"), formatInfo);
            double zMin = Math.Min(zc1, zc2);

            plineHoleShape.TransformBy(Vector3d.WorldZ * zMin);
            plineHoleShape.SetNormal(Vector3d.WorldZ);

            List<PLine> holePlines;

            string key = currentElement.Handle.Id + "-" + zoneIndex.ToString();

            if (!holePLines.TryGetValue(key, out holePlines))
            {
                holePlines = new List<PLine>();
                holePLines.Add(key, holePlines);
            }
            holePlines.Add(plineHoleShape);
        }

        /// <summary>
        /// Builds one BvnDataSet per beam. The position number comes from EXTDATA.OLDNUMBER, which
        /// must parse as an integer, and the text of every LINE entry under HUNDEGGER is kept in
        /// order. The beam is referenced through a BeamProxy on its handle, because the Beam itself
        /// is built only after this call.
        /// </summary>
        void AddBvnDataSet(Handle handle, HsbMap beamMap)
        {
            var beamExtDataMap = beamMap.GetMap("EXTDATA");

            var hundeggerMap = beamMap.GetMap("HUNDEGGER");

            int posNr = int.Parse(beamExtDataMap.GetString("OLDNUMBER"));

            var bds = new BvnDataSet();
            bds.PosNum = posNr;

            var beams = new EntityCollection<Beam>();
            beams.Add(new BeamProxy(handle, this));
            bds.Beams = beams;

            var lines = new List<string>();

            foreach (HsbMapEntry line in hundeggerMap)
            {
                if (line.Key.ToUpper() == "LINE")
                {
                    lines.Add(line.Value.ToString());
                }
            }
            bds.Lines = lines.ToArray();
            this.BvnDataSets.Add(bds);
        }

        /// <summary>
        /// Reads one zone outline. OPENING is cast to the ring type, and any nonzero value marks
        /// the polyline as a void. The points are moved from element to model coordinates before
        /// they are stored.
        /// </summary>
        void AddElementZone(HsbMap objectMap)
        {
            var extDataMap = objectMap.GetMap("EXTDATA");

            ZoneProfileRingType ringType = (ZoneProfileRingType)int.Parse(extDataMap.GetString("OPENING"));
            int zoneIndex = HsbConvert.ToModelZone(int.Parse(extDataMap.GetString("ZONE")));
            Point3dCollection coord2 = objectMap.GetPoint3dCollection("COORD2");
            coord2.TransformBy(currentElement.CoordSys);

            var zoneOutline = new ZoneProfile(new PLine(coord2) { IsVoid = ((int)ringType) != 0 }, zoneIndex, ringType);
            currentElement.ZoneProfiles.Add(zoneOutline);
        }

        /// <summary>
        /// Resolves the element from ElementHandle and returns null with an error when it is
        /// unknown. TOOLINDEX defaults to 0 when missing and becomes 1 when it is not an integer.
        /// The first COORD2 point is the location; it is moved into model space, then raised by the
        /// zone's PosZ along the element Z and by its thickness along the zone Z.
        /// </summary>
        DrillInElement GetDrillInElement(HsbMap drillMap)
        {
            var hdl = this.GetHandle(drillMap.GetHandle("ElementHandle"));
            if (!Entities.Contains(hdl))
            {
                logger.Error("Unable to resolve element handle '{0}'.", hdl);
                return null;
            }
            var multiElement = Entities[hdl] as Element;
            var extDataMap = drillMap.GetMap("EXTDATA");
            var elementHandle = this.GetHandle(extDataMap.GetHandle("HANDLE"));
            int idx;
            if (!int.TryParse(extDataMap.Get<string>("TOOLINDEX", "0"), out idx))
                idx = 1;

            var element = new DrillInElement(elementHandle)
            {
                ToolIndex = idx,
                ZoneIndex = HsbConvert.ToModelZone(int.Parse(extDataMap.GetString("ZONE"))),
                Depth = double.Parse(extDataMap.GetString("DIEPTE"), formatInfo),
                Diameter = double.Parse(extDataMap.GetString("DIA"), formatInfo)
            };
            element.ToolZoneIndex = element.ZoneIndex;
            var coord2 = drillMap.GetPoint3dCollection("COORD2");
            element.Location = coord2[0];
            // For zone -1 with PosZ -100 and Thickness 12, the zone Z points against the element
            // Z, so the point ends 112 below the element plane, on the outer face of the zone. For
            // zone 1 with PosZ 0 and Thickness 12, it ends 12 above.
            element.TransformBy(multiElement.CoordSys);
            var ze = multiElement.GetZone(element.ZoneIndex);
            if (ze.IsValid())
            {
                element.TransformBy(multiElement.CoordSys.VecZ * ze.PosZ);
                element.TransformBy(ze.CoordSys.VecZ * ze.Thickness);
                return element;
            }
            else
            {
                logger.Warn("DrillInElement not created. Invalid zone {0}.", ze.ZoneIndex);
                return null;
            }
        }

        /// <summary>
        /// Needs exactly three points. The first is the origin and Point1, the third is Point2, and
        /// the direction runs from the first to the second. Texts always go on zone 0 and are
        /// lifted by its PosZ and thickness; any other point count is only logged.
        /// </summary>
        void AddElementText(HsbMap objectMap)
        {
            var extDataMap = objectMap.GetMap("EXTDATA");

            var element = new ElementText()
            {
                Height = double.Parse(extDataMap.GetString("H"), formatInfo),
                Code = extDataMap.Get<string>("TEXTCODE", string.Empty),
                SubCode = extDataMap.Get<string>("TEXTSUBCODE", string.Empty),
                Text = extDataMap.GetString("TEXT"),
            };

            var coord2 = objectMap.GetPoint3dCollection("COORD2");
            if (coord2.Count == 3)
            {
                element.Origin = coord2[0];
                element.Point1 = coord2[0];
                element.Point2 = coord2[2];
                Vector3d dir = coord2[1] - coord2[0];
                element.Direction = dir;
                element.ZoneIndex = 0;
                element.TransformBy(currentElement.CoordSys);
                ElementZone z = currentElement.GetZone(element.ZoneIndex);
                element.TransformBy(currentElement.CoordSys.VecZ * z.PosZ);
                element.TransformBy(z.CoordSys.VecZ * z.Thickness);
                currentElement.Texts.Add(element);
            }
            else
                logger.Debug("Element text contains insufficient points.");
        }

        /// <summary>
        /// Element-level counterpart of GetDrillInElement, with the same parsing and placement. It
        /// wraps a proxy ToolEntity on the shared handle and adds the result to the tools of
        /// currentElement; an invalid zone only logs a warning.
        /// </summary>
        void AddElementDrill(HsbMap objectMap, Handle handle)
        {
            ToolEntity drill = new ToolEntity(handle);
            drill.IsProxy = true;
            var extDataMap = objectMap.GetMap("EXTDATA");

            int idx;
            if (!int.TryParse(extDataMap.Get<string>("TOOLINDEX", "0"), out idx))
                idx = 1;

            var drillInEl = new ElementDrill(drill)
            {
                ToolIndex = idx,
                ZoneIndex = HsbConvert.ToModelZone(int.Parse(extDataMap.GetString("ZONE"))),
                Depth = double.Parse(extDataMap.GetString("DIEPTE"), formatInfo),
                Diameter = double.Parse(extDataMap.GetString("DIA"), formatInfo)
            };

            var coord2 = objectMap.GetPoint3dCollection("COORD2");
            drillInEl.Location = coord2[0];
            drillInEl.TransformBy(currentElement.CoordSys);
            var ze = currentElement.GetZone(drillInEl.ZoneIndex);
            if (ze.IsValid())
            {
                drillInEl.TransformBy(currentElement.CoordSys.VecZ * ze.PosZ);
                drillInEl.TransformBy(ze.CoordSys.VecZ * ze.Thickness);
                currentElement.Tools.Add(drillInEl);
            }
            else
                logger.Warn("ElementDrill not created. Invalid zone {0}.", ze.ZoneIndex);
        }

        /// <summary>
        /// Splits EXTDATA into known fields and a map of the rest. ZONE is taken as written,
        /// without model-zone conversion. ITEMNAME or ITEM sets the name, and X and Y give the
        /// location at z 0, with a missing value counting as 0. Every other entry is cloned into
        /// the item's map.
        /// </summary>
        ElementItem GetElementItem(HsbMap objectMap)
        {
            var extDataMap = objectMap.GetMap("EXTDATA");
            var itemInfo = new ElementItem();
            itemInfo.Map = new HsbMap(MapType.Object);
            double x = 0.0;
            double y = 0.0;

            foreach (HsbMapEntry entry in extDataMap)
            {
                switch (entry.Key.ToUpper())
                {
                    case "ZONE":
                        itemInfo.ZoneIndex = int.Parse(entry.Value.ToString());
                        break;
                    case "ITEMNAME":
                    case "ITEM":
                        itemInfo.Name = entry.Value.ToString();
                        break;
                    case "X":
                        x = double.Parse(entry.Value.ToString(), formatInfo);
                        break;
                    case "Y":
                        y = double.Parse(entry.Value.ToString(), formatInfo);
                        break;
                    default:
                        itemInfo.Map.Add(entry.Clone() as HsbMapEntry);
                        break;
                }
            }

            itemInfo.Location = new Point3d(x, y, 0.0);
            return itemInfo;
        }

        /// <summary>
        /// Points the item along the element X axis, targets the current element and moves the item
        /// into model space.
        /// </summary>
        void AddElementItem(HsbMap objectMap)
        {
            ElementItem itemInfo = this.GetElementItem(objectMap);
            itemInfo.Direction = currentElement.CoordSys.VecX;
            itemInfo.TargetEntity = currentElement;
            itemInfo.TransformBy(currentElement.CoordSys);
            currentElement.Tools.Add(itemInfo);
        }

        /// <summary>
        /// Needs at least two points. 'Index' defaults to 0. The path is moved into model space and
        /// raised only by the zone's PosZ, without the thickness that GetMarkingLine also adds.
        /// </summary>
        void AddElementMarkingLine(HsbMap objectMap, Handle handle)
        {
            ToolEntity marker = new ToolEntity(handle);
            marker.IsProxy = true;
            var extDataMap = objectMap.GetMap("ExtData");
            int zoneIndex = HsbConvert.ToModelZone(int.Parse(extDataMap.GetString("Zone")));
            int idx = int.Parse(extDataMap.Get<string>("Index", "0"));
            var coord2 = objectMap.GetPoint3dCollection("Coord2");

            ElementMarker el = null;
            if (coord2.Count >= 2)
            {
                el = new ElementMarker(marker)
                {
                    ZoneIndex = zoneIndex,
                    Path = new PLine(coord2),
                    ToolIndex = idx
                };
                el.TransformBy(currentElement.CoordSys);
                ElementZone ez = currentElement.GetZone(el.ZoneIndex);
                if (ez.IsValid())
                {
                    el.TransformBy(currentElement.CoordSys.VecZ * ez.PosZ);
                    currentElement.Tools.Add(el);
                }
                else
                    logger.Warn("ElementMarker not created. Invalid zone {0}.", ez.ZoneIndex);
            }
            else
                logger.Warn("Marking Line on Zone {0} contains invalid line data. Marking Line ignored.", zoneIndex);
        }

        /// <summary>
        /// NAGELAFSTAND gives the spacing and NAGELTOESTEL the tool index; both are required.
        /// Placement is the same as for marking lines: model space plus the zone's PosZ.
        /// </summary>
        void AddElementNail(HsbMap objectMap, Handle handle)
        {
            ToolEntity nail = new ToolEntity(handle);
            nail.IsProxy = true;
            var extDataMap = objectMap.GetMap("EXTDATA");
            int zoneIndex = HsbConvert.ToModelZone(int.Parse(extDataMap.GetString("ZONE")));
            double spacing = double.Parse(extDataMap.GetString("NAGELAFSTAND"), formatInfo);
            int idx = int.Parse(extDataMap.GetString("NAGELTOESTEL"));
            var coord2 = objectMap.GetPoint3dCollection("COORD2");

            ElementNail el = null;
            if (coord2.Count >= 2)
            {
                el = new ElementNail(nail)
                {
                    ZoneIndex = zoneIndex,
                    Path = new PLine(coord2),
                    Spacing = spacing,
                    ToolIndex = idx
                };
                el.TransformBy(currentElement.CoordSys);
                ElementZone ez = currentElement.GetZone(el.ZoneIndex);
                if (ez.IsValid())
                {
                    el.TransformBy(currentElement.CoordSys.VecZ * ez.PosZ);
                    currentElement.Tools.Add(el);
                }
                else
                    logger.Warn("ElementNail not created. Invalid zone {0}.", ez.ZoneIndex);
            }
            else
                logger.Warn("Nail Line on Zone {0} contains invalid line data. Nail line ignored.", zoneIndex);
        }

        /// <summary>
        /// TOOLINDEX is parsed as a number and truncated, so both '2.0' and '2.9' give 2. All
        /// COORD2 points are nail locations, and fewer than two are rejected.
        /// </summary>
        void AddElementNailCluster(HsbMap objectMap)
        {
            var extDataMap = objectMap.GetMap("EXTDATA");
            int zoneIndex = HsbConvert.ToModelZone(int.Parse(extDataMap.GetString("ZONE")));
            int toolIndex = (int)double.Parse(extDataMap.GetString("TOOLINDEX"), formatInfo);
            var coord2 = objectMap.GetPoint3dCollection("COORD2");

            ElementNailCluster nailCluster = null;
            if (coord2.Count >= 2)
            {
                nailCluster = new ElementNailCluster
                {
                    ZoneIndex = zoneIndex,
                    ToolIndex = toolIndex,
                    Locations = coord2
                };
                nailCluster.TransformBy(currentElement.CoordSys);
                ElementZone ez = currentElement.GetZone(nailCluster.ZoneIndex);
                if (ez.IsValid())
                {
                    nailCluster.TransformBy(currentElement.CoordSys.VecZ * ez.PosZ);
                    currentElement.Tools.Add(nailCluster);
                }
                else
                    logger.Warn("ElementNailCluster not created. Invalid zone {0}.", ez.ZoneIndex);
            }
            else
                logger.Warn("ElementNailCluster on Zone {0} contains invalid line data and has been ignored.", zoneIndex);
        }

        /// <summary>
        /// The area polyline is stored on the sheet zone given by ZONE. GetNoNailZone, by contrast,
        /// places its entity on zone 0 and keeps ZONE as ToolZoneIndex.
        /// </summary>
        void AddElementNoNail(HsbMap objectMap, Handle handle)
        {
            ToolEntity toolEntity = new ToolEntity(handle);
            toolEntity.IsProxy = true;
            var extDataMap = objectMap.GetMap("EXTDATA");
            int zoneIndex = HsbConvert.ToModelZone(int.Parse(extDataMap.GetString("ZONE")));
            var coord2 = objectMap.GetPoint3dCollection("COORD2");

            ElementNoNail el = null;
            if (coord2.Count >= 2)
            {
                el = new ElementNoNail(toolEntity)
                {
                    ZoneIndex = zoneIndex,
                    Area = new PLine(coord2),

                };
                el.TransformBy(currentElement.CoordSys);
                ElementZone ez = currentElement.GetZone(el.ZoneIndex);
                if (ez.IsValid())
                {
                    el.TransformBy(currentElement.CoordSys.VecZ * ez.PosZ);
                    currentElement.Tools.Add(el);
                }
                else
                    logger.Warn("ElementNoNail not created. Invalid zone {0}.", ez.ZoneIndex);
            }
            else
                logger.Warn("ElementNoNail on Zone {0} contains invalid line data and has been ignored.", zoneIndex);
        }

        /// <summary>
        /// ToolIndex is parsed as a number and truncated, so '3.7' gives 3. Depth comes from
        /// FREESHOOGTE, else from ZAAGHOOGTE, else it keeps its default. SEITE 'R' or 'L' sets the
        /// side, and any other value gives None; the side is then swapped for every zone here.
        /// </summary>
        void AddElementMillingLine(HsbMap objectMap, Handle handle)
        {
            ToolEntity millTool = new ToolEntity(handle);
            millTool.IsProxy = true;
            var extDataMap = objectMap.GetMap("ExtData");
            double parsedToolIndex;
            // If the tool index cannot be parsed, parsedToolIndex is 0, so the tool index becomes 0.
            double.TryParse(extDataMap.Get<string>("ToolIndex", "0"), System.Globalization.NumberStyles.Any, formatInfo, out parsedToolIndex);
            var element = new ElementMill(millTool)
            {
                ToolIndex = (int)parsedToolIndex,
                ZoneIndex = HsbConvert.ToModelZone(int.Parse(extDataMap.GetString("Zone")))
            };

            if (extDataMap.ContainsKey("FREESHOOGTE"))
                element.Depth = double.Parse(extDataMap.GetString("FREESHOOGTE"), formatInfo);
            else if (extDataMap.ContainsKey("ZAAGHOOGTE"))
                element.Depth = double.Parse(extDataMap.GetString("ZAAGHOOGTE"), formatInfo);

            switch (extDataMap.GetString("SEITE"))
            {
                case "R":
                    element.Side = ToolSide.Right;
                    break;
                case "L":
                    element.Side = ToolSide.Left;
                    break;
                default:
                    element.Side = ToolSide.None;
                    break;
            }

            element.SwapSide();

            // OverShoot is true only when FUHRUNG equals 'UBER', ignoring case; a missing FUHRUNG
            // counts as 'UNTER', which gives false.
            element.OverShoot = extDataMap.Get<string>("FUHRUNG", "UNTER").Equals("UBER", StringComparison.CurrentCultureIgnoreCase);
            DoubleCollection bulges;
            SpaceType spaceType;
            // The points are read together with their bulges, so arc segments carry over into the
            // path.
            Point3dCollection coord2 = objectMap.GetPoint3dCollection("COORD2", out spaceType, out bulges).Clone() as Point3dCollection;
            PLine path = new PLine(coord2, bulges, Vector3d.WorldZ);
            element.Path = path;
            element.TransformBy(currentElement.CoordSys);
            // A path of at most two points does not fix a plane, so its normal is set to the
            // element Z multiplied by the sign of the zone: zone -2 gets -Z and zone 3 gets +Z.
            if (coord2.Count <= 2)
                element.Path.SetNormal(Math.Sign(element.ZoneIndex) * currentElement.CoordSys.VecZ);
            ElementZone elementZone = currentElement.GetZone(element.ZoneIndex);
            if (elementZone.IsValid())
            {
                element.TransformBy(currentElement.CoordSys.VecZ * elementZone.PosZ);
                currentElement.Tools.Add(element);
            }
            else
                logger.Warn("ElementMill not created. Invalid zone {0}.", elementZone.ZoneIndex);
        }

        /// <summary>
        /// Returns 0 when the text cannot be parsed, because TryParse sets its output to 0 on
        /// failure. NumberStyles.Any also allows thousands separators, so '1,000.5' gives 1000.5
        /// under en-GB.
        /// </summary>
        double ParseDouble(string stringValue)
        {
            double dblValue;
            double.TryParse(stringValue, System.Globalization.NumberStyles.Any, formatInfo, out dblValue);
            return dblValue;
        }

        /// <summary>
        /// Reads the saw settings with lenient parsing. A missing or bad TOOLINDEX, ZONE,
        /// ZAAGHOOGTE or HOEK becomes 0. HOEK is in degrees (45 gives about 0.785 rad), and
        /// ABSAUGUNG turns vacuum on only when it is exactly 1. GLEICHLAUF 'AN' means WithCourse;
        /// any other value, including a missing one, means AgainstCourse.
        /// </summary>
        void AddElementSaw(HsbMap objectMap, Handle handle)
        {
            ToolEntity toolEntity = new ToolEntity(handle);
            toolEntity.IsProxy = true;
            var extDataMap = objectMap.GetMap("EXTDATA");

            var element = new ElementSaw(toolEntity);

            element.ToolIndex = ReadToolIndex(extDataMap, "TOOLINDEX");
            element.ZoneIndex = HsbConvert.ToModelZone(ReadToolIndex(extDataMap, "ZONE"));
            element.Depth = ParseDouble(extDataMap.Get<string>("ZAAGHOOGTE", "0"));
            element.Angle = UnitSystem.DegreeToRadian(ParseDouble(extDataMap.Get<string>("HOEK", "0")));
            element.OverShoot = extDataMap.Get<string>("FUHRUNG", "UNTER").Equals("UBER", StringComparison.CurrentCultureIgnoreCase);
            int result;
            if (int.TryParse(extDataMap.Get<string>("ABSAUGUNG", "0"), out result))
                element.Vacuum = result == 1;
            else
                element.Vacuum = false;

            switch (extDataMap.GetString("SEITE"))
            {
                case "R":
                    element.Side = ToolSide.Right;
                    break;
                case "L":
                    element.Side = ToolSide.Left;
                    break;
                default:
                    element.Side = ToolSide.None;
                    break;
            }
            element.SwapSide();
            element.Direction = extDataMap.Get<string>("GLEICHLAUF", "AUF").Equals("AN", StringComparison.CurrentCultureIgnoreCase)
                ? TurningDirection.WithCourse : TurningDirection.AgainstCourse;

            var coord2 = objectMap.GetPoint3dCollection("COORD2");
            // At least two points are needed. With exactly two, the normal follows the zone sign,
            // as for milling lines.
            if (coord2.Count >= 2)
            {
                var path = new PLine(coord2);
                element.Path = path;
                element.TransformBy(currentElement.CoordSys);
                if (coord2.Count == 2)
                {
                    element.Path.SetNormal(Math.Sign(element.ZoneIndex) * currentElement.CoordSys.VecZ);
                }
                ElementZone ez = currentElement.GetZone(element.ZoneIndex);
                if (ez.IsValid())
                {
                    element.TransformBy(currentElement.CoordSys.VecZ * ez.PosZ);
                    currentElement.Tools.Add(element);
                }
                else
                    logger.Warn("ElementSaw not created. Invalid zone {0}.", ez.ZoneIndex);
            }
            else
                logger.Warn("Saw Line with Tool Index {0} on Zone {1} contains invalid line data. Tool ignored.", element.ToolIndex, element.ZoneIndex);
        }

        /// <summary>
        /// Returns 0 for a null map, an empty key, a missing key or text that is not an integer. It
        /// is also used to read ZONE.
        /// </summary>
        private static int ReadToolIndex(HsbMap extDataMap, string key)
        {
            if (extDataMap == null || string.IsNullOrEmpty(key))
                return 0;

            int result = 0;
            if (int.TryParse(extDataMap.Get<string>(key, "0"), out result))
                return result;
            return 0;

        }

        /// <summary>
        /// Loads the DXA named after EXTDATA.NR from projectPath (NR '12' reads '12.dxa') into the
        /// given group. The DXI map is recorded by number first, so GetElementWallSF can use it
        /// when that DXA's header is built. When orphans are tracked, the file's full path is
        /// removed from the candidates so it is not loaded a second time.
        /// </summary>
        void AddElementToModel(Group parent, HsbMap muuriconMap)
        {
            if (string.IsNullOrEmpty(projectPath))
                return;
            string elementNumber = muuriconMap.GetValueAtPath("EXTDATA.NR").ToString();
            string filename = Path.Combine(projectPath, elementNumber + ".dxa");
            if (elementMaps.ContainsKey(elementNumber))
                logger.Warn("Duplicate element '{0}' found. This is usually caused by duplicate dxi files with different names.", elementNumber);
            else
                elementMaps.Add(elementNumber, muuriconMap);
            if (File.Exists(filename))
            {
                AddDxaToModel(filename, parent);
                if (IncludeOrphanedDxa && dxaFiles != null)
                {
                    var fileInfo = new FileInfo(filename);
                    dxaFiles.Remove(fileInfo.FullName);
                }
            }
            else
                logger.Warn("DXA file '{0}' could not be found.", filename);
        }

        /// <summary>
        /// OPENING or STEUN files go to the current group as loose objects, or are dropped when
        /// there is no current group. Every other file is loaded as an element.
        /// </summary>
        void AddDxaToModel(string dxaFilename, Group parent)
        {
            HsbMap dxaMap = new HsbMap(dxaFilename, FormatterEngineType.JSON);
            if (dxaMap.ContainsKey("OPENING") || dxaMap.ContainsKey("STEUN"))
            {
                if (currentGroup != null)
                {
                    this.AddNonElementDxaToModel(dxaMap);
                }
            }
            else
            {
                this.AddDxaToModel(dxaMap, parent);
            }
        }

        /// <summary>
        /// Turns the last underscore into a backslash to give a nested group path: 'House_Level1'
        /// gives 'House\Level1', 'A_B_C' gives 'A_B\C', and a name without an underscore comes back
        /// unchanged.
        /// </summary>
        string GetGroupFromDomain(string domain)
        {
            string group = domain;
            int pos = domain.LastIndexOf('_');
            if (pos != -1)
            {
                group = domain.Remove(pos, 1).Insert(pos, @"\");
            }
            return group;
        }

        /// <summary>
        /// Adds each non-header object of the map straight to the current group. AddDxaToModel
        /// clears currentElement when it finishes, so an ITEM here becomes a BlockItem unless a DXM
        /// has left an element current.
        /// </summary>
        void AddNonElementDxaToModel(HsbMap dxaMap)
        {
            if (currentGroup == null)
                return;
            foreach (HsbMap objectMap in dxaMap.GetEntries<HsbMap>())
            {
                if (objectMap.Key.ToUpper() == "HEADER")
                    continue;
                this.AddObjectToModel(currentGroup, objectMap);
            }
        }

        /// <summary>
        /// Adds one single element. It sets the default unit system to millimetres and degrees,
        /// settles the handle, number and group in the header, and builds the element. Children are
        /// then added in three passes (hole sheets, sheets, everything else), each stamped with the
        /// element handle.
        /// </summary>
        void AddDxaToModel(HsbMap dxaMap, Group parent)
        {
            Project.DefaultUnitSystem = new UnitSystem(LengthUnit.Millimeter, AngleUnit.Degrees);
            logger.Trace("Adding DXA map started.");

            HsbMap rootMap = dxaMap;
            string dxaFilename = rootMap.GetValueAtPath("HEADER.EXTDATA.FILE").ToString();
            string name;
            // 'C:\p\W1.dxa' gives 'W1'. A FILE value that does not end in DXA keeps its full file
            // name, for example 'W1.txt'.
            if (dxaFilename.EndsWith("DXA", StringComparison.CurrentCultureIgnoreCase))
                name = Path.GetFileNameWithoutExtension(dxaFilename);
            else
                name = Path.GetFileName(dxaFilename);

            HsbMap headerMap = rootMap.GetMap("HEADER");
            HsbMap headerExtData = headerMap.GetMap("EXTDATA");
            string elementType = headerExtData.GetString("ELEMENT");

            // Don't export opening roof dxa's individually
            Handle handle = Handle.NullHandle;
            // Only WAND, LOG, FLOOR and DAK headers get a handle. Any other element kind keeps the
            // null handle and returns before anything is added.
            switch (elementType.ToUpper())
            {
                case "WAND":
                case "LOG":
                case "FLOOR":
                case "DAK":
                    handle = Handle.NewHandle(this);
                    break;
            }
            if (handle == Handle.NullHandle)
                return;
            // Handle priority: the header's 'Handle' first, then the map's 'Handle' (which is
            // copied into the header), and otherwise the new handle, stored as HANDLE.
            if (headerExtData.ContainsKey("Handle"))
                handle = new Handle(this, headerExtData.GetHandle("Handle"));
            else if (dxaMap.ContainsKey("Handle"))
            {
                handle = new Handle(this, dxaMap.GetHandle("Handle"));
                headerExtData.Add("Handle", dxaMap.GetHandle("Handle"));
            }
            else
            {
                headerExtData.Add("HANDLE", handle.Id, true);
            }
            if (!headerExtData.ContainsKey("Number"))
                headerExtData.Add("NUMBER", name, false);

            Group elementGroup = null;

            // newDXAFormat is reset for each DXA and set only when ELEMENTFLOORGROUP gives the
            // group name; otherwise DOMAIN is converted by GetGroupFromDomain.
            newDXAFormat = false;
            string groupName;
            if (headerExtData.ContainsKey("ELEMENTFLOORGROUP"))
            {
                groupName = headerExtData.GetString("ELEMENTFLOORGROUP");
                newDXAFormat = true;
            }
            else
                groupName = this.GetGroupFromDomain(headerExtData.GetString("DOMAIN"));
            // Without a parent, the group is found or created by name. A newly created group gets
            // floor height 0 and is marked deliverable.
            if (parent == null)
            {
                if (!Groups.TryGetByName(groupName, out elementGroup))
                {
                    elementGroup = Groups.Add(groupName);
                    elementGroup.FloorHeight = 0.0;
                    elementGroup.IsDeliverableContainer = true;
                }
            }
            else
            {
                elementGroup = parent;
                // With a parent from a DXI, the parent takes precedence. A different name is
                // logged and DOMAIN is rewritten, so the GetElement lookups by DOMAIN resolve to
                // the parent group.
                if (groupName != elementGroup.Name)
                {
                    logger.Warn("Group reference '{0}' in element does not match parent Group '{1}'", groupName, elementGroup.Name);
                    headerExtData.SetAddString("DOMAIN", elementGroup.Name);
                }
            }

            elementGroup.FloorHeight = 0.0;
            currentGroup = elementGroup;

            // Null comes back for unsupported element kinds or when the group cannot be resolved;
            // the element is then logged and none of its children are added.
            currentElement = CreateModelObject(headerMap) as Element;

            if (currentElement == null)
            {
                logger.Error("Element {0} in group {1} could not be created. See previous log messages.", name, elementGroup.Name);
                return;
            }

            elementGroup.AddEntity(currentElement);

            List<HsbMap> plateMaps = rootMap.GetEntries<HsbMap>("PLAAT").ToList();
            // First make sure element holes are updated
            foreach (HsbMap objectMap in plateMaps)
            {
                // Hole sheets must be collected before any sheet is built, because GetSheet copies
                // the collected outlines of its zone at build time. A hole found later would miss
                // the sheets already built.
                if (objectMap.GetValueAtPath<string>("ExtData.Mat", string.Empty).Equals("@HOLE@", StringComparison.OrdinalIgnoreCase))
                    UpdateSheetHoles(objectMap);
            }

            // DW-1247 Sheets should be BELOW element
            currentElement.GetZone(0).PosZ = 0;

            // Add Sheets first
            foreach (HsbMap objectMap in plateMaps)
            {
                // Zone 0 was pinned to PosZ 0 just above, so the PLAAT step can only lower it. A
                // zone 0 sheet at Z 10..20 leaves PosZ at 0, while one at -20..-10 lowers it to
                // -10.
                objectMap.SetAddHandle("ElementHandle", handle.Id);
                this.AddObjectToModel(currentElement, objectMap);
            }

            // Remaining children after the sheets. elementType is reused here to hold each child's
            // key.
            foreach (HsbMap objectMap in rootMap.GetEntries<HsbMap>())
            {
                elementType = objectMap.Key.ToUpper();
                if (elementType == "HEADER" || elementType == "PLAAT")
                    continue;
                objectMap.SetAddHandle("ElementHandle", handle.Id);
                this.AddObjectToModel(currentElement, objectMap);
            }
            // Cleared, so non-element objects loaded afterwards find no current element; an ITEM
            // then becomes a BlockItem.
            currentElement = null;
        }

        /// <summary>
        /// Only a HEADER map produces an element. The ELEMENT value is matched exactly as written,
        /// and MULTIELEMENT or any unknown value gives null.
        /// </summary>
        Entity CreateModelObject(HsbMap objectMap)
        {
            Entity entity = null;
            if (objectMap.Key.ToUpper() == "HEADER")
            {
                switch (objectMap.GetMap("ExtData").GetString("ELEMENT"))
                {
                    case "MULTIELEMENT":
                        break;
                    case "WAND":
                        entity = GetElementWallSF(objectMap);
                        break;
                    case "LOG":
                        entity = GetElementLog(objectMap);
                        break;
                    case "FLOOR":
                    case "DAK":
                        entity = GetElementRoof(objectMap);
                        break;
                }
            }

            return entity;
        }

        /// <summary>
        /// Builds a multi-element in world coordinates, with one SingleElementRef for each DXA
        /// entry. Comma decimals are accepted by replacing ',' with '.' before parsing.
        /// </summary>
        ElementMulti GetElementMulti(HsbMap elementMultiMap)
        {
            var headerExtDataMap = elementMultiMap.GetMap("EXTDATA");
            var handle = this.GetHandle(headerExtDataMap.GetHandle("HANDLE"));
            ElementMulti element = new ElementMulti(handle);
            element.CoordSys = CoordSys.NewWorld();
            LoadElementFromMap(elementMultiMap, element);

            var dxaEntries = from mp in elementMultiMap.GetEntries<HsbMap>("DXA")
                             select mp;

            // SZ entries sorted by X, each with its DX gap. The query runs lazily, so Count and
            // each ElementAt evaluate it again.
            var szOrdered =
                from mp in elementMultiMap.GetEntries<HsbMap>("SZ")
                let x = double.Parse(mp.Get<string>("X", "0").Replace(',', '.'), formatInfo)
                let gap = double.Parse(mp.Get<string>("DX", "0").Replace(',', '.'), formatInfo)
                orderby x
                select new { X = x, Gap = gap };

            int szCount = szOrdered.Count();

            int index = 0;
            foreach (HsbMap dxaItem in dxaEntries)
            {
                string dxaName = Path.GetFileNameWithoutExtension(dxaItem.GetString("DXA-NAME"));
                // DXA-NAME is reduced to the file name without extension, so 'dummy.dxa' or
                // 'C:\x\dummy.dxa' both give 'dummy' and are skipped without advancing the index.
                if (dxaName == "dummy")
                    continue;

                double x = 0.0;
                double y = 0.0;
                double r = 0.0;
                // Explicit X, Y and ALFA place the single element directly, with ALFA in degrees.
                // Otherwise a GAP entry at position i, with 0 < i < SZ count, is placed at that
                // SZ's X plus its DX: SZ X values 0, 2400 and 4800 with DX 10 put the second entry
                // at 2410. Any other entry stays at the origin.
                if (dxaItem.ContainsKey("X") && dxaItem.ContainsKey("Y") && dxaItem.ContainsKey("ALFA"))
                {
                    x = double.Parse(dxaItem["X"].ToString().Replace(',', '.'), formatInfo);
                    y = double.Parse(dxaItem["Y"].ToString().Replace(',', '.'), formatInfo);
                    r = UnitSystem.DegreeToRadian(double.Parse(dxaItem["ALFA"].ToString().Replace(',', '.'), formatInfo));
                }
                else if (dxaItem.ContainsKey("GAP") && (index < szCount) && (index > 0))
                {
                    var sized = szOrdered.ElementAt(index);
                    x = sized.X + sized.Gap;
                }

                var entry = new SingleElementRef(dxaName);

                // The placement is a rotation by the angle about world Z at (x, y, 0), then
                // expressed in the multi-element's coordinate system.
                var pt = Point3d.WorldOrigin + Vector3d.WorldX * x + Vector3d.WorldY * y;
                var vecZ = Vector3d.WorldZ;
                var vecX = Vector3d.WorldX.RotateBy(r, vecZ);
                var vecY = Vector3d.WorldY.RotateBy(r, vecZ);

                var cs = new CoordSys(pt, vecX, vecY, vecZ);

                cs.TransformBy(element.CoordSys);

                entry.CoordSys = cs;

                element.SingleElements.Add(entry);
                index++;
            }

            return element;
        }

        /// <summary>
        /// Returns null with an error when the group named by ELEMENTFLOORGROUP or DOMAIN does not
        /// exist. The group is only checked and is not used further.
        /// </summary>
        ElementLog GetElementLog(HsbMap elementLogMap)
        {
            var headerExtData = elementLogMap.GetMap("EXTDATA");
            var handle = this.GetHandle(headerExtData.GetHandle("HANDLE"));
            string groupName;
            if (headerExtData.ContainsKey("ELEMENTFLOORGROUP"))
                groupName = headerExtData.GetString("ELEMENTFLOORGROUP");
            else
                groupName = this.GetGroupFromDomain(headerExtData.GetString("DOMAIN"));
            Group elementGroup;
            if (!Groups.TryGetByName(groupName, out elementGroup))
            {
                logger.Error("Unable to resolve group '{0}'.", groupName);
                return null;
            }

            ElementLog element = new ElementLog(handle);
            LoadElementWallFromMap(elementLogMap, element);

            return element;
        }

        /// <summary>
        /// When the DXI listed a wall with this NUMBER, the wall is built from that entry's
        /// geometry and given the header's handle; otherwise an empty wall is created. Header data
        /// is applied afterwards in both cases.
        /// </summary>
        ElementWallStickFrame GetElementWallSF(HsbMap wallSfMap)
        {
            var headerExtData = wallSfMap.GetMap("EXTDATA");
            var handle = this.GetHandle(headerExtData.GetHandle("HANDLE"));
            string groupName;
            if (headerExtData.ContainsKey("ELEMENTFLOORGROUP"))
                groupName = headerExtData.GetString("ELEMENTFLOORGROUP");
            else
                groupName = this.GetGroupFromDomain(headerExtData.GetString("DOMAIN"));
            Group elementGroup;
            if (!Groups.TryGetByName(groupName, out elementGroup))
            {
                logger.Error("Unable to resolve Group '{0}'.", groupName);
                return null;
            }

            ElementWallStickFrame element;
            HsbMap legacyMap;
            string dxaNumber = headerExtData.GetString("NUMBER");
            if (elementMaps.TryGetValue(dxaNumber, out legacyMap))
            {
                element = this.GetElementWallSFFromMuurIcon(legacyMap);
                element.Handle = handle;
            }
            else
                element = new ElementWallStickFrame(handle);

            LoadElementWallStickFrameFromMap(wallSfMap, element);

            return element;
        }

        /// <summary>
        /// Builds a wall from the four COORD2 corner points, all lifted by the Z of the first
        /// COORD3 point, which also becomes the arrow point. BASEHT gives the thickness, and
        /// LOADBEARING '1' marks the wall as load-bearing.
        /// </summary>
        ElementWallStickFrame GetElementWallSFFromMuurIcon(HsbMap objectMap)
        {
            var extDataMap = objectMap.GetMap("EXTDATA");

            // karakteristieken
            string type = extDataMap.GetString("TYPE");
            string nr = extDataMap.GetString("NR");           // volgnummer van dit DXA-file

            double elementThickness = double.Parse(extDataMap.GetString("BASEHT"), formatInfo);
            bool isLoadbearing = extDataMap.Get<string>("LOADBEARING", "0") == "1";

            var coord2 = objectMap.GetPoint3dCollection("COORD2");
            var coord3 = objectMap.GetPoint3dCollection("COORD3");
            Point3d procesPoint = coord3[0];
            Point3d sDummy = coord3[1];

            coord2.TransformBy(Vector3d.WorldZ * procesPoint.Z);

            var element = new ElementWallStickFrame(type, coord2[0], coord2[1], coord2[2], coord2[3], elementThickness);
            element.LoadBearing = isLoadbearing;
            element.Number = nr;
            element.ArrowPoint = procesPoint;
            return element;
        }

        /// <summary>
        /// Uses the same group check as the wall builders. FLOOR and DAK headers both end up here.
        /// </summary>
        ElementRoof GetElementRoof(HsbMap roofMap)
        {
            HsbMap headerExtData = roofMap.GetMap("EXTDATA");
            Handle handle = this.GetHandle(headerExtData.GetHandle("HANDLE"));
            string groupName;
            if (headerExtData.ContainsKey("ELEMENTFLOORGROUP"))
                groupName = headerExtData.GetString("ELEMENTFLOORGROUP");
            else
                groupName = this.GetGroupFromDomain(headerExtData.GetString("DOMAIN"));
            Group elementGroup;
            if (!Groups.TryGetByName(groupName, out elementGroup))
            {
                logger.Error("Unable to resolve Group '{0}'.", groupName);
                return null;
            }

            ElementRoof element = new ElementRoof(handle);
            LoadElementFromMap(roofMap, element);

            return element;
        }

        /// <summary>
        /// Applies the wall fields first, then LOADBEARING (true only for '1') and FLEVEL, which
        /// must be an integer and defaults to 0.
        /// </summary>
        private static void LoadElementWallStickFrameFromMap(HsbMap elementMap, ElementWallStickFrame element)
        {
            LoadElementWallFromMap(elementMap, element);

            var extDataMap = elementMap.GetMap("EXTDATA");
            element.LoadBearing = extDataMap.Get<string>("LOADBEARING", "0") == "1";
            element.ForceLevelDetail = int.Parse(extDataMap.Get<string>("FLEVEL", "0"));
        }

        private static void LoadElementWallFromMap(HsbMap elementMap, ElementWall elementWall)
        {
            LoadElementFromMap(elementMap, elementWall);
        }

        /// <summary>
        /// With XNUL present, the origin is XNUL/YNUL/ZNUL and each axis is read from one MAT
        /// column, so the X axis is (MATXX, MATYX, MATZX); all twelve values must then be present.
        /// Without XNUL the element uses world coordinates.
        /// </summary>
        private static void LoadElementFromMap(HsbMap elementMap, Element element)
        {
            var headerExtData = elementMap.GetMap("EXTDATA");
            if (headerExtData.ContainsKey("XNUL"))
            {
                Point3d pt = new Point3d(double.Parse(headerExtData["XNUL"].ToString(), formatInfo), double.Parse(headerExtData["YNUL"].ToString(), formatInfo), double.Parse(headerExtData["ZNUL"].ToString(), formatInfo));
                Vector3d vecX = new Vector3d(double.Parse(headerExtData["MATXX"].ToString(), formatInfo), double.Parse(headerExtData["MATYX"].ToString(), formatInfo), double.Parse(headerExtData["MATZX"].ToString(), formatInfo));
                Vector3d vecY = new Vector3d(double.Parse(headerExtData["MATXY"].ToString(), formatInfo), double.Parse(headerExtData["MATYY"].ToString(), formatInfo), double.Parse(headerExtData["MATZY"].ToString(), formatInfo));
                Vector3d vecZ = new Vector3d(double.Parse(headerExtData["MATXZ"].ToString(), formatInfo), double.Parse(headerExtData["MATYZ"].ToString(), formatInfo), double.Parse(headerExtData["MATZZ"].ToString(), formatInfo));

                element.CoordSys = new CoordSys(pt, vecX, vecY, vecZ);
            }
            else
                element.CoordSys = CoordSys.NewWorld();

            element.Code = headerExtData.GetString("TYPE");
            element.Number = headerExtData.Get<string>("NUMBER", string.Empty);
            element.SubType = headerExtData.Get<string>("SUBTYPE", string.Empty);
            element.Information = headerExtData.Get<string>("INFORMATION", string.Empty);
            // Quantity defaults to 1. Areas are scaled by 1e6, so OPPNETTO '2.5' becomes
            // 2,500,000.
            element.Quantity = headerExtData.Get<int>("AANTAL", 1);
            element.AreaNett = double.Parse(headerExtData.Get<string>("OPPNETTO", "0"), formatInfo) * 1e6;
            element.AreaGross = double.Parse(headerExtData.Get<string>("OPPBRUTTO", "0"), formatInfo) * 1e6;
        }

        /// <summary>
        /// The handle is read from the top level of the map, where AddObjectToModel put it. Every
        /// listed EXTDATA field is required, and AFSTANDPANLATOK '1' turns on adjustment to the
        /// tile lath. The shape comes from RAND, a flat list of coordinates.
        /// </summary>
        private OpeningRoof GetRoofOpening(HsbMap openingMap)
        {
            var extDataMap = openingMap.GetMap("EXTDATA");

            var roofOpening = new OpeningRoof(GetHandle(openingMap.GetHandle("HANDLE")))
            {
                Description = extDataMap.GetString("OMSCHRIJVING"),
                ExtraRaftersLeft = int.Parse(extDataMap.GetString("AANTALLINKS")),
                ExtraRaftersRight = int.Parse(extDataMap.GetString("AANTALRECHTS")),
                TopHeight = double.Parse(extDataMap.GetString("HOOGTEBOVEN"), formatInfo),
                OpeningHeight = double.Parse(extDataMap.GetString("HOOGTERAAM"), formatInfo),
                AdjustPositionToTileLath = extDataMap.GetString("AFSTANDPANLATOK") == "1",
                DistanceToFirstTileLath = double.Parse(extDataMap.GetString("AFSTANDPANLAT"), formatInfo),
                ConstructionDetailLeft = ConstructionDetail.FromDxiFormat(extDataMap.GetString("DETAILLINKS")),
                ConstructionDetailRight = ConstructionDetail.FromDxiFormat(extDataMap.GetString("DETAILRECHTS")),
                ConstructionDetailTop = ConstructionDetail.FromDxiFormat(extDataMap.GetString("DETAILBOVEN")),
                ConstructionDetailBottom = ConstructionDetail.FromDxiFormat(extDataMap.GetString("DETAILONDER")),
                ConstructionDetailTopAngled = ConstructionDetail.FromDxiFormat(extDataMap.GetString("DETAILSCHUINBOVEN")),
                ConstructionDetailBottomAngled = ConstructionDetail.FromDxiFormat(extDataMap.GetString("DETAILSCHUINONDER")),
            };

            var coord2 = Get3dPointsFromMap(openingMap.GetMap("RAND"));
            roofOpening.Shape = new PLine(coord2);
            return roofOpening;
        }

        /// <summary>
        /// Reads entries in groups of three as x, y and z, so six values give two points.
        /// </summary>
        static Point3dCollection Get3dPointsFromMap(HsbMap map)
        {
            var result = new Point3dCollection();
            for (int i = 0; i < map.Count; i += 3)
            {
                var pt = new Point3d(
                    double.Parse(map.GetString(i), formatInfo),
                    double.Parse(map.GetString(i + 1), formatInfo),
                    double.Parse(map.GetString(i + 2), formatInfo));
                result.Add(pt);
            }
            return result;
        }

        /// <summary>
        /// Returns null unless ElementHandle resolves to an element container. The opening is built
        /// in element coordinates and moved into model space at the end.
        /// </summary>
        Opening GetOpening(HsbMap openingMap)
        {
            var extDataMap = openingMap.GetMap("EXTDATA");

            Element element = null;
            if (openingMap.ContainsKey("ElementHandle"))
            {
                Handle elementHandle = this.GetHandle(openingMap.GetHandle("ElementHandle"));
                if (EntityContainers.Contains(elementHandle))
                    element = EntityContainers[elementHandle] as Element;
            }
            if (element == null)
                return null;

            Opening opening = new Opening(GetHandle(extDataMap.GetHandle("HANDLE")));
            opening.ParentEntity = element;

            // With COORD2 and COORD3, the shape is moved so that its bounding box starts at the
            // origin, and made counterclockwise; width and height are the box sizes. Corners
            // (100,0), (1100,0), (1100,1200) and (100,1200) give width 1000 and height 1200.
            if (openingMap.ContainsKey("COORD2") && openingMap.ContainsKey("COORD3"))
            {
                // Actual curve and coord is a double-edged sword as far as precision is concerned ..
                var coord3 = openingMap.GetPoint3dCollection("COORD3");
                var coord2 = openingMap.GetPoint3dCollection("COORD2");
                Point3d minPoint;
                Point3d maxPoint;
                GetMinMaxPoint3d(coord2, out minPoint, out maxPoint);

                // This will effectively move the curve to the origin
                coord2.TransformBy(new Vector3d(-minPoint));

                opening.Shape = new PLine(coord2);
                if (IsClockwise(opening.Shape))
                    opening.Shape.Reverse();

                Vector3d vecCoord3 = new Vector3d(coord3[1] - coord3[0]);
                Vector3d vecCoord2 = new Vector3d(coord2[1] - coord2[0]);

                // Point1 and Point2 are taken from COORD3 in the order that runs the same way as
                // the shape's first edge; otherwise they are swapped.
                if (vecCoord3.IsCoDirectionalTo(vecCoord2))
                {
                    opening.Point1 = coord3[0];
                    opening.Point2 = coord3[1];
                }
                else
                {
                    opening.Point1 = coord3[1];
                    opening.Point2 = coord3[0];
                }

                opening.Shape.TransformBy(opening.Point1);
                opening.Width = Math.Abs(maxPoint.X - minPoint.X);
                opening.Height = Math.Abs(maxPoint.Y - minPoint.Y);
            }
            else
            {
                opening.Shape = null;
                // Without outline points, the opening is a line of width BR along X starting at
                // (X, Y). When any of these three values is missing, the points stay unset.
                if (extDataMap.ContainsKey("X") && extDataMap.ContainsKey("Y") && extDataMap.ContainsKey("BR"))
                {
                    opening.Point1 = new Point3d(
                        double.Parse(extDataMap["X"].ToString(), formatInfo),
                        double.Parse(extDataMap["Y"].ToString(), formatInfo),
                        0.0);
                    double width = double.Parse(extDataMap["BR"].ToString(), formatInfo);
                    opening.Point2 = opening.Point1 + Vector3d.WorldX * width;
                    opening.Width = width;
                }
            }


            opening.CoordSys = CoordSys.NewWorld();
            opening.CoordSys.PtOrg = opening.Point1;
            // HB and HO are required.
            opening.HeadHeight = double.Parse(extDataMap.GetString("HB"), formatInfo);
            opening.SillHeight = double.Parse(extDataMap.GetString("HO"), formatInfo);
            opening.TransformBy(element.CoordSys);
            return opening;
        }

        /// <summary>
        /// Sums trapezoid areas 0.5*(y0+y1)*(x1-x0) over consecutive vertices of a line
        /// approximation, and treats a positive sum as clockwise. For the closed square (0,0),
        /// (0,1), (1,1), (1,0), (0,0), only the top edge contributes, 0.5*2*1 = 1, so it counts as
        /// clockwise.
        /// </summary>
        private bool IsClockwise(PLine pline)
        {
            // determine if PLine is clockwise
            PLine clone = pline.Clone() as PLine;
            clone.ConvertToLineApprox(0.0001, 100000);
            Point3dCollection pts = clone.VertexPoints(false);

            double sum = 0;

            for (int i = 0; i < pts.Count - 1; ++i)
            {
                double x0 = pts[i].X;
                double x1 = pts[i + 1].X;
                double y0 = pts[i].Y;
                double y1 = pts[i + 1].Y;

                sum += 0.5 * (y1 + y0) * (x1 - x0);
            }

            return sum > 0;
        }

        /// <summary>
        /// Builds a beam from the EXTDATA origin, axes and L/B/H sizes in element coordinates. It
        /// moves the beam into model space when ElementHandle resolves to an element container,
        /// then copies the remaining properties.
        /// </summary>
        Beam GetBeam(HsbMap beamMap)
        {
            var extDataMap = beamMap.GetMap("EXTDATA");
            var handle = this.GetHandle(extDataMap.GetHandle("HANDLE"));
            var pt = extDataMap.GetPoint3d("ORG");
            var vecX = extDataMap.GetVector3d("XAS");
            var vecY = extDataMap.GetVector3d("YAS");
            var vecZ = extDataMap.GetVector3d("ZAS");
            var length = extDataMap.GetDouble("L");
            var width = extDataMap.GetDouble("B");
            var height = extDataMap.GetDouble("H");
            Beam beam;

            // With ROTXAS, the axes are rebuilt. X is multiplied by ROTXAS and ROTYAS, and Y and Z
            // come from rotating the old Y and Z by (ROT + 90) degrees times that product. With
            // ROTXAS 1, ROTYAS 1 and ROT 0 the angle is 90 degrees, so the new Y is the old Z and
            // the new Z is the old Y negated.
            if (extDataMap.ContainsKey("ROTXAS"))
            {
                int rotXas = int.Parse(extDataMap["ROTXAS"].ToString());
                int rotyas = int.Parse(extDataMap["ROTYAS"].ToString());
                Vector3d vecXOld = vecY * rotXas;
                Vector3d vecYOld = vecZ * rotyas;
                Vector3d vecXNew = vecX * rotXas * rotyas;
                double angle = UnitSystem.DegreeToRadian((double.Parse(extDataMap["ROT"].ToString(), formatInfo) + 90) * rotXas * rotyas);
                Vector3d localX = vecXOld * Math.Cos(angle) + vecYOld * Math.Sin(angle);
                Vector3d localY = -vecXOld * Math.Sin(angle) + vecYOld * Math.Cos(angle);
                vecX = vecXNew;
                vecY = localX;
                vecZ = localY;
            }
            vecX.Normalize();
            vecY.Normalize();
            vecZ.Normalize();

            // A '3D' map supplies a body placed on the beam's axes. Without it, the beam is built
            // from its sizes only.
            if (beamMap.ContainsKey("3D"))
            {
                var simpleBodyMap = beamMap.GetMap("3D");
                var simpleBody = simpleBodyMap.NewSimpleBodyFromMap();

                simpleBody.CoordSys = new CoordSys(pt, vecX, vecY, vecZ);

                beam = new Beam(handle, pt, vecX, vecY, vecZ, length, width, height, simpleBody);
            }
            else
            {
                beam = new Beam(handle, pt, vecX, vecY, vecZ, length, width, height);
            }
            beam.SolidCentre = pt;
            LoadBeamTools(beamMap.GetMap("TOOLS"), beam);

            // Only valid for sheetings, but SawCuts/Cuts are too expensive to recalculate
            if (beam.AnalysedTools.Count(t => t is AnalysedCut) > 0 && beam.Type == BeamType.Sheeting)
            {
                beam.RecalculateLength();
            }

            Element element = null;
            if (beamMap.ContainsKey("ElementHandle"))
            {
                Handle elementHandle = this.GetHandle(beamMap.GetHandle("ElementHandle"));
                if (EntityContainers.Contains(elementHandle))
                {
                    element = EntityContainers[elementHandle] as Element;
                    beam.TransformBy(element.CoordSys);
                }
            }

            // Extended profiles at the tail end
            if (extDataMap.ContainsKey("EXTRPROF"))
            {
                string profileName = extDataMap.GetString("EXTRPROF");
                beam.ExtrProf = profileName;
            }
            // A five-point COORD2 whose turns are all right angles, within 0.001 rad, counts as a
            // plain rectangle and keeps the EXTRPROF name. Any other outline replaces that name
            // with a '*PROFILE' extrusion built from the points.
            if (beamMap.ContainsKey("COORD2"))
            {
                var polyCurve = beamMap.GetPoint3dCollection("COORD2");
                bool profileComplicated = true;
                if (polyCurve.Count == 5)
                {
                    profileComplicated = false;
                    Vector3d previous = Vector3d.Invalid;
                    for (int i = 0; i < polyCurve.Count - 1; ++i)
                    {
                        Vector3d current = new Vector3d(polyCurve[i + 1] - polyCurve[i]);
                        if (!previous.IsInvalid() && !Tolerance.AreValuesEqual(previous.AngleTo(current), Math.PI / 2, 0.001))
                        {
                            profileComplicated = true;
                            break;
                        }
                        previous = current;

                    }
                }
                if (profileComplicated)
                {
                    var curve = new PLine(polyCurve);
                    curve.SetNormal(Vector3d.WorldZ);
                    var profile = new PlaneProfile();
                    profile.Add(curve);
                    var outline = new ExtrusionProfile("*PROFILE", profile);
                    beam.ExtrProf = outline;
                }
            }
            if (extDataMap.ContainsKey("ZONE"))
                beam.ZoneIndex = HsbConvert.ToModelZone(extDataMap.GetInt("ZONE"));

            // Missing values take defaults: COLOR -1, OLDNUMBER -1 (which must otherwise be an
            // integer), TYPE 'None', and DUMMY counts only when it is 1.
            beam.ColorIndex = extDataMap.Get("COLOR", -1);
            beam.PosNum = int.Parse(extDataMap.Get<string>("OLDNUMBER", "-1"));
            beam.Information = extDataMap.Get<string>("INFO", string.Empty);
            beam.Label = extDataMap.Get<string>("LABEL", string.Empty);
            beam.SubLabel = extDataMap.Get<string>("SUBLABEL", string.Empty);
            beam.SubLabel2 = extDataMap.Get<string>("SUBLABEL2", string.Empty);
            beam.Material = extDataMap.Get<string>("MAT", string.Empty);
            beam.Name = extDataMap.Get<string>("NAME", string.Empty);
            beam.Grade = extDataMap.Get<string>("GRAD", string.Empty);
            beam.Module = extDataMap.Get<string>("MODULE", string.Empty);
            beam.HsbId = extDataMap.Get<string>("HSB-ID", string.Empty);
            beam.BeamCode = extDataMap.Get<string>("BALKCODE", string.Empty);
            beam.Type = HsbConvert.ToGarviNixBeamType(extDataMap.Get<string>("TYPE", "None"));
            beam.IsDummy = extDataMap.Get<int>("DUMMY", 0) == 1;
            beam.CutRib1Pos = extDataMap.Get<double>("CUTRIB1POS", 0);
            beam.CutRib2Pos = extDataMap.Get<double>("CUTRIB2POS", 0);
            beam.CutRib3Pos = extDataMap.Get<double>("CUTRIB3POS", 0);
            beam.CutRib4Pos = extDataMap.Get<double>("CUTRIB4POS", 0);

            beam.CutRib1Neg = extDataMap.Get<double>("CUTRIB1NEG", 0);
            beam.CutRib2Neg = extDataMap.Get<double>("CUTRIB2NEG", 0);
            beam.CutRib3Neg = extDataMap.Get<double>("CUTRIB3NEG", 0);
            beam.CutRib4Neg = extDataMap.Get<double>("CUTRIB4NEG", 0);
            beam.CutsN = extDataMap.Get<int>("CUTSN", 0);
            beam.CutsP = extDataMap.Get<int>("CUTSP", 0);
            beam.CutN = extDataMap.Get<string>("CUTN", string.Empty);
            beam.CutP = extDataMap.Get<string>("CUTP", string.Empty);
            beam.CutNC = extDataMap.Get<string>("CUTNC", string.Empty);
            beam.CutPC = extDataMap.Get<string>("CUTPC", string.Empty);

            // The initialisation of BeamData is a consequence of not knowing the creation order
            beam.InitialiseBeamData(false);

            return beam;
        }

        /// <summary>
        /// Updates are suspended while the tools are added and turned back on afterwards. Each CUT,
        /// CUTNORMAL, DRILL or BEAM entry is added both as a tool and as its analysed counterpart
        /// built from the same values; other keys are ignored.
        /// </summary>
        private static void LoadBeamTools(HsbMap toolsMap, Beam beam)
        {
            beam.UpdatesSuspended = true;
            foreach (HsbMap toolMap in toolsMap)
            {
                switch (toolMap.Key.ToUpper())
                {
                    case "CUT":
                        Cut cut = new Cut(toolMap.GetPoint3d("PT1"), toolMap.GetPoint3d("PT2"), toolMap.GetPoint3d("PT3"));
                        beam.Tools.Add(cut);
                        AnalysedCut analysedCut = new AnalysedCut(toolMap.GetPoint3d("PT1"), toolMap.GetPoint3d("PT2"), toolMap.GetPoint3d("PT3"), beam.PtOrg);
                        beam.AnalysedTools.Add(analysedCut);
                        break;
                    case "CUTNORMAL":
                        Cut cutNormal = new Cut(toolMap.GetPoint3d("PT0"), toolMap.GetVector3d("N"));
                        beam.Tools.Add(cutNormal);
                        AnalysedCut analysedCutNormal = new AnalysedCut(beam, toolMap.GetPoint3d("PT0"), toolMap.GetVector3d("N"));
                        beam.AnalysedTools.Add(analysedCutNormal);
                        break;
                    case "DRILL":
                        Drill drill = new Drill(toolMap.GetPoint3d("PT0"), toolMap.GetPoint3d("PT1"), toolMap.GetDouble("R"));
                        beam.Tools.Add(drill);
                        AnalysedDrill analysedDrill = new AnalysedDrill(beam, toolMap.GetPoint3d("PT0"), toolMap.GetPoint3d("PT1"), toolMap.GetDouble("R"));
                        beam.AnalysedTools.Add(analysedDrill);
                        break;
                    case "BEAM":
                        BeamCut beamCut = new BeamCut(
                            new CoordSys(toolMap.GetPoint3d("ORG"), toolMap.GetVector3d("XAS"), toolMap.GetVector3d("YAS"), toolMap.GetVector3d("ZAS")),
                            toolMap.GetDouble("L"), toolMap.GetDouble("B"), toolMap.GetDouble("H"), 0.0, 0.0, 0.0);
                        beam.Tools.Add(beamCut);
                        AnalysedBeamCut analysedBeamCut = new AnalysedBeamCut(beam,
                            new CoordSys(toolMap.GetPoint3d("ORG"), toolMap.GetVector3d("XAS"), toolMap.GetVector3d("YAS"), toolMap.GetVector3d("ZAS")),
                            toolMap.GetDouble("L"), toolMap.GetDouble("B"), toolMap.GetDouble("H"), 0.0, 0.0, 0.0);
                        beam.AnalysedTools.Add(analysedBeamCut);
                        break;
                }
            }
            beam.UpdatesSuspended = false;
        }


        /// <summary>
        /// Standalone counterpart of AddElementMillingLine. It returns null, after logging, when
        /// ElementHandle is unknown, when there are fewer than two points or when the zone is
        /// invalid. The side is swapped only for zones above 0, and GLEICHLAUF sets the direction
        /// only for 'AN' or 'AUF'. The result sits on the zone's outer face.
        /// </summary>
        MillLine GetMillLine(HsbMap millLineMap)
        {
            Handle toolHandle = GetHandle(millLineMap.GetHandle("ElementHandle"));
            if (!Entities.Contains(toolHandle))
            {
                logger.Error("Unable to resolve element handle '{0}'.", toolHandle);
                return null;
            }
            var multiElement = Entities[toolHandle] as Element;
            var extDataMap = millLineMap.GetMap("EXTDATA");
            var handle = this.GetHandle(extDataMap.GetHandle("HANDLE"));
            int zoneIndex = HsbConvert.ToModelZone(int.Parse(extDataMap.GetString("ZONE")));
            double parsedToolIndex;
            double.TryParse(extDataMap.Get<string>("ToolIndex", "0"), System.Globalization.NumberStyles.Any, formatInfo, out parsedToolIndex);
            MillLine element = new MillLine(handle)
            {
                ToolIndex = (int)parsedToolIndex,
                ToolZoneIndex = zoneIndex,
                ZoneIndex = zoneIndex
            };

            if (extDataMap.ContainsKey("FREESHOOGTE"))
                element.Depth = System.Convert.ToDouble(extDataMap.GetString("FREESHOOGTE"), formatInfo);
            else if (extDataMap.ContainsKey("ZAAGHOOGTE"))
                element.Depth = System.Convert.ToDouble(extDataMap.GetString("ZAAGHOOGTE"), formatInfo);
            switch (extDataMap.GetString("SEITE"))
            {
                case "R":
                    element.Side = ToolSide.Right;
                    break;
                case "L":
                    element.Side = ToolSide.Left;
                    break;
                default:
                    element.Side = ToolSide.None;
                    break;
            }

            if (element.ZoneIndex > 0)
            {
                element.SwapSide();
            }

            element.OverShoot = extDataMap.Get<string>("FUHRUNG", "UNTER").Equals("UBER", StringComparison.CurrentCultureIgnoreCase);
            if (extDataMap.ContainsKey("GLEICHLAUF"))
            {
                switch (extDataMap.GetString("GLEICHLAUF"))
                {
                    case "AN":
                        element.Direction = TurningDirection.WithCourse;
                        break;
                    case "AUF":
                        element.Direction = TurningDirection.AgainstCourse;
                        break;
                }
            }

            DoubleCollection bulges;
            SpaceType spaceType;
            Point3dCollection coord2 =
                millLineMap.GetPoint3dCollection("Coord2", out spaceType, out bulges);
            if (coord2.Count >= 2)
            {
                var path = new PLine(coord2, bulges, Vector3d.WorldZ);
                element.Path = path;
                element.TransformBy(multiElement.CoordSys);
                if (coord2.Count == 2)
                {
                    element.Path.SetNormal(Math.Sign(element.ZoneIndex) * multiElement.CoordSys.VecZ);
                }
                ElementZone ez = multiElement.GetZone(element.ZoneIndex);
                if (ez.IsValid())
                {
                    element.TransformBy(multiElement.CoordSys.VecZ * ez.PosZ);
                    element.TransformBy(ez.CoordSys.VecZ * ez.Thickness);
                    return element;
                }
                else
                    logger.Warn("MillLine not created. Invalid zone {0}.", ez.ZoneIndex);
            }
            else
                logger.Warn("MillLine with Tool Index {0} on Zone {1} contains invalid line data. Tool ignored.", element.ToolIndex, element.ZoneIndex);

            return null;
        }

        /// <summary>
        /// Uses the same lenient settings as AddElementSaw, but returns a SawLine entity placed on
        /// the zone's outer face (PosZ plus thickness), and swaps the side only for zones above 0.
        /// </summary>
        SawLine GetSawLine(HsbMap sawLineMap)
        {
            Handle toolHandle = GetHandle(sawLineMap.GetHandle("ElementHandle"));
            if (!Entities.Contains(toolHandle))
            {
                logger.Error("Unable to resolve element handle '{0}'.", toolHandle);
                return null;
            }
            var multiElement = Entities[toolHandle] as Element;
            var extDataMap = sawLineMap.GetMap("EXTDATA");
            var handle = this.GetHandle(extDataMap.GetHandle("HANDLE"));
            var element = new SawLine(handle);

            element.ZoneIndex = HsbConvert.ToModelZone(ReadToolIndex(extDataMap, "ZONE"));
            element.ToolZoneIndex = element.ZoneIndex;
            element.ToolIndex = ReadToolIndex(extDataMap, "TOOLINDEX");
            int result;
            if (int.TryParse(extDataMap.Get<string>("ABSAUGUNG", "0"), out result))
                element.Vacuum = result == 1;
            else
                element.Vacuum = false;
            switch (extDataMap.Get<string>("SEITE", string.Empty))
            {
                case "R":
                    element.Side = ToolSide.Right;
                    break;
                case "L":
                    element.Side = ToolSide.Left;
                    break;
                default:
                    element.Side = ToolSide.None;
                    break;
            }

            if (element.ZoneIndex > 0)
            {
                element.SwapSide();
            }

            element.Depth = ParseDouble(extDataMap.Get<string>("ZAAGHOOGTE", "0"));
            element.Angle = UnitSystem.DegreeToRadian(ParseDouble(extDataMap.Get<string>("HOEK", "0")));
            element.OverShoot = extDataMap.Get<string>("FUHRUNG", "UNTER").Equals("UBER", StringComparison.CurrentCultureIgnoreCase);
            element.Direction = extDataMap.Get<string>("GLEICHLAUF", "AUF").Equals("AN", StringComparison.CurrentCultureIgnoreCase)
                ? TurningDirection.WithCourse : TurningDirection.AgainstCourse;

            var coord2 = sawLineMap.GetPoint3dCollection("COORD2");
            if (coord2.Count >= 2)
            {
                var path = new PLine(coord2);
                element.Path = path;
                element.TransformBy(multiElement.CoordSys);
                if (coord2.Count == 2)
                {
                    element.Path.SetNormal(Math.Sign(element.ZoneIndex) * currentElement.CoordSys.VecZ);
                }
                ElementZone ez = multiElement.GetZone(element.ZoneIndex);
                if (ez.IsValid())
                {
                    element.TransformBy(multiElement.CoordSys.VecZ * ez.PosZ);
                    element.TransformBy(ez.CoordSys.VecZ * ez.Thickness);
                    return element;
                }
                else
                    logger.Warn("SawLine not created. Invalid zone {0}.", ez.ZoneIndex);
            }
            else
                logger.Warn("Saw Line with Tool Index {0} on Zone {1} contains invalid line data. Tool ignored.", element.ToolIndex, element.ZoneIndex);

            return null;
        }


        /// <summary>
        /// ZONE becomes ToolZoneIndex, while the entity itself sits on zone 0 at that zone's PosZ
        /// plus thickness. ZONE must be an integer, and COORD2 has no minimum point count here.
        /// </summary>
        NoNailArea GetNoNailZone(HsbMap noNailMap)
        {
            Handle toolHandle = GetHandle(noNailMap.GetHandle("ElementHandle"));
            if (!Entities.Contains(toolHandle))
            {
                logger.Error("Unable to resolve element handle '{0}'.", toolHandle);
                return null;
            }
            var multiElement = Entities[toolHandle] as Element;
            var extDataMap = noNailMap.GetMap("EXTDATA");
            var handle = this.GetHandle(extDataMap.GetHandle("HANDLE"));
            NoNailArea noNailArea = new NoNailArea(handle);
            noNailArea.ToolZoneIndex = HsbConvert.ToModelZone(System.Convert.ToInt32(extDataMap.GetString("ZONE")));
            noNailArea.ZoneIndex = 0;
            var coord2 = noNailMap.GetPoint3dCollection("COORD2");
            noNailArea.Area = new PLine(coord2);
            noNailArea.TransformBy(multiElement.CoordSys);
            ElementZone ez = multiElement.GetZone(noNailArea.ZoneIndex);
            if (ez.IsValid())
            {
                noNailArea.TransformBy(multiElement.CoordSys.VecZ * ez.PosZ);
                noNailArea.TransformBy(ez.CoordSys.VecZ * ez.Thickness);
                return noNailArea;
            }
            else
                logger.Warn("NoNailArea not created. Invalid zone {0}.", ez.ZoneIndex);

            return null;
        }

        /// <summary>
        /// The block item's zone is the raw ZONE value read by GetElementItem.
        /// </summary>
        BlockItem GetBlockItem(HsbMap blockitemMap)
        {
            BlockItem element = new BlockItem { Item = GetElementItem(blockitemMap) };
            element.ZoneIndex = element.Item.ZoneIndex;

            return element;
        }

        /// <summary>
        /// Uses the same mixed-case keys as AddElementMarkingLine, but Index is required here. The
        /// line is added to the element before the zone check, so it stays attached there even when
        /// null is returned.
        /// </summary>
        MarkerLine GetMarkingLine(HsbMap markingLineMap)
        {
            Handle toolHandle = GetHandle(markingLineMap.GetHandle("ElementHandle"));
            if (!Entities.Contains(toolHandle))
            {
                logger.Error("Unable to resolve element handle '{0}'.", toolHandle);
                return null;
            }
            var multiElement = Entities[toolHandle] as Element;
            var extDataMap = markingLineMap.GetMap("ExtData");
            var handle = this.GetHandle(extDataMap.GetHandle("Handle"));
            int zoneIndex = HsbConvert.ToModelZone(int.Parse(extDataMap.GetString("Zone")));

            MarkerLine element = new MarkerLine(handle);

            element.ToolIndex = int.Parse(extDataMap.GetString("Index"));
            element.ToolZoneIndex = zoneIndex;
            element.ZoneIndex = zoneIndex;

            multiElement.AddEntity(element);
            var coord2 = markingLineMap.GetPoint3dCollection("Coord2");
            element.Path = new PLine(coord2);
            element.TransformBy(multiElement.CoordSys);
            ElementZone ez = multiElement.GetZone(element.ZoneIndex);
            if (ez.IsValid())
            {
                element.TransformBy(multiElement.CoordSys.VecZ * ez.PosZ);
                element.TransformBy(ez.CoordSys.VecZ * ez.Thickness);
                return element;
            }
            else
                logger.Warn("Marking Line not created. Invalid zone {0}.", ez.ZoneIndex);

            return null;
        }

        /// <summary>
        /// Spacing and tool index are read as in AddElementNail. The line is also added to the
        /// element before its placement is checked.
        /// </summary>
        NailLine GetNailLine(HsbMap nailLineMap)
        {
            Handle toolHandle = GetHandle(nailLineMap.GetHandle("ElementHandle"));
            if (!Entities.Contains(toolHandle))
            {
                logger.Error("Unable to resolve element handle '{0}'.", toolHandle);
                return null;
            }
            var multiElement = Entities[toolHandle] as Element;
            var extDataMap = nailLineMap.GetMap("EXTDATA");
            var handle = this.GetHandle(extDataMap.GetHandle("HANDLE"));

            int zoneIndex = HsbConvert.ToModelZone(int.Parse(extDataMap.GetString("ZONE")));

            NailLine element = new NailLine(handle)
            {
                Spacing = double.Parse(extDataMap.GetString("NAGELAFSTAND"), formatInfo),
                ToolIndex = int.Parse(extDataMap.GetString("NAGELTOESTEL")),
                ToolZoneIndex = zoneIndex,
                ZoneIndex = zoneIndex
            };

            multiElement.AddEntity(element);
            var coord2 = nailLineMap.GetPoint3dCollection("COORD2");
            element.Path = new PLine(coord2);
            element.TransformBy(multiElement.CoordSys);
            ElementZone ez = multiElement.GetZone(element.ZoneIndex);
            if (ez.IsValid())
            {
                element.TransformBy(multiElement.CoordSys.VecZ * ez.PosZ);
                element.TransformBy(ez.CoordSys.VecZ * ez.Thickness);
                return element;
            }
            else
                logger.Warn("NailLine not created. Invalid zone {0}.", ez.ZoneIndex);

            return null;
        }

        /// <summary>
        /// Builds a TSL instance named CNC_DRILLELEMENT from exactly two Coord3 points: the second
        /// becomes the origin and the first stays as the only grip point, and any other count
        /// returns null. Diameter comes from the Argument string, split on ';' and '|', and
        /// defaults to 0.
        /// </summary>
        TslInstance GetLegacyTslDrillElement(HsbMap objectMap)
        {
            var extDataMap = objectMap.GetMap("ExtData");
            TslInstance tsl = new TslInstance(GetHandle(extDataMap.GetHandle("Handle")));

            tsl.ScriptName = "CNC_DRILLELEMENT";

            foreach (Point3d coord in objectMap.GetPoint3dCollection("Coord3"))
            {
                tsl.GripPoints.Add(coord);
            }

            if (tsl.GripPoints.Count != 2)
                return null;

            tsl.Origin = tsl.GripPoints[1];
            tsl.GripPoints.RemoveAt(1);

            var args = extDataMap.Get<string>("Argument", string.Empty);
            var argMap = ((IFormatterEngine)FormatterFactory.CreateStringReadFormatterEngine(FormatterEngineType.JSON, args, ";", "|")).Read();

            // create legacy property, this tsl does not have a context, and cannot be read by normal procedure
            var idProp = new TslDoubleProperty("Diameter", 0);// quick and dirty
            idProp.Value = argMap.Get("Diameter", 0.0);
            tsl.Properties.Add(idProp);

            // Attaching to the element is optional. Without a resolvable ElementHandle, the TSL
            // stays in the map's own coordinates.
            if (objectMap.ContainsKey("ElementHandle"))
            {
                Handle elementHandle = this.GetHandle(objectMap.GetHandle("ElementHandle"));
                if (Entities.Contains(elementHandle))
                {
                    Element element = Entities[elementHandle] as Element;
                    tsl.Entities.Add(element);
                    tsl.TransformBy(element.CoordSys);
                    tsl.SetElement(element);
                }
            }
            return tsl;
        }

        /// <summary>
        /// The script name is 'CNC_' plus CncTool, so CncTool 'SAW' gives 'CNC_SAW'. The same
        /// two-point rule applies as for the drill variant. Only ANGLE2, ANGLE3, STARTX and STARTY
        /// become properties, with indices 0 to 3, and each value must parse.
        /// </summary>
        TslInstance GetLegacyTsl(HsbMap objectMap)
        {
            var extDataMap = objectMap.GetMap("ExtData");
            TslInstance tsl = new TslInstance(GetHandle(extDataMap.GetHandle("Handle")));

            tsl.ScriptName = string.Format("CNC_{0}", extDataMap.GetString("CncTool"));

            foreach (Point3d coord in objectMap.GetPoint3dCollection("Coord3"))
            {
                tsl.GripPoints.Add(coord);
            }
            if (tsl.GripPoints.Count != 2)
                return null;
            tsl.Origin = tsl.GripPoints[1];
            tsl.GripPoints.RemoveAt(1);
            foreach (HsbMapEntry entry in extDataMap)
            {
                string key = entry.Key.ToUpper();
                switch (key)
                {
                    case "ANGLE2":
                        var angle2Prop = new TslDoubleProperty("Angle2", 0);// quick and dirty
                        angle2Prop.Value = double.Parse(entry.Value.ToString(), formatInfo);
                        tsl.Properties.Add(angle2Prop);
                        break;
                    case "ANGLE3":
                        var angle3Prop = new TslDoubleProperty("Angle3", 1);// quick and dirty
                        angle3Prop.Value = double.Parse(entry.Value.ToString(), formatInfo);
                        tsl.Properties.Add(angle3Prop);
                        break;
                    case "STARTX":
                        var startXProp = new TslDoubleProperty("StartX", 2);// quick and dirty
                        startXProp.Value = double.Parse(entry.Value.ToString(), formatInfo);
                        tsl.Properties.Add(startXProp);
                        break;
                    case "STARTY":
                        var startYProp = new TslDoubleProperty("StartY", 3);// quick and dirty
                        startYProp.Value = double.Parse(entry.Value.ToString(), formatInfo);
                        tsl.Properties.Add(startYProp);
                        break;
                    default:
                        break;
                }
            }
            if (objectMap.ContainsKey("ElementHandle"))
            {
                Handle elementHandle = this.GetHandle(objectMap.GetHandle("ElementHandle"));
                if (Entities.Contains(elementHandle))
                {
                    Element element = Entities[elementHandle] as Element;
                    tsl.Entities.Add(element);
                    tsl.TransformBy(element.CoordSys);
                    tsl.SetElement(element);
                }
            }
            return tsl;
        }

        /// <summary>
        /// Properties come from the ARGUMENT string, split on ';' and '\', and converted to the
        /// project unit system when its length or angle unit differs. Values not taken as
        /// properties are kept as the TSL map. The first COORD3 point is the origin and the rest
        /// are grip points; with no points the origin stays unset.
        /// </summary>
        TslInstance GetTsl(HsbMap objectMap)
        {
            var extDataMap = objectMap.GetMap("EXTDATA");
            TslInstance tsl = new TslInstance(GetHandle(extDataMap.GetHandle("HANDLE")));

            tsl.ScriptName = extDataMap.GetString("NAME");

            string args = extDataMap.GetString("ARGUMENT");
            if (args != string.Empty)
            {
                var argMap = ((IFormatterEngine)FormatterFactory.CreateStringReadFormatterEngine(FormatterEngineType.JSON, args, ";", "\\")).Read();
                if (UnitSystem.LengthUnit != argMap.UnitSystem.LengthUnit || UnitSystem.AngleUnit != argMap.UnitSystem.AngleUnit)
                    argMap.Convert(UnitSystem);
                HsbMap otherMap = tsl.SetPropertiesFromMap(argMap);
                if (otherMap.Count > 0)
                    tsl.Map = otherMap;
            }

            foreach (Point3d coord in objectMap.GetPoint3dCollection("COORD3"))
            {
                tsl.GripPoints.Add(coord);
            }
            if (tsl.GripPoints.Count > 0)
            {
                tsl.Origin = tsl.GripPoints[0];
                tsl.GripPoints.RemoveAt(0);
            }

            if (objectMap.ContainsKey("ElementHandle"))
            {
                Handle elementHandle = this.GetHandle(objectMap.GetHandle("ElementHandle"));
                if (Entities.Contains(elementHandle))
                {
                    Element element = Entities[elementHandle] as Element;
                    tsl.Entities.Add(element);
                    tsl.TransformBy(element.CoordSys);
                    tsl.SetElement(element);
                }
            }

            return tsl;
        }

        ERoofPlane GetERoofPlane(HsbMap surfaceMap)
        {
            var pts3d = surfaceMap.GetPoint3dCollection("COORD2");
            var outline = new PLine(pts3d);
            ERoofPlane surface = new ERoofPlane(outline);

            surface.Code = surfaceMap.GetString("CODE");

            return null;
        }

        /// <summary>
        /// Builds a sheet from its closed COORD2 outline, lifted to the lower of Z1 and Z2.
        /// THICKNESS defaults to |Z1 - Z2|, so Z 0 and 12 give 12. A missing or zero LENGTH or
        /// WIDTH is measured from the body along the sheet axes.
        /// </summary>
        Sheet GetSheet(HsbMap sheetMap)
        {
            var extDataMap = sheetMap.GetMap("EXTDATA");
            Handle handle = this.GetHandle(extDataMap.GetHandle("HANDLE"));
            double zc1 = System.Convert.ToDouble(extDataMap.GetString("Z1"), formatInfo);
            double zc2 = System.Convert.ToDouble(extDataMap.GetString("Z2"), formatInfo);

            double length = 0.0;
            if (extDataMap.ContainsKey("LENGTH"))
                length = System.Convert.ToDouble(extDataMap.GetString("LENGTH"), formatInfo);

            double width = 0.0;
            if (extDataMap.ContainsKey("WIDTH"))
                width = System.Convert.ToDouble(extDataMap.GetString("WIDTH"), formatInfo);

            double thickness;
            if (extDataMap.ContainsKey("THICKNESS"))
                thickness = System.Convert.ToDouble(extDataMap.GetString("THICKNESS"), formatInfo);
            else
                thickness = Math.Abs(zc1 - zc2);

            var coord2 = new PLine(sheetMap.GetPoint3dCollection("COORD2"));
            coord2.Close();

            double zMin = Math.Min(zc1, zc2);
            coord2.TransformBy(Vector3d.WorldZ * zMin);
            PlaneProfile profile = new PlaneProfile();
            profile.Add(coord2);
            coord2.SetNormal(Vector3d.WorldZ);
            Sheet sheet = new Sheet(profile, thickness);
            sheet.Handle = handle;
            if (length == 0) length = sheet.RealSimpleBody.GetDimensionInDirection(sheet.VecX);
            if (width == 0) width = sheet.RealSimpleBody.GetDimensionInDirection(sheet.VecY);
            sheet.SolidLength = length;
            sheet.SolidHeight = thickness;
            sheet.SolidWidth = width;
            sheet.Length = length;
            sheet.Height = thickness;
            sheet.Width = width;
            // Color tends to be optional
            if (extDataMap.ContainsKey("COLOR"))
            {
                // A missing COLOR gives index 40. A COLOR that is present but empty leaves the
                // sheet's own default.
                string strColorIndex = extDataMap.GetString("COLOR");
                if (strColorIndex != string.Empty)
                {
                    sheet.ColorIndex = System.Convert.ToInt32(strColorIndex);
                }
            }
            else
            {
                sheet.ColorIndex = 40;
            }
            // POS defaults to -1. POS and ZONE must both be integers.
            sheet.PosNum = System.Convert.ToInt32(extDataMap.Get<string>("POS", "-1"));
            sheet.ZoneIndex = HsbConvert.ToModelZone(System.Convert.ToInt32(extDataMap.GetString("ZONE")));
            sheet.Information = extDataMap.Get<string>("INFO", string.Empty);
            sheet.Label = extDataMap.Get<string>("LABEL", string.Empty);
            sheet.SubLabel = extDataMap.Get<string>("SUBLABEL", string.Empty);
            sheet.SubLabel2 = extDataMap.Get<string>("SUBLABEL2", string.Empty);
            sheet.Material = extDataMap.Get<string>("MAT", string.Empty);
            sheet.Name = extDataMap.Get<string>("NAME", string.Empty);
            sheet.Grade = extDataMap.Get<string>("GRAD", string.Empty);

            // As elements sometimes contain sub-elements that used to be elements in their own right, the Coordinate
            // may not yet have been transformed earlier as not all Sheets have been transformed.  Transforming Sheets earlier as well as Openings may
            // result in redundant transformations

            Element element = null;
            // Collected hole outlines for the same element and zone are cloned into the sheet's
            // openings before the move into model space, so they share the sheet's element
            // coordinates and are moved with it.
            if (sheetMap.ContainsKey("ElementHandle"))
            {
                Handle elementHandle = this.GetHandle(sheetMap.GetHandle("ElementHandle"));
                if (EntityContainers.Contains(elementHandle))
                {
                    element = EntityContainers[elementHandle] as Element;

                    string key = element.Handle.Id + "-" + sheet.ZoneIndex.ToString();

                    List<PLine> holePlines;

                    if (holePLines.TryGetValue(key, out holePlines))
                    {
                        foreach (PLine p in holePlines)
                        {
                            sheet.Openings.Add(p.Clone() as PLine);
                        }
                    }
                    sheet.TransformBy(element.CoordSys);
                }
            }

            return sheet;
        }

        /// <summary>
        /// Computes a componentwise bounding box. An empty collection returns the minimum at
        /// double.MaxValue and the maximum at double.MinValue.
        /// </summary>
        static void GetMinMaxPoint3d(Point3dCollection points, out Point3d minPoint, out Point3d maxPoint)
        {
            double minX = double.MaxValue;
            double minY = double.MaxValue;
            double minZ = double.MaxValue;
            double maxX = double.MinValue;
            double maxY = double.MinValue;
            double maxZ = double.MinValue;
            foreach (Point3d p in points)
            {
                minX = Math.Min(minX, p.X);
                minY = Math.Min(minY, p.Y);
                minZ = Math.Min(minZ, p.Z);
                maxX = Math.Max(maxX, p.X);
                maxY = Math.Max(maxY, p.Y);
                maxZ = Math.Max(maxZ, p.Z);
            }
            minPoint = new Point3d(minX, minY, minZ);
            maxPoint = new Point3d(maxX, maxY, maxZ);
        }
    }
}
