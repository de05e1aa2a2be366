namespace zenraVio.galvatecRegistry
{
   /// <summary>
   /// Registry matrix groups as it is understand by the galvatecOperatiins Class Library.
   /// </summary>
   public enum RegistryGroup
   {
      /// <summary>
      /// CurrentUser is zero and LocalMachine follows as 1.
      /// </summary>
      CurrentUser = 0,
      LocalMachine
   }
}
