using System;
using System.Collections.Generic;
using System.IO;
using lordaLio.altaNo;
using lordaLio.Collections;
using Xunit;

namespace Galvatec.Tests
{
    public class MapPart
    {
        public string Name { get; set; }
        public double Length { get; set; }
    }

    public class MapAssembly
    {
        public MapPart First { get; set; }
        public MapPart Second { get; set; }
        public List<MapPart> Parts { get; set; }
        public int Count { get; set; }
        public string Note { get; set; }
    }

    // No parameterless constructor: MapFacade.FromMap builds it through ObjectFactory's fewest-parameter search.
    public class MapNamedPart
    {
        public MapNamedPart(string name, double length) { Name = name; Length = length; }
        public string Name { get; set; }
        public double Length { get; set; }
    }

    // Its only constructor takes an interface, which ObjectFactory passes as null.
    public class MapTaggedPart
    {
        public MapTaggedPart(string name, IList<string> tags) { Name = name; Tags = tags; }
        public string Name { get; set; }
        public IList<string> Tags { get; set; }
    }

    public class MapObjectTests
    {
        /// <summary>
        /// One MapPart is referenced three times (First, Second, Parts[0]). The round trip must
        /// give back one shared object, not three copies. Note stays null.
        /// </summary>
        static MapAssembly Graph()
        {
            var shared = new MapPart { Name = "beam", Length = 2.5 };
            return new MapAssembly { First = shared, Second = shared, Parts = new List<MapPart> { shared, new MapPart { Name = "post", Length = 3 } }, Count = 4 };
        }

        [Fact]
        public void ObjectGraphWithSharedReferenceRoundTrips()
        {
            HsbMap map = MapFacade.ToMap(Graph());
            var back = (MapAssembly)MapFacade.FromMap(map);
            Assert.Equal(4, back.Count);
            Assert.Null(back.Note);
            Assert.Equal("beam", back.First.Name);
            Assert.Equal(2.5, back.First.Length);
            // Same checks object identity, not equal values.
            Assert.Same(back.First, back.Second);
            Assert.Equal(2, back.Parts.Count);
            Assert.Same(back.First, back.Parts[0]);
            Assert.Equal("post", back.Parts[1].Name);
        }

        [Theory]
        [InlineData("settings.xml")]
        [InlineData("settings.dxx")]
        public void SettingsSaveAndLoad(string name)
        {
            string file = Path.Combine(TestFolder.Make(), "sub", name);
            // A missing file loads as a default MapPart (Length 0), not null. Nothing here creates
            // "sub", so SaveSettings must succeed without it.
            Assert.Equal(0, MapSettings.Load<MapPart>(file).Length);
            Assert.True(MapSettings.SaveSettings(new MapPart { Name = "cfg", Length = 7 }, file));
            MapPart loaded = MapSettings.Load<MapPart>(file);
            Assert.Equal("cfg", loaded.Name);
            Assert.Equal(7, loaded.Length);
        }

        // A new AppDomain has ObjectFactory's state as a new process has it: nothing registered yet.
        [Fact]
        public void FirstLoadOfAProcessGivesDefaultsForAMissingFile()
        {
            // Reuses this domain's setup so the fresh domain finds the same test assemblies.
            AppDomain fresh = AppDomain.CreateDomain("fresh", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                fresh.SetData("file", Path.Combine(TestFolder.Make(), "missing.xml"));
                fresh.DoCallBack(LoadMissingSettings);
                // GetData returns object, so the boxed result is compared with true.
                Assert.Equal(true, fresh.GetData("loaded"));
            }
            finally
            {
                AppDomain.Unload(fresh);
            }
        }

        /// <summary>
        /// Runs inside the fresh domain. It is static, so DoCallBack needs no serializable target.
        /// The result crosses back only through SetData.
        /// </summary>
        static void LoadMissingSettings() =>
            AppDomain.CurrentDomain.SetData("loaded", MapSettings.Load<MapPart>((string)AppDomain.CurrentDomain.GetData("file")) != null);

        [Fact]
        public void ObjectWithoutParameterlessConstructorRoundTrips()
        {
            var back = (MapNamedPart)MapFacade.FromMap(MapFacade.ToMap(new MapNamedPart("rafter", 4.2)));
            Assert.Equal("rafter", back.Name);
            Assert.Equal(4.2, back.Length);
        }

        [Fact]
        public void ObjectWhoseConstructorTakesAnInterfaceRoundTrips()
        {
            // Tags is passed as null and comes back from a null constructor argument, so only Name
            // is checked.
            var back = (MapTaggedPart)MapFacade.FromMap(MapFacade.ToMap(new MapTaggedPart("joist", null)));
            Assert.Equal("joist", back.Name);
        }
    }
}
