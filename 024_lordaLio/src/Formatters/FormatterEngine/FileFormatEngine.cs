/*
 * Adds file handling to the formatter engine: a file name and separate encodings for writing and
 * reading. Writing defaults to UTF-8 and reading to the platform default encoding. The obsolete
 * Encoding property reads and writes the same field as WriteEncoding, so the two always agree.
 */
using System;
using System.Text;
using lordaLio.Collections;

namespace lordaLio.Formatters.FormatterEngine
{
    [Versioning("Diabolo", "1.0.0.0", Tested = true, LastModified = "19/02/09", Contact = "devvendor.example", Url = "http://www.vendor.example",
        Remarks = "Developed by: Alex Example, Design: Sam Sample, Alex Example, Chris Demo")]
    public abstract class FileFormatEngine : FormatterEngine, IFileFormatterEngine
    {
        #region private fields

        private string fileName;
        private Encoding writeEncoding = Encoding.UTF8;
        /// <summary>
        /// Encoding.Default follows the system ANSI code page on .NET Framework but is UTF-8 on
        /// .NET Core, so the same file may decode differently depending on the runtime.
        /// </summary>
        private Encoding readEncoding = FileFormatEngine.GetDefaultReadEncoding;
        #endregion

        protected FileFormatEngine(HsbMap map, FormatterEngineType formatterEngineType, IOType inputOutputType)
            : base(map, formatterEngineType, inputOutputType)
        {
        }

        #region public properties
        public string FileName
        {
            get
            {
                return fileName;
            }

            set
            {
                fileName = value;
            }
        }

        /// <summary>
        /// Shares the writeEncoding field with WriteEncoding, so setting either one changes both.
        /// </summary>
        [Obsolete("The Encoding property is obsolete and will be removed in the future.  Use the WriteEncoding property instead.")]
        public virtual Encoding Encoding
        {
            get
            {
                return writeEncoding;
            }
            set
            {
                writeEncoding = value;
            }
        }

        public virtual Encoding WriteEncoding
        {
            get
            {
                return writeEncoding;
            }
            set
            {
                writeEncoding = value;
            }
        }

        /// <summary>
        /// Static defaults that subclass constructors pass in when no encodings are given, as the
        /// shorter DxxFormatterEngine constructor does.
        /// </summary>
        internal static Encoding GetDefaultReadEncoding
        {
            get
            {
                return Encoding.Default;
            }
        }

        internal static Encoding GetDefaultWriteEncoding
        {
            get
            {
                return Encoding.UTF8;
            }
        }

        public virtual Encoding ReadEncoding
        {
            get
            {
                return readEncoding;
            }
            set
            {
                readEncoding=value;
            }
        }
        #endregion
    }
}
