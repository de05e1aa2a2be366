/*
 * Contract for any engine that shows a text message through DisplayMessage.
 */
namespace zenraVio.Diagnostics
{
   public interface IMessageProcessorEngine
   {
      void DisplayMessage( string strMessage );
   }
}
