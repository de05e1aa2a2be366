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
    public class LicensePackagesTests
    {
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
        W(""customersOfRoofs"", string.Join("","", c.GetCustomersByOfficePackages(new List<OfficePackage> { roofsOffice }).Select(cu => cu.Name)));
        W(""summaries"", string.Join("","", c.GetCustomerPackageSummaries(acme).Values
            .Select(s => s.PackageAssociated.Name + "":"" + s.AssignedPackageAmount + ""/"" + s.PackageFromLicenesAmount).OrderBy(s => s)));
        File.WriteAllLines(a[0], s_out);
        return 0;
    }
}";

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
            "CREATE TABLE HSB_LICENSE (LIC_ID INTEGER, USE_ID INTEGER)",
            "INSERT INTO HSB_LICENSE VALUES (40, 5), (41, 5), (42, 6)",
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

        static List<string> Rows(string db, string sql)
        {
            var rows = new List<string>();
            using (var c = new SQLiteConnection("Data Source=" + db + ";Version=3;"))
            {
                c.Open();
                using (var cmd = new SQLiteCommand(sql, c))
                using (var r = cmd.ExecuteReader())
                    while (r.Read())
                        rows.Add(string.Join("|", Enumerable.Range(0, r.FieldCount).Select(i => Convert.ToString(r[i]))));
            }
            return rows;
        }

        [Fact]
        public void PackagesAndCustomerOfficePackagesAreEditedAndSavedInTheLicenceDataBase()
        {
            string root = TestFolder.Make(), db = Path.Combine(root, "licences.db3");
            SQLiteConnection.CreateFile(db);
            using (var c = new SQLiteConnection("Data Source=" + db + ";Version=3;"))
            {
                c.Open();
                foreach (string sql in Schema)
                    using (var cmd = new SQLiteCommand(sql, c))
                        cmd.ExecuteNonQuery();
            }
            string app = ProgramProcess.LinkOut(Path.Combine(root, "app"));
            var options = new System.CodeDom.Compiler.CompilerParameters { OutputAssembly = Path.Combine(app, "starter.exe"), GenerateExecutable = true };
            options.ReferencedAssemblies.AddRange(new[] { "System.dll", "System.Core.dll", "System.Data.dll", Path.Combine(app, "Galvatec.dll") });
            var compiled = new Microsoft.CSharp.CSharpCodeProvider().CompileAssemblyFromSource(options, StarterSource);
            Assert.False(compiled.Errors.HasErrors, string.Join("\n", compiled.Errors.Cast<System.CodeDom.Compiler.CompilerError>()));

            string result = Path.Combine(root, "result.txt");
            using (Process validation = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(WebStandIn.OutDir, "ValidationServiceStandIn.exe") + "\" 0 \"" + db + "\" \"" + root + "\"")
                { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardInput = true }))
            using (var web = new WebStandIn(Directory.CreateDirectory(Path.Combine(root, "site")).FullName))
            {
                try
                {
                    string first = validation.StandardOutput.ReadLine();
                    string url = first.Substring(first.LastIndexOf(' ', first.IndexOf("://", StringComparison.Ordinal)) + 1).TrimEnd('/');
                    ConnectionSettingsFile.Write(new Dictionary<string, Tuple<string, int>> { { "hsbValidationService", Tuple.Create(new Uri(url).Authority, 2) } });
                    // The web stand-in answers the Internet check the service client makes first.
                    Assert.Equal(0, ProgramProcess.Run(Path.Combine(app, "starter.exe"), "\"" + result + "\"", web.Proxy, 120000));
                }
                finally
                {
                    ConnectionSettingsFile.Write();
                    validation.Kill();
                    validation.WaitForExit(5000);
                }
            }

            Dictionary<string, string> r = File.ReadAllLines(result).ToDictionary(l => l.Substring(0, l.IndexOf('=')), l => l.Substring(l.IndexOf('=') + 1));
            Assert.Equal("Walls", r["packages"]);
            Assert.Equal("Roof,Wall", r["modules"]);
            Assert.Equal("True Roofs,Walls", r["renamed"]);
            Assert.Equal("False The package can not be deleted because there are users associated to the package.", r["deleteWalls"]);
            Assert.Equal("True", r["wallsHasCustomers"]);
            Assert.Equal("True", r["saved"]);
            Assert.Equal("Roofs:Roof,Walls:Roof,Walls:Wall", r["reloaded"]);
            Assert.Equal("True", r["savedRemoval"]);
            Assert.Equal("Roofs:Roof,Walls:Wall", r["afterRemoval"]);
            Assert.Equal("1/1/10,1/2/11", r["links"]);
            Assert.Equal(new[] { "1|Walls", "2|Roofs" }, Rows(db, "SELECT PAC_ID, PAC_NAME FROM GALVATEC_PACKAGE ORDER BY PAC_ID"));
            Assert.Equal(new[] { "5|1|1", "6|1|2" }, Rows(db, "SELECT OPA_ID, OFF_ID, PAC_ID FROM GALVATEC_OFFICE_PACKAGE ORDER BY OPA_ID"));

            Assert.Equal("True", r["customerSaved"]);
            Assert.Equal("Roofs:4,Walls:3", r["assigned"]);
            Assert.Equal(new[] { "40|5|5|3", "41|5|6|4" }, Rows(db, "SELECT UOP_ID, USE_ID, OPA_ID, UOP_AMMOUNT FROM HSB_USER_OFFICE_PACKAGE ORDER BY UOP_ID"));
            Assert.Equal("Roofs,Walls", r["wrappers"]);
            // Of the customers holding the Roof module, only those of the package's office.
            Assert.Equal("ACME", r["customersOfRoofs"]);
            // Walls (module Wall) comes from both licences, Roofs (module Roof) from licence 41 alone.
            Assert.Equal("Roofs:4/1,Walls:3/2", r["summaries"]);
        }
    }
}
