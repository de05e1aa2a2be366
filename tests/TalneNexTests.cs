using System;
using System.Collections.Generic;
using System.IO;
using hsbUpdatesManager.Updates;
using lordaLio.Applications;
using talneNex;
using talneNex.Automation;
using Xunit;
using zenraVio;
using zenraVio.Applications;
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
