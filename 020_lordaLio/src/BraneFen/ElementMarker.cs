using System;
using lordaLio.Geometry;
using lordaLio.Collections;

namespace lordaLio.BraneFen {
    /// <summary>
    /// Represents a hsbMARK, or hsbINSERT hsbLINE element tool.
    /// </summary>
    public class ElementMarker : ElementTool {

        #region ElementMarker : Construction
        ///<summary>
        ///Default constructor which will initialize the ElementMarker to default values.
        ///</summary>
        public ElementMarker()
            : this(null) {
        }

        ///<summary>
        ///Constructor which will initialize the ElementMarker to the given ToolEntity.
        ///</summary>
        ///<param name="toolEntity">ToolEntity containing the tool information.</param>
        internal ElementMarker(ToolEntity toolEntity)
            : base(toolEntity) {
        }

        ///<summary>
        ///Consctructor which wlll load the Tool from the given HsbMap.
        ///</summary>
        ///<param name="toolMap">Tool Map containing the Tool information.</param>
        ///<param name="targetEntity">Target ToolEntity containing the Tool.</param>
        public ElementMarker(HsbMap toolMap, Entity targetEntity)
            : base(toolMap, targetEntity) {
            LoadToolFromMap(toolMap, this);
        }

        private static void LoadToolFromMap(HsbMap toolMap, ElementMarker tool) {
            tool.ZoneIndex = toolMap.Get<Int32>("ZoneIndex", 0);
            tool.ToolIndex = toolMap.Get<Int32>("ToolIndex", 0);
            // Path stays null when "plPath" is absent. The transforms and Clone handle a null
            // path.
            if (toolMap.ContainsKey("plPath")) {
                tool.Path = toolMap.GetPLine("plPath");
            }
        }

        #endregion
        #region ElementMarker : Properties

        public int ToolIndex { get; set; }
        
        public PLine Path { get; set; }

        #endregion
        #region ElementMarker : Overrides

        public override HsbMap ToMap() {
            HsbMap map = base.ToMap();
            map.Add("ToolIndex", ToolIndex);
            // Path is written even when it is null.
            map.Add("plPath", Path, TransformationType.Transformable);
            ((HsbMapEntry)map).Key = "ElementMarker";
            return map;
        }

        public override void TransformBy(Vector3d vector) {
            base.TransformBy(vector);
            if (Path != null) {
                Path.TransformBy(vector);
            }
        }

        public override void TransformBy(CoordSys coordSys) {
            base.TransformBy(coordSys);
            if (Path != null) {
                Path.TransformBy(coordSys);
            }
        }

        /// <summary>
        /// Duplicate the tool.
        /// </summary>
        public override object Clone() {
            ElementMarker dup = new ElementMarker();
            this.CopyMembersTo(dup);
            // The path is cloned so transforming the copy leaves the original untouched.
            dup.Path = this.Path == null ? null : Path.Clone() as PLine;
            dup.ToolIndex = ToolIndex;
            return dup;
        }  
        #endregion

        
    }
}
