/*
 * Describes a piece of sheet as a detail item: two 2D positions, a zone index, a material, a
 * thickness, a direction and an Ex string. Convert rescales the positions and the thickness as
 * lengths into a target unit system. Clone copies all fields into a new instance through CopyFrom.
 */
using System;
using System.Text;
using lordaLio.Cad.Details;
using lordaLio.Geometry;
using lordaLio.Collections;

namespace lordaLio.Cad.Details
{
	[Obsolete("The detail API have been moved to hsbDetails.dll")]
	public class DetailPieceOfSheet : DetailItem
	{
        public DetailPieceOfSheet() { }
        public DetailPieceOfSheet(UnitSystem unitSystem) : base(unitSystem) { }

		public double XPosition { get; set; }
		public double YPosition { get; set; }
		public double X2Position { get; set; }
		public double Y2Position { get; set; }

		public int ZoneIndex { get; set; }
		public string Material { get; set; }
		public double Thickness { get; set; }
		public int Direction { get; set; }
		public string Ex { get; set; }

		/// <summary>
		/// ZoneIndex and Direction are integers and Material and Ex are text, so none of them
		/// change. Only the five length values are converted before base.Convert replaces the unit
		/// system.
		/// </summary>
		public override void Convert(UnitSystem toUnitSystem)
		{
			XPosition = UnitSystem.ConvertLengthUnit(UnitSystem.LengthUnit, toUnitSystem.LengthUnit, XPosition);
			YPosition = UnitSystem.ConvertLengthUnit(UnitSystem.LengthUnit, toUnitSystem.LengthUnit, YPosition);
			
			X2Position = UnitSystem.ConvertLengthUnit(UnitSystem.LengthUnit, toUnitSystem.LengthUnit, X2Position);
			Y2Position = UnitSystem.ConvertLengthUnit(UnitSystem.LengthUnit, toUnitSystem.LengthUnit, Y2Position);
			Thickness = UnitSystem.ConvertLengthUnit(UnitSystem.LengthUnit, toUnitSystem.LengthUnit, Thickness);

			base.Convert(toUnitSystem);
		}

		public override Object Clone()
		{
			DetailPieceOfSheet detailClone = new DetailPieceOfSheet();
			detailClone.CopyFrom(this);
			return detailClone;
		}

		public virtual void CopyFrom(DetailPieceOfSheet pieceOfSheet)
		{
			this.UnitSystem = pieceOfSheet.UnitSystem;
			this.Thickness = pieceOfSheet.Thickness;
			this.XPosition = pieceOfSheet.XPosition;
			this.YPosition = pieceOfSheet.YPosition;
			this.X2Position = pieceOfSheet.X2Position;
			this.Y2Position = pieceOfSheet.Y2Position;
			this.ZoneIndex = pieceOfSheet.ZoneIndex;
			this.Material = pieceOfSheet.Material;
			this.Direction = pieceOfSheet.Direction;
			this.Ex = pieceOfSheet.Ex;
		}

	}
}
