/*
 * Replaces runs of polyline segments that lie within tolerance of reference arcs with true arc
 * segments. Callers either use a static Reconstruct overload, which gathers only the curved
 * segments of the arc polylines and builds a configured instance, or call SetArcList on an
 * instance and then its instance Reconstruct. Both paths load the input's segments into SegList
 * and run doIt, which rewrites SegList in place; for PLine they are first expressed in the input's
 * own plane. The endpoints of each replaced or merged segment are projected onto the arc, and
 * neighbouring segments are moved to the new endpoints so the chain stays connected.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace lordaLio.Geometry.PLinePlaneProfileTools
{
	internal class PLineArcReconstructor
	{
		/// <summary>
		/// Maximum distance from the arc allowed for a segment's start and end points in
		/// SegmentIsOnArc.
		/// </summary>
		public double AllowedDeviation { get; set; }
		/// <summary>
		/// Tolerance for a segment's curve midpoint. A positive value is checked on its own. Zero
		/// or a negative value switches SegmentIsOnArc to a mode where its magnitude, plus the
		/// equal-point tolerance, bounds all three points.
		/// </summary>
		public double AllowedMidDeviation { get; set; }

		/// <summary>
		/// When true, the first and last segments count as neighbours, so endpoint fixes wrap
		/// around and doIt may rotate trailing segments to the front.
		/// </summary>
		public bool PLineIsClosed { get; set; } = false;

		/// <summary>
		/// Working chain of segments that doIt edits in place and returns.
		/// </summary>
		LinkedList<PLineSegment2d> SegList { get; set; }
		/// <summary>
		/// Reference arcs only, since line segments are filtered out before they get here; the
		/// first arc in list order that fits a segment wins.
		/// </summary>
		List<PLineSegment2d> ArcList { get; set; }

		public static PLine Reconstruct(PLine plineInput, PLine arcPline)
		{
			return Reconstruct(plineInput, arcPline, Tolerance.TheGlobal.MaxArcApproxDeviation, Tolerance.TheGlobal.MaxArcApproxDeviation);
		}
		/// <summary>
		/// Returns null for a null input. Returns the input instance itself when there is no arc
		/// polyline or it has no curved segment. Both polylines are mapped with the inverse of the
		/// input's coordinate system so they are compared in the input's plane, and the result is
		/// mapped back with the original system.
		/// </summary>
		public static PLine Reconstruct(PLine plineInput, PLine arcPline, double dAllowedDeviation, double dAllowedMidDeviation)
		{
			if (plineInput == null)
				return null;
			if (arcPline == null)
				return plineInput;

			CoordSys csFromPlane = plineInput.MyCoordSys();
			CoordSys csToPlane = csFromPlane.Inverse();
			List<PLineSegment2d> arcList = arcPline.Segments2d(csToPlane).Where(seg => !seg.IsLineSegment).ToList();
			if (arcList.Count == 0)
				return plineInput;
			var arcReconstructor = new PLineArcReconstructor()
			{
				AllowedDeviation = dAllowedDeviation,
				AllowedMidDeviation = dAllowedMidDeviation,
				SegList = new LinkedList<PLineSegment2d>(plineInput.Segments2d(csToPlane)),
				ArcList = arcList,
				PLineIsClosed = plineInput.IsClosed()
			};

			LinkedList<PLineSegment2d> list = arcReconstructor.doIt();
			if (list == null)
				return null;

			return new PLine(list, csFromPlane);
		}
		public static PLine Reconstruct(PLine plineInput, IEnumerable<PLine> arcPlines)
		{
			return Reconstruct(plineInput, arcPlines, Tolerance.TheGlobal.MaxArcApproxDeviation, Tolerance.TheGlobal.MaxArcApproxDeviation);
		}
		/// <summary>
		/// Works like the single-arc overload, except that the curved segments of every arc
		/// polyline are pooled into one list; a null sequence returns the input unchanged.
		/// </summary>
		public static PLine Reconstruct(PLine plineInput, IEnumerable<PLine> arcPlines, double dAllowedDeviation, double dAllowedMidDeviation)
		{
			if (plineInput == null)
				return null;
			if (arcPlines == null)
				return plineInput;

			CoordSys csFromPlane = plineInput.MyCoordSys();
			CoordSys csToPlane = csFromPlane.Inverse();
			List<PLineSegment2d> arcList = new List<PLineSegment2d>();
			foreach (var arc in arcPlines)
				arcList.AddRange(arc.Segments2d(csToPlane).Where(seg => !seg.IsLineSegment));
			if (arcList.Count == 0)
				return plineInput;
			var arcReconstructor = new PLineArcReconstructor()
			{
				AllowedDeviation = dAllowedDeviation,
				AllowedMidDeviation = dAllowedMidDeviation,
				SegList = new LinkedList<PLineSegment2d>(plineInput.Segments2d(csToPlane)),
				ArcList = arcList,
				PLineIsClosed = plineInput.IsClosed()
			};

			LinkedList<PLineSegment2d> list = arcReconstructor.doIt();
			if (list == null)
				return null;

			return new PLine(list, csFromPlane);
		}

		/// <summary>
		/// Defaults both tolerances to twice the global arc approximation deviation. The static
		/// overloads overwrite these in their object initializers with the values passed in, which
		/// default to the global value once.
		/// </summary>
		internal PLineArcReconstructor()
		{
			AllowedDeviation = 2 * Tolerance.TheGlobal.MaxArcApproxDeviation;
			AllowedMidDeviation = 2 * Tolerance.TheGlobal.MaxArcApproxDeviation;
			PLineIsClosed = false;
		}
		/// <summary>
		/// Prepares an instance for the instance Reconstruct(PLine, CoordSys), which returns null
		/// until an arc list is set.
		/// </summary>
		internal void SetArcList(IEnumerable<PLine> arcPlines, CoordSys csToPlane)
		{
			ArcList = new List<PLineSegment2d>();
			foreach (var arc in arcPlines)
				ArcList.AddRange(arc.Segments2d(csToPlane).Where(seg => !seg.IsLineSegment));
		}
		/// <summary>
		/// Besides collecting the curved segments, adds concentric copies of each arc with the
		/// radius shifted by plus and minus the difference of the two offsets. It can also widen
		/// the tolerances to allow for that spread.
		/// </summary>
		internal void SetArcList(IEnumerable<PLine> arcPlines, CoordSys csToPlane, double dOffset1, double dOffset2, bool bCorrectDeviations)
		{
			const double WIDTH_RUNDUNG = 1;
			// Starts at the baseline factor 1 and only grows.
			double dFactorByWidthDifference = WIDTH_RUNDUNG;
			ArcList = new List<PLineSegment2d>();
			double dWidthDiff = dOffset1 - dOffset2;
			foreach (var arc in arcPlines)
			{
				var arcSegments = arc.Segments2d(csToPlane).Where(seg => !seg.IsLineSegment);
				ArcList.AddRange(arcSegments);
				// correct deviations by width if needed
				if (bCorrectDeviations)
				{
					double dMaxOffset = Math.Max(Math.Abs(dOffset1), Math.Abs(dOffset2));
					foreach (var arcSeg in ArcList)
					{
						double dRadius = Math.Abs(arcSeg.SignedCircleRadius());
						if (Tolerance.IsValueZero(dRadius)) continue;
						// The factor is (radius + larger absolute offset) / radius, taken over
						// every arc in ArcList so far. For example, radius 100 with offsets 10 and
						// 4 gives (100 + 10) / 100 = 1.1; zero-radius arcs are skipped above to
						// avoid dividing by zero.
						double dFac = (dRadius + dMaxOffset) / dRadius;
						if (dFac > dFactorByWidthDifference)
							dFactorByWidthDifference = dFac;
					}
				}

				// Create arcs with same center with Sum and Difference of offsets
				if (Tolerance.IsValueZero(dWidthDiff))		// arcs with same center
					continue;
				// Each arc yields up to two extra arcs. With offsets 10 and 4 the radii become r +
				// 6 and r - 6, and AddOffsetArcToList drops any radius that would not be positive.
				foreach (var arc2 in arcSegments)
				{
					AddOffsetArcToList(arc2, ArcList, dWidthDiff);
					AddOffsetArcToList(arc2, ArcList, -dWidthDiff);
				}
			}
			// Scales the mid tolerance by the factor and raises the endpoint tolerance by the same
			// absolute amount the mid tolerance gains. With factor 1.1 and mid tolerance 0.5,
			// delta is 0.05, so the mid tolerance becomes 0.55 and the endpoint tolerance grows by
			// 0.05. Delta is computed before the multiplication so that it uses the old value.
			if(bCorrectDeviations && dFactorByWidthDifference > WIDTH_RUNDUNG)
			{
				double dDelta = (dFactorByWidthDifference - WIDTH_RUNDUNG) * AllowedMidDeviation;
				AllowedMidDeviation *= dFactorByWidthDifference;
				AllowedDeviation += Math.Abs(dDelta);
			}
		}
		/// <summary>
		/// Builds a concentric arc by scaling the start and end points away from the circle centre
		/// by newRadius / radius while keeping the bulge, so the swept angle is unchanged. For
		/// example, radius 50 and offset -10 give scale 0.8. An offset of -50 or less makes the new
		/// radius zero or negative, and nothing is added.
		/// </summary>
		internal static void AddOffsetArcToList(PLineSegment2d arc, List<PLineSegment2d> arcList, double dOffset)
		{
			double dRadius = Math.Abs(arc.SignedCircleRadius());
			if (Tolerance.IsValueZero(dRadius)) return;
			double dNewRadius = dOffset + dRadius;
			if ((dNewRadius < 0) || Tolerance.IsValueZero(dNewRadius)) return;
			double dScaleFactor = dNewRadius / dRadius;
			Point2d ptCen = arc.CircleCenter();
			Point2d ptNewStart = ptCen + new Vector2d(arc.PtStart - ptCen) * dScaleFactor;
			Point2d ptNewEnd = ptCen + new Vector2d(arc.PtEnd - ptCen) * dScaleFactor;
			PLineSegment2d arcNew = new PLineSegment2d(ptNewStart, ptNewEnd, arc.Bulge);
			arcList.Add(arcNew);
		}

		/// <summary>
		/// Instance path after SetArcList. It reloads SegList from the input on every call, so one
		/// instance with its arc list and tolerances can process several polylines.
		/// </summary>
		internal ICollection<PLineSegment2d> Reconstruct(PLine plineInput, CoordSys csToPlane)
		{
			if (plineInput == null)
				return null;
			if (ArcList == null)
				return null;
			SegList = new LinkedList<PLineSegment2d>(plineInput.Segments2d(csToPlane));
			PLineIsClosed = plineInput.IsClosed();
			return doIt();
		}

		public static PLine2d Reconstruct(PLine2d plineInput, PLine2d arcPline)
		{
			return Reconstruct(plineInput, arcPline, Tolerance.TheGlobal.MaxArcApproxDeviation, Tolerance.TheGlobal.MaxArcApproxDeviation);
		}
		/// <summary>
		/// 2D counterpart of the PLine overload: there is no coordinate transform, but the same
		/// null handling and early returns apply.
		/// </summary>
		public static PLine2d Reconstruct(PLine2d plineInput, PLine2d arcPline, double dAllowedDeviation, double dAllowedMidDeviation)
		{
			if (plineInput == null)
				return null;
			if (arcPline == null)
				return plineInput; // nothing to do here

			List<PLineSegment2d> arcList = arcPline.Segments2d().Where(seg => !seg.IsLineSegment).ToList();
			if (arcList.Count == 0)
				return plineInput;
			var arcReconstructor = new PLineArcReconstructor()
			{
				AllowedDeviation = dAllowedDeviation,
				AllowedMidDeviation = dAllowedMidDeviation,
				SegList = new LinkedList<PLineSegment2d>(plineInput.Segments2d()),
				ArcList = arcList,
				PLineIsClosed = plineInput.IsClosed()
			};

			LinkedList<PLineSegment2d> list = arcReconstructor.doIt();
			if (list == null)
				return null;

			return new PLine2d(list);
		}
		public static PLine2d Reconstruct(PLine2d plineInput, IEnumerable<PLine2d> arcPlines)
		{
			return Reconstruct(plineInput, arcPlines, Tolerance.TheGlobal.MaxArcApproxDeviation, Tolerance.TheGlobal.MaxArcApproxDeviation);
		}
		public static PLine2d Reconstruct(PLine2d plineInput, IEnumerable<PLine2d> arcPlines, double dAllowedDeviation, double dAllowedMidDeviation)
		{
			if (plineInput == null)
				return null;
			if (arcPlines == null)
				return plineInput;

			List<PLineSegment2d> arcList = new List<PLineSegment2d>();
			foreach (var arc in arcPlines)
				arcList.AddRange(arc.Segments2d().Where(seg => !seg.IsLineSegment));
			if (arcList.Count == 0)
				return plineInput;
			var arcReconstructor = new PLineArcReconstructor()
			{
				AllowedDeviation = dAllowedDeviation,
				AllowedMidDeviation = dAllowedMidDeviation,
				SegList = new LinkedList<PLineSegment2d>(plineInput.Segments2d()),
				ArcList = arcList,
				PLineIsClosed = plineInput.IsClosed()
			};

			LinkedList<PLineSegment2d> list = arcReconstructor.doIt();
			if (list == null)
				return null;

			return new PLine2d(list);
		}
		internal void SetArcList(IEnumerable<PLine2d> arcPlines)
		{
			ArcList = new List<PLineSegment2d>();
			foreach (var arc in arcPlines)
				ArcList.AddRange(arc.Segments2d().Where(seg => !seg.IsLineSegment));
		}
		/// <summary>
		/// 2D counterpart of the instance path; SetArcList must be called first, or the result is
		/// null.
		/// </summary>
		internal ICollection<PLineSegment2d> Reconstruct(PLine2d plineInput)
		{
			if (plineInput == null)
				return null;
			if (ArcList == null)
				return null;
			SegList = new LinkedList<PLineSegment2d>(plineInput.Segments2d());
			PLineIsClosed = plineInput.IsClosed();
			return doIt();
		}

		/// <summary>
		/// Walks the chain while tracking arcLast, the arc the previous segment was converted to. A
		/// segment that also lies on arcLast is merged into that previous segment; otherwise the
		/// first fitting reference arc replaces it. A second pass runs only when, on a closed
		/// polyline, trailing segments that fit the first segment's arc were rotated to the front,
		/// so the whole run can be merged from its real beginning.
		/// </summary>
		private LinkedList<PLineSegment2d> doIt()
		{
			if (SegList == null || ArcList == null || ArcList.Count == 0)
				return SegList;

			bool bIsFirstPass = true;
			bool bDoIt = true;
			while (bDoIt)
			{
				bDoIt = false;
				var arcLast = default(PLineSegment2d);
				for (LinkedListNode<PLineSegment2d> segNode = SegList.First; segNode != null; segNode = segNode.Next)
				{
					PLineSegment2d seg = segNode.Value;
					bool bSegLastWasConverted = false;
					if (arcLast != null && SegmentIsOnArc(seg, arcLast, AllowedDeviation, AllowedMidDeviation))
					{
						// Steps back to the already converted node so it absorbs the current one.
						// On success the current node is removed, and the loop's Next lands on the
						// segment after it while arcLast stays set, so a run of segments grows
						// into one arc.
						segNode = segNode.Previous;
						if(ExtendNodeWithNextAndEraseNextNode(segNode, arcLast, PLineIsClosed))
						{
							bSegLastWasConverted = true;
							continue;
						}
						else
							segNode = segNode.Next;
					}
					// Either the run of segments on arcLast has ended or the merge failed, so
					// matching starts fresh against the full arc list.
					if (!bSegLastWasConverted)
						arcLast = null;
					var arc = FindMatchingArc(seg, ArcList, AllowedDeviation, AllowedMidDeviation);
					if (arc == null)
						continue;
					// if circular closed first segment needs to be checked twice, first from start and then from end
					if(((object)segNode == (object)SegList.First) && PLineIsClosed && bIsFirstPass)
					{
						bool bStartSegModified = false;
						// Moves trailing nodes that fit the same arc from the end to the front,
						// one at a time. It stops at the first node that does not fit, or when
						// only the current node is left at the end. Nothing has been changed yet
						// in this pass, so restarting is harmless, and bIsFirstPass limits the
						// rotation to once.
						for(LinkedListNode<PLineSegment2d> segLast = SegList.Last; (segLast != null) && !((object)segLast == (object)segNode); segLast = SegList.Last)
						{
							if (!SegmentIsOnArc(segLast.Value, arc, AllowedDeviation, AllowedMidDeviation))
								break;
							bStartSegModified = true;
							SegList.RemoveLast();
							SegList.AddFirst(segLast);
						}
						// Restarts from the new first node, which now begins the run on this arc.
						if(bStartSegModified)
						{
							bIsFirstPass = false;
							bDoIt = true;
							break;
						}
					}
					// Keeping arcLast lets the following segment be merged into this new arc.
					SubstituteNodeSegWithArc(segNode, arc, PLineIsClosed);
					arcLast = arc;
				}
			}
			return SegList;
		}

		/// <summary>
		/// Returns the first arc in list order that the segment fits, or null, so list order
		/// decides between several fitting arcs.
		/// </summary>
		private static PLineSegment2d FindMatchingArc(PLineSegment2d seg, List<PLineSegment2d> arcList, double dAllowedDeviation, double dAllowedMidDeviation)
		{
			foreach (var arc in arcList)
			{
				if (SegmentIsOnArc(seg, arc, dAllowedDeviation, dAllowedMidDeviation))
					return arc;
			}
			return null;
		}
		/// <summary>
		/// A segment fits when its start, end and curve midpoint lie near the arc. With a positive
		/// mid tolerance, start and end are checked against AllowedDeviation and the midpoint
		/// against the mid tolerance. Otherwise all three must lie within the absolute mid
		/// tolerance plus the global equal-point tolerance, and at least one of start or end within
		/// AllowedDeviation. An invalid closest point for the start rejects the segment at once.
		/// </summary>
		private static bool SegmentIsOnArc(PLineSegment2d seg, PLineSegment2d arc, double dAllowedDeviation, double dAllowedMidDeviation)
		{
			if (arc.ClosestPointTo(seg.PtStart).IsInvalid())
				return false;
			if (dAllowedMidDeviation > 0)
			{
				if (!PointIsOnArc(seg.PtStart, arc, dAllowedDeviation))
					return false;
				if (!PointIsOnArc(seg.PtEnd, arc, dAllowedDeviation))
					return false;
				if (!PointIsOnArc(seg.MidPointOnCurve(), arc, dAllowedMidDeviation))
					return false;
			}
			else
			{
				double dAllowedAll = Math.Abs(dAllowedMidDeviation) + Tolerance.TheGlobal.EqualPoint;
				if (!PointIsOnArc(seg.PtStart, arc, dAllowedAll))
					return false;
				if (!PointIsOnArc(seg.PtEnd, arc, dAllowedAll))
					return false;
				if (!PointIsOnArc(seg.MidPointOnCurve(), arc, dAllowedAll))
					return false;
				if (!PointIsOnArc(seg.PtStart, arc, dAllowedDeviation) && !PointIsOnArc(seg.PtEnd, arc, dAllowedDeviation))
					return false;
			}
			return true;
		}
		/// <summary>
		/// Compares squared distances to avoid a square root. A distance equal to the tolerance,
		/// within the double zero check on the difference, still counts as on the arc; an invalid
		/// closest point returns false.
		/// </summary>
		private static bool PointIsOnArc(Point2d pt, PLineSegment2d arc, double dAllowedDeviation)
		{
			Point2d ptClosest = arc.ClosestPointTo(pt);
			if (ptClosest.IsInvalid())
				return false;
			double dAllowedDevSquared = dAllowedDeviation * dAllowedDeviation;
			double dDeviationSquared = ptClosest.DistanceToSquared(pt);
			if (dDeviationSquared < dAllowedDevSquared || Tolerance.IsValueZeroDouble(Math.Abs(dDeviationSquared - dAllowedDevSquared)))
				return true;
			return false;
		}

		/// <summary>
		/// Merges the node with its successor into one arc through the projections of the node's
		/// start, a middle point and the successor's end. The middle point is the shared vertex
		/// unless one segment is more than twice as long as the other; then the longer one's
		/// midpoint is used, so lengths 10 and 4 pick the first midpoint. The successor is removed
		/// and the neighbours' endpoints are moved, wrapping on closed polylines. Returns false
		/// only without a list or a successor.
		/// </summary>
		private static bool ExtendNodeWithNextAndEraseNextNode(LinkedListNode<PLineSegment2d> segNode, PLineSegment2d arc, bool plineIsClosed)
		{
			if (segNode.List == null)
				return false;
			LinkedListNode<PLineSegment2d> segNextNode = segNode.Next;
			if (segNextNode == null)
				return false;
			PLineSegment2d segNew, seg, segNext;
			seg = segNode.Value;
			segNext = segNextNode.Value;
			Point2d ptMidOfBoth = segNext.PtStart;
			double dMySegLength = seg.Length(), dNextSegLength = segNext.Length();
			if (dMySegLength > 2 * dNextSegLength)
				ptMidOfBoth = seg.MidPointOnCurve();
			else if (2 * dMySegLength < dNextSegLength)
				ptMidOfBoth = segNext.MidPointOnCurve();
			Point2d ptStart = arc.ClosestPointTo(seg.PtStart);
			Point2d ptEnd = arc.ClosestPointTo(segNext.PtEnd);
			Point2d ptMid = arc.ClosestPointTo(ptMidOfBoth);


			segNew = new PLineSegment2d(ptStart, ptMid, ptEnd);
			segNode.Value = segNew;
			segNode.List.Remove(segNextNode);
			LinkedListNode<PLineSegment2d> segPrevNode = segNode.Previous;
			if ((segPrevNode == null) && (segNode.List != null) && plineIsClosed)
				segPrevNode = segNode.List.Last;
			if (segPrevNode != null)
				segPrevNode.Value.PtEnd = ptStart;
			segNextNode = segNode.Next;
			if ((segNextNode == null) && (segNode.List != null) && plineIsClosed)
				segNextNode = segNode.List.First;
			if (segNextNode != null)
				segNextNode.Value.PtStart = ptEnd;
			return true;
		}
		/// <summary>
		/// Replaces one segment with the arc through the projections of its start, curve midpoint
		/// and end onto the reference arc. It then moves the previous segment's end and the next
		/// segment's start to the new endpoints, wrapping around when the polyline is closed.
		/// </summary>
		private static void SubstituteNodeSegWithArc(LinkedListNode<PLineSegment2d> segNode, PLineSegment2d arc, bool plineIsClosed)
		{
			PLineSegment2d seg = segNode.Value;
			Point2d ptStart = arc.ClosestPointTo(seg.PtStart);
			Point2d ptEnd = arc.ClosestPointTo(seg.PtEnd);
			Point2d ptMid=arc.ClosestPointTo(seg.MidPointOnCurve());


			PLineSegment2d segT = new PLineSegment2d(ptStart, ptMid, ptEnd);
			segNode.Value = segT;
			LinkedListNode<PLineSegment2d> segPrevNode = segNode.Previous;
			if ((segPrevNode == null) && (segNode.List != null) && plineIsClosed)
				segPrevNode = segNode.List.Last;
			if (segPrevNode != null)
				segPrevNode.Value.PtEnd = ptStart;

			LinkedListNode<PLineSegment2d> segNextNode = segNode.Next;
			if ((segNextNode == null) && (segNode.List != null) && plineIsClosed)
				segNextNode = segNode.List.First;
			if (segNextNode != null)
				segNextNode.Value.PtStart = ptEnd;
		}
	}
}
