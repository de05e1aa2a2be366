/*
 * Carries an arbitrary HsbMap payload and a tool name as a beam tool, with no classification of
 * its own. It serialises them alongside the base map, moves the payload with every transform, and
 * copies itself by reading back its own map.
 */
using lordaLio.Collections;
using lordaLio.Geometry;
using System;

namespace lordaLio.BraneFen {
    public class AnalysedGenericTool : AnalysedTool {

        public HsbMap Content { get; set; }
        public string ToolName { get; set; }
        public AnalysedGenericTool() { }
        public AnalysedGenericTool(HsbMap map)
            : base(map) {
            // A missing content key leaves Content null; a missing tool name becomes an empty
            // string.
            Content = map.Get<HsbMap>("content", null);
            ToolName = map.Get<string>("toolName", String.Empty);
        }
        public override HsbMap ConvertToMap() {
            string name = "AnalysedGenericTool";
            HsbMap map = new HsbMap(name, MapType.Object);
            map.Add("MAV", 1);
            map.Add(base.ConvertToMap());
            // Content is written only when present, and as a clone instead of the live map.
            if (Content != null)
                map.Add("content", Content.Clone() as HsbMap);
            map.Add("toolName", ToolName);
            return map;
        }

        /// <summary>
        /// No analysis is done: the message array is always empty and the sides are ignored.
        /// </summary>
        public override void Analyse(Quader qdrBeam, QuaderSide[] arSides, out string[] arMessages) {
            arMessages = new string[] { };
        }

        public override void TransformBy(CoordSys coordSys) {
            base.TransformBy(coordSys);
            // A null payload is skipped, so the transform still applies to the base part.
            Content?.TransformBy(coordSys);
        }

        public override void TransformBy(Vector3d vector) {
            base.TransformBy(vector);
            Content?.TransformBy(vector);
        }

        public override object Clone() {
            return new AnalysedGenericTool(ConvertToMap()) { GenBeam = this.GenBeam };
        }

        public override bool IsEqualTo(AnalysedTool tool) {
            return base.IsEqualTo(tool);
        }
    }
}
