using lordaLio.Collections;
using lordaLio.Geometry;

namespace lordaLio.BraneFen
{
    /// <summary> 
    /// This class describes a cut location of a <see cref="Sheet"/>.
    /// A cut refers a <see cref="Sheet"/> with Handle <see cref="ConstructionTool.ToolHandle"/> 
    /// independently from the <see cref="Element"/> the <see cref="Sheet"/> belongs to.
    /// The cut has some translation information for the Sheet (Location and translation Vector).
    /// When retrieved from the <see cref="CadModel"/> (see also <see cref="TransformationTool.FromMap"/>)
    /// it has a reference to the according <see cref="Sheet"/> instance  
    /// (Property <see cref="TransformationTool.Tool"/>).
    /// </summary> 
    public class SheetCutLocationTool : ConstructionTool
    {
        /// <summary>
        /// Both values come from the map and are written back under the same keys, "Pt" and "Vec".
        /// </summary>
        private Vector3d vector;
        private Point3d location;

        /// <summary>
        /// A missing key falls back to whatever the map getters return by default.
        /// </summary>
        internal SheetCutLocationTool(HsbMap map, Element element)
            : base(map, element)
        {
            ZoneIndex = map.GetInt("ZoneIndex");
            location = map.GetPoint3d("Pt");
            vector = map.GetVector3d("Vec");
        }
        /// <summary>
        /// Zone of the sheet 10, -10, 20, -20 etc. (z)
        /// </summary>
        public int ZoneIndex { get; private set; }

        /// <summary>
        /// Returns the Cut location.
        /// </summary>
        public Point3d Location
        {
            get { return location; }
        }
        
        /// <summary>
        /// The map is keyed "SheetCutLocation", and its entry keys match those read by the
        /// constructor.
        /// </summary>
        public override HsbMap ToMap()
        {
            var map = base.ToMap().WithKey("SheetCutLocation");
            map.Add("ZoneIndex", ZoneIndex);
            map.Add("Pt", location);
            map.Add("Vec", vector);
            return map;
        }

        /// <summary>
        /// Transforms the <see cref="SheetCutLocationTool"/> with a given <see cref="CoordSys"/>.
        /// </summary>
        public override void TransformBy(CoordSys csTrans)
        {
            location.TransformBy(csTrans);
            vector.TransformBy(csTrans);
        }

        /// <summary>
        /// Transforms the <see cref="SheetCutLocationTool"/> with a given <see cref="Vector3d"/>.
        /// </summary>
        public override void TransformBy(Vector3d vecTranslate)
        {
            // The vector is passed through the same translation as the point.
            location.TransformBy(vecTranslate);
            vector.TransformBy(vecTranslate);
        }
    }
}
