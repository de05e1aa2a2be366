using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using garviNix.cysaRel;
using Xunit;
using zenraVio;
using zenraVio.Applications;
using zenraVio.Licensing;
using zenraVio.Locations;
using zenraVio.Registration;
using zenraVio.Reports;
using zenraVio.Security;

namespace Galvatec.Tests
{
    /// <summary>
    /// The licence administration of 005 (report filters, fingerprint records), the licence data files
    /// of 030 and 032, the passport check of 031 and the activation-request mail of 017.
    /// </summary>
    [Collection("Services")]
    public class LicenseManagerTests
    {
        readonly ServiceStandIns s;

        public LicenseManagerTests(ServiceStandIns standIns) { s = standIns; }

        [Fact]
        public void LicensesReportFiltersGoToJsonAndBack()
        {
            // Only the fields asserted below are checked after the round trip; the other
            // positional arguments just fill the constructor.
            var filters = new LicensesReportFilters("40", null, null, null, null, "ACME", "galvatecCad", null, false, "Wall,Roof", "Floor",
                default(MaintenanceState), true, "", "PC1", "bob", "", "26.1", "", "", "", 3, default(ActivationState), true, false, false,
                FingerPrintsSearchState.None, default(FPSearchFilter), true, new DateTime(2024, 1, 1), new DateTime(2024, 12, 31),
                false, DateTime.MinValue, DateTime.MinValue, false, DateTime.MinValue, DateTime.MinValue, true, false, false, true);

            string json = LicensesReportFilters.GetJSONStringFromLicensesReportFilters(filters);
            LicensesReportFilters back = LicensesReportFilters.GetLicensesReportFiltersFromJSONString(json);

            Assert.Equal(new object[] { "40", "ACME", "galvatecCad", "PC1", "bob", "26.1", 3, true, true, new DateTime(2024, 12, 31), true, true },
                new object[] { back.LicenseId, back.CustomerName, back.ProductName, back.ComputerName, back.ComputerUserName, back.GarviNixVersion,
                    back.OfficeId, back.IsSite, back.IsDeliveredDateUsed, back.EndDeliveredDate, back.IncludeLicenseTypeData, back.IncludeFPSData });
            // Both yields the selected modules, then the unselected ones, each comma list split
            // into entries.
            Assert.Equal(new[] { "Wall", "Roof", "Floor" }, back.GetModules(ModuleSelectedState.Both));
            Assert.Equal("", LicensesReportFilters.GetJSONStringFromLicensesReportFilters(null));
        }

        [Theory]
        [InlineData(ModuleSelectedState.Selected, "Wall,Roof", "Floor", "Wall|Roof")]
        [InlineData(ModuleSelectedState.Unselected, "Wall,Roof", "Floor", "Floor")]
        [InlineData(ModuleSelectedState.Both, "", "Floor", "Floor")]
        public void ReportFilterModulesFollowTheSelectedState(ModuleSelectedState state, string selected, string unselected, string expected)
        {
            var filters = new LicensesReportFilters("", null, null, null, null, "", "", null, false, selected, unselected,
                default(MaintenanceState), false, "", "", "", "", "", "", "", "", 0, default(ActivationState), false, false, false,
                FingerPrintsSearchState.None, default(FPSearchFilter), false, DateTime.MinValue, DateTime.MinValue,
                false, DateTime.MinValue, DateTime.MinValue, false, DateTime.MinValue, DateTime.MinValue, false, false, false, false);
            Assert.Equal(expected, string.Join("|", filters.GetModules(state)));
        }

        static DataRow FingerprintRow(string weeks)
        {
            var t = new DataTable();
            foreach (string c in new[] { "FPS_ID", "LIC_ID", "PRO_ID", "FPS_MAIL", "FPS_AUTOCADSN", "FPS_COMPUTER_NAME", "FPS_COMPUTER_USERNAME",
                "FPS_VOLUME_SERIAL_NUMBER", "FPS_WEEKS", "FPS_DATE_CREATION", "FPS_DATE_EXPIRATION", "FPS_GENERATOR_CVOLSN", "FPS_AUTOCAD_VERSION",
                "FPS_HSB_VERSION", "FPS_COMPUTER_OS", "FPS_LAST_VERSION_ALLOWED", "FPS_CONTACT", "FPS_PHONE_NUMBERS", "FPS_ORDER_ID",
                "FPS_REQUEST_CODE", "FPS_AUTHORIZATION_CODE", "FPS_ADESK_REQUEST_CODE", "FPS_ADESK_ACTIVATION_CODE" })
                t.Columns.Add(c);
            // Rows.Add maps values by position, so this list must stay in the column order above;
            // weeks lands in FPS_WEEKS and "C-123" in FPS_VOLUME_SERIAL_NUMBER.
            return t.Rows.Add("100", "40", "", "jo@acme.example", "", "PC1", "bob", "C-123", weeks, "2024-02-01 10:00:00", "2024-06-01 10:00:00",
                "G-9", "2025", "26.1", "Linux", "26", "Jo", "555", "A-1", "REQ", "AUTH", "", "");
        }

        [Fact]
        public void FingerprintRecordIsReadFromItsDataRow()
        {
            // The fingerprint data alone, as read from HSB_FPS without the licence behind it.
            Fingerprint fp = FPSManager.Instance.GetFingerprintFromFingerprintDataRow(FingerprintRow("17"), null, true, null);
            // Text fields are converted on read: FPS_ID "100" becomes 100 and FPS_DATE_EXPIRATION
            // "2024-06-01 10:00:00" becomes that DateTime.
            Assert.Equal(new object[] { 100, "PC1", "bob", "A-1", "Jo", "26", "26.1", new DateTime(2024, 6, 1, 10, 0, 0) },
                new object[] { fp.FPSId, fp.ComputerName, fp.UserName, fp.OrderId, fp.Contact, fp.LastVersionAllowed, fp.GalvatecVersion, fp.ExpirationDate });
            Assert.Equal(new[] { "C-123" }, fp.HardwareKeys);
            // A row whose weeks cannot be read is no fingerprint.
            Assert.Null(FPSManager.Instance.GetFingerprintFromFingerprintDataRow(FingerprintRow("many"), null, true, null));
        }

        /// <summary>Runs the test with the machine-wide LicenseRegistration files it names moved aside, and puts them back.</summary>
        static void WithLicenseFiles(Action test, params string[] names)
        {
            string dir = LicenseDataManager.Instance.LicenseRegistrationDirPath;
            Directory.CreateDirectory(dir);
            string keep = TestFolder.Make();
            foreach (string name in names)
                if (File.Exists(Path.Combine(dir, name))) File.Move(Path.Combine(dir, name), Path.Combine(keep, name));
            try { test(); }
            finally
            {
                foreach (string name in names)
                {
                    // File.Move throws when the target exists, so whatever the test wrote is
                    // deleted before the original is moved back. If no original existed, the
                    // directory is simply left without the file.
                    File.Delete(Path.Combine(dir, name));
                    if (File.Exists(Path.Combine(keep, name))) File.Move(Path.Combine(keep, name), Path.Combine(dir, name));
                }
            }
        }

        [Fact]
        public void LicenceLoginDataIsKeptPerPlatform()
        {
            WithLicenseFiles(() =>
            {
                LicenseDataManager data = LicenseDataManager.Instance;
                // The files are moved aside first, so the store starts empty and the refresh token
                // reads as "".
                Assert.Equal("", data.GetRefreshToken());
                Assert.True(data.SaveCredentials("jo@acme.example", "token-1", "refresh-1"));
                Assert.Equal(new[] { "jo@acme.example", "token-1", "refresh-1" }, new[] { data.GetUser(), data.GetToken(), data.GetRefreshToken() });

                Assert.True(data.SaveAllocatedId(PlatformType.ACA, "a-1"));
                Assert.True(data.SaveAllocatedId(PlatformType.RVT, "r-1"));
                // Saving ACA again replaces "a-1"; each platform keeps its own id, and MAK, never
                // saved, reads back as "".
                Assert.True(data.SaveAllocatedId(PlatformType.ACA, "a-2"));
                // An empty id is refused and the stored one stays.
                Assert.False(data.SaveAllocatedId(PlatformType.RVT, ""));
                Assert.Equal(new[] { "a-2", "r-1", "" },
                    new[] { data.GetAllocatedId(PlatformType.ACA), data.GetAllocatedId(PlatformType.RVT), data.GetAllocatedId(PlatformType.MAK) });

                Assert.False(data.SaveSecPass(""));
                Assert.Equal("", data.GetSecPass());
            }, "hsbCredentials.txt", "cysaRelData.txt", "hsbPassport.txt");
        }

        [Fact]
        public void ServerConnectionUrlsAreSavedAndReadBack()
        {
            string file = Path.Combine(TestFolder.Make(), "galvatecConnectionURLs.txt");
            var manager = evmeLin.Connections.ConnectionManager.Instance;
            string msg = "";
            // A missing file and a malformed file both return null, but with different messages.
            Assert.Null(manager.GetConnectionURLs(file, ref msg));
            Assert.Contains("could not be recovered", msg);

            var urls = new evmeLin.Connections.ConnectionURLs { ConnectionURLPaths = new[] { "https://lic1.vendor.example", "", "https://lic2.vendor.example" } };
            Assert.True(manager.SaveConnectionURLs(urls, file, ref msg), msg);
            evmeLin.Connections.ConnectionURLs back = manager.GetConnectionURLs(file, ref msg);
            // The empty middle path is dropped when the paths are joined.
            Assert.Equal("https://lic1.vendor.example,https://lic2.vendor.example", back.ConnectionPaths);

            File.WriteAllText(file, "{ not json");
            Assert.Null(manager.GetConnectionURLs(file, ref msg));
            Assert.Contains("could not be read", msg);
        }

        static SecurityPermit PermitFor(DateTime validUntil, string allowedPlatform, string hardware)
        {
            // The passport class of the licence client, filled as its reader would fill it.
            string major = AppInfo.MajorVersion.ToString();
            // The passport constructor is not public, so it is reached through reflection; these
            // arguments must match its parameter order and types exactly, or CreateInstance throws
            // MissingMethodException instead of building a passport.
            object passport = Activator.CreateInstance(typeof(SecurityPermit).Assembly.GetType("garviNix.cysaRel.SecurityPassport"),
                BindingFlags.Instance | BindingFlags.NonPublic, null, new object[]
                {
                    validUntil,
                    new ReadOnlyDictionary<string, int>(new Dictionary<string, int> { { "Wall", 1 } }),
                    new ReadOnlyDictionary<string, string>(new Dictionary<string, string> { { "Hardware", hardware } }),
                    new ReadOnlyCollection<PlatformVersion>(new List<PlatformVersion> { new PlatformVersion(allowedPlatform, major, ReleaseState.Release) }),
                    new ReadOnlyDictionary<PlatformType, int>(new Dictionary<PlatformType, int>()),
                    false
                }, null);
            // The permit is built for platform ACA, which is the platform every refusal reason in
            // the theory below names.
            return (SecurityPermit)Activator.CreateInstance(typeof(SecurityPermit), BindingFlags.Instance | BindingFlags.NonPublic, null,
                new object[] { passport, new AppInfo { PlatformCode = "ACA", ProductName = "garviNix26" } }, null);
        }

        [Theory]
        [InlineData(-1, "ACA", "token-of-another-machine", "expired")]
        [InlineData(30, "RVT", "token-of-another-machine", "Version is not allowed for ACA")]
        [InlineData(30, "ACA", "token-of-another-machine", "Not authorized to run ACA")]
        [InlineData(30, "aca", "", "Not authorized to run ACA")]
        public void PassportIsRefusedByExpiryVersionAndHardware(int days, string allowedPlatform, string hardware, string reason)
        {
            SecurityPermit permit = PermitFor(DateTime.Now.AddDays(days), allowedPlatform, hardware);
            Assert.False(permit.IsValid);
            Assert.Contains(reason, permit.IsInvalidReason);
            // A refused permit grants nothing: no modules and zero devices, even though the
            // passport lists Wall.
            Assert.Empty(permit.AllowedModules);
            Assert.Equal(0, permit.GetNumOfDevicesPerPlatform(PlatformType.ACA));
        }

        [Theory]
        [InlineData("ACA", "26", ReleaseState.Beta, "aca", "26", ReleaseState.Release, true)]
        [InlineData("ACA", "26", ReleaseState.Release, "ACA", "26", ReleaseState.Beta, false)]
        [InlineData("ACA", "26", ReleaseState.Development, "ACA", "26", ReleaseState.NotSet, false)]
        [InlineData("ACA", "26", ReleaseState.Development, "ACA", "27", ReleaseState.Release, false)]
        [InlineData("ACA", "26", ReleaseState.Development, "RVT", "26", ReleaseState.Release, false)]
        public void AllowedVersionCoversReleaseStatesUpToItsOwn(string code, string major, ReleaseState state, string runCode, string runMajor, ReleaseState runState, bool allowed)
        {
            Assert.Equal(allowed, new PlatformVersion(code, major, state).AllowsRunningVersion(new PlatformVersion(runCode, runMajor, runState)));
        }

        static bool UsesFingerprint(string folder, string fpName = "")
        {
            object settings = Activator.CreateInstance(typeof(SecurityPermit).Assembly.GetType("garviNix.cysaRel.SecuritySettings"),
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { fpName, "SecurityPortal.cfg", folder }, null);
            return (bool)settings.GetType().GetProperty("UseFingerPrint").GetValue(settings);
        }

        [Fact]
        public void SecuritySettingsChooseFingerprintLicensing()
        {
            string folder = TestFolder.Make();
            // With neither fingerprint.bmp nor the settings file in the folder, fingerprint
            // licensing is off.
            Assert.False(UsesFingerprint(folder));
            File.WriteAllText(Path.Combine(folder, "fingerprint.bmp"), "");
            Assert.True(UsesFingerprint(folder));
            // The settings file decides when it is there.
            File.WriteAllLines(Path.Combine(folder, "SecurityPortal.cfg"), new[] { "LogFile: \"portal.log\"", "UseFingerPrint: 0" });
            Assert.False(UsesFingerprint(folder));
            File.WriteAllLines(Path.Combine(folder, "SecurityPortal.cfg"), new[] { "UseFingerPrint: 1" });
            Assert.True(UsesFingerprint(folder));
        }

        [Fact]
        public void ActivationRequestIsMailedToTheSupportOffice()
        {
            var product = new Product(1, "Wall", "Wall 26", false, "", true);
            var office = new GalvatecOffice(1, "North", "licences@vendor.example", true);
            var request = new ActivationRequest(product, "Acme", "jo@acme.example", "Jo", "555", office, 40);
            string msg = "";
            Assert.True(syveZo.Notification.NotificationManager.Instance.SendActivationRequestMail(request, ref msg), msg);

            // The outbox is shared by the tests of this run: take this mail and remove it.
            string file = Directory.GetFiles(s.Outbox, "*.eml").Single(f => File.ReadAllText(f).Contains("Activation Request for 'Wall 26' from 'Acme'"));
            string mail = File.ReadAllText(file);
            // The mail is deleted right away so that later tests scanning the shared outbox do not
            // match it.
            File.Delete(file);
            Assert.Contains("To: licences@vendor.example", mail);
            Assert.Contains("License Id", mail);
            Assert.Contains("North", mail);

            // Without a support office there is nobody to send it to.
            Assert.False(syveZo.Notification.NotificationManager.Instance.SendActivationRequestMail(
                new ActivationRequest(product, "Acme", "jo@acme.example", "Jo", "555", null, 40), ref msg));
            Assert.Contains("support office", msg, StringComparison.OrdinalIgnoreCase);
        }
    }
}
