using System;
using System.Collections.Generic;
using System.Linq;

using lordaLio.Geometry.Extensions;

namespace lordaLio.Geometry
{
    /// <summary>
    /// Calculates t-connections between quaders.
    /// </summary>
    public class QuaderQuaderTConnection
    {
        /// <summary>
        /// Distance subtracted from the male's width and height when checking the overlap with the female.
        /// </summary>
        public double RequiredFemaleOverlapDistance { get; set; }
        /// <summary>
        /// The hit point must lie within this factor of the female's width from the male's end.
        /// Default value for this variable is 1.1, for under 10% protrusion.
        /// </summary>
        public double HitPointFemaleWidthRange { get; set; } = 1.1;
        /// <summary>
        /// The female quader should not extend the male more than allowedMaleExtension distance. 
        /// Default value for these variables is 1000000 mm.
        /// </summary>
        public double AllowedMaleExtension { get; set; } = 1000000;
        /// <summary>
        /// Perpendicular connections are accepted.
        /// </summary>
        public bool AcceptPerpendicular { get; set; } = true;
        /// <summary>
        /// Non-perpendicular (off-angle) connections are accepted.
        /// </summary>
        public bool AcceptNonePerpendicular { get; set; } = true;
        /// <summary>
        /// It shouldn't be a female if the distances of male and female to a corner is big.                     
        /// </summary>
        public bool DiscriminateInCorners { get; set; }
        /// <summary>
        /// Accepts a male and a list of possible female quaders and calculates t-connection female ones.
        /// </summary>
        /// <param name="qdrMale">Male quader.</param>
        /// <param name="bNegXDir">if true controls male's -X direction otherwise controls male's X direction.</param>
        /// <param name="arPotentialFemaleQuaders">Possible female quaders.</param>
        /// <returns>List of female quaders.</returns>
        public IList<Quader> FindTFemaleConnections(Quader qdrMale, bool bNegXDir, IEnumerable<Quader> arPotentialFemaleQuaders)
        {
            // Each candidate is paired with its signed hit distance so the results can be sorted.
            List<MyTuple<Quader, double>> arHitDistance = new List<MyTuple<Quader, double>>();
            foreach (Quader qdrFemale in arPotentialFemaleQuaders)
            {
                double? hitDistance = TConnectionHitPointDistance(qdrMale, bNegXDir, qdrFemale);
                if (hitDistance == null) continue;

                arHitDistance.Add(new MyTuple<Quader, double>(qdrFemale, hitDistance.Value));
            }

            //sort female quaders w.r.t hit distance
            return arHitDistance.OrderBy(t => t.Item2).Select(t => t.Item1).ToList();
        }
        /// <summary>
        /// Accepts a milestone female quader and a list of possible male quaders and calculates t-connection male ones.
        /// </summary>
        /// <param name="qdrFemale">Female quader.</param>
        /// <param name="arPotentialMaleQuaders">Possible male quaders.</param>
        /// <returns>List of male quaders.</returns>
        public IList<Quader> FindTMaleConnections(Quader qdrFemale, IEnumerable<Quader> arPotentialMaleQuaders)
        {
            List<Quader> arMales = new List<Quader>();
            foreach (Quader qdrMale in arPotentialMaleQuaders)
                if (TConnectionHitPointDistance(qdrMale, true, qdrFemale) == null &&
                    TConnectionHitPointDistance(qdrMale, false, qdrFemale) == null) continue;
                else arMales.Add(qdrMale);
            return arMales;
        }
        /// <summary>
        /// Determines if two quaders have a t-connection.
        /// </summary>
        /// <param name="qdrMale">Male quader.</param>
        /// <param name="bNegXDir">if true controls male's -X direction otherwise controls male's X direction.</param>
        /// <param name="qdrFemale">Female quader.</param>
        /// <returns>hit distance.</returns>
        private double? TConnectionHitPointDistance(Quader qdrMale, bool bNegXDir, Quader qdrFemale)
        {
            // A quader is never its own partner. Reference equality is used so overridden equality
            // cannot interfere.
            if (qdrMale == null || qdrFemale == null || (object)qdrFemale == (object)qdrMale)
                return null;

            Vector3d vecMaleDir = bNegXDir ? -qdrMale.VecX : qdrMale.VecX;
            Point3d ptMaleEnd = qdrMale.PtOrg + 0.5 * qdrMale.Length * vecMaleDir;
            // The line starts at the opposite end and points toward the tested end.
            Line lnMale = new Line(qdrMale.PtOrg - 0.5 * qdrMale.Length * vecMaleDir, vecMaleDir);

            Vector3d vecMaleDirN = vecMaleDir.Normalized();
            // Lengths are scaled by the axis vector lengths, since the axes may not be unit
            // vectors. The overlap allowance is subtracted, and the result is clamped to 100 ×
            // EqualPoint so it never reaches zero or goes negative.
            double dMaleWidth = qdrMale.Width * qdrMale.VecY.Length() - RequiredFemaleOverlapDistance;
            if (dMaleWidth < 100 * Tolerance.TheGlobal.EqualPoint) dMaleWidth = 100 * Tolerance.TheGlobal.EqualPoint;
            double dMaleHeight = qdrMale.Height * qdrMale.VecZ.Length() - RequiredFemaleOverlapDistance;
            if (dMaleHeight < 100 * Tolerance.TheGlobal.EqualPoint) dMaleHeight = 100 * Tolerance.TheGlobal.EqualPoint;
            // Radius of the capsule around the reduced cross-section. For example, width 60 and
            // height 80 give a radius of 50.
            double dMaleCapsuleRadius = 0.5 * Math.Sqrt(dMaleWidth * dMaleWidth + dMaleHeight * dMaleHeight);

            Vector3d vecFemaleLength = qdrFemale.VecX.Normalized();
            Vector3d vecCross = vecFemaleLength.CrossProduct(vecMaleDirN);
            // Parallel members cannot form a T-joint.
            if (vecCross.IsZeroLength()) return null;

            bool isPerpendicular = vecMaleDir.IsPerpendicularTo(vecFemaleLength);
            // The angle class must be enabled. With both flags false, every pair is rejected.
            if (!(AcceptPerpendicular && isPerpendicular) &&
               !(AcceptNonePerpendicular && !isPerpendicular)) return null;

            QuaderLineIntersection.SidesToHitType eSidesToHit =
               QuaderLineIntersection.SidesToHitType.FourSides;
            QuaderLineIntersection.IntersectionSelectorType eIntersectionSelector =
               QuaderLineIntersection.IntersectionSelectorType.KeepMostPerpendicular;

            QuaderLineIntersection hitQuader =
               QuaderLineIntersection.Calculate(qdrFemale, lnMale,
               eSidesToHit, dMaleCapsuleRadius, eIntersectionSelector);

            if (hitQuader == null) return null;

            double dMaleExtention = AllowedMaleExtension;
            // Signed distance of the hit beyond the male end. Positive values mean the hit lies
            // past the end.
            double hitDistance = vecMaleDirN.DotProduct(hitQuader.HitPoint - ptMaleEnd);
            
            // hit point should be in range of the male-Quader-width
            double dFemaleWidth = qdrFemale.
                SideToFullDimension(qdrFemale.VectorToQuaderSide4(vecMaleDir));

            // A positive range factor replaces AllowedMaleExtension with a width-based limit. For
            // example, 1.1 × 200 gives 220.
            if (HitPointFemaleWidthRange > 0 && !Tolerance.IsValueZeroDouble(HitPointFemaleWidthRange))
                dMaleExtention = HitPointFemaleWidthRange * dFemaleWidth;

            // Hits farther than the extension limit on either side are rejected. A hit exactly at
            // the limit, within tolerance, is still accepted.
            if (dMaleExtention > 0 && Math.Abs(hitDistance) > dMaleExtention &&
                !Tolerance.AreValuesEqual(hitDistance, dMaleExtention)) return null;

            //check intersection between male and female
            if (!hitQuader.IsOnFace)
            {
                Quader qdrMaleToCheckIntersection = qdrMale.Clone() as Quader;
                qdrMaleToCheckIntersection.NormalizeCoordSys();
                if (dMaleExtention > 0)
                    qdrMaleToCheckIntersection.Length += 2 * dMaleExtention;
                qdrMaleToCheckIntersection.Width = dMaleWidth;
                qdrMaleToCheckIntersection.Height = dMaleHeight;
                if (!QuaderQuaderIntersection.HaveIntersection(qdrMaleToCheckIntersection, qdrFemale)) return null;
            }

            // In corners, the pair is dropped when the female should play the male instead.
            if(DiscriminateInCorners)
            {
                double dMaleWidth1 = qdrMale.
                SideToFullDimension(qdrMale.VectorToQuaderSide4(qdrFemale.VecX));
                
                //Should be Male
                if(UseFemaleAsMale(qdrMale, qdrFemale, dMaleWidth1, dFemaleWidth, vecMaleDirN)) return null;
            }
            return hitDistance;
        }
        /// <summary>
        /// Decides if hit point of the child lies beneath parent. If not the quaders will switch location
        /// with each other.
        /// </summary>
        /// <param name="qdrMale">Male quader.</param>
        /// <param name="qdrFemale">Female quader.</param>
        /// <param name="dMaleWidth">Width of the male in the direction of the female.</param>
        /// <param name="dFemaleWidth">Width of the female in the direction of the male.</param>
        /// <param name="vecMaleDirN">Normalized direction of the male.</param>
        /// <returns>true if the female should be used as male.</returns>
        private bool UseFemaleAsMale(Quader qdrMale, Quader qdrFemale, double dMaleWidth, double dFemaleWidth, Vector3d vecMaleDirN)
        {
            // A zero width would make the later ratio divide by zero, so the pair is kept as
            // given.
            if (Tolerance.IsValueZeroDouble(dMaleWidth) || Tolerance.IsValueZeroDouble(dFemaleWidth)) return false;

            Line lnMale = new Line(qdrMale.PtOrg, qdrMale.VecX);
            Line lnFemale = new Line(qdrFemale.PtOrg, qdrFemale.VecX);

            Point3d ptMaleClosest = lnMale.ClosestPointTo(lnFemale);
            Point3d ptFemaleClosest = lnFemale.ClosestPointTo(lnMale);

            Vector3d vecFemaleDirN = (qdrFemale.VecX.DotProduct(ptFemaleClosest - qdrFemale.PtOrg) > 0) ?
                qdrFemale.VecX : (-qdrFemale.VecX);
            vecFemaleDirN = vecFemaleDirN.Normalized();

            double dMaleLength = qdrMale.Length * qdrMale.VecX.Length();
            double dFemaleLength = qdrFemale.Length * qdrFemale.VecX.Length();

            LineSeg maleX = new LineSeg(qdrMale.GetVertex(1, 0, 0), qdrMale.GetVertex(-1, 0, 0));
            LineSeg femaleX = new LineSeg(qdrFemale.GetVertex(1, 0, 0), qdrFemale.GetVertex(-1, 0, 0));
            // The closest point of the axes is tested against each member's extent. The member
            // whose axis passes the other's inside its length acts as the female.
            bool bMaleClose = IsOnLineSeg(maleX, ptMaleClosest);
            bool bFemaleClose = IsOnLineSeg(femaleX, ptFemaleClosest);

            if (!bMaleClose && bFemaleClose) return false;
            if (bMaleClose && !bFemaleClose) return true;

            if (bMaleClose && bFemaleClose)
            {
                // Still undecided: the closest points are pushed outward by half the partner's
                // width and tested again.
                Point3d ptMale = ptMaleClosest + 0.5 * dFemaleWidth * vecMaleDirN;
                Point3d ptFemale = ptFemaleClosest + 0.5 * dMaleWidth * vecFemaleDirN;

                bMaleClose = IsOnLineSeg(maleX, ptMale);
                bFemaleClose = IsOnLineSeg(femaleX, ptFemale);

                if (!bMaleClose && bFemaleClose) return false;
                if (bMaleClose && !bFemaleClose) return true;
            }

            Point3d ptMaleOffseted = ptMaleClosest - 0.5 * dFemaleWidth * vecMaleDirN;
            Point3d ptFemaleOffseted = ptFemaleClosest - 0.5 * dMaleWidth * vecFemaleDirN;

            Point3d ptMaleNew = qdrMale.PtOrg + 0.5 * dMaleLength * vecMaleDirN;
            Point3d ptFemaleNew = qdrFemale.PtOrg + 0.5 * dFemaleLength * vecFemaleDirN;

            double dDistMale = vecMaleDirN.DotProduct(ptMaleNew - ptMaleOffseted);
            double dDistFemale = vecFemaleDirN.DotProduct(ptFemaleNew - ptFemaleOffseted);

            // Each remaining overhang past the corner is divided by the partner's width. The
            // smaller ratio marks the male.
            double dHitMale = dDistMale / dFemaleWidth;
            double dHitFemale = dDistFemale / dMaleWidth;

            // On a tie, the longer member is the female. If the lengths are also equal, the higher
            // Z direction, then the higher X, breaks the tie so the result is deterministic.
            if (Tolerance.IsValueZeroDouble(dHitMale - dHitFemale))
            {
                if (Tolerance.IsValueZeroDouble(dFemaleLength - dMaleLength))
                {
                    double dFirstQuader = vecMaleDirN.Z;
                    double dSecondQuader = vecFemaleDirN.Z;

                    if (Tolerance.IsValueZeroDouble(dFirstQuader - dSecondQuader))
                    {
                        double dFirstDir = vecMaleDirN.X;
                        if (vecFemaleDirN.X < dFirstDir) return false;
                        return true;
                    }

                    if (dSecondQuader > dFirstQuader) return false;
                    return true;
                }

                if (dFemaleLength < dMaleLength) return true;
                return false;
            }
            
            if (dHitMale < dHitFemale) return false;
            return true;
        }
        /// <summary>
        /// Determines if a line segment intersects with the given point.
        /// </summary>
        /// <param name="seg">Line Segment to be controlled.</param>
        /// <param name="pt">Point to check if point is on segment of not.</param>
        /// <returns>
        /// <para>TRUE if the point is on segment otherwise false.</para>
        /// </returns>
        private bool IsOnLineSeg(LineSeg seg, Point3d pt)
        {
            Vector3d vec = seg.VecDir();

            //if point on segment, these 2 terms will be in different directions,
            //hence multiplication will give a negative result
            
            double dFirstSegment = vec.DotProduct(pt - seg.PtStart);
            double dSecondSegment = vec.DotProduct(pt - seg.PtEnd);
            // A product of zero covers the endpoints, so points exactly at the ends count as on
            // the segment.
            return dFirstSegment * dSecondSegment <= 0;
        }
    }
}
