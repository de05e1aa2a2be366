/*
 * A formatter engine that works on a string held in InputOutputString, with settable escape and
 * separator strings.
 */
namespace lordaLio.Formatters.FormatterEngine {
  [Versioning("Diabolo", "1.0.0.0", Tested = true, LastModified = "10/11/06", Contact = "info@vendor.example", Url = "http://www.vendor.example", Remarks = "Developed by: Alex Doe, Design: Sam Roe, Alex Doe, Chris Poe")]
  public interface IStringFormatterEngine : IFormatterEngine, IMapClient {
    string InputOutputString { get; set; }
    string Escape { get; set; }
    string Separator { get; set; }
  }
}
