using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using lordaLio;
using lordaLio.Collections;
using lordaLio.Formatters;
using lordaLio.Geometry;
using Xunit;

namespace Galvatec.Tests
{
    public class MapTests
    {
        /// <summary>
        /// One entry of each kind: a string with ';', '\' and quotes the text formats must escape,
        /// a key with no value, and an Object-type child map holding an empty map. MapServerTests
        /// also sends it.
        /// </summary>
        internal static HsbMap MapWithEveryKind()
        {
            var map = new HsbMap();
            map.UnitSystem.LengthUnit = LengthUnit.Meter;
            map.Add("count", 7);
            map.Add("name", "a;b\\c \"q\"");
            map.Add("width", 2.5, UnitType.Length);
            map.Add("ratio", 0.125, UnitType.NoUnit);
            map.Add("ref", "1A2B", true);
            map.Add("flag");
            map.Add("origin", new Point3d(1, 2, 3), TransformationType.Transformable);
            // (0, 0.6, 0.8) has length 1, since 0.36 + 0.64 = 1.
            map.Add("dir", new Vector3d(0, 0.6, 0.8), ScaleType.Scalable);
            var square = new PLine(new Point3d(0, 0, 0), new Point3d(4, 0, 0), new Point3d(4, 3, 0), new Point3d(0, 3, 0));
            map.Add("outline", square, TransformationType.Transformable);
            map.Add("pts", new Point3dCollection(new[] { new Point3d(1, 1, 1), new Point3d(2, 3, 4) }), SpaceType.Point3d);
            map.Add("region", new PlaneProfile(new PLine(square)), TransformationType.Transformable);
            var child = new HsbMap(MapType.Object);
            child.Add("inner", 1);
            child.Add("sub", new HsbMap());
            map.Add("child", child);
            return map;
        }

        [Theory]
        [InlineData(".dxx", FormatterEngineType.Dxx)]
        [InlineData(".xml", FormatterEngineType.Xml)]
        [InlineData(".json", FormatterEngineType.JSON)]
        public void EveryEntryKindRoundTripsThroughFile(string extension, FormatterEngineType type)
        {
            HsbMap map = MapWithEveryKind();
            string file = Path.Combine(TestFolder.Make(), "map" + extension);
            map.WriteToFile(file, type);
            // Auto must detect the format the file was written in.
            HsbMap read = new HsbMap(file, FormatterEngineType.Auto);
            // ToString is compared first for a readable failure; Equals then checks the entries
            // themselves.
            Assert.Equal(map.ToString(), read.ToString());
            Assert.True(map.Equals(read));
        }

        // The .hmm/.hmlx zip passwords are hidden values not in this tree: files can't be written
        // (AES needs a password); the string forms, which zip without one, round-trip.
        [Theory]
        [InlineData(".hmm", FormatterEngineType.Hmm)]
        [InlineData(".hmlx", FormatterEngineType.Hmlx)]
        public void HmmAndHmlxRoundTripAsStringsOnly(string extension, FormatterEngineType type)
        {
            HsbMap map = MapWithEveryKind();
            Assert.True(map.Equals(HsbMap.CreateFromString(map.WriteToString(type), type)));
            string file = Path.Combine(TestFolder.Make(), "map" + extension);
            // Writing these formats to a file must throw InvalidOperationException.
            Assert.Throws<System.InvalidOperationException>(() => map.WriteToFile(file, type));
        }

        [Fact]
        public void MmxFileAndStringNeedTheirPassword()
        {
            HsbMap map = MapWithEveryKind();
            string file = Path.Combine(TestFolder.Make(), "map.mmx");
            map.WriteToMMXFile(file, "secret");
            Assert.True(map.Equals(new HsbMap(file, "secret")));
            Assert.True(map.Equals(HsbMap.CreateFromMMXString(map.WriteToMMXString("secret"), "secret")));
            // A wrong password must fail to read; any exception type passes.
            Assert.ThrowsAny<System.Exception>(() => new HsbMap(file, "wrong"));
        }
    
        /// <summary>
        /// Millimetres per unit. For example, Meter to Foot gives f = 1000 / 304.8 ≈ 3.2808, so 3 m
        /// becomes ≈ 9.843 ft.
        /// </summary>
        static readonly Dictionary<LengthUnit, double> mmPerUnit = new Dictionary<LengthUnit, double>
        {
            { LengthUnit.Millimeter, 1 }, { LengthUnit.Centimeter, 10 }, { LengthUnit.Meter, 1000 },
            { LengthUnit.Inch, 25.4 }, { LengthUnit.Foot, 304.8 },
        };

        /// <summary>
        /// Every ordered pair of distinct units: 5 × 4 = 20 cases.
        /// </summary>
        public static IEnumerable<object[]> UnitPairs() =>
            from a in mmPerUnit.Keys from b in mmPerUnit.Keys where a != b select new object[] { a, b };

        [Theory]
        [MemberData(nameof(UnitPairs))]
        public void ConvertsLengthsAreasVolumesAndPointsToAnotherUnitSystem(LengthUnit from, LengthUnit to)
        {
            var map = new HsbMap();
            var child = new HsbMap();
            child.Add("len", 3.0, UnitType.Length);
            map.Add("child", child);
            // ToAllMaps only relabels the unit and also reaches the child added above. The values
            // 3, 5 and 7 are then read as being in `from`.
            map.SetUnitSystem(new UnitSystem(from, AngleUnit.Degrees), ApplyUnitSystem.ToAllMaps);
            map.Add("area", 5.0, UnitType.Area);
            map.Add("volume", 7.0, UnitType.Volume);
            map.Add("count", 2.0, UnitType.NoUnit);
            map.Add("pt", new Point3d(1, 2, 3), TransformationType.Fixed);
            // This call converts the stored values, not just the label.
            map.SetUnitSystem(new UnitSystem(to, AngleUnit.Degrees), ApplyUnitSystem.ToAllMapsAndConvertContents);

            // Lengths scale by f, areas by f² and volumes by f³. NoUnit is unchanged. A Fixed
            // point is still converted (355), because Fixed only exempts it from transforms.
            double f = mmPerUnit[from] / mmPerUnit[to];
            Assert.Equal(3 * f, map.GetMap("child").GetDouble("len"), 9);
            // Compared as a ratio, because absolute values get large: Meter to Millimeter turns
            // the volume 7 into 7e9.
            Assert.Equal(1, map.GetDouble("area") / (5 * f * f), 12);
            Assert.Equal(1, map.GetDouble("volume") / (7 * f * f * f), 12);
            Assert.Equal(2, map.GetDouble("count"), 9);
            Assert.True(map.GetPoint3d("pt").Equals(new Point3d(f, 2 * f, 3 * f), 1e-9));
            Assert.Equal(to, map.UnitSystem.LengthUnit);
        }

        [Fact]
        public void ConvertsAnglesBetweenDegreesAndRadians()
        {
            var map = new HsbMap();
            map.SetUnitSystem(new UnitSystem(LengthUnit.Millimeter, AngleUnit.Degrees), ApplyUnitSystem.ToAllMaps);
            map.Add("rot", 180.0, UnitType.Angle);
            map.SetUnitSystem(new UnitSystem(LengthUnit.Millimeter, AngleUnit.Radians), ApplyUnitSystem.ToAllMapsAndConvertContents);
            // 180° becomes π rad, and converting back gives 180 again.
            Assert.Equal(Math.PI, map.GetDouble("rot"), 9);
            map.SetUnitSystem(new UnitSystem(LengthUnit.Millimeter, AngleUnit.Degrees), ApplyUnitSystem.ToAllMapsAndConvertContents);
            Assert.Equal(180, map.GetDouble("rot"), 9);
        }

        [Fact]
        public void TransformsOnlyTransformableEntriesAtEveryDepth()
        {
            HsbMap map = MapWithEveryKind();
            map.Add("anchor", new Point3d(1, 2, 3), TransformationType.Fixed);
            map.Add("up", new Vector3d(0, 0, 1), ScaleType.FixedSize);
            map.GetMap("child").Add("tip", new Point3d(1, 0, 0), TransformationType.Transformable);
            CoordSys rot = new CoordSys();
            // A 90° turn about Z through the origin maps (x, y, z) to (−y, x, z). For example,
            // origin (1, 2, 3) becomes (−2, 1, 3), and dir (0, 0.6, 0.8) becomes (−0.6, 0, 0.8).
            rot.SetToRotation(Math.PI / 2, Vector3d.WorldZ, Point3d.WorldOrigin);
            map.TransformBy(rot);

            Assert.True(map.GetPoint3d("origin").Equals(new Point3d(-2, 1, 3), 1e-9));
            // A Fixed point keeps (1, 2, 3). The Transformable point inside the child map turns as
            // well.
            Assert.True(map.GetPoint3d("anchor").Equals(new Point3d(1, 2, 3), 1e-9));
            Assert.True(map.GetVector3d("dir").Equals(new Vector3d(-0.6, 0, 0.8), Tolerance.TheGlobal));
            Assert.True(map.GetMap("child").GetPoint3d("tip").Equals(new Point3d(0, 1, 0), 1e-9));
            // Outline vertex 1 moves from (4, 0, 0) to (0, 4, 0).
            Assert.True(map.GetPLine("outline").VertexPoints(false)[1].Equals(new Point3d(0, 4, 0), 1e-9));

            // Moving by (10, 0, 0) takes origin from (−2, 1, 3) to (8, 1, 3). Fixed and FixedSize
            // entries stay as they were.
            map.TransformBy(new Vector3d(10, 0, 0));
            Assert.True(map.GetPoint3d("origin").Equals(new Point3d(8, 1, 3), 1e-9));
            Assert.True(map.GetPoint3d("anchor").Equals(new Point3d(1, 2, 3), 1e-9));
            Assert.True(map.GetVector3d("up").Equals(new Vector3d(0, 0, 1), Tolerance.TheGlobal));
        }

        [Fact]
        public void MovesAndRemovesEntriesAndTellsListeners()
        {
            var map = new HsbMap();
            foreach (string k in new[] { "a", "b", "c", "d" })
                map.Add(k, k);
            var events = new List<HsbMapChangedEventArgs>();
            map.HsbMapChanged += (s, e) => events.Add((HsbMapChangedEventArgs)e);

            // Swap(0, 2) turns a,b,c,d into c,b,a,d and raises a single Moved event from 0 to 2.
            map.Swap(0, 2);
            Assert.Equal("c,b,a,d", string.Join(",", Enumerable.Range(0, map.Count).Select(map.KeyAt)));
            Assert.Equal(lordaLio.Collections.Action.Moved, events[0].Action);
            Assert.Equal(0, events[0].OldPosition);
            Assert.Equal(2, events[0].NewPosition);

            // With false, the last entry ("d") fills the removed slot instead of the rest shifting
            // down. Only one Removed event is raised for it.
            Assert.True(map.RemoveAt(0, false));
            Assert.Equal("d,b,a", string.Join(",", Enumerable.Range(0, map.Count).Select(map.KeyAt)));
            Assert.True(map.Remove("b"));
            // A failed Remove returns false and raises no event; four events are expected in all.
            Assert.False(map.Remove("b"));
            map.Insert(0, "e", "E");
            Assert.Equal("e,d,a", string.Join(",", Enumerable.Range(0, map.Count).Select(map.KeyAt)));
            Assert.Equal(new[] { lordaLio.Collections.Action.Moved, lordaLio.Collections.Action.Removed, lordaLio.Collections.Action.Removed, lordaLio.Collections.Action.Added }, events.Select(e => e.Action).ToArray());
            // "b" stood at index 1 in d,b,a.
            Assert.Equal(1, events[2].OldPosition);
            Assert.Equal(0, events[3].NewPosition);
        }

        [Fact]
        public void ReadsValuesAlongAPath()
        {
            HsbMap map = MapWithEveryKind();
            // Paths are dot-separated keys into child maps. A missing key gives null, or the
            // supplied default in the typed overloads.
            Assert.Equal(1, map.GetValueAtPath("child.inner"));
            Assert.Equal(7, map.GetValueAtPath("count"));
            Assert.Null(map.GetValueAtPath("child.missing"));
            Assert.Equal("x", map.GetValueAtPath<string>("child.none", "x"));
            Assert.Equal(2.5, map.Get<double>("width"));
            Assert.Equal(3, map.Get<int>("missing", 3));
        }

        public class Beam : IMapObject
        {
            public string Grade;
            public double Length;
            public HsbMap ToMap()
            {
                var m = new HsbMap();
                m.Add("Grade", Grade);
                m.Add("Length", Length, UnitType.Length);
                return m;
            }
            public void FromMap(HsbMap map)
            {
                Grade = map.GetString("Grade");
                Length = map.GetDouble("Length");
            }
        }

        [Fact]
        public void StoresMapObjectsAndFindsThemAgain()
        {
            var map = new HsbMap();
            map.Add("first", 1);
            map.AddMapObject("beam", new Beam { Grade = "C24", Length = 2.5 });
            Beam back = map.GetMapObject<Beam>("beam");
            Assert.Equal("C24", back.Grade);
            Assert.Equal(2.5, back.Length);
            // The index counts every entry, so "first" is 0 and the beam is 1.
            Assert.Equal("C24", map.GetMapObject<Beam>(1).Grade);
            Assert.Null(map.GetMapObject<Beam>("none"));
        }

        static DoubleCollection Bulges(params double[] values)
        {
            var bulges = new DoubleCollection();
            foreach (double b in values)
                bulges.Add(b);
            return bulges;
        }

        [Theory]
        [InlineData(".dxx", FormatterEngineType.Dxx)]
        [InlineData(".xml", FormatterEngineType.Xml)]
        [InlineData(".json", FormatterEngineType.JSON)]
        public void KeepsUnitTypesAndFixedFlagsThroughFile(string extension, FormatterEngineType type)
        {
            var map = new HsbMap();
            map.Add("area", 4.0, UnitType.Area);
            map.Add("volume", 8.0, UnitType.Volume);
            map.Add("angle", 30.0, UnitType.Angle);
            map.Add("anchor", new Point3d(1, 2, 3), TransformationType.Fixed);
            map.Add("up", new Vector3d(0, 0, 1), ScaleType.FixedSize);
            // The first segment has a non-zero bulge, so arc data must survive the file as well as
            // points.
            map.Add("arc", new PLine(new Point3dCollection(new[] { new Point3d(0, 0, 0), new Point3d(2, 0, 0) }), Bulges(1.0, 0.0), Vector3d.WorldZ), TransformationType.Fixed);
            map.Add("flat", new Point3dCollection(new[] { new Point3d(1, 1, 0) }), SpaceType.Point2d);
            var feet = new HsbMap();
            feet.Add("len", 2.0, UnitType.Length);
            var inherits = new HsbMap();
            inherits.Add("len", 3.0, UnitType.Length);
            feet.Add("inner", inherits);
            map.Add("feet", feet);
            // The order matters. ToAllMaps reaches the nested maps, so feet's Foot/Degrees
            // (applied second) also lands on "inner" (499). Reversed, the Inch call would
            // overwrite it.
            map.SetUnitSystem(new UnitSystem(LengthUnit.Inch, AngleUnit.Radians), ApplyUnitSystem.ToAllMaps);
            feet.SetUnitSystem(new UnitSystem(LengthUnit.Foot, AngleUnit.Degrees), ApplyUnitSystem.ToAllMaps);
            string file = Path.Combine(TestFolder.Make(), "units" + extension);
            map.WriteToFile(file, type);
            HsbMap read = new HsbMap(file, FormatterEngineType.Auto);
            Assert.Equal(map.ToString(), read.ToString());
            Assert.True(map.Equals(read));
            Assert.Equal(AngleUnit.Radians, read.UnitSystem.AngleUnit);
            Assert.Equal(LengthUnit.Foot, read.GetMap("feet").GetMap("inner").UnitSystem.LengthUnit);
        }
    
        class WallSettings : BaseSettings
        {
            /// <summary>
            /// Static, because CreateInstance builds new WallSettings with no arguments. Set both
            /// fields before creating an instance.
            /// </summary>
            internal static string Folder;
            internal static bool WithExtra;
            protected override string GetLocalApplicationDataSubFolder() => Folder;
            protected override HsbMap InitializeMapWithDefaultValues()
            {
                var m = new HsbMap();
                m.Add("Name", "wall");
                m.Add("Height", 2400.0, UnitType.Length);
                if (WithExtra)
                    m.Add("Extra", 1);
                return m;
            }
            protected override BaseSettings CreateInstance() => new WallSettings();
            public LoadSaveSettings Load() => LoadFromMapFile();
        }

        [Fact]
        public void SavesSettingsAndMergesThemIntoNewerDefaults()
        {
            WallSettings.Folder = Path.Combine(TestFolder.Make(), "wall");
            WallSettings.WithExtra = false;
            var settings = new WallSettings();
            // No file exists yet, so only defaults load.
            Assert.Equal(LoadSaveSettings.LoadedOnlyDefaultValues, settings.Load());
            settings.TargetUnitSystem = new UnitSystem(LengthUnit.Meter, AngleUnit.Radians);
            settings.Map.SetString("Name", "saved");
            Assert.True(settings.Save());
            // Save writes Settings.xml into the folder from GetLocalApplicationDataSubFolder.
            Assert.True(File.Exists(Path.Combine(WallSettings.Folder, "Settings.xml")));

            var same = new WallSettings();
            Assert.Equal(LoadSaveSettings.LoadedFromSettingsFile, same.Load());
            Assert.Equal(LengthUnit.Meter, same.TargetUnitSystem.LengthUnit);
            Assert.Equal(AngleUnit.Radians, same.TargetUnitSystem.AngleUnit);

            // The new defaults add a key the saved file lacks. Loading merges saved values over
            // them, so "Name" stays "saved" and "Extra" appears.
            WallSettings.WithExtra = true;
            var newer = new WallSettings();
            Assert.Equal(LoadSaveSettings.LoadedDefaultandOverrideSavedSettings, newer.Load());
            Assert.Equal("saved", newer.Map.GetString("Name"));
            Assert.Equal(1, newer.Map.GetInt("Extra"));
            // That is 4 entries against 3 defaults, so the saved file contributes one entry of its
            // own that the merge keeps.
            Assert.Equal(4, newer.Map.Count);
        }

        [Theory]
        [InlineData("40Width", 2, "40", "Width", "th")]
        [InlineData("4", 2, "4", null, "4")]
        public void CutsKeysFromTheLeftMiddleAndRight(string text, int n, string left, string mid, string right)
        {
            Assert.Equal(left, lordaLio.Tools.StringFunctions.Left(text, n));
            Assert.Equal(mid, lordaLio.Tools.StringFunctions.Mid(text, n));
            Assert.Equal(right, lordaLio.Tools.StringFunctions.Right(text, n));
        }

        [Theory]
        [InlineData(FormatterEngineType.Dxx)]
        [InlineData(FormatterEngineType.Xml)]
        [InlineData(FormatterEngineType.JSON)]
        public void EveryEntryKindRoundTripsThroughAString(FormatterEngineType type)
        {
            HsbMap map = MapWithEveryKind();
            HsbMap read = HsbMap.CreateFromString(map.WriteToString(type), type);
            Assert.Equal(map.ToString(), read.ToString());
            Assert.True(map.Equals(read));
        }

        [Fact]
        public void XmlKeepsTheEntriesAfterAnEmptyPlaneProfile()
        {
            var map = new HsbMap();
            // An empty PlaneProfile comes first. The entry after it must still be read, so the
            // count is 2 and "count" is 7.
            map.Add("region", new PlaneProfile(), TransformationType.Transformable);
            map.Add("count", 7);
            HsbMap read = HsbMap.CreateFromString(map.WriteToString(FormatterEngineType.Xml), FormatterEngineType.Xml);
            Assert.Equal(2, read.Count);
            Assert.Equal(7, read.GetInt("count"));
        }

        [Fact]
        public void LogsToAFileTargetUntilItIsRemoved()
        {
            string file = Path.Combine(TestFolder.Make(), "log.txt");
            // The target logs at Info, so the Debug line below must not appear.
            Assert.True(NLogUtils.AddFileTarget(file, NLog.LogLevel.Info));
            try
            {
                new LogHelper(typeof(MapTests)).Log.Info("first line");
                new LogHelper(typeof(MapTests)).Log.Debug("below the level");
                // Flush before reading, so queued writes reach the file.
                NLog.LogManager.Flush();
            }
            finally
            {
                // Removed in finally so the target does not stay on for other tests. A second
                // removal returns false (599).
                Assert.True(NLogUtils.RemoveFileTarget());
            }
            // Logged after removal, so it must not reach the file.
            new LogHelper(typeof(MapTests)).Log.Info("after removal");
            NLog.LogManager.Flush();
            string text = File.ReadAllText(file);
            Assert.Contains("| first line", text);
            Assert.DoesNotContain("below the level", text);
            Assert.DoesNotContain("after removal", text);
            Assert.False(NLogUtils.RemoveFileTarget());
        }
    }
}
