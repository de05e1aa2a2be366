using System.IO;
using lordaLio.Collections;
using lordaLio.Formatters;
using lordaLio.Geometry;
using Xunit;

namespace Galvatec.Tests
{
    public class MapTests
    {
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
            HsbMap read = new HsbMap(file, FormatterEngineType.Auto);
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
            Assert.ThrowsAny<System.Exception>(() => new HsbMap(file, "wrong"));
        }
    }
}
