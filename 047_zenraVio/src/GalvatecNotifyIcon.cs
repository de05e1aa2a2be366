/*
 * Wraps a tray NotifyIcon that is set up with an informational balloon title and text and an icon
 * taken from an embedded resource. Neither constructor shows the balloon, so callers reach the
 * control through NotifyIconControl.
 */
using System.Drawing;
using System.Windows.Forms;

namespace zenraVio
{
  public class GalvatecNotifyIcon
  {
    private NotifyIcon m_NotifyIcon;
    public NotifyIcon NotifyIconControl
    {
      get { return m_NotifyIcon; }
      set { m_NotifyIcon = value; }
    }

    public GalvatecNotifyIcon(string strTitle, string strMessage)
    {
      m_NotifyIcon = new NotifyIcon();
      m_NotifyIcon.BalloonTipTitle = strTitle;
      m_NotifyIcon.BalloonTipText = strMessage;
      m_NotifyIcon.BalloonTipIcon = ToolTipIcon.Info;
      m_NotifyIcon.Icon = new System.Drawing.Icon(GetType(), "galvatec.ico");
      m_NotifyIcon.Visible = true;
    }

    public GalvatecNotifyIcon(string strTitle, string strMessage, bool bVisible)
      : this(strTitle, strMessage)
    {
      // This runs after the chained constructor, so it overrides the visibility of true that was
      // set there.
      m_NotifyIcon.Visible = bVisible;
    }
  }
}
