/*
 * Records where a truss rests on a support: the truss entity, optional support and tool entities,
 * a support type name, and start and end points for both truss and support, with conversion to and
 * from HsbMap. Entities read from a map become handle-only proxies. The ToolEntity getter replaces
 * its proxy with the real tool, resolved through the truss entity's owner. TrussSupportCollection
 * reads child maps keyed "TrussSupport" and writes each one under that key. Both TransformBy
 * overloads leave the support unchanged.
 */
using System;
using System.Collections.Generic;
using lordaLio.Geometry;
using lordaLio.Collections;

namespace lordaLio.BraneFen
{
    public class TrussSupport : ICloneable, ITransformable
    {
        #region member variables
        private ToolEntity toolEntity;
        private Entity trussEntity;
        private Entity supportEntity;
        string supportTypeName;
        #endregion
        #region constructors
        public TrussSupport(HsbMap map)
        {
            // "TrussEnt" is read with no ContainsKey check. ToMap always writes it, so maps
            // produced by ToMap provide it.
            Handle h = new Handle(map.GetHandle("TrussEnt"));
            trussEntity = new Entity(h) { IsProxy = true };

            TrussLocalSp = map.GetPoint3d("TrussLocalSp");
            TrussLocalEp = map.GetPoint3d("TrussLocalEp");
            if (map.ContainsKey("ToolEnt"))
            {
                Handle th = new Handle(map.GetHandle("ToolEnt"));
                toolEntity = new ToolEntity(th) { IsProxy = true };
            }

            if (map.ContainsKey("SupportEnt"))
            {
                Handle h5 = new Handle(map.GetHandle("SupportEnt"));
                supportEntity = new Entity(h5) { IsProxy = true };
            }
            // A missing type name becomes an empty string, just like a whitespace-only name that
            // ToMap left out.
            SupportTypeName = map.Get<string>("SupportTypeName", "");
            // The support points are optional here; when absent they keep their default Point3d
            // value.
            if (map.ContainsKey("SupportLocalSp"))
            {
                SupportLocalSp = map.GetPoint3d("SupportLocalSp");
            }
            if (map.ContainsKey("SupportLocalEp"))
            {
                SupportLocalEp = map.GetPoint3d("SupportLocalEp");
            }
        }
        public TrussSupport() { }
        #endregion
        #region properties
        public string SupportTypeName
        {
            get
            {
                return supportTypeName;
            }
            set
            {
                supportTypeName = value;
            }
        }
        public ToolEntity ToolEntity
        {
            get
            {
                // Resolved through the truss entity's owner. The field is overwritten, and a
                // result that is not a ToolEntity leaves it null.
                if (toolEntity != null && toolEntity.IsProxy && trussEntity != null && trussEntity.Owner != null)
                {
                    var handledObject = trussEntity.Owner.ResolveEntity(toolEntity.Handle);
                    if (handledObject != null)
                    {
                        toolEntity = (handledObject) as ToolEntity;
                    }
                }
                return toolEntity;
            }
            internal set
            {
                toolEntity = value;
            }
        }

        public Entity TrussEntity
        {
            get
            {
                return trussEntity;
            }
            set
            {
                trussEntity = value;
            }
        }

        public Entity SupportEntity
        {
            get
            {
                return supportEntity;
            }
            set
            {
                supportEntity = value;
            }
        }

        public Point3d TrussLocalSp { get; set; }
        public Point3d TrussLocalEp { get; set; }
        public Point3d SupportLocalSp { get; set; }
        public Point3d SupportLocalEp { get; set; }
        #endregion
        #region methods
        /// <summary>
        /// TrussEnt and all four points are always written. ToolEnt, SupportEnt and SupportTypeName
        /// are omitted when null or blank, and the constructor treats them as optional.
        /// </summary>
        public virtual HsbMap ToMap(UnitSystem parentUnitSystem)
        {
            HsbMap supportMap = new HsbMap(MapType.List);
            supportMap.UnitSystem = parentUnitSystem;

            //total backwards compatibilität before v38.7.54
            supportMap.Add("MAV", 1);


            //Truss Entity
            {
                // A null truss entity is written with an empty id.
                var entityHandle = (TrussEntity != null ? TrussEntity.Handle.Id : string.Empty);
                supportMap.Add("TrussEnt", entityHandle, true);
            }

            supportMap.Add("TrussLocalSp", TrussLocalSp);
            supportMap.Add("TrussLocalEp", TrussLocalEp);

            //Tool Entity (optional)
            if (ToolEntity != null)
            {
                // The getter may resolve the tool proxy before its handle is written.
                supportMap.Add("ToolEnt", ToolEntity.Handle.Id, true);
            }

            //Support Entity (optional)
            if (SupportEntity != null)
            {
                supportMap.Add("SupportEnt", SupportEntity.Handle.Id, true);
            }

            // Blank names are skipped, and the constructor reads them back as "".
            if (!string.IsNullOrWhiteSpace(this.SupportTypeName))
            {
                supportMap.Add("SupportTypeName", this.SupportTypeName);
            }

            supportMap.Add("SupportLocalSp", SupportLocalSp);
            supportMap.Add("SupportLocalEp", SupportLocalEp);

            supportMap.Key = "TrussSupport";
            return supportMap;
        }
        #endregion
        #region ICloneable Members
        public object Clone()
        {
            var copy = new TrussSupport();
            CopyMembersTo(copy);
            return copy;
        }
        protected void CopyMembersTo(TrussSupport copy)
        {
            if (copy == null)
            {
                return;
            }

            // Entity references are shared with the copy; only the name and points are copied as
            // values.
            copy.toolEntity = toolEntity;
            copy.trussEntity = trussEntity;
            copy.supportEntity = supportEntity;
            copy.SupportTypeName = SupportTypeName;
            copy.TrussLocalSp = TrussLocalSp;
            copy.TrussLocalEp = TrussLocalEp;
            copy.SupportLocalSp = SupportLocalSp;
            copy.SupportLocalEp = SupportLocalEp;
        }
        #endregion
        #region ITransformable Members

        public void TransformBy(Vector3d vector)
        {
        }

        public void TransformBy(CoordSys csTrans)
        {
        }
        #endregion
    }

    public class TrussSupportCollection : List<TrussSupport>, ICloneable
    {
        public TrussSupportCollection()
            : base()
        { }

        public TrussSupportCollection(HsbMap map)
        {
            FromMap(map, this);
        }

        public HsbMap ToMap(UnitSystem parentUnitSystem)
        {
            HsbMap map = new HsbMap(MapType.List);
            map.UnitSystem = parentUnitSystem;

            foreach (var connection in this)
            {
                // Each support is added under "TrussSupport", the key that FromMap filters on.
                map.Add("TrussSupport", connection.ToMap(parentUnitSystem));
            }

            return map;
        }
        static void FromMap(HsbMap map, TrussSupportCollection collection)
        {
            if (map == null || collection == null)
            {
                return;
            }

            // Non-map entries are skipped, and the key is compared case-insensitively, so
            // "trusssupport" also loads.
            foreach (var entry in map)
            {
                HsbMap m = entry as HsbMap;
                if (m == null)
                    continue;

                if (string.Compare(m.Key, "TrussSupport", true) == 0)
                    collection.Add(new TrussSupport(m));
            }
        }
        #region ICloneable Members

        public object Clone()
        {
            TrussSupportCollection copy = new TrussSupportCollection();
            foreach (var item in this)
            {
                // Each support is cloned, so the lists are separate but the entities inside them
                // stay shared.
                copy.Add(item.Clone() as TrussSupport);
            }
            return copy;
        }
        #endregion
    }
}
