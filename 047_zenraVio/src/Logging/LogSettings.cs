/*
 * A serializable holder for a log file path, a create flag and a ShowMode value, set through the
 * constructor or the properties.
 */
using System;

namespace zenraVio.Logging
{
    #region Serialization

    [Serializable]
    public class LogSettings
    {
        public string LogFilePath { get; set; }
        public bool Create { get; set; }
        /// <summary>
        /// A LogSettings built with the parameterless constructor gets Unknown here, the enum
        /// member with value 0.
        /// </summary>
        public ShowMode ShowModeAssociated { get; set; }

        #region Constructors

        public LogSettings() { }
        public LogSettings(string strLogFilePath, bool bCreate, ShowMode showMode)
        {
            LogFilePath = strLogFilePath;
            Create = bCreate;
            ShowModeAssociated = showMode;
        }

        #endregion

        public enum ShowMode
        {
            Unknown = 0,
            ShowAlways = 1,
            ShowOnError = 2,
            NotShow = 3
        }
    }	
    #endregion
}
