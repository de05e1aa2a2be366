using System.Collections.Generic;
using zenraVio.Applications;
using zenraVio.Results;

//----------------------------------------------------------------------------
namespace evmeDex
{
  /// <summary>
  /// Every product plugin filters the downloaded packages in place, removing the entries to skip.
  /// </summary>
  public interface IUpdaterPlugin
  {
    /// <summary>
    /// Removes the zip web files that the client does not need to update.
    /// </summary>
    /// <param name="dicZipWebFilesToUpdate">The current filtered web files to update dictionary.</param>
    OperationResult FilterZipWebFilesToUpdate(Dictionary<string, ZipWebFile> dicZipWebFilesToUpdate);
  }
  
  public interface IhsbOnRevitUpdaterPlugin : IUpdaterPlugin
  {
    /// <summary>
    /// Year numbers that are looked for in package file names.
    /// </summary>
    List<int> RevitVersions { get; }
  }
}
