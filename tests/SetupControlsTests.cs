using System.Collections.Generic;
using System.IO;
using dalvoFen.SetupControls.ViewModels;
using Xunit;

namespace Galvatec.Tests
{
    public class SetupControlsTests
    {
        // 049: a company folder that already holds company content may not be installed over.
        [Fact]
        public void CompanyFolderWithContentCannotBeInstalledOver()
        {
            // Both folders are new. Only "used" gets company content, a settings file under
            // Abbund.
            string empty = TestFolder.Make(), used = TestFolder.Make();
            Directory.CreateDirectory(Path.Combine(used, "Abbund"));
            File.WriteAllText(Path.Combine(used, "Abbund", "settings.xml"), "<x/>");

            var vm = new CompanyDirectoryInstallationUCVM();
            var changed = new List<string>();
            vm.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            // Setting the used folder first and the empty one second makes the enabled state
            // change, which must raise PropertyChanged.
            vm.CompanyDirPath = used;
            Assert.False(vm.IsInstallCompanyFolderOptEnabled);
            Assert.False(vm.InstallCompanyFolder);
            vm.CompanyDirPath = empty;
            Assert.True(vm.IsInstallCompanyFolderOptEnabled);
            Assert.True(vm.InstallCompanyFolder);
            Assert.Contains("IsInstallCompanyFolderOptEnabled", changed);
        }
    }
}
