namespace zenraVio.Registration
{
   /// <summary>
   /// Types of registration as the system.
   /// </summary>
   public enum RegistrationType
   {
     /// <summary>
     /// These numbers are the same as in RegistrationTypeFilter, but there zero means All, not
     /// Unknown.
     /// </summary>
     Unknown = 0,
     Activation = 1,
     Renewal = 2,
     RegistrationCodeRequest = 3
   }
}
