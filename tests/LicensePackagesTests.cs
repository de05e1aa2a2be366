/*
 * Runs the package, customer-package, licence-registration and fingerprint jobs in a separate
 * program built at run time from StarterSource. The tests then check what that program recorded
 * and what it left in a SQLite file. StarterRun builds the database from Schema, starts the
 * validation service process on it, points the connection settings at it, runs the starter once
 * for the whole class, and reads its key=value lines into R. Each test only looks up keys or
 * queries the database with Rows, so the tests depend on the order of the steps in Main, not on
 * one another. The file also holds a proxy test with its own program and a test that shows SQL in
 * a message box.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace Galvatec.Tests
{
    /// <summary>
    /// 005's package administration (ModulePackageManager) and customer office-package assignment
    /// (CustomerOfficePackagesManager). Their singletons load on first use through the product structure,
    /// which a process caches once, so they run in a small starter program of their own, against a
    /// Validation stand-in with its own database that the connection-settings file points at.
    /// </summary>
    public class LicensePackagesTests : IClassFixture<LicensePackagesTests.StarterRun>
    {
        /// <summary>
        /// The steps in Main build on each other, so reordering them changes later results. The
        /// rename comes before any package module is added, each save comes before its reload, and
        /// Roofs must exist in North before the customer part looks it up. W collects "key=value"
        /// lines, which are written to the file named by the first argument at the end. A key
        /// written twice would break the ToDictionary in StarterRun.
        /// </summary>
        const string StarterSource = @"
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using zenraVio.Applications;
using zenraVio.Licensing;
using zenraVio.Locations;
using zenraVio.Users;
using zenraVio;

class Starter
{
    static List<string> s_out = new List<string>();
    static void W(string key, object value) { s_out.Add(key + ""="" + value); }

    static string PackageModules(ModulePackageManager m)
    {
        return string.Join("","", m.PackageModules.Values.Select(pm => pm.PackageAssociated.Name + "":"" + pm.ModuleAssociated.Name).OrderBy(s => s));
    }

    static int Main(string[] a)
    {
        // the stand-in on 127.0.0.1 answers with the test certificate
        System.Net.ServicePointManager.ServerCertificateValidationCallback = delegate { return true; };
        ModulePackageManager m = ModulePackageManager.Instance;
        W(""packages"", string.Join("","", m.Packages.Keys.OrderBy(k => k)));
        W(""modules"", string.Join("","", m.Modules.Keys.OrderBy(k => k)));

        // a new package, renamed: no package module is loaded yet
        Package roofs = m.CreateNewPackage();
        roofs.Name = ""Roofs"";
        W(""renamed"", m.ModifyKeyToPackageInPackagesDictionary(roofs) + "" "" + string.Join("","", m.Packages.Keys.OrderBy(k => k)));
        GalvatecOffice north = m.Offices[""North""];
        Package walls = m.Packages[""Walls""];
        m.AddNewOfficePackage(north, roofs);
        m.AddNewPackageModule(roofs, m.Modules[""Roof""]);
        m.AddNewPackageModule(walls, m.Modules[""Wall""]);
        m.AddNewPackageModule(walls, m.Modules[""Roof""]);
        string msg = """";
        W(""deleteWalls"", m.DeletePackage(walls, ref msg) + "" "" + msg);
        W(""wallsHasCustomers"", m.IsCustomerOfficePackageAssociatedToOfficePackage(north, walls));
        W(""saved"", m.UpdatePackagesInformationToGalvatecUserFPDB());
        m.ReloadDataFromDataBase();
        W(""reloaded"", PackageModules(m));
        m.RemovePackageModule(m.Packages[""Walls""], m.Modules[""Roof""]);
        W(""savedRemoval"", m.UpdatePackagesInformationToGalvatecUserFPDB());
        m.ReloadDataFromDataBase();
        W(""afterRemoval"", PackageModules(m));
        W(""links"", string.Join("","", m.GetOfficePackageModuleLinks(true).Select(l => l.OfficeId + ""/"" + l.PackageId + ""/"" + l.ModuleId)));

        // customer office packages
        CustomerOfficePackagesManager c = CustomerOfficePackagesManager.Instance;
        Customer acme = new Customer(""5"", ""ACME"", """");
        CustomerOfficePackagesWrapper wrapper = c.GetCustomerOfficePackagesWrapperByCustomer(acme);
        CustomerOfficePackage held = wrapper.CustomerOfficePackages.Values.Single();
        held.Amount = 3;
        held.CurrentObjectState = ObjectState.Modified;
        OfficePackage roofsOffice = c.GetOfficePackagesByOffice(north).Values.Single(op => op.PackageAssociated.Name == ""Roofs"");
        wrapper.CustomerOfficePackages.Add(-1, new CustomerOfficePackage(-1, acme, roofsOffice, 4, ObjectState.Created));
        W(""customerSaved"", c.UpdateCustomerOfficePackagesInformation());
        W(""assigned"", string.Join("","", c.GetCustomerOfficePackagesWrapperByCustomer(acme).CustomerOfficePackages.Values
            .Select(cop => cop.OfficePackageAssociated.PackageAssociated.Name + "":"" + cop.Amount).OrderBy(s => s)));
        W(""wrappers"", string.Join("","", c.GetOfficePackageWrappers(new List<GalvatecOffice> { north }, true).Values
            .Select(w => w.OfficePackageAssociated.PackageAssociated.Name).OrderBy(s => s)));
        List<OfficePackageWrapper> chosen = c.GetOfficePackageWrappers(new List<GalvatecOffice> { north }, false).Values.ToList();
        chosen.Single(w => w.OfficePackageAssociated.PackageAssociated.Name == ""Walls"").IsSelected = false;
        W(""chosen"", string.Join(""|"", new[] { zenraVio.Selection.SelectionOption.Selected, zenraVio.Selection.SelectionOption.Unselected, zenraVio.Selection.SelectionOption.All }
            .Select(o => string.Join("","", c.GetOfficePackagesFromOfficePackageWrappers(chosen, o).Select(op => op.PackageAssociated.Name).OrderBy(n => n)))));
        W(""customersOfRoofs"", string.Join("","", c.GetCustomersByOfficePackages(new List<OfficePackage> { roofsOffice }).Select(cu => cu.Name)));
        W(""summaries"", string.Join("","", c.GetCustomerPackageSummaries(acme).Values
            .Select(s => s.PackageAssociated.Name + "":"" + s.AssignedPackageAmount + ""/"" + s.PackageFromLicenesAmount).OrderBy(s => s)));

        // licence registrations of the North office in 2026, then a new fingerprint and its Autodesk codes
        var filters = new zenraVio.Reports.LicenseRegistrationsFilters { RegistrationStartDate = new DateTime(2026, 1, 1), RegistrationEndDate = new DateTime(2026, 12, 31),
            GalvatecOfficeWrappers = new List<GalvatecOfficeWrapper> { new GalvatecOfficeWrapper(north, true), new GalvatecOfficeWrapper(GalvatecOffice.GetOfficeById(2), false) } };
        List<zenraVio.FPS.FPSRegistration> withCode = null;
        W(""traces"", string.Join("","", zenraVio.Reports.LicenseRegistrationsManager.Instance.GetLicenseRegistrationTraces(filters, ref withCode, ref msg)
            .Select(t => t.LicenseId + "":"" + t.RegistrationTypeAssociated + "":"" + t.HsbVersion + "":"" + t.ComputerName + "":"" + t.GalvatecOfficeAssociated.officeName)));
        var fp = new zenraVio.Security.Fingerprint(41, false, ""ACME"", ""jo@acme.example"", """", ""PC9"", ""Linux"", ""bob"", ""A-9"", ""Jo"", ""555"", new DateTime(2027, 1, 1), ""0"",
            ""G-9"", new DateTime(2026, 1, 1), ""C-999"", new List<string> { ""C-999"" }, ""2025"", ""26.2"", 52, ""26"", new List<string>(), false, ""REQ"", ""AUTH"", """", """", null, null);
        int newId = -1;
        W(""registered"", zenraVio.Licensing.FPSManager.Instance.RegisterFPSInHsbUserFPDB(fp, ref newId, ref msg) + "" "" + newId);
        W(""adesk"", zenraVio.Licensing.FPSManager.Instance.RegisterAutodeskCodesToLastFPAssociatedToLicense(41, ""ADESK-REQ"", ""ADESK-ACT"", ref msg) + "" "" + msg);
        var licences = new Dictionary<int, License> { { 40, LicensesManager.Instance.GetLicenseFromLicenseId(40) }, { 41, LicensesManager.Instance.GetLicenseFromLicenseId(41) } };
        W(""newest"", string.Join("","", zenraVio.Licensing.FPSManager.Instance.GetNewestFingerprintsByLicenses(licences,
            new Dictionary<int, List<int>> { { 40, new List<int> { 10 } }, { 41, new List<int> { 10, 11 } } }).Values
            .Select(f => f.FPSId + "":"" + f.ComputerName).OrderBy(x => x)));
        W(""allCustomers"", string.Join("","", UserManager.Instance.GetCustomersDicByFilters(-1, """", false, """", """", """", """", SiteLicenseStateFilter.All, true).Values.Select(cu => cu.Name)));
        File.WriteAllLines(a[0], s_out);
        return 0;
    }
}";

        /// <summary>
        /// Seed data: package Walls in office North as office package 5, held by customer 5 with
        /// amount 2; licences 40 and 41 belong to customer 5 and licence 42 to customer 6;
        /// fingerprint ids end at 102. The views repeat tables under the other names the code
        /// queries, and MODULE also renames its columns to ID, MODULE and DESCRIPTION.
        /// </summary>
        static readonly string[] Schema =
        {
            "CREATE TABLE GALVATEC_PACKAGE (PAC_ID INTEGER, PAC_NAME TEXT, PAC_CREATION_DATE TEXT, PAC_AVAILABILITY_END_DATE TEXT, PAC_LITE BOOLEAN, PAC_DESCRIPTION TEXT)",
            "INSERT INTO GALVATEC_PACKAGE VALUES (1, 'Walls', '2024-01-01', '2030-01-01', 0, 'Wall tools')",
            "CREATE TABLE GALVATEC_MODULE (MOD_ID INTEGER, MOD_MODULE TEXT, MOD_DESCRIPTION TEXT)",
            "INSERT INTO GALVATEC_MODULE VALUES (10, 'Wall', 'Walls'), (11, 'Roof', 'Roofs')",
            "CREATE TABLE GALVATEC_MODULE_DEPENDENCE (MDE_ID INTEGER, MOD_ID INTEGER, MOD_DEPENDENCE_ID INTEGER)",
            // An empty table: the first new row gets its id from SQLite.
            "CREATE TABLE GALVATEC_PACKAGE_MODULE (PAM_ID INTEGER PRIMARY KEY, PAC_ID INTEGER, MOD_ID INTEGER)",
            "CREATE TABLE GALVATEC_OFFICE (OFF_ID INTEGER, OFF_NAME TEXT, OFF_LIC_REG_MAIL_ADDRESSES TEXT, OFF_IS_MAIN BOOLEAN)",
            "INSERT INTO GALVATEC_OFFICE VALUES (1, 'North', '', 1), (2, 'South', '', 0)",
            "CREATE TABLE GALVATEC_OFFICE_PACKAGE (OPA_ID INTEGER, OFF_ID INTEGER, PAC_ID INTEGER)",
            "INSERT INTO GALVATEC_OFFICE_PACKAGE VALUES (5, 1, 1)",
            "CREATE TABLE GALVATEC_USER (USE_ID INTEGER, OFF_ID INTEGER, USE_NAME TEXT, USE_PASSWORD TEXT, UTY_ID INTEGER, CIT_ID INTEGER, USE_SITE_LIC BOOLEAN,"
            + " USE_FILE_KEY TEXT, USE_CONTACT TEXT, USE_ADDRESSES TEXT, USE_PHONE_NUMBERS TEXT, USE_MAIL_ADDRESSES TEXT, USE_ADDITIONAL_INFO TEXT)",
            "INSERT INTO GALVATEC_USER VALUES (5, 1, 'ACME', '', 1, 1, 0, '', '', '', '', '', ''), (6, 2, 'Other', '', 1, 1, 0, '', '', '', '', '', '')",
            "CREATE TABLE HSB_USER_OFFICE_PACKAGE (UOP_ID INTEGER, USE_ID INTEGER, OPA_ID INTEGER, UOP_AMMOUNT INTEGER)",
            "INSERT INTO HSB_USER_OFFICE_PACKAGE VALUES (40, 5, 5, 2)",
            // Licence 40 holds Wall only, 41 Wall and Roof; Other's licence 42 holds Roof.
            "CREATE TABLE HSB_LICENSE (LIC_ID INTEGER, USE_ID INTEGER, LIC_LITE BOOLEAN, LIC_INACTIVE BOOLEAN, LIC_LAST_VERSION_ALLOWED TEXT, LIC_ALLOW_FIXED_GUID_USE BOOLEAN)",
            "INSERT INTO HSB_LICENSE VALUES (40, 5, 0, 0, '26', 0), (41, 5, 0, 0, '26', 0), (42, 6, 0, 0, '26', 0)",
            "CREATE TABLE HSB_FPS (FPS_ID INTEGER, LIC_ID INTEGER, PRO_ID INTEGER, FPS_MAIL TEXT, FPS_AUTOCADSN TEXT, FPS_COMPUTER_NAME TEXT, FPS_COMPUTER_USERNAME TEXT,"
            + " FPS_VOLUME_SERIAL_NUMBER TEXT, FPS_WEEKS INTEGER, FPS_DATE_CREATION TEXT, FPS_DATE_EXPIRATION TEXT, FPS_GENERATOR_CVOLSN TEXT, FPS_AUTOCAD_VERSION TEXT,"
            + " FPS_HSB_VERSION TEXT, FPS_COMPUTER_OS TEXT, FPS_LAST_VERSION_ALLOWED TEXT, FPS_CONTACT TEXT, FPS_PHONE_NUMBERS TEXT, FPS_ORDER_ID TEXT, FPS_REQUEST_CODE TEXT,"
            + " FPS_AUTHORIZATION_CODE TEXT, FPS_ADESK_REQUEST_CODE TEXT, FPS_ADESK_ACTIVATION_CODE TEXT)",
            // Licence 40 registered twice under one order on PC1; Other's licence 42 (South) once.
            "INSERT INTO HSB_FPS (FPS_ID, LIC_ID, FPS_COMPUTER_NAME, FPS_COMPUTER_USERNAME, FPS_VOLUME_SERIAL_NUMBER, FPS_WEEKS, FPS_DATE_CREATION, FPS_DATE_EXPIRATION, FPS_HSB_VERSION, FPS_ORDER_ID)"
            + " VALUES (100, 40, 'PC1', 'bob', 'C-1', 52, '2026-02-01 10:00:00', '2027-02-01 10:00:00', '26.0', 'A-1'),"
            + " (101, 40, 'PC1', 'bob', 'C-1', 52, '2026-03-01 10:00:00', '2027-03-01 10:00:00', '26.1', 'A-1'),"
            + " (102, 42, 'PC7', 'amy', 'C-7', 52, '2026-03-01 10:00:00', '2027-03-01 10:00:00', '26.1', 'B-1')",
            "CREATE TABLE HSB_DUMMY (DUM_ID INTEGER)", "INSERT INTO HSB_DUMMY VALUES (1)",
            "CREATE VIEW GALVATEC_LICENSE AS SELECT * FROM HSB_LICENSE", "CREATE VIEW GALVATEC_LICENSE_MODULE AS SELECT * FROM HSB_LICENSE_MODULE",
            "CREATE VIEW HSB_OFFICE AS SELECT * FROM GALVATEC_OFFICE",
            "CREATE TABLE HSB_LICENSE_MODULE (LIC_ID INTEGER, MOD_ID INTEGER)",
            "INSERT INTO HSB_LICENSE_MODULE VALUES (40, 10), (41, 10), (41, 11), (42, 11)",
            "CREATE TABLE GALVATEC_USER_TYPE (UTY_ID INTEGER, UTY_TYPE TEXT, UTY_DESCRIPTION TEXT)",
            "INSERT INTO GALVATEC_USER_TYPE VALUES (1, 'Customer', '')",
            "CREATE TABLE GALVATEC_COUNTRY (COU_ID INTEGER, COU_NAME TEXT)", "INSERT INTO GALVATEC_COUNTRY VALUES (1, 'Spain')",
            "CREATE TABLE GALVATEC_CITY (CIT_ID INTEGER, COU_ID INTEGER, CIT_NAME TEXT)", "INSERT INTO GALVATEC_CITY VALUES (1, 1, 'Madrid')",
            "CREATE TABLE GALVATEC_ZIP (ZIP_ID INTEGER, ZFT_ID INTEGER, ZIP_FILE_NAME TEXT, ZIP_AUTOCAD TEXT, ZIP_INCLUDE_FILES_TO_INSTALL BOOLEAN, ZIP_DIRECTORY_NAME TEXT)",
            "CREATE TABLE GALVATEC_MODULE_ZIP (ZIP_ID INTEGER, MOD_ID INTEGER)",
            // The service's structure tables, and the HSB_/GALVATEC_ spellings of one table.
            "CREATE VIEW PACKAGE AS SELECT * FROM GALVATEC_PACKAGE", "CREATE VIEW PACKAGE_MODULE AS SELECT * FROM GALVATEC_PACKAGE_MODULE",
            "CREATE VIEW OFFICE_PACKAGE AS SELECT * FROM GALVATEC_OFFICE_PACKAGE", "CREATE VIEW OFFICE AS SELECT * FROM GALVATEC_OFFICE",
            "CREATE VIEW MODULE_DEPENDENCE AS SELECT * FROM GALVATEC_MODULE_DEPENDENCE",
            "CREATE VIEW MODULE AS SELECT MOD_ID AS ID, MOD_MODULE AS MODULE, MOD_DESCRIPTION AS DESCRIPTION FROM GALVATEC_MODULE",
            "CREATE VIEW GALVATEC_USER_OFFICE_PACKAGE AS SELECT * FROM HSB_USER_OFFICE_PACKAGE",
            "CREATE VIEW HSB_OFFICE_PACKAGE AS SELECT * FROM GALVATEC_OFFICE_PACKAGE", "CREATE VIEW HSB_PACKAGE AS SELECT * FROM GALVATEC_PACKAGE",
            "CREATE VIEW HSB_PACKAGE_MODULE AS SELECT * FROM GALVATEC_PACKAGE_MODULE", "CREATE VIEW HSB_MODULE AS SELECT * FROM GALVATEC_MODULE",
            "CREATE VIEW HSB_USER AS SELECT * FROM GALVATEC_USER",
            "CREATE VIEW LICENSES_MODULES_BY_CUSTOMER AS SELECT USE_NAME AS CUSTOMER, LIM.LIC_ID, LIM.MOD_ID FROM HSB_LICENSE_MODULE AS LIM, HSB_LICENSE AS LIC, GALVATEC_USER AS USE"
            + " WHERE LIM.LIC_ID = LIC.LIC_ID AND LIC.USE_ID = USE.USE_ID ORDER BY LIM.LIC_ID",
        };

        /// <summary>
        /// Returns every row as its columns' string forms joined by '|', for comparing database
        /// state with expected arrays. Convert.ToString turns a NULL column (DBNull) into an empty
        /// string. Each call opens its own connection, so tests read the file after the starter has
        /// exited.
        /// </summary>
        static List<string> Rows(string db, string sql)
        {
            var rows = new List<string>();
            using (var c = new SQLiteConnection("Data Source=" + db + ";Version=3;Enlist=False;"))
            {
                c.Open();
                using (var cmd = new SQLiteCommand(sql, c))
                using (var r = cmd.ExecuteReader())
                    while (r.Read())
                        rows.Add(string.Join("|", Enumerable.Range(0, r.FieldCount).Select(i => Convert.ToString(r[i]))));
            }
            return rows;
        }

        /// <summary>The starter, run once for the tests of this class: its results by name, and its database.</summary>
        public sealed class StarterRun
        {
            /// <summary>
            /// The starter's results by key. Each value is the text after the first '='.
            /// </summary>
            public readonly Dictionary<string, string> R;
            /// <summary>
            /// Path of the database file, left in place for the tests' queries.
            /// </summary>
            public readonly string Db;

            public StarterRun()
            {
                // One folder per run holds the database, the app folder, the site folder and the
                // result file.
                string root = TestFolder.Make(), db = Db = Path.Combine(root, "licences.db3");
                // Creates an empty database file, which the schema statements then fill in order.
                SQLiteConnection.CreateFile(db);
                // Enlist=False: a WSHttpBinding client of an earlier test may leave an ambient transaction on this thread (see LocalDataBase).
                using (var c = new SQLiteConnection("Data Source=" + db + ";Version=3;Enlist=False;"))
                {
                    c.Open();
                    foreach (string sql in Schema)
                        using (var cmd = new SQLiteCommand(sql, c))
                            cmd.ExecuteNonQuery();
                }
                // Galvatec.dll is expected in the returned folder, as the referenced assemblies
                // show. The starter is built next to it so that it can load it.
                string app = ProgramProcess.LinkOut(Path.Combine(root, "app"));
                var options = new System.CodeDom.Compiler.CompilerParameters { OutputAssembly = Path.Combine(app, "starter.exe"), GenerateExecutable = true };
                options.ReferencedAssemblies.AddRange(new[] { "System.dll", "System.Core.dll", "System.Data.dll", Path.Combine(app, "Galvatec.dll") });
                // A failed build lists each error in the assert's message.
                var compiled = new Microsoft.CSharp.CSharpCodeProvider().CompileAssemblyFromSource(options, StarterSource);
                Assert.False(compiled.Errors.HasErrors, string.Join("\n", compiled.Errors.Cast<System.CodeDom.Compiler.CompilerError>()));

                string result = Path.Combine(root, "result.txt");
                // The validation service runs under mono with 0, the database path and the root
                // folder as arguments. Its standard output is redirected so that its first line
                // can be read.
                using (Process validation = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(WebStandIn.OutDir, "ValidationServiceStandIn.exe") + "\" 0 \"" + db + "\" \"" + root + "\"")
                    { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardInput = true }))
                using (var web = new WebStandIn(Directory.CreateDirectory(Path.Combine(root, "site")).FullName))
                {
                    try
                    {
                        // Blocks until the service writes its first line.
                        string first = validation.StandardOutput.ReadLine();
                        string url = first.Substring(first.LastIndexOf(' ', first.IndexOf("://", StringComparison.Ordinal)) + 1).TrimEnd('/');
                        // Only the authority (host and port) is written under
                        // hsbValidationService, together with 2.
                        ConnectionSettingsFile.Write(new Dictionary<string, Tuple<string, int>> { { "hsbValidationService", Tuple.Create(new Uri(url).Authority, 2) } });
                        // The web stand-in answers the Internet check the service client makes first.
                        Assert.Equal(0, ProgramProcess.Run(Path.Combine(app, "starter.exe"), "\"" + result + "\"", web.Proxy, 120000));
                    }
                    finally
                    {
                        // Runs in finally whatever the result, before the service is stopped.
                        ConnectionSettingsFile.Write();
                        // Kill and then wait up to 5 s, so the service has ended before its
                        // database is read by the tests.
                        validation.Kill();
                        validation.WaitForExit(5000);
                    }
                }

                // Splits at the first '=', so a value may itself contain '='. The adesk value, for
                // one, is a result followed by a message.
                R = File.ReadAllLines(result).ToDictionary(l => l.Substring(0, l.IndexOf('=')), l => l.Substring(l.IndexOf('=') + 1));
            }
        }

        readonly Dictionary<string, string> r;
        readonly string db;

        /// <summary>
        /// As an IClassFixture, StarterRun is built once by xUnit and handed to each test instance,
        /// so the starter runs once however many tests run.
        /// </summary>
        public LicensePackagesTests(StarterRun run) { r = run.R; db = run.Db; }

        [Fact]
        public void PackagesAreCreatedRenamedLinkedAndSaved()
        {
            // Only the seeded package and modules are loaded before any change.
            Assert.Equal("Walls", r["packages"]);
            Assert.Equal("Roof,Wall", r["modules"]);
            // Renamed while no package module was loaded: the key follows the new name.
            Assert.Equal("True Roofs,Walls", r["renamed"]);
            Assert.Equal("True", r["saved"]);
            // After saving and reloading, Walls holds Wall and Roof and Roofs holds Roof. After
            // Walls' Roof is removed and saved, only Wall remains in Walls.
            Assert.Equal("Roofs:Roof,Walls:Roof,Walls:Wall", r["reloaded"]);
            Assert.Equal("True", r["savedRemoval"]);
            Assert.Equal("Roofs:Roof,Walls:Wall", r["afterRemoval"]);
            // Each link is office/package/module: office 1 with Walls (1) and module 10, and with
            // Roofs (2) and module 11.
            Assert.Equal("1/1/10,1/2/11", r["links"]);
            // The new package was saved with id 2, after Walls' 1.
            Assert.Equal(new[] { "1|Walls", "2|Roofs" }, Rows(db, "SELECT PAC_ID, PAC_NAME FROM GALVATEC_PACKAGE ORDER BY PAC_ID"));
            // The new office package was saved with id 6, after the seeded 5.
            Assert.Equal(new[] { "5|1|1", "6|1|2" }, Rows(db, "SELECT OPA_ID, OFF_ID, PAC_ID FROM GALVATEC_OFFICE_PACKAGE ORDER BY OPA_ID"));
        }

        [Fact]
        public void PackageHeldByCustomersIsNotDeleted()
        {
            // Walls in North is held by customer 5 through office package 5, so DeletePackage
            // returns false with this message.
            Assert.Equal("True", r["wallsHasCustomers"]);
            Assert.Equal("False The package can not be deleted because there are users associated to the package.", r["deleteWalls"]);
        }

        [Fact]
        public void CustomerOfficePackagesAreSavedAndReloaded()
        {
            // Customer 5's held row 40 was set to 3 and marked Modified, and a Roofs row with 4
            // was added under the temporary key -1. After saving, that row is 41 with OPA_ID 6,
            // the Roofs office package.
            Assert.Equal("True", r["customerSaved"]);
            Assert.Equal("Roofs:4,Walls:3", r["assigned"]);
            Assert.Equal(new[] { "40|5|5|3", "41|5|6|4" }, Rows(db, "SELECT UOP_ID, USE_ID, OPA_ID, UOP_AMMOUNT FROM HSB_USER_OFFICE_PACKAGE ORDER BY UOP_ID"));
            Assert.Equal("Roofs,Walls", r["wrappers"]);
        }

        [Fact]
        public void OfficePackagesAreChosenByTheirSelection()
        {
            // Walls was unselected. Selected gives Roofs, Unselected gives Walls, and All gives
            // both, joined by '|' in that order.
            Assert.Equal("Roofs|Walls|Roofs,Walls", r["chosen"]);
        }

        [Fact]
        public void CustomersOfAnOfficePackageAreThoseOfItsOfficeHoldingItsModules()
        {
            // Other holds the Roof module too, but belongs to the South office.
            Assert.Equal("ACME", r["customersOfRoofs"]);
        }

        [Fact]
        public void AllCustomersTakesThoseWithAndWithoutASiteLicence()
        {
            // Neither ACME nor Other has a site licence.
            Assert.Equal("ACME,Other", r["allCustomers"]);
        }

        [Fact]
        public void PackageSummariesCountTheLicencesHoldingEveryModuleOfThePackage()
        {
            // Walls (module Wall) comes from both licences, Roofs (module Roof) from licence 41 alone.
            Assert.Equal("Roofs:4/1,Walls:3/2", r["summaries"]);
        }

        [Fact]
        public void RegistrationTracesTellActivationsFromCodeRequests()
        {
            // Newest first, North only; the first registration of an order on a computer is its activation.
            Assert.Equal("40:RegistrationCodeRequest:26.1:PC1:North,40:Activation:26.0:PC1:North", r["traces"]);
        }

        [Fact]
        public void NewFingerprintIsRegisteredWithItsAutodeskCodes()
        {
            // The seeded ids end at 102, so the new fingerprint gets 103.
            Assert.Equal("True 103", r["registered"]);
            Assert.StartsWith("True", r["adesk"]);
            // The codes landed on row 103, the newest fingerprint of licence 41.
            Assert.Equal(new[] { "103|41|PC9|C-999|ADESK-REQ|ADESK-ACT" },
                Rows(db, "SELECT FPS_ID, LIC_ID, FPS_COMPUTER_NAME, FPS_VOLUME_SERIAL_NUMBER, FPS_ADESK_REQUEST_CODE, FPS_ADESK_ACTIVATION_CODE FROM HSB_FPS WHERE FPS_ID > 102"));
            // Licence 40's newest is 101, later than 100. Licence 41's is the new 103.
            Assert.Equal("101:PC1,103:PC9", r["newest"]);
        }
    }

    /// <summary>019: the Internet check of the online licence operations takes the proxy of the user's ProxySettings.</summary>
    public class LicenceInternetCheckTests
    {
        /// <summary>
        /// The check program exits 0 when IsConnected(true) returns true, and 1 otherwise.
        /// </summary>
        [Theory]
        [InlineData("True", 0)]
        [InlineData("False", 1)]   // the check then goes to the process's proxy, a closed port here
        public void InternetCheckGoesThroughTheProxyOfTheUserSettingsWhenEnabled(string enabled, int exitCode)
        {
            string root = TestFolder.Make();
            string app = ProgramProcess.LinkOut(Path.Combine(root, "app"));
            var options = new System.CodeDom.Compiler.CompilerParameters { OutputAssembly = Path.Combine(app, "check.exe"), GenerateExecutable = true };
            options.ReferencedAssemblies.AddRange(new[] { "System.dll", Path.Combine(app, "Galvatec.dll") });
            // The check runs in its own process with its own home folder, so the proxy settings it
            // reads from the user registry are not shared with the test process.
            var compiled = new Microsoft.CSharp.CSharpCodeProvider().CompileAssemblyFromSource(options,
                "class Check { static int Main() { return meldaVex.Utilities.InternetConnectionState.IsConnected(true) ? 0 : 1; } }");
            Assert.False(compiled.Errors.HasErrors, string.Join("\n", compiled.Errors.Cast<System.CodeDom.Compiler.CompilerError>()));
            using (var web = new WebStandIn(Directory.CreateDirectory(Path.Combine(root, "site")).FullName))
            {
                string home = Path.Combine(root, "home");
                // Writes HOST, PORT and PROXY_SETTINGS_ENABLED under the ProxySettings path for
                // the home folder the program then runs with. PORT is the local web server's proxy
                // port.
                ProgramProcess.UserKey(home, @"Software\LordaLio\GARVINIX\ProxySettings",
                    "HOST", "127.0.0.1", "PORT", new Uri(web.Proxy).Port.ToString(), "PROXY_SETTINGS_ENABLED", enabled);
                // With the settings enabled, the check reaches the local proxy and exits 0.
                // Disabled, it does not, and exits 1.
                Assert.Equal(exitCode, ProgramProcess.Run(Path.Combine(app, "check.exe"), "", home: home, timeoutMs: 90000));
            }
        }
    }

    /// <summary>005: the SQL of a query shown to the user.</summary>
    [Collection("WinForms")]
    public class SqlDisplayTests
    {
        [Fact]
        public void SqlIsShownInAMessage()
        {
            var closer = new ModalCloser();
            // The lambda returns 0 only because Run takes a function with a result. ModalCloser
            // closes the message box and keeps its text.
            closer.Run(() => { new zenraVio.Sqls.SqlContainer("SELECT PAC_NAME FROM GALVATEC_PACKAGE").DisplaySql(zenraVio.Sqls.SqlDisplayType.MessageBox); return 0; });
            Assert.Contains("The Sql sentence is: \n\nSELECT PAC_NAME FROM GALVATEC_PACKAGE", closer.AllText);
        }
    }
}
