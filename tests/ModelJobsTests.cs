/*
 * Builds small models in code, passes them through file, map and export/reload round trips, and
 * checks what comes back. Most cases create a Project, add beams, elements, collections or tools,
 * export them with ExportModelX, load that map into a fresh ModelMapProject and compare values.
 * The shared helpers NewBeam, NewArchive and NewTool build the inputs, so changing their numbers
 * shifts the expected values in every case that uses them. Other cases cover the hardware catalog
 * file in a company folder, position numbering, the command queue run by a handler, and how
 * analysed tools type themselves on a given quader and side.
 */
using System.IO;
using System.Linq;
using garviNix.BraneFen.ProjectInventory;
using garviNix.Model;
using lordaLio.BraneFen;
using lordaLio.BraneFen.Dxx;
using lordaLio.BraneFen.ElementFiller;
using lordaLio.BraneFen.ModelMap;
using lordaLio.Collections;
using lordaLio.Formatters;
using lordaLio.Geometry;
using Xunit;

namespace Galvatec.Tests
{
    public class ModelJobsTests
    {
        /// <summary>
        /// Places the beam at (x, 0, 0) with its axes along world X, Y and Z. The two fixed values
        /// 90 and 45 are the section the tool helpers assume: 90 wide and 45 high, so the top face
        /// lies at z = 22.5.
        /// </summary>
        static Beam NewBeam(string name, double x, double length)
        {
            return new Beam(new Point3d(x, 0, 0), Vector3d.WorldX, Vector3d.WorldY, Vector3d.WorldZ, length, 90, 45) { Name = name };
        }

        // An archive holding one multi-element DXM, as a CAD host writes it.
        static HsbMap NewArchive()
        {
            // EXTDATA marks the DXM as a multi-element, which is why the loading case expects its
            // one element to be an ElementMulti.
            var extData = new HsbMap("EXTDATA") { { "ELEMENT", "MULTIELEMENT" }, { "TYPE", "MW" } };
            // The DXA child places one single element at X 1000 with ALFA 90. The load case
            // expects origin (1000, 0, 0) and a VecX of world Y, so 90 turns world X onto world Y.
            var dxm = new HsbMap("Map")
            {
                new HsbMap("HEADER") { extData },
                new HsbMap("DXA") { { "DXA-NAME", "W1.dxa" }, { "X", "1000" }, { "Y", "0" }, { "ALFA", "90" } }
            };
            // The entry's Name is a full path, yet the element number is expected to be "M7", so
            // the number comes from the file name without folder or extension.
            var entry = new HsbMap("Dxm") { { "Name", @"C:\jobs\M7.dxm" }, dxm };
            // The "Dxm[]" list sits under an unnamed root map, with the key spelt in exactly this
            // case.
            return new HsbMap { new HsbMap("Dxm[]") { entry } };
        }

        [Fact]
        public void DxxArchiveFileLoadsItsMultiElements()
        {
            // The archive is written as JSON under a .dxarchive name and then read back through
            // DxxProject.Load.
            string file = Path.Combine(TestFolder.Make(), "job.dxarchive");
            NewArchive().WriteToFile(file, FormatterEngineType.JSON);

            var project = new DxxProject();
            project.Load(file);

            // Single over GetEntities<Element> shows that only the multi-element is listed at the
            // top level; its single elements are reached through SingleElements.
            var multi = Assert.IsType<ElementMulti>(Assert.Single(project.GetEntities<Element>()));
            Assert.Equal("M7", multi.Number);
            var single = Assert.Single(multi.SingleElements);
            Assert.Equal(new Point3d(1000, 0, 0), single.CoordSys.PtOrg);
            Assert.Equal(Vector3d.WorldY, single.CoordSys.VecX);
        }

        // The translator (039) turns any map into a project through ToProject; an archive map
        // written with the archive's own key case is recognised as DXX.
        [Fact]
        public void ArchiveMapBecomesADxxProjectThroughToProject()
        {
            // ToProject picks the project type from the map's content; IsType fails if a plain
            // Project comes back instead of a DxxProject.
            var project = Assert.IsType<DxxProject>(NewArchive().ToProject());
            Assert.Equal("M7", Assert.Single(project.GetEntities<ElementMulti>()).Number);
        }

        static HardwareComponent NewComponent(string article)
        {
            // Quantity 2 is checked again after the catalog is reopened; the description is just
            // derived from the article.
            var component = new HardwareComponent { ArticleNumber = article, Description = article + " desc", Quantity = 2 };
            return component;
        }

        [Fact]
        public void HardwareCatalogIsSavedToTheCompanyAbbundFolderAndReopened()
        {
            string company = TestFolder.Make();
            // The Abbund folder must exist before the catalog can be opened; the next case shows
            // that without it OpenHardwareCatalog returns null.
            Directory.CreateDirectory(Path.Combine(company, "Abbund"));
            var project = new Project();
            project.ProjectInfo.CompanyPath = company;

            // With no catalog file yet in Abbund, the opened catalog starts empty.
            var catalog = HardwareCatalog.OpenHardwareCatalog(project);
            Assert.Equal(0, catalog.Count);
            var entry = new HardwareCatalogEntry("Anchor M12");
            var anchor = NewComponent("A-12");
            anchor.Components.Add(NewComponent("Nut M12"));
            entry.Add(anchor);
            catalog.Add(entry);
            // An entry without components is saved with its name only and reopens without components.
            catalog.Add(new HardwareCatalogEntry("Anchor M16"));
            // Saving twice and getting true both times shows that a save over an existing catalog
            // file succeeds.
            Assert.True(catalog.SaveHardwareCatalog(project.ProjectInfo));
            Assert.True(catalog.SaveHardwareCatalog(project.ProjectInfo));
            // The catalog is stored as nhardwarebk.dat directly inside the company's Abbund
            // folder.
            Assert.True(File.Exists(Path.Combine(company, "Abbund", "nhardwarebk.dat")));

            var reopened = HardwareCatalog.OpenHardwareCatalog(project);
            // The lookup is made in lower case and still finds "Anchor M12", so entry names are
            // matched without regard to case.
            var back = reopened.GetCatalogueEntry("anchor m12");
            // Single shows the nested nut is kept under the anchor's Components rather than
            // flattened into the entry.
            var component = Assert.Single(back);
            Assert.Equal("A-12", component.ArticleNumber);
            Assert.Equal(2, component.Quantity);
            Assert.Equal("Nut M12", Assert.Single(component.Components).ArticleNumber);
            // A name-only entry comes back as an empty component list, not null.
            Assert.Empty(reopened.GetCatalogueEntry("Anchor M16"));
        }

        [Fact]
        public void HardwareCatalogIsNotOpenedWithoutAnAbbundFolder()
        {
            var project = new Project();
            project.ProjectInfo.CompanyPath = TestFolder.Make();
            // A missing Abbund folder gives null rather than an empty catalog or an exception.
            Assert.Null(HardwareCatalog.OpenHardwareCatalog(project));
        }

        [Fact]
        public void NumberingGivesMatchingBeamsOneNumberAndFillsGaps()
        {
            var project = new Project();
            // a and b share name and length and differ only in position; c differs in both name
            // and length.
            Beam a = NewBeam("Stud", 0, 2400), b = NewBeam("Stud", 500, 2400), c = NewBeam("Plate", 1000, 3000);
            foreach (var beam in new[] { a, b, c })
                project.AddEntity(beam);

            // FromScratch starting at 1 gives 1, 1, 2: the two matching studs share number 1
            // whatever their position, and the plate takes the next number.
            project.ApplyNumbers(new[] { a, b, c }, new NumberingSettings(), NumberingMode.FromScratch, 1);
            Assert.Equal(new[] { 1, 1, 2 }, new[] { a.PosNum, b.PosNum, c.PosNum });

            // Kept numbers stay; a new twin of a numbered beam takes its number, a new kind fills
            // the lowest free number above the start.
            c.PosNum = 5;
            // d is a twin of c (same name and length); e is a kind not yet numbered.
            Beam d = NewBeam("Plate", 2000, 3000), e = NewBeam("Header", 3000, 1200);
            project.AddEntity(d);
            project.AddEntity(e);
            // KeepExisting leaves a, b and c as they are, gives d its twin's 5, and gives e 2,
            // since with 1 and 5 in use the lowest free number from start 1 is 2.
            project.ApplyNumbers(new[] { a, b, c, d, e }, new NumberingSettings(), NumberingMode.KeepExisting, 1);
            Assert.Equal(new[] { 1, 1, 5, 5, 2 }, new[] { a.PosNum, b.PosNum, c.PosNum, d.PosNum, e.PosNum });

            // A start number of 0 is rejected with an ArgumentException.
            Assert.Throws<System.ArgumentException>(() => project.ApplyNumbers(new[] { a }, new NumberingSettings(), NumberingMode.FromScratch, 0));
        }

        /// <summary>
        /// Handler that claims queued commands by CommandName; the queue case shows that a command
        /// named "checkmodel" still reaches it, so names are matched without regard to case.
        /// </summary>
        class CheckHandler : MMCommandHandler
        {
            public override string CommandName => "CheckModel";

            public override void RunCommand(Project prj, MMCommand cmd)
            {
                // Logging is set up before anything is logged and collected afterwards, so only
                // messages written between these two calls end up on the command.
                InitialiseLogging(cmd);
                // With one beam in the model the stored message is expected to read " 1 beams",
                // with a leading space.
                Logger.Warn("{0} beams", prj.GetEntities<Beam>().Count());
                // Only the Warn message is expected on the command, so Debug output falls below
                // the captured level.
                Logger.Debug("not captured at Warn");
                CollectLoggingAndSetMMCommand(cmd, MMCommandRunState.RunSuccess);
            }
        }

        [Fact]
        public void QueuedCommandRunsOnTheLoadedModelAndItsLogIsSavedWithIt()
        {
            var project = new Project();
            project.AddEntity(NewBeam("Stud", 0, 2400));
            // The Mode argument is expected back unchanged after export, reload and the run.
            var command = new MMCommand { Name = "checkmodel" };
            command.Arguments.Add("Mode", "full");
            project.MMCommandQueue.Add(command);
            // No handler claims "Other", so it must stay NotRun after the run.
            project.MMCommandQueue.Add(new MMCommand { Name = "Other" });

            // The handler runs on a model reloaded from the exported map, so the queue and its
            // arguments must survive ExportModelX.
            var loaded = new ModelMapProject(project.ExportModelX());
            // RunCommands yields only the commands this handler took, which is why exactly one
            // comes back.
            var ran = new CheckHandler().RunCommands(loaded).ToList();

            var done = Assert.Single(ran);
            Assert.Equal("full", done.Arguments.GetString("Mode"));
            Assert.Equal(MMCommandRunState.RunSuccess, done.RunState);
            var log = Assert.Single(done.Logs);
            Assert.Equal(NLog.LogLevel.Warn, log.LogLevel);
            Assert.Equal(" 1 beams", log.Message);

            // A second export and reload shows that run states and logs are written into the model
            // map along with the queue, in queue order.
            var reloaded = new ModelMapProject(loaded.ExportModelX());
            Assert.Equal(new[] { MMCommandRunState.RunSuccess, MMCommandRunState.NotRun }, reloaded.MMCommandQueue.Select(c => c.RunState).ToArray());
            Assert.Equal(" 1 beams", Assert.Single(reloaded.MMCommandQueue[0].Logs).Message);
        }

        // An element filler style's alias names an inventory item; beams made from the alias take
        // the item's section unless the alias overrides it.
        [Fact]
        public void InventoryAliasCreatesBeamsFromItsItem()
        {
            var project = new Project();
            // The inventory item carries its section in its Map: width 45 and height 145.
            var item = new InventoryDictItem(new Handle()) { Name = "C24 45x145" };
            item.Map.Add("width", 45.0);
            item.Map.Add("height", 145.0);
            project.GetCollection<InventoryDictItem>().Add(item);
            var style = new ElementFillerStyle("Wall");
            var alias = new InventoryAlias(project);
            // The alias map overrides height with 120 and points at the item through its UniqueId.
            alias.FromMap(new HsbMap { new HsbMap("Map") { { "height", 120.0 } }, { "InventoryUniqueId", item.UniqueId, true } });
            style.InventoryAliases.Add("Stud", alias);
            project.GetCollection<ElementFillerStyle>().Add(style);

            // The beam takes width 45 from the item, height 120 from the alias override and length
            // 2400 from the argument.
            var beam = style.InventoryAliases["Stud"].CreateBeam(new CoordSys(), 2400);

            Assert.Equal(new[] { 45.0, 120.0, 2400.0 }, new[] { beam.Width, beam.Height, beam.Length });
            // The created beam records which inventory item it came from under its CreateDirective
            // sub-map.
            Assert.Equal(item.UniqueId, beam.SubMapX("CreateDirective").GetHandle("InventoryUniqueId"));
            // A handle that no inventory item has gives null.
            Assert.Null(project.InventoryItemByHandle(new Handle().ToString()));
        }

        /// <summary>
        /// Dictionary object type loaded from a plug-in assembly. ToMap nests the base map under
        /// "DictObject" and the map constructor reads that same key, so the two must agree for a
        /// round trip.
        /// </summary>
        [DictionaryObjectCollection]
        public class Tread : DictionaryObject
        {
            public Tread(string name) { Name = name; }
            public Tread(HsbMap map, Project project) : base(map.GetMap("DictObject")) { }
            public override HsbMap ToMap() => new HsbMap("Tread", MapType.Object) { { "DictObject", base.ToMap() } };
            /// <summary>
            /// Clone copies only the name.
            /// </summary>
            public override object Clone() => new Tread(Name);
        }

        // A plug-in's own dictionary collection is loaded from the map and read back through
        // GetCollection<T>, as the plug-in reads it.
        [Fact]
        public void CustomDictionaryCollectionIsReadBackByItsType()
        {
            var project = new Project();
            project.GetCollection<Tread>().Add(new Tread("Oak 40"));

            var loaded = new ModelMapProject();
            // The Tread type is registered with the loading project before Load runs, as Stair is
            // further down.
            loaded.AddCustomTypesFrom(typeof(Tread).Assembly);
            loaded.Load(project.ExportModelX());

            Assert.Equal("Oak 40", Assert.Single(loaded.GetCollection<Tread>()).Name);
            // Items loaded into the custom collection get the loading project as ParentProject.
            Assert.Same(loaded, loaded.GetCollection<Tread>()["Oak 40"].ParentProject);
        }

        // SIP walls are made here; log and generic elements come from the host, whose maps wrap the
        // wall data (log) or the element data (generic) under their own keys.
        [Theory]
        [InlineData("ElementWallSip")]
        [InlineData("ElementLog")]
        [InlineData("ElementGeneric")]
        public void ElementKindsComeBackFromTheModelMap(string key)
        {
            var project = new Project();
            // A SIP wall numbered E1; the roof is added only so that its Element map can be
            // borrowed for the generic case.
            project.AddEntity(new ElementWallSip("SIP", new Point3d(0, 0, 0), new Point3d(4000, 0, 0), 2600, WallJustificationType.Left, project.ProjectInfo) { Number = "E1" });
            project.AddEntity(new ElementRoof("E1", new PLine(new Point3d(0, 0, 0), new Point3d(4000, 0, 0), new Point3d(4000, 3000, 0), new Point3d(0, 3000, 0))));
            var modelMap = project.ExportModelX();
            var model = modelMap.GetMap("Model");
            // Both maps are cloned before the model map is edited, so they stay intact when
            // entries are removed or replaced.
            var wallMap = model.GetMap("ElementWallSip").GetMap("ElementWall").Clone() as HsbMap;
            var elementMap = model.GetMap("ElementRoof").GetMap("Element").Clone() as HsbMap;
            // With the roof gone, only one element remains to be loaded.
            model.Remove("ElementRoof");
            if (key == "ElementLog")
                model.SetMap("ElementWallSip", new HsbMap { { "MAV", 1 }, wallMap });
            if (key == "ElementGeneric")
            {
                // A single outline with plineType "_kPTContour" is expected to load as an
                // ElemPLineType.Contour pline.
                var outline = new HsbMap("ElemPLine") { { "plineType", "_kPTContour" } };
                var plines = new HsbMap("ElemPLines") { new HsbMap("ElemPLine[]") { outline } };
                model.SetMap("ElementWallSip", new HsbMap { { "MAV", 1 }, elementMap, plines });
            }
            // Renaming the entry's key is what turns it into the kind under test; for
            // ElementWallSip the key stays the same.
            model.GetMap("ElementWallSip").Key = key;

            var loaded = new ModelMapProject(modelMap);

            var element = Assert.Single(loaded.GetEntities<Element>());
            Assert.Equal(key, element.GetType().Name);
            Assert.Equal("E1", element.Number);
            if (element is ElementGeneric generic)
                Assert.Equal(ElemPLineType.Contour, Assert.Single(generic.PLineSet.PLines).PLineType);
            // A second export and reload checks that each kind is written back under its own key.
            var again = new ModelMapProject(loaded.ExportModelX());
            Assert.Equal(key, Assert.Single(again.GetEntities<Element>()).GetType().Name);
        }

        // Collections the loader reads are not reported as unhandled.
        [Fact]
        public void LoadedStyleCollectionsAreNotReportedAsUnhandled()
        {
            var project = new Project();
            project.GetCollection<ElementWallSipStyle>().Add(new ElementWallSipStyle("SIP 162"));
            var unhandled = new System.Collections.Generic.List<string>();
            var loaded = new ModelMapProject();
            // The event reports, by key, each collection map the loader does not read; the handler
            // only records those keys.
            loaded.UnhandledCollection += (s, e) => unhandled.Add(e.Map.Key);

            loaded.Load(project.ExportModelX());

            Assert.True(loaded.GetCollection<ElementWallSipStyle>().Contains("SIP 162"));
            Assert.Empty(unhandled);
        }

        /// <summary>
        /// The attribute's name is written as the ScriptName of a TslInst map, as the export check
        /// below shows.
        /// </summary>
        [CustomEntity("GtStair")]
        public class Stair : CustomEntity
        {
            public Stair() { }
            public Stair(HsbMap map, Project project) : base(map, project) { }
        }

        [Fact]
        public void CustomEntityComesBackAsItsTypeWithItsMapX()
        {
            var project = new Project();
            project.AddCustomTypesFrom(typeof(Stair).Assembly);
            var stair = new Stair();
            // The sub-map value 14 is expected back unchanged on the loaded Stair.
            stair.SetSubMapX("Rise", new HsbMap { { "Steps", 14 } });
            project.AddEntity(stair);

            var modelMap = project.ExportModelX();
            var tslMap = modelMap.GetMap("Model").GetMap("TslInst");
            Assert.Equal("GtStair", tslMap.GetString("ScriptName"));

            var loaded = new ModelMapProject();
            loaded.AddCustomTypesFrom(typeof(Stair).Assembly);
            loaded.Load(modelMap);
            var back = Assert.Single(loaded.GetEntities<Stair>());
            Assert.Equal(14, back.SubMapX("Rise").GetInt("Steps"));
        }

        // One tool of each further kind, mostly made from the map a CAD host sends: at (200, 0) on the
        // top face of a 1 m beam (90 wide, 45 high) along world X, worked from above; pockets are 40 deep.
        static AnalysedTool NewTool(string kind)
        {
            // Frame on the centre line of the top face: x 200 along the beam and z 22.5, half the
            // 45 height, with world axes.
            var frame = new HsbMap
            {
                { "ptOrg", new Point3d(200, 0, 22.5) }, { "vecX", Vector3d.WorldX }, { "vecY", Vector3d.WorldY }, { "vecZ", Vector3d.WorldZ }
            };
            // Clones the frame before adding entries, so the shared frame stays unchanged and one
            // tool's keys never reach another's map.
            HsbMap With(params HsbMapEntry[] entries)
            {
                var map = frame.Clone() as HsbMap;
                foreach (var entry in entries)
                    map.Add(entry);
                return map;
            }
            // D, I, P and V each build a one-entry map and take that entry, giving a typed
            // HsbMapEntry to pass to With.
            HsbMapEntry D(string key, double value) => new HsbMap { { key, value } }.GetMapEntry(0);
            HsbMapEntry I(string key, int value) => new HsbMap { { key, value } }.GetMapEntry(0);
            HsbMapEntry P(string key, Point3d value) => new HsbMap { { key, value } }.GetMapEntry(0);
            HsbMapEntry V(string key, Vector3d value) => new HsbMap { { key, value } }.GetMapEntry(0);
            switch (kind)
            {
                case "Slot":
                    return new AnalysedSlot(With(D("dX", 100), D("dY", 20), D("dZ", 80), I("bIsFreeZP", 1)));
                case "Mortise":
                    return new AnalysedMortise(With(I("NRoundType", 0), I("BMillAround", 0), I("NEndType", 0), D("DX", 100), D("DY", 30), D("DZ", 80), D("dCornerRadius", 5)));
                case "House":
                    return new AnalysedHouse(With(I("NRoundType", 0), I("BMillAround", 0), I("NEndType", 0), D("DX", 100), D("DY", 40), D("DZ", 80)));
                case "Rabbet":
                    return new AnalysedRabbet(With(D("dX", 100), D("dY", 20), D("dZ", 80), D("dRadius", 3)));
                case "SimpleScarf":
                    return new AnalysedSimpleScarf(With(D("dXLength", 150), D("dZHeight", 20)));
                case "Ari":
                    return new AnalysedAri(With(I("nEndType", 1), D("dZDepth", 20), D("dTopXWidth", 40), D("dYHeight", 30)));
                case "BeamCut":
                    return new AnalysedBeamCut(With(D("DX", 100), D("DY", 40), D("DZ", 80), I("bIsFreeXP", 0), I("bIsFreeXN", 0), I("bIsFreeYP", 0), I("bIsFreeYN", 0), I("bIsFreeZP", 1), I("bIsFreeZN", 0)));
                case "Chamfer": // along the back top edge
                    return new AnalysedChamfer { ChamferEdges = { new Vector3d(0, 1, 1) } };
                case "ComplexProfile":
                    return new AnalysedComplexProfile(With());
                case "Cut": // square to the top face, turned 45 degrees in plan
                    // The normal lies in the XY plane at 45 degrees between world X and Y,
                    // normalised to unit length.
                    return new AnalysedCut(With(V("Normal", new Vector3d(1, 1, 0).Normalized()), I("MustCut", 0), I("TouchesBody", 0)));
                case "DiagonalNotch":
                    return new AnalysedDiagonalNotch(With(D("dX", 100), D("dY", 40), D("dZ", 20)));
                case "Dove":
                    return new AnalysedDove(With(I("nEndType", 1), D("dZDepth", 20), D("dXWidth", 40), D("dYHeight", 30)));
                case "Dovesugi":
                    return new AnalysedDovesugi(With(I("nEndType", 1), D("dSeatHeight", 10), D("dSeatLength", 10), D("dDoveZDepth", 20), D("dDoveXWidth", 40), D("dDoveYHeight", 30), D("dDoveAngle", 0.2)));
                case "Drill":
                    // The drill runs straight down through the full 45 height, from the top face
                    // at z 22.5 to the bottom at -22.5.
                    return new AnalysedDrill(With(D("dDiameter", 10), P("ptStart", new Point3d(200, 0, 22.5)), P("ptEnd", new Point3d(200, 0, -22.5)), I("bZNFree", 0), I("bZPFree", 1), I("bUseThisDirection", 1)));
                case "FrameNail":
                    return new AnalysedFrameNail(With(P("ptStart", new Point3d(200, 0, 22.5)), P("ptEnd", new Point3d(200, 0, -22.5)), I("bZNFree", 0), I("bZPFree", 1), I("toolIndex", 1)));
                case "FreeProfile":
                    return new AnalysedFreeProfile { ZDepth = 20 };
                case "Kamatsugi":
                    return new AnalysedKamatsugi(With(I("nEndType", 1), D("dSeatHeight", 10), D("dTopToBackstep", 5), D("dSeatLength", 10), D("dTenonZDepth", 20), D("dTenonStep", 5),
                        D("dTenonXWidth", 40), D("dTenonYHeight", 30), D("dExtraTopNeckWidth", 0), D("dReducedTipWidth", 0), D("dFlatWidth", 0)));
                case "Klingschrot":
                    // The milling frame has X and Y swapped and Z pointing down.
                    var mill = With(D("dRadius", 10), D("dArcWidth", 10), D("dLeadWidth", 10), D("dSpeed", 1), I("iMillHead", 1));
                    mill.SetAddVector3d("vecX", Vector3d.WorldY);
                    mill.SetAddVector3d("vecY", Vector3d.WorldX);
                    mill.SetAddVector3d("vecZ", -Vector3d.WorldZ);
                    return new AnalysedKlingschrot(mill);
                case "LogNotch":
                    // The log notch is built from the frame's coordinate system alone.
                    return new AnalysedLogNotch(frame.GetCoordSys());
                case "Marker":
                    return new AnalysedMarker(With());
                case "ShoulderTenon":
                    return new AnalysedShoulderTenon(With(I("NEndType", 1)));
                case "SpecialMill":
                    return new AnalysedSpecialMill(With(I("NEndType", 1), I("nToolIndex", 1), D("dZDepth", 20)));
                case "TirolerSchloss":
                    return new AnalysedTirolerSchloss(With(D("dMyBeamHeight", 45), D("dMyBeamWidth", 90), D("dAngle", 0), D("dOtherBeamWidth", 90), D("dExtraLength", 0), D("dMyOffset", 0),
                        D("dDovetailHeight", 10), D("dDovetailAngle", 0.2), I("eConfigurationType", 0)));
                // Any kind not listed, "MarkerLine" among them, gets a marker line from x 100 to
                // 300 along the face at y -45, half the 90 width, marked on the negative Y side.
                default:
                    return new AnalysedMarkerLine(new HsbMap
                    {
                        { "Pt0", new Point3d(100, -45, 0) }, { "Pt1", new Point3d(300, -45, 0) }, { "VecMarkerSide", -Vector3d.WorldY }
                    });
            }
        }

        [Theory]
        [InlineData("Slot")]
        [InlineData("Mortise")]
        [InlineData("House")]
        [InlineData("Rabbet")]
        [InlineData("SimpleScarf")]
        [InlineData("MarkerLine")]
        public void AnalysedToolKeepsItsValuesThroughTheModelMap(string kind)
        {
            var project = new Project();
            var beam = NewBeam("Rafter", 0, 1000);
            project.AddEntity(beam);
            beam.AddTool(NewTool(kind));
            // AddTool adds the tool to the end of AnalysedTools, which is why Last picks it here
            // and on the loaded beam.
            var tool = beam.AnalysedTools.Last();

            var loaded = new ModelMapProject(project.ExportModelX());

            var back = Assert.Single(loaded.GetEntities<Beam>()).AnalysedTools.Last();
            Assert.IsType(tool.GetType(), back);
            // Comparing the JSON text of both maps catches any value lost or changed on the way
            // through export and reload.
            Assert.Equal(tool.ConvertToMap().WriteToString(FormatterEngineType.JSON), back.ConvertToMap().WriteToString(FormatterEngineType.JSON));
        }

        // Analysed on a quader 20 higher than the beam, the top face lies 10 further up.
        [Fact]
        public void SlotIsAnalysedOnTheQuaderItIsGiven()
        {
            var beam = NewBeam("Rafter", 0, 1000);
            beam.AddTool(NewTool("Slot"));
            var slot = (AnalysedSlot)beam.AnalysedTools.Last();
            // On the beam itself, 45 high, the slot is 40 deep.
            Assert.Equal(40, slot.Depth, 3);

            // This quader is 65 high, 20 more than the beam, and centred the same way, so its top
            // face lies at 32.5 instead of 22.5.
            slot.Analyse(new Quader(CoordSys.NewIdentity(), 1000, 90, 65), slot.ToolSides, out _);

            // The depth grows by those 10: 40 + 10 = 50.
            Assert.Equal(50, slot.Depth, 3);
        }

        // The scarf's Z runs with the top face only: on the front face alone, or on the top face of
        // a quader turned so that its top faces front, it needs five axes.
        [Fact]
        public void SimpleScarfIsAnalysedOnTheQuaderAndSidesItIsGiven()
        {
            var beam = NewBeam("Rafter", 0, 1000);
            beam.AddTool(NewTool("SimpleScarf"));
            var scarf = (AnalysedSimpleScarf)beam.AnalysedTools.Last();
            // On the beam, with its own sides, the scarf counts as Perpendicular.
            Assert.Equal(AnalysedGenericSimpleType.Perpendicular, scarf.SubType);

            // Given only the NegativeY side, Analyse re-types the scarf as Axis5.
            scarf.Analyse(beam.Quader(), new[] { QuaderSide.NegativeY }, out _);
            Assert.Equal(AnalysedGenericSimpleType.Axis5, scarf.SubType);

            // Turned quader: its Y axis runs along world Z and its Z along negative world Y, with
            // width 45 and height 90 so it fills the same volume as the beam.
            var turned = new Quader(new CoordSys(new Point3d(0, 0, 0), Vector3d.WorldX, Vector3d.WorldZ, -Vector3d.WorldY), 1000, 45, 90);
            scarf.Analyse(turned, new[] { QuaderSide.PositiveZ }, out _);
            Assert.Equal(AnalysedGenericSimpleType.Axis5, scarf.SubType);
        }

        // A quader turned a quarter about the beam's length has the beam's top face as its
        // PositiveY, its front face as PositiveZ and its back face as NegativeZ. Analysed on that
        // quader and the one side given, a tool is typed by how it stands on that face, which is
        // not how it stands on the beam.
        [Theory]
        [InlineData("Ari", QuaderSide.PositiveZ, "Perpendicular", "None")]
        [InlineData("BeamCut", QuaderSide.PositiveZ, "SimpleHousing", "None")]
        [InlineData("Chamfer", QuaderSide.PositiveZ, "ExposedSide", "OtherSide")]
        [InlineData("ComplexProfile", QuaderSide.PositiveZ, "Perpendicular", "Axis5")]
        [InlineData("Cut", QuaderSide.PositiveZ, "SimpleAngled", "SimpleBeveled")]
        [InlineData("DiagonalNotch", QuaderSide.PositiveZ, "Perpendicular", "Axis5")]
        [InlineData("Dove", QuaderSide.PositiveZ, "Perpendicular", "Tilted")]
        [InlineData("Dovesugi", QuaderSide.PositiveZ, "MaleAxis5", "None")]
        [InlineData("Drill", QuaderSide.PositiveZ, "Perpendicular", "Tilted")]
        [InlineData("FrameNail", QuaderSide.PositiveZ, "Perpendicular", "Tilted")]
        [InlineData("FreeProfile", QuaderSide.PositiveZ, "Perpendicular", "Axis5")]
        [InlineData("House", QuaderSide.PositiveY, "TenonSimpleAngled", "TenonSimpleBeveled")] // on PositiveZ it stands as on the beam
        [InlineData("Kamatsugi", QuaderSide.PositiveZ, "MaleAxis5", "None")]
        [InlineData("Klingschrot", QuaderSide.PositiveZ, "Perpendicular", "Axis5")]
        [InlineData("LogNotch", QuaderSide.PositiveZ, "Perpendicular", "Axis5")]
        [InlineData("Marker", QuaderSide.PositiveZ, "Visible", "None")]
        [InlineData("Mortise", QuaderSide.PositiveY, "TenonSimpleAngled", "TenonCompound")] // on PositiveZ it stands as on the beam
        [InlineData("ShoulderTenon", QuaderSide.PositiveY, "None", "Perpendicular")] // never takes PositiveZ
        [InlineData("SpecialMill", QuaderSide.PositiveZ, "Simple", "None")]
        [InlineData("TirolerSchloss", QuaderSide.NegativeZ, "Perpendicular", "Axis5")] // never takes PositiveZ
        public void ToolIsAnalysedOnTheQuaderAndSideItIsGiven(string kind, QuaderSide side, string onBeam, string onSide)
        {
            var beam = NewBeam("Rafter", 0, 1000);
            beam.AddTool(NewTool(kind));
            var tool = beam.AnalysedTools.Last();
            // SubType is read by reflection and compared as text, so one case can cover every tool
            // class.
            string SubType() => tool.GetType().GetProperty("SubType").GetValue(tool).ToString();
            Assert.Equal(onBeam, SubType());

            var turned = new Quader(new CoordSys(new Point3d(0, 0, 0), Vector3d.WorldX, Vector3d.WorldZ, -Vector3d.WorldY), 1000, 45, 90);
            // Analyse types the tool afresh against the quader and the one side given, changing
            // its SubType in place.
            tool.Analyse(turned, new[] { side }, out _);

            Assert.Equal(onSide, SubType());
        }
    }
}
