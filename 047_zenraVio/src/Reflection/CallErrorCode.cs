namespace zenraVio.Reflection
{
   /// <summary>
   /// Error codes for a dynamic call.
   /// </summary>
   public enum CallErrorCode
   {
      /// <summary>
      /// Ok is zero, and the failure codes follow as 1 to 5 in declaration order.
      /// </summary>
      Ok = 0,
      AssemblyDoesNotExist,
      CouldNotLoadAssembly,
      AssemblyDoesNotHaveType,
      TypeDoesNotHaveMethod,
      ExceptionThrown
   }
}
