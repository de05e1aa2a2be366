/*
 * Abstract base for tools attached to an Element, each with a version and an optional tool entity.
 * A tool entity read from a map starts as a proxy holding only its handle. The first time
 * ToolEntity is read, the proxy is replaced by the real entity, found through the element's owner.
 * Transforms do nothing here unless a subclass overrides them.
 */
using lordaLio.Collections;
using lordaLio.Geometry;
using System;

namespace lordaLio.BraneFen
{
    public abstract class ConstructionTool : ITransformable
    {
        Project parentProject;
        Element element;
        protected ConstructionTool()
        {
        }

        /// <summary>
        /// Initialise the ConstructionTool with data from the supplied map.
        /// </summary>
        /// <param name="map">Map containing construction tool data. e.g. Opening.tool, Profile.tool
        /// </param>
        protected ConstructionTool(HsbMap map, Element element)
        {
            // Maps without a Version entry load as version 1; element must not be null, because
            // its ParentProject is read.
            Version = map.Get("Version", 1);
            if (map.ContainsKey("ToolEnt"))
            {
                Handle toolEntityHandle = new Handle(map.GetHandle("ToolEnt"));
                toolEnt = new ToolEntity(toolEntityHandle);
                toolEnt.IsProxy = true;
            }
            this.parentProject = element.ParentProject;
            this.element = element;
        }

        public Element Element
        {
            get { return element; }
            internal set { element = value; }
        }

        public int Version { get; private set; }

        ToolEntity toolEnt;

        public ToolEntity ToolEntity
        {
            get 
            {
                // Resolve the tool entity.
                if (toolEnt != null && toolEnt.IsProxy)
                {
                    // Resolve the entity using the element's owner project.
                    toolEnt = element.Owner.ResolveEntity(toolEnt.Handle) as ToolEntity;
                }
                return toolEnt; 
            }
            set { toolEnt = value; }
        }

        public virtual HsbMap ToMap()
        {
            HsbMap map = new HsbMap(MapType.Object);
            map.Add("Version", Version);
            if (toolEnt != null)
                map.Add("ToolEnt", toolEnt.Handle.Id);
            return map;
        }

        #region ITransformable Members

        public virtual void TransformBy(Geometry.Vector3d vecTranslate)
        {
            // Default implementation does nothing.
        }

        public virtual void TransformBy(CoordSys csTrans)
        {
            // Default implementation does nothing.
        }

        #endregion
    }
}
