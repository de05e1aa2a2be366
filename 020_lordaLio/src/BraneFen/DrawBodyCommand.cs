using briraZo;
using lordaLio.Collections;
using lordaLio.Geometry;

namespace lordaLio.BraneFen
{
	/// <summary>
	/// Represents a display command used by a Entity object for displaying a Body.
	/// </summary>
	public class DrawBodyCommand : DisplayCommand
	{
		/// <summary>
		/// The body is read from the map as a whole, while ToMap writes it under "SimpleBody".
		/// </summary>
		internal DrawBodyCommand(HsbMap map, Entity ent): base(map, ent)
		{
			Body = map.GetBody();
		}

		/// <summary>
		/// Gets and sets the Body of the drawing command.
		/// </summary>
		public IBody Body { get; set; }

		/// <summary>
		/// Returns ToMap data for the current instance.
		/// </summary>
		/// <returns>A map containingn the data for the drawing command.</returns>
		public override HsbMap ToMap()
		{
			// The base entries come first, then the body as affine data, and the key is set last
			// to "DrawBody".
			HsbMap map = base.ToMap();
			map.AddBody("SimpleBody", Body, TransformationType.Transformable);
			map.Key = "DrawBody";

			return map;
		}

		/// <summary>
		/// Transforms the drawing command using a given coordinate system.
		/// </summary>
		/// <param name="csTrans">The coordinate system to transform the command by.</param>
		public override void TransformBy(CoordSys csTrans)
		{
			if (Body != null)
			{
				Body.TransformBy(csTrans);
			}
		}

		/// <summary>
		/// Transforms the drawing command using a given vector.
		/// </summary>
		/// <param name="vec">The vector to transform the command by.</param>
		public override void TransformBy(Vector3d vec)
		{
			if (Body != null)
			{
				Body.TransformBy(vec);
			}
		}

		/// <summary>
		/// Makes a clone of the current DrawBodyCommand
		/// </summary>
		/// <returns>A clone of teh current DrawBodyCommand.</returns>
		public override object Clone()
		{
			return new DrawBodyCommand(this.ToMap(), null);
		}
	}
}
