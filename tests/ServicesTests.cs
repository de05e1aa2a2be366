using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Xunit;
using zenraVio;
using zenraVio.Applications;
using zenraVio.FPS;
using zenraVio.Files;
using zenraVio.Licensing;
using zenraVio.Reports;
using zenraVio.Updating;

namespace Galvatec.Tests
{
    /// <summary>
    /// The core's web services against the stand-ins of stubs/ (see ServiceStandIns).
    /// </summary>
    [Collection("Services")]
    public class ServicesTests
    {
        /// <summary>
        /// The fixture is shared by the whole collection, so every test writes into the same
        /// database. Table names must differ between tests, since CREATE TABLE fails on a second
        /// run.
        /// </summary>
        readonly ServiceStandIns s;

        public ServicesTests(ServiceStandIns standIns) { s = standIns; }

        // 048: a new product on the install-version view model announces its lists and preselects its own major version.
        [Fact]
        public void SelectInstallVersionPreselectsTheNewProductsVersion()
        {
            // Name and key are the same, and every location has version 27.0.1.
            zenraVio.CDownloadLocation Location(string name) =>
                new zenraVio.CDownloadLocation(name, name, zenraVio.softVersionType.Release, zenraVio.downloadSource.hsbWebSite) { FullVersion = new ProductVersion(27, 0, 1) };
            var dlA = Location("a");
            var dlB = Location("b");
            // The first product is set in the initializer, before the handler is attached. Only
            // the switch to the second product is recorded in changed.
            var vm = new selneLix.Applications.SelectInstallVersionViewModel { WebProductAssociated = new WebProduct { DownloadLocations = new System.Collections.Hashtable { { "a", dlA } } } };
            Assert.Same(dlA, vm.ReleaseAndServiceReleaseDownloadLocations.Single());
            Assert.Same(dlA, vm.SelectedDownloadLocation);
            var changed = new System.Collections.Generic.List<string>();
            vm.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            vm.WebProductAssociated = new WebProduct { DownloadLocations = new System.Collections.Hashtable { { "b", dlB } } };
            Assert.Contains(nameof(vm.ReleaseAndServiceReleaseDownloadLocations), changed);
            Assert.Same(dlB, vm.ReleaseAndServiceReleaseDownloadLocations.Single());
            Assert.Same(dlB, vm.SelectedDownloadLocation);
        }

        [Fact]
        public void ListsWebProductsAndInstallsTheZipFilesOfACustomerProduct()
        {
            // Product 8 is restricted and not released, yet GetWebProducts(false, ...) is expected
            // to list it too.
            s.Sql("CREATE TABLE PRODUCT (ID INTEGER, PRODUCT TEXT, PRODUCT_DISPLAYNAME TEXT, RESTRICTED BOOLEAN, DESCRIPTION TEXT, RELEASED BOOLEAN)",
                  "INSERT INTO PRODUCT VALUES (7, 'galvatecCad', 'galvatec CAD', 0, 'CAD tools', 1), (8, 'galvatecView', 'galvatec View', 1, 'Viewer', 0)",
                  "CREATE TABLE GALVATEC_FILE_TYPE (FTY_ID INTEGER, FTY_TYPE TEXT, FTY_ALLOW_OVERWRITE BOOLEAN, FTY_FILES_FOLDER_NAME TEXT, FTY_DESCRIPTION TEXT)",
                  "INSERT INTO GALVATEC_FILE_TYPE VALUES (2, 'Custom', 1, 'Customs', 'Custom files')",
                  "CREATE TABLE GALVATEC_ZIP_FILE_TYPE (ZFT_ID INTEGER, ZFT_TYPE TEXT)",
                  "INSERT INTO GALVATEC_ZIP_FILE_TYPE VALUES (1, 'Customer')",
                  "CREATE TABLE CUSTOMER_FILE (FIL_ID INTEGER, FTY_ID INTEGER, PRO_ID INTEGER, FIL_NAME TEXT, FIL_HTTPPATH TEXT, FIL_ALLOW_OVERWRITE BOOLEAN, FIL_DESCRIPTION TEXT, DOW_LOC_NAME TEXT, PRODUCT TEXT, CUSTOMER TEXT)",
                  "INSERT INTO CUSTOMER_FILE VALUES (31, 2, 7, 'custom_Maps.zip', 'http://www.vendor.example/hsbDOWNLOAD/galvatecCad/Files/Customs/custom_Maps.zip', 1, 'Maps', '', 'galvatecCad', 'ACME'),"
                  + " (32, 2, 7, 'custom_Other.zip', 'http://www.vendor.example/hsbDOWNLOAD/galvatecCad/Files/Customs/custom_Other.zip', 1, 'Other customer', '', 'galvatecCad', 'Other Ltd')");
            string webFolder = Directory.CreateDirectory(Path.Combine(s.WebRoot, "hsbDOWNLOAD", "galvatecCad", "Files", "Customs")).FullName;
            using (ZipArchive zip = System.IO.Compression.ZipFile.Open(Path.Combine(webFolder, "custom_Maps.zip"), ZipArchiveMode.Create))
                using (StreamWriter w = new StreamWriter(zip.CreateEntry("Maps/map.xml").Open()))
                    w.Write("<map/>");

            Hashtable webProducts = ProductManager.Instance.GetWebProducts(false, ModulesToGet.None);
            Assert.Equal(new[] { "galvatecCad", "galvatecView" }, webProducts.Keys.Cast<string>().OrderBy(n => n));

            // Only the ACME row of galvatecCad is expected back. File 32 belongs to another
            // customer, so its zip is never created.
            Dictionary<int, CustomerFile> customerFiles = FilesManager.Instance.GetCustomerFilesByProduct("ACME", "galvatecCad", "");
            Assert.Equal("custom_Maps.zip", customerFiles.Values.Single().FileRefAssociated.Name);

            string installPath = Directory.CreateDirectory(Path.Combine(TestFolder.Make(), "galvatecCad")).FullName;
            Dictionary<string, ZipWebFile> zipWebFiles = ProductUpdatesManager.Instance.GetGalvatecCustomerZipWebFilesToUpdate(installPath, customerFiles, UpdateMode.UpdateAll);
            Dictionary<FileInfo, ZipWebFile> downloaded = null;
            List<string> details = new List<string>();
            // The download messages collected in details become the failure text.
            Assert.True(ProductUpdatesManager.Instance.DownloadZipWebFiles(zipWebFiles, Path.Combine(TestFolder.Make(), "download"), null, null, details.Add, ref downloaded), string.Join("\n", details));
            string temp = "";
            Assert.True(ProductUpdatesManager.Instance.InstallFilesInParallel("galvatecCad", installPath, downloaded, ref temp));
            Assert.Equal("<map/>", File.ReadAllText(Directory.GetFiles(installPath, "map.xml", SearchOption.AllDirectories).Single()));
            // A downloaded zip that cannot be unzipped is not installed.
            string broken = Path.Combine(TestFolder.Make(), "custom_Maps.zip");
            File.WriteAllText(broken, "not a zip");
            // The ZipWebFile from the successful download is paired with a file that is not a zip.
            Assert.False(ProductUpdatesManager.Instance.InstallFilesInParallel("galvatecCad", installPath, new Dictionary<FileInfo, ZipWebFile> { { new FileInfo(broken), downloaded.Values.Single() } }, ref temp));
        }

        [Fact]
        public void ReportsLicenseRegistrationsByType()
        {
            s.Sql("CREATE TABLE HSB_OFFICE (OFF_ID INTEGER, OFF_NAME TEXT)", "INSERT INTO HSB_OFFICE VALUES (1, 'North')",
                  "CREATE TABLE GALVATEC_OFFICE (OFF_ID INTEGER, OFF_NAME TEXT, OFF_LIC_REG_MAIL_ADDRESSES TEXT, OFF_IS_MAIN BOOLEAN)",
                  "INSERT INTO GALVATEC_OFFICE VALUES (1, 'North', 'licences@vendor.example', 1)",
                  "CREATE TABLE HSB_USER (USE_ID INTEGER, OFF_ID INTEGER, USE_NAME TEXT)", "INSERT INTO HSB_USER VALUES (5, 1, 'ACME')",
                  "CREATE TABLE HSB_LICENSE (LIC_ID INTEGER, USE_ID INTEGER, LIC_INACTIVE BOOLEAN, LIC_ALLOW_FIXED_GUID_USE BOOLEAN)",
                  "INSERT INTO HSB_LICENSE VALUES (40, 5, 0, 0)",
                  "CREATE TABLE HSB_FPS (FPS_ID INTEGER, LIC_ID INTEGER, FPS_ORDER_ID TEXT, FPS_COMPUTER_NAME TEXT, FPS_COMPUTER_USERNAME TEXT, FPS_DATE_CREATION TEXT)",
                  // Three registrations of licence 40 on one computer, two of them under one order.
                  "INSERT INTO HSB_FPS VALUES (100, 40, 'A-1', 'PC1', 'bob', '2024-02-01 10:00:00'), (101, 40, 'A-1', 'PC1', 'bob', '2024-03-01 10:00:00'),"
                  + " (102, 40, 'A-2', 'PC1', 'bob', '2024-04-01 10:00:00'), (103, 40, 'A-3', 'PC1', 'bob', '2025-06-01 10:00:00')");
            LicenseRegistrationsFilters filters = new LicenseRegistrationsFilters
            {
                RegistrationStartDate = new DateTime(2024, 1, 1),
                RegistrationEndDate = new DateTime(2024, 12, 31),
                RegistrationTypeFilterAssociated = RegistrationTypeFilter.Activation
            };
            string msg = "";
            List<FPSRegistration> withActivationCode = LicenseRegistrationsManager.Instance.GetFPSRegistrationsWithActivationCode(filters, ref msg);
            Assert.Equal(new[] { 100, 102 }, withActivationCode.Select(r => r.FPSId).OrderBy(i => i));

            LicenseRegistrationsByFilters activations = LicenseRegistrationsManager.Instance.GetLicenseRegistrationsByFiltersList(filters, withActivationCode, ref msg).Single();
            Assert.Equal(2, activations.NumberOfRegistrations);
            Assert.Equal("North", activations.GalvatecOfficeAssociated.officeName);
            filters.RegistrationTypeFilterAssociated = RegistrationTypeFilter.FFS;
            // The same list under the FFS filter is expected to count one registration, which
            // leaves 101.
            Assert.Equal(1, LicenseRegistrationsManager.Instance.GetLicenseRegistrationsByFiltersList(filters, withActivationCode, ref msg).Single().NumberOfRegistrations);
        }

        [Fact]
        public void SendsAnErrorReportMailWithItsAttachment()
        {
            Directory.CreateDirectory(Path.Combine(s.FtpRoot, "webroot", "EmailAttachments"));
            string log = Path.Combine(TestFolder.Make(), "hsbErrorLog.txt");
            File.WriteAllText(log, "stack trace");

            string info;
            Assert.True(new Email().SendEmail("user@vendor.example", "support@vendor.example", "", "Error report", "It failed\nhere", log, out info), info);

            string mail = File.ReadAllText(Directory.GetFiles(s.Outbox, "*.eml").Single());
            Assert.Contains("Subject: Error report", mail);
            // The newline in the body is expected as "<br>".
            Assert.Contains("It failed<br>here", mail);
            Assert.Equal("stack trace", File.ReadAllText(Directory.GetFiles(s.Outbox, "*-hsbErrorLog.txt").Single()));
            // The attachment is removed from the FTP folder once the mail is sent.
            Assert.Empty(Directory.GetFiles(Path.Combine(s.FtpRoot, "webroot", "EmailAttachments")));
        }

        [Fact]
        public void RemoteQueriesRunOnTheServerDataBase()
        {
            s.Sql("CREATE TABLE GALVATEC_USER_TYPE (UTY_ID INTEGER, UTY_TYPE TEXT, UTY_DESCRIPTION TEXT)",
                  "INSERT INTO GALVATEC_USER_TYPE VALUES (1, 'Customer', 'Buys licences'), (2, 'Distributor', 'Sells them')");
            System.Data.DataSet types = zenraVio.DataBase.GALVATECUserFPWeb.Instance.GetUserTypes(true);
            Assert.Equal(new[] { "Customer", "Distributor" }, types.Tables[0].Rows.Cast<System.Data.DataRow>().Select(r => r["UTY_TYPE"].ToString()).OrderBy(t => t));

            string msg = "";
            System.Data.DataTable dt = zenraVio.DataBase.GALVATECUserFPWeb.Instance.ExecuteQueryAndReturnAsDataTable("SELECT UTY_DESCRIPTION FROM GALVATEC_USER_TYPE WHERE UTY_ID = 2", ref msg);
            Assert.Equal("Sells them", dt.Rows.Cast<System.Data.DataRow>().Single()[0]);
            // A query the server cannot run gives no data.
            Assert.Null(zenraVio.DataBase.GALVATECUserFPWeb.Instance.ExecuteQueryDS("SELECT * FROM NO_SUCH_TABLE", true));

            // The first module-zip link, into an empty link table, gets key 1.
            s.Sql("CREATE TABLE GALVATEC_DUMMY (DUM_ID INTEGER)", "INSERT INTO GALVATEC_DUMMY VALUES (1)",
                  "CREATE TABLE GALVATEC_MODULE (MOD_ID INTEGER, MOD_MODULE TEXT)", "INSERT INTO GALVATEC_MODULE VALUES (10, 'Wall')",
                  "CREATE TABLE GALVATEC_ZIP (ZIP_ID INTEGER, ZIP_FILE_NAME TEXT)", "INSERT INTO GALVATEC_ZIP VALUES (20, 'wall.zip')",
                  "CREATE TABLE GALVATEC_MODULE_ZIP (MZI_ID INTEGER, MOD_ID INTEGER, ZIP_ID INTEGER)");
            s.Sql(ModuleZipManager.Instance.InsertNewModuleZipSqlSentence(new Module(10, "Wall", false, "", new Hashtable()), new zenraVio.Applications.ZipFile(20, "wall.zip", DateTime.Now, "")));
            dt = zenraVio.DataBase.GALVATECUserFPWeb.Instance.ExecuteQueryAndReturnAsDataTable("SELECT MZI_ID, MOD_ID, ZIP_ID FROM GALVATEC_MODULE_ZIP", ref msg);
            // SQLite returns INTEGER columns as long, hence 1L rather than 1.
            Assert.Equal(new object[] { 1L, 10L, 20L }, dt.Rows.Cast<System.Data.DataRow>().Single().ItemArray);
        }
    }
}
