/*
 * Lazily yields every simple body found in a map tree. A child map keyed exactly "SimpleBody" goes
 * to SimpleBodyHelper, one keyed "3D" goes to SimpleBodyAs3D with the current map as its parent,
 * and any other child map is searched recursively. Bodies that come back null are skipped.
 */
using lordaLio.Collections;
using lordaLio.Geometry;
using System.Collections.Generic;

namespace briraZo
{
    public class SimpleBodyCollectorFromMap
    {
		#region deprecated stuff
		public static IEnumerable<SimpleBody> GetAll(HsbMap map)
		{
			return GetSimpleBodies(map);
		}

		private static IEnumerable<SimpleBody> GetSimpleBodies(HsbMap map)
		{
			// A null map yields an empty sequence.
			if (map == null)
				yield break;
			foreach (HsbMapEntry mapEntry in map)
			{
				HsbMap mapEntryGalvatecMap = mapEntry as HsbMap;
				if (mapEntryGalvatecMap == null)
					continue;
				// The match here is case-sensitive, and a matched map is not searched any further.
				if (mapEntryGalvatecMap.Key == "SimpleBody")
				{
					SimpleBody simpleBody;
					SimpleBodyHelper.TryGetSimpleBodyContent(mapEntryGalvatecMap, out simpleBody);
					if(simpleBody != null)
					{
						yield return simpleBody;
					}
				}
				else if (mapEntryGalvatecMap.Key == "3D")
				{
					SimpleBodyAs3D sbody3d = new SimpleBodyAs3D(mapEntryGalvatecMap, map);
					SimpleBody sb = sbody3d.GetSimpleBody();
					if(sb != null)
					{
						yield return sb;
					}
				}
				else
				{
					foreach (SimpleBody simpleBody in GetSimpleBodies(mapEntryGalvatecMap))
					{
						yield return simpleBody;
					}
				}
			}
		}
        #endregion
    }
}
