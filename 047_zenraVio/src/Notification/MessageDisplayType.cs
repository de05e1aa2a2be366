namespace zenraVio.Notification
{
   /// <summary>
   /// This enumeration routes prompting the type of messages.
   /// </summary>
   public enum MessageDisplayType
   {
      /// <summary>
      /// The bubble type.
      /// </summary>
      Bubble,
      /// <summary>
      /// The pot-up view type.
      /// </summary>
      PopPup,
      /// <summary>
      /// The downloads groups of products, such as, updates and license information.
      /// </summary>
      UpdateNotification,
   }
}
