/*
 * Holds a drill as a detail item: two 2D positions, a diameter, Start and Module values and a
 * machine type string. Convert moves every numeric value into another unit system as a length.
 * Clone copies all fields into a new instance through CopyFrom.
 */
using System;
using System.Text;
using lordaLio.Cad.Details;
using lordaLio.Collections;

namespace lordaLio.Cad.Details
{
	[Obsolete("The detail API have been moved to hsbDetails.dll")]
	public class DetailDrill : DetailItem
	{
		public DetailDrill() { }
		public DetailDrill(UnitSystem unitSystem) : base(unitSystem) { }

		
		public double XPosition { get; set; }
		public double YPosition { get; set; }
		public double X2Position { get; set; }
		public double Y2Position { get; set; }
		
		public double Diameter { get; set; }
		public double Start { get; set; }
		public double Module { get; set; }
		public string MachineType { get; set; }

        /// <summary>
        /// MachineType is text and stays unchanged. The seven numbers are converted from the
        /// current unit system before base.Convert swaps in the target system, so this order must
        /// be kept.
        /// </summary>
        public override void Convert(UnitSystem toUnitSystem)
		{
			XPosition = UnitSystem.ConvertLengthUnit(UnitSystem.LengthUnit, toUnitSystem.LengthUnit, XPosition);
			YPosition = UnitSystem.ConvertLengthUnit(UnitSystem.LengthUnit, toUnitSystem.LengthUnit, YPosition);
			X2Position = UnitSystem.ConvertLengthUnit(UnitSystem.LengthUnit, toUnitSystem.LengthUnit, X2Position);
			Y2Position = UnitSystem.ConvertLengthUnit(UnitSystem.LengthUnit, toUnitSystem.LengthUnit, Y2Position);
			Diameter = UnitSystem.ConvertLengthUnit(UnitSystem.LengthUnit, toUnitSystem.LengthUnit, Diameter);
			Start = UnitSystem.ConvertLengthUnit(UnitSystem.LengthUnit, toUnitSystem.LengthUnit, Start);
			Module = UnitSystem.ConvertLengthUnit(UnitSystem.LengthUnit, toUnitSystem.LengthUnit, Module);
		
			base.Convert(toUnitSystem);
		}
		public override Object Clone()
		{
			DetailDrill detailDrill = new DetailDrill();
			detailDrill.CopyFrom(this);
			return detailDrill;
		}
        /// <summary>
        /// Copies the source's unit system along with the values, so a clone made by Clone keeps
        /// the source's units instead of the library default its constructor picked.
        /// </summary>
        public virtual void CopyFrom(DetailDrill drill)
        {
            this.UnitSystem = drill.UnitSystem;
            this.XPosition = drill.XPosition;
            this.YPosition = drill.YPosition;
            this.X2Position = drill.X2Position;
            this.Y2Position = drill.Y2Position;
            this.Diameter = drill.Diameter;
            this.Start = drill.Start;
            this.Module = drill.Module;
            this.MachineType = drill.MachineType;
        }
    }
}
