using lordaLio.Geometry;

namespace lordaLio.BraneFen {
    /// <summary>
    /// Result of classifying a cut: the side it works on, its box, and a subtype.
    /// </summary>
    public class BeamCutClassification {
        internal BeamCutClassification(Vector3d side, Quader quader, AnalysedBeamCutType type) {
            ToolSide = side;
            Quader = quader;
            SubType = type;
        }

        /// <summary>
        /// Gets the tool side
        /// </summary>
        public Vector3d ToolSide { get; private set; }

        /// <summary>
        /// Gets the quader of this classified face
        /// </summary>
        public Quader Quader { get; private set; }

        /// <summary>
        /// Analysis subtype of the classified cut.
        /// </summary>
        public AnalysedBeamCutType SubType { get; private set; }
    }
}
