using System;
using System.Drawing;
using System.Collections.Generic;

namespace lordaLio.Geometry
{
	/// <summary>
	/// A two dimensional line segment used in polylines
	/// </summary>
	[Serializable]
	[Versioning("Diabolo", "2.0.0.1", Tested=true, LastModified="30nov2012", Url="www.vendor.example", Contact="")]
	public class PLineSegment2d : ICloneable
	{
		/// <summary>
		/// ptStart and ptEnd are the chord ends. dBulge is the tangent of a quarter of the included
		/// angle: 0 is straight and the sign picks the side of the chord the arc bulges to. When
		/// the segment serves as an extent, ptStart holds the minimum corner and ptEnd the maximum.
		/// </summary>
		private Point2d ptStart;
		private Point2d ptEnd;
		private double dBulge;

		/// <summary>
		/// Initializes a new instance of the <see cref="T:lordaLio.Geometry.PLineSegment2d"/> class.
		/// </summary>
		/// <param name="ptStart">Start point.</param>
		/// <param name="ptEnd">End point.</param>
		/// <param name="dBulge">Bulge.</param>
		public PLineSegment2d(Point2d ptStart, Point2d ptEnd, double dBulge)
		{
			this.ptStart = ptStart;
			this.ptEnd = ptEnd;
			this.dBulge = dBulge;
		}

		/// <summary>
		/// Linesegments initialize a new instance of the <see cref="T:lordaLio.Geometry.PLineSegment2d"/> class.
		/// </summary>
		/// <param name="ptStart">The start point.</param>
		/// <param name="ptEnd">The end point.</param>
		public PLineSegment2d(Point2d ptStart, Point2d ptEnd)
		{
			this.ptStart = ptStart;
			this.ptEnd = ptEnd;
			this.dBulge = 0.0;
		}

		/// <summary>
		/// Arcsegments - create one from a circle radius
		/// </summary>
		public PLineSegment2d(Point2d ptStart, Point2d ptEnd, double dRadius, bool bSmall)
		{
			// bSmall picks the minor or major arc of the two arcs with this radius. A radius
			// shorter than half the chord is clamped to a semicircle.
			this.ptStart = ptStart;
			this.ptEnd = ptEnd;
			this.dBulge = PLineSegment2d.BulgeFromCircleRadius(ptStart, ptEnd, dRadius, bSmall);
		}

		/// <summary>
		/// ptOn only fixes the arc and is not stored. Coincident or collinear points give a
		/// straight segment.
		/// </summary>
		public PLineSegment2d(Point2d ptStart, Point2d ptOn, Point2d ptEnd)
		{
			this.ptStart = ptStart;
			this.ptEnd = ptEnd;
			this.dBulge = PLineSegment2d.BulgeFrom3Points(ptStart, ptOn, ptEnd);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="T:lordaLio.Geometry.PLineSegment2d"/> class.
		/// </summary>
		/// <param name="other">Other.</param>
		public PLineSegment2d(PLineSegment2d other)
		{
			if(other==null)
			{
				// A null source throws rather than giving a default segment.
				throw new System.NullReferenceException ("Cannot copy construct PLineSegment2d with null");
			}
			this.ptStart = other.ptStart;
			this.ptEnd = other.ptEnd;
			this.dBulge = other.dBulge;
		}

		/// <summary>
		/// Gets or sets the pt start.
		/// </summary>
		/// <value>The pt start.</value>
		public Point2d PtStart
		{
			get
			{
				return this.ptStart;
			}
			set
			{
				this.ptStart=value;
			}
		}

		/// <summary>
		/// Gets or sets the pt end.
		/// </summary>
		/// <value>The pt end.</value>
		public Point2d PtEnd
		{
			get
			{
				return this.ptEnd;
			}
			set
			{
				this.ptEnd=value;
			}
		}

		/// <summary>
		/// Gets or sets the bulge.
		/// </summary>
		/// <value>The bulge.</value>
		public double Bulge
		{
			get
			{
				return this.dBulge;
			}
			set
			{
				this.dBulge=value;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this <see cref="T:lordaLio.Geometry.PLineSegment2d"/> is line segment.
		/// </summary>
		/// <value><c>true</c> if is line segment; otherwise, <c>false</c>.</value>
		public bool IsLineSegment
		{
			get
			{
				// Every arc formula below divides by dBulge, so this tolerant zero test is what
				// keeps them from dividing by zero.
				return Tolerance.IsValueZeroDouble(dBulge);
			}
		}

		/// <summary>
		/// Determines whether this instance is invalid.
		/// </summary>
		/// <returns><c>true</c> if this instance is invalid; otherwise, <c>false</c>.</returns>
		public bool IsInvalid()
		{
			return ptStart.IsInvalid() || ptEnd.IsInvalid();
		}

		/// <returns>default to using Tolerance.TheGlobal in testing equality</returns>
		public override bool Equals(object obj)
		{
			return Equals (obj, Tolerance.TheGlobal);
		}

		public bool Equals(object obj, Tolerance tol)
		{
			PLineSegment2d segOther = obj as PLineSegment2d;
			if(segOther==null)
			{
				return false;
			}
			return ptStart.Equals (segOther.ptStart, tol) &&
				ptEnd.Equals (segOther.ptEnd, tol) &&
				Tolerance.AreValuesEqual (dBulge, segOther.dBulge, tol, Tolerance.ComparisonType.Vector);
		}

		/// <summary>
		/// Implements the operator ==.
		/// </summary>
		/// <param name="entry1">The entry1.</param>
		/// <param name="entry2">The entry2.</param>
		/// <returns>The result of the operator.</returns>
		public static bool operator== (PLineSegment2d entry1, PLineSegment2d entry2)
		{
			// The casts to object keep these null tests from calling this operator again.
			if ((object)entry1 == null && (object)entry2 == null)
			{
				return true;
			}
			else if ((object)entry1 == null || (object)entry2 == null)
			{
				return false;
			}
			else
			{
				return entry1.Equals ((object)entry2);
			}
		}

		/// <summary>
		/// Implements the operator !=.
		/// </summary>
		/// <param name="entry1">The entry1.</param>
		/// <param name="entry2">The entry2.</param>
		/// <returns>The result of the operator.</returns>
		public static bool operator!= (PLineSegment2d entry1, PLineSegment2d entry2)
		{
			return !(entry1 == entry2);
		}

		public override int GetHashCode ()
		{
			return base.GetHashCode ();
		}

		/// <summary>
		/// Return the PLineSegment2d as a string
		/// </summary>
		public override string ToString ()
		{
			return "PLineSegment2d(" + ptStart.ToString("G")
				+ "," + ptEnd.ToString("G")
				+ "," + dBulge.ToString("G")
				+ ")";
		}

		/// <summary>
		/// Clone
		/// </summary>
		public object Clone ()
		{
			return new PLineSegment2d(this);
		}

		/// <summary>
		/// Signed radius of the arc, positive infinity for a line segment
		/// </summary>
		public double SignedCircleRadius()
		{
			if (IsLineSegment)
			{
				return Double.PositiveInfinity;
			}

			// For chord 2 and bulge 1 the radius is 0.25*2*(1+1)=1 (a semicircle). For bulge 0.5
			// it is 0.25*2*(0.5+2)=1.25. The sign follows the bulge.
			Vector2d vecChord=(Vector2d)(ptEnd - (Vector2d)ptStart);
			return 0.25 * vecChord.Length () * (dBulge + 1 / dBulge);
		}

		/// <summary>
		/// Center of the arc, invalid for a line segment
		/// </summary>
		public Point2d CircleCenter()
		{
			if (IsLineSegment)
			{
				return Point2d.Invalid;
			}

			// The perpendicular V is as long as the chord. For (0,0) to (2,0) with bulge 0.5 the
			// centre is (1,0)+0.375*(0,2)=(1,0.75), which lies 1.25 from both ends.
			Vector2d vecChord=(Vector2d)(ptEnd - (Vector2d)ptStart);
			Point2d ptMidChord=PtStart + 0.5 * vecChord;
			Vector2d V=new Vector2d(-vecChord.Y, vecChord.X);
			return ptMidChord + 0.25 * (1 / dBulge - dBulge) * V;
			
		}

		/// <summary>
		/// Included angle of the arc
		/// </summary>
		public double Angle()
		{
			// Bulge 1 gives pi (a semicircle). Bulge 0 gives 0, and the sign matches the bulge.
			return 4.0 * Math.Atan(dBulge);
		}

		/// <summary>
		/// Area between the arc and its chord
		/// </summary>
		public double Area()
		{
			if (IsLineSegment)
			{
				return 0.0;
			}

			double theta=Angle();
			double dR=SignedCircleRadius();
			// R*R loses the radius sign and theta-sin(theta) takes the bulge sign, so the area
			// sign is opposite to the bulge. A semicircle of radius 1 gives -pi/2.
			return -0.5 * dR * dR * (theta - Math.Sin(theta));
		}

		/// <summary>
		/// Length of the segment
		/// </summary>
		public double Length()
		{
			if (IsLineSegment)
			{
				return ptStart.DistanceTo (ptEnd);
			}

			double dR=SignedCircleRadius();
			double theta=Angle();
			// Radius and angle share the bulge sign, so the product is positive anyway. A
			// semicircle of radius 1 gives pi.
			return Math.Abs(dR*theta);
		}

		/// <summary>
		/// Point on the segment at the given length from the start
		/// </summary>
		/// <param name="dLen"></param>
		public Point2d PointAtLength(double dLen)
		{
			// Lengths at or below zero clamp to the start. Lengths at or past the end, and any
			// zero-length segment, clamp to the end.
			if(dLen<=0.0)
			{
				return PtStart;
			}

			double dSegLen=this.Length();
			if(dLen>=dSegLen || Tolerance.IsValueZero(dSegLen))
			{
				return PtEnd;
			}

			if(IsLineSegment)
			{
				Vector2d vecSeg=new Vector2d(PtEnd-(Vector2d)PtStart).Normalized();
				return (ptStart + dLen*vecSeg);
			}

			Point2d ptC=CircleCenter();
			double dTheta=Angle();
			// The arc is walked at constant angle per length. Half the length turns the start
			// radius vector by half the included angle.
			double dPortionOfTheta=((dLen/dSegLen)*dTheta);
			Vector2d vecV=(Vector2d)(ptStart - (Vector2d)ptC);
			Vector2d vecVOnSpiralLine=vecV.RotateBy (dPortionOfTheta);
			return ptC + vecVOnSpiralLine;
		}

		/// <summary>
		/// Signed deviation of the arc from its chord. If bulge &lt; 0, deviation will be negative, but
		/// will be positive if bulge &gt; 0.
		/// </summary>
		public double DeviationFromStraightLineSegment()
		{
			Vector2d vecChord=(Vector2d)(ptEnd - (Vector2d)ptStart);
			double dChord=vecChord.Length();
			// This is the sagitta: chord 2 with bulge 0.5 gives 0.5, matching the distance from
			// the chord midpoint to MidPointOnCurve.
			return 0.5 * dChord * dBulge;
		}

		/// <summary>
		/// Mid point on the curve of the segment
		/// </summary>
		public Point2d MidPointOnCurve()
		{
			Vector2d vecChord=(Vector2d)(ptEnd - (Vector2d)ptStart);
			Point2d ptMidChord=PtStart + 0.5 * vecChord;
			Vector2d U=new Vector2d(-vecChord.Y, vecChord.X);
			// For (0,0) to (2,0) with bulge 1 this gives (1,-1), which lies on the unit circle
			// centred at (1,0). A positive bulge puts the arc on the minus-U side.
			return ptMidChord - 0.5 * dBulge * U;
		}

		/// <summary>
		/// Add interpolated points and end point to ptLst
		/// </summary>
		/// <param name="dMaxDeviation"></param>
		/// <param name="ptLst"></param>
		/// <param name="nMaxNumberOfSplitLevels"></param>
		/// <param name="dActualDeviation"></param>
		/// <param name="dActualBulge"></param>
		/// <returns>
		/// true: All high resolution points were added
		/// false: only low resolution points were added (poly max split level was reached)
		/// </returns>
		public bool AddApproxPoints(double dMaxDeviation, Point2dCollection ptLst, int nMaxNumberOfSplitLevels, ref double dActualDeviation, ref double dActualBulge)
		{
			// Only end points are appended, never ptStart. The caller adds the first start point
			// itself.
			if(IsLineSegment)
			{
				ptLst.Add (ptEnd);
				return true;
			}

			double dCurDev=Math.Abs(DeviationFromStraightLineSegment());
			// A negative value marks the tracker as not yet set. After that it keeps the smallest
			// deviation seen over all sub-segments.
			if(dActualDeviation<0.0 || dCurDev<dActualDeviation)
			{
				dActualDeviation=dCurDev;
			}

			double dCurBulge=Math.Abs(Bulge);
			if(dActualBulge<0.0 || dCurBulge<dActualBulge)
			{
				dActualBulge=dCurBulge;
			}

			// The sign of dMaxDeviation is ignored.
			if(dCurDev<=Math.Abs(dMaxDeviation))
			{
				ptLst.Add (ptEnd);
				return true;
			}

			// Once the depth budget is used up the chord is accepted as it is, and false reports
			// that the tolerance was not met.
			if(nMaxNumberOfSplitLevels<=0)
			{
				ptLst.Add (ptEnd);
				return false;
			}

			bool bHighReso=true;

			// too big a deviation, break this into two halves 
			Point2d ptMsegOnCurve=this.MidPointOnCurve();
			double dR=this.SignedCircleRadius();
			// Both halves keep this arc's signed radius and take the minor arc, so they share one
			// bulge. Each level at most doubles the point count, up to 2^n segments.
			double dBulge1=PLineSegment2d.BulgeFromCircleRadius(ptStart, ptMsegOnCurve, dR, true);
			PLineSegment2d seg1=new PLineSegment2d(ptStart, ptMsegOnCurve, dBulge1);
			double dBulge2=dBulge1;
			PLineSegment2d seg2=new PLineSegment2d(ptMsegOnCurve, ptEnd, dBulge2);

			nMaxNumberOfSplitLevels--;

			// &= on bool does not short-circuit, so the second half always adds its points even
			// when the first reports false.
			bHighReso &= seg1.AddApproxPoints (dMaxDeviation, ptLst, nMaxNumberOfSplitLevels, ref dActualDeviation, ref dActualBulge);
			bHighReso &= seg2.AddApproxPoints (dMaxDeviation, ptLst, nMaxNumberOfSplitLevels, ref dActualDeviation, ref dActualBulge);

			return bHighReso;
		}

		/// <summary>
		/// Add interpolated points and end point to ptLst
		/// </summary>
		/// <param name="dMaxDeviation"></param>
		/// <param name="ptLst"></param>
		/// <param name="nMaxNumberOfSplitLevels"></param>
		/// <returns>
		/// true: All high resolution points were added
		/// false: only low resolution points were added (poly max split level was reached)
		/// </returns>
		public bool AddApproxPoints(double dMaxDeviation, Point2dCollection ptLst, int nMaxNumberOfSplitLevels)
		{
			// -1 is the unset marker the overload above expects.
			double dWillNotBeUsedHere=-1.0;		// not initialized
			double dAlsoWillNotBeUsedHere=-1.0;	// not initialized
			return AddApproxPoints (dMaxDeviation, ptLst, nMaxNumberOfSplitLevels, ref dWillNotBeUsedHere, ref dAlsoWillNotBeUsedHere);
		}

		/// <summary>
		///  Compute bulge from circle radius.
		/// </summary>
		public static double BulgeFromCircleRadius(Point2d p1, Point2d p2, double dSignedRadius, bool bSmall)
		{
			double dEqualPoint=Tolerance.TheGlobal.EqualPoint;

			// Is this a line segment
			Vector2d vecV=(Vector2d)(p2 - (Vector2d)p1);		// Chord vector
			double dChord=vecV.Length ();					// Chord length
			// A chord shorter than EqualPoint has no defined arc, so it is treated as straight.
			if(dChord<dEqualPoint)
			{
				return 0.0;
			}

			// normalized distance between chord and radius
			double dNormCenterChord=2.0 * dSignedRadius / dChord;	// Normalized to one chord length

			// radius smaller than half the chord
			if(dNormCenterChord*dNormCenterChord<1.0)
			{
				// The radius cannot span the chord here, so the result is clamped to a semicircle
				// bulge with the radius sign. A zero radius gives +1.
				if(dSignedRadius<0)
				{
					return -1.0;
				}
				return 1.0;
			}

			// The two roots multiply to 1, so the major-arc bulge is the reciprocal of the minor
			// one. For chord 2 and radius 1.25: n=1.25 and the root term is 0.75, giving 0.5 for
			// the minor arc and 2 for the major. With radius -1.25 they become -0.5 and -2.
			double dNormTemp=Math.Sqrt (Math.Abs (dNormCenterChord * dNormCenterChord - 1.0));
			double dNormBulge;
			if(dSignedRadius<0.0)
			{
				if (bSmall == true)
				{
					dNormBulge = dNormCenterChord + dNormTemp;
				}
				else
				{
					dNormBulge = dNormCenterChord - dNormTemp;
				}
			}
			else 
			{
				if (bSmall == true)
				{
					dNormBulge = dNormCenterChord - dNormTemp;
				}
				else
				{
					dNormBulge = dNormCenterChord + dNormTemp;
				}
			}
			return dNormBulge;
		}

		/// <summary>
		/// Calculate bulge based on points
		/// </summary>
		/// <param name="p1">first point</param>
		/// <param name="p2">intermediate point</param>
		/// <param name="p3">end point</param>
		public static double BulgeFrom3Points(Point2d p1, Point2d p2, Point2d p3)
		{
			double dEqualVector=Tolerance.TheGlobal.EqualVector;

			Vector2d vecA=(Vector2d)(p2-(Vector2d)p1);
			Vector2d vecB=(Vector2d)(p3-(Vector2d)p1);
			Vector2d vecC=(Vector2d)(p3-(Vector2d)p2);

			// Any two coincident points leave the circle undefined, so the result is straight.
			if(vecA.Length ()<dEqualVector)
			{
				return 0.0;
			}
			if(vecB.Length ()<dEqualVector)
			{
				return 0.0;
			}
			if(vecC.Length ()<dEqualVector)
			{
				return 0.0;
			}
			// With unit vectors the cross product below is the sine of the turn at p2.
			vecA/=vecA.Length ();
			vecC/=vecC.Length ();

			double dArea=Vector2d.CrossProduct (vecA, vecC);
			// Collinear points give no finite circle.
			if(Math.Abs (dArea)<dEqualVector)
			{
				return 0.0;
			}

			// By the law of sines the chord p1-p3 equals 2R times that sine. Three points on a
			// semicircle with chord 2 give a sine of magnitude 1, so |dR|=1 and the bulge is +-1.
			double dR=0.5 * vecB.Length () / dArea;

			// A turn below 90 degrees at p2 means p2 lies on the minor arc.
			bool bSmall=vecA.DotProduct (vecC) > 0;

			return PLineSegment2d.BulgeFromCircleRadius (p1, p3, dR, bSmall);
		}

		/// <summary>
		/// Checks whether the segment intersects the line segment from ptSegStart to ptSegEnd
		/// </summary>
		/// <param name="ptSegStart"></param>
		/// <param name="ptSegEnd"></param>
		/// <returns>true if the line has segment intersection</returns>
		public bool HasLineSegIntersection(Point2d ptSegStart, Point2d ptSegEnd)
		{
			if(this.IsLineSegment)
			{
				// For a straight segment, a failed rectangle test rejects before any intersection
				// is computed.
				bool bInBetweenXValues=LineSeg2d.LineSegXYRectangleIntersect (this.PtStart, this.PtEnd, ptSegStart, ptSegEnd);
				if(!bInBetweenXValues)
				{
					return false;
				}
			}

			Vector2d vecSegDir=(Vector2d) (ptSegEnd-(Vector2d)ptSegStart);
			// A zero-length query segment is handled as a point, which hits only if it lies on
			// this segment.
			if(vecSegDir.IsZeroLength ())
			{
				// special case point
				Point2d ptClosesCheck=this.ClosestPointTo(ptSegStart);
				return ptSegStart.Equals (ptClosesCheck);
			}

			PLineSegment2d plSeg=new PLineSegment2d(ptSegStart, ptSegEnd, 0.0);

			// Intersections are taken with the infinite line first. Only those lying within the
			// query segment count.
			Point2dCollection ptLstIsects=this.LineIntersectPoints(ptSegStart, vecSegDir);
			if(ptLstIsects==null)
			{
				return false;
			}
			for(int i=0; i<ptLstIsects.Count; i++)
			{
				// check if a line projection intersects the segment
				Point2d ptClosest=plSeg.ClosestPointTo(ptLstIsects[i]);
				if(ptLstIsects[i].Equals(ptClosest))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Find Closest point to the segment from ptOther
		/// </summary>
		/// <param name="ptOther"></param>
		public Point2d ClosestPointTo(Point2d ptOther)
		{
			Vector2d	vecChord=(Vector2d)(ptEnd - (Vector2d)ptStart);
			double		dDistChord=vecChord.Length();

			if(IsLineSegment)
			{
				// line seg is just a point
				if(Tolerance.IsValueZeroDouble (dDistChord))
				{
					return ptStart;
				}

				// just a straight line segment
				vecChord/=dDistChord;
				return ClosestPointToAsLineSeg (ptOther, vecChord, ptStart, ptEnd);
			}

			// the circle center for the arc segment
			Point2d	ptMidChord=PtStart + 0.5 * vecChord;
			Vector2d vecM=new Vector2d(-vecChord.Y, vecChord.X);
			// ptMidArc is the circle centre, computed with the same formula as CircleCenter.
			Point2d ptMidArc=ptMidChord + 0.25 * (1.0 / dBulge - dBulge) * vecM;

			double	dRadArc=Math.Abs (0.25 * dDistChord * (dBulge + 1 / dBulge));

			// This points from the centre to the arc midpoint for either bulge sign. The angle
			// from the start to it is half the included angle.
			Vector2d	vecMidArcToChord=((Double)(-System.Math.Sign(dBulge))) * vecM;
			Vector2d vecArcToOther=(Vector2d)(ptOther - (Vector2d)ptMidArc);
			double dArcToOtherLen=vecArcToOther.Length ();
			// From the centre every arc point is equally near, so the start is returned.
			if(Tolerance.IsValueZeroDouble (dArcToOtherLen))
			{
				return ptStart;
			}

			// arc line intersect point
			Point2d	ptCandidate=ptMidArc + vecArcToOther * (dRadArc / dArcToOtherLen);

			// check whether the candidate lies on the arc portion
			double	dAngleStartMidArcMidChord=vecMidArcToChord.AngleTo ((Vector2d)(ptStart - (Vector2d)ptMidArc));
			// The projected point lies on the arc only if its angle from the arc midpoint is
			// smaller than the start's angle. Otherwise the nearest end wins.
			if(Math.Abs(vecMidArcToChord.AngleTo (vecArcToOther)) < Math.Abs (dAngleStartMidArcMidChord))
			{
				return ptCandidate;
			}

			// return closest end point
			if(ptOther.DistanceToSquared (ptStart)<ptOther.DistanceToSquared (ptEnd))
			{
				return ptStart;
			}

			// Equal distances fall through to ptEnd.
			return ptEnd;
		}

		/// <summary>
		/// Find the closes point of finite straight line segment from ptOther
		/// </summary>
		/// <param name="ptOther">point to investigate</param>
		/// <param name="vecSeg">direction, must be a normalized vector</param>
		/// <param name="ptSegStart">first point on line segment</param>
		/// <param name="ptSegEnd">second point on line segment</param>
		internal static Point2d ClosestPointToAsLineSeg(Point2d ptOther, Vector2d vecSeg, Point2d ptSegStart, Point2d ptSegEnd)
		{
			// vecSeg must be of unit length, or the projection is scaled wrongly.
			Point2d ptOnSegLine=ClosestPointToAsLine (ptOther, ptSegStart, vecSeg);

			double dLen1=vecSeg.DotProduct ((Vector2d)(ptOnSegLine - (Vector2d)ptSegStart));
			double dLen2=vecSeg.DotProduct ((Vector2d)(ptOnSegLine - (Vector2d)ptSegEnd));
			// Opposite signs, or a zero, mean the foot lies between the ends or on one of them.
			if(dLen1*dLen2 <= 0)
			{
				return ptOnSegLine;
			}

			// The foot lies before the start.
			if(dLen1 <= 0)
			{
				return ptSegStart;
			}

			return ptSegEnd;
		}

		/// <summary>
		/// Find the closest point on a line "as a line" from a point other
		/// </summary>
		/// <param name="ptOther"></param>
		/// <param name="ptLn">Start pt wiht direction</param>
		/// <param name="vecLn"></param>
		internal static Point2d ClosestPointToAsLine(Point2d ptOther, Point2d ptLn, Vector2d vecLn)
		{
			// find point on segment line
			Vector2d  vecFromLineSegToOther=(Vector2d)(ptOther - (Vector2d)ptLn);
			double dLenOntoLineSegL=vecLn.DotProduct (vecFromLineSegToOther);
			// The result is the true foot only for a unit vecLn.
			return ptLn + (dLenOntoLineSegL * vecLn);
		}

		/// <summary>
		/// Intersection point of two lines, invalid if they are parallel
		/// </summary>
		/// <param name="ptLn"></param>
		/// <param name="vecLn"></param>
		/// <param name="ptLn2"></param>
		/// <param name="vecLn2"></param>
		internal static Point2d LineLineIntersection(Point2d ptLn, Vector2d vecLn, Point2d ptLn2, Vector2d vecLn2)
		{
			double dCrossNormProduct=Vector2d.CrossProduct(vecLn, vecLn2);
			// A zero cross product means parallel lines, which have no single intersection.
			if(Tolerance.IsValueZeroDouble (dCrossNormProduct))
			{
				// lines are parallel
				return Point2d.Invalid;
			}

			Vector2d vecConnection=(Vector2d)(ptLn2 - (Vector2d)ptLn);
			// t solves ptLn+t*vecLn lying on the second line. Neither direction needs unit length.
			double dIntersectPointLen=Vector2d.CrossProduct(vecConnection, vecLn2) / dCrossNormProduct;
			return ptLn + dIntersectPointLen * vecLn;
		}

		/// <summary>
		/// Determines whether the provided point and direction touch the arc tangentially
		/// </summary>
		/// <param name="pt"></param>
		/// <param name="vecDir"></param>
		/// <returns>true if the point is on the arc circle and the direction is perpendicular to its radius</returns>
		public bool IsTangentPoint(Point2d pt, Vector2d vecDir)
		{
			if(this.IsLineSegment)
			{
				return false;
			}

			// This vector is the chord. A zero-length chord has no circle.
			Vector2d vecPTToCenter=(Vector2d)(this.PtEnd - (Vector2d)this.PtStart);
			if(this.PtStart.IsInvalid () || vecPTToCenter.IsInvalid () || vecPTToCenter.IsZeroLength()
				|| vecDir.IsInvalid () || pt.IsInvalid () || vecDir.IsZeroLength())
			{
				return false;
			}

			double dActSignedRadius=this.SignedCircleRadius ();
			double dRad=Math.Abs (dActSignedRadius);
			Point2d arcCenter=this.CircleCenter ();


			Vector2d vecRadiusToInvestigatePt=new Vector2d(pt - (Vector2d)arcCenter);
			// The test is against the whole circle. Nothing restricts pt to the arc span.
			if(Tolerance.AreValuesEqual (vecRadiusToInvestigatePt.Length (), dRad) &&
				vecDir.IsPerpendicularTo (vecRadiusToInvestigatePt))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Find whether a point is on a line (ptLn and ptLn+) or not
		/// </summary>
		/// <param name="ptLn"></param>
		/// <param name="vecLn"></param>
		/// <param name="ptToInvestigate"></param>
		/// <returns>true if the point is on the line</returns>
		public static bool PointIsOnLine(Point2d ptLn, Vector2d vecLn, Point2d ptToInvestigate)
		{
			if(vecLn.IsInvalid ()||ptLn.IsInvalid ()||vecLn.IsZeroLength())
			{
				return false;
			}
			if(ptToInvestigate.IsInvalid ())
			{
				return false;
			}

			// ClosestPointToAsLine needs a unit direction.
			vecLn.Normalize ();
			Point2d ptClosestToLine=ClosestPointToAsLine (ptToInvestigate, ptLn, vecLn);
			return ptToInvestigate.Equals (ptClosestToLine);
		}

		/// <summary>
		/// Intersection points of this segment with a line
		/// </summary>
		/// <param name="ptLn"></param>
		/// <param name="vecLn"></param>
		/// <returns>Intersection points with this segment found by creating a line through ptLn with direction vecLn</returns>
		public Point2dCollection LineIntersectPoints(Point2d ptLn, Vector2d vecLn)
		{
			if(vecLn.IsInvalid () || ptLn.IsInvalid () || vecLn.IsZeroLength())
			{
				// null means invalid input or no intersection. An arc can also return an empty
				// collection.
				return null;
			}

			Vector2d vecChord=(Vector2d)(PtEnd - (Vector2d)PtStart);
			Point2d ptStart=PtStart;
			if(ptStart.IsInvalid () || vecChord.IsInvalid () || vecChord.IsZeroLength())
			{
				// A zero-length segment is a point and is returned only when it lies on the line.
				if(!ptStart.IsInvalid() && PtStart.Equals(PtEnd))
				{
					Point2d ptSp=ClosestPointToAsLine (PtStart, ptLn, vecLn);
					if(ptStart.Equals (ptSp))
					{
						return new Point2dCollection (1){PtStart};
					}
				}
				return null;
			}
			// The line direction is made unit length here for the projections that follow.
			vecLn.Normalize ();

			double dLenChord=vecChord.Length ();
			vecChord/=dLenChord;

			// get intersect points
			if (IsLineSegment == true)
			{
				// just a straight line segment
				Point2d ptIntersect=LineLineIntersection (ptLn, vecLn, PtStart, vecChord);
				// Parallel lines that coincide return both end points.
				if(ptIntersect.IsInvalid ())
				{
					// lines are parallel, check whether they coincide
					Point2d ptCp=ClosestPointToAsLine (PtStart, ptLn, vecLn);
					if(PtStart.Equals (ptCp))
					{
						return new Point2dCollection(2){PtStart, PtEnd};
					}
					return null;
				}
				Point2d ptClosestOnLineSeg=ClosestPointToAsLineSeg (ptIntersect, vecChord, PtStart, PtEnd);
				// The line point counts only if it lies within the finite segment.
				if(ptIntersect.Equals (ptClosestOnLineSeg))
				{
					return new Point2dCollection(1){ptClosestOnLineSeg};
				}
				return null;
			}
			// the circle center for the arc segment
			Vector2d vecRad=dLenChord * vecChord;
			Point2d ptMidChord=PtStart + 0.5 * vecRad;
			Vector2d vecRadi90=new Vector2d(-vecRad.Y, vecRad.X);
			Point2d ptMidArc=ptMidChord + 0.25 * (1.0 / dBulge - dBulge) * vecRadi90;

			double	dRadArc=Math.Abs (0.25 * dLenChord * (dBulge + 1 / dBulge));
			Vector2d vecMidArcToChord=((Double)(-System.Math.Sign(dBulge))) * vecRadi90;

			Point2d ptClosestTest=ClosestPointToAsLine (ptMidArc, ptLn, vecLn);
			// circle center to closest point on the line
			Vector2d vecMidArcToClosest=(Vector2d)(ptClosestTest - (Vector2d)ptMidArc);
			double dMidArcToTestPointLen=vecMidArcToClosest.Length ();
			// Within EqualPoint of the radius the line counts as a tangent and gives one point.
			// Farther out it misses.
			if(dMidArcToTestPointLen > dRadArc + Tolerance.TheGlobal.EqualPoint)
			{
				return null;
			}

			Point2dCollection ptLstCircleIntersect=new Point2dCollection(2);
			if(dMidArcToTestPointLen > dRadArc - Tolerance.TheGlobal.EqualPoint)
			{
				// line touches the circle
				ptLstCircleIntersect.Add (ptClosestTest);
			}
			else
			{
				// half chord of the line through the circle
				double dBase=Math.Sqrt (dRadArc * dRadArc - dMidArcToTestPointLen * dMidArcToTestPointLen);
				// dBase is half the chord the line cuts from the circle. It is measured along the
				// unit line direction from the foot of the centre.
				Vector2d vecBase=dBase * vecLn;
				ptLstCircleIntersect.Add (ptClosestTest + vecBase);
				ptLstCircleIntersect.Add (ptClosestTest - vecBase);
			}

			Point2dCollection ptLstVerified=new Point2dCollection(ptLstCircleIntersect.Count);
			double dAngleStMidVecToInt=vecMidArcToChord.AngleTo ((Vector2d)(ptStart - (Vector2d)ptMidArc));
			for(int i=0; i<ptLstCircleIntersect.Count; i++)
			{
				Point2d ptCandidate=ptLstCircleIntersect[i];
				double dAngleCandidate=vecMidArcToChord.AngleTo ((Vector2d)(ptCandidate - (Vector2d)ptMidArc));
				// The same half-angle span test as ClosestPointTo.
				if(Math.Abs(dAngleCandidate)<Math.Abs (dAngleStMidVecToInt))
				{
					// point is on the arc portion
					ptLstVerified.Add (ptCandidate);
					continue;
				}
				// End points that fail the strict angle test through rounding are still kept.
				if(ptCandidate.Equals (PtStart) || ptCandidate.Equals (PtEnd))
				{
					// point is on an end point
					ptLstVerified.Add (ptCandidate);
				}
			}

			return ptLstVerified;
		}

		/// <summary>
		/// Extend the segments extends with the provided point
		/// </summary>
		/// <param name="pt"></param>
		public void AddPointToExtent(Point2d pt)
		{
			// Invalid points never change the extent.
			if(pt.IsInvalid ())
			{
				return;
			}
			// An invalid extent starts from the first valid point. Seed with Point2d.Invalid ends
			// to build one up.
			if(IsInvalid ())
			{
				this.ptStart=pt;
				this.ptEnd=pt;
				return;
			}

			if(pt.X<ptStart.X)
			{
				// The field is assigned, not PtStart, because the struct property would hand back
				// a copy.
				ptStart.X=pt.X;
			}
			if(pt.Y<ptStart.Y)
			{
				ptStart.Y=pt.Y;
			}
			if(pt.X>ptEnd.X)
			{
				ptEnd.X=pt.X;
			}
			if(pt.Y>ptEnd.Y)
			{
				ptEnd.Y=pt.Y;
			}
		}

		/// <summary>
		/// Extend the segments extends with the provided segment
		/// </summary>
		/// <param name="seg"></param>
		public void AddSegmentToExtent(PLineSegment2d seg)
		{
			AddSegmentToExtentSegment(seg, this);
		}

		/// <summary>
		/// Extend the extents held in segExt with the provided segment
		/// </summary>
		/// <param name="seg"></param>
		/// <param name="segExt"></param>
		private static void AddSegmentToExtentSegment(PLineSegment2d seg, PLineSegment2d segExt)
		{
			// End points go in first, so an invalid extent is seeded before the arc extremes are
			// tested.
			segExt.AddPointToExtent (seg.PtStart);
			segExt.AddPointToExtent (seg.PtEnd);
			Vector2d vecChord=(Vector2d) (seg.PtEnd - (Vector2d)seg.PtStart);
			// Straight or degenerate segments are bounded by their ends alone.
			if(seg.PtStart.IsInvalid () || vecChord.IsInvalid () || vecChord.IsZeroLength() || seg.IsLineSegment)
			{
				return;
			}

			double dLenChord=vecChord.Length();
			vecChord/=dLenChord;

			// the circle center for the arc segment
			Vector2d	vecRad=dLenChord * vecChord;
			Point2d		ptMidChord=seg.PtStart + 0.5 * vecRad;
			Vector2d	vecRad90=new Vector2d(-vecRad.Y, vecRad.X);
			Point2d		ptMidArc=ptMidChord + 0.25 * (1.0 / seg.Bulge - seg.Bulge) * vecRad90;

			double	dRadArc=Math.Abs (0.25 * dLenChord * (seg.Bulge + 1 / seg.Bulge));

			// for up to four directions (min max in x and y)
			Vector2d vecMidArcToChord=((Double)(-System.Math.Sign(seg.Bulge))) * vecRad90;
			Point2dCollection ptLstLiner=new Point2dCollection(4);
			Vector2d vecRadX=new Vector2d(1.0, 0.0);
			Vector2d vecRandY=new Vector2d(0.0, 1.0);
			// These are the circle's axis extremes. A semicircle from (0,0) to (2,0) with bulge 1
			// adds (1,-1), so the minimum y becomes -1.
			ptLstLiner.Add (ptMidArc + dRadArc * vecRadX);
			ptLstLiner.Add (ptMidArc - dRadArc * vecRadX);
			ptLstLiner.Add (ptMidArc + dRadArc * vecRandY);
			ptLstLiner.Add (ptMidArc - dRadArc * vecRandY);

			// filter out values that are not on the arc 
			double dAngleStMidVecToInt=vecMidArcToChord.AngleTo ((Vector2d)(seg.ptStart - (Vector2d)ptMidArc));
			for(int i=0; i<ptLstLiner.Count; i++)
			{
				Point2d pt1=ptLstLiner[i];
				// Only extremes inside the arc span widen the extent.
				if(Math.Abs (vecMidArcToChord.AngleTo ((Vector2d)(pt1 - (Vector2d)ptMidArc)))<Math.Abs (dAngleStMidVecToInt))
				{
					// point is on the arc portion
					segExt.AddPointToExtent (pt1);
				}
			}
		}

		/// <summary>
		/// Compare two line seg sets
		/// </summary>
		/// <param name="segsThis"></param>
		/// <param name="segsOther"></param>
		/// <param name="segsSetsInner"></param>
		/// <param name="segsSetsWait"></param>
		/// <param name="segBridge"></param>
		/// <param name="nIndexThis"></param>
		/// <param name="nIndexOther"></param>
		internal static bool BridgeEdgeIntersects(List<PLineSegment2d> segsThis, List<PLineSegment2d> segsOther,
			List<List<PLineSegment2d>> segsSetsInner, List<List<PLineSegment2d>> segsSetsWait, PLineSegment2d segBridge,
			int nIndexThis, int nIndexOther)
		{
			// This and the ring methods below only forward to
			// PLinePlaneProfileTools.CombineRingsPLineSegment2d.
			return lordaLio.Geometry.PLinePlaneProfileTools.CombineRingsPLineSegment2d.BridgeEdgeIntersects(segsThis, segsOther,
				segsSetsInner, segsSetsWait, segBridge, nIndexThis, nIndexOther);
		}

		/// <summary>
		/// Get the average point of the segments, used when the two lists are colinear
		/// </summary>
		/// <param name="segs"></param>
		public static Point2d GetAveragePoint(List<PLineSegment2d> segs)
		{
			return lordaLio.Geometry.PLinePlaneProfileTools.CombineRingsPLineSegment2d.GetAveragePoint(segs);
		}

		/// <summary>
		/// Get the combined length of the segments
		/// </summary>
		/// <param name="segs"></param>
		public static double Length(List<PLineSegment2d> segs)
		{
			double dLen=0.0;
			// An empty list gives 0. A null list throws in foreach.
			foreach(PLineSegment2d seg in segs)
			{
				dLen+=seg.Length ();
			}
			return dLen;
		}

		/// <summary>
		/// Find the ring of the list list with the shortes connection to another list
		/// </summary>
		/// <param name="segsThis"></param>
		/// <param name="segsSetsInner"></param>
		public static int FindRingWithShortestConnection(List<PLineSegment2d> segsThis,
			List<List<PLineSegment2d>> segsSetsInner)
		{
			return lordaLio.Geometry.PLinePlaneProfileTools.CombineRingsPLineSegment2d.FindRingWithShortestConnection(segsThis, segsSetsInner);
		}

		/// <summary>
		/// Find the two point in each list that are closest to each other without crossing any line
		/// </summary>
		/// <param name="segsThis"></param>
		/// <param name="segsOther"></param>
		/// <param name="segsSetsInner"></param>
		/// <param name="segsSetsWait"></param>
		/// <param name="nIndexThis"></param>
		/// <param name="nIndexOther"></param>
		public static void FindShortestNoneIntersecting(List<PLineSegment2d> segsThis, List<PLineSegment2d> segsOther,
			List<List<PLineSegment2d>> segsSetsInner, List<List<PLineSegment2d>> segsSetsWait, ref int nIndexThis, ref int nIndexOther)
		{
			lordaLio.Geometry.PLinePlaneProfileTools.CombineRingsPLineSegment2d.FindShortestNoneIntersecting(segsThis, segsOther,
				segsSetsInner, segsSetsWait, ref nIndexThis, ref nIndexOther);
		}

		/// <summary>
		/// Combine all outer and inner rings of a region into one list
		/// </summary>
		/// <param name="segsOuter"></param>
		/// <param name="segsSetsInner"></param>
		public static List<PLineSegment2d> CombinedIntoOneList(List<PLineSegment2d> segsOuter, List<List<PLineSegment2d>> segsSetsInner)
		{
			return lordaLio.Geometry.PLinePlaneProfileTools.CombineRingsPLineSegment2d.CombinedIntoOneList(segsOuter, segsSetsInner);
		}

		/// <summary>
		/// Combine the outer and inner rings into one list given potential bridge edges
		/// </summary>
		/// <param name="segsOuter"></param>
		/// <param name="segsSetsInner"></param>
		/// <param name="segsBridges"></param>
		public static List<PLineSegment2d> CombinedIntoOneListGivenPotentialBridgeEdges(List<PLineSegment2d> segsOuter, List<List<PLineSegment2d>> segsSetsInner, List<PLineSegment2d> segsBridges)
		{
			return lordaLio.Geometry.PLinePlaneProfileTools.CombineRingsPLineSegment2d.CombinedIntoOneListGivenPotentialBridgeEdges(segsOuter, segsSetsInner, segsBridges);
		}
	}
}
