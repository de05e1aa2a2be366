namespace zenraVio.Applications
{
   /// <summary>
   /// This enumeration specifies what kind of files shuld be included in the compressed file 
   /// process.
   /// </summary>
   public enum ZipFileTypes
   {
      /// <summary>
      /// Includes the arxx files 
      /// </summary>
      IncludeArxFiles,
      /// <summary>
      /// Include the helpe files: htm, xml and txt at the root of the 
      /// compressed file.
      /// </summary>
      IncludeHelpFiles,
      /// <summary>
      /// It includes file with exception of .exe files
      /// </summary>
      NotIncludeExeFiles,
      /// <summary>
      /// Includes every thing is to found in the provide folder.
      /// </summary>
      IncludeAllFiles
   }
}
