using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using calvaTra.Updating.Synchronization;
using garviNix.cysaRel;
using garviNix.Localisation;
using garveVio;
using Xunit;
using zenraVio.Applications;

namespace Galvatec.Tests
{
    public class ApplicationsTests
    {
        /// <summary>
        /// Writes each (path, text) pair under a "lang" folder inside a TestFolder.Make folder and
        /// returns that lang folder. Paths are relative to it and may start with a language
        /// subfolder.
        /// </summary>
        static string MakeLang(params (string file, string text)[] maps)
        {
            string lang = Path.Combine(TestFolder.Make(), "lang");
            foreach (var map in maps)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(lang, map.file)));
                File.WriteAllText(Path.Combine(lang, map.file), map.text);
            }
            return lang;
        }

        // 033: which .map files a language takes, in a lang folder with and without language folders.
        [Theory]
        [InlineData("de", "|Save|", "Speichern")]        // every map of lang/de
        [InlineData("de", "|Open|", "Öffnen")]
        [InlineData("fr", "|Save|", "Enregistrer")]      // no lang/fr folder: only lang/*.fr.map, lang/*_fr.map
        [InlineData("fr", "|Open|", "Ouvrir")]
        [InlineData("fr", "|Close|", "Close")]           // lang/other.map names no language
        [InlineData("en", "|Close|", "Close it")]        // English takes every root map as keys
        [InlineData("de-CH", "|Save|", "Sichern")]        // an exact culture name takes its own folder's .de maps
        [InlineData("galvatec", "|Save|", "|Save|")]      // translation off
        public void MapTranslatorTakesTheMapsOfItsLanguage(string culture, string text, string translated)
        {
            // Map lines are "key;translation". The more.map line carries the bars itself and still
            // turns |Open| into Öffnen. other.map names Close twice, and English keeps the later
            // line, "Close it".
            string lang = MakeLang(("de/app.map", "Save;Speichern\n"), ("de/more.map", "|Open|;|Öffnen|\n"),
                ("de-CH/app.de.map", "Save;Sichern\n"),
                ("app.fr.map", "Save;Enregistrer\n"), ("app_fr.map", "Open;Ouvrir\n"), ("other.map", "Close;Fermer\nClose;Close it\n"));
            var translator = new garviNix.Localisation.MapTranslator(culture, lang);
            Assert.Equal(translated, translator.Translate(text));
            if (culture != "galvatec")
                Assert.Equal(culture, translator.LanguageName);
        }

        [Fact]
        public void MapTranslatorReloadsOnCultureChangeAndUntranslates()
        {
            // notes.txt is no map and adds no language. "en" is listed although there is no en
            // folder.
            string lang = MakeLang(("de/app.map", "Save;Speichern\n"), ("fr/app.map", "Save;Enregistrer\n"), ("notes.txt", ""));
            var translator = new garviNix.Localisation.MapTranslator("de", lang);
            // Only the |…| marked part is replaced; the text around it stays.
            Assert.Equal("File: Speichern...", translator.Translate("File: |Save|..."));
            Assert.Equal("Save", translator.Untranslate("|Speichern|"));
            // Setting Culture loads the maps again, so the same key now gives the French text.
            translator.Culture = new CultureInfo("fr");
            Assert.Equal("Enregistrer", translator.Translate("|Save|"));
            Assert.Equal(new[] { "de", "en", "fr" }, translator.GetAvailableCultures().Select(c => c.Name).OrderBy(n => n).ToArray());

            // a translator without language folders finds the languages in the file names
            string flat = MakeLang(("doc.it.map", "Save;Salva\n"));
            Assert.Equal(new[] { "en", "it" }, new garviNix.Localisation.MapTranslator("it", flat).GetAvailableCultures().Select(c => c.Name).OrderBy(n => n).ToArray());
        }

        // 016: the program's translator over the lang folder beside the program, as 017/040/045 install it,
        // and the WinForms translator that walks a dialog's controls with it.
        [Fact]
        public void ProgramTranslatorTranslatesTheControlsOfADialog()
        {
            // no entry assembly in the test host: the translator takes the folder of its own assembly
            string lang = Path.Combine(Path.GetDirectoryName(typeof(lordaLio.Applications.Localisation.MapTranslator).Assembly.Location), "lang");
            // The lang folder beside the assembly may already exist. Finally deletes it whole only
            // if this test made it; otherwise only test.map is removed.
            bool made = !Directory.Exists(lang);
            Directory.CreateDirectory(Path.Combine(lang, "de"));
            File.WriteAllText(Path.Combine(lang, "de", "test.map"), "Name;Name DE\nSize;Groesse\nFile;Datei\nOpen;Oeffnen\nRed;Rot\nRoot;Wurzel\n");
            try
            {
                // Instance is shared and becomes zenraVio.Translator's engine, so finally sets
                // that back to null for the other tests.
                var engine = lordaLio.Applications.Localisation.MapTranslator.Instance;
                engine.Culture = new CultureInfo("de");
                zenraVio.Translator.TranslatorEngine = engine;
                Assert.Contains("de", LangTranslator.GetLanguages());

                var group = new GroupBox { Text = "|Name|" };
                var list = new ListView();
                list.Columns.Add("|Size|");
                var strip = new ToolStrip();
                var file = new ToolStripMenuItem("|File|");
                file.DropDownItems.Add("|Open|");
                strip.Items.Add(file);
                var combo = new ComboBox();
                combo.Items.Add("|Red|");
                var tree = new TreeView();
                tree.Nodes.Add("|Root|").Nodes.Add("|Red|");
                // The controls sit inside the group, so one Translate(group) call must reach list
                // columns, menu drop-down items, combo items and tree child nodes.
                group.Controls.AddRange(new Control[] { list, strip, combo, tree });

                engine.Translate(group);
                Assert.Equal("Name DE", group.Text);
                Assert.Equal("Groesse", list.Columns[0].Text);
                Assert.Equal("Datei", file.Text);
                Assert.Equal("Oeffnen", file.DropDownItems[0].Text);
                Assert.Equal("Rot", combo.Items[0]);
                Assert.Equal("Wurzel", tree.Nodes[0].Text);
                Assert.Equal("Rot", tree.Nodes[0].Nodes[0].Text);
                Assert.Equal("Size", engine.UnTranslate("|Groesse|"));
            }
            finally
            {
                zenraVio.Translator.TranslatorEngine = null;
                File.Delete(Path.Combine(lang, "de", "test.map"));
                if (made)
                    Directory.Delete(lang, true);
            }
        }

        class ToolArguments
        {
            /// <summary>
            /// ShortName lets /f:a.txt stand for /file:a.txt. Giving /f or /file a second time
            /// makes the parse fail.
            /// </summary>
            [lordaLio.Applications.Argument(lordaLio.Applications.ArgumentType.Required, ShortName = "f", LongName = "file")] public string file;
            [lordaLio.Applications.Argument(lordaLio.Applications.ArgumentType.AtMostOnce, DefaultValue = 3)] public int count;
            [lordaLio.Applications.Argument(lordaLio.Applications.ArgumentType.LastOccurenceWins)] public string mode;
            /// <summary>
            /// A bare /verbose sets true; /verbose:- sets false.
            /// </summary>
            [lordaLio.Applications.Argument(lordaLio.Applications.ArgumentType.AtMostOnce)] public bool verbose;
        }

        // 016 Parser (017 and 042 read their command lines with it): required, default, repeated arguments.
        [Theory]
        [InlineData("/f:a.txt", true, "a.txt", 3, null, false)]
        [InlineData("/file:a.txt /count:5 /verbose", true, "a.txt", 5, null, true)]
        [InlineData("/f:a.txt /mode:x /mode:y /verbose:-", true, "a.txt", 3, "y", false)]   // the last mode wins
        [InlineData("/count:5", false, null, 5, null, false)]                              // the file is required
        [InlineData("/f:a.txt /file:b.txt", false, "a.txt", 3, null, false)]               // given twice
        public void ParserFillsRequiredDefaultAndRepeatedArguments(string line, bool ok, string file, int count, string mode, bool verbose)
        {
            var args = new ToolArguments();
            // The line is split on single spaces, so no value here can hold a space.
            Assert.Equal(ok, lordaLio.Applications.Parser.ParseArgumentsWithUsage(line.Split(' '), args));
            // When the parse fails on the repeated file, the field still holds the first value,
            // a.txt.
            Assert.Equal((file, count, mode, verbose), (args.file, args.count, args.mode, args.verbose));
        }

        // 016: the catalogue prompt's add button asks its host to add an entry (WPF prompt; its view model runs here).
        [Fact]
        public void TslCataloguePromptAddCommandRaisesAdding()
        {
            var vm = new lordaLio.Applications.Windows.TslCataloguePromptWPF.TslCatalogViewModel();
            int adding = 0;
            vm.Adding += () => adding++;
            vm.AddCommand.Execute(null);
            Assert.Equal(1, adding);
        }

        // 036: product versions as the licence service sends them: hexadecimal ids, "dd-mm-yy" dates.
        [Theory]
        [InlineData("1A", "05-03-21", 26, "2021-03-05")]
        [InlineData("zz", "31-02-21", -1, "0001-01-01")]      // no such day
        [InlineData("10", "2020-07-14", 16, "2020-07-14")]    // other forms are parsed as dates
        public void ProductVersionReadsHexIdsAndShortDates(string id, string date, int expectedId, string expectedDate)
        {
            // The id is hexadecimal: "1A" is 1×16+10 = 26 and "10" is 16. "zz" is no hex number
            // and gives -1.
            var version = Newtonsoft.Json.JsonConvert.DeserializeObject<calvaTra.Applications.productVersion>(
                "{ _id: '" + id + "', name: 'ELE1921', creationDate: '" + date + "' }");
            Assert.Equal(expectedId, version.GetId());
            // A date that cannot exist, such as 31 February, gives DateTime.MinValue, 0001-01-01.
            Assert.Equal(DateTime.Parse(expectedDate, CultureInfo.InvariantCulture), version.GetCreationDate());
        }

        static SyncData NewSync(SyncMode mode, string source, string target) =>
            new SyncData { AppInfo = new AppInfo { ProductName = "galvatecMake26" }, SyncMode = mode, SourceDirPath = source, TargetDirPath = target };

        [Fact]
        public void SyncIsRefusedWithoutDataOrFolders()
        {
            string dir = TestFolder.Make(), missing = Path.Combine(dir, "missing");
            string msg = "";
            Assert.False(SyncManager.Instance.SyncProductFiles(null, ref msg));
            Assert.Contains("no the synchronization data", msg);
            // Both folders exist here, so the missing AppInfo is the only possible reason.
            Assert.False(SyncManager.Instance.SyncProductFiles(new SyncData { SourceDirPath = dir, TargetDirPath = dir }, ref msg));
            Assert.Contains("no the application information", msg);
            Assert.False(SyncManager.Instance.SyncProductFiles(NewSync(SyncMode.LocalToRemote, missing, dir), ref msg));
            Assert.Contains("source directory", msg);
            Assert.False(SyncManager.Instance.SyncProductFiles(NewSync(SyncMode.LocalToRemote, dir, missing), ref msg));
            Assert.Contains("target directory", msg);
        }

        // 036: the product folder is mirrored to the shared folder and back through ROBOCOPY (the stand-in
        // in out/, which Mono finds by that name in the working folder).
        [Fact]
        public void ProductFilesAreMirroredBetweenLocalAndSharedFolder()
        {
            string local = TestFolder.Make(), shared = TestFolder.Make();
            File.WriteAllText(Path.Combine(local, "a.dll"), "new");
            // After the first mirror, shared holds only a.dll. stale.dll is removed, and the
            // product settings file is not copied.
            File.WriteAllText(Path.Combine(local, ProductSettingsManager.Instance.ProductSettingsFileName), "{}");
            File.WriteAllText(Path.Combine(shared, "stale.dll"), "old");
            string cwd = Environment.CurrentDirectory;
            Environment.CurrentDirectory = WebStandIn.OutDir;
            try
            {
                string msg = "";
                Assert.True(SyncManager.Instance.SyncProductFiles(NewSync(SyncMode.LocalToRemote, local, shared), ref msg), msg);
                Assert.Equal(new[] { "a.dll" }, Directory.GetFiles(shared).Select(Path.GetFileName).ToArray());

                // back: the shared support tools stay out, files only the local folder has stay
                Directory.CreateDirectory(Path.Combine(shared, ProductManager.Instance.CalsaTraDirName));
                File.WriteAllText(Path.Combine(shared, ProductManager.Instance.CalsaTraDirName, "calsaTra.exe"), "x");
                File.WriteAllText(Path.Combine(shared, "b.dll"), "shared");
                File.WriteAllText(Path.Combine(local, "mine.txt"), "local");
                Assert.True(SyncManager.Instance.SyncProductFiles(NewSync(SyncMode.RemoteToLocal, shared, local), ref msg), msg);
                Assert.Equal("shared", File.ReadAllText(Path.Combine(local, "b.dll")));
                Assert.True(File.Exists(Path.Combine(local, "mine.txt")));
                Assert.False(Directory.Exists(Path.Combine(local, ProductManager.Instance.CalsaTraDirName)));
            }
            finally
            {
                Environment.CurrentDirectory = cwd;
            }
        }

        [Fact]
        public void SharedFolderIsRememberedInTheLocalMarkerFile()
        {
            string local = TestFolder.Make(), shared = TestFolder.Make();
            SyncData data = NewSync(SyncMode.RemoteToLocal, shared, local);
            Assert.Equal("", SyncManager.Instance.GetSourceDirPathToSyncFiles(data));
            File.WriteAllText(SyncManager.Instance.GetFilePath_Of_SourceDirPathToSyncFiles(data), shared);
            Assert.Equal(shared, SyncManager.Instance.GetSourceDirPathToSyncFiles(data));
            // With the named folder gone, the path reads as "" again, although the marker file
            // still names it.
            Directory.Delete(shared);
            Assert.Equal("", SyncManager.Instance.GetSourceDirPathToSyncFiles(data));
        }

        // 029: the IFC import scales metre models to millimetres (origins only) and remembers its folders.
        [Fact]
        public void IfcImportScalesMetreModelsAndRemembersTheLastFolder()
        {
            try
            {
                // With metres set, origins are scaled by 1000: (1, 2, 0.5) becomes (1000, 2000,
                // 500), while the axis stays (0, 1, 0).
                new lordaLio.Collections.UnitSystem(lordaLio.Collections.LengthUnit.Meter).SetUnitSytem();
                var cs = new Xbim.Common.Geometry.XbimMatrix3D(new Xbim.Common.Geometry.XbimVector3D(0, 1, 0), new Xbim.Common.Geometry.XbimVector3D(-1, 0, 0),
                    new Xbim.Common.Geometry.XbimVector3D(0, 0, 1), new Xbim.Common.Geometry.XbimVector3D(1, 2, 0.5)).ToCoordsys();
                Assert.Equal(new[] { 1000.0, 2000, 500 }, new[] { cs.PtOrg.X, cs.PtOrg.Y, cs.PtOrg.Z });
                Assert.Equal(new[] { 0.0, 1, 0 }, new[] { cs.VecX.X, cs.VecX.Y, cs.VecX.Z });
                Assert.Equal(250, 0.25.ToDouble());
                new lordaLio.Collections.UnitSystem(lordaLio.Collections.LengthUnit.Millimeter).SetUnitSytem();
                Assert.Equal(0.25, 0.25.ToDouble());
            }
            finally
            {
                // MtoMM is static, so it is reset to 1 even when an assertion fails. Otherwise
                // later tests would scale by 1000.
                HsbxBimExtensions.MtoMM = 1;
            }

            // A new extension on each run has no stored folder yet, so the first read falls back
            // to the Personal folder.
            string ext = ".ifc" + Guid.NewGuid().ToString("N");
            Assert.Equal(Environment.GetFolderPath(Environment.SpecialFolder.Personal), IFCtoMap.ReadLastAccessedFolderFromRegistry(ext));
            IFCtoMap.SaveLastAccessedFolderToRegistry(ext, "/models");
            Assert.Equal("/models", IFCtoMap.ReadLastAccessedFolderFromRegistry(ext));
        }
    }
}
