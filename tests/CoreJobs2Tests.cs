/*
 * Exercises core zenraVio helpers through xUnit: compression, serialization and hex round-trips,
 * token rewriting in ManagedText, XML settings, file versions read from compiled .arx assemblies
 * and zips, proxy settings and registry operations, property ordering, connection settings, e-mail
 * checks, module dependences and version folder names. Tests that change shared state (registry
 * values, static singletons, private fields of singletons) save it first and put it back in a
 * finally block, so later tests see the original state. The classes sit in the "WinForms" or
 * "Services" xUnit collections, and xUnit runs the tests of one collection one after another, not
 * in parallel. ConnectionSettings2Tests gets the ServiceStandIns collection fixture through its
 * constructor.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using Xunit;
using zenraVio;
using zenraVio.Applications;
using zenraVio.galvatecRegistry;

namespace Galvatec.Tests
{
    /// <summary>
    /// More jobs of the core (047) that run here without the service stand-ins: packing and
    /// serialization, XML settings, garviNix versions, proxy settings, registry operations through
    /// mibeZa, property ordering.
    /// </summary>
    [Collection("WinForms")]
    public class CoreJobs2Tests
    {
        [Fact]
        public void CompressionManagerRoundTripsTextAndRefusesWhatItDidNotWrite()
        {
            // 200 repeats give the compressor enough redundancy to shrink the text, and the
            // umlauts, dash and CJK character check that non-ASCII text survives the round trip.
            string text = string.Concat(Enumerable.Repeat("Wand ÄÖÜ – 壁 ", 200));
            string packed = zenraVio.Compression.CompressionManager.Instance.Compress(text);
            // The size check holds only because the input repeats; a short text could come back
            // longer once packed.
            Assert.True(packed.Length < text.Length);
            Assert.Equal(text, zenraVio.Compression.CompressionManager.Instance.Decompress(packed));
            // The empty string is expected to round-trip to the empty string rather than fail.
            Assert.Equal("", zenraVio.Compression.CompressionManager.Instance.Decompress(zenraVio.Compression.CompressionManager.Instance.Compress("")));
            // Input that is not Base64 is expected to throw FormatException, not to return an
            // empty result.
            Assert.Throws<FormatException>(() => zenraVio.Compression.CompressionManager.Instance.Decompress("not base64!"));
        }

        [Fact]
        public void SerializationManagerRoundTripsObjectsThroughBase64()
        {
            var sm = zenraVio.Serialization.SerializationManager.Instance;
            // A Hashtable holding a ProductVersion checks that a nested object keeps its three
            // numbers through the binary form.
            var table = new System.Collections.Hashtable { { "Walls", new ProductVersion(26, 1, 418) } };
            var back = (System.Collections.Hashtable)sm.DeserializeObjectFromBase64(sm.SerializeObjectAsBase64String(table));
            ProductVersion pv = (ProductVersion)back["Walls"];
            Assert.Equal(new[] { 26, 1, 418 }, new[] { pv.Version, pv.ServicePack, pv.Build });

            // Null serializes to "", "" deserializes to null, and bytes that are not a serialized
            // stream give null instead of an exception.
            Assert.Equal("", sm.SerializeObjectAsBase64String(null));
            Assert.Null(sm.DeserializeObjectFromBase64(""));
            Assert.Null(sm.DeserializeObjectFromBase64(Convert.ToBase64String(new byte[] { 1, 2, 3 })));
            // The XML form is Base64 of the XmlSerializer text.
            string xml = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(sm.SerializeObjectAsBase64(new ProductVersion(3, 2, 1)).ToString()));
            // Only the root element name is checked, so attribute and element layout may change
            // freely.
            Assert.Contains("<ProductVersion", xml);
        }

        [Fact]
        public void AnOfficeKeepsItsDataThroughABinaryRoundTrip()
        {
            var sm = zenraVio.Serialization.SerializationManager.Instance;
            // The office goes through the same binary Base64 path as the Hashtable above.
            var office = (zenraVio.Locations.GalvatecOffice)sm.DeserializeObjectFromBase64(
                sm.SerializeObjectAsBase64String(new zenraVio.Locations.GalvatecOffice(3, "North", "licences@vendor.example", true)));
            // Joining the four fields into one string makes a failure show every field at once.
            Assert.Equal("3|North|licences@vendor.example|True", string.Join("|", office.officeId, office.officeName, office.LicenseRegistrationMailAddresses, office.IsMain));
        }

        [Fact]
        public void HexTextDecodesBackToTheEncodedText()
        {
            var em = zenraVio.Encoding.EncodingManager.Instance;
            // é and ÿ are beyond ASCII, so the hex encoding must cover more than one byte per
            // character or a code page that holds them.
            Assert.Equal("Wand é ÿ", em.ConvertHexadecimalTextToText(em.ConvertTextToHexadecimalText("Wand é ÿ")));
        }

        [Fact]
        public void ManagedTextCollectsEveryTokenAndWritesTheirNewTextBack()
        {
            // The third token spans newlines, so the expected token texts show that BuildTokens
            // trims the text between the keys.
            var text = new ManagedText("<A>one</A><A>two</A>\n<A>three\n</A>\n<A>four</A>");
            text.BuildTokens("<A>", "</A>");
            Assert.Equal(new[] { "one", "two", "three", "four" }, text.Tokens.Cast<Token>().Select(t => t.Text));

            foreach (Token token in text.Tokens)
                token.Text = token.Text.ToUpperInvariant() + "!";
            string msg = "";
            // ModifyTokensContentInText reports its failure reason through msg, which becomes the
            // assertion message.
            Assert.True(text.ModifyTokensContentInText(ref msg), msg);
            // THREE! has no newline after it, so the whole text between the keys, newlines
            // included, is replaced by the token's new text.
            Assert.Equal("<A>ONE!</A><A>TWO!</A>\n<A>THREE!</A>\n<A>FOUR!</A>", text.Text);
        }

        [Fact]
        public void XmlSettingsReadsTheRootsChildElements()
        {
            string file = Path.Combine(TestFolder.Make(), "Settings.xml");
            // The file holds surrounding spaces, a duplicate Server element and an empty element
            // to test each rule at once.
            File.WriteAllText(file, "<Settings><Server>  127.0.0.1 </Server><Port>21</Port><Empty/><Server>other</Server></Settings>");
            var settings = new zenraVio.Xml.Settings(file);
            // Only the first Server counts, its value is trimmed, and the empty element gives no
            // entry.
            Assert.Equal(new[] { "Server=127.0.0.1", "Port=21" }, settings.Entries.Select(e => e.Key + "=" + e.Value).ToArray());

            // A missing file and, below, a truncated document both yield no entries instead of
            // throwing.
            Assert.Empty(new zenraVio.Xml.Settings(file + ".missing").Entries);
            File.WriteAllText(file, "<Settings><Server>");
            Assert.Empty(new zenraVio.Xml.Settings(file).Entries);
        }

        /// <summary>
        /// Compiles an empty class with CodeDOM into a real assembly at path, so the .arx file
        /// carries a file version that version readers can find.
        /// </summary>
        static void CompileVersionedDll(string path, string version)
        {
            var cr = new Microsoft.CSharp.CSharpCodeProvider().CompileAssemblyFromSource(
                new System.CodeDom.Compiler.CompilerParameters(new string[0], path),
                "[assembly: System.Reflection.AssemblyFileVersion(\"" + version + "\")] public class Arx { }");
            // Failing here keeps a compiler error from looking like a wrong version result later.
            Assert.False(cr.Errors.HasErrors);
        }

        [Fact]
        public void GarviNixVersionIsTheHighestGalvatecArxFileOfTheArxFolders()
        {
            string root = TestFolder.Make();
            // Folder and file names differ in case ("ARX26", "Arx27", "galvatec_arx27"), so the
            // match must ignore case.
            CompileVersionedDll(Path.Combine(Directory.CreateDirectory(Path.Combine(root, "ARX26")).FullName, "Galvatec_Arx26.arx"), "26.3.7");
            CompileVersionedDll(Path.Combine(Directory.CreateDirectory(Path.Combine(root, "Arx27")).FullName, "galvatec_arx27.arx"), "27.1.5");
            // Only ARX* folders and GALVATEC_ARX* files count.
            CompileVersionedDll(Path.Combine(Directory.CreateDirectory(Path.Combine(root, "Old")).FullName, "Galvatec_Arx99.arx"), "99.0.0");
            CompileVersionedDll(Path.Combine(root, "Arx27", "Other28.arx"), "28.0.0");

            ProductVersion pv = GarviNixFilesManager.Instance.GetGarviNixVersion(root);
            // 27.1.5 wins over 26.3.7; the 99.0.0 file in "Old" and Other28.arx are outside the
            // counted names and must not win.
            Assert.Equal(new[] { 27, 1, 5 }, new[] { pv.Version, pv.ServicePack, pv.Build });
            // A root that does not exist gives version 0.0.0 rather than an exception.
            pv = GarviNixFilesManager.Instance.GetGarviNixVersion(Path.Combine(root, "missing"));
            Assert.Equal(new[] { 0, 0, 0 }, new[] { pv.Version, pv.ServicePack, pv.Build });
        }

        // A copy of the zip that an earlier failed call left in the shared temp folder is overwritten.
        [Fact]
        public void GarviNixVersionOfAZipFolderIsReadOverALeftoverCopy()
        {
            // The content folder is made in a separate test folder so the zip, built with
            // includeBaseDirectory true, holds a Galvatec_arx26 directory at its top.
            string root = TestFolder.Make(), content = Directory.CreateDirectory(Path.Combine(TestFolder.Make(), "Galvatec_arx26")).FullName;
            CompileVersionedDll(Path.Combine(content, "Galvatec_arx26.arx"), "26.3.7");
            string zip = Path.Combine(root, "Galvatec_arx26.zip");
            System.IO.Compression.ZipFile.CreateFromDirectory(content, zip, System.IO.Compression.CompressionLevel.Optimal, true);
            // Empty files with other galvatec_ zip names lie beside the real zip; the call must
            // read the version without showing a message for them.
            File.WriteAllText(Path.Combine(root, "galvatec_Content.zip"), "");
            File.WriteAllText(Path.Combine(root, "galvatec_Maps.zip"), "");
            // The leftover copy goes to the shared TempArxFile folder; overwrite true keeps
            // repeated runs from failing on an existing file.
            File.Copy(zip, Path.Combine(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "TempArxFile")).FullName, "Galvatec_arx26.zip"), true);

            // ModalCloser runs the call and records the text of every dialog it closes, so a shown
            // message fails the test instead of blocking it.
            var closer = new ModalCloser();
            var v = closer.Run(() => GarviNixFilesManager.Instance.GetGarviNixVerFromZipFilesDir(root));
            Assert.True(closer.Texts.Count == 0, closer.AllText);
            Assert.Equal(new[] { 26, 3, 7 }, new[] { v.Version, v.ServicePack, v.Build });
        }

        // The token is the whole text between the keys, also when it follows the initial key directly.
        [Fact]
        public void TokenIsTheWholeTextBetweenTheKeys()
        {
            // Both implementations of the token lookup are expected to return the same text for
            // the same input.
            Assert.Equal("26.1", TextManager.GetTokenContainsFromText("Product <Version>26.1</Version>", "<Version>", "</Version>"));
            Assert.Equal("26.1", zenraVio.Text.RTFtoHTML.GetTokenContainsFromText("Product <Version>26.1</Version>", "<Version>", "</Version>"));
        }

        [Fact]
        public void ProxySettingsSavedToTheRegistryAreReadBack()
        {
            string path = GalvatecIO.LordaLioRegPath + @"\GARVINIX\ProxySettings";
            // These are every value the proxy code touches, so all of them can be saved and
            // restored.
            string[] names = { "PROXY_SETTINGS_ENABLED", "HOST", "PORT", "USE_ANONYMOUS_USER", "USERNAME", "PASSWORD", "DOMAIN", "SHOW_PROXY_CONFIGURATION_MESSAGE" };
            object[] before;
            using (RegistryKey rk = Registry.CurrentUser.CreateSubKey(path))
                before = names.Select(n => rk.GetValue(n)).ToArray();
            try
            {
                // As FrmProxy saves them.
                Assert.True(GalvatecIO.SetProxySettingsInReg(true, "127.0.0.1", "3128", false, "builder", "secret", "SITE"));
                // Turning off the configuration message is checked below as ShowProxyConfigMessage
                // False.
                Assert.True(GalvatecIO.SetShowProxyConfigMessage(false));
                Assert.True(Proxy.ProxyEnable);
                Assert.True(Proxy.GetProxySettingsFromReg());
                Assert.Equal("127.0.0.1|3128|False|builder|secret|SITE|False|True",
                    string.Join("|", Proxy.ProxyHost, Proxy.ProxyPort, Proxy.UseAnonymousUser, Proxy.ProxyUserName, Proxy.ProxyPassword, Proxy.ProxyDomain, Proxy.ShowProxyConfigMessage, Proxy.ProxyEnable));
                // ProxyUri is built from host and port as an http URI with a trailing slash.
                Assert.Equal("http://127.0.0.1:3128/", Proxy.ProxyUri);
                Assert.Equal(new Uri("http://127.0.0.1:3128/"), Proxy.GetProxy().Address);
                // Asking for Basic credentials on the proxy address returns the user, password and
                // domain saved above.
                System.Net.NetworkCredential account = Proxy.GetProxy().Credentials.GetCredential(new Uri("http://127.0.0.1:3128/"), "Basic");
                Assert.Equal("builder|secret|SITE", string.Join("|", account.UserName, account.Password, account.Domain));

                // A port that is no number reads as 0.
                Assert.True(GalvatecIO.SetProxySettingsInReg(false, "proxy.local", "port", true, "", "", ""));
                // Saving with enabled false must clear ProxyEnable at once, without a new read
                // from the registry.
                Assert.False(Proxy.ProxyEnable);
                Assert.Equal(0, GalvatecIO.GetProxyPort());
                Assert.True(GalvatecIO.ProxyUseAnonymousUser());
                Assert.False(GalvatecIO.GetPxoxySettingsEnabled());
            }
            finally
            {
                // Values absent before are deleted (false ignores a value already missing), the
                // others are written back.
                using (RegistryKey rk = Registry.CurrentUser.CreateSubKey(path))
                    for (int i = 0; i < names.Length; i++)
                        if (before[i] == null)
                            rk.DeleteValue(names[i], false);
                        else
                            rk.SetValue(names[i], before[i]);
                // Re-reading updates the static Proxy state so later tests do not see the values
                // written here.
                Proxy.GetProxySettingsFromReg();
            }
        }

        [Fact]
        public void RegistryOperationsRunThroughMibeZa()
        {
            // mibeZa.exe is expected next to the test output.
            string mibeZa = Path.Combine(WebStandIn.OutDir, "mibeZa.exe");
            // A fresh GUID names the subkey so runs never share a key; writing under
            // HKEY_LOCAL_MACHINE generally needs administrator rights.
            var key = new RegistrySubKeyData(@"SOFTWARE\GalvatecTests\", Guid.NewGuid().ToString("N"), RegistryPlatform.x64);
            try
            {
                Assert.True(GalvatecIO.RunRegistryOperation(new RegistryOperation(RegistryOperationOption.CreateSubKeyInLocalMachine, key), mibeZa));
                using (RegistryKey rk = Registry.LocalMachine.OpenSubKey(key.KeyPath))
                    Assert.NotNull(rk);
                Assert.True(GalvatecIO.RunRegistryOperation(new RegistryOperation(RegistryOperationOption.SetValueToLocalMachine,
                    new RegistryValueData(key.KeyPath, "DisplayName", "Walls", RegistryPlatform.x64, RegistryValueKind.String)), mibeZa));
                using (RegistryKey rk = Registry.LocalMachine.OpenSubKey(key.KeyPath))
                    Assert.Equal("Walls", rk.GetValue("DisplayName"));

                // mibeZa refuses data that does not match the option; a missing mibeZa runs nothing.
                Assert.False(GalvatecIO.RunRegistryOperation(new RegistryOperation(RegistryOperationOption.SetValueToLocalMachine, key), mibeZa));
                // A path to a missing mibeZa must give false without touching the key, which the
                // next delete proves still exists.
                Assert.False(GalvatecIO.RunRegistryOperation(new RegistryOperation(RegistryOperationOption.DeleteKeyFromLocalMachine, key), mibeZa + ".missing"));
                Assert.True(GalvatecIO.RunRegistryOperation(new RegistryOperation(RegistryOperationOption.DeleteKeyFromLocalMachine, key), mibeZa));
                using (RegistryKey rk = Registry.LocalMachine.OpenSubKey(key.KeyPath))
                    Assert.Null(rk);
            }
            finally
            {
                // DeleteSubKeyTree with false does not throw when the delete above already removed
                // the key.
                Registry.LocalMachine.DeleteSubKeyTree(key.KeyPath, false);
            }
        }

        /// <summary>
        /// Three properties carry PropertyOrder values (-1, 1, 2) and two carry none, to test both
        /// orders together.
        /// </summary>
        class Wall
        {
            [zenraVio.Property.PropertyOrder(2)] public int Height { get; set; }
            public string Name { get; set; }
            public string Code { get; set; }
            [zenraVio.Property.PropertyOrder(1)] public int Width { get; set; }
            [zenraVio.Property.PropertyOrder(-1)] public int Id { get; set; }
        }

        [Fact]
        public void PropertySorterOrdersByPropertyOrderThenName()
        {
            PropertyDescriptorCollection pdc = new zenraVio.Property.PropertySorter().GetProperties(null, new Wall(), null);
            // Id (-1) comes first, then Code and Name sorted by name, then Width (1) and Height
            // (2), so properties without the attribute rank as if ordered 0.
            Assert.Equal(new[] { "Id", "Code", "Name", "Width", "Height" }, pdc.Cast<PropertyDescriptor>().Select(p => p.Name).ToArray());
        }
    }

    /// <summary>Connection settings read again by ConnectionSettingsManager's static constructor, with the web stand-in as proxy.</summary>
    [Collection("Services")]
    public class ConnectionSettings2Tests
    {
        readonly ServiceStandIns m_standIns;
        /// <summary>
        /// xUnit passes the collection's shared ServiceStandIns fixture to each test instance.
        /// </summary>
        public ConnectionSettings2Tests(ServiceStandIns standIns) { m_standIns = standIns; }

        [Fact]
        public void LocalSettingsAreReadAndANewerWebCopyReplacesThem()
        {
            Type type = typeof(zenraVio.Settings.ConnectionSettingsManager);
            // The private static m_Instance is kept so the singleton can be put back after the
            // static constructor is run again.
            System.Reflection.FieldInfo instance = type.GetField("m_Instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
            object kept = instance.GetValue(null);
            string web = Path.Combine(m_standIns.WebRoot, "ConnectionSettings", "garvinixConnectionSettings.json");
            try
            {
                ConnectionSettingsFile.Write();
                // Invoking the type initializer again makes the static constructor re-read the
                // settings file written just before.
                type.TypeInitializer.Invoke(null, null);
                var cs = zenraVio.Settings.ConnectionSettingsManager.Instance;
                Assert.Equal(19, cs.Version);
                // Both links are built from ConnectionSettingsFile.Host, showing the values come
                // from the written file.
                Assert.Equal("http://" + ConnectionSettingsFile.Host + "/zenreZa/Service1.asmx", cs.HsbValidationServiceHttpLink);
                Assert.Equal("ftp://" + ConnectionSettingsFile.Host + "/webroot/hsbDOWNLOAD/Temp", cs.HsbTempDownloadConnectionSettings.FTPPath);

                // The web copy named by the local file, at a newer version, wins and is saved locally.
                Directory.CreateDirectory(Path.GetDirectoryName(web));
                // The web copy equals the local file but with Version 20, so only the version
                // decides which copy wins.
                File.WriteAllText(web, File.ReadAllText(ConnectionSettingsFile.FilePath).Replace("\"Version\":19", "\"Version\":20"));
                type.TypeInitializer.Invoke(null, null);
                Assert.Equal(20, zenraVio.Settings.ConnectionSettingsManager.Instance.Version);
                // Version is the first field of the JSON, so the text before the first comma must
                // hold 20 once the web copy is saved locally.
                Assert.Contains("20", File.ReadAllText(ConnectionSettingsFile.FilePath).Split(',')[0]);
            }
            finally
            {
                // The web copy is removed and the local file rewritten so later tests read version
                // 19 again.
                File.Delete(web);
                ConnectionSettingsFile.Write();
                instance.SetValue(null, kept);
            }
        }

        // The built-in defaults (no local file, no web copy) reach every service over https; the
        // security service's WSHttpBinding (Transport security) takes https only.
        [Fact]
        public void BuiltInDefaultsReachEveryServiceOverHttps()
        {
            // Calls the non-public instance constructor with the single argument true, which
            // builds the settings without reading a file or the web.
            var defaults = (zenraVio.Settings.ConnectionSettingsManager)Activator.CreateInstance(typeof(zenraVio.Settings.ConnectionSettingsManager),
                System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new object[] { true }, null);
            Assert.All(defaults.ConnectionSettingsAssociated, cs => Assert.StartsWith("https://", cs.HttpPath));
        }
    }

    /// <summary>Core jobs that read the connection settings: mail addresses, modules of the Validation service.</summary>
    [Collection("Services")]
    public class CoreServices2Tests
    {
        [Theory]
        [InlineData("user@vendor.example", true)]
        [InlineData(" user@vendor.example", true)]
        [InlineData("user name@vendor.example", false)]
        [InlineData("user@vendor.example.", false)]
        [InlineData("user@vendor.example>", false)]
        public void AnEmailAddressIsValidOnlyAsAWhole(string address, bool valid)
        {
            // A leading space passes, but a space, a trailing dot or a trailing '>' anywhere else
            // must make the address invalid.
            Assert.Equal(valid, new Email().IsEmailValid(address));
        }

        // AllModules was read first (modules without general dependences): the load with them still gives Roof its parent Wall.
        [Fact]
        public void ModulesWithGeneralDependenciesReplaceTheModulesReadBefore()
        {
            var web = zenraVio.DataBase.GALVATECUserFPWeb.Instance;
            // These three private fields of the GALVATECUserFPWeb singleton supply the module
            // data; they are saved and restored around the test.
            var fields = new[] { "m_dsAllProductsStructure", "m_dsModulesWithGeneralDependeces", "m_dsZipFilesWithModuleInfo" }
                .Select(n => web.GetType().GetField(n, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)).ToArray();
            object[] kept = fields.Select(f => f.GetValue(web)).ToArray();
            var structure = new System.Data.DataSet();
            // The MODULE table gives Wall id 10 and Roof id 11.
            structure.Tables.Add("MODULE").Columns.AddRange(new[] { "ID", "MODULE", "DESCRIPTION" }.Select(c => new System.Data.DataColumn(c)).ToArray());
            structure.Tables[0].Rows.Add("10", "Wall", "");
            structure.Tables[0].Rows.Add("11", "Roof", "");
            var dependences = new System.Data.DataSet();
            dependences.Tables.Add().Columns.AddRange(new[] { "MOD_ID", "MOD_DEPENDENCE_ID" }.Select(c => new System.Data.DataColumn(c)).ToArray());
            // Roof (11) depends on Wall (10).
            dependences.Tables[0].Rows.Add("11", "10");
            try
            {
                fields[0].SetValue(web, structure);
                fields[1].SetValue(web, dependences);
                fields[2].SetValue(web, new System.Data.DataSet());
                // ModuleManager is built through its non-public constructor so the test gets its
                // own instance.
                ModuleManager modules = (ModuleManager)Activator.CreateInstance(typeof(ModuleManager), true);
                // AllModules is pre-filled with a Roof that has no parents, as if read before the
                // dependences.
                modules.AllModules = new System.Collections.Hashtable { { "Roof", new Module(11, "Roof", false, "", new System.Collections.Hashtable()) } };
                Module roof = (Module)modules.GetAllModulesWithGeneralDependencies()["Roof"];
                // The returned Roof must carry parent 10 as an int, so the module from AllModules
                // was replaced rather than kept.
                Assert.Equal(new object[] { 10 }, roof.ParentModuleIds.ToArray());
            }
            finally
            {
                for (int i = 0; i < fields.Length; i++)
                    fields[i].SetValue(web, kept[i]);
            }
        }
    }

    /// <summary>Download locations (CDownloadLocationManager reads its remote folders from the Validation stand-in).</summary>
    [Collection("Services")]
    public class DownloadLocations2Tests
    {
        // The version folders of the download server and of a local server, as LocalServerProduct reads them.
        [Theory]
        [InlineData("V26.1", softVersionType.Release, "26.1.0")]
        [InlineData("vu26.2", softVersionType.UntestedServiceRelease, "26.2.0")]
        [InlineData("VB27.0", softVersionType.Beta, "27.0.0")]
        [InlineData("vd28", softVersionType.Development, "28.0.0")]
        [InlineData("Vx5", softVersionType.Unknow, null)]
        [InlineData("V5", softVersionType.Unknow, null)]
        [InlineData("W26.1", softVersionType.Unknow, "0.0.0")]
        public void FolderNamesGiveVersionTypeAndVersion(string folder, softVersionType type, string version)
        {
            // The prefix after V decides the type ignoring case: none is Release, u untested
            // service release, B beta, d development; other letters, or no version number, give
            // Unknow.
            Assert.Equal(type, CDownloadLocationManager.Instance.GetSoftVersionTypeFromName(folder));
            // A null version in the data means the version read is not checked for that folder
            // name.
            if (version == null)
                return;
            ProductVersion pv = CDownloadLocationManager.Instance.GetProductVersionFromDLName(folder);
            // Missing parts of the version become 0, so "vd28" reads as 28.0.0; a name not
            // starting with V gives 0.0.0.
            Assert.Equal(version, pv.Version + "." + pv.ServicePack + "." + pv.Build);
        }
    }
}
