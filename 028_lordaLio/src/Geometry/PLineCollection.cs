namespace lordaLio.Geometry
{
	using System;
	using System.Collections.ObjectModel;
	using System.Collections.Generic;

	public class PLineCollection : System.Collections.ObjectModel.Collection<PLine>, ITransformable, System.ICloneable
	{
		/// <summary>
		/// creates an empty collection of PLines
		/// </summary>
		public PLineCollection () : base ()
		{
		}
		/// <summary>
		/// create from some IEnum of PLine by copying
		/// </summary>
		/// <param name="plines">the source enumerable of PLine</param>
		public PLineCollection (IEnumerable<PLine> plines) : this ()
		{
			foreach (PLine p in plines) {
				// Each PLine is copied, so the new collection shares no elements with the source.
				this.Add (new PLine(p));
			}
		}

		#region ITransformable Members
		public void TransformBy (Vector3d vecTranslate)
		{
			foreach (PLine p in this) {
				// Each element is changed in place, so every reference held elsewhere sees the
				// move.
				p.TransformBy (vecTranslate);
			}
		}

		public void TransformBy (CoordSys csTrans)
		{
			foreach (PLine p in this) {
				p.TransformBy (csTrans);
			}
		}

		#endregion

		#region ICloneable Members

		/// <summary>
		/// clones the PLineCollection by using copy constructor on all its elements
		/// </summary>
		/// <returns></returns>
		public object Clone()
		{
			// Uses the copying constructor, so the clone is deep at element level.
			return new PLineCollection(this);
		}

		#endregion
	}
}
