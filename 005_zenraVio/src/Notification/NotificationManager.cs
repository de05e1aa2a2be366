/*
 * Provides one shared instance that hands out fixed names for activation-code notifications. For
 * the request flow and for the send flow it gives a label string, a subject file name ending in
 * .txt and a body file name ending in .rtf. The instance is built in the static constructor,
 * before Instance is first read. Every property is read-only, so the values never change at run
 * time.
 */
using System.Resources;

namespace zenraVio.Notification
{
    public class NotificationManager
    {
        /// <summary>
        /// Runs once per application domain, so every caller of Instance gets this same object.
        /// </summary>
        static NotificationManager ()
        {
            m_Instance = new NotificationManager();
        }
        
        public string AutodeskRequestCodeName
        {
            get{ return m_strAutodeskRequestCodeName; }
        }

        public string RequestAutodeskActivationCodeSubjectFileName
        {
            get{ return m_strRequestAutodeskActivationCodeSubjectFileName; }
        }

        public string RequestAutodeskActivationCodeBodyFileName
        {
            get{ return m_strRequestAutodeskActivationCodeBodyFileName; }
        }

        public string AutodeskActivationCodeName
        {
            get{ return m_strAutodeskActivationCodeName; }
        }
        
        public string SendAutodeskActivationCodeSubjectFileName
        {
            get{ return m_strSendAutodeskActivationCodeSubjectFileName; }
        }

        public string SendAutodeskActivationCodeBodyFileName
        {
            get{ return m_strSendAutodeskActivationCodeBodyFileName; }
        }

        public static NotificationManager Instance
        {
            get{ return m_Instance; }
        }
        
        private static NotificationManager m_Instance;

        /// <summary>
        /// Changing a name here changes what every reader of these properties gets; nothing here
        /// checks that a named file exists.
        /// </summary>
        private string m_strAutodeskRequestCodeName = "AUTODESK REQUEST CODE";
        private string m_strRequestAutodeskActivationCodeSubjectFileName = "RequestAutodeskActivationCode_Subject.txt";
        private string m_strRequestAutodeskActivationCodeBodyFileName = "RequestAutodeskActivationCode_Body.rtf";
        
        private string m_strAutodeskActivationCodeName = "AUTODESK ACTIVATION CODE";        
        private string m_strSendAutodeskActivationCodeSubjectFileName = "SendAutodeskActivationCode_Subject.txt";
        private string m_strSendAutodeskActivationCodeBodyFileName = "SendAutodeskActivationCode_Body.rtf";
    }
}
