namespace zenraVio.galvatecRegistry
{
   /// <summary>
   /// This enumeration is used to determine which kind of Registry matrix will be used to open
   /// and alter the registry information. 
   /// The users could see and request changes from user registry matrix and local machine 
   /// registry matrix.
   /// </summary>
   public enum RegistryOperationOption
   { 
      /// <summary>
      /// Creates a subkey in Local Machine root key on Windows Registry.
      /// </summary>
      CreateSubKeyInLocalMachine = 0,
      /// <summary>
      /// Performes a deletion operation in Windows Registry.
      /// </summary>
      DeleteKeyFromLocalMachine = 1,
      /// <summary>
      /// Performes a setting value operation in Windows Registry.
      /// </summary>
      SetValueToLocalMachine = 2,
      /// <summary>
      /// Unknown value.
      /// </summary>
      Unknown = 3
   }
}
