/*
 * Four ways to treat the old updater folder; DeleteOldUpdaterFolder, valued 0, is the default.
 */
namespace zenraVio.Applications
{
   public enum UpdaterPathFixMode
   {
      DeleteOldUpdaterFolder,
      RemoveOldUpdaterFolderContent,
      MantainOldUpdaterFolder,
      PreserveOldUpdaterCPAndCPSVXmlFiles
   }
}
