using System;

using lordaLio.Collections;
using lordaLio.Geometry;

namespace lordaLio.Cad.Details
{
    /// <summary>
    /// The profile detail.
    /// </summary>
    [Obsolete("The detail API have been moved to hsbDetails.dll")]
    public class DetailProfile : DetailItem
    {
        /// <summary>
        /// Initialises a new instance of the <see cref="DetailProfile"/> class.
        /// </summary>
        public DetailProfile()
        {
            // These defaults are set only by this constructor. The unit-system constructor leaves
            // the strings null and the directions at zero.
            this.Code = string.Empty;
            this.Name = string.Empty;
            this.PtInsert = new Point3d();
            this.XDirection = 1;
            this.YDirection = 1;
            this.Angle = 0;
            this.Direction = 1;
            this.Material = string.Empty;
            this.WindowCode = string.Empty;
        }

        /// <summary>
        /// Initialises a new instance of the <see cref="DetailProfile"/> class.
        /// </summary>
        /// <param name="unitSystem">
        /// The unit system.
        /// </param>
        public DetailProfile(UnitSystem unitSystem) : base(unitSystem)
        {
        }

        /// <summary>
        /// Gets or sets the Name property.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the PtInsert property.
        /// </summary>
        public Point3d PtInsert { get; set; }

        /// <summary>
        /// Gets or sets the XDirection property.
        /// </summary>
        public int XDirection { get; set; }

        /// <summary>
        /// Gets or sets the YDirection property.
        /// </summary>
        public int YDirection { get; set; }

        /// <summary>
        /// Gets or sets the Angle property.
        /// </summary>
        public double Angle { get; set; }

        /// <summary>
        /// Gets or sets the Direction property.
        /// </summary>
        public double Direction { get; set; }

        /// <summary>
        /// Gets or sets the Code property.
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// Gets or sets the LengthCorrection property.
        /// </summary>
        public LengthCorrectionType LengthCorrection { get; set; }

        /// <summary>
        /// Gets or sets the WindowCode property.
        /// </summary>
        public string WindowCode { get; set; }

        /// <summary>
        /// Gets or sets the Material property.
        /// </summary>
        public string Material { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="DetailProfile"/> should be only machined.
        /// </summary>
        public bool Machine { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="DetailProfile"/> has nails.
        /// </summary>
        public bool Nail { get; set; }

        #region implementation of IDetailItem

        /// <summary>
        /// Converts this instance to the given unit system.
        /// </summary>
        /// <param name="toUnitSystem">
        /// To unit system.
        /// </param>
        public override void Convert(UnitSystem toUnitSystem)
        {
            // Captured before the base call so that the angle below is converted from the angle
            // unit the instance had on entry.
            UnitSystem fromUnitSystem = this.UnitSystem;

            base.Convert(toUnitSystem);

            this.PtInsert = Collections.UnitSystem.ConvertLengthUnit(
                fromUnitSystem.LengthUnit,
                toUnitSystem.LengthUnit,
                this.PtInsert);

            this.Angle = Collections.UnitSystem.ConvertAngleUnit(
                fromUnitSystem.AngleUnit,
                toUnitSystem.AngleUnit,
                this.Angle);
        }

        #endregion

        /// <summary>
        /// Creates clone from this instance.
        /// </summary>
        public override object Clone()
        {
            // The copy starts from the parameterless defaults. CopyFrom then overwrites every
            // property it assigns.
            DetailProfile profile = new DetailProfile();
            profile.CopyFrom(this);
            return profile;
        }

        /// <summary>
        /// Copies values from profile to this instance of DetailProfile.
        /// </summary>
        /// <param name="profile">
        /// The profile.
        /// </param>
        public virtual void CopyFrom(DetailProfile profile)
        {
            // The unit system is copied with the values so that the copied point and angle keep
            // the units they are expressed in.
            this.UnitSystem = profile.UnitSystem;
            this.Angle = profile.Angle;
            this.PtInsert = profile.PtInsert;
            this.Code = profile.Code;
            this.XDirection = profile.XDirection;
            this.YDirection = profile.YDirection;
            this.Direction = profile.Direction;
            this.Material = profile.Material;
            this.Code = profile.Code;
            this.Name = profile.Name;
            this.Nail = profile.Nail;
            this.LengthCorrection = profile.LengthCorrection;
            this.WindowCode = profile.WindowCode;
            this.Machine = profile.Machine;
        }
    }
}
