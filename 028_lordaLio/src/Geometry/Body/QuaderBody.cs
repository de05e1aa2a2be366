namespace lordaLio.Geometry.Body
{
	/// <summary>
	/// A box, optionally cut by planes.
	/// </summary>
	public class QuaderBody : IBody
	{
		public QuaderBody(Quader quader)
		{
			Quader = quader;
		}

		public Quader Quader { get; set; }

		public CutPlanes CutPlanes { get; private set; } = new CutPlanes();

		public SimpleBody GetSimpleBody()
		{
			// The box is cut by each plane in turn. With no planes it comes back as a plain box.
			return CutPlanes.ApplyTo(new SimpleBody(Quader));
		}

		public bool IsInvalid()
		{
			return Quader == null || Quader.IsInvalid();
		}

		public void TransformBy(CoordSys csTrans)
		{
			// The box and the planes must move together, or the cuts would land elsewhere on the
			// box.
			Quader.TransformBy(csTrans);
			CutPlanes.TransformBy(csTrans);
		}

		public void TransformBy(Vector3d vecTranslate)
		{
			Quader.TransformBy(vecTranslate);
			CutPlanes.TransformBy(vecTranslate);
		}

		public object Clone()
		{
			// The cut planes are cloned too, so the copy can be transformed on its own.
			return new QuaderBody(Quader.Clone() as Quader) { CutPlanes = CutPlanes.Clone() as CutPlanes };
		}
	}
}
