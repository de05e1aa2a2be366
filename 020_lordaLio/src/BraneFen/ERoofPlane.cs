/*
 * Represents a floor, ceiling or roof plane bounded by a polyline envelope. It carries a code,
 * roof number, area and coordinate system, and converts to and from HsbMap form. Reading goes
 * through FromMap into LoadERoofPlaneFromMap, which fills the properties from map keys. ToMap
 * writes them back with version marker 2 and appends the base tool entity's map. When no
 * coordinate system was loaded or set, one is derived lazily from the envelope.
 */
using lordaLio.Collections;
using lordaLio.Geometry;
using System;

namespace lordaLio.BraneFen
{
    public class ERoofPlane : ToolEntity, ILocatable {
        #region Member

        private PLine envelope;
        private CoordSys coordSys;
        private string code;
        private double area;
        private string roofNumber;

        #endregion

        /// <summary>
        /// Leaves coordSys null so the first CoordSys read derives it from the envelope.
        /// </summary>
        internal ERoofPlane(Handle handle, PLine pline):base(handle) {
            this.envelope = pline;
            // -1 marks the area as not yet known, so the Area getter calls CalculateArea on first
            // read.
            this.area = -1;
            this.code = String.Empty;
            this.roofNumber = String.Empty;
        }

        #region Construction

        public ERoofPlane(PLine pline) : this(Handle.NullHandle, pline) {
        }

        public ERoofPlane(HsbMap map, Project parentProject) : base(map, parentProject) {
        }

        protected override void FromMap(HsbMap map) {
            // Version 1 maps keep the inherited state under "Entity", later ones under "ToolEnt".
            // The roof plane's own keys are read from the top-level map in both cases.
            if (map.GetInt("MAV") == 1) {
                Entity.LoadEntityFromMap(map.GetMap("Entity"), this, ParentProject);
            } else {
                base.FromMap(map.GetMap("ToolEnt"));
            }
            LoadERoofPlaneFromMap(map, this, ParentProject);
        }

        internal static void LoadERoofPlaneFromMap(HsbMap roofPlaneMap, ERoofPlane roofPlane, Project parentProject) {

            CoordSys coordSys;
            // When the map has no coordinate system the field stays as it was, and the getter
            // later derives one from the envelope.
            if (GarviNix.TryGetCoordSys(roofPlaneMap, out coordSys)) {
                roofPlane.CoordSys = coordSys;
            }
            // A missing Area key yields -1, which keeps the area in its unset state.
            roofPlane.Area = roofPlaneMap.Get("Area", -1.0);
            roofPlane.Code = roofPlaneMap.Get("Code", String.Empty);
            roofPlane.RoofNumber = roofPlaneMap.Get("RoofNumber", String.Empty);

            // Matching is case-insensitive, and an absent or unknown value falls through to Roof.
            string planeType = roofPlaneMap.Get("PlaneType", String.Empty);
            if (planeType.Equals("_kRPTFloor", StringComparison.OrdinalIgnoreCase)) {
                roofPlane.Type = PlaneType.Foor;
            } else if (planeType.Equals("_kRPTCeiling", StringComparison.OrdinalIgnoreCase)) {
                roofPlane.Type = PlaneType.Ceiling;
            } else if (planeType.Equals("_kRPTRoof", StringComparison.OrdinalIgnoreCase)) {
                roofPlane.Type = PlaneType.Roof;
            } else {
                roofPlane.Type = PlaneType.Roof; // Default
            }
            roofPlane.envelope = roofPlaneMap.GetPLine("PlEnvelope");

        }
        #endregion

        #region Properties

        public PLine Envelope {
            get { return envelope; }
        }

        public PlaneType Type {
            get;
            set;
        }

        public string Code {
            get { return code; }
            set { code = value; }
        }

        public string RoofNumber {
            get { return roofNumber; }
            set { roofNumber = value; }
        }

        public CoordSys CoordSys {
            get {
                if (coordSys == null) {
                    CalculateCoordSys();
                }
                return (coordSys);
            }
            internal set { coordSys = value; }
        }

        [UnitType(UnitType.Area)]
        public double Area {
            get {
                if (area == -1.0) {
                    CalculateArea();
                }
                return area;
            }
            internal set {
                area = value;
            }
        }
        #endregion

        #region Functions

        private void CalculateCoordSys() {
            coordSys = envelope.MyCoordSys();
        }

        private void CalculateArea() {
        }

        public override void TransformBy(CoordSys coordSys) {
            // Reading through the property makes sure a coordinate system exists before it is
            // transformed together with the envelope.
            this.CoordSys.TransformBy(coordSys);
            envelope.TransformBy(coordSys);
        }

        public override void TransformBy(Vector3d vector) {
            envelope.TransformBy(vector);
            this.CoordSys.TransformBy(vector);
        }
        #endregion

        #region IMappable
        public override HsbMap ToUpdateMap() {
            return null;
        }
        public override HsbMap ToMap() {
            HsbMap map = new HsbMap(MapType.Object);
            map.UnitSystem = this.UnitSystem;
            map.Add("MAV", 2);
            map.Add("Area", Area, UnitType.Area);
            map.Add("RoofNumber", roofNumber, false);
            map.Add("Code", code, false);
            map.Add("plEnvelope", envelope, TransformationType.Fixed);
            GarviNix.AddCoordSys(map, CoordSys);
            // A Type outside these three writes no PlaneType key, which reads back as Roof.
            if (Type == PlaneType.Foor) {
                map.Add("PlaneType", "_kRPTFloor");
            } else if (Type == PlaneType.Ceiling) {
                map.Add("PlaneType", "_kRPTCeiling");
            } else if (Type == PlaneType.Roof) {
                map.Add("PlaneType", "_kRPTRoof");
            }
            map.Add(base.ToMap());
            map.Key = "ERoofPlane";
            return map;
        }

        #endregion


        public override object Clone() {
            ERoofPlane clone = new ERoofPlane(envelope == null ? null : envelope.Clone() as PLine);
            this.CopyMembersTo(clone);

            // Reading CoordSys rather than the field gives the clone a coordinate system even when
            // this one had not been computed yet.
            clone.coordSys = this.CoordSys == null ? null : this.CoordSys.Clone() as CoordSys;

            clone.code = this.code;
            // Copying the raw field keeps -1 in the clone, so its area is still computed on
            // demand.
            clone.area = this.area;
            clone.roofNumber = this.roofNumber;
            clone.Type = this.Type;

            return clone;
        }
    }
}
