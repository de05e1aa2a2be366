using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Xml;
using lordaLio.Collections;
using lordaLio.Collections.Tools;
using lordaLio.Formatters.TypeFormatters;
using lordaLio.Formatters.TypeFormatters.Xml;

namespace lordaLio.Formatters.FormatterEngine
{
    /// <summary>
    /// Reads and writes maps as XML: a root element Hsb_Map, one element per entry, child maps as
    /// lst/obj/tool elements. The Xml type formatters work on the reader and writer exposed here.
    /// </summary>
    public class XmlFormatterEngine : FileFormatEngine, IStringFormatterEngine
    {
        private StringWriter stringWriter;

        /// <summary>
        /// inputParameter is the file name for IOType.File and the XML text itself for any other
        /// IOType.
        /// </summary>
        public XmlFormatterEngine(HsbMap map, FormatterEngineType formatterEngineType, string inputParameter, IOType ioType)
            : base(map, formatterEngineType, ioType)
        {
            if (ioType == IOType.File)
                FileName = inputParameter;
            else
                InputOutputString = inputParameter;
        }

        public XmlTextReader XmlTextReader { get; private set; }

        public XmlTextWriter XmlTextWriter { get; private set; }

        public string InputOutputString { get; set; }

        /// <summary>Not used by XML.</summary>
        public string Escape { get; set; }

        /// <summary>Not used by XML.</summary>
        public string Separator { get; set; }

        /// <summary>
        /// Formatters are built only on the first call, so there is one formatter per valid type
        /// bound to this engine.
        /// </summary>
        protected override void InitilizeTypeFormatters()
        {
            if (MapTypeFormatters.Count == 0)
            {
                foreach (var validType in HsbMapEntryValidator.GetValidTypes)
                {
                    MapTypeFormatters.Add(validType, FormatterFactory.CreateTypeFormatter(activeMap, this, FormatterEngineType.Xml, validType));
                }
            }
        }

        protected override void InitWrite()
        {
            if (InputOutputType == IOType.File)
            {
                XmlTextWriter = new XmlTextWriter(FileName, WriteEncoding);
            }
            else
            {
                // The invariant culture keeps the written text independent of the thread's
                // culture. The text is copied out in EndWrite.
                stringWriter = new StringWriter(CultureInfo.InvariantCulture);
                XmlTextWriter = new XmlTextWriter(stringWriter);
            }
            XmlTextWriter.Formatting = Formatting.Indented;
            XmlTextWriter.WriteStartDocument();
        }

        /// <summary>
        /// Like the Dxx engine: unit entries are added for the write and removed again.
        /// </summary>
        public override void EntryOut()
        {
            // Entries are formatted under HsbMapEntry.Culture. The thread's culture is restored
            // even if writing throws.
            CultureInfo prevailingCulture = Thread.CurrentThread.CurrentCulture;
            try
            {
                Thread.CurrentThread.CurrentCulture = HsbMapEntry.Culture;
                ITypeFormatter mapFormatter = MapTypeFormatters[ValidTypes.HsbMap];
                mapFormatter.SetMap(GetMap());
                mapFormatter.PositionInMap = -1;
                // The unit entries exist in the map only for this write and are removed right
                // after it.
                GetMap().AddUnitEntriesToMap();
                mapFormatter.EntryOut();
                GetMap().RemoveUnitEntriesFromMap();
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = prevailingCulture;
            }
        }

        protected override void EndWrite()
        {
            XmlTextWriter.WriteEndDocument();
            XmlTextWriter.Close();
            // Only the string case needs copying out. For a file, Close has already written
            // everything.
            if (InputOutputType == IOType.StringBuilder)
            {
                InputOutputString = stringWriter.ToString();
            }
        }

        protected override void InitRead()
        {
            XmlTextReader = InputOutputType == IOType.File
                ? new XmlTextReader(FileName)
                : new XmlTextReader(new StringReader(InputOutputString));
            // Whitespace nodes are skipped, so the read loop sees only elements and end elements.
            XmlTextReader.WhitespaceHandling = WhitespaceHandling.None;
        }

        /// <summary>
        /// Walks the elements below the root: a child map element opens a new current map until its
        /// end element, every other element goes to the type formatter whose code it is.
        /// </summary>
        public override bool EntryIn()
        {
            CultureInfo prevailingCulture = Thread.CurrentThread.CurrentCulture;
            try
            {
                Thread.CurrentThread.CurrentCulture = HsbMapEntry.Culture;
                XmlHsbMapTypeFormatter mapFormatter = MapTypeFormatters[ValidTypes.HsbMap] as XmlHsbMapTypeFormatter;
                Stack<HsbMap> callStack = new Stack<HsbMap>();
                HsbMap currentMap = GetMap();

                // MoveToContent stops on the root element and Read steps inside it, so the root is
                // never handed to a formatter.
                XmlTextReader.MoveToContent();
                XmlTextReader.Read();
                while (!XmlTextReader.EOF)
                {
                    if (XmlTextReader.NodeType == XmlNodeType.Element)
                    {
                        MapType mapType;
                        if (mapFormatter.IsMyCode(XmlTextReader.Name, out mapType))
                        {
                            // An empty child map element has no end element to pop on, so it is
                            // stepped over rather than pushed.
                            bool isEmpty = XmlTextReader.IsEmptyElement;
                            mapFormatter.SetMap(currentMap);
                            mapFormatter.EntryIn();
                            if (isEmpty)
                            {
                                XmlTextReader.Read();
                            }
                            else
                            {
                                // The parent map comes back when the next end element is reached.
                                callStack.Push(currentMap);
                                currentMap = mapFormatter.GetMap();
                            }
                            // This skips the Read at the loop's end. It relies on
                            // mapFormatter.EntryIn having moved past the start element, or the
                            // same element would be seen again.
                            continue;
                        }
                        // The first formatter that claims the element name reads it. An element no
                        // formatter claims is passed over.
                        foreach (ITypeFormatter typeFormatter in MapTypeFormatters.Values)
                        {
                            XmlTypeFormatter xmlTypeFormatter = typeFormatter as XmlTypeFormatter;
                            if (xmlTypeFormatter == mapFormatter || !xmlTypeFormatter.IsMyCode(XmlTextReader.Name))
                                continue;
                            xmlTypeFormatter.SetMap(currentMap);
                            xmlTypeFormatter.EntryIn();
                            break;
                        }
                    }
                    else if (XmlTextReader.NodeType == XmlNodeType.EndElement && callStack.Count > 0)
                    {
                        currentMap = callStack.Pop();
                    }
                    XmlTextReader.Read();
                }
                return true;
            }
            finally
            {
                // This runs on failure too: units are passed to child maps and the unit entries
                // are removed even when the read stopped part way.
                GetMap().PropagateUnitsToChildMaps();
                GetMap().RemoveUnitEntriesFromMap();
                Thread.CurrentThread.CurrentCulture = prevailingCulture;
            }
        }

        protected override void EndRead()
        {
            XmlTextReader.Close();
        }
    }
}
