/*
 * Kinds of zip file; the members take implicit values 0 to 9, so inserting one shifts every later
 * value.
 */
namespace zenraVio.Applications
{
   /// <summary>
   /// Files type list.
   /// </summary>
   public enum ZipFileTypeList
   {
      UNKNOWN,
      STANDARD,
      ARX,
      CONTENT,
      HELP,
      NON_EXE_FILES,
      ONLY_FILES,
      ImagesZipFile,
      CodeScriptsPackZipFile,
      ExtraAssemblyColorPatternFilesPackZipFile
   }
}
