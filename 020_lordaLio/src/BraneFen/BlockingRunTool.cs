using lordaLio.Collections;
using lordaLio.Geometry;
using System.Linq;

namespace lordaLio.BraneFen
{
    /// <summary>
    /// Blocking-run settings: a line, spacing, offsets and placement flags for blocking between
    /// framing members.
    /// </summary>
    public class BlockingRunTool : ConstructionTool
    {
        internal BlockingRunTool(HsbMap map, Element element) : base(map, element)
        {
            this.pt1 = map.GetPoint3d("Pt1");
            this.pt2 = map.GetPoint3d("Pt2");

            // Missing keys give what the map getters return; flags are only true when stored
            // exactly as 1.
            Amount = map.GetInt("nAmount");
            DYEl = map.GetDouble("dYEl");
            DZEl = map.GetDouble("dZEl");
            Deduct = map.GetDouble("dDeduct");
            Trench = map.GetDouble("dTrench");
            MinLength = map.GetDouble("dMinLength");

            IsOnFront = map.GetInt("bFront") == 1;
            IsOnBack = map.GetInt("bBack") == 1;
            IsStaggered = map.GetInt("bStaggered") == 1;
            IsFaceMounted = map.GetInt("bFaceMounted") == 1;
            IsContinuous = map.GetInt("bContinuous") == 1;

            // SubMap stays null when absent and is created empty on first access.
            if (map.ContainsKey("SubMap"))
                subMap = map.GetMap("SubMap");
        }

        private Point3d pt1;

        /// <summary>
        /// Start line point
        /// </summary>
        public Point3d Pt1
        {
            get { return pt1; }
        }

        private Point3d pt2;

        /// <summary>
        /// End line point
        /// </summary>
        public Point3d Pt2
        {
            get { return pt2; }
        }

        /// <summary>
        /// Amount of beams to be placed
        /// </summary>
        public int Amount { get; private set; }
        /// <summary>
        /// Y-distance from element analysis line to the Blocking-Run
        /// </summary>
        public double DYEl { get; private set; }

        /// <summary>
        /// Z-distance from bottom of element to the bottom of the Blocking-Run
        /// </summary>
        public double DZEl { get; private set; }

        /// <summary>
        /// Distance to deduce from gap to calculate the length of the blocking beams. This should be the half of the beam
        /// to be able to mount on the member at the edge of the element
        /// </summary>
        public double Deduct { get; private set; }

        /// <summary>
        /// Percentage of how to shorten the beams when they don't fit the gaps exactly
        /// in 0.0 ... 1.0
        /// </summary>
        public double Trench { get; private set; }

        /// <summary>
        /// All cripples that are shorter than the minimum length defined here will
        /// not be created
        /// </summary>
        public double MinLength { get; private set; }

        /// <summary>
        /// Beams should be created on the front face of the element
        /// </summary>
        public bool IsOnFront { get; set; }

        /// <summary>
        /// Beams should be created on the back of the element
        /// </summary>
        public bool IsOnBack { get; set; }

        /// <summary>
        /// Beams are staggered between front and back: first one is on the front, next one on the back and so on
        /// </summary>
        public bool IsStaggered { get; set; }

        /// <summary>
        /// Beams are mounted on the face of the regular elements framing
        /// </summary>
        public bool IsFaceMounted { get; set; }

        /// <summary>
        /// Beams should be placed continuously. First element beams are seperated by the beams of the
        /// second element
        /// </summary>
        public bool IsContinuous { get; set; }


        private HsbMap subMap;

        /// <summary>
        /// Map with general values to define the Blocking Run element
        /// </summary>
        public HsbMap SubMap
        {
            get
            {
                // Lazy creation means reading the property always returns a map, which ToMap
                // relies on.
                if (subMap == null)
                    subMap = new HsbMap();
                return subMap;
            }
            set { subMap = value; }
        }

        // Summary:
        //     Returns a Map that describes the BlockingRun
        //
        // Returns:
        //     A HsbMap object
        public override HsbMap ToMap()
        {
            // The offsets are written as "DYEl" and "DZEl" while the constructor reads "dYEl" and
            // "dZEl", so keys differ between writing and reading.
            HsbMap m = GarviNix.WithKey(base.ToMap(), "BlockingRun");
            m.Add("Pt1", pt1, TransformationType.Transformable);
            m.Add("Pt2", pt2, TransformationType.Transformable);
            m.Add("nAmount", Amount);
            m.Add("DYEl", DYEl, UnitType.Length);
            m.Add("DZEl", DZEl, UnitType.Length);
            m.Add("dDeduct", Deduct, UnitType.Length);
            // Trench is stored with length units even though it is described as a fraction from 0
            // to 1.
            m.Add("dTrench", Trench, UnitType.Length);
            m.Add("dMinLength", MinLength, UnitType.Length);
            m.Add("bFront", IsOnFront ? 1 : 0);
            m.Add("bBack", IsOnBack ? 1 : 0);
            m.Add("bStaggered", IsStaggered ? 1 : 0);
            m.Add("bFaceMounted", IsFaceMounted ? 1 : 0);
            m.Add("bContinuous", IsContinuous ? 1 : 0);
            m.Add("SubMap", SubMap);
            return m;
        }
        /// <summary>
        /// Overrides Tool.TransformBy(CoordSys)
        /// </summary>
        /// <param name="csTrans">A CoordSys object</param>
        public override void TransformBy(CoordSys csTrans)
        {
            // Points and the sub-map are transformed together; the base transformation is not
            // called here.
            pt1.TransformBy(csTrans);
            pt2.TransformBy(csTrans);
            SubMap.TransformBy(csTrans);
        }
        /// <summary>
        /// Overrides Tool.TransformBy(Vector3d)
        /// </summary>
        /// <param name="vecTranslate">A Vector3d object</param>
        public override void TransformBy(Vector3d vecTranslate)
        {
            pt1.TransformBy(vecTranslate);
            pt2.TransformBy(vecTranslate);
            SubMap.TransformBy(vecTranslate);
        }
    }
}
