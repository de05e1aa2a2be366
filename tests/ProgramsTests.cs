using System;
using System.IO;
using Microsoft.Win32;
using Xunit;
using zenraVio.galvatecRegistry;

namespace Galvatec.Tests
{
    public class MibeZaTests
    {
        static int Run(params string[] args) =>
            (int)typeof(mibeZa.StartUpManager).Assembly.EntryPoint.Invoke(null, new object[] { args });

        static string Write(string dir, string name, RegistryOperation op)
        {
            string path = Path.Combine(dir, name);
            Assert.True(RegistryOperation.SerializeRegistryOperation(op, path));
            return path;
        }

        [Fact]
        public void AppliesCreateSetAndDeleteUnderLocalMachine()
        {
            string dir = TestFolder.Make();
            string parent = @"SOFTWARE\GalvatecTests\", name = Guid.NewGuid().ToString("N");
            var key = new RegistrySubKeyData(parent, name, RegistryPlatform.x64);

            Assert.Equal(0, Run(Write(dir, "create.xml", new RegistryOperation(RegistryOperationOption.CreateSubKeyInLocalMachine, key))));
            using (RegistryKey rk = Registry.LocalMachine.OpenSubKey(parent + name))
                Assert.NotNull(rk);

            var value = new RegistryValueData(parent + name, "DisplayName", "talneNex", RegistryPlatform.x64, RegistryValueKind.String);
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
            Assert.Equal(-1, Run());
            Assert.Equal(-1, Run(Path.Combine(dir, "missing.xml")));
            Assert.Equal(-1, Run(Write(dir, "create.txt", new RegistryOperation(RegistryOperationOption.CreateSubKeyInLocalMachine, key))));
            // the data must match the option: a subkey for SetValue is refused
            Assert.Equal(-1, Run(Write(dir, "set.xml", new RegistryOperation(RegistryOperationOption.SetValueToLocalMachine, key))));
            using (RegistryKey rk = Registry.LocalMachine.OpenSubKey(key.KeyPath))
                Assert.Null(rk);
        }
    }
}
