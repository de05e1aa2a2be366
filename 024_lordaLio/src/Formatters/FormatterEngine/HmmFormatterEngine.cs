using System;
using System.IO;
using System.Text;
using lordaLio.Collections;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;

namespace lordaLio.Formatters.FormatterEngine
{
    /// <summary>
    /// Stores map text as a single-entry zip package, either on disk or as a Base64 string.
    /// </summary>
    [Versioning("HsbMap", "1.0.0.0", Tested = true, LastModified = "23/06/11", Contact = "dev@maker.example", Url = "http://www.maker.example", Remarks = "Developed by: Alex Doe")]
    class HmmFormatterEngine : DxxFormatterEngine
    {
        #region Constructors 
        /// <summary>
        /// HmmFormatterEngine constructor.
        /// </summary>
        /// <param name="map">The HsbMap to format.</param>
        /// <param name="formatterEngineType">One of HsbMap.</param>
        /// <param name="inputParameter">The file to read or write to.</param>
        /// <param name="ioType">The input/output type.</param>
        public HmmFormatterEngine(HsbMap map, FormatterEngineType formatterEngineType, string inputParameter, IOType ioType)
            : base (map, formatterEngineType, inputParameter, ioType)
      {
    }

        /// <summary>
        /// HmmFormatterEngine constructor.
        /// </summary>
        /// <param name="map">The HsbMap to format.</param>
        /// <param name="formatterEngineType">One of HsbMap.</param>
        /// <param name="inputParameter">The file to read or write to.</param>
        /// <param name="ioType">The input/output type.</param>
        /// <param name="writeEncoding">The character encoding to use while writing the HmmFormatterEngine map file.</param>
        /// <param name="readEncoding">The character encoding to use while reading the HmmFormatterEngine map file.</param>
        public HmmFormatterEngine(HsbMap map, FormatterEngineType formatterEngineType, string inputParameter, IOType ioType, Encoding writeEncoding, Encoding readEncoding) 
            : base(map, formatterEngineType, inputParameter, ioType, writeEncoding, readEncoding)
        {
        }
        #endregion Constructors 

        #region Methods 

        /// <summary>
        /// Initializes reading operations by: resetting the internal buffer, resetting the stream and by setting the 
        /// line and field settings and other variables.
        /// </summary>
        protected override void InitRead()
        {
            // Defaults are reset on every read so that separators from an earlier run do not carry
            // over.
            Separator = GetDefaultSeparator;
            Escape = GetDefaultEscape;

            switch (InputOutputType)
            {
                case IOType.File:
                    // When no encoding is returned, the file is not opened and no reader is
                    // created in this branch.
                    Encoding fileEncoding = DetectEncoding(FileName);
                    if (fileEncoding != null)
                    {
                        ReadEncoding = fileEncoding;
                        using (ZipFile zip = new ZipFile(FileName))
                        {
                            using (MemoryStream zipStream = new MemoryStream())
                            {
                                SetEncryption(zip);
                                // Only the first entry (index 0) is read, because EndWrite always
                                // writes exactly one entry.
                                zip.GetInputStream(0).CopyTo(zipStream);
                                string content = ReturnStringContent(zipStream, ReadEncoding);
                                // Strips a leading byte order mark or zero-width space and
                                // trailing NUL padding that may remain after decoding.
                                content = content.TrimStart('\uFEFF', '\u200B');
                                content = content.TrimEnd('\0');
                                // File content uses a newline for both separator and escape,
                                // matching InitWrite in file mode.
                                listEntry = new ForwardStringSepEscReader(content, "\n", "\n");
                            }
                        }
                    }
                    break;
                case IOType.StringBuilder:
                    // String input is the Base64 form of a zip package, as produced by EndWrite.
                    using (MemoryStream ms = new MemoryStream(Convert.FromBase64String(InputOutputString)))
                    {
                        using (ZipFile zip = new ZipFile(ms))
                        {
                            using (MemoryStream zipStream = new MemoryStream())
                            {
                                SetEncryption(zip);
                                zip.GetInputStream(0).CopyTo(zipStream);
                                string content = ReturnStringContent(zipStream, ReadEncoding);

                                listEntry = new ForwardStringSepEscReader(content, Separator, Escape);
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Finalizes reading operations and it is in charge of closing the section in the map data being printed after read layout file.
        /// </summary>
        protected override void EndRead()
        {
            this.ListEntry.CloseAndDispose();
        }

        /// <summary>
        /// Finalizes writing operations and it is in charge of writing the output file and close the section in the map data being printed after write layout file.
        /// </summary>
        protected override void EndWrite()
        {
            String content = this.ListEntry.GetOutputStringBuilder().ToString();
            switch (InputOutputType)
            {
                case IOType.File:
                    using (FileStream fs = File.Create(FileName))
                    {
                        using (ZipOutputStream zip = new ZipOutputStream(fs))
                        {
                            ZipEntry zipEntry = new ZipEntry(Path.GetFileName(FileName));
                            SetEncryption(zip, zipEntry);
                            // The encryption settings must be applied before PutNextEntry so that
                            // they take effect for this entry.
                            zip.PutNextEntry(zipEntry);
                            byte[] contentBytes = WriteEncoding.GetBytes(content);
                            zip.Write(contentBytes, 0, contentBytes.Length);
                            // Close writes the zip central directory before the file stream is
                            // disposed.
                            zip.Close();
                        }
                    }
                    break;
                case IOType.StringBuilder:
                    using (MemoryStream ms = new MemoryStream())
                    {
                        using (ZipOutputStream zip = new ZipOutputStream(ms))
                        {
                            ZipEntry zipEntry = new ZipEntry("stringFormatter");
                            SetEncryption(zip, zipEntry);
                            zip.PutNextEntry(zipEntry);
                            byte[] contentBytes = WriteEncoding.GetBytes(content);
                            zip.Write(contentBytes, 0, contentBytes.Length);
                            // With IsStreamOwner false, Close finishes the archive without
                            // disposing the memory stream, which ToArray still reads. Close must
                            // come before ToArray so the buffer holds the complete package.
                            zip.IsStreamOwner = false;
                            zip.Close();
                            InputOutputString = Convert.ToBase64String(ms.ToArray());
                        }
                    }
                    break;
            }
            this.ListEntry.CloseAndDispose();
        }

        protected override void InitWrite()
        {
            // File mode separates with newlines, while string mode uses the default separator and
            // escape.
            Separator = InputOutputType == IOType.File ? "\n" : GetDefaultSeparator;
            Escape = InputOutputType == IOType.File ? "\n" : GetDefaultEscape;
            listEntry = new ForwardStringSepEscWriter(Separator, Escape);
        }
        
        /// <summary>
        /// Tries to detect what encoding a file has. If the filename can't be found on disk or doesn't exist, the function will return the default encoding specified.
        /// </summary>
        /// <param name="fileName">The file to try to detect the encoding on.</param>
        /// <returns>The encoding or the default encoding if the file can't be found.</returns>
        public static Encoding DetectEncoding(string fileName)
        {
            return FormatterFactory.DetectEncoding(fileName, FileFormatEngine.GetDefaultWriteEncoding);
        }

        protected string ReturnStringContent(MemoryStream ms, Encoding readEncoding)
        {
            // A null stream or a null encoding gives null rather than an exception.
            if (ms == null || readEncoding == null)
                return null;

            byte[] allText = ms.ToArray();
            return readEncoding.GetString(allText);
        }

        /// <summary>
        /// Sets encryption key for the ZipOutputStream.
        /// </summary>
        /// <param name="zip">The ZipOutputStream to set password for.</param>
        /// <param name="zipEntry">The zipEntry to set encryptionkey for. Only used for backwardcompatibility reasons, if we go for another 16 bytes then file will become unreadable</param>
        protected virtual void SetEncryption(ZipOutputStream zip, ZipEntry zipEntry)
        {
            if (InputOutputType == IOType.File)
            {
                zip.Password = DxxFormatterEngine.by;
                zipEntry.AESKeySize = 256;
            }
        }

        /// <summary>
        /// Sets encryption key for the ZipFile.
        /// </summary>
        /// <param name="zip">The ZipOutputStream to set password for.</param>
        protected virtual void SetEncryption(ZipFile zip)
        {
            // The password is set in both modes here, while the writer in this class sets it only
            // for files.
            zip.Password = DxxFormatterEngine.by;
        }
        #endregion Methods 
    }
}
