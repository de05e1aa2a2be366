/*
 * Same pattern for DisplayCommand items: both TransformBy overloads pass the translation vector or
 * coordinate system on to each command in the collection.
 */
using lordaLio.Geometry;
using System.Collections.ObjectModel;

namespace lordaLio.BraneFen
{
	public class DisplayCommandCollection : Collection<DisplayCommand>, ITransformable
	{
		#region ITransformable Members

		public void TransformBy(Vector3d vecTranslate)
		{
			foreach (DisplayCommand item in this)
				item.TransformBy(vecTranslate);
		}

		public void TransformBy(CoordSys coordSys)
		{
			foreach (DisplayCommand item in this)
				item.TransformBy(coordSys);
		}

		#endregion
	}
}
