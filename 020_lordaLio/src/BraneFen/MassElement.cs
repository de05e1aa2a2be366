/*
 * Models a solid mass element as an entity with a coordinate system, a shape type, optional length
 * dimensions (width, depth, height, radius, rise) and an optional plane profile. It can be built
 * from a general body, giving a Brep shape, or from a Quader, giving a Box shape. It is
 * round-tripped through HsbMap by FromMap and ToMap, and it is moved and copied together with its
 * profile. Nullable backing fields record which dimensions were actually set, so that only set
 * values are written out and keys missing on load become unset again.
 */
using lordaLio.Collections;
using lordaLio.Geometry;
using System;
using System.Collections.Generic;
using lordaLio.Geometry.Body;
using NLog;

namespace lordaLio.BraneFen
{
    public class MassElement : Entity, ILocatable
    {
        /// <summary>
        /// Used only by Clone, which then assigns every member itself.
        /// </summary>
        private MassElement() { }

        public CoordSys CoordSys { get; set; }

        public MassElementShapeType ShapeType { get; set; }

        /// <summary>
        /// Null means the dimension was never set; the public getter then reports 0, so callers use
        /// HasWidth to tell unset from a real zero. The same pattern holds for depth, height,
        /// radius and rise.
        /// </summary>
        private double? width;

        [UnitType(UnitType.Length)]
        public double Width
        {
            get { return width.GetValueOrDefault(); }
            set { width = value; }
        }

        public bool HasWidth => width.HasValue;

        private double? depth;

        [UnitType(UnitType.Length)]
        public double Depth
        {
            get { return depth.GetValueOrDefault(); }
            set { depth = value; }
        }

        public bool HasDepth => depth.HasValue;

        private double? height;

        [UnitType(UnitType.Length)]
        public double Height
        {
            get { return height.GetValueOrDefault(); }
            set { height = value; }
        }

        public bool HasHeight => height.HasValue;

        private double? radius;

        [UnitType(UnitType.Length)]
        public double Radius
        {
            get { return radius.GetValueOrDefault(); }
            set { radius = value; }
        }

        public bool HasRadius => radius.HasValue;

        private double? rise;

        [UnitType(UnitType.Length)]
        public double Rise
        {
            get { return rise.GetValueOrDefault(); }
            set { rise = value; }
        }

        public bool HasRise => rise.HasValue;

        public PlaneProfile Profile { get; set; }

        public MassElement(HsbMap map, Project parentProject) : base(map, parentProject) { }

        /// <summary>
        /// Sets the defaults (identity-style new CoordSys, Brep shape) that the other constructors
        /// chain to and then override.
        /// </summary>
        internal MassElement(Handle handle)
            : base(handle)
        {
            CoordSys = new CoordSys();

            this.ShapeType = MassElementShapeType.Brep;
        }

        public MassElement(Handle handle, CoordSys coordSys, SimpleBody body) : this(handle)
        {
            ShapeType = MassElementShapeType.Brep;

            // A null coordinate system falls back to a fresh one; otherwise Normalize and later
            // transforms act on the clone instead of the caller's argument.
            if (coordSys == null)
                CoordSys = new CoordSys();
            else
                CoordSys = coordSys.Clone() as CoordSys;

            CoordSys.Normalize();
            RealBody = body;
        }

        public MassElement(CoordSys coordSys, SimpleBody body) : this(Handle.NullHandle, coordSys, body) { }

        public MassElement(Handle handle, Quader qdr) : this(handle)
        {
            ShapeType = MassElementShapeType.Box;

            // With no quader the element keeps a Box shape and a new coordinate system but has no
            // dimensions and no RealBody.
            if (qdr == null)
            {
                CoordSys = new CoordSys();
                return;
            }

            // Works on a normalized clone; the shift below moves the origin from the quader's
            // frame down half the height along VecZ, e.g. height 3 moves it 1.5 down, so the
            // origin ends on the bottom face. Quader length becomes Width and quader width becomes
            // Depth.
            var quaderClone = qdr.Clone() as Quader;
            quaderClone.NormalizeCoordSys();
            CoordSys = quaderClone.CoordSys;
            CoordSys.PtOrg -= 0.5 * quaderClone.Height * CoordSys.VecZ;
            Height = quaderClone.Height;
            Depth = quaderClone.Width;
            Width = quaderClone.Length;

            // The body is built from the original quader, not the shifted clone.
            RealBody = new QuaderBody(qdr);
        }

        public MassElement(Quader qdr) : this(Handle.NullHandle, qdr) { }

        protected override void FromMap(HsbMap map)
        {
            // The base entity state lives in a nested "Entity" submap, matching the submap that
            // ToMap adds.
            base.FromMap(map.GetMap("Entity"));
            LoadMassElementFromMap(map, this, ParentProject);
        }

        private static void LoadMassElementFromMap(HsbMap map, MassElement massElement, Project project)
        {
            CoordSys coordSys;
            // Falls back to a new coordinate system when the map holds none, so CoordSys is never
            // left null after loading.
            if (GarviNix.TryGetCoordSys(map, out coordSys))
            {
                massElement.CoordSys = coordSys;
                massElement.CoordSys.Normalize();
            }
            else
                massElement.CoordSys = new CoordSys();

            massElement.ShapeType = (MassElementShapeType)(map.Get("shapetype", 14));

            // Absent keys explicitly reset the field to null, so reloading into an existing
            // element clears values that the map no longer carries.
            if (map.ContainsKey("width"))
                massElement.width = map.Get("width", 0.0);
            else
                massElement.width = null;

            if (map.ContainsKey("depth"))
                massElement.depth = map.Get("depth", 0.0);
            else
                massElement.depth = null;

            if (map.ContainsKey("height"))
                massElement.height = map.Get("height", 0.0);
            else
                massElement.height = null;

            if (map.ContainsKey("radius"))
                massElement.radius = map.Get("radius", 0.0);
            else
                massElement.radius = null;

            if (map.ContainsKey("rise"))
                massElement.rise = map.Get("rise", 0.0);
            else
                massElement.rise = null;

            if (map.ContainsKey("profShape"))
                massElement.Profile = map.GetPlaneProfile("profShape");
            else
                massElement.Profile = null;
        }

        public override HsbMap ToMap()
        {
            // Writes the entity submap, the MAV/MIV markers, the coordinate system and the shape
            // type, followed only by the dimensions that have values and the profile if present.
            var fullMap = new HsbMap("MassElement", MapType.Object);
            fullMap.UnitSystem = UnitSystem;
            var entityMap = base.ToMap();
            fullMap.Add(entityMap);

            fullMap.Add("MAV", 1);
            fullMap.Add("MIV", 1);
            GarviNix.AddCoordSys(fullMap, CoordSys);

            fullMap.Add("shapeType", (int)ShapeType);

            if (width.HasValue)
                fullMap.Add("width", width.Value, UnitType.Length);

            if (depth.HasValue)
                fullMap.Add("depth", depth.Value, UnitType.Length);

            if (height.HasValue)
                fullMap.Add("height", height.Value, UnitType.Length);

            if (radius.HasValue)
                fullMap.Add("radius", radius.Value, UnitType.Length);

            if (rise.HasValue)
                fullMap.Add("rise", rise.Value, UnitType.Length);

            if (Profile != null)
                fullMap.SetAddPlaneProfile("profShape", Profile);

            return fullMap;
        }

        public override void TransformBy(CoordSys coordSys)
        {
            // Normalize after the transform keeps the axes normalized, as every constructor and
            // load path also ensures; the profile is moved too so it stays in the element's frame.
            base.TransformBy(coordSys);
            CoordSys.TransformBy(coordSys);
            CoordSys.Normalize();

            if (Profile != null)
                Profile.TransformBy(coordSys);
        }

        public override void TransformBy(Vector3d vector)
        {
            base.TransformBy(vector);
            CoordSys.TransformBy(vector);

            if (Profile != null)
                Profile.TransformBy(vector);
        }

        public override object Clone()
        {
            // CopyMembersTo copies the base entity members; the coordinate system and profile are
            // cloned so that transforming the copy leaves this element unchanged, and the nullable
            // fields are copied so unset dimensions stay unset.
            var clone = new MassElement();
            CopyMembersTo(clone);

            clone.CoordSys = CoordSys.Clone() as CoordSys;
            clone.ShapeType = ShapeType;
            clone.width = width;
            clone.height = height;
            clone.depth = depth;
            clone.radius = radius;
            clone.rise = rise;
            clone.Profile = Profile?.Clone() as PlaneProfile;

            return clone;
        }


        private static readonly Logger logger = LogManager.GetCurrentClassLogger();
    }
}
