using System.Collections.Generic;

using zenraVio.Applications;
using zenraVio.Revit;

//----------------------------------------------------------------------------
namespace evmeDex
{
  public class UpdaterPluginsOperations
  {
    public static UpdaterPluginsOperations Instance { get; set; } = new UpdaterPluginsOperations();
    
    private UpdaterPluginsOperations() { }

    /// <summary>
    /// Removes the zip web files that the client does not need to update because
    /// the matching Revit version is not installed on his system.
    /// </summary>
    /// <param name="dicZipWebFilesToUpdate">The current filtered web files to update dictionary.</param>
    /// <param name="lstSupportedRevitVersions">Supported Revit versions by the product.</param>
    public bool FilterZipWebFilesToUpdate(Dictionary<string, ZipWebFile> dicZipWebFilesToUpdate, List<int> lstSupportedRevitVersions)
    {
      // Nothing to filter, or no versions to test against, leaves the dictionary as is.
      if (dicZipWebFilesToUpdate == null || dicZipWebFilesToUpdate.Count == 0)
        return true;

      if (lstSupportedRevitVersions == null || lstSupportedRevitVersions.Count == 0)
        return true;
      
      // Only versions found installed on this machine appear in the result, keyed by year.
      Dictionary<int, RevitProductInfo> dicSupportedRevitProductInfos = RevitProductManager.Instance.GetRevitProductsByVersion(lstSupportedRevitVersions);
      if (dicSupportedRevitProductInfos == null)
        dicSupportedRevitProductInfos = new Dictionary<int, RevitProductInfo>();

      // The names of the files to remove from the update.
      List<string> lstFileNamesToRemove = new List<string>();

      // Should be never null the dictionary
      foreach (string strProductName in dicZipWebFilesToUpdate.Keys)
      {
        // However, we need to evaluate the values and cross info to determine
        // if we need to update the file or remove it from the update files.
        if (string.IsNullOrEmpty(strProductName) || dicZipWebFilesToUpdate[strProductName] == null)
          continue;

        ZipWebFile zipWebFile = dicZipWebFilesToUpdate[strProductName];

        // The supported installed Revit versions are in a dictionary (it is completed
        // only if an installation has been found on the running user's computer).
        if (zipWebFile == null || string.IsNullOrEmpty(zipWebFile.FileName))
          continue;

        // Example: with versions 2021 to 2024 and only 2023 installed, a file named with 2022 is
        // removed, one with 2023 is kept, and a name with no year is kept.
        foreach (int nSupportedVersion in lstSupportedRevitVersions)
        {
          // Is the current Revit version installed on this machine ?
          if (dicSupportedRevitProductInfos.ContainsKey(nSupportedVersion))
            continue;

          // Is this actually the build for that current Revit version?
          if (!zipWebFile.FileName.Contains(nSupportedVersion.ToString()))
            continue;

          // OK, so remove it.
          lstFileNamesToRemove.Add(strProductName);

          // One missing version is enough to drop the package, so the remaining versions are not
          // checked.
          break;
        }
      }

      if (lstFileNamesToRemove == null || lstFileNamesToRemove.Count == 0)
        return true;

      foreach (string strProductName in lstFileNamesToRemove)
      {
        if (string.IsNullOrEmpty(strProductName) || !dicZipWebFilesToUpdate.ContainsKey(strProductName))
          continue;

        // Remove it !
        dicZipWebFilesToUpdate.Remove(strProductName);
      }

      return true;
    }
  }
}
