/*
 * Holds a tool map that is not read into a typed tool, keeping a private clone of it. The map is
 * moved with each transform and handed back as a clone on save, so it is written out as it was
 * loaded. Analyse does nothing and gives no messages.
 */
using lordaLio.Collections;
using lordaLio.Geometry;

namespace lordaLio.BraneFen
{
	public class AnalysedToolProxy : AnalysedTool
	{
		private HsbMap toolMap;

		internal AnalysedToolProxy(HsbMap toolMap) : base(toolMap)
		{
			this.toolMap = toolMap.Clone() as HsbMap;
		}

		public string Name
		{
			get { return toolMap.Key; }
		}

		/// <summary>
		/// Returns the held map itself, not a copy, so changes to it go into the saved map.
		/// </summary>
		public HsbMap ToolMap
		{
			get { return toolMap; }
		}

		public override void TransformBy(CoordSys coordSys)
		{
			base.TransformBy(coordSys);
			toolMap.TransformBy(coordSys);
		}

		public override void TransformBy(Vector3d vector)
		{
			base.TransformBy(vector);
			toolMap.TransformBy(vector);
		}

		public override object Clone()
		{
			// The constructor clones the map again and re-reads the base data from it, so the
			// clone shares no map with this proxy.
			return new AnalysedToolProxy(toolMap) {GenBeam = GenBeam};
		}

		public override HsbMap ConvertToMap()
		{
			return toolMap.Clone() as HsbMap;
		}

		public override void Analyse(Quader quader, QuaderSide[] sides, out string[] messages)
		{
			messages = new string[0];
		}
	}
}
