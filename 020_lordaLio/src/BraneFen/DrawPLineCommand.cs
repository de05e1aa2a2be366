using lordaLio.Collections;
using lordaLio.Geometry;

namespace lordaLio.BraneFen
{
	/// <summary>
	/// Represents a display command used by a Entity object to display a pline.
	/// </summary>
	public class DrawPLineCommand : DisplayCommand
	{
		internal DrawPLineCommand(HsbMap map, Entity ent) : base (map, ent)
		{
			PLine = map.GetPLine("Curve");
		}

		/// <summary>
		/// Gets and sets the PLine of the drawing command.
		/// </summary>
		public PLine PLine { get; set; }

		/// <summary>
		/// Returns ToMap data for the current instance.
		/// </summary>
		/// <returns>A map containing data for the command.</returns>
		public override HsbMap ToMap()
		{
			// The map keeps the colour, layer and linetype entries of the base, then adds the
			// curve with an affine transformation type.
			HsbMap map = base.ToMap();
			map.Add("Curve", PLine, TransformationType.Transformable);
			map.Key = "DrawPLine";

			return map;
		}
		/// <summary>
		/// Transforms the drawing command by a given coordinate system
		/// </summary>
		/// <param name="csTrans">A coordinate system.</param>
		public override void TransformBy(CoordSys csTrans)
		{
			if (PLine != null)
			{
				PLine.TransformBy(csTrans);
			}
		}

		/// <summary>
		/// Transforms the drawing command by a given vector
		/// </summary>
		/// <param name="vec">The vector to transform with.</param>
		public override void TransformBy(Vector3d vec)
		{
			if (PLine != null)
			{
				PLine.TransformBy(vec);
			}
		}

		/// <summary>
		/// Makes a clone of the current DrawPLineCommand
		/// </summary>
		/// <returns>A clone of teh current DrawPLineCommand.</returns>
		public override object Clone()
		{
			return new DrawPLineCommand(this.ToMap(), null);
		}
	}
}
