/*
 * Describes a limit as a detail item with a code, a LimitType and an origin kept both as a 2D
 * position and as a point. The constructors fill both forms, Convert rescales them as lengths, and
 * Clone copies every field, unit system included, through CopyFrom.
 */
using System;
using System.Text;
using lordaLio.Geometry;
using lordaLio.Collections;

namespace lordaLio.Cad.Details
{
	[Obsolete("The detail API have been moved to hsbDetails.dll")]
	public class DetailLimit : DetailItem
	{
        public DetailLimit() { }
        public DetailLimit(UnitSystem unitSystem) : base(unitSystem) { }

        /// <summary>
        /// The origin point is built at z = 0, e.g. ("A", 100, 50) gives PtOrg (100, 50, 0).
        /// </summary>
        public DetailLimit(string code, double xPosition, double yPosition) : this() 
        {
            this.Code = code;
            this.XPosition = xPosition;
            this.YPosition = yPosition;
            this.PtOrg = new Point3d(this.XPosition, yPosition, 0);

        }

        /// <summary>
        /// Here PtOrg keeps the point's Z, while only X and Y go to the 2D position.
        /// </summary>
        public DetailLimit(string code, Point3d ptOrg) : this()
        {
            this.Code = code;
            this.PtOrg = ptOrg;
            this.XPosition = ptOrg.X;
            this.YPosition = ptOrg.Y;
        }

        public string Code { get; set; }
        public LimitType Type { get;set; }
        public double XPosition { get; set; }
		public double YPosition { get; set; }
		public Point3d PtOrg { get; set; }

        public override void Convert(UnitSystem toUnitSystem)
		{
			XPosition = UnitSystem.ConvertLengthUnit(UnitSystem.LengthUnit, toUnitSystem.LengthUnit, XPosition);
			YPosition = UnitSystem.ConvertLengthUnit(UnitSystem.LengthUnit, toUnitSystem.LengthUnit, YPosition);
			PtOrg = UnitSystem.ConvertLengthUnit(UnitSystem.LengthUnit, toUnitSystem.LengthUnit, PtOrg);
		
			base.Convert(toUnitSystem);
		}
		
        public override Object Clone()
		{
			DetailLimit detailLimit = new DetailLimit();
			detailLimit.CopyFrom(this);
			return detailLimit;
		}

		public virtual void CopyFrom(DetailLimit limit)
		{
			this.Code = limit.Code;
            this.Type = limit.Type;
			this.XPosition = limit.XPosition;
			this.YPosition = limit.YPosition;
			this.PtOrg = limit.PtOrg;
			this.UnitSystem = limit.UnitSystem;
		}

		/// <summary>
		/// Shows the code only, e.g. Code "L1" gives "Limit : L1".
		/// </summary>
		public override string ToString()
		{
			return string.Format("Limit : {0}", Code);
		}
	}
}
