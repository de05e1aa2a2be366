using lordaLio.Applications;

namespace syveZo
{
    /// <summary>
    /// These are the arguments used by the product.
    /// </summary>
    [System.Serializable()]
    public class AppArguments
    {
        /// <summary>
        /// Single shared instance holding the parsed options. Each ShortName is the command-line
        /// switch for its field: pn product name, pdn display name, pvidp installation folder, fpdp
        /// fingerprint folder, cbc caller-controlled, ssd show start dialog, la language. Every
        /// option is marked Required, including fpdp, whose help text calls it optional. String
        /// options default to empty except la, which defaults to "en"; both booleans default to
        /// false.
        /// </summary>
        public static readonly AppArguments appArguments = new AppArguments();

        /// <summary>
        /// Represents the name of the manufacturing used in the database.
        /// </summary>
        [ArgumentAttribute(ArgumentType.Required, HelpText = "The ProductName created in the database.",
             ShortName = "pn", DefaultValue = "")]
        public string productName;

        /// <summary>
        /// Represents the display name of the manufacturing used in the database.
        /// </summary>
        [ArgumentAttribute(ArgumentType.Required, HelpText = "The ProductDisplayName created in the database.",
             ShortName = "pdn", DefaultValue = "")]
        public string productDisplayName;

        /// <summary>
        /// Represents the directory where the product version is installed.
        /// </summary>
        [ArgumentAttribute(ArgumentType.Required, HelpText = "The direcory where the product version is installed.",
             ShortName = "pvidp", DefaultValue = "")]
        public string productVersionInstallationDirPath;

        /// <summary>
        /// Represents the directory where the fingerprint is installed.
        /// </summary>
        [ArgumentAttribute(ArgumentType.Required, HelpText = @"This is property is optional."+
            " This property represents the directory where the fingerprint must be located. If this property is not set, the 'pvidp' (productVersionInstallationDirPath) property will be used.",
             ShortName = "fpdp", DefaultValue = "")]
        public string fingerprintDirPath;

        /// <summary>
        /// Used to notifies if the app is called and controlled by another application.
        /// </summary>
        [Argument(ArgumentType.Required, HelpText = "It notifies if the app is called and controlled by another application.",
             ShortName = "cbc", DefaultValue = false)]
        public bool isProcessControlledByCaller;

        /// <summary>
        /// Used to notifies if the app is called and controlled by another application and it should show an initial dialog with the status of the license .
        /// </summary>
        [Argument(ArgumentType.Required, HelpText = "Show an initial dialog to notifies the status of the license.",
             ShortName = "ssd", DefaultValue = false)]
        public bool showStartDialog;

        /// <summary>
        /// The two letter ISO language name with the localization.
        /// </summary>
        [Argument(ArgumentType.Required, HelpText = "The two letter ISO language name.",
            ShortName = "la", DefaultValue = "en")]
        public string twoLetterISOLanguageName;
    }
}
