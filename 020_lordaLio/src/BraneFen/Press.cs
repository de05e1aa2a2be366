using lordaLio.Collections;
using lordaLio.Geometry;
using System;

namespace lordaLio.BraneFen
{
	/// <summary>
	/// Represents a specifig conditions for CNC machinery to cross between beams.
	/// </summary>
	public class Press : ICloneable
	{
		/// <summary>
		/// The same transformation type is used for all three points on save, so they are written
		/// consistently.
		/// </summary>
		private const TransformationType PointTransformation = (TransformationType)1;

		/// <summary>
		/// Defines press size in id units
		/// </summary>
		[UnitType(UnitType.Length)]
		public double Size { get; internal set; }

		/// <summary>
		/// Defines distance between press center and top beam side (web).
		/// </summary>
		[UnitType(UnitType.Length)]
		public double Offset { get; internal set; }

		/// <summary>
		/// Defines curve factor
		/// </summary>
		[UnitType(UnitType.Length)]
		public double CurveParam { get; internal set; }

		/// <summary>
		/// Gets an insert point of press.
		/// </summary>
		public Point3d InsertPoint { get; internal set; }

		/// <summary>
		/// Gets a bottom point of press.
		/// </summary>
		public Point3d BottomPoint { get; internal set; }

		/// <summary>
		/// Gets a top point of press.
		/// </summary>
		public Point3d TopPoint { get; internal set; }

		#region Methods (3)

		/// <summary>
		/// Every value is read without a default, so the map must contain all six keys that
		/// SaveToMap writes.
		/// </summary>
		public void LoadFromMap(HsbMap map)
		{
			this.Size = map.GetDouble("Size");
			this.Offset = map.GetDouble("Offset");
			this.CurveParam = map.GetDouble("CurveParam");
			this.InsertPoint = map.GetPoint3d("PtInsert");
			this.BottomPoint = map.GetPoint3d("PtBottom");
			this.TopPoint = map.GetPoint3d("PtTop");
		}

		/// <summary>
		/// The keys written here must match the keys read in LoadFromMap for a round trip to work.
		/// </summary>
		public HsbMap SaveToMap()
		{
			return new HsbMap("Press")
					{
						{"Size", Size, UnitType.Length},
						{"Offset", Offset, UnitType.Length},
						{"CurveParam", CurveParam, UnitType.Length},
						{"PtInsert", InsertPoint, PointTransformation},
						{"PtBottom", BottomPoint, PointTransformation},
						{"PtTop", TopPoint, PointTransformation}
					};
		}

		/// <summary>
		/// The properties have internal setters, so the clone has to be built inside this assembly.
		/// </summary>
		public object Clone()
		{
			Press press = new Press();
			press.Size = Size;
			press.Offset = Offset;
			press.CurveParam = CurveParam;
			press.InsertPoint = InsertPoint;
			press.BottomPoint = BottomPoint;
			press.TopPoint = TopPoint;	
			return press;
		}

		#endregion
	}
}
