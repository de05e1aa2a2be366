/*
 * Article data for an item: number, description, notes, a bespoke flag, four optional lengths and
 * a free sub map. The lengths are kept as nullable fields, so an unset length reads as 0, while
 * HasLengthInfo tells whether any length was set. The unit system defaults to millimetres and
 * degrees. Convert reaches its result by writing the object to a map, converting the map and
 * reading it back.
 */
using System;
using lordaLio.Collections;

namespace lordaLio.BraneFen
{
	public class ArticleData : IUnitSystemAware
	{
		private UnitSystem unitSystem;

		public UnitSystem UnitSystem
		{
			get
			{
				if (unitSystem == null)
				{
					unitSystem = new UnitSystem(LengthUnit.Millimeter, AngleUnit.Degrees);
				}

				return unitSystem;
			}
			set { unitSystem = value; }
		}


		public ArticleData()
		{
			Number = string.Empty;
			Description = string.Empty;
			Notes = string.Empty;
		}

		public string Number { get; set; }

		public string Description { get; set; }

		public string Notes { get; set; }

		public bool IsBespoke { get; set; }

		public bool HasLengthInfo
		{
			// True as soon as any one of the four lengths has been set or loaded.
			get { return fastenerLength.HasValue || minProjectionLength.HasValue || maxProjectionLength.HasValue || threadLength.HasValue; }
		}

		[UnitType(UnitType.Length)]
		public double FastenerLength
		{
			// Gives 0 when the length was never set.
			get { return fastenerLength.GetValueOrDefault(); }
			set { fastenerLength = value; }
		}

		[UnitType(UnitType.Length)]
		public double ThreadLength
		{
			get { return threadLength.GetValueOrDefault(); }
			set { threadLength = value; }
		}

		[UnitType(UnitType.Length)]
		public double MinProjectionLength
		{
			get { return minProjectionLength.GetValueOrDefault(); }
			set { minProjectionLength = value; }
		}

		[UnitType(UnitType.Length)]
		public double MaxProjectionLength
		{
			get { return maxProjectionLength.GetValueOrDefault(); }
			set { maxProjectionLength = value; }
		}

		private double? fastenerLength;
		private double? threadLength;
		private double? minProjectionLength;
		private double? maxProjectionLength;
		/// <summary>
		/// Created empty on first read of Map.
		/// </summary>
		private HsbMap map;

		public HsbMap Map
		{
			get
			{
				if (map == null)
				{
					map = new HsbMap();
				}

				return map;
			}
			set { map = value; }
		}

		internal HsbMap ToMap()
		{
			var map = new HsbMap("ArticleData");
			map.Add("MAV", 1);
			map.Add("ArticleNumber", Number);
			map.Add("Description", Description);
			map.Add("Notes", Notes);
			map.Add("bIsBespoke", IsBespoke);
			// All four lengths are written once any one is set, with 0 for the unset ones. For
			// example, with only FastenerLength 80 set, the map gets 80, 0, 0 and 0; reading it
			// back sets all four, and the other three become explicit 0.
			if (HasLengthInfo)
			{
				map.Add("dFastenerLength", FastenerLength, UnitType.Length);
				map.Add("dThreadLength", ThreadLength, UnitType.Length);
				map.Add("dMinProjectionLength", MinProjectionLength, UnitType.Length);
				map.Add("dMaxProjectionLength", MaxProjectionLength, UnitType.Length);
			}

			map.Add("Map", Map);
			return map;
		}

		internal void FromMap(HsbMap loadMap)
		{
			Number = loadMap.Get("ArticleNumber", string.Empty);
			Description = loadMap.Get("Description", string.Empty);
			Notes = loadMap.Get("Notes", string.Empty);
			// A missing flag keeps the current value, while a missing text entry resets it to
			// empty.
			IsBespoke = loadMap.Get("bIsBespoke", IsBespoke);
			if (loadMap.ContainsKey("dFastenerLength"))
			{
				fastenerLength = loadMap.GetDouble("dFastenerLength");
			}

			if (loadMap.ContainsKey("dThreadLength"))
			{
				threadLength = loadMap.GetDouble("dThreadLength");
			}

			if (loadMap.ContainsKey("dMinProjectionLength"))
			{
				minProjectionLength = loadMap.GetDouble("dMinProjectionLength");
			}

			if (loadMap.ContainsKey("dMaxProjectionLength"))
			{
				maxProjectionLength = loadMap.GetDouble("dMaxProjectionLength");
			}

			// The sub map is replaced only when the entry exists; otherwise the current one is
			// kept.
			if (loadMap.ContainsKey("Map"))
			{
				map = loadMap.GetMap("Map");
			}
		}

		public void Convert(UnitSystem convertTo)
		{
			// A null target does nothing.
			if (convertTo == null) return;
			var loadMap = ToMap();
			// The map is marked with the current unit system so that the values typed as length
			// can be converted before FromMap reads them back.
			loadMap.SetUnitSystem(UnitSystem);
			loadMap.Convert(convertTo);
			FromMap(loadMap);
		}
	}
}
