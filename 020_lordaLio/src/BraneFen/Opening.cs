/*
 * Models an opening placed between two base points, with most of its dimensions held in an
 * OpeningData object that is created on first use and that the public properties read and write.
 * The geometric constructor derives the width, a coordinate system, the sill and head heights, and
 * a closed rectangular outline from the two points and a height. Map loading restores the shape,
 * the coordinate system, a parent handle, the points and the data, and ToMap writes them back.
 * Both TransformBy overloads move the coordinate system, shape and points together, then recompute
 * the sill and head heights from the moved origin.
 */
using System;

using lordaLio.Collections;
using lordaLio.Geometry;

namespace lordaLio.BraneFen
{
    /// <summary>
    /// Representa una carpintería.
    /// </summary>
    public class Opening : Entity, ILocatable
    {
        private static LogHelper LogHelper = new LogHelper(typeof(Opening));

        #region Constructors
        /// <summary>
        /// X runs from point1 to point2, Z is world up, and Y is Z crossed with X. For example,
        /// point1 (0,0,1), point2 (3,0,1) and height 2 give vecX (3,0,0), RoughWidth 3 and vecY
        /// (0,3,0). SillHeight is then 1, the projection of point1 on world Z, and HeadHeight is 1
        /// + 2 = 3. The first property assignment creates OpeningData, so every dimension lands in
        /// that fresh object.
        /// </summary>
        public Opening(Point3d point1, Point3d point2, double height, OpeningType type)
        {
            ShapeType = ShapeType.Rectangular;
            this.point1 = point1;
            this.point2 = point2;

            // When both points coincide, vecX and vecY are zero and RoughWidth is 0, so no outline
            // is built and Shape stays unset.
            Vector3d vecX = point2 - point1;
            Vector3d vecZ = Vector3d.WorldZ;
            Vector3d vecY = vecZ.CrossProduct(vecX);

            RoughHeight = height;
            RoughWidth = vecX.Length();
            CoordSys = new CoordSys(point1, vecX, vecY, vecZ);
            CoordSys.Normalize();

            SillHeight = vecZ.DotProduct(point1);
            HeadHeight = vecZ.DotProduct(point1 + vecZ * height);
            Width = RoughWidth;
            Height = RoughHeight;
            Type = type;

            // Vertices go bottom-left, bottom-right, top-right, top-left, so the rectangle lies in
            // the X–Z plane and uses vecY as its normal.
            if (RoughHeight > 0 && RoughWidth > 0)
            {
                PLine pline = new PLine(vecY);
                pline.AddVertex(Point1);
                pline.AddVertex(Point2);
                pline.AddVertex(Point2 + CoordSys.VecZ * RoughHeight);
                pline.AddVertex(Point1 + CoordSys.VecZ * RoughHeight);
                pline.Close();
                Shape = pline;
            }
        }

        public Opening() : this(Handle.NullHandle)
        {
        }

        /// <summary>
        /// With no points given, X is world X, Y is world up and Z is minus world Y, so the opening
        /// stands vertical by default. Clone overwrites this coordinate system.
        /// </summary>
        public Opening(Handle handle)
            : base(handle)
        {
            CoordSys = new CoordSys(Point3d.WorldOrigin, Vector3d.WorldX, Vector3d.WorldZ, -Vector3d.WorldY);
        }

        public Opening(HsbMap openingMap, Project parentProject)
            : base(openingMap, parentProject)
        {
        }

        protected override void FromMap(HsbMap map)
        {
            // The base entity fields come from the nested "Entity" submap, while the opening's own
            // keys are read from this map directly.
            base.FromMap(map.GetMap("Entity"));
            LoadOpenFromMap(map, this, ParentProject);
        }
        #endregion

        private static void LoadOpenFromMap(HsbMap openingMap, Opening opening, Project parentProject)
        {
            // Shape becomes null when the map has no outline.
            opening.Shape = openingMap.Get<PLine>("plShape", null);

            CoordSys coordSys;
            GarviNix.TryGetCoordSys(openingMap, out coordSys);
            opening.CoordSys = coordSys;

            // A blank handle only logs a warning and leaves the parent unset, so the ParentEntity
            // getter later falls back to GetElement.
            if (openingMap.ContainsKey("ParentEntity"))
            {
                string parentHandle = openingMap.GetHandle("ParentEntity");
                if (string.IsNullOrEmpty(parentHandle.Trim()))
                {
                    LogHelper.Log.Warn("openingMap.ContainsKey(ParentEntity) but the value is an empty string.");
                }
                else
                {
                    // A proxy is stored here, and the ParentEntity getter resolves it on first
                    // read.
                    opening.ParentEntity = new EntityProxy(parentProject.GetHandle(parentHandle), parentProject);
                }
            }

            opening.Point1 = openingMap.GetPoint3d("PT1");
            opening.Point2 = openingMap.GetPoint3d("PT2");
            // The flag is stored as an integer; a missing key reads as 0, which means false.
            opening.SpecifyWidthOnScreen = openingMap.Get<int>("bSpecifyWidthOnScreen", 0) == 1;
            opening.OpeningData = OpeningData.LoadOpenFromMap(openingMap);
        }

        /// <summary>
        /// Cache for ParentEntity; it holds either a proxy or a resolved entity.
        /// </summary>
        private Entity parentEntity;
        private Point3d point1;
        private Point3d point2;

        /// <summary>
        /// Obtiene o establece la propiedad que ubica la carpintería una vez que se ha clonado.
        /// </summary>
        public Point3d Point1
        {
            get
            {
                return this.point1;
            }

            set
            {
                this.point1 = value;
            }
        }

        /// <summary>
        /// Obtiene o establece la propiedad que ubica la carpintería una vez que se ha clonado.
        /// </summary>
        public Point3d Point2
        {
            get
            {
                return this.point2;
            }
            set
            {
                this.point2 = value;
            }
        }


        /// <summary>
        /// Obtiene o establece vector que se utiliza como normal del plano extrusión de la shape.
        /// </summary>
        public CoordSys CoordSys
        { get; set; }

        /// <summary>
        /// If nothing is cached, the getter caches the result of GetElement. A cached proxy is
        /// replaced by the entity the parent project resolves, so later reads skip resolution. A
        /// null result is retried on the next read.
        /// </summary>
        public Entity ParentEntity
        {
            get
            {
                if (parentEntity == null)
                {
                    parentEntity = GetElement();
                }
                else if (parentEntity.IsProxy)
                {
                    parentEntity = ParentProject.ResolveEntity(parentEntity);
                }

                return parentEntity;
            }

            set
            {
                parentEntity = value;
            }
        }

        /// <summary>
        /// Obtiene o establece el polyline que define la shape de la carpintería.
        /// </summary>
        public PLine Shape
        { get; set; }

        public bool SpecifyWidthOnScreen
        { get; set;}

        /// <summary>
        /// Backing field for OpeningData; it is created on first access through the property.
        /// </summary>
        private OpeningData openingData;

        #region ILocatable Members

        /// <summary>
        /// The coordinate system, shape and both points all take the same transform, so they stay
        /// in step. The sill is then the Z of the moved origin, and the head sits RoughHeight above
        /// it. For example, an origin raised from Z 1 to 1.5 with RoughHeight 2 gives a sill of 1.5
        /// and a head of 3.5. Without a coordinate system, both heights stay as they were.
        /// </summary>
        public override void TransformBy(CoordSys coordSys)
        {
            base.TransformBy(coordSys);

            if (CoordSys != null)
            {
                CoordSys.TransformBy(coordSys);
            }

            if (Shape != null)
            {
                Shape.TransformBy(coordSys);
            }

            point1 = coordSys.TransformPoint(point1);
            point2 = coordSys.TransformPoint(point2);
            if (CoordSys != null)
            {
                SillHeight = CoordSys.PtOrg.Z;
                HeadHeight = SillHeight + RoughHeight;
            }
        }

        /// <summary>
        /// Hace la transformación del punto donde se calcula la posición
        /// </summary>
        public override void TransformBy(Vector3d vector)
        {
            base.TransformBy(vector);
            if (CoordSys != null)
            {
                CoordSys.TransformBy(vector);
            }

            if (Shape != null)
            {
                Shape.TransformBy(vector);
            }

            // A translation moves the points by adding the vector directly.
            point1 = point1 + vector;
            point2 = point2 + vector;
            if (CoordSys != null)
            {
                SillHeight = CoordSys.PtOrg.Z;
                HeadHeight = SillHeight + RoughHeight;
            }
        }

        #endregion

        /// <summary>
        /// Genera el mapa que se usa para actualizar las propiedades modificadas de la carpintería
        /// </summary>
        public override HsbMap ToUpdateMap()
        {
            return null;
        }

        public bool ExcludeFrameWidthFromDoors
        {
            get
            {
                // Any missing project, project info or flag yields false.
                return ParentProject?.ProjectInfo?.ExcludeFrameWidthFromDoorsWhenMeasuredToInsideOfFrame == true;
            }
        }

        /// <summary>
        /// Genera el mapa.
        /// </summary>
        /// <returns>Objeto de tipo HsbMap con la información de la carpintería.</returns>
        public override HsbMap ToMap()
        {
            HsbMap map = new HsbMap();
            map.Add("MAV", 1);
            HsbMap entityMap = base.ToMap();
            // The origin is tagged transformable, while the axis vectors keep a fixed size.
            map.Add("PTORG", CoordSys.PtOrg, TransformationType.Transformable);
            map.Add("VECX", CoordSys.VecX, ScaleType.FixedSize);
            map.Add("VECY", CoordSys.VecY, ScaleType.FixedSize);
            map.Add("VECZ", CoordSys.VecZ, ScaleType.FixedSize);
            // The ParentEntity getter runs first and fills the cached field that is then read for
            // the handle. With no parent, an empty string is written.
            string parentEntityHandle = ParentEntity != null ? parentEntity.Handle.Id : string.Empty;
            map.Add("PARENTENTITY", parentEntityHandle, true);
            map.Add("PT1", Point1, TransformationType.Transformable);
            map.Add("PT2", Point2, TransformationType.Transformable);
            map.Add("bSpecifyWidthOnScreen", SpecifyWidthOnScreen ? 1 : 0);

            if (Shape != null)
            {
                map.Add("PLSHAPE", Shape, TransformationType.Transformable);
            }

            map.UnitSystem = UnitSystem;

            // OpeningData adds its own keys to this same map.
            this.OpeningData.FillMap(map);

            // The entity's map is added last, and the whole map is keyed "Opening", which is the
            // submap name that OpeningLog.FromMap asks for.
            map.Add(entityMap);
            map.Key = "Opening";

            return map;
        }

        /// <summary>
        /// A null target is ignored.
        /// </summary>
        protected void CopyMembersTo(Opening copy)
        {
            if (copy == null)
            {
                return;
            }

            base.CopyMembersTo(copy);

            // The coordinate system, shape and data are cloned, so the copy does not share them
            // with this opening.
            copy.CoordSys = this.CoordSys != null ? this.CoordSys.Clone() as CoordSys : null;
            copy.Shape = this.Shape != null ? this.Shape.Clone() as PLine : null;
            copy.point1 = this.Point1;
            copy.point2 = this.Point2;
            copy.OpeningData = this.OpeningData.Clone() as OpeningData;
            copy.SpecifyWidthOnScreen = this.SpecifyWidthOnScreen;
        }

        /// <summary>
        /// Genera el clon de la carpintería.
        /// </summary>
        /// <returns>Objeto de tipo Opening con la información de la carpintería.</returns>
        public override object Clone()
        {
            // The parameterless constructor gives a null handle and a default coordinate system,
            // which CopyMembersTo then replaces.
            Opening opening = new Opening();
            CopyMembersTo(opening);
            return opening;
        }

        /// <summary>
        /// The dimension properties below forward to OpeningData; reading any of them creates that
        /// object if it is missing.
        /// </summary>
        [UnitType(lordaLio.Collections.UnitType.Length)]
        public double FrameWidth
        {

            get { return OpeningData.FrameWidth; }
            set { OpeningData.FrameWidth = value; }
        }

        public OpeningType Type
        {
            get { return OpeningData.Type; }
            set { OpeningData.Type = value; }
        }

        [UnitType(lordaLio.Collections.UnitType.Length)]
        public double RoughWidth
        {
            get { return OpeningData.RoughWidth; }
            set { OpeningData.RoughWidth = value; }
        }

        [UnitType(lordaLio.Collections.UnitType.Length)]
        public double RoughHeight
        {
            get { return OpeningData.RoughHeight; }
            set { OpeningData.RoughHeight = value; }
        }

        [UnitType(lordaLio.Collections.UnitType.Length)]
        public double Width
        {
            get { return OpeningData.Width; }
            set { OpeningData.Width = value; }
        }

        [UnitType(lordaLio.Collections.UnitType.Length)]
        public double Height
        {
            get { return OpeningData.Height; }
            set { OpeningData.Height = value; }
        }

        public string Description
        {
            get { return OpeningData.Description; }
            set { OpeningData.Description = value; }
        }

        [UnitType(lordaLio.Collections.UnitType.Length)]
        public double HeadHeight
        {
            get { return OpeningData.HeadHeight; }
            set { OpeningData.HeadHeight = value; }
        }

        [UnitType(lordaLio.Collections.UnitType.Length)]
        public double SillHeight
        {
            get { return OpeningData.SillHeight; }
            set { OpeningData.SillHeight = value; }
        }

        [UnitType(lordaLio.Collections.UnitType.Length)]
        public double SillHeightRelative
        {
            get
            {
                // Unless a value was set explicitly, the relative sill is measured from the
                // element's origin. For example, a sill of 3.2 over an element at Z 3.0 gives 0.2.
                if (!OpeningData.IsSillHeightRelativeSet &&
                    GetElement() != null)
                {
                    return SillHeight - GetElement().CoordSys.PtOrg.Z;
                }
                return OpeningData.SillHeightRelative;
            }
            set
            {
                OpeningData.SillHeightRelative = value;
            }
        }

        [UnitType(lordaLio.Collections.UnitType.Length)]
        public double Rise
        {
            get { return OpeningData.Rise; }
            set { OpeningData.Rise = value; }
        }

        public ShapeType ShapeType
        {
            get { return OpeningData.ShapeType; }
            set{ OpeningData.ShapeType = value; }
        }

        public string StyleName
        {
            get { return OpeningData.StyleName; }
            set { OpeningData.StyleName = value; }
        }

        public bool StoringRoughDimentions
        {
            get { return OpeningData.StoringRoughDimentions; }
            set { OpeningData.StoringRoughDimentions = value; }
        }

        public OpeningData OpeningData
        {
            get
            {
                // Setting null is allowed; the next read then creates a new, empty OpeningData.
                if (openingData == null)
                {
                    openingData = new OpeningData();
                }
                return openingData;
            }
            set
            {
                openingData = value;
            }
        }

        public string StandardSizeNameInUse
        {
            get { return OpeningData.StandardSizeNameInUse; }
            set { OpeningData.StandardSizeNameInUse = value; }
        }

        [UnitType(lordaLio.Collections.UnitType.Length)]
        public double SillHeightWithFrameWidth
        {
            get
            {
                // Only for windows whose rough dimensions are not stored is the frame width added.
                // For example, a sill of 0.9 with a frame width of 0.05 reads as 0.95, and setting
                // 1.0 stores 0.95, so a value round-trips.
                if (OpeningData.StoringRoughDimentions || OpeningData.Type != OpeningType.Window)
                {
                    return OpeningData.SillHeight;
                }
                return OpeningData.SillHeight + OpeningData.FrameWidth;
            }
            set
            {
                if (OpeningData.StoringRoughDimentions || OpeningData.Type != OpeningType.Window)
                {
                    OpeningData.SillHeight = value;
                }
                else
                {
                    OpeningData.SillHeight = value - OpeningData.FrameWidth;
                }
            }
        }
    }
}
