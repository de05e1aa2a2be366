using lordaLio.Collections;
using lordaLio.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;

namespace lordaLio.BraneFen
{
    /// <summary>
    /// Represents a sheet element for 2D or 3D cutting operations
    /// </summary>
    public class Sheet : GenBeam
    {
        /// <summary>
        /// Parameterless constructor used only by Clone, which then copies every member over the
        /// null-handle instance.
        /// </summary>
        private Sheet()
            : this(Handle.NullHandle)
        {
        }

        private PLine envelope; // the contour of the sheet
        private PLineCollection openings = new PLineCollection();

        /// <summary>
        /// Negative means "not yet computed"; Area recomputes lazily on the next read and caches
        /// the result.
        /// </summary>
        private double area = -1.0;

        internal Sheet(Handle handle)
            : base(handle)
        { }
        /// <summary>
        /// Creates a sheet from a hsbMap
        /// </summary>
        /// <param name="sheetMap">A hsbMap containing the sheet information with key "Sheet"</param>
        /// <param name="parentProject">The parent project which holds the sheet.</param>
        public Sheet(HsbMap sheetMap, Project parentProject)
            : base(sheetMap, parentProject)
        { }

        /// <summary>
        /// Builds the solid from the outline extruded along VecZ by Height, falling back to the
        /// base body when the outline is missing, VecZ is invalid or zero-length, or the height is
        /// zero.
        /// </summary>
        protected override IBody GetBody()
        {
            PLine envelope = Envelope;
            Vector3d vecZ = VecZ;
            double height = Height;
            var profile = PlaneProfile();
            // A profile that is a single lump is rebuilt into one ring, so openings are folded
            // into the extruded outline.
            if (profile != null && profile.IsALump())
            {
                envelope = profile.CreateSingleRingForLump().PLine;
                // The outline lies mid-thickness in the sheet's coordinate system; shifting it
                // back by half the height makes the extrusion span the full thickness. For
                // example, a height of 20 moves the outline 10 against VecZ.
                envelope.TransformBy(-0.5 * height * vecZ);
            }
            SimpleBody simpleBody = null;

            if (envelope != null && !vecZ.IsInvalid() && !vecZ.IsZeroLength() && !Tolerance.IsValueZero(height))
            {
                simpleBody = new SimpleBody(envelope, vecZ * height, CoordSys);
            }

            if (simpleBody != null)
                return simpleBody;
            else
                return base.GetBody();
        }

        /// <summary>
        /// Missing keys leave the envelope null and the area at -1, which makes Area recompute
        /// later; the openings are only replaced when the named list exists.
        /// </summary>
        private static void LoadSheetFromMap(HsbMap sheetMap, Sheet sheet)
        {
            sheet.Envelope = sheetMap.Get<PLine>("plEnvelope", null);
            sheet.area = sheetMap.Get<double>("Area", -1);

            HsbMap openings;
            if (sheetMap.TryGetNamedMap("PLine[]", "plOpenings", out openings))
            {
                sheet.openings = new PLineCollection(openings.GetEntries<PLine>());
            }
        }

        protected override void FromMap(HsbMap map)
        {
            // The base data sits in a nested "GenBeam" map, while the sheet's own keys are read
            // from the outer map.
            base.FromMap(map.GetMap("GenBeam"));
            LoadSheetFromMap(map, this);
        }

        internal Sheet(Handle handle, IBody body)
            : this(handle)
        {
            // Only the body is set, so the envelope stays null and CalculateArea falls back to the
            // solid dimensions.
            RealBody = body;
        }

        /// <summary>
        /// Sheet from a Planprofile and a trhickness
        /// </summary>
        /// <param name="planeProfile">The Profile from which the body will be created. The Profile will be transformed if it doesn't lie in the XY-Plane.</param>
        /// <param name="thickness">The thickness of the sheet</param>
        public Sheet(PlaneProfile planeProfile, double thickness)
            : this(planeProfile, thickness, false)
        {
        }

        /// <summary>
        /// Sheet from a Planprofile and a trhickness
        /// </summary>
        /// <param name="planeProfile">The Profile from which the body will be created</param>
        /// <param name="thickness">The thickness of the sheet</param>
        /// <param name="bUseCoordSysOfPlaneProfile">if true, the sheet will have the same CoordSys als the given <paramref name="planeProfile"/></param>
        public Sheet(PlaneProfile planeProfile, double thickness, bool bUseCoordSysOfPlaneProfile)
            : this(Handle.NullHandle, planeProfile, thickness, bUseCoordSysOfPlaneProfile)
        { }

        /// <summary>
        /// Sheet from a Planprofile and a trhickness with given NetElement Handle.
        /// </summary>
        /// <param name="handle">Netelement Handle for Net to Gross update.</param>
        /// <param name="planeProfile">The Profile from which the body will be created</param>
        /// <param name="thickness">The thickness of the sheet</param>
        /// <param name="bUseCoordSysOfPlaneProfile">if true, the sheet will have the same CoordSys als the given <paramref name="planeProfile"/></param>
        public Sheet(Handle handle, PlaneProfile planeProfile, double thickness, bool bUseCoordSysOfPlaneProfile)
            : this(handle)
        {
            // With its own coordinate system, the profile is first projected and resolved into
            // that plane before its rings are read.
            if (bUseCoordSysOfPlaneProfile)
            {
                planeProfile.ProjectAndResolve();
            }
            Ring[] allRings = planeProfile.AllRings();

            // The first non-opening ring becomes the envelope; if the profile has no such ring,
            // ElementAt throws.
            PLine pLine = allRings.Where(r => !r.IsOpening).ElementAt(0).PLine;

            Envelope = pLine;
            IEnumerable<PLine> openings = allRings.Where(r => r.IsOpening).Select(r => r.PLine);
            this.openings = new PLineCollection(openings);
            CoordSys = planeProfile.CoordSys;
            // Height is set early because the body used for the dimensions below depends on it; it
            // is then overwritten with the measured thickness.
            Height = thickness;
            var simpleBody = new SimpleBody(pLine, pLine.Normal() * thickness);
            if (bUseCoordSysOfPlaneProfile)
            {
                var ptOrg = simpleBody.CoordSys.PtOrg;
                CoordSys = new CoordSys(ptOrg, planeProfile.CoordSys.VecX, planeProfile.CoordSys.VecY, planeProfile.CoordSys.VecZ);
            }
            else
            {
                CoordSys = simpleBody.CoordSys.Clone() as CoordSys;
            }
            // Reference point and solid centre both follow the new origin.
            SolidCentre = PtOrg;
            PtRef = PtOrg;
            // Dimensions are measured from the body along the final axes, so they always match
            // CoordSys rather than the raw inputs.
            Length = RealSimpleBody.GetDimensionInDirection(CoordSys.VecX);
            Width = RealSimpleBody.GetDimensionInDirection(CoordSys.VecY);
            Height = RealSimpleBody.GetDimensionInDirection(CoordSys.VecZ);
            SolidLength = Length;
            SolidHeight = Height;
            SolidWidth = Width;
        }
        
        /// <summary>
        /// Sheet with a given NetElement Handle.
        /// </summary>
        /// <param name="origin">Origin of the Sheet.</param>
        /// <param name="vecX">VecX.</param>
        /// <param name="vecY">VecY.</param>
        /// <param name="vecZ">VecZ.</param>
        /// <param name="length">Length.</param>
        /// <param name="width">Width.</param>
        /// <param name="height">Height.</param>
        /// <param name="xFlag">Flag - RefNo.</param>
        /// <param name="yFlag">Flag - Technical name.</param>
        /// <param name="zFlag">Flag - ArtNr.</param>
        public Sheet(Handle handle, Point3d origin, Vector3d vecX, Vector3d vecY, Vector3d vecZ, double length,
                     double width, double height, double xFlag = 0.0, double yFlag = 0.0, double zFlag = 0.0)
            : this(handle)
        {
            Initialise(origin, vecX, vecY, vecZ, length, width, height, xFlag, yFlag, zFlag);
            // Builds a rectangular outline on the bottom face, centred on PtOrg. For example,
            // length 2000 and width 1000 give corners at ±1000 along VecX and ±500 along VecY,
            // offset half the height against VecZ.
            var profileLine = new PLine(VecZ);
            profileLine.AddVertex(PtOrg - (Length / 2.0) * VecX - (Width / 2.0) * VecY - (Height / 2.0) * VecZ);
            profileLine.AddVertex(PtOrg + (Length / 2.0) * VecX - (Width / 2.0) * VecY - (Height / 2.0) * VecZ);
            profileLine.AddVertex(PtOrg + (Length / 2.0) * VecX + (Width / 2.0) * VecY - (Height / 2.0) * VecZ);
            profileLine.AddVertex(PtOrg - (Length / 2.0) * VecX + (Width / 2.0) * VecY - (Height / 2.0) * VecZ);

            profileLine.Close();
            // The field is assigned directly, so no change notification is raised; the area is
            // still -1 at this point.
            envelope = profileLine;
        }

        /// <summary>
        /// Sheet.
        /// </summary>
        /// <param name="origin">Origin of the Sheet.</param>
        /// <param name="vecX">VecX.</param>
        /// <param name="vecY">VecY.</param>
        /// <param name="vecZ">VecZ.</param>
        /// <param name="length">Length.</param>
        /// <param name="width">Width.</param>
        /// <param name="height">Height.</param>
        /// <param name="xFlag">Flag - RefNo.</param>
        /// <param name="yFlag">Flag - Technical name.</param>
        /// <param name="zFlag">Flag - ArtNr.</param>
        public Sheet(Point3d origin, Vector3d vecX, Vector3d vecY, Vector3d vecZ, double length,
                     double width, double height, double xFlag, double yFlag, double zFlag)
            : this(Handle.NullHandle, origin, vecX, vecY, vecZ, 
                     length, width, height, xFlag, yFlag, zFlag)
        {
        }
        
        /// <summary>
        /// Sheet.
        /// </summary>
        /// <param name="origin">Origin of the Sheet.</param>
        /// <param name="vecX">VecX.</param>
        /// <param name="vecY">VecY.</param>
        /// <param name="vecZ">VecZ.</param>
        /// <param name="length">Length.</param>
        /// <param name="width">Width.</param>
        /// <param name="height">Height.</param>
        public Sheet(Point3d origin, Vector3d vecX, Vector3d vecY, Vector3d vecZ, double length,
                     double width, double height)
            : this(Handle.NullHandle, origin, vecX, vecY, vecZ, length, width, height, 0.0, 0.0, 0.0)
        {
        }

        /// <summary>
        /// Cached area; it is computed on the first read and after InvalidateArea.
        /// </summary>
        [UnitType(UnitType.Area)]
        public double Area
        {
            get
            {
                if (area < 0)
                {
                    area = CalculateArea();
                }
                return area;
            }
        }

        /// <summary>
        /// Marks <see cref="Area"/> as invalid so it will be recalculated next time.
        /// </summary>
        public void InvalidateArea()
        {
            area = -1;
        }

        public PLine Envelope
        {
            get { return envelope; }
            set
            {
                // Reference comparison; assigning the same instance neither clears the area nor
                // raises a change.
                if (envelope == value) return;
                envelope = value;
                InvalidateArea();

                OnPropertyChanged("Envelope");
            }
        }

        /// <summary>
        /// True only for a four-vertex outline whose consecutive edges are perpendicular after
        /// simplification with tolerance 0.1.
        /// </summary>
        public bool IsSquared()
        {
            // The vertex count includes the closing point, so this count is taken before
            // simplification.
            if (envelope.VertexPoints(true).Count != 4)
            {
                return false;
            }
            Point3dCollection points = envelope.Simplified(0.1, true).VertexPoints(false);
            Point3d prev = points.First();
            // Only the corners between interior points are checked; the loop stops before the last
            // point.
            for (int i = 1; i < points.Count - 1; ++i)
            {
                Point3d pointAt = points[i];
                Point3d nextPoint = points[i + 1];
                var dirIn = new Vector3d(pointAt - prev);
                dirIn.Normalize();
                var dirOut = new Vector3d(nextPoint - pointAt);
                dirOut.Normalize();
                if (!dirIn.IsPerpendicularTo(dirOut))
                {
                    return false;
                }
                prev = pointAt;
            }
            return true;
        }

        /// <summary>
        /// Sets the PlaneProfile which is the envelope and all openings.
        /// </summary>
        /// <param name="planeProfile">A <see cref="PlaneProfile"/></param>
        public bool SetPlaneProfile(PlaneProfile planeProfile)
        {
            // Works on a clone so the caller's profile keeps its own coordinate system.
            PlaneProfile pp2 = planeProfile.Clone() as PlaneProfile;
            pp2.CoordSys = CoordSys.Clone() as CoordSys;
            pp2.ProjectAndResolve();
            var outerLump = pp2.DecomposeIntoLumps();
            if (outerLump.Count != 1)
                return false;
            Ring[] rings = outerLump.First().AllRings();

            if (!rings.Any())
                return false;

            // The first ring of the lump is taken as the outline, and all later rings as openings.
            Envelope = rings.ElementAt(0).PLine;
            openings = new PLineCollection(rings.Skip(1).Select(r => r.PLine));

            // The origin is moved to the centre of the outline's bounding box in the sheet axes,
            // keeping it in line with the box-built constructor.
            var midPoint = Envelope.GetVertexPoints.BoundingBoxDiagonal(CoordSys).PtMid();
            CoordSys.PtOrg = midPoint;
            SolidCentre = midPoint;
            PtRef = midPoint;
            // Rings are shifted half the thickness against VecZ, to the same face the other
            // constructors use.
            Vector3d vecMoveBack = -0.5 * Height * CoordSys.VecZ;
            Envelope.TransformBy(vecMoveBack);
            openings.ToList().ForEach(o => o.TransformBy(vecMoveBack));


            // The body must be rebuilt before the dimensions below are measured from it.
            InvalidateBody();

            Length = RealSimpleBody.GetDimensionInDirection(CoordSys.VecX);
            Width  = RealSimpleBody.GetDimensionInDirection(CoordSys.VecY);
            Height = RealSimpleBody.GetDimensionInDirection(CoordSys.VecZ);
            SolidLength = Length;
            SolidHeight = Height;
            SolidWidth = Width;

            return true;
        }

        /// <summary>
        /// Converts the <see cref="Sheet.Envelope"/> and the <see cref="Sheet.Openings"/> to a <see cref="PlaneProfile"/>.
        /// </summary>
        public PlaneProfile PlaneProfile()
        {
            // Openings are cloned and marked as voids, and the envelope is copied as solid, so the
            // sheet's own rings are never modified here.
            var plCollection = new PLineCollection();
            if (Openings != null)
            {
                var openingsClone = Openings.Clone() as PLineCollection;
                foreach (PLine opening in openingsClone)
                {
                    opening.IsVoid = true;
                }
                plCollection = new PLineCollection(openingsClone);
            }

            if (Envelope != null)
            {
                var envelopeClone = new PLine(Envelope) {IsVoid = false};
                plCollection.Add(envelopeClone);
            }
            return new PlaneProfile(CoordSys, plCollection);
        }


        public PLineCollection Openings
        {
            get { return openings; }
        }

        public override HsbMap ToUpdateMap()
        {
            // An entity that was never written is sent in full; otherwise only the base changes
            // and an envelope that changed.
            if (IsNewEntity)
                return ToMap();

            var map = new HsbMap("Sheet", MapType.Object);
            map.Add("MAV", 1);
            map.Add(base.ToUpdateMap());
            if (PropertyHasChanged("Envelope") && Envelope != null)
                map.Add("plEnvelope", Envelope);

            return map;
        }

        public override HsbMap ToMap()
        {
            var map = new HsbMap(MapType.Object);
            map.UnitSystem = UnitSystem;
            map.Add("MAV", 1);
            map.Add(base.ToMap());
            if (Envelope != null)
                map.Add("plEnvelope", Envelope.Clone() as PLine);

            // Openings are written as an anonymous list keyed "PLine[]" and named "plOpenings",
            // the same form LoadSheetFromMap reads back.
            if (openings.Count > 0)
            {
                var openingsMap = new HsbMap(MapType.List);
                openingsMap.UnitSystem = UnitSystem;
                foreach (PLine opening in openings)
                    openingsMap.Add("", opening.Clone() as PLine);

                map.Add(openingsMap.WithKey("PLine[]").WithName("plOpenings"));
            }


            // Reading Area here may compute and cache it.
            map.Add("Area", Area, UnitType.Area);
            map.Key = "Sheet";

            return map;
        }

        private double CalculateArea()
        {
            // Without an outline, the two largest solid dimensions are taken as the face. For
            // example, 2400 × 1200 × 18 gives 2400 × 1200.
            if (Envelope == null)
            {
                var dims = 
                    new[] { SolidLength, SolidWidth, SolidHeight }.OrderByDescending(d => d).ToList();
                return dims[0] * dims[1];
            }

            var profile = PlaneProfile();
            return profile.Area();
        }

        /// <summary>
        /// Transforms the <see cref="Sheet"/> with a given <see cref="CoordSys"/>
        /// </summary>
        public override void TransformBy(CoordSys coordSys)
        {
            // The outline and openings are stored separately from the base geometry, so they are
            // moved explicitly. Their transformation does not clear the cached area.
            base.TransformBy(coordSys);
            if (Envelope != null)
                Envelope.TransformBy(coordSys);
            openings.TransformBy(coordSys);
        }

        /// <summary>
        /// Transforms the <see cref="Sheet"/> with a given <see cref="Vector3d"/>.
        /// </summary>
        public override void TransformBy(Vector3d vector)
        {
            base.TransformBy(vector);
            if (Envelope != null)
                Envelope.TransformBy(vector);
            openings.TransformBy(vector);
        }

		/// <summary>
        /// Clones the sheet
        /// </summary>
        public override object Clone()
        {
            Sheet result = new Sheet();
            CopyMembersTo(result);
            result.area = area;
            // The envelope setter clears the area copied just before it, so the clone recomputes
            // its area on first read.
            result.Envelope = Envelope == null ? null : Envelope.Clone() as PLine;
            result.openings = openings.Clone() as PLineCollection;
            return result;
        }

        /// <inheritdoc />
        public override bool IsValid()
        {
            // The sheet is valid only if all axes are valid and every length, width and height,
            // both nominal and solid, is positive.
            bool cond1 = VecX.IsInvalid() || VecY.IsInvalid() || VecZ.IsInvalid();
            bool cond2 = SolidLength <= 0 || SolidWidth <= 0 || SolidHeight <= 0 ||
                         Length <= 0 || Width <= 0 || Height <= 0;
            return !(cond2 || cond1);
        }
    }
}
