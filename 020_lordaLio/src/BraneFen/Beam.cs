/*
 * Represents a beam entity on top of GenBeam, holding its extrusion profile, curved and laminate
 * distribution styles, reference vectors, hatch and texture settings, and a set of end-cut values
 * (rib positions, cut counts and twist/bevel strings) derived from its analysed cuts.
 * InitialiseBeamData derives the cut values from the AnalysedCut tools. OnPropertyChanged reruns
 * it whenever a solid dimension, the tool list or the solid centre changes, and a transform that
 * turns VecX reruns it as well. ToMap and ToUpdateMap write the beam into an HsbMap with the base
 * GenBeam data nested under it, and FromMap with LoadBeamFromMap reads it back. Profiles are tied
 * to the parent project's collection through ResolveExtrusionProfile, and their ShapeChanged event
 * keeps the body, centre offset and cross-section in step.
 */
using lordaLio.Collections;
using lordaLio.Geometry;
using System;
using System.Linq;

namespace lordaLio.BraneFen
{
  public class Beam : GenBeam
  {
    /// <summary>
    /// Names of properties whose change makes OnPropertyChanged force InitialiseBeamData(true), so
    /// the cut values follow the solid geometry and tools.
    /// </summary>
    private static readonly string[] initProperties = new string[]
    {
      "SolidLength",
      "SolidWidth",
      "SolidHeight",
      "AnalysedTools",
      "SolidCentre"
    };

    /// <summary>
    /// Current profile. UpdateExtrusionProfile and ResolveExtrusionProfile subscribe
    /// Profile_ShapeChanged to it, and UpdateExtrusionProfile unsubscribes before replacing it.
    /// </summary>
    private ExtrusionProfile profile = null;
    private CurvedStyle curvedStyle;
    private LamDistributionStyle lamDistributionStyle;
    /// <summary>
    /// Nullable so that "not set" differs from a real vector: the getters then return
    /// Vector3d.Invalid, and ToMap leaves the key out.
    /// </summary>
    private Vector3d? refFace;
    private Vector3d? refMachining;
    private bool hatchSection;
    private HatchType hatchHidden;
    private double pridL;
    /// <summary>
    /// Only set from the map or by Clone. The public property has no setter.
    /// </summary>
    private int logNotchCount;
    private string generalType = string.Empty;
    /// <summary>
    /// Count of cuts facing the negative (N) and positive (P) end, filled by InitialiseBeamData.
    /// </summary>
    private int cutsN = 0;
    private int cutsP = 0;
    /// <summary>
    /// Distance along VecX from SolidCentre at which the steepest cut on each end meets each of the
    /// four long edges. Rib 1 is +Y+Z, 2 is −Y+Z, 3 is −Y−Z and 4 is +Y−Z.
    /// </summary>
    private double cutRib1Pos = 0;
    private double cutRib2Pos = 0;
    private double cutRib3Pos = 0;
    private double cutRib4Pos = 0;
    private double cutRib1Neg = 0;
    private double cutRib2Neg = 0;
    private double cutRib3Neg = 0;
    private double cutRib4Neg = 0;
    /// <summary>
    /// Twist and bevel of the steepest end cut in degrees, formatted as "twist&gt;bevel". The C
    /// variants use the cross-section frame turned a quarter turn about VecX.
    /// </summary>
    private string cutN = string.Empty;
    private string cutP = string.Empty;
    private string cutNC = string.Empty;
    private string cutPC = string.Empty;
    /// <summary>
    /// Only read from the map, written by ToMap and copied by Clone. Nothing here derives them.
    /// </summary>
    private double gripZp = 0;
    private double gripZn = 0;
    private double gripYp = 0;
    private double gripYn = 0;
    private bool isDeformed = false;
    private string texture = string.Empty;

    /// <summary>
    /// Used by Clone, which fills every member afterwards.
    /// </summary>
    private Beam()
      : this(Handle.NullHandle)
    {
      Type = BeamType.Beam;
    }

    /// <summary>
    /// Extends either end of the beam so that it reaches the farthest point at which an end cut
    /// crosses one of the four long edges. With no AnalysedCut tools it returns at once.
    /// </summary>
    internal void RecalculateLength()
    {
      var tools = AnalysedTools.OfType<AnalysedCut>();
      if (!tools.Any())
        return;

      // The edges are placed around the profile-shifted centre line (PtOrg + CenterOffset), but
      // distances are still measured from PtOrg.
      var ptOrgTransformed = PtOrg + CenterOffset;
      Line[] corners = new[]
      {
        new Line(ptOrgTransformed + VecY*Width/2 + VecZ*Height/2, VecX),
        new Line(ptOrgTransformed + VecY*Width/2 - VecZ*Height/2, VecX),
        new Line(ptOrgTransformed - VecY*Width/2 + VecZ*Height/2, VecX),
        new Line(ptOrgTransformed - VecY*Width/2 - VecZ*Height/2, VecX)
      };

      var maxStart = 0.0;
      var maxEnd = 0.0;

      // Cuts whose normal points along +VecX trim the positive end. For each one, the largest
      // distance ahead of PtOrg among the edges it crosses is kept. DefaultIfEmpty gives 0 when no
      // edge is hit.
      foreach (var tool in tools.Where((t) => t.Normal.DotProduct(VecX) > 0).ToList())
      {
        var toolPlane = new Plane(tool.Origin, tool.Normal);
        var distances = corners.Select((l) => l.Intersect(toolPlane, 0.0))
                               .Where((p) => !p.IsInvalid()).Select((p) => VecX.DotProduct(p - PtOrg)).DefaultIfEmpty();
        var df = distances.Max();
        // maxEnd starts at 0, so results at or behind PtOrg never count.
        maxEnd = Math.Max(maxEnd, df);
      }

      // Same search for cuts facing −VecX, with distances measured backwards from PtOrg.
      foreach (var tool in tools.Where((t) => t.Normal.DotProduct(VecX) < 0).ToList())
      {
        var toolPlane = new Plane(tool.Origin, tool.Normal);
        var distances = corners.Select((l) => l.Intersect(toolPlane, 0.0))
                               .Where((p) => !p.IsInvalid()).Select((p) => VecX.DotProduct(PtOrg - p)).DefaultIfEmpty();
        var df = distances.Max();
        maxStart = Math.Max(maxStart, df);
      }

      // Both corrections use the length read before either change. Example: SolidLength 1000 and
      // maxEnd 520 give newPos 20, and ChangeLength(1, 20) lengthens the positive end by 20 while
      // the start stays where it was.
      var length = SolidLength;
      if (!Tolerance.IsValueZero(maxEnd))
      {
        var newPos = maxEnd - length / 2;
        ChangeLength(1, newPos);
      }

      if (!Tolerance.IsValueZero(maxStart))
      {
        var newNeg = maxStart - length / 2;
        ChangeLength(-1, newNeg);
      }
    }

    /// <summary>
    /// Builds a beam from a serialised map within a project. Reading is left to the base
    /// constructor.
    /// </summary>
    public Beam(HsbMap beamMap, Project parentProject)
      : base(beamMap, parentProject)
    { }

    /// <summary>
    /// Picks the body source in order: the profile body when the profile has a shape and is not a
    /// proxy, then a body built with the analysed cuts, then the base body when the latter gives
    /// null.
    /// </summary>
    protected override IBody GetBody()
    {
      if (ExtrProf != null && ExtrProf.Shape != null && !ExtrProf.IsProxy)
        return GarviNix.ProfileBody(this);

      var body = GarviNix.BodyWithAnalysedCuts(this);
      if (body != null)
        return body;

      return base.GetBody();
    }

    /// <summary>
    /// Copies beam-specific keys onto the beam. A missing key yields 0, an empty string or false,
    /// so an older map still loads. The cut strings, counts and ribs go through internal setters,
    /// which raise no change notification.
    /// </summary>
    private static void LoadBeamFromMap(HsbMap beamMap, Beam beam, Project parentProject)
    {
      beam.pridL = beamMap.Get<double>("PridL", 0.0);
      beam.logNotchCount = beamMap.Get<int>("LogNotchCount", 0);
      beam.GeneralType = beamMap.Get<string>("GeneralType", string.Empty);

      if (beamMap.ContainsKey("RefFace"))
        beam.refFace = beamMap.GetVector3d("RefFace");

      if (beamMap.ContainsKey("VecRefMachining"))
        beam.refMachining = beamMap.GetVector3d("VecRefMachining");

      beam.CutN = beamMap.Get<string>("CutN", string.Empty);
      beam.CutP = beamMap.Get<string>("CutP", string.Empty);
      beam.CutNC = beamMap.Get<string>("CutNC", string.Empty);
      beam.CutPC = beamMap.Get<string>("CutPC", string.Empty);
      beam.CutsN = beamMap.Get<int>("CutSN", 0);
      beam.CutsP = beamMap.Get<int>("CutSP", 0);
      beam.CutRib1Neg = beamMap.Get<double>("CutRib1Neg", 0.0);
      beam.CutRib2Neg = beamMap.Get<double>("CutRib2Neg", 0.0);
      beam.CutRib3Neg = beamMap.Get<double>("CutRib3Neg", 0.0);
      beam.CutRib4Neg = beamMap.Get<double>("CutRib4Neg", 0.0);
      beam.CutRib1Pos = beamMap.Get<double>("CutRib1Pos", 0.0);
      beam.CutRib2Pos = beamMap.Get<double>("CutRib2Pos", 0.0);
      beam.CutRib3Pos = beamMap.Get<double>("CutRib3Pos", 0.0);
      beam.CutRib4Pos = beamMap.Get<double>("CutRib4Pos", 0.0);
      beam.GripZP = beamMap.Get<double>("GripZP", 0.0);
      beam.GripZN = beamMap.Get<double>("GripZN", 0.0);
      beam.GripYP = beamMap.Get<double>("GripYP", 0.0);
      beam.GripYN = beamMap.Get<double>("GripYN", 0.0);
      // Hatch flags are stored as integers. Only the value 1 turns a flag on.
      beam.hatchHidden = (HatchType)beamMap.Get<int>("HatchHidden", 0);
      beam.hatchSection = beamMap.Get<int>("HatchSection", 0) == 1;
      beam.texture = beamMap.Get<string>("Texture", string.Empty);
      beam.isDeformed = beamMap.Get<int>("IsDeformed", 0) == 1;

      if (beamMap.ContainsKey("ExtrProfRef"))
      {
        var extrProfRef = beamMap.GetHandle("ExtrProfRef");
        if (extrProfRef != string.Empty)
        {
          // The profile is replaced only when none is set or its handle path differs. If the
          // handle is not in the project, GetExtrusionProfile gives null and the profile is
          // cleared. Passing false skips the geometry recalculation during loading.
          if ((beam.ExtrProf == null) ||
            ((beam.ExtrProf != null) && (beam.ExtrProf.Handle.HandlePath != extrProfRef)))
          {
            beam.UpdateExtrusionProfile(GetExtrusionProfile(parentProject, parentProject.GetHandle(extrProfRef)), false);
          }
        }
      }

      // Read after ExtrProfRef, so when both keys are present this special profile is the one
      // kept.
      if (beamMap.ContainsKey("ExtrProfSpecial"))
      {
        var extrProfRef = beamMap.GetHandle("ExtrProfSpecial");
        if (extrProfRef != string.Empty)
          beam.UpdateExtrusionProfile((ExtrusionProfile)extrProfRef, false);
      }

      if (beamMap.ContainsKey("CurvedStyleRef"))
      {
        var curvedStyleRef = beamMap.GetHandle("CurvedStyleRef");
        if (curvedStyleRef != string.Empty)
          beam.curvedStyle = GetCurvedStyle(parentProject, parentProject.GetHandle(curvedStyleRef));
      }

      if (beamMap.ContainsKey("LamDistributionStyle"))
      {
        var lamDistributionStyleRef = beamMap.GetHandle("LamDistributionStyle");
        if (lamDistributionStyleRef != string.Empty)
          beam.lamDistributionStyle = GetLamDistributionStyle(parentProject, parentProject.GetHandle(lamDistributionStyleRef));
      }
    }

    /// <summary>
    /// This setter and the other notifying setters in this class return early on an equal value, so
    /// OnPropertyChanged fires only on a real change.
    /// </summary>
    public bool HatchSection 
    {
      get { return hatchSection; }
      set
      {
        if (hatchSection == value)
          return;

        hatchSection = value;
        OnPropertyChanged("HatchSection");
      }
    }

    public HatchType HatchHidden 
    {
      get { return hatchHidden; }
      set
      {
        if (hatchHidden == value)
          return;

        hatchHidden = value;
        OnPropertyChanged("HatchHidden");
      }
    }

    public string Texture 
    {
      get { return texture; }
      set
      {
        if (texture == value)
          return;

        texture = value;
        OnPropertyChanged("Texture");
      }
    }

    /// <summary>
    /// The setter stores the vector directly and raises no change notification.
    /// </summary>
    public Vector3d ReferenceFace 
    {
      get { 
        if(!refFace.HasValue)
          return Vector3d.Invalid;

        return refFace.Value;
      }
      set { refFace = value; }
    }

    public Vector3d ReferenceMachining 
    {
      get {
        if(!refMachining.HasValue)
          return Vector3d.Invalid; 

        return refMachining.Value;
      }
      set { refMachining = value; }
    }

    /// <summary>
    /// Gives null instead of throwing when the handle is not in the project's collection. The two
    /// lookups below follow the same rule.
    /// </summary>
    private static ExtrusionProfile GetExtrusionProfile(Project project, Handle handle)
    {
      var profiles = project.GetCollection<ExtrusionProfile>();
      if (!profiles.Contains(handle))
        return null;

      return profiles[handle];
    }

    private static LamDistributionStyle GetLamDistributionStyle(Project project, Handle handle)
    {
      var styles = project.GetCollection<LamDistributionStyle>();
      if (!styles.Contains(handle))
        return null;

      return styles[handle];
    }

    private static CurvedStyle GetCurvedStyle(Project project, Handle handle)
    {
      var styles = project.GetCollection<CurvedStyle>();
      if (!styles.Contains(handle))
        return null;

      return styles[handle];
    }

    /// <summary>
    /// Sets the string, hatch and deformation defaults that every other constructor chains through.
    /// </summary>
    protected Beam(Handle handle) : base(handle)
    {
      GeneralType = string.Empty;
      cutN = string.Empty;
      cutP = string.Empty;
      cutNC = string.Empty;
      cutPC = string.Empty;
      hatchHidden = HatchType.Off;
      hatchSection = false;
      Type = BeamType.Beam;
      isDeformed = false;
    }

    private void InitialiseBeam()
    {
      ColorIndex = 34;
      Type = BeamType.Beam;
    }

    /// <summary>
    /// Sets the coordinate frame and sizes first, then applies beam defaults. A supplied body
    /// replaces the real body only when it is not null.
    /// </summary>
    public Beam(Handle handle, Point3d origin, Vector3d vecX, Vector3d vecY, Vector3d vecZ, double length, double width, double height, double xFlag, double yFlag, double zFlag, SimpleBody body)
      : this(handle)
    {
      Initialise(origin, vecX, vecY, vecZ, length, width, height, xFlag, yFlag, zFlag);
      InitialiseBeam();
      if (body == null)
        return;

      RealBody = body;
    }

    /// <summary>
    /// Convenience overloads that pass zero flags and, where none is given, a null body.
    /// </summary>
    public Beam(Point3d origin, Vector3d vecX, Vector3d vecY, Vector3d vecZ, double length, double width, double height, SimpleBody body)
     : this(origin, vecX, vecY, vecZ, length, width, height, 0, 0, 0, body)
    { }

    public Beam(Point3d origin, Vector3d vecX, Vector3d vecY, Vector3d vecZ, double length, double width, double height)
      : this(origin, vecX, vecY, vecZ, length, width, height, 0, 0, 0, null as SimpleBody)
    { }

    internal Beam(Handle handle, Point3d origin, Vector3d vecX, Vector3d vecY, Vector3d vecZ, double length, double width, double height)
      : this(handle, origin, vecX, vecY, vecZ, length, width, height, 0, 0, 0, null as SimpleBody)
    { }

    internal Beam(Handle handle, Point3d origin, Vector3d vecX, Vector3d vecY, Vector3d vecZ, double length, double width, double height, SimpleBody body)
      : this(handle, origin, vecX, vecY, vecZ, length, width, height, 0, 0, 0, body)
    { }

    /// <summary>
    /// Public constructors without a handle also compute the cut data. Because CutRib1Neg is still
    /// 0, InitialiseBeamData(false) does run here. This overload also invalidates the body so that
    /// it is rebuilt.
    /// </summary>
    public Beam(Point3d origin, Vector3d vecX, Vector3d vecY, Vector3d vecZ, double length, double width, double height, double xFlag, double yFlag, double zFlag)
        : this(Handle.NullHandle, origin, vecX, vecY, vecZ, length, width, height, xFlag, yFlag, zFlag, null as SimpleBody)
    {
      InitialiseBeamData(false);
      InitialiseBeam();
      InvalidateBody();
    }

    public Beam(Point3d origin, Vector3d vecX, Vector3d vecY, Vector3d vecZ, double length, double width, double height, double xFlag, double yFlag, double zFlag, SimpleBody body)
        : this(Handle.NullHandle, origin, vecX, vecY, vecZ, length, width, height, xFlag, yFlag, zFlag, body)
    {
      InitialiseBeamData(false);
      InitialiseBeam();
    }

    /// <summary>
    /// Assigning the same instance does nothing. Otherwise the profile is rebound with geometry
    /// recalculation and then announced.
    /// </summary>
    public ExtrusionProfile ExtrProf
    {
      get { return profile; }
      set
      {
        if (profile == value)
          return;

        UpdateExtrusionProfile(value, true);
        OnPropertyChanged("ExtrProf");
      }
    }

    /// <summary>
    /// Unsubscribes the old profile before replacing it. Inside a project, ResolveExtrusionProfile
    /// maps the profile onto the project's collection and subscribes it. Outside a project, only
    /// non-special profiles are subscribed. With bAlsoRecalcGeometry the shape handler is called
    /// directly, so the body, offset and size update at once.
    /// </summary>
    private void UpdateExtrusionProfile(ExtrusionProfile prof, bool bAlsoRecalcGeometry)
    {
      if (profile != null)
        profile.ShapeChanged -= Profile_ShapeChanged;

      profile = prof;
      if (ParentProject != Project.NullProject)
        ResolveExtrusionProfile();
      else if (profile != null && (profile.IsSpecial == false))
        profile.ShapeChanged += Profile_ShapeChanged;

      if (bAlsoRecalcGeometry)
        Profile_ShapeChanged(null, null);
    }

    private void Profile_ShapeChanged(object sender, EventArgs e)
    {
      InvalidateBody();
      UpdateCenterOffsetAndWidthAndHeightFromProfile();
    }

    /// <summary>
    /// Centres the beam on the profile shape. The midpoint of the shape's extents, taken in profile
    /// X and Y, becomes an offset along the beam's VecY and VecZ. Example: extents from (−40, −100)
    /// to (60, 100) give a midpoint of (10, 0), so CenterOffset is 10·VecY. For a non-scalable
    /// profile, Width becomes 100 and Height becomes 200.
    /// </summary>
    private void UpdateCenterOffsetAndWidthAndHeightFromProfile()
    {
      if (CoordSys == null)
        return;

      var prof = ExtrProf;
      if (prof == null)
        return;

      var ps = prof.Shape;
      if (ps == null)
        return;

      var le = ps.ExtentInDir(Vector3d.WorldX);
      var ptMid = le.PtMid();
      var offX = ptMid.X;
      var offY = ptMid.Y;

      CenterOffset = offX * CoordSys.VecY + offY * CoordSys.VecZ;

      if (!prof.IsScalable)
      {
        Width = Math.Abs(Vector3d.WorldX.DotProduct(le.PtStart - le.PtEnd));
        Height = Math.Abs(Vector3d.WorldY.DotProduct(le.PtStart - le.PtEnd));
      }
    }

    /// <summary>
    /// Adds one cut at each end, at PtOrg ± half the Length with the normal pointing outwards.
    /// Example: with Length 2000 the cuts lie 1000 behind and 1000 ahead of PtOrg, with normals
    /// −VecX and +VecX.
    /// </summary>
    public void AddDefaultTools()
    {
      double offset = 0.5 * Length;

      AnalysedCut t1 = new AnalysedCut(this, PtOrg - VecX * offset, -VecX);
      AnalysedCut t2 = new AnalysedCut(this, PtOrg + VecX * offset, VecX);

      AnalysedTools.Add(t1);
      AnalysedTools.Add(t2);
    }

    public void AddTool(AnalysedTool tool)
    {
      AnalysedTools.Add(tool);
    }

    /// <summary>
    /// Plain assignment with no change notification, unlike the profile.
    /// </summary>
    public CurvedStyle CurvedStyle 
    { 
      get
      {
        return curvedStyle;
      } 
      set 
      { 
        curvedStyle = value;
      }
    }

    public LamDistributionStyle LamDistributionStyle 
    { 
      get { return lamDistributionStyle; } 
      internal set { lamDistributionStyle = value; }
    }

    /// <summary>
    /// Makes the profile belong to this beam's project. A null profile, a special profile or one
    /// already in this project is only subscribed. Otherwise the project's profile with the same
    /// handle is used. Failing that, a non-internal profile is matched by name. If neither exists,
    /// a clone is added to the collection. In every case the chosen profile is subscribed to
    /// ShapeChanged.
    /// </summary>
    private void ResolveExtrusionProfile()
    {
      if ((profile == null) || (profile.IsSpecial) || (profile.ParentProject == ParentProject))
      {
        if (profile != null && (profile.IsSpecial == false))
          profile.ShapeChanged += Profile_ShapeChanged;

        return;
      }

      // Unsubscribes from the foreign instance before switching to the project's own instance.
      profile.ShapeChanged -= Profile_ShapeChanged;

      var extrCol = ParentProject.GetCollection<ExtrusionProfile>();

      if (extrCol.Contains(profile.Handle))
      {
        profile = extrCol[profile.Handle];
        profile.ShapeChanged += Profile_ShapeChanged;
        return;
      }

      ExtrusionProfile existingProfile = null;
      if (!profile.IsInternal && extrCol.Contains(profile.ProfileName))
        existingProfile = extrCol[profile.ProfileName];

      if (existingProfile == null)
      {
        profile = profile.Clone() as ExtrusionProfile;
        extrCol.Add(profile);
      }
      else
        profile = existingProfile;

      profile.ShapeChanged += Profile_ShapeChanged;
    }

    //Hilfsmethode: Berechnet den Schnittpunkt einer Geraden "rib" (liegt parallel zur Balkenachse) mit einer Ebene "plane".
    //Der Abstand vom Balkenzentrum in Richtung "direction" wird in "distance" gespeichert.
    //Die Methode ist true, wenn die Ebene die Gerade schneidet andernfalls false.
    private bool DistanceToRibPlaneIntersection(Point3d ptCenter, Vector3d direction, Plane plane, Line rib, out double distance)
    {
      // A miss leaves distance at 0.
      distance = 0.0;
      Point3d intersectPt = rib.Intersect(plane, 0.0);
      if (!intersectPt.IsInvalid())
      {
        distance = direction.DotProduct(intersectPt - ptCenter);
        return true;
      }

      return false;
    }

    //Hilfsmethode: Rechnet XAxis, YAxis, ZAxis und neuer XAxis(Normal) in zwei Winkel um (Twist und Angle)
    private void Vector3dToAngles(Vector3d xas, Vector3d yas, Vector3d zas, Vector3d nas, out double winkel, out double neigung)
    {
      // Normalising first makes the dot products below direction cosines, so Atan gives true
      // angles.
      xas.Normalize();
      yas.Normalize();
      zas.Normalize();
      nas.Normalize();

      double scpx = xas.DotProduct(nas);
      double scpy = yas.DotProduct(nas);
      double scpz = zas.DotProduct(nas);
      // Flips the normal onto the positive xas side, so a cut and its opposite normal give the
      // same angles.
      if (scpx < 0.0)
      {
        scpx *= -1.0;
        scpy *= -1.0;
        scpz *= -1.0;
      }

      // Exact zero guards the division. When x and z are both 0, Math.Sign gives 0.
      if (scpx == 0.0)
      {
        winkel = Math.Sign(scpz) * Math.PI / 2.0;
      }
      else
      {
        // Example: a normal with cosines x 0.866, y 0 and z 0.5 gives winkel atan(0.5/0.866) = 30°
        // and neigung 0. Cosines (0.707, 0.707, 0) give winkel 0 and neigung 45°.
        winkel = Math.Atan(scpz / scpx);
      }

      if (scpx * scpx + scpz * scpz == 0.0)
      {
        neigung = Math.Sign(scpy) * Math.PI / 2.0;
      }
      else
      {
        neigung = Math.Atan(scpy / Math.Sqrt(scpx * scpx + scpz * scpz));
      }
    }

    /// <summary>
    /// Derives cut counts, rib positions and angle strings from the analysed cuts. Without force it
    /// runs only while CutRib1Neg is exactly 0, which is taken to mean the data was never computed.
    /// Loaded or cloned data is therefore kept.
    /// </summary>
    internal void InitialiseBeamData(bool force)
    {
      if ((CutRib1Neg != 0) && (!force))
        return;

      cutsN = 0;
      cutsP = 0;
      double twistCutStart = 0.0;
      double bevelCutStart = 0.0;
      double twistCutEnd = 0.0;
      double bevelCutEnd = 0.0;
      double twistCornerCutStart = 0.0;
      double bevelCornerCutStart = 0.0;
      double twistCornerCutEnd = 0.0;
      double bevelCornerCutEnd = 0.0;

      // Defaults place the ribs at the solid's ends, ±half SolidLength from the centre, for an end
      // that has no cut.
      double cnS4 = -0.5 * SolidLength;
      double cnS3 = -0.5 * SolidLength;
      double cnS2 = -0.5 * SolidLength;
      double cnS1 = -0.5 * SolidLength;
      double cpS1 = +0.5 * SolidLength;
      double cpS2 = +0.5 * SolidLength;
      double cpS3 = +0.5 * SolidLength;
      double cpS4 = +0.5 * SolidLength;

      // The reference normals start at VecZ (dot with VecX 0) and keep the steepest cut seen on
      // each side, so angles and ribs come from the steepest cut on that side.
      Vector3d vecNormalZN = VecZ;
      Vector3d vecNormalZP = VecZ;

      foreach (AnalysedCut cut in AnalysedTools.FilterByType<AnalysedCut>())
      {
        // Cuts whose normal is perpendicular to the axis do not cut an end and are neither counted
        // nor measured.
        if (cut.Normal.IsPerpendicularTo(VecX))
          continue;

        Point3d ptCenter = SolidCentre;
        Point3d ptP1 = ptCenter + VecY*(0.5*SolidWidth) + VecZ*(0.5*SolidHeight);
        Point3d ptP2 = ptCenter - VecY*(0.5*SolidWidth) + VecZ*(0.5*SolidHeight);
        Point3d ptP3 = ptCenter - VecY*(0.5*SolidWidth) - VecZ*(0.5*SolidHeight);
        Point3d ptP4 = ptCenter + VecY*(0.5*SolidWidth) - VecZ*(0.5*SolidHeight);

        Line ribSolidP1 = new Line(ptP1, VecX);
        Line ribSolidP2 = new Line(ptP2, VecX);
        Line ribSolidP3 = new Line(ptP3, VecX);
        Line ribSolidP4 = new Line(ptP4, VecX);

        //Negativer- und Positiver Schnitt, Schnitt fährt in„X+“,wenn normal dot VecX > 0
        //cutsindex==-1 , Negativer Schnitt
        int cutsindex = 0;
        // A cut counts as an end cut only when its axial component is beyond EqualVector. A cut
        // within tolerance of perpendicular but not caught above stays 0 and is ignored.
        if (VecX.DotProduct(cut.Normal) > Tolerance.TheGlobal.EqualVector)
          cutsindex = 1;
        if (VecX.DotProduct(cut.Normal) < -Tolerance.TheGlobal.EqualVector)
          cutsindex = -1;

        Plane plane = new Plane(cut.Origin, cut.Normal);

        if (cutsindex == -1)
        {
          // The strict comparison keeps the first of two equally steep cuts. The starting normal
          // VecZ has an axial component of 0, so the first end cut always replaces it. The count
          // below still includes every cut on that side.
          if (Math.Abs(cut.Normal.DotProduct(VecX)) > Math.Abs(vecNormalZN.DotProduct(VecX)))
          {
            vecNormalZN = cut.Normal;
            Vector3dToAngles(VecX, VecY, VecZ, vecNormalZN, out twistCutStart, out bevelCutStart);
            // Passing VecZ and −VecY measures the same normal in the cross-section frame turned a
            // quarter turn, which gives the corner-cut angles.
            Vector3dToAngles(VecX, VecZ, -VecY, vecNormalZN, out twistCornerCutStart, out bevelCornerCutStart);
            // Example: a square cut 500 behind the centre sets all four cnS values to −500. A
            // mitre gives unequal values.
            DistanceToRibPlaneIntersection(SolidCentre, VecX, plane, ribSolidP1, out cnS1);
            DistanceToRibPlaneIntersection(SolidCentre, VecX, plane, ribSolidP2, out cnS2);
            DistanceToRibPlaneIntersection(SolidCentre, VecX, plane, ribSolidP3, out cnS3);
            DistanceToRibPlaneIntersection(SolidCentre, VecX, plane, ribSolidP4, out cnS4);
          }
          cutsN++;
        }
        if (cutsindex == 1)
        {
          if (Math.Abs(cut.Normal.DotProduct(VecX)) > Math.Abs(vecNormalZP.DotProduct(VecX)))
          {
            vecNormalZP = cut.Normal;
            Vector3dToAngles(VecX, VecY, VecZ, vecNormalZP, out twistCutEnd, out bevelCutEnd);
            Vector3dToAngles(VecX, VecZ, -VecY, vecNormalZP, out twistCornerCutEnd, out bevelCornerCutEnd);
            DistanceToRibPlaneIntersection(SolidCentre, VecX, plane, ribSolidP1, out cpS1);
            DistanceToRibPlaneIntersection(SolidCentre, VecX, plane, ribSolidP2, out cpS2);
            DistanceToRibPlaneIntersection(SolidCentre, VecX, plane, ribSolidP3, out cpS3);
            DistanceToRibPlaneIntersection(SolidCentre, VecX, plane, ribSolidP4, out cpS4);
          }
          cutsP++;
        }
      }
      cutRib1Neg = cnS1;
      cutRib2Neg = cnS2;
      cutRib3Neg = cnS3;
      cutRib4Neg = cnS4;

      cutRib1Pos = cpS1;
      cutRib2Pos = cpS2;
      cutRib3Pos = cpS3;
      cutRib4Pos = cpS4;

      // Adding 0.0005 before rounding to two places lifts values stored just under a half. For
      // instance, 44.99499 becomes 45.00 rather than 44.99. An end with no cut gives "0.00>0.00".
      CutN = String.Format("{0:0.00}>{1:0.00}", Math.Round(UnitSystem.RadianToDegree(twistCutStart) + 0.0005, 2, MidpointRounding.AwayFromZero), Math.Round(UnitSystem.RadianToDegree(bevelCutStart) + 0.0005, 2, MidpointRounding.AwayFromZero));
      CutP = String.Format("{0:0.00}>{1:0.00}", Math.Round(UnitSystem.RadianToDegree(twistCutEnd) + 0.0005, 2, MidpointRounding.AwayFromZero), Math.Round(UnitSystem.RadianToDegree(bevelCutEnd) + 0.0005, 2, MidpointRounding.AwayFromZero));
      CutNC = String.Format("{0:0.00}>{1:0.00}", Math.Round(UnitSystem.RadianToDegree(twistCornerCutStart) + 0.0005, 2, MidpointRounding.AwayFromZero), Math.Round(UnitSystem.RadianToDegree(bevelCornerCutStart) + 0.0005, 2, MidpointRounding.AwayFromZero));
      CutPC = String.Format("{0:0.00}>{1:0.00}", Math.Round(UnitSystem.RadianToDegree(twistCornerCutEnd) + 0.0005, 2, MidpointRounding.AwayFromZero), Math.Round(UnitSystem.RadianToDegree(bevelCornerCutEnd) + 0.0005, 2, MidpointRounding.AwayFromZero));
    }

    /// <summary>
    /// Returns a full map for a new entity. Otherwise it returns only the changed beam properties,
    /// with the base update map nested under "GenBeam". Cut data and grip values are never part of
    /// an update.
    /// </summary>
    public override HsbMap ToUpdateMap()
    {
      if (IsNewEntity)
        return ToMap();

      HsbMap map = new HsbMap("Beam");

      map.Add("MAV", 1);
      map.Add(base.ToUpdateMap());

      if (PropertyHasChanged("ReferenceFace"))
        map.Add("RefFace", refFace.Value);

      if (PropertyHasChanged("ReferenceMachining"))
        map.Add("VecRefMachining", refMachining.Value);

      if (PropertyHasChanged("ExtrProf") && ExtrProf != null)
      {
        if (ExtrProf == ExtrusionProfile.RoundProfile)
          map.Add("ExtrProfRef", "_r");
        else
          map.Add("ExtrProfRef", ExtrProf.Handle.HandlePath, true);
      }

      if(PropertyHasChanged("GeneralType"))
        map.Add("GeneralType", GeneralType);

      if(PropertyHasChanged("PridL"))
        map.Add("PridL", PridL);

      if(PropertyHasChanged("HatchHidden"))
        map.Add("HatchHidden", (int)hatchHidden);

      if(PropertyHasChanged("HatchSection"))
        map.Add("HatchSection", hatchSection ? 1 : 0);

      if(PropertyHasChanged("LogNotchCount"))
        map.Add("LogNotchCount", LogNotchCount);

      if(PropertyHasChanged("Texture"))
        map.Add("Texture", texture);
      
      if(PropertyHasChanged("IsDeformed"))
        map.Add("IsDeformed", isDeformed ? 1 : 0);

      var genBeamMap = map.GetMap("GenBeam");
      var entityMap = genBeamMap.GetMap("Entity");

      // Each level holds two fixed entries when nothing changed. A count above two anywhere means
      // there is something to send, and otherwise null is returned.
      if (map.Count > 2 || genBeamMap.Count > 2 || entityMap.Count > 2)
        return map;

      return null;
    }

    /// <summary>
    /// The base class reads its nested "GenBeam" submap, while the beam keys sit at the top level
    /// of the map.
    /// </summary>
    protected override void FromMap(HsbMap map)
    {
      base.FromMap(map.GetMap("GenBeam"));
      LoadBeamFromMap(map, this, this.ParentProject);
    }

    /// <summary>
    /// Writes every beam value. Unit system and key are set on the map, and the whole map is
    /// converted to that unit system as the last step.
    /// </summary>
    public override HsbMap ToMap()
    {
      HsbMap map = new HsbMap();

      map.UnitSystem = UnitSystem;

      map.Add("MAV", 1);

      if (ExtrProf != null)
      {
        // The built-in round profile is written as a marker under a separate key. LoadBeamFromMap
        // reads that key back through a cast instead of a project lookup.
        if (ExtrProf == ExtrusionProfile.RoundProfile)
          map.Add("ExtrProfSpecial", "_r");
        else
          map.Add("ExtrProfRef", ExtrProf.Handle.HandlePath, true);
      }
      
      map.Add("PridL", PridL); 
      map.Add("HatchHidden", (int)hatchHidden);
      map.Add("HatchSection", hatchSection ? 1 : 0); 
      map.Add("Texture", texture); 
      map.Add("IsDeformed", isDeformed ? 1 : 0); 
      map.Add("LogNotchCount", LogNotchCount);
      
      if (refFace.HasValue)
        map.Add("RefFace", refFace.Value);
      if (refMachining.HasValue)
        map.Add("VecRefMachining", refMachining.Value);
      map.Add("GeneralType", GeneralType, false);
      map.Add("CutN", CutN, false);
      map.Add("CutP", CutP, false);
      map.Add("CutNC", CutNC, false);
      map.Add("CutPC", CutPC, false);
      map.Add("CutRib1Pos", CutRib1Pos);
      map.Add("CutRib1Neg", CutRib1Neg);
      map.Add("CutRib2Pos", CutRib2Pos);
      map.Add("CutRib2Neg", CutRib2Neg);
      map.Add("CutRib3Pos", CutRib3Pos);
      map.Add("CutRib3Neg", CutRib3Neg);
      map.Add("CutRib4Pos", CutRib4Pos);
      map.Add("CutRib4Neg", CutRib4Neg);
      map.Add("CutsN", CutsN);
      map.Add("CutsP", CutsP);
      map.Add("GripZP", GripZP);
      map.Add("GripZN", GripZN);
      map.Add("GripYP", GripYP);
      map.Add("GripYN", GripYN);

      if (curvedStyle != null)
        map.Add("CurvedStyleRef", curvedStyle.Handle.Id, true);

      if (lamDistributionStyle != null)
        map.Add("LamDistributionStyle", lamDistributionStyle.Handle.Id, true);

      // The base map is added before the key is set to "Beam", so ToMap gives the same nesting
      // that FromMap expects.
      map.Add(base.ToMap());

      map.Key = "Beam";

      map.Convert(UnitSystem);
      return map;
    }

    /// <summary>
    /// Publicly read-only. It changes only through map loading, ChangeLength and Clone.
    /// </summary>
    [UnitType(UnitType.Length)]
    public double PridL
    {
      get { return pridL; }
    }

    public int LogNotchCount 
    {
      get { return logNotchCount; }
    }

    public string GeneralType 
    {
      get{ return generalType; }
      set
      {
        if(generalType == value)
          return;

        generalType = value;
        OnPropertyChanged("GeneralType");
      }
    }

    /// <summary>
    /// Internal setters raise no notification, so writing these values does not start another
    /// InitialiseBeamData.
    /// </summary>
    public string CutN
    {
      get { return cutN; }
      internal set { cutN = value; }
    }

    public string CutP
    {
      get { return cutP; }
      internal set { cutP = value; }
    }

    public string CutNC
    {
      get { return cutNC; }
      internal set { cutNC = value; }
    }

    public string CutPC
    {
      get { return cutPC; }
      internal set { cutPC = value; }
    }
    
    public int CutsN
    {
      get { return cutsN; }
      internal set { cutsN = value; }
    }

    public int CutsP
    {
      get { return cutsP; }
      internal set { cutsP = value; }
    }

    [UnitType(UnitType.Length)]
    public double CutRib1Pos
    {
      get { return cutRib1Pos; }
      internal set { cutRib1Pos = value; }
    }

    [UnitType(UnitType.Length)]
    public double CutRib2Pos
    {
      get { return cutRib2Pos; }
      internal set { cutRib2Pos = value; }
    }

    [UnitType(UnitType.Length)]
    public double CutRib3Pos
    {
      get { return cutRib3Pos; }
      internal set { cutRib3Pos = value; }
    }

    [UnitType(UnitType.Length)]
    public double CutRib4Pos
    {
      get { return cutRib4Pos; }
      internal set { cutRib4Pos = value; }
    }

    [UnitType(UnitType.Length)]
    public double CutRib1Neg
    {
      get { return cutRib1Neg; }
      internal set { cutRib1Neg = value; }
    }

    [UnitType(UnitType.Length)]
    public double CutRib2Neg
    {
      get { return cutRib2Neg; }
      internal set { cutRib2Neg = value; }
    }

    [UnitType(UnitType.Length)]
    public double CutRib3Neg
    {
      get { return cutRib3Neg; }
      internal set { cutRib3Neg = value; }
    }

    [UnitType(UnitType.Length)]
    public double CutRib4Neg
    {
      get { return cutRib4Neg; }
      internal set { cutRib4Neg = value; }
    }
    
    [UnitType(UnitType.Length)]
    public double GripZP
    {
      get { return gripZp; }
      internal set { gripZp = value; }
    }
    
    [UnitType(UnitType.Length)]
    public double GripZN
    {
      get { return gripZn; }
      internal set { gripZn = value; }
    }
    
    [UnitType(UnitType.Length)]
    public double GripYP
    {
      get { return gripYp; }
      internal set { gripYp = value; }
    }

    [UnitType(UnitType.Length)]
    public double GripYN
    {
      get { return gripYn; }
      internal set { gripYn = value; }
    }

    public bool IsDeformed 
    {
      get { return isDeformed; }
      set 
      {
        if(isDeformed == value)
         return;

        isDeformed = value;
        OnPropertyChanged("IsDeformed");
      }
    }

    /// <summary>
    /// Uses the global tolerance for the axis check.
    /// </summary>
    public bool HasStraightCuts()
    {
      return HasStraightCuts(Tolerance.TheGlobal);
    }

    /// <summary>
    /// Asserts wether all cuts of this beam are actually straight (i.e. without
    /// twist, bevel, roll or pull)
    /// </summary>
    public bool HasStraightCuts(Tolerance tolerance)
    {
      if (AnalysedTools.Count == 0)
        return true;

      double tol_gen = 0.01;
      if (!Tolerance.AreValuesEqual(CutRib2Pos, CutRib1Pos, tol_gen) ||
        !Tolerance.AreValuesEqual(CutRib3Pos, CutRib1Pos, tol_gen) ||
        !Tolerance.AreValuesEqual(CutRib4Pos, CutRib1Pos, tol_gen) ||
        !Tolerance.AreValuesEqual(CutRib2Neg, CutRib1Neg, tol_gen) ||
        !Tolerance.AreValuesEqual(CutRib3Neg, CutRib1Neg, tol_gen) ||
        !Tolerance.AreValuesEqual(CutRib4Neg, CutRib1Neg, tol_gen))
      {
        return false;
      }

      // If the tools hold no AnalysedCut, both counts are 0 and the result is true. A side cut
      // with a normal perpendicular to VecX makes it false.
      var cuts = AnalysedTools.Where((t) => t is AnalysedCut)
        .Select((t) => t as AnalysedCut);

      if (cuts.Count() == cuts.Where((t) => t.Normal.IsParallelTo(VecX, tolerance)).Count())
      {
        return true;
      }

      return false;
    }

    public bool HasExtrusionProfile
    {
      get { return ExtrProf != null; }
    }

    /// <summary>
    /// Returns true for a beam with a profile, for a lengthwise cut that is square to neither VecY
    /// nor VecZ, or for a beam cut that meets all the twist, angle and IsFreeD conditions below.
    /// </summary>
    public bool IsProfiled()
    {
      if (HasExtrusionProfile)
        return true;

      if(AnalysedTools.Where((t) => t is AnalysedCut)
        .Select((t)=>t as AnalysedCut).Any((c) => (c.Normal.IsPerpendicularTo(VecX) && (!c.Normal.IsParallelTo(VecY) && !c.Normal.IsParallelTo(VecZ))))) 
      {
        return true;
      }

      // The beam cut must report IsFreeD for both VecX and −VecX. It must also not be free on a Y
      // side or have a twist other than 0, ±π, π/2 and ±1.5π. It must also not be free on a Z side
      // or have a twist of 0 or ±π. Its angle must be 0 or ±π, all within 0.001.
      if(AnalysedTools.Where((t) => t is AnalysedBeamCut)
        .Select((t) => t as AnalysedBeamCut)
        .Any((b) => b.IsFreeD(VecX) && b.IsFreeD(-VecX) 
                 && (!b.IsFreeD(VecY) || !b.IsFreeD(-VecY) 
                     || (!Tolerance.AreValuesEqual(b.Twist, 0, 0.001) && !Tolerance.AreValuesEqual(Math.Abs(b.Twist), Math.PI, 0.001) 
                         && !Tolerance.AreValuesEqual(b.Twist, 0.5*Math.PI, 0.001) && !Tolerance.AreValuesEqual(Math.Abs(b.Twist), 1.5*Math.PI, 0.001)))
                 && (!b.IsFreeD(VecZ) || !b.IsFreeD(-VecZ) 
                     || Tolerance.AreValuesEqual(b.Twist, 0, 0.001) || Tolerance.AreValuesEqual(Math.Abs(b.Twist), Math.PI, 0.001)) 
                 && (Tolerance.AreValuesEqual(b.Angle, 0, 0.001) || Tolerance.AreValuesEqual(Math.Abs(b.Angle), Math.PI, 0.001))))
      {
        return true;
      }

      return false;
    }

    static readonly string[] iStandardJoistGrades = new[] { "JJI", "SJ", "FJI", "BCI" };

    /// <summary>
    /// True when Grade equals one of the listed grades, ignoring case, or contains a further fixed
    /// substring anywhere. The substring test does not depend on which list entry is being checked.
    /// </summary>
    public bool IsIJoist()
    {
      return iStandardJoistGrades.Any((g) => (g.Equals(Grade, StringComparison.OrdinalIgnoreCase) || (Grade.IndexOf("STEICO", StringComparison.OrdinalIgnoreCase) >= 0)));
    }

    /// <summary>
    /// Compares the beam's VecX with the element's VecX. A missing element or coordinate system
    /// gives false. The Y and Z versions below compare the element's VecY and VecZ with the beam's
    /// VecX.
    /// </summary>
    public bool IsParallelToElementX
    {
      get
      {
        var element = GetElement();
        return element?.CoordSys?.VecX.IsParallelTo(VecX) ?? false;
      }
    }
    public bool IsParallelToElementY
    {
      get
      {
        var element = GetElement();
        return element?.CoordSys?.VecY.IsParallelTo(VecX) ?? false;
      }
    }

    public bool IsParallelToElementZ
    {
      get
      {
        var element = GetElement();
        return element?.CoordSys?.VecZ.IsParallelTo(VecX) ?? false;
      }
    }

    public bool HasCurvedStyle
    {
      get 
      {
        return curvedStyle != null;
      }
    }

    /// <summary>
    /// While updates are suspended, neither the cut data nor the base notification runs. For the
    /// properties in initProperties, the cut data is forced to recompute before listeners are told.
    /// </summary>
    protected override void OnPropertyChanged(string name)
    {
      if (UpdatesSuspended)
        return;
      
      if(initProperties.Contains(name))
        InitialiseBeamData(true);
      
      base.OnPropertyChanged(name);
    }

    /// <summary>
    /// A positive direction keeps the start face and moves the end, a negative one keeps the end,
    /// and zero splits the change equally. Example: correction 20 with direction 1 moves the origin
    /// by 0.5·(1−0)·20 = +10 along VecX, so start = PtOrg+10−(L+20)/2 = old start.
    /// </summary>
    public void ChangeLength(int nMoveOriginInPosXDirection, double dLengthCorrection)
    {
      double dFaktorXStart = 0.5;
      double dFaktorXEnd = 0.5;
      if (nMoveOriginInPosXDirection > 0)
      {
        dFaktorXStart = 1.0; dFaktorXEnd = 0.0;
      }
      if (nMoveOriginInPosXDirection < 0)
      {
        dFaktorXStart = 0.0; dFaktorXEnd = 1.0;
      }

      Length += dLengthCorrection;
      // PridL grows with the beam so that it stays in step with Length.
      pridL += dLengthCorrection;

      Vector3d translate = 0.5 * (dFaktorXStart - dFaktorXEnd) * dLengthCorrection * VecX;
      CoordSys.PtOrg += translate;
      SolidCentre += translate;
      SolidLength += dLengthCorrection;

      InvalidateBody();
    }

    public override object Clone()
    {
      var clonedBeam = new Beam();
      // Suspending updates stops the setters used below from sending notifications or recomputing
      // the cut data while the copy is half filled.
      clonedBeam.UpdatesSuspended = true;
      this.CopyMembersTo(clonedBeam);

      clonedBeam.cutN = this.CutN;
      clonedBeam.cutNC = this.CutNC;
      clonedBeam.cutP = this.CutP;
      clonedBeam.cutPC = this.CutPC;
      clonedBeam.cutRib1Neg = this.CutRib1Neg;
      clonedBeam.cutRib1Pos = this.CutRib1Pos;
      clonedBeam.cutRib2Neg = this.CutRib2Neg;
      clonedBeam.cutRib2Pos = this.CutRib2Pos;
      clonedBeam.cutRib3Neg = this.CutRib3Neg;
      clonedBeam.cutRib3Pos = this.CutRib3Pos;
      clonedBeam.cutRib4Neg = this.CutRib4Neg;
      clonedBeam.cutRib4Pos = this.CutRib4Pos;
      clonedBeam.cutsN = this.CutsN;
      clonedBeam.cutsP = this.CutsP;
      clonedBeam.profile = this.ExtrProf;
      // Rebinds the copied profile to the clone's handler and project without recalculating the
      // copied geometry.
      clonedBeam.UpdateExtrusionProfile(clonedBeam.profile, false);
      clonedBeam.GeneralType = this.GeneralType;
      clonedBeam.gripYn = this.gripYn;
      clonedBeam.gripYp = this.gripYp;
      clonedBeam.gripZn = this.gripZn;
      clonedBeam.gripZp = this.gripZp;
      clonedBeam.logNotchCount = this.LogNotchCount;
      clonedBeam.pridL = this.PridL;
      clonedBeam.lamDistributionStyle = this.lamDistributionStyle;
      clonedBeam.curvedStyle = this.curvedStyle;
      clonedBeam.hatchHidden = this.hatchHidden;
      clonedBeam.hatchSection = this.hatchSection;
      clonedBeam.isDeformed = this.isDeformed;
      clonedBeam.texture = this.texture;
      clonedBeam.refFace = this.refFace;
      clonedBeam.refMachining = this.refMachining;

      clonedBeam.UpdatesSuspended = false;

      return clonedBeam;
    }

    /// <summary>
    /// Ties the profile to the new project before the base class runs. When PosNum is not −1, the
    /// project's Bvn data set for that number is updated from this beam.
    /// </summary>
    protected override void OnObjectAddedToProject()
    {
      ResolveExtrusionProfile();
      if (PosNum != -1)
      {
        var bvnDataSet = ParentProject.BvnDataSets.GetBvnDataForPosNum(PosNum);
        if (bvnDataSet != null)
          ParentProject.BvnDataSets.Update(bvnDataSet, this);
      }
      base.OnObjectAddedToProject();
    }

    public override bool IsValid()
    {
      bool not_valid = VecX.IsInvalid() || VecY.IsInvalid() || VecZ.IsInvalid();
      // Width and height may be zero or less when a profile is set, because then the profile
      // defines the section.
      bool invalid = SolidLength <= 0.0 || ((SolidWidth <= 0.0 || SolidHeight <= 0.0) && ExtrProf == null) || Length <= 0.0 || ((Width <= 0.0 || Height <= 0.0) && ExtrProf == null);
      return !(invalid || not_valid);
    }

    public override void TransformBy(Vector3d vector)
    {
      var oldVecX = VecX;
      base.TransformBy(vector);

      // Recomputes the cut data only when the axis direction changed, since the rib and angle
      // values are measured along VecX.
      if (!VecX.IsCoDirectionalTo(oldVecX))
        InitialiseBeamData(true);
    }

    public override void TransformBy(CoordSys coordSys)
    {
      var oldVecX = VecX;
      base.TransformBy(coordSys);

      if (!VecX.IsCoDirectionalTo(oldVecX))
        InitialiseBeamData(true);

      // Reference vectors are directions, so they are transformed with TransformVector and not
      // moved as points.
      if (refFace.HasValue)
        refFace = coordSys.TransformVector(refFace.Value);

      if (refMachining.HasValue)
        refMachining = coordSys.TransformVector(refMachining.Value);
    }
  }
}
