/*
 * Intersects a half-line with the faces of a Quader and picks one hit. Calculate tests each face,
 * or only the four faces other than the X pair, using CalculateIntersectionForSide. That method
 * accepts a face only if the line runs into it from outside, ahead of the line's origin. It also
 * allows a miss beyond a face edge when the miss is within a tube radius, and then marks the hit
 * as off the face. When several faces qualify, the hits are folded pairwise by the chosen
 * selector, so the result depends on which hit survives each comparison.
 */
using System;

namespace lordaLio.Geometry
{
    public class QuaderLineIntersection
    {
        public enum IntersectionSelectorType
        {
            KeepMostPerpendicular,
            PreferOnFaceKeepFurthestHitPoint
        }
        
        public enum SidesToHitType
        {
            FourSides,
            SixSides
        }

        public Point3d HitPoint { get; private set; }

        public QuaderSide QuaderSide { get; private set; }

        public Vector3d OuterNormal { get; private set; }

        public bool IsOnFace { get; private set; }

        private QuaderLineIntersection()
        {
            HitPoint = Point3d.Invalid;
            QuaderSide = QuaderSide.None;
            OuterNormal = Vector3d.Invalid;
            IsOnFace = false;
        }

        /// <summary>
        /// Uses a tube radius of 0, so only hits inside the face rectangle (within tolerance) are
        /// accepted.
        /// </summary>
        public static QuaderLineIntersection Calculate(Quader quader, Line halfLine, SidesToHitType sidesToHit)
        {
            return Calculate(quader, halfLine, sidesToHit, 0);
        }

        public static QuaderLineIntersection Calculate(Quader quader, Line halfLine, SidesToHitType sidesToHit, double dTubeRadius)
        {
            return Calculate(quader, halfLine, sidesToHit, dTubeRadius, IntersectionSelectorType.KeepMostPerpendicular);
        }

        /// <summary>
        /// Returns null if either argument is null or no tested face yields a hit.
        /// </summary>
        public static QuaderLineIntersection Calculate(Quader quader, Line halfLine, SidesToHitType sidesToHit, double dTubeRadius, IntersectionSelectorType selectorType)
        {
            if (quader == null || halfLine == null)
            {
                return null;
            }

            QuaderLineIntersection closestPlaneFound = null;

            foreach (QuaderSide qside in Enum.GetValues(typeof(QuaderSide)))
            {
                if (qside == QuaderSide.None)
                {
                    continue;
                }

                // In FourSides mode the loop tests only the Y and Z face pairs.
                if (sidesToHit == SidesToHitType.FourSides
                    && (qside == QuaderSide.NegativeX || qside == QuaderSide.PositiveX))
                {
                    // Skip the two faces along X
                    continue;
                }

                QuaderLineIntersection lInt = CalculateIntersectionForSide(quader, halfLine, qside, dTubeRadius);
                if (lInt != null)
                {
                    if (closestPlaneFound == null)
                    {
                        closestPlaneFound = lInt;
                    }
                    else
                    {
                        // New found intersection must be closer => check for either normal or hitpoint

                        if (selectorType == IntersectionSelectorType.KeepMostPerpendicular)
                        {
                            closestPlaneFound = KeepMostPerpendicularPlane(closestPlaneFound, lInt, halfLine);
                        }
                        else
                        {
                            closestPlaneFound = PreferOnFaceKeepFurthestHitPointPlane(closestPlaneFound, lInt, halfLine);
                        }
                    }
                }
            }

            if (closestPlaneFound == null)
            {
                return null;
            }

            return closestPlaneFound;
        }

        /// <summary>
        /// When both hits or neither lie on a face, the hit further along the line's direction
        /// wins, and a tie returns intersection2.
        /// </summary>
        private static QuaderLineIntersection PreferOnFaceKeepFurthestHitPointPlane(QuaderLineIntersection intersection1,
                                                                                    QuaderLineIntersection intersection2, Line halfLine)
        {
            if (intersection1.IsOnFace && !intersection2.IsOnFace)
            {
                return intersection1;
            }

            if (!intersection1.IsOnFace && intersection2.IsOnFace)
            {
                return intersection2;
            }

            // None or both are onFace or not. so take the one with further hitpoint

            Vector3d dir = halfLine.VecX;
            Point3d pOrg = halfLine.PtOrg;
            if (dir.DotProduct(intersection1.HitPoint - pOrg) > dir.DotProduct(intersection2.HitPoint - pOrg))
            {
                return intersection1;
            }

            return intersection2;
        }

        /// <summary>
        /// The hit whose face normal is more nearly aligned with the line direction wins, and a tie
        /// returns intersection2; a line heading straight into a face scores 1 for that face and
        /// about 0 for faces parallel to it.
        /// </summary>
        private static QuaderLineIntersection KeepMostPerpendicularPlane(QuaderLineIntersection intersection1,
                                                                        QuaderLineIntersection intersection2, Line halfLine)
        {
            Vector3d halfLineDir = halfLine.VecX;

            if (Math.Abs(intersection1.OuterNormal.DotProduct(halfLineDir)) > Math.Abs(intersection2.OuterNormal.DotProduct(halfLineDir)))
            {
                return intersection1;
            }

            return intersection2;
        }

        /// <summary>
        /// Returns null unless the line meets the face plane at or ahead of its origin, runs
        /// against the face normal, and passes within the face rectangle grown by dTubeRadius.
        /// </summary>
        private static QuaderLineIntersection CalculateIntersectionForSide(Quader quader, Line halfLine, QuaderSide qside,
                                                                          double dTubeRadius)
        {
            CoordSys qsideCSys = quader.GetFaceCoordSys(qside);
            quader.GetFaceDimensions(qside, out double faceDim1, out double faceDim2, out _);

            Plane p = new Plane(qsideCSys.PtOrg, qsideCSys.VecZ);
            if (!halfLine.HasIntersection(p))
            {
                return null;
            }

            Point3d hitPoint = halfLine.Intersect(p, 0);

            // A signed distance along the line that is below zero, beyond tolerance, means the
            // plane lies behind the origin; hits at the origin itself are kept.
            double halfLineDist = halfLine.VecX.DotProduct(hitPoint - halfLine.PtOrg);
            if (!Tolerance.IsValueZero(halfLineDist) && halfLineDist < 0)
            {
                return null;
            }

            // VecZ is treated as the outer normal, so a line moving along it is leaving the box
            // through this face and is rejected.
            if (halfLine.VecX.DotProduct(qsideCSys.VecZ) > 0)
            {
                return null;
            }

            Vector3d vecHit = hitPoint - quader.PtOrg;

            double vecXLength = qsideCSys.VecX.Length();
            double vecYLength = qsideCSys.VecY.Length();
            // Zero-length in-plane axes would cause a division by zero below, so such a face is
            // skipped.
            if (Tolerance.IsValueZeroDouble(vecXLength) || Tolerance.IsValueZeroDouble(vecYLength))
            {
                return null;
            }

            bool bOnFace = true;

            // The excess of the hit beyond half the face width along the face X axis: with unit
            // axes, faceDim1 = 4 and a hit 2.5 from the origin give 0.5.
            double dXPlaneDist = Math.Abs(qsideCSys.VecX.DotProduct(vecHit)) / vecXLength - 0.5 * faceDim1 * vecXLength;
            if (!Tolerance.IsValueZero(dXPlaneDist) && dXPlaneDist > 0)
            {
                Vector3d distXVector = dXPlaneDist / vecXLength * qsideCSys.VecX;
                // Only the part of the excess perpendicular to the line counts against the tube
                // radius; an excess of 0.5 with radius 0.6 leaves -0.1, so the hit is kept but
                // marked off the face.
                double dToLineDist = (distXVector - distXVector.DotProduct(halfLine.VecX) * halfLine.VecX).Length() - dTubeRadius;
                if (!Tolerance.IsValueZero(dToLineDist) && dToLineDist > 0)
                {
                    return null;
                }
                bOnFace = false;
            }

            // The same test is repeated along the face Y axis, and each axis is judged on its own.
            double dYPlaneDist = Math.Abs(qsideCSys.VecY.DotProduct(vecHit)) / vecYLength - 0.5 * faceDim2 * vecYLength;
            if (!Tolerance.IsValueZero(dYPlaneDist) && dYPlaneDist > 0)
            {
                Vector3d distYVector = dYPlaneDist / vecYLength * qsideCSys.VecY;
                double dToLineDist = (distYVector - distYVector.DotProduct(halfLine.VecX) * halfLine.VecX).Length() - dTubeRadius;

                if (!Tolerance.IsValueZero(dToLineDist) && dToLineDist > 0)
                {
                    return null;
                }

                bOnFace = false;
            }

            // The stored normal is normalized, which the perpendicular selector relies on when it
            // compares dot products.
            return new QuaderLineIntersection
            {
                HitPoint = hitPoint,
                OuterNormal = qsideCSys.VecZ.Normalized(),
                QuaderSide = qside,
                IsOnFace = bOnFace
            };
        }
    }
}
