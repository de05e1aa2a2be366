using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using lordaLio.Geometry.ClipperLib;
using lordaLio.Geometry.PLinePlaneProfileTools;
using dralaLor.Geometry;
using dralaLor.Geometry.PLinePlaneProfileTools;

namespace lordaLio.Geometry
{
    /// <summary>
    /// COLOR SCHEME PHILOSOPHY
    /// 
    /// (NA): Trivial or debug function [ of no importance to the normal users]
    ///   @(NA)
    /// 
    /// (SD): Needed by a public or internal function, but should NOT be exposed for external use
    ///   @(SD)
    /// 
    /// (EF): Interface function exposed to the external world [ other assemblies might need it ]
    ///       This public or internal function explicitly NEEDS to be exposed to the outside.
    ///       It is advised not to expose public members unnecessarily with the goal to
    ///       produce cleaner and coherent public interfaces without redundancy 
    ///   @(EF)
    /// 
    /// </summary>
    [Serializable]
    [Versioning("Diabolo", "2.0.0.2", Tested = true, LastModified="20March13", Url="www.vendor.example",Contact="")]
    public class PlaneProfile : ITransformable,ICloneable
    {
        public enum PointInProfileType : int
        {
            InProfile = 0,
            OutsideProfile,
            OnRing,
            NotDefined
        }

        public enum PlaneProfileBooleanType : int
        {
            Intersection=0,
            Union,
            Difference,
            Xor
        }


        private CoordSys coordSys;
        private List<Ring> rings;
        private bool isProjectedAndResolved;

        private const int MyMaxNumberOfSplitLevelsPerSegment = 7;

        /// <summary>
        /// (EF) Determines if the profile is projected and resolved, i.e no overlapping
        /// or invalid profile rings
        /// </summary>
        /// <remarks>Note that all public interface functions set this flag to false by default, as they will
        /// invalidate the projected and resolved state</remarks>
        public bool IsProjectedAndResolved
        {
            get { return this.isProjectedAndResolved; }
            private set { this.isProjectedAndResolved = value; }
        }

        /// <summary>
        /// Every constructor calls this after setting coordSys, so an existing coordinate system is
        /// kept and a new profile always starts unresolved.
        /// </summary>
        private void CheckPrivateDataMembers()
        {
            this.isProjectedAndResolved = false;
            if (this.rings == null)
            {
                this.rings = new List<Ring>();
            }
            if (this.coordSys == null)
            {
                this.coordSys = CoordSys.NewIdentity();
            }
        }

        public PlaneProfile()
        {
            this.CheckPrivateDataMembers();
        }

        /// <summary>
        /// (EF) This constructor creates a new PlaneProfile from a pline, where the pline 
        /// becomes the outer ring of the profile
        /// </summary>
        /// <param name="outerPLine">The pline to be used as the plane profile's outer ring</param>
        public PlaneProfile(PLine outerPLine)
        {
            if (outerPLine == null)
            {
                throw new NullReferenceException("Cannot construct PlaneProfile with null PLine");
            }

            // The CoordSys is taken from the pline before CheckPrivateDataMembers runs, so
            // identity is used only when MyCoordSys gives null.
            this.coordSys = outerPLine.MyCoordSys();
            this.CheckPrivateDataMembers();
            this.rings.Add(new Ring(outerPLine));
            // The first ring is forced non-void so that it acts as the outer outline whatever flag
            // the pline carried.
            this.rings[0].PLine.IsVoid = false;
        }

        /// <summary>
        /// (EF) Construct a PlaneProfile coordinate system equivalent to a given 
        /// base plane, with zero rings
        /// </summary>
        /// <param name="plane">The plane to initialize the PlaneProfile with</param>
        public PlaneProfile(Plane plane)
        {
            if (plane == null)
            {
                throw new NullReferenceException("Cannot construct PlaneProfile with null Plane");
            }

            this.coordSys = CoordSys.NewAlignWorldToPlane(plane);
            this.CheckPrivateDataMembers();
        }

        /// <summary>
        /// (EF) This constructor creates an empty PlaneProfile within a given CoordSys
        /// </summary>
        /// <param name="coordSys">Coordinate system to use</param>
        public PlaneProfile(CoordSys coordSys)
        {
            if (coordSys == null)
            {
                throw new NullReferenceException("Cannot construct PlaneProfile with null CoordSys");
            }

            // The CoordSys is cloned, so later changes to the caller's object do not move this
            // profile. If the cast yields null, CheckPrivateDataMembers falls back to identity.
            this.coordSys = coordSys.Clone() as CoordSys;
            this.CheckPrivateDataMembers();
        }

        /// <summary>
        /// (EF) Constructs a plane profile in the given coordsys, with plines as the profile rings, in the same
        /// order as they are passed in
        /// </summary>
        /// <param name="coordSys">Coordinate system to use</param>
        /// <param name="plines"> List of plines</param>
        public PlaneProfile(CoordSys coordSys, IEnumerable<PLine> plines)
        {
            if (coordSys == null || plines == null)
            {
                throw new NullReferenceException("Cannot construct PlaneProfile with null coordsys or null pline list");
            }

            this.coordSys = coordSys.Clone() as CoordSys;
            this.CheckPrivateDataMembers();

            foreach (PLine pl in plines)
            {
                // Each pline keeps its own IsVoid flag, so the caller decides which rings are
                // holes.
                this.rings.Add(new Ring(pl));
            }
        }

        /// <summary>
        /// (EF) Copy constructor
        /// </summary>
        /// <param name="other"></param>
        public PlaneProfile(PlaneProfile other)
        {
            if (other == null)
            {
                throw new NullReferenceException("Cannot copy construct PlaneProfile with null");
            }

            this.coordSys = new CoordSys(other.coordSys);
            this.CheckPrivateDataMembers();

            for (int ringIndex = 0; ringIndex < other.rings.Count; ringIndex++)
            {
                this.rings.Add(other.rings[ringIndex].Clone() as Ring);
            }

            // CheckPrivateDataMembers clears the flag, so the source's resolved state is restored
            // only after the rings are copied.
            this.isProjectedAndResolved = other.isProjectedAndResolved;
        }

        /// <summary>
        /// (EF) Add a pline corresponding to a ring to the plane profile
        /// </summary>
        /// <param name="pline"></param>
        /// <returns></returns>
        public bool Add(PLine pline)
        {
            // The pline is wrapped as it is with no null check, and the profile is marked
            // unresolved.
            this.rings.Add(new Ring(pline));
            this.isProjectedAndResolved = false;
            return true;
        }

        /// <summary>
        ///  (NA)
        /// </summary>
        /// <param name="ring"></param>
        /// <returns></returns>
        internal bool Accept(Ring ring)
        {
            // The ring is stored as given, not cloned, so later changes to it show up in this
            // profile.
            this.rings.Add(ring);
            this.isProjectedAndResolved = false;
            return true;
        }

        /// <summary>
        /// (EF) @EF Gets or sets current coordinate system of the PlaneProfile. It is imperative to note
        /// that setting the CoordSys will not cause the rest of the profile to move
        /// prior to calling this property
        /// </summary>
        public CoordSys CoordSys
        {
            // The getter returns the live object, so changing it through this property moves the
            // profile's frame without clearing the resolved flag.
            get
            {
                return this.coordSys;
            }
            set
            {
                if (!this.coordSys.Equals(value))
                {
                    this.isProjectedAndResolved = false;
                }
                // Assigning a new CoordSys does not move the rings, only the frame they are
                // resolved against. A null value becomes identity.
                this.coordSys = value;
                if (this.coordSys == null)
                {
                    this.coordSys = CoordSys.NewIdentity();
                }
            }
        }

        /// <summary>
        /// (EF) This property is potentially dangerous if you change it beyond what the 
        /// interface functions already allow. Use it with extreme caution
        /// </summary>
        internal List<Ring> Rings
        {
            // This is the live list. Changes made through it do not clear the resolved flag.
            get { return rings; }
        }

        /// <summary>
        /// (EF) Generates an array copy of all the rings in the plane profile
        /// </summary>
        /// <returns>Array of rings corresponding to plane profile rings</returns>
        public Ring[] AllRings()
        {
            // The array is new, but its Ring elements are the profile's own objects.
            return rings.ToArray();
        }

        public Ring[] OpeningRings()
        {
            List<Ring> openingRings = new List<Ring>();
            this.rings.ForEach(
                (r) =>
                {
                    if (r.IsOpening)
                    {
                        openingRings.Add(r);
                    }
                }
                );

            return openingRings.ToArray();
        }

        /// <summary>
        /// (EF) @EF Performs translation by the given vector. This will not discard projection and
        /// resolution
        /// </summary>
        /// <param name="vecTranslate">The translation vector</param>
        public void TransformBy(Vector3d vecTranslate)
        {
            // The frame and every ring move together, so the resolved state stays valid and the
            // flag is not cleared.
            this.coordSys.TransformBy(vecTranslate);
            this.rings.ForEach(
                (r) =>
                {
                    r.TransformBy(vecTranslate);
                }
                );
        }

        /// <summary>
        /// (EF) Performs a general transformation about any coordsys, essentially
        /// transforming from one CoordSys to another CoordSys
        /// </summary>
        /// <param name="csTrans">The coordsys relative to which we should transform</param>
        public void TransformBy(CoordSys csTrans)
        {
            this.coordSys.TransformBy(csTrans);
            this.rings.ForEach(
                (r) =>
                {
                    r.TransformBy(csTrans);
                }
                );
        }

        public object Clone()
        {
            return new PlaneProfile(this);
        }

        /// <summary>
        /// (EF) Checks equality using the default global tolerance
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            return Equals(obj, Tolerance.TheGlobal);
        }

        /// <summary>
        /// (EF) Checks equality in a given tolerance
        /// </summary>
        /// <param name="obj"> Object to test against</param>
        /// <param name="tol">The tol</param>
        /// <returns></returns>
        public bool Equals( object obj, Tolerance tol )
        {
            PlaneProfile other = obj as PlaneProfile;
            if ( other == null )
            {
                return false;
            }
            if ( !this.coordSys.Equals( other.coordSys, tol ) )
            {
                return false;
            }
            if ( this.rings.Count != other.rings.Count )
            {
                return false;
            }
            // Rings are compared by position, so the same rings in a different order compare
            // unequal.
            for ( int i = 0; i < this.rings.Count; i++ )
            {
                if ( !this.rings[i].Equals( other.rings[i], tol ) )
                {
                    return false;
                }
            }
            return true;
        }

        public static bool operator ==( PlaneProfile entry1, PlaneProfile entry2 )
        {
            // if both are null 
            if ( (object)entry1 == null && (object)entry2 == null )
                return true;

            // if only one is null
            if ( (object)entry1 == null || (object)entry2 == null )
                return false;

            // else
            return entry1.Equals( entry2 );
        }

        public static bool operator !=( PlaneProfile entry1, PlaneProfile entry2 )
        {
            return !( entry1 == entry2 );
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// (EF) Determines if the plane profile has valid coordinate system and Rings
        /// </summary>
        /// <returns>True if it is Invalid</returns>
        public bool IsInvalid()
        {
            if ( this.CoordSys.IsInvalid() )
            {
                return true;
            }
            // A profile with a valid CoordSys and no rings is not invalid. Any single invalid ring
            // makes the whole profile invalid.
            for (int i = 0; i < this.rings.Count; i++)
            {
                if (this.rings[i].IsInvalid())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// (EF) Determines if plane profile is nonexistent - all the rings are empty
        /// </summary>
        /// <returns>True if nothing</returns>
        public bool IsNothing()
        {
            
            // Null rings, null plines and rings with fewer than two vertices are ignored, so a
            // profile without rings counts as nothing.
            bool isNothing = true;
            foreach (Ring r in this.AllRings())
            {
                if (r == null)
                {
                    continue;
                }
                if (r.PLine == null)
                {
                    continue;
                }
                if (r.PLine.GetVertexPoints.Count >= 2)
                {
                    isNothing = false;
                    break;
                }
            }
            return isNothing;
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append( "PlaneProfile(");
            sb.Append("IsProjectedAndResolved(");
            sb.Append(this.IsProjectedAndResolved.ToString());
            sb.Append("),");
            sb.Append(this.coordSys.ToString());
            sb.Append(",");
            sb.Append("Ring[" + this.rings.Count.ToString() + "]{");
            for (int j = 0; j < this.rings.Count; j++)
            {
                if (j == 0)
                {
                    sb.Append(this.rings[j].ToString());
                }
                else
                {
                    sb.Append("," + this.rings[j].ToString());
                }
            }
            sb.Append("}");
            sb.Append(")");
            return sb.ToString();
        }
        
        #region Internal Functions
        // Assumes that the plines are closed.
        private static List<Ring> AlignTheRings(CoordSys cs, List<Ring> ringsArg)
        {
            Point3d pOrigin = cs.PtOrg;
            Vector3d xAxisPlProfCs = cs.VecZ;
            Plane baseplane = new Plane(pOrigin, xAxisPlProfCs);

            List<Ring> rings = new List<Ring>(ringsArg.Count);

            foreach (Ring r in ringsArg)
            {
                Ring rNew = r;

                bool bCloned = false;
                // first, align the normals appropriately
                if (rNew.PLine.Normal().DotProduct(xAxisPlProfCs) < 0.0)
                {
                    rNew = rNew.Clone() as Ring;
                    bCloned = true;
                    rNew.PLine.FlipNormal();
                }

                // next, align the plane of the ring to the plane engulfing our coordinate system

                // Already we know that they're antiparallel, so we can just 
                // test for planeness coplanarity

                // test if the normal is the same as that of our coordinate system
                Vector3d plNormal;
                // Rings with no vertices are left out, so the returned list can be shorter than
                // the input.
                if (rNew.PLine.GetVertexPoints.Count != 0)
                {
                    plNormal = rNew.PLine.Normal();
                    Plane ringplane = new Plane(rNew.PLine.GetVertexPoints.First(), plNormal);
                    // not coplanar, i.e all vertices are not necceassarily in one plane
                    if (!ringplane.IsCoplanarTo(baseplane))
                    {
                        if (!bCloned)
                        {
                            rNew = rNew.Clone() as Ring;
                            bCloned = true;
                        }
                        rNew.PLine.SetNormal(xAxisPlProfCs);
                    }
                    rings.Add(rNew);
                }

            }
            return rings;
        }

        // If the ring contains bulges, make sure to convert them to line segs
        private static List<Ring> RemoveBulges(List<Ring> ringsArg, ref List<PLine> arcsFound, ref double dActualDeviation, ref double dActualBulge)
        {
            // The output has one ring per input ring in the same order. Only rings that contain
            // arcs are cloned and converted.
            List<Ring> rings = new List<Ring>(ringsArg.Count);
            foreach (Ring r in ringsArg)
            {
                // Convert the plines in each ring to line segments
                Ring rNew = r;

                bool bCloned = false;
                if (rNew.PLine.ContainsArcSegment())
                {
                    if (!bCloned)
                    {
                        rNew = rNew.Clone() as Ring;
                        bCloned = true;
                    }

                    if (arcsFound == null)
                    {
                        arcsFound = new List<PLine>();
                    }
                    // The arc pline is stored before it is converted to lines, keeping the
                    // original arc geometry for reconstruction.
                    arcsFound.Add(rNew.PLine.Clone() as PLine);

                    // MyMaxNumberOfSplitLevelsPerSegment caps the splitting passed to the line
                    // approximation. The actual deviation and bulge come back through the ref
                    // arguments.
                    rNew.PLine.ConvertToLineApprox(Tolerance.TheGlobal.MaxArcApproxDeviation, MyMaxNumberOfSplitLevelsPerSegment, ref dActualDeviation, ref dActualBulge);
                }
                

                rings.Add(rNew);
            }
            return rings;
        }
        #endregion // Internal Functions

        private Point3dCollection AddFilterVerticesThatWereCreated(CoordSys cs, List<Ring> ringsOld, List<Ring> ringsNew, Point3dCollection segmentsVertexFilter)
        {
            if (segmentsVertexFilter == null)
            {
                return null;
            }
            if (segmentsVertexFilter.Count == 0)
            {
                return segmentsVertexFilter;
            }
            if (ringsOld == null || ringsNew == null || ringsOld.Count != ringsNew.Count)
            {
                return segmentsVertexFilter;
            }

            // The filter is cloned, so the caller's collection is never extended. A null filter
            // stays null, and an empty filter is returned as is.
            Point3dCollection filterClone = segmentsVertexFilter.Clone() as Point3dCollection;
            for (int i = 0; i < ringsOld.Count; i++)
            {
                PLine plOld = ringsOld[i].PLine;
                PLine plNew = ringsNew[i].PLine;

                Point3dCollection vertsOld = plOld?.GetVertexPoints;
                Point3dCollection vertsNew = plNew?.GetVertexPoints;

                if (vertsOld == null || vertsNew == null)
                {
                    continue;
                }
                if (vertsOld.Count == 0 || vertsNew.Count == 0)
                {
                    continue;
                }
                if (vertsOld.Count >= vertsNew.Count)
                {
                    continue;
                }
                // They both have the same vertices if only one vertex is equal
                if (!vertsNew[0].Equals(vertsOld[0]))
                {
                    continue;
                }
                // we now know that all the vertices in the old pline are in the new pline
                int where = 0;
                int extra = vertsNew.Count - vertsOld.Count;
                for (int j = 1; j < vertsOld.Count;j++)
                {
                    bool bFilterHasSegment;

                    if (!(j + where < vertsNew.Count))
                    {
                        break;
                    }
                    if (where >= extra)
                    {
                        break;
                    }

                    bFilterHasSegment = ( segmentsVertexFilter.Contains( vertsOld[j - 1]) && segmentsVertexFilter.Contains(vertsOld[j]) );
                    
                    // skip over the vertices if they are not the same
                    for (; j+where< vertsNew.Count && where < extra; where++)
                    {
                        if (vertsNew[j + where].Equals(vertsOld[j]))
                        {
                            break; // finished skipping vertices
                        }

                        // now check if there is anything to filter
                        if (bFilterHasSegment)
                        {
                            filterClone.Add(vertsNew[j+where]);
                        }
                    }
                }
            }
            return filterClone;
        }

        private bool ProjectAndResolveAndOffset(double dBlowupOffset, double dShrinkOffset)
        {
            return this.ProjectAndResolveAndOffset(dBlowupOffset, dShrinkOffset, null, PlaneProfileBooleanType.Union, null);
        }

        private bool ProjectAndResolveAndOffset(double dBlowupOffset, double dShrinkOffset, PlaneProfile plprOther, PlaneProfileBooleanType ct, Point3dCollection segmentsVertexFilterArg)
        {
            // Find the arc segments, so that we can convert them to line approximations.
            // Then when the clipping is done, find the arc segment that corresponds to the line segment
            // and re-insert it
            List<PLine> arcsFound = null;
            double dActualDeviation = -1;
            double dActualBulge = -1;

            // flip normals of internal and external plines so they match the profile CS
            List<Ring> alignedRings = AlignTheRings(this.coordSys, this.rings);
            // this.rings is replaced by the arc-free copy before resolving, so even when
            // ResolvePlaneProfile fails the profile no longer holds its original arcs. Rings that
            // AlignTheRings or RemoveBulges did not have to change are the same Ring objects as
            // before, not copies.
            this.rings = RemoveBulges(alignedRings, ref arcsFound, ref dActualDeviation, ref dActualBulge);
            // The filter is widened by comparing the aligned rings with their arc-free versions.
            // Both lists come from the same aligned input and RemoveBulges keeps the ring count,
            // so ring i in one list matches ring i in the other.
            Point3dCollection segmentsVertexFilter = AddFilterVerticesThatWereCreated(coordSys, alignedRings, this.rings, segmentsVertexFilterArg);

            List<Ring> rings_two = null;
            if (plprOther != null)
            {
                // The other profile is aligned to this profile's CoordSys, not its own, so both
                // operands lie in one plane before clipping. Only new lists are built, so
                // plprOther.rings itself is not reassigned here.
                List<Ring> alignedRings2 = AlignTheRings(this.coordSys, plprOther.rings);
                // arcsFound and the two deviation values are shared with the first RemoveBulges
                // call. Arcs from both operands therefore end up in one list for the later arc
                // reconstruction.
                rings_two = RemoveBulges(alignedRings2, ref arcsFound, ref dActualDeviation, ref dActualBulge);
            }

            // Resolve ring 1 and ring 2 into a single ring given the desired boolean type (e.g. union or difference)
            List<Ring> ringsTmp;

            // A failed resolve clears every ring and still marks the profile resolved, so the
            // query methods that follow see an empty profile rather than trying to resolve again;
            // this method returns false so that callers can detect the failure.
            bool bResolved = PlaneProfileClipper.ResolvePlaneProfile(this, rings_two, ct, dBlowupOffset, dShrinkOffset, segmentsVertexFilter, out ringsTmp);
            this.isProjectedAndResolved = bResolved;
            if (this.isProjectedAndResolved)
            {
                this.rings = ringsTmp;
            }
            else
            {
                // pretend that we projected and resolved the profile
                this.isProjectedAndResolved = true;

                // just delete the profile since it will be garbage.
                this.rings.Clear();
            }


            if (arcsFound!=null)
            {
                if (arcsFound.Count>0)
                {
                    if (dActualDeviation > 0)
                    {
                        double offsetDeviation = 0;
                        double dAdjustedDeviation = dActualDeviation + offsetDeviation;
                        // The measured deviation is passed negated as the allowed mid deviation.
                        // The same blow-up and shrink offsets are passed on, so arcs can be
                        // matched against the offset outline. Nothing is rebuilt unless at least
                        // one arc was found and a positive deviation was reported.
                        ReconstructArcs(arcsFound, -dAdjustedDeviation, dBlowupOffset, dShrinkOffset);
                    }
                }
            }

            return bResolved;
        }

        /// <summary>
        /// (EF) Perform a boolean operation (e.g. union, difference...etc) on the plane profile with another given plane profile.
        /// </summary>
        /// <param name="profOther"></param>
        /// <param name="ct"></param>
        /// <returns></returns>
        public bool DoBooleanWith(PlaneProfile profOther, PlaneProfileBooleanType ct)
        {
            // Unlike UnitedWith and the related methods, this changes this profile in place.
            return this.ProjectAndResolveAndOffset(0.0, 0.0, profOther, ct, null);
        }

        /// <summary>
        /// (EF) Return the union of two plane profiles. This will also perform projection 
        /// and resolution
        /// </summary>
        /// <param name="profOther"> The other plane profile to unite with</param>
        /// <returns>A new plane profile</returns>
        public PlaneProfile UnitedWith(PlaneProfile profOther)
        {
            // The operation runs on a copy, so this profile stays as it was. Its return value is
            // not checked.
            PlaneProfile profNew = new PlaneProfile(this);
            PlaneProfileBooleanType ct = PlaneProfileBooleanType.Union;
            profNew.ProjectAndResolveAndOffset(0.0, 0.0, profOther, ct, null);
            return profNew;
        }

        /// <summary>
        /// (EF) Return the intersection of two plane profiles. This will also perform projection
        /// and resolution
        /// </summary>
        /// <param name="profOther">The other plane profile to obtain the intersection with</param>
        /// <returns>A new plane profile</returns>
        public PlaneProfile IntersectedWith(PlaneProfile profOther)
        {
            PlaneProfile newProf = new PlaneProfile(this);
            PlaneProfileBooleanType pt = PlaneProfileBooleanType.Intersection;
            newProf.ProjectAndResolveAndOffset(0.0, 0.0, profOther, pt, null);
            return newProf;
        }

        /// <summary>
        /// (EF) Return the intersection of the plane profile with a given pline. This will also perform projection and resolution
        /// </summary>
        /// <param name="plOther"> The other pline to find the intersection </param>
        /// <returns>A new plane profile</returns>
        public PlaneProfile IntersectedWith(PLine plOther)
        {
            // The pline becomes a non-void outline in its own CoordSys and is aligned to this
            // profile's plane during the boolean.
            PlaneProfile prof = new PlaneProfile(plOther);
            PlaneProfile newProf = this.IntersectedWith(prof);
            return newProf;
        }

        /// <summary>
        /// (EF) Determines if a plane profile has an intersection with a given profile
        /// </summary>
        /// <param name="plOther"> The depicting the plane profile to proceed</param>
        /// <returns> True if they have an intersection, false if they do not (or some error occurred) </returns>
        public bool HasIntersectionWith(PLine plOther)
        {
            PlaneProfile newprof = this.IntersectedWith(plOther);
            if (newprof == null)
            {
                return false;
            }
            if (newprof.IsInvalid())
            {
                return false;
            }
            if (newprof.IsNothing())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// (EF) Determines if a plane profile has an intersection with a given profile
        /// </summary>
        /// <param name="ppOther">The other plane profile</param>
        ///  <returns> True if they have an intersection, false if they do not (or some error occurred) </returns>
        public bool HasIntersectionWith(PlaneProfile ppOther)
        {
            PlaneProfile newprof = this.IntersectedWith(ppOther);
            if (newprof == null)
            {
                return false;
            }
            if (newprof.IsInvalid())
            {
                return false;
            }
            if (newprof.IsNothing())
            {
                return false;
            }

            return true;
        }

        
        /// <summary>
        /// (EF) Return the difference of two plane profiles. This will also perform projection
        /// and resolution
        /// </summary>
        /// <param name="profOther">Plane profile to subtract from this one</param>
        /// <returns>A new plane profile</returns>
        public PlaneProfile SubtractedBy(PlaneProfile profOther)
        {
            PlaneProfile profNew = new PlaneProfile(this);
            PlaneProfileBooleanType ct = PlaneProfileBooleanType.Difference;
            profNew.ProjectAndResolveAndOffset(0.0, 0.0, profOther, ct, null);
            return profNew;
        }

        /// <summary>
        /// (EF) Return the difference of the plane profile with a given pline. This will also perform projection
        /// and resolution
        /// </summary>
        /// <param name="plOther">The plane profile</param>
        /// <returns>A new plane profile</returns>
        public PlaneProfile SubtractedBy(PLine plOther)
        {
            PlaneProfile prof = new PlaneProfile(plOther);
            PlaneProfile pr = this.SubtractedBy(prof);
            return pr;
        }

        /// <summary>
        /// Appends the ring supplied to this plane profile. A unite operation is performed
        /// </summary>
        /// <param name="pline">assumed to be closed, valid</param>
        /// <returns></returns>
        public bool JoinRing(PLine pline, bool subtract)
        {

            PlaneProfileBooleanType bt = PlaneProfileBooleanType.Union;
            if (subtract)
            {
                bt = PlaneProfileBooleanType.Difference;
            }

            PlaneProfile profileOther = new PlaneProfile(this.CoordSys);
            profileOther.Add(pline);
            // The ring is forced non-void, so Difference removes its area rather than treating it
            // as a hole.
            profileOther.rings[0].PLine.IsVoid = false;

            return this.ProjectAndResolveAndOffset(0.0, 0.0, profileOther, bt, null);
        }

        /// <summary>
        /// (EF) Shrink or bloat the outline with a given distance
        /// </summary>
        /// <param name="dShrinkOffset">Positive to shrink the outline, negative to bloat it</param>
        /// <returns></returns>
        public bool Shrink(double dShrinkOffset)
        {
            return this.ProjectAndResolveAndOffset(0.0, dShrinkOffset);
        }

        /// <summary>
        /// (EF) Shrink the outline in one offset direction, and bloat it up with a second
        /// </summary>
        /// <param name="dBlowupOffset">positive to blowup the outline </param>
        /// <param name="dShrinkOffset">positive to shrink the outline </param>
        /// <returns></returns>
        public bool BlowupShrink(double dBlowupOffset, double dShrinkOffset)
        {
            return this.ProjectAndResolveAndOffset(dBlowupOffset, dShrinkOffset);
        }
        public bool ShrinkSegments(double dShrinkOffset, Point3dCollection segmentsVertexFilter)
        {        
            Point3dCollection filter = segmentsVertexFilter;
            if (filter == null)
            {
                // A null filter becomes an empty one, so ResolvePlaneProfile receives a filter
                // object on this path, unlike the other callers, which pass null.
                filter = new Point3dCollection();
            }
            return this.ProjectAndResolveAndOffset(0.0, dShrinkOffset, null, PlaneProfileBooleanType.Union, filter);
        }
        /// <summary>
        /// (EF) Returns a shrunken copy of the plane profile. Do not use in a chain without
        /// saving to temporary value
        /// </summary>
        /// <param name="dShrinkOffset">Positive to shrink the outline, negative to bloat it</param>
        /// <returns></returns>
        public PlaneProfile Shrunken(double dShrinkOffset)
        {
            PlaneProfile plNew = new PlaneProfile(this);
            plNew.ProjectAndResolveAndOffset(0.0, dShrinkOffset);
            return plNew;
        }

        /// <summary>
        /// (EF) Perform a projection and resolution of all overlapping polygons, void or non-void
        /// </summary>
        /// <returns>True if successful</returns>
        public bool ProjectAndResolve()
        {
            return this.ProjectAndResolveAndOffset(0.0, 0.0);
        }

        /// <summary>
        /// (EF) Find the total length of the outline, and all holes. The result is -1 if operation fails
        /// </summary>
        /// <returns>Length of rings and holes</returns>
        public double Length()
        {
            if (!this.IsProjectedAndResolved)
            {
                this.ProjectAndResolve(); // project and resolve if you have to
            }
            if (!this.IsProjectedAndResolved)
            {
                return -1;
            }
            double d = 0;
            foreach (Ring r in this.Rings)
            {
                // Holes are included, so the result is the total boundary length, not just the
                // outer perimeter.
                d += r.Length();
            }

            return d;
        }

        /// <summary>
        /// (EF) Find the total area of every ring in the profile. Void rings contribute negative lengths
        /// while rings contribute positive lengths. The final result is absolute. Returns -1 if it fails
        /// </summary>
        /// <returns> Total area or -1 if it fails</returns>
        public double Area()
        {
            if (!this.IsProjectedAndResolved)
            {
                this.ProjectAndResolve(); // project and resolve if you have to
            }
            if (!this.IsProjectedAndResolved)
            {
                return -1;
            }

            double d = 0;
            foreach (Ring r in this.Rings)
            {
                double ringarea = r.Area();
                if (r.PLine.IsVoid)
                {
                    
                    // Void rings subtract their area. For example, an outline of 100 with a hole
                    // of 30 gives 70. The absolute value makes the result independent of ring
                    // orientation.
                    d -= ringarea;
                }
                else
                {
                    d += ringarea;
                }
            }
            d = Math.Abs(d);
            return d;
        }

        /// <summary>
        /// (EF) Determine if a point is inside the profile
        /// </summary>
        /// <param name="pt"></param>
        /// <returns></returns>
        public PointInProfileType PointInProfile(Point3d pt)
        {
            return PointInProfile(pt, Tolerance.TheGlobal.EqualPoint);
        }

        /// <summary>
        /// Determine if a point is inside the profile, with the tolerance dTol
        /// </summary>
        /// <param name="pt">The point to check</param>
        /// <param name="dTol">The tolerance to use. dTol must be large enough to account for approximation errors</param>
        /// <returns></returns>
        public PointInProfileType PointInProfile(Point3d pt, double dTol)
        {
            // Maybe not performant if you have data that don't want to project and resolve (e.g. in cast profiles)
            if (!IsProjectedAndResolved)
            {
                ProjectAndResolve();
            }

            if (!IsProjectedAndResolved)
            {
                return PointInProfileType.NotDefined;
            }

            // Project the point onto the profile
            Plane plprofCSPlane = new Plane(this.coordSys.PtOrg, this.coordSys.VecZ);
            Point3d ptProj = plprofCSPlane.ClosestPointTo(pt);                          // point projected onto the CoordSys plane
            Point3d ptProj2 = ClosestPointTo(ptProj);                                   // point projected onto the closest ring/pline

            // Find out if the point lies on a ring segment
            if (ptProj2.Equals(ptProj, dTol))
            {
                return PointInProfileType.OnRing;
            }

            // Remove any bulges and go the line approximations; since we are dealing with points (which are not arc approximations), then
            // it will simplify the calculations
            List<PLine> arcsFound = null;
            double dActualDeviation = -1;
            double dActualBulge = -1;
            // The resolved rings may contain reconstructed arcs, and the clipper test needs line
            // segments only. The collected arcs are not used.
            List<Ring> ringslinesonly = RemoveBulges(this.rings, ref arcsFound, ref dActualDeviation, ref dActualBulge);

            // Clipper needs plines to  be in 2D
            List<Point3d> pts2D = new List<Point3d>() { ptProj };

            // If the callback is never invoked, the result stays NotDefined.
            PointInProfileType inprof = PointInProfileType.NotDefined;
            PlaneProfileClipper.PointInProfile(this.CoordSys, ringslinesonly, pts2D,
                    (bIsInside, indexOfPt) =>
                    {
                        if (bIsInside)
                        {
                            inprof = PointInProfileType.InProfile;
                        }
                        else
                        {
                            inprof = PointInProfileType.OutsideProfile;
                        }
                    });

            return inprof;
        }

        /// <summary>
        /// Find the closest point from this profile to a given other point.
        /// </summary>
        /// <param name="ptOther">Other point</param>
        /// <returns>Closest point on the profile</returns>
        public Point3d ClosestPointTo(Point3d ptOther)
        {
            // Maybe not performant if you have data that don't want to project and resolve (e.g. in cast profiles)
            if (!IsProjectedAndResolved)
            {
                ProjectAndResolve();
            }

            if (!IsProjectedAndResolved)
            {
                // With no rings, or only rings that return invalid points, the result is
                // Point3d.Invalid.
                return Point3d.Invalid;
            }

            // Project the point onto the profile
            Plane plprofCSPlane = new Plane(this.coordSys.PtOrg, this.coordSys.VecZ);
            Point3d ptProj = plprofCSPlane.ClosestPointTo(ptOther);                     // point projected onto the CoordSys plane

            // Find the closest point out of all the rings
            double dClosestDistSquared = -1;
            Point3d ptClosest = Point3d.Invalid;
            foreach (Ring r in this.rings)
            {
                Point3d ptThis = r.ClosestPointTo(ptProj);
                if (ptThis.IsInvalid())
                {
                    continue;
                }
                double dDistSquared = ptThis.DistanceToSquared(ptProj);
                // Squared distances avoid a square root. A negative value means no candidate yet,
                // and on a tie the first ring found is kept.
                if (dClosestDistSquared < 0 || dClosestDistSquared > dDistSquared)
                {
                    dClosestDistSquared = dDistSquared;
                    ptClosest = ptThis;
                }
            }

            return ptClosest;
        }

        /// <summary>
        /// (EF) Find all the intersections of a given line or ray starting at point pt with orientation vector vec,
        /// and the plane profile. 
        /// </summary>
        /// <param name="ptLineO"></param>
        /// <param name="vecLineO"></param>
        /// <returns> List of points. It will never be null. It will be empty if function fails</returns>
        public Point3dCollection IntersectPoints(Point3d ptLineO, Vector3d vecLineO)
        {
            if (!this.IsProjectedAndResolved)
            {
                this.ProjectAndResolve(); // project and resolve if you have to
            }
            if (!this.IsProjectedAndResolved)
            {
                return new Point3dCollection();
            }

            Point3dCollection retpts = new Point3dCollection();
            foreach (Ring r in this.Rings)
            {
                Point3dCollection pts = r.IntersectPoints(ptLineO, vecLineO);
                foreach (Point3d pt in pts)
                {
                    retpts.Add(pt);
                }
            }

            // Rings that share a crossing would report it twice, so duplicates are removed before
            // sorting along vecLineO.
            retpts.RemoveDuplicates();
            retpts.SortInVectorDirection(vecLineO);

            return retpts;
        }

        /// <summary>
        /// (EF) Returns a sorted equidistant list of intersection points from the ending point to the starting point of the
        /// given segment. The first point in the list is the segment end point and the seocnd point in the list is the segment start point.
        /// </summary>
        /// <param name="segArg">The segment to use</param>
        /// <returns>A list of sorted equidistant points from the ending point to the starting point of the segment</returns>
        public Point3dCollection IntersectPoints(LineSeg segArg)
        {
            return this.IntersectPointsInternal(segArg, false);
        }

        private Point3dCollection IntersectPointsInternal(LineSeg segArg, bool addStartAndEndPoints)
        {
            if (!this.IsProjectedAndResolved)
            {
                this.ProjectAndResolve(); // project and resolve if you have to
            }
            if (!this.IsProjectedAndResolved)
            {
                return new Point3dCollection();
            }
            if (this.CoordSys == null)
            {
                return new Point3dCollection();
            }
            if (this.rings == null || this.rings.Count == 0)
            {
                return new Point3dCollection();
            }

            CoordSys cs = this.CoordSys;
            // cs maps profile-local to world and csi maps world to local.
            // Ring.IntersectPointsInternal receives both.
            CoordSys csi = cs.Inverse();

            Point3dCollection retpts = new Point3dCollection();
            foreach (Ring r in this.Rings)
            {
                Point3dCollection pts = r.IntersectPointsInternal(segArg, cs, csi);
                foreach (Point3d pt in pts)
                {
                    retpts.Add(pt);
                }
            }

            // Adding the segment's own endpoints, flattened onto the profile plane, makes the
            // first and last pieces between an endpoint and the nearest crossing available to
            // IntersectSegments.
            if (addStartAndEndPoints)
            {
                // Make sure that the start and end points are properly included in the cutoff
                Point3d ptStart = csi.TransformPoint(segArg.PtStart);
                // Zeroing local Z drops the endpoint straight onto the profile plane before
                // mapping it back to world.
                ptStart.Z = 0.0;
                retpts.Add(cs.TransformPoint(ptStart));

                Point3d ptEnd = csi.TransformPoint(segArg.PtEnd);
                ptEnd.Z = 0.0;
                retpts.Add(cs.TransformPoint(ptEnd));
            }


            retpts.RemoveDuplicates();
            retpts.SortInVectorDirection(segArg.VecDir());

            return retpts;
        }

        /// <summary>
        /// (EF) Find all the intersections of a given line 
        /// </summary>
        /// <param name="line"></param>
        /// <returns></returns>
        public Point3dCollection IntersectPoints(Line line)
        {
            return IntersectPoints(line.PtOrg, line.VecX);
        }

        /// <summary>
        /// (EF) Find all the intersections of a given plane with the profile
        /// </summary>
        /// <param name="plane">The input plane</param>
        /// <returns></returns>
        public Point3dCollection IntersectPoints(Plane plane)
        {
            Plane plprofCSPlane = new Plane(this.coordSys.PtOrg, this.coordSys.VecZ);

            Line line = null;
            if (!plane.HasIntersection(plprofCSPlane, out line))
            {
                return new Point3dCollection();
            }

            return IntersectPoints(line);
        }

        /// <summary>
        /// (EF) Find all the line segments constrained to a given line or ray starting at 
        /// point pt with orientation vector vec, relative to the plane profile. Sort these
        /// segments in order of occurence from the starting point to the end point of the infinite
        /// line/ray
        /// </summary>
        /// <param name="ptLineO"></param>
        /// <param name="vecLineO"></param>
        /// <returns></returns>
        public List<LineSeg> IntersectSegments(Point3d ptLineO, Vector3d vecLineO)
        {
            if (!this.IsProjectedAndResolved)
            {
                this.ProjectAndResolve(); // project and resolve if you have to
            }
            if (!this.IsProjectedAndResolved)
            {
                return new List<LineSeg>();
            }

            Point3dCollection pts = IntersectPoints(ptLineO, vecLineO);
            if (pts.Count < 2)
            {
                return new List<LineSeg>();
            }

            // Create a new coordsys that uses a perpendicular orientation and create segments. Find the midpoints of the segments,
            // then check if they lie in the profile or not. Discard the ones that do not.
            List<Point3d> mids = new List<Point3d>(pts.Count - 1);
            List<LineSeg> segs = new List<LineSeg>(pts.Count - 1);
            // Sorted crossings split the line into n - 1 pieces. For example, 4 crossings give 3
            // pieces, and each piece is kept or dropped by testing only its midpoint.
            for (int i = 0; i < (pts.Count - 1); i++)
            {
                LineSeg seg = new LineSeg(pts[i], pts[i + 1]);
                mids.Add(seg.PtMid());
                segs.Add(seg);
            }

            List<PLine> tmparecsfound = null;
            double tmpactdev = -1;
            double tmpbulgedev = -1;
            // The resolved rings may hold reconstructed arcs again, so they are flattened to lines
            // for the clipper test. The collected arcs are thrown away.
            List<Ring> rings = RemoveBulges(this.rings, ref tmparecsfound, ref tmpactdev, ref tmpbulgedev);

            List<LineSeg> segsRet = new List<LineSeg>(pts.Count - 1);
            PlaneProfileClipper.PointInProfile(this.CoordSys, rings, mids,
                (bIsInside, indexOfPt) =>
                {
                    if (bIsInside)
                    {
                        segsRet.Add(segs[indexOfPt]);
                    }
                });

            return segsRet;
        }

        /// <summary>
        /// (EF) Find all the line segments constrained to a given line or ray starting at 
        /// given line's origin point and orientation vector.
        /// </summary>
        /// <param name="line"> The line to use</param>
        /// <returns></returns>
        public List<LineSeg> IntersectSegments(Line line)
        {
            return IntersectSegments(line.PtOrg, line.VecX);
        }

        /// <summary>
        /// (EF) Find all the line segments that lie in a given plane and in the plane profile
        /// </summary>
        /// <param name="plane">The input plane</param>
        /// <returns></returns>
        public List<LineSeg> IntersectSegments(Plane plane)
        {
            Plane plprofCSPlane = new Plane(this.coordSys.PtOrg, this.coordSys.VecZ);

            Line line = null;
            if (!plane.HasIntersection(plprofCSPlane, out line))
            {
                return new List<LineSeg>();
            }

            return IntersectSegments(line);
        }

        /// <summary>
        /// (EF) Returns a list of segments constrained to the given segment that are contained within the profile, 
        /// or completely residing on one side of the segment (inside the profile or outside the profile).
        /// For example if you set bIn to true, then you will get a list of segments that are above a profile,
        /// otherwise you will get a list of segments below a profile 
        /// </summary>
        /// <param name="segArg">The given segment to use to cut up</param>
        /// <param name="bKeepInside">Whether you wish to obtain the list of segments inside the profile, or outse the profile</param>
        /// <returns></returns>
        public List<LineSeg> IntersectSegments(LineSeg segArg, bool bKeepInside)
        {
            if (!this.IsProjectedAndResolved)
            {
                this.ProjectAndResolve(); // project and resolve if you have to
            }
            if (!this.IsProjectedAndResolved)
            {
                return new List<LineSeg>();
            }

            // Unlike the infinite-line overload, this one includes the segment endpoints, so
            // pieces that lie outside at either end are kept too.
            Point3dCollection pts = IntersectPointsInternal(segArg, true);
            if (pts.Count < 2)
            {
                return new List<LineSeg>();
            }

            // Create a new coordsys that uses a perpendicular orientation and create segments. Find the midpoints of the segments,
            // then check if they lie in the profile or not. Discard the ones that do not.
            List<Point3d> mids = new List<Point3d>(pts.Count - 1);
            List<LineSeg> segs = new List<LineSeg>(pts.Count - 1);
            for (int i = 0; i < (pts.Count - 1); i++)
            {
                LineSeg seg = new LineSeg(pts[i], pts[i + 1]);
                mids.Add(seg.PtMid());
                segs.Add(seg);
            }

            List<PLine> tmparecsfound = null;
            double tmpactdev = -1;
            double tmpbulgedev = -1;
            List<Ring> rings = RemoveBulges(this.rings, ref tmparecsfound, ref tmpactdev, ref tmpbulgedev);
            
            List<LineSeg> segsRet = new List<LineSeg>(pts.Count - 1);
            PlaneProfileClipper.PointInProfile(this.CoordSys, rings, mids,
                (bIsInside, indexOfPt) =>
                {
                    // Collect only the ones that were inside, and the user wanted the inside segments
                    if (bIsInside && bKeepInside)
                    {
                        segsRet.Add(segs[indexOfPt]);
                    }
                    // Also, collect only the ones that are outside, and the user wanted the outside segments
                    if (!bIsInside && !bKeepInside)
                    {
                        segsRet.Add(segs[indexOfPt]);
                    }
                });

            return segsRet;
        }

        /// <summary>
        /// (EF) Extent in a given direction by determining the max and min points possible along that direction
        /// </summary>
        /// <param name="vecDir">The direction to use</param>
        /// <returns>A valid line segment seg, with seg.PtStart correpsponding to the min, and seg.PtEnd corresponding to the max. 
        /// An invalid segment is returned if the computation fails
        /// </returns>
        public LineSeg ExtentInDir(Vector3d vecDir)
        {
            LineSeg extent = new LineSeg(Point3d.Invalid, Point3d.Invalid);

            if (vecDir.IsInvalid())
            {
                return extent;
            }
            if (vecDir.IsZeroLength())
            {
                return extent;
            }

            if (!this.IsProjectedAndResolved)
            {
                this.ProjectAndResolve(); // project and resolve if you have to
            }
            if (!this.IsProjectedAndResolved)
            {
                return extent;
            }

            if (rings.Count == 0)
            {
                return extent ;
            }

            CoordSys csi = null;

            Vector3d extoZ = this.CoordSys.VecZ;
            // When the direction is parallel to the profile normal, the cross product with the
            // normal would be zero. A frame is then built from the profile X axis instead.
            if (vecDir.IsParallelTo(extoZ))
            {
                Vector3d extoX = this.CoordSys.VecX;
                extoZ = vecDir.Normalized();
                Vector3d extoY = (extoZ.CrossProduct(extoX)).Normalized();
                csi = new CoordSys(this.CoordSys.PtOrg, extoX, extoY, extoZ);
            }
            else
            {
                // extoX is the in-plane perpendicular to vecDir and extoY is the in-plane part of
                // vecDir. extoY is passed as the first axis, so local X measures position along
                // the projected direction.
                Vector3d extoX = (extoZ.CrossProduct(vecDir)).Normalized();
                Vector3d extoY = (extoX.CrossProduct(extoZ)).Normalized();
                csi = new CoordSys(this.CoordSys.PtOrg, extoY, extoX, extoZ);
            }

            // Here csi maps local to world and cs maps world to local. The ring extents are
            // gathered in local coordinates and the two corners are mapped back with csi.
            CoordSys cs = csi.Inverse();

            // The extent starts from invalid points and grows with each ring's extent. The
            // returned segment runs between its two accumulated corner points.
            PLineSegment2d pl2d = new PLineSegment2d(Point2d.Invalid, Point2d.Invalid);
            foreach (Ring r in this.rings)
            {
                PLineSegment2d plr = r.ExtentInLocalWorld(cs);
                pl2d.AddPointToExtent(plr.PtStart);
                pl2d.AddPointToExtent(plr.PtEnd);
            }
            Point3d start = new Point3d(pl2d.PtStart);
            start = csi.TransformPoint(start);

            Point3d end = new Point3d(pl2d.PtEnd);
            end = csi.TransformPoint(end);

            extent = new LineSeg(start, end);
            return extent;
        }

        /// <summary>
        /// (EF) Split a profile into two profiles, using an open pline as the splitter. If the splitter is closed,
        /// contains arcs or has fewer than two vertices, the profile is returned unchanged as the third element
        /// </summary>
        /// <param name="splitter"> The polygon chain to use to split</param>
        /// <returns> An array of three plane profiles: the part above, the part below and the unchanged part. If there is
        /// no intersection with the profile or the pline is invalid, the first two plane profiles
        /// might be empty [no rings], but the coordsys would most likely be the same as the original
        /// profile rings, and we consider it a successful operation</returns>
        public PlaneProfile[] SplitByOpenPolygon(PLine splitter)
        {
            if (splitter.IsClosed())
            {
                // On every early exit the third element is this instance itself, not a copy, so
                // changes made to it through the result also change this profile.
                return new PlaneProfile[] {new PlaneProfile(this.CoordSys), new PlaneProfile(this.CoordSys), this };
            }

            if (splitter.ContainsArcSegment())
            {
                return new PlaneProfile[] { new PlaneProfile(this.CoordSys), new PlaneProfile(this.CoordSys), this };
            }

            if (splitter.GetVertexPoints.Count < 2)
            {
                return new PlaneProfile[] { new PlaneProfile(this.CoordSys), new PlaneProfile(this.CoordSys), this };
            }

            List<PlaneProfile> plpr = DecomposeIntoLumps();
            if (plpr == null)
            {
                return new PlaneProfile[] { new PlaneProfile(this.CoordSys), new PlaneProfile(this.CoordSys), this };
            }
            if (plpr.Count == 0)
            {
                return new PlaneProfile[] { new PlaneProfile(this.CoordSys), new PlaneProfile(this.CoordSys), this };
            }

            Point3d ptStartRing = splitter.GetVertexPoints.First();
            Point3d ptEndRing = splitter.GetVertexPoints.Last();
            if (ptStartRing.IsInvalid())
            {
                return new PlaneProfile[] { new PlaneProfile(this.CoordSys), new PlaneProfile(this.CoordSys), this };
            }
            if (ptStartRing == ptEndRing)
            {
                return new PlaneProfile[] { new PlaneProfile(this.CoordSys), new PlaneProfile(this.CoordSys), this };
            }
            if (ptEndRing.IsInvalid())
            {
                return new PlaneProfile[] { new PlaneProfile(this.CoordSys), new PlaneProfile(this.CoordSys), this };
            }

            PlaneProfile profileAbove = new PlaneProfile(this.CoordSys);
            
            // In this method csi holds the profile CoordSys and cs its inverse, which is the
            // reverse of the naming in IntersectPointsInternal.
            CoordSys csi = this.CoordSys;
            CoordSys cs = csi.Inverse();

            PlaneProfile profileBelow = new PlaneProfile(this.CoordSys);
            PlaneProfile profileUnchanged = new PlaneProfile(this.CoordSys);

            // Lumps whose first ring is missing or has fewer than two vertices are dropped. They
            // appear in none of the three results.
            foreach (PlaneProfile profLump in plpr.Where(l => l.rings.Count > 0 && l.rings[0].PLine != null && l.rings[0].PLine.GetVertexPoints.Count > 1))
            {
                Ring ringout = profLump.rings[0];

                PlaneProfile profLumpTestIn = new PlaneProfile(this.CoordSys, (new List<PLine>() { ringout.PLine } ));

                PointInProfileType index1 = profLumpTestIn.PointInProfile(ptStartRing);
                PointInProfileType index2 = profLumpTestIn.PointInProfile(ptEndRing);

                // Only the lump's outer ring is tested. If either end of the splitter lies
                // strictly inside that outline, the splitter cannot cross the lump from edge to
                // edge, so the lump is kept whole. An end that is OnRing does not count as inside.
                if (index1 == PointInProfileType.InProfile || index2 == PointInProfileType.InProfile)
                {
                    // The splitter does not cross the lump completely; add it to the rings that are left unchanged
                    profileUnchanged = profileUnchanged.UnitedWith(profLump);
                    continue;
                }
                else
                {
                    List<LineSeg> splitterSegments = new List<LineSeg>(splitter.GetVertexPoints.Count - 1);
                    for (int v = 0; v < splitter.GetVertexPoints.Count - 1; v++)
                    {
                        splitterSegments.Add(new LineSeg(splitter.GetVertexPoints[v], splitter.GetVertexPoints[v + 1]));
                    }

                    Ring linearapprox = profLump.rings[0];
                    Point3d ptStart = Point3d.Invalid;
                    Point3d ptEnd = Point3d.Invalid;

                    // ptStart is the first crossing of the first splitter segment that meets the
                    // outline, and ptEnd is the last crossing of the last such segment. Crossings
                    // in between are not used.
                    foreach (LineSeg lseg in splitterSegments)
                    {
                        Point3dCollection ptstmp = linearapprox.IntersectPoints(lseg);
                        if (ptstmp == null || ptstmp.Count == 0)
                        {
                            continue;
                        }
                        if (ptStart.IsInvalid())
                        {
                            ptStart = ptstmp.First();
                        }
                        ptEnd = ptstmp.Last();
                    }
                    
                    
                    if (ptStart.IsInvalid() || ptEnd.IsInvalid())
                    {
                        profileUnchanged = profileUnchanged.UnitedWith(profLump);
                        continue;
                    }

                    PLineSplitter psplitter = new PLineSplitter(splitter, cs);
                    List<PLineSegment2d> segsAbove = psplitter.Split(ptStart, ptEnd);
                    
                    PLineSplitter plprsplitter = new PLineSplitter(linearapprox, cs);
                    List<PLineSegment2d> secondHalf = plprsplitter.Split( ptEnd, ptStart );

                    if (segsAbove == null)
                    {
                        profileUnchanged = profileUnchanged.UnitedWith(profLump);
                        continue;
                    }
                    if (secondHalf == null)
                    {
                        profileUnchanged = profileUnchanged.UnitedWith(profLump);
                        continue;
                    }

                    // The splitter part from ptStart to ptEnd, followed by the outline part from
                    // ptEnd back to ptStart, forms one closed loop. The lump is then intersected
                    // with and subtracted by that loop, so its holes carry over into both results.
                    segsAbove.AddRange(secondHalf);
                    PLine plBelow = new PLine(segsAbove, csi);
                    PlaneProfile profileBelowLump = new PlaneProfile(this.CoordSys, new List<PLine>() { plBelow });

                    PlaneProfile profAbove = profLump.IntersectedWith(profileBelowLump);
                    PlaneProfile profBelow = profLump.SubtractedBy(profileBelowLump);

                    profileAbove = profileAbove.UnitedWith(profAbove);
                    profileBelow = profileBelow.UnitedWith(profBelow);

                }
            }

            return new PlaneProfile[] { profileAbove, profileBelow, profileUnchanged };
        }

        /// <summary>
        /// (EF) Split a profile into several lumps. A lump is a continuous region of a plane profile that is
        /// contiguous and connected by at least one point. Outline plines containing holes will have their
        /// holes listed as individual lumps. This is mainly used for visualization while creating a drawing
        /// E.g so the section cut lines etc. will be placed correctly instead of joining points from bodies
        /// that are not connected
        /// </summary>
        /// <returns>An Array of PlaneProfiles, each plane profile is a lump</returns>
        public List<PlaneProfile> DecomposeIntoLumps()
        {
            if (!this.IsProjectedAndResolved)
            {
                this.ProjectAndResolve();
            }
            if (!this.IsProjectedAndResolved)
            {
                return new List<PlaneProfile>() ; 
            }

            List<PlaneProfile> lumps = PlaneProfileClipper.DecomposeIntoLumps(this);
                    
            if (lumps == null)
            {
                return new List<PlaneProfile>();
            }

            foreach (PlaneProfile p in lumps)
            {
                // Lumps come straight from the clipper and are marked resolved, so queries on them
                // do not resolve them again. A failed resolve or decomposition gives an empty
                // list, never null.
                p.IsProjectedAndResolved = true;
            }

            return lumps;
        }

        /// <summary>
        /// (EF) Determines if the plane profile is a lump. A lump is a erpresentation of considering
        /// a given collection of intersecting plines as a single body. If the plines had holes, they
        /// are still considered a lump. If a plane profile had multiple plines that did not intersect each other,
        /// it would not be considered a lump
        /// </summary>
        /// <returns>True if profile is a single lump</returns>
        public bool IsALump()
        {
            bool bIsProjectedAndResolved = IsProjectedAndResolved;
            // Passing the current flag means an unresolved profile is resolved first and a
            // resolved one is trusted as it is.
            return IsALump(bIsProjectedAndResolved);
        }

        /// <summary>
        /// (EF) Determines if the plane profile is a lump. A lump is a erpresentation of considering
        /// a given collection of intersecting plines as a single body. If the plines had holes, they
        /// are still considered a lump. If a plane profile had multiple plines that did not intersect each other,
        /// it would not be considered a lump
        /// </summary>
        /// <param name="AssumeProjectedAndResolved">Pass false to project and resolve before proceeding, pass true to proceed assuming it is projected and resolved</param>
        /// <returns>True if profile is a single lump</returns>
        public bool IsALump(bool AssumeProjectedAndResolved)
        {
            if (!AssumeProjectedAndResolved)
            {
                if (!IsProjectedAndResolved)
                {
                    ProjectAndResolve();
                }
                if (!IsProjectedAndResolved)
                {
                    return false;
                }
            }

            if (rings.Count == 0)
            {
                return false;
            }
            // A lump needs a non-opening first ring followed only by openings, so this result
            // depends on the outline coming first in the ring order.
            if (rings[0].IsOpening)
            {
                return false;
            }
            if (rings.Count == 1)
            {
                return true;
            }
            // Make sure that all the rings are form other individual shapes
            bool bAllBodies = true;
            for (int i = 1; i < rings.Count; i++)
            {
                if (!rings[i].IsOpening)
                {
                    bAllBodies = false;
                    break;
                }
            }             

            return bAllBodies;
        }

        /// <summary>
        /// (EF) Checks to see if the plane profile is a lump, and if so, creates a single ring corresponding to the single
        /// pline with the *topology* of that plane profile. Dangling bits in the topology that do not pair off with other parts
        /// of the topology are ignored. Currently our implementation only allows a closed single pline without any non-intersecting holes.
        /// </summary>
        /// <returns>A Single Ring with open or closed pline object describing the unified topology, or returns null if it could not pair them off</returns>
        public Ring CreateSingleRingForLump()
        {
            bool bIsProjectedAndResolved = IsProjectedAndResolved;
            return CreateSingleRingForLump(bIsProjectedAndResolved);
        }

        /// <summary>
        /// (EF) Checks to see if the plane profile is a lump, and if so, creates a single ring corresponding to the single
        /// pline with the *topology* of that plane profile. Dangling bits in the topology that do not pair off with other parts
        /// of the topology are ignored. Currently our implementation only allows a closed single pline without any non-intersecting holes.
        /// </summary>
        /// <param name="AssumeProjectedAndResolved">Pass false to project and resolve before proceeding, pass true to proceed assuming it is projected and resolved</param>
        /// <param name="potentialBridgeSegments">List of segments that you might want to use to connect the rings</param>
        /// <returns>A Single Ring with open or closed pline object describing the unified topology, or returns null if it could not pair them off</returns>
        public Ring CreateSingleRingForLump(bool AssumeProjectedAndResolved, IList<LineSeg> potentialBridgeSegments=null)
        {
            if (!IsALump(AssumeProjectedAndResolved))
            {
                return null;
            }

            if (rings.Count == 0)
            {
                return null;
            }

            CoordSys cs = this.CoordSys;
            CoordSys csi = cs.Inverse();

            Ring retRing = rings[0];
            // ClockWiseArea is signed, so a positive product means a hole has the same winding as
            // the outline. For example, +50 and +4 give 200, and that hole is reversed so it winds
            // opposite to the outline.
            double dArea1 = retRing.ClockWiseArea();

            List<PLine> subPlines = new List<PLine>(rings.Count - 1);

            // See if you need to flip the pline, so that it becomes a hole in the original outer ring
            for (int i = 1; i < rings.Count; i++)
            {
                double dArea2 = rings[i].ClockWiseArea();
                bool bSameSides = (dArea1 * dArea2) > 0;
                // Holes are cloned before reversing, so the profile's own rings keep their
                // direction.
                PLine pl = rings[i].PLine.Clone() as PLine;
                if (bSameSides)
                {
                    pl.Reverse();
                }

                subPlines.Add(pl);
            }

            Ring r2 = retRing.CombinedIntoSingleRing(subPlines, cs, csi, potentialBridgeSegments);
            if (r2 != null)
            {
                retRing = r2;
            }
            // If combining fails, rings[0] itself is returned, not a copy.
            return retRing;
        }

        /// <summary>
        /// (EF) Reconstruct the arcs in the list of plines given, and use this to reinsert those arcs into the plane profile if they can fit them.
        /// This is usually coupled with a call to PLine.FilterOutArcs, in which the arcs are removed and then reapplied
        /// with a call to this function
        /// </summary>
        /// <param name="arcPlines"></param>
        /// <param name="allowedMidDeviation"></param>
        /// <param name="dOffset1">(Positive to expand the original external boundary, negative to shrink) -1 means no change, 0 means exact size from original,1 means expand by 1mm, </param>
        /// <param name="dOffset2">(Positive to shrink the original internal boundary, negative to expand) 1 means expand by 1mm. Ignored if dOffset1 is -1</param>
        public void ReconstructArcs(IEnumerable<PLine> arcPlines, double allowedMidDeviation, double dOffset1, double dOffset2)
        {
            CoordSys cs = this.CoordSys;
            CoordSys csi = cs.Inverse();

            PLineArcReconstructor reconstructor = new PLineArcReconstructor();
            reconstructor.AllowedMidDeviation = allowedMidDeviation;
            // dOffset1 and dOffset2 let the reconstructor match arcs against an outline that was
            // blown up or shrunk by those amounts.
            reconstructor.SetArcList(arcPlines, csi, dOffset1, dOffset2, true);

            foreach (Ring r in this.rings)
            {
                bool bIsVoid = r.PLine.IsVoid;
                // Reconstruct works in local coordinates through csi. Rings it cannot rebuild,
                // where it returns null, stay unchanged.
                ICollection<PLineSegment2d> re = reconstructor.Reconstruct(r.PLine, csi);
                if (re != null)
                {
                    r.PLine = new PLine(re, cs);
                    // A freshly built PLine does not carry the old void flag, so it is copied back
                    // here.
                    r.PLine.IsVoid = bIsVoid;
                }
            }
        }

        /// <summary>
        /// (EF) Reconstruct the arcs in the list of plines given, and use this to reinsert those arcs into the plane profile if they can fit them.
        /// This is usually coupled with a call to PLine.FilterOutArcs, in which the arcs are removed and then reapplied
        /// with a call to this function
        /// </summary>
        /// <param name="arcPlines"></param>
        /// <param name="allowedMidDeviation"></param>
        public void ReconstructArcs(IEnumerable<PLine> arcPlines, double allowedMidDeviation)
        {
            ReconstructArcs(arcPlines, allowedMidDeviation, 0, 0);
        }

        /// <summary>
        /// (EF) Same as invoking ReconstructArcs with default deviation specified in Tolerance.Global.MaxArcApproxDeviation
        /// </summary>
        /// <param name="arcPlines"></param>
        public void ReconstructArcs(IEnumerable<PLine> arcPlines)
        {
            ReconstructArcs(arcPlines, Tolerance.TheGlobal.MaxArcApproxDeviation, 0.0, 0.0);
        }

        /// <summary>
        /// (NA) Extend the profile by making sure the plane cut it by the plane given. This will be an
        /// indicator of the direction of the intended cut
        /// </summary>
        /// <param name="plCut"></param>
        /// <returns></returns>
        public bool CutBy(Plane plCut)
        {
            Line lCutIntersection = plCut.Intersect(new Plane(this.CoordSys.PtOrg, this.CoordSys.VecZ));
            // If the cut plane has no valid line of intersection with the profile plane, the
            // profile is left untouched and false is returned.
            if (lCutIntersection.IsInvalid())
            {
                return false;
            }
            LineSeg segOfCut = this.ExtentInDir(plCut.Normal);
            if (segOfCut.IsInvalid())
            {
                return false;
            }



            Vector3d vLineDir = lCutIntersection.VecX.Normalized();
            Vector3d vSideSideOnProfile = (vLineDir.CrossProduct(this.CoordSys.VecZ)).Normalized();
            // make sure it points towards the cut direction
            if (vSideSideOnProfile.DotProduct(plCut.Normal) < 0)
            {
                vSideSideOnProfile = -vSideSideOnProfile;
            }

            Vector3d vMaxDistanceDir = new Vector3d( segOfCut.PtEnd - (Vector3d)segOfCut.PtStart);
            // Make sure it points towards a similar direction as the cut direction
            if (vMaxDistanceDir.DotProduct(vSideSideOnProfile) < 0)
            {
                vMaxDistanceDir = -vMaxDistanceDir;
            }

            Point3d ptCenterSeg = segOfCut.PtMid();

            // The cut shape reaches 0.6 of the extent on each side of the extent midpoint, giving
            // a span of 1.2 times the extent. For example, an extent of length 10 puts the two
            // points 6 from the middle, 12 apart, so the shape overruns the profile on both ends.
            Point3d cutPtStart = ptCenterSeg - 0.6 * vMaxDistanceDir;
            Point3d cutPtEnd = ptCenterSeg + 0.6 * vMaxDistanceDir;

            Point3d clStart = lCutIntersection.ClosestPointTo(cutPtStart);
            Point3d clEnd = lCutIntersection.ClosestPointTo(cutPtEnd);

            Point3d shaveAndCutPtStart = cutPtEnd;
            // The fourth vertex equals cutPtEnd + clStart - clEnd, so the four points form a
            // parallelogram with its edge clStart-clEnd on the cut line. Subtracting it removes
            // the part of the profile on the side of that line where cutPtEnd lies.
            Point3d shaveAndCutPtEnd = cutPtEnd + (Vector3d)(clStart - (Vector3d)clEnd);

            PlaneProfile swipeCut = new PlaneProfile(new PLine(clStart, clEnd, shaveAndCutPtStart, shaveAndCutPtEnd));


            PlaneProfileBooleanType blType = PlaneProfileBooleanType.Difference;
            return this.ProjectAndResolveAndOffset(0.0, 0.0, swipeCut, blType, null);
        }

        /// <summary>
        /// (NA) Extend the profile by making sure the plane cut it by the plane given. This will be an
        /// indicator of the direction of the intended cut
        /// </summary>
        /// <param name="plCut"></param>
        /// <returns></returns>
        public PlaneProfile CuttedBy(Plane plCut)
        {
            PlaneProfile pNew = new PlaneProfile(this);
            // The result of CutBy is ignored, so on failure an unchanged copy is returned.
            pNew.CutBy(plCut);
            return pNew;
        }

        public void Simplify()
        {
            Simplify(Tolerance.TheGlobal.EqualPoint);
        }

        public void Simplify(double dMaxAllowedDeviation)
        {
            foreach (Ring r in rings)
            {
                // Replacing the plines does not clear the resolved flag.
                r.PLine = r.PLine.Simplified(dMaxAllowedDeviation, true);
            }
        }
    }    
}
