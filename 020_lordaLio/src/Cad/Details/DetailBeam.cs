/*
 * Models one beam in a detail: a 2D position, a BeamSection carrying width and thickness, and a
 * rotation angle about world Z from which the X and Y direction vectors are derived. Setting Angle
 * always recomputes those vectors, so VecX and VecY follow the angle and are never assigned
 * directly. Convert rescales positions, section sizes and the angle into another unit system, and
 * Clone creates a default beam and then overwrites its settings through CopyFrom.
 */
using System;
using System.Text;
using lordaLio.Geometry;
using lordaLio.Collections;

namespace lordaLio.Cad.Details
{
	[Obsolete("The detail API have been moved to galvatecDetails.dll")]
	public class DetailBeam : DetailItem
	{        
		#region Members
		/// <summary>
		/// Width and Thickness of this section are scaled by Convert along with the position.
		/// </summary>
		private BeamSection beam;
        private Point2d position;
        private Vector3d vecX;
        private Vector3d vecY;
        private double angle;
        private string color;
		#endregion

        public Vector3d VecY
        {
            get { return vecY; }
        }

        public Vector3d VecX
        {
            get { return vecX; }
        }
		#region Constructor
		public DetailBeam ()
			: this (DetailLibrary.DefaultUnitSystem)
		{ }

		public DetailBeam (UnitSystem unitSystem)
			: base (unitSystem)
		{
			XPosition = 0;
			YPosition = 0;
			Code = string.Empty;
			LengthCorrection = LengthCorrectionType.Normal;
			WindowCode = string.Empty;
			beam = new BeamSection ();
            // Assigning through the property rather than the field runs UpdateVectors, so VecX and
            // VecY are set from construction on; angle 0 gives WorldX and WorldY.
            Angle = 0;
            Color = "-1";
            Nail = true;
            Machine = true; 
		}
		#endregion

        public BeamSection Beam
        {
            get { return beam; }
        }

        public double Angle
        {
            get { return angle; }
            set {  angle = value; this.UpdateVectors(); }
        }

        public string Color 
        { 
            get{return color;}
            set {color=value;}
        }

        /// <summary>
        /// Rotates the world X and Y axes about world Z by Angle and normalizes them to get the
        /// beam's local directions.
        /// </summary>
        private void UpdateVectors()
        {
            Vector3d vn = Vector3d.WorldZ;
            // Angle is held in the item's own angle unit, so it is converted to radians before
            // rotating.
            double dAngle = UnitSystem.ConvertAngleUnit(this.AngleUnit, AngleUnit.Radians, Angle);
            this.vecX = (Vector3d.WorldX.RotateBy(dAngle, vn)).Normalized();
            this.vecY = (Vector3d.WorldY.RotateBy(dAngle, vn)).Normalized();
        }

		#region Properties
		public double XPosition
		{
			get { return position.X; }
			set { position.X = value; }
		}

		public double YPosition
		{
			get { return position.Y; }
			set { position.Y = value; }
		}

        public Point2d Position
        {
            get { return position; }
            set { position = value; }
        }

		public string Code 
		{ 
			get; 
			set; 
		}

		public LengthCorrectionType LengthCorrection 
		{ 
			get; 
			set; 
		}

		public string WindowCode 
		{ 
			get; 
			set; 
		}

		public bool IsSolePlate 
		{ 
			get; 
			set; 
		}

        public bool Machine { get; set; }
        public bool Nail { get; set; }
		#endregion

		/// <summary>
		/// Convert lengths and angles to the given (new) unit system.
		/// </summary>
		/// <param name="toUnitSystem">Unit system to convert to.</param>
		public override void Convert (UnitSystem toUnitSystem)
		{
            // The source unit system is saved first so the conversions below still start from the
            // units the values were stored in.
            UnitSystem fromUnitSystem = UnitSystem;
            base.Convert(toUnitSystem);
            XPosition = UnitSystem.ConvertLengthUnit (fromUnitSystem.LengthUnit, toUnitSystem.LengthUnit, XPosition);
            YPosition = UnitSystem.ConvertLengthUnit (fromUnitSystem.LengthUnit, toUnitSystem.LengthUnit, YPosition);
			beam.Width = UnitSystem.ConvertLengthUnit (fromUnitSystem.LengthUnit, toUnitSystem.LengthUnit, beam.Width);
			beam.Thickness = UnitSystem.ConvertLengthUnit (fromUnitSystem.LengthUnit, toUnitSystem.LengthUnit, beam.Thickness);
            // Assigning the converted angle through the property also re-runs UpdateVectors.
            Angle = UnitSystem.ConvertAngleUnit(fromUnitSystem.AngleUnit, toUnitSystem.AngleUnit, this.Angle);
		}

		public override object Clone ()
		{
			DetailBeam clone = new DetailBeam ();
            clone.CopyFrom(this);
			return clone;
		}

        public virtual void CopyFrom(DetailBeam beam)
        {
            // Copied before Angle so UpdateVectors reads the copied angle in the source's angle
            // unit.
            this.UnitSystem = beam.UnitSystem;
            this.Angle = beam.angle;
            // Cloned so the copy and the source do not share one section whose sizes Convert
            // changes in place.
            this.beam = beam.beam.Clone() as BeamSection;
            this.Code = beam.Code;
            this.Color = beam.Color;
            this.IsSolePlate = beam.IsSolePlate;
            this.LengthCorrection = beam.LengthCorrection;
            this.Machine = beam.Machine;
            this.Nail = beam.Nail;
            this.Position = beam.position;
            this.WindowCode = beam.WindowCode;
            this.XPosition = beam.XPosition;
            this.YPosition = beam.YPosition;            
        }
	}
}
