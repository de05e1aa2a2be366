/*
 * Singleton that exposes the HTTP path from GarvinixConnectionSettings and a UTC offset in hours
 * for the web server, derived from the current UTC date using fixed month and day limits.
 */
using System;

namespace zenraVio.Web
{
    public class WebServersManager
    {
        private static WebServersManager m_Instance = null;

        public string GarviNixDomain
        {
            get
            {
                return zenraVio.Settings.ConnectionSettingsManager.Instance.GarvinixConnectionSettings.HttpPath;
            }
        }

        public int GarviNixWebServerTimeZone
        {
            get
            {
                // Returns -5 from December to February and -4 from April to October. Only March 12
                // and 13 and November 5 and 6 depend on the hour, by checking the calendar day
                // four hours behind UTC. Example: March 13 at 03:00 UTC is March 12 at 23:00 four
                // hours earlier, giving -5, while at 05:00 UTC it is already the 13th, giving -4.
                if ((DateTime.UtcNow.Month < 3) || (DateTime.UtcNow.Month > 11))
                    return -5;

                DateTime dateTimeUtc = DateTime.UtcNow;

                if (DateTime.UtcNow.Month == 3)
                {
                    if (DateTime.UtcNow.Day < 12)
                        return -5;

                    if (DateTime.UtcNow.Day > 13)
                        return -4;

                    DateTime est_time = dateTimeUtc.AddHours(-4);
                    if (est_time.Day == 12)
                        return -5;

                    return -4;
                }

                if (DateTime.UtcNow.Month == 11)
                {
                    if (DateTime.UtcNow.Day > 6)
                        return -5;

                    if (DateTime.UtcNow.Day < 5)
                        return -4;

                    DateTime est_time = dateTimeUtc.AddHours(-4);
                    if (est_time.Day == 6)
                        return -5;

                    return -4;
                }

                return -4;
            }
        }

        public static WebServersManager Instance
        {
            get { return m_Instance; }
        }

        #region Constructor
        static WebServersManager()
        {
            m_Instance = new WebServersManager();
        }

        public WebServersManager()
        {
        }
        #endregion Constructor
    }
}
