namespace zenraVio.galvatecRegistry
{
   /// <summary>
   /// Operating system bux depth type.
   /// </summary>
   public enum RegistryPlatform : uint
   {
      /// <summary>
      /// This is a mask for 32bit depth handling.
      /// </summary>
      Win32 = 0x0200, //KEY_WOW64_32KEY
      /// <summary>
      /// This is a mask for 64bit depth handling.
      /// </summary>
      x64 = 0x0100, //KEY_WOW64_64KEY
   }
}
