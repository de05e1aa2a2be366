/*
 * Reads and writes an HsbMap in the Dxx line format, either through a file stream or through an
 * in-memory string split by a one-character separator and escape. Reading goes line by line: each
 * line is first offered to the simple-type formatters, then treated as an END marker that closes a
 * nested structure, as a START, OBJECT or TOOL keyword that opens one, or otherwise as a string
 * entry. A stack of maps tracks the nesting, with the root at the bottom. Both directions switch
 * the thread culture to the map entry culture and move unit entries into or out of the map around
 * the work. InitRead or InitWrite must create listEntry before EntryIn or EntryOut runs, and
 * EndRead or EndWrite closes it.
 */
using lordaLio.Collections;
using lordaLio.Collections.Tools;
using lordaLio.Formatters.TypeFormatters.Dxx;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;

namespace lordaLio.Formatters.FormatterEngine
{
    [Versioning("Diabolo", "1.0.0.0", Tested = true, LastModified = "23/08/13", Contact = "devvendor.example", Url = "http://www.vendor.example")]
    class DxxFormatterEngine : FileFormatEngine, IStringFormatterEngine
    {
        #region private fields

        private string inputOutputString;
        /// <summary>
        /// Subset of MapTypeFormatters holding only the single-line types that are tried first on
        /// every read line; it stays null until InitilizeTypeFormatters meets such a type.
        /// </summary>
        private IDictionary<ValidTypes, TypeFormatters.ITypeFormatter> simpleTypeMapTypeFormatters;
        private string escape;
        private string separator;

        #endregion

        #region public properties

        public string InputOutputString
        {
            get { return inputOutputString; }
            set { inputOutputString = value; }
        }

        public IDictionary<ValidTypes, TypeFormatters.ITypeFormatter> SimpleTypeMapTypeFormatters
        {
            get { return simpleTypeMapTypeFormatters; }
            private set { simpleTypeMapTypeFormatters = value; }
        }

        #endregion

        #region public static properties
        public static string GetDefaultEscape
        {
            get { return @"\"; }
        }

        public static string GetDefaultSeparator
        {
            get { return ";"; }
        }
        #endregion

        #region public properties

        public string Escape
        {
            get
            {
                return escape;
            }

            set
            {
                // Only a single character is accepted: for example ";" passes, while null or ""
                // fails here and "ab" fails the length check, each with InvalidDataException.
                if (String.IsNullOrEmpty(value))
                {
                    throw new InvalidDataException("Escape string cannot be empty or null.");
                }

                if (value.Length > 1)
                {
                    throw new InvalidDataException("Escape string should be one char only. Longer separators not supported. ");
                }
                else
                {
                    escape = value;
                }
            }
        }

        public string Separator
        {
            get { return separator; }

            set
            {
                if (String.IsNullOrEmpty(value))
                {
                    throw new InvalidDataException("Separator string cannot be empty or null");
                }

                if (value.Length > 1)
                {
                    throw new InvalidDataException("Separator string should be one char only. Longer separators not supported.");
                }
                else
                {
                    separator = value;
                }
            }
        }
        #endregion

        #region Construct Destruct
        public DxxFormatterEngine(HsbMap map, FormatterEngineType formatterEngineType, string inputParameter, FormatterEngine.IOType ioType)
            : this(map, formatterEngineType, inputParameter, ioType, GetDefaultWriteEncoding, GetDefaultReadEncoding)
        {
        }

        public DxxFormatterEngine(HsbMap map, FormatterEngineType formatterEngineType, string inputParameter, FormatterEngine.IOType ioType, Encoding writeEndoding, Encoding readEndoding)
            : base(map, formatterEngineType, ioType)
        {
            // In file mode Separator and Escape stay null, because only the string reader and
            // writer use them.
            switch (ioType)
            {
                case IOType.File:
                    FileName = inputParameter;
                    WriteEncoding = writeEndoding;
                    ReadEncoding = readEndoding;
                    break;
                case IOType.StringBuilder:
                    InputOutputString = inputParameter;
                    // String mode starts with separator ";" and escape "\".
                    Separator = DxxFormatterEngine.GetDefaultSeparator;
                    Escape = DxxFormatterEngine.GetDefaultEscape;
                    break;
            }
        }

        /// <summary>
        /// Assigns the fields directly instead of going through the Separator and Escape setters,
        /// so their one-character checks do not apply to the values given here.
        /// </summary>
        public DxxFormatterEngine(HsbMap map, FormatterEngineType formatterEngineType, string inputOutputString, string separator, string escape)
            : base(map, formatterEngineType, IOType.StringBuilder)
        {
            FileName = null;
            InputOutputString = inputOutputString;
            this.escape = escape;
            this.separator = separator;
        }
        #endregion

        #region IFormatterEngine abstract implementation

        protected override void InitilizeTypeFormatters()
        {
            // Formatters are built only when the dictionary is empty, so a second call does
            // nothing and Add never meets a duplicate key.
            if (MapTypeFormatters.Count == 0)
            {
                foreach (var validType in HsbMapEntryValidator.GetValidTypes)
                {
                    TypeFormatters.ITypeFormatter typeFormatter = FormatterFactory.CreateTypeFormatter(activeMap, this, FormatterEngineType.Dxx, validType);
                    MapTypeFormatters.Add(validType, typeFormatter);
                    // The types listed here are also registered as simple types; collections,
                    // PLine, PlaneProfile and HsbMap are reached in this class only through the
                    // keyword and END paths.
                    switch (validType)
                    {
                        case ValidTypes.Int32:
                        case ValidTypes.String:
                        case ValidTypes.Double:
                        case ValidTypes.Point3d:
                        case ValidTypes.Vector3d:
                        case ValidTypes.Handle:
                        case ValidTypes.Key:
                        case ValidTypes.Unit:
                            if (simpleTypeMapTypeFormatters == null)
                            {
                                simpleTypeMapTypeFormatters = new Dictionary<ValidTypes, TypeFormatters.ITypeFormatter>();
                            }
                            simpleTypeMapTypeFormatters.Add(validType, typeFormatter);
                            break;
                    }
                }
            }
        }

        #endregion

        #region public static methods

        internal static bool AreKeywordsEqual(string key1, string key2)
        {
            return HsbMapEntry.AreKeysEqual(key1, key2);
        }

        #endregion

        #region private methods

        protected override void InitWrite()
        {
            switch (InputOutputType)
            {
                case IOType.File:
                    // The file is created or overwritten (append is false), and the writer is
                    // handed to listEntry, which EndWrite later closes.
                    listEntry = new ForwardStreamWriter();
                    StreamWriter writer = new StreamWriter(FileName, false, WriteEncoding);
                    ListEntry.SetStream(writer);
                    break;
                case IOType.StringBuilder:
                    listEntry = new ForwardStringSepEscWriter(Separator, Escape);
                    break;
            }
        }

        protected override void InitRead()
        {
            switch (InputOutputType)
            {
                case IOType.File:
                    listEntry = new ForwardStreamReader();
                    StreamReader reader = new StreamReader(FileName, ReadEncoding);
                    ListEntry.SetStream(reader);
                    break;
                case IOType.StringBuilder:
                    // String mode reads straight from the stored text, split by the current
                    // Separator and Escape.
                    listEntry = new ForwardStringSepEscReader(inputOutputString, Separator, Escape);
                    break;
            }
        }

        public override bool EntryIn()
        {
            // The culture swap makes culture-sensitive parsing inside the formatters follow the
            // map's culture, and the finally block restores the caller's culture even if reading
            // throws.
            CultureInfo hsbmapCulture = HsbMapEntry.Culture;
            CultureInfo prevailingCulture = Thread.CurrentThread.CurrentCulture;
            try
            {
                Thread.CurrentThread.CurrentCulture = hsbmapCulture;
                return ListInHelper(GetMap());
            }
            finally
            {
                // Runs even when reading fails or throws: units read so far are propagated to
                // child maps and the unit entries are then removed from the map itself.
                GetMap().PropagateUnitsToChildMaps();
                GetMap().RemoveUnitEntriesFromMap();
                Thread.CurrentThread.CurrentCulture = prevailingCulture;
            }
        }

        internal bool ListInHelper(HsbMap map)
        {
            // isOk becomes false when an entry fails, which stops the loop; empty input never
            // enters the loop and returns true.
            bool isOk = true;
            Stack<HsbMap> callStack = new Stack<HsbMap>();
            callStack.Push(map);
            HsbMap currentMap = map;

            while (isOk && !ListEntry.IsEOF())
            {
                string currentReadLine = "";
                // A null line is skipped, and only IsEOF ends the loop.
                if ((currentReadLine = ListEntry.ReadLine()) != null)
                {
                    bool move = false;
                    // If a simple formatter claims the line but fails, later simple formatters are
                    // still tried; if none succeeds, move stays false and the line falls through
                    // to the checks below, and whichever of them runs then sets isOk.
                    TryReadSimpleTypes(currentReadLine, currentMap, ref isOk, ref move);
                    if (!move)
                    {
                        if (AreKeywordsEqual(currentReadLine, "END"))
                        {
                            // Every END is followed by a code line, read ahead here, which decides
                            // which open structure is being closed.
                            string afterCurrentLine = ListEntry.ReadLine();
                            // At the root, which has no parent, the code must be a map keyword or
                            // equal the root's own key; otherwise the END pair is consumed and
                            // nothing is popped.
                            if (currentMap.GetParent != null || IsMapKeyword(afterCurrentLine) || AreKeywordsEqual(currentMap.Key, afterCurrentLine))
                            {
                                isOk = PopComplexTypeFromStack(callStack, afterCurrentLine, currentReadLine, ref currentMap);
                            }
                        }
                        else if (IsMapKeyword(currentReadLine))
                        {
                            // An opening keyword is also followed by one line that is read ahead
                            // for the complex formatters; the stack top after the call becomes the
                            // current map, so anything pushed by the accepting formatter receives
                            // the following lines.
                            string afterCurrentReadLine = ListEntry.ReadLine();
                            isOk = TryReadComplexTypes(callStack, currentReadLine, afterCurrentReadLine, currentMap);
                            currentMap = callStack.Peek();
                        }
                        else
                        {
                            // Any other line becomes a string entry of the current map.
                            isOk = TryReadString(currentMap, currentReadLine);
                        }
                    }
                }
            }
            callStack.Clear();
            return isOk;
        }

        private static bool IsMapKeyword(string currentLine)
        {
            // Uses plain string equality rather than AreKeywordsEqual, so only these exact
            // spellings open a map.
            return (currentLine == "START" || currentLine == "OBJECT" || currentLine == "TOOL");
        }

        private bool PopComplexTypeFromStack(Stack<HsbMap> callStack, string afterCurrentLine, string currentLine, ref HsbMap currentMap)
        {
            // Order matters: Point3dCollection, PLine and PlaneProfile are checked before the
            // generic map end, and the first formatter that claims the code turns the closed map
            // into an object in its parent.
            if (PopMapBasedComplexType(MapTypeFormatters[ValidTypes.Point3dCollection] as DxxPoint3dCollectionTypeFormatter, callStack, afterCurrentLine, ref currentMap))
            {
                return true;
            }
            else if (PopMapBasedComplexType(MapTypeFormatters[ValidTypes.PLine] as DxxPLineTypeFormatter, callStack, afterCurrentLine, ref currentMap))
            {
                return true;
            }
            else if (PopMapBasedComplexType(MapTypeFormatters[ValidTypes.PlaneProfile] as DxxPlaneProfileTypeFormatter, callStack, afterCurrentLine, ref currentMap))
            {
                return true;
            }
            else  if ((MapTypeFormatters[ValidTypes.HsbMap] as DxxHsbMapTypeFormatter).IsMapEnd(currentMap, afterCurrentLine))
            {
                // The root map always stays on the stack, so a closing code that matches the
                // root itself pops nothing.
                if (callStack.Count > 1)
                {
                    callStack.Pop();
                    currentMap = callStack.Peek();
                }
                return true;
            }
            else if (AreKeywordsEqual(currentLine, "END"))
            {
                return true;
            }
            return false;
        }

        private bool PopMapBasedComplexType(DxxHsbMapTypeFormatter mapformatter, Stack<HsbMap> callStack, string afterCurrentLine, ref HsbMap currentMap)
        {
            // Pops only when the code belongs to this formatter and closes the current map; the
            // popped map is then added to the parent as an object, and the parent becomes current.
            if (mapformatter.IsMyCode(afterCurrentLine) && mapformatter.IsMapEnd(currentMap, afterCurrentLine))
            {
                callStack.Pop();
                HsbMap parentMap = callStack.Peek();
                mapformatter.AddObjectFromMap(parentMap, currentMap, afterCurrentLine);
                currentMap = parentMap;
                return true;
            }
            return false;
        }

        private bool TryReadString(HsbMap map, string currentLine)
        {
            // One shared string formatter is reconfigured for each line with that line and its
            // target map before EntryIn.
            DxxStringTypeFormatter stringFormatter = MapTypeFormatters[ValidTypes.String] as DxxStringTypeFormatter;
            stringFormatter.currentReadLine = currentLine;
            stringFormatter.SetMap(map);
            return stringFormatter.EntryIn();
        }

        private void TryReadSimpleTypes(string currentReadLine, HsbMap map, ref bool isOk, ref bool move)
        {
            // Stops at the first formatter, in dictionary enumeration order, that both claims and
            // parses the line.
            foreach (var item in SimpleTypeMapTypeFormatters)
            {
                DxxTypeFormatter simpleFormatter = item.Value as DxxTypeFormatter;
                if (simpleFormatter.IsMyCode(currentReadLine))
                {
                    simpleFormatter.currentReadLine = currentReadLine;
                    simpleFormatter.SetMap(map);
                    if (simpleFormatter.EntryIn())
                    {
                        isOk = true;
                        move = true;
                        break;
                    }
                    else
                    {
                        isOk = false;
                    }
                }
            }
        }

        private bool TryReadComplexTypes(Stack<HsbMap> callStack, string currentReadLine, string afterCurrentLine, HsbMap map)
        {
            // Same order as the END handling, with the generic HsbMap formatter tried last, so a
            // specific type wins over a plain map.
            if (TryReadMap(MapTypeFormatters[ValidTypes.Point3dCollection] as DxxHsbMapTypeFormatter, callStack, currentReadLine, afterCurrentLine, map))
            {
                return true;
            }
            else if (TryReadMap(MapTypeFormatters[ValidTypes.PLine] as DxxHsbMapTypeFormatter, callStack, currentReadLine, afterCurrentLine, map))
            {
                return true;
            }
            else if (TryReadMap(MapTypeFormatters[ValidTypes.PlaneProfile] as DxxHsbMapTypeFormatter, callStack, currentReadLine, afterCurrentLine, map))
            {
                return true;
            }
            else if (TryReadMap(MapTypeFormatters[ValidTypes.HsbMap] as DxxHsbMapTypeFormatter, callStack, currentReadLine, afterCurrentLine, map))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Closes the reader created by InitRead without calling the base EndRead.
        /// </summary>
        protected override void EndRead()
        {
            ListEntry.CloseAndDispose();
        }

        private bool TryReadMap(DxxHsbMapTypeFormatter mapFormatter, Stack<HsbMap> callStack, string currentReadLine, string afterCurrentReadLine, HsbMap map)
        {
            // Each attempt rebinds the shared formatter to the current map, the stack and both
            // lines, since these fields carry over from the previous call.
            mapFormatter.SetMap(map);
            mapFormatter.CallStack = callStack;
            mapFormatter.currentReadLine = currentReadLine;
            mapFormatter.afterCurrentReadLine = afterCurrentReadLine;
            return mapFormatter.EntryIn();
        }

        public override void EntryOut()
        {
            CultureInfo hsbmapCulture = HsbMapEntry.Culture;
            CultureInfo prevailingCulture = Thread.CurrentThread.CurrentCulture;
            try
            {
                Thread.CurrentThread.CurrentCulture = hsbmapCulture;
                // The root is written by the HsbMap formatter starting at PositionInMap -1. Unit
                // entries exist only for the length of this write, but if writing throws their
                // removal is skipped, while the culture is still restored.
                DxxTypeFormatter hsbmapFormatter = (MapTypeFormatters[ValidTypes.HsbMap] as DxxTypeFormatter);
                hsbmapFormatter.PositionInMap = -1;
                GetMap().AddUnitEntriesToMap();
                hsbmapFormatter.EntryOut();
                GetMap().RemoveUnitEntriesFromMap();
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = prevailingCulture;
            }
        }

        protected override void EndWrite()
        {
            // In string mode the written text is copied out of the writer into InputOutputString
            // before the writer is closed, so callers read the result from that property.
            if (InputOutputType == IOType.StringBuilder)
            {
                InputOutputString = ListEntry.GetOutputStringBuilder().ToString();
            }
            ListEntry.CloseAndDispose();
        }

        #endregion

        internal static string FirstDecodedText = Encoding.Unicode.GetString(FormatterEngine.value);
        internal static string SecondDecodedText = Encoding.Unicode.GetString(FormatterEngine.value2);

        // Zip passwords of .hmm (by) and .hmlx (to) files: hidden values of the product, not in this tree.
        internal static string by;
        internal static string to;
    }
}
