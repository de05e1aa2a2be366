using System.Collections.Generic;

namespace lordaLio.Geometry.Body
{
	/// <summary>
	/// The planes a body is cut with, each by SimpleBody.CutConvexBody.
	/// </summary>
	public class CutPlanes : ITransformable, System.ICloneable
	{
		public List<Plane> Planes { get; } = new List<Plane>();

		/// <summary>
		/// Planes cut in list order, each acting on the previous result. With an empty list the
		/// body comes back unchanged.
		/// </summary>
		internal SimpleBody ApplyTo(SimpleBody body)
		{
			foreach (Plane plane in Planes)
			{
				body = body.CutConvexBody(plane);
			}
			return body;
		}

		public void TransformBy(CoordSys csTrans)
		{
			Planes.ForEach(p => p.TransformBy(csTrans));
		}

		public void TransformBy(Vector3d vecTranslate)
		{
			Planes.ForEach(p => p.TransformBy(vecTranslate));
		}

		public object Clone()
		{
			CutPlanes other = new CutPlanes();
			// Each plane is cloned, so transforming the copy leaves this instance's planes as they
			// are.
			Planes.ForEach(p => other.Planes.Add(p.Clone() as Plane));
			return other;
		}
	}
}
