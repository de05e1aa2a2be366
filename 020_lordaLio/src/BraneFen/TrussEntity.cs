/*
 * Represents a truss placed in a project, with optional collections of connections and supports
 * that follow the entity. ToMap and FromMap convert it to and from an HsbMap, Clone builds a copy
 * whose child items point back to that copy, and each TransformBy moves the entity and then its
 * children. The definition is either set directly or looked up by handle in the parent project the
 * first time it is read.
 */
using lordaLio;
using lordaLio.Collections;
using lordaLio.Geometry;
using System;

namespace lordaLio.BraneFen
{
    /// <summary>
    /// Represents an instance of a TrussDefinition placed in a project.
    /// </summary>
    /// <example>
    /// <code language="csharp">
    /// <![CDATA[
    ///     using lordaLio;
    ///     using lordaLio.Cad;
    ///     using lordaLio.BraneFen;
    ///     using lordaLio.Geometry;
    ///
    ///     public void CreateTrussEntity(TrussDefinition trussDefinition)
    ///     {
    ///         TrussEntity trussEntity =
    ///             new TrussEntity(trussDefinition, Point3d.Origin, Vector3d.XAxis, Vector3d.YAxis, Vector3d.ZAxis);
    ///         garviNixEditor garviNix = new garviNixEditor();
    ///         garviNix.AddToDefaultProject(trussEntity);
    ///     }
    /// ]]>
    /// </code>
    /// </example>
    public  class TrussEntity : CollectionEntity
    {
        #region Constructors

        // need this internal ctor for DXF decode
        internal TrussEntity(Handle handle, TrussDefinition trussDefinition)
            : base(handle, trussDefinition)
        {
            // Storing the definition here lets the Definition getter return it without searching
            // the project.
            this.trussDefinition = trussDefinition;
        }

        public TrussEntity(TrussDefinition trussDefinition, Point3d ptOrg, Vector3d vecX, Vector3d vecY, Vector3d vecZ)
            : base(trussDefinition, ptOrg, vecX, vecY, vecZ)
        {
            this.trussDefinition = trussDefinition;
        }

        // need this ctor for cloning
        public TrussEntity(HsbMap trussEntityMap, lordaLio.BraneFen.Project parentProject)
            : base(trussEntityMap, parentProject)
        { }

        #endregion

        #region Public

        #region Properties

        /// <summary>
        /// Holds the definition; when it is null, ResolveCollectionDefinition may fill it from the
        /// parent project.
        /// </summary>
        private TrussDefinition trussDefinition;
        public TrussDefinition Definition
        {
            // The getter goes through resolution rather than the field, so an entity built from a
            // map can find its definition on first access.
            get { return ResolveCollectionDefinition() as TrussDefinition; }
            set
            {
                // Assigning the same instance again raises no property-changed event.
                if (ReferenceEquals(trussDefinition, value)) return;
                trussDefinition = value;
                OnPropertyChanged("Definition"); // NOTranslate
            }
        }

        public TrussConnectionCollection ConnectionCollection { get; set; }
        public TrussSupportCollection SupportCollection { get; set; }

        #endregion

        #region Methods 

        public override HsbMap ToMap()
        {
            // ToMap writes the unit system, the "MAV" value 1 and the base entity's map. It adds
            // the connection and support maps only when those collections exist.
            HsbMap trussEntityMap = new HsbMap(MapType.Object).WithKey("TrussEntity");
            trussEntityMap.UnitSystem = UnitSystem;
            trussEntityMap.Add("MAV", 1); // NOTranslate
            trussEntityMap.Add(base.ToMap());
            if (ConnectionCollection != null) trussEntityMap.Add("Connections", ConnectionCollection.ToMap(UnitSystem));
            if (SupportCollection != null) trussEntityMap.Add("Supports", SupportCollection.ToMap(UnitSystem));
            return trussEntityMap;
        }

        public override object Clone()
        {
            // The copy shares the definition and takes the same coordinate system. The collections
            // are then cloned separately.
            TrussEntity copy = new TrussEntity(Definition, CoordSys.PtOrg, CoordSys.VecX, CoordSys.VecY, CoordSys.VecZ);
            if (ConnectionCollection != null)
            {
                copy.ConnectionCollection = (ConnectionCollection.Clone() as TrussConnectionCollection);
                // Each cloned connection is pointed back to the copy so it is not still attached
                // to the original entity.
                copy.ConnectionCollection.ForEach(c => c.HostEntity = copy);
            }
            if (SupportCollection != null)
            {
                copy.SupportCollection = (SupportCollection.Clone() as TrussSupportCollection);
                copy.SupportCollection.ForEach(s => s.TrussEntity = copy);
            }
            return copy;
        }

        public override void TransformBy(CoordSys coordSys)
        {
            // The base entity is transformed first, then each connection and support by the same
            // coordinate system, so the children keep their position relative to the truss.
            base.TransformBy(coordSys);
            if (ConnectionCollection != null) ConnectionCollection.ForEach(c => c.TransformBy(coordSys));
            if (SupportCollection != null) SupportCollection.ForEach(s => s.TransformBy(coordSys));
        }

        public override void TransformBy(Vector3d vector)
        {
            base.TransformBy(vector);
            if (ConnectionCollection != null) ConnectionCollection.ForEach(c => c.TransformBy(vector));
            if (SupportCollection != null) SupportCollection.ForEach(s => s.TransformBy(vector));
        }

        #endregion
        #endregion

        #region Protected

        protected override void FromMap(HsbMap map)
        {
            // The base data is read from the "CollectionEntity" sub-map, not from the top-level
            // map.
            base.FromMap(map.GetMap("CollectionEntity"));

            HsbMap conMap = map.GetMap("Connections"); // NoTranslate
            if (conMap != null)
            {
                ConnectionCollection = new TrussConnectionCollection(conMap);
                // Connections rebuilt from the map are attached to this entity as their host.
                ConnectionCollection.ForEach(c => c.HostEntity = this);
            }
            HsbMap supMap = map.GetMap("Supports");  // NO TRANSLATE
            if (supMap != null)
            {
                SupportCollection = new TrussSupportCollection(supMap);
                SupportCollection.ForEach(c => c.TrussEntity = this);
            }
        }

        protected override CollectionDefinition ResolveCollectionDefinition()
        {
            // A lookup is attempted only once, only while no definition is stored, and only when a
            // parent project exists.
            if (!DefinitionResolved && trussDefinition == null
                && ParentProject.IsNull == false)
            {
                var collection = ParentProject.GetCollection<TrussDefinition>();
                if(DefinitionHandle.IsNull==false && collection.Contains(DefinitionHandle))
                {
                    trussDefinition = collection[DefinitionHandle];
                }
                 // The flag is set even when the handle is null or not found. For example, a
                 // missing handle leaves the field null, and later reads return null without
                 // searching again.
                 DefinitionResolved = true;       
            }
            return trussDefinition;
        }

        #endregion
    }
}
