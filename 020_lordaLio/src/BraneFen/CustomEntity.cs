using lordaLio.Collections;
using lordaLio.Geometry;
using System;
using System.Linq;
using System.Reflection;

namespace lordaLio.BraneFen
{
    /// <summary>
    /// Enityt Class for Custom Objects like Drill, Machine, Tsl
    /// </summary>
    public abstract class CustomEntity : Entity
    {
        #region Constructors
        protected CustomEntity()
            : base()
        {
            // The TSL instance is built from the handle at construction, and FromMap updates that
            // handle later.
            TslInst = new TslInstance(this.Handle);

            CustomEntityAttribute customEntityAttribute = GetType()
                .GetCustomAttributes(typeof(CustomEntityAttribute), false )
                .FirstOrDefault() as CustomEntityAttribute;
            // The class attribute supplies the script name; without it ScriptName is not set here.
            if (customEntityAttribute != null)
                TslInst.ScriptName = customEntityAttribute.Name;
        }

        protected CustomEntity(HsbMap entityMap, Project parentProject)
            : this()
        {
            ParentProject = parentProject;
            FromMap(entityMap);
        }
        #endregion Constructors

        protected override void FromMap(HsbMap map)
        {
            // The entity data is nested under "ToolEnt.Entity", the same place ToMap writes it.
            base.FromMap(map.GetValueAtPath<HsbMap>("ToolEnt.Entity"));

            // Must come after base.FromMap, which is where Handle, HostId and UnitSystem get
            // loaded.
            TslInst.SetHandle(Handle);
            TslInst.HostId = HostId;
            TslInst.UnitSystem = UnitSystem;
            TslInstance.LoadTslInstanceFromMap(map, TslInst);
        }

        /// <summary>
        ///  Custom Tsl Instance
        /// </summary>
        protected TslInstance TslInst { get; set; }

        #region Map methods
        /// <summary>
        /// Converts an instance of custom entity to a map.
        /// </summary>
        /// <returns>A map which contains all properties as a key value pair eg.
        /// {
        ///     HANDLE = {V = "handleId"}
        ///     SCRIPTNAME = {V = "scriptname"}
        /// }
        /// </returns>
        public override HsbMap ToMap()
        {
            // Load the entity's map, ie the Entity object, GetMap 
            var entityMap = base.ToMap();

            entityMap.SetAddHandle("Handle", TslInst.Handle.HandlePath);
            entityMap.SetAddHandle("HostId", TslInst.HostId);

            // TslInst has ScriptName and the toolEnt, the missing part is the Entity,
            // which is stored in the Entity map
            // Tsl inst provides us with most of the information, must just add the entity to the
            // map, that is how we are embedding it in the down stream map
            var tsl = TslInst.ToMap();

            // MapX and property sets move from the entity map up to the TSL map, where the host
            // reads them.
            HsbMap mapX;
            if (entityMap.TryGetNamedMap("MapX[]", out mapX))
                tsl.SetMap("MapX[]", mapX);

            HsbMap dictPropSet;
            if (entityMap.TryGetNamedMap("PropSet[]", out dictPropSet))
                tsl.SetMap("PropSet[]", dictPropSet);

            var toolEnt = tsl.GetMap("ToolEnt");
            // The entity map is embedded under "ToolEnt", which makes it the reverse of FromMap's
            // path.
            toolEnt.SetAddMap("Entity", entityMap);

            return tsl;
        }
        #endregion

        #region Transformation methods
        /// <summary>
        /// Transform this entity.
        /// </summary>
        /// <param name="coordSys"></param>
        public override void TransformBy(CoordSys coordSys)
        {
            // Only the TSL instance is transformed; the base entity's transform is not called.
            TslInst.TransformBy(coordSys);
        }

        /// <summary>
        /// Translate this entity.
        /// </summary>
        /// <param name="vector"></param>
        public override void TransformBy(Vector3d vector)
        {
            TslInst.TransformBy(vector);
        }
        #endregion
    }

    /// <summary>
    /// Attribute associated with customized entities.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class CustomEntityAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the CustomEntityAttribute class.
        /// </summary>
        /// <param name="name">Name of the entity.</param>
        public CustomEntityAttribute(string name)
        {
            Name = name;
            SearchOption = CustomEntitySearchOption.Exact;
        }

        /// <summary>
        /// Name of the entity.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// The search that will be performed when searching for entites and querying
        /// isAssignable(T). For example in the case of project.GetEntities(T).
        /// </summary>
        public CustomEntitySearchOption SearchOption { get; set; }
    }
}
