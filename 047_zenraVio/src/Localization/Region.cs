using System;

namespace zenraVio.Localization
{
    /// <summary>
    /// Plain data with no validation. Several regions can share a language code; North America and
    /// UK both use "en".
    /// </summary>
    public class Region
    {
        #region Properties
        /// <summary>
        /// Name of the region
        /// </summary>
        public String Name { get; set; }

        /// <summary>
        /// Two latters iso language 
        /// </summary>
        public String TwoLetterISOLanguageName { get; set; }
        #endregion Properties

        #region Constructor
        /// <summary>
        /// Default constructor
        /// </summary>
        public Region()
        { }

        /// <summary>
        /// Extended constructor
        /// </summary>
        /// <param name="strName">Region name</param>
        /// <param name="strTwoLetterISOLanguageName">Two letter iso
        /// language name for the region</param>
        public Region(String strName, String strTwoLetterISOLanguageName)
        {
            this.Name = strName;
            this.TwoLetterISOLanguageName = strTwoLetterISOLanguageName;
        }
        #endregion Constructor
    }
}
