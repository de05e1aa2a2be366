using lordaLio.Collections;
using lordaLio.Geometry;

namespace lordaLio.BraneFen
{
	/// <summary>
	/// Represents a display command used by a Entity object for displaying a Plane Profile.
	/// </summary>
	public class DrawPlaneProfileCommand : DisplayCommand
	{
		internal DrawPlaneProfileCommand(HsbMap map, Entity ent): base(map, ent)
		{
			PlaneProfile = map.GetPlaneProfile("PlaneProfile");
			// A missing "DrawMode" or "TransparentPercent" is read by GetInt, with no default
			// given here.
			TransparentPercent = map.GetInt("TransparentPercent");
			DrawMode = (PlaneProfileDrawMode)map.GetInt("DrawMode");
		}

		/// <summary>
		/// Gets and sets the Plane Profile of the drawing command.
		/// </summary>
		public PlaneProfile PlaneProfile { get; set; }

		/// <summary>
		/// Gets and sets the transparent percent for the plane profile.
		/// </summary>
		public int TransparentPercent { get; set; }

		/// <summary>
		/// Gets and sets the draw mode of the plane profile.
		/// </summary>
		public PlaneProfileDrawMode DrawMode { get; set; }

		/// <summary>
		/// Returns ToMap data for the current instance.
		/// </summary>
		/// <returns>A map containing data for the drawing command.</returns>
		public override HsbMap ToMap()
		{
			// Both transparency keys end up in the map: "TransparentPct" from the base and
			// "TransparentPercent" from here.
			HsbMap map = base.ToMap();
			map.Add("PlaneProfile", PlaneProfile, TransformationType.Transformable);
			map.Add("TransparentPercent", TransparentPercent);
			map.Add("DrawMode", (int)DrawMode);
			map.Key = "DrawPlaneProfile";

			return map;
		}

		/// <summary>
		/// Transforms the drawing command using a given coordinate system.
		/// </summary>
		/// <param name="csTrans">The coordinate system to transform the command by.</param>
		public override void TransformBy(CoordSys csTrans)
		{
			if (PlaneProfile != null)
			{
				PlaneProfile.TransformBy(csTrans);
			}
		}

		/// <summary>
		/// Transforms the drawing command using a given vector.
		/// </summary>
		/// <param name="vec">The vector to transform the command by.</param>
		public override void TransformBy(Vector3d vec)
		{
			if (PlaneProfile != null)
			{
				PlaneProfile.TransformBy(vec);
			}
		}

		/// <summary>
		/// Makes a clone of the current DrawPlaneProfileCommand
		/// </summary>
		/// <returns>A clone of teh current DrawPlaneProfileCommand.</returns>
		public override object Clone()
		{
			return new DrawPlaneProfileCommand(this.ToMap(), null);
		}
	}
}
