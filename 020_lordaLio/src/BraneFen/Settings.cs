/*
 * Internal data types for a catalogue of beam sections. The catalogue owns one list of entries.
 * Each entry describes a named section by height, width, material, grade and an extrusion profile
 * name with a flag for using it.
 */
using lordaLio.Geometry;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using NLog;

namespace lordaLio.BraneFen {
    internal class BeamSectionCatalogue {

        #region Class members

        /// <summary>
        /// The list is created once and Entries has no setter, so callers change the catalogue in
        /// place.
        /// </summary>
        BeamSectionCatalogueEntryCollection entries = new BeamSectionCatalogueEntryCollection();
        #endregion

        #region Construction
        public BeamSectionCatalogue() {

        }


        #endregion

        public BeamSectionCatalogueEntryCollection Entries {
            get { return entries; }
        }
    }

    internal class BeamSectionCatalogueEntry {
        /// <summary>
        /// Every string property starts as empty rather than null. Height and Width start at 0 and
        /// UseProfile at false.
        /// </summary>
        public BeamSectionCatalogueEntry() {
            Name = String.Empty;
            Material = String.Empty;
            Grade = String.Empty;
            ExtrusionProfileName = String.Empty;
        }

        /// <summary>
        /// Through this(), ExtrusionProfileName stays empty and UseProfile false.
        /// </summary>
        public BeamSectionCatalogueEntry(String name, double height, double width, string material, string grade)
            : this() {
            Name = name;
            Height = height;
            Width = width;
            Material = material;
            Grade = grade;
        }


        public string Name { get; set; }

        public double Height { get; set; }

        public double Width { get; set; }

        public string Material { get; set; }

        public string Grade { get; set; }

        public string ExtrusionProfileName { get; set; }

        public bool UseProfile { get; set; }
    }

    /// <summary>
    /// A plain list of entries that adds no members of its own.
    /// </summary>
    internal class BeamSectionCatalogueEntryCollection: List<BeamSectionCatalogueEntry> { }
}
