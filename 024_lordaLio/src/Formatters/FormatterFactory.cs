/*
 * Chooses and builds the engine that reads or writes an HsbMap, either against a file or against
 * an in-memory string, and the per-type formatter an engine uses for each kind of value. The
 * caller's FormatterEngineType is resolved first: for files an explicit type wins, then the file
 * extension, then Dxx; for strings Auto simply becomes Dxx. For file engines the read encoding is
 * worked out before that resolution, from the file's byte order mark when there is one and
 * otherwise from FileFormatEngine defaults. Readers get a null map to fill and writers get the map
 * to serialize. Mmx engines come from the three MMX helpers, or are built directly for file
 * writing, with UTF-8 and a password.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using lordaLio.Collections;
using lordaLio.Formatters.FormatterEngine;
using lordaLio.Formatters.TypeFormatters;
using JetBrains.Annotations;

namespace lordaLio.Formatters
{
    /// <summary>
    /// Has only static members and no fields, so instances carry no state.
    /// </summary>
    public sealed class
        FormatterFactory
    {
        #region Private Method

        /// <summary>
        /// Picks the encoding a file engine reads with. With Auto, the byte order mark decides and
        /// the default read encoding is the fallback. With any explicit type, an existing file's
        /// byte order mark decides and the default write encoding is the fallback, and a missing
        /// file gets the default write encoding directly. Callers pass the type before it is
        /// resolved from the extension, so a ".xml" file passed as Auto still takes the Auto
        /// branch.
        /// </summary>
        internal static Encoding GetReadEncoding(string fileName, FormatterEngineType fileType)
        {
            Encoding encoding;

            if (fileType == FormatterEngineType.Auto)
            {
                encoding = DetectEncoding(fileName, FileFormatEngine.GetDefaultReadEncoding);
            }
            else
            {
                encoding = File.Exists(fileName) ? DetectEncoding(fileName, FileFormatEngine.GetDefaultWriteEncoding)
                               : FileFormatEngine.GetDefaultWriteEncoding;
            }


            return encoding;
        }

        /// <summary>
        /// Detects the byte order mark of a file and returns
        /// an appropriate encoding for the file.
        /// </summary>
        public static Encoding DetectEncoding(string path, Encoding defaultInCaseNoneDetected)
        {
            // A missing file gives the fallback without opening anything.
            if (!File.Exists(path)) return defaultInCaseNoneDetected;

            if (path == null)
                throw new ArgumentNullException("path");

            // Read the BOM
            var encodingByBomArray =
                Encoding.GetEncodings()
                .Select(e => e.GetEncoding())
                .Select(e => new {Encoding = e, Preamble = e.GetPreamble()}).Where(e => e.Preamble.Any()).ToArray();

            // Only encodings whose GetPreamble is non-empty take part, for example UTF-8 with EF
            // BB BF or UTF-16 LE with FF FE. The longest of those preambles sets how many leading
            // bytes are read, so one read covers every candidate.
            var maxPreambleLength =
                encodingByBomArray.Max(e => e.Preamble.Length);

            // Bytes past the end of a short file are never filled and stay zero. Each candidate is
            // then compared with the first Preamble.Length bytes of this buffer. The first match
            // in GetEncodings order is returned, so when one preamble starts another, such as FF
            // FE and FF FE 00 00, that order decides. No match gives the fallback.
            var bom = new byte[maxPreambleLength];

            // The file is opened for reading and closed as soon as the prefix is read; Math.Min
            // keeps the count within both the buffer size and the file length.
            using (var file = File.OpenRead(path))
                file.Read(bom, 0, (int)Math.Min(maxPreambleLength, file.Length));

            // Analyze the BOM
            return
                encodingByBomArray
                    .Where(enc => enc.Preamble.SequenceEqual(bom.Take(enc.Preamble.Length)))
                    .Select(enc => enc.Encoding)
                    .FirstOrDefault() ??
                defaultInCaseNoneDetected;
        }

        /// <summary>
        /// try to determine the FormatterEngineType using the file extension
        /// </summary>
        /// <returns>FormatterEngineType.Auto if can not determine the format type</returns>
        public static FormatterEngineType GetFormatterEngineTypeFromFileExtension(string fileName)
        {
            // FileInfo.Extension keeps the leading dot and only the last suffix, so
            // "plan.backup.XML" gives ".XML", lowered to ".xml". A name with no dot gives an empty
            // extension and stays Auto. new FileInfo throws for a null or empty name.
            var file = new FileInfo(fileName);
            var formatterEngineType = FormatterEngineType.Auto;

            switch (file.Extension.ToLower())
            {
                case ".hmm":
                    formatterEngineType = FormatterEngineType.Hmm;
                    break;
                case ".xml":
                    formatterEngineType = FormatterEngineType.Xml;
                    break;
                case ".json":
                    formatterEngineType = FormatterEngineType.JSON;
                    break;
                case ".mmx":
                    formatterEngineType = FormatterEngineType.Mmx;
                    break;
                case ".hmlx":
                    formatterEngineType = FormatterEngineType.Hmlx;
                    break;
                // All five of these suffixes select Dxx; any suffix not listed falls through and
                // leaves Auto.
                case ".dxx":
                case ".dxi":
                case ".dxa":
                case ".dxm":
                case ".dat":
                    formatterEngineType = FormatterEngineType.Dxx;
                    break;
            }
            return formatterEngineType;
        }

        /// <summary>
        /// If formatterEngineType is Auto tries to get the type using the file extension
        /// </summary>
        public static FormatterEngineType GetFormatterEngineTypeFromFileName(FormatterEngineType formatterEngineType, string fileName)
        {
            // An explicit type is returned as given even when the extension disagrees, so Xml with
            // "a.json" stays Xml.
            if (formatterEngineType != FormatterEngineType.Auto)
                return formatterEngineType;

            formatterEngineType = GetFormatterEngineTypeFromFileExtension(fileName);
            // Auto from the extension lookup means unknown, so "data.txt" ends as Dxx and this
            // method never returns Auto.
            if (formatterEngineType != FormatterEngineType.Auto)
                return formatterEngineType;

            // unknown extension
            return FormatterEngineType.Dxx; // default is Dxx
        }

        /// <summary>
        /// If formatterEngineType is Auto assume is Dxx
        /// </summary>
        public static FormatterEngineType GetDefaultFormatterEngineTypeForString(FormatterEngineType formatterEngineType)
        {
            // A string has no extension to inspect, so Auto goes straight to Dxx and any explicit
            // type passes through.
            if (formatterEngineType != FormatterEngineType.Auto)
                return formatterEngineType;
            return FormatterEngineType.Dxx;
        }

        #endregion

        #region Public Static Methods

        #region FileFormatterEngine

        /// <summary>
        /// Takes only a type and a name. The read encoding comes from GetReadEncoding using the
        /// type as passed, before any extension lookup, and the write encoding is the default write
        /// encoding.
        /// </summary>
        public static IFileFormatterEngine CreateFileReadFormatterEngine(FormatterEngineType formatterEngineType, string fileName)
        {
            return CreateFileReadFormatterEngine(formatterEngineType, fileName, FileFormatEngine.GetDefaultWriteEncoding,
                                                 GetReadEncoding(fileName, formatterEngineType));
        }

        /// <summary>
        /// Uses the caller's read encoding as given, with no byte order mark detection, and the
        /// default write encoding.
        /// </summary>
        public static IFileFormatterEngine CreateFileReadFormatterEngine(FormatterEngineType formatterEngineType, string fileName, Encoding readEncoding)
        {
            return CreateFileReadFormatterEngine(formatterEngineType, fileName, FileFormatEngine.GetDefaultWriteEncoding, readEncoding);
        }

        /// <summary>
        /// Resolves the type from the name, then builds the matching engine with a null map, since
        /// reading fills it. Dxx, Hmm and Hmlx receive both encodings, while Xml and JSON receive
        /// neither. Mmx goes through CreateMMXFileFormatterEngine with an empty password and UTF-8
        /// both ways, so the passed encodings do not reach it. The resolution never yields Auto, so
        /// the default case is reached only by a resolved type with no case here.
        /// </summary>
        public static IFileFormatterEngine CreateFileReadFormatterEngine(FormatterEngineType formatterEngineType, string fileName, Encoding writeEncoding, Encoding readEncoding)
        {
            formatterEngineType = GetFormatterEngineTypeFromFileName(formatterEngineType, fileName);
            switch (formatterEngineType)
            {
                case FormatterEngineType.Dxx:
                    return new DxxFormatterEngine(null, formatterEngineType, fileName, FormatterEngine.FormatterEngine.IOType.File, writeEncoding, readEncoding);
                case FormatterEngineType.Hmm:
                    return new HmmFormatterEngine(null, formatterEngineType, fileName, FormatterEngine.FormatterEngine.IOType.File, writeEncoding, readEncoding);
                case FormatterEngineType.Xml:
                    return new XmlFormatterEngine(null, formatterEngineType, fileName, FormatterEngine.FormatterEngine.IOType.File); // always read/write with diferent encoding not supported for Xml
                case FormatterEngineType.JSON:
                    return new JSONMapFormat(null, formatterEngineType, fileName, FormatterEngine.FormatterEngine.IOType.File);
                case FormatterEngineType.Mmx:
                    return CreateMMXFileFormatterEngine(fileName, string.Empty);
                case FormatterEngineType.Hmlx:
                    return new HmlxFormatterEngine(null, formatterEngineType, fileName, FormatterEngine.FormatterEngine.IOType.File, writeEncoding, readEncoding);
                default:
                    throw new ArgumentException("Not supported IFileFormatterEngine");
            }
        }

        /// <summary>
        /// Uses the default write encoding; the read encoding is still detected from the target
        /// file when it exists, through GetReadEncoding with the type as passed.
        /// </summary>
        public static IFileFormatterEngine CreateFileWriteFormatterEngine(HsbMap map, FormatterEngineType formatterEngineType, string fileName)
        {
            return CreateFileWriteFormatterEngine(map, formatterEngineType, fileName,
                                                  FileFormatEngine.GetDefaultWriteEncoding,
                                                  GetReadEncoding(fileName, formatterEngineType));
        }

        /// <summary>
        /// The caller fixes the write encoding; the read encoding is detected as in the shorter
        /// overload.
        /// </summary>
        public static IFileFormatterEngine CreateFileWriteFormatterEngine(HsbMap map, FormatterEngineType formatterEngineType, string fileName, Encoding writeEncoding)
        {
            return CreateFileWriteFormatterEngine(map, formatterEngineType, fileName, writeEncoding,
                                                  GetReadEncoding(fileName, formatterEngineType));
        }

        /// <summary>
        /// Mirrors the file read switch but hands each engine the map to serialize. Mmx is built
        /// directly here, because CreateMMXFileFormatterEngine always passes a null map.
        /// </summary>
        public static IFileFormatterEngine CreateFileWriteFormatterEngine(HsbMap map, FormatterEngineType formatterEngineType, string fileName, Encoding writeEncoding, Encoding readEncoding)
        {
            formatterEngineType = GetFormatterEngineTypeFromFileName(formatterEngineType, fileName);
            switch (formatterEngineType)
            {
                case FormatterEngineType.Dxx:
                    return new DxxFormatterEngine(map, formatterEngineType, fileName, FormatterEngine.FormatterEngine.IOType.File, writeEncoding, readEncoding);
                case FormatterEngineType.Hmm:
                    return new HmmFormatterEngine(map, formatterEngineType, fileName, FormatterEngine.FormatterEngine.IOType.File, writeEncoding, readEncoding);
                case FormatterEngineType.Xml:
                    return new XmlFormatterEngine(map, formatterEngineType, fileName, FormatterEngine.FormatterEngine.IOType.File); // always read/write with diferent encoding not supported for Xml
                case FormatterEngineType.JSON:
                    return new JSONMapFormat(map, formatterEngineType, fileName, FormatterEngine.FormatterEngine.IOType.File);
                case FormatterEngineType.Mmx:
                    // Mmx always uses UTF-8 with an empty password here.
                    return new MmxFormatterEngine(map, fileName, FormatterEngine.FormatterEngine.IOType.File, Encoding.UTF8, Encoding.UTF8, string.Empty);
                case FormatterEngineType.Hmlx:
                    return new HmlxFormatterEngine(map, formatterEngineType, fileName, FormatterEngine.FormatterEngine.IOType.File, writeEncoding, readEncoding);
                default:
                    throw new ArgumentException("Not supported IFileFormatterEngine");
            }
        }

        #endregion

        #region StringFormatterEngine

        /// <summary>
        /// The string is the input text, and IOType.StringBuilder makes the engine work in memory;
        /// Auto becomes Dxx. Unlike the separator overload, this one does not check inputString for
        /// null or empty.
        /// </summary>
        public static IStringFormatterEngine CreateStringReadFormatterEngine(FormatterEngineType formatterEngineType, string inputString)
        {
            formatterEngineType = GetDefaultFormatterEngineTypeForString(formatterEngineType);
            switch (formatterEngineType)
            {
                case FormatterEngineType.Dxx:
                    return new DxxFormatterEngine(null, formatterEngineType, inputString, FormatterEngine.FormatterEngine.IOType.StringBuilder);
                case FormatterEngineType.Hmm:
                    return new HmmFormatterEngine(null, formatterEngineType, inputString, FormatterEngine.FormatterEngine.IOType.StringBuilder);
                case FormatterEngineType.Xml:
                    return new XmlFormatterEngine(null, formatterEngineType, inputString,
                                                  FormatterEngine.FormatterEngine.IOType.StringBuilder);
                case FormatterEngineType.JSON:
                    return new JSONMapFormat(null, formatterEngineType, inputString,
                                                  FormatterEngine.FormatterEngine.IOType.StringBuilder);
                case FormatterEngineType.Mmx:
                    return CreateMMXStringReadFormatterEngine(inputString, string.Empty);
                case FormatterEngineType.Hmlx:
                    return new HmlxFormatterEngine(null, formatterEngineType, inputString, FormatterEngine.FormatterEngine.IOType.StringBuilder);
                default:
                    throw new ArgumentException("Not supported IStringFormatterEngine");
            }
        }

        /// <summary>
        /// Writers get the map and null in the string slot, because they produce text rather than
        /// parse it. Mmx gets an empty password through CreateMMXStringWriteFormatterEngine.
        /// </summary>
        public static IStringFormatterEngine CreateStringWriteFormatterEngine(HsbMap map, FormatterEngineType formatterEngineType)
        {
            formatterEngineType = GetDefaultFormatterEngineTypeForString(formatterEngineType);
            switch (formatterEngineType)
            {
                case FormatterEngineType.Dxx:
                    return new DxxFormatterEngine(map, formatterEngineType, null, FormatterEngine.FormatterEngine.IOType.StringBuilder);
                case FormatterEngineType.Hmm:
                    return new HmmFormatterEngine(map, formatterEngineType, null, FormatterEngine.FormatterEngine.IOType.StringBuilder);
                case FormatterEngineType.Xml:
                    return new XmlFormatterEngine(map, formatterEngineType, null,
                                                  FormatterEngine.FormatterEngine.IOType.StringBuilder);
                case FormatterEngineType.JSON:
                    return new JSONMapFormat(map, formatterEngineType, null,
                                                  FormatterEngine.FormatterEngine.IOType.StringBuilder);
                case FormatterEngineType.Mmx:
                    return CreateMMXStringWriteFormatterEngine(map, string.Empty);
                case FormatterEngineType.Hmlx:
                    return new HmlxFormatterEngine(map, formatterEngineType, null, FormatterEngine.FormatterEngine.IOType.StringBuilder);
                default:
                    throw new ArgumentException("Not supported IStringFormatterEngine");
            }
        }

        /// <summary>
        /// Null input throws ArgumentNullException and empty input throws ArgumentException, both
        /// before the type is resolved. Only the Dxx engine receives separator and escape; every
        /// other type is built exactly as in the two-argument overload and ignores them.
        /// </summary>
        public static IStringFormatterEngine CreateStringReadFormatterEngine(FormatterEngineType formatterEngineType, string inputString, string separator, string escape)
        {
            if (inputString == null)
                throw new ArgumentNullException("inputString cannot be null");

            if (inputString.Length == 0)
                throw new ArgumentException("inputStringis empty, nothing to read");

            formatterEngineType = GetDefaultFormatterEngineTypeForString(formatterEngineType);
            switch (formatterEngineType)
            {
                case FormatterEngineType.Dxx:
                    return new DxxFormatterEngine(null, formatterEngineType, inputString, separator, escape);
                case FormatterEngineType.Hmm:
                    return new HmmFormatterEngine(null, formatterEngineType, inputString, FormatterEngine.FormatterEngine.IOType.StringBuilder);
                case FormatterEngineType.Xml:
                    return new XmlFormatterEngine(null, formatterEngineType, inputString,
                                                  FormatterEngine.FormatterEngine.IOType.StringBuilder);
                case FormatterEngineType.JSON:
                    return new JSONMapFormat(null, formatterEngineType, inputString,
                                                  FormatterEngine.FormatterEngine.IOType.StringBuilder);
                case FormatterEngineType.Mmx:
                    return CreateMMXStringReadFormatterEngine(inputString, string.Empty);
                case FormatterEngineType.Hmlx:
                    return new HmlxFormatterEngine(null, formatterEngineType, inputString, FormatterEngine.FormatterEngine.IOType.StringBuilder);
                default:
                    throw new ArgumentException("Not supported IStringFormatterEngine");
            }
        }

        /// <summary>
        /// As in the read overload, only Dxx uses separator and escape, and the input is not
        /// checked. JSON gets string.Empty in the string slot, where the other engines get null.
        /// </summary>
        public static IStringFormatterEngine CreateStringWriteFormatterEngine(HsbMap map, FormatterEngineType formatterEngineType, string separator,
                                                                              string escape)
        {
            formatterEngineType = GetDefaultFormatterEngineTypeForString(formatterEngineType);
            switch (formatterEngineType)
            {
                case FormatterEngineType.Dxx:
                    return new DxxFormatterEngine(map, formatterEngineType, null, separator, escape);
                case FormatterEngineType.Hmm:
                    return new HmmFormatterEngine(map, formatterEngineType, null, FormatterEngine.FormatterEngine.IOType.StringBuilder);
                case FormatterEngineType.Xml:
                    return new XmlFormatterEngine(map, formatterEngineType, null,
                                                  FormatterEngine.FormatterEngine.IOType.StringBuilder);
                case FormatterEngineType.JSON:
                    return new JSONMapFormat(map, formatterEngineType, string.Empty,
                                                  FormatterEngine.FormatterEngine.IOType.StringBuilder);
                case FormatterEngineType.Mmx:
                    return CreateMMXStringWriteFormatterEngine(map, string.Empty);
                case FormatterEngineType.Hmlx:
                    return new HmlxFormatterEngine(map, formatterEngineType, null, FormatterEngine.FormatterEngine.IOType.StringBuilder);
                default:
                    throw new ArgumentException("Not supported IStringFormatterEngine");
            }
        }

        /// <summary>
        /// Mmx read engine over an in-memory string. The password is passed through unchanged; the
        /// other factory methods call this with string.Empty.
        /// </summary>
        public static IStringFormatterEngine CreateMMXStringReadFormatterEngine(string inputString, string password)
        {
            return new MmxFormatterEngine(null, inputString, FormatterEngine.FormatterEngine.IOType.StringBuilder, password);
        }

        /// <summary>
        /// Mmx write engine with string.Empty as the starting string content and the caller's
        /// password.
        /// </summary>
        public static IStringFormatterEngine CreateMMXStringWriteFormatterEngine(HsbMap map, string password)
        {
            return new MmxFormatterEngine(map, string.Empty, FormatterEngine.FormatterEngine.IOType.StringBuilder, password);
        }

        /// <summary>
        /// Mmx file read engine: both encodings are fixed to UTF-8 whatever the caller resolved,
        /// and the map is null because reading fills it.
        /// </summary>
        public static IFileFormatterEngine CreateMMXFileFormatterEngine(string fileName, string password)
        {
            return new MmxFormatterEngine(null, fileName, FormatterEngine.FormatterEngine.IOType.File, Encoding.UTF8, Encoding.UTF8, password);
        }

        #endregion

        #region TypeFormatter

        /// <summary>
        /// C# picks the overload at compile time from the static type of engine. This one runs for
        /// any IFormatterEngine that is not statically an XmlFormatterEngine or a JSONMapFormat.
        /// Only Dxx yields formatters here, one for each of the twelve listed ValidTypes. Hmm,
        /// every other engine type and any unlisted ValidTypes reach the final throw.
        /// </summary>
        public static ITypeFormatter CreateTypeFormatter(HsbMap map, IFormatterEngine engine, FormatterEngineType formatterEngineType, ValidTypes type)
        {
            switch (formatterEngineType)
            {
                case FormatterEngineType.Dxx:
                    switch (type)
                    {
                        case ValidTypes.String:
                            return new TypeFormatters.Dxx.DxxStringTypeFormatter(map, engine);
                        case ValidTypes.HsbMap:
                            return new TypeFormatters.Dxx.DxxHsbMapTypeFormatter(map, engine);
                        case ValidTypes.Int32:
                            return new TypeFormatters.Dxx.DxxInt32TypeFormatter(map, engine);
                        case ValidTypes.Double:
                            return new TypeFormatters.Dxx.DxxDoubleTypeFormatter(map, engine);
                        case ValidTypes.Handle:
                            return new TypeFormatters.Dxx.DxxHandleTypeFormatter(map, engine);
                        case ValidTypes.Key:
                            return new TypeFormatters.Dxx.DxxKeyTypeFormatter(map, engine);
                        case ValidTypes.Point3d:
                            return new TypeFormatters.Dxx.DxxPoint3dTypeFormatter(map, engine);
                        case ValidTypes.Vector3d:
                            return new TypeFormatters.Dxx.DxxVector3dTypeFormatter(map, engine);
                        case ValidTypes.Unit:
                            return new TypeFormatters.Dxx.DxxUnitTypeFormatter(map, engine);
                        case ValidTypes.Point3dCollection:
                            return new TypeFormatters.Dxx.DxxPoint3dCollectionTypeFormatter(map, engine);
                        case ValidTypes.PLine:
                            return new TypeFormatters.Dxx.DxxPLineTypeFormatter(map, engine);
                        case ValidTypes.PlaneProfile:
                            return new TypeFormatters.Dxx.DxxPlaneProfileTypeFormatter(map, engine);
                    }
                    // An unlisted ValidTypes under Dxx leaves the inner switch and reaches the
                    // throw.
                    break;
                case FormatterEngineType.Hmm:
                    break;
            }
            throw new ArgumentException("Unkown ITypeFormatter");
        }

        /// <summary>
        /// Chosen by overload resolution when the engine is statically an XmlFormatterEngine;
        /// UsedImplicitly stops the JetBrains analyzers from reporting it as unused.
        /// formatterEngineType must also be Xml, or the method throws even for an Xml engine.
        /// </summary>
        [UsedImplicitly]
        public static ITypeFormatter CreateTypeFormatter(HsbMap map, Formatters.FormatterEngine.XmlFormatterEngine engine, FormatterEngineType formatterEngineType, ValidTypes type)
        {
            if (formatterEngineType == FormatterEngineType.Xml)
            {
                switch (type)
                {
                    case ValidTypes.String:
                        return new TypeFormatters.Xml.XmlStringTypeFormatter(map, engine);
                    case ValidTypes.HsbMap:
                        return new TypeFormatters.Xml.XmlHsbMapTypeFormatter(map, engine);
                    case ValidTypes.Int32:
                        return new TypeFormatters.Xml.XmlInt32TypeFormatter(map, engine);
                    case ValidTypes.Double:
                        return new TypeFormatters.Xml.XmlDoubleTypeFormatter(map, engine);
                    case ValidTypes.Handle:
                        return new TypeFormatters.Xml.XmlHandleTypeFormatter(map, engine);
                    case ValidTypes.Key:
                        return new TypeFormatters.Xml.XmlKeyTypeFormatter(map, engine);
                    case ValidTypes.Point3d:
                        return new TypeFormatters.Xml.XmlPoint3dTypeFormatter(map, engine);
                    case ValidTypes.Vector3d:
                        return new TypeFormatters.Xml.XmlVector3dTypeFormatter(map, engine);
                    case ValidTypes.Unit:
                        return new TypeFormatters.Xml.XmlUnitTypeFormatter(map, engine);
                    case ValidTypes.Point3dCollection:
                        return new TypeFormatters.Xml.XmlPoint3dCollectionTypeFormatter(map, engine);
                    case ValidTypes.PLine:
                        return new TypeFormatters.Xml.XmlPLineTypeFormatter(map, engine);
                    case ValidTypes.PlaneProfile:
                        return new TypeFormatters.Xml.XmlPlaneProfileTypeFormatter(map, engine);
                }
            }
            throw new ArgumentException("Unkown ITypeFormatter");
        }
        
        /// <summary>
        /// Same pattern for JSONMapFormat: the engine's static type selects this overload and
        /// formatterEngineType must be JSON. The same twelve ValidTypes map to JSON formatters and
        /// anything else throws.
        /// </summary>
        [UsedImplicitly]
        public static ITypeFormatter CreateTypeFormatter(HsbMap map, Formatters.FormatterEngine.JSONMapFormat engine, FormatterEngineType formatterEngineType, ValidTypes type)
        {
            if (formatterEngineType == FormatterEngineType.JSON)
            {
                switch (type)
                {
                    case ValidTypes.String:
                        return new TypeFormatters.JSON.JSONStringTypeFormatter(map, engine);
                    case ValidTypes.HsbMap:
                        return new TypeFormatters.JSON.JSONHsbMapTypeFormatter(map, engine);
                    case ValidTypes.Int32:
                        return new TypeFormatters.JSON.JSONInt32TypeFormatter(map, engine);
                    case ValidTypes.Double:
                        return new TypeFormatters.JSON.JSONDoubleTypeFormatter(map, engine);
                    case ValidTypes.Handle:
                        return new TypeFormatters.JSON.JSONHandleTypeFormatter(map, engine);
                    case ValidTypes.Key:
                        return new TypeFormatters.JSON.JSONKeyTypeFormatter(map, engine);
                    case ValidTypes.Point3d:
                        return new TypeFormatters.JSON.JSONPoint3dTypeFormatter(map, engine);
                    case ValidTypes.Vector3d:
                        return new TypeFormatters.JSON.JSONVector3dTypeFormatter(map, engine);
                    case ValidTypes.Unit:
                        return new TypeFormatters.JSON.JSONUnitTypeFormatter(map, engine);
                    case ValidTypes.Point3dCollection:
                        return new TypeFormatters.JSON.JSONPoint3dCollectionTypeFormatter(map, engine);
                    case ValidTypes.PLine:
                        return new TypeFormatters.JSON.JSONPLineTypeFormatter(map, engine);
                    case ValidTypes.PlaneProfile:
                        return new TypeFormatters.JSON.JSONPlaneProfileTypeFormatter(map, engine);
                }
            }
            
            throw new ArgumentException("Unkown ITypeFormatter");
        }

        #endregion

        #endregion
    }
}
