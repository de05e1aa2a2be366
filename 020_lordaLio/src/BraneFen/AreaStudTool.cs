/*
 * Construction tool that holds one outline, read from "Curve" and written back under the key
 * "AreaStud" together with the base map data.
 */
using lordaLio.Collections;
using lordaLio.Geometry;

namespace lordaLio.BraneFen
{
	public class AreaStudTool : ConstructionTool
	{
		private PLine area;

		internal AreaStudTool(HsbMap map, Element element) : base(map, element)
		{
			area = map.GetPLine("Curve");
		}

		public PLine Area
		{
			get { return area; }
		}

		public override HsbMap ToMap()
		{
			var map = base.ToMap().WithKey("AreaStud");
			map.Add("Curve", area);
			return map;
		}

		/// <summary>
		/// Transforms only the outline.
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
