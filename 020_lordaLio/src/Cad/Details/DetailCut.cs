/*
 * Represents a cut as a detail item: a plane given by a point and a normal vector, plus a 2D
 * position, an angle and text codes. The constructors take XPosition and YPosition from the plane
 * point. Convert rescales the lengths and the angle into another unit system. Clone builds a fresh
 * instance and fills it through CopyFrom.
 */
using System;
using System.Text;
using lordaLio.Cad.Details;
using lordaLio.Geometry;
using lordaLio.Collections;

namespace lordaLio.Cad.Details
{
	[Obsolete("The detail API have been moved to hsbDetails.dll")]
	public class DetailCut : DetailItem
	{
        public DetailCut() { }
        public DetailCut(UnitSystem unitSystem) : base(unitSystem) { }

        /// <summary>
        /// Chains to the parameterless constructor, so the unit system comes from the library-wide
        /// default before the plane is stored. Only X and Y of the point become the 2D position.
        /// </summary>
        public DetailCut(Point3d ptPlane, Vector3d vecNormal) : this()
        {
            this.PtPlane = ptPlane;
            this.VecNormal = vecNormal;
            this.XPosition = ptPlane.X;
            this.YPosition = ptPlane.Y;
        }
        public DetailCut(Point3d ptPlane, Point3d ptInDirection) : this()
        {
            this.PtPlane = ptPlane;
            // The normal points from ptPlane towards ptInDirection.
            this.VecNormal = new Vector3d(ptInDirection - (Vector3d)ptPlane) ;
            VecNormal.Normalize();
            this.XPosition = ptPlane.X;
            this.YPosition = ptPlane.Y;
        }

		public string Code { get; set; }
		public double XPosition { get; set; }
		public double YPosition { get; set; }
		public double Angle { get; set; }
		public string ConnectionCode { get; set; }
		public Point3d PtPlane { get; set; }
		public Vector3d VecNormal { get; set; }

		public string Type { get; set; }

		/// <summary>
		/// Every length is read in the current UnitSystem and written in the target's. base.Convert
		/// must run last, because it replaces UnitSystem, and any conversion after it would go from
		/// the target unit to itself.
		/// </summary>
		public override void Convert(UnitSystem toUnitSystem)
		{
			XPosition = UnitSystem.ConvertLengthUnit(UnitSystem.LengthUnit, toUnitSystem.LengthUnit, XPosition);
			YPosition = UnitSystem.ConvertLengthUnit(UnitSystem.LengthUnit, toUnitSystem.LengthUnit, YPosition);
			Angle = UnitSystem.ConvertAngleUnit(UnitSystem.AngleUnit, toUnitSystem.AngleUnit, Angle);
		
			VecNormal = UnitSystem.ConvertLengthUnit(UnitSystem.LengthUnit, toUnitSystem.LengthUnit, VecNormal);
			PtPlane = UnitSystem.ConvertLengthUnit(UnitSystem.LengthUnit, toUnitSystem.LengthUnit, PtPlane);
		
			base.Convert(toUnitSystem);
		}
		public override Object Clone()
		{
			DetailCut detailCut = new DetailCut();
			detailCut.CopyFrom(this);
			return detailCut;
		}

		public virtual void CopyFrom(DetailCut cut)
		{
            this.UnitSystem = cut.UnitSystem;
            this.Angle = cut.Angle;
            this.Code = cut.Code;
            this.Type = cut.Type;
            this.ConnectionCode = cut.ConnectionCode;
            this.XPosition = cut.XPosition;
            this.YPosition = cut.YPosition;
            this.PtPlane = cut.PtPlane;
            this.VecNormal = cut.VecNormal;
        }
	}
}
