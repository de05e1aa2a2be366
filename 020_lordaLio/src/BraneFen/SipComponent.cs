using lordaLio.Collections;
using System;
using lordaLio.Geometry;

namespace lordaLio.BraneFen
{
	/// <summary>
	/// A layer of a structural panel; copies and moves forward only to RealBody, the measured
	/// values stay as they are.
	/// </summary>
	public class SipComponent : ICloneable, ITransformable
	{
		public Sip Sip { get; internal set; }
		public string Name { get; set; }
		public IBody RealBody { get; set; }
		public string Material { get; set; }

		[UnitType(UnitType.Length)]
		public double Thickness { get; set; }

		[UnitType(UnitType.Area)]
		public double Area { get; set; }

		[UnitType(UnitType.Volume)]
		public double Volume { get; set; }
		
		[UnitType(UnitType.Length)]
		public double Length { get; set; }
		
		[UnitType(UnitType.Length)]
		public double Width { get; set; }

		/// <summary>
		/// The copy has no Sip, so it belongs to no panel until added to a collection; RealBody is
		/// copied only if it implements ICloneable, else it is null.
		/// </summary>
		public object Clone()
		{
			return new SipComponent
			{
				Name = this.Name,
				Material = this.Material,
				Thickness = this.Thickness,
				Area = this.Area,
				Volume = this.Volume,
				Length = this.Length,
				Width = this.Width,
				RealBody = (this.RealBody as ICloneable)?.Clone() as IBody
			};
		}

		void ITransformable.TransformBy(Vector3d vecTranslate)
		{
			(this.RealBody as ITransformable)?.TransformBy(vecTranslate);
		}

		void ITransformable.TransformBy(CoordSys csTrans)
		{
			(this.RealBody as ITransformable)?.TransformBy(csTrans);
		}
	}
}
