/*
 * Holds the attributes of a beam cross-section used in a detail and round-trips them through an
 * HsbMap. Clone copies every property into a new instance. FromMap reads each key that ToMap
 * writes and falls back to defaults for missing keys.
 */
using lordaLio.BraneFen;
using lordaLio.Collections;
using System;
using UnitType = lordaLio.Collections.UnitType;

namespace lordaLio.Cad.Details
{
    [System.Obsolete("The detail API have been moved to hsbDetails.dll")]
    public class BeamSection : ICloneable, IMapObject
    {
        /// <summary>
        /// Strings start empty rather than null, and the section starts as a zero-size rectangle.
        /// Type keeps its enum default.
        /// </summary>
        public BeamSection()
        {
            Name = string.Empty;
            Grade = string.Empty;
            Material = string.Empty;
            SubLabel = string.Empty;
            SubLabel2 = string.Empty;
            Information = string.Empty;
            Label = string.Empty;
            SectionType = BeamSectionType.Rectangle;
            Width = 0;
            Thickness = 0;
        }

        public string Label { get; set; }
        public string SubLabel { get; set; }
        public string SubLabel2 { get; set; }

        public string Information { get; set; }

        public BeamType Type { get; set; }
        public string Name { get; set; }
        public string Grade { get; set; }

        public string Material { get; set; }

        public BeamSectionType SectionType { get; set; }

        public double Width { get; set; }
        public double Thickness { get; set; }

        /// <summary>
        /// Strings are shared, which is harmless because they are immutable, so the clone can be
        /// edited independently of the source.
        /// </summary>
        public object Clone()
        {
            return new BeamSection
            {
                Grade = Grade,
                Information = Information,
                Label = Label,
                Material = Material,
                Name = Name,
                SectionType = SectionType,
                SubLabel = SubLabel,
                SubLabel2 = SubLabel2,
                Thickness = Thickness,
                Type = Type,
                Width = Width
            };
        }

        /// <summary>
        /// Text values are stored with false as the third argument and lengths with
        /// UnitType.Length. Enums are written as their names so FromMap can parse them back. The
        /// keys Sublabel and Sublabel2 use a lower-case l, and FromMap reads the same spelling.
        /// </summary>
        public virtual HsbMap ToMap()
        {
            var map = new HsbMap
            {
                {
                    "Grade", Grade, false
                },
                {
                    "Information", Information, false
                },
                {
                    "Label", Label, false
                },
                {
                    "Material", Material, false
                },
                {
                    "Name", Name, false
                },
                {
                    "SectionType", SectionType.ToString(), false
                },
                {
                    "Sublabel", SubLabel, false
                },
                {
                    "Sublabel2", SubLabel2, false
                },
                {
                    "Type", Type.ToString(), false
                },
                {
                    "Thickness", Thickness, UnitType.Length
                },
                {
                    "Width", Width, UnitType.Length
                }
            };

            return map;
        }

        public virtual void FromMap(HsbMap map)
        {
            // Defaults for missing keys differ from the constructor's: Material falls back to CLS
            // and Name to Bottomplate. A map with no keys therefore does not give the same values
            // as a new instance.
            Grade = map.Get<string>("Grade", "");
            Information = map.Get<string>("Information", string.Empty);
            Label = map.Get<string>("Label", string.Empty);
            Material = map.Get<string>("Material", "CLS");
            Name = map.Get<string>("Name", "Bottomplate");
            // Enum values are parsed from their names, with Rectangle and Beam as the defaults.
            SectionType = HsbDetails.StringToEnum<BeamSectionType>(map.Get<string>("SectionType", "Rectangle"));
            SubLabel = map.Get<string>("Sublabel", string.Empty);
            SubLabel2 = map.Get<string>("Sublabel2", string.Empty);
            Type = HsbDetails.StringToEnum<BeamType>(map.Get<string>("Type", "Beam"));
            Thickness = map.Get<double>("Thickness", 0);
            Width = map.Get<double>("Width", 0);
        }
    }
}
