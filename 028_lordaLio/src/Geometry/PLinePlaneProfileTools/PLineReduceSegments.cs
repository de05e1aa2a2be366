/*
 * Simplifies a polyline by merging neighbouring segments of the same kind into one, as long as the
 * merged segment stays within a deviation of the originals. Reduce builds an instance holding the
 * segments in the input's plane. doIt repeats passes over the linked list until a pass makes no
 * merge, and the result is rebuilt in the original coordinate system with the input's IsVoid flag
 * carried over. On closed input, and only when the caller allows it, the last segment may merge
 * with the first, which moves the polyline's start point.
 */
using System;
using System.Collections.Generic;
using lordaLio.Geometry.Extensions;

namespace lordaLio.Geometry.PLinePlaneProfileTools
{
	internal class PLineReduceSegments
	{
		private double AllowedDeviation { get; set; }
		/// <summary>
		/// True only for closed input when the caller asks for it; it makes NextOrFirst and the
		/// neighbour endpoint fixes wrap around.
		/// </summary>
		private bool AllowStartToChangeIfNeeded { get; set; }
		private LinkedList<PLineSegment2d> SegList { get; set; }

		public static PLine Reduce(PLine plineInput)
		{
			return Reduce(plineInput, Tolerance.TheGlobal.MaxArcApproxDeviation, false);
		}
		/// <summary>
		/// Null input gives null. Segments are compared in the input's own plane, via the inverse
		/// of its coordinate system, and mapped back afterwards.
		/// </summary>
		public static PLine Reduce(PLine plineInput, double dAllowedDeviation, bool bOnClosedAllowStartToChangeIfNeeded)
		{
			if (plineInput == null)
				return null;

			CoordSys csFromPlane = plineInput.MyCoordSys();
			CoordSys csToPlane = csFromPlane.Inverse();
			var seglistReducer = new PLineReduceSegments()
			{
				AllowedDeviation = dAllowedDeviation,
				SegList = new LinkedList<PLineSegment2d>(plineInput.Segments2d(csToPlane)),
				AllowStartToChangeIfNeeded = bOnClosedAllowStartToChangeIfNeeded && plineInput.IsClosed(),
			};

			LinkedList<PLineSegment2d> list = seglistReducer.doIt();
			if (list == null)
				return null;

			return new PLine(list, csFromPlane) { IsVoid = plineInput.IsVoid };
		}
		public static PLine2d Reduce(PLine2d plineInput)
		{
			return Reduce(plineInput, Tolerance.TheGlobal.MaxArcApproxDeviation, false);
		}
		public static PLine2d Reduce(PLine2d plineInput, double dAllowedDeviation, bool bOnClosedAllowStartToChangeIfNeeded)
		{
			if (plineInput == null)
				return null;

			var seglistReducer = new PLineReduceSegments()
			{
				AllowedDeviation = dAllowedDeviation,
				SegList = new LinkedList<PLineSegment2d>(plineInput.Segments2d()),
				AllowStartToChangeIfNeeded = bOnClosedAllowStartToChangeIfNeeded && plineInput.IsClosed(),
			};

			LinkedList<PLineSegment2d> list = seglistReducer.doIt();
			if (list == null)
				return null;

			return new PLine2d(list) { IsVoid = plineInput.IsVoid };
		}

		internal PLineReduceSegments()
		{
			AllowedDeviation = Tolerance.TheGlobal.MaxArcApproxDeviation;
			AllowStartToChangeIfNeeded = false;
		}
		/// <summary>
		/// Instance path that keeps the instance's AllowedDeviation and reloads SegList on each
		/// call.
		/// </summary>
		internal ICollection<PLineSegment2d> Reduce(PLine plineInput, CoordSys csToPlane, bool bOnClosedAllowStartToChangeIfNeeded)
		{
			if (plineInput == null)
				return null;
			SegList = new LinkedList<PLineSegment2d>(plineInput.Segments2d(csToPlane));
			AllowStartToChangeIfNeeded = bOnClosedAllowStartToChangeIfNeeded && plineInput.IsClosed();
			return doIt();
		}

		/// <summary>
		/// After a merge the loop moves on to the node after the removed one, so the merged segment
		/// meets its new neighbour only in the next pass. Passes repeat until none merges. Every
		/// merge removes a node, so the loop ends.
		/// </summary>
		private LinkedList<PLineSegment2d> doIt()
		{
			if (SegList == null)
				return SegList;

			bool bDoIt;
			do
			{
				bDoIt = false;
				for (LinkedListNode<PLineSegment2d> segNode = SegList.First; segNode != null; segNode = segNode.Next)
				{
					// Null at the end of an open chain, or the first segment when start changes
					// are allowed; merging the last segment with the first then removes the first
					// node.
					LinkedListNode<PLineSegment2d> segNextNode = segNode.NextOrFirst(AllowStartToChangeIfNeeded);
					if (segNextNode == null)
						continue;
					PLineSegment2d seg = segNode.Value;
					PLineSegment2d segNext = segNextNode.Value;
					PLineSegment2d segNew = SegmentsCanBeJoined(seg, segNext, AllowedDeviation);
					if (segNew == null)
						continue;
					bool bSubstituted = ExtendNodeWithNextAndEraseNextNode(segNode, segNextNode, segNew, AllowStartToChangeIfNeeded);
					bDoIt |= bSubstituted;
				}
			} while (bDoIt);
			return SegList;
		}

		private static bool IsZeroLengthSegment(PLineSegment2d seg)
		{
			Point2d ptStart = seg.PtStart;
			Point2d ptEnd = seg.PtEnd;
			return ptStart.Equals(ptEnd);
		}
		/// <summary>
		/// Returns the merged segment, or null when the two differ in kind. For two line segments
		/// the candidate is the line from the first start to the second end, accepted when the
		/// shared vertex lies within the deviation. For two arcs it is the arc through the first
		/// start, a middle point and the second end, accepted when the shared vertex and both curve
		/// midpoints fit. The middle point is the shared vertex unless one arc is over twice as
		/// long; lengths 3 and 8 use the second midpoint.
		/// </summary>
		private static PLineSegment2d SegmentsCanBeJoined(PLineSegment2d seg, PLineSegment2d segN, double dAllowedDeviation)
		{
			var bSegIsArc = seg.IsLineSegment;
			var bSegNIsArc = segN.IsLineSegment;
			if (bSegIsArc && !bSegNIsArc)
				return null;
			if (!bSegIsArc && bSegNIsArc)
				return null;
			Point2d ptStartSeg = seg.PtStart;
			Point2d ptEndSegN = segN.PtEnd;
			// A two-segment loop would otherwise collapse into a segment that starts and ends at
			// the same point.
			if (ptStartSeg.Equals(ptEndSegN))
				return null;
			PLineSegment2d segNew;
			if (bSegIsArc)
			{
				segNew = new PLineSegment2d(ptStartSeg, ptEndSegN);
				if (!PointIsOnSeg(seg.PtEnd, segNew, dAllowedDeviation))
					return null;
				return segNew;
			}
			Point2d ptMidSegN = segN.PtStart;
			double dCurrentSegLength = seg.Length(), dNextSegLength = segN.Length();
			if (dCurrentSegLength > 2 * dNextSegLength)
				ptMidSegN = seg.MidPointOnCurve();
			else if (2 * dCurrentSegLength < dNextSegLength)
				ptMidSegN = segN.MidPointOnCurve();
			segNew = new PLineSegment2d(ptStartSeg, ptMidSegN, ptEndSegN);
			if (!PointIsOnSeg(seg.PtEnd, segNew, dAllowedDeviation))
				return null;
			if (!PointIsOnSeg(seg.MidPointOnCurve(), segNew, dAllowedDeviation))
				return null;
			if (!PointIsOnSeg(segN.MidPointOnCurve(), segNew, dAllowedDeviation))
				return null;
			return segNew;
		}
		private static bool PointIsOnSeg(Point2d pt, PLineSegment2d seg, double dAllowedDeviation)
		{
			Point2d ptClosest = seg.ClosestPointTo(pt);
			return PointsAreEqual(pt, ptClosest, dAllowedDeviation);
		}
		/// <summary>
		/// Squared-distance comparison: a distance equal to the tolerance counts as equal, and an
		/// invalid closest point never does.
		/// </summary>
		private static bool PointsAreEqual(Point2d pt, Point2d ptOther, double dAllowedDeviation)
		{
			if (ptOther.IsInvalid())
				return false;
			double dAllowedDevSquared = dAllowedDeviation * dAllowedDeviation;
			double dDeviationSquared = ptOther.DistanceToSquared(pt);
			if (dDeviationSquared < dAllowedDevSquared || Tolerance.IsValueZeroDouble(Math.Abs(dDeviationSquared - dAllowedDevSquared)))
				return true;
			return false;
		}

		/// <summary>
		/// Stores the merged segment in the first node and removes the second. It then moves the
		/// neighbouring segments' endpoints to the merged ends, wrapping around when the polyline
		/// is closed.
		/// </summary>
		private static bool ExtendNodeWithNextAndEraseNextNode(LinkedListNode<PLineSegment2d> segNode, LinkedListNode<PLineSegment2d> segNextNode, PLineSegment2d segNew, bool plineIsClosed)
		{
			if ((segNode.List == null) || (segNew == null) || (segNode == null) || (segNextNode == null))
				return false;
			PLineSegment2d seg, segNext;
			seg = segNode.Value;
			segNext = segNextNode.Value;
			segNode.Value = segNew;
			segNode.List.Remove(segNextNode);
			LinkedListNode<PLineSegment2d> segPrevNode = segNode.Previous;
			if ((segPrevNode == null) && (segNode.List != null) && plineIsClosed)
				segPrevNode = segNode.List.Last;
			if (segPrevNode != null)
				segPrevNode.Value.PtEnd = segNew.PtStart;
			segNextNode = segNode.Next;
			if ((segNextNode == null) && (segNode.List != null) && plineIsClosed)
				segNextNode = segNode.List.First;
			if (segNextNode != null)
				segNextNode.Value.PtStart = segNew.PtEnd;
			return true;
		}
	}
}
