namespace zenraVio.Licensing
{
   /// <summary>
   /// Allows to specifiy what kind of registration will be consulted
   /// either  activation,renewal or both.
   /// </summary>
   public enum RegistrationTypeFilter
   {
      /// <summary>
      /// All is zero, so an unset filter of this type means All.
      /// </summary>
      All = 0,
      Activation = 1,
      Renewall = 2,
      FFS = 3
   }
}
