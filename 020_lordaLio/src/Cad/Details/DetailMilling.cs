/*
 * Describes a milling as a detail item: a position, a width and height, an angle and text codes.
 * Convert rescales the four lengths and the angle into a target unit system. Clone copies all
 * fields into a new instance through CopyFrom.
 */
using System;
using System.Text;
using lordaLio.Cad.Details;
using lordaLio.Geometry;
using lordaLio.Collections;

namespace lordaLio.Cad.Details
{
	[Obsolete("The detail API have been moved to hsbDetails.dll")]
	public class DetailMilling : DetailItem
	{
        public DetailMilling() { }
        public DetailMilling(UnitSystem unitSystem) : base(unitSystem) { }

		public  string Code { get; set; }
		public double XPosition { get; set; }
        public double YPosition { get; set; }
		public double XWidth { get; set; }
		public double YHeight { get; set; }
		public double Angle { get; set; }
		public string ConnectionCode { get; set; }
		public string Type { get; set; }
		
		/// <summary>
		/// Angle goes through the angle conversion, not the length one, so it follows AngleUnit.
		/// The strings stay as they are, and base.Convert runs last so the conversions still read
		/// the old units.
		/// </summary>
		public override void Convert(UnitSystem toUnitSystem)
		{
			XPosition = UnitSystem.ConvertLengthUnit(UnitSystem.LengthUnit, toUnitSystem.LengthUnit, XPosition);
			YPosition = UnitSystem.ConvertLengthUnit(UnitSystem.LengthUnit, toUnitSystem.LengthUnit, YPosition);
			XWidth = UnitSystem.ConvertLengthUnit(UnitSystem.LengthUnit, toUnitSystem.LengthUnit, XWidth);
			YHeight = UnitSystem.ConvertLengthUnit(UnitSystem.LengthUnit, toUnitSystem.LengthUnit, YHeight);
			Angle = UnitSystem.ConvertAngleUnit(UnitSystem.AngleUnit, toUnitSystem.AngleUnit, Angle);
		
			base.Convert(toUnitSystem);
		}
		public override Object Clone()
		{
			DetailMilling detailMilling = new DetailMilling();
			detailMilling.CopyFrom(this);
			return detailMilling;
		}

		public virtual void CopyFrom(DetailMilling milling)
		{
			this.Angle = milling.Angle;
            this.UnitSystem = milling.UnitSystem;
            this.Code = milling.Code;
			this.ConnectionCode = milling.ConnectionCode;		
			this.XPosition = milling.XPosition;
			this.YPosition = milling.YPosition;
			this.XWidth = milling.XWidth;
			this.YHeight = milling.YHeight;
            this.Type = milling.Type;
        }
	}
}
