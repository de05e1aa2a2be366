using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SQLite;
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
    /// automatic update use: the arguments and the zenleTo start.
    /// </summary>
    [Collection("Services")]
    public class TalneNexTests
    {
        readonly ServiceStandIns s;

        public TalneNexTests(ServiceStandIns standIns) { s = standIns; }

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
            string dir = TestFolder.Make();
            string db = Path.Combine(Directory.CreateDirectory(Path.Combine(dir, "DataBase")).FullName, "GALVATECUserFP.db3");
            SQLiteConnection.CreateFile(db);
            using (SQLiteConnection c = new SQLiteConnection("Data Source=" + db + ";Version=3;"))
            {
                c.Open();
                foreach (string sql in new[] { "CREATE TABLE GALVATEC_ZIP (ZIP_ID INTEGER, ZIP_FILE_NAME TEXT, ZIP_DIRECTORY_NAME TEXT, ZIP_INCLUDE_FILES_TO_INSTALL TEXT)",
                    "INSERT INTO GALVATEC_ZIP VALUES (1, 'galvatec_Content.zip', 'Content', 'False'), (2, 'galvatec_Content_Wall.zip', 'Content_Wall', 'False')" })
                    using (SQLiteCommand cmd = new SQLiteCommand(sql, c))
                        cmd.ExecuteNonQuery();
            }
            GalvatecUserFPDBManager.Instance.GalvatecUserFPSQLiteDBFilePath = db;
            Assert.Equal("galvatec_Content.zip", GALVATECUserFPLocal.Instance.GetZipFileNameFromZipFileDirectoryName("Content"));

            // The installed version 27 without these modules yet: the backup of an existing module
            // folder (talneNex.Utilities.PrepareProductModuleFolderToBackup) holds the WPF MessageBox
            // of its file-in-use message, which Mono can't load.
            string install = Directory.CreateDirectory(Path.Combine(dir, "galvatecCad", "v27")).FullName;

            string web = Directory.CreateDirectory(Path.Combine(s.WebRoot, "hsbDOWNLOAD", "galvatecCadT", "v28")).FullName;
            Zip(Path.Combine(web, "galvatec_Content.zip"), "Content/readme.txt", "content 28");
            Zip(Path.Combine(web, "galvatec_Content_Wall.zip"), "Content/Wall/wall.xml", "<wall/>");
            WebFolder folder = new WebFolder("", "http://www.vendor.example/hsbDOWNLOAD/galvatecCadT/v28", "v28");
            DateTime built = new DateTime(2024, 5, 1, 10, 0, 0);
            var zipFiles = new Dictionary<string, ZipWebFile>();
            var moduleZips = new Hashtable();
            foreach (string name in new[] { "galvatec_Content.zip", "galvatec_Content_Wall.zip" })
            {
                var zf = new zenraVio.Applications.ZipFile(zipFiles.Count + 1, name, built, "", ZipType.Product, new FileInfo(Path.Combine(web, name)).Length,
                    new ZipFileType(3, "CONTENT"), false, name.Substring(9, name.Length - 13));
                zipFiles.Add(name, new ZipWebFile(new zenraVio.WebFile(folder, name), zf));
                moduleZips.Add(name, zf);
            }
            var modules = new Hashtable { { "Wall", new Module("Wall", moduleZips) } };
            string productName = "galvatecCadT" + Guid.NewGuid().ToString("N").Substring(0, 6);
            var wp = new WebProduct(7, productName, "galvatec CAD", false, "", true, modules, folder);
            var cpsv = new CPSubVersion(install, new ProductVersion(27, 0, 1), softVersionType.Release, productName);
            var cp = new CustomerProduct(7, productName, "galvatec CAD", false, "", true, new Hashtable(modules), cpsv);
            // The web site's download location: its version is read from its "Product Version.txt".
            File.WriteAllText(Path.Combine(web, ProductManager.Instance.ProductVersionFileName), "28.0.3");
            var dl = new CDownloadLocation("galvatecCadT/v28", "v28", softVersionType.Release, downloadSource.hsbWebSite, new ProductVersion());

            var details = new List<string>();
            Dictionary<FileInfo, ZipWebFile> downloaded = null;
            Assert.True(ProductUpdatesManager.Instance.DownloadZipWebFiles(zipFiles, Path.Combine(dir, "download"), p => { }, m => { }, details.Add, ref downloaded), string.Join("\n", details));
            Assert.Equal(2, downloaded.Count);

            var data = new InstallationData
            {
                Product = wp, CustomerProduct = cp, CPSubVersion = cpsv, DownloadLocation = dl, DownloadedFiles = downloaded,
                NumOfFilesToInstall = downloaded.Count, FilesInstallationStopWatch = System.Diagnostics.Stopwatch.StartNew(),
                SendProcessProgress = p => { }, SendSecondaryMsg = m => { }, SendDetailMsg = m => { lock (details) details.Add(m); }
            };
            try
            {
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

            Assert.Equal(2, data.NumOfFilesInstalled);
            Assert.Equal("content 28", File.ReadAllText(Path.Combine(install, "Content", "readme.txt")));
            Assert.Equal("<wall/>", File.ReadAllText(Path.Combine(install, "Content", "Wall", "wall.xml")));
            Assert.Equal("28.0.3", cpsv.VersionInfo.FullVersion);
            Assert.Equal(built.AddHours(24), cpsv.GetDateForProductZipFile("galvatec_Content_Wall.zip"));
        }

        [Fact]
        public void ParsesAutomaticUpdateArguments()
        {
            string dir = TestFolder.Make();
            var args = new AppArguments();
            Assert.True(Parser.ParseArgumentsWithUsage(new[] { "/runMod:2", "/chkLic:-", "/proName:galvatecCAD", "/softVerType:1",
                "/modsList:Frame,Wall,Frame", "/instPath:" + dir, "/licId:42", "/shwMsgs+" }, args));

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
        public void RefusesUnknownAndMalformedArguments()
        {
            Assert.False(Parser.ParseArgumentsWithUsage(new[] { "/runMod:2", "/bogus:1" }, new AppArguments()));
            Assert.False(Parser.ParseArgumentsWithUsage(new[] { "/licId:abc" }, new AppArguments()));
            Assert.False(Parser.ParseArgumentsWithUsage(new[] { "runMod" }, new AppArguments()));
        }

        [Fact]
        public void TriggerZenleToWritesTheUpdateForIt()
        {
            string msg = "";
            bool started = talneNex.Utilities.TriggerZenleTo(new WebUpdate(), ref msg);

            string updateXml = Path.Combine(norraNia.SetupData.Instance.GetTempProductFolder(), "Update.xml");
            Assert.True(File.Exists(updateXml));
            string readMsg = "";
            Assert.IsType<WebUpdate>(Update.DeserializeUpdate(updateXml, ref readMsg));
            // zenleTo.exe is looked for beside the running program, here the test host: not found.
            Assert.False(started);
            Assert.Contains("zenleTo.exe", msg);
        }
    }
}
