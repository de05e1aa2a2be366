/*
 * Contract for a formatter engine that reads an HsbMap in and writes it out, with a culture and
 * per-type formatters looked up by ValidTypes.
 */
using System.Collections.Generic;
using System.Globalization;
using lordaLio.Collections;

namespace lordaLio.Formatters.FormatterEngine {
  [Versioning("Diabolo", "1.0.0.0", Tested = true, LastModified = "10/11/06", Contact = "info@vendor.example", Url = "http://www.vendor.example", Remarks = "Developed by: Alex Doe, Design: Sam Roe, Alex Doe, Chris Poe")]
  public interface IFormatterEngine : IMapClient {
    CultureInfo GetFormattersCulture { get; }
    HsbMap Read();
    void Write();
    /// <summary>
    /// Because it is a dictionary keyed by ValidTypes, at most one formatter can be registered for
    /// each value type.
    /// </summary>
    IDictionary<ValidTypes, TypeFormatters.ITypeFormatter> MapTypeFormatters { get; set; }
    ListEntry ListEntry { get; }
  }
}
