namespace zenraVio.galvatecRegistry
{
   /// <summary>
   /// It indicates which kind of actions will be taken when opening a registry key. 
   /// These are analogues to opearation type values used by Win32APi function 
   /// { RegOpenKeyEx } used as its third argument, { samDesired }.
   /// </summary>
   public enum RegistryActionType : uint
   {
      /// <summary>
      /// Required to query the values of a registry key.
      /// </summary>
      QueryValue = 0x0001,

      /// <summary>
      /// Required to create, delete, or set a registry value.
      /// </summary>
      SetValue = 0x0002,

      /// <summary>
      /// Required to create a subkey of a registry key.
      /// </summary>
      CreateSubKey = 0x0004,

      /// <summary>
      /// Required to enumerate the subkeys of a registry key.
      /// </summary>
      EnumerateSubKeys = 0x0008,

      /// <summary>
      /// Required to request change notifications for a registry key or for subkeys of a 
      /// registry key.
      /// </summary>
      Notify = 0x0010,

      /// <summary>
      /// Required to create a symbolic link to a registry key.
      /// </summary>
      CreateLink = 0x0020

   }
}
