/*
 * Declares one updater plugin per galvatecProductionController product release, each tagged with
 * its product name. None of them filters anything: FilterZipWebFilesToUpdate leaves the dictionary
 * as it is and reports success. Each one also stops and starts the galvatecServerLicensing service
 * through UtilitiesManager's administrator calls. The integer each call returns becomes an
 * OperationResult, where zero means success and any other value is kept as the Code beside a
 * translated message. The manager hands out whichever of these is loaded through
 * CurrentProductionControllerUpdaterPlugin.
 */
using System.Collections.Generic;

using evmeLin.Utilities;
using garviNix.Localisation;
using zenraVio.Applications;
using zenraVio.Results;

//----------------------------------------------------------------------------
namespace evmeDex
{
  /// <summary>
  /// Selected when the manager is asked for "galvatecProductionController26", in any letter case.
  /// </summary>
  [UpdaterPluginData("galvatecProductionController26")]
  public class galvatecProductionController26UpdaterPlugin : IhsbProductionControllerUpdaterPlugin
  {
    //////////////////////////////////////////////////////////////////////
    public OperationResult FilterZipWebFilesToUpdate(Dictionary<string, ZipWebFile> dicZipWebFilesToUpdate)
    {
      OperationResult operationResult = new OperationResult();

      // Every zip web file is kept for this product; no Revit-version filtering applies here,
      // unlike the galvatecOnRevit plugins.
      operationResult.Result = true;

      return operationResult;
    }

    //////////////////////////////////////////////////////////////////////
    public OperationResult StopGalvatecServerLicensingService()
    {
      OperationResult operationResult  = new OperationResult();

      // The integer return value is the only signal read from the stop call; zero is taken as
      // stopped.
      int nResult = UtilitiesManager.Instance.StopGalvatecServerLicensingServiceAsAdmin();

      if (nResult == 0)
        operationResult.Result = true;
      else
      {
        // The nonzero value is passed on unchanged as Code, so the caller sees the underlying
        // return value; only the success branch sets Result.
        operationResult.Code = nResult;
        // The text is passed through Localisation.Translate, so the message shown depends on the
        // active language.
        operationResult.Message = Localisation.Translate("|The galvatecServerLicensing service could not be stopped.|");
      }

      return operationResult;
    }

    //////////////////////////////////////////////////////////////////////
    public OperationResult StartGalvatecServerLicensingService()
    {
      OperationResult operationResult  = new OperationResult();
      
      // Result is true before the start call; a nonzero return below adds Code and Message without
      // changing Result, so a failed start shows in Code and Message rather than in Result.
      operationResult.Result = true;

      // Meant to be called after StopGalvatecServerLicensingService once the update files are in
      // place, so the service runs again.
      int nResult = UtilitiesManager.Instance.StartGalvatecServerLicensingServiceAsAdmin();

      if (nResult == 0)
        operationResult.Result = true;
      else
      {
        // Code keeps the start call's nonzero return value; the message differs from the stop one
        // by saying the service could not be started again.
        operationResult.Code = nResult;
        operationResult.Message = Localisation.Translate("|The galvatecServerLicensing service could not be started again.|");
      }

      return operationResult;
    }
  }

  //----------------------------------------------------------------------------
  [UpdaterPluginData("galvatecProductionController27")]
  public class galvatecProductionController27UpdaterPlugin : IhsbProductionControllerUpdaterPlugin
  {
    //////////////////////////////////////////////////////////////////////
    public OperationResult FilterZipWebFilesToUpdate(Dictionary<string, ZipWebFile> dicZipWebFilesToUpdate)
    {
      OperationResult operationResult = new OperationResult();

      // Accepts the dictionary as given, so every file listed for this release is updated.
      operationResult.Result = true;

      return operationResult;
    }

    //////////////////////////////////////////////////////////////////////
    public OperationResult StopGalvatecServerLicensingService()
    {
      OperationResult operationResult  = new OperationResult();

      // Runs with administrator rights through UtilitiesManager; a return of 0 is the only value
      // treated as success.
      int nResult = UtilitiesManager.Instance.StopGalvatecServerLicensingServiceAsAdmin();

      if (nResult == 0)
        operationResult.Result = true;
      else
      {
        // Any nonzero value, negative or positive, is copied into Code as it is.
        operationResult.Code = nResult;
        operationResult.Message = Localisation.Translate("|The galvatecServerLicensing service could not be stopped.|");
      }

      return operationResult;
    }

    //////////////////////////////////////////////////////////////////////
    public OperationResult StartGalvatecServerLicensingService()
    {
      OperationResult operationResult  = new OperationResult();
      
      // Result starts as true here, so only Code and Message change when the start call returns
      // nonzero.
      operationResult.Result = true;

      int nResult = UtilitiesManager.Instance.StartGalvatecServerLicensingServiceAsAdmin();

      if (nResult == 0)
        operationResult.Result = true;
      else
      {
        operationResult.Code = nResult;
        // The translated text says the service could not be started again, which tells it apart
        // from a stop failure.
        operationResult.Message = Localisation.Translate("|The galvatecServerLicensing service could not be started again.|");
      }

      return operationResult;
    }
  }

  //----------------------------------------------------------------------------
  [UpdaterPluginData("galvatecProductionController28")]
  public class galvatecProductionController28UpdaterPlugin : IhsbProductionControllerUpdaterPlugin
  {
    //////////////////////////////////////////////////////////////////////
    public OperationResult FilterZipWebFilesToUpdate(Dictionary<string, ZipWebFile> dicZipWebFilesToUpdate)
    {
      OperationResult operationResult = new OperationResult();

      // No entries are removed for this release; the result is always successful.
      operationResult.Result = true;

      return operationResult;
    }

    //////////////////////////////////////////////////////////////////////
    public OperationResult StopGalvatecServerLicensingService()
    {
      OperationResult operationResult  = new OperationResult();

      // A zero return means the service stopped; anything else is reported through Code and a
      // translated message.
      int nResult = UtilitiesManager.Instance.StopGalvatecServerLicensingServiceAsAdmin();

      if (nResult == 0)
        operationResult.Result = true;
      else
      {
        operationResult.Code = nResult;
        operationResult.Message = Localisation.Translate("|The galvatecServerLicensing service could not be stopped.|");
      }

      return operationResult;
    }

    //////////////////////////////////////////////////////////////////////
    public OperationResult StartGalvatecServerLicensingService()
    {
      OperationResult operationResult  = new OperationResult();
      
      // Result is true before the start call, and the success branch sets it to true again.
      operationResult.Result = true;

      int nResult = UtilitiesManager.Instance.StartGalvatecServerLicensingServiceAsAdmin();

      if (nResult == 0)
        operationResult.Result = true;
      else
      {
        operationResult.Code = nResult;
        // A nonzero start return is kept in Code beside the translated restart message.
        operationResult.Message = Localisation.Translate("|The galvatecServerLicensing service could not be started again.|");
      }

      return operationResult;
    }
  }

  //----------------------------------------------------------------------------
  [UpdaterPluginData("galvatecProductionController29")]
  public class galvatecProductionController29UpdaterPlugin : IhsbProductionControllerUpdaterPlugin
  {
    //////////////////////////////////////////////////////////////////////
    public OperationResult FilterZipWebFilesToUpdate(Dictionary<string, ZipWebFile> dicZipWebFilesToUpdate)
    {
      OperationResult operationResult = new OperationResult();

      // The dictionary is returned untouched, so the update includes every listed zip web file.
      operationResult.Result = true;

      return operationResult;
    }

    //////////////////////////////////////////////////////////////////////
    public OperationResult StopGalvatecServerLicensingService()
    {
      OperationResult operationResult  = new OperationResult();

      int nResult = UtilitiesManager.Instance.StopGalvatecServerLicensingServiceAsAdmin();

      // Only a return of exactly 0 sets Result to true for the stop.
      if (nResult == 0)
        operationResult.Result = true;
      else
      {
        operationResult.Code = nResult;
        operationResult.Message = Localisation.Translate("|The galvatecServerLicensing service could not be stopped.|");
      }

      return operationResult;
    }

    //////////////////////////////////////////////////////////////////////
    public OperationResult StartGalvatecServerLicensingService()
    {
      OperationResult operationResult  = new OperationResult();
      
      // As in the other releases, Result is true before the start call runs.
      operationResult.Result = true;

      int nResult = UtilitiesManager.Instance.StartGalvatecServerLicensingServiceAsAdmin();

      if (nResult == 0)
        operationResult.Result = true;
      else
      {
        operationResult.Code = nResult;
        operationResult.Message = Localisation.Translate("|The galvatecServerLicensing service could not be started again.|");
      }

      // On a nonzero start return, the result carries that value in Code and the translated
      // restart message.
      return operationResult;
    }
  }
}
