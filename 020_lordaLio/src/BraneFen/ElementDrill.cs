/*
 * Holds one drill tool's index, depth, diameter, vacuum flag, location and direction on top of the
 * ElementTool base. The HsbMap constructor builds the base first and then reads the drill values
 * from the same map. ToMap writes those values back under an "ElementDrill" key. Both TransformBy
 * overloads move the base and then the drill's own location and direction. Clone starts from the
 * parameterless constructor, copies the base members and then assigns every drill value.
 */
using System;
using lordaLio.Geometry;
using lordaLio.Collections;

namespace lordaLio.BraneFen {
    /// <summary>
    /// Represents a hsbDRILL garviNix tool
    /// </summary>
    public class ElementDrill : ElementTool {
        #region ElementDrill : Fields
        int toolIndex;
        double depth;
        double diameter;
        Point3d location;
        Vector3d direction;
        bool vacuum; 
        #endregion

        #region ElementDrill : Construction

        /// <summary>
        /// Clone builds its copy through this constructor and assigns every drill value afterwards,
        /// so nothing here needs to be set.
        /// </summary>
        public ElementDrill()
            : this((ToolEntity)null) {
        }

        public ElementDrill(ToolEntity toolEntity)
            : base(toolEntity) {
        }

        ///<summary>
        ///Constructor which will load ElementDrill from the given ToolMap.
        ///</summary>
        ///<param name="toolMap">Tool Map..</param>
        ///<param name="targetEntity">ToolEntity containing the drill tool.</param>
        public ElementDrill(HsbMap toolMap, Entity targetEntity)
            : base(toolMap, targetEntity) {
            // Runs after the base constructor, so the ZoneIndex read here replaces whatever the
            // base set from the same map.
            LoadToolFromMap(toolMap, this);
        }

        /// <summary>
        /// Missing keys fall back to defaults: index, depth and diameter become 0, location becomes
        /// the world origin and direction becomes world Z. Vacuum is true only for a stored 1, so a
        /// stored 2 reads as false.
        /// </summary>
        private static void LoadToolFromMap(HsbMap toolMap, ElementDrill tool) {
            tool.ZoneIndex = toolMap.Get<Int32>("ZoneIndex", 0);
            tool.ToolIndex = toolMap.Get<Int32>("ToolIndex", 0);
            tool.Depth = toolMap.Get<Double>("Depth", 0d);
            tool.Diameter = toolMap.Get<double>("Diameter", 0d);
            tool.Vacuum = (toolMap.Get<Int32>("Vacuum", 0) == 1);
            tool.Location = toolMap.Get<Point3d>("pt", Point3d.WorldOrigin);
            tool.Direction = toolMap.Get<Vector3d>("vec", Vector3d.WorldZ);
        }

        #endregion

        #region ElementDrill : Properties

        public int ToolIndex {
            get { return toolIndex; }
            set { toolIndex = value; }
        }

        [UnitType(UnitType.Length)]
        public double Depth {
            get { return depth; }
            set { depth = value; }
        }

        [UnitType(UnitType.Length)]
        public double Diameter {
            get { return diameter; }
            set { diameter = value; }
        }

        public bool Vacuum {
            get { return vacuum; }
            set { vacuum = value; }
        }

        public Point3d Location {
            get { return location; }
            set { location = value; }
        }
        public Vector3d Direction {
            get { return direction; }
            set { direction = value; }
        } 

        #endregion

        #region ElementDrill : Overrides
        /// <summary>
        /// Transform the ElementDrill by the given Vector3d.
        /// </summary>
        /// <param name="vector">Transformation Vector3d.</param>
        public override void TransformBy(Vector3d vector) {
            // The base moves first and the drill's own geometry second, so the tool and its drill
            // point stay together after a move.
            base.TransformBy(vector);
            location.TransformBy(vector);
            direction.TransformBy(vector);
        }

        /// <summary>
        /// Transform the ElementDrill by the given CoordSys.
        /// </summary>
        /// <param name="coordSys">Transformation CoordSys.</param>
        public override void TransformBy(CoordSys coordSys) {
            base.TransformBy(coordSys);
            location.TransformBy(coordSys);
            direction.TransformBy(coordSys);
        }

        ///<summary>
        ///Converts the ElementDrill to a HsbMap.
        ///</summary>
        ///<returns>A HsbMap representation of the ElementDrill.</returns>
        public override HsbMap ToMap() {
            // The location is tagged Transformable and the direction FixedSize. Vacuum is written
            // as 1 or 0, which is the form LoadToolFromMap tests with == 1.
            HsbMap hash = GarviNix.WithKey(base.ToMap(), "ElementDrill");
            hash.Add("Depth", Depth, UnitType.Length);
            hash.Add("Diameter", Diameter, UnitType.Length);
            hash.Add("ToolIndex", ToolIndex);
            hash.Add("PT", location, TransformationType.Transformable);
            hash.Add("VEC", direction, ScaleType.FixedSize);
            hash.Add("Vacuum", Vacuum ? 1 : 0);
            return hash;
        }

        public override object Clone() {
            // CopyMembersTo carries over the base ElementTool members. The drill-specific values
            // are then assigned one by one.
            ElementDrill dup = new ElementDrill();
            this.CopyMembersTo(dup);

            dup.Direction = Direction;
            dup.Location = Location;
            dup.Depth = Depth;
            dup.Diameter = Diameter;
            dup.ToolIndex = ToolIndex;
            dup.Vacuum = Vacuum;
            return dup;
        } 
        #endregion
    }
}
