using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using alroLix;
using calvaTra.Applications;
using calvaTra.Licensing;
using calvaTra.Settings;
using calvaTra.Updating.Commands;
using calvaTra.Updating.Notifications;
using calvaTra.Utils.Registry;
using garviNix.cysaRel;
using Newtonsoft.Json;
using Xunit;
using zenraVio.Applications;
using zenraVio.Notification;

namespace Galvatec.Tests
{
    /// <summary>
    /// Tests of the settings file written by syleLio, the notifier checks it enables, update
    /// reminders and product permissions.
    /// </summary>
    public class NotifierTests
    {
        /// <summary>Runs syleLio.exe with its temp folder set to a new test folder; returns the settings files it wrote.</summary>
        static string[] RunSyleLio(string args)
        {
            string tmp = TestFolder.Make() + "/";
            // The exe is run through mono with a quoted path, so spaces in the output folder do
            // not split the argument.
            var info = new ProcessStartInfo("mono", "\"" + Path.Combine(WebStandIn.OutDir, "syleLio.exe") + "\" " + args) { UseShellExecute = false };
            // Makes mono resolve Windows-style paths regardless of separator and case.
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            // Under mono the temp path comes from TMPDIR, so the settings file lands in the test
            // folder.
            info.EnvironmentVariables["TMPDIR"] = tmp;
            // Web requests that honour the proxy go to a local port and never leave the machine.
            info.EnvironmentVariables["http_proxy"] = "http://127.0.0.1:9";
            using (Process p = Process.Start(info))
            {
                // A 60 s limit fails the test instead of leaving it hanging on a stuck process.
                Assert.True(p.WaitForExit(60000));
                Assert.Equal(0, p.ExitCode);
            }
            return Directory.GetFiles(tmp, "PVsNotificationSettings_*.xml");
        }

        // syleLio writes the settings for alroLix (no alroLix is installed here, so it stops after the file);
        // the notifier engine reads the file and picks the checks the option enabled.
        [Theory]
        [InlineData("", "", true, true)]                           // no product: every check
        [InlineData("\" \" Updating", "", true, false)]          // as 047 PVsNotificationManager starts it
        [InlineData("garviNix26 Expiration", "garviNix26", false, true)]
        [InlineData("garviNix26 NoSuchOption", "garviNix26", true, true)] // unknown option: check all
        public void SyleLioSettingsFileDecidesWhatTheNotifierChecks(string args, string product, bool updating, bool expiration)
        {
            string[] files = RunSyleLio(args);
            // Exactly one settings file per run; a second file would mean a leftover or a second
            // write.
            Assert.Single(files);

            string msg = "";
            PVsNotificationSettings settings = GarviNixPVsNotificationsManager.Instance.GetPVsNotificationSettings(files[0], ref msg);
            Assert.NotNull(settings);
            Assert.Equal(updating, GarviNixPVsNotificationsManager.Instance.IsUpdatingCheckNeeded(settings.PVsUpdatingSettingsAssociated));
            Assert.Equal(expiration, GarviNixPVsNotificationsManager.Instance.IsExpirationCheckNeeded(settings.PVsExpirationSettingsAssociated));
            // The product names are joined with commas; with no product the list is empty.
            Assert.Equal(product, string.Join(",", settings.PVsExpirationSettingsAssociated.SpecificProductNamesToCheck));
            // The display type is UpdateNotification whatever the arguments.
            Assert.Equal(MessageDisplayType.UpdateNotification, settings.PVsUpdatingSettingsAssociated.MessageDisplayTypeAssociated);
        }

        [Fact]
        public void NotifierRefusesAMissingSettingsFileAndUsesDefaultsWithoutOne()
        {
            string msg = "";
            // A missing file gives null and a message, not defaults.
            Assert.Null(GarviNixPVsNotificationsManager.Instance.GetPVsNotificationSettings(Path.Combine(TestFolder.Make(), "none.xml"), ref msg));
            Assert.Contains("does not exist", msg);

            // An empty path is not treated as missing: it yields default settings.
            PVsNotificationSettings defaults = GarviNixPVsNotificationsManager.Instance.GetPVsNotificationSettings("", ref msg);
            Assert.True(GarviNixPVsNotificationsManager.Instance.IsExpirationCheckNeeded(defaults.PVsExpirationSettingsAssociated));
            // checked today: the daily check is not due again, unless forced
            defaults.PVsUpdatingSettingsAssociated.LastUpdatesCheckingDate = DateTime.Now;
            Assert.False(GarviNixPVsNotificationsManager.Instance.IsUpdatingCheckNeeded(defaults.PVsUpdatingSettingsAssociated));
            defaults.PVsUpdatingSettingsAssociated.ForceToCheckUpdatingInAnyCase();
            Assert.True(GarviNixPVsNotificationsManager.Instance.IsUpdatingCheckNeeded(defaults.PVsUpdatingSettingsAssociated));
        }

        /// <summary>
        /// Reaches a non-public instance method by name; renaming or changing its signature breaks
        /// this at run time.
        /// </summary>
        static bool IsUpdateCheckRequired(AppInfo appInfo) =>
            (bool)typeof(UpdateNotificationsManager).GetMethod("IsUpdateCheckRequired", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(UpdateNotificationsManager.Instance, new object[] { appInfo });

        // Postponing stores the next reminder in the registry; the update check waits for it.
        [Fact]
        public void PostponeSetsTheReminderDateTheUpdateCheckWaitsFor()
        {
            // A fresh product name per run keeps registry values from earlier runs out of the
            // test.
            var appInfo = new AppInfo { ProductName = "NotifierTest" + Guid.NewGuid().ToString("N"), ProductDisplayName = "Notifier test" };
            Assert.True(IsUpdateCheckRequired(appInfo));

            var reminder = new UpdateReminder(ReminderTime.Weeks, 3);
            bool? closeDialog = null;
            var command = new PostponeUpdateCommand();
            command.PostponeUpdateFinished += b => closeDialog = b;
            command.Execute(new PostponeUpdateData(appInfo, reminder, true));

            // The finished event must fire with true.
            Assert.True(closeDialog);
            double days = (RegistryTools.Instance.GetUpdateReminderDateFromRegistry(appInfo) - DateTime.Now).TotalDays;
            // 3 weeks is 21 days; the lower bound leaves room for time passing between writing and
            // reading.
            Assert.InRange(days, 20.9, 21);
            Assert.False(IsUpdateCheckRequired(appInfo));
        }

        [Fact]
        public void ReminderUnitsAreClampedToTheChosenUnit()
        {
            var reminder = new UpdateReminder(ReminderTime.Weeks, 10) { MaximumWeeks = 4 };
            // Asking for 10 weeks is clamped to MaximumWeeks 4.
            reminder.UnitsOfTime = 10;
            Assert.Equal(4, reminder.UnitsOfTime);
            reminder.ReminderTime = ReminderTime.Never;
            // Never has no units, and its reminder date is about ten years away, 3651 to 3653
            // days.
            Assert.Equal(0, reminder.UnitsOfTime);
            Assert.InRange((UpdateReminder.GetDateTimeFromUpdateReminder(reminder) - DateTime.Now).TotalDays, 3651, 3653);
            reminder.ReminderTime = ReminderTime.Days;
            // Switching to Days resets the units to 1.
            Assert.Equal(1, reminder.UnitsOfTime);
        }

        // The user's permissions as the licence service sends them, mapped onto a product's modules.
        [Fact]
        public void PermissionsMapAProductToItsPlatformModules()
        {
            var perms = JsonConvert.DeserializeObject<UserAppsPermissions>(@"{ email: 'u@example.org', userPlatformPermissions: [
                { platform: { name: 'garviNix', shortName: 'ACA' },
                  modules: [ { _id: 'm1', fullName: 'Walls' }, { _id: 'm2', fullName: 'Roofs' }, { _id: 'm1', fullName: 'Walls' } ],
                  productPermissions: [ { productVersion: { _id: '7', name: 'ELE1921' }, versionAllowed: 'Release' } ] },
                { platform: { name: 'onRevit', shortName: 'RVT' },
                  modules: [ { _id: 'm9', fullName: 'Revit link' } ],
                  productPermissions: [ { productVersion: { _id: '8', name: 'RVT2024' } } ] } ] }");

            var modules = ProductManager.Instance.GetProductModuleIdsAndNames(perms, "ele1921");
            // m1 appears twice in the modules but is listed once, in first-seen order. The
            // lower-case "ele1921" matches "ELE1921".
            Assert.Equal(new[] { "m1", "m2" }, modules.Keys.ToArray());
            Assert.Equal(new[] { "Walls", "Roofs" }, modules.Values.ToArray());
            Assert.Equal("RVT", ProductManager.Instance.GetUserPlatformPermissionByProduct(perms, "RVT2024").platform.shortName);
            // A product with no permission gives an empty map, not null.
            Assert.Empty(ProductManager.Instance.GetProductModuleIdsAndNames(perms, "NOT-LICENSED"));
        }

        // Without a security passport on this machine it is no user version: the update checks do not run.
        [Fact]
        public void UpdateChecksStayBehindTheLicence()
        {
            Assert.False(LicensingManager.Instance.IsUserVersion());
            // Without a user version no permissions are fetched: the result is null.
            Assert.Null(LicensingManager.Instance.GetUserAppsPermissions().Result);
        }
    }
}
