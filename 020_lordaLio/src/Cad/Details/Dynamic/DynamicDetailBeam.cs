/*
 * Models a beam in a dynamic detail whose size and position can follow context parameters and up
 * to four anchor planes. Each parameter binding names a BeamSection property and a context
 * parameter. Update applies the bindings first through reflection, then snaps the position against
 * each anchor plane, fills unset sides from the beam's own default planes, and rebuilds Thickness,
 * Width and Position from the four corner intersections. ToMap serialises the beam, its anchors
 * and its bindings, and CopyFrom copies them into another instance.
 */
namespace lordaLio.Cad.Details.Dynamic
{
    using lordaLio.Collections;
    using lordaLio.Geometry;
    using System;
    using System.Collections.Generic;
    using System.Reflection;

    [Obsolete("The detail API have been moved to hsbDetails.dll")]
    public class DynamicDetailBeam : DetailBeam, IDynamicDetailItem
    {
        #region Private Fields

        /// <summary>
        /// Backs NegX; the four field names do not match the axis names: NegX is bottom, NegY is
        /// right, PosX is top and PosY is left.
        /// </summary>
        private Anchor bottom;
        /// <summary>
        /// Written to the map as Handle; it is random Guid text unless the internal constructor
        /// supplies it.
        /// </summary>
        private string handle;
        private Anchor left;
        /// <summary>
        /// Each binding copies a context parameter into a BeamSection property at the start of
        /// Update; ParameterBindings exposes this list directly, so callers add to it in place.
        /// </summary>
        private List<ParameterBinding> parameterBindings = new List<ParameterBinding>();
        private Anchor right;
        private Anchor top;

        #endregion Private Fields

        #region Public Constructors

        public DynamicDetailBeam()
            : this(DetailLibrary.DefaultUnitSystem)
        {
        }

        public DynamicDetailBeam(UnitSystem unitSystem)
            : base(unitSystem)
        {
            this.handle = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Runs the Guid-generating constructor chain with the default unit system first, then
        /// overwrites both the handle and the unit system with the supplied values.
        /// </summary>
        internal DynamicDetailBeam(string handle, UnitSystem unitSystem)
            : this()
        {
            this.handle = handle;
            this.UnitSystem = unitSystem;
        }

        #endregion Public Constructors

        #region Public Properties

        public string Handle { get { return this.handle; } }

        public IList<ParameterBinding> ParameterBindings
        {
            get { return this.parameterBindings; }
        }

        /// <summary>
        /// These four properties read and write the same fields as the AnchorXxxTo methods; a null
        /// anchor means Update uses the beam's default plane for that side.
        /// </summary>
        public Anchor NegX
        {
            get { return this.bottom; }
            set { this.bottom = value; }
        }

        public Anchor NegY
        {
            get { return this.right; }
            set { this.right = value; }
        }

        public Anchor PosX
        {
            get { return this.top; }
            set { this.top = value; }
        }

        public Anchor PosY
        {
            get { return this.left; }
            set { this.left = value; }
        }

        #endregion Public Properties

        #region Public Methods

        public DynamicDetailBeam AnchorNegXTo(Anchor anchor)
        {
            this.bottom = anchor;
            return this;
        }

        public DynamicDetailBeam AnchorNegYTo(Anchor anchor)
        {
            this.right = anchor;
            return this;
        }

        public DynamicDetailBeam AnchorPosXTo(Anchor anchor)
        {
            this.top = anchor;
            return this;
        }

        public DynamicDetailBeam AnchorPosYTo(Anchor anchor)
        {
            this.left = anchor;
            return this;
        }

        /// <summary>Creates a deep copy of the given beam.</summary>
        /// <returns>An exact copy of the original instance.</returns>
        public override object Clone()
        {
            // The new instance keeps the fresh Guid handle from its constructor, because CopyFrom
            // does not copy the handle, so the clone's Handle differs from the source's.
            DynamicDetailBeam clone = new DynamicDetailBeam();
            clone.CopyFrom(this);
            return clone;
        }

        /// <summary>Sets the source object's properties to this instance.</summary>
        /// <param name="beam">Source beam object for the copy.</param>
        public override void CopyFrom(DetailBeam beam)
        {
            base.CopyFrom(beam);

            // With a plain DetailBeam source only base state is copied, and this beam's bindings
            // and anchors stay as they were.
            if (beam is DynamicDetailBeam)
            {
                DynamicDetailBeam dynamicBeam = beam as DynamicDetailBeam;
                // Clearing first replaces the bindings instead of appending to them; each one is
                // rebuilt as a new ParameterBinding, so later edits to one beam's bindings do not
                // reach the other beam.
                this.parameterBindings.Clear();

                foreach (ParameterBinding binding in dynamicBeam.parameterBindings)
                {
                    this.parameterBindings.Add(new ParameterBinding(binding.PropertyName, binding.ParameterName));
                }

                // Anchors are assigned by reference, so both beams share the same anchor objects.
                this.NegX = dynamicBeam.NegX;
                this.NegY = dynamicBeam.NegY;
                this.PosX = dynamicBeam.PosX;
                this.PosY = dynamicBeam.PosY;
            }
        }

        /// <summary>Serialises the beam instance to a map.</summary>
        /// <returns>
        /// Map instance representing the serialised version of this beam instance.
        /// </returns>
        public override HsbMap ToMap()
        {
            HsbMap beamMap = new HsbMap("Beam", MapType.Object);
            beamMap.UnitSystem = this.UnitSystem;

            beamMap.Add("Handle", this.handle.ToString(), true);

            DetailBeamCode beamCode = new DetailBeamCode();
            beamCode.Code = this.Code;
            beamCode.Grade = this.Beam.Grade;
            beamCode.Material = this.Beam.Material;
            beamCode.StraightCut = this.LengthCorrection;
            beamCode.UseOnTable = this.Machine;
            beamCode.WindowCode = this.WindowCode;
            beamCode.AllowNailing = this.Nail;
            beamCode.BottomPlate = this.IsSolePlate;

            beamMap.Add("BeamCode", beamCode.ToString());

            // Builds a diagonal of the beam's rectangle. Local vecZ is world X (width) and vecX is
            // world Y (thickness), so pt1 is origin + (width/2, -thickness/2) and pt2 is origin +
            // (-width/2, thickness/2). The segment is then rotated about world Z through the
            // origin by Angle converted to degrees. Example: position (0,0), width 100, thickness
            // 50 and angle 0 give X1=50, Y1=-25, X2=-50, Y2=25.
            Point3d ptOrg = new Point3d(this.XPosition, this.YPosition, 0);
            Vector3d vecX = new Vector3d(0, 1, 0);
            Vector3d vecZ = new Vector3d(1, 0, 0);
            Point3d pt1 = ptOrg + vecZ * this.Beam.Width / 2 - vecX * this.Beam.Thickness / 2;
            Point3d pt2 = ptOrg - vecZ * this.Beam.Width / 2 + vecX * this.Beam.Thickness / 2;
            LineSeg axis = new LineSeg(pt1, pt2);
            CoordSys rotation = CoordSys.NewRotation(UnitSystem.ConvertAngleUnit(this.UnitSystem.AngleUnit, AngleUnit.Degrees, this.Angle), Vector3d.WorldZ, ptOrg);
            axis.TransformBy(rotation);

            beamMap.Add("X1", axis.PtStart.X, UnitType.Length);
            beamMap.Add("Y1", axis.PtStart.Y, UnitType.Length);
            beamMap.Add("X2", axis.PtEnd.X, UnitType.Length);
            beamMap.Add("Y2", axis.PtEnd.Y, UnitType.Length);

            beamMap.Add("Name", this.Beam.Name);
            beamMap.Add("Label", this.Beam.Label);
            beamMap.Add("SubLabel", this.Beam.SubLabel);
            beamMap.Add("SubLabel2", this.Beam.SubLabel2);
            beamMap.Add("Information", this.Beam.Information);
            beamMap.Add("Type", (int)this.Beam.Type);
            beamMap.Add("Material", this.Beam.Material);
            beamMap.Add("Grade", this.Beam.Grade);

            // Only anchors that are set are written, each renamed posXAnchor, negXAnchor,
            // posYAnchor or negYAnchor after the side it serves, so an unanchored side has no
            // entry.
            HsbMap anchorsMap = new HsbMap("Anchors");

            if (this.top != null)
            {
                HsbMap topAnchor = this.top.ToMap();
                topAnchor.SetMapName("posXAnchor");
                anchorsMap.Add(topAnchor);
            }

            if (this.bottom != null)
            {
                HsbMap bottomAnchor = this.bottom.ToMap();
                bottomAnchor.SetMapName("negXAnchor");
                anchorsMap.Add(bottomAnchor);
            }

            if (this.left != null)
            {
                HsbMap leftAnchor = this.left.ToMap();
                leftAnchor.SetMapName("posYAnchor");
                anchorsMap.Add(leftAnchor);
            }

            if (this.right != null)
            {
                HsbMap rightAnchor = this.right.ToMap();
                rightAnchor.SetMapName("negYAnchor");
                anchorsMap.Add(rightAnchor);
            }

            beamMap.Add(anchorsMap);

            // The ParameterBinding[] map is left out entirely when there are no bindings.
            if (this.parameterBindings.Count > 0)
            {
                HsbMap bindingsMap = new HsbMap("ParameterBinding[]");

                foreach (ParameterBinding binding in this.parameterBindings)
                {
                    HsbMap bindingMap = new HsbMap("ParameterBinding");
                    bindingMap.Add("ParameterName", binding.ParameterName);
                    bindingMap.Add("PropertyName", binding.PropertyName);
                    bindingsMap.Add(bindingMap);
                }

                beamMap.Add(bindingsMap);
            }

            return beamMap;
        }

        public void Update(DetailContext context)
        {
            // Bindings are resolved first so that Width and Thickness taken from the context are
            // already in place for the half-size offsets below.
            this.ResolveParameterBindings(context);

            Plane planePosX = null;
            Plane planeNegX = null;
            Plane planePosY = null;
            Plane planeNegY = null;

            // Each set anchor moves Position along VecY or VecX to where that line meets the
            // anchor plane. It then backs off by half the thickness or width, so the beam's face,
            // not its centre, lies on the plane. The steps run PosY, NegY, PosX, NegX, so when
            // both anchors on one axis are set, the later one decides this interim position.
            if (this.PosY != null)
            {
                planePosY = this.PosY.GetPlane(context);

                if (planePosY != null)
                {
                    Line line = new Line(new Point3d(this.Position), this.VecY);
                    Point3d position = line.Intersect(planePosY) - (this.VecY * this.Beam.Thickness / 2);
                    this.Position = new Point2d(position.X, position.Y);
                }
            }
            if (this.NegY != null)
            {
                planeNegY = this.NegY.GetPlane(context);

                if (planeNegY != null)
                {
                    Line line = new Line(new Point3d(this.Position), this.VecY);
                    Point3d position = line.Intersect(planeNegY) + (this.VecY * this.Beam.Thickness / 2);
                    this.Position = new Point2d(position.X, position.Y);
                }
            }
            if (this.PosX != null)
            {
                planePosX = this.PosX.GetPlane(context);

                if (planePosX != null)
                {
                    Line line = new Line(new Point3d(this.Position), this.VecX);
                    Point3d position = line.Intersect(planePosX) - (this.VecX * this.Beam.Width / 2);
                    this.Position = new Point2d(position.X, position.Y);
                }
            }
            if (this.NegX != null)
            {
                planeNegX = this.NegX.GetPlane(context);

                if (planeNegX != null)
                {
                    Line line = new Line(new Point3d(this.Position), this.VecX);
                    Point3d position = line.Intersect(planeNegX) + (this.VecX * this.Beam.Width / 2);
                    this.Position = new Point2d(position.X, position.Y);
                }
            }

            // Fill in default anchor values.

            if (this.PosY == null || planePosY == null)
            {
                // A missing anchor, or one whose GetPlane returned null, falls back to the beam's
                // own side plane from BeamAnchor, built from the position reached so far.
                planePosY = new BeamAnchor(this).PosY().GetPlane(context);
            }

            if (this.NegY == null || planeNegY == null)
            {
                planeNegY = new BeamAnchor(this).NegY().GetPlane(context);
            }

            if (this.PosX == null || planePosX == null)
            {
                planePosX = new BeamAnchor(this).PosX().GetPlane(context);
            }

            if (this.NegX == null || planeNegX == null)
            {
                planeNegX = new BeamAnchor(this).NegX().GetPlane(context);
            }

            // Each corner is the origin of the intersection of one X plane with one Y plane.
            // Thickness becomes the corner distance along planePosX and Width the distance along
            // planeNegY, so a beam anchored on both sides of an axis is resized to span between
            // the two planes.
            Point3d bottomLeft = planePosX.Intersect(planeNegY).PtOrg;
            Point3d topLeft = planePosX.Intersect(planePosY).PtOrg;
            Point3d topRight = planeNegX.Intersect(planePosY).PtOrg;
            Point3d bottomRight = planeNegX.Intersect(planeNegY).PtOrg;

            this.Beam.Thickness = bottomLeft.DistanceTo(topLeft);
            this.Beam.Width = bottomLeft.DistanceTo(bottomRight);

            // The new centre is the midpoint of the bottomLeft to topRight diagonal.
            Point3d position3d = new LineSeg(bottomLeft, topRight).PtMid();
            this.Position = new Point2d(position3d.X, position3d.Y);
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Looks up each binding's ParameterName in context.Parameters exactly as stored, with no
        /// case change, and if found sets the public BeamSection property of that name on this.Beam
        /// through reflection. Unknown parameters and unknown property names are skipped silently;
        /// a value whose type does not fit the property makes PropertyInfo.SetValue throw.
        /// </summary>
        private void ResolveParameterBindings(DetailContext context)
        {
            Type sectionType = typeof(BeamSection);

            foreach (ParameterBinding binding in this.parameterBindings)
            {
                object value;

                if (context.Parameters.TryGetValue(binding.ParameterName, out value))
                {
                    PropertyInfo property = sectionType.GetProperty(binding.PropertyName);

                    if (property != null)
                    {
                        property.SetValue(this.Beam, value, null);
                    }
                }
            }
        }

        #endregion Private Methods
    }
}
