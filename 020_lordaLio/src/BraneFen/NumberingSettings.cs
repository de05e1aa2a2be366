using lordaLio.Geometry;
using System;

namespace lordaLio.BraneFen
{
    /// <summary>
    /// Model with settings and conditions for numbering. This model indicates for each numbering attribute 
    /// whether it is taken into consideration during numbering.
    /// A tolerance value that tells by which amount two lengths may differ while being considered equal
    /// is also carried by this model.
    /// </summary>
    public class NumberingSettings
    {
        /// <summary>
        /// Label property must be taken into consideration during numbering if this property is true
        /// default value: true
        /// </summary>
        public bool UseLabel { get; set; } = true;

        /// <summary>
        /// Subabel property must be taken into consideration during numbering if this property is true
        /// default value: true
        /// </summary>
        public bool UseSubabel { get; set; } = true;

        /// <summary>
        /// SubLabel2 property must be taken into consideration during numbering if this property is true
        /// default value: true
        /// </summary>
        public bool UseSublabel2 { get; set; } = true;

        /// <summary>
        /// Material property must be taken into consideration during numbering if this property is true
        /// default value: true
        /// </summary>
        public bool UseMaterial { get; set; } = true;

        /// <summary>
        /// Grade property must be taken into consideration during numbering if this property is true
        /// default value: true
        /// </summary>
        public bool UseGrade { get; set; } = true;

        /// <summary>
        /// Beamcode property must be taken into consideration during numbering if this property is true
        /// default value: true
        /// </summary>
        public bool UseBeamcode { get; set; } = true;

        /// <summary>
        /// Element number must be taken into consideration during numbering if this property is true
        /// default value: true
        /// </summary>
        public bool UseElement { get; set; } = true;

        /// <summary>
        /// Type property must be taken into consideration during numbering if this property is true
        /// default value: true
        /// </summary>
        public bool UseType { get; set; } = true;

        /// <summary>
        /// Name property must be taken into consideration during numbering if this property is true
        /// default value: true
        /// </summary>
        public bool UseName { get; set; } = true;

        /// <summary>
        /// Information property must be taken into consideration during numbering if this property is true
        /// default value: true
        /// </summary>
        public bool UseInformation { get; set; } = true;

        /// <summary>
        /// Tolerance value that is taken into consideration when comparing two lengths
        /// default value: one millimeter
        /// </summary>
        public double Tolerance { get; set; } = lordaLio.Geometry.Tolerance.TheGlobal.MMToCurrentGeoUnit(1);
    }
}
