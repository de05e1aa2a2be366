/*
 * Drives the share client WelleVo against local processes. ShareStandIn launches a server
 * executable under mono, and NewClient points a client's REST client at it with fixed credentials.
 * The server facts then create projects, models and document nodes and read them back through the
 * node model. Other facts need no server: compression round trips, translating a model map to JSON
 * and buffer files, truck load parsing, imperial length parsing, reading TSL file versions and
 * thumbnails, form default persistence and map-file localisation. Facts that swap the static
 * Portal.Imp or translator engine restore them in finally blocks.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using garviNix.IO.telbeNix;
using garviNix.telbeNix;
using lordaLio.BraneFen;
using lordaLio.Geometry;
using Xunit;

namespace Galvatec.Tests
{
    public class ShareTests
    {
        /// <summary>
        /// The share stand-in (stubs/ShareServer) on a free localhost port; the client's local-mode
        /// address (localhost:3000) is pointed at it, with no proxy in between.
        /// </summary>
        sealed class ShareStandIn : IDisposable
        {
            /// <summary>
            /// The child process belongs to the fixture; Dispose ends and releases it.
            /// </summary>
            readonly Process m_process;
            /// <summary>
            /// Each fixture gets its own new folder, passed to the server as its root.
            /// </summary>
            public string Root { get; } = TestFolder.Make();
            public string Url { get; }

            public ShareStandIn()
            {
                // The arguments are the quoted executable path under WebStandIn.OutDir, the quoted
                // root folder and port 0, so the URL is not known until the server prints it.
                m_process = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(WebStandIn.OutDir, "ShareServerStandIn.exe") + "\" \"" + Root + "\" 0")
                { UseShellExecute = false, RedirectStandardOutput = true });
                string first = m_process.StandardOutput.ReadLine();
                Url = first.Substring(first.IndexOf("http://", StringComparison.Ordinal)).TrimEnd('/');
                // A background thread keeps reading stdout so the server never stalls on a full
                // output pipe. IsBackground stops that thread from keeping the test process alive.
                new System.Threading.Thread(() => m_process.StandardOutput.ReadToEnd()) { IsBackground = true }.Start();
            }

            public void Dispose()
            {
                // Kill throws InvalidOperationException when the process has already exited, and
                // that is ignored. WaitForExit caps the wait at 5 seconds.
                try { m_process.Kill(); m_process.WaitForExit(5000); } catch (InvalidOperationException) { }
                m_process.Dispose();
            }
        }

        // The host hands the client the credentials of its sign-in; the stand-in does not decode the token.
        static WelleVo NewClient(ShareStandIn server)
        {
            var client = new WelleVo(true);
            // The replacement RestClient sends every share request to the fixture's URL. An empty
            // WebProxy keeps requests off any system proxy.
            client.ShareRequests.SharerestClient = new RestSharp.RestClient(new RestSharp.RestClientOptions(server.Url) { Proxy = new WebProxy() });
            // Token, email and active team are set directly, so requests carry a team without any
            // sign-in step.
            client.Credentials.Token = "token";
            client.Credentials.Email = "user@example.com";
            client.Credentials.ActiveTeam = new Team("Team", "team1");
            return client;
        }

        [Fact]
        public async Task PublishedModelProjectIsReadBackFromTheNodeModel()
        {
            // A project is created and a one-beam model published at revision "1". The node model
            // must then hold exactly one project-model node with revision field "1". That node's
            // JSON document, downloaded by its path, must contain the beam name.
            using (var server = new ShareStandIn())
            {
                var client = NewClient(server);
                ShareProject shareProject = await client.CreateProject("Demo");
                Assert.NotNull(shareProject);

                var project = new Project();
                // DwgName gets a fresh Guid in 32-digit form, so runs never reuse a drawing name.
                project.ProjectInfo.DwgName = "demo" + Guid.NewGuid().ToString("N");
                project.AddEntity(new Beam(new Point3d(0, 0, 0), Vector3d.WorldX, Vector3d.WorldY, Vector3d.WorldZ, 1000, 90, 45) { Name = "Plate" });

                ShareModel model = await client.AddModelProject(project, shareProject, "Model A", "1");

                Assert.Equal("Model A", model.Name);
                ShareNodeModel nodeModel = await client.LoadNodeModel(shareProject);
                ShareNode node = Assert.Single(nodeModel.FindNodes(ShareNodeData.NodeDataType.telbeNixProjectModel));
                Assert.Equal("1", node.Nodedata.GetFieldValue("revision"));
                NodeDocument json = node.Nodedata.documents.Single(d => d.path.EndsWith(".json"));
                MemoryStream file = await client.GetFile(json.path);
                Assert.Contains("Plate", System.Text.Encoding.UTF8.GetString(file.ToArray()));
            }
        }

        static Project NewProject(string beamName)
        {
            var project = new Project();
            project.ProjectInfo.DwgName = "demo" + Guid.NewGuid().ToString("N");
            project.AddEntity(new Beam(new Point3d(0, 0, 0), Vector3d.WorldX, Vector3d.WorldY, Vector3d.WorldZ, 1000, 90, 45) { Name = beamName });
            return project;
        }

        [Fact]
        public async Task FileStoreModelsAreFoundByProjectNameAndRemovedTogether()
        {
            // The project is switched to EFS storage before any model is added.
            // FindExistingProject with "EFS DEMO" must still find "Efs Demo", so the name lookup
            // ignores case.
            using (var server = new ShareStandIn())
            {
                var client = NewClient(server);
                ShareProject created = await client.CreateProject("Efs Demo");
                created.NodeStorageType = StorageType.EFS;
                Assert.NotNull(await client.AddModelProject(NewProject("Stud"), created, "Model A", "1"));
                Assert.NotNull(await client.AddModelProject(NewProject("Rafter"), created, "Model B", "3"));
                Assert.NotNull(await client.AddModelProject(NewProject("Joist"), created, "Model C", "1"));

                ShareProject found = await client.FindExistingProject("EFS DEMO");

                Assert.Equal(created.ProjectID, found.ProjectID);
                Assert.Equal(StorageType.EFS, found.NodeStorageType);
                // Sorting by name puts Model B at index 1, whose revision "3" must be read back.
                // RemoveAllShareNodes must then leave the node model empty.
                var models = found.Sets.SelectMany(s => s.Models).OrderBy(m => m.Name).ToList();
                Assert.Equal(new[] { "Model A", "Model B", "Model C" }, models.Select(m => m.Name));
                Assert.Equal("3", models[1].Revision);

                Assert.True(await client.RemoveAllShareNodes(found));
                Assert.Empty((await client.LoadNodeModel(found)).Nodes);
            }
        }

        [Fact]
        public async Task ProjectsAreListedByExternalReferenceAndGroupOfTheirModelNode()
        {
            // Two projects exist, but a model node with reference ext-1 in groupA is made only for
            // A. FindProjects must return A alone with its group filled in, and an unknown
            // reference must return none. LoadProjects must list both projects, and
            // SearchExistingProjects must find A from the lower-case "a".
            using (var server = new ShareStandIn())
            {
                var client = NewClient(server);
                ShareProject a = await client.CreateProject("A");
                await client.CreateProject("B");
                Assert.True(await client.CreateModelNode(a.ProjectID, "ext-1", "groupA"));

                ShareProject listed = Assert.Single(await client.FindProjects("ext-1", "groupA"));
                Assert.Equal(a.ProjectID, listed.ProjectID);
                Assert.Equal("groupA", listed.ProjectInfo.Group);
                Assert.Empty(await client.FindProjects("ext-2", "groupA"));
                Assert.True(await client.LoadProjects());
                Assert.Equal(2, client.Projects.Count);
                Assert.Equal(a.ProjectID, client.SearchExistingProjects("a").ProjectID);
            }
        }

        [Fact]
        public async Task DocumentNodeIsStoredWithItsFilesOnlyWhileAModelIsActive()
        {
            // AddDocumentModelNode returns false while the project has no ActiveModel. The same
            // call succeeds once ActiveModel is set, and the node keeps the name and doc link
            // passed in.
            using (var server = new ShareStandIn())
            {
                var client = NewClient(server);
                ShareProject project = await client.CreateProject("Docs");
                var files = new System.Collections.Generic.Dictionary<string, byte[]> { { "plan.pdf", new byte[] { 1, 2, 3 } } };
                Assert.False(await client.AddDocumentModelNode(project, "Plan", "{0}", files));

                project.ActiveModel = "model1";
                Assert.True(await client.AddDocumentModelNode(project, "Plan", "{0}", files));

                // a new project's storage is not fixed yet: the document goes to the file store, its files into Docs beside the node
                ShareNode node = Assert.Single((await client.LoadNodeModel(project)).FindNodes(ShareNodeData.NodeDataType.telbeNixDocument));
                Assert.Equal("Plan", node.Nodedata.GetFieldValue("name"));
                Assert.Equal("{0}", node.Nodedata.GetFieldValue("docLink"));
                // The file path is the node's pathid plus /Docs/ and the file name, and the bytes
                // read must equal the uploaded 1, 2, 3.
                Assert.Equal(new byte[] { 1, 2, 3 }, (await client.GetFile(node.pathid + "/Docs/plan.pdf")).ToArray());
            }
        }

        [Fact]
        public async Task CloudConversionStatusAndResultAreRead()
        {
            // WebStandIn serves this folder. The workitems folder holds a status JSON for w1 only,
            // and results holds a three-byte file. GetWorkItemStatus must read "success" for w1
            // and an empty string for w2, which has no file. The result fetched by full URL must
            // return the same bytes.
            string site = TestFolder.Make();
            Directory.CreateDirectory(Path.Combine(site, "da", "us-east", "v3", "workitems"));
            File.WriteAllText(Path.Combine(site, "da", "us-east", "v3", "workitems", "w1"), "{\"id\":\"w1\",\"status\":\"success\"}");
            Directory.CreateDirectory(Path.Combine(site, "results"));
            File.WriteAllBytes(Path.Combine(site, "results", "out.rvt"), new byte[] { 9, 8, 7 });
            using (var web = new WebStandIn(site))
            {
                var client = new WelleVo(true);
                // the cloud API's host is fixed in ADSKShareRequests: the client is pointed at the stand-in
                client.ADSKShareRequests.SharerestClient = new RestSharp.RestClient(new RestSharp.RestClientOptions(web.Proxy) { Proxy = new WebProxy() });

                Assert.Equal("success", await client.GetWorkItemStatus("token", "w1"));
                Assert.Equal("", await client.GetWorkItemStatus("token", "w2"));
                MemoryStream result = await client.GetWorkItemResultFileStream("https://developer.api.autodesk.com/results/out.rvt");
                Assert.Equal(new byte[] { 9, 8, 7 }, result.ToArray());
            }
        }

        [Theory]
        [InlineData("")]
        [InlineData("{\"a\":\"\u00e9\u20ac\"}")]
        public void CompressedTextComesBackWhole(string text)
        {
            // The empty string and a JSON text holding é and € must survive Compress then
            // Decompress unchanged, covering zero length and characters outside ASCII.
            Assert.Equal(text, ShareRequests.Decompress(ShareRequests.Compress(text)));
        }

        [Fact]
        public void ModelMapFileIsTranslatedToJsonAndGeometryBuffers()
        {
            Project project = NewProject("Plate");
            string file = Path.Combine(TestFolder.Make(), "model.xml");
            project.ExportModelX().WriteToFile(file, lordaLio.Formatters.FormatterEngineType.Xml);

            // LoadModel reads the XML model map just written. CreateTranslationFiles must return
            // exactly two paths: the JSON file with the beam name first, then the buffer file.
            var translator = new garviNix.telbeNixTranslator.Translator();
            Assert.True(translator.LoadModel(file));
            var files = translator.CreateTranslationFiles();

            Assert.Equal(2, files.Count);
            Assert.EndsWith(".json", files[0]);
            Assert.Contains("Plate", File.ReadAllText(files[0]));
            string buffers = File.ReadAllText(files[1]);
            // The pattern requires one object with a single quoted key, mapping to an object whose
            // only member "buffer" is an array of at least two numbers. It allows a space after
            // each colon and no other whitespace.
            Assert.Matches("^\\{\"[^\"]+\": \\{\"buffer\": \\[-?[0-9.]+(,-?[0-9.]+)+\\]\\}\\}$", buffers);
        }

        [Fact]
        public void TruckLoadLayoutIsReadFromNodeData()
        {
            // itemtype selects TruckLoad as ShareData, and each property is a type and value pair.
            // The single stack item sits four lists deep: loadBodies, loadSpaces, stacks,
            // stackItems.
            string json = "{\"_id\":\"n1\",\"itemtype\":\"telbenix.truckload\",\"projectId\":\"p1\",\"properties\":{" +
                "\"name\":{\"type\":\"string\",\"value\":\"Truck 1\"}," +
                "\"truckLoadLayout\":{\"type\":\"object\",\"value\":{\"name\":\"Layout\"," +
                "\"box\":{\"min\":{\"x\":0,\"y\":0,\"z\":0},\"max\":{\"x\":12000,\"y\":2400,\"z\":2.5}}," +
                "\"loadBodies\":[{\"name\":\"Trailer\",\"loadSpaces\":[{\"name\":\"Deck\",\"stacks\":[{\"name\":\"S1\",\"stackItems\":[" +
                "{\"name\":\"W1\",\"geomRef\":\"m1:1A\",\"weight\":350.5,\"coordSys\":{\"ptOrg\":{\"x\":100,\"y\":0,\"z\":0}}}]}]}]}]}}}}";

            var node = new ShareNode(RestSharp.SimpleJson.DeserializeObject(json));

            var load = Assert.IsType<TruckLoad>(node.Nodedata.ShareData);
            Assert.Equal("Truck 1", load.name);
            // With the box minimum at 0, Length 12000 and Height 2.5 match the x and z extents.
            Assert.Equal(12000, load.truckLoadLayout.box.Length);
            Assert.Equal(2.5, load.truckLoadLayout.box.Height);
            TruckLoadSpaceStackItem item = Assert.Single(load.truckLoadLayout.GetStackItems());
            // GetHandle must return 1A, the part of geomRef after the colon.
            Assert.Equal("1A", item.GetHandle());
            Assert.Equal(350.5, item.weight);
            Assert.Equal(new Point3d(100, 0, 0), item.coordSys.PtOrg);
        }

        [Fact]
        public void IfcImportReportsThatNoIfcEngineIsHere()
        {
            string ifc = Path.Combine(TestFolder.Make(), "model.ifc");
            File.WriteAllText(ifc, "ISO-10303-21;\nEND-ISO-10303-21;\n");
            // The file holds only the header and trailer lines. ModalCloser runs LoadModel and
            // exposes in AllText the text gathered during the run. The IFC engine message must be
            // among that text, and LoadModel must return false.
            var closer = new ModalCloser();
            bool loaded = closer.Run(() => new garviNix.telbeNixTranslator.Translator().LoadModel(ifc));
            Assert.Contains("IFC engine not available", closer.AllText);
            Assert.False(loaded);
        }

        /// <summary>
        /// DefaultValueLoader reads and writes these three public fields of different types, each
        /// carrying a galvatecDefault attribute.
        /// </summary>
        class DimensionsForm : System.Windows.Forms.Form
        {
            [gartaNix.Persistence.galvatecDefault(150.0, 6.0)] public double Width1;
            [gartaNix.Persistence.galvatecDefault("Plate")] public string Label1;
            [gartaNix.Persistence.galvatecDefault(true)] public bool Check1;
        }

        [Fact]
        public void DefaultValueLoaderSavesAndLoadsTheValuesOfAForm()
        {
            // The persisted values live at GetDefaultPath under the form class name. Deleting that
            // file first makes the first load fall back to the attribute defaults, 150.0 and
            // "Plate".
            File.Delete(Path.Combine(gartaNix.Persistence.ExtractInfo.GetDefaultPath, nameof(DimensionsForm)));
            using (var form = new DimensionsForm())
            {
                object o = form;
                // The loader takes the form by ref as object, so a local object variable is passed
                // instead of the form.
                gartaNix.Persistence.Forms.DefaultValueLoader.LoadDefaultOrPersistedValues(ref o, false);
                Assert.Equal(150.0, form.Width1);
                Assert.Equal("Plate", form.Label1);
                form.Width1 = 87.5;
                form.Label1 = "Stud";
                form.Check1 = false;
                // PersistToFile writes the changed values. A second, new form must then load 87.5,
                // "Stud" and false from that file instead of the defaults.
                gartaNix.Persistence.Forms.DefaultValueLoader.PersistToFile(form, false);
            }
            using (var form = new DimensionsForm())
            {
                object o = form;
                gartaNix.Persistence.Forms.DefaultValueLoader.LoadDefaultOrPersistedValues(ref o, false);
                Assert.Equal(87.5, form.Width1);
                Assert.Equal("Stud", form.Label1);
                Assert.False(form.Check1);
            }
        }

        [Fact]
        public void TslInfoTakesTheNewerVersionOfAnMcrFile()
        {
            string dir = TestFolder.Make();
            string newer = Path.Combine(dir, "Rafter.mcr");
            File.WriteAllText(newer, "#Version 8\r\n#BeginDescription\r\nCuts a rafter\r\n#End\r\n#MajorVersion 2\r\n#MinorVersion 5\r\n#BeginThumbnail\r\nABCD\r\n#End\r\n");
            // The second file has the same name in different case and sits in another folder.
            // Other.mcr is a third path that is never written.
            string older = Path.Combine(TestFolder.Make(), "RAFTER.mcr");
            File.WriteAllText(older, "#MajorVersion 1\r\n#MinorVersion 9\r\n");
            var info = new gartaNix.belviTor.TslInfo();
            info.setFileName("Rafter.mcr");

            // After the search, the info must hold version 2.5 and the description with its CRLF
            // reduced to \n. FullName must point at the first file rather than the 1.9 one.
            info.SearchUpdatedFiles(new System.Collections.Generic.List<FileInfo> { new FileInfo(newer), new FileInfo(older), new FileInfo(Path.Combine(dir, "Other.mcr")) });

            Assert.Equal(2, info.NewMajorVersion);
            Assert.Equal(5, info.NewMinorVersion);
            Assert.Equal("Cuts a rafter\n", info.description());
            Assert.Equal(newer, info.FullName);
        }

        sealed class ThumbnailPortal : gartaNix.Portal
        {
            public string Image;
            /// <summary>
            /// The string handed over is kept in Image, and the method returns false without
            /// building a bitmap.
            /// </summary>
            public override bool decodeThumbnailString(string strImage, ref System.Drawing.Bitmap bmp) { Image = strImage; return false; }
        }

        [Theory]
        [InlineData("#MajorVersion 2\n#BeginThumbnail\nABCD\n#End\n")]
        [InlineData("\uFEFF#MajorVersion 2\r\n#BeginThumbnail\r\nABCD\r\n#End\r\n")]
        [InlineData("#BeginDescription\r\nS\u00e4gt F\u00fc\u00dfe \u00fcber\r\n#End\r\n#MajorVersion 2\r\n#BeginThumbnail\r\nABCD\r\n#End\r\n")]
        public void TslInfoReadsTheThumbnailAfterItsTag(string text)
        {
            string file = Path.Combine(TestFolder.Make(), "Rafter.mcr");
            File.WriteAllText(file, text, new System.Text.UTF8Encoding(false));
            var info = new gartaNix.belviTor.TslInfo();
            info.setFileName("Rafter.mcr");
            info.SearchUpdatedFiles(new System.Collections.Generic.List<FileInfo> { new FileInfo(file) });
            gartaNix.Portal previous = gartaNix.Portal.Imp;
            var portal = new ThumbnailPortal();
            // Portal.Imp is static. The previous value is restored in finally, so later facts get
            // the usual portal even if getThumbnailCode throws.
            gartaNix.Portal.Imp = portal;
            try
            {
                info.getThumbnailCode();
            }
            finally
            {
                gartaNix.Portal.Imp = previous;
            }
            Assert.Equal("ABCD\n", portal.Image);
        }

        [Fact]
        public void HsbConvertParsesAndFormatsImperialLengths()
        {
            // One foot is 12 inches, so 12 + 6 + 1/2 gives 18.5, and "-1 3/8" gives −1.375.
            // ToUnitString with architectural notation and 2 as last argument must format 18.5
            // back to the same text. Non-numeric text must make ToUnitNumber throw
            // FormatException.
            Assert.Equal(18.5, garviNix.Unit.HsbConvert.ParseImperial("1' 6 1/2\""));
            Assert.Equal(-1.375, garviNix.Unit.HsbConvert.ParseImperial("-1 3/8"));
            Assert.Equal(18.5, garviNix.Unit.HsbConvert.ParseImperial("*10608"));
            Assert.Equal("1' 6 1/2\"", garviNix.Unit.HsbConvert.ToUnitString(18.5, UnitNotation.Architectural, 2));
            Assert.Throws<FormatException>(() => garviNix.Unit.HsbConvert.ToUnitNumber("abc", UnitNotation.Architectural));
        }

        [Fact]
        public void MapFileTranslatesThroughTheLocalisationFacade()
        {
            string lang = TestFolder.Make();
            Directory.CreateDirectory(Path.Combine(lang, "de"));
            // The map lives in a de subfolder and holds two line forms: pipes on both sides, and
            // bare words with a trailing "@@ tooltip" part.
            File.WriteAllText(Path.Combine(lang, "de", "app.map"), "|Save|;|Speichern|\nClose;Schliessen @@ tooltip\n");
            try
            {
                garviNix.Localisation.Translator.TranslatorEngine = new garviNix.Localisation.MapTranslator("de", lang);
                // Translate must replace the piped word inside a longer text and drop the trailing
                // part for Close. For Open, which is absent from the map, it must return the word
                // without its pipes. Untranslate must map Speichern back to Save.
                Assert.Equal("File: Speichern", garviNix.Localisation.Localisation.Translate("File: |Save|"));
                Assert.Equal("Schliessen", garviNix.Localisation.Localisation.Translate("|Close|"));
                Assert.Equal("Open", garviNix.Localisation.Localisation.Translate("|Open|"));
                Assert.Equal("Save", garviNix.Localisation.Localisation.Untranslate("|Speichern|"));
            }
            finally
            {
                // TranslatorEngine is static; resetting it to null in finally keeps the German
                // engine out of other facts.
                garviNix.Localisation.Translator.TranslatorEngine = null;
            }
        }
    }
}
