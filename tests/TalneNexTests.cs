using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using hsbUpdatesManager.Updates;
using lordaLio.Applications;
using talneNex;
using talneNex.Automation;
using talneNex.Installation;
using Xunit;
using zenraVio;
using zenraVio.Applications;
using zenraVio.DataBase;
using zenraVio.Updating;

namespace Galvatec.Tests
{
    /// <summary>
    /// talneNex's main window (DlgMain) holds the WPF WndLocalServer, so under Mono neither the
    /// window nor Main can load; these tests go through the plain parts the window and the
    /// automatic update use: the arguments, the download and install of zip packages, the
    /// downloaded-files bookkeeping and the starts of zenleTo, valriTix and the release notes.
    /// </summary>
    [Collection("Services")]
    public class TalneNexTests
    {
        readonly ServiceStandIns s;

        public TalneNexTests(ServiceStandIns standIns) { s = standIns; }

        /// <summary>
        /// Writes a new zip at path with one entry holding text; ZipArchiveMode.Create makes a new
        /// file, so the path must not exist yet.
        /// </summary>
        static void Zip(string path, string entry, string text)
        {
            using (ZipArchive zip = System.IO.Compression.ZipFile.Open(path, ZipArchiveMode.Create))
                using (StreamWriter w = new StreamWriter(zip.CreateEntry(entry).Open()))
                    w.Write(text);
        }

        /// <summary>
        /// The automatic update's download and install: the product's zip packages are downloaded
        /// from the web site (stand-in) and installed level by level into the product folder, as
        /// AutomaticUpdatesManager.InstallDownloadedFiles does, with the local database beside the
        /// program naming each package's folder.
        /// </summary>
        [Fact]
        public void DownloadsAndInstallsAProductsZipPackagesByLevel()
        {
            // Rows map each zip file name to the folder name it installs under, e.g. the Content
            // package to "Content"; the lookup right after checks that the manager reads this
            // database.
            string dir = TestFolder.Make();
            string db = LocalDataBase.FilePath;
            LocalDataBase.Sql("INSERT INTO GALVATEC_ZIP (ZIP_ID, ZIP_FILE_NAME, ZIP_DIRECTORY_NAME, ZIP_INCLUDE_FILES_TO_INSTALL) VALUES " +
                "(1, 'galvatec_Content.zip', 'Content', 'False'), (2, 'galvatec_Content_Wall.zip', 'Content_Wall', 'False')");
            // Points the user database manager at the same local database file before any lookup
            // through it.
            GalvatecUserFPDBManager.Instance.GalvatecUserFPSQLiteDBFilePath = db;
            Assert.Equal("galvatec_Content.zip", GALVATECUserFPLocal.Instance.GetZipFileNameFromZipFileDirectoryName("Content"));

            // The installed version 27 without these modules yet: the backup of an existing module
            // folder (talneNex.Utilities.PrepareProductModuleFolderToBackup) holds the WPF MessageBox
            // of its file-in-use message, which Mono can't load.
            string install = Directory.CreateDirectory(Path.Combine(dir, "galvatecCad", "v27")).FullName;

            string web = Directory.CreateDirectory(Path.Combine(s.WebRoot, "hsbDOWNLOAD", "galvatecCadT", "v28")).FullName;
            // Entry paths start with "Content/", and the final checks find them under the product
            // folder, so entries are extracted relative to the install folder.
            Zip(Path.Combine(web, "galvatec_Content.zip"), "Content/readme.txt", "content 28");
            Zip(Path.Combine(web, "galvatec_Content_Wall.zip"), "Content/Wall/wall.xml", "<wall/>");
            WebFolder folder = new WebFolder("", "http://www.vendor.example/hsbDOWNLOAD/galvatecCadT/v28", "v28");
            DateTime built = new DateTime(2024, 5, 1, 10, 0, 0);
            var zipFiles = new Dictionary<string, ZipWebFile>();
            var moduleZips = new Hashtable();
            foreach (string name in new[] { "galvatec_Content.zip", "galvatec_Content_Wall.zip" })
            {
                // Ids run 1 and 2 from the dictionary count; the size is the real zip length, and
                // Substring(9, Length - 13) drops the 9-character prefix and ".zip", giving
                // "Content" and "Content_Wall" to match the database rows.
                var zf = new zenraVio.Applications.ZipFile(zipFiles.Count + 1, name, built, "", ZipType.Product, new FileInfo(Path.Combine(web, name)).Length,
                    new ZipFileType(3, "CONTENT"), false, name.Substring(9, name.Length - 13));
                zipFiles.Add(name, new ZipWebFile(new zenraVio.WebFile(folder, name), zf));
                moduleZips.Add(name, zf);
            }
            // A single module, "Wall", holds both zips, so the web product and the customer
            // product each see both packages through it.
            var modules = new Hashtable { { "Wall", new Module("Wall", moduleZips) } };
            // A random suffix keeps the product name unique, so state saved under it by earlier
            // runs can't affect this one.
            string productName = "galvatecCadT" + Guid.NewGuid().ToString("N").Substring(0, 6);
            var wp = new WebProduct(7, productName, "galvatec CAD", false, "", true, modules, folder);
            // The installed sub-version starts at 27.0.1; after the install it must report 28.0.3,
            // taken from the version file written below.
            var cpsv = new CPSubVersion(install, new ProductVersion(27, 0, 1), softVersionType.Release, productName);
            var cp = new CustomerProduct(7, productName, "galvatec CAD", false, "", true, new Hashtable(modules), cpsv);
            // The web site's download location: its version is read from its "Product Version.txt".
            File.WriteAllText(Path.Combine(web, ProductManager.Instance.ProductVersionFileName), "28.0.3");
            // The location's own version is left empty; the install reads the version from the
            // file written just above.
            var dl = new CDownloadLocation("galvatecCadT/v28", "v28", softVersionType.Release, downloadSource.hsbWebSite, new ProductVersion());

            var details = new List<string>();
            Dictionary<FileInfo, ZipWebFile> downloaded = null;
            // downloaded starts null and is filled through ref with local file to web file pairs;
            // detail messages are collected so a failure shows them.
            Assert.True(ProductUpdatesManager.Instance.DownloadZipWebFiles(zipFiles, Path.Combine(dir, "download"), p => { }, m => { }, details.Add, ref downloaded), string.Join("\n", details));
            Assert.Equal(2, downloaded.Count);

            // SendDetailMsg locks the list because parallel installs may report at once, while the
            // download above added to it without a lock.
            var data = new InstallationData
            {
                Product = wp, CustomerProduct = cp, CPSubVersion = cpsv, DownloadLocation = dl, DownloadedFiles = downloaded,
                NumOfFilesToInstall = downloaded.Count, FilesInstallationStopWatch = System.Diagnostics.Stopwatch.StartNew(),
                SendProcessProgress = p => { }, SendSecondaryMsg = m => { }, SendDetailMsg = m => { lock (details) details.Add(m); }
            };
            // The finally block removes the backup preparation folder even when an install assert
            // fails; Directory.Exists on a null path returns false, so a run that never set it is
            // fine.
            try
            {
                // A package that can't be unzipped fails its level.
                string broken = Path.Combine(TestFolder.Make(), "galvatec_Content.zip");
                File.WriteAllText(broken, "not a zip");
                // The broken file is paired with a real ZipWebFile, so the failure comes from
                // unzipping alone, and the whole level reports false.
                Assert.False(InstallationManager.Instance.InstallFilesInParallelByLevel(data, new Dictionary<FileInfo, ZipWebFile> { { new FileInfo(broken), downloaded.Values.First() } }));
                // Levels are tried in order from 1 to 10, each installed only after the one before
                // it has finished; GetDownloadedFilesByLevel returns an empty set for a level with
                // no packages, and such levels are skipped.
                for (int level = 1; level <= 10; level++)
                {
                    Dictionary<FileInfo, ZipWebFile> files = InstallationManager.Instance.GetDownloadedFilesByLevel(downloaded, level);
                    if (files.Count > 0)
                        Assert.True(InstallationManager.Instance.InstallFilesInParallelByLevel(data, files), string.Join("\n", details));
                }
            }
            finally
            {
                if (Directory.Exists(data.TempDirPathToPrepareDirsToBackup))
                    Directory.Delete(data.TempDirPathToPrepareDirsToBackup, true);
            }

            // Two means both packages counted as installed; the broken one earlier adds nothing.
            Assert.Equal(2, data.NumOfFilesInstalled);
            Assert.Equal("content 28", File.ReadAllText(Path.Combine(install, "Content", "readme.txt")));
            Assert.Equal("<wall/>", File.ReadAllText(Path.Combine(install, "Content", "Wall", "wall.xml")));
            Assert.Equal("28.0.3", cpsv.VersionInfo.FullVersion);
            // The install stores a date for each product zip, and it is read back as the zip's
            // build time plus 24 hours.
            Assert.Equal(built.AddHours(24), cpsv.GetDateForProductZipFile("galvatec_Content_Wall.zip"));
        }

        /// <summary>
        /// After a download the window closes the programs named by the downloaded zips
        /// (DlgMain: GetRequiredClosedProcessInfoFromZipFileNames over the downloaded files' names).
        /// </summary>
        [Fact]
        public void DownloadedZipsNameTheRunningProgramsToClose()
        {
            string dir = TestFolder.Make();
            // A real "sleep" process must be running, because a zip whose name ends in "sleep"
            // maps to a process named "sleep".
            using (System.Diagnostics.Process sleep = System.Diagnostics.Process.Start("sleep", "60"))
            {
                try
                {
                    // Keys are full paths, so the same zip name in two folders gives two entries,
                    // yet the name list must hold it once.
                    var downloaded = new Hashtable
                    {
                        { Path.Combine(dir, "a", "galvatec_sleep.zip"), new DownloadedFile(Path.Combine(dir, "a", "galvatec_sleep.zip"), "galvatec_sleep.zip", 1) },
                        { Path.Combine(dir, "b", "galvatec_sleep.zip"), new DownloadedFile(Path.Combine(dir, "b", "galvatec_sleep.zip"), "galvatec_sleep.zip", 2) },
                        { Path.Combine(dir, "galvatec_Content.zip"), new DownloadedFile(Path.Combine(dir, "galvatec_Content.zip"), "galvatec_Content.zip", 1) },
                    };
                    List<string> names = DownloadedFileManager.Instance.GetZipFileNamesFromDownloadedFiles(downloaded);
                    // Sorted before comparing, because the Hashtable's order is not fixed.
                    Assert.Equal(new[] { "galvatec_Content.zip", "galvatec_sleep.zip" }, names.OrderBy(n => n));
                    // Only the "sleep" zip maps to a program to close; the Content zip adds none.
                    Assert.Equal("sleep", ZipFileManager.GetRequiredClosedProcessInfoFromZipFileNames(names).Single().ProcessName);
                }
                finally { sleep.Kill(); }
            }
        }

        /// <summary>
        /// Compiles a small program into a folder that holds out/ (as links), so that
        /// talneNex.Utilities finds its companion programs beside it (Application.StartupPath) as in
        /// talneNex.exe, whose Main can't load here: the program calls the start named by its first
        /// argument.
        /// </summary>
        static string CompanionFolder(string dir)
        {
            // LinkOut makes a folder whose contents link to the build output, so the starter sits
            // beside talneNex.exe, Galvatec.dll and the companion programs.
            string app = ProgramProcess.LinkOut(Path.Combine(dir, "talneNex"));
            // The starter's first argument picks the call: "zenleTo" with an update folder,
            // "valriTix", or anything else for the release notes with an install path. It exits
            // with 0 on success and 1 on failure.
            var options = new System.CodeDom.Compiler.CompilerParameters { OutputAssembly = Path.Combine(app, "starter.exe"), GenerateExecutable = true };
            options.ReferencedAssemblies.AddRange(new[] { "System.dll", Path.Combine(app, "talneNex.exe"), Path.Combine(app, "Galvatec.dll") });
            var result = new Microsoft.CSharp.CSharpCodeProvider().CompileAssemblyFromSource(options, @"
class Starter
{
    static int Main(string[] a)
    {
        string msg = """";
        if (a[0] == ""zenleTo"")
        {
            bool ok = talneNex.Utilities.TriggerZenleTo(new hsbUpdatesManager.Updates.LocalUpdate(a[1]), ref msg);
            System.Console.WriteLine(msg);
            return ok ? 0 : 1;
        }
        if (a[0] == ""valriTix"")
            return talneNex.Utilities.RunValriTixApp() ? 0 : 1;
        talneNex.Utilities.LaunchReleaseNotesFile(new zenraVio.Applications.WebProduct(7, ""galvatecCad"", ""galvatec CAD"", false, """", true, new System.Collections.Hashtable(), null),
            new zenraVio.Applications.CPSubVersion(a[1], null, zenraVio.softVersionType.Release, ""galvatecCad""));
        return 0;
    }
}");
            // Compile errors are joined into the failure message, since a broken starter would
            // fail every test that uses it.
            Assert.False(result.Errors.HasErrors, string.Join("\n", result.Errors.Cast<System.CodeDom.Compiler.CompilerError>()));
            return app;
        }

        [Fact]
        public void TriggerZenleToRunsZenleToWithTheUpdate()
        {
            // A random product name gives each run its own registry key under the per-test home.
            string root = TestFolder.Make(), product = "prod" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // The installed support files hold "old" and the server folder's hold "local", so the
            // final read shows which copy zenleTo applied.
            string isf = Directory.CreateDirectory(Path.Combine(root, "install", "InstallationSupportFiles")).FullName;
            File.WriteAllText(Path.Combine(isf, "Setup.exe"), "old");
            string server = Path.Combine(root, "server");
            string serverIsf = Path.Combine(server, product, "InstallationSupportFiles");
            Directory.CreateDirectory(Path.Combine(serverIsf, "SystemSetup"));
            File.WriteAllText(Path.Combine(serverIsf, "Setup.exe"), "local");
            File.WriteAllText(Path.Combine(serverIsf, "SystemSetup", "a.dll"), "local");
            Directory.CreateDirectory(Path.Combine(serverIsf, "Util"));
            File.WriteAllText(Path.Combine(serverIsf, "Util", "u.exe"), "local");
            // ConnectionSettingsFile.Write() is called before each starter run, so the started
            // program has its connection settings ready.
            ConnectionSettingsFile.Write();
            string home = Path.Combine(root, "home");
            // The key written under the per-test home gives the product's install path and
            // installed version 21.0.5.
            ProgramProcess.UserKey(home, @"Software\GALVATEC-Soft\" + product,
                "GALVATEC-INSTALL-PATH", Path.Combine(root, "install"), "GALVATEC-VERSION", "21.0.5");
            string app = CompanionFolder(root);
            using (var web = new WebStandIn(Directory.CreateDirectory(Path.Combine(root, "site")).FullName))
                Assert.Equal(0, ProgramProcess.Run(Path.Combine(app, "starter.exe"), "zenleTo \"" + server + "\"", web.Proxy, home: home));
            // zenleTo took the update from the local server folder.
            Assert.Equal("local", File.ReadAllText(Path.Combine(isf, "Setup.exe")));
        }

        [Fact]
        public void RunValriTixAppRunsValriTixBesideIt()
        {
            string root = TestFolder.Make(), site = Path.Combine(root, "site");
            string app = CompanionFolder(root);
            // /bin/true is passed for the prerequisite, so running the fetched setup exits at once
            // with success.
            ValriTixTests.ServePrerequisite(site, app, "/bin/true");
            File.WriteAllText(Path.Combine(site, "index.html"), "<html></html>");
            ConnectionSettingsFile.Write();
            string home = Path.Combine(root, "home");
            // TEMP and TMP go into the per-test user environment key, so the started program gets
            // usable temp folders.
            ProgramProcess.UserKey(home, "Environment", "TEMP", Path.GetTempPath(), "TMP", Path.GetTempPath());
            using (var web = new WebStandIn(site))
            {
                Assert.Equal(0, ProgramProcess.Run(Path.Combine(app, "starter.exe"), "valriTix", web.Proxy, home: home));
                // valriTix ran in its solving mode ("r"): it fetched the prerequisite its list names.
                web.WaitFor("GET http://downloads.example/prereq/ToolSetup.exe 200");
                Assert.Contains("GET http://downloads.example/prereq/ToolSetup.exe 200", web.Requests);
            }
        }

        [Fact]
        public void LaunchReleaseNotesFileShowsTheProductsNotes()
        {
            string root = TestFolder.Make(), install = Path.Combine(root, "install");
            Directory.CreateDirectory(Path.Combine(install, "Lang"));
            string notes = Path.Combine(install, "Lang", "Hsb_ReleaseNotes.txt");
            File.WriteAllText(notes, "notes");
            string app = CompanionFolder(root);
            string displayer = Path.Combine(app, "galvatecReleaseNotesDisplayer.exe");
            // (the displayer keeps the starter's output open: the starter's end is waited for alone)
            using (System.Diagnostics.Process starter = ProgramProcess.Start(Path.Combine(app, "starter.exe"), "notes \"" + install + "\""))
                Assert.True(starter.WaitForExit(60000));

            // The displayer is started without waiting: found by its command line, then ended.
            string[] args = null;
            // Polls /proc up to 50 times, 200 ms apart (about 10 seconds), reading each process's
            // NUL-separated command line.
            for (int i = 0; i < 50 && args == null; i++, System.Threading.Thread.Sleep(200))
                foreach (string proc in Directory.GetDirectories("/proc"))
                {
                    string[] cmd;
                    // Entries without a readable cmdline, or processes that end during the scan,
                    // throw and are skipped.
                    try { cmd = File.ReadAllText(Path.Combine(proc, "cmdline")).Split('\0'); } catch (Exception) { continue; }
                    // Backslashes are turned into slashes because the launcher builds paths with
                    // backslashes, as the expected notes path shows.
                    int at = Array.FindIndex(cmd, c => c.Replace('\\', '/') == displayer);
                    if (at < 0) continue;
                    // The five arguments after the displayer's path are kept, then that process is
                    // killed so it doesn't outlive the test.
                    args = cmd.Skip(at + 1).Take(5).ToArray();
                    try { using (var p = System.Diagnostics.Process.GetProcessById(int.Parse(Path.GetFileName(proc)))) p.Kill(); } catch (Exception) { }
                    break;
                }
            Assert.NotNull(args);
            // The title is the product's display name followed by "updated successfully", and the
            // notes path is the install folder joined with backslashes.
            Assert.Equal(new[] { "garvinix", "galvatec CAD updated successfully", install + "\\Lang\\Hsb_ReleaseNotes.txt", "True", "FixedDialog" }, args);
        }

        [Fact]
        public void ParsesAutomaticUpdateArguments()
        {
            string dir = TestFolder.Make();
            var args = new AppArguments();
            // "/chkLic:-" switches a flag off and "/shwMsgs+" switches one on; "/modsList" repeats
            // Frame to show duplicates are dropped.
            Assert.True(Parser.ParseArgumentsWithUsage(new[] { "/runMod:2", "/chkLic:-", "/proName:galvatecCAD", "/softVerType:1",
                "/modsList:Frame,Wall,Frame", "/instPath:" + dir, "/licId:42", "/shwMsgs+" }, args));

            // Per the asserts, "/runMod:2" maps to ByExternalApp and "/softVerType:1" to Release;
            // no update mode is given, so UpdateMode keeps its default.
            Assert.Equal(RunMode.ByExternalApp, args.RunModeAssociated);
            Assert.False(args.checkLicense);
            Assert.Equal("galvatecCAD", args.productName);
            Assert.Equal(softVersionType.Release, args.SoftwareVersionTypeAssociated);
            Assert.Equal(new List<string> { "Frame", "Wall" }, args.GetModulesList());
            Assert.Empty(args.GetZipsList());                 // default "All": every zip file
            Assert.Equal(dir, args.installationPath);
            Assert.Equal(42, args.licenseId);
            Assert.True(args.showMessages);
            Assert.Equal(UpdateMode.UpdateOnlyNewInformation, args.UpdateModeAssociated);
        }

        [Fact]
        public void AutomaticUpdateSendsTheChosenModulesAndZipFiles()
        {
            var dl = new CDownloadLocation("galvatecCad/v28", "v28", softVersionType.Release, downloadSource.hsbWebSite);
            var au = new AutomaticUpdate(new WebProduct(7, "galvatecCad", "galvatec CAD", false, "", true, new Hashtable(), null), dl,
                false, new List<Module> { new Module("Frame", new Hashtable()), new Module("Wall", new Hashtable()) },
                false, new List<zenraVio.Applications.ZipFile> { new zenraVio.Applications.ZipFile(1, "galvatec_Content.zip", DateTime.Now, "") },
                "install", UpdateMode.UpdateOnlyNewInformation, false, false, false, false);

            var args = new AppArguments();
            // Only the module and zip switches are split out of ExecutionArguments and parsed
            // again, so the lists must survive being written as arguments and read back.
            Assert.True(Parser.ParseArgumentsWithUsage(au.ExecutionArguments.Split(' ').Where(a => a.StartsWith("/modsList:") || a.StartsWith("/zipsList:")).ToArray(), args));
            Assert.Equal(new List<string> { "Frame", "Wall" }, args.GetModulesList());
            Assert.Equal(new List<string> { "galvatec_Content.zip" }, args.GetZipsList());
        }

        [Fact]
        public void RefusesUnknownAndMalformedArguments()
        {
            // One unknown switch fails the whole parse, even after a valid one; a non-numeric
            // licId and a word without a leading slash fail too.
            Assert.False(Parser.ParseArgumentsWithUsage(new[] { "/runMod:2", "/bogus:1" }, new AppArguments()));
            Assert.False(Parser.ParseArgumentsWithUsage(new[] { "/licId:abc" }, new AppArguments()));
            Assert.False(Parser.ParseArgumentsWithUsage(new[] { "runMod" }, new AppArguments()));
        }

        /// <summary>
        /// The download's progress bar counts bytes; DlgMain narrows a total above 2 GB to the
        /// bar's Int32 range, and the steps past it stop at the maximum.
        /// </summary>
        [Fact]
        public void ProgressBarStopsAtAMaximumOfInt32MaxValue()
        {
            using (var bar = new gartaNix.galvatecProgressBar())
            {
                bar.MaxValue = int.MaxValue;
                // The step is 1,048,576; from 2,147,482,647 a step would pass 2,147,483,647, so
                // the value must stop exactly at the maximum.
                bar.Step = 1 << 20;
                bar.Value = int.MaxValue - 1000;
                bar.PerformStep();
                Assert.Equal(int.MaxValue, bar.Value);
            }
        }

        [Fact]
        public void TriggerZenleToWritesTheUpdateForIt()
        {
            string msg = "";
            // A fresh WebUpdate is passed; the Update.xml for it is written to the temp product
            // folder even though zenleTo.exe can't be found.
            bool started = talneNex.Utilities.TriggerZenleTo(new WebUpdate(), ref msg);

            string updateXml = Path.Combine(norraNia.SetupData.Instance.GetTempProductFolder(), "Update.xml");
            Assert.True(File.Exists(updateXml));
            string readMsg = "";
            // Reading the file back must give a WebUpdate, so the update's type is kept in the
            // XML.
            Assert.IsType<WebUpdate>(Update.DeserializeUpdate(updateXml, ref readMsg));
            // zenleTo.exe is looked for beside the running program, here the test host: not found.
            Assert.False(started);
            Assert.Contains("zenleTo.exe", msg);
        }
    }
}
