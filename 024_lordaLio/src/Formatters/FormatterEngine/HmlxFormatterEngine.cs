using System.IO;
using System.Text;
using lordaLio.Collections;
using ICSharpCode.SharpZipLib.Zip;

namespace lordaLio.Formatters.FormatterEngine
{
    /// <summary>
    /// This engine differs from HmmFormatterEngine only in the password used for the zip package.
    /// </summary>
    [Versioning("HsbMap", "1.0.0.0", Tested = false, LastModified = "31/12/2015", Contact = "info@maker-cad.example", Url = "http://www.maker-cad.example", Remarks = "")]
    class HmlxFormatterEngine : HmmFormatterEngine
    {
        #region Constructors 
        /// <summary>
        /// HmlxFormatterEngine constructor.
        /// </summary>
        /// <param name="map">The HsbMap to format.</param>
        /// <param name="formatterEngineType">One of HsbMap.</param>
        /// <param name="inputParameter">The file to read or write to.</param>
        /// <param name="ioType">The input/output type.</param>
        public HmlxFormatterEngine(HsbMap map, FormatterEngineType formatterEngineType, string inputParameter, IOType ioType)
            : base(map, formatterEngineType, inputParameter, ioType)
        {
        }

        /// <summary>
        /// HmlxFormatterEngine constructor.
        /// </summary>
        /// <param name="map">The HsbMap to format.</param>
        /// <param name="formatterEngineType">One of HsbMap.</param>
        /// <param name="inputParameter">The file to read or write to.</param>
        /// <param name="ioType">The input/output type.</param>
        /// <param name="writeEncoding">The character encoding to use while writing the HmlxFormatterEngine map file.</param>
        /// <param name="readEncoding">The character encoding to use while reading the HmlxFormatterEngine map file.</param>
        public HmlxFormatterEngine(HsbMap map, FormatterEngineType formatterEngineType, string inputParameter, IOType ioType, Encoding writeEncoding, Encoding readEncoding)
            : base(map, formatterEngineType, inputParameter, ioType, writeEncoding, readEncoding)
        {
        }
        #endregion Constructors 

        #region Methods 

        /// <summary>
        /// Sets encryption key for the ZipOutputStream.
        /// </summary>
        /// <param name="zip">The ZipOutputStream to set password for.</param>
        /// <param name="zipEntry">The zipEntry to set encryptionkey for. Only used for backwardcompatibility reasons, if we go for another 16 bytes then file will become unreadable</param>
        protected override void SetEncryption(ZipOutputStream zip, ZipEntry zipEntry)
        {
            // Only file output is encrypted. String output is zipped without a password. The AES
            // key size is set per entry.
            if (InputOutputType == IOType.File)
            {
                // This engine uses a different password from HmmFormatterEngine, so files written
                // by one cannot be opened with the other's setting.
                zip.Password = DxxFormatterEngine.to;
                zipEntry.AESKeySize = 256;
            }
        }

        /// <summary>
        /// Sets encryption key for the ZipFile.
        /// </summary>
        /// <param name="zip">The ZipOutputStream to set password for.</param>
        protected override void SetEncryption(ZipFile zip)
        {
            // Unlike the base, the password is applied only in file mode, which matches how this
            // engine writes.
            if (InputOutputType == IOType.File)
                zip.Password = DxxFormatterEngine.to;
        }
        #endregion Methods 
    }
}
