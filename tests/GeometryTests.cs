using System;
using System.Collections.Generic;
using System.Linq;
using briraZo;
using briraZo.CSGBody;
using CymeNex;
using CymeNex.FunctionResolvers;
using garviNix.General;
using garviNix.Unit;
using lordaLio.Collections;
using lordaLio.Geometry;
using lordaLio.Geometry.Body;
using lordaLio.Geometry.CSGBody;
using lordaLio.Geometry.SimpleBodyBoolean;
using lordaLio.Geometry.Triangulation;
using Xunit;

namespace Galvatec.Tests
{
    public class GeometryTests
    {
        static PlaneProfile Rectangle(double x0, double y0, double x1, double y1) =>
            new PlaneProfile(PLine.NewRectangle(new LineSeg(new Point3d(x0, y0, 0), new Point3d(x1, y1, 0)), Vector3d.WorldX, Vector3d.WorldY));

        [Fact]
        public void TransformsPointsAndCoordinateSystems()
        {
            CoordSys rot = new CoordSys();
            rot.SetToRotation(Math.PI / 2, Vector3d.WorldZ, new Point3d(1, 0, 0));
            Assert.True(rot.TransformPoint(new Point3d(2, 0, 5)).Equals(new Point3d(1, 1, 5), 1e-9));

            CoordSys cs = CoordSys.NewTranslation(new Vector3d(10, 0, 0));
            cs.TransformBy(rot);
            Point3d pt = new Point3d(3, 4, 5);
            Assert.True(cs.Inverse().TransformPoint(cs.TransformPoint(pt)).Equals(pt, 1e-9));

            LineSeg seg = new LineSeg(new Point3d(0, 0, 0), new Point3d(4, 0, 0));
            seg.TransformBy(rot);
            Assert.True(seg.PtEnd.Equals(new Point3d(1, 3, 0), 1e-9));
            Assert.True(seg.PtMid().Equals(new Point3d(1, 1, 0), 1e-9));
        }

        [Fact]
        public void UnitesSubtractsAndOffsetsPlaneProfiles()
        {
            PlaneProfile union = Rectangle(0, 0, 10, 10).UnitedWith(Rectangle(5, 0, 15, 10));
            Assert.Equal(150, union.Area(), 6);
            Assert.Single(union.AllRings());

            PlaneProfile holed = Rectangle(0, 0, 10, 10).SubtractedBy(Rectangle(2, 2, 4, 4));
            Assert.Equal(96, holed.Area(), 6);
            Assert.Single(holed.AllRings(), r => r.PLine.IsVoid);
            Assert.Equal(PlaneProfile.PointInProfileType.OutsideProfile, holed.PointInProfile(new Point3d(3, 3, 0)));
            Assert.Equal(PlaneProfile.PointInProfileType.InProfile, holed.PointInProfile(new Point3d(6, 6, 0)));

            PlaneProfile shrunk = Rectangle(0, 0, 10, 10);
            Assert.True(shrunk.Shrink(1));
            Assert.Equal(64, shrunk.Area(), 6);
            PlaneProfile grown = Rectangle(0, 0, 10, 10);
            grown.Shrink(-1);
            Assert.Equal(144, grown.Area(), 6);
        }

        [Fact]
        public void ShrinksOnlyTheFilteredEdgeAndSplitsIntoLumps()
        {
            PlaneProfile prof = Rectangle(0, 0, 10, 10);
            Assert.True(prof.ShrinkSegments(2, new Point3dCollection { new Point3d(10, 0, 0), new Point3d(10, 10, 0) }));
            Assert.Equal(80, prof.Area(), 6);

            PlaneProfile two = Rectangle(0, 0, 1, 1).UnitedWith(Rectangle(5, 5, 7, 7));
            Assert.False(two.IsALump());
            Assert.Equal(new[] { 1.0, 4.0 }, two.DecomposeIntoLumps().Select(l => Math.Round(l.Area(), 6)).OrderBy(a => a));

            PlaneProfile[] parts = Rectangle(0, 0, 10, 10).SplitByOpenPolygon(new PLine(new Point3d(4, -1, 0), new Point3d(4, 11, 0)));
            Assert.Equal(100, parts[0].Area() + parts[1].Area(), 6);
            Assert.Contains(parts.Take(2), p => Math.Abs(p.Area() - 40) < 1e-6);
        }

        [Fact]
        public void CutsABodyByAPlane()
        {
            SimpleBody box = new SimpleBody(new Quader(CoordSys.NewIdentity(), 10, 4, 2));
            Assert.Equal(80, box.Volume(), 6);
            SimpleBody cut = box.CutConvexBody(new Plane(new Point3d(2, 0, 0), Vector3d.WorldX));
            Assert.Equal(56, cut.Volume(), 6);
            // Mesh booleans need the provider the library's caller hands in.
            Assert.Throws<NullReferenceException>(() => box.Union(cut));
        }

        [Fact]
        public void TriangulatesAFace()
        {
            Point3dCollection pts = new Point3dCollection
            {
                new Point3d(0, 0, 0), new Point3d(4, 0, 0), new Point3d(4, 4, 0), new Point3d(2, 1, 0), new Point3d(0, 4, 0)
            };
            Indices faces = new Indices();
            faces.Add(0, 1, 2, 3, 4);
            List<int> tris = new TriangulationEngine().Triangulate(pts, faces);
            Assert.Equal(9, tris.Count);
            double area = 0;
            for (int i = 0; i < tris.Count; i += 3)
            {
                Vector3d a = pts[tris[i + 1]] - pts[tris[i]], b = pts[tris[i + 2]] - pts[tris[i]];
                area += 0.5 * a.CrossProduct(b).Length();
            }
            Assert.Equal(10, area, 6);
        }
    
        [Fact]
        public void WritesABodyAndACsgTreeToAMapAndReadsThemBack()
        {
            QuaderBody qb = new QuaderBody(new Quader(CoordSys.NewIdentity(), 10, 4, 2));
            qb.CutPlanes.Planes.Add(new Plane(new Point3d(2, 0, 0), Vector3d.WorldX));
            HsbMap map = new HsbMap("root");
            map.AddBody("realBody", qb);
            map.AddSimpleBody("mesh", qb.GetSimpleBody());

            IBody back = map.GetBody("realBody");
            Assert.IsType<QuaderBody>(back);
            Assert.Equal(56, back.GetSimpleBody().Volume(), 6);
            Assert.Equal(56, map.GetSimpleBody("mesh").Volume(), 6);

            CsgBody csg = new CsgBody(new CsgQuader(new Quader(CoordSys.NewIdentity(), 10, 4, 2)));
            csg.Tools.Add(new CsgPlanarCutTool(new Plane(new Point3d(2, 0, 0), Vector3d.WorldX)));
            HsbMap csgMap = new[] { (ICsgPart)csg }.ToMap("parts", TransformationType.Transformable);
            CsgBody csgBack = Assert.IsType<CsgBody>(Assert.Single(csgMap.CsgPartsFromMap()));
            Assert.IsType<CsgQuader>(csgBack.MainPart);
            Assert.IsType<CsgPlanarCutTool>(Assert.Single(csgBack.Tools));

            IABodyProvider before = ABodyCurrentProvider.Instance;
            ABodyCurrentProvider.Instance = new ASBBodyProvider();
            try
            {
                Assert.Equal(56, ((SimpleBody)csgBack.GetBody()).Volume(), 6);
            }
            finally
            {
                ABodyCurrentProvider.Instance = before;
            }
        }

        class Part
        {
            public string Name { get; set; }
            public double Length { get; set; }
            public Part Sub { get; set; }
        }

        class FormatContext : IFormatContext
        {
            public IAlias AliasesProvider => null;
            public IVariableResolver VariableResolver { get; } = new VariableResolver();
            public int DefaultPrecision => 2;
            public lordaLio.BraneFen.UnitNotation DefaultLengthUnitNotation => lordaLio.BraneFen.UnitNotation.Decimal;
            public IUnitSystem CurrentUnitSystem { get; } = new garviNix.Unit.UnitSystem { LengthUnit = LengthUnit.Millimeter };
        }

        [Fact]
        public void FormatsAStringAndFiltersObjectsWithNCalc()
        {
            Part beam = new Part { Name = "beam", Length = 2540, Sub = new Part { Name = "c24" } };
            string text = VariableFormatter.Format(new FormatContext(), beam, "@(Name:U) @(Length:CU;in) @(Sub.Name) @(Grade:D\"none\")");
            Assert.Equal("BEAM 100 c24 none", text);

            Part[] parts = { beam, new Part { Name = "post", Length = 300 }, new Part { Name = "brace", Length = 900 } };
            NCalcExpressionFilter filter = new NCalcExpressionFilter(new VariableResolver { PrepareValueForFormatting = false },
                new BasicFunctionResolver(), "Length > 500 and not StartsWith(Name, 'br')");
            Assert.True(filter.IsQueryValid());
            Assert.Equal(new[] { "beam" }, filter.Filter(parts).Select(p => p.Name));
            Assert.False(new NCalcExpressionFilter(null, null, "Length >").IsQueryValid());
        }

        [Fact]
        public void KeepsAliasSetsInFilesAndMovesOldOnesIntoTheAliasFolder()
        {
            string company = TestFolder.Make();
            FileBasedAlias aliases = new FileBasedAlias(company);
            AliasSet wall = aliases.Add("Wall");
            wall.Aliases.Add(new Alias { Expression = "ext*", Text = "External" });
            aliases.Save(wall);
            Assert.Equal("External", new FileBasedAlias(company).GetAlias("Wall", "Ext-1"));
            Assert.Null(aliases.GetAlias("Wall", "int"));

            string inAliases = System.IO.Path.Combine(company, "Aliases", "WallAliases.dat");
            string old = System.IO.Path.Combine(company, "WallAliases.dat");
            System.IO.File.Move(inAliases, old);
            Assert.Equal("External", aliases.GetAlias("Wall", "EXT"));
            Assert.True(System.IO.File.Exists(inAliases));
            Assert.False(System.IO.File.Exists(old));
        }
}
}
