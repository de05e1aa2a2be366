using Xunit;

namespace Galvatec.Tests
{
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
    }
}
