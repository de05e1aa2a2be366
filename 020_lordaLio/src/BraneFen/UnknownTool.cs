/*
 * Keeps a tool of unrecognized type by holding a copy of its raw map and writing that data over
 * the base map on export. Transforms are applied to both the base state and the stored map, so the
 * two stay aligned.
 */
using System.Collections.Generic;
using lordaLio.Collections;
using lordaLio.Geometry;

namespace lordaLio.BraneFen {
	public class UnknownTool : Tool {
		private readonly HsbMap toolMap;
		public UnknownTool(HsbMap toolMap) {
			this.toolMap = toolMap.Clone() as HsbMap;
			HsbMap xmapSet;
			// Base state is loaded only when the map has a MapX set. That entry is then removed
			// from the stored copy, so a clone skips this branch.
			if (toolMap.TryGet(MapXContainer.MapXSetMapKey, out xmapSet)) {
				LoadBaseFromMap(toolMap);
				this.toolMap.Remove(MapXContainer.MapXSetMapKey);
			}
		}

		public override void TransformBy(Vector3d vector) {
			base.TransformBy(vector);
			toolMap.TransformBy(vector);
		}

		public override void TransformBy(CoordSys coordSys) {
			base.TransformBy(coordSys);
			toolMap.TransformBy(coordSys);
		}

		public override HsbMap ToMap() {
			HsbMap map = base.ToMap();
			map.Key = toolMap.Key;
			HsbMap clonedMap = toolMap.Clone() as HsbMap;
			if (clonedMap != null) {
				foreach (var pair in clonedMap) {
					// Stored entries replace base entries that have the same key.
					if (map.ContainsKey(pair.Key)) {
						map.Remove(pair.Key);
					}
					map.Add(pair);
				}
			}
			return map;
		}


		public override object Clone() {
			UnknownTool clone = new UnknownTool(toolMap);
			CopyMembersTo(clone);
			return clone;
		}
	}
}
