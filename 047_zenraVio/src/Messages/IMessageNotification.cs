/*
 * Lets a type raise NotifyMessage with a string; MessageTypeList numbers build notes and comments
 * from 1.
 */
namespace zenraVio.Messages
{
   public delegate void NotifyMessageDel( string strMessage );
   public enum MessageTypeList
   {
      BUILD_NOTE = 1 , 
      BUILD_COMMENT = 2
   }
   public interface IMessageNotification
   {
      event NotifyMessageDel NotifyMessage;
   }
}
