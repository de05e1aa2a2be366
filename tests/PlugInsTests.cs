using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using lordaLio.Applications.Plugins;
using Xunit;

namespace Galvatec.Tests
{
    // Plug-ins as a program's plug-in assembly declares them (here: this test assembly).
    [Plugin("Draw", "Draws the model", "Wall", true)]
    public class DrawTestPlugIn : Plugin { }

    [Plugin("Units", "Unit settings", null, false), SettingsPlugin("Units", "General", 20)]
    public class UnitsTestPlugIn : Plugin { }

    [Plugin("Colours", "Colour settings", null, false), SettingsPlugin("Colours", "General", 10)]
    public class ColoursTestPlugIn : Plugin { }

    [Plugin("Paper", "Print settings", null, false), SettingsPlugin("Paper", "Print", 1)]
    public class PaperTestPlugIn : Plugin { }

    public class UnmarkedTestPlugIn : Plugin { }

    [Plugin("NoPlugIn", "Not derived from Plugin", null, false)]
    public class NotDerivedTestPlugIn { }

    public class PlugInsTests
    {
        [Fact]
        public void ProductionControllerPlugInReportsThatTheLicensingServiceDidNotStop()
        {
            // The library also holds WPF types, which Mono cannot load: the plug-ins are still found.
            Assert.True(evmeDex.UpdaterPluginsManager.Instance.LoadUpdaterPlugin("galvatecProductionController27"));
            zenraVio.Results.OperationResult result = evmeDex.UpdaterPluginsManager.Instance.CurrentProductionControllerUpdaterPlugin.StopGalvatecServerLicensingService();
            Assert.Equal(1060, result.Code);
            Assert.Contains("could not be stopped", result.Message);
        }

        // The static PluginManager reads plugins.xml beside the entry program in its static constructor;
        // the test host has no entry assembly, so it is not usable here. The typed manager finds the
        // same plug-ins the same way.
        [Fact]
        public void TypedPlugInManagerTakesOnlyItsOwnPlugIns()
        {
            var manager = new PluginManager<Plugin>();
            manager.GetPlugins(typeof(PlugInsTests).Assembly.Location);
            // marked subclasses only: not the unmarked plug-in nor the marked class of another type
            Assert.Equal(new[] { "Colours", "Draw", "Paper", "Units" }, manager.Plugins.Select(p => p.Name).OrderBy(n => n).ToArray());

            PluginInfo draw = manager.Plugins.Single(p => p.Name == "Draw");
            Assert.IsNotType<SettingsPluginInfo>(draw);
            Assert.Equal("Draws the model", draw.Description);
            Assert.Equal(typeof(PlugInsTests).Assembly.Location, draw.Assembly);
            var units = (SettingsPluginInfo)manager.Plugins.Single(p => p.Name == "Units");
            Assert.Equal(("General", 20, "Units"), (units.Group, units.Sequence, units.SettingsName));
            Assert.IsType<UnitsTestPlugIn>(manager.CreatePlugin(units));

            Assert.Throws<ArgumentException>(() => manager.GetPlugins(Path.ChangeExtension(draw.Assembly, ".txt")));

            var drawOnly = new PluginManager<DrawTestPlugIn>();
            drawOnly.GetPlugins(typeof(PlugInsTests).Assembly);
            Assert.Empty(drawOnly.Plugins);                              // strict subclasses only
            Assert.Null(drawOnly.CreatePlugin(typeof(UnitsTestPlugIn)));
        }
    }

    [Collection("WinForms")]
    public class PlugInContextTests
    {
        [Fact]
        public void PlugInContextShowsControlsAndDialogsInItsForm()
        {
            using (var host = new Form())
            using (var panel = new Panel())
            {
                var context = new WindowsPluginContext(panel);
                using (var dialog = new Form())
                    Assert.Equal(DialogResult.None, context.ShowDialog(dialog));   // not in a form yet

                host.Controls.Add(panel);
                panel.Controls.Add(new Label());
                var view = new TextBox();
                context.ShowControl(view);
                Assert.Same(view, Assert.Single(panel.Controls.Cast<Control>()));
                Assert.Equal(DockStyle.Fill, view.Dock);

                host.Show();
                using (var dialog = new Form { Text = "Plug-in dialog" })
                {
                    var closer = new ModalCloser();
                    closer.Run(() => context.ShowDialog(dialog));
                    Assert.Same(host, dialog.Owner);
                    Assert.Contains("Plug-in dialog", closer.AllText);
                }
                host.Close();
            }
        }
    }
}
