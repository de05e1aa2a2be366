/*
 * Represents a located entity that groups references to other entities, along with descriptive
 * text, a coordinate system and an optional free-form map. Loading first reads the shared Entity
 * data from a nested Entity sub-map. It then turns each stored handle into an EntityProxy owned by
 * the parent project, so member entities can live elsewhere, for example in a block definition.
 * ToMap writes the same keys back, Clone copies the scalar data, and TransformBy moves the base
 * entity and the coordinate system together.
 */
namespace lordaLio.BraneFen
{
    using lordaLio.Geometry;
    using lordaLio.Collections;
    using System;
    using System.Linq;

    public class Connector : Entity, ILocatable
    {
        public Connector() : this(Handle.NullHandle)
        {
        }

        public Connector(Handle handle) : base(handle)
        {
            // Starts at the world system with empty strings, so an unloaded connector serialises
            // without nulls.
            CoordSys = CoordSys.NewWorld();
            Description = string.Empty;
            Notes = string.Empty;
            Originator = string.Empty;
            Material = string.Empty;
            Model = string.Empty;
        }

        public Connector(HsbMap mapFrom, Project parentProject)
            : base(mapFrom, parentProject)
        {
        }

        #region Private methods

        ///<summary>
        /// Called by <see cref="Connector.FromMap"/> to load Connector-specific data members from a <see cref="HsbMap"/>
        ///<para>
        /// Used by the <see cref="Connector.FromMap"/> method.
        ///</para>
        ///</summary>
        ///<param name="mapFrom">The map to load from.</param>
        ///<param name="entMe">The object to load into.</param>
        private static void LoadConnectorFromMap(HsbMap mapFrom, Connector entMe, Project parentProject)
        {
            // The guard ends the whole load, not just the entity pass: a second call leaves the
            // entity list, coordinate system and text fields as the first load set them.
            if (entMe.entitiesLoaded)
                return;

            foreach (var entityMap in mapFrom.GetEntries<HsbMap>("Handle[]"))
            {
                // Names are compared upper-cased, so the lower-case "entities" name that ToMap
                // writes is found.
                if (entityMap.GetMapName().ToUpper() == "ENTITIES")
                {
                    // This map contains handles for entities possibly in a block definition. Act as entity proxies.

                    foreach (string handle in from e in entityMap.GetEntries("Han") select e.Value.ToString())
                    {
                        // Each handle string becomes a proxy bound to the parent project, which is
                        // also set as the proxy's owner.
                        EntityProxy entProxy = new EntityProxy(parentProject.GetHandle(handle), parentProject);
                        entProxy.Owner = parentProject;
                        entMe.Entities.Add(entProxy);
                    }
                }
            }
            entMe.entitiesLoaded = true;

            entMe.CoordSys = new CoordSys(mapFrom.GetPoint3d("ptOrg"), mapFrom.GetVector3d("vecX"), mapFrom.GetVector3d("vecY"), mapFrom.GetVector3d("vecZ"));
            entMe.Description = mapFrom.Get("Description", string.Empty);
            entMe.Notes = mapFrom.Get("Notes", string.Empty);
            entMe.Originator = mapFrom.Get("Originator", string.Empty);
            entMe.Material = mapFrom.Get("Material", string.Empty);
            entMe.Model = mapFrom.Get("Model", string.Empty);
            // The free-form map is optional; without the MAP key the connector's Map stays as it
            // was.
            if (mapFrom.ContainsKey("MAP"))
            {
                entMe.Map = mapFrom.GetMap("MAP");
            }
        }

        /// <summary>
        /// Created inline so every connector, including one built from a map, has a list to add
        /// proxies to.
        /// </summary>
        private EntityCollection<Entity> entities = new EntityCollection<Entity>();
        private bool entitiesLoaded;

        #endregion

        public EntityCollection<Entity> Entities
        {
            get { return entities; }
        }

        public CoordSys CoordSys { get; set; }

        public string Description { get; set; }
        public string Notes { get; set; }
        public string Originator { get; set; }
        public string Material { get; set; }
        public string Model { get; set; }

        protected override void FromMap(HsbMap map)
        {
            base.FromMap(map.GetMap("Entity"));
            LoadConnectorFromMap(map, this, ParentProject);
        }

        public override HsbMap ToUpdateMap()
        {
            return null;
        }

        public override HsbMap ToMap()
        {
            HsbMap connectorMap = new HsbMap(MapType.Object);
            connectorMap.Add("MAV", 1);

            HsbMap entities = this.entities.ToHandleMap();
            // An empty member list writes no Handle[] entry at all, and loading then adds no
            // proxies.
            if (entities.Count > 0)
            {
                entities.SetMapName("entities");
                connectorMap.Add("Handle[]", entities);
            }
            connectorMap.UnitSystem = UnitSystem;
            connectorMap.Add("ptOrg", CoordSys.PtOrg, TransformationType.Transformable);
            connectorMap.Add("vecX", CoordSys.VecX, ScaleType.FixedSize);
            connectorMap.Add("vecY", CoordSys.VecY, ScaleType.FixedSize);
            connectorMap.Add("vecZ", CoordSys.VecZ, ScaleType.FixedSize);

            // The map is cloned, so later edits to the returned map do not reach this connector's
            // own Map.
            if (Map != null) connectorMap.Add("Map", (Map as ICloneable).Clone() as HsbMap);

            connectorMap.Add("Description", Description);
            connectorMap.Add("Notes", Notes);
            connectorMap.Add("Originator", Originator);
            connectorMap.Add("Material", Material);
            connectorMap.Add("Model", Model);

            // Base entity data is nested as a child map; FromMap expects it under the Entity key.
            connectorMap.Add(base.ToMap());

            connectorMap.Key = "Connector";

            return connectorMap;
        }

        #region Construction Tool functionality

        public override void TransformBy(CoordSys coordSys)
        {
            base.TransformBy(coordSys);
            CoordSys.TransformBy(coordSys);
        }

        public override void TransformBy(Vector3d vector)
        {
            base.TransformBy(vector);
            CoordSys.TransformBy(vector);
        }

        public override object Clone()
        {
            Connector newConnector = new Connector();
            CopyMembersTo(newConnector);
            return newConnector;
        }

        protected void CopyMembersTo(Connector copy)
        {
            // A null target is ignored without error.
            if (copy == null) return;

            base.CopyMembersTo(copy);
            // Map and CoordSys are copied through Clone, so the copy can be changed independently.
            // The Entities list is not copied, so a clone starts with an empty member list.
            copy.Map = Map == null ? null : (Map as ICloneable).Clone() as HsbMap;
            copy.CoordSys = CoordSys.Clone() as CoordSys;
            copy.Description = Description;
            copy.Notes = Notes;
            copy.Originator = Originator;
            copy.Material = Material;
            copy.Model = Model;
        }
        #endregion
    }
}
