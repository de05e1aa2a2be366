/*
 * Declares one updater plugin per galvatecOnRevit product release, each tagged with its product
 * name and listing the Revit versions that release supports. When the manager loads one, its
 * FilterZipWebFilesToUpdate passes the dictionary and that version list to
 * UpdaterPluginsOperations. That call removes, in place, every entry whose file name contains a
 * supported version year that RevitProductManager does not report as installed. The lists overlap:
 * galvatecOnRevit26 and 27 name the same four years, and 28 and 29 name only 2025. Each
 * RevitVersions read builds a new list, so changing a returned list has no effect on later
 * filtering.
 */
using System.Collections.Generic;

using zenraVio.Applications;
using zenraVio.Results;

//----------------------------------------------------------------------------
namespace evmeDex
{
  /// <summary>
  /// The manager picks this class when asked for "galvatecOnRevit24", comparing names without
  /// regard to case.
  /// </summary>
  [UpdaterPluginData("galvatecOnRevit24")]
  public class galvatecOnRevit24UpdaterPlugin : IhsbOnRevitUpdaterPlugin
  {
    //////////////////////////////////////////////////////////////////////
    public List<int> RevitVersions => new List<int>() { 2020, 2021, 2022 };

    //////////////////////////////////////////////////////////////////////
    public OperationResult FilterZipWebFilesToUpdate(Dictionary<string, global::zenraVio.Applications.ZipWebFile> dicZipWebFilesToUpdate)
    {
      OperationResult operationResult = new OperationResult();

      // With {2020, 2021, 2022} and only Revit 2022 installed, an entry whose FileName contains
      // "2021" is removed, one containing "2022" stays, and one naming none of these years stays
      // too, because the test is a plain substring match on FileName.
      if (UpdaterPluginsOperations.Instance.FilterZipWebFilesToUpdate(dicZipWebFilesToUpdate, RevitVersions))
        operationResult.Result = true;
      else
        operationResult.Result = false;

      // The caller's dictionary has already been changed in place; this result carries only the
      // true/false outcome, with no Code or Message set.
      return operationResult;
    }
  }

  //----------------------------------------------------------------------------
  [UpdaterPluginData("galvatecOnRevit25")]
  public class galvatecOnRevit25UpdaterPlugin : IhsbOnRevitUpdaterPlugin
  {
    //////////////////////////////////////////////////////////////////////
    public List<int> RevitVersions => new List<int>() { 2020, 2021, 2022, 2023 };

    //////////////////////////////////////////////////////////////////////
    public OperationResult FilterZipWebFilesToUpdate(Dictionary<string, ZipWebFile> dicZipWebFilesToUpdate)
    {
      OperationResult operationResult = new OperationResult();

      // A null or empty dictionary, or an empty version list, makes the helper return true at once
      // without asking which Revit products are installed.
      if (UpdaterPluginsOperations.Instance.FilterZipWebFilesToUpdate(dicZipWebFilesToUpdate, RevitVersions))
        operationResult.Result = true;
      else
        operationResult.Result = false;

      return operationResult;
    }
  }

  //----------------------------------------------------------------------------
  [UpdaterPluginData("galvatecOnRevit26")]
  public class galvatecOnRevit26UpdaterPlugin : IhsbOnRevitUpdaterPlugin
  {
    //////////////////////////////////////////////////////////////////////
    public List<int> RevitVersions => new List<int>() { 2021, 2022, 2023, 2024 };

    //////////////////////////////////////////////////////////////////////
    public OperationResult FilterZipWebFilesToUpdate(Dictionary<string, ZipWebFile> dicZipWebFilesToUpdate)
    {
      OperationResult operationResult = new OperationResult();

      // Entries with an empty key, a null value or an empty FileName are never removed; the helper
      // skips them.
      if (UpdaterPluginsOperations.Instance.FilterZipWebFilesToUpdate(dicZipWebFilesToUpdate, RevitVersions))
        operationResult.Result = true;
      else
        operationResult.Result = false;

      return operationResult;
    }
  }

  //----------------------------------------------------------------------------
  [UpdaterPluginData("galvatecOnRevit27")]
  public class galvatecOnRevit27UpdaterPlugin : IhsbOnRevitUpdaterPlugin
  {
    //////////////////////////////////////////////////////////////////////
    public List<int> RevitVersions => new List<int>() { 2021, 2022, 2023, 2024 };

    //////////////////////////////////////////////////////////////////////
    public OperationResult FilterZipWebFilesToUpdate(Dictionary<string, ZipWebFile> dicZipWebFilesToUpdate)
    {
      OperationResult operationResult = new OperationResult();

      if (UpdaterPluginsOperations.Instance.FilterZipWebFilesToUpdate(dicZipWebFilesToUpdate, RevitVersions))
        operationResult.Result = true;
      else
        operationResult.Result = false;

      return operationResult;
    }
  }

  //----------------------------------------------------------------------------
  [UpdaterPluginData("galvatecOnRevit28")]
  public class galvatecOnRevit28UpdaterPlugin : IhsbOnRevitUpdaterPlugin
  {
    //////////////////////////////////////////////////////////////////////
    public List<int> RevitVersions => new List<int>() { 2025 };

    //////////////////////////////////////////////////////////////////////
    public OperationResult FilterZipWebFilesToUpdate(Dictionary<string, ZipWebFile> dicZipWebFilesToUpdate)
    {
      OperationResult operationResult = new OperationResult();

      // With only 2025 listed, only entries whose FileName contains "2025" can be dropped, and
      // only when Revit 2025 is not found; files naming 2020 to 2024 are kept.
      if (UpdaterPluginsOperations.Instance.FilterZipWebFilesToUpdate(dicZipWebFilesToUpdate, RevitVersions))
        operationResult.Result = true;
      else
        operationResult.Result = false;
      
      return operationResult;
    }
  }

  //----------------------------------------------------------------------------
  [UpdaterPluginData("galvatecOnRevit29")]
  public class galvatecOnRevit29UpdaterPlugin : IhsbOnRevitUpdaterPlugin
  {
    //////////////////////////////////////////////////////////////////////
    public List<int> RevitVersions => new List<int>() { 2025 };

    //////////////////////////////////////////////////////////////////////
    public OperationResult FilterZipWebFilesToUpdate(Dictionary<string, ZipWebFile> dicZipWebFilesToUpdate)
    {
      OperationResult operationResult = new OperationResult();

      // Matching entries are collected first and removed in a second pass, so the dictionary is
      // not changed while its keys are being enumerated.
      if (UpdaterPluginsOperations.Instance.FilterZipWebFilesToUpdate(dicZipWebFilesToUpdate, RevitVersions))
        operationResult.Result = true;
      else
        operationResult.Result = false;

      return operationResult;
    }
  }
}
