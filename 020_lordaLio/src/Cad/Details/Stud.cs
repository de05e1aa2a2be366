/*
 * Holds a stud's beam section, copy count, angle and sheet-split flag, together with the unit
 * system its lengths and angle are given in, which defaults to millimetres and degrees.
 */
using lordaLio.Collections;
using System;

namespace lordaLio.Cad.Details
{
	[Obsolete("The detail API have been moved to hsbDetails.dll")]
	public class Stud
	{
		private BeamSection beam;
		private UnitSystem unitSystem = new UnitSystem(LengthUnit.Millimeter, AngleUnit.Degrees);

		public Stud()
		{
			this.beam = new BeamSection();
			this.NumberOfCopies = 0;
			this.Angle = 0d;
			this.DisallowSheetSplit = false;
		}

		/// <summary>
		/// Only the unit system is replaced; the other defaults come from the parameterless
		/// constructor.
		/// </summary>
		public Stud(UnitSystem unitSystem) : this()
		{
			this.unitSystem = unitSystem;
		}
		
		internal UnitSystem UnitSystem
		{
			get { return this.unitSystem; }
			set { unitSystem = value; }
		}
		
		public LengthUnit LengthUnit
		{
			get { return UnitSystem.LengthUnit; }
		}

		public AngleUnit AngleUnit
		{
			get { return UnitSystem.AngleUnit; }
		}

		/// <summary>
		///  Gets the Beam
		/// </summary>
		public BeamSection Beam { get { return this.beam; } }

		/// <summary>
		///  Gets or Sets whether sheet splitting is disallowed
		/// </summary>
		public bool DisallowSheetSplit { get; set; }

		/// <summary>
		///  Gets or Sets the NumberOfCopies
		/// </summary>
		public int NumberOfCopies { get; set; }

		/// <summary>
		///  Gets or Sets the angle
		/// </summary>
		public double Angle { get; set; }
		
		/// <summary>
		/// Converts the angle and the beam thickness and width from the current units to the target
		/// ones, then records the target, so a second Convert starts from the new units. The record
		/// must come last because each conversion reads the old units.
		/// </summary>
		public void Convert(UnitSystem toUnitSystem)
		{
			this.Angle = UnitSystem.ConvertAngleUnit(this.unitSystem.AngleUnit, toUnitSystem.AngleUnit, this.Angle);

			this.beam.Thickness = UnitSystem.ConvertLengthUnit(this.unitSystem.LengthUnit, toUnitSystem.LengthUnit, this.beam.Thickness);
			this.beam.Width = UnitSystem.ConvertLengthUnit(this.unitSystem.LengthUnit, toUnitSystem.LengthUnit, this.beam.Width);
			
			this.unitSystem = toUnitSystem;
		}
	}
}
