/*
 * Lets a list of Display items move as one: each TransformBy overload hands the same translation
 * or coordinate system to every item in turn.
 */
using lordaLio.Geometry;
using System.Collections.ObjectModel;

namespace lordaLio.BraneFen
{
	public class DisplayCollection : Collection<Display>, ITransformable
	{
		#region ITransformable Members

		public void TransformBy(Vector3d vecTranslate)
		{
			foreach (Display item in this)
				item.TransformBy(vecTranslate);
		}

		public void TransformBy(CoordSys csTrans)
		{
			foreach (Display item in this)
				item.TransformBy(csTrans);
		}

		#endregion
	}
}
