using System.Text;
using lordaLio.Collections;
using ICSharpCode.SharpZipLib.Zip;

namespace lordaLio.Formatters.FormatterEngine
{
    /// <summary>
    /// Stores map text as a single-entry zip package like <see cref="HmmFormatterEngine"/>, encrypted with the
    /// password the caller gives (AES-256).
    /// </summary>
    class MmxFormatterEngine : HmmFormatterEngine
    {
        private readonly string password;

        public MmxFormatterEngine(HsbMap map, string inputParameter, IOType ioType, string password)
            : base(map, FormatterEngineType.Mmx, inputParameter, ioType)
        {
            this.password = password;
        }

        public MmxFormatterEngine(HsbMap map, string fileName, IOType ioType, Encoding writeEncoding, Encoding readEncoding, string password)
            : base(map, FormatterEngineType.Mmx, fileName, ioType, writeEncoding, readEncoding)
        {
            this.password = password;
        }

        /// <summary>
        /// Setting the key size on each entry gives AES-256; with only the password set,
        /// SharpZipLib would use its older zip encryption instead.
        /// </summary>
        protected override void SetEncryption(ZipOutputStream zip, ZipEntry zipEntry)
        {
            zip.Password = password;
            zipEntry.AESKeySize = 256;
        }

        /// <summary>
        /// Reading needs only the password, because the AES key size is stored with each entry in
        /// the package.
        /// </summary>
        protected override void SetEncryption(ZipFile zip)
        {
            zip.Password = password;
        }
    }
}
