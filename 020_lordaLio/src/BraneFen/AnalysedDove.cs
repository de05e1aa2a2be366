/*
 * Classifies a dove tool on a beam by measuring the tool's coordinate frame against the faces of
 * the beam's quader and choosing the best-fitting dove subtype and face. The constructor reads the
 * tool frame, dimensions and flags from an HsbMap, and ConvertToMap writes them back; Clone copies
 * the tool through that round trip. The angle, subtype, side, female and head properties analyse
 * lazily. The first read runs Analyse, which builds one ClassificationDove candidate per eligible
 * face, has ClassificationEngineDove measure, classify and rank the candidates, and keeps the
 * first one. The analysed flag caches that result until the tool is transformed or its candidate
 * sides change.
 */
using lordaLio.Collections;
using lordaLio.Geometry;
using System;
using System.Collections;
using System.Collections.Generic;

namespace lordaLio.BraneFen
{
   /// <summary>
   /// This class represents a dove dependend on a given beam. It can analyze the dove and give certain
   /// information about it.
   /// </summary>

   public class AnalysedDove : AnalysedTool
   {
      // setter

      #region Setter

      #endregion

      // getter

      #region Getter

      /// <summary>
      ///  Direction to the tool side
      /// </summary>

      private Vector3d toolSideVector;

      /// <summary>
      /// Analyses if it was done until now
      /// </summary>

      private bool analysed;

      /// <summary>
      /// Dove classification is a <see cref="ClassificationTool"/> with additional information wether it is a cut or a notch
      /// </summary>

      private class ClassificationDove : ClassificationTool, ITransformable
      {
         /// <summary>
         /// Creates a classification for calculation in classification engine
         /// </summary>

         public ClassificationDove()
         {
            // Only the subtype is set, to None; tool type, frame and side keep their default
            // values, so an unclassified instance reports None.
            m_type = AnalysedDoveType.None;
         }

         /// <summary>
         /// Creates a classification with all necessary values
         /// </summary>
         /// <param name="toolType"></param>
         /// <param name="ptOrg"></param>
         /// <param name="vecX"></param>
         /// <param name="vecY"></param>
         /// <param name="vecZ"></param>
         /// <param name="side"></param>

         public ClassificationDove(int toolType, Point3d ptOrg, Vector3d vecX, Vector3d vecY, Vector3d vecZ,
            QuaderSide side)
         {
            // Takes the tool frame and face side as given; the three Euler angles stay zero until
            // Calculate runs.
            m_toolType = toolType;
            m_ptOrg = ptOrg;
            m_vecX = vecX;
            m_vecY = vecY;
            m_vecZ = vecZ;
            m_eSide = side;
            m_type = AnalysedDoveType.None;
         }

         /// <summary>
         /// Creates a classification with only a new side to analyse from old one
         /// </summary>
         /// <param name="ch"></param>
         /// <param name="side"></param>

         public ClassificationDove(ClassificationDove ch, QuaderSide side)
         {
            // Copies the tool type and frame of ch but uses a new face side, so the same tool can
            // be measured against each face separately. The angles and subtype of ch are not
            // copied, and the subtype starts again at None.
            m_toolType = ch.m_toolType;
            m_ptOrg = ch.m_ptOrg;
            m_vecX = ch.m_vecX;
            m_vecY = ch.m_vecY;
            m_vecZ = ch.m_vecZ;
            m_eSide = side;
            m_type = AnalysedDoveType.None;
         }


         //
         // Fields
         //

         /// <summary>
         /// 0 = garviNix::notchTool
         /// 1 = garviNix::cutTool
         /// </summary>

         private int m_toolType;

         /// <summary>
         /// Orign point of new coordinate system
         /// </summary>

         private Point3d m_ptOrg;

         /// <summary>
         /// PtOrg will be transformed to one of the surfaces
         /// </summary>

         private Point3d m_ptOnSurface;

         /// <summary>
         /// Vector to the direction of the sub tool in cutting direction
         /// </summary>

         private Vector3d m_vecX;

         /// <summary>
         /// The left or right side of the sub tool, depending on side of X and Z
         /// </summary>

         private Vector3d m_vecY;

         /// <summary>
         /// The direction of the sub tool
         /// </summary>

         private Vector3d m_vecZ;

         /// <summary>
         /// A side enumeration object coded in <see cref="QuaderSide"/> enumeration
         /// </summary>

         private QuaderSide m_eSide;

         /// <summary>
         /// <see cref="AnalysedDoveType"/>
         /// </summary>

         private AnalysedDoveType m_type;

         /// <summary>
         /// Angle axis X axis of BeamCoord
         /// </summary>

         private double m_dAlfa;

         /// <summary>
         /// Angle axis Y axis of BeamCoord
         /// </summary>

         private double m_dBeta;

         /// <summary>
         /// Angle axis Z axis of BeamCoord
         /// </summary>

         private double m_dGamma;

         //
         // Properties
         //

         /// <summary>
         /// 0 = garviNix::notchTool
         /// 1 = garviNix::cutTool
         /// </summary>

         public int ToolType
         {
            get => m_toolType;
            set => m_toolType = value;
         }

         /// <summary>
         /// Orign point of new coordinate system
         /// </summary>

         public Point3d Location
         {
            get => m_ptOrg;
            set => m_ptOrg = value;
         }

         /// <summary>
         /// These properties expose the frame, side, subtype and angles to AnalysedDove and the
         /// engine. The angles are held in radians as Calculate stores them, and are converted to
         /// degrees only inside IsIt.
         /// </summary>
         public Vector3d VecZ
         {
            get => m_vecZ;
            set => m_vecZ = value;
         }

         public Vector3d VecY
         {
            get => m_vecY;
            set => m_vecY = value;
         }

         public Vector3d VecX
         {
            get => m_vecX;
            set => m_vecX = value;
         }

         public QuaderSide Side
         {
            get => m_eSide;
            set => m_eSide = value;
         }

         public AnalysedDoveType Type
         {
            get => m_type;
            set => m_type = value;
         }

         public double Gamma
         {
            get => m_dGamma;
            set => m_dGamma = value;
         }

         public double Beta
         {
            get => m_dBeta;
            set => m_dBeta = value;
         }

         public double Alfa
         {
            get => m_dAlfa;
            set => m_dAlfa = value;
         }

         /// <summary>
         /// Measures the tool frame against face m_eSide of quaderBeam and stores the Euler angles
         /// from the face frame to the tool frame in m_dAlfa, m_dBeta and m_dGamma. It must run
         /// before Classify, which reads those angles.
         /// </summary>
         public void Calculate(Quader quaderBeam)
         {
            Point3d ptOfSurface = new Point3d();
            Vector3d x = new Vector3d(),
               y = new Vector3d(),
               z = new Vector3d();
            CoordSys csqBeam = quaderBeam.GetFaceCoordSys(m_eSide);
            quaderBeam.GetFaceVectors(m_eSide, out ptOfSurface, out x, out y, out z);
            // The face point and its normal z define the face plane that the cut origin is
            // projected onto.
            Plane pn = new Plane(ptOfSurface, z);
            CoordSys csNoBeamCoord;
            // Tool type 1 projects the origin along vecZ onto the face plane. Every other value,
            // including 2 and 3, takes the notch branch and keeps the origin unchanged.
            if (m_toolType == 1)
            {
               Line lnOrg = new Line(m_ptOrg, m_vecZ);
               m_ptOnSurface = lnOrg.Intersect(pn, 0);
               // Both branches build the same tool frame from m_ptOrg, so only m_ptOnSurface
               // depends on the tool type; the Euler angles do not.
               csNoBeamCoord = new CoordSys(m_ptOrg, m_vecX, m_vecY, m_vecZ);
            }
            else /* notchTool */
            {
               m_ptOnSurface = m_ptOrg;
               csNoBeamCoord = new CoordSys(m_ptOrg, m_vecX, m_vecY, m_vecZ);
            }

            // The three results are written directly into the fields through out parameters and
            // replace any earlier values.
            CoordSys.GetEulerAngles(csqBeam, csNoBeamCoord, CoordSys.EulerAngleRestriction.NoRestriction, out m_dAlfa,
               out m_dBeta, out m_dGamma);
         }


         /// <summary>
         /// Returns true only when every angle, converted from radians to degrees, passes IsIn
         /// against its own list from Angles; the first axis that fails ends the check. For
         /// example, a gamma of π/2 radians becomes 90 degrees and is tested against the Angles(0)
         /// list of a perpendicular tenon.
         /// </summary>
         private bool IsIt(double[] dAlfa, double[] dBeta, double[] dGamma)
         {
            if (!IsIn(dAlfa, Collections.UnitSystem.RadianToDegree(m_dAlfa)))
               return false;
            if (!IsIn(dBeta, Collections.UnitSystem.RadianToDegree(m_dBeta)))
               return false;
            if (!IsIn(dGamma, Collections.UnitSystem.RadianToDegree(m_dGamma)))
               return false;
            return true;
         }

         /// <summary>
         /// Tests whether the measured angles fit eType, and only subtypes from the tool type's own
         /// family can match. Type 0 uses the tenon types, 1 uses Perpendicular, Rotated, Tilted
         /// and Axis5, and 2 or 3 use the head types. None matches for each of these tool types;
         /// any other tool type matches nothing.
         /// </summary>
         private bool IsA(AnalysedDoveType eType)
         {
            switch (m_toolType)
            {
               // The tenon and head families use identical angle lists for matching variants; only
               // the resulting subtype differs.
               case 0:
                  switch (eType)
                  {
                     case AnalysedDoveType.TenonPerpendicular:
                        return IsIt(Angles(-90, 90), Angles(-90, 90), Angles(0));
                     case AnalysedDoveType.TenonSimpleAngled:
                        return IsIt(Angles(), Angles(-90, 90), Angles(0));
                     case AnalysedDoveType.TenonSimpleBeveled:
                        return IsIt(Angles(-90, 90), Angles(), Angles(0));
                     case AnalysedDoveType.TenonSimpleAngledTwisted:
                        return IsIt(Angles(), Angles(-90, 90), Angles());
                     case AnalysedDoveType.TenonCompound:
                        return IsIt(Angles(), Angles(), Angles());
                     case AnalysedDoveType.None:
                        return true;
                     default:
                        return false;
                  }

               // Each cut subtype restricts a different angle: Perpendicular lists 0 for beta,
               // Rotated lists -90 and 90 for alpha, and Tilted lists 0 and 180 for alpha.
               case 1:
                  switch (eType)
                  {
                     case AnalysedDoveType.Perpendicular:
                        return IsIt(Angles(), Angles(0), Angles());
                     case AnalysedDoveType.Rotated:
                        return IsIt(Angles(-90, 90), Angles(), Angles());
                     case AnalysedDoveType.Tilted:
                        return IsIt(Angles(0, 180), Angles(), Angles());
                     case AnalysedDoveType.Axis5:
                        return IsIt(Angles(), Angles(), Angles());
                     case AnalysedDoveType.None:
                        return true;
                  }

                  // A subtype outside the cut group leaves the inner switch here and reaches the
                  // final false.
                  break;
               // Tool types 2 and 3 share the head family.
               case 2:
               case 3:
                  switch (eType)
                  {
                     case AnalysedDoveType.HeadPerpendicular:
                        return IsIt(Angles(-90, 90), Angles(-90, 90), Angles(0));
                     case AnalysedDoveType.HeadSimpleAngled:
                        return IsIt(Angles(), Angles(-90, 90), Angles(0));
                     case AnalysedDoveType.HeadSimpleBeveled:
                        return IsIt(Angles(-90, 90), Angles(), Angles(0));
                     case AnalysedDoveType.HeadSimpleAngledTwisted:
                        return IsIt(Angles(), Angles(-90, 90), Angles());
                     case AnalysedDoveType.HeadCompound:
                        return IsIt(Angles(), Angles(), Angles());
                     case AnalysedDoveType.None:
                        return true;
                     default:
                        return false;
                  }
            }

            return false;
         }

         /// <summary>
         /// Assigns the first subtype in typeOrder that IsA accepts, then stops, so the list order
         /// settles overlaps. For example, with StandardTypeOrder, a cut whose angles fit both
         /// Perpendicular and Axis5 becomes Perpendicular. An empty typeOrder leaves the previous
         /// subtype unchanged.
         /// </summary>
         public void Classify(IEnumerable<AnalysedDoveType> typeOrder)
         {
            foreach (AnalysedDoveType eType in typeOrder)
            {
               if (IsA(eType))
               {
                  m_type = eType;
                  return;
               }

               // The subtype is reset on each miss, so if the loop runs out without a match the
               // subtype is None rather than an earlier value.
               m_type = AnalysedDoveType.None;
            }
         }

         /// <summary>
         /// Only the tenon subtypes count as male. None, the cut subtypes, the head subtypes and
         /// any unlisted value are reported as female.
         /// </summary>
         public bool IsFemale()
         {
            switch (m_type)
            {
               case AnalysedDoveType.None:
               case AnalysedDoveType.Perpendicular:
               case AnalysedDoveType.Rotated:
               case AnalysedDoveType.Tilted:
               case AnalysedDoveType.Axis5:
                  return true;

               case AnalysedDoveType.HeadPerpendicular:
               case AnalysedDoveType.HeadSimpleAngled:
               case AnalysedDoveType.HeadSimpleBeveled:
               case AnalysedDoveType.HeadCompound:
               case AnalysedDoveType.HeadSimpleAngledTwisted:
                  return true;

               case AnalysedDoveType.TenonPerpendicular:
               case AnalysedDoveType.TenonSimpleAngled:
               case AnalysedDoveType.TenonSimpleBeveled:
               case AnalysedDoveType.TenonCompound:
               case AnalysedDoveType.TenonSimpleAngledTwisted:
                  return false;
            }

            return true;
         }

         /// <summary>
         /// The head and tenon subtypes, and any unlisted value, count as on the head; None and the
         /// cut subtypes do not.
         /// </summary>
         public bool IsOnHead()
         {
            switch (m_type)
            {
               case AnalysedDoveType.None:
               case AnalysedDoveType.Perpendicular:
               case AnalysedDoveType.Rotated:
               case AnalysedDoveType.Tilted:
               case AnalysedDoveType.Axis5:
                  return false;

               case AnalysedDoveType.HeadPerpendicular:
               case AnalysedDoveType.HeadSimpleAngled:
               case AnalysedDoveType.HeadSimpleBeveled:
               case AnalysedDoveType.HeadCompound:
               case AnalysedDoveType.HeadSimpleAngledTwisted:
                  return true;

               case AnalysedDoveType.TenonPerpendicular:
               case AnalysedDoveType.TenonSimpleAngled:
               case AnalysedDoveType.TenonSimpleBeveled:
               case AnalysedDoveType.TenonCompound:
               case AnalysedDoveType.TenonSimpleAngledTwisted:
                  return true;
            }

            return true;
         }

         /// <summary>
         /// Gives the precedence list that both Classify and the engine's sort use. Cut types come
         /// first, then head types, then tenon types, each group running from its perpendicular
         /// variant to its Axis5 or compound one. None comes last, so for tool types 0 to 3
         /// Classify always settles on some subtype. A new list is built on every call.
         /// </summary>
         public static List<AnalysedDoveType> StandardTypeOrder()
         {
            return new List<AnalysedDoveType>
            {
               AnalysedDoveType.Perpendicular,
               AnalysedDoveType.Rotated,
               AnalysedDoveType.Tilted,
               AnalysedDoveType.Axis5,
               AnalysedDoveType.HeadPerpendicular,
               AnalysedDoveType.HeadSimpleAngled,
               AnalysedDoveType.HeadSimpleBeveled,
               AnalysedDoveType.HeadSimpleAngledTwisted,
               AnalysedDoveType.HeadCompound,
               AnalysedDoveType.TenonPerpendicular,
               AnalysedDoveType.TenonSimpleAngled,
               AnalysedDoveType.TenonSimpleBeveled,
               AnalysedDoveType.TenonSimpleAngledTwisted,
               AnalysedDoveType.TenonCompound,
               AnalysedDoveType.None
            };
         }

         #region ITransformable Members *** TransformBy(Vector3d vecTranslate),TransformBy(CoordSys csTrans)

         /// <summary>
         /// Moves the origin and the three axes through their own TransformBy. The angles and
         /// subtype are left as they were, so the owner has to recalculate, which AnalysedDove does
         /// by clearing its analysed flag.
         /// </summary>
         public void TransformBy(Vector3d vecTranslate)
         {
            m_ptOrg.TransformBy(vecTranslate);
            m_vecX.TransformBy(vecTranslate);
            m_vecY.TransformBy(vecTranslate);
            m_vecZ.TransformBy(vecTranslate);
         }

         /// <summary>
         /// Applies a full coordinate system transformation to the origin and axes; the angles and
         /// subtype stay stale until Calculate and Classify run again.
         /// </summary>
         public void TransformBy(CoordSys csTrans)
         {
            m_ptOrg.TransformBy(csTrans);
            m_vecX.TransformBy(csTrans);
            m_vecY.TransformBy(csTrans);
            m_vecZ.TransformBy(csTrans);
         }

         #endregion
      }

      /// <summary>
      /// <see cref="ClassificationDove"/>
      /// </summary>

      private ClassificationDove classification = new ClassificationDove();

      /// <summary>
      /// Holds one candidate per eligible face and ranks the candidates. The caller fills
      /// Classifications first, then calls Analyze, and takes the first entry as the winner.
      /// </summary>
      private class ClassificationEngineDove
      {
         /// <summary>
         /// Every candidate is measured against its own face and classified before the sort,
         /// because Sort compares subtypes and gamma values.
         /// </summary>
         public void Analyze(Quader quaderBeam, List<AnalysedDoveType> typeOrder)
         {
            for (int i = 0; i < Classifications.Count; ++i)
            {
               Classifications[i].Calculate(quaderBeam);
               Classifications[i].Classify(typeOrder);
            }

            Sort(typeOrder);
         }

         /// <summary>
         /// Repeats bubble-sort passes until a pass makes no swap. Candidates are ordered by the
         /// index of their subtype in typeOrder, lowest first, and candidates with equal subtypes
         /// by descending cosine of gamma. For example, two Rotated candidates with gamma 0.5 and 0
         /// radians have cosines of about 0.878 and 1, so the second one moves ahead.
         /// </summary>
         private void Sort(List<AnalysedDoveType> typeOrder)
         {
            bool bSorted = false;
            while (!bSorted)
            {
               bSorted = true;
               for (int j = 0; j < Classifications.Count - 1; ++j)
               {
                  if (OrderPosition(Classifications[j].Type, typeOrder) ==
                      OrderPosition(Classifications[j + 1].Type, typeOrder))
                  {
                     // A larger cosine means gamma is closer to zero or a full turn, so among
                     // equal subtypes the face least twisted against the tool comes first.
                     if (Math.Cos(Classifications[j].Gamma) < Math.Cos(Classifications[j + 1].Gamma))
                     {
                        Swap(Classifications, j, j + 1);
                        bSorted = false;
                     }
                  }
                  else if (OrderPosition(Classifications[j].Type, typeOrder) >
                           OrderPosition(Classifications[j + 1].Type, typeOrder))
                  {
                     Swap(Classifications, j, j + 1);
                     bSorted = false;
                  }
               }
            }
         }

         private void Swap(List<ClassificationDove> classifications, int i1, int i2)
         {
            ClassificationDove tmp = classifications[i1];
            classifications[i1] = classifications[i2];
            classifications[i2] = tmp;
         }

         /// <summary>
         /// Searches typeOrder linearly for eType. A subtype missing from the list returns -1 and
         /// therefore sorts before every listed one.
         /// </summary>
         private int OrderPosition(AnalysedDoveType eType, List<AnalysedDoveType> typeOrder)
         {
            for (int i = 0; i < typeOrder.Count; ++i)
            {
               if (typeOrder[i] == eType)
                  return i;
            }

            return -1;
         }

         /// <summary>
         /// AnalyzeForAllSides fills this list from outside; after Analyze, its order is the
         /// ranking.
         /// </summary>
         public List<ClassificationDove> Classifications = new List<ClassificationDove>();
      }


      /// <summary>
      /// Constructor for <see cref="AnalysedDove"/> object by <see cref="HsbMap"/>
      /// </summary>
      /// <param name="map">HsbMap AnalysedDove</param>

      public AnalysedDove(HsbMap map) : base(map)
      {
         // The tool frame goes into the classification, and the three dimensions are read without
         // a presence check. The keys below fall back to defaults when they are missing.
         classification.ToolType = map.GetInt("nEndType");
         classification.Location = map.GetPoint3d("ptOrg");
         classification.VecX = map.GetVector3d("vecX");
         classification.VecY = map.GetVector3d("vecY");
         classification.VecZ = map.GetVector3d("vecZ");
         m_dZDepth = map.GetDouble("dZDepth");
         m_dXWidth = map.GetDouble("dXWidth");
         m_dYHeight = map.GetDouble("dYHeight");
         if (map.ContainsKey("dExtraDepth"))
            m_dExtraDepth = map.GetDouble("dExtraDepth");
         else
            m_dExtraDepth = 0;

         if (map.ContainsKey("dDoveAngle"))
            m_dDoveAngle = map.GetDouble("dDoveAngle");
         else
            m_dDoveAngle = 0;

         if (map.ContainsKey("bContinuousMortise"))
            m_bContinuousMortise = map.GetBool("bContinuousMortise");
         else
            m_bContinuousMortise = false;

         if (map.ContainsKey("bAddKeyhole"))
            m_bAddKeyhole = map.GetBool("bAddKeyhole");
         else
            m_bAddKeyhole = false;

         if (map.ContainsKey("bDepthCorrection"))
            m_bDepthCorrection = map.GetBool("bDepthCorrection");
         else
            m_bDepthCorrection = false;

         // A missing flat width stays null rather than zero, so FlatWidth reports 0 and
         // ConvertToMap leaves the key out again.
         if (map.ContainsKey("dFlatWidth"))
            m_dFlatWidth = map.GetDouble("dFlatWidth");
         else
            m_dFlatWidth = null;

         // The flank angle defaults to 15 degrees, passed in radians.
         m_dFlankAngle = map.Get<double>("dFlankAngle", UnitSystem.DegreeToRadian(15));
      }

      /// <summary>
      /// Direction to the side of the notch or cut where the auf- or abtrag is located
      /// </summary>

      public Vector3d ToolSide
      {
         // Reading the side triggers the lazy analysis, so the first access can replace the stored
         // classification.
         get
         {
            if (!analysed)
            {
               Analyse();
            }

            return toolSideVector;
         }
      }

      /// <summary>
      /// Analyses the tool depending on the actual hsbQuader or new given <see cref="QuaderSide"/> sides
      /// </summary>

      private void Analyse()
      {
         // The flag is set only after Analyse returns, so if Analyse throws, the next access tries
         // again.
         string[] messages;
         Analyse(BeamQuader, toolSides, out messages);
         analysed = true;
         // Turns the chosen face into a direction. When no face qualified, Side still holds the
         // classification's earlier side, because Analyse then only resets the subtype.
         toolSideVector = BeamQuader.SideToVector(classification.Side);
      }

      /// <summary>
      /// For all given sides the possible classifications will be made
      /// </summary>
      /// <param name="arSides"><see cref="QuaderSide"/> sides</param>
      /// <param name="typeOrder"><see cref="AnalysedDoveType"/></param>
      /// <param name="engine"><see cref="ClassificationEngineDove"/></param>

      private void AnalyzeForAllSides(Quader quader, QuaderSide[] arSides, List<AnalysedDoveType> typeOrder, ClassificationEngineDove engine)
      {
         // Adds one candidate for each listed side that is not an end face (PositiveX or
         // NegativeX) and that the tool does not point away from, then lets the engine classify
         // and rank them. Duplicate sides produce duplicate candidates.
         for (int i = 0; i < arSides.Length; ++i)
         {
            QuaderSide eSide = arSides[i];
            if (eSide != QuaderSide.PositiveX && eSide != QuaderSide.NegativeX)
            {
               Point3d ptOrg = new Point3d();
               Vector3d vecX = new Vector3d(),
                  vecY = new Vector3d(),
                  vecZ = new Vector3d();
               quader.GetFaceVectors(eSide, out ptOrg, out vecX, out vecY, out vecZ);
               double fOrthogonal;
               // Cuts (type 1) are tested with their vecZ and all other tool types with their
               // vecY, each against the face normal vecZ.
               if (classification.ToolType == 1)
               {
                  fOrthogonal = classification.VecZ.DotProduct(vecZ);
               }
               else
               {
                  fOrthogonal = classification.VecY.DotProduct(vecZ);
               }

               // The dot product must not be clearly negative. With a face normal of (0,0,1), an
               // axis of (0,0,-1) gives -1 and the face is skipped, while (1,0,0) gives 0 and the
               // face is kept, because the tolerance admits perpendicular axes.
               if (fOrthogonal > -Tolerance.TheGlobal.EqualVector)
               {
                  // Each candidate is a new copy, so the engine's calculations never change
                  // this.classification directly.
                  ClassificationDove c = new ClassificationDove(this.classification, eSide);
                  engine.Classifications.Add(c);
               }
            }
         }

         // Runs even when there are no candidates, in which case the list stays empty.
         engine.Analyze(quader, typeOrder);
      }

      #endregion

      // attribute

      #region Attribute

      /// <summary>
      /// All fields of <see cref="AnalysedDove"/>
      /// </summary>
      private double m_dZDepth; // = z
      private double m_dXWidth; // = x
      private double m_dYHeight; // = y
      private double m_dDoveAngle = 0.0; // = dDoveAngle
      private double m_dExtraDepth = 0.0;
      private double? m_dFlatWidth = null;
      private double m_dFlankAngle;
      private bool m_bContinuousMortise;
      private bool m_bDepthCorrection;
      private bool m_bAddKeyhole;

      /// <summary>
      /// Specifies the sides of beam where the analysed dove could potentialy be placed on
      /// </summary>

      private QuaderSide[] toolSides =
      {
         QuaderSide.PositiveZ, QuaderSide.NegativeZ, QuaderSide.NegativeY, QuaderSide.PositiveY, QuaderSide.NegativeX,
         QuaderSide.PositiveX
      };

      /// <summary>
      /// Getter or setter for tool sides
      ///
      /// Sides where the dove could be
      /// </summary>

      public QuaderSide[] ToolSides
      {
         get => toolSides;
         set
         {
            // Changing the candidate sides invalidates the cached result, so the next lazy
            // property read analyses again with the new sides.
            toolSides = value;
            analysed = false;
         }
      }

      /// <summary>
      /// Angle between <see cref="BeamQuader"/> X-Axis and <see cref="ClassificationDove"/> X-Axis
      /// </summary>

      [UnitType(UnitType.Angle)]
      public double Angle
      {
         get
         {
            // Angle, Bevel and Twist return the winning candidate's Euler angles in radians, as
            // Calculate stored them.
            if (!analysed) Analyse();
            return classification.Alfa;
         }
      }

      /// <summary>
      /// Angle between <see cref="BeamQuader"/> Y-Axis and <see cref="ClassificationDove"/> Y-Axis
      /// </summary>

      [UnitType(UnitType.Angle)]
      public double Bevel
      {
         get
         {
            if (!analysed) Analyse();
            return classification.Beta;
         }
      }

      /// <summary>
      /// Angle between <see cref="BeamQuader"/> Z-Axis and <see cref="ClassificationDove"/> Z-Axis
      /// </summary>

      [UnitType(UnitType.Angle)]
      public double Twist
      {
         get
         {
            if (!analysed) Analyse();
            return classification.Gamma;
         }
      }

      /// <summary>
      /// Specifies of it is a female tool (hole, pocket, notch....)
      /// </summary>
      /// <returns>True if tool is type of female</returns>

      public bool IsFemale
      {
         get
         {
            if (!analysed) Analyse();
            return classification.IsFemale();
         }
      }

      /// <summary>
      /// Analyses lazily like IsFemale; true for head and tenon subtypes and for any unlisted
      /// value.
      /// </summary>
      public bool IsOnHead
      {
         get
         {
            if (!analysed) Analyse();
            return classification.IsOnHead();
         }
      }

      /// <summary>
      /// The frame properties read the classification without analysing. The winning candidate
      /// copies the same origin and axes, so these values do not change with analysis.
      /// </summary>
      public Point3d PtOrg
      {
         get
         {
            ClassificationDove c = classification;
            return c.Location;
         }
      }

      public Vector3d VecX
      {
         get
         {
            ClassificationDove c = classification;
            return c.VecX;
         }
      }

      public Vector3d VecY
      {
         get
         {
            ClassificationDove c = classification;
            return c.VecY;
         }
      }

      public Vector3d VecZ
      {
         get
         {
            ClassificationDove c = classification;
            return c.VecZ;
         }
      }

      [UnitType(UnitType.Length)]
      public double XWidth => m_dXWidth;

      [UnitType(UnitType.Length)]
      public double YHeight => m_dYHeight;

      [UnitType(UnitType.Length)]
      public double ZDepth => m_dZDepth;

      [UnitType(UnitType.Angle)]
      public double DoveAngle => m_dDoveAngle;

      [UnitType(UnitType.Angle)]
      public double FlankAngle => m_dFlankAngle;

      /// <summary>
      /// Returns 0 when the map gave no flat width.
      /// </summary>
      [UnitType(UnitType.Length)]
      public double FlatWidth => m_dFlatWidth.GetValueOrDefault();

      [UnitType(UnitType.Length)]
      public double ExtraDepth => m_dExtraDepth;

      public bool ContinuousMortise => m_bContinuousMortise;

      public bool AddKeyhole => m_bAddKeyhole;

      public bool DepthCorrection => m_bDepthCorrection;

      /// <summary>
      /// The chosen subtype, or None when no face qualified or no subtype matched.
      /// </summary>
      public AnalysedDoveType SubType
      {
         get
         {
            if (!analysed) Analyse();
            return classification.Type;
         }
      }

      #endregion

      // function

      #region Functions

      /// <summary>
      /// Setter for actual classification
      ///
      /// Used to transform the classification
      /// </summary>
      /// <param name="coordSys"><see cref="CoordSys"/> coordinate system object</param>

      public override void TransformBy(CoordSys coordSys)
      {
         // Moves the base data and the tool frame together, then clears the flag so the angles and
         // side are recomputed against the moved frame on the next read.
         base.TransformBy(coordSys);
         classification.TransformBy(coordSys);
         analysed = false;
      }

      /// <summary>
      /// Setter for actual classification
      ///
      /// Used to transform the classification
      /// </summary>
      /// <param name="vector"><see cref="Vector3d"/> Vector3d</param>

      public override void TransformBy(Vector3d vector)
      {
         base.TransformBy(vector);
         classification.TransformBy(vector);
         analysed = false;
      }

      /// <summary>
      /// Clones this instance of <see cref="AnalysedDove"/>
      /// </summary>
      /// <returns>Clone of this tool</returns>

      public override object Clone()
      {
         // Copies through the map round trip, so the clone starts unanalysed and analyses lazily;
         // GenBeam is assigned explicitly afterwards.
         AnalysedDove ch = new AnalysedDove(this.ConvertToMap());
         ch.GenBeam = this.GenBeam;
         return ch;
      }

      /// <summary>
      /// Converts this <see cref="AnalysedDove"/> instance to <see cref="HsbMap"/> object
      /// </summary>
      /// <returns>Converted <see cref="HsbMap"/> object</returns>

      public override HsbMap ConvertToMap()
      {
         HsbMap m = new HsbMap("AnalysedDove", MapType.Tool);
         m.Add("MAV", 1);
         m.Add(base.ConvertToMap());

         m.Add("NEndType", classification.ToolType);
         m.Add("ptOrg", classification.Location, TransformationType.Fixed);
         m.Add("vecX", classification.VecX, ScaleType.FixedSize);
         m.Add("vecY", classification.VecY, ScaleType.FixedSize);
         m.Add("vecZ", classification.VecZ, ScaleType.FixedSize);
         m.Add("dZDepth", ZDepth, UnitType.Length);
         m.Add("dXWidth", XWidth, UnitType.Length);
         m.Add("dYHeight", YHeight, UnitType.Length);
         m.Add("dExtraDepth", m_dExtraDepth, UnitType.Length);
         m.Add("dDoveAngle", m_dDoveAngle, UnitType.Angle);
         m.Add("bContinuousMortise", m_bContinuousMortise);
         m.Add("bAddKeyhole", m_bAddKeyhole);
         m.Add("bDepthCorrection", m_bDepthCorrection);

         // The flat width is written only when present, which keeps the constructor's null default
         // when the map is read back.
         if (m_dFlatWidth.HasValue)
         {
            m.Add("dFlatWidth", m_dFlatWidth.Value, UnitType.Length);
         }

         m.Add("dFlankAngle", m_dFlankAngle, UnitType.Angle);

         return m;
      }

      /// <summary>
      /// Analyses this instance of <see cref="AnalysedDove"/>
      /// </summary>
      /// <param name="quader">Quader</param>
      /// <param name="sides">Sides</param>
      /// <param name="messages">Messages</param>
      public override void Analyse(Quader quader, QuaderSide[] sides, out string[] messages)
      {
         // Starts with an empty message list, which stays empty when a candidate is found.
         messages = new string[] { };
         var typeOrder = ClassificationDove.StandardTypeOrder();
         ClassificationEngineDove engine = new ClassificationEngineDove();
         // Measures the current classification on its present side first; these angles survive
         // only if no candidate qualifies.
         this.classification.Calculate(quader);
         AnalyzeForAllSides(quader, sides, typeOrder, engine);

         // The sides passed in are used for this call only; the stored toolSides are not changed.
         if (engine.Classifications.Count > 0)
         {
            // The first entry after sorting is the best-ranked candidate, and it replaces the
            // stored classification together with its side, angles and subtype.
            classification = engine.Classifications[0];
         }
         else
         {
            // With no candidate, the previous frame and side are kept, only the subtype is reset,
            // and a single message is returned.
            classification.Type = AnalysedDoveType.None;
            messages = new[] {"Could not analyse Dove."};
         }
      }

      /// <summary>
      /// Analyses wether the given tool is equal to this instance of <see cref="AnalysedDove">AnalysedDove</see>
      /// </summary>
      /// <param name="tool">tool</param>
      /// <returns>True if both are equal</returns>
      public override bool IsEqualTo(AnalysedTool tool)
      {
         // Equality is decided by the base class alone; the dove dimensions, flags and subtype are
         // not compared here.
         return base.IsEqualTo(tool);
      }
      #endregion
   }
}
