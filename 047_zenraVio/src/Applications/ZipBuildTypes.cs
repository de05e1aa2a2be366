namespace zenraVio.Applications
{   
   /// <summary>
   /// Build type list that specifies what 
   /// the zip file ( content ) consists of.
   /// </summary>
   public enum ZipBuildTypes
   {
      /// <summary>
      /// Includes arx files.
      /// </summary>
      IncludeArxFiles,
      /// <summary>
      /// Includes help files: txt, htm and xml.
      /// </summary>
      IncludeHelpFiles,
      /// <summary>
      /// This option allow to include all files and exclude the exe files.
      /// </summary>
      NotIncludeExeFiles,
      /// <summary>
      /// Includes all kind of files
      /// </summary>
      IncludeAllFiles,
      /// <summary>
      /// Only includes non dll and non exe files
      /// </summary>
      IncludeOnlyFiles
   }
}
