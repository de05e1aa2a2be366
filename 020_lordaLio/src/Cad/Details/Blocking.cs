/*
 * Describes a blocking detail item: a beam section plus position, spacing and start height.
 * Convert rescales all these lengths to another unit system, then calls the base class. Clone
 * builds a new item and copies values through CopyFrom, which clones the section.
 */
using lordaLio.Collections;
using UnitType = lordaLio.Collections.UnitType;

namespace lordaLio.Cad.Details
{
    [System.Obsolete("The detail API have been moved to hsbDetails.dll")]
    public class Blocking : DetailItem
    {
        private BeamSection beam;

        /// <summary>
        /// Uses DetailLibrary.DefaultUnitSystem, so the new instance Clone creates starts in that
        /// system until CopyFrom overwrites UnitSystem.
        /// </summary>
        public Blocking() : this(DetailLibrary.DefaultUnitSystem) { }

        public Blocking(UnitSystem unitSystem) : base(unitSystem)
        {
            beam = new BeamSection();
        }

        public BeamSection Beam
        {
            get { return beam; }
        }

        public double StartHeight { get; set; }

        public double XPosition { get; set; }

        public double YPosition { get; set; }

        public double Spacing { get; set; }

        /// <summary>
        /// Each length is read as being in the current UnitSystem.LengthUnit and converted to the
        /// target's. base.Convert is called only after all six values have been converted.
        /// </summary>
        public override void Convert(UnitSystem toUnitSystem)
        {
            XPosition = UnitSystem.ConvertLengthUnit(UnitSystem.LengthUnit, toUnitSystem.LengthUnit, XPosition);
            YPosition = UnitSystem.ConvertLengthUnit(UnitSystem.LengthUnit, toUnitSystem.LengthUnit, YPosition);

            beam.Width = UnitSystem.ConvertLengthUnit(UnitSystem.LengthUnit, toUnitSystem.LengthUnit, beam.Width);
            beam.Thickness = UnitSystem.ConvertLengthUnit(UnitSystem.LengthUnit, toUnitSystem.LengthUnit, beam.Thickness);
            Spacing = UnitSystem.ConvertLengthUnit(UnitSystem.LengthUnit, toUnitSystem.LengthUnit, Spacing);
            StartHeight = UnitSystem.ConvertLengthUnit(UnitSystem.LengthUnit, toUnitSystem.LengthUnit, StartHeight);

            base.Convert(toUnitSystem);
        }

        public override object Clone()
        {
            var detail = new Blocking();
            detail.CopyFrom(this);

            return detail;
        }

        public virtual void CopyFrom(Blocking blocking)
        {
            UnitSystem = blocking.UnitSystem;
            // The section is cloned so the copy and the source can be changed independently.
            beam = blocking.Beam.Clone() as BeamSection;
            Spacing = blocking.Spacing;
            StartHeight = blocking.StartHeight;
            XPosition = blocking.XPosition;
            YPosition = blocking.YPosition;
        }
    }
}
