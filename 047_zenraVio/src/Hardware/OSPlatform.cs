namespace zenraVio.Hardware
{
   /// <summary>
   /// Platform types in Windows machines.
   /// </summary>
   /// <Remark>
   /// The values are equal to the bit-depth value.
   /// </Remark>
   public enum OSPlatform
   {
      /// <summary>
      /// Win32 and x64 equal their bit depth. AnyCPU uses 1 and Unknown uses 0.
      /// </summary>
      Win32 = 32,

      x64 = 64,

      AnyCPU = 1,

      Unknown = 0

   }
}
