/*
 * Exercises the timber model library with xUnit facts. Projects, walls and beams are built in
 * memory, passed through model maps, detail libraries or files in TestFolder directories, then
 * read back and compared. NewProject, NewBeam, NewToolBeam and NewSip return new fixtures on every
 * call. The 1000 by 90 by 45 tool beam is centred on the origin, so its faces lie at x ±500, y ±45
 * and z ±22.5. The tool facts place cuts, drills, chamfers and arcs against those faces and check
 * the face and subtype each analysed tool reports. One fact points the process-wide
 * GarviNix.CompanyPath at its own folder before saving and reading back.
 */
using System.IO;
using System.Linq;
using lordaLio.BraneFen;
using lordaLio.BraneFen.Dxx;
using lordaLio.BraneFen.ModelMap;
using lordaLio.Collections;
using lordaLio.Formatters;
using lordaLio.Geometry;
using Xunit;

namespace Galvatec.Tests
{
    /// <summary>
    /// The facts share no fields; every object a fact checks comes from a helper call or is built
    /// inside the fact itself.
    /// </summary>
    public class ModelTests
    {
        // A 3 m wall "W1" with a bottom plate and two studs; beams run along world X (plates) or Z (studs).
        static Project NewProject()
        {
            var project = new Project();
            // The wall runs 3000 along X from the origin and stands 2400 high. The plate centre
            // sits at z 22.5, half its 45 height. Each stud's 45 height runs along X (see
            // NewBeam), and its centre sits 22.5 in from a wall end at z 1200.
            var wall = new ElementWallStickFrame("EXAMPLE", new Point3d(0, 0, 0), new Point3d(3000, 0, 0), 2400,
                WallJustificationType.Left, project.ProjectInfo) { Number = "W1" };
            project.AddEntity(wall);
            wall.AddEntity(NewBeam("Plate", new Point3d(1500, 0, 22.5), Vector3d.WorldX, 3000));
            wall.AddEntity(NewBeam("Stud", new Point3d(22.5, 0, 1200), Vector3d.WorldZ, 2310));
            wall.AddEntity(NewBeam("Stud", new Point3d(2977.5, 0, 1200), Vector3d.WorldZ, 2310));
            return project;
        }

        static Beam NewBeam(string name, Point3d centre, Vector3d vecX, double length)
        {
            // The third axis is vecX × WorldY. For a plate along X this is WorldZ; for a stud
            // along Z it is −WorldX. So width 90 always lies along Y, and height 45 lies along
            // that cross product.
            return new Beam(centre, vecX, Vector3d.WorldY, vecX.CrossProduct(Vector3d.WorldY), length, 90, 45) { Name = name };
        }

        // A 1 m beam along world X, 90 wide (Y) and 45 high (Z), centred on the origin.
        static Beam NewToolBeam()
        {
            return new Beam(new Point3d(0, 0, 0), Vector3d.WorldX, Vector3d.WorldY, Vector3d.WorldZ, 1000, 90, 45);
        }

        /// <summary>
        /// After the Dxx round trip, the wall's number, all three beam names and each beam's link
        /// to the one loaded wall must survive. The Format call must expand the placeholders to the
        /// plate's width, height and length, giving "Plate 90x45x3000".
        /// </summary>
        [Fact]
        public void ModelMapRoundTripThroughAFileKeepsElementAndBeams()
        {
            string file = Path.Combine(TestFolder.Make(), "model.dxx");
            NewProject().ExportModelX().WriteToFile(file, FormatterEngineType.Dxx);

            var loaded = new ModelMapProject();
            loaded.Load(file, FormatterEngineType.Dxx);

            var wall = Assert.Single(loaded.GetEntities<Element>());
            Assert.Equal("W1", wall.Number);
            // Names are sorted before comparing, so the order in which the file returns the beams
            // does not matter.
            Assert.Equal(new[] { "Plate", "Stud", "Stud" }, loaded.GetEntities<Beam>().Select(b => b.Name).OrderBy(n => n));
            Assert.All(loaded.GetEntities<Beam>(), b => Assert.Same(wall, b.GetElement()));
            Assert.Equal("Plate 90x45x3000", loaded.GetEntities<Beam>().First(b => b.Name == "Plate").Format("@(Name) @(Width)x@(Height)x@(Length)"));
        }

        /// <summary>
        /// A single SOLID map is written as JSON into a .dxi file; its EXTDATA carries handle,
        /// origin, three axes, length, width, height and name. Building a DxxProject on the folder
        /// must turn it into one Beam. The file name Level_1 must come back as group Level\1, and
        /// that group must hold the loaded beam.
        /// </summary>
        [Fact]
        public void DxxProjectLoadsTheGroupFilesOfAFolder()
        {
            string folder = TestFolder.Make();
            var extData = new HsbMap("EXTDATA");
            extData.SetAddHandle("HANDLE", "1A");
            extData.Add("ORG", new Point3d(500, 0, 0));
            extData.Add("XAS", Vector3d.WorldX);
            extData.Add("YAS", Vector3d.WorldY);
            extData.Add("ZAS", Vector3d.WorldZ);
            extData.Add("L", 1000.0);
            extData.Add("B", 90.0);
            extData.Add("H", 45.0);
            extData.Add("NAME", "Rafter");
            var solid = new HsbMap("SOLID") { extData, new HsbMap("TOOLS") };
            new HsbMap { solid }.WriteToFile(Path.Combine(folder, "Level_1.dxi"), FormatterEngineType.JSON);

            // Reading happens in the constructor; no Load call is made before querying entities
            // and groups.
            var project = new DxxProject(folder);

            var beam = Assert.Single(project.GetEntities<Beam>());
            Assert.Equal("Rafter", beam.Name);
            Assert.Equal(1000, beam.Length, 3);
            Assert.Contains(project.Groups, g => g.Name == @"Level\1" && g.GetEntities<Beam>().Contains(beam));
        }

        /// <summary>
        /// Values are read by key: PATHHSBWALLDETAIL must land in WallDetailPath and
        /// PATHHSBROOFDETAIL in FloorDetailPath. The other project keys are present with empty
        /// values, and HEADER holds only an empty EXTDATA, which is enough for LoadDxm to finish.
        /// </summary>
        [Fact]
        public void DxxProjectTakesTheFloorAndWallDetailPathsFromTheirOwnKeys()
        {
            var projectInfo = new HsbMap("PROJECTINFO");
            foreach (string key in new[] { "PROJECTNAME", "PROJECTNUMBER", "PROJECTSTREET", "PROJECTCITY", "PROJECTCOMMENT", "PROJECTUSER",
                "PROJECTREVISION", "PROJECTSPECIAL", "PATHHSBTIMBER", "DWGNAME", "PATHDWG" })
                projectInfo.Add(key, string.Empty);
            projectInfo.Add("PATHHSBWALLDETAIL", @"C:\Details\Wall");
            projectInfo.Add("PATHHSBROOFDETAIL", @"C:\Details\Roof");
            var dxm = new HsbMap { projectInfo, new HsbMap("HEADER") { new HsbMap("EXTDATA") } };

            var project = new DxxProject();
            project.LoadDxm(dxm);

            Assert.Equal(@"C:\Details\Wall", project.ProjectInfo.WallDetailPath);
            Assert.Equal(@"C:\Details\Roof", project.ProjectInfo.FloorDetailPath);
        }

        /// <summary>
        /// The first query uses Criteria, and both entries must hold. "st*" matches the two beams
        /// named "Stud" despite the lower-case pattern. "Element.Number" reaches through each beam
        /// to its wall W1, so the plate drops out only on its name. The second query takes any of
        /// two parsed entries. Only the plate, at 3000, is longer than 2500. The studs, at 2310,
        /// also fail the IsLoose test, since the single result is the plate.
        /// </summary>
        [Fact]
        public void EntityQueryMatchesOwnAndElementFields()
        {
            var beams = NewProject().GetEntities<Beam>().ToList();

            var query = new EntityQuery<Beam>();
            query.Criteria["Name"] = "st*";
            query.Criteria["Element.Number"] = "W1";
            Assert.Equal(2, query.Query(beams).Count());

            var anyQuery = new EntityQuery<Beam> { QueryType = EntityQueryType.List, LogicOperation = QueryLogic.Any };
            anyQuery.ParseAddQueryEntry("Length", ComparisonType.GT, "2500");
            anyQuery.ParseAddQueryEntry("IsLoose", ComparisonType.EQ, "true");
            Assert.Equal("Plate", Assert.Single(anyQuery.Query(beams)).Name);
        }

        /// <summary>
        /// Both zones get 12 as second argument, so only the type name differs. SHEET yields a zone
        /// with a MATERIAL variable, while an unknown name yields one without it.
        /// </summary>
        [Fact]
        public void ElementZonesTakeTheirVariablesFromTheEmbeddedZoneTypes()
        {
            Assert.True(new ElementZone("SHEET", 12).HasVar("MATERIAL"));
            Assert.False(new ElementZone("NOSUCHZONE", 12).HasVar("MATERIAL"));
        }

        /// <summary>
        /// With CompanyPath on a new folder, the catalogue and the alias set are both saved and
        /// read under it. Entry Steep must come back by name from LoadCatalogue with its double
        /// property at index 0 still 190.
        /// </summary>
        [Fact]
        public void TslCatalogueAndAliasSetsAreReadBackFromTheCompanyFolder()
        {
            string company = TestFolder.Make();
            GarviNix.CompanyPath = company;

            var catalogue = TslCatalogue.CreateCatalogue("Stair", null);
            var entry = catalogue.NewCatalogueEntry();
            entry.Name = "Steep";
            entry.Properties.AddWithValue(0, "Rise", 190.0);
            catalogue.Entries.Add(entry);
            catalogue.Save();
            var reread = TslCatalogue.LoadCatalogue("Stair");
            Assert.Equal(190.0, (double)reread.Entries["Steep"].GetDoubleProperty(0).Value);

            var aliases = AliasSet.Add("Beam");
            aliases.Aliases.Add(new Alias { Expression = "45*", Text = "Batten" });
            aliases.Save();
            // A set found only in the company folder is moved into the Aliases folder when read.
            File.Move(aliases.AliasSetSource, Path.Combine(company, "BeamAliases.dat"));
            // Match runs on a new AliasSet built by name after the move, so the Batten result for
            // 45.5 against the 45* expression must come from the file at the company root. The two
            // File.Exists checks then show where that read left the file.
            Assert.Equal("Batten", new AliasSet("Beam").Match(45.5));
            Assert.True(File.Exists(Path.Combine(company, "Aliases", "BeamAliases.dat")));
            Assert.False(File.Exists(Path.Combine(company, "BeamAliases.dat")));
        }

        // An angle property's allowed values are angles: converting the exported map to inches leaves them as they are.
        [Fact]
        public void TslAnglePropertyKeepsItsAllowedValuesWhenTheExportIsConvertedToInches()
        {
            // ToImportModelX puts the allowed values into a "Values[]" submap. SetUnitSystem with
            // ToAllMapsAndConvertContents converts contents in every submap, and the assertion
            // reads the values from that submap afterwards.
            var property = new TslDoubleProperty("Pitch", 0, new[] { 0.5, 0.75 }) { UnitType = UnitType.Angle, Value = 0.5 };
            var map = property.ToImportModelX();

            map.SetUnitSystem(new lordaLio.Collections.UnitSystem(LengthUnit.Inch, AngleUnit.Degrees), ApplyUnitSystem.ToAllMapsAndConvertContents);

            Assert.Equal(new[] { 0.5, 0.75 }, map.GetMap("Values[]").Select(e => (double)e.Value));
        }

        /// <summary>
        /// An inch-based DetDetailLibrary saves profile P1, and a second library on the same folder
        /// reads it back, so the values pass through the .det file rather than memory. XDirection
        /// −1, Angle 90 and insert X 2 must survive unchanged.
        /// </summary>
        [Fact]
        public void DetailProfileInInchesKeepsItsDirectionAndAngleThroughTheDetFile()
        {
            string folder = TestFolder.Make();
            var inches = new lordaLio.Collections.UnitSystem(LengthUnit.Inch, AngleUnit.Degrees);
            var library = new lordaLio.Cad.Details.Det.DetDetailLibrary(folder, inches);
            var detail = library.CreateDetail("E1");
            detail.Items.Add(new lordaLio.Cad.Details.DetailProfile(inches) { Name = "P1", Code = "", PtInsert = new Point3d(2, 1, 0), XDirection = -1, YDirection = 1, Angle = 90, Direction = 1 });
            library.Save(detail);

            var profile = new lordaLio.Cad.Details.Det.DetDetailLibrary(folder, inches).GetDetail("E1").GetItems<lordaLio.Cad.Details.DetailProfile>().Single();
            Assert.Equal(-1, profile.XDirection);
            Assert.Equal(90, profile.Angle, 6);
            Assert.Equal(2, profile.PtInsert.X, 6);
        }

        /// <summary>
        /// Same pattern for the dynamic library in millimetres. A detail with wall type E, a
        /// blocking item at X 45 and a sheet on zone 1 with offset 2.5 is saved, then read by a
        /// fresh library instance.
        /// </summary>
        [Fact]
        public void DynamicDetailKeepsItsBlockingAndSheetOffsetThroughTheDdtFile()
        {
            string folder = TestFolder.Make();
            var millimetres = new lordaLio.Collections.UnitSystem(LengthUnit.Millimeter, AngleUnit.Degrees);
            var library = new lordaLio.Cad.Details.Dynamic.DynamicDetailLibrary(folder, millimetres);
            var detail = library.CreateDetail("E1");
            detail.WallType = library.CreateWallType("E");
            detail.Items.Add(new lordaLio.Cad.Details.Blocking(millimetres) { XPosition = 45, YPosition = 20, StartHeight = 600, Spacing = 1200 });
            detail.Items.Add(new lordaLio.Cad.Details.DetailSheet(millimetres) { ZoneIndex = 1, Thickness = 12.5, Offset = 2.5 });
            library.Save(detail);

            var reread = new lordaLio.Cad.Details.Dynamic.DynamicDetailLibrary(folder, millimetres).GetDetail("E1");
            Assert.Equal(45, reread.GetItems<lordaLio.Cad.Details.Blocking>().Single().XPosition, 6);
            Assert.Equal(2.5, reread.GetItems<lordaLio.Cad.Details.DetailSheet>().Single().Offset, 6);
        }

        // Tool classification, one tool per naming of the quader sides in the Analysed* files.

        [Fact]
        public void EndCutLiesOnTheTopFaceNotOnAnEnd()
        {
            var beam = NewToolBeam();
            // The cut sits at x 500 with normal +X, exactly on the beam's end face, yet ToolSide
            // must be WorldZ.
            var cut = new AnalysedCut(beam, new Point3d(500, 0, 0), Vector3d.WorldX);
            Assert.Equal(Vector3d.WorldZ, cut.ToolSide);
        }

        [Fact]
        public void DrillThroughTheWidthIsDrilledFromTheFrontFace()
        {
            // The drill runs at x 100 from y −50 to y +50, through the whole 90 width whose faces
            // lie at y ±45. With both Z flags set to 1 and bUseThisDirection 0, it must be
            // Perpendicular on the −Y face, the side its start point lies beyond.
            var beam = NewToolBeam();
            beam.AddTool(new AnalysedDrill(new HsbMap("AnalysedDrill")
            {
                { "dDiameter", 20.0 }, { "ptStart", new Point3d(100, -50, 0) }, { "ptEnd", new Point3d(100, 50, 0) },
                { "bZPFree", 1 }, { "bZNFree", 1 }, { "bUseThisDirection", 0 }
            }));
            var drill = (AnalysedDrill)beam.AnalysedTools.Last();
            Assert.Equal(AnalysedDrillType.Perpendicular, drill.SubType);
            Assert.Equal(-Vector3d.WorldY, drill.ToolSide);
        }

        // Only the end at +Y is open, so the drill is analysed from the back face; a copy and a
        // second analysis must keep that face.
        [Fact]
        public void DrillOpenOnlyAtItsEndKeepsItsFaceWhenCopiedAndAnalysedAgain()
        {
            var beam = NewToolBeam();
            // The drill matches the previous fact except bZPFree is 0; that single change puts
            // ToolSide on +Y.
            beam.AddTool(new AnalysedDrill(new HsbMap("AnalysedDrill")
            {
                { "dDiameter", 20.0 }, { "ptStart", new Point3d(100, -50, 0) }, { "ptEnd", new Point3d(100, 50, 0) },
                { "bZPFree", 0 }, { "bZNFree", 1 }, { "bUseThisDirection", 0 }
            }));
            var drill = (AnalysedDrill)beam.AnalysedTools.Last();
            Assert.Equal(Vector3d.WorldY, drill.ToolSide);

            // Clone must carry both ToolSide and SubType into the copy.
            var copy = (AnalysedDrill)drill.Clone();
            Assert.Equal(Vector3d.WorldY, copy.ToolSide);
            Assert.Equal(AnalysedDrillType.Perpendicular, copy.SubType);

            // The self-assignment runs the ToolSides setter, so the assertions below read the
            // values after the setter has run again.
            drill.ToolSides = drill.ToolSides;
            Assert.Equal(Vector3d.WorldY, drill.ToolSide);
            Assert.Equal(AnalysedDrillType.Perpendicular, drill.SubType);
        }

        [Fact]
        public void ChamferOnTheUpperFrontEdgeLiesOnTheFrontFace()
        {
            // pt1 and pt2 at y −45, z 22.5 span the full 1000 length along the edge where the
            // front face (−Y) meets the top face (+Z). vecEdge1 (0, −1, 1) points between those
            // two faces, and the chamfer must be assigned to the front one.
            var beam = NewToolBeam();
            beam.AddTool(new AnalysedChamfer(new HsbMap("AnalysedChamfer")
            {
                { "pt1", new Point3d(-500, -45, 22.5) }, { "pt2", new Point3d(500, -45, 22.5) }, { "vecEdge1", new Vector3d(0, -1, 1) }
            }));
            Assert.Equal(-Vector3d.WorldY, ((AnalysedChamfer)beam.AnalysedTools.Last()).ToolSide);
        }

        [Fact]
        public void HalfCutFromAboveLiesOnTheTopFace()
        {
            // ptOrg at z 22.5 lies on the top face with vecZ pointing up. The cut is 100 long in
            // X, not centred and not infinite, and must be assigned to +Z.
            var beam = NewToolBeam();
            beam.AddTool(new AnalysedHalfCut(new HsbMap("AnalysedHalfCut")
            {
                { "ptOrg", new Point3d(0, 0, 22.5) }, { "vecY", Vector3d.WorldY }, { "vecZ", Vector3d.WorldZ },
                { "isCentered", 0 }, { "isInfinite", 0 }, { "dX", 100.0 }
            }));
            Assert.Equal(Vector3d.WorldZ, ((AnalysedHalfCut)beam.AnalysedTools.Last()).ToolSide);
        }

        [Fact]
        public void DoubleCutAtTheEndIsNeverClassifiedOnAnEndFace()
        {
            // ptOrg x 450 is 50 short of the +X end, and both normals, (1, 0, 1) and (1, 0, −1),
            // have an X part. Still, a subtype must be found, and the chosen face's zero dot
            // product with WorldX shows it is perpendicular to the beam axis.
            var beam = NewToolBeam();
            beam.AddTool(new AnalysedDoubleCut(new HsbMap("AnalysedDoubleCut")
            {
                { "ptOrg", new Point3d(450, 0, 0) }, { "vecN1", new Vector3d(1, 0, 1) }, { "vecN2", new Vector3d(1, 0, -1) },
                { "bHasSegOnLine", 0 }
            }));
            var doubleCut = (AnalysedDoubleCut)beam.AnalysedTools.Last();
            Assert.NotEqual(AnalysedDoubleCutType.None, doubleCut.SubType);
            Assert.Equal(0, doubleCut.ToolSide.DotProduct(Vector3d.WorldX), 6);
        }

        [Fact]
        public void ArcMilledFromTheTopLiesOnTheTopFace()
        {
            // The arc starts on the top face at z 22.5 with vecZ up. Its dZDepth of 10 must come
            // back as Depth 10, with subtype Perpendicular.
            var beam = NewToolBeam();
            beam.AddTool(new AnalysedArc(new HsbMap("AnalysedArc")
            {
                { "ptOrg", new Point3d(0, 0, 22.5) }, { "vecX", Vector3d.WorldX }, { "vecY", Vector3d.WorldY }, { "vecZ", Vector3d.WorldZ },
                { "dXWidth", 100.0 }, { "dYHeight", 40.0 }, { "dZDepth", 10.0 }
            }));
            var arc = (AnalysedArc)beam.AnalysedTools.Last();
            Assert.Equal(Vector3d.WorldZ, arc.ToolSide);
            Assert.Equal(AnalysedArcType.Perpendicular, arc.SubType);
            Assert.Equal(10, arc.Depth, 6);
        }

        // Sides are tried Top, Front, Bottom, Back, then the ends: on a tie of type and depth the
        // side face wins over the end face.
        [Fact]
        public void ArcReachingAnEndAndASideAtEqualDepthIsMilledFromTheSide()
        {
            // ptOrg (−480, −25, 0) lies 20 from the −X end and 20 from the front face at y −45.
            // With r = √0.5 ≈ 0.7071, vecY and vecZ lie at 45° in the XY plane. The expected depth
            // is 10 + 40·r ≈ 38.28, with subtype Rotated.
            var beam = NewToolBeam();
            double r = System.Math.Sqrt(0.5);
            beam.AddTool(new AnalysedArc(new HsbMap("AnalysedArc")
            {
                { "ptOrg", new Point3d(-480, -25, 0) }, { "vecX", Vector3d.WorldZ }, { "vecY", new Vector3d(-r, r, 0) }, { "vecZ", new Vector3d(-r, -r, 0) },
                { "dXWidth", 100.0 }, { "dYHeight", 40.0 }, { "dZDepth", 10.0 }
            }));
            var arc = (AnalysedArc)beam.AnalysedTools.Last();
            Assert.Equal(-Vector3d.WorldY, arc.ToolSide);
            Assert.Equal(AnalysedArcType.Rotated, arc.SubType);
            Assert.Equal(10 + 40 * r, arc.Depth, 6);
        }

        // A 20 deep cut across one long face, open to the outside and through the cross direction.
        [Theory]
        [InlineData(0, 1)]
        [InlineData(0, -1)]
        [InlineData(1, 0)]
        [InlineData(-1, 0)]
        public void BeamCutAcrossALongFaceIsASeatCutOnThatFace(int ny, int nz)
        {
            // For ny 1, nz 0 the origin (0, 45, 0) sits on the +Y face, and DY 40 reaches 20 into
            // the beam. DZ 200 exceeds the 45 height, and the free flags open +Y and both Z sides.
            // For nz ±1 the roles swap, with the origin at z ±22.5. Every case expects ToolSide
            // (0, ny, nz), SeatCut, and depth 40 / 2 = 20.
            var beam = NewToolBeam();
            beam.AddTool(new AnalysedBeamCut(new HsbMap("AnalysedBeamCut")
            {
                { "PTORG", new Point3d(0, 45 * ny, 22.5 * nz) }, { "VECX", Vector3d.WorldX }, { "VECY", Vector3d.WorldY }, { "VECZ", Vector3d.WorldZ },
                { "DX", 100.0 }, { "DY", ny != 0 ? 40.0 : 200.0 }, { "DZ", nz != 0 ? 40.0 : 200.0 },
                { "BISFREEXP", 0 }, { "BISFREEXN", 0 },
                { "BISFREEYP", ny >= 0 ? 1 : 0 }, { "BISFREEYN", ny <= 0 ? 1 : 0 },
                { "BISFREEZP", nz >= 0 ? 1 : 0 }, { "BISFREEZN", nz <= 0 ? 1 : 0 }
            }));
            var cut = (AnalysedBeamCut)beam.AnalysedTools.Last();
            Assert.Equal(new Vector3d(0, ny, nz), cut.ToolSide);
            Assert.Equal(AnalysedBeamCutType.SeatCut, cut.SubType);
            Assert.Equal(20, cut.Depth, 6);
        }

        [Fact]
        public void AnalysedToolsOfABeamComeBackFromTheModelMapAsTheirOwnKinds()
        {
            // Three tools of different classes are added to the plate in this order. They must
            // come back with the same runtime types in the same order.
            var project = NewProject();
            Beam plate = project.GetEntities<Beam>().First(b => b.Name == "Plate");
            plate.AddTool(new AnalysedFrameNail(plate, new Point3d(100, 0, 30), new Point3d(100, 0, -30)));
            plate.AddTool(new AnalysedBeamCut(plate, new Point3d(0, 0, 22.5), Vector3d.WorldX, Vector3d.WorldY, Vector3d.WorldZ, 100, 200, 40));
            plate.AddTool(new AnalysedArc(new HsbMap("AnalysedArc")
            {
                { "ptOrg", new Point3d(500, 0, 45) }, { "vecX", Vector3d.WorldX }, { "vecY", Vector3d.WorldY }, { "vecZ", Vector3d.WorldZ },
                { "dXWidth", 100.0 }, { "dYHeight", 40.0 }, { "dZDepth", 10.0 }
            }));

            // The ModelMapProject constructor reads the exported map directly, with no file in
            // between.
            var loaded = new ModelMapProject(project.ExportModelX());

            Beam back = loaded.GetEntities<Beam>().First(b => b.Name == "Plate");
            Assert.Equal(new[] { typeof(AnalysedFrameNail), typeof(AnalysedBeamCut), typeof(AnalysedArc) },
                back.AnalysedTools.Select(t => t.GetType()));
        }

        [Fact]
        public void BlockReferenceShowsTheContentOfTheBlockItIsSwitchedTo()
        {
            // The reference is built on a one-stud block and reports one beam. Assigning Block
            // switches it to a two-stud block, and GetEntities must then report two, so content is
            // read through the current Block.
            var single = new Block("Single");
            single.AddEntity(NewBeam("Stud", new Point3d(22.5, 0, 1200), Vector3d.WorldZ, 2310));
            var pair = new Block("Pair");
            pair.AddEntity(NewBeam("Stud", new Point3d(22.5, 0, 1200), Vector3d.WorldZ, 2310));
            pair.AddEntity(NewBeam("Stud", new Point3d(2977.5, 0, 1200), Vector3d.WorldZ, 2310));
            var reference = new BlockReference(single, CoordSys.NewWorld());
            Assert.Single(reference.GetEntities<Beam>());

            reference.Block = pair;

            Assert.Equal(2, reference.GetEntities<Beam>().Count());
        }

        [Fact]
        public void RoofElementComesBackFromTheModelMapWithItsEdges()
        {
            // The profile is a 5000 by 3000 rectangle. The loaded roof's edge end nodes must equal
            // the original's in order, and the second edge must end at the third profile point,
            // (5000, 3000, 0).
            var project = new Project();
            var profile = new PLine(new Point3d(0, 0, 0), new Point3d(5000, 0, 0), new Point3d(5000, 3000, 0), new Point3d(0, 3000, 0));
            var roof = new ElementRoof("R1", profile);
            project.AddEntity(roof);

            var loaded = new ModelMapProject(project.ExportModelX());

            var back = Assert.IsType<ElementRoof>(Assert.Single(loaded.GetEntities<Element>()));
            Assert.Equal("R1", back.Number);
            Assert.Equal(roof.RoofEdges.Select(e => e.NodeOther), back.RoofEdges.Select(e => e.NodeOther));
            Assert.Equal(new Point3d(5000, 3000, 0), back.RoofEdges.ElementAt(1).NodeOther);
        }

        [Fact]
        public void RoofElementKeepsItsOverhangDetailThroughTheModelMap()
        {
            // The ?. makes a missing overhang detail fail the assertion with null rather than
            // throw.
            var project = new Project();
            var profile = new PLine(new Point3d(0, 0, 0), new Point3d(5000, 0, 0), new Point3d(5000, 3000, 0), new Point3d(0, 3000, 0));
            var roof = new ElementRoof("R1", profile) { ConstructionDetailOverHang = new ConstructionDetail("OH1") };
            project.AddEntity(roof);

            var back = Assert.IsType<ElementRoof>(Assert.Single(new ModelMapProject(project.ExportModelX()).GetEntities<Element>()));
            Assert.Equal("OH1", back.ConstructionDetailOverHang?.Code);
        }

        [Fact]
        public void MovingAnElementMovesItsZoneZeroOnce()
        {
            // The roof gets a zone at index 0 before moving. After a 100 shift in X, both the roof
            // origin and the zone 0 origin must have moved by exactly 100; a zone moved twice
            // would show 200.
            var profile = new PLine(new Point3d(0, 0, 0), new Point3d(5000, 0, 0), new Point3d(5000, 3000, 0), new Point3d(0, 3000, 0));
            var roof = new ElementRoof("R1", profile);
            roof.SetZone(0, new ElementZone("SHEET", 0));
            var origin = roof.CoordSys.PtOrg;

            roof.TransformBy(new Vector3d(100, 0, 0));

            Assert.Equal(origin.X + 100, roof.CoordSys.PtOrg.X, 6);
            Assert.Equal(origin.X + 100, roof.GetZone(0).CoordSys.PtOrg.X, 6);
        }

        [Fact]
        public void CutFromBelowKeepsItsNormalWhenCopied()
        {
            // The cut's normal points down (−Z), and the clone's normal must still point the same
            // way.
            var cut = new Cut(new Point3d(0, 0, 0), -Vector3d.WorldZ);

            Assert.True(((Cut)cut.Clone()).Normal.IsCoDirectionalTo(-Vector3d.WorldZ));
        }

        // An entity that reports itself invalid, so enumerating an EntityList hides it.
        class InvalidEntity : Entity
        {
            public override bool IsValid() { return false; }
        }

        [Fact]
        public void EntityListIndexesUpToCountReachTheItemAfterAHiddenOne()
        {
            var beam = NewToolBeam();
            // The invalid entity comes first and the beam second. Index Count − 1 must land on the
            // beam, so indexing and Count have to pass over the hidden entity alike.
            var list = new EntityList<Entity> { new InvalidEntity(), beam };

            Assert.Same(beam, list[list.Count - 1]);
        }

        // A 2 m by 1.2 m panel, 160 thick, in the world XY plane.
        static Sip NewSip()
        {
            return new Sip(new Point3d(0, 0, 0), Vector3d.WorldX, Vector3d.WorldY, Vector3d.WorldZ, 2000, 1200, 160);
        }

        [Fact]
        public void SipWithoutAStyleNameLoadsWhenItsStyleIsNotInTheProject()
        {
            // StyleRef names a style no fresh Project holds. Building from the map must still
            // succeed and leave StyleDefinition null.
            var map = NewSip().ToMap();
            map.Add("StyleRef", "FF");

            Assert.Null(new Sip(map, new Project()).StyleDefinition);
        }

        [Fact]
        public void SipKeepsItsNominalWidthThroughItsMap()
        {
            // NominalWidth 1250 differs from the 1200 built width, so the read-back shows the
            // stored value survived the map.
            var sip = NewSip();
            sip.NominalWidth = 1250;

            Assert.Equal(1250, new Sip(sip.ToMap(), new Project()).NominalWidth, 6);
        }

        [Fact]
        public void MovingACloneOfASipLeavesTheOriginalsEnvelope()
        {
            // The envelope's first vertex is the origin. Moving the clone by 100 in X must leave
            // the original's first vertex at X 0, so the two must not share one envelope.
            var sip = NewSip();
            sip.Envelope = new PLine(new Point3d(0, 0, 0), new Point3d(2000, 0, 0), new Point3d(2000, 1200, 0));

            ((Sip)sip.Clone()).TransformBy(new Vector3d(100, 0, 0));

            Assert.Equal(0, sip.Envelope.VertexPoints(true).First().X, 6);
        }

        [Fact]
        public void CloneOfASipKeepsItsStyleDefinition()
        {
            // The third constructor argument, quality style T with 3, is what the clone's
            // SurfaceQualityTop must report, showing the style definition went with the copy.
            var sip = NewSip();
            sip.StyleDefinition = new SipStyle("S1", new SurfaceQualityStyle("B", 2), new SurfaceQualityStyle("T", 3));

            Assert.Equal(3, ((Sip)sip.Clone()).SurfaceQualityTop);
        }

        [Fact]
        public void CloneOfASipKeepsAnOverrideStyleNameThatIsNotInItsProject()
        {
            // Q1 is never registered in any project, yet the override name must survive Clone.
            var sip = NewSip();
            sip.SurfaceQualityOverrideTopStyleName = "Q1";

            Assert.Equal("Q1", ((Sip)sip.Clone()).SurfaceQualityOverrideTopStyleName);
        }

        [Fact]
        public void SawDetailConvertsItsOffsetWithItsPositions()
        {
            // At 25.4 mm per inch, 254 mm is 10 in and 12.7 mm is 0.5 in. After Convert the offset
            // must read 0.5, converted along with the position.
            var saw = new lordaLio.Cad.Details.DetailSaw(new lordaLio.Collections.UnitSystem(LengthUnit.Millimeter, AngleUnit.Degrees)) { XPosition = 254, Offset = 12.7 };

            saw.Convert(new lordaLio.Collections.UnitSystem(LengthUnit.Inch, AngleUnit.Degrees));

            Assert.Equal(0.5, saw.Offset, 6);
        }

        [Fact]
        public void SawDetailInInchesWritesItsOffsetInTheUnitsOfItsPositions()
        {
            // XPosition 2 and Offset 0.5 have a ratio of 4 to 1. After writing and reading through
            // a fresh library that ratio must still hold, which needs the offset written in the
            // same unit as the positions.
            string folder = TestFolder.Make();
            var inches = new lordaLio.Collections.UnitSystem(LengthUnit.Inch, AngleUnit.Degrees);
            var library = new lordaLio.Cad.Details.Det.DetDetailLibrary(folder, inches);
            var detail = library.CreateDetail("E1");
            detail.Items.Add(new lordaLio.Cad.Details.DetailSaw(inches) { XPosition = 2, Offset = 0.5 });
            library.Save(detail);

            var saw = new lordaLio.Cad.Details.Det.DetDetailLibrary(folder, inches).GetDetail("E1").GetItems<lordaLio.Cad.Details.DetailSaw>().Single();
            Assert.Equal(saw.XPosition / 4, saw.Offset, 6);
        }

        /// <summary>
        /// ACI 1, 5 and 7 are pure red, blue and white, each with alpha 255. ToAci must map those
        /// RGB values back to the same index. FromAci with a second argument of 50 must give alpha
        /// 128.
        /// </summary>
        [Theory]
        [InlineData(1, 255, 0, 0)]
        [InlineData(5, 0, 0, 255)]
        [InlineData(7, 255, 255, 255)]
        public void AciColoursConvertBothWays(int aci, int red, int green, int blue)
        {
            var colour = AutoCadColor.FromAci(aci);
            Assert.Equal(new[] { 255, red, green, blue }, new int[] { colour.A, colour.R, colour.G, colour.B });
            Assert.Equal(aci, AutoCadColor.ToAci(System.Drawing.Color.FromArgb(red, green, blue)));
            Assert.Equal(128, AutoCadColor.FromAci(aci, 50).A);
        }
    }
}
