/*
 * Holds one line segment read from the "pt1" and "pt2" points. ToMap writes them back under the
 * same keys and tags the map "DrawLineSeg", which is the key Display's constructor matches.
 */
using lordaLio.Collections;
using lordaLio.Geometry;

namespace lordaLio.BraneFen
{
	public class DrawLineSegCommand : DisplayCommand
	{
		internal DrawLineSegCommand(HsbMap childMap, Entity ent): base(childMap, ent)
		{
			Geometry.Point3d ptStart = childMap.GetPoint3d("pt1");
			Geometry.Point3d ptEnd = childMap.GetPoint3d("pt2");
			LineSeg = new Geometry.LineSeg(ptStart, ptEnd);
		}

		public LineSeg LineSeg { get; set; }

		public override HsbMap ToMap()
		{
			HsbMap map = base.ToMap();
			map.Add("pt1", LineSeg.PtStart, TransformationType.Transformable);
			map.Add("pt2", LineSeg.PtEnd, TransformationType.Transformable);
			map.Key = "DrawLineSeg";

			return map;
		}

		public override void TransformBy(CoordSys csTrans)
		{
			if (LineSeg != null)
			{
				LineSeg.TransformBy(csTrans);
			}
		}

		public override void TransformBy(Vector3d vec)
		{
			if (LineSeg != null)
			{
				LineSeg.TransformBy(vec);
			}
		}

		/// <summary>
		/// Makes a clone of the current DrawLineSegCommand
		/// </summary>
		/// <returns>A clone of teh current DrawLineSegCommand</returns>
		public override object Clone()
		{
			// The constructor builds a new LineSeg from the mapped points, so the clone does not
			// share its segment with this command.
			return new DrawLineSegCommand(ToMap(), null);
		}
	}
}
