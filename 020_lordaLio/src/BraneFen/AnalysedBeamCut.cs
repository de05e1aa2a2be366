/*
 * Holds one beam-cut box and classifies it against a beam on demand. The box is given by its
 * frame, its sizes and one free flag per face. The constructors build and normalise the stored
 * quader. The classification getters run Analyse lazily: AnalysePrivate builds candidate
 * orientations for each tool side and each free direction, the nested engine types and sorts them,
 * and the first one is kept. The analysed flag caches that result, and ToolSides, NeedToReanalyse
 * and both TransformBy overloads clear it so the next getter recomputes. ConvertToMap writes the
 * same keys the map constructor reads, and Clone depends on that round trip.
 */
using System;
using System.Collections.Generic;

using lordaLio.Geometry;
using lordaLio.Collections;

using static lordaLio.Geometry.QuaderSide;
using static lordaLio.Collections.UnitSystem;

namespace lordaLio.BraneFen
{
  /// <summary>
  /// Analysed version of a beam cut as it comes from the map. Note that it is inverted, so 
  /// when a beam is analysed, this object contains the opposite quader.
  /// </summary>
  public partial class AnalysedBeamCut : AnalysedTool
  {
    /// <summary>
    /// Cache flag for the lazy getters. It is false until Analyse runs, and becomes false again
    /// after the side list, the position or an explicit NeedToReanalyse call changes things.
    /// </summary>
    private bool analysed = false;
    /// <summary>
    /// The cut box as given, after NormalizeCoordSys. Every analysis starts from it and does not
    /// reassign this field; the chosen orientation is kept in m_classification.Data instead.
    /// </summary>
    private Quader beamCutQuader;
    /// <summary>
    /// Face direction of the last chosen candidate, derived from m_classification.Side in the
    /// private Analyse.
    /// </summary>
    private Vector3d toolSideVector;

    /// <summary>
    /// Beam faces tried by AnalysePrivate, in this order. Candidates are appended side by side, and
    /// the engine only swaps on a strict difference, so among equal candidates the side listed
    /// earlier stays first.
    /// </summary>
    private QuaderSide[] toolSides = 
		{
			QuaderSide.PositiveZ, QuaderSide.NegativeY,
			QuaderSide.NegativeZ, QuaderSide.PositiveY,
			QuaderSide.PositiveX, QuaderSide.NegativeX
		};

    /// <summary>
    /// Candidate list of the most recent analysis; it is cleared at the start of each run.
    /// </summary>
    private ClassificationEngineBeamCut m_engine = new ClassificationEngineBeamCut();
    /// <summary>
    /// The chosen candidate. It starts as a fresh instance of type None and is replaced by element
    /// 0 of the engine list whenever an analysis finds candidates.
    /// </summary>
    private ClassificationBeamCut m_classification = new ClassificationBeamCut();

    /// <summary>
    /// flag for NC export, if this DX beam cut can be replaced by two sawcuts
    /// </summary>
    /// <value>default: 0</value>
    public int ForCncReplaceWithSawcut
    { 
      get; 
      set; 
    }

    /// <summary>
    /// flag for NC export, if DY, DZ will be modified by 1 for better rendering
    /// </summary>
    /// <value>default: 1</value>
    public int ModifySectionForCnC {
      get;
      set;
    }

    /// <summary>
    /// Builds the quader from the axes, sizes and flags and normalises its frame. The CNC flags get
    /// 0 and 1, the same defaults the map constructor uses when those keys are missing.
    /// </summary>
    public AnalysedBeamCut(GenBeam gb, CoordSys coordSys, double length, double width, double height, double xFlag, double yFlag, double zFlag)
      : base(gb)
    {
      beamCutQuader = new Quader(coordSys, length, width, height, xFlag, yFlag, zFlag);
      beamCutQuader.NormalizeCoordSys();
      ForCncReplaceWithSawcut = 0;
      ModifySectionForCnC = 1;
    }

    public AnalysedBeamCut(GenBeam gb, Point3d ptOrg, Vector3d vecX, Vector3d vecY, Vector3d vecZ, double length, double width, double height, double xFlag, double yFlag, double zFlag)
      : this(gb, new CoordSys(ptOrg, vecX, vecY, vecZ), length, width, height, xFlag, yFlag, zFlag) { }

    public AnalysedBeamCut(GenBeam gb, Point3d ptOrg, Vector3d vecX, Vector3d vecY, Vector3d vecZ, double length, double width, double height)
      : this(gb, new CoordSys(ptOrg, vecX, vecY, vecZ), length, width, height, 0, 0, 0) { }

    /// <summary>
    /// Takes the sizes from the vector lengths and the axes from the normalised vectors. For
    /// example, vecX = (200, 0, 0) gives length 200 along (1, 0, 0); all three flags are 0.
    /// </summary>
    public AnalysedBeamCut(GenBeam gb, Point3d ptOrg, Vector3d vecX, Vector3d vecY, Vector3d vecZ)
	    : this(gb, new CoordSys(ptOrg,vecX.Normalized(),vecY.Normalized(),vecZ.Normalized()), vecX.Length(), vecY.Length(), vecZ.Length(), 0, 0, 0) { }

    internal AnalysedBeamCut() { }

    /// <summary>
    /// Rebuilds the cut from a map in the layout ConvertToMap writes: origin, three axes, sizes DX,
    /// DY and DZ, one free flag per face, and the two CNC flags with defaults 0 and 1.
    /// </summary>
    public AnalysedBeamCut(HsbMap cutMap)
      : base(cutMap)
    {
      CoordSys coordSys = new CoordSys(
        cutMap.GetPoint3d("PTORG"),
        cutMap.GetVector3d("VECX"),
        cutMap.GetVector3d("VECY"),
        cutMap.GetVector3d("VECZ")
        );
      double length = cutMap.GetDouble("DX");
      double width = cutMap.GetDouble("DY");
      double height = cutMap.GetDouble("DZ");
      int xpFree = cutMap.GetInt("BISFREEXP");
      int xnFree = cutMap.GetInt("BISFREEXN");
      int ypFree = cutMap.GetInt("BISFREEYP");
      int ynFree = cutMap.GetInt("BISFREEYN");
      int zpFree = cutMap.GetInt("BISFREEZP");
      int znFree = cutMap.GetInt("BISFREEZN");

      // Linkes System: Adapt the Y Free Flags
      Vector3d z = coordSys.VecZ;
      // A negative triple product Z·(X×Y) marks a left-handed frame. Negating VecY makes it
      // right-handed, and because that exchanges the +Y and −Y faces, their free flags are swapped
      // as well. Example: X=(1,0,0), Y=(0,1,0), Z=(0,0,−1) give X×Y=(0,0,1) and a product of −1,
      // so Y becomes (0,−1,0), and then X×Y equals Z.
      if (z.DotProduct(coordSys.VecX.CrossProduct(coordSys.VecY)) < 0)
      {
        // Linkes System = Recht herum drehen
        coordSys.VecY = -coordSys.VecY;
        int swap = ynFree;
        ynFree = ypFree;
        ypFree = swap;
      }
      // Sizes keep the map order: DX along X, DY along Y, DZ along Z.
      beamCutQuader = new Quader(coordSys, length, width, height);
      beamCutQuader.FreeXN = xnFree;
      beamCutQuader.FreeXP = xpFree;
      beamCutQuader.FreeYN = ynFree;
      beamCutQuader.FreeYP = ypFree;
      beamCutQuader.FreeZN = znFree;
      beamCutQuader.FreeZP = zpFree;
      beamCutQuader.NormalizeCoordSys();
      ForCncReplaceWithSawcut = cutMap.Get<int>("bForCncReplaceWithSawcut", 0);
      ModifySectionForCnC = cutMap.Get<int>("bModifySectionForCnC", 1);
    }

    /// <summary>
    /// These obsolete overloads all chain to this one, which passes null as the GenBeam.
    /// </summary>
    [Obsolete("Use constructor with GenBeam as first argument")]
    public AnalysedBeamCut(CoordSys coordSys, double length, double width, double height, double xFlag, double yFlag, double zFlag)
      : this(null, coordSys, length, width, height, xFlag, yFlag, zFlag) { }
    [Obsolete("Use constructor with GenBeam as first argument")]
    public AnalysedBeamCut(Point3d ptOrg, Vector3d vecX, Vector3d vecY, Vector3d vecZ, double length, double width, double height, double xFlag, double yFlag, double zFlag)
      : this(new CoordSys(ptOrg, vecX, vecY, vecZ), length, width, height, xFlag, yFlag, zFlag) { }
    [Obsolete("Use constructor with GenBeam as first argument")]
    public AnalysedBeamCut(Point3d ptOrg, Vector3d vecX, Vector3d vecY, Vector3d vecZ, double length, double width, double height)
      : this(new CoordSys(ptOrg, vecX, vecY, vecZ), length, width, height, 0, 0, 0) { }
    [Obsolete("Use constructor with GenBeam as first argument")]
    public AnalysedBeamCut(Point3d ptOrg, Vector3d vecX, Vector3d vecY, Vector3d vecZ)
      : this(new CoordSys(ptOrg, vecX.Normalized(), vecY.Normalized(), vecZ.Normalized()), vecX.Length(), vecY.Length(), vecZ.Length(), 0, 0, 0) { }

    /// <summary>
    /// Yields every candidate of the analysis in the engine's sorted order, with its side converted
    /// to a direction of the beam quader, so the first item matches the chosen classification.
    /// Because the method is an iterator, the analysis runs when iteration starts rather than at
    /// the call, and each pass creates new BeamCutClassification objects.
    /// </summary>
    public IEnumerable<BeamCutClassification> Classifications()
    {
      if (!analysed)
      {
        Analyse();
      }
      foreach (ClassificationBeamCut cls in m_engine.Array)
      {
        yield return new BeamCutClassification(
          BeamQuader.SideToVector(cls.Side),
          cls.Data,
          cls.Type);
      }
    }

    /// <summary>
    /// Type of the chosen candidate. It is None when the analysis found no candidate.
    /// </summary>
    public AnalysedBeamCutType SubType
    {
      get
      {
        if (!analysed)
        {
          Analyse();
        }
        return m_classification.Type;
      }
    }

    /// <summary>
    /// Origin of the stored cut quader, not of the classified one.
    /// </summary>
    public Point3d Origin
    {
      get { return CoordSys.PtOrg; }
    }

    /// <summary>
    /// Direction of the beam face the chosen candidate was measured against.
    /// </summary>
    public Vector3d ToolSide
    {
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
    /// Assigning a new array clears the cache. The array is held by reference, so editing its
    /// elements in place leaves the analysed flag set.
    /// </summary>
    public QuaderSide[] ToolSides
    {
      get
      {
        return toolSides;
      }
      set
      {
        toolSides = value;
        analysed = false;
      }
    }

    /// <summary>
    /// Coordinate system of the beamcut, stored in the the TSL mapX
    /// </summary>
    /// <value>Default: (ptOrg =(0, 0, 0), vecX = (1, 0, 0), vecY = (0, 1, 0), vecZ = (0, 0, 1))</value>
    public CoordSys CoordSys
    {
      get
      {
        return beamCutQuader.CoordSys;
      }
    }

    /// <summary>
    /// The quader of the beam cut, relative to the beam. The coordinate system of the quader is the beam coordinate
    /// system, so this can differ from analysed values which take into account special alignments of coordinate systems.
    /// </summary>
    /// <value>The quader of the beam cut relative to the beam.</value>
    public Quader Quader
    {
      get
      {
        return beamCutQuader;
      }
    }

    /// <summary>
    /// Returns the actual coordinate system of the beamcut. Use this function if you want to use the classification.
    /// This function takes into account special alignments of beamcuts and thus can return another
    /// coordinate system than the 
    /// </summary>
    /// <value>The classified quader.</value>
    public Quader ClassifiedQuader
    {
      get
      {
        if (!analysed)
        {
          Analyse();
        }
        // The orientation of the chosen candidate: aligned to a free direction, made right-handed
        // and possibly rotated. It can therefore differ from Quader.
        return m_classification.Data;
      }
    }

    /// <summary>
    /// Maps the direction to a face of the stored quader and reports that face's free state; the
    /// classified orientation plays no part here.
    /// </summary>
    public bool IsFreeD(Vector3d vecDir)
    {
      return beamCutQuader.IsFree(beamCutQuader.VectorToQuaderSide(vecDir));
    }

    /// <summary>
    /// Alpha, Beta and Gamma are the Euler angles of the chosen candidate's frame against its beam
    /// face frame. They stay in radians here; the classifier converts them to degrees only for
    /// matching.
    /// </summary>
    [UnitType(UnitType.Angle)]
    public double Angle
    {
      get
      {
        if (!analysed)
        {
          Analyse();
        }
        return m_classification.Alpha;
      }
    }

    /// <summary>
    /// Beta is the angle that AnalysePrivate compares with the maximum bevel before it adds
    /// candidates.
    /// </summary>
    [UnitType(UnitType.Angle)]
    public double Bevel
    {
      get
      {
        if (!analysed)
        {
          Analyse();
        }
        return m_classification.Beta;
      }
    }

    [UnitType(UnitType.Angle)]
    public double Twist
    {
      get
      {
        if (!analysed)
        {
          Analyse();
        }
        return m_classification.Gamma;
      }
    }

    /// <summary>
    /// Depth that AnalysePrivate computed for the chosen candidate. It cannot be negative, because
    /// the maximum starts at 0.
    /// </summary>
    [UnitType(UnitType.Length)]
    public double Depth
    {
      get
      {
        if (!analysed)
        {
          Analyse();
        }
        return m_classification.Depth;
      }
    }

    /// <summary>
    /// Reading SubType analyses every tool that has not been analysed yet. The result keeps the
    /// input order, and an empty input gives an empty array.
    /// </summary>
    public static AnalysedBeamCut[] FilterBySubType(IEnumerable<AnalysedBeamCut> tools, AnalysedBeamCutType subType)
    {
      List<AnalysedBeamCut> result = new List<AnalysedBeamCut>();
      foreach (AnalysedBeamCut tool in tools)
      {
        if (tool.SubType == subType)
        {
          result.Add(tool);
        }
      }
      return result.ToArray();
    }

    /// <summary>
    /// The keys and value kinds match what the map constructor reads back, so Clone can rebuild the
    /// cut from this map.
    /// </summary>
    public override HsbMap ConvertToMap()
    {
      HsbMap result = new HsbMap(MapType.Object)
      {
        { "MAV", 1 },
        base.ConvertToMap(),
        { "PTORG", CoordSys.PtOrg, TransformationType.Transformable},
        { "VECX",  CoordSys.VecX,  ScaleType.FixedSize },
        { "VECY",  CoordSys.VecY,  ScaleType.FixedSize },
        { "VECZ",  CoordSys.VecZ,  ScaleType.FixedSize},
        { "DX",    Quader.Length,  UnitType.Length },
        { "DY",    Quader.Width,   UnitType.Length },
        { "DZ",    Quader.Height,  UnitType.Length },
        { "BISFREEXP", Quader.FreeXP  },
        { "BISFREEXN", Quader.FreeXN  },
        { "BISFREEYP", Quader.FreeYP  },
        { "BISFREEYN", Quader.FreeYN  },
        { "BISFREEZP", Quader.FreeZP  },
        { "BISFREEZN", Quader.FreeZN  },
        { "bForCncReplaceWithSawcut", ForCncReplaceWithSawcut },
        { "bModifySectionForCnC", ModifySectionForCnC },
      };

      result.Key = "ANALYSEDBEAMCUT";
      return result;
    }

    /// <summary>
    /// Makes the next getter run the analysis again, for example after the beam quader changed.
    /// </summary>
    public void NeedToReanalyse()
    {
      analysed = false;
    }

    /// <summary>
    /// Runs the standard analysis with the beam quader and the current toolSides, marks the cache
    /// valid and stores the chosen face as a vector. The messages are discarded.
    /// </summary>
    private void Analyse()
    {
      Analyse(BeamQuader, toolSides, out string[] messages);
      analysed = true;
      toolSideVector = BeamQuader.SideToVector(m_classification.Side);
    }

    /// <summary>
    /// The cut's position relative to the beam changes, so the frame is renormalised and the cached
    /// analysis dropped.
    /// </summary>
    public override void TransformBy(CoordSys coordSys)
    {
      base.TransformBy(coordSys);
      beamCutQuader.TransformBy(coordSys);
      beamCutQuader.NormalizeCoordSys();
      analysed = false;
    }
    /// <summary>
    /// Translates the quader and drops the cached analysis.
    /// </summary>
    public override void TransformBy(Vector3d vector)
    {
      base.TransformBy(vector);
      beamCutQuader.TransformBy(vector);
      analysed = false;
    }
    /// <summary>
    /// Copies through a map round trip, so the copy gets its own quader, and GenBeam is set again
    /// afterwards. toolSides and the analysis result are not carried over: the clone starts with
    /// the default side list, unanalysed.
    /// </summary>
    public override object Clone()
    {
      AnalysedBeamCut cut = new AnalysedBeamCut(this.ConvertToMap());
      cut.GenBeam = this.GenBeam;
      return cut;
    }

    /// <summary>
    /// Type order of the parameterless analysis. Classify tests the types in list order and keeps
    /// the first match, while the engine sorts by group number. So ValleyBirdsmouth is tested late
    /// yet sorts in group 12, and HouseRotated and HouseTilted share group 17. A type missing from
    /// the list gets group −1 in the engine.
    /// </summary>
    public static List<SortTableEntry<AnalysedBeamCutType>> StandardTypeOrder()
    {
      return new List<SortTableEntry<AnalysedBeamCutType>> 
      {
        new SortTableEntry<AnalysedBeamCutType>(AnalysedBeamCutType.OpenSeatCut, 1),
        new SortTableEntry<AnalysedBeamCutType>(AnalysedBeamCutType.Dado, 2),
        new SortTableEntry<AnalysedBeamCutType>(AnalysedBeamCutType.SeatCut, 3),
        new SortTableEntry<AnalysedBeamCutType>(AnalysedBeamCutType.LapJoint, 4),
        new SortTableEntry<AnalysedBeamCutType>(AnalysedBeamCutType.Birdsmouth, 5),
        new SortTableEntry<AnalysedBeamCutType>(AnalysedBeamCutType.ReversedBirdsmouth, 6),
        new SortTableEntry<AnalysedBeamCutType>(AnalysedBeamCutType.ClosedBirdsmouth, 7),
        new SortTableEntry<AnalysedBeamCutType>(AnalysedBeamCutType.Rabbet, 8),
        new SortTableEntry<AnalysedBeamCutType>(AnalysedBeamCutType.OpenDiagonalSeatCut, 10),
        new SortTableEntry<AnalysedBeamCutType>(AnalysedBeamCutType.DiagonalSeatCut, 11),
        new SortTableEntry<AnalysedBeamCutType>(AnalysedBeamCutType.JapaneseHipCut, 12),
        new SortTableEntry<AnalysedBeamCutType>(AnalysedBeamCutType.SimpleHousing, 13),
        new SortTableEntry<AnalysedBeamCutType>(AnalysedBeamCutType.BlindBirdsmouth, 14),
        new SortTableEntry<AnalysedBeamCutType>(AnalysedBeamCutType.Housing, 15),
        new SortTableEntry<AnalysedBeamCutType>(AnalysedBeamCutType.HousingThroughout, 16),
        new SortTableEntry<AnalysedBeamCutType>(AnalysedBeamCutType.HouseRotated, 17),
        new SortTableEntry<AnalysedBeamCutType>(AnalysedBeamCutType.HouseTilted, 17),
        new SortTableEntry<AnalysedBeamCutType>(AnalysedBeamCutType.HipBirdsmouth, 18),
        new SortTableEntry<AnalysedBeamCutType>(AnalysedBeamCutType.ValleyBirdsmouth, 12),
        new SortTableEntry<AnalysedBeamCutType>(AnalysedBeamCutType.RisingBirdsmouth, 19),
        new SortTableEntry<AnalysedBeamCutType>(AnalysedBeamCutType.RisingSeatCut, 20),
        new SortTableEntry<AnalysedBeamCutType>(AnalysedBeamCutType.Axis5Housed, 21),
        new SortTableEntry<AnalysedBeamCutType>(AnalysedBeamCutType.Axis5Birdsmouth, 22),
        new SortTableEntry<AnalysedBeamCutType>(AnalysedBeamCutType.Axis5BlindBirdsmouth, 23),
        new SortTableEntry<AnalysedBeamCutType>(AnalysedBeamCutType.Axis5, 24),
        new SortTableEntry<AnalysedBeamCutType>(AnalysedBeamCutType.None, 30)
      };
    }
    /// <summary>
    /// The same list with other groups: JapaneseHipCut, RisingSeatCut and all Axis5 types share
    /// group 24, so among them only depth and angles decide the order. This list can be passed to
    /// the Analyse overload that takes a type order.
    /// </summary>
    public static List<SortTableEntry<AnalysedBeamCutType>> getTypeOrderBtl5Axis()
    {
      return new List<SortTableEntry<AnalysedBeamCutType>>
        {
          new SortTableEntry<AnalysedBeamCutType>(AnalysedBeamCutType.OpenSeatCut, 1),
          new SortTableEntry<AnalysedBeamCutType>(AnalysedBeamCutType.Dado, 2),
          new SortTableEntry<AnalysedBeamCutType>(AnalysedBeamCutType.SeatCut, 3),
          new SortTableEntry<AnalysedBeamCutType>(AnalysedBeamCutType.LapJoint, 4),
          new SortTableEntry<AnalysedBeamCutType>(AnalysedBeamCutType.Birdsmouth, 5),
          new SortTableEntry<AnalysedBeamCutType>(AnalysedBeamCutType.ReversedBirdsmouth, 6),
          new SortTableEntry<AnalysedBeamCutType>(AnalysedBeamCutType.ClosedBirdsmouth, 7),
          new SortTableEntry<AnalysedBeamCutType>(AnalysedBeamCutType.Rabbet, 8),
          new SortTableEntry<AnalysedBeamCutType>(AnalysedBeamCutType.OpenDiagonalSeatCut, 10),
          new SortTableEntry<AnalysedBeamCutType>(AnalysedBeamCutType.DiagonalSeatCut, 11),
          new SortTableEntry<AnalysedBeamCutType>(AnalysedBeamCutType.JapaneseHipCut, 24),
          new SortTableEntry<AnalysedBeamCutType>(AnalysedBeamCutType.SimpleHousing, 13),
          new SortTableEntry<AnalysedBeamCutType>(AnalysedBeamCutType.BlindBirdsmouth, 14),
          new SortTableEntry<AnalysedBeamCutType>(AnalysedBeamCutType.Housing, 15),
          new SortTableEntry<AnalysedBeamCutType>(AnalysedBeamCutType.HousingThroughout, 16),
          new SortTableEntry<AnalysedBeamCutType>(AnalysedBeamCutType.HouseRotated, 17),
          new SortTableEntry<AnalysedBeamCutType>(AnalysedBeamCutType.HouseTilted, 17),
          new SortTableEntry<AnalysedBeamCutType>(AnalysedBeamCutType.HipBirdsmouth, 18),
          new SortTableEntry<AnalysedBeamCutType>(AnalysedBeamCutType.ValleyBirdsmouth, 12),
          new SortTableEntry<AnalysedBeamCutType>(AnalysedBeamCutType.RisingBirdsmouth, 19),
          new SortTableEntry<AnalysedBeamCutType>(AnalysedBeamCutType.RisingSeatCut, 24),
          new SortTableEntry<AnalysedBeamCutType>(AnalysedBeamCutType.Axis5Housed, 24),
          new SortTableEntry<AnalysedBeamCutType>(AnalysedBeamCutType.Axis5Birdsmouth, 24),
          new SortTableEntry<AnalysedBeamCutType>(AnalysedBeamCutType.Axis5BlindBirdsmouth, 24),
          new SortTableEntry<AnalysedBeamCutType>(AnalysedBeamCutType.Axis5, 24),
          new SortTableEntry<AnalysedBeamCutType>(AnalysedBeamCutType.None, 30)
        };
    }

    /// <summary>
    /// Standard analysis with a fixed bevel limit and StandardTypeOrder. The quader argument is the
    /// beam, and the cut is beamCutQuader. After typing and sorting, element 0 becomes the result;
    /// with no candidate, the type is set to None and one message is returned.
    /// </summary>
    public override void Analyse(Quader quader, QuaderSide[] sides, out string[] messages)
    {
      messages = new string[0];
      // Bevel limit in radians. Candidates whose Beta exceeds it are not added.
      double tolerance = 1.413716694115407;
      List<SortTableEntry<AnalysedBeamCutType>> order = StandardTypeOrder();
      // Clearing first keeps candidates of an earlier run out of this one.
      m_engine.Clear();

      if (!AnalysePrivate(beamCutQuader, quader, sides, tolerance, order))
      {
        return;
      }
      if (m_engine.Array.Count > 0)
      {
        m_classification = m_engine.Array[0];
      }
      else
      {
        m_classification.Type = AnalysedBeamCutType.None;
        messages = new string[] { "Could not analyse beamcut." };
      }
    }

    /// <summary>
    /// This works like the parameterless analysis, but the caller supplies the maximum bevel
    /// (radians) and the type order.
    /// </summary>
    public void Analyse(Quader qdrBeam, QuaderSide[] arSides, double dMaxBevel, List<SortTableEntry<AnalysedBeamCutType>> typeOrder, out string[] messages)
    {
      // Unlike the private Analyse, this overload does not set the analysed flag. A lazy getter
      // called afterwards while the flag is false reruns the standard analysis and replaces this
      // result.
      messages = new string[0];
      m_engine.Clear();

      if (!AnalysePrivate(beamCutQuader, qdrBeam, arSides, dMaxBevel, typeOrder))
      {
        return;
      }

      if (m_engine.Array.Count > 0)
      {
        m_classification = m_engine.Array[0];
      }
      else
      {
        //Kein Schnitt erkannt
        // ReSharper disable once PossibleNullReferenceException
        m_classification.Type = AnalysedBeamCutType.None;
        messages = new string[] { "Could not analyse beamcut." };
      }
    }

    /// <summary>
    /// Builds the candidate list. For each beam side and each free direction, the cut is turned so
    /// its Z follows that direction, its depth is measured to the side's plane, and its Euler
    /// angles against the side's frame are computed. If the bevel passes, that orientation and
    /// three successive Rotate results are added, four candidates per pair. For example, six sides
    /// and two free directions give up to 48. The engine then types and sorts them.
    /// </summary>
    private bool AnalysePrivate(Quader cutQuader, Quader beamQuader, QuaderSide[] sides, double dMaxBevel, List<SortTableEntry<AnalysedBeamCutType>> typeOrder)
    {
      #region Determine the vectors where the beamcut is free
      List<Vector3d> free = new List<Vector3d>();
      // Only a flag equal to 1 counts. Each free face adds its outward axis; for example, FreeXN
      // adds −VecX.
      if (Quader.FreeXP == 1) free.Add(cutQuader.VecX);
      if (Quader.FreeXN == 1) free.Add(-cutQuader.VecX);
      if (Quader.FreeYP == 1) free.Add(cutQuader.VecY);
      if (Quader.FreeYN == 1) free.Add(-cutQuader.VecY);
      if (Quader.FreeZP == 1) free.Add(cutQuader.VecZ);
      if (Quader.FreeZN == 1) free.Add(-cutQuader.VecZ);
      #endregion

      foreach (QuaderSide eSide in sides)
      {
        #region Bestimme Ebene von Beam und x, y-Vektor zum Kuerzen
        // Reference frame for the Euler angles below.
        CoordSys csBeamFace = beamQuader.GetFaceCoordSys(eSide);

        Point3d ptOrgPlane;
        Vector3d vecX;
        Vector3d vecY;
        Vector3d vecZ;
        beamQuader.GetFaceVectors(eSide, out ptOrgPlane, out vecX, out vecY, out vecZ);
        // Plane through the face origin with normal vecZ; depth is measured up to it.
        Plane ePlane = new Plane(ptOrgPlane, vecZ);
        #endregion

        #region Determine where the beamcut vectors are free
        for (int j = 0; j < free.Count; j++)
        {
          Vector3d vecFreeD = free[j];

          // Orients the cut so its Z axis follows this free direction.
          Quader qdrRotated = cutQuader.AlignZVectorTo(vecFreeD);
          #region Bestimme theoretische Tiefe
          // A line runs along the rotated Z through each corner at (±Length/2, ±Width/2). Where a
          // line meets the face plane, the distance along Z from the quader's −Z face is taken,
          // and the largest one wins. Example: with the origin on the plane and a height of 40,
          // each hit is 0 along Z plus 20, giving 20. Lines that miss the plane are skipped, and
          // if all miss, the depth stays 0.
          double dTheoreticalDepth = 0;
          for (int xd = 0; xd < 2; xd++)
          {
            for (int yd = 0; yd < 2; yd++)
            {
              Line ebLine = new Line(qdrRotated.PtOrg + (xd - 0.5) * qdrRotated.VecX * qdrRotated.Length + (yd - 0.5) * qdrRotated.VecY * qdrRotated.Width, qdrRotated.VecZ);
              if (ebLine.HasIntersection(ePlane))
              {
                Point3d p = ebLine.Intersect(ePlane, 0);
                dTheoreticalDepth = Math.Max(dTheoreticalDepth, qdrRotated.VecZ.DotProduct((Vector3d)(p - (Vector3d)qdrRotated.PtOrg + 0.5 * qdrRotated.VecZ * qdrRotated.Height)));
              }
            }
          }
          #endregion

          // Negating X and Y Axis exchanges the Euler Angels of the Cut
          // So the subsequent logic would not recognize is, we have to change the sequence: Use a right handed System
          qdrRotated = qdrRotated.MakeRightHanded();

          CoordSys csCut = qdrRotated.CoordSys;

          CoordSys.GetEulerAngles(csBeamFace, csCut, CoordSys.EulerAngleRestriction.Bevel12, out double dAlfa, out double dBeta, out double dGamma);
          // Written as !(dBeta > dMaxBevel), so a Beta equal to the limit passes. Only this first
          // orientation is tested; the three rotated ones below are added without a bevel check.
          if (!(dBeta > dMaxBevel))
          {
            ClassificationBeamCut cls = new ClassificationBeamCut()
            {
              FreeZ = qdrRotated.GetZFree(),
              FreeX = qdrRotated.GetXFree(),
              FreeY = qdrRotated.GetYFree(),
              Alpha = dAlfa,
              Beta = dBeta,
              Gamma = dGamma,
              Depth = dTheoreticalDepth,
              Side = eSide,
              Data = qdrRotated
            };
            m_engine.Array.Add(cls);

            #region Repeat with rotated unter the assumption of Right Handedness
            // Each Rotate call starts from the previous result, so the three blocks add three
            // further orientations of the same quader. All share one depth and one side.
            qdrRotated = qdrRotated.Rotate();
            csCut = qdrRotated.CoordSys;
            CoordSys.GetEulerAngles(csBeamFace, csCut, CoordSys.EulerAngleRestriction.Bevel12, out dAlfa, out dBeta, out dGamma);
            ClassificationBeamCut b = new ClassificationBeamCut()
            {
              FreeZ = qdrRotated.GetZFree(),
              FreeX = qdrRotated.GetXFree(),
              FreeY = qdrRotated.GetYFree(),
              Alpha = dAlfa,
              Beta = dBeta,
              Gamma = dGamma,
              Depth = dTheoreticalDepth,
              Side = eSide,
              Data = qdrRotated
            };
            m_engine.Array.Add(b);

            qdrRotated = qdrRotated.Rotate();
            csCut = qdrRotated.CoordSys;
            CoordSys.GetEulerAngles(csBeamFace, csCut, CoordSys.EulerAngleRestriction.Bevel12, out dAlfa, out dBeta, out dGamma);
            ClassificationBeamCut c = new ClassificationBeamCut()
            {
              FreeZ = qdrRotated.GetZFree(),
              FreeX = qdrRotated.GetXFree(),
              FreeY = qdrRotated.GetYFree(),
              Alpha = dAlfa,
              Beta = dBeta,
              Gamma = dGamma,
              Depth = dTheoreticalDepth,
              Side = eSide,
              Data = qdrRotated
            };
            m_engine.Array.Add(c);

            qdrRotated = qdrRotated.Rotate();
            csCut = qdrRotated.CoordSys;
            CoordSys.GetEulerAngles(csBeamFace, csCut, CoordSys.EulerAngleRestriction.Bevel12, out dAlfa, out dBeta, out dGamma);
            ClassificationBeamCut d = new ClassificationBeamCut()
            {
              FreeZ = qdrRotated.GetZFree(),
              FreeX = qdrRotated.GetXFree(),
              FreeY = qdrRotated.GetYFree(),
              Alpha = dAlfa,
              Beta = dBeta,
              Gamma = dGamma,
              Depth = dTheoreticalDepth,
              Side = eSide,
              Data = qdrRotated
            };
            m_engine.Array.Add(d);

            #endregion
          }

        }
        #endregion
      }

      // Types every candidate with typeOrder and sorts the list; the caller then takes element 0.
      m_engine.Analyse(typeOrder);
      return true;
    }

    #region IEquatable<AnalysedTool> Members

    public override bool IsEqualTo(AnalysedTool tool)
    {
      return base.IsEqualTo(tool);
    }

    #endregion
  }
}
