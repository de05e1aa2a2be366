/*
 * Holds a tool's child entities, genbeams and hardware components, and converts them to and from
 * HsbMap form. FromMap reads the base entity data from the "Entity" child map, then
 * LoadToolEntityFromMap turns "Handle[]" entries named entities or genBeams into project-owned
 * proxies and loads hardware from "HardWrComp[]" and/or "Hardware[]". ToMap writes the reverse,
 * always storing hardware under "HardWrComp[]" and appending the base entity map as a child. Clone
 * copies the base members and rebuilds the hardware components in the copy by saving them to a map
 * and loading that map again.
 */
using lordaLio.Collections;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace lordaLio.BraneFen
{
    public class ToolEntity : Entity
    {
        /// <summary>
        /// Once true, later calls to LoadToolEntityFromMap skip the handle lists so proxies are not
        /// added twice, but they still reload hardware.
        /// </summary>
        private bool entitiesLoaded;
        /// <summary>
        /// Not initialised inline because the collection is constructed with this as its argument,
        /// which a field initializer cannot reference.
        /// </summary>
        private HardwareComponentCollection hardwareComponents;
        private EntityCollection<Entity> entities = new EntityCollection<Entity>();
        private EntityCollection<GenBeam> genBeams = new EntityCollection<GenBeam>();

        #region constructors
        internal ToolEntity()
            : this(Handle.NullHandle)
        { }
        internal ToolEntity(Handle handle)
            : base(handle)
        {
            hardwareComponents = new HardwareComponentCollection(this);
        }

        /// <summary>
        /// Unlike the Handle constructor, this one does not create hardwareComponents itself;
        /// FromMap assigns it.
        /// </summary>
        public ToolEntity(HsbMap toolEntityMap, Project parentProject)
            : base(toolEntityMap, parentProject)
        { }
        #endregion
        /// <summary>
        /// A fresh hardware collection is created first, so components from an earlier load are not
        /// kept. Base data sits under the "Entity" child, while tool data sits at the top level of
        /// map.
        /// </summary>
        protected override void FromMap(HsbMap map)
        {
            hardwareComponents = new HardwareComponentCollection(this);
            base.FromMap(map.GetMap("Entity"));
            LoadToolEntityFromMap(map, this, ParentProject);
        }

        internal static void LoadToolEntityFromMap(HsbMap toolEntityMap, ToolEntity toolEntity, Project parentProject)
        {
            #region ToolContents
            if (!toolEntity.entitiesLoaded)
            {
                //the entities will be written as a list of handled objects (the default of the Handle[] map )
                //the list can have two names as childmap names
                //(and should be handled depending on the map name (entities or genbeam)
                var handleMaps = toolEntityMap.GetEntries<HsbMap>("Handle[]");

                foreach (var handleMap in handleMaps)
                {
                    // The name is upper-cased, so "entities" and "genBeams" as written by ToMap
                    // both match; maps with any other name are ignored.
                    if (handleMap.GetMapName().ToUpper() == "ENTITIES")
                    {
                        // Every "Han" entry's value is read as a handle string and resolved
                        // through parentProject.GetHandle; the proxy is owned by the project, not
                        // by the tool.
                        var handles = from entry in handleMap.GetEntries("Han") select entry.Value.ToString();
                        foreach (var handle in handles)
                        {
                            var formerChildEntity = new EntityProxy(parentProject.GetHandle(handle), parentProject);
                            formerChildEntity.Owner = parentProject;
                            toolEntity.Entities.Add(formerChildEntity);
                        }
                    }
                    else if (handleMap.GetMapName().ToUpper() == "GENBEAMS")
                    {
                        var handles = from entry in handleMap.GetEntries("Han") select entry.Value.ToString();
                        foreach (var handle in handles)
                        {
                            var genBeamProxy = new GenBeamProxy(parentProject.GetHandle(handle), parentProject);
                            genBeamProxy.Owner = parentProject;
                            toolEntity.GenBeams.Add(genBeamProxy);
                        }
                    }
                }
                toolEntity.entitiesLoaded = true;
            }
            #endregion

            #region ToolComponents
            //every tool have HardwareComponents but the may be stored under two names 
            //"Hardware[]" (the actual value and typestring is used by tool entities)
            //or the old one  "HardWrComp[]" (this is used by genbeam devices)
            if (toolEntityMap.ContainsKey("HardWrComp[]"))//genbeam devices
                toolEntity.hardwareComponents.LoadFromMap(toolEntityMap.GetMap("HardWrComp[]"), parentProject);
            // The two keys are checked independently, so a map holding both loads both into the
            // same collection, "HardWrComp[]" first.
            if (toolEntityMap.ContainsKey("Hardware[]"))//tools
                toolEntity.hardwareComponents.LoadFromMap(toolEntityMap.GetMap("Hardware[]"), parentProject);
            #endregion
        }

        public HardwareComponentCollection HardwareComponents { get { return hardwareComponents; } }
        public EntityCollection<Entity> Entities { get { return entities; } }
        public EntityCollection<GenBeam> GenBeams { get { return genBeams; } }
        #region abstract and overridden entity methods & members

        public override HsbMap ToUpdateMap()
        {
            return null;
        }

        /// <summary>
        /// Layout: an "MAV" marker, up to two "Handle[]" lists, the hardware list, then the base
        /// map, all under the key "ToolEnt". Empty lists are left out, and reading such a map back
        /// leaves the matching collections empty.
        /// </summary>
        public override HsbMap ToMap()
        {
            HsbMap toolEntityMap = new lordaLio.Collections.HsbMap(
                lordaLio.Collections.MapType.Object);

            //total backwards compatibilität before v38.7.54
            toolEntityMap.Add("MAV", 1);



            //save entities
            lordaLio.Collections.HsbMap entitiesHandleMap = entities.ToHandleMap();
            if (entitiesHandleMap.Count > 0)
            {
                entitiesHandleMap.SetMapName("entities");
                toolEntityMap.Add("Handle[]", entitiesHandleMap);
            }

            //save genbeams
            lordaLio.Collections.HsbMap genBeamsHandleMap = genBeams.ToHandleMap();
            if (genBeamsHandleMap.Count > 0)
            {
                genBeamsHandleMap.SetMapName("genBeams");
                // Both lists share the "Handle[]" key. The loader tells them apart only by map
                // name, so these names must stay in step with its ENTITIES and GENBEAMS checks.
                toolEntityMap.Add("Handle[]", genBeamsHandleMap);
            }

            if (hardwareComponents.Count > 0)
            {
                lordaLio.Collections.HsbMap hardwareCompMap = new HsbMap(MapType.List);
                foreach (var hardwareComponent in hardwareComponents)
                {
                    hardwareCompMap.Add(hardwareComponent.SaveToMap());
                }
                toolEntityMap.Add("HardWrComp[]", hardwareCompMap);
            }
            toolEntityMap.UnitSystem = this.UnitSystem;
            // FromMap reads the base data back from the "Entity" child.
            toolEntityMap.Add(base.ToMap());
            toolEntityMap.Key = "ToolEnt";
            return toolEntityMap;
        }

        #endregion

        /// <summary>
        /// The parameterless constructor goes through the Handle constructor, so the copy starts
        /// with an empty hardware collection that CopyMembersTo fills.
        /// </summary>
        public override object Clone()
        {
            var copy = new ToolEntity();
            CopyMembersTo(copy);
            return copy;
        }

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        protected void CopyMembersTo(ToolEntity copy)
        {
            if (copy == null)
            {
                return;
            }
            base.CopyMembersTo(copy);

            // Hardware is saved to a map and loaded into the copy with the copy's own
            // ParentProject, so the copy gets new component objects built from that map.
            HsbMap map=hardwareComponents.SaveToMap();
            copy.hardwareComponents.LoadFromMap(map, copy.ParentProject);
        }

    }
}
