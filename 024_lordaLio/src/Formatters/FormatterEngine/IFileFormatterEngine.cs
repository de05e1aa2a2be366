/*
 * Adds a file name and separate read and write encodings to the formatter engine contract, so one
 * file can be read in one encoding and written in another.
 */
using System.Text;

namespace lordaLio.Formatters.FormatterEngine {
  [Versioning("Diabolo", "2.0.0.0", Tested = true, LastModified = "24/03/08", Contact = "info@vendor.example", Url = "http://www.vendor.example", Remarks = "Developed by: Alex Doe, Design: Sam Roe, Alex Doe, Chris Poe")]
  public interface IFileFormatterEngine : IFormatterEngine, IMapClient {
    string FileName { get; set; }
    /// <summary>
    /// The false argument lets callers still build; using it only gives a warning that points to
    /// WriteEncoding.
    /// </summary>
    [System.Obsolete("The Encoding property is obsolete and will be removed in the future.  Use the WriteEncoding property instead.", false)]
    Encoding Encoding { get; set; }
    Encoding WriteEncoding { get; set; }
    Encoding ReadEncoding { get; set; }
  }
}
