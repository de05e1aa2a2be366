using System;
using System.Collections.Generic;
using System.Linq;
using lordaLio.Geometry;
using lordaLio.Collections;

namespace lordaLio.BraneFen
{
    /// <summary>
    /// Describes a connection between a host entity and another entity, with an optional tool
    /// entity, a free-form Content map, two local positions and MapX data, and converts it to and
    /// from HsbMap. Entities read from a map become proxies that hold only a handle. The ToolEntity
    /// getter swaps its proxy for the real object once it can be resolved through the host entity's
    /// owner. TrussConnectionCollection builds its list from child maps keyed "TrussConnection" and
    /// writes each one back under that key. Clones get copies of Content and MapX data, but they
    /// share the entity references.
    /// </summary>
    public class TrussConnection : ITransformable, ICloneable, IMapX
    {
        private ToolEntity toolEntity;
        private Entity hostEntity;
        private Entity otherEntity;

        public TrussConnection(HsbMap map)
        {
            // Absent entries fall back to null Content and an empty type name.
            Content = map.Get<HsbMap>("Content", null);
            ConnectionTypeName = map.Get<string>("ConnectionTypeName", "");
            HostPosition = map.GetPoint3d("HostLocalPosition");
            OtherPosition = map.GetPoint3d("OtherLocalPosition");
            // Each entity key is optional; a missing key leaves its field null, and a present one
            // becomes a handle-only proxy.
            if (map.ContainsKey("ToolEnt"))
            {
                Handle h = new Handle(map.GetHandle("ToolEnt"));
                toolEntity = new ToolEntity(h) { IsProxy = true };
            }
            if (map.ContainsKey("OtherEnt"))
            {
                Handle h = new Handle(map.GetHandle("OtherEnt"));
                otherEntity = new Entity(h) { IsProxy = true };
            }
            if (map.ContainsKey("HostEnt"))
            {
                Handle h = new Handle(map.GetHandle("HostEnt"));
                hostEntity = new Entity(h) { IsProxy = true };
            }
            if (map.ContainsKey("MapX[]"))
            {
                SetMapXData(map.GetMap("MapX[]"));
            }
        }


        #region meta information
        public TrussConnection() { }
        #endregion

        public HsbMap Content { get; set; }
        public string ConnectionTypeName { get; set; }
        public Point3d HostPosition { get; set; }
        public Point3d OtherPosition { get; set; }

        /// <summary>
        /// Created lazily by the MapXContainer property. SubMapXKeys and ContainsMapX check the
        /// field first, so querying alone does not create it.
        /// </summary>
        MapXContainer mapxContainer;
        private MapXContainer MapXContainer
        {
            get
            {
                if (mapxContainer == null)
                {
                    mapxContainer = new MapXContainer();
                }
                return mapxContainer;
            }
        }

        public Entity HostEntity
        {
            get
            {
                return hostEntity;
            }
            set
            {
                hostEntity = value;
            }
        }
        public ToolEntity ToolEntity
        {
            get
            {
                // Resolution needs a proxy tool and a host with an owner. The getter changes the
                // field, so later reads return the resolved object; a resolved object that is not
                // a ToolEntity leaves the field null.
                if (toolEntity != null && toolEntity.IsProxy && hostEntity != null && hostEntity.Owner != null)
                {
                    var handledObject = hostEntity.Owner.ResolveEntity(toolEntity.Handle);
                    if (handledObject != null)
                    {
                        toolEntity = (handledObject) as ToolEntity;
                    }
                }
                return toolEntity;
            }
            set
            {
                toolEntity = value;
            }
        }

        public Entity OtherEntity
        {
            get
            {
                return otherEntity;
            }
            set
            {
                otherEntity = value;
            }
        }


        /// <summary>
        /// All three entity keys are always written, with an empty id when the reference is null,
        /// while Content and MapX are written only when present.
        /// </summary>
        public virtual HsbMap ToMap(UnitSystem parentUnitSystem)
        {
            HsbMap connectionMap = new HsbMap(MapType.List);
            connectionMap.UnitSystem = parentUnitSystem;

            //total backwards compatibilität before v38.7.54
            connectionMap.Add("MAV", 1);

            //content
            if (Content != null)
            {
                connectionMap.Add("Content", Content);
            }

            connectionMap.Add("ConnectionTypeName", ConnectionTypeName);
            connectionMap.Add("HostLocalPosition", HostPosition);
            connectionMap.Add("OtherLocalPosition", OtherPosition);

            //Host Tool
            {
                // Reads through the ToolEntity property, so saving can resolve the proxy as a side
                // effect.
                var toolEntityHandle = (ToolEntity != null) ? ToolEntity.Handle.Id : string.Empty;
                connectionMap.Add("ToolEnt", toolEntityHandle, true);
            }

            //Other Tool
            {
                var otherEntityHandle = OtherEntity != null ? OtherEntity.Handle.Id : string.Empty;
                connectionMap.Add("OtherEnt", otherEntityHandle, true);
            }

            //Host Entity
            {
                var hostEntityHandle = HostEntity != null ? HostEntity.Handle.Id : string.Empty;
                connectionMap.Add("HostEnt", hostEntityHandle, true);
            }

            //MapX
            if (mapxContainer != null && mapxContainer.HasMapXData())
            {
                // Added only if a container exists and holds data, so no empty MapX entry is
                // written.
                connectionMap.Add(this.mapxContainer.ToMap());
            }

            connectionMap.Key = "TrussConnection";
            return connectionMap;
        }


        #region ITransformable Members

        public void TransformBy(Vector3d vector)
        {
            // Only Content is transformed; HostPosition and OtherPosition are not changed.
            if (Content != null)
            {
                Content.TransformBy(vector);
            }
        }

        public void TransformBy(CoordSys csTrans)
        {
            if (Content != null)
            {
                Content.TransformBy(csTrans);
            }
        }
        #endregion

        #region ICloneable Members

        public object Clone()
        {
            var copy = new TrussConnection();
            CopyMembersTo(copy);
            return copy;
        }

        protected void CopyMembersTo(TrussConnection copy)
        {
            if (copy == null)
            {
                return;
            }

            copy.ConnectionTypeName = ConnectionTypeName;
            copy.HostPosition = HostPosition;
            copy.OtherPosition = OtherPosition;
            // Content is cloned only if it is an HsbMapEntry; otherwise the copy's Content is
            // null.
            copy.Content = (Content as HsbMapEntry)?.Clone() as HsbMap;
            // Entity references are shared, not cloned, so the copy points to the same proxy or
            // resolved objects.
            copy.otherEntity = otherEntity;
            copy.toolEntity = toolEntity;
            copy.hostEntity = hostEntity;
            if (mapxContainer != null)
            {
                copy.mapxContainer = mapxContainer.Clone() as MapXContainer;
            }
        }

        #endregion
        #region IMapX Members
        internal void SetMapXData(HsbMap map)
        {
            this.MapXContainer.FromMap(map);
        }

        public string[] SubMapXKeys()
        {
            if (mapxContainer == null)
            {
                return new string[] { };
            }
            return this.MapXContainer.SubMapXKeys();
        }

        public bool ContainsMapX(string key)
        {
            if (mapxContainer == null)
            {
                return false;
            }
            return this.MapXContainer.ContainsMapX(key);
        }

        /// <summary>
        /// Unlike SubMapXKeys and ContainsMapX, this creates the container on first use.
        /// </summary>
        public HsbMap SubMapX(string key)
        {
            return this.MapXContainer.SubMapX(key);
        }

        public void SetSubMapX(string key, HsbMap subMap)
        {
            this.MapXContainer.SetSubMapX(key, subMap);
        }
        public bool RemoveSubMapX(string key)
        {
            return this.MapXContainer.RemoveSubMapX(key);
        }
        #endregion
    }
    public class TrussConnectionCollection : List<TrussConnection>, ICloneable
    {
        public TrussConnectionCollection()
            : base()
        { }

        public TrussConnectionCollection(HsbMap map)
        {
            FromMap(map, this);
        }

        public HsbMap ToMap(UnitSystem parentUnitSystem)
        {
            HsbMap map = new HsbMap(MapType.List);
            map.UnitSystem = parentUnitSystem;

            foreach (var connection in this)
            {
                // Each child is added under "TrussConnection", matching the key that FromMap
                // filters on.
                map.Add("TrussConnection", connection.ToMap(parentUnitSystem));
            }

            return map;
        }
        static void FromMap(HsbMap map, TrussConnectionCollection collection)
        {
            if (map == null || collection == null)
            {
                return;
            }

            //it should be a map of type TrussConnectionCollection
            var indexedMaps = from mapEntries in map.OfType<HsbMap>()
                              where string.Compare(mapEntries.Key, "TrussConnection", true) == 0//ignorecase
                              select mapEntries;

            indexedMaps.ToList()
                .ForEach(m =>
                {
                    collection.Add(new TrussConnection(m as HsbMap));
                });
        }
        #region ICloneable Members

        public object Clone()
        {
            TrussConnectionCollection copy = new TrussConnectionCollection();
            foreach (var item in this)
            {
                // Each item is cloned, so the lists are separate while the entities inside them
                // stay shared.
                copy.Add(item.Clone() as TrussConnection);
            }
            return copy;
        }
        #endregion
    }
}
