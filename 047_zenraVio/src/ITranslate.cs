using zenraVio;

namespace zenraVio
{
  /// <summary>
  /// Translation interface.
  /// </summary>
  /// <remarks>
  /// Abstract: provides access to a translate object permitting
  /// a web-services and local database access.
  /// </remarks>  
  [zenraVio.CreatedBy("Jane Doe", "12/09/06", Url = "http://www.vendor.example",
                          Contact = "jane.doe@vendor.example")]
  public interface ITranslate
  {

        /// <summary>
        /// Translate to an external language file, localized or localized.
        /// Returns the translated message.
        /// </summary>
        /// <param name="messageToTranslate">Text to be translated.</param>
        /// <returns>Translated string</returns>
        string TM(string messageToTranslate);

        /// <summary>
        /// Reverts a trasnlated message into its original. 
        /// </summary>
        /// <param name="messageToUntranslate">Message to untranslate</param>
        /// <returns>The message.</returns>
        string UnTranslate(string messageToUntranslate);

    }

}
