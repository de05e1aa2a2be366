/*
 * Serves as the shared base for JSON engines. The constructor routes its single string parameter
 * by I/O mode: in file mode it becomes the file name and UTF-8 is used for both reading and
 * writing, and in string mode it becomes the text held in InputOutputString. The map is then bound
 * only when one is given. Subclasses get a keyword comparison that follows the map entry key rule,
 * and ending a write in string mode clears the string buffer.
 */
using lordaLio.Collections;
using lordaLio.Formatters.TypeFormatters;
using System.Collections.Generic;


namespace lordaLio.Formatters.FormatterEngine
{
    [Versioning("base class for the json formatter engine", "1.0.0.0", Tested = false, LastModified = "10/09/13", Contact = "dev@vendor.example", Url = "http://www.vendor.example")]
    public abstract class BaseJSONFormatEngine : FileFormatEngine, IStringFormatterEngine
    {
        #region private fields

        private string inputOutputString;
        private IDictionary<ValidTypes, ITypeFormatter> mapTypeFormatters;

        #endregion

        #region public properties

        public string InputOutputString
        {
            get { return inputOutputString; }
            set { inputOutputString = value; }
        }

        public string Escape { get; set; }
        public string Separator { get; set; }

        public IDictionary<ValidTypes, ITypeFormatter> MapTypeFormatters
        {
            get{return mapTypeFormatters;}
            set{mapTypeFormatters = value;}
        }
        #endregion

        protected BaseJSONFormatEngine(HsbMap map, string inputParameter, FormatterEngine.IOType ioType)
            : base(map, FormatterEngineType.JSON, ioType)
        {
            // Only File and StringBuilder are handled, so any other IOType leaves both FileName
            // and InputOutputString unset.
            switch (ioType)
            {
                case IOType.File:
                    FileName = inputParameter;
                    WriteEncoding = System.Text.Encoding.UTF8;
                    ReadEncoding = System.Text.Encoding.UTF8;
                    break;
                case IOType.StringBuilder:
                    InputOutputString = inputParameter;
                    break;
            }
            // SetMap runs only for a non-null map, so an engine built without a map has none bound
            // here.
            if (map != null)
            {
            SetMap(map);
            }
        }

        /// <summary>
        /// Uses the same comparison as map entry keys, so JSON keywords match exactly as HsbMap
        /// keys do.
        /// </summary>
        protected bool AreJSONKeywordEqual(string key1, string key2)
        {
            return HsbMapEntry.AreKeysEqual(key1, key2);
        }

        protected override void EndWrite()
        {
            switch (InputOutputType)
            {
                case IOType.File:
                    break;
                case IOType.StringBuilder:
                    // Ending a write in string mode resets InputOutputString to an empty string,
                    // while file mode needs no cleanup at this level.
                    InputOutputString = "";
                    break;
            }
        }

        protected override void EndRead()
        {
            base.EndRead();
        }
    }
}
