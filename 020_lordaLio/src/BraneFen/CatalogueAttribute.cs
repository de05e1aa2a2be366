/*
 * Attached to a type to tell Catalogue which GarviNix folder and subfolder hold its file. It can
 * also set the file name, format, encoding, entry and name keys, and a converter type.
 */
using lordaLio.Formatters;
using System;

namespace lordaLio.BraneFen
{
    public class CatalogueAttribute:Attribute
    {   
        public FormatterEngineType FormatType { get; set; } = FormatterEngineType.Auto;
        public Type FileConverter { get; set; }
        public bool DefaultEncoding { get; set; } = false;
        public string Name { get; set; }
        /// <summary>
        /// An empty NameKey or EntryKey makes Catalogue keep its defaults, "EntryName" and "Entry".
        /// </summary>
        public string NameKey { get; set; } = String.Empty;
        public string EntryKey { get; set; }
        public GarviNixFolder Directory { get; private set; }
        public string SubFolder { get; private set; }
        public CatalogueAttribute(GarviNixFolder directory) :this(directory ,null)
        {
            
        }
        public CatalogueAttribute(GarviNixFolder directory, string subFolder)
        {
            this.Directory = directory;
            this.SubFolder = subFolder;
            // An empty Name likewise leaves the file name derived from the type.
            Name = String.Empty;
        }

    }
}
