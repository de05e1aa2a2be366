/*
 * Models a panel as a coordinate frame with length, width and thickness, plus an outline polyline,
 * opening polylines, attached tools and a list of Sip references. Each Sip has an optional
 * coordinate system, kept at the same index in a second list. FromMap reads all of this from an
 * HsbMap and resolves handle strings against the parent project; ToMap writes it back under the
 * same keys. Top and bottom surface quality come from a per-panel override if one is set,
 * otherwise from the MasterPanelStyle. The TransformBy overloads move every piece of geometry
 * together, and Clone copies the geometry but shares the Sip entities and styles.
 */
using lordaLio.Collections;
using lordaLio.Geometry;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace lordaLio.BraneFen
{
  public class MasterPanel : Entity, ILocatable
  {
    private MasterPanelStyle masterPanelStyle = null;
    private SurfaceQualityStyle surfaceQualityOverrideBottomStyle;
    private SurfaceQualityStyle surfaceQualityOverrideTopStyle;
    private ElementToolCollection tools;
    PLineCollection openings = new PLineCollection();
    PLine envelope = null;
    /// <summary>
    /// Parallel to sipTransforms: the transform for sips[i] is sipTransforms[i]. The transform list
    /// may be shorter than this list, or hold nulls.
    /// </summary>
    EntityList<Sip> sips = new EntityList<Sip>();
    /// <summary>
    /// Entries are null where a SipRef had no readable frame or a Sip was added without one.
    /// </summary>
    List<CoordSys> sipTransforms = new List<CoordSys>();
    /// <summary>
    /// Kept apart from masterPanelStyle and not synchronised with it; it is only filled from the
    /// style's Name when loading finds an empty "Style" value.
    /// </summary>
    string styleName = string.Empty;

    #region Construction

    /// <summary>
    /// Used by Clone, which sets every member itself afterwards.
    /// </summary>
    private MasterPanel()
      : base()
    {
      this.tools = new ElementToolCollection(this);
    }

    public MasterPanel(HsbMap masterPanelMap, Project parentProject)
      : base(masterPanelMap, parentProject)
        {
      // Loading creates and fills this collection itself when it is still null, so it is only
      // created here if nothing has done so yet; an unconditional new collection would drop loaded
      // tools.
      if (this.tools == null)
        this.tools = new ElementToolCollection(this);
    }

    public MasterPanel(Point3d origin, Vector3d vecX, Vector3d vecY, Vector3d vecZ,
      double length, double width, double thickness)
      : base()
    {
      this.tools = new ElementToolCollection(this);
      CoordSys = new CoordSys(origin, vecX, vecY, vecZ);
      Length = length;
      Width = width;
      Thickness = thickness;
    }

    #endregion Construction


    #region FromMap/ToMap

    /// <summary>
    /// The base Entity data sits in a nested "Entity" map, while the panel's own keys are at the
    /// top level of the same map.
    /// </summary>
    protected override void FromMap(HsbMap map)
    {
      base.FromMap(map.GetMap("Entity"));
      MasterPanel.LoadMasterPanelFromMap(map, this, ParentProject);
    }

    private static void LoadMasterPanelFromMap(HsbMap masterPanelMap, MasterPanel masterPanel, Project parentProject)
    {
      masterPanel.CoordSys = GarviNix.GetCoordSys(masterPanelMap, true);
      // A missing reference point falls back to the frame origin just read.
      masterPanel.PtRef = masterPanelMap.Get<Point3d>("PtRef", masterPanel.CoordSys.PtOrg);
      masterPanel.Information = masterPanelMap.Get<string>("Information", string.Empty);
      masterPanel.Name = masterPanelMap.Get<string>("Description", string.Empty);
      // Missing keys give Number -1 and sizes of 0.0.
      masterPanel.Number = masterPanelMap.Get<int>("Number", -1);
      masterPanel.Length = masterPanelMap.Get<double>("dSizeX", 0.0);
      masterPanel.Width = masterPanelMap.Get<double>("dSizeY", 0.0);
      masterPanel.Thickness = masterPanelMap.Get<double>("dSizeZ", 0.0);
      masterPanel.styleName = masterPanelMap.Get<string>("Style", string.Empty);
      // There is no else branch, so without "plEnvelope" an envelope already held by this object
      // is kept, whereas openings, sips and tools are always cleared first.
      if (masterPanelMap.ContainsKey("plEnvelope"))
        masterPanel.envelope = masterPanelMap.GetPLine("plEnvelope");
      masterPanel.Openings.Clear();
      if (masterPanelMap.ContainsKey("plOpening[]"))
      {
        HsbMap mapPLineArray = masterPanelMap.GetMap("plOpening[]");
        for (int i = 0; i < mapPLineArray.Count; i++)
        {
          var pLine = mapPLineArray.GetPLine(i);
          masterPanel.Openings.Add(pLine);
        }
      }

      masterPanel.sips.Clear();
      masterPanel.sipTransforms.Clear();
      // Each SipRef becomes a SipProxy built from its handle. A transform or null is added for
      // every Sip, so both lists stay the same length and aligned by index.
      if (masterPanelMap.ContainsKey("SipRef[]"))
      {
        var sipRefMaps = masterPanelMap.GetMap("SipRef[]").GetEntries<HsbMap>("SipRef");
        foreach (var sipRefMap in sipRefMaps)
        {
          var sip = new SipProxy(masterPanel.ParentProject.GetHandle(
            sipRefMap.GetHandle("Handle")), masterPanel.ParentProject);
          masterPanel.sips.Add(sip);

          CoordSys cs;
          if (GarviNix.TryGetCoordSys(sipRefMap, out cs))
            masterPanel.sipTransforms.Add(cs);
          else
            masterPanel.sipTransforms.Add(null);
        }
      }

      // StyleRef
      if (masterPanelMap.ContainsKey("StyleRef"))
      {
        // A handle that matches no MasterPanelStyle leaves the style null through FirstOrDefault.
        var styleRef = parentProject.GetHandle(masterPanelMap.GetHandle("StyleRef"));
        masterPanel.masterPanelStyle = parentProject.GetCollection<MasterPanelStyle>().FirstOrDefault(s => s.Handle == styleRef);
        if (string.IsNullOrEmpty(masterPanel.styleName) && masterPanel.StyleDefinition != null) masterPanel.styleName = masterPanel.StyleDefinition.Name;

      }

      //SurfaceQualityOverrides
      if (masterPanelMap.ContainsKey("SurfaceQualityOverrideBottomRef") || masterPanelMap.ContainsKey("SurfaceQualityOverrideTopRef"))
      {
        var surfaceQualityStyles = parentProject.GetCollection<SurfaceQualityStyle>();
        var bottomOverrideStyleRef = masterPanelMap.Get<string>("SurfaceQualityOverrideBottomRef", string.Empty);
        var topOverrideStyleRef = masterPanelMap.Get<string>("SurfaceQualityOverrideTopRef", string.Empty);
        
        if (!string.IsNullOrEmpty(bottomOverrideStyleRef))
        {
          masterPanel.surfaceQualityOverrideBottomStyle = surfaceQualityStyles.FirstOrDefault(s => s.Handle == parentProject.GetHandle(bottomOverrideStyleRef));
        }
        if(!string.IsNullOrEmpty(topOverrideStyleRef))
        {
          masterPanel.surfaceQualityOverrideTopStyle = surfaceQualityStyles.FirstOrDefault(s => s.Handle == parentProject.GetHandle(topOverrideStyleRef));
        }
      }
      // tools
      if (masterPanel.tools == null)
        masterPanel.tools = new ElementToolCollection(masterPanel);
      // Clearing before filling keeps a second load from adding the tools twice.
      masterPanel.tools.Clear();

      if (masterPanelMap.ContainsKey("AttachedTools"))
      {
        ElementToolFactory.FillElementToolsCollectionFromMap(
          masterPanelMap, "AttachedTools", masterPanel.tools, masterPanel);
      }
    }

    #endregion


    #region Properties

    /// <summary>
    /// Assigning calls ResolveOverwrites, so a style owned by another project is replaced by the
    /// result of ResolveDictionaryObject.
    /// </summary>
    public SurfaceQualityStyle SurfaceQualityOverrideBottomStyleDefinition
    {
      get{return surfaceQualityOverrideBottomStyle;}
      set 
      {
        surfaceQualityOverrideBottomStyle = value;
        ResolveOverwrites();
      }
    }

    public SurfaceQualityStyle SurfaceQualityOverrideTopStyleDefinition
    {
      get{return surfaceQualityOverrideTopStyle;}
      set
      {
        surfaceQualityOverrideTopStyle = value;
        ResolveOverwrites();
      }
    }

    /// <summary>
    /// check for SQ Top-Dialog, use StyleOverwrites else check Style
    /// </summary>
    public int SurfaceQualityTop
    {
      get
      {
        var sty = SurfaceQualityTopStyleDefinition;
        if (sty == null)
        {
          return 0;
        }
        return sty.Quality;
      }
    }

    /// <summary>
    /// The override always wins, and the style's top style is only used when no override is set.
    /// </summary>
    public SurfaceQualityStyle SurfaceQualityTopStyleDefinition
    {
      get
      {
        var sq = SurfaceQualityOverrideTopStyleDefinition;
        if (sq != null)
          return sq;

        return masterPanelStyle?.SurfaceQualityTopStyle;
      }
    }

    /// <summary>
    /// check for SQ Bot-Dialog, use StyleOverwrites else check Style
    /// </summary>
    public int SurfaceQualityBottom
    {
      get
      {
        var sty = SurfaceQualityBottomStyleDefinition;
        if (sty == null)
        {
          return 0;
        }
        return sty.Quality;
      }
    }

    public SurfaceQualityStyle SurfaceQualityBottomStyleDefinition
    {
      get
      {
        var sq = SurfaceQualityOverrideBottomStyleDefinition;
        if (sq != null)
          return sq;

        return masterPanelStyle?.SurfaceQualityBottomStyle;
      }
    }

    public PLine Envelope
    {
      get { return envelope; }
      set { envelope = value; }
    }

    public PLineCollection Openings
    {
      get { return openings; }
      set { openings = value; }
    }

    /// <summary>
    /// Raises "Style" only on a real change. It does not touch StyleDefinition.
    /// </summary>
    public string Style
    {
      get { return styleName; }
      set
      {
        if (styleName == value) return;

        styleName = value;
        this.OnPropertyChanged("Style");
      }
    }

    /// <summary>
    /// This is the live list. Adding through it leaves sipTransforms short, and SipTransform then
    /// gives null for those entries.
    /// </summary>
    public EntityList<Sip> Sips { get { return sips; } }

    [TypeConverter(typeof(ExpandableObjectConverter))]
    public ElementToolCollection Tools { get { return tools; } }

    /// <summary>
    /// Resolution is skipped for null and while the panel still belongs to Project.NullProject;
    /// OnObjectAddedToProject resolves it later.
    /// </summary>
    public MasterPanelStyle StyleDefinition
    {
      get { return masterPanelStyle; }
      set { 
          masterPanelStyle = value;
          if (value != null && !Object.ReferenceEquals(this.ParentProject, Project.NullProject))
            ResolveStyle();
      }
    }

    #endregion

    /// <summary>
    /// Resolves the style and both overrides against the project the panel has just joined.
    /// </summary>
    protected override void OnObjectAddedToProject()
    {
      ResolveStyle();
      ResolveOverwrites();
    }

    /// <summary>
    /// Only styles whose ParentProject differs from this panel's are replaced, so calling it again
    /// does nothing.
    /// </summary>
    private void ResolveOverwrites()
    {
      if(surfaceQualityOverrideTopStyle != null && !Object.ReferenceEquals(surfaceQualityOverrideTopStyle.ParentProject, this.ParentProject))
      {
        surfaceQualityOverrideTopStyle = this.ResolveDictionaryObject<SurfaceQualityStyle>(surfaceQualityOverrideTopStyle);
      }
      if(surfaceQualityOverrideBottomStyle != null && !Object.ReferenceEquals(surfaceQualityOverrideBottomStyle.ParentProject, this.ParentProject))
      {
        surfaceQualityOverrideBottomStyle = this.ResolveDictionaryObject<SurfaceQualityStyle>(surfaceQualityOverrideBottomStyle);
      }
    }

    /// <summary>
    /// Also replaces the style's own top and bottom styles. These are assigned on the style object
    /// itself, so every holder of that style sees the change.
    /// </summary>
    private void ResolveStyle()
    {
      if (masterPanelStyle == null)
        return;

      if (!Object.ReferenceEquals(masterPanelStyle.ParentProject, this.ParentProject))
      {
        masterPanelStyle= this.ResolveDictionaryObject<MasterPanelStyle>(masterPanelStyle);
      }
      if (masterPanelStyle.SurfaceQualityTopStyle != null && !Object.ReferenceEquals(masterPanelStyle.SurfaceQualityTopStyle.ParentProject, ParentProject))
      {
        masterPanelStyle.SurfaceQualityTopStyle = this.ResolveDictionaryObject<SurfaceQualityStyle>(masterPanelStyle.SurfaceQualityTopStyle);
      }
      if (masterPanelStyle.SurfaceQualityBottomStyle != null && !Object.ReferenceEquals(masterPanelStyle.SurfaceQualityBottomStyle.ParentProject, ParentProject))
      {
        masterPanelStyle.SurfaceQualityBottomStyle = this.ResolveDictionaryObject<SurfaceQualityStyle>(masterPanelStyle.SurfaceQualityBottomStyle);
      }
    }

    public int SipTransformsCount { get { return sipTransforms.Count; } }
    /// <summary>
    /// Out-of-range indexes give null instead of throwing.
    /// </summary>
    public CoordSys SipTransform(int index)
    {
      if (index < 0 || index >= sipTransforms.Count)
        return null;

      return sipTransforms[index];
    }
    /// <summary>
    /// Uses the first match from IndexOf. It gives null when the Sip is absent or has no transform
    /// entry.
    /// </summary>
    public CoordSys SipTransform(Sip sip)
    {
      var sipIndex = sips.IndexOf(sip);
      if (sipIndex < 0)
        return null;
      if (sipIndex >= sipTransforms.Count)
        return null;

      return sipTransforms[sipIndex];
    }
    /// <summary>
    /// Pads the transform list to sips.Count first, so the new pair lands at the same index.
    /// Example: with 3 sips and 1 transform, 2 nulls are added, and then both the Sip and cs go to
    /// index 3.
    /// </summary>
    public void AddSip(Sip sip, CoordSys cs)
    {
      for (int i = sipTransforms.Count; i < sips.Count; i++)
        sipTransforms.Add(null);
      sips.Add(sip);
      sipTransforms.Add(cs);
    }
    /// <summary>
    /// Returns false when the Sip is absent; only its first occurrence is removed. The transform is
    /// removed only when the list reaches that index.
    /// </summary>
    public bool RemoveSip(Sip sip)
    {
      var sipIndex = sips.IndexOf(sip);
      if (sipIndex < 0)
        return false;

      sips.RemoveAt(sipIndex);
      if (sipIndex >= sipTransforms.Count)
        return true;

      sipTransforms.RemoveAt(sipIndex);
      return true;
    }

    #region ToMap

    /// <summary>
    /// Writes the keys that LoadMasterPanelFromMap reads; lengths are tagged with UnitType.Length.
    /// </summary>
    public override HsbMap ToMap()
    {
      var map = new HsbMap("MasterPanel", MapType.Object);
      map.UnitSystem = this.UnitSystem;

      map.Add("MAV", 1);
      map.Add("PtRef", this.PtRef);
      map.Add("PtOrg", this.CoordSys.PtOrg);
      map.Add("VecX", this.CoordSys.VecX);
      map.Add("VecY", this.CoordSys.VecY);
      map.Add("VecZ", this.CoordSys.VecZ);
      map.Add("dSizeX", Length, UnitType.Length);
      map.Add("dSizeY", Width, UnitType.Length);
      map.Add("dSizeZ", Thickness, UnitType.Length);

      // "plOpening[]" is written only when an envelope exists, and null openings are skipped.
      // Clones are written, not the panel's own polylines.
      if (this.envelope != null)
      {
        map.SetAddPLine("plEnvelope", envelope.Clone() as PLine);
        HsbMap mapPLineArray = new HsbMap();
        mapPLineArray.UnitSystem = this.UnitSystem;
        for (int i = 0; i < this.Openings.Count; i++)
        {
          if (this.Openings[i] == null)
            continue;
          // do loop for each opening pline
          mapPLineArray.Add("plOpening", this.Openings[i].Clone() as PLine);
        }
        map.Add("plOpening[]", mapPLineArray);
      }
      map.Add("Information", Information);
      map.Add("Description", this.Name);
      map.Add("Number", this.Number);
      map.Add("Style", styleName);
      // Styles are written as handle paths, which loading resolves again through
      // parentProject.GetHandle.
      if (masterPanelStyle != null)
      {
        map.Add("StyleRef", masterPanelStyle.Handle.HandlePath, true);
      }
      if (surfaceQualityOverrideTopStyle != null)
      {
        map.Add("SurfaceQualityOverrideTopRef", surfaceQualityOverrideTopStyle.Handle.HandlePath, true);
      }
      if (surfaceQualityOverrideBottomStyle != null)
      {
        map.Add("SurfaceQualityOverrideBottomRef", surfaceQualityOverrideBottomStyle.Handle.HandlePath, true);
      }
      // Each SipRef holds the Sip's handle path and, when a transform exists, its frame under the
      // same key names used for the panel's own frame.
      if (this.sips.Count > 0)
      {
        var sipRefs = new HsbMap("SipRef[]");
        sipRefs.UnitSystem = this.UnitSystem;
        foreach (var sip in this.sips)
        {
          var sipRefMap = new HsbMap("SipRef");
          sipRefMap.UnitSystem = this.UnitSystem;

          sipRefMap.Add("Handle", sip.Handle.HandlePath, true);
          // The lookup uses IndexOf, so a Sip listed twice is written with the first occurrence's
          // transform both times.
          var cs = this.SipTransform(sip);
          if (cs != null)
          {
            sipRefMap.Add("PtOrg", cs.PtOrg);
            sipRefMap.Add("VecX", cs.VecX);
            sipRefMap.Add("VecY", cs.VecY);
            sipRefMap.Add("VecZ", cs.VecZ);
          }
          sipRefs.Add(sipRefMap);
        }
        map.Add(sipRefs);
      }

      // tools
      ElementToolFactory.AddToolsListToMap(this.tools, map, "AttachedTools");

      // The base Entity data is added as a nested map after the panel's own keys.
      map.Add(base.ToMap());
      return map;
    } 

    #endregion ToMap

    #region ILocatable Members

    public CoordSys CoordSys { get; private set; }
    public Point3d PtRef { get; set; }
    public string Information { get; set; }

    [Obsolete("This property was renamed to Name")]
    public string Description
    {
      get { return Name; }
      set { Name = value; }
    }

    public string Name { get; set; }
    public int Number { get; set; }
    public double Thickness { get; private set; }
    public double Length { get; private set; }
    public double Width { get; private set; }

    /// <summary>
    /// Transforms a clone of csP by csThis and copies the result into csThis in place, so the
    /// object stored in sipTransforms changes and the csP argument is left untouched.
    /// </summary>
    private void postMultiply(CoordSys csThis, CoordSys csP)
    {
      csP = csP.Clone() as CoordSys;
      csP.TransformBy(csThis);
      csThis.PtOrg = csP.PtOrg;
      csThis.VecX = csP.VecX;
      csThis.VecY = csP.VecY;
      csThis.VecZ = csP.VecZ;
    }

    /// <summary>
    /// Moves the reference point, frame, envelope, non-null openings and tools by coordSys. Each
    /// non-null Sip frame is transformed by coordSys and then passed with the inverse to
    /// postMultiply. The inverse is computed once before the loop.
    /// </summary>
    public override void TransformBy(CoordSys coordSys)
    {
      base.TransformBy(coordSys);
      this.PtRef = coordSys.TransformPoint(this.PtRef);
      this.CoordSys.TransformBy(coordSys);

      if (this.envelope != null)
        this.envelope.TransformBy(coordSys);

      for (int i = 0; i < this.openings.Count; i++)
      {
        if (this.openings[i] != null)
          this.openings[i].TransformBy(coordSys);
      }
      if (this.sipTransforms.Count > 0)
      {
        var cs_iv = coordSys.Inverse();
        foreach (var sipCs in this.sipTransforms)
        {
          if (sipCs == null)
            continue;

          sipCs.TransformBy(coordSys);
          postMultiply(sipCs, cs_iv);
        }
      }
      foreach (var elementTool in this.tools)
        elementTool.TransformBy(coordSys);
    }

    /// <summary>
    /// Mirrors the CoordSys overload. The Sip frames get a translation built from the vector,
    /// followed by its inverse through postMultiply.
    /// </summary>
    public override void TransformBy(Vector3d vector)
    {
      base.TransformBy(vector);
      this.PtRef += vector;
      this.CoordSys.TransformBy(vector);

      if (this.envelope != null)
        this.envelope.TransformBy(vector);

      for (int i = 0; i < this.openings.Count; i++)
      {
        if (this.openings[i] != null)
          this.openings[i].TransformBy(vector);
      }
      if (this.sipTransforms.Count > 0)
      {
        var cs = CoordSys.NewTranslation(vector);
        var cs_iv = cs.Inverse();
        foreach (var sipCs in this.sipTransforms)
        {
          if (sipCs == null)
            continue;

          sipCs.TransformBy(cs);
          postMultiply(sipCs, cs_iv);
        }
      }

      foreach (var elementTool in this.tools)
        elementTool.TransformBy(vector);
    }
    #endregion

    #region ICloneable Members

    public override object Clone()
    {
      // CoordSys, Sip transforms, tools, openings and the envelope are copied into new objects.
      // The Sip entities and the styles are shared with the original.
      var masterPanelClone = new MasterPanel();
      CopyMembersTo(masterPanelClone);

      masterPanelClone.CoordSys = this.CoordSys.Clone() as CoordSys;
      masterPanelClone.Name = Name;
      masterPanelClone.Information = Information;
      masterPanelClone.Length = Length;
      masterPanelClone.Number = Number;
      masterPanelClone.PtRef = PtRef;
      masterPanelClone.styleName = styleName;
      masterPanelClone.masterPanelStyle = masterPanelStyle;
      masterPanelClone.surfaceQualityOverrideBottomStyle = this.surfaceQualityOverrideBottomStyle;
      masterPanelClone.surfaceQualityOverrideTopStyle = this.surfaceQualityOverrideTopStyle;
      masterPanelClone.Thickness = Thickness;
      masterPanelClone.Width = Width;
      // A new list holding the same Sip objects, so adding or removing on the clone leaves the
      // original's list alone.
      masterPanelClone.sips = new EntityList<Sip>(this.sips);
      // The cloned tools are given the clone as their owner.
      masterPanelClone.tools = new ElementToolCollection(masterPanelClone, 
        this.Tools.Select(t => t.Clone() as ElementTool));
      // The null-conditional keeps null entries, so the clone's lists stay aligned like the
      // original's.
      masterPanelClone.sipTransforms = new List<CoordSys>(
        this.sipTransforms.Select(t => t?.Clone() as CoordSys));

      masterPanelClone.Envelope = this.Envelope?.Clone() as PLine;
      foreach (var op in this.Openings)
      {
        masterPanelClone.Openings.Add(op.Clone() as PLine);
      }

      return masterPanelClone;
    }

    #endregion
  }
}
