/*
 * Runs the library's core jobs inside the test process. These cover registry-backed product
 * settings, module ids and dependency walks, packing and unpacking archives, form translation,
 * error logging, settings serialization, registry lookups of installed programs, loading a
 * product's checker DLL, and two WinForms controls. Each test makes its own Guid-named registry
 * key or a fresh folder from TestFolder.Make, and removes its registry keys in a finally block, so
 * runs do not see each other's data. Modal windows are handed to ModalCloser, which closes them
 * and collects their text. Sharing the WinForms collection stops xUnit from running these tests in
 * parallel with others of that collection.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;
using zenraVio;
using zenraVio.Applications;
using zenraVio.Packing;

namespace Galvatec.Tests
{
    /// <summary>
    /// Jobs of the core (047) and of 011 that run here without the service stand-ins.
    /// </summary>
    [Collection("WinForms")]
    public class CoreJobsTests
    {
        /// <summary>
        /// Writes a product version, a module's zip date and a preference through GalvatecIO, reads
        /// each back, then checks how malformed stored versions are read.
        /// </summary>
        [Fact]
        public void RegistryKeepsProductVersionModulesAndZipDates()
        {
            // The Guid's "N" form is 32 hex digits without dashes, so the product key cannot clash
            // with another run or with a real product.
            string product = "CoreJobs" + Guid.NewGuid().ToString("N");
            try
            {
                Assert.True(GalvatecIO.SetProductVersion(product, new ProductVersion(26, 1, 418), true));
                ProductVersion pv = GalvatecIO.GetProductVersion(product);
                // The three parts read back as Version, ServicePack and Build, in the order they
                // were given to the ProductVersion constructor.
                Assert.Equal(new[] { 26, 1, 418 }, new[] { pv.Version, pv.ServicePack, pv.Build });

                // The date is stored as the text given. GetDateForZipModule returns that same
                // string, while the Module view below parses it into a DateTime.
                Assert.True(GalvatecIO.SetZipFileDateForProductModule(product, "Walls", "galvatec_Walls.zip", "2024-03-05 10:20:30Z", true));
                Assert.Equal("2024-03-05 10:20:30Z", GalvatecIO.GetDateForZipModule(product, "Walls", "galvatec_Walls.zip"));
                // (Mono's registry gives sub-key names in lower case)
                Module walls = GalvatecIO.GetModules(product).Values.Cast<Module>().Single();
                // Single throws unless the product has exactly one module, so this also proves
                // that no other module key was created.
                Assert.Equal("walls", walls.Name.ToLowerInvariant());
                // DateTime equality compares ticks only, so this holds only if the parsed value
                // carries the same clock time as the stored text.
                Assert.Equal(new DateTime(2024, 3, 5, 10, 20, 30), ((ZipFile)walls.ZipFiles["galvatec_Walls.zip"]).ModifiedDate);

                Assert.True(GalvatecIO.SetKeyValueForProductPreferences(product, "Language", "nl", true));
                Assert.Equal("nl", GalvatecIO.GetKeyValueFromProductPreferences(product, "Language"));
                Assert.True(GalvatecIO.DeleteKeyValueFromPreferences(product, "Language"));
                // After deletion the getter returns an empty string rather than null, so callers
                // see a missing preference and an empty one alike.
                Assert.Equal("", GalvatecIO.GetKeyValueFromProductPreferences(product, "Language"));

                // A version with fewer than three parts, or with a part that is no number, reads as 0.0.0.
                foreach (string stored in new[] { "26.1", "26.x.418" })
                {
                    // Writes raw text under the version value name, bypassing SetProductVersion,
                    // so the parser meets forms that the setter would never produce.
                    Assert.True(GalvatecIO.SetKeyValueForProduct(product, GalvatecIO.ProductVersionKeyName, stored, true));
                    pv = GalvatecIO.GetProductVersion(product);
                    // "26.1" fails on the number of parts and "26.x.418" on its middle part. Both
                    // give 0, 0, 0, never a partly filled version.
                    Assert.Equal(new[] { 0, 0, 0 }, new[] { pv.Version, pv.ServicePack, pv.Build });
                }
            }
            finally
            {
                // Runs even when an assert above fails, so the per-run key is always removed. Its
                // own assert reports a delete that did not succeed.
                Assert.True(GalvatecIO.DeleteProductRegKeys(product));
            }
            // The product's sub-key under LordaLioRegPath must be gone, not just emptied.
            Assert.Null(Registry.CurrentUser.OpenSubKey(GalvatecIO.LordaLioRegPath + "\\" + product));
            // With the key gone, the installation path lookup returns an empty string.
            Assert.Equal("", GalvatecIO.GetProductInstallationPath(product));
        }

        // Module 3 was deleted: the new module takes the id after the highest, not one already in use.
        [Fact]
        public void NewModuleIdFollowsTheHighestLoadedId()
        {
            // Activator with nonPublic true can use a constructor that is not public. This gives
            // an instance apart from ModuleManager.Instance, which the test fills itself.
            ModuleManager modules = (ModuleManager)Activator.CreateInstance(typeof(ModuleManager), true);
            // A fresh AllModules, so no module loaded elsewhere affects the computed id.
            modules.AllModules = new System.Collections.Hashtable();
            foreach (var id in new[] { 1, 2, 4 })
                modules.AllModules.Add("M" + id, new Module(id, "M" + id, false, "", new System.Collections.Hashtable()));
            // With ids 1, 2 and 4 loaded, the result is 4 + 1 = 5.
            Assert.Equal(5, modules.NewModuleId);
        }

        // Module 4 depends on 2 and 3, which both depend on 1: it is one child of 1, reached along two paths.
        [Fact]
        public void ChildModulesAtAllLevelsHoldAModuleReachedAlongTwoPaths()
        {
            ModuleManager modules = (ModuleManager)Activator.CreateInstance(typeof(ModuleManager), true);
            modules.AllModules = new System.Collections.Hashtable();
            // parents[i] lists the ids that module i + 1 depends on: M1 none, M2 and M3 depend on
            // 1, and M4 on 2 and 3.
            var parents = new[] { new int[0], new[] { 1 }, new[] { 1 }, new[] { 2, 3 } };
            for (int id = 1; id <= 4; id++)
                modules.AllModules.Add("M" + id, new Module(id, "M" + id, false, "", new System.Collections.ArrayList(parents[id - 1]), new System.Collections.Hashtable()));
            // The result is keyed by module name. Sorted, the keys show M4 once, though it is
            // reached both through M2 and through M3, and M1 is not its own child.
            Assert.Equal(new[] { "M2", "M3", "M4" }, modules.GetChildModulesAtAllLevels((Module)modules.AllModules["M1"]).Keys.Cast<string>().OrderBy(n => n));
        }

        // The archives of the given module only: Wall's, not Roof's.
        [Fact]
        public void ZipIdsByModulesQueryKeepsToTheGivenModules()
        {
            // Only Wall, id 10, is passed in. Roof, id 11, exists in the tables but not in this
            // hashtable.
            var modules = new System.Collections.Hashtable { { "Wall", new Module(10, "Wall", false, "", new System.Collections.Hashtable()) } };
            // Enlist=False keeps the connection out of any ambient transaction left on the thread.
            using (var con = new System.Data.SQLite.SQLiteConnection("Data Source=" + Path.Combine(TestFolder.Make(), "modules.db3") + ";Enlist=False"))
            {
                con.Open();
                // Minimal tables: each module is linked to one archive, Wall to 20 and Roof to 21.
                foreach (string sql in new[] { "CREATE TABLE HSB_MODULE (MOD_ID INTEGER, MOD_MODULE TEXT)", "INSERT INTO HSB_MODULE VALUES (10, 'Wall'), (11, 'Roof')",
                    "CREATE TABLE HSB_ZIP (ZIP_ID INTEGER)", "INSERT INTO HSB_ZIP VALUES (20), (21)",
                    "CREATE TABLE HSB_MODULE_ZIP (MOD_ID INTEGER, ZIP_ID INTEGER)", "INSERT INTO HSB_MODULE_ZIP VALUES (10, 20), (11, 21)" })
                    using (var cmd = new System.Data.SQLite.SQLiteCommand(sql, con))
                        cmd.ExecuteNonQuery();
                var zipIds = new System.Data.DataTable();
                // The SQL text comes from the shared ModuleManager.Instance but runs against this
                // local file, so only the query's module filter is tested.
                new System.Data.SQLite.SQLiteDataAdapter(ModuleManager.Instance.GetZipIdsByModulesSqlSentence(modules), con).Fill(zipIds);
                // SQLite returns INTEGER columns as Int64, hence 20L. A single row means Roof's
                // archive 21 was left out.
                Assert.Equal(new object[] { 20L }, zipIds.Rows.Cast<System.Data.DataRow>().Select(r => r[0]).ToArray());
            }
        }

        /// <summary>
        /// Packs a folder, refuses to overwrite the archive, unpacks it over a stale file, then
        /// checks the refusals for a wrong extension and a missing file.
        /// </summary>
        [Fact]
        public void ZipManagerZipsAFolderAndUnzipsItOverExistingFiles()
        {
            string root = TestFolder.Make();
            // CreateDirectory makes Content and Content\Maps in one call. src is Content, so the
            // archive holds the Maps sub-folder.
            string src = Directory.CreateDirectory(Path.Combine(root, "Content", "Maps")).Parent.FullName;
            File.WriteAllText(Path.Combine(src, "Maps", "map.xml"), "<map/>");
            string zip = Path.Combine(root, "galvatec_Content.zip");
            string msg = "";
            // msg is passed as the assert's message, so a failure shows the manager's own
            // explanation.
            Assert.True(ZipManager.Instance.ZipDirectory(src, zip, false, ref msg), msg);
            // An existing zip file is not overwritten.
            Assert.False(ZipManager.Instance.ZipDirectory(src, zip, false, ref msg));
            Assert.Contains("could not be Zipped", msg);

            // The target already holds Maps\map.xml with different text, so the assert below
            // proves the file was replaced.
            string dst = Directory.CreateDirectory(Path.Combine(root, "install", "Maps")).Parent.FullName;
            File.WriteAllText(Path.Combine(dst, "Maps", "map.xml"), "old");
            Assert.True(ZipManager.Instance.UnzipFile(zip, dst, ref msg), msg);
            Assert.Equal("<map/>", File.ReadAllText(Path.Combine(dst, "Maps", "map.xml")));

            // Only .zip files are unzipped, and a missing file is reported.
            string other = Path.ChangeExtension(zip, ".bin");
            // A byte-for-byte copy of a valid archive, so the refusal below comes from the
            // extension, not from the content.
            File.Copy(zip, other);
            Assert.False(ZipManager.Instance.UnzipFile(other, dst, ref msg));
            Assert.Contains("is not a valid Zip File", msg);
            Assert.False(ZipManager.Instance.UnzipFile(Path.Combine(root, "missing.zip"), dst, ref msg));
            Assert.Contains("does not exist", msg);
            // Both the '^' form and the '_' form give the leading name, before the first
            // separator.
            Assert.Equal("galvatec", ZipManager.Instance.GetFirstDirNameOfHsbFileName("galvatec^Content^Maps.zip"));
            Assert.Equal("galvatec", ZipManager.Instance.GetFirstDirNameOfHsbFileName("galvatec_Content.zip"));
        }

        /// <summary>
        /// Writes a product map file, registers a form, switches to that map's language, checks the
        /// translated texts, then switches back.
        /// </summary>
        [Fact]
        public void TranslaterReadsTheProductMapFileAndTranslatesRegisteredForms()
        {
            string dir = TestFolder.Make();
            // Each line is key;translation. The text after "@@" is dropped, as the button's result
            // shows. A key may be written with or without its surrounding bars.
            File.WriteAllLines(Path.Combine(dir, "CoreJobs_nl.map"), new[]
            {
                "|Save|;Opslaan",
                "Cancel;Annuleren @@ button text",
                "Save;Bewaren",            // a second entry for a key is ignored
                "Close;Sluiten;extra",     // a line with two ';' is skipped
            });
            // Translatable parts of a text sit between '|' signs. Text outside them, such as "Do "
            // and "!", is kept as it is.
            using (var form = new Form { Text = "|Save|" })
            {
                form.Controls.Add(new Button { Text = "Do |Cancel|!" });
                // "Close" has no entry, because its map line was skipped, so the label shows the
                // bare key without bars.
                form.Controls.Add(new Label { Text = "|Close|" });
                // The form is registered before SetLanguage, so the language change reaches this
                // form's controls.
                Galvatec_Translater.RegisterFormForTranslation(form);
                try
                {
                    Assert.True(Galvatec_Translater.SetLanguage(dir, "CoreJobs", "nl"));
                    Assert.Equal("nl", Galvatec_Translater.Language);
                    Assert.Equal("Opslaan", form.Text);
                    Assert.Equal(new[] { "Do Annuleren!", "Close" }, form.Controls.Cast<Control>().Select(c => c.Text));
                    // Text without bars and without an entry comes back as given.
                    Assert.Equal("no key", Galvatec_Translater.TM("no key"));
                    // A language without a map file is refused.
                    Assert.False(Galvatec_Translater.SetLanguage(dir, "CoreJobs", "de"));
                }
                finally
                {
                    // Runs in finally, so later tests do not run under this map. Its result is not
                    // checked.
                    Galvatec_Translater.SetLanguage(dir, "CoreJobs", "en");
                }
                // Under "en" the bars are stripped and the key itself becomes the text.
                Assert.Equal("Save", Galvatec_Translater.TM("|Save|"));
            }
        }

        [Fact]
        public void ExceptionHandlerWritesTheErrorLogAndShowsIt()
        {
            // The exception is thrown and caught so that it carries a stack trace.
            Exception error;
            try { throw new InvalidOperationException("CoreJobs failure"); }
            catch (InvalidOperationException e) { error = e; }

            var closer = new ModalCloser();
            // The message must appear in three places: in what Run returns from the call, in the
            // text of the window ModalCloser closed, and in the file at GetGarviNixLogFilePath.
            string text = closer.Run(() => ExceptionHandler.Log("While testing", error, true));
            Assert.Contains("CoreJobs failure", text);
            Assert.Contains("CoreJobs failure", closer.AllText);
            Assert.Contains("CoreJobs failure", File.ReadAllText(ExceptionHandler.GetGarviNixLogFilePath));
        }

        /// <summary>
        /// Two properties with initial values. The next test relies on SerializationBase telling
        /// whether an instance changed since it was built or read.
        /// </summary>
        public class SavedSettings : zenraVio.Serialization.SerializationBase
        {
            public string Product { get; set; } = "Wall";
            public int Days { get; set; } = 7;
        }

        /// <summary>
        /// Saves only when something changed, writes both XML and JSON, reads each back, and checks
        /// the errors for a wrong extension and for broken JSON.
        /// </summary>
        [Fact]
        public void SettingsAreSavedAsXmlOnlyWhenTheyChangedAndReadBackFromXmlOrJson()
        {
            string dir = TestFolder.Make();
            string xml = Path.Combine(dir, "settings.xml"), json = Path.Combine(dir, "settings.json");
            string msg = "";
            var settings = new SavedSettings();
            // unchanged since construction: nothing is written
            Assert.True(zenraVio.Serialization.SerializationBase.SerializeObjectInXml(settings, xml, true, ref msg), msg);
            Assert.False(File.Exists(xml));

            settings.Days = 30;
            Assert.True(zenraVio.Serialization.SerializationBase.SerializeObjectInXml(settings, xml, true, ref msg), msg);
            // Days is now 30, so both formats get a file. Each is then read back into a new
            // SavedSettings.
            Assert.True(zenraVio.Serialization.SerializationBase.SerializeObjectInJson(settings, json, false, ref msg), msg);
            var fromXml = (SavedSettings)zenraVio.Serialization.SerializationBase.DeserializeObjectFromXml(xml, typeof(SavedSettings), ref msg);
            var fromJson = (SavedSettings)zenraVio.Serialization.SerializationBase.DeserializeObject(json, typeof(SavedSettings), ref msg);
            Assert.Equal(30, fromXml.Days);
            Assert.Equal(30, fromJson.Days);
            // what was read counts as unchanged
            File.Delete(xml);
            // The object just read, saved with true, writes nothing even though its file was
            // deleted.
            Assert.True(zenraVio.Serialization.SerializationBase.SerializeObjectInXml(fromXml, xml, true, ref msg), msg);
            Assert.False(File.Exists(xml));

            // only .xml and .json paths are taken
            Assert.False(zenraVio.Serialization.SerializationBase.SerializeObjectInJson(settings, Path.Combine(dir, "settings.txt"), false, ref msg));
            // The path is refused by its extension before anything is written.
            Assert.Contains("not a valid JSON file path", msg);
            File.WriteAllText(json, "{ not json");
            // Broken JSON gives null and a message, not an exception.
            Assert.Null(zenraVio.Serialization.SerializationBase.DeserializeObject(json, typeof(SavedSettings), ref msg));
            Assert.Contains("does not contain valid JSON", msg);
        }

        /// <summary>
        /// A settings class whose only property is a dictionary.
        /// </summary>
        public class DaysByProductSettings : zenraVio.Serialization.SerializationBase
        {
            public System.Collections.Generic.Dictionary<string, int> DaysByProduct { get; set; } = new System.Collections.Generic.Dictionary<string, int>();
        }

        // XmlSerializer cannot write a dictionary: the save, only if changed, reports that instead of success.
        [Fact]
        public void SettingsThatXmlCannotHoldAreReportedAsNotSaved()
        {
            string xml = Path.Combine(TestFolder.Make(), "settings.xml"), msg = "";
            // Unlike a fresh SavedSettings saved with true, which returned true without writing,
            // this fresh object makes the save return false.
            Assert.False(zenraVio.Serialization.SerializationBase.SerializeObjectInXml(new DaysByProductSettings(), xml, true, ref msg));
            Assert.Contains("could not be saved", msg);
        }

        /// <summary>
        /// Writes two entries under a per-run key in LocalMachine and checks that only the complete
        /// one is reported as installed.
        /// </summary>
        [Fact]
        public void RevitInstallationsAreReadFromTheRegistryByMainVersion()
        {
            // The key is unique per run. The finally block removes it with DeleteSubKeyTree, whose
            // false argument means no error if it is already gone.
            string main = @"Software\Autodesk\Revit\CoreJobs " + Guid.NewGuid().ToString("N");
            try
            {
                // The sub-key name carries the version and a locale suffix. The values set here
                // are the ones the asserts compare.
                using (RegistryKey k = Registry.LocalMachine.CreateSubKey(main + @"\REVIT-2031:0409"))
                {
                    k.SetValue("ProductName", "Autodesk Revit 2031");
                    k.SetValue("InstallationLocation", @"C:\Program Files\Autodesk\Revit 2031\");
                    k.SetValue("Language", "ENU");
                    k.SetValue("SerialNumber", "000-00000000");
                    k.SetValue("Version", "2031 (Build 31.0)");
                }
                // an entry without a language is no installation
                using (RegistryKey k = Registry.LocalMachine.CreateSubKey(main + @"\REVIT-2032:0409"))
                {
                    k.SetValue("ProductName", "Autodesk Revit 2032");
                    k.SetValue("InstallationLocation", @"C:\Program Files\Autodesk\Revit 2032\");
                    k.SetValue("SerialNumber", "000-00000000");
                    k.SetValue("Version", "2032 (Build 32.0)");
                }
                // Both versions are asked for, and the result is keyed by version.
                var found = zenraVio.Revit.RevitProductManager.Instance.GetRevitProductsByVersion(new System.Collections.Generic.List<int> { 2031, 2032 });
                Assert.Equal("Autodesk Revit 2031", found[2031].ProductName);
                Assert.Equal("ENU", found[2031].Language);
                // 2032 has no Language value, so it gets no entry at all rather than an entry with
                // an empty language.
                Assert.False(found.ContainsKey(2032));
            }
            finally
            {
                Registry.LocalMachine.DeleteSubKeyTree(main, false);
            }
        }

        /// <summary>
        /// Builds a checker DLL in a temporary installation folder, lists it in a checks file, and
        /// loads it for the Wall product.
        /// </summary>
        [Fact]
        public void ProductSecurityCheckersAreLoadedFromTheProductFolder()
        {
            // A product's checker DLL, as the products ship it, in its installation folder.
            string install = TestFolder.Make();
            string bin = Directory.CreateDirectory(Path.Combine(install, "bin")).FullName;
            // The assembly's only class derives from PrileVik.ProductSecurityChecker, passes
            // "Wall" to the base constructor, and reports its readiness through msg.
            var cr = new Microsoft.CSharp.CSharpCodeProvider().CompileAssemblyFromSource(
                new System.CodeDom.Compiler.CompilerParameters(new[] { typeof(PrileVik.ProductSecurityChecker).Assembly.Location }, Path.Combine(bin, "WallChecker.dll")),
                "public class WallChecker : PrileVik.ProductSecurityChecker { public WallChecker() : base(\"Wall\") { }" +
                " public override bool Initialize(ref string msg) { msg = \"Wall checker ready\"; return true; } }");
            // The DLL must be produced without errors, or the lookups below have nothing to load.
            Assert.False(cr.Errors.HasErrors);
            // The checks file maps the product Wall to the DLL's path relative to the installation
            // folder.
            string checks = Path.Combine(TestFolder.Make(), "ProductSecurityChecks.xml");
            string msg = "";
            Assert.True(zenraVio.Serialization.SerializationBase.SerializeObjectInXml(new zenraVio.Security.ProductSecurityChecks(
                new System.Collections.Generic.List<zenraVio.Security.ProductSecurityCheck> { new zenraVio.Security.ProductSecurityCheck("Wall", "bin\\WallChecker.dll") }), checks, false, ref msg), msg);

            // The sub-version's folder is the installation folder that holds bin\WallChecker.dll.
            var cpsv = new CPSubVersion(install, null, softVersionType.Release, "Wall");
            var products = new System.Collections.Generic.Dictionary<CustomerProduct, System.Collections.Generic.List<CPSubVersion>>
            {
                { new CustomerProduct(1, "Wall", "Wall", false, "", true, new System.Collections.Hashtable()), new System.Collections.Generic.List<CPSubVersion> { cpsv } },
            };
            // Asked for "WALL" in capitals and still found, so product names match regardless of
            // case.
            var wrapper = zenraVio.Security.ProductSecurityCheckerManager.Instance.GetFirstProductSecurityCheckerWrapperByProduct("WALL", checks, products, ref msg);
            Assert.Equal("WallChecker", wrapper.ProductSecurityCheckerAssociated.GetType().Name);
            Assert.Same(cpsv, wrapper.CPSubVersionAssociated);
            // The checks file has no entry for Roof, so the result is null.
            Assert.Null(zenraVio.Security.ProductSecurityCheckerManager.Instance.GetFirstProductSecurityCheckerWrapperByProduct("Roof", checks, products, ref msg));

            // The checker starts, then the fingerprint data is read; without a fingerprint file
            // there is no licence and so no expiry.
            Assert.True(cpsv.LoadFingerPrintData(wrapper.ProductSecurityCheckerAssociated, ref msg));
            // msg holds exactly what the checker's Initialize wrote.
            Assert.Equal("Wall checker ready", msg);
            Assert.Null(cpsv.ExpirationInfoAssociated);
            // A product without its own checker is never initialized.
            Assert.False(cpsv.LoadFingerPrintData(new PrileVik.ProductSecurityChecker("Roof"), ref msg));
            // The message names the product in quotes.
            Assert.Equal("The Security is not Initialized For the 'Roof' Product!", msg);
        }

        /// <summary>
        /// Creates two installs of one version under LocalMachine, plus an entry without
        /// AcadLocation, and adds profiles under CurrentUser.
        /// </summary>
        [Fact]
        public void AutoCadInstallationsAndProfilesAreReadFromTheRegistry()
        {
            // "R99." plus eight hex digits gives a version name unique to this run.
            string ver = "R99." + Guid.NewGuid().ToString("N").Substring(0, 8);
            string acad = @"Software\Autodesk\AutoCAD\" + ver;
            try
            {
                // Two product keys for one version, differing only in the locale suffix, each with
                // its own AcadLocation.
                using (RegistryKey k = Registry.LocalMachine.CreateSubKey(acad + @"\ACAD-9001:407"))
                    k.SetValue("AcadLocation", @"C:\Program Files\Autodesk\AutoCAD DE");
                using (RegistryKey k = Registry.LocalMachine.CreateSubKey(acad + @"\ACAD-9001:409"))
                    k.SetValue("AcadLocation", @"C:\Program Files\Autodesk\AutoCAD EN");
                // The key is disposed at once: only its existence matters, since without
                // AcadLocation it must not count as an install.
                Registry.LocalMachine.CreateSubKey(acad + @"\ACAD-9002:409").Dispose();   // no AcadLocation: not installed
                // Profiles live under CurrentUser, beside the install keys of LocalMachine.
                Registry.CurrentUser.CreateSubKey(acad + @"\ACAD-9001:409\Profiles\<<Unnamed Profile>>").Dispose();
                Registry.CurrentUser.CreateSubKey(acad + @"\ACAD-9001:409\Profiles\Galvatec").Dispose();

                // Compared in lower case, since the registry may return names in a different case.
                Assert.Contains(ver.ToLowerInvariant(), GalvatecIO.GetAcadVersions(zenraVio.galvatecRegistry.RegistryPlatform.x64).Select(v => v.ToLowerInvariant()));
                System.Collections.Hashtable regPaths = null;
                // regPaths starts as null and is filled by the call, mapping each install path to
                // its registry key.
                var paths = GalvatecIO.GetAcadProductsInstallPaths(ver, ref regPaths, true);
                // the highest product key first
                Assert.Equal(new[] { @"C:\Program Files\Autodesk\AutoCAD EN", @"C:\Program Files\Autodesk\AutoCAD DE" }, paths.Cast<string>());
                // The EN path maps back to its ACAD-9001:409 key. The text is upper-cased because
                // the case returned may differ.
                Assert.EndsWith(@"\ACAD-9001:409", ((string)regPaths[@"C:\Program Files\Autodesk\AutoCAD EN"]).ToUpperInvariant());
                string regPath = "";
                // The single location returned is the first of the list above, the EN one.
                Assert.Equal(@"C:\Program Files\Autodesk\AutoCAD EN", GalvatecIO.GetAcadInstallLocation(ver, ref regPath, true));

                // the unnamed profile is not offered
                Assert.Equal(new[] { "galvatec" }, GalvatecIO.GetAcadProfileNames(acad + @"\ACAD-9001:409", true).Select(n => n.ToLowerInvariant()));
                // A key with no Profiles branch gives one empty name rather than an empty list.
                Assert.Equal(new[] { "" }, GalvatecIO.GetAcadProfileNames(acad + @"\ACAD-9002:409", true));
            }
            finally
            {
                Registry.LocalMachine.DeleteSubKeyTree(acad, false);
                Registry.CurrentUser.DeleteSubKeyTree(acad, false);
            }
        }

        /// <summary>
        /// A timer calls Stop after 300 ms, and a guard timer force-closes the box after 8 s. The
        /// box must close on its own well before the guard fires.
        /// </summary>
        [Fact]
        public void ProcessRunningBoxClosesItselfOnceStopped()
        {
            using (var box = new FrmProcessRunning("Preparing the update"))
            using (var stop = new Timer { Interval = 300 })
            using (var guard = new Timer { Interval = 8000 })
            {
                bool forced = false;
                // WinForms timer ticks run on the UI thread inside the modal loop of
                // ShowThisDialog, so Stop reaches the box while it is shown.
                stop.Tick += (s, e) => { stop.Stop(); box.Stop(); };
                // forced records that the guard had to close the box, which fails the test.
                guard.Tick += (s, e) => { guard.Stop(); forced = true; box.Close(); };
                stop.Start();
                guard.Start();
                var watch = System.Diagnostics.Stopwatch.StartNew();
                // Blocks until the dialog closes.
                box.ShowThisDialog();
                Assert.False(forced);
                // The lower bound shows the box did not close before Stop was called. The upper
                // bound shows it closed soon after.
                Assert.InRange(watch.ElapsedMilliseconds, 300, 3000);
                // Message still holds the constructor's text after closing.
                Assert.Equal("Preparing the update", box.Message);
            }
        }

        /// <summary>
        /// Steps the bar past its maximum, sets a value out of range, then lowers the maximum below
        /// the current value.
        /// </summary>
        [Fact]
        public void ProgressBarStepsUpToItsMaximum()
        {
            using (var bar = new gartaNix.galvatecProgressBar())
            {
                bar.MaxValue = 10;
                bar.Step = 4;
                bar.PerformStep();
                bar.PerformStep();
                // Two steps of 4 from 0 give 8.
                Assert.Equal(8, bar.Value);
                // a step past the end stops at the maximum; a value out of range is dropped
                bar.PerformStep();
                // 8 + 4 = 12 stops at 10.
                Assert.Equal(10, bar.Value);
                bar.Value = 11;
                // Setting 11 leaves the value at 10.
                Assert.Equal(10, bar.Value);
                bar.MaxValue = 5;
                // Lowering MaxValue to 5 brings Value down with it.
                Assert.Equal(5, bar.Value);
            }
        }
    }
}
