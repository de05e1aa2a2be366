using lordaLio.Geometry;
using lordaLio.Collections;
using System.Collections.Generic;


namespace lordaLio.BraneFen
{
    /// <summary>
    /// ToolType to define convex or concave profiles.
    /// </summary><ToSeeAlso>
    ///  AnalysedTool</ToSeeAlso>
    public class AnalysedConvexConcaveProfile
        : AnalysedTool
    {
        /// <summary>
        /// Tool frame. VecZ is compared with face normals and VecX with face X axes when
        /// classifying.
        /// </summary>
        CoordSys coordSys;
		bool analysed;
		Vector3d toolSideVector = Vector3d.Invalid;

		/// <summary>
		/// Gets the core coordinate system of the tool.
		/// </summary>
		public CoordSys CoordSys
		{
			get { return coordSys; }
		}

        /// <summary>
        /// Radius of the Tooling (must be identically to the radius of milling cutter)
        /// </summary>
        [UnitType(UnitType.Length)]
        public double Radius { get; set; }

        /// <summary>
        /// Thickness of the backcut zone.
        /// </summary>
        [UnitType(UnitType.Length)]
        public double Backcut { get; set; }

        /// <summary>
        /// 0 = concave, 1 = convex
        /// </summary>
        public int IsConvex { get; set; }

        /// <summary>
        /// Marks the tool as an end tool.
        /// </summary>
        public int IsEndTool { get; set; }

        /// <summary>
        /// Starts as type None with the default side until Analyse replaces it with the engine
        /// result.
        /// </summary>
        private ClassificationConvexConcaveProfile m_classification = new ClassificationConvexConcaveProfile();		// the classification container

		private QuaderSide[] toolSides = new QuaderSide[] { QuaderSide.PositiveZ, QuaderSide.NegativeY, QuaderSide.NegativeZ, QuaderSide.PositiveY, QuaderSide.NegativeX, QuaderSide.PositiveX };
	
        /// <summary>
	    /// Initializes a new instance of the AnalysedConvexConcaveProfile class by setting all attributes to default values.
	    /// </summary><ToSeeAlso>
	    ///  AnalysedConvexConcaveProfile</ToSeeAlso>
	    public AnalysedConvexConcaveProfile(CoordSys coordSys)
		{
			this.coordSys = coordSys;
			Radius = 1.0;
			Backcut = 1.0;
			IsConvex = 0;
            IsEndTool = 1;
	    }

	    /// <summary>
        /// Initializes a new instance of the AnalysedConvexConcaveProfile class using an existing HsbMap object.
        /// </summary><ToSeeAlso>
        ///  AnalysedConvexConcaveProfile</ToSeeAlso>
        public AnalysedConvexConcaveProfile(HsbMap map) 
			: base(map)
		{
			// A map without these keys falls back to 1.0, 1.0, 0 and 0. Note that isEndTool
			// defaults to 0 here but to 1 in the CoordSys constructor.
			coordSys = GarviNix.GetCoordSys(map);
			Radius = map.Get("dRadius", 1.0);
            Backcut = map.Get("dBackcut", 1.0);
            IsConvex = map.Get("nProfileType", 0);
            IsEndTool = map.Get("isEndTool", 0);
        }

		/// <summary>
        /// Converts the tool to a corresponding HsbMap.
		/// </summary>
		public override HsbMap ConvertToMap()
		{
			HsbMap map = new HsbMap("AnalysedConvexConcaveProfile", MapType.Object) { 
					{ "MAV", 1 },
					base.ConvertToMap()
				};
			GarviNix.AddCoordSys(map, coordSys);
			map.Add("dRadius", Radius, UnitType.Length);
			map.Add("dBackcut", Backcut, UnitType.Length);
			map.Add("nProfileType", IsConvex);
			map.Add("isEndTool", IsEndTool);
			return map;
		}

		/// <summary>
		/// Gets the type of the tool depending on how it approaches its target plane.
		/// </summary>
       	public AnalysedGenericSimpleType SubType
		{
			get 
			{
				if (analysed == false)
					this.Analyse();
				return m_classification.m_eType;
			}
		}

		/// <summary>
		/// Gets the side vector to which the tool is pointing to
		/// </summary>
        public Vector3d ToolSide
		{
			get
			{
				if (analysed == false)
					this.Analyse();
				return toolSideVector;
			}
		}

		/// <summary>
        /// Determines on which side(s) the tool may be analysed. Changes there are applied when analysing.
		/// </summary>
		public QuaderSide[] ToolSides
		{
            get { return toolSides; }
            set 
            { 
                toolSides = value;
                analysed = false;
            }
        }

        /// <summary>
        /// Analyzes the tool on all valid quader sides
        /// </summary><ToSeeAlso>
        /// AnalysedTool</ToSeeAlso>
        private void Analyse()
		{
			string[] messages;
            this.Analyse(BeamQuader, toolSides, out messages);
            analysed = true;
			// analysed is set first, so reading the side vector does not trigger Analyse again.
			toolSideVector = BeamQuader.SideToVector(m_classification.m_eSide);
        }

        /// <summary>
        /// Adds one candidate per side, each taking the tool's X and Z axes, and ranks them. It
        /// always returns true.
        /// </summary>
        private bool AnalyzeForAllSides(Quader qdrBeam, QuaderSide[] arSides,
                                        List<AnalysedGenericSimpleType> typeOrder,
                                        ClassificationEngineConvexConcaveProfile engine)
        {
            for (int i = 0; i < arSides.Length; i++) {
                var eSide = arSides[i];
                ClassificationConvexConcaveProfile class1 = new ClassificationConvexConcaveProfile(this.coordSys.VecX, this.coordSys.VecZ, eSide);
                engine.m_array.Add(class1);
            }
            engine.Analyze(qdrBeam, typeOrder);

            return true;
        }

        /// <summary>
        /// Analyzes the tool for all applicable quader sides
        /// </summary><ToSeeAlso>
        /// AnalysedTool</ToSeeAlso>
        public override void Analyse(Quader qdrBeam, QuaderSide[] arSides, out string[] arMessages)
        {
            arMessages = new string[0];

            List<AnalysedGenericSimpleType> typeOrder = AnalysedConvexConcaveProfile.ClassificationConvexConcaveProfile.StandardTypeOrder();

            ClassificationEngineConvexConcaveProfile engine = new ClassificationEngineConvexConcaveProfile();

            // Refreshes the held classification so it is current even if no face is found.
            m_classification.Calculate(qdrBeam);

            if (!AnalyzeForAllSides(qdrBeam, arSides, typeOrder, engine))
                return;

            // Element 0 is the best-ranked face. The engine never removes candidates, so the list
            // is empty only when no sides were given.
            if (engine.m_array.Count > 0)
                m_classification = engine.m_array[0];
            else
                m_classification.m_eType = AnalysedGenericSimpleType.None;
        }

        /// <summary>
        /// Transforms the tool by the specified coordinate system.
        /// </summary><ToSeeAlso>
        /// AnalysedTool</ToSeeAlso>
        public override void TransformBy(CoordSys coordSys)
        {
			base.TransformBy(coordSys);
			// The frame is transformed in place. The cached results become stale, hence the reset
			// below.
			this.coordSys.TransformBy(coordSys);
            analysed = false;
        }

        /// <summary>
        /// Transforms the tool along the specified vector.
		/// </summary>
		public override void TransformBy(Vector3d vector)
		{
			base.TransformBy(vector);
			coordSys.TransformBy(vector);
			analysed = false;
		}

		/// <summary>
		/// Creates a clone of the tool.
		/// </summary>
		public override object Clone()
		{
			// The copy is rebuilt from the map, and the GenBeam reference is assigned afterwards.
			return new AnalysedConvexConcaveProfile(this.ConvertToMap()) { GenBeam = this.GenBeam };
		}

		/// <summary>
		/// Determines whether two instaces of the class are equal.
		/// </summary>
		public override bool IsEqualTo(AnalysedTool tool)
		{
			return base.IsEqualTo(tool);
		}

        /// <SummaryFor>AnalysedConvexConcaveProfile</SummaryFor>
        class ClassificationEngineConvexConcaveProfile
        {
            public List<ClassificationConvexConcaveProfile> m_array = new List<ClassificationConvexConcaveProfile>();

            /// <summary>
            /// Bubble sort by the value OrderPosition gives for each type. Passes repeat until one
            /// makes no swap.
            /// </summary>
            public void Sort(List<AnalysedGenericSimpleType> typeOrder)
            {
                bool bSwapped = true;

                while (bSwapped)
                {
                    bSwapped = false;

                    for (int i = 0; i < this.m_array.Count - 1; i++)
                    {
                        // OrderPosition returns the index in typeOrder. The ranking therefore
                        // follows the preferred order for any type present in typeOrder.
                        int position = OrderPosition(m_array[i].m_eType, typeOrder);
                        int nextPosition = OrderPosition(m_array[i + 1].m_eType, typeOrder);

                        if (position > nextPosition)
                        {
                            Swap(m_array, i, i + 1);
                            bSwapped = true;
                        }
                    }
                }
            }

            void Swap(List<ClassificationConvexConcaveProfile> d, int i1, int i2)
            {
                ClassificationConvexConcaveProfile ct1 = d[i1];
                d[i1] = d[i2];
                d[i2] = ct1;
            }

            public void Analyze(Quader quaderBeam, List<AnalysedGenericSimpleType> typeOrder)
            {
                int iSize = this.m_array.Count;
                for (int i = 0; i < iSize; i++)
                {
                    // Every candidate is kept, including faces whose frame is missing; those stay
                    // at type None.
                    m_array[i].Calculate(quaderBeam);
                }

                this.Sort(typeOrder);
            }

            int OrderPosition(AnalysedGenericSimpleType eType, List<AnalysedGenericSimpleType> typeOrder)
            {
                for (int i = 0; i < typeOrder.Count; i++)
                {
                    if (typeOrder[i] == eType)
                        return i;
                }
                return -1;
            }
        }

        /// <SummaryFor>AnalysedConvexConcaveProfile</SummaryFor>
        private class ClassificationConvexConcaveProfile
            : ClassificationTool
        {
            public AnalysedGenericSimpleType m_eType;
            public QuaderSide m_eSide;
            Vector3d m_vecX;
            Vector3d m_vecZ;

            public ClassificationConvexConcaveProfile()
            {
                m_eType = AnalysedGenericSimpleType.None;
            }

            public ClassificationConvexConcaveProfile(Vector3d vecX, Vector3d vecZ, QuaderSide eSide)
            {
                m_eType = AnalysedGenericSimpleType.None;
                m_eSide = eSide;
                m_vecZ = vecZ;
                m_vecX = vecX;
            }

            public void Calculate(Quader quaderBeam)
            {
                // A missing face frame leaves the type unchanged, which is None for a new
                // candidate.
                if (quaderBeam.GetFaceCoordSys(m_eSide) == null)
                    return;

                quaderBeam.GetFaceVectors(m_eSide,
                    out Point3d _, out var vecX, out var _, out var vecNormal);
                // Perpendicular needs the face normal to point the same way as the tool Z, while
                // the X axes may point either way. Any other face orientation counts as five-axis
                // work.
                if (vecNormal.IsCoDirectionalTo(m_vecZ) && vecX.IsParallelTo(m_vecX))
                {
                    m_eType = AnalysedGenericSimpleType.Perpendicular;
                    return;
                }

                m_eType = AnalysedGenericSimpleType.Axis5;
            }

            public static List<AnalysedGenericSimpleType> StandardTypeOrder()
            {
                return new List<AnalysedGenericSimpleType>
                ( new AnalysedGenericSimpleType[]  
                    {	AnalysedGenericSimpleType.Perpendicular,
                        AnalysedGenericSimpleType.Axis5,
                        AnalysedGenericSimpleType.None
                    });
            }
        }

	}
}
