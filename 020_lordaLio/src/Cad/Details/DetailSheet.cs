using System;

using lordaLio.Collections;

namespace lordaLio.Cad.Details
{
    /// <summary>
    /// The sheet detail.
    /// </summary>
    [Obsolete("The detail API have been moved to hsbDetails.dll")]
    public class DetailSheet : DetailItem
    {
        /// <summary>
        /// Intialises a new instance of the <see cref="DetailSheet"/> class.
        /// </summary>
        public DetailSheet()
        {
        }

        /// <summary>
        /// Intialises a new instance of the <see cref="DetailSheet"/> class.
        /// </summary>
        /// <param name="unitSystem">
        /// The unit system.
        /// </param>
        public DetailSheet(UnitSystem unitSystem) : base(unitSystem)
        {
        }

        /// <summary>
        /// Gets or sets the XPosition property.
        /// </summary>
        public double XPosition { get; set; }

        /// <summary>
        /// Gets or sets the YPosition property.
        /// </summary>
        public double YPosition { get; set; }

        /// <summary>
        /// Gets or sets the ZoneIndex property.
        /// </summary>
        public int ZoneIndex { get; set; }

        /// <summary>
        /// Gets or sets the Angle property.
        /// </summary>
        public double Angle { get; set; }

        /// <summary>
        /// Gets or sets the Offset property.
        /// </summary>
        public double Offset { get; set; }

        /// <summary>
        /// Gets a value indicating whether this <see cref="DetailSheet"/> is dynamic.
        /// </summary>
        public bool IsDynamic => this.Side != DetailSheetSide.None;

        /// <summary>
        /// Gets or sets the Side property.
        /// </summary>
        public DetailSheetSide Side { get; set; }

        /// <summary>
        /// Gets or sets the ZoneToMeetIndex property.
        /// </summary>
        public int ZoneToMeetIndex { get; set; }

        /// <summary>
        /// Gets or sets the Thickness property.
        /// </summary>
        public double Thickness { get; set; }

        /// <summary>
        /// Converts this instance to the given unit system.
        /// </summary>
        /// <param name="toUnitSystem">
        /// To unit system.
        /// </param>
        public override void Convert(UnitSystem toUnitSystem)
        {
            // Every length and the angle are converted from UnitSystem before the base call runs.
            // Offset and Thickness count as lengths, not angles.
            this.XPosition = Collections.UnitSystem.ConvertLengthUnit(this.UnitSystem.LengthUnit, toUnitSystem.LengthUnit, this.XPosition);
            this.YPosition = Collections.UnitSystem.ConvertLengthUnit(this.UnitSystem.LengthUnit, toUnitSystem.LengthUnit, this.YPosition);

            this.Thickness = Collections.UnitSystem.ConvertLengthUnit(this.UnitSystem.LengthUnit, toUnitSystem.LengthUnit, this.Thickness);

            this.Angle = Collections.UnitSystem.ConvertAngleUnit(this.UnitSystem.AngleUnit, toUnitSystem.AngleUnit, this.Angle);
            this.Offset = Collections.UnitSystem.ConvertLengthUnit(this.UnitSystem.LengthUnit, toUnitSystem.LengthUnit, this.Offset);

            // The base call is kept last so that UnitSystem still holds the source units for every
            // conversion above.
            base.Convert(toUnitSystem);
        }

        /// <summary>
        /// Clones from sheet detail.
        /// </summary>
        public override object Clone()
        {
            // The clone has only the values CopyFrom assigns. IsDynamic follows from the copied
            // Side.
            DetailSheet detailSheet = new DetailSheet();
            detailSheet.CopyFrom(this);
            return detailSheet;
        }

        /// <summary>
        /// Copies values from given sheet to this instance.
        /// </summary>
        /// <param name="sheet">
        /// The sheet.
        /// </param>
        public virtual void CopyFrom(DetailSheet sheet)
        {
            // Side is copied, so the copy's IsDynamic matches the source.
            this.UnitSystem = sheet.UnitSystem;

            this.Angle = sheet.Angle;
            this.Offset = sheet.Offset;
            this.Side = sheet.Side;
            this.Thickness = sheet.Thickness;
            this.XPosition = sheet.XPosition;
            this.YPosition = sheet.YPosition;
            this.ZoneIndex = sheet.ZoneIndex;
            this.ZoneToMeetIndex = sheet.ZoneToMeetIndex;
        }
    }
}
