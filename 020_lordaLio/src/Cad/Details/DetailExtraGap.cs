/*
 * Stores an extra gap as an X and Y pair. Convert rescales the pair as lengths into a new unit
 * system, and CopyFrom duplicates it, unit system included, for Clone.
 */
using System;
using System.Text;
using lordaLio.Collections;

namespace lordaLio.Cad.Details
{
	[Obsolete("The detail API have been moved to hsbDetails.dll")]
	public class DetailExtraGap : DetailItem
	{
		public DetailExtraGap() { }
		public DetailExtraGap(UnitSystem unitSystem) : base(unitSystem) { }

		public double X { get; set; }
		public double Y { get; set; }

		public override void Convert(UnitSystem toUnitSystem)
		{
			X = UnitSystem.ConvertLengthUnit(UnitSystem.LengthUnit, toUnitSystem.LengthUnit, X);
			Y = UnitSystem.ConvertLengthUnit(UnitSystem.LengthUnit, toUnitSystem.LengthUnit, Y);
			
			base.Convert(toUnitSystem);
		}

		public override Object Clone()
		{
			DetailExtraGap detailItem = new DetailExtraGap();
			detailItem.CopyFrom(this);
			return detailItem;
		}

		/// <summary>
		/// The unit system is copied too, so X and Y keep meaning the same lengths in the copy.
		/// </summary>
		public virtual void CopyFrom(DetailExtraGap extraGap)
		{
			X = extraGap.X;
			Y = extraGap.Y;
			this.UnitSystem = extraGap.UnitSystem;
		}
	}
}
