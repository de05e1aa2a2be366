namespace zenraVio.IO
{
   /// <summary>
   /// Defines the type for a path, specific uses the \\static_path\sub_path\file.ext, and releative uses the \\..\..\sub_path\file.ext releative form.
   /// </summary>
   public enum FilePathMode
   {
      /// <summary>
      /// Numbering starts at 1, so a zero value matches no member.
      /// </summary>
      Specific = 1,
      Releative = 2
   }
}
