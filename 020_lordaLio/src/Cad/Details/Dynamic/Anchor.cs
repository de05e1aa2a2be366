/*
 * Provides reference planes for details: BeamAnchor places a plane on one face of a detail beam
 * and can be written to an HsbMap. An anchor read from a map keeps only the beam handle. It looks
 * the beam up among the detail's beams lazily, on the first GetPlane or ToMap call.
 */
using lordaLio.Collections;
using lordaLio.Geometry;
using System;
using System.Linq;

namespace lordaLio.Cad.Details.Dynamic
{
	[Obsolete("The detail API have been moved to hsbDetails.dll")]
	public abstract class Anchor
	{
		public string Name { get; set; }
		public abstract Plane GetPlane(DetailContext context);
		protected Anchor()
		{
		}

		internal abstract HsbMap ToMap();
	}
	
	[Obsolete("The detail API have been moved to hsbDetails.dll")]
	public class BeamAnchor : Anchor
	{
		/// <summary>
		/// Null until resolved when the anchor was read from a map; set at once by the beam
		/// constructor.
		/// </summary>
		DynamicDetailBeam detailBeam;
		BeamAnchorType type;
		readonly Detail detail;
		readonly string handle;
		
		public BeamAnchorType Type { get { return type; } set { type = value; } }

		public BeamAnchor(HsbMap map, DynamicDetail detail)
		{
			// A missing Type entry gives None, and GetPlane returns null for None.
			type = (BeamAnchorType)map.Get("Type", (int)BeamAnchorType.None);
			handle = map.GetHandle("Beam");
			this.detail = detail;
		}
		
		/// <summary>
		/// Takes the first beam of the detail that is a DynamicDetailBeam with the stored handle.
		/// The field stays null when none matches, so later calls try again.
		/// </summary>
		void ResolveBeam()
		{
			detailBeam = detail.Beams.Select(b => new
			                                 {
			                                 	b,
			                                 	db = b as DynamicDetailBeam
			                                 }).Where(a =>
			                                 {
			                                 	return a.db != null && a.db.Handle == handle;
			                                 }).Select(a => a.b).FirstOrDefault() as DynamicDetailBeam;
			
		}

		public BeamAnchor(DynamicDetailBeam detailBeam)
		{
			this.detailBeam = detailBeam;
		}

		/// <summary>
		/// Each face setter returns the anchor itself, so the face can be chosen in one expression,
		/// e.g. new BeamAnchor(beam).PosY().
		/// </summary>
		public Anchor PosY()
		{
			type = BeamAnchorType.PositiveY;
			return this;
		}

		public Anchor NegY()
		{
			type = BeamAnchorType.NegativeY;
			return this;
		}

		public Anchor PosX()
		{
			type = BeamAnchorType.PositiveX;
			return this;
		}

		public Anchor NegX()
		{
			type = BeamAnchorType.NegativeX;
			return this;
		}

		/// <summary>
		/// Offsets the beam position by half the width along VecX, or by half the thickness along
		/// VecY, and points the normal outward. E.g. with the position at the origin, VecX =
		/// (1,0,0) and Width 90, PositiveX gives a plane through (45,0,0) with normal +X.
		/// </summary>
		public override Plane GetPlane(DetailContext context)
		{
			if (detailBeam == null) { ResolveBeam(); }
			if (detailBeam == null) { return null; }
			
			switch (type)
			{
				case BeamAnchorType.PositiveX:
					return new Plane(
						new Point3d(detailBeam.Position) + detailBeam.VecX * detailBeam.Beam.Width / 2.0,
						detailBeam.VecX);
				case BeamAnchorType.NegativeX:
					return new Plane(
						new Point3d(detailBeam.Position) - detailBeam.VecX * detailBeam.Beam.Width / 2.0,
						-detailBeam.VecX);
				case BeamAnchorType.PositiveY:
					return new Plane(
						new Point3d(detailBeam.Position) + detailBeam.VecY * detailBeam.Beam.Thickness / 2.0,
						detailBeam.VecY);
				case BeamAnchorType.NegativeY:
					return new Plane(
						new Point3d(detailBeam.Position) - detailBeam.VecY * detailBeam.Beam.Thickness / 2.0,
						-detailBeam.VecY);
			}
			return null;
		}
		
		internal override HsbMap ToMap()
		{
			if (detailBeam == null) { ResolveBeam(); }
			
			var map = new HsbMap("BeamAnchor", MapType.Object);
			// The stored handle is written only when no beam was found; with neither a beam nor a
			// handle, the map has no Beam entry.
			if (detailBeam == null && handle != null) { map.Add("Beam", handle, true); }
			else if (detailBeam != null) { map.Add("Beam", detailBeam.Handle, true); }
			map.Add("Type", (int)type);
			return map;
		}

		public enum BeamAnchorType
		{
			None,
			PositiveX,
			NegativeX,
			PositiveY,
			NegativeY
		}
	}
}
