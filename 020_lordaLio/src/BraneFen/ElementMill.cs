/*
 * Holds a milling tool's path polyline, depth, side, turning direction, overshoot and vacuum
 * flags, and tool index. It is built from explicit values, from a ToolEntity, or from an HsbMap
 * whose side and direction may come in either of two key forms. ToMap always writes the
 * "SideRight" and "TurningDirectionWith" forms, so a reloaded map takes the second branch of each
 * pair in LoadToolFromMap. TransformBy moves the base and then the path, and Clone copies every
 * value and gives the copy its own path clone.
 */
using System;
using lordaLio.Collections;
using lordaLio.Geometry;

namespace lordaLio.BraneFen {
    /// <summary>
    /// Represents a hsbMILL tool and all its correspoinding attributes.
    /// </summary>
    public class ElementMill : ElementTool {
        /// <summary>
        /// Used by Clone and by the value constructor. The mill values are assigned afterwards.
        /// </summary>
        private ElementMill() : this(null) {}

        internal ElementMill(ToolEntity toolEntity) : base(toolEntity) { }

        ///<summary>
        ///Constructor with the initial required values.
        ///</summary>
        ///<param name="zoneIndex">The Zone Index of the milling tool.</param>
        ///<param name="millingLine">The path that the tool will mill along.</param>
        ///<param name="depth">The depth by which the tool will mill by.</param>
        ///<param name="side">The tool side.</param>
        ///<param name="toolIndex">The index of the tool.</param>
        public ElementMill(int zoneIndex, PLine millingLine, double depth,  ToolSide side, int toolIndex)
            : this() {
            // The turning direction is not a parameter and always starts as AgainstCourse.
            ZoneIndex = zoneIndex;
            Path = millingLine;
            ToolIndex = toolIndex;
            Depth = depth;
            ToolIndex = toolIndex;
            Side = side;
            Direction = TurningDirection.AgainstCourse;
        }

        ///<param name="toolMap">Tool Map containing the Tool information.</param>
        ///<param name="targetEntity">Target ToolEntity containing the Tool.</param>
        public ElementMill(HsbMap toolMap, Entity targetEntity)
            : base(toolMap, targetEntity) {
            // Runs after the base constructor has read the same map. ZoneIndex is read again here.
            LoadToolFromMap(toolMap, this);

        }

        /// <summary>
        /// OverShoot and Vacuum are true only for a stored 1. Depth and ToolIndex default to 0 when
        /// absent.
        /// </summary>
        private static void LoadToolFromMap(HsbMap toolMap, ElementMill tool) {
                tool.ZoneIndex = toolMap.Get<Int32>("ZoneIndex", 0);
                tool.ToolIndex = toolMap.Get<Int32>("ToolIndex", 0);
                tool.Depth = toolMap.Get<Double>("Depth", 0d);

                tool.OverShoot = (toolMap.Get<Int32>("OverShoot", 0) == 1);
                tool.Vacuum = (toolMap.Get<Int32>("Vacuum", 0) == 1);

                // "Side" takes precedence over "SideRight". Under "Side", any value other than 0
                // means Right, so Side=2 gives Right. Under "SideRight", 2 gives Centre and any
                // value outside 0–2 gives None. If neither key is present, Side keeps its prior
                // value.
                if (toolMap.ContainsKey("Side")) {
                    tool.Side = (toolMap.GetInt("Side") == 0 ? ToolSide.Left : ToolSide.Right);
                } else if (toolMap.ContainsKey("SideRight")) {
                    Int32 side = toolMap.GetInt("SideRight");
                    if (side == 0) {
                        tool.Side = ToolSide.Left;
                    } else if (side == 1) {
                        tool.Side = ToolSide.Right;
                    } else if (side == 2) {
                        tool.Side = ToolSide.Centre;
                    } else {
                        tool.Side = ToolSide.None;
                    }
                }

                // "TurningDirection" takes precedence over "TurningDirectionWith". Both use 1 for
                // WithCourse and any other value for AgainstCourse. If neither key is present,
                // Direction keeps its prior value.
                if (toolMap.ContainsKey("TurningDirection")) {
                    tool.Direction = (toolMap.GetInt("TurningDirection") == 1 ? TurningDirection.WithCourse : TurningDirection.AgainstCourse);
                } else if (toolMap.ContainsKey("TurningDirectionWith")) {
                    tool.Direction = (toolMap.GetInt("TurningDirectionWith") == 1 ? TurningDirection.WithCourse : TurningDirection.AgainstCourse);
                }

                tool.Path = toolMap.GetPLine("plPath");
             
        }

        public override HsbMap ToMap() {
            HsbMap map = base.ToMap();
            map.Add("Depth", Depth, UnitType.Length);
            map.Add("ToolIndex", ToolIndex);
            // Only Left, Right and Centre write a "SideRight" entry, so a tool with ToolSide.None
            // stores no side key.
            if (Side == ToolSide.Left) {
                map.Add("SideRight", 0);
            } else if (Side == ToolSide.Right) {
                map.Add("SideRight", 1);
            } else if (Side == ToolSide.Centre) {
                map.Add("SideRight", 2);
            }
            // Every value other than AgainstCourse is written as 1.
            map.Add("TurningDirectionWith", Direction == TurningDirection.AgainstCourse ? 0 : 1);
            map.Add("OverShoot", OverShoot ? 1 : 0);
            map.Add("Vacuum", Vacuum ? 1 : 0);
            // The path is tagged Transformable. Depth carries a length unit.
            map.Add("plPath", Path, TransformationType.Transformable);
            ((HsbMapEntry)map).Key = "ElementMill";
            return map;
        }

        #region ElementMill : Fields
        int toolIndex;
        double depth;
        ToolSide side;
        bool overShoot;
        TurningDirection direction;
        bool vacuum;
        PLine path; 
        #endregion

        #region ElementMill : Properties

        public int ToolIndex {
            get { return toolIndex; }
            set { toolIndex = value; }
        }

        [UnitType(UnitType.Length)]
        public double Depth {
            get { return depth; }
            set { depth = value; }
        }

        public ToolSide Side {
            get { return side; }
            set { side = value; }
        }

        public bool OverShoot {
            get { return overShoot; }
            set { overShoot = value; }
        }

        public bool Vacuum {
            get { return vacuum; }
            set { vacuum = value; }
        }

        public TurningDirection Direction {
            get { return direction; }
            set { direction = value; }
        }

        public PLine Path {
            get { return path; }
            set { path = value; }
        }
        #endregion

        #region TransformBy
        /// <summary>
        /// Exchanges Left and Right and leaves Centre and None as they are.
        /// </summary>
        public void SwapSide()
        {
            switch (Side)
            {
                case ToolSide.Left:
                    Side = ToolSide.Right;
                    break;
                case ToolSide.Right:
                    Side = ToolSide.Left;
                    break;
            }
        }
        /// <summary>
        /// Transform the ElementMill by the given Vector3d.
        /// </summary>
        /// <param name="vector">Transformation Vector3d.</param>
        public override void TransformBy(Vector3d vector) {
            // A null path is skipped, so only the base moves for a mill that has no path.
            base.TransformBy(vector);
            if (Path != null) {
                Path.TransformBy(vector);
            }
        }

        /// <summary>
        /// Transform the ElementMill by the given CoordSys.
        /// </summary>
        /// <param name="coordSys">Transformation CoordSys.</param>
        public override void TransformBy(CoordSys coordSys) {
            base.TransformBy(coordSys);
            if (Path != null) {
                Path.TransformBy(coordSys); 
            }
        } 
        #endregion

        /// <summary>
        /// Duplicate the tool.
        /// </summary>
        public override object Clone() {
            // The path is cloned instead of shared, so transforming the copy does not move the
            // original's polyline.
            ElementMill dup = new ElementMill();
            this.CopyMembersTo(dup);
            dup.Depth = this.Depth;
            dup.Direction = this.Direction;
            dup.OverShoot = this.OverShoot;
            dup.Path = this.Path == null ? null : Path.Clone() as PLine;
            dup.Side = this.Side;
            dup.ToolIndex = this.ToolIndex;
            dup.Vacuum = this.Vacuum;
            return dup;
        }
    }
}
