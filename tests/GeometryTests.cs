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
using lordaLio.Formatters;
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
        /// <summary>
        /// Axis-aligned rectangle in the XY plane from two opposite corners.
        /// </summary>
        static PlaneProfile Rectangle(double x0, double y0, double x1, double y1) =>
            new PlaneProfile(PLine.NewRectangle(new LineSeg(new Point3d(x0, y0, 0), new Point3d(x1, y1, 0)), Vector3d.WorldX, Vector3d.WorldY));

        [Fact]
        public void TransformsPointsAndCoordinateSystems()
        {
            CoordSys rot = new CoordSys();
            // A quarter turn about Z through (1, 0, 0): (2, 0, 5) lies 1 along X from that centre
            // and ends 1 along Y, at (1, 1, 5).
            rot.SetToRotation(Math.PI / 2, Vector3d.WorldZ, new Point3d(1, 0, 0));
            Assert.True(rot.TransformPoint(new Point3d(2, 0, 5)).Equals(new Point3d(1, 1, 5), 1e-9));

            CoordSys cs = CoordSys.NewTranslation(new Vector3d(10, 0, 0));
            cs.TransformBy(rot);
            Point3d pt = new Point3d(3, 4, 5);
            // Inverse undoes the combined translation and rotation.
            Assert.True(cs.Inverse().TransformPoint(cs.TransformPoint(pt)).Equals(pt, 1e-9));

            LineSeg seg = new LineSeg(new Point3d(0, 0, 0), new Point3d(4, 0, 0));
            seg.TransformBy(rot);
            // About the same centre the end (4, 0) goes to (1, 3) and the start (0, 0) to (1, -1),
            // so the midpoint is (1, 1).
            Assert.True(seg.PtEnd.Equals(new Point3d(1, 3, 0), 1e-9));
            Assert.True(seg.PtMid().Equals(new Point3d(1, 1, 0), 1e-9));
        }

        [Fact]
        public void UnitesSubtractsAndOffsetsPlaneProfiles()
        {
            PlaneProfile union = Rectangle(0, 0, 10, 10).UnitedWith(Rectangle(5, 0, 15, 10));
            // Two 10 × 10 squares overlapping by 5 × 10: 100 + 100 - 50 = 150, merged into one
            // ring.
            Assert.Equal(150, union.Area(), 6);
            Assert.Single(union.AllRings());

            PlaneProfile holed = Rectangle(0, 0, 10, 10).SubtractedBy(Rectangle(2, 2, 4, 4));
            // 100 minus the 2 × 2 hole is 96; the hole is kept as a void ring.
            Assert.Equal(96, holed.Area(), 6);
            Assert.Single(holed.AllRings(), r => r.PLine.IsVoid);
            // A point in the hole counts as outside.
            Assert.Equal(PlaneProfile.PointInProfileType.OutsideProfile, holed.PointInProfile(new Point3d(3, 3, 0)));
            Assert.Equal(PlaneProfile.PointInProfileType.InProfile, holed.PointInProfile(new Point3d(6, 6, 0)));

            PlaneProfile shrunk = Rectangle(0, 0, 10, 10);
            Assert.True(shrunk.Shrink(1));
            // Each edge moves in by 1: 8 × 8 = 64.
            Assert.Equal(64, shrunk.Area(), 6);
            PlaneProfile grown = Rectangle(0, 0, 10, 10);
            grown.Shrink(-1);
            // A negative value grows: 12 × 12 = 144, so the new corners stay square rather than
            // rounded.
            Assert.Equal(144, grown.Area(), 6);
        }

        [Fact]
        public void ShrinksOnlyTheFilteredEdgeAndSplitsIntoLumps()
        {
            PlaneProfile prof = Rectangle(0, 0, 10, 10);
            // Only the edge between the two given points moves in by 2: 8 × 10 = 80.
            Assert.True(prof.ShrinkSegments(2, new Point3dCollection { new Point3d(10, 0, 0), new Point3d(10, 10, 0) }));
            Assert.Equal(80, prof.Area(), 6);

            PlaneProfile two = Rectangle(0, 0, 1, 1).UnitedWith(Rectangle(5, 5, 7, 7));
            Assert.False(two.IsALump());
            // Disjoint squares stay in one profile but decompose into lumps of 1 and 4.
            Assert.Equal(new[] { 1.0, 4.0 }, two.DecomposeIntoLumps().Select(l => Math.Round(l.Area(), 6)).OrderBy(a => a));

            // The cutting line runs past both edges; the pieces are 4 × 10 = 40 and 60.
            PlaneProfile[] parts = Rectangle(0, 0, 10, 10).SplitByOpenPolygon(new PLine(new Point3d(4, -1, 0), new Point3d(4, 11, 0)));
            Assert.Equal(100, parts[0].Area() + parts[1].Area(), 6);
            Assert.Contains(parts.Take(2), p => Math.Abs(p.Area() - 40) < 1e-6);
        }

        [Fact]
        public void CutsABodyByAPlane()
        {
            SimpleBody box = new SimpleBody(new Quader(CoordSys.NewIdentity(), 10, 4, 2));
            Assert.Equal(80, box.Volume(), 6);
            // The box is centred on the origin, x from -5 to 5; the cut keeps the side behind the
            // normal: 7 × 4 × 2 = 56.
            SimpleBody cut = box.CutConvexBody(new Plane(new Point3d(2, 0, 0), Vector3d.WorldX));
            Assert.Equal(56, cut.Volume(), 6);
            // A second cut keeps the first closing face away from the new body's first vertex,
            // so the volume shows whether that face was wound outward.
            Assert.Equal(42, cut.CutConvexBody(new Plane(new Point3d(0, 1, 0), Vector3d.WorldY)).Volume(), 6);
            // A third cut keeping x ≥ -3 leaves 5 × 3 × 2 = 30; 30 + 12 = 42.
            Assert.Equal(42, cut.CutConvexBody(new Plane(new Point3d(0, 1, 0), Vector3d.WorldY)).CutConvexBody(new Plane(new Point3d(-3, 0, 0), -Vector3d.WorldX)).Volume() + 12, 6);
            // Mesh booleans need the provider the library's caller hands in.
            Assert.Throws<NullReferenceException>(() => box.Union(cut));
        }

        [Fact]
        public void TriangulatesAFace()
        {
            // A 4 × 4 square with the notch (4,4)-(2,1)-(0,4) taken out: 16 - 4 × 3 / 2 = 10.
            Point3dCollection pts = new Point3dCollection
            {
                new Point3d(0, 0, 0), new Point3d(4, 0, 0), new Point3d(4, 4, 0), new Point3d(2, 1, 0), new Point3d(0, 4, 0)
            };
            Indices faces = new Indices();
            faces.Add(0, 1, 2, 3, 4);
            List<int> tris = new TriangulationEngine().Triangulate(pts, faces);
            // Five vertices give three triangles, nine indices.
            Assert.Equal(9, tris.Count);
            double area = 0;
            for (int i = 0; i < tris.Count; i += 3)
            {
                Vector3d a = pts[tris[i + 1]] - pts[tris[i]], b = pts[tris[i + 2]] - pts[tris[i]];
                // Half the cross-product length is each triangle's area whatever its winding.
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
            // AddBody keeps the body's own type and its cut planes; AddSimpleBody stores only the
            // mesh. Both give 56.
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

            // ABodyCurrentProvider.Instance is static and evaluates the CSG tree; the previous one
            // is restored in finally.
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
            // 2540 mm is 100 inches; Grade is absent, so the default "none" is used; Sub.Name
            // follows the property path.
            Assert.Equal("BEAM 100 c24 none", text);

            Part[] parts = { beam, new Part { Name = "post", Length = 300 }, new Part { Name = "brace", Length = 900 } };
            NCalcExpressionFilter filter = new NCalcExpressionFilter(new VariableResolver { PrepareValueForFormatting = false },
                new BasicFunctionResolver(), "Length > 500 and not StartsWith(Name, 'br')");
            Assert.True(filter.IsQueryValid());
            Assert.Equal(new[] { "beam" }, filter.Filter(parts).Select(p => p.Name));
            // An unfinished expression is reported invalid, even with no resolvers.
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
            // A fresh instance on the same folder reads the saved set; "ext*" matches "Ext-1"
            // regardless of case.
            Assert.Equal("External", new FileBasedAlias(company).GetAlias("Wall", "Ext-1"));
            Assert.Null(aliases.GetAlias("Wall", "int"));

            // Save writes into the Aliases subfolder.
            string inAliases = System.IO.Path.Combine(company, "Aliases", "WallAliases.dat");
            string old = System.IO.Path.Combine(company, "WallAliases.dat");
            System.IO.File.Move(inAliases, old);
            // A file lying in the company folder itself still answers, and is moved into Aliases.
            Assert.Equal("External", aliases.GetAlias("Wall", "EXT"));
            Assert.True(System.IO.File.Exists(inAliases));
            Assert.False(System.IO.File.Exists(old));
        }

        [Fact]
        public void IntersectsLinesAndPlanesAndTellsParallelCases()
        {
            Line xAxis = Line.NewXAxis();
            // The normal need not be a unit vector: (2, 0, 0) still gives x = 3.
            Assert.True(xAxis.Intersect(new Plane(new Point3d(3, 7, 1), new Vector3d(2, 0, 0))).Equals(new Point3d(3, 0, 0), 1e-9));
            // The second argument shifts the plane along its normal; the X axis runs parallel to z
            // = 2, so there is no point.
            Assert.True(xAxis.Intersect(new Plane(Point3d.WorldOrigin, Vector3d.WorldZ), 2).IsInvalid());
            // Here the shift gives z = 2, which the Z axis meets at (0, 0, 2).
            Assert.True(new Line(new Point3d(0, 0, 0), new Point3d(0, 0, 5)).Intersect(Plane.NewXYPlane(), 2).Equals(new Point3d(0, 0, 2), 1e-9));
            Assert.False(xAxis.HasIntersection(new Plane(new Point3d(0, 0, 1), Vector3d.WorldZ)));

            Assert.True(xAxis.ClosestPointTo(new Line(new Point3d(2, 5, 3), Vector3d.WorldY)).Equals(new Point3d(2, 0, 0), 1e-9));
            // For parallel lines the X axis's base point, the origin, is returned.
            Assert.True(xAxis.ClosestPointTo(new Line(new Point3d(4, 1, 0), Vector3d.WorldX)).Equals(Point3d.WorldOrigin, 1e-9));

            // The planes z = 0 and x = 2 meet in a line along Y through (2, 0, 0).
            Line cut = Plane.NewXYPlane().Intersect(new Plane(new Point3d(2, 0, 0), Vector3d.WorldX));
            Assert.True(cut.VecX.IsParallelTo(Vector3d.WorldY));
            Assert.True(cut.ClosestPointTo(Point3d.WorldOrigin).Equals(new Point3d(2, 0, 0), 1e-9));
            // Parallel planes give an invalid line.
            Assert.True(Plane.NewXYPlane().Intersect(new Plane(new Point3d(0, 0, 3), -Vector3d.WorldZ)).IsInvalid());
            // Coplanarity ignores which way the normals point.
            Assert.True(Plane.NewXYPlane().IsCoplanarTo(new Plane(new Point3d(5, 5, 0), -Vector3d.WorldZ)));
            Assert.False(Plane.NewXYPlane().IsCoplanarTo(new Plane(new Point3d(0, 0, 1), Vector3d.WorldZ)));
            // Normal = (p1 - p0) × (p2 - p0) = X × Y = Z.
            Assert.True(new Plane(new Point3d(0, 0, 0), new Point3d(1, 0, 0), new Point3d(0, 1, 0)).Normal.IsCoDirectionalTo(Vector3d.WorldZ));
        }

        [Fact]
        public void KeepsTheSegmentPartBehindAPlane()
        {
            Plane plane = new Plane(new Point3d(2, 0, 0), Vector3d.WorldX);
            // The plane is x = 2 with normal +X; the part with x ≤ 2 is kept, in the input's
            // direction.
            LineSeg kept = plane.RemoveLineSegmentPartOnNormalSide(new LineSeg(new Point3d(0, 0, 0), new Point3d(4, 0, 0)));
            Assert.True(kept.PtStart.Equals(new Point3d(0, 0, 0), 1e-9) && kept.PtEnd.Equals(new Point3d(2, 0, 0), 1e-9));
            kept = plane.RemoveLineSegmentPartOnNormalSide(new LineSeg(new Point3d(4, 0, 0), new Point3d(0, 0, 0)));
            Assert.True(kept.PtStart.Equals(new Point3d(2, 0, 0), 1e-9) && kept.PtEnd.Equals(new Point3d(0, 0, 0), 1e-9));
            // Wholly on the normal side, or touching the plane only at its start, gives null;
            // leaving the plane away from the normal keeps the segment.
            Assert.Null(plane.RemoveLineSegmentPartOnNormalSide(new LineSeg(new Point3d(3, 0, 0), new Point3d(4, 1, 0))));
            Assert.Null(plane.RemoveLineSegmentPartOnNormalSide(new LineSeg(new Point3d(2, 0, 0), new Point3d(4, 1, 0))));
            Assert.NotNull(plane.RemoveLineSegmentPartOnNormalSide(new LineSeg(new Point3d(2, 0, 0), new Point3d(0, 1, 0))));

            LineSeg seg = new LineSeg(new Point3d(0, 0, 0), new Point3d(4, 0, 0));
            // A shift of 1 moves the plane to x = 3; a shift of 3 moves it to x = 5, past the end,
            // so the segment has no point there.
            Assert.True(seg.Intersect(plane, 1).Equals(new Point3d(3, 0, 0), 1e-9));
            Assert.True(seg.Intersect(plane, 3).IsInvalid());
            // Clamped to the end point.
            Assert.True(seg.ClosestPointTo(new Point3d(9, 2, 0)).Equals(new Point3d(4, 0, 0), 1e-9));
            // The nearest point of the other segment is (1, 1, 1), whose foot on this segment is
            // (1, 0, 0).
            Assert.True(seg.ClosestPointTo(new LineSeg(new Point3d(1, 1, 1), new Point3d(1, 5, 1))).Equals(new Point3d(1, 0, 0), 1e-9));
        }

        [Fact]
        public void MeasuresArcsAndIntersectsPolylines()
        {
            DoubleCollection bulges = new DoubleCollection();
            // Bulge 1 is a half circle over the chord of 2: radius 1, length π; the second bulge
            // adds nothing to this open polyline.
            bulges.Add(1.0);
            bulges.Add(0.0);
            PLine half = new PLine(new Point3dCollection(new[] { new Point3d(0, 0, 0), new Point3d(2, 0, 0) }), bulges, Vector3d.WorldZ);
            Assert.Equal(Math.PI, half.Length(), 9);
            Point3d top = half.PointAtLength(Math.PI / 2);
            Assert.Equal(1, top.X, 9);
            // Halfway along, the arc is at its apex; which side of the chord it lies on is not
            // fixed here, hence Abs.
            Assert.Equal(1, Math.Abs(top.Y), 9);

            PLine circle = PLine.NewCircle(new Point3d(5, 5, 0), Vector3d.WorldZ, 2);
            // Radius 2: 2π × 2 = 4π.
            Assert.Equal(4 * Math.PI, circle.Length(), 6);
            Assert.True(circle.IsCircle(out Point3d centre, out double radius));
            Assert.True(centre.Equals(new Point3d(5, 5, 0), 1e-9));
            Assert.Equal(2, radius, 9);
            // Hits come in order along the segment, from x = 0: 3 then 7.
            Point3dCollection hits = circle.IntersectPoints(new LineSeg(new Point3d(0, 5, 0), new Point3d(10, 5, 0)));
            Assert.Equal(2, hits.Count);
            Assert.True(hits[0].Equals(new Point3d(3, 5, 0), 1e-6));
            Assert.True(hits[1].Equals(new Point3d(7, 5, 0), 1e-6));

            PLine square = new PLine(new Point3d(0, 0, 0), new Point3d(4, 0, 0), new Point3d(4, 4, 0), new Point3d(0, 4, 0));
            square.Close();
            Assert.True(square.IsRectangle());
            Assert.Equal(16, square.Length(), 9);
            // A segment wholly inside the square crosses no edge.
            Assert.Equal(0, square.IntersectPoints(new LineSeg(new Point3d(1, 1, 0), new Point3d(3, 3, 0))).Count);
            hits = square.IntersectPoints(new LineSeg(new Point3d(5, 2, 0), new Point3d(-1, 2, 0)));
            // Again ordered along the segment, here running towards -X.
            Assert.True(hits[0].Equals(new Point3d(4, 2, 0), 1e-9));
            Assert.True(hits[1].Equals(new Point3d(0, 2, 0), 1e-9));
        }

        [Fact]
        public void FindsNormalsAndAreasOfPointSets()
        {
            Point3dCollection ccw = new Point3dCollection(new[] { new Point3d(0, 0, 0), new Point3d(2, 0, 0), new Point3d(2, 3, 0), new Point3d(0, 3, 0) });
            Assert.True(ccw.CounterClockwiseNormalOfPolygon().IsCoDirectionalTo(Vector3d.WorldZ));
            // 2 × 3 = 6; the sign follows the winding, hence Abs.
            Assert.Equal(6, Math.Abs(ccw.SignedAreaOfPlanarSet(Vector3d.WorldZ)), 9);
            Assert.True(ccw.NormalOfPlanarSet(out Vector3d n));
            Assert.True(n.IsCoDirectionalTo(Vector3d.WorldZ));
            // Collinear points give no normal.
            Assert.False(new Point3dCollection(new[] { new Point3d(0, 0, 0), new Point3d(1, 0, 0), new Point3d(3, 0, 0) }).NormalOfPlanarSet(out n));
            // Mean of the corners: (0 + 2 + 2 + 0) / 4 = 1, (0 + 0 + 3 + 3) / 4 = 1.5.
            Assert.True(ccw.Average().Equals(new Point3d(1, 1.5, 0), 1e-9));

            Point3dCollection line = new Point3dCollection(new[] { new Point3d(3, 0, 0), new Point3d(1, 0, 0), new Point3d(2, 0, 0) });
            // Sorting along -X puts the largest X first.
            line.SortInVectorDirection(-Vector3d.WorldX);
            Assert.Equal(new[] { 3.0, 2.0, 1.0 }, line.Select(p => p.X).ToArray());
        }

        [Fact]
        public void OverridesTheGlobalToleranceForAScope()
        {
            double before = Tolerance.TheGlobal.EqualPoint;
            // The override lasts until Dispose: with 0.5, points 0.4 apart are equal; afterwards
            // they are not.
            using (new ToleranceGlobalOverwrite(0.5))
            {
                Assert.True(new Point3d(0, 0, 0).Equals(new Point3d(0.4, 0, 0), Tolerance.TheGlobal));
            }
            Assert.Equal(before, Tolerance.TheGlobal.EqualPoint);
            Assert.False(new Point3d(0, 0, 0).Equals(new Point3d(0.4, 0, 0), Tolerance.TheGlobal));
        }

        [Fact]
        public void LocatesPointsAndLinesAgainstBoxes()
        {
            CoordSys cs = CoordSys.NewTranslation(new Vector3d(10, 0, 0));
            // The box is centred on (10, 0, 0): x from 8 to 12, y and z from -1 to 1.
            Quader box = new Quader(cs, 4, 2, 2);
            var where = new lordaLio.Operations.PointInQuader();
            Assert.Equal(lordaLio.Operations.PointInQuader.Result.InSideQuader, where.Operate(new Point3d(11, 0, 0), box));
            Assert.Equal(lordaLio.Operations.PointInQuader.Result.OnQuaderSurface, where.Operate(new Point3d(12, 0.5, 0), box));
            Assert.Equal(lordaLio.Operations.PointInQuader.Result.OutsideQuader, where.Operate(new Point3d(12.5, 0, 0), box));

            // The largest component, -1 along Y, picks the side.
            Assert.Equal(QuaderSide.NegativeY, box.VectorToQuaderSide(new Vector3d(0.1, -1, 0.2)));
            Assert.True(box.GetFaceNormal(QuaderSide.NegativeX).IsCoDirectionalTo(-Vector3d.WorldX));
            // The +Y face spans length 4 by height 2: 8.
            Assert.Equal(8, new PlaneProfile(box.GetFacePLine(QuaderSide.PositiveY)).Area(), 9);

            box.SetFree(QuaderSide.PositiveX, 1);
            box.SetFree(QuaderSide.NegativeZ, 1);
            Assert.Equal(new[] { QuaderSide.PositiveX, QuaderSide.NegativeZ }, box.GetFreeSides().ToArray());
            // Only free sides move out by 1: length 4 to 5, height 2 to 3, width unchanged, and
            // the centre shifts half of that: x + 0.5, z - 0.5.
            box.ExtendFreeSides(1);
            Assert.Equal(5, box.Length, 9);
            Assert.Equal(3, box.Height, 9);
            Assert.True(box.PtOrg.Equals(new Point3d(10.5, 0, -0.5), 1e-9));

            // A line straight down through (10, 0) meets the top at z = 1.
            QuaderLineIntersection hit = QuaderLineIntersection.Calculate(new Quader(cs, 4, 2, 2), new Line(new Point3d(10, 0, 5), -Vector3d.WorldZ), QuaderLineIntersection.SidesToHitType.SixSides);
            Assert.Equal(QuaderSide.PositiveZ, hit.QuaderSide);
            Assert.True(hit.HitPoint.Equals(new Point3d(10, 0, 1), 1e-9));

            // x from 8 to 12 overlaps 11 to 15; against 13 to 17 a gap of 1 remains.
            Assert.True(QuaderQuaderIntersection.HaveIntersection(new Quader(cs, 4, 2, 2), new Quader(CoordSys.NewTranslation(new Vector3d(13, 0, 0)), 4, 2, 2)));
            Assert.False(QuaderQuaderIntersection.HaveIntersection(new Quader(cs, 4, 2, 2), new Quader(CoordSys.NewTranslation(new Vector3d(15, 0, 0)), 4, 2, 2)));

            Capsule a = new Capsule(new LineSeg(new Point3d(0, 0, 0), new Point3d(2, 0, 0)), 1);
            // Cylinder π × 1² × 2 = 2π plus a whole ball 4π/3: 10π/3.
            Assert.Equal(10 * Math.PI / 3, a.Volume(), 9);
            // The axes are 3 apart and the radii add to 1 + 2 = 3, so touching counts as
            // intersecting.
            Assert.True(a.HasIntersection(new Capsule(new LineSeg(new Point3d(1, 3, 0), new Point3d(1, 5, 0)), 2)));
            // Axes 3 apart against radii summing to 2.5.
            Assert.False(a.HasIntersection(new Capsule(new LineSeg(new Point3d(5, 0, 0), new Point3d(6, 0, 0)), 1.5)));
        }

        [Fact]
        public void FindsNoIntersectionOfTiltedBoxesApartOnlyInTheSideView()
        {
            CoordSys cs = CoordSys.NewRotationAlongWorldYAxis(0.92);
            cs.TransformBy(CoordSys.NewRotationAlongWorldXAxis(0.86));
            cs.TransformBy(CoordSys.NewRotationAlongWorldZAxis(2.05));
            cs.TransformBy(CoordSys.NewTranslation(new Vector3d(-1.9, -1.4, -1.9)));
            Assert.False(QuaderQuaderIntersection.HaveIntersection(new Quader(CoordSys.NewIdentity(), 2, 2, 2), new Quader(cs, 2, 0.5, 2)));
        }

        [Theory]
        [InlineData(dralaLor.Geometry.EulerAngleConvention.XYZ)]
        [InlineData(dralaLor.Geometry.EulerAngleConvention.ZXZ)]
        [InlineData(dralaLor.Geometry.EulerAngleConvention.YXY)]
        [InlineData(dralaLor.Geometry.EulerAngleConvention.ZYX)]
        public void GivesEulerAnglesThatRebuildTheCoordinateSystem(dralaLor.Geometry.EulerAngleConvention convention)
        {
            CoordSys cs = dralaLor.Geometry.EulerAngles.GetCoordFromEulerAngles(convention, 0.3, 0.5, -0.7);
            dralaLor.Geometry.EulerAngles.CalculateEulerAngles(cs, convention, out double r1, out double r2, out double r3);
            // Angles come back to 9 decimals, intrinsic and extrinsic alike.
            Assert.Equal(new[] { 0.3, 0.5, -0.7 }, new[] { Math.Round(r1, 9), Math.Round(r2, 9), Math.Round(r3, 9) });
            CoordSys ext = dralaLor.Geometry.EulerAngles.GetCoordFromExtrinsicEulerAngles(convention, 0.3, 0.5, -0.7);
            dralaLor.Geometry.EulerAngles.CalculateExtrinsicEulerAngles(ext, convention, out r1, out r2, out r3);
            Assert.Equal(new[] { 0.3, 0.5, -0.7 }, new[] { Math.Round(r1, 9), Math.Round(r2, 9), Math.Round(r3, 9) });
        }

        [Theory]
        [InlineData(dralaLor.Geometry.EulerAngleConvention.XZY, -Math.PI / 2)]
        [InlineData(dralaLor.Geometry.EulerAngleConvention.YXZ, -Math.PI / 2)]
        [InlineData(dralaLor.Geometry.EulerAngleConvention.ZYZ, Math.PI)]
        public void GivesEulerAnglesThatRebuildTheCoordinateSystemInGimbalLock(dralaLor.Geometry.EulerAngleConvention convention, double middle)
        {
            // In gimbal lock the angles are not unique, so only the rebuilt axes are compared.
            CoordSys cs = dralaLor.Geometry.EulerAngles.GetCoordFromEulerAngles(convention, 0.4, middle, 0.3);
            dralaLor.Geometry.EulerAngles.CalculateEulerAngles(cs, convention, out double r1, out double r2, out double r3);
            CoordSys back = dralaLor.Geometry.EulerAngles.GetCoordFromEulerAngles(convention, r1, r2, r3);
            Assert.True((back.VecX - cs.VecX).Length() < 1e-9 && (back.VecY - cs.VecY).Length() < 1e-9 && (back.VecZ - cs.VecZ).Length() < 1e-9);
        }

        [Fact]
        public void BuildsBodiesOfEachShapeWithTheirMeasures()
        {
            LineSeg axis = new LineSeg(new Point3d(0, 0, 0), new Point3d(0, 0, 3));
            // Radius 1 with 4 sides is a square of area 2 inscribed in the circle: 2 × 3 = 6. With
            // true the volume is a third of that, as for a pyramid on the same base.
            Assert.Equal(6, new SimpleBody(axis, 1, 4).Volume(), 9);
            Assert.Equal(2, new SimpleBody(axis, 1, 4, true).Volume(), 9);

            PLine rect = new PLine(new Point3d(0, 0, 0), new Point3d(4, 0, 0), new Point3d(4, 2, 0), new Point3d(0, 2, 0));
            SimpleBody slab = new SimpleBody(rect, new Vector3d(0, 0, 3));
            Assert.Equal(24, slab.Volume(), 9);
            // 4 × 2 × 3 = 24; surface 2 × (8 + 12 + 6) = 52.
            Assert.Equal(52, slab.Area(), 9);
            Assert.True(slab.Centroid().Equals(new Point3d(2, 1, 1.5), 1e-9));

            SimpleBody rounded = new SimpleBody(new Quader(CoordSys.NewIdentity(), 10, 4, 2), 1);
            // Each quarter round is sampled at 30 and 60 degrees: 1 - 3 * sin(30)/2 = 0.25 off each corner.
            Assert.Equal(78, rounded.Volume(), 9);

            SimpleBody box = new SimpleBody(new Quader(CoordSys.NewIdentity(), 2, 2, 2));
            SimpleBody other = new SimpleBody(new Quader(CoordSys.NewTranslation(new Vector3d(5, 0, 0)), 2, 2, 2));
            box.Join(other);
            // Joining disjoint cubes adds volumes, 8 + 8, and the centroid is midway between x = 0
            // and x = 5.
            Assert.Equal(16, box.Volume(), 9);
            Assert.True(box.Centroid().Equals(new Point3d(2.5, 0, 0), 1e-9));
            box.TurnInsideOut();
            // Turning inside out flips the sign of the volume.
            Assert.Equal(-16, box.Volume(), 9);

            SimpleBody mirrored = new SimpleBody(new Quader(CoordSys.NewTranslation(new Vector3d(3, 0, 0)), 2, 2, 2));
            mirrored.TransformBy(CoordSys.NewMirroring(Point3d.WorldOrigin));
            // A point mirror reverses orientation, yet the volume stays +8, so the faces are
            // rewound by the transform; the centre goes from (3,0,0) to (-3,0,0).
            Assert.Equal(8, mirrored.Volume(), 9);
            Assert.True(mirrored.Centroid().Equals(new Point3d(-3, 0, 0), 1e-9));
        }

        [Fact]
        public void ProjectsBodiesAndFacesToProfiles()
        {
            SimpleBody box = new SimpleBody(new Quader(CoordSys.NewIdentity(), 10, 4, 2));
            // Shadows: 10 × 4 = 40 on XY, 4 × 2 = 8 on YZ.
            Assert.Equal(40, box.ShadowProfile(Plane.NewXYPlane()).Area(), 6);
            Assert.Equal(8, box.ShadowProfile(Plane.NewYZPlane()).Area(), 6);
            // The top face lies in z = 1, half the height of 2.
            Assert.Equal(40, box.ExtractContactFaceInPlane(new Plane(new Point3d(0, 0, 1), Vector3d.WorldZ), 1e-6, 1e-6).Area(), 6);
            double[] faces = Enumerable.Range(0, box.FaceIndexList.Count).Select(i => Math.Round(box.GetPlaneProfileForFaceAt(i).Area(), 6)).OrderBy(a => a).ToArray();
            Assert.Equal(new[] { 8.0, 8.0, 20.0, 20.0, 40.0, 40.0 }, faces);
            // Six faces, indices 0 to 5; one past the end gives null.
            Assert.Null(box.GetPlaneProfileForFaceAt(6));
        }

        [Fact]
        public void IntersectsCutsAndClosesGapsInProfiles()
        {
            // Overlap 5 × 5 = 25; squares meeting from 9 to 10 overlap; 10 against 11 leaves a
            // gap.
            Assert.Equal(25, Rectangle(0, 0, 10, 10).IntersectedWith(Rectangle(5, 5, 15, 15)).Area(), 6);
            Assert.True(Rectangle(0, 0, 10, 10).HasIntersectionWith(Rectangle(9, 9, 15, 15)));
            Assert.False(Rectangle(0, 0, 10, 10).HasIntersectionWith(Rectangle(11, 0, 15, 15)));

            PlaneProfile cut = Rectangle(0, 0, 10, 10);
            // Keeps x ≤ 4: 4 × 10 = 40.
            Assert.True(cut.CutBy(new Plane(new Point3d(4, 0, 0), Vector3d.WorldX)));
            Assert.Equal(40, cut.Area(), 6);
            Assert.Equal(PlaneProfile.PointInProfileType.InProfile, cut.PointInProfile(new Point3d(2, 5, 0)));
            // A plane parallel to the profile does not cut it and gives false.
            Assert.False(Rectangle(0, 0, 10, 10).CutBy(new Plane(new Point3d(0, 0, 4), Vector3d.WorldZ)));

            PlaneProfile gap = Rectangle(0, 0, 4, 10).UnitedWith(Rectangle(4.5, 0, 10, 10));
            Assert.False(gap.IsALump());
            // Growing by 1 closes the 0.5 gap and shrinking by 1 restores the outline: 40 + 5 + 55
            // = 100 in one lump.
            Assert.True(gap.BlowupShrink(1, 1));
            Assert.True(gap.IsALump());
            Assert.Equal(100, gap.Area(), 6);

            PlaneProfile holed = Rectangle(0, 0, 10, 10).SubtractedBy(Rectangle(2, 2, 4, 4));
            // (2, 3) lies on the hole's edge.
            Assert.Equal(PlaneProfile.PointInProfileType.OnRing, holed.PointInProfile(new Point3d(2, 3, 0)));
            List<LineSeg> inside = holed.IntersectSegments(new LineSeg(new Point3d(-1, 3, 0), new Point3d(11, 3, 0)), true);
            // Along y = 3 the inside runs are 0 to 2 and 4 to 10, 2 + 6 = 8; the outside runs are
            // -1 to 0, 2 to 4 and 10 to 11, 1 + 2 + 1 = 4.
            Assert.Equal(8, inside.Sum(sg => sg.Length()), 6);
            Assert.Equal(4, holed.IntersectSegments(new LineSeg(new Point3d(-1, 3, 0), new Point3d(11, 3, 0)), false).Sum(sg => sg.Length()), 6);
            // A single ring still covers 96; its orientation can flip the sign, hence Abs.
            Assert.Equal(96, Math.Abs(holed.CreateSingleRingForLump().Area()), 3);
        }

        /// <summary>
        /// Right triangle with legs 4 and 3.
        /// </summary>
        static Point2dCollection Triangle2d() =>
            new Point2dCollection(new[] { new Point2d(0, 0), new Point2d(4, 0), new Point2d(0, 3) });

        [Theory]
        [InlineData(".dxx", FormatterEngineType.Dxx)]
        [InlineData(".xml", FormatterEngineType.Xml)]
        public void WritesEveryCsgToolAndPartToAFileAndReadsThemBack(string extension, FormatterEngineType type)
        {
            CoordSys cs = CoordSys.NewTranslation(new Vector3d(1, 2, 3));
            CsgBody body = new CsgBody(new CsgExtrudedPolygon(cs, Triangle2d(), 2.5));
            body.Tools.Add(new CsgDrillTool(new LineSeg(new Point3d(0, 0, 0), new Point3d(0, 0, 5)), 0.5));
            body.Tools.Add(new CsgConeTool(new LineSeg(new Point3d(1, 0, 0), new Point3d(1, 0, 2)), 0.75));
            body.Tools.Add(new CsgBeamCutTool(new Quader(cs, 6, 5, 4)));
            body.Tools.Add(new CsgRoundedPocketTool(new Quader(cs, 3, 2, 1), 0.4, true));
            body.Tools.Add(new CsgDoveTailTool { PtOrg = new Point3d(1, 1, 1), XWidth = 2, YHeight = 3, ZDepth = 4, FlatWidth = 0.5, OverSizeY = 0.1, DoveAngle = 0.2, FlankAngle = 0.3, ContinuousMortise = true, IsMale = true });
            body.Tools.Add(new CsgPLineTool(new PLine(new Point3d(0, 0, 0), new Point3d(1, 0, 0), new Point3d(1, 1, 0)), new Vector3d(0, 0, 2)) { Name = "slot", Info = "i", ToolIndex = 7, IsMale = true, PtReference = new Point3d(0, 0, 1), VecReference = Vector3d.WorldX });
            body.Tools.Add(new CsgBooleanTool(new CsgCylinder(new Capsule(new LineSeg(new Point3d(0, 0, 0), new Point3d(3, 0, 0)), 0.25))) { Operation = BodyBooleanOperation.Subtract });
            CsgBrep brep = new CsgBrep(new SimpleBody(new Quader(CoordSys.NewIdentity(), 2, 2, 2)));

            HsbMap root = new HsbMap();
            root.Add("parts", new ICsgPart[] { body, brep }.ToMap("parts", TransformationType.Transformable));
            string file = System.IO.Path.Combine(TestFolder.Make(), "csg" + extension);
            root.WriteToFile(file, type);
            // Auto reads either format back.
            List<ICsgPart> parts = new HsbMap(file, FormatterEngineType.Auto).GetMap("parts").CsgPartsFromMap().ToList();

            CsgBody back = Assert.IsType<CsgBody>(parts[0]);
            CsgExtrudedPolygon poly = Assert.IsType<CsgExtrudedPolygon>(back.MainPart);
            Assert.Equal(2.5, poly.ScaleZ, 9);
            Assert.Equal(3, poly.Points2d.Count);
            Assert.True(poly.CoordSys.PtOrg.Equals(new Point3d(1, 2, 3), 1e-9));
            // Tools come back in the order they were added.
            Assert.Equal(7, back.Tools.Count);
            Assert.Equal(0.5, Assert.IsType<CsgDrillTool>(back.Tools[0]).Cylinder.Radius, 9);
            Assert.Equal(5, ((CsgDrillTool)back.Tools[0]).Cylinder.SegAxis.Length(), 9);
            Assert.Equal(0.75, Assert.IsType<CsgConeTool>(back.Tools[1]).Cone.Radius, 9);
            Quader cut = Assert.IsType<CsgBeamCutTool>(back.Tools[2]).Quader;
            Assert.Equal(new[] { 6.0, 5.0, 4.0 }, new[] { cut.Length, cut.Width, cut.Height }.Select(d => Math.Round(d, 9)).ToArray());
            CsgRoundedPocketTool pocket = Assert.IsType<CsgRoundedPocketTool>(back.Tools[3]);
            Assert.Equal(new[] { 3.0, 2.0, 1.0, 0.4 }, new[] { pocket.Quader.Length, pocket.Quader.Width, pocket.Quader.Height, pocket.Radius }.Select(d => Math.Round(d, 9)).ToArray());
            Assert.True(pocket.IsMale);
            CsgDoveTailTool dove = Assert.IsType<CsgDoveTailTool>(back.Tools[4]);
            Assert.Equal(new[] { 2, 3, 4, 0.5, 0.1, 0.2, 0.3 }, new[] { dove.XWidth, dove.YHeight, dove.ZDepth, dove.FlatWidth, dove.OverSizeY, dove.DoveAngle, dove.FlankAngle }.Select(d => Math.Round(d, 9)).ToArray());
            Assert.True(dove.ContinuousMortise && dove.IsMale);
            Assert.True(dove.PtOrg.Equals(new Point3d(1, 1, 1), 1e-9));
            CsgPLineTool slot = Assert.IsType<CsgPLineTool>(back.Tools[5]);
            Assert.Equal("slot|i|7|True", slot.Name + "|" + slot.Info + "|" + slot.ToolIndex + "|" + slot.IsMale);
            Assert.True(slot.VecExtrude.Equals(new Vector3d(0, 0, 2), Tolerance.TheGlobal));
            Assert.True(slot.VecReference.Equals(Vector3d.WorldX, Tolerance.TheGlobal));
            Assert.Equal(3, slot.PLine.VertexPoints(false).Count);
            CsgBooleanTool boolean = Assert.IsType<CsgBooleanTool>(back.Tools[6]);
            Assert.Equal(BodyBooleanOperation.Subtract, boolean.Operation);
            Assert.Equal(0.25, Assert.IsType<CsgCylinder>(boolean.SecondOperand).Capsule.Radius, 9);

            CsgBrep brepBack = Assert.IsType<CsgBrep>(parts[1]);
            // The brep is rebuilt from its stored points and faces: 2³ = 8.
            Assert.Equal(8, new SimpleBody(brepBack.CoordSys, brepBack.Points, brepBack.FaceIndexList, new Indices()).Volume(), 9);
        }

        [Fact]
        public void KeepsPlacementsOfPlanesCapsulesBoxesAndExtrusionsInAMap()
        {
            // Quarter turn about Z: (x, y) goes to (-y, x).
            CoordSys rot = CoordSys.NewRotationAlongWorldZAxis(Math.PI / 2);
            Quader q = new Quader(CoordSys.NewTranslation(new Vector3d(5, 0, 0)), 6, 4, 2);
            foreach (TransformationType tt in new[] { TransformationType.Transformable, TransformationType.Fixed })
            {
                HsbMap map = new HsbMap();
                HsbMap qMap = new HsbMap();
                qMap.AddQuader(q, tt);
                map.Add("q", qMap);
                HsbMap pMap = new HsbMap();
                pMap.AddPlane(new Plane(new Point3d(1, 0, 0), Vector3d.WorldX), tt);
                map.Add("p", pMap);
                HsbMap cMap = new HsbMap();
                cMap.AddCapsule(new Capsule(new LineSeg(new Point3d(0, 0, 0), new Point3d(2, 0, 0)), 0.5), tt);
                map.Add("c", cMap);
                map.TransformBy(rot);

                Assert.True(map.GetMap("q").TryGetQuader(out Quader qb));
                Assert.Equal(new[] { 6.0, 4.0, 2.0 }, new[] { qb.Length, qb.Width, qb.Height }.Select(d => Math.Round(d, 9)).ToArray());
                Assert.True(map.GetMap("p").TryGetPlane(out Plane pb));
                Assert.True(map.GetMap("c").TryGetCapsule(out Capsule cb));
                Assert.Equal(0.5, cb.Radius, 9);
                // Axes and normals are vectors or axis end points, so they turn either way;
                // Fixed keeps only the stored points where they were.
                Assert.True(qb.PtOrg.Equals(new Point3d(0, 5, 0), 1e-9));
                Assert.True(qb.VecX.IsCoDirectionalTo(Vector3d.WorldY));
                Assert.True(pb.Normal.IsCoDirectionalTo(Vector3d.WorldY));
                bool moves = tt == TransformationType.Transformable;
                // Transformable moves the stored points, (1, 0, 0) to (0, 1, 0); Fixed leaves
                // them.
                Assert.True(pb.PtOrg.Equals(moves ? new Point3d(0, 1, 0) : new Point3d(1, 0, 0), 1e-9));
                Assert.True(cb.SegAxis.PtEnd.Equals(moves ? new Point3d(0, 2, 0) : new Point3d(2, 0, 0), 1e-9));
            }

            HsbMap bodies = new HsbMap();
            ExtrudedPolygonBody ep = new ExtrudedPolygonBody(CoordSys.NewIdentity(), Triangle2d(), 2);
            // Triangle 4 × 3 / 2 = 6, thickness 2, gives 12; the cut at z = 1 keeps half: 6.
            ep.CutPlanes.Planes.Add(new Plane(new Point3d(0, 0, 1), Vector3d.WorldZ));
            bodies.AddBody("wedge", ep, TransformationType.Transformable);
            ExtrudedPolygonBody epBack = Assert.IsType<ExtrudedPolygonBody>(bodies.GetBody("wedge"));
            Assert.Equal(2, epBack.Thickness, 9);
            Assert.Single(epBack.CutPlanes.Planes);
            Assert.Equal(6, epBack.GetSimpleBody().Volume(), 6);
        }

        [Fact]
        public void CollectsNewAndLegacyBodiesFromAMapTree()
        {
            HsbMap legacy = new HsbMap("3D");
            double[][] pts = { new[] { 0.0, 0, 0 }, new[] { 1.0, 0, 0 }, new[] { 0.0, 1, 0 }, new[] { 0.0, 0, 1 } };
            foreach (double[] p in pts)
            {
                legacy.Add("U", p[0].ToString(System.Globalization.CultureInfo.InvariantCulture));
                legacy.Add("V", p[1].ToString(System.Globalization.CultureInfo.InvariantCulture));
                legacy.Add("W", p[2].ToString(System.Globalization.CultureInfo.InvariantCulture));
                legacy.Add("F", p[2] > 0 ? "1" : "0");
            }
            foreach (string face in new[] { "0;2;1", "0;1;3", "0;3;2", "1;2;3" })
                legacy.Add("FACE", face);
            legacy.Add("LINE", "0;1");
            HsbMap placed = new HsbMap();
            placed.Add("ptCenSolid", new Point3d(99, 0, 0));
            // The legacy body is placed by ptCen: its centroid (0.25, 0.25, 0.25) moves to (10.25,
            // 0.25, 0.25); ptCenSolid at x = 99 plays no part.
            placed.Add("ptCen", new Point3d(10, 0, 0));
            placed.Add("vecX", Vector3d.WorldX);
            placed.Add("vecY", Vector3d.WorldY);
            placed.Add("vecZ", Vector3d.WorldZ);
            placed.Add("3D", legacy);

            HsbMap root = new HsbMap();
            HsbMap deeper = new HsbMap();
            deeper.AddSimpleBody("mesh", new SimpleBody(new Quader(CoordSys.NewIdentity(), 2, 2, 2)));
            root.Add("a", deeper);
            root.Add("b", placed);

            List<SimpleBody> all = SimpleBodyCollectorFromMap.GetAll(root).ToList();
            // Nested maps are searched; results follow entry order, a before b.
            Assert.Equal(2, all.Count);
            Assert.Equal(8, all[0].Volume(), 9);
            // Unit tetrahedron: 1 × 1 / 2 × 1 / 3 = 1/6.
            Assert.Equal(1.0 / 6, all[1].Volume(), 9);
            Assert.True(all[1].Centroid().Equals(new Point3d(10.25, 0.25, 0.25), 1e-9));
            // Point 3, the only one added with F "1", is the bridging one.
            Assert.True(all[1].IsBridgingPoint(3));
            Assert.False(all[1].IsBridgingPoint(1));
        }

        [Fact]
        public void GivesAngleBevelAndTwistBetweenTwoSystems()
        {
            CoordSys turned = CoordSys.NewRotationAlongWorldZAxis(0.5);
            CoordSys.GetEulerAngles(CoordSys.NewIdentity(), turned, CoordSys.EulerAngleRestriction.Angle12, out double angle, out double bevel, out double twist);
            // A turn about Z reads as angle, a turn about X as bevel.
            Assert.Equal(new[] { 0.5, 0, 0 }, new[] { angle, bevel, twist }.Select(d => Math.Round(d, 9)).ToArray());
            CoordSys tilted = CoordSys.NewRotationAlongWorldXAxis(0.4);
            CoordSys.GetEulerAngles(CoordSys.NewIdentity(), tilted, CoordSys.EulerAngleRestriction.Bevel12, out angle, out bevel, out twist);
            Assert.Equal(new[] { 0, 0.4, 0 }, new[] { angle, bevel, twist }.Select(d => Math.Round(d, 9)).ToArray());
        }

        [Fact]
        public void WrapsPointsInAHullAndDropsCollinearVertices()
        {
            Point3dCollection cloud = new Point3dCollection(new[] { new Point3d(0, 0, 0), new Point3d(4, 0, 0), new Point3d(2, 1, 0), new Point3d(4, 4, 0), new Point3d(0, 4, 0), new Point3d(1, 3, 0) });
            PLine hull = PLine.NewConvexHull(cloud, Vector3d.WorldZ);
            // (2, 1) and (1, 3) lie inside, so the hull keeps the 4 corners: 16.
            Assert.Equal(4, hull.VertexPoints(true).Count);
            Assert.Equal(16, new PlaneProfile(hull).Area(), 9);

            PLine withMid = new PLine(new Point3d(0, 0, 0), new Point3d(2, 0, 0), new Point3d(4, 0, 0), new Point3d(4, 4, 0));
            PLine simple = withMid.Simplified(1e-6);
            // (2, 0) lies on the straight run from (0, 0) to (4, 0) and is dropped; the length
            // stays 4 + 4 = 8.
            Assert.Equal(3, simple.VertexPoints(true).Count);
            Assert.Equal(8, simple.Length(), 9);
        }
    }
}
