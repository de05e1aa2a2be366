using lordaLio.Geometry.Extensions;

namespace lordaLio.Geometry
{
    /// <summary>
    /// Computes whether two Quaders intersect.
    /// </summary>
    public class QuaderQuaderIntersection
    {
        #region private constructor
        private QuaderQuaderIntersection()
        {
        }
        #endregion //private constructor

        #region public functions
        /// <summary>
        /// Determines if there is an intersection of the two Quaders.
        /// </summary>
        /// <param name="quader1">First Quader.</param>
        /// <param name="quader2">Second Quader.</param>
        /// <returns>normal intersection.</returns>
        public static bool HaveIntersection(Quader quader1, Quader quader2)
        {
            // Cheap rejection first: if even the circumscribing capsules miss, the boxes cannot
            // touch.
            if (!HaveCapsuleIntersection(quader1, quader2, QuaderCapsuleType.Circum))
                return false;

            // An inner capsule lies inside its box, so an inner-capsule hit proves a real
            // intersection without the costlier shadow test.
            if (HaveCapsuleIntersection(quader1, quader2, QuaderCapsuleType.Inner))
                return true;

            // The undecided case, where the outer capsules touch and the inner ones do not, falls
            // back to the projected shadow test.
            return HaveShadowIntersection(quader1, quader2);
        }

        /// <summary>
        /// Determines if there is an intersection of the capsules of the two Quaders.
        /// </summary>
        /// <param name="quader1">First Quader.</param>
        /// <param name="quader2">Second Quader.</param>
        /// <param name="eCircum">Circumcapsule or inner capsule.</param>
        /// <returns>normal intersection.</returns>
        public static bool HaveCapsuleIntersection(Quader quader1, Quader quader2, QuaderCapsuleType eCircum)
        {
            Capsule cap1 = QuaderCapsule(quader1, eCircum);
            Capsule cap2 = QuaderCapsule(quader2, eCircum);

            // A null capsule comes from a null, invalid or degenerate quader, and counts as no
            // intersection.
            if (cap1 == null || cap2 == null)
                return false;
            
            return cap1.HasIntersection(cap2);
        }

        /// <summary>
        /// Quader type to be controlled.
        /// </summary>
        public enum QuaderCapsuleType
        {
            /// <summary>
            /// Circumcapsules of the quader.
            /// </summary>
            Circum,
            /// <summary>
            /// Inner capsule of the quader.
            /// </summary>
            Inner
        }

        /// <summary>
        /// Accepts a quader and calculates capsure around the quader.
        /// </summary>
        /// <param name="quader">Quader.</param>
        /// <param name="eCircum">Circumcapsule or inner capsule.</param>
        /// <returns>the capsule.</returns>
        internal static Capsule QuaderCapsule(Quader quader, QuaderCapsuleType eCircum)
        {
            #region check arguments
            if (quader == null)
                return null;

            // Invalid quaders produce no capsule, which callers treat as no intersection.
            if (quader.IsInvalid())
                return null;

            #endregion //check arguments

            //make longest, shortest and middle vectors
            Vector3d vec1 = quader.VecX * quader.Length;
            Vector3d vec2 = quader.VecY * quader.Width;
            Vector3d vec3 = quader.VecZ * quader.Height;

            double dLength1 = vec1.Length();
            double dLength2 = vec2.Length();
            double dLength3 = vec3.Length();

            // A zero edge would give a zero divisor further down (dLength1, dLength2, dLength3 are
            // all used as divisors), so such quaders are rejected.
            if
            (
                Tolerance.IsValueZeroDouble(dLength1) ||
                Tolerance.IsValueZeroDouble(dLength2) ||
                Tolerance.IsValueZeroDouble(dLength3)
            )
                return null;

            //change to longest, middle, shortest
            if (dLength1 < dLength2 || dLength1 < dLength3)
            {
                if (dLength3 < dLength2)
                {
                    //change 1 and 2
                    Vector3d vec = vec1;
                    vec1 = vec2;
                    vec2 = vec;
                    double d = dLength1;
                    dLength1 = dLength2;
                    dLength2 = d;
                }
                else
                {
                    //change 1 and 3
                    Vector3d vec = vec1;
                    vec1 = vec3;
                    vec3 = vec;
                    double d = dLength1;
                    dLength1 = dLength3;
                    dLength3 = d;
                }
            }
            // Second pass: this makes sure the middle edge is not shorter than the shortest.
            if (dLength3 > dLength2)
            {
                //change 2 and 3
                Vector3d vec = vec3;
                vec3 = vec2;
                vec2 = vec;
                double d = dLength3;
                dLength3 = dLength2;
                dLength2 = d;
            }

            //levels
            Plane pnlMid = new Plane(Point3d.WorldOrigin, vec1);
            Vector3d vecMid = vec2.ProjectVector(pnlMid);
            Vector3d vecSht = vec3.ProjectVector(pnlMid);

            if (eCircum == QuaderCapsuleType.Circum)
            {
                Vector3d vecToLongestLineSeg = vecMid;
                // The sign is chosen so the two projected edges add up to the cross-section
                // diagonal and do not cancel, even when the axes are not orthogonal.
                if (vecToLongestLineSeg.DotProduct(vecSht) < 0)
                    vecToLongestLineSeg -= vecSht;
                else
                    vecToLongestLineSeg += vecSht;

                // The radius is half the cross-section diagonal. For example, projected edges of 3
                // and 4 at right angles give a radius of 2.5.
                double dCapsuleRadius = 0.5 * vecToLongestLineSeg.Length();

                Vector3d vecLongestLineSegmentDir = vec1;
                // The three edges are added with matching signs to form the space diagonal. Its
                // component along the long axis sets the capsule's axis length.
                if (vecLongestLineSegmentDir.DotProduct(vec2) < 0)
                    vecLongestLineSegmentDir -= vec2;
                else
                    vecLongestLineSegmentDir += vec2;

                if (vecLongestLineSegmentDir.DotProduct(vec3) < 0)
                    vecLongestLineSegmentDir -= vec3;
                else
                    vecLongestLineSegmentDir += vec3;

                Vector3d vecDir = vec1 / dLength1;
                // Half of the diagonal's extent along the long axis, measured from PtOrg, so the
                // segment is centred on the box centre.
                Vector3d vecHalfLongestLineSeg = 0.5 * vecDir.DotProduct(vecLongestLineSegmentDir) * vecDir;

                return new Capsule(new LineSeg(quader.PtOrg - vecHalfLongestLineSeg, quader.PtOrg + vecHalfLongestLineSeg), dCapsuleRadius);
            }

            //inner capsule
            double dHalf = 0.5;
            //inner capusle = infinite cylinder intersected with three planes
            double dInnerCylinderRadius = 0;
            // Unit normal to the plane of the longest and middle edges. Half the shortest edge's
            // component along it gives the cylinder radius.
            Vector3d vecCross = vec2.CrossProduct(vec1);
            vecCross = vecCross.Normalized();

            //through middle plane distance
            dInnerCylinderRadius = System.Math.Abs(dHalf * vecCross.DotProduct(vec3));
            
            //create innerSphere level1 (longest - shortest plane)
            Vector3d vecDir1 = vec2 / dLength2;
            Vector3d vecDir2 = vec3 / dLength3;

            //make bigger for both fixing directions as the shortest must get straight
            //so the longest one is automatically greater
            Vector3d vecFixVector = vecDir2;
            // The sign is chosen so the two unit directions add up and do not cancel, which gives
            // the diagonal direction between the middle and shortest edges.
            if (vecFixVector.DotProduct(vecDir1) < 0)
                vecFixVector -= vecDir1;
            else
                vecFixVector += vecDir1;

            vecCross = vec1.CrossProduct(vecFixVector);
            vecCross = vecCross.CrossProduct(vecFixVector);
            Vector3d vecDiffVectorDir = vecCross.Normalized();
            Vector3d vecPlanesX = vec1 / dLength1;
            // Cosine-like factor between the long axis and the direction perpendicular to that
            // diagonal. It sets how far the sphere end caps must be pulled inward.
            double dDistance = System.Math.Abs(vecDiffVectorDir.DotProduct(vecPlanesX));

            double dInnerSphereRadius = 0;
            // With a zero factor no end-cap correction applies, so the sphere radius stays 0.
            if (!Tolerance.IsValueZero(dDistance))
                dInnerSphereRadius = System.Math.Max((dInnerCylinderRadius / dDistance) - dInnerCylinderRadius, 0);

            // Half-length of the capsule axis: half the long edge minus the cylinder radius and
            // the cap allowance, so the caps stay inside the box.
            double dLevel = dHalf * dLength1 - (dInnerCylinderRadius + dInnerSphereRadius);
            
            // If the box is too short for a positive level, the axis is clamped to a tiny length
            // (at most the long edge) and the radius is recomputed from the remaining length.
            if (Tolerance.IsValueZero(dLevel) || dLevel < 0)
            {
                dLevel = System.Math.Min(10* Tolerance.TheGlobal.EqualPoint ,dLength1);
                double dLength = dLength1 - dLevel;
                vecCross = vecDir1.CrossProduct(vecDir2);
                vecCross = vecCross.Normalized();
                double dOtherDistance = System.Math.Abs(vecCross.DotProduct(vecPlanesX));
                dInnerCylinderRadius = dHalf * dLength * dOtherDistance;
            }

            // The axis runs plus and minus dLevel along the long edge around PtOrg.
            Vector3d vecMultCapsule = (dLevel / dLength1) * vec1;
            return new Capsule(new LineSeg(quader.PtOrg - vecMultCapsule, quader.PtOrg + vecMultCapsule), dInnerCylinderRadius);
        }

        /// <summary>
        /// Determines if there is an intersection of the two Quaders.
        /// </summary>
        /// <param name="quader1">First Quader.</param>
        /// <param name="quader2">Second Quader.</param>
        /// <returns>normal intersection.</returns>
        public static bool HaveShadowIntersection(Quader quader1, Quader quader2)
        {
            //Transform first to unitCs, transform second with first.coordsystem, then see if they intersect
            if (!HaveShadowIntersection12(quader1, quader2))
                return false;
            
            // Both directions must overlap. A single separating shadow rules out an intersection.
            if (!HaveShadowIntersection12(quader2, quader1))
                return false;
            
            return true;
        }
        #endregion //public functions

        #region internal functions
        internal enum ShadowDirection
        {
            AlongX,
            AlongY,
            AlongZ
        }
        
        /// <summary>
        /// Determines if there is an intersection of the two Quaders.
        /// </summary>
        /// <param name="quader1">First Quader.</param>
        /// <param name="quader2">Second Quader.</param>
        /// <returns>normal intersection.</returns>
        internal static bool HaveShadowIntersection12(Quader quader1, Quader quader2)
        {
            //Transform first to unitCs, transform second with first.coordsystem, then see if they intersect
            Quader quaderLocal = quader1.Clone() as Quader;
            // After normalizing, the first quader becomes the unit box centred at the origin in
            // its own frame, matching the unit squares in GetProfRectangle.
            quaderLocal.NormalizeDimensions();
            CoordSys csToLocal = quader2.CoordSys.Clone() as CoordSys;
            // The second quader's frame is expressed in the first quader's local space.
            csToLocal.TransformBy(quaderLocal.CoordSys.Inverse());
            SimpleBody sldSecondQuader = new SimpleBody(
                                                        csToLocal, 
                                                        quader2.Length, 
                                                        quader2.Width, 
                                                        quader2.Height
                                                        );

            // The shadows along Z, along X and along Y are tested.
            if (!ShadowOfQuaderIntersectsUnitSquare(sldSecondQuader, ShadowDirection.AlongZ))
                return false;

            if (!ShadowOfQuaderIntersectsUnitSquare(sldSecondQuader, ShadowDirection.AlongX))
                return false;

            if (!ShadowOfQuaderIntersectsUnitSquare(sldSecondQuader, ShadowDirection.AlongY))
                return false;

            return true;
        }
        
        /// <summary>
        /// Accepts a solid and a direction.
        /// </summary>
        /// <param name="sld">First solid, Cylinder or Quader.</param>
        /// <param name="eDir">The direction.</param>
        /// <returns>shadow of the quader intersects the unit square.</returns>
        internal static bool ShadowOfQuaderIntersectsUnitSquare(SimpleBody sld, ShadowDirection eDir)
        {
            PlaneProfile prUnit = GetProfRectangle(eDir);
            PlaneProfile prToIntersect = GetProfProjections(sld, eDir);

            if (prToIntersect == null || prUnit == null)
                return false;
            PlaneProfile prRes = prUnit.IntersectedWith(prToIntersect);

            // An empty or degenerate intersection profile counts as no overlap.
            if (
                prRes == null || 
                prRes.Rings == null || 
                prRes.Rings.Count == 0 || 
                prRes.Rings[0].PLine == null ||
                prRes.Rings[0].PLine.GetVertexPoints == null ||
                prRes.Rings[0].PLine.GetVertexPoints.Count == 0
                )
                return false;

            return true;
        }
        
        /// <summary>
        /// Accepts a solid and a direction.
        /// </summary>
        /// <param name="sld">Solid, cylinder or quader.</param>
        /// <param name="eDir">The direction.</param>
        /// <returns>the projection profile.</returns>
        internal static PlaneProfile GetProfProjections(SimpleBody sld, ShadowDirection eDir)
        {
            Plane plane = null;
            if (eDir == ShadowDirection.AlongZ)
                plane = Plane.NewXYPlane();
            else if
            (
                eDir == ShadowDirection.AlongX
            )
                plane = Plane.NewYZPlane();
            else
                plane = Plane.NewZXPlane();

            return sld.ShadowProfile(plane);
        }
        
        /// <summary>
        /// Accepts a solid and a direction.
        /// </summary>
        /// <param name="eDir">The direction.</param>
        /// <returns>the rectangle.</returns>
        internal static PlaneProfile GetProfRectangle(ShadowDirection eDir)
        {
            PLine pLn = null;
            if (eDir == ShadowDirection.AlongZ)
            {
                // The square is centred on the origin with side 1, matching the normalized unit
                // quader.
                pLn = new PLine(Vector3d.WorldZ);
                pLn.AddVertex(new Point3d( 0.5, 0.5, 0));
                pLn.AddVertex(new Point3d(-0.5, 0.5, 0));
                pLn.AddVertex(new Point3d(-0.5,-0.5, 0));
                pLn.AddVertex(new Point3d( 0.5,-0.5, 0));
            }
            else if
            (
                eDir == ShadowDirection.AlongX
            )
            {
                pLn = new PLine(Vector3d.WorldX);
                pLn.AddVertex(new Point3d(0,  0.5,  0.5));
                pLn.AddVertex(new Point3d(0,  -0.5, 0.5));
                pLn.AddVertex(new Point3d(0, -0.5,  -0.5));
                pLn.AddVertex(new Point3d(0,  0.5,  -0.5));
            }
            else
            {
                pLn = new PLine(Vector3d.WorldY);
                pLn.AddVertex(new Point3d( 0.5,  0, 0.5));
                pLn.AddVertex(new Point3d(-0.5,  0, 0.5));
                pLn.AddVertex(new Point3d(-0.5,  0, -0.5));
                pLn.AddVertex(new Point3d( 0.5,  0, -0.5));
            }

            // The polyline has to be closed before it can form a profile region.
            pLn.Close();

            return new PlaneProfile(pLn);
        }
        #endregion //internal functions
    }
}
