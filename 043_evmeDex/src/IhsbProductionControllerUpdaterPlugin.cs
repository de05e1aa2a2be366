/*
 * Extends the updater plugin contract with stopping and restarting the galvatecServerLicensing
 * service, each returning an OperationResult.
 */
using zenraVio.Results;

//----------------------------------------------------------------------------
namespace evmeDex
{
  public interface IhsbProductionControllerUpdaterPlugin : IUpdaterPlugin
  {
    OperationResult StopGalvatecServerLicensingService();

    OperationResult StartGalvatecServerLicensingService();
  }
}
