using System;
using System.IO;
using Microsoft.Win32;
using Xunit;
using zenraVio.galvatecRegistry;

namespace Galvatec.Tests
{
    public class MibeZaTests
    {
        /// <summary>
        /// The program's Main runs in this process. The cast assumes Main returns int.
        /// </summary>
        static int Run(params string[] args) =>
            (int)typeof(mibeZa.StartUpManager).Assembly.EntryPoint.Invoke(null, new object[] { args });

        static string Write(string dir, string name, RegistryOperation op)
        {
            string path = Path.Combine(dir, name);
            // Serialisation must succeed first, so that a write failure is not mistaken for the
            // program refusing the input.
            Assert.True(RegistryOperation.SerializeRegistryOperation(op, path));
            return path;
        }

        [Fact]
        public void AppliesCreateSetAndDeleteUnderLocalMachine()
        {
            string dir = TestFolder.Make();
            // A fresh key name per run keeps a key left by an earlier run from deciding the
            // result.
            string parent = @"SOFTWARE\GalvatecTests\", name = Guid.NewGuid().ToString("N");
            var key = new RegistrySubKeyData(parent, name, RegistryPlatform.x64);

            Assert.Equal(0, Run(Write(dir, "create.xml", new RegistryOperation(RegistryOperationOption.CreateSubKeyInLocalMachine, key))));
            using (RegistryKey rk = Registry.LocalMachine.OpenSubKey(parent + name))
                Assert.NotNull(rk);

            var value = new RegistryValueData(parent + name, "DisplayName", "talneNex", RegistryPlatform.x64, RegistryValueKind.String);
            // The upper-case extension is still accepted, while .txt below is refused.
            Assert.Equal(0, Run(Write(dir, "set.XML", new RegistryOperation(RegistryOperationOption.SetValueToLocalMachine, value))));
            using (RegistryKey rk = Registry.LocalMachine.OpenSubKey(parent + name))
                Assert.Equal("talneNex", rk.GetValue("DisplayName"));

            Assert.Equal(0, Run(Write(dir, "delete.xml", new RegistryOperation(RegistryOperationOption.DeleteKeyFromLocalMachine, key))));
            using (RegistryKey rk = Registry.LocalMachine.OpenSubKey(parent + name))
                Assert.Null(rk);
        }

        [Fact]
        public void RefusesWrongInput()
        {
            string dir = TestFolder.Make();
            var key = new RegistrySubKeyData(@"SOFTWARE\GalvatecTests\", Guid.NewGuid().ToString("N"), RegistryPlatform.x64);
            // Running with no argument, or with a file that does not exist, both give -1.
            Assert.Equal(-1, Run());
            Assert.Equal(-1, Run(Path.Combine(dir, "missing.xml")));
            Assert.Equal(-1, Run(Write(dir, "create.txt", new RegistryOperation(RegistryOperationOption.CreateSubKeyInLocalMachine, key))));
            // the data must match the option: a subkey for SetValue is refused
            Assert.Equal(-1, Run(Write(dir, "set.xml", new RegistryOperation(RegistryOperationOption.SetValueToLocalMachine, key))));
            // None of the refused runs may have created the key.
            using (RegistryKey rk = Registry.LocalMachine.OpenSubKey(key.KeyPath))
                Assert.Null(rk);
        }
    }

    public class SyvoNiaTests
    {
        static int Run(params string[] args) =>
            (int)typeof(syvoNia.FixerManager).Assembly.EntryPoint.Invoke(null, new object[] { args });

        [Fact]
        public void RebuildsUpdaterFolderFromBasicDataZip()
        {
            // The product folder is rebuilt under the shared products path, so the product name is
            // unique per run and the folder is deleted in finally.
            string root = TestFolder.Make(), product = "talneNex_" + Guid.NewGuid().ToString("N");
            string old = Path.Combine(root, "old"), fpFrom = Path.Combine(root, "fpFrom"), fpTo = Path.Combine(root, "fpTo"), temp = Path.Combine(root, "temp");
            foreach (string d in new[] { old, fpFrom, fpTo, Path.Combine(root, "zip", product) })
                Directory.CreateDirectory(d);
            File.WriteAllText(Path.Combine(old, "broken.txt"), "x");
            File.WriteAllText(Path.Combine(root, "zip", product, "ProductInfo.txt"), "info");
            string zip = Path.Combine(root, "OldTalneNexBasicData.zip");
            // CreateFromDirectory leaves out the zip folder itself, so the entries start with the
            // product folder, as in <product>/ProductInfo.txt.
            System.IO.Compression.ZipFile.CreateFromDirectory(Path.Combine(root, "zip"), zip);
            File.WriteAllText(Path.Combine(fpFrom, "fingerprint.fp"), "fp");
            // Only the .fp file is expected in fpTo, so this file shows that other files are not
            // copied.
            File.WriteAllText(Path.Combine(fpFrom, "other.txt"), "no");
            string xml = Path.Combine(root, "UpdaterFixInfo.xml"), msg = "";
            Assert.True(zenraVio.Fixing.UpdaterFixInfo.SerializeUpdateFixInfoInXmlFile(
                new zenraVio.Fixing.UpdaterFixInfo(old, zip, fpFrom, fpTo, temp, true, 0), xml, ref msg), msg);

            string rebuilt = Path.Combine(zenraVio.Applications.ProductManager.Instance.LordaLioProductsPath, product);
            // The rebuilt folder lies outside the test folder and is removed even when an
            // assertion fails.
            try
            {
                Assert.Equal(0, Run(xml));
                Assert.False(Directory.Exists(old));
                Assert.Equal("info", File.ReadAllText(Path.Combine(rebuilt, "ProductInfo.txt")));
                Assert.True(File.Exists(Path.Combine(fpTo, "fingerprint.fp")));
                Assert.False(File.Exists(Path.Combine(fpTo, "other.txt")));
                Assert.False(Directory.Exists(temp));
            }
            finally { if (Directory.Exists(rebuilt)) Directory.Delete(rebuilt, true); }
        }

        [Fact]
        public void ReportsBadInputByErrorCode()
        {
            string root = TestFolder.Make(), msg = "";
            // Each bad input has its own code: no argument gives 1, a file that is not XML gives
            // 2, and a zip that does not exist gives 4.
            Assert.Equal(1, Run());
            string txt = Path.Combine(root, "fix.txt");
            File.WriteAllText(txt, "");
            Assert.Equal(2, Run(txt));
            string xml = Path.Combine(root, "fix.xml");
            Assert.True(zenraVio.Fixing.UpdaterFixInfo.SerializeUpdateFixInfoInXmlFile(
                new zenraVio.Fixing.UpdaterFixInfo(root, Path.Combine(root, "none.zip"), root, root, Path.Combine(root, "t"), false, 0), xml, ref msg));
            Assert.Equal(4, Run(xml));
            // When the zip is missing, the old folder (here the test folder itself) must not be
            // removed.
            Assert.True(Directory.Exists(root));
        }
    }

    [Collection("WinForms")]
    public class ReleaseNotesDisplayerTests
    {
        static ModalCloser Run(params string[] args)
        {
            var closer = new ModalCloser();
            // The program is loaded by assembly name and its Main runs in this process under the
            // closer.
            closer.Run(() => System.Reflection.Assembly.Load("galvatecReleaseNotesDisplayer").EntryPoint.Invoke(null, new object[] { args }));
            return closer;
        }

        [Fact]
        public void ShowsTheNotesFile()
        {
            string file = Path.Combine(TestFolder.Make(), "notes.txt");
            File.WriteAllText(file, "The updater now refreshes the support files.");
            string shown = Run("garvinix", "talneNex updated successfully", file, "True", "FixedDialog").AllText;
            Assert.Contains("The updater now refreshes the support files.", shown);
            Assert.Contains("talneNex updated successfully", shown);
        }

        [Fact]
        public void EndsQuietlyOnBadInput()
        {
            string dir = TestFolder.Make(), pdf = Path.Combine(dir, "notes.pdf");
            File.WriteAllText(pdf, "x");
            // A missing file argument, a file that does not exist and a .pdf each end without
            // showing any text.
            Assert.Empty(Run("garvinix", "subject").Texts);
            Assert.Empty(Run("garvinix", "subject", Path.Combine(dir, "missing.rtf")).Texts);
            Assert.Empty(Run("garvinix", "subject", pdf).Texts);
        }
    }

    [Collection("Installed products")]
    public class ZenleToTests
    {
        /// <summary>
        /// Each entry holds "new " plus its name, so downloaded files can be told apart from the
        /// "local" and "old" copies.
        /// </summary>
        internal static void Zip(string file, params string[] entries)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            using (var zip = System.IO.Compression.ZipFile.Open(file, System.IO.Compression.ZipArchiveMode.Create))
                foreach (string e in entries)
                    using (var w = new StreamWriter(zip.CreateEntry(e).Open()))
                        w.Write("new " + e);
        }

        static int RunUpdate(string root, hsbUpdatesManager.Updates.Update update, string proxy, string home)
        {
            string xml = Path.Combine(root, Guid.NewGuid().ToString("N") + ".xml"), msg = "";
            Assert.True(hsbUpdatesManager.Updates.Update.SerializeUpdate(xml, update, ref msg), msg);
            return ProgramProcess.Run("zenleTo.exe", "\"" + xml + "\"", proxy, home: home);
        }

        [Fact]
        public void RefreshesSupportFilesFromLocalFolderAndFromDownloadServer()
        {
            string root = TestFolder.Make(), product = "prod" + Guid.NewGuid().ToString("N").Substring(0, 8); // Mono's registry keeps key names in lower case
            string isf = Path.Combine(root, "install", "InstallationSupportFiles");
            Directory.CreateDirectory(Path.Combine(isf, "SystemSetup"));
            File.WriteAllText(Path.Combine(isf, "Setup.exe"), "old");
            // SetupInfo.xml is absent from the server copy. It must survive the refresh, while
            // old.dll must be removed.
            File.WriteAllText(Path.Combine(isf, "SystemSetup", "SetupInfo.xml"), "<kept/>");
            File.WriteAllText(Path.Combine(isf, "SystemSetup", "old.dll"), "old");
            string server = Path.Combine(root, "server"), serverIsf = Path.Combine(server, product, "InstallationSupportFiles");
            Directory.CreateDirectory(Path.Combine(serverIsf, "SystemSetup"));
            Directory.CreateDirectory(Path.Combine(serverIsf, "Util"));
            File.WriteAllText(Path.Combine(serverIsf, "Setup.exe"), "local");
            File.WriteAllText(Path.Combine(serverIsf, "SystemSetup", "a.dll"), "local");
            File.WriteAllText(Path.Combine(serverIsf, "Util", "u.exe"), "local");
            string site = Path.Combine(root, "site");
            Zip(Path.Combine(site, "hsbDOWNLOAD", "norraNia", "vd1", "norraNia.zip"), "Setup.exe", "SystemSetup/a.dll", "Util/u.exe");
            Zip(Path.Combine(site, "hsbDOWNLOAD", product, "CustomizedSetupDlls", "CustomizedSetupDlls.zip"), "CustomizedSetupDlls/c.dll");
            ConnectionSettingsFile.Write();

            // the installed product, in a HKEY_CURRENT_USER of this test only
            string home = Path.Combine(root, "home");
            ProgramProcess.UserKey(home, @"Software\GALVATEC-Soft\" + product,
                "GALVATEC-INSTALL-PATH", Path.Combine(root, "install"), "GALVATEC-VERSION", "21.0.5");
            using (var web = new WebStandIn(site))
            {
                // The local update copies from the server folder. Its results are checked before
                // the web update overwrites them.
                Assert.Equal(0, RunUpdate(root, new hsbUpdatesManager.Updates.LocalUpdate(server), web.Proxy, home));
                Assert.Equal("local", File.ReadAllText(Path.Combine(isf, "Setup.exe")));
                Assert.Equal("local", File.ReadAllText(Path.Combine(isf, "Util", "u.exe")));
                Assert.True(File.Exists(Path.Combine(isf, "SystemSetup", "a.dll")));
                Assert.False(File.Exists(Path.Combine(isf, "SystemSetup", "old.dll")));
                Assert.Equal("<kept/>", File.ReadAllText(Path.Combine(isf, "SystemSetup", "SetupInfo.xml")));

                Assert.Equal(0, RunUpdate(root, new hsbUpdatesManager.Updates.WebUpdate(), web.Proxy, home));
                Assert.Equal("new Setup.exe", File.ReadAllText(Path.Combine(isf, "Setup.exe")));
                // The customised setup DLLs land under Files/<product>, not beside Setup.exe.
                Assert.Equal("new CustomizedSetupDlls/c.dll", File.ReadAllText(Path.Combine(isf, "Files", product, "CustomizedSetupDlls", "c.dll")));
            }
        }

        [Fact]
        public void RefusesWhatIsNoUpdate()
        {
            string notUpdate = Path.Combine(TestFolder.Make(), "Update.xml");
            // a SOAP document of another type (Mono's SoapFormatter never ends on XML that is no SOAP envelope)
            using (var fs = File.Create(notUpdate))
                new System.Runtime.Serialization.Formatters.Soap.SoapFormatter().Serialize(fs, new System.Collections.ArrayList { "x" });
            // Without a proxy the run still cannot reach another host. A document that is not an
            // Update gives 3, and no argument gives 2.
            Assert.Equal(3, ProgramProcess.Run("zenleTo.exe", "\"" + notUpdate + "\""));
            Assert.Equal(2, ProgramProcess.Run("zenleTo.exe", ""));
        }
    }

    [Collection("WinForms")]
    public class ValriTixTests
    {
        /// <summary>A prerequisite on the site, named in the UpdateFilesToSolve.xml beside valriTix in app:
        /// a copy of the runner, which runs the install arguments as a command.</summary>
        internal static void ServePrerequisite(string site, string app, string installArguments)
        {
            Directory.CreateDirectory(Path.Combine(site, "prereq"));
            // The runner is served under the name ToolSetup.exe, so "installing" it runs the given
            // command.
            File.Copy(Path.Combine(WebStandIn.OutDir, "galvatecProcessRunner.exe"), Path.Combine(site, "prereq", "ToolSetup.exe"));
            File.WriteAllText(Path.Combine(app, "UpdateFilesToSolve.xml"),
                "<UpdateFiles><File><Name>ToolSetup.exe</Name><HTTPPath>http://downloads.example/prereq/ToolSetup.exe</HTTPPath>" +
                "<OperatingSystemPlatform>x86,x64</OperatingSystemPlatform><ArgumentsToInstall>" + installArguments +
                "</ArgumentsToInstall></File></UpdateFiles>");
        }

        [Fact]
        public void DownloadsMissingPrerequisiteFromTheServer()
        {
            string root = TestFolder.Make(), site = Path.Combine(root, "site"), marker = Path.Combine(root, "installed.txt");
            // Linking out/ into app gives valriTix app as its startup folder, which is where
            // UpdateFilesToSolve.xml is written.
            string app = ProgramProcess.LinkOut(Path.Combine(root, "app"));
            // run with "touch <marker>", the prerequisite would leave the marker behind
            ServePrerequisite(site, app, "/usr/bin/touch " + marker);
            // the user's TEMP and TMP, as Windows keeps them, which valriTix points elsewhere while it installs
            string home = Path.Combine(root, "home");
            ProgramProcess.UserKey(home, "Environment", "TEMP", Path.GetTempPath(), "TMP", Path.GetTempPath());
            using (var web = new WebStandIn(site))
            {
                Assert.Equal(0, ProgramProcess.Run(Path.Combine(app, "valriTix.exe"), "r", web.Proxy, home: home));
                web.WaitFor("GET http://downloads.example/prereq/ToolSetup.exe 200");
                Assert.Contains("GET http://downloads.example/prereq/ToolSetup.exe 200", web.Requests);
            }
            // The install folder is made on the drive of the system folder, which Mono does not have
            // (SpecialFolder.System is empty), so valriTix declines to install and the runner is not reached.
            Assert.False(File.Exists(marker));
        }

        [Fact]
        public void SaysSoWhenNothingIsToBeInstalled()
        {
            // run in this process, whose startup folder has no UpdateFilesToSolve.xml
            System.Net.IWebProxy proxy = System.Net.WebRequest.DefaultWebProxy;
            var closer = new ModalCloser();
            using (var web = new WebStandIn(TestFolder.Make()))
            {
                System.Net.WebRequest.DefaultWebProxy = new System.Net.WebProxy(web.Proxy);
                try
                {
                    Assert.Equal(0, closer.Run(() => System.Reflection.Assembly.Load("valriTix").EntryPoint.Invoke(null, new object[] { new string[0] })));
                }
                finally { System.Net.WebRequest.DefaultWebProxy = proxy; }
            }
            Assert.Contains("No updates available.", closer.AllText);
        }
    }

    [Collection("Installed products")]
    public class UninstallChainTests
    {
        static readonly zenraVio.Applications.ProductManager Products = zenraVio.Applications.ProductManager.Instance;
        const string UninstallKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\talneNex";
        // Mono keeps each registry key in a folder and caches keys per process, so what another
        // process deleted is looked for on disk
        static readonly string UninstallKeyFolder = "/etc/mono/registry/LocalMachine/" + UninstallKey.Replace('\\', '/').ToLowerInvariant();

        [Fact]
        public void CyviZaEndsWithOneWithoutTheUpdaterFolder()
        {
            // The test relies on the updater folder being absent. Without it cyviZa exits with 1.
            Assert.False(Directory.Exists(Products.UpdaterProductLocalPath));
            Assert.Equal(1, ProgramProcess.Run("cyviZa.exe", ""));
        }

        [Fact]
        public void CytaNoRemovesTheUpdaterItsKeysAndItsProgramsAndFeaturesEntry()
        {
            // the installed updater and its product folder, as cyviZa's copy starts cytaNo from <temp>\talneNex\Updater
            Directory.CreateDirectory(Path.Combine(Products.UpdaterProductLocalPath, "Updater"));
            File.WriteAllText(Path.Combine(Products.UpdaterProductLocalPath, "Updater", "talneNex.exe"), "x");
            Directory.CreateDirectory(Products.TalneNexProductLocalPath);
            string root = TestFolder.Make(), home = Path.Combine(root, "home");
            string app = ProgramProcess.LinkOut(Path.Combine(root, "talneNex", "Updater"));
            using (RegistryKey rk = Registry.LocalMachine.CreateSubKey(UninstallKey))
                rk.SetValue("DisplayName", "talneNex");
            // the updater's own key, in a HKEY_CURRENT_USER of this test only (no other product installed)
            string userKey = ProgramProcess.UserKey(home, @"Software\GALVATEC-Soft\talneNex", "GALVATEC-INSTALL-PATH", Products.UpdaterProductLocalPath);

            // the task that removes cytaNo's temp folder, as the schtasks stand-in records it
            string task = Path.Combine(Path.GetTempPath(), "schtasks", "Remove talneNex Temporal Directory"), cwd = Environment.CurrentDirectory;
            Func<bool> taskRecorded = () => File.Exists(task) && File.ReadAllText(task).Contains("rmdir /s /q \"" + Path.Combine(root, "talneNex") + "\"");
            // cytaNo finds the stand-in schtasks.exe of its folder as its working folder
            Environment.CurrentDirectory = app;
            using (System.Diagnostics.Process p = ProgramProcess.Start(Path.Combine(app, "cytaNo.exe"), "", home: home))
            {
                Environment.CurrentDirectory = cwd;
                // The last step is the scheduled task that removes cytaNo's temp folder, after mibeZa
                // deleted the Programs-and-Features key. Afterwards Mono's Application.Exit never finishes
                // closing the wait window of the other thread, so the process is ended here and its exit
                // code is not seen.
                for (int i = 0; i < 120 && !taskRecorded() && !p.HasExited; i++)
                    System.Threading.Thread.Sleep(500);
                if (!p.HasExited)
                    p.Kill();
            }
            // State is read before cleanup, and cleanup runs before the assertions, so a failed
            // run leaves nothing behind for the next test in the collection.
            bool keyLeft = Directory.Exists(UninstallKeyFolder), updaterLeft = Directory.Exists(Products.UpdaterProductLocalPath);
            if (keyLeft)
                Directory.Delete(UninstallKeyFolder, true);
            if (updaterLeft)
                Directory.Delete(Products.UpdaterProductLocalPath, true);
            Assert.False(keyLeft);
            Assert.False(updaterLeft);
            Assert.False(Directory.Exists(Products.TalneNexProductLocalPath));
            Assert.False(Directory.Exists(userKey));
            Assert.True(taskRecorded());
        }
    }
}
