/*
 * Pairs a polyline ring with a zone index and a ring type, and converts them to and from an HsbMap
 * under "ZoneIndex", "RingIsOpening" and "Curve". Any ring type other than Contour counts as an
 * opening.
 */
using System;
using lordaLio.Collections;
using lordaLio.Geometry;


namespace lordaLio.BraneFen {
	class ZoneProfile:ICloneable, ITransformable {

		public ZoneProfile(PLine ring,int zoneIndex,ZoneProfileRingType ringType) {
			// The ring is cloned, so later changes to the caller's polyline do not reach this
			// profile.
			this.Ring = ring.Clone() as PLine;
			this.ZoneIndex = zoneIndex;
			this.RingType = ringType;
		}

		public ZoneProfile(HsbMap zoneProfileMap) {
			this.Ring = zoneProfileMap.GetPLine("Curve").Clone() as PLine;

			this.RingType = (ZoneProfileRingType)zoneProfileMap.GetInt("RingIsOpening");
			this.ZoneIndex = zoneProfileMap.GetInt("ZoneIndex");

            // Only the map constructor sets IsVoid, which is true for every ring type but Contour.
            this.Ring.IsVoid = IsOpening;
		}


		public HsbMap ToMap() {
			HsbMap map=new HsbMap("ZoneProfile", MapType.Object);
			map.Add("ZoneIndex", ZoneIndex);
			map.Add("RingIsOpening", (int)RingType);
			map.Add("Curve", Ring);

			return map;
		}
		#region ZoneIndex
		public int ZoneIndex { get; private set; }
		#endregion

		#region Ring
		public PLine Ring { get; private set; }
		#endregion

		#region IsOpening

		public bool IsOpening { get { return RingType != ZoneProfileRingType.Contour; } }
		public ZoneProfileRingType RingType { get; private set; }

		#endregion

		#region ICloneable Members

		public object Clone() {
			return new ZoneProfile(Ring, ZoneIndex, RingType);
		}

		#endregion

		#region ITransformable Members

		public void TransformBy(Vector3d vecTranslate) {
			Ring.TransformBy(vecTranslate);
		}

		public void TransformBy(CoordSys csTrans) {
			Ring.TransformBy(csTrans);
		}

		#endregion
	}
}
