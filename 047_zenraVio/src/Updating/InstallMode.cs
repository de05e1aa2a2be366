/*
 * Install choice between DeleteFolders and OverwriteFolders; DeleteFolders, valued 0, is the
 * default.
 */
namespace zenraVio.Updating
{
   public enum InstallMode
   {
      DeleteFolders,
      OverwriteFolders
   }
}
