using System;

namespace zenraVio.Revit
{
    public class RevitProductInfo
    {
        /// <summary>
        /// Product name
        /// </summary>
        public string ProductName { get; set; } = "";

        /// <summary>
        /// Installation location
        /// </summary>
        public string InstallationLocation { get; set; } = "";

        /// <summary>
        /// Language
        /// </summary>
        public string Language { get; set; } = "";

        /// <summary>
        /// Serial number
        /// </summary>
        public string SerialNumber { get; set; } = "";

        /// <summary>
        /// Version
        /// </summary>
        public string Version { get; set; } = "";

        /// <summary>
        /// Main version, e.g. 2022
        /// </summary>
        public int MainVersion
        {
            get { return GetMainVersion(); }
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        public RevitProductInfo()
        {
        }

        /// <summary>
        /// Method to get main version of Revit
        /// </summary>
        /// <returns>Revit main version</returns>
        private int GetMainVersion()
        {
            if (string.IsNullOrEmpty(Version))
            {
                return 0;
            }
            string[] arrVersionTokens = Version.Split(' ');
            if (arrVersionTokens == null || arrVersionTokens.Length == 0)
            {
                return 0;
            }
            if (!int.TryParse(arrVersionTokens[0], out int iMainVersion))
            {
                return 0;
            }
            return iMainVersion;
        }
        public override string ToString()
        {
            return ProductName;
        }
    }
}
