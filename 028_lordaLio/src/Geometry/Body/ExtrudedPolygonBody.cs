namespace lordaLio.Geometry.Body
{
	/// <summary>
	/// A polygon in the x/y plane of CoordSys extruded by Thickness along its z axis, optionally
	/// cut by planes.
	/// </summary>
	public class ExtrudedPolygonBody : IBody
	{
		public ExtrudedPolygonBody(CoordSys coordSys, Point2dCollection points2d, double thickness)
		{
			CoordSys = coordSys;
			Points2d = points2d;
			Thickness = thickness;
		}

		public CoordSys CoordSys { get; set; }

		public Point2dCollection Points2d { get; set; }

		public double Thickness { get; set; }

		public CutPlanes CutPlanes { get; private set; } = new CutPlanes();

		public SimpleBody GetSimpleBody()
		{
			Point3dCollection pts = new Point3dCollection(Points2d.Count);
			foreach (Point2d pt in Points2d)
			{
				// The 2d points are local to CoordSys and become world points here.
				pts.Add(CoordSys.TransformPoint(new Point3d(pt)));
			}
			// The extrusion vector is Thickness along CoordSys.VecZ, so a negative Thickness
			// extrudes the other way.
			SimpleBody body = new SimpleBody(new PLine(pts), Thickness * CoordSys.VecZ, CoordSys);
			return CutPlanes.ApplyTo(body);
		}

		public bool IsInvalid()
		{
			// Fewer than three points enclose no area.
			return CoordSys == null || Points2d == null || Points2d.Count < 3;
		}

		public void TransformBy(CoordSys csTrans)
		{
			// The coordinate system and the planes move together, so the cuts stay in place on the
			// polygon.
			CoordSys.TransformBy(csTrans);
			CutPlanes.TransformBy(csTrans);
		}

		public void TransformBy(Vector3d vecTranslate)
		{
			CoordSys.TransformBy(vecTranslate);
			CutPlanes.TransformBy(vecTranslate);
		}

		public object Clone()
		{
			// The coordinate system, point collection and cut planes are new objects, so
			// transforming the clone leaves this body's CoordSys and planes unchanged.
			return new ExtrudedPolygonBody(CoordSys.Clone() as CoordSys, new Point2dCollection(Points2d), Thickness)
			{
				CutPlanes = CutPlanes.Clone() as CutPlanes
			};
		}
	}
}
