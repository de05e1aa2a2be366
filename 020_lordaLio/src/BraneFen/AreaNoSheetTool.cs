/*
 * Construction tool with an outline and a zone index, read from "Curve" and "ZoneIndex" and
 * written back under the key "AreaNoSheet".
 */
using lordaLio.Collections;
using lordaLio.Geometry;

namespace lordaLio.BraneFen
{
	public class AreaNoSheetTool : ConstructionTool
	{
		private PLine area;

		internal AreaNoSheetTool(HsbMap map, Element element) : base(map, element)
		{
			area = map.GetPLine("Curve");
			ZoneIndex = map.GetInt("ZoneIndex");
		}

		public PLine Area
		{
			get { return area; }
		}

		public int ZoneIndex { get; private set; }

		public override HsbMap ToMap()
		{
			var map = base.ToMap().WithKey("AreaNoSheet");
			map.Add("ZoneIndex", ZoneIndex);
			map.Add("Curve", area);
			return map;
		}

		/// <summary>
		/// Only the outline is transformed here.
		/// </summary>
		public override void TransformBy(CoordSys csTrans)
		{
			area.TransformBy(csTrans);
		}

		public override void TransformBy(Vector3d vecTranslate)
		{
			area.TransformBy(vecTranslate);
		}
	}
}
