/*
 * Tests two things on beams, walls and other entities: how analysed tools find their tool side,
 * subtype and depth from a beam's box, and how a project comes back from its model map. Small
 * helpers build a 1 m test beam, right-handed frames, closed rectangles, a stick-frame wall and
 * one analysed tool of each kind. In the model-map tests a project is exported with ExportModelX
 * and read again by ModelMapProject. The read-back entities are compared by type and values, or by
 * the JSON text of their maps. The last test shows a plug-in entity that cannot be read being kept
 * as a proxy.
 */
using System;
using System.Linq;
using lordaLio.BraneFen;
using lordaLio.BraneFen.ModelMap;
using lordaLio.Collections;
using lordaLio.Formatters;
using lordaLio.Geometry;
using Xunit;

namespace Galvatec.Tests
{
    public class ModelJobs3Tests
    {
        // A 1 m beam along world X, 90 wide (Y) and 45 high (Z), centred on the origin.
        static Beam NewToolBeam()
        {
            // Centred on the origin, the beam spans X −500 to 500, Y −45 to 45 and Z −22.5 to
            // 22.5; the tool positions below rely on these faces.
            return new Beam(new Point3d(0, 0, 0), Vector3d.WorldX, Vector3d.WorldY, Vector3d.WorldZ, 1000, 90, 45);
        }

        static HsbMap Frame(string key, Point3d origin, Vector3d vecX, Vector3d vecZ)
        {
            var map = new HsbMap(key);
            // Y is taken as vecZ × vecX so the frame is right-handed: with X = world X and Z =
            // world Z, Y = world Y; with X = world Y and Z = world X (the profile below), Y =
            // world Z.
            map.AddCoordSys(new CoordSys(origin, vecX, vecZ.CrossProduct(vecX), vecZ));
            return map;
        }

        static PLine Rectangle(double x0, double y0, double x1, double y1)
        {
            var pline = new PLine(Vector3d.WorldZ);
            pline.AddVertex(new Point3d(x0, y0, 0));
            pline.AddVertex(new Point3d(x1, y0, 0));
            pline.AddVertex(new Point3d(x1, y1, 0));
            pline.AddVertex(new Point3d(x0, y1, 0));
            // Closing the outline joins the fourth vertex back to the first, so the rectangle
            // counts four vertices when read back.
            pline.Close();
            return pline;
        }

        static ElementWallStickFrame NewWall(Project project)
        {
            // A 3000 long, 2400 high wall along world X; its number W1 is checked later through an
            // opening's element.
            var wall = new ElementWallStickFrame("EXAMPLE", new Point3d(0, 0, 0), new Point3d(3000, 0, 0), 2400,
                WallJustificationType.Left, project.ProjectInfo) { Number = "W1" };
            project.AddEntity(wall);
            return wall;
        }

        // An analysed tool of the given kind, placed for NewToolBeam; a diagonal notch has its Z along notchZ (world Z by default).
        static AnalysedTool NewAnalysedTool(string kind, Vector3d? notchZ = null)
        {
            switch (kind)
            {
                case "ConeDrill":
                    // The centre lies 10 below the beam axis at X 100, with the drill direction
                    // pointing down along −Z.
                    return new AnalysedConeDrill(new HsbMap("AnalysedConeDrill")
                    {
                        { "ptCenter", new Point3d(100, 0, -10) }, { "vecDir", -Vector3d.WorldZ }, { "dRadius", 10.0 }, { "dConeAngle", Math.PI / 4 }
                    });
                case "DiagonalNotch":
                    // The origin lies on the top face of the beam (Z 22.5 is half the 45 height)
                    // at X 200.
                    var notch = Frame("AnalysedDiagonalNotch", new Point3d(200, 0, 22.5), Vector3d.WorldX, notchZ ?? Vector3d.WorldZ);
                    notch.SetAddDouble("dX", 100);
                    notch.SetAddDouble("dY", 40);
                    notch.SetAddDouble("dZ", 20);
                    return new AnalysedDiagonalNotch(notch);
                default:
                    // Placed at X 500, the beam's end face, with its Z along world X, i.e. along
                    // the beam axis.
                    var profile = Frame("AnalysedConvexConcaveProfile", new Point3d(500, 0, 0), Vector3d.WorldY, Vector3d.WorldX);
                    profile.Add("dRadius", 30.0);
                    profile.Add("dBackcut", 5.0);
                    profile.Add("nProfileType", 1);
                    profile.Add("isEndTool", 1);
                    return new AnalysedConvexConcaveProfile(profile);
            }
        }

        // A drill sent down from above, 10 below the beam axis, with a 45° cone: it enters through
        // the top face, 32.5 deep plus the cone height radius / tan 45° = 10.
        [Fact]
        public void ConeDrillFromAboveEntersTheTopFaceWithItsConeDepth()
        {
            var beam = NewToolBeam();
            beam.AddTool(NewAnalysedTool("ConeDrill"));
            // The tool just added is read back as the last entry of AnalysedTools.
            var drill = (AnalysedConeDrill)beam.AnalysedTools.Last();

            Assert.Equal(Vector3d.WorldZ, drill.ToolSide);
            Assert.Equal(AnalysedConeDrillType.Perpendicular, drill.SubType);
            Assert.Equal(42.5, drill.Depth, 3);
            // The start point is where the drill axis at X 100 meets the top face at Z 22.5.
            Assert.Equal(new Point3d(100, 0, 22.5), drill.StartPoint);
        }

        // Moving the centre up to the beam axis after a first analysis shortens the hole by 10.
        [Fact]
        public void ConeDrillIsAnalysedAgainAfterItsCentreIsSet()
        {
            var beam = NewToolBeam();
            beam.AddTool(NewAnalysedTool("ConeDrill"));
            var drill = (AnalysedConeDrill)beam.AnalysedTools.Last();
            Assert.Equal(42.5, drill.Depth, 3);

            // With the centre on the axis the depth becomes 22.5 to the top face plus the cone
            // height of 10, i.e. 32.5.
            drill.Center = new Point3d(100, 0, 0);

            Assert.Equal(32.5, drill.Depth, 3);
        }

        // Analysed on a quader 20 higher than the beam, the top face lies 10 further up.
        [Fact]
        public void ConeDrillIsAnalysedOnTheQuaderItIsGiven()
        {
            var beam = NewToolBeam();
            beam.AddTool(NewAnalysedTool("ConeDrill"));
            var drill = (AnalysedConeDrill)beam.AnalysedTools.Last();
            Assert.Equal(42.5, drill.Depth, 3);

            // The new quader is 65 high, so its top face is at 32.5: from the centre at −10 that
            // is 42.5, plus the cone height 10, giving 52.5; the sides are the drill's own and the
            // messages are discarded.
            drill.Analyse(new Quader(CoordSys.NewIdentity(), 1000, 90, 65), drill.ToolSides, out _);

            Assert.Equal(52.5, drill.Depth, 3);
            Assert.Equal(new Point3d(100, 0, 32.5), drill.StartPoint);
        }

        // Keeps the sides that AutoAnalyse hands to Analyse.
        class SideRecorder : AnalysedTool
        {
            /// <summary>
            /// Filled by the Analyse override with whatever sides AutoAnalyse passes.
            /// </summary>
            public QuaderSide[] Sides;
            /// <summary>
            /// A default quader is set so AutoAnalyse has a beam box to work with.
            /// </summary>
            public SideRecorder() { BeamQuader = new Quader(); }
            public QuaderSide[] AutoSides() { AutoAnalyse(null); return Sides; }
            /// <summary>
            /// Only records the sides; no analysis takes place.
            /// </summary>
            public override void Analyse(Quader quader, QuaderSide[] sides, out string[] messages) { Sides = sides; messages = new string[0]; }
            public override object Clone() { return this; }
        }

        [Fact]
        public void AutoAnalyseOffersAllSixSidesOfTheBeam()
        {
            // Six distinct sides means each face of the beam box is offered once.
            Assert.Equal(6, new SideRecorder().AutoSides().Distinct().Count());
        }

        // A diagonal notch whose Z runs with a face normal and whose X lies along that face is
        // worked square on that face; tilted, it needs five axes.
        [Theory]
        [InlineData(0, 0, 1, "Perpendicular")]
        [InlineData(0, -1, 1, "Axis5")]
        public void DiagonalNotchIsSquareOnlyWhereItsAxesMeetAFace(double zx, double zy, double zz, string expected)
        {
            var beam = NewToolBeam();
            // (0, 0, 1) is the top face's normal; (0, −1, 1) normalised is tilted 45° about world
            // X and matches no face normal, so the notch needs five axes.
            beam.AddTool(NewAnalysedTool("DiagonalNotch", new Vector3d(zx, zy, zz).Normalized()));
            var notch = (AnalysedDiagonalNotch)beam.AnalysedTools.Last();

            Assert.Equal(expected, notch.SubType.ToString());
            // The tool side is only defined for the square case, so it is checked there alone.
            if (expected == "Perpendicular")
                Assert.Equal(Vector3d.WorldZ, notch.ToolSide);
        }

        // A profile cut on the beam end (its Z along the beam axis) is worked square on that end.
        [Fact]
        public void ConvexConcaveProfileOnTheBeamEndLiesOnThatEnd()
        {
            var beam = NewToolBeam();
            beam.AddTool(NewAnalysedTool("ConvexConcaveProfile"));
            var profile = (AnalysedConvexConcaveProfile)beam.AnalysedTools.Last();

            Assert.Equal(AnalysedGenericSimpleType.Perpendicular, profile.SubType);
            Assert.Equal(Vector3d.WorldX, profile.ToolSide);
            // The radius comes from the "dRadius" entry of 30 set in NewAnalysedTool.
            Assert.Equal(30.0, profile.Radius);
        }

        [Theory]
        [InlineData("ConeDrill")]
        [InlineData("DiagonalNotch")]
        [InlineData("ConvexConcaveProfile")]
        public void AnalysedToolKeepsItsValuesThroughTheModelMap(string kind)
        {
            var project = new Project();
            var beam = NewToolBeam();
            project.AddEntity(beam);
            beam.AddTool(NewAnalysedTool(kind));
            var tool = beam.AnalysedTools.Last();

            // Single also asserts that exactly one beam comes back from the exported model.
            var back = Assert.Single(new ModelMapProject(project.ExportModelX()).GetEntities<Beam>()).AnalysedTools.Last();

            Assert.IsType(tool.GetType(), back);
            // Comparing the JSON of both maps checks that every value written by the original is
            // written again by the reloaded tool.
            Assert.Equal(tool.ConvertToMap().WriteToString(FormatterEngineType.JSON), back.ConvertToMap().WriteToString(FormatterEngineType.JSON));
        }

        // Cut, drill and mark on a beam are written under "Tools" and read back as their own kinds.
        [Fact]
        public void BeamCutDrillAndMarkComeBackFromTheModelMap()
        {
            var project = new Project();
            var beam = NewToolBeam();
            project.AddEntity(beam);
            beam.Tools.Add(new Cut(new Point3d(400, -45, 0), new Point3d(400, 45, 0), new Point3d(450, 0, 22.5)));
            beam.Tools.Add(new Drill(new Point3d(100, 0, 30), new Point3d(100, 0, -30), 8));
            beam.Tools.Add(new Mark(new Point3d(200, -45, 0), new Point3d(300, -45, 0), -Vector3d.WorldY, "A1") { TextHeight = 12 });

            var back = Assert.Single(new ModelMapProject(project.ExportModelX()).GetEntities<Beam>());

            // The three tools come back in the order they were added.
            Assert.Equal(new[] { typeof(Cut), typeof(Drill), typeof(Mark) }, back.Tools.Select(t => t.GetType()));
            var drill = (Drill)back.Tools[1];
            Assert.Equal(8, drill.Radius, 6);
            var mark = (Mark)back.Tools[2];
            Assert.Equal("A1", mark.Text);
            Assert.Equal(12, mark.TextHeight, 6);
            // The second point of the mark is read back as Point2.
            Assert.Equal(new Point3d(300, -45, 0), mark.Point2);
        }

        // Element tools (saw, mill, drill, nail, no-nail area, marker) keep kind and values.
        [Fact]
        public void ElementToolsComeBackFromTheModelMap()
        {
            var project = new Project();
            var wall = NewWall(project);
            var line = new PLine(new Point3d(0, 0, 0), new Point3d(3000, 0, 0));
            wall.Tools.Add(new ElementSaw(1, line, 15, ToolSide.Right, 3));
            wall.Tools.Add(new ElementMill(2, line, 10, ToolSide.Centre, 4));
            wall.Tools.Add(new ElementDrill { ZoneIndex = 1, Diameter = 12, Depth = 20, Location = new Point3d(500, 1000, 0), Direction = -Vector3d.WorldZ });
            wall.Tools.Add(new ElementNail(1, line, 150, 7));
            wall.Tools.Add(new ElementNoNail { ZoneIndex = 1, Area = Rectangle(0, 0, 500, 500), ToolType = NoNailToolType.Nail });
            wall.Tools.Add(new ElementMarker { ZoneIndex = -1, Path = line, ToolIndex = 2 });

            var back = Assert.Single(new ModelMapProject(project.ExportModelX()).GetEntities<Element>());

            // Every element tool comes back in the same order and as the same class.
            Assert.Equal(wall.Tools.Select(t => t.GetType()), back.Tools.Select(t => t.GetType()));
            var saw = (ElementSaw)back.Tools[0];
            Assert.Equal(ToolSide.Right, saw.Side);
            Assert.Equal(15, saw.Depth, 6);
            Assert.Equal(ToolSide.Centre, ((ElementMill)back.Tools[1]).Side);
            var drill = (ElementDrill)back.Tools[2];
            Assert.Equal(new Point3d(500, 1000, 0), drill.Location);
            Assert.Equal(-Vector3d.WorldZ, drill.Direction);
            Assert.Equal(12, drill.Diameter, 6);
            Assert.Equal(150, ((ElementNail)back.Tools[3]).Spacing, 6);
            Assert.Equal(7, ((ElementNail)back.Tools[3]).ToolIndex);
            // The no-nail area is the 500 × 500 rectangle, so four vertices return.
            Assert.Equal(4, ((ElementNoNail)back.Tools[4]).Area.VertexPoints(true).Count());
            // A negative zone index of −1 must survive the round trip.
            Assert.Equal(-1, back.Tools[5].ZoneIndex);
            Assert.Equal(2, ((ElementMarker)back.Tools[5]).ToolIndex);
        }

        // A mill line worked on the centre of its path keeps that side through the model map.
        [Fact]
        public void CentredMillLineKeepsItsSideThroughTheModelMap()
        {
            var project = new Project();
            // The mill line is added to the project itself, not to a wall.
            project.AddEntity(new MillLine { ToolIndex = 2, Depth = 10, Side = ToolSide.Centre, Path = new PLine(new Point3d(0, 0, 0), new Point3d(3000, 0, 0)) });

            var back = Assert.Single(new ModelMapProject(project.ExportModelX()).GetEntities<MillLine>());

            Assert.Equal(ToolSide.Centre, back.Side);
        }

        // A beam with an end cut at 400 has a body from its start at -500 up to the cut plane.
        [Fact]
        public void BeamBodyWithAnEndCutReachesFromTheBeamStartToTheCut()
        {
            var beam = NewToolBeam();
            beam.AddTool(new AnalysedCut(beam, new Point3d(400, 0, 0), Vector3d.WorldX));

            // X 400 is the cut plane and −500 the beam's start, so the body spans from the start
            // up to the cut.
            var xs = beam.RealSimpleBody.Points.Cast<Point3d>().Select(p => p.X).ToList();
            Assert.Equal(400, xs.Max(), 6);
            Assert.True(xs.Min() <= -500);
        }

        // A square end cut at 400 and a tilted one beyond it: the steepest (square) cut gives the end's ribs.
        [Fact]
        public void BeamEndRibsComeFromItsSteepestCut()
        {
            var beam = NewToolBeam();
            beam.AddTool(new AnalysedCut(beam, new Point3d(400, 0, 0), Vector3d.WorldX));
            // The second cut is tilted 45° (normal (1, 0, 1) normalised) and lies beyond the
            // square one; the rib position still comes from the cut at 400.
            beam.AddTool(new AnalysedCut(beam, new Point3d(450, 0, 0), new Vector3d(1, 0, 1).Normalized()));

            Assert.Equal(400, beam.CutRib1Pos, 6);
        }

        // A lam distribution style keeps its lam sets and layouts through the model map.
        [Fact]
        public void LamDistributionStyleKeepsItsSetsAndLayoutsThroughTheModelMap()
        {
            var project = new Project();
            // The style is built straight from a map: a dictionary object with a fresh handle, one
            // lam set and one layout holding one simple lam.
            project.GetCollection<LamDistributionStyle>().Add(new LamDistributionStyle(new HsbMap("LamDistributionStyle", MapType.Object)
            {
                { "DictObject", new HsbMap(MapType.Object) { { "Handle", new Handle().ToString(), true }, { "EntryName", "GL24h" } } },
                { "LamHeight", 40.0 },
                { "LamGrading", "GL24" },
                { "LamSet[]", new HsbMap(MapType.List) { { "LamSet", new HsbMap(MapType.Object) { { "Priority", 1 }, { "MinimumAmount", 2 }, { "Fraction", 30 }, { "WoodClass", "T14" } } } } },
                { "LamLayout[]", new HsbMap(MapType.List) { { "LamLayout", new HsbMap(MapType.Object)
                    {
                        { "BeamHeight", 200.0 },
                        { "SimpleLam[]", new HsbMap(MapType.List) { { "SimpleLam", new HsbMap(MapType.Object) { { "Index", 1 }, { "WoodClass", "T14" } } } } }
                    } } } }
            }));

            var back = Assert.Single(new ModelMapProject(project.ExportModelX()).GetCollection<LamDistributionStyle>());

            var set = Assert.Single(back.LamSets);
            // The map keys Priority, MinimumAmount and Fraction are read into Priority, MinAmount
            // and Fraction.
            Assert.Equal(new[] { 1, 2, 30 }, new[] { set.Priority, set.MinAmount, set.Fraction });
            Assert.Equal("T14", set.WoodClass);
            var layout = Assert.Single(back.LamLayouts);
            Assert.Equal(200, layout.BeamHeight, 6);
            var lam = Assert.Single(layout.Lams);
            Assert.Equal(1, lam.Index);
            Assert.Equal("T14", lam.WoodClass);
        }

        // Construction tools arrive in a host's element map under "ConstructionTools"; each kind
        // is read as its own class and written back unchanged.
        [Fact]
        public void ConstructionToolsOfAnElementMapAreReadAsTheirOwnKinds()
        {
            var project = new Project();
            NewWall(project);
            var model = project.ExportModelX();
            // The wall's entry is found in the exported model by its key, ignoring case, and its
            // nested ElementWall and Element maps are where the construction tools are added.
            var wallMap = model.GetEntries<HsbMap>(true).First(m => m.Key.Equals("ELEMENTWALLSF", StringComparison.OrdinalIgnoreCase))
                .GetMap("ElementWall").GetMap("Element");
            var tools = new HsbMap(MapType.List)
            {
                new HsbMap("SheetCutLocation") { { "ZoneIndex", 1 }, { "Pt", new Point3d(1200, 0, 0) }, { "Vec", Vector3d.WorldY } },
                new HsbMap("DistributionStudLocation") { { "Pt", new Point3d(600, 0, 0) } },
                new HsbMap("RangeNoDistributionStud") { { "Pt1", new Point3d(100, 0, 0) }, { "Pt2", new Point3d(400, 0, 0) } },
                new HsbMap("AreaStud") { { "Curve", Rectangle(0, 0, 300, 300) } },
                new HsbMap("AreaNoSheet") { { "ZoneIndex", 2 }, { "Curve", Rectangle(0, 0, 300, 300) } },
                new HsbMap("BlockingRun") { { "Pt1", new Point3d(0, 1200, 0) }, { "Pt2", new Point3d(3000, 1200, 0) }, { "nAmount", 2 }, { "dYEl", 22.5 }, { "dZEl", 0.0 }, { "dDeduct", 0.0 }, { "dTrench", 0.0 }, { "dMinLength", 100.0 },
                    { "bFront", 1 }, { "bBack", 0 }, { "bStaggered", 0 }, { "bFaceMounted", 0 }, { "bContinuous", 1 } },
            };
            // The tools are added to the exported map itself, so they are present when this model
            // is loaded next.
            wallMap.Add("ConstructionTools", tools);

            var loaded = new ModelMapProject(model);

            var wall = Assert.Single(loaded.GetEntities<Element>());
            Assert.Equal(new[] { typeof(SheetCutLocationTool), typeof(DistributionStudLocationTool), typeof(RangeNoDistributionStudTool),
                typeof(AreaStudTool), typeof(AreaNoSheetTool), typeof(BlockingRunTool) }, wall.ConstructionTools.Select(t => t.GetType()));
            var blocking = (BlockingRunTool)wall.ConstructionTools.Last();
            // "dYEl" 22.5 is read as DYEl, and "bFront" 1 as IsOnFront true.
            Assert.Equal(22.5, blocking.DYEl, 6);
            Assert.True(blocking.IsOnFront);
            Assert.Equal(2, ((AreaNoSheetTool)wall.ConstructionTools.ElementAt(4)).ZoneIndex);

            // A second export and load must give each tool's map the same JSON as after the first
            // load.
            var again = new ModelMapProject(loaded.ExportModelX());
            Assert.Equal(wall.ConstructionTools.Select(t => t.ToMap().WriteToString(FormatterEngineType.JSON)),
                Assert.Single(again.GetEntities<Element>()).ConstructionTools.Select(t => t.ToMap().WriteToString(FormatterEngineType.JSON)));
        }

        // A sheet of a wall zone with a hole keeps element, zone, outline, hole and area.
        [Fact]
        public void SheetWithAnOpeningComesBackFromTheModelMap()
        {
            var project = new Project();
            var wall = NewWall(project);
            // The sheet's outline is a 1200 × 2400 rectangle in zone 1.
            var sheet = new Sheet(new PlaneProfile(Rectangle(0, 0, 1200, 2400)), 12) { ZoneIndex = 1, Material = "OSB" };
            sheet.Openings.Add(Rectangle(100, 100, 300, 300));
            wall.AddEntity(sheet);

            var back = Assert.Single(new ModelMapProject(project.ExportModelX()).GetEntities<Sheet>());

            Assert.Equal(1, back.ZoneIndex);
            Assert.Equal("OSB", back.Material);
            Assert.NotNull(back.GetElement());
            Assert.Equal(4, back.Envelope.VertexPoints(true).Count());
            Assert.Single(back.Openings);
            // The reloaded area, with the 200 × 200 opening, must match the original's to three
            // decimals.
            Assert.Equal(sheet.Area, back.Area, 3);
        }

        // A window of a stick-frame wall keeps its kind, sizes and wall.
        [Fact]
        public void StickFrameWindowInAWallComesBackFromTheModelMap()
        {
            var project = new Project();
            var wall = NewWall(project);
            // The window runs from X 1000 to 2200 at Z 900 with height 1200, so the rough width is
            // 1200, the sill is 900 and the head is 900 + 1200 = 2100.
            var window = new OpeningStickFrame(new Point3d(1000, 0, 900), new Point3d(2200, 0, 900), 1200, OpeningType.Window)
            {
                NumberOfFloorsToCarry = NumberOfFloorsToCarry.One
            };
            wall.AddEntity(window);

            var back = Assert.Single(new ModelMapProject(project.ExportModelX()).GetEntities<Opening>());

            var sf = Assert.IsType<OpeningStickFrame>(back);
            Assert.Equal(OpeningType.Window, sf.Type);
            Assert.Equal(1200, sf.RoughWidth, 3);
            Assert.Equal(900, sf.SillHeight, 3);
            Assert.Equal(2100, sf.HeadHeight, 3);
            Assert.Equal(NumberOfFloorsToCarry.One, sf.NumberOfFloorsToCarry);
            // The reloaded window still belongs to the wall numbered W1.
            Assert.Equal("W1", sf.GetElement().Number);
        }

        static Entity NewOpening(string kind)
        {
            switch (kind)
            {
                case "Sip":
                    // Each kind sets its own description and type fields plus a shape, so the JSON
                    // comparison covers values specific to that kind.
                    return new OpeningSip { OpeningSipDescription = "Door", OpeningSipType = "D1", Shape = Rectangle(0, 0, 900, 2100) };
                case "Log":
                    return new OpeningLog { OpeningLogDescription = "Window", OpeningLogType = "W2", Shape = Rectangle(0, 0, 900, 1200) };
                default:
                    return new OpeningRoof
                    {
                        CoordSys = new CoordSys(new Point3d(500, 500, 3000), Vector3d.WorldX, Vector3d.WorldY, Vector3d.WorldZ),
                        Shape = Rectangle(0, 0, 800, 1200), Description = "Skylight", OpeningHeight = 1200, TopHeight = 4200,
                        DistanceToFirstTileLath = 30, AdjustPositionToTileLath = true, ExtraRaftersLeft = 1, ExtraRaftersRight = 2
                    };
            }
        }

        // Openings of SIP, log and roof elements come back as their own kinds with their own values.
        [Theory]
        [InlineData("Sip")]
        [InlineData("Log")]
        [InlineData("Roof")]
        public void OpeningKeepsItsKindAndValuesThroughTheModelMap(string kind)
        {
            var project = new Project();
            var opening = NewOpening(kind);
            project.AddEntity(opening);

            // Filtering by exact type makes Single check that exactly one entity of the opening's
            // own kind comes back.
            var back = Assert.Single(new ModelMapProject(project.ExportModelX()).GetEntities<Entity>().Where(e => e.GetType() == opening.GetType()));

            Assert.Equal(opening.ToMap().WriteToString(FormatterEngineType.JSON), back.ToMap().WriteToString(FormatterEngineType.JSON));
        }

        // A wall moved into place keeps its floor and roof lines (derived from its points and
        // height) with it: 4 m along world X, 2500 high, moved 1 m along world Y.
        [Fact]
        public void MovedWallTakesItsFloorAndRoofLinesAlong()
        {
            var wall = new Wall(new Point3d(0, 0, 0), new Point3d(4000, 0, 0), 2500, 140, WallJustificationType.Left);

            // Moving by (0, 1000, 0) takes the floor line's start from (0, 0, 0) to (0, 1000, 0)
            // and the roof line's end from (4000, 0, 2500) to (4000, 1000, 2500).
            wall.TransformBy(new Vector3d(0, 1000, 0));

            Assert.Equal(new Point3d(0, 1000, 0), wall.FloorLine.GetVertexPoints[0]);
            Assert.Equal(new Point3d(4000, 1000, 2500), wall.RoofLine.GetVertexPoints[1]);
        }

        // A plug-in entity whose loader needs a key this model lacks ("Rise", from a newer
        // plug-in) is kept as a proxy, so saving the model again does not lose it.
        [Entity("GtLanding")]
        public class Landing : Entity
        {
            /// <summary>
            /// Used when the test adds a new Landing to a project.
            /// </summary>
            public Landing() { }
            public Landing(HsbMap map, Project project) : base(map, project) { }
            public int Rise { get; set; }

            protected override void FromMap(HsbMap map)
            {
                // The base entity values are read from a nested "Entity" map, then "Rise" is read
                // as an int.
                base.FromMap(map.GetMap("Entity"));
                Rise = map.GetInt("Rise");
            }

            public override HsbMap ToMap()
            {
                // ToMap writes the base map and "Width" 1200 but never "Rise", so the exported map
                // lacks the key FromMap asks for.
                return new HsbMap("GtLanding") { base.ToMap(), { "Width", 1200 } };
            }
        }

        [Fact]
        public void PlugInEntityThatFailsToLoadIsKeptAsAProxy()
        {
            var project = new Project();
            project.AddEntity(new Landing());

            var loaded = new ModelMapProject();
            // Registers the custom entity types of the test assembly, so the loader tries
            // Landing's map constructor for the "GtLanding" entry.
            loaded.AddCustomTypesFrom(typeof(Landing).Assembly);
            loaded.Load(project.ExportModelX());

            var proxy = Assert.Single(loaded.GetEntities<ProxyEntity>());
            // The proxy keeps the map it could not read, so "Width" 1200 is still written when the
            // model is saved again.
            Assert.Equal(1200, proxy.ToMap().GetInt("Width"));
        }
    }
}
