using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using Xunit;
using zenraVio.Applications;

namespace Galvatec.Tests
{
    /// <summary>044: which installed product versions get their InstallationSupportFiles refreshed, run through zenleTo.</summary>
    [Collection("Installed products")]
    public class UpdatesTests
    {
        /// <summary>A Setup.exe that carries the given file version.</summary>
        static void SetupExe(string path, string version)
        {
            // Compiles an empty program whose only content is the AssemblyFileVersion attribute,
            // so the file carries the given version. A quote in the version string would break the
            // source.
            CompilerResults cr = new Microsoft.CSharp.CSharpCodeProvider().CompileAssemblyFromSource(
                new CompilerParameters { OutputAssembly = path, GenerateExecutable = true },
                "[assembly: System.Reflection.AssemblyFileVersion(\"" + version + "\")] class P { static void Main() { } }");
            Assert.False(cr.Errors.HasErrors);
        }

        /// <summary>
        /// setupVersion null writes a Setup.exe with no version, and "" leaves out the
        /// InstallationSupportFiles folder.
        /// </summary>
        [Theory]
        [InlineData("prod", "21.0.5", "1.7.52", false, true)]    // Setup.exe older than 1.7.53
        [InlineData("prod", "21.0.5", "1.7.53", false, false)]   // new enough
        [InlineData("prod", "21.0.5", "2.0.0", false, false)]
        [InlineData("prod", "21.0.5", null, true, false)]        // norraNia is being updated on the server
        [InlineData("garvinix", "23.0.1", null, false, false)]  // garviNix 23 and later are left alone
        [InlineData("garvinix", "22.0.1", null, false, true)]
        [InlineData("prod", "21.0.5", "", false, true)]          // no support files folder yet
        public void WebUpdateRefreshesOnlyVersionsThatNeedIt(string prefix, string version, string setupVersion, bool waitFile, bool updated)
        {
            // An 8-hex-character suffix gives each case its own product name, so registry keys and
            // download folders of other cases never match it.
            string root = TestFolder.Make(), product = prefix + Guid.NewGuid().ToString("N").Substring(0, 8);
            string isf = Path.Combine(root, "install", "InstallationSupportFiles");
            // For "" only the install folder is made, so the support files folder is absent.
            Directory.CreateDirectory(setupVersion != "" ? isf : Path.GetDirectoryName(isf));
            string setup = Path.Combine(isf, "Setup.exe");
            if (setupVersion == null)
                File.WriteAllText(setup, "old");
            else if (setupVersion != "")
                SetupExe(setup, setupVersion);
            // Null when no Setup.exe was made. Only the updated cases run without one.
            byte[] before = File.Exists(setup) ? File.ReadAllBytes(setup) : null;
            string site = Path.Combine(root, "site");
            // The assertions below expect each zipped entry to read "new " followed by its entry
            // name.
            ZenleToTests.Zip(Path.Combine(site, "hsbDOWNLOAD", "norraNia", "vd1", "norraNia.zip"), "Setup.exe", "SystemSetup/a.dll", "Util/u.exe");
            ZenleToTests.Zip(Path.Combine(site, "hsbDOWNLOAD", product, "CustomizedSetupDlls", "CustomizedSetupDlls.zip"), "CustomizedSetupDlls/c.dll");
            // With wait.txt present, even an outdated Setup.exe is expected to stay as it was.
            if (waitFile)
                File.WriteAllText(Path.Combine(site, "hsbDOWNLOAD", "norraNia", "vd1", "wait.txt"), "wait");
            ConnectionSettingsFile.Write();
            string home = Path.Combine(root, "home");
            // The version is read from the separate home's user key, next to the install path.
            ProgramProcess.UserKey(home, @"Software\GALVATEC-Soft\" + product,
                "GALVATEC-INSTALL-PATH", Path.Combine(root, "install"), "GALVATEC-VERSION", version);
            string xml = Path.Combine(root, "Update.xml"), msg = "";
            // On failure msg carries the reason, which becomes the assertion message.
            Assert.True(hsbUpdatesManager.Updates.Update.SerializeUpdate(xml, new hsbUpdatesManager.Updates.WebUpdate(), ref msg), msg);

            // Exit code 0 is expected whether or not anything was refreshed. Disposing stops the
            // server after zenleTo ends.
            using (var web = new WebStandIn(site))
                Assert.Equal(0, ProgramProcess.Run("zenleTo.exe", "\"" + xml + "\"", web.Proxy, home: home));

            if (updated)
            {
                Assert.Equal("new Setup.exe", File.ReadAllText(setup));
                // Customized DLLs go under Files\<product>, not beside Setup.exe.
                Assert.Equal("new CustomizedSetupDlls/c.dll", File.ReadAllText(Path.Combine(isf, "Files", product, "CustomizedSetupDlls", "c.dll")));
            }
            else
                Assert.Equal(before, File.ReadAllBytes(setup));
        }

        [Fact]
        public void UpdateWithoutSourceIsRefused()
        {
            string msg = "";
            Assert.False(hsbUpdatesManager.Updates.UpdatesManager.Instance.ExecuteUpdates(null, ref msg));
            Assert.Contains("There is no an Update Source defined", msg);
        }
    }

    /// <summary>043: the product's updater plug-in chooses the packages to keep.</summary>
    public class UpdaterPlugInsTests
    {
        static ZipWebFile Package(string name) => new ZipWebFile(new zenraVio.WebFile(null, name), null);

        [Fact]
        public void RevitPlugInDropsPackagesOfRevitYearsThatAreNotInstalled()
        {
            // Revit 2023 installed, as its installer registers it
            string parent = @"Software\Autodesk\Revit\Autodesk Revit 2023", key = parent + @"\" + Guid.NewGuid().ToString("N");
            // The GUID subkey keeps the cleanup below to what this test created.
            using (RegistryKey k = Registry.LocalMachine.CreateSubKey(key))
            {
                k.SetValue("ProductName", "Autodesk Revit 2023");
                k.SetValue("InstallationLocation", "/opt/revit");
                k.SetValue("Language", "ENU");
                k.SetValue("SerialNumber", "000-00000000");
                k.SetValue("Version", "2023 (23.1.0)");
            }
            try
            {
                var manager = evmeDex.UpdaterPluginsManager.Instance;
                Assert.True(manager.LoadUpdaterPlugin("GALVATECONREVIT26"));
                Assert.Null(manager.CurrentProductionControllerUpdaterPlugin);
                var packages = new Dictionary<string, ZipWebFile>
                {
                    { "a", Package("galvatec_Revit2021.zip") }, { "b", Package("galvatec_Revit2023.zip") },
                    { "c", Package("galvatec_Common.zip") }, { "d", Package("galvatec_Revit2024.zip") },
                };

                // The filter removes entries from the dictionary itself, so the keys are checked
                // afterwards.
                Assert.True(manager.CurrentUpdaterPlugin.FilterZipWebFilesToUpdate(packages).Result);

                // Only Revit 2023 is registered, so the 2021 and 2024 packages go and the common
                // one stays.
                Assert.Equal(new[] { "b", "c" }, packages.Keys.OrderBy(k => k));

                // a product without a plug-in keeps every package
                Assert.True(manager.LoadUpdaterPlugin("otherProduct"));
                Assert.IsType<evmeDex.DefaultUpdaterPlugin>(manager.CurrentUpdaterPlugin);
            }
            finally
            {
                // false: a missing key does not throw.
                Registry.LocalMachine.DeleteSubKeyTree(key, false);
            }
        }
    }

    /// <summary>035 through 042's EvmeDexProcessor: plug-in DLLs of a folder run after an install.</summary>
    public class EvmeDexPlugInsTests
    {
        /// <summary>
        /// The DLL references the assembly defining IHsbPlugIn so its types can implement it.
        /// </summary>
        static string PlugIn(string dir, string source)
        {
            Directory.CreateDirectory(dir);
            string dll = Path.Combine(dir, "plugin.dll");
            CompilerResults cr = new Microsoft.CSharp.CSharpCodeProvider().CompileAssemblyFromSource(
                new CompilerParameters(new[] { typeof(evleDex.IHsbPlugIn).Assembly.Location }, dll), source);
            Assert.False(cr.Errors.HasErrors);
            return dll;
        }

        [Fact]
        public void RunsThePlugInsOfTheFolderAndReportsTheOnesThatFail()
        {
            string root = TestFolder.Make(), msg = "";
            // The DLL sits one folder below "good", so the run has to look into subfolders. Marker
            // writes "<path>.ran" from its constructor argument, which shows it got the DLL's path
            // and that Execute ran.
            string good = PlugIn(Path.Combine(root, "good", "sub"),
                "public class Marker : evleDex.IHsbPlugIn { string m; public Marker(string dll) { m = dll; } " +
                "public bool Execute() { System.IO.File.WriteAllText(m + \".ran\", \"ok\"); return true; } }");
            PlugIn(Path.Combine(root, "bad"), "public class Refuses : evleDex.IHsbPlugIn { public Refuses(string dll) { } public bool Execute() { return false; } }");
            // A DLL with no IHsbPlugIn type is not counted as a failure.
            PlugIn(Path.Combine(root, "none"), "public class NoPlugIn { }");

            Assert.True(talneNex.EvmeDexProcessor.Instance.ExecuteEvmeDex(Path.Combine(root, "good"), ref msg), msg);
            Assert.True(File.Exists(good + ".ran"));

            Assert.False(talneNex.EvmeDexProcessor.Instance.ExecuteEvmeDex(Path.Combine(root, "bad"), ref msg));
            Assert.Contains("could not execute successfully the implementation of the Refuses type", msg);

            Assert.True(talneNex.EvmeDexProcessor.Instance.ExecuteEvmeDex(Path.Combine(root, "none"), ref msg));
            Assert.False(talneNex.EvmeDexProcessor.Instance.ExecuteEvmeDex(Path.Combine(root, "missing"), ref msg));
            Assert.Contains("does not exist", msg);
        }
    }

    /// <summary>051: what SetupData reads for the installer.</summary>
    public class SetupDataTests
    {
        [Fact]
        public void CommandsAreReadOnceEachFromTheCommandsFile()
        {
            string dir = TestFolder.Make(), file = Path.Combine(dir, "galvatecCmds.xml"), twoLists = Path.Combine(dir, "two.xml");
            // The duplicate HSB_FRAME and the nameless command are both expected to be dropped.
            File.WriteAllText(file, "<root><commands><command name=\"HSB_FRAME\"/><command name=\"HSB_WALL\"/><command name=\"HSB_FRAME\"/><command/></commands></root>");
            // Two commands lists give an empty result, even though the first one has a command.
            File.WriteAllText(twoLists, "<root><commands><command name=\"A\"/></commands><commands/></root>");

            Assert.Equal(new List<string> { "HSB_FRAME", "HSB_WALL" }, norraNia.SetupData.Instance.GetCommandsFromXml(file));
            Assert.Empty(norraNia.SetupData.Instance.GetCommandsFromXml(twoLists));
            // A missing file gives an empty list rather than an exception.
            Assert.Empty(norraNia.SetupData.Instance.GetCommandsFromXml(Path.Combine(dir, "missing.xml")));
        }
    }
}
