/*
 * Contract for a per-type formatter that writes out or reads in one map entry, tied to an engine
 * and to its position in the map.
 */
using lordaLio.Formatters.FormatterEngine;

namespace lordaLio.Formatters.TypeFormatters {
  [Versioning("Diabolo", "1.0.0.0", Tested = true, LastModified = "10/11/06", Contact = "info@vendor.example", Url = "http://www.vendor.example", Remarks = "Developed by: Alex Doe, Design: Sam Roe, Alex Doe, Chris Poe")]
  public interface ITypeFormatter : IMapClient {
    void EntryOut();
    bool EntryIn();
    IFormatterEngine Engine { get; set; }
    int PositionInMap { get; set; }
  }
}
