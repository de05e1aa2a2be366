/*
 * Fallback updater plugin: it keeps every zip web file by leaving the dictionary untouched and
 * reporting success, and the manager uses it when no tagged plugin matches.
 */
using System.Collections.Generic;

using zenraVio.Applications;
using zenraVio.Results;

//----------------------------------------------------------------------------
namespace evmeDex
{
  public class DefaultUpdaterPlugin : IUpdaterPlugin
  {
    ///////////////////////////////////////////////////////////////////////
    public OperationResult FilterZipWebFilesToUpdate(Dictionary<string, ZipWebFile> dicZipWebFilesToUpdate)
    {
      OperationResult operationResult = new OperationResult();

      operationResult.Result = true;

      return operationResult;
    }
  }
}
