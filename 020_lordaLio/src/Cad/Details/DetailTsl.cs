using System;

using lordaLio.Collections;
using lordaLio.Geometry;

namespace lordaLio.Cad.Details
{
    /// <summary>
    /// The tsl detail.
    /// </summary>
    [Obsolete("The detail API have been moved to hsbDetails.dll")]
    public class DetailTsl : DetailItem
    {
        /// <summary>
        /// Initialises a new instance of the <see cref="DetailTsl"/> class.
        /// </summary>
        public DetailTsl()
        {
        }

        /// <summary>
        /// Initialises a new instance of the <see cref="DetailTsl"/> class.
        /// </summary>
        /// <param name="unitSystem">
        /// The unit system.
        /// </param>
        public DetailTsl(UnitSystem unitSystem) : base(unitSystem)
        {
        }

        /// <summary>
        /// Initialises a new instance of the <see cref="DetailTsl"/> class.
        /// </summary>
        /// <param name="scriptName">
        /// Name of the script.
        /// </param>
        /// <param name="argument">
        /// The argument.
        /// </param>
        /// <param name="xPosition">
        /// The x position.
        /// </param>
        /// <param name="yPosition">
        /// The y position.
        /// </param>
        public DetailTsl(string scriptName, string argument, double xPosition, double yPosition)
        {
            // XPosition and YPosition mirror PtOrg. The point is built from them with Z set to 0.
            this.ScriptName = scriptName;
            this.Argument = argument;
            this.XPosition = xPosition;
            this.YPosition = yPosition;

            this.PtOrg = new Point3d(xPosition, yPosition, 0);
        }

        /// <summary>
        /// Initialises a new instance of the <see cref="DetailTsl"/> class.
        /// </summary>
        /// <param name="scriptName">
        /// Name of the script.
        /// </param>
        /// <param name="argument">
        /// The argument.
        /// </param>
        /// <param name="ptOrg">
        /// The PtOrg.
        /// </param>
        public DetailTsl(string scriptName, string argument, Point3d ptOrg)
        {
            // Here PtOrg is the source, and the positions are taken from its X and Y. Its Z is
            // kept only in the point.
            this.ScriptName = scriptName;
            this.Argument = argument;
            this.PtOrg = ptOrg;

            this.XPosition = this.PtOrg.X;
            this.YPosition = this.PtOrg.Y;
        }

        /// <summary>
        /// Gets or sets the ScriptName property.
        /// </summary>
        public string ScriptName { get; set; }

        /// <summary>
        /// Gets or sets the argument.
        /// </summary>
        public string Argument { get; set; }

        /// <summary>
        /// Gets or sets the XPosition property.
        /// </summary>
        public double XPosition { get; set; }

        /// <summary>
        /// Gets or sets the YPosition property.
        /// </summary>
        public double YPosition { get; set; }

        /// <summary>
        /// Gets or sets the PtOrg property.
        /// </summary>
        public Point3d PtOrg { get; set; }

        #region implementation of IDetailItem

        /// <summary>
        /// Convert this instance to the given unit systems.
        /// </summary>
        /// <param name="toUnitSystem">
        /// To unit system.
        /// </param>
        public override void Convert(UnitSystem toUnitSystem)
        {
            // The positions and PtOrg are each converted on their own from the units in force
            // before the base call. A change to one therefore has to be repeated for the others.
            this.XPosition = Collections.UnitSystem.ConvertLengthUnit(this.UnitSystem.LengthUnit, toUnitSystem.LengthUnit, this.XPosition);
            this.YPosition = Collections.UnitSystem.ConvertLengthUnit(this.UnitSystem.LengthUnit, toUnitSystem.LengthUnit, this.YPosition);

            this.PtOrg = Collections.UnitSystem.ConvertLengthUnit(this.UnitSystem.LengthUnit, toUnitSystem.LengthUnit, this.PtOrg);

            base.Convert(toUnitSystem);
        }

        #endregion

        /// <summary>
        /// Makes a clone from this instance.
        /// </summary>
        public override object Clone()
        {
            // The clone carries only what CopyFrom assigns, including the unit system.
            DetailTsl detailTsl = new DetailTsl();
            detailTsl.CopyFrom(this);
            return detailTsl;
        }

        /// <summary>
        /// Copies values from tsl to this instance of DetailTsl.
        /// </summary>
        /// <param name="tsl">
        /// The tsl.
        /// </param>
        public virtual void CopyFrom(DetailTsl tsl)
        {
            // The positions and PtOrg are copied separately rather than rebuilt from each other,
            // so whatever the source holds is kept as it is.
            this.ScriptName = tsl.ScriptName;
            this.Argument = tsl.Argument;
            this.XPosition = tsl.XPosition;
            this.YPosition = tsl.YPosition;
            this.PtOrg = tsl.PtOrg;
            this.UnitSystem = tsl.UnitSystem;
        }

        /// <summary>
        /// Performs transformation by the given coordinate system.
        /// </summary>
        /// <param name="coordSys">
        /// The coordinate system to transform by.
        /// </param>
        public override void TransformBy(CoordSys coordSys)
        {
            Point3d ptOrg = this.PtOrg;
            ptOrg.TransformBy(coordSys);
            this.PtOrg = ptOrg;
            this.XPosition = ptOrg.X;
            this.YPosition = ptOrg.Y;
        }

        /// <summary>
        /// Performs transformation by the given vector.
        /// </summary>
        /// <param name="vector">
        /// The vector to transform by.
        /// </param>
        public override void TransformBy(Vector3d vector)
        {
            Point3d ptOrg = this.PtOrg;
            ptOrg.TransformBy(vector);
            this.PtOrg = ptOrg;
            this.XPosition = ptOrg.X;
            this.YPosition = ptOrg.Y;
        }

        /// <summary>
        /// Gets string representation for this instance.
        /// </summary>
        public override string ToString()
        {
            // Example: script "Beam" with argument "A" gives "Tsl : Name:Beam,  Argument:A", with
            // two spaces before Argument.
            return string.Format("Tsl : Name:{0},  Argument:{1}", this.ScriptName, this.Argument);
        }

        /// <summary>
        /// Converts this instance to a map.
        /// </summary>
        public override HsbMap ToMap()
        {
            // These key names must match the ones FromMap reads. The positions and the unit system
            // are not written; the positions are rebuilt from "Point" on read.
            HsbMap map = new HsbMap();
            map.Add("ScriptName", this.ScriptName);
            map.Add("Argument", this.Argument);
            map.Add("Point", this.PtOrg);
            return map;
        }

        /// <summary>
        /// Sets values from map.
        /// </summary>
        public override void FromMap(HsbMap map)
        {
            // A missing key yields an empty string or the default point instead of failing. The
            // positions are then taken from the point so that they stay in step with it.
            this.ScriptName = map.Get("ScriptName", "");
            this.Argument = map.Get("Argument", string.Empty);
            this.PtOrg = map.Get("Point", default(Point3d));
            this.XPosition = this.PtOrg.X;
            this.YPosition = this.PtOrg.Y;
        }
    }
}
