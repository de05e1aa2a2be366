/*
 * Sends messages to the dialog class that matches their messageType, and returns the dialog's
 * result.
 */
using System.Runtime.ConstrainedExecution;

namespace zenraVio
{
  public class MessageManager
  {
    private static MessageManager m_Instance;
    private MessageManager()
    { }
    static MessageManager()
    {
      m_Instance = new MessageManager();
    }
   
    /// <summary>
    /// Matches exact, case-sensitive names; any other string, including null, maps to Information.
    /// </summary>
    private static messageType GetMessageType(string strMessageType)
    {
      if (strMessageType == "Information")
        return messageType.Information;
      if (strMessageType == "Warning")
        return messageType.Warning;
      if (strMessageType == "Question")
        return messageType.Question;
      if (strMessageType == "Error")
        return messageType.Error;

      return messageType.Information;
    }

    public static System.Windows.Forms.DialogResult ShowMessage(string strProductName, messageType eMessageType, string strMsg, bool bIsAutomaticMessage)
    {
      if (eMessageType == messageType.Information)
      {
        return InfoMessage.Instance.DisplayMessage(strProductName, strMsg, bIsAutomaticMessage);
      }
      else if (eMessageType == messageType.Warning)
      {
        return WarningMessage.Instance.DisplayMessage(strProductName, strMsg, bIsAutomaticMessage);
      }
      else if (eMessageType == messageType.Error)
      {
        return ErrorMessage.Instance.DisplayMessage(strProductName, strMsg, bIsAutomaticMessage);
      }
      else if (eMessageType == messageType.Question)
      {
        // Question dialogs always receive false for the automatic flag, whatever the caller
        // passes.
        return QuestionMessage.Instance.DisplayMessage(strProductName, strMsg, false);
      }
      else
      {
        // An unrecognised type shows no dialog and is reported as OK.
        return System.Windows.Forms.DialogResult.OK;
      }
    }

    public static System.Windows.Forms.DialogResult ShowMessage2(string strProductName, string strMessageType, string strMsg)
    {
      return ShowMessage(strProductName, GetMessageType(strMessageType), strMsg, false);
    }

    public static System.Windows.Forms.DialogResult ShowMessage(string strProductName, messageType eMessageType, string strMsg)
    {
      return ShowMessage(strProductName, eMessageType, strMsg, false);
    }


  }
}
