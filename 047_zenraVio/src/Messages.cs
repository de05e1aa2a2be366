/*
 * Defines four message dialogs, each reached through a single instance created by its static
 * constructor. Each DisplayMessage builds an FrmDisplayMessage for its type, sets a title colour,
 * loads its icon bitmap from the "zenraVio.Images" resources, shows the form modally and returns
 * the result. Only InfoMessage catches exceptions from ShowDialog; it then shows the exception
 * details in a standard MessageBox.
 */
using System;
using System.Reflection;
using System.Resources;

namespace zenraVio
{
  /// <summary>
  /// Shows information messages in a green-titled dialog with an icon from the embedded
  /// "zenraVio.Images" resources.
  /// </summary>
  public class InfoMessage : IMessage
  {
    #region Members
    private static InfoMessage m_Instance;
    /// <summary>
    /// This static field is shared by all calls and is replaced each time a message is displayed.
    /// </summary>
    private static System.Drawing.Bitmap m_bmpIcon;
    #endregion

    public static InfoMessage Instance
    {
      get {return m_Instance;}
    }
    /// <summary>
    /// Constructor
    /// </summary>
    private InfoMessage()
    {
    }
    /// <summary>
    /// Static constructor
    /// </summary>
    static InfoMessage()
    {
      m_Instance = new InfoMessage();      		      
    }

    #region Overridings    
    public System.Windows.Forms.DialogResult DisplayMessage(string strTitle, string strMsg, bool bIsAutomaticMsg)
    {
      messageType eMessageType = messageType.Information;
      FrmDisplayMessage frm = new FrmDisplayMessage(strTitle, eMessageType, strMsg, bIsAutomaticMsg);
      frm.TitleColor = System.Drawing.Color.SeaGreen;
      Assembly COMPONENTASS = Assembly.GetExecutingAssembly();
      if (COMPONENTASS != null)
      {
        // A ResourceManager is created on every call. If the named entry is missing, GetObject
        // returns null and the form gets no icon bitmap.
        ResourceManager manager = new ResourceManager("zenraVio.Images", COMPONENTASS);
        m_bmpIcon = (System.Drawing.Bitmap)manager.GetObject("information.bmp");        
        frm.MessageIcon = m_bmpIcon;              
      }
      try
      {
        System.Windows.Forms.DialogResult retVal = frm.ShowDialog();
        // The form is disposed only after ShowDialog returns normally.
        frm.Dispose();
        return retVal;
      }
      catch (Exception tex)
      {
        // Each label is passed through TM. TargetSite may be null, and the ?. operator then
        // contributes an empty string.
        string messageStr = Translator.TM("|Special Exception:| \n") + tex.Message + "\n\n" +
            Translator.TM("|Source:| \n") + tex.Source + "\n\n" +
            Translator.TM("|Target:| \n") + tex.TargetSite?.ToString() + "\n\n" +
            Translator.TM("|Stack Trace:| \n") + tex.StackTrace + "\n\n";
        if (tex.InnerException != null)
        {
           // The inner exception's message is appended. The following source, target and stack
           // trace lines again read from tex.
           messageStr = messageStr + Translator.TM("|Special INNER Exception:| \n") + tex.InnerException.Message +
        Translator.TM("|Source:| \n") + tex.Source + "\n\n" +
        Translator.TM("|Target:| \n") + tex.TargetSite?.ToString() + "\n\n" +
        Translator.TM("|Stack Trace:| \n") + tex.StackTrace;
        }
        System.Windows.Forms.MessageBox.Show(messageStr, "zenraVio", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
        // The fallback reports OK, so the caller cannot tell it apart from a normal close.
        return System.Windows.Forms.DialogResult.OK;
      }
    }
    #endregion    
  }
  /// <summary>
  /// Follows the same steps as InfoMessage with an orange title and "warning.bmp". Exceptions from
  /// ShowDialog reach the caller.
  /// </summary>
  public class WarningMessage : IMessage
  {
    #region Members
    private static WarningMessage m_Instance;
    private static System.Drawing.Bitmap m_bmpIcon;
    #endregion

    public static WarningMessage Instance
    {
      get { return m_Instance; }
    }
    /// <summary>
    /// Constructor
    /// </summary>
    private WarningMessage()
    {
    }
    /// <summary>
    /// Static constructor
    /// </summary>
    static WarningMessage()
    {
      m_Instance = new WarningMessage();
    }

    #region Overridings    
    public System.Windows.Forms.DialogResult DisplayMessage(string strTitle, string strMsg, bool bIsAutomaticMsg)
    {
      messageType eMessageType = messageType.Warning;
      FrmDisplayMessage frm = new FrmDisplayMessage(strTitle, eMessageType, strMsg, bIsAutomaticMsg);
      frm.TitleColor = System.Drawing.Color.Orange;
      Assembly COMPONENTASS = Assembly.GetExecutingAssembly();
      if (COMPONENTASS != null)
      {
        ResourceManager manager = new ResourceManager("zenraVio.Images", COMPONENTASS);
        m_bmpIcon = (System.Drawing.Bitmap)manager.GetObject("warning.bmp");
        frm.MessageIcon = m_bmpIcon;        
      }
      return frm.ShowDialog();
    }    
    #endregion    
  }
  /// <summary>
  /// Follows the same steps with a red title and "error.bmp". Exceptions from ShowDialog reach the
  /// caller.
  /// </summary>
  public class ErrorMessage : IMessage
  {
    #region Members
    private static ErrorMessage m_Instance;
    private static System.Drawing.Bitmap m_bmpIcon;
    #endregion

    public static ErrorMessage Instance
    {
      get { return m_Instance; }
    }
    /// <summary>
    /// Constructor
    /// </summary>
    private ErrorMessage()
    {
    }
    /// <summary>
    /// Static constructor
    /// </summary>
    static ErrorMessage()
    {
      m_Instance = new ErrorMessage();
    }

    #region Overridings   
    public System.Windows.Forms.DialogResult DisplayMessage(string strTitle, string strMsg, bool bIsAutomaticMsg)
    {
      messageType eMessageType = messageType.Error;
      FrmDisplayMessage frm = new FrmDisplayMessage(strTitle, eMessageType, strMsg, bIsAutomaticMsg);
      frm.TitleColor = System.Drawing.Color.Red;
      Assembly COMPONENTASS = Assembly.GetExecutingAssembly();
      if (COMPONENTASS != null)
      {
        ResourceManager manager = new ResourceManager("zenraVio.Images", COMPONENTASS);        
        m_bmpIcon = (System.Drawing.Bitmap)manager.GetObject("error.bmp");
        frm.MessageIcon = m_bmpIcon;        
      }
      return frm.ShowDialog();
    }   
    #endregion    
  }
  /// <summary>
  /// Follows the same steps with a dark blue title and "question.bmp". When called through
  /// MessageManager, the automatic flag is always false.
  /// </summary>
  public class QuestionMessage : IMessage
  {
    #region Members
    private static QuestionMessage m_Instance;
    private static System.Drawing.Bitmap m_bmpIcon;
    #endregion

    public static QuestionMessage Instance
    {
      get { return m_Instance; }
    }
    /// <summary>
    /// Constructor
    /// </summary>
    private QuestionMessage()
    {
    }
    /// <summary>
    /// Static constructor
    /// </summary>
    static QuestionMessage()
    {
      m_Instance = new QuestionMessage();
    }

    #region Overridings    
    public System.Windows.Forms.DialogResult DisplayMessage(string strTitle, string strMsg, bool bIsAutomaticMsg)
    {
      messageType eMessageType = messageType.Question;
      FrmDisplayMessage frm = new FrmDisplayMessage(strTitle, eMessageType, strMsg, bIsAutomaticMsg);
      frm.TitleColor = System.Drawing.Color.DarkBlue;
      Assembly COMPONENTASS = Assembly.GetExecutingAssembly();
      if (COMPONENTASS != null)
      {
        ResourceManager manager = new ResourceManager("zenraVio.Images", COMPONENTASS);        
        m_bmpIcon = (System.Drawing.Bitmap)manager.GetObject("question.bmp");
        frm.MessageIcon = m_bmpIcon;        
      }
      return frm.ShowDialog();
    }   
    #endregion     
  }
}
