namespace zenraVio.Notification
{
   /// <summary>
   /// Enumeration of what kind of notification will be shown.
   /// </summary>
   public enum NotificationOption
   {
      /// <summary>
      /// All of the notificaction intems.
      /// </summary>
      All,
      /// <summary>
      /// Run-time license notification. expiration notification or time limit available.
      /// </summary>
      Expiration,
      /// <summary>
      /// TSl updates notification or any other products match code and test.
      /// </summary>
      Updating
   }
}
