/*
 * Holds a numbered reference that carries a coordinate system, a min/max segment, bounding points,
 * a delay-split flag and a set of entities, and writes them to an HsbMap keyed "SingleElementRef".
 * Entities live in a collection and are handed out as a lazily cached array; assigning the array
 * replaces the collection and drops the cache. Custom MapX data sits in a private container that
 * also takes part in serializing, transforming and cloning. ToMap and both TransformBy overloads
 * read CoordSys, so it must be set before they are called.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using dralaLor;
using lordaLio.Collections;
using lordaLio.Geometry;

namespace lordaLio.BraneFen
{
    /// <summary>
    /// Provides all infos for the generation of a single (multi ref) tool 
    /// </summary>
    public class SingleElementRef : ITransformable, ICloneable, IMapX
    {
        /// <summary>
        /// Array built from the entity collection on first read; null means it must be rebuilt.
        /// </summary>
        private Entity[] entityCache;

        public string Number { get; private set; }

        public LineSegment SegmentMinMax { get; set; }

        public Point3dCollection BoundingPoints { get; set; }

        public CoordSys CoordSys { get; set; }

        public bool DelaySplit { get; set; }

        /// <summary>
        /// Gets or sets the entities from multi element build.
        /// </summary>
        /// <value>The entities from multi element build.</value>
        public Entity[] EntitiesFromMultiElementBuild
        {
            get
            {
                // The array is built once and reused until the setter replaces the collection.
                if (this.entityCache == null)
                {
                    this.entityCache = this.entities.ToArray();
                }

                return this.entityCache;
            }
            set
            {
                // The collection is replaced first and the cache cleared after, so the next read
                // builds the array from the new entities.
                this.entities = new EntityCollection<Entity>(value);
                this.entityCache = null;
            }
        }

        private EntityCollection<Entity> entities = new EntityCollection<Entity>();
        private readonly MapXContainer mapxContainer = new MapXContainer();

        internal SingleElementRef(string number)
        {
            // A zero-length segment at the world origin, so ToMap and TransformBy have a segment
            // even if none was ever assigned.
            this.SegmentMinMax = new LineSegment(Point3d.WorldOrigin, Point3d.WorldOrigin);
            Number = number;
        }

        internal SingleElementRef(string number, IEnumerable<Entity> entities)
            : this(number)
        {
            this.entities = new EntityCollection<Entity>(entities);
        }

        public HsbMap ToMap()
        {
            var map = new HsbMap(MapType.Object);

            map.Add("Number", this.Number);
            map.Add("ptOrg", this.CoordSys.PtOrg);
            map.Add("vecX", this.CoordSys.VecX);
            map.Add("vecY", this.CoordSys.VecY);
            map.Add("vecZ", this.CoordSys.VecZ);
            map.Add("DelaySplit", this.DelaySplit);
            // If SegmentMinMax was set to null, it is reset to the origin segment here, so "ptMin"
            // and "ptMax" are both written as the world origin.
            if (this.SegmentMinMax == null)
            {
                this.SegmentMinMax = new LineSegment(Point3d.WorldOrigin, Point3d.WorldOrigin);
            }
            map.Add("ptMin", this.SegmentMinMax.StartPoint);
            map.Add("ptMax", this.SegmentMinMax.EndPoint);
            // The entity sub-map is written only when at least one entity exists; each entry
            // stores the entity's handle path under "Han".
            if (this.EntitiesFromMultiElementBuild != null && this.EntitiesFromMultiElementBuild.Length > 0)
            {
                var entitiesMap = GarviNix.WithName(new HsbMap("Handle[]"), "entitiesFromMultiElementBuild");
                foreach (var entity in this.EntitiesFromMultiElementBuild)
                {
                    entitiesMap.Add("Han", entity.Handle.HandlePath);
                }

                map.Add(entitiesMap);
            }

            // The MapX sub-map is added only when the container holds data.
            if (this.mapxContainer.HasMapXData())
            {
                map.Add(this.mapxContainer.ToMap());
            }

            map.Key = "SingleElementRef";
            return map;
        }

        public void TransformBy(CoordSys coordSys)
        {
            // Only CoordSys, the segment and the MapX data move; BoundingPoints and the entities
            // are left as they are.
            this.CoordSys.TransformBy(coordSys);
            this.SegmentMinMax.TransformBy(coordSys);
            this.mapxContainer.TransformBy(coordSys);
        }

        public void TransformBy(Vector3d vector)
        {
            this.CoordSys.TransformBy(vector);
            this.SegmentMinMax.TransformBy(vector);
            this.mapxContainer.TransformBy(vector);
        }

        public object Clone()
        {
            var result = new SingleElementRef(this.Number);
            // BoundingPoints and CoordSys are cloned only when present, but SegmentMinMax is
            // cloned unconditionally.
            result.BoundingPoints = this.BoundingPoints == null ? null : this.BoundingPoints.Clone() as Point3dCollection;
            result.CoordSys = this.CoordSys == null ? null : this.CoordSys.Clone() as CoordSys;
            result.SegmentMinMax = this.SegmentMinMax.Clone() as LineSegment;
            result.DelaySplit = this.DelaySplit;
            // The loop copies the entity references into a new list, and the array setter then
            // clears the clone's cache.
            var entityCollection = new List<Entity>();
            foreach (var entity in this.EntitiesFromMultiElementBuild)
            {
                entityCollection.Add(entity);
            }

            result.EntitiesFromMultiElementBuild = new EntityCollection<Entity>(entityCollection).ToArray();
            // MapX data is copied by writing this container to a map and reading that map into the
            // clone's container.
            result.mapxContainer.FromMap(this.mapxContainer.ToMap());
            return result;
        }

        #region IMapX

        /// <summary>
        /// The IMapX members below pass straight through to the container.
        /// </summary>
        public string[] SubMapXKeys()
        {
            return mapxContainer.SubMapXKeys();
        }

        public bool ContainsMapX(string key)
        {
            return mapxContainer.ContainsMapX(key);
        }

        public HsbMap SubMapX(string key)
        {
            return mapxContainer.SubMapX(key);
        }

        public void SetSubMapX(string key, HsbMap subMap)
        {
            mapxContainer.SetSubMapX(key, subMap);
        }

        public bool RemoveSubMapX(string key)
        {
            return mapxContainer.RemoveSubMapX(key);
        }
        #endregion
    }
}
