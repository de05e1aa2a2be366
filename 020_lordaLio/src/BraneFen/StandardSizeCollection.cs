using System;
using System.Collections.Generic;
using lordaLio.Collections;

namespace lordaLio.BraneFen
{
	public class StandardSizeCollection : List<StandardSize>, ICloneable
	{
		public StandardSizeCollection()
		{ }
		
		public StandardSizeCollection(HsbMap map)
		{
			StandardSizeCollection.FromMap(map, this);
		}
		
		public HsbMap ToMap(UnitSystem parentUnitSystem)
		{
			var map = new HsbMap(MapType.List) { UnitSystem = parentUnitSystem };
			
			foreach (var standardSize in this)
			{
				map.Add("StdSize", standardSize.ToMap(parentUnitSystem));
			}

			return map;
		}
		
		/// <summary>
		/// Only sub-maps keyed "StdSize", in any letter case, are read; other entries are skipped.
		/// </summary>
		private static void FromMap(HsbMap hsbMap, StandardSizeCollection standarSizeCollection)
		{
			if (hsbMap == null || standarSizeCollection == null)
			{
				return;
			}
			
			foreach (var mapEntry in hsbMap)
			{
				if (mapEntry.GetMapPrimitiveType == ValidTypes.HsbMap)
				{
					var standardSizeMap = mapEntry as HsbMap;
					if (String.Compare(standardSizeMap.Key, "StdSize", true) == 0)
					{
						standarSizeCollection.Add(new StandardSize(standardSizeMap));
					}
				}
			}
		}

		/// <summary>
		/// Deep copy: each size is cloned as well.
		/// </summary>
		public object Clone()
		{
			var copy = new StandardSizeCollection();
			
			foreach (StandardSize standardSize in this)
			{
				copy.Add(standardSize.Clone() as StandardSize);
			}
			
			return copy;
		}
	}
}
