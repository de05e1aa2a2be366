using dralaLor;
using System;
using System.Linq;

namespace lordaLio.Geometry.SimpleBodyTools
{
    /// <summary>
    ///Class which extracts the <see cref="PlaneProfile"/> which lies on a <see cref="Plane"/>. This Data can only be accessed readonly through the <see cref="ContactFaceInPlaneExtractor.ResultProfile"/> property.
    ///As <see cref="SimpleBody"/> normal <see cref="SimpleBody"/> can be taken or the <see cref="SimpleBody.GetFaces"/> as the basis of the calculation
    /// </summary>
    internal class ContactFaceInPlaneExtractor
    {
        /// <summary>
        /// The profile is built lazily on first access of ResultProfile and cached after that.
        /// </summary>
        private Plane plane;
        private PLineCollection plineCollection; //has to be used as readonly
        private Tolerance tol; //uses this tolerance instead of Tolerance.Global

        private bool isCalculated; //just calculate it once
        public PlaneProfile ResultProfile
        {
            get
            {
                if(!isCalculated)
                {
                    // The flag is set before calculate runs, so a failing calculation is not
                    // retried and later reads return whatever resultProfile holds.
                    this.isCalculated = true;
                    calculate();
                }
                // Stays null when no face lies in the plane or the inputs are empty or invalid.
                return this.resultProfile;
            }
        }
        private PlaneProfile resultProfile;

        /// <summary>
        /// Constructor of the Class ContactFaceExtractor, which gets called with a <see cref="SimpleBody"/> as the basis of the profile calculation
        /// </summary>
        /// <param name="plane">the <see cref="Plane"/> on which the <see cref="ResultProfile"/> lies</param>
        /// <param name="body">the <see cref="SimpleBody"/> to use as the Basis. The <see cref="SimpleBody.GetFaces"/> method is used to retrieve the <see cref="PLineCollection"/> </param>
        /// <param name="dTolerancePoint">the tolerance to use for material calculations. Usually you can use the <see cref="Tolerance.EqualPoint"/> of your local <see cref="Tolerance"/></param>
        /// <param name="dToleranceVector">the tolerance to use for normal vector calculations. Usually you can use the <see cref="Tolerance.EqualVector"/> of your local <see cref="Tolerance"/></param>
        public ContactFaceInPlaneExtractor(Plane plane, double dTolerancePoint, double dToleranceVector, SimpleBody body)
        {
            this.plane = plane;
            this.tol = new Tolerance() { EqualPoint = dTolerancePoint, EqualVector = dToleranceVector };
            this.plineCollection = body.GetFaces();
            this.isCalculated = false;
            this.resultProfile = null;
        }
        /// <summary>
        /// Constructor of the Class ContactFaceExtractor, which gets called with a <see cref="PLineCollection"/> as the basis of the profile calculation
        /// </summary>
        /// <param name="plane">the <see cref="Plane"/> on which the <see cref="ResultProfile"/> lies</param>
        /// <param name="plineCollection">the <see cref="PLineCollection"/> to use as the Basis</param>
        /// <param name="dTolerancePoint">the tolerance to use for material calculations. Usually you can use the <see cref="Tolerance.EqualPoint"/> of your local <see cref="Tolerance"/></param>
        /// <param name="dToleranceVector">the tolerance to use for normal vector calculations. Usually you can use the <see cref="Tolerance.EqualVector"/> of your local <see cref="Tolerance"/></param>
        public ContactFaceInPlaneExtractor(Plane plane, double dTolerancePoint, double dToleranceVector, PLineCollection plineCollection)
        {
            this.plane = plane;
            this.tol = new Tolerance() { EqualPoint = dTolerancePoint, EqualVector = dToleranceVector };
            this.plineCollection = plineCollection;
            this.isCalculated = false;
            this.resultProfile = null;
        }

        /// <summary>
        /// Internally called calculate function.
        /// </summary>
        private void calculate()
        {
            if(this.plineCollection == null || this.plineCollection.Count == 0 || plane == null || this.plane.IsInvalid()) return;
            Vector3d dirPlaneNormal = plane.Normal;

            foreach(PLine curPLine in this.plineCollection)
            {
                // Faces with fewer than 3 vertices have no defined normal and are skipped.
                if(curPLine == null || curPLine.IsInvalid() || curPLine.GetVertexPoints.Count < 3) continue;
                Vector3d dirNormalizedPLine = curPLine.Normal().Normalized();
                
                // Faces facing either way count, so coplanar faces of either orientation are
                // gathered.
                if(dirNormalizedPLine.Equals(dirPlaneNormal, this.tol) || dirNormalizedPLine.Equals(-dirPlaneNormal, this.tol))
                {
                    bool willBeAdded = true;
                    foreach(var pt in curPLine.GetVertexPoints)
                    {
                        // A parallel face is kept only if every vertex lies within the point
                        // tolerance of the plane, measured as distance along the normal from
                        // PtOrg.
                        if(!Tolerance.AreValuesEqual(dirPlaneNormal.DotProduct(pt - plane.PtOrg), 0, this.tol.EqualPoint))
                        {
                            willBeAdded = false;
                            break;
                        }
                    }
                    if(willBeAdded)
                    {
                        // The profile is created only when the first matching face is found.
                        if(this.resultProfile == null) this.resultProfile = new PlaneProfile(plane);
                        this.resultProfile.Add(curPLine);
                    }
                }
            }
            if (this.resultProfile != null)
            {
                // Runs once, after all faces are collected, so the whole set is resolved together.
                this.resultProfile.ProjectAndResolve();
            }
        }
    }
}
