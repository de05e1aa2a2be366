using lordaLio.Collections;
using lordaLio.Geometry;
using System;
using System.Collections;
using System.Collections.Generic;

namespace lordaLio.BraneFen
{
    /// <summary>
    /// Analysed representation of a marker.
    /// </summary>
    public class AnalysedMarker : AnalysedTool
    {
        #region Fields

        /// <summary>
        /// Offsets stored with the marker and saved to the map; the analysis does not use them.
        /// </summary>
        private double dX;
        private double dY;
        private double textHeight;
        private AnalysedMarkXPosText xPosText;
        private AnalysedMarkYPosText yPosText;
        private int linesToShow;
        private bool bTextLiesDown;
        private String strText;
        private AnalysedMarkTextOrientation textOrientation;
        private Vector3d toolSideVector;
        /// <summary>
        /// False until the lazy Analyse runs; the ToolSides setter and TransformBy with a
        /// coordinate system clear it.
        /// </summary>
        private bool analysed;

        /// <summary>
        /// Candidate faces in this order; among faces of equal type, the one listed first wins.
        /// </summary>
        private QuaderSide[] toolSides = new QuaderSide[]
         {
            QuaderSide.PositiveZ,
            QuaderSide.NegativeZ,
            QuaderSide.PositiveY,
            QuaderSide.NegativeY,
            QuaderSide.NegativeX,
            QuaderSide.PositiveX
         };

        /// <summary>
        /// Replaced by the winning candidate after Analyse; before that it is a default with type
        /// None and the world Z as marker side.
        /// </summary>
        ClassificationMarker m_classification = new ClassificationMarker();

        #endregion

        /// <summary>
        /// Default constructor
        /// </summary>
        internal AnalysedMarker()
        {
            // dependent properties
            this.CoordSys = CoordSys.NewIdentity();
            this.dX = 0;
            this.dY = 0;
            this.strText = string.Empty;
            this.linesToShow = 0;
            this.xPosText = AnalysedMarkXPosText.Center;
            this.yPosText = AnalysedMarkYPosText.Center;
            this.textOrientation = AnalysedMarkTextOrientation.XP;
            this.bTextLiesDown = false;
            this.textHeight = 0;
        }

        /// <summary>
        /// Constructor with an HsbMap.
        /// </summary>
        /// <param name="markerMap">An HsbMap containing marker information.</param>
        public AnalysedMarker(HsbMap markerMap)
            : base(markerMap)
        {
            // These upper-case keys differ in case from the ones ConvertToMap writes, such as
            // ptOrg, so Clone reproduces the values only if HsbMap lookups ignore case.
            this.CoordSys = new CoordSys(markerMap.GetPoint3d("PTORG"), markerMap.GetVector3d("VECX"), markerMap.GetVector3d("VECY"), markerMap.GetVector3d("VECZ"));
            this.dX = markerMap.Get<double>("DX", 0);
            this.dY = markerMap.Get<double>("DY", 0);
            this.xPosText = (AnalysedMarkXPosText)markerMap.Get<int>("IXPOSTEXT", 0);
            this.yPosText = (AnalysedMarkYPosText)markerMap.Get<int>("IYPOSTEXT", 0);
            this.textOrientation = (AnalysedMarkTextOrientation)markerMap.Get<int>("TEXTORIENTATION", 0);
            // Stored as an integer flag; only the value 1 means true.
            this.bTextLiesDown = markerMap.Get("BTEXTLIESDOWN", 0) == 1 ? true : false;
            this.textHeight = markerMap.Get<double>("DTEXTHEIGHT", 0);
            // A missing text entry gives an empty string, not null.
            this.strText = markerMap.Get<string>("STRTEXT", "");
            this.linesToShow = markerMap.Get<int>("ILINESTOSHOW", 0);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="cs">Coordinatesystem the marker is based on.</param>
        /// <param name="dx">x offset to the beam.</param>
        /// <param name="dy">y offset to the beam.</param>
        /// <param name="text">Text of the marker.</param>
        /// <param name="linesToShow">Lines related to this marker. Flag is treated like F section.</param>
        public AnalysedMarker(CoordSys cs, double dx, double dy, string text, int linesToShow)
            : this()
        {
            this.CoordSys = cs;
            this.dX = dx;
            this.dY = dy;
            this.strText = text;
            this.linesToShow = linesToShow;
        }

        /// <summary>
        /// Coordinatesystem of the marker.
        /// (original key pt1)
        /// </summary>
        public CoordSys CoordSys
        {
            get;
            set;
        }

        /// <summary>
        /// Text Alignment
        /// </summary>
        public AnalysedMarkXPosText TextXPos
        {
            get
            {
                return xPosText;
            }
            set
            {
                xPosText = value;
            }
        }

        /// <summary>
        /// Text Alignment
        /// </summary>
        public AnalysedMarkYPosText TextYPos
        {
            get
            {
                return yPosText;
            }
            set
            {
                yPosText = value;
            }
        }

        /// <summary>
        /// Text orientation
        /// </summary>
        public AnalysedMarkTextOrientation TextOrientation
        {
            get
            {
                return textOrientation;
            }
            set
            {
                textOrientation = value;
            }
        }

        /// <summary>
        /// Text lies down. (Up vector gets aligned with the long horiziontal edge).
        /// </summary>
        public bool TextLiesDown
        {
            get
            {
                return bTextLiesDown;
            }
            set
            {
                bTextLiesDown = value;
            }
        }

        /// <summary>
        /// Origin of the coordSystem CoordSys.
        /// </summary>
        public Point3d Location
        {
            get
            {
                // Reads through the CoordSys property, so it throws if CoordSys was set to null.
                return this.CoordSys.PtOrg;
            }
        }

        public int LinesToShow
        {
            get
            {
                return linesToShow;
            }
            set
            {
                linesToShow = value;
            }
        }

        public Vector3d ToolSide
        {
            get
            {
                // The first read runs the analysis against the beam quader; later reads return the
                // cached vector.
                if (!analysed) Analyse();
                return toolSideVector;
            }
        }

        /// <summary>
        /// Text printed in the drawing.
        /// </summary>
        public string Text
        {
            get
            {
                return strText;
            }
            set
            {
                strText = value;
            }
        }

        [UnitTypeAttribute(UnitType.Length)]
        public double DX
        {
            get
            {
                return dX;
            }
            set
            {
                dX = value;
            }
        }

        [UnitTypeAttribute(UnitType.Length)]
        public double DY
        {
            get
            {
                return dY;
            }
            set
            {
                dY = value;
            }
        }

        [UnitTypeAttribute(UnitType.Length)]
        public double TextHeight
        {
            get
            {
                return textHeight;
            }
            set
            {
                textHeight = value;
            }
        }

        public void SetTextPosition(AnalysedMarkYPosText yPosText, AnalysedMarkXPosText xPosText, AnalysedMarkTextOrientation textOrientation)
        {
            this.yPosText = yPosText;
            this.xPosText = xPosText;
            this.textOrientation = textOrientation;
        }

        /// <summary>
        /// Subtype.
        /// </summary>
        public AnalysedMarkerType SubType
        {
            get
            {
                // Lazy, like ToolSide; the classification depends on CoordSys.VecZ at the time of
                // the first read.
                if (!analysed) Analyse();
                return m_classification.m_eType;
            }
        }

        /// <summary>
        /// Reading SubType on each marker may run its analysis, so filtering needs each marker's
        /// beam quader.
        /// </summary>
        public static AnalysedMarker[] FilterBySubType(IEnumerable<AnalysedMarker> tools, AnalysedMarkerType subType)
        {
            List<AnalysedMarker> markers = new List<AnalysedMarker>();
            foreach (AnalysedMarker tool in tools)
            {
                // A filter type of None matches only markers for which no face was accepted.
                if (tool.SubType == subType)
                {
                    markers.Add(tool);
                }
            }
            return markers.ToArray();
        }

        #region Standard Overrides

        /// <summary>
        /// Converts this marker to a dictionary object.
        /// </summary>
        /// <returns>A dictionary object containing marker information.</returns>
        public override HsbMap ConvertToMap()
        {
            // The entries carry transformation and unit types, so a transform applied to the map
            // changes points and directions in different ways.
            HsbMap markerMap = new lordaLio.Collections.HsbMap(lordaLio.Collections.MapType.List) 
			{ 
				{ "MAV", 1 },
				(HsbMapEntry)base.ConvertToMap(),
				{ "ptOrg", this.CoordSys.PtOrg, TransformationType.Transformable },
				{ "vecZ", this.CoordSys.VecZ, ScaleType.FixedSize },
				{ "vecX", this.CoordSys.VecX, ScaleType.FixedSize },
				{ "vecY", this.CoordSys.VecY, ScaleType.FixedSize },
				{ "dX", this.dX, UnitType.Length },
				{ "dY", this.dY, UnitType.Length },
				{ "iXPosText", (int)xPosText },
				{ "iYPosText", (int)yPosText },
				{ "TextOrientation", (int)textOrientation },
				{ "bTextLiesDown", bTextLiesDown?1:0 },
				{ "dTextHeight", this.textHeight, UnitType.Length },
				{ "strText", this.strText, false },
				{ "iLinesToShow", this.linesToShow },
			};
            ((HsbMapEntry)markerMap).Key = "AnalysedMarker";

            return markerMap;
        }

        /// <summary>
        /// Transforms this marker by a specified coordinate system.
        /// </summary>
        /// <param name="coordSys">Coordinatesystem to transform this marker by.</param>
        public override void TransformBy(CoordSys coordSys)
        {
            base.TransformBy(coordSys);
            // The cached analysis is marked stale, so SubType and ToolSide are recomputed for the
            // new orientation.
            this.CoordSys.TransformBy(coordSys);
            this.analysed = false;
        }

        /// <summary>
        /// Transforms this marker by a specified vector.
        /// </summary>
        /// <param name="vector">Vector to move this marker by.</param>
        public override void TransformBy(Vector3d vector)
        {
            base.TransformBy(vector);
            this.CoordSys.TransformBy(vector);
        }

        /// <summary>
        /// Creates a copy of this marker.
        /// </summary>
        public override object Clone()
        {
            // Copies by writing to a map and reading it back; the copy shares GenBeam and starts
            // with no analysis.
            AnalysedMarker marker = new AnalysedMarker(this.ConvertToMap());
            marker.GenBeam = this.GenBeam;
            return marker;
        }

        #endregion

        public QuaderSide[] ToolSides
        {
            get
            {
                return this.toolSides;
            }
            set
            {
                // Marks the cached analysis stale so the next SubType or ToolSide read redoes it.
                this.toolSides = value;
                this.analysed = false;
            }
        }

        private void Analyse()
        {
            string[] messages;
            Analyse(this.BeamQuader, toolSides, out messages);
            analysed = true;
            // When no face faced the marker, m_classification remains the default one and its side
            // value is used here.
            toolSideVector = BeamQuader.SideToVector(this.m_classification.m_eSide);
        }

        /// <summary>
        /// Analyzes the beam for many or a single side.
        /// </summary>
        /// <param name="arSides"></param>
        /// <param name="typeOrder"></param>
        /// <param name="engine"></param>
        /// <returns></returns>
        bool AnalyzeForAllSides(Quader quader, QuaderSide[] arSides, List<AnalysedMarkerType> typeOrder, ClassificationEngineMarker engine)
        {
            //predefine classification for side check
            this.m_classification.m_vecMarkerSide = CoordSys.VecZ;

            //try all sides
            for (int i = 0; i < arSides.Length; i++)
            {
                QuaderSide eSide = arSides[i];
                Point3d p0;
                Vector3d vx, vy, vecQuaderSide;
                quader.GetFaceVectors(eSide, out p0, out vx, out vy, out vecQuaderSide);

                //only accept the side if the side is facing to the marker
                if (m_classification.m_vecMarkerSide.DotProduct(vecQuaderSide) > .5)
                {
                    // Passes the default m_pt0 along; Calculate does not use it.
                    ClassificationMarker classification = new ClassificationMarker(m_classification.m_pt0, m_classification.m_vecMarkerSide, eSide);
                    engine.m_array.Add(classification);
                }
            }

            // Runs even when no face passed, in which case the engine's list stays empty.
            engine.Analyze(quader, typeOrder);
            return true;
        }

        /// <summary>
        /// Analyze procedure for the marker.
        /// </summary>
        /// <param name="quader">The quader of the beam</param>
        /// <param name="sides">Sides that should be checked.</param>
        /// <param name="messages">Array of messages</param>
        public override void Analyse(Quader quader, QuaderSide[] sides, out string[] messages)
        {
            messages = new String[0];
            var typeOrder = ClassificationMarker.StandardTypeOrder();
            // Create new calculation Engine and fill in the types and data.
            ClassificationEngineMarker engine = new ClassificationEngineMarker();
            // Runs on the previous classification; its result is replaced whenever at least one
            // face passed the filter.
            m_classification.Calculate(quader);
            bool sameDir = AnalyzeForAllSides(quader, sides, typeOrder, engine);
            if (!sameDir)
            {
                return;
            }

            // Get classification and sort out non void ones
            if (engine.m_array.Count > 0)
            {
                // After the sort, index 0 holds the candidate whose type comes first: Visible,
                // then Shadow, then InVisible.
                m_classification = (ClassificationMarker)engine.m_array[0];
            }
            else
            {
                // Reached when no face met the dot-product threshold, and also when sides is
                // empty.
                m_classification.m_eType = AnalysedMarkerType.None;
            }
        }

        public override bool IsEqualTo(AnalysedTool tool)
        {
            return base.IsEqualTo(tool);
        }

        #region ClassificationMarker

        private class ClassificationEngineMarker
        {
            void Sort(List<AnalysedMarkerType> typeOrder)
            {
                // Stable bubble sort by index in typeOrder; ties keep the insertion order taken
                // from the toolSides list.
                bool bChanged = true;
                while (bChanged)
                {
                    bChanged = false;
                    for (int iLocal = 0; iLocal < m_array.Count - 1; iLocal++)
                    {
                        if (OrderPosition(((ClassificationMarker)m_array[iLocal]).m_eType, typeOrder) > OrderPosition(((ClassificationMarker)m_array[iLocal + 1]).m_eType, typeOrder))
                        {
                            Swap(this.m_array, iLocal, iLocal + 1);
                            bChanged = true;
                        }
                    }
                }
            }

            public List<ClassificationMarker> m_array = new List<ClassificationMarker>();

            public void Analyze(Quader quaderBeam, List<AnalysedMarkerType> typeOrder)
            {
                for (int iLocal = 0; iLocal < m_array.Count; iLocal++)
                    ((ClassificationMarker)m_array[iLocal]).Calculate(quaderBeam);

                Sort(typeOrder);
            }

            void Swap(List<ClassificationMarker> list, int index1, int index2)
            {
                ClassificationMarker h = list[index1];
                list[index1] = list[index2];
                list[index2] = h;
            }

            int OrderPosition(AnalysedMarkerType eType, List<AnalysedMarkerType> typeOrder)
            {
                for (int iLoc = 0; iLoc < typeOrder.Count; iLoc++)
                {
                    if ((AnalysedMarkerType)typeOrder[iLoc] == eType)
                    {
                        // Ranks by list index, unlike the notch engine, so the order of the
                        // typeOrder list matters here.
                        return iLoc;
                    }
                }
                return -1;
            }
        }

        /// <summary>
        /// Classes of types for Markers
        /// </summary>
        private class ClassificationMarker : ClassificationTool
        {
            // Properties
            public Point3d m_pt0;
            public Vector3d m_vecMarkerSide;
            public AnalysedMarkerType m_eType;
            public QuaderSide m_eSide;

            /// <summary>
            /// Constructor
            /// </summary>
            public ClassificationMarker()
            {
                m_pt0 = Point3d.WorldOrigin;
                m_vecMarkerSide = Vector3d.WorldZ;
                m_eType = AnalysedMarkerType.None;
            }

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="pt0">The first point is the start point of the marker</param>
            /// <param name="vecMarkerSide">The second point gives a hint of the direction and should be orthogonal to the beam. The direction from point 1 to 2 represents the z-axis.</param>
            public ClassificationMarker(Point3d pt0, Vector3d vecMarkerSide, QuaderSide eSide)
            {
                m_pt0 = pt0;
                m_vecMarkerSide = vecMarkerSide;
                m_eSide = eSide;
                m_eType = AnalysedMarkerType.None;
            }

            /// <summary>
            /// Method for calculation.
            /// </summary>
            /// <param name="quaderBeam"></param>
            public void Calculate(Quader quaderBeam)
            {
                Point3d p0;
                Vector3d x, y, vecToolSide;
                // If the face vectors cannot be obtained, the type stays None.
                if (!quaderBeam.GetFaceVectors(m_eSide, out p0, out x, out y, out vecToolSide))
                {
                    return;
                }

                // Visible when the face normal points the same way as the marker side; Shadow when
                // it points the opposite way; otherwise InVisible.
                if (vecToolSide.IsCoDirectionalTo(m_vecMarkerSide))
                {
                    m_eType = AnalysedMarkerType.Visible;
                    return;
                }

                if (vecToolSide.IsParallelTo(m_vecMarkerSide))
                {
                    m_eType = AnalysedMarkerType.Shadow;
                    return;
                }
                m_eType = AnalysedMarkerType.InVisible;
            }

            public static List<AnalysedMarkerType> StandardTypeOrder()
            {
                List<AnalysedMarkerType> list = new List<AnalysedMarkerType>();
                list.Add(AnalysedMarkerType.Visible);
                list.Add(AnalysedMarkerType.Shadow);
                list.Add(AnalysedMarkerType.InVisible);
                list.Add(AnalysedMarkerType.None);

                return list;
            }
        }
    }

    #endregion

}
