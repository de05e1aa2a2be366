/*
 * Holds a named pair of bottom and top SurfaceQualityStyle objects for master panels. Loading from
 * a map stores only their handle-path strings; each getter resolves its string against
 * ParentProject on first access and caches the result. ToMap writes the handle paths back through
 * the getters, so unresolved references are resolved when saving, and an empty string is written
 * when there is no style.
 */
using lordaLio.Collections;

namespace lordaLio.BraneFen
{
  public class MasterPanelStyle : DictionaryObject
  {
    private string surfaceQualityBottomStyleRef;
    private SurfaceQualityStyle surfaceQualityBottomStyle;
    private string surfaceQualityTopStyleRef;
    private SurfaceQualityStyle surfaceQualityTopStyle;

    #region Construction

    /// <summary>
    /// Used by Clone.
    /// </summary>
    private MasterPanelStyle()
      : this(Handle.NullHandle)
    {

    }

    internal MasterPanelStyle(Handle handle)
      : base(handle)
    {
    }
    public MasterPanelStyle(string name, SurfaceQualityStyle surfaceQualityBottom, SurfaceQualityStyle surfaceQualityTop)
      : base()
    {
      this.Name = name;
      this.surfaceQualityBottomStyle = surfaceQualityBottom;
      this.surfaceQualityTopStyle = surfaceQualityTop;
    } 
    public MasterPanelStyle(HsbMap map)
      : base(map.GetMap("DictObject"))
    {
      MasterPanelStyle.LoadMasterPanelStyleFromMap(map, this);
    }

    #endregion

    #region Properties
    public SurfaceQualityStyle SurfaceQualityBottomStyle
    {
      get
      {
        // Resolves only while the field is null and a reference string exists. An unknown handle
        // leaves it null, so the lookup is tried again on every access.
        if (surfaceQualityBottomStyle == null && !string.IsNullOrEmpty(surfaceQualityBottomStyleRef))
        {
          var sqStyles = this.ParentProject.GetCollection<SurfaceQualityStyle>();
          var handle = this.ParentProject.GetHandle(this.surfaceQualityBottomStyleRef);
          if (sqStyles.Contains(handle))
            surfaceQualityBottomStyle = sqStyles[handle];
        }
        return surfaceQualityBottomStyle;
      }
      // The reference string is not cleared, so setting null makes the next get resolve it from
      // that string again.
      set { surfaceQualityBottomStyle = value; }
    }
    public SurfaceQualityStyle SurfaceQualityTopStyle
    {
      get
      {
        if (surfaceQualityTopStyle == null && !string.IsNullOrEmpty(surfaceQualityTopStyleRef))
        {
          var sqStyles = this.ParentProject.GetCollection<SurfaceQualityStyle>();
          var handle = this.ParentProject.GetHandle(this.surfaceQualityTopStyleRef);
          if (sqStyles.Contains(handle))
            surfaceQualityTopStyle = sqStyles[handle];
        }
        return surfaceQualityTopStyle;
      }
      set { surfaceQualityTopStyle = value; }
    }

    #endregion

    /// <summary>
    /// Only the reference strings are read here; missing keys give empty strings, and the getters
    /// resolve them later.
    /// </summary>
    private static void LoadMasterPanelStyleFromMap(HsbMap map, MasterPanelStyle style)
    {
      style.surfaceQualityBottomStyleRef = map.Get<string>("SurfaceQualityBottomRef", string.Empty);
      style.surfaceQualityTopStyleRef = map.Get<string>("SurfaceQualityTopRef", string.Empty);
    }
    protected override void FromMap(HsbMap map)
    {
      base.FromMap(map.GetMap("DictObject"));
      MasterPanelStyle.LoadMasterPanelStyleFromMap(map, this);
    }

    #region ToMap
    public override HsbMap ToMap()
    {
      var map = new HsbMap("MasterPanelStyle", MapType.Object);
      map.UnitSystem = this.UnitSystem;
      
      map.Add("MAV", 1);
      map.Add("MIV", 1);

      map.Add("DictObject", base.ToMap());

      // Going through the getters forces the lazy lookup, so a style that was loaded but never
      // read still writes its handle.
      map.Add("SurfaceQualityBottomRef", this.SurfaceQualityBottomStyle?.Handle.HandlePath ?? string.Empty, true);
      map.Add("SurfaceQualityTopRef", this.SurfaceQualityTopStyle?.Handle.HandlePath ?? string.Empty, true);

      return map;
    }

    #endregion ToMap

    #region ICloneable Members

    public override object Clone()
    {
      var masterPanelStyleClone = new MasterPanelStyle();
      CopyMembersTo(masterPanelStyleClone);

      // The clone shares the resolved style objects; the reference strings are not assigned here.
      masterPanelStyleClone.surfaceQualityBottomStyle = this.SurfaceQualityBottomStyle;
      masterPanelStyleClone.surfaceQualityTopStyle = this.SurfaceQualityTopStyle;
      return masterPanelStyleClone;
    }

    #endregion
  }
}
