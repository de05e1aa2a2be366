using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using lordaLio.Collections;
using lordaLio.Formatters.TypeFormatters;
using ICSharpCode.SharpZipLib.Zip;
using IO = System.IO;


namespace lordaLio.Formatters.FormatterEngine
{
    [Versioning("Diabolo", "1.0.0.0", Tested = true, LastModified = "10/11/06", Contact = "dev@maker.example", Url = "http://www.maker.example", Remarks = "Developed by: Alex Doe, Design: Sam Roe, Alex Doe, Pat Poe")]
    public abstract class FormatterEngine : IFormatterEngine, IMapClient
    {
        /// <summary>
        /// A FormatterEngine has two modes of operation, Reading and Writing. When applying formatting rules a FormatterEngine can
        /// read from a File, or it can read from a StringBuilder. When applying deformatting rules a FormatterEngine can write 
        /// to a File, or it can write to a StringBuilder.
        /// </summary>
        public enum IOType
        {
            /// <summary>File</summary>
            File,
            /// <summary>StringBuilder</summary>
            StringBuilder
        }

        #region Fields (8) 

        /// <summary>
        /// This field is assigned by subclass InitRead or InitWrite and is null before either runs.
        /// </summary>
        protected ListEntry listEntry;
        /// <summary>
        /// The field is readonly, so reading or writing mode is fixed at construction.
        /// </summary>
        private readonly IOType inputOutputType;
        
        private IDictionary<ValidTypes, ITypeFormatter> mapTypeFormatters;
        private FormatterEngineType formatterEngineType;
        protected HsbMap activeMap;

        /// <summary>
        /// The delegate ignores its argument, so the numbers passed below have no effect on the
        /// bytes produced.
        /// </summary>
        private static Func<object, byte[]> keySource = new Func<object, byte[]>(obj => Encoding.Unicode.GetBytes("KEY_PLACEHOLDER_1"));
        /// <summary>
        /// These static arrays are computed once when the type is loaded and are shared by every
        /// engine instance.
        /// </summary>
        internal static byte[] value = keySource.Invoke(789);
        private static Func<object, byte[]> secondKeySource = new Func<object, byte[]>(obj => Encoding.Unicode.GetBytes("KEY_PLACEHOLDER_2"));
        internal static byte[] value2 = secondKeySource.Invoke(456);

        #endregion Fields 

        #region Properties (5) 
        /// <summary>
        /// Gets the Formatter Line- and Field Separator that are used.
        /// </summary>
        public ListEntry ListEntry
        {
            get { return listEntry; }
        }

        /// <summary>
        /// Gets the culture that is being used to apply the Type Formatter rules. This formatter engine uses the invariant culture independent of the current 
        /// culture/region settings in the operative system.
        /// </summary>
        public CultureInfo GetFormattersCulture
        {
            get { return TypeFormatter.MapCultureInfo; }
        }

        /// <summary>
        /// Gets whether this FormatterEngine is in reading or in writing mode.
        /// </summary>
        protected internal IOType InputOutputType
        {
            get { return inputOutputType; }
        }

        /// <summary>
        /// Gets or sets the dictionary to lookup Type Formatters.
        /// </summary>
        public IDictionary<ValidTypes, ITypeFormatter> MapTypeFormatters
        {
            get { return mapTypeFormatters; }
            set { mapTypeFormatters = value; }
        }

        /// <summary>
        /// Gets or sets the formatter type, currently supported values are Map, HsbMap.
        /// </summary>
        protected FormatterEngineType FormatterEngineType
        {
            get { return formatterEngineType; }
            set { formatterEngineType = value; }
        }
        #endregion Properties 

        #region Constructors (2) 
        /// <summary>
        /// Constructors the FormatterEngine. The FormatterEngineType and IOType properties must be specified.
        /// </summary>
        /// <param name="map">The map with data to print.</param>
        /// <param name="formatterEngineType">The Formatter Engine Type to use in this instance.</param>
        /// <param name="inputOutputType">The IO Type to use in this instance.</param>
        protected internal FormatterEngine(HsbMap map, FormatterEngineType formatterEngineType, IOType inputOutputType)
            : this()
        {
            activeMap = map;
            this.formatterEngineType = formatterEngineType;
            this.inputOutputType = inputOutputType;
            // This is called last, so subclass overrides already see the map, the engine type and
            // the IO type.
            InitilizeTypeFormatters();
        }

        /// <summary>
        /// Constructors the FormatterEngine.
        /// </summary>
        protected FormatterEngine()
        {
            // The dictionary is created here, so MapTypeFormatters is not null unless the setter
            // assigns null.
            activeMap = null;
            mapTypeFormatters = new Dictionary<ValidTypes, ITypeFormatter>();
        }
        #endregion Constructors 

        #region Methods (16) 
        /// <summary>
        /// Initilizes the different type formatters that may be applied for formatting the current map data.
        /// </summary>
        protected abstract void InitilizeTypeFormatters();

        /// <summary>
        /// Gets map used by this TypeFormatter
        /// </summary>
        /// <returns>map</returns>
        public HsbMap GetMap()
        {
            return activeMap;
        }

        /// <summary>
        /// Sets the map for this type formatter
        /// </summary>
        /// <param name="map">Holds the HsbMap</param>
        public void SetMap(HsbMap map)
        {
            activeMap = map;
            // Formatters are rebuilt before the loop, so every formatter in the dictionary
            // receives this map, including any the subclass adds.
            InitilizeTypeFormatters();

            // Send map to all type formatters
            foreach (ITypeFormatter typeFormatter in MapTypeFormatters.Values)
            {
                typeFormatter.SetMap(map);
            }
        }

        /// <summary>
        /// Writes the map data to an internal buffer.
        /// </summary>
        public virtual void Write()
        {
            // Write mirrors Read: InitWrite creates the writer, EntryOut emits the entries, and
            // EndWrite stores the output and closes the writer.
            InitWrite();
            EntryOut();
            EndWrite();
        }

        /// <summary>
        /// Reads the map data from an internal buffer.
        /// </summary>
        /// <returns>HsbMap</returns>
        public virtual HsbMap Read()
        {
            // Read always starts from an empty map. A null map, or one that already holds entries,
            // is replaced first, so a reused engine never mixes old and new data.
            if (GetMap() == null || (GetMap() != null && GetMap().Count != 0))
                SetMap(new HsbMap());

            // SetMap also runs when the empty map was kept, because it rebuilds the type
            // formatters and hands them the map before parsing starts.
            SetMap(GetMap());

            // The order matters: InitRead creates the reader, EntryIn fills the map, and EndRead
            // releases the reader.
            InitRead();
            EntryIn();
            EndRead();

            return GetMap();
        }

        /// <summary>
        /// Initialize write
        /// </summary>
        protected virtual void InitWrite()
        {
        }

        /// <summary>
        /// Initializes reading operations and it is implemented in some formatting engine classes.
        /// </summary>
        protected virtual void InitRead()
        {
        }

        /// <summary>
        /// Finalizes writing operations.
        /// </summary>
        protected virtual void EndWrite()
        {
        }

        /// <summary>
        /// Finalizes reading operations and it is implemented in some formatting engine classes.
        /// </summary>
        protected virtual void EndRead()
        {
        }

        /// <summary>
        /// Handles input of map data from an external source and it is implemented in some formatting engine classes.
        /// </summary>
        /// <returns>TRUE if successful otherwise FALSE</returns>
        /// <remarks>
        /// Reads the next entry or item of the map data from an external source and store into currentEntry structure.
        /// The entry size is limited to current section, meaning that it won't read until the next section begins. 
        /// <p> When the layout has an structure much deeper than a FormatterEntry structure can hold, it will be used 
        /// a stack to store the whole chain of the structure until rich the last item. This type of deeper map data 
        /// will be green areas in the map data description. There is no formatter engine dealing these structures, 
        /// this structure is for future uses when reading/writing some non well known file, like XML files.</p>
        /// <p>For faster reading, not parse validation of escape/separator allocation is made..</p>
        /// <p>The return value just indicates whether the read operation is successful or not:</p>
        /// <p> - The end of section is not handled as an error, but as an success operation. This makes the fields to 
        ///       be read whitout parse validation of escape/separator allocation.
        ///</p>
        /// Returns true if there is more entries to process, otherwise false
        /// </remarks>
        public virtual bool EntryIn()
        {
            // The base engine reads nothing and reports that no more entries remain.
            return false;
        }

        /// <summary>
        /// Handles output of map data to an external destination and it is implemented in some formatting engine classes.
        /// </summary>
        /// <remarks>Write the current data in currentEntry into output target file.</remarks>
		public virtual void EntryOut()
        {
        }
        #endregion Methods 
    }
}
