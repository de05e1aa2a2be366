/*
 * Carries one request to the license application: the action to perform and where its window
 * should appear, either docked at the taskbar or at a given point, plus a shared pipe name.
 */
using System.Drawing;


namespace garviNix.cysaRel
{

    /// <summary>
    /// Data class for the messages exchanged with the license application.
    /// </summary>
    public class LicenseMessageData
    {
        public static string PipeName = "96C8AA03-6B74-4CB4-96CB-FAF2F2BC3DFB";

        public enum MessageID
        {
            Login,
            LoginWithAuthentication,
            Logout,
            PullFingerPrint
        };

        public MessageID ID { get; set; }

        public Point Location { get; set; }

        public bool DockInTaskbar { get; set; }

        public enum WindowPositionType
        {
            TaskBar,
            ParentWindow
        }

        /// <summary>
        /// A call with no arguments binds here rather than to the optional-parameter constructor,
        /// so DockInTaskbar stays false.
        /// </summary>
        public LicenseMessageData()
        { }

        /// <summary>
        /// Docking is switched off only when docInTaskbar is false and a location is given. For
        /// example, (false, null) still yields DockInTaskbar true and Location (0,0). ID is not set
        /// here.
        /// </summary>
        public LicenseMessageData(bool forceAuthentication = false, bool docInTaskbar = true, Point? location = null)
        {
            this.DockInTaskbar = true;
            if (!docInTaskbar && location != null)
            {
                this.DockInTaskbar = docInTaskbar;
                this.Location = (Point)location;
            }
        }
    }
}
