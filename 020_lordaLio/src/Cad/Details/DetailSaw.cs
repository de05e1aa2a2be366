using System;
using System.Globalization;

using lordaLio.Collections;

namespace lordaLio.Cad.Details
{
    /// <summary>
    /// The saw detail.
    /// </summary>
    [Obsolete("The detail API have been moved to hsbDetails.dll")]
    public class DetailSaw : DetailItem
    {
        /// <summary>
        /// Initialises a new instance of the <see cref="DetailSaw"/> class.
        /// </summary>
        public DetailSaw()
        {
        }

        /// <summary>
        /// Initialises a new instance of the <see cref="DetailSaw"/> class.
        /// </summary>
        /// <param name="unitSystem">
        /// The unit system.
        /// </param>
        public DetailSaw(UnitSystem unitSystem) : base(unitSystem)
        {
        }

        /// <summary>
        /// Gets or sets the Code property.
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// Gets or sets the XPosition property.
        /// </summary>
        public double XPosition { get; set; }

        /// <summary>
        /// Gets or sets the YPosition property.
        /// </summary>
        public double YPosition { get; set; }

        /// <summary>
        /// Gets or sets the Angle property.
        /// </summary>
        public double Angle { get; set; }

        /// <summary>
        /// Gets or sets the Overshoot property.
        /// </summary>
        public bool Overshoot { get; set; }

        /// <summary>
        /// Gets or sets the Vacuum property.
        /// </summary>
        public bool Vacuum { get; set; }

        /// <summary>
        /// Gets or sets the Offset property.
        /// </summary>
        public double Offset { get; set; }

        /// <summary>
        /// Gets or sets the Side property.
        /// </summary>
        public int Side { get; set; }

        /// <summary>
        /// Gets or sets the ZoneIndex property.
        /// </summary>
        public int ZoneIndex { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the angle switch is on.
        /// </summary>
        public bool On { get; set; }

        /// <summary>
        /// Gets the garviNix code string.
        /// </summary>
        public string GetCode()
        {
            // Booleans are written as 1/0 and Offset, in millimetres like the other lengths of the
            // code's file, uses the invariant culture's number format.
            // Example: Overshoot true, Vacuum false, Offset 12.5 mm, Side 2 gives "1,0,12.5,2".
            return string.Format(
                CultureInfo.InvariantCulture,
                "{0},{1},{2},{3}",
                this.Overshoot ? "1" : "0",
                this.Vacuum ? "1" : "0",
                Collections.UnitSystem.ConvertLengthUnit(this.UnitSystem.LengthUnit, LengthUnit.Millimeter, this.Offset),
                this.Side);
        }

        /// <summary>
        /// Converts this instance to the given unit system.
        /// </summary>
        /// <param name="toUnitSystem">
        /// To unit system.
        /// </param>
        public override void Convert(UnitSystem toUnitSystem)
        {
            // The values are converted while UnitSystem still names the source units. The base
            // call comes last, so moving it above these lines would change what they convert from.
            this.Angle = Collections.UnitSystem.ConvertAngleUnit(this.UnitSystem.AngleUnit, toUnitSystem.AngleUnit, this.Angle);

            this.XPosition = Collections.UnitSystem.ConvertLengthUnit(this.UnitSystem.LengthUnit, toUnitSystem.LengthUnit, this.XPosition);
            this.YPosition = Collections.UnitSystem.ConvertLengthUnit(this.UnitSystem.LengthUnit, toUnitSystem.LengthUnit, this.YPosition);
            this.Offset = Collections.UnitSystem.ConvertLengthUnit(this.UnitSystem.LengthUnit, toUnitSystem.LengthUnit, this.Offset);

            base.Convert(toUnitSystem);
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        public override object Clone()
        {
            // The clone gets only what CopyFrom assigns. Any other property keeps its constructor
            // default.
            DetailSaw detailSaw = new DetailSaw();
            detailSaw.CopyFrom(this);
            return detailSaw;
        }

        /// <summary>
        /// Copies values form saw to this instance of DetailSaw.
        /// </summary>
        /// <param name="saw">
        /// The saw.
        /// </param>
        public virtual void CopyFrom(DetailSaw saw)
        {
            // The unit system is copied first, so the positions and angle below are read in the
            // same units as in the source.
            this.UnitSystem = saw.UnitSystem;

            this.XPosition = saw.XPosition;
            this.YPosition = saw.YPosition;
            this.Angle = saw.Angle;

            this.Code = saw.Code;

            this.Overshoot = saw.Overshoot;
            this.Vacuum = saw.Vacuum;
            this.Offset = saw.Offset;
            this.Side = saw.Side;
        }
    }
}
