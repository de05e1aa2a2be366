using System;
using System.Collections.Generic;
using System.Linq;
using ClipperLib;
using lordaLio.Geometry;
using lordaLio.Geometry.ClipperLib;

namespace dralaLor.Geometry.PLinePlaneProfileTools
{
	/// <summary>
	/// The 2D boolean and offset engine behind PlaneProfile. Rings are taken into the profile's
	/// x/y plane, scaled to integers by Tolerance.ScaleFactorToIntegerWorld and handed to the
	/// clipper; outer outlines come back counter clockwise, holes clockwise and marked void.
	/// </summary>
	public static class PlaneProfileClipper
	{
		private const double MiterLimit = 2.0;

		/// <summary>
		/// Resolves the rings of the profile (the union of its outlines less the union of its
		/// voids), combines them with rings2 by the boolean type when rings2 is given, then grows
		/// the result by dBlowupOffset and shrinks it by dShrinkOffset. With a vertex filter only the
		/// edges whose both end points are in the filter are offset.
		/// </summary>
		public static bool ResolvePlaneProfile(PlaneProfile profile, List<Ring> rings2, PlaneProfile.PlaneProfileBooleanType booleanType,
			double dBlowupOffset, double dShrinkOffset, Point3dCollection segmentsVertexFilter, out List<Ring> ringsResolved)
		{
			ringsResolved = null;
			if (profile == null)
				return false;
			double scale = Tolerance.TheGlobal.ScaleFactorToIntegerWorld;
			CoordSys csToPlane = profile.CoordSys.Inverse();

			List<List<IntPoint>> result = Resolve(profile.Rings, csToPlane, scale);
			if (rings2 != null)
			{
				List<List<IntPoint>> other = Resolve(rings2, csToPlane, scale);
				Clipper c = new Clipper();
				c.AddPolygons(result, PolyType.ptSubject);
				c.AddPolygons(other, PolyType.ptClip);
				result = new List<List<IntPoint>>();
				if (!c.Execute(ToClipType(booleanType), result, PolyFillType.pftNonZero, PolyFillType.pftNonZero))
					return false;
			}

			List<IntPoint> filter = null;
			if (segmentsVertexFilter != null)
			{
				filter = segmentsVertexFilter.Select(pt => ToIntPoint(csToPlane.TransformPoint(pt), scale)).ToList();
			}
			if (dBlowupOffset != 0)
			{
				result = ClipperExtensions.OffsetPolygons(result, dBlowupOffset * scale, MiterLimit, filter);
			}
			if (dShrinkOffset != 0)
			{
				result = ClipperExtensions.OffsetPolygons(result, -dShrinkOffset * scale, MiterLimit, filter);
			}

			ringsResolved = ToRings(result, profile.CoordSys, scale);
			return true;
		}

		/// <summary>
		/// Reports for each point (in world coordinates) whether it lies in the region of the rings:
		/// inside or on an outline and not strictly inside a void.
		/// </summary>
		public static void PointInProfile(CoordSys cs, List<Ring> rings, List<Point3d> pts, Action<bool, int> callback)
		{
			double scale = Tolerance.TheGlobal.ScaleFactorToIntegerWorld;
			CoordSys csToPlane = cs.Inverse();
			List<KeyValuePair<bool, List<IntPoint>>> paths = rings
				.Where(r => r != null && r.PLine != null)
				.Select(r => new KeyValuePair<bool, List<IntPoint>>(r.PLine.IsVoid, ToPath(r.PLine, csToPlane, scale)))
				.Where(p => p.Value.Count > 2).ToList();
			for (int i = 0; i < pts.Count; i++)
			{
				IntPoint ipt = ToIntPoint(csToPlane.TransformPoint(pts[i]), scale);
				int winding = 0;
				foreach (KeyValuePair<bool, List<IntPoint>> path in paths)
				{
					int pip = Clipper.PointInPolygon(ipt, path.Value);
					if (path.Key)
					{
						if (pip == 1)
							winding--;
					}
					else if (pip != 0)
					{
						winding++;
					}
				}
				callback(winding > 0, i);
			}
		}

		/// <summary>
		/// Splits the resolved profile into its connected regions, each an outline followed by its
		/// voids; an island inside a void is a lump of its own.
		/// </summary>
		public static List<PlaneProfile> DecomposeIntoLumps(PlaneProfile profile)
		{
			double scale = Tolerance.TheGlobal.ScaleFactorToIntegerWorld;
			CoordSys csToPlane = profile.CoordSys.Inverse();
			List<List<IntPoint>> paths = Resolve(profile.Rings, csToPlane, scale);
			Clipper c = new Clipper();
			c.AddPolygons(paths, PolyType.ptSubject);
			PolyTree tree = new PolyTree();
			if (!c.Execute(ClipType.ctUnion, tree, PolyFillType.pftNonZero, PolyFillType.pftNonZero))
				return null;
			List<PlaneProfile> lumps = new List<PlaneProfile>();
			AddLumps(tree, profile.CoordSys, scale, lumps);
			return lumps;
		}

		private static void AddLumps(PolyNode node, CoordSys cs, double scale, List<PlaneProfile> lumps)
		{
			foreach (PolyNode outer in node.Childs)
			{
				List<List<IntPoint>> contours = new List<List<IntPoint>> { outer.Contour };
				contours.AddRange(outer.Childs.Select(h => h.Contour));
				PlaneProfile lump = new PlaneProfile(cs);
				lump.Rings.AddRange(ToRings(contours, cs, scale));
				lumps.Add(lump);
				foreach (PolyNode hole in outer.Childs)
				{
					AddLumps(hole, cs, scale, lumps);
				}
			}
		}

		private static ClipType ToClipType(PlaneProfile.PlaneProfileBooleanType booleanType)
		{
			switch (booleanType)
			{
				case PlaneProfile.PlaneProfileBooleanType.Intersection: return ClipType.ctIntersection;
				case PlaneProfile.PlaneProfileBooleanType.Difference: return ClipType.ctDifference;
				case PlaneProfile.PlaneProfileBooleanType.Xor: return ClipType.ctXor;
				default: return ClipType.ctUnion;
			}
		}

		/// <summary>
		/// The union of the outlines less the union of the voids, as clipper paths.
		/// </summary>
		private static List<List<IntPoint>> Resolve(List<Ring> rings, CoordSys csToPlane, double scale)
		{
			Clipper c = new Clipper();
			foreach (Ring r in rings)
			{
				if (r == null || r.PLine == null)
					continue;
				List<IntPoint> path = ToPath(r.PLine, csToPlane, scale);
				if (path.Count < 3)
					continue;
				// Every ring counts positively under its own fill, whatever its running direction.
				if (!Clipper.Orientation(path))
					path.Reverse();
				c.AddPolygon(path, r.PLine.IsVoid ? PolyType.ptClip : PolyType.ptSubject);
			}
			List<List<IntPoint>> result = new List<List<IntPoint>>();
			c.Execute(ClipType.ctDifference, result, PolyFillType.pftNonZero, PolyFillType.pftNonZero);
			return result;
		}

		private static IntPoint ToIntPoint(Point3d ptLocal, double scale)
		{
			return new IntPoint(ptLocal.X * scale, ptLocal.Y * scale);
		}

		private static List<IntPoint> ToPath(PLine pline, CoordSys csToPlane, double scale)
		{
			if (pline.ContainsArcSegment())
			{
				pline = pline.Clone() as PLine;
				double dDev = -1, dBulge = -1;
				pline.ConvertToLineApprox(Tolerance.TheGlobal.MaxArcApproxDeviation, 7, ref dDev, ref dBulge);
			}
			List<IntPoint> path = new List<IntPoint>(pline.GetVertexPoints.Count);
			foreach (Point3d pt in pline.GetVertexPoints)
			{
				IntPoint ipt = ToIntPoint(csToPlane.TransformPoint(pt), scale);
				if (path.Count == 0 || path[path.Count - 1] != ipt)
					path.Add(ipt);
			}
			if (path.Count > 1 && path[0] == path[path.Count - 1])
				path.RemoveAt(path.Count - 1);
			return path;
		}

		/// <summary>
		/// Closed rings in world coordinates; clockwise paths become void rings.
		/// </summary>
		private static List<Ring> ToRings(List<List<IntPoint>> paths, CoordSys cs, double scale)
		{
			List<Ring> rings = new List<Ring>(paths.Count);
			foreach (List<IntPoint> path in paths)
			{
				if (path.Count < 3)
					continue;
				Point3dCollection pts = new Point3dCollection(path.Count + 1);
				foreach (IntPoint ipt in path)
				{
					pts.Add(cs.TransformPoint(new Point3d(ipt.X / scale, ipt.Y / scale, 0)));
				}
				pts.Add(pts[0]);
				Ring r = new Ring(pts, null, cs.VecZ);
				r.PLine.IsVoid = !Clipper.Orientation(path);
				rings.Add(r);
			}
			return rings;
		}
	}

	/// <summary>
	/// Cuts the part between two points out of a polyline or ring, as segments in the x/y plane of
	/// csToPlane. On a ring the part runs from the first point onwards, over the start if need be.
	/// </summary>
	public class PLineSplitter
	{
		private readonly List<PLineSegment2d> segs;
		private readonly bool closed;
		private readonly CoordSys csToPlane;

		public PLineSplitter(PLine pline, CoordSys csToPlane)
		{
			this.csToPlane = csToPlane;
			closed = pline.IsClosed();
			segs = pline.Segments2d(csToPlane, false);
		}

		public PLineSplitter(Ring ring, CoordSys csToPlane)
		{
			this.csToPlane = csToPlane;
			closed = true;
			segs = ring.PLine.Segments2d(csToPlane, true);
		}

		/// <summary>
		/// The segments from ptFrom to ptTo, or null when a point is not on the polyline or, on an
		/// open polyline, ptTo comes before ptFrom.
		/// </summary>
		public List<PLineSegment2d> Split(Point3d ptFrom, Point3d ptTo)
		{
			Point2d p0 = new Point2d(csToPlane.TransformPoint(ptFrom));
			Point2d p1 = new Point2d(csToPlane.TransformPoint(ptTo));
			int i0 = FindSegment(p0);
			int i1 = FindSegment(p1);
			if (i0 < 0 || i1 < 0)
				return null;
			bool sameSegmentForward = i0 == i1 &&
				segs[i0].PtStart.DistanceTo(p0) <= segs[i0].PtStart.DistanceTo(p1);
			if (!closed && (i0 > i1 || (i0 == i1 && !sameSegmentForward)))
				return null;

			List<PLineSegment2d> result = new List<PLineSegment2d>();
			if (sameSegmentForward)
			{
				AddPart(result, p0, p1);
				return result;
			}
			AddPart(result, p0, segs[i0].PtEnd);
			for (int k = (i0 + 1) % segs.Count; k != i1; k = (k + 1) % segs.Count)
			{
				result.Add(segs[k]);
			}
			AddPart(result, segs[i1].PtStart, p1);
			return result;
		}

		private static void AddPart(List<PLineSegment2d> result, Point2d ptStart, Point2d ptEnd)
		{
			if (!ptStart.Equals(ptEnd))
				result.Add(new PLineSegment2d(ptStart, ptEnd));
		}

		private int FindSegment(Point2d pt)
		{
			for (int i = 0; i < segs.Count; i++)
			{
				if (segs[i].ClosestPointTo(pt).Equals(pt))
					return i;
			}
			return -1;
		}
	}
}
