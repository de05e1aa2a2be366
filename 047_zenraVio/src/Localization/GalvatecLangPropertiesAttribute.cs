using System;

namespace zenraVio.Localization
{
    /// <summary>
    /// A custom attribute to allow the localization of enums with
    /// a custom Galvatec language
    /// </summary>
    [AttributeUsage(
    AttributeTargets.Class |
	AttributeTargets.Enum |
	AttributeTargets.Method |
	AttributeTargets.Property |
	AttributeTargets.Field |
	AttributeTargets.Event)]
    public class GalvatecLangPropertiesAttribute : Attribute
    {
        #region Properties
        /// <summary>
        /// Sees the enum with that display name
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// Sees the enum with that galvatec language type
        /// </summary>
        public GalvatecLanguageType GalvatecLanguageTypeAssociated { get; set; }
        #endregion Properties

        #region Constructor
        /// <summary>
        /// This is the only constructor, so every use must give both a display name and a language
        /// type. AttributeUsage leaves AllowMultiple false, so at most one can be placed per
        /// member.
        /// </summary>
        public GalvatecLangPropertiesAttribute(
            string strDisplayName,
            GalvatecLanguageType galvatecLanguageType)
        {
            this.DisplayName = strDisplayName;
            this.GalvatecLanguageTypeAssociated = galvatecLanguageType;
        }
        #endregion Constructor
    }
}
