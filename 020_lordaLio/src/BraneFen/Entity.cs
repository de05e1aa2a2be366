using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Xml.Serialization;
using lordaLio.Collections;
using lordaLio.Geometry;
using briraZo;
using System.Linq;

namespace lordaLio.BraneFen
{
  /// <summary>
  /// This is the base entity class. Every model item should
  /// be derived from this object.
  /// The entity class itself is a handled object, as such it must have a handle
  /// specified when saved in a project, if no handle is specificed in the entity
  /// map, it will be assigned a new handle on loading.
  /// </summary>
  public class Entity :
    HandledObject,
    ITransformable,
    ICloneable,
    INotifyPropertyChanged,
    IEquatable<Entity>,
    IMapX
  {
    /// <summary>
    /// Called when the element reference changes.
    /// </summary>
    public event EventHandler ElementChanged;

    /// <summary>
    /// Unlike AssignTo, this raises ElementChanged.
    /// </summary>
    internal void SetElement(Element element)
    {
      this.element = element;
      OnElementChanged();
    }

    /// <summary>
    /// Called to fire the event when the element this entity is associated with, has changed.
    /// </summary>
    protected void OnElementChanged()
    {
      if (ElementChanged == null) return;
	    ElementChanged(this, EventArgs.Empty);
    }
    private Color color;
    private int colorIndex = -1;
    private int trueColor = -1;
    private int transparentPct;
    private HsbMap map;
    private int zoneIndex;
    private Element element;
    private IBody realBody;
    private SimpleBody realSimpleBody;
    private readonly Dictionary<string, HsbMap> propertySets = new Dictionary<string, HsbMap>(StringComparer.OrdinalIgnoreCase);
    private readonly MapXContainer mapxContainer = new MapXContainer();
    private readonly DisplayCollection displays = new DisplayCollection();
    private bool isProxy;
    private string externalTypeName = String.Empty;
    private string externalDXFTypeName = String.Empty;
    bool bodyComesFromGetBody = true;

    #region Constructors

    /// <summary>
    /// Creates an entity as a child of the specified project. The entity will be
    /// loaded with data from the map and added to the project.
    /// </summary>
    /// <param name="entityMap"></param>
    /// <param name="parentProject"></param>
    public Entity(HsbMap entityMap, Project parentProject)
    {
      // Loading runs with updates suspended, so the setters called by FromMap neither record
      // changed properties nor raise PropertyChanged. Without this, a freshly loaded entity would
      // report every loaded field as changed in ToUpdateMap.
      UpdatesSuspended = true;
      UnitSystem = new UnitSystem(entityMap.UnitSystem.LengthUnit, entityMap.UnitSystem.AngleUnit);
      // ParentProject must be set before FromMap, because loading resolves handles, groups and
      // elements through it.
      ParentProject = parentProject;
      FromMap(entityMap);
      UpdatesSuspended = false;
    }

    internal static Entity CreateEntity(HsbMap entityMap, Project parentProject)
    {
      return new Entity(entityMap, parentProject);
    }

    /// <summary>
    /// Create a detached entity. This entity will not be assigned a handle, and
    /// will only be added to a project when it loaded from/saved into that project.
    /// </summary>
    protected Entity()
    {
      IsNewEntity = true;
    }

    /// <summary>
    /// Create an entity with no data, but that is still handled by the project specified
    /// in the handle.
    /// </summary>
    /// <param name="handle"></param>
    internal Entity(Handle handle)
      : base(handle)
    {
      if (handle.IsNull)
      {
        // Basically, null handled entities must be assigned new handles when they are 
        // loaded into a project. When they are re-saved, they are re-saved as full entities
        // with handles assigned.
        IsNewEntity = true;
      }
    }

    internal static void LoadEntityFromMap(HsbMap entityMap, Entity entity, Project parentProject)
    {
      // Without a Handle entry, the entity gets a new handle from the project.
      if (entityMap.ContainsKey("Handle"))
      {
        entity.Handle = parentProject.GetHandle(entityMap.GetHandle("Handle"));
      }
      else
      {
        // a null handle is handled later.
        entity.Handle = lordaLio.BraneFen.Handle.NewHandle(parentProject);
      }
      // If the entity has the "Host ID" map entry , it should be saved.
      entity.HostId = entityMap.Get<string>("HostId", "");
      // Even though the true color can only be from 0..16777215, we'll test for
      // containment first, since the chances are, it contains it.
      entity.transparentPct = entityMap.Get<Int32>("TransparentPct", 0);
      // Colour keys are applied in a fixed order, TrueColor, then Color, then ResolvedColor, and
      // each present key overwrites the colour set by the previous one. ResolvedColor therefore
      // decides the final colour whenever it is present. TransparentPct is read first because
      // every conversion here uses it.
      if (entityMap.ContainsKey("TrueColor"))
      {
        entity.trueColor = entityMap.GetInt("TrueColor");
        entity.color = AutoCadColor.FromTrueColor(entity.TrueColor, entity.transparentPct);
      }
      else
      {
        // Since this is already initialized to -1, we don't HAVE to set it.
        entity.trueColor = -1;
      }

      if (entityMap.ContainsKey("Color"))
      {
        entity.colorIndex = entityMap.GetInt("Color");
        entity.color = AutoCadColor.FromAci(entity.ColorIndex, entity.transparentPct);
      }
      else
      {
        // Since this is already initialized to -1, we don't HAVE to set it.
        entity.colorIndex = -1;
      }

      if (entityMap.ContainsKey("ResolvedColor"))
      {
        Int32 x = entityMap.GetInt("ResolvedColor");
        // set the color from the true color value.
        entity.color = AutoCadColor.FromTrueColor(x, entity.transparentPct);
      }

      entity.ZoneIndex = entityMap.Get("ZoneIndex", 0);
      // Group handles that cannot be resolved are skipped. The Contains check keeps membership
      // single when an entity is loaded again.
      foreach (string groupHandle in entityMap.GetEntries("Group").Select(e => e.Value.ToString()))
      {
        Group group;
        Handle groupRef = parentProject.GetHandle(groupHandle);
        if (parentProject.Groups.TryGetByHandle(groupRef, out group))
        {
          if (!group.Contains(entity))
          {
            group.AddEntity(entity);
          }
        }
        
      }
      
      if (entityMap.ContainsKey("ElementFloorGroup"))
      {
        Group group;
        Handle groupRef = parentProject.GetHandle(entityMap.GetHandle("ElementFloorGroup"));
        if (parentProject.Groups.TryGetByHandle(groupRef, out group))
        {
          if (!group.Contains(entity))
          {
            group.AddEntity(entity);
            // FloorGroup is set only when the element is newly added to the group.
            if (entity is Element)
            {
              (entity as Element).FloorGroup = group;
            }
          }
        }
      }

      if (entityMap.ContainsKey("ELEMENT") && !(entity is Element))
      {
        Handle eleHandle = parentProject.GetHandle(entityMap.GetHandle("Element"));
        Element ele = parentProject.ResolveEntity(eleHandle) as Element;
        if (ele != null)
        {
          if (!ele.Contains(entity))
          {
            ele.AddEntity(entity);
          }
        }
      }
      // Existing sets are cleared only when the map carries a PropSet[] entry. AddPropertySet
      // throws if two entries share a name.
      if (entityMap.ContainsKey("PropSet[]"))
      {
        entity.propertySets.Clear();
        foreach (HsbMap propsetMap in entityMap.GetMap("PropSet[]").GetEntries<HsbMap>("PropSet"))
        {
          entity.AddPropertySet(propsetMap);
        }
      }

      if (entityMap.ContainsKey("MapX[]"))
      {
        entity.mapxContainer.FromMapIncludingTags(entityMap, entity.TagContainer);
      }

      // Subclasses that return true from MapDisplaysInTslInst skip displays both here and in
      // ToMap.
      if (!entity.MapDisplaysInTslInst)
      {
        if (entityMap.ContainsKey("Display[]"))
        {
          entity.displays.Clear();
          foreach (HsbMap dispMap in entityMap.GetMap("Display[]").GetEntries<HsbMap>("Display"))
          {
            Display dsp = new Display(dispMap, entity);
            entity.displays.Add(dsp);
          }
        }
      }

      // hsbResponsibilitySet
      if (entity.ContainsPropertySet("hsbResponsibilitySet"))
      {
        var map = entity.GetPropertySet("hsbResponsibilitySet");
        var resp = new Responsibility
          {
            Cutter = map.Get<string>("Cutter", string.Empty),
            Framer = map.Get<string>("Framer", string.Empty),
            Supplier = map.Get<string>("Supplier", string.Empty)
          };
        entity.responsibility = resp;
      }

      // moved down to load after the translation above so the units will be correct
      // the body may contain points where location matters.
      entity.RealBody = entityMap.GetBody("realBody");
      entity.ExternalTypeName = entityMap.Get<string>("typeName", string.Empty);
      entity.ExternalDXFTypeName = entityMap.Get<string>("typeDxfName", string.Empty);
    }
    #endregion

    #region Entity Properties

    /// <summary>
    /// This entity stores into the project database it's handle, which enables
    /// other entities to reference it when specified.
    /// </summary>
    public bool IsLocal
    {
      get { return Handle.IsLocal; }
    }

    /// <summary>
    /// Detached (new) entities are not assigned handles.  When loaded (or re-read)
    /// are loaded as full entities.
    /// </summary>
    protected bool IsNewEntity { get; private set; }
    #region Color
    /// <summary>
    /// Gets or sets the rgb color for the entity.
    /// </summary>
    public Color Color
    {
      get { return color; }
      set
      {
        if (color == value) return;
        color = value;
        // now derive the rest
        colorIndex = AutoCadColor.ToAci(color, -1);
        // Only one of colorIndex and trueColor is kept. If the colour matches an index, the true
        // colour is -1; otherwise the index is -1.
        if (colorIndex == -1)
        {
          trueColor = AutoCadColor.ToTrueColor(color);
        }
        else
        {
          trueColor = -1;
        }
        transparentPct = AutoCadColor.ToTransparentPct(color);
        // All four names are recorded as changed, so ToUpdateMap writes every colour key after a
        // single assignment.
        OnPropertyChanged("ColorIndex");
        OnPropertyChanged("TrueColor");
        OnPropertyChanged("Color");
        OnPropertyChanged("TransparentPct");
      }
    }

    /// <summary>
    /// Gets or sets the AutoCAD color index, if the value is -1 then there is no color index set.
    /// </summary>
    public int ColorIndex
    {
      get { return colorIndex; }
      set
      {
        if (colorIndex == value) return;
        colorIndex = value;
        // The current transparency is kept, and TransparentPct is not reported as changed.
        color = AutoCadColor.FromAci(value, transparentPct);
        trueColor = -1;
        OnPropertyChanged("ColorIndex");
        OnPropertyChanged("TrueColor");
        OnPropertyChanged("Color");
      }
    }

    /// <summary>
    /// Gets or sets the AutoCAD true color index, if the value is -1, then there is no color set.
    /// Setting a true color causes the color index to be set to -1.
    /// </summary>
    public int TrueColor
    {
      get { return trueColor; }
      set
      {
        if (trueColor == value) return;
        trueColor = value;
        color = AutoCadColor.FromTrueColor(value, transparentPct);
        colorIndex = -1;
        OnPropertyChanged("ColorIndex");
        OnPropertyChanged("TrueColor");
        OnPropertyChanged("Color");
      }
    }

    /// <summary>
    /// Gets or sets the transparent percentage for the color.  This is a value between 0 and 100, where,
    /// depending on the application's rendering platform, 0 (zero) represents completely transparent, and
    /// 100 represents totally opaque.
    /// </summary>
    public int TransparentPct
    {
      // Only the getter clamps the value; the field keeps whatever was assigned. For example, 150
      // reads back as 100 and -5 reads back as 0, while the equality check below compares the raw
      // field.
      get { return Math.Max(0, Math.Min(100, transparentPct)); }
      set
      {
        if (transparentPct == value) return;
        transparentPct = value;
        // The RGB of the current colour is kept and only its alpha is replaced.
        color = Color.FromArgb(AutoCadColor.AlphaFromTransparentPct(transparentPct), color);
        OnPropertyChanged("TransparentPct");
        OnPropertyChanged("Color");
      }
    }
    #endregion

    /// <summary>
    /// Gets or sets the Tag <code>HsbMap</code> for this <code>Entity.</code>
    /// </summary>
    public HsbMap Map
    {
      get
      {
        // A map created lazily here is not subscribed to HsbMapChanged; only maps assigned through
        // the setter raise "Map" changes.
        if (map == null)
          map = new HsbMap();
        return map;
      }
      set
      {
        if (map == value) return;
        map = value;
        map.HsbMapChanged += map_HsbMapChanged;
        OnPropertyChanged("Map");
      }
    }

    public string ExternalTypeName
    {
      get { return externalTypeName; }
      set
      {
        if (externalTypeName == value) return;
        externalTypeName = value;
        OnPropertyChanged("ExternalTypeName");
      }
    }

    public string ExternalDXFTypeName
    {
      get { return externalDXFTypeName; }
      set
      {
        if (externalDXFTypeName == value) return;
        externalDXFTypeName = value;
        OnPropertyChanged("ExternalDXFTypeName");
      }
    }

    /// <summary>
    /// Gets or sets the Zone in which this entity resides.
    /// </summary>
    public int ZoneIndex
    {
      get { return zoneIndex; }
      // There is no equality check here, so any assignment, even of the same value, is recorded as
      // a change.
      set { zoneIndex = value; OnPropertyChanged("ZoneIndex"); }
    }
    #region GeoLib Methods/Properties
    /// <summary>
    /// Gets or sets the body data for this entity.  If GetBody has not been overridden,
    /// and this property is null, then get will create the body with the subclass' GetBody method.
    /// </summary>
    public IBody RealBody
    {
      get
      {
        // A built body is marked as coming from GetBody so that ToMap does not serialize it. If
        // GetBody returns null, every access calls GetBody again.
        if (realBody == null)
        {
          realBody = GetBody();
          bodyComesFromGetBody = true;
          realSimpleBody = null;
        }
        return realBody;
      }
      set
      {
        realBody = value;
        realSimpleBody = null;
        bodyComesFromGetBody = false;
      }
    }

    internal bool HasValidRealBody()
    {
      if (realBody == null)
        return false;
      return !realBody.IsInvalid();
    }

    /// <summary>
    /// Removes the RealBody from this entity. Subclasses that build their body will
    /// cause a new body to be built.
    /// </summary>
    public void InvalidateBody()
    {
      // After this, the next access to RealBody builds the body through GetBody, even if it was
      // assigned explicitly before.
      realBody = null;
      bodyComesFromGetBody = true;
      realSimpleBody = null;
    }

    /// <summary>
    /// Subclasses may override to create a body when RealBody is accessed.
    /// </summary>
    /// <returns></returns>
    protected virtual IBody GetBody()
    {
      return null;
    }
    /// <summary>
    /// Gets the <code>SimpleBody</code> from the realBody. This generates the
    /// simple body only when necessary.
    /// </summary>
    [XmlIgnore]
    public SimpleBody RealSimpleBody
    {
      get
      {
        // The simple body is cached until realBody is replaced, invalidated or transformed. When
        // there is no body it stays null and is retried on each access.
        if (realSimpleBody == null)
        {
          var body = RealBody;
          if (body != null)
            realSimpleBody = body.GetSimpleBody();
        }
        return realSimpleBody;
      }
    }
    #endregion //GeoLib

    #endregion

    #region Assignment
    /// <summary>
    /// Assigns this entity to the parent entity container.  If this is an element, sets the
    /// element reference on this entity to the one given.  Entities share ownership with elements.
    /// </summary>
    /// <param name="parent">The parent to assign to.</param>
    public void AssignTo(IEntityContainer parent)
    {
      AssignTo(parent, false);
    }

    /// <summary>
    /// Assigns this entity to the parent entity container.  If this is an element, sets the
    /// element reference on this entity to the one given.  Entities share ownership with elements.
    /// </summary>
    /// <param name="parent">The parent to assign to.</param>
    /// <param name="exclusively">Not used.</param>
    public void AssignTo(IEntityContainer parent, bool exclusively)
    {
      if (!parent.Contains(this))
      {
        parent.AddEntity(this);
      }
      
      // The field is assigned directly, so unlike SetElement this does not raise ElementChanged.
      if (parent is Element)
      {
        element = parent as Element;
      }
    }
    #endregion //Assignment

    #region Validation
    /// <summary>
    /// Returns true if the entity is valid.  Basically meaning that it holds no bad data in
    /// its properties.  Will be subclassed with more meaningful results.
    /// </summary>
    /// <returns></returns>
    public virtual bool IsValid()
    {
      return true;
    }

    #endregion


    internal bool IsProxy { get => isProxy; set => isProxy = value; }

    #region Transforms
    public virtual void TransformBy(CoordSys coordSys)
    {
      TransformDataBy(coordSys);
      // Only a body that already exists is transformed. A body not yet built is later built by
      // GetBody from the transformed data. The cached simple body is dropped so that it is rebuilt
      // from the moved body.
      if (realBody != null)
      {
        realBody.TransformBy(coordSys);
        realSimpleBody = null;
      }
    }

    /// <summary>
    /// Transforms only the data of the entity - and not any body information.
    /// </summary>
    public virtual void TransformDataBy(CoordSys coordSys)
    {
      // The field is tested instead of Map, so that transforming does not create an empty map.
      if (map != null)
        map.TransformBy(coordSys);

      mapxContainer.TransformBy(coordSys);

      foreach (var item in propertySets)
      {
        item.Value.TransformBy(coordSys);
      }

      displays.TransformBy(coordSys);
    }

    /// <summary>
    /// Move the entity (and its realBody) by the given vector
    /// </summary>
    /// <param name="vector">The vector by which to move the entity</param>
    public virtual void TransformBy(Vector3d vector)
    {
      // This overload repeats the data steps itself rather than calling TransformDataBy, so
      // overrides of TransformDataBy are not used when moving by a vector.
      if (map != null)
        map.TransformBy(vector);

      mapxContainer.TransformBy(vector);

      foreach (var item in propertySets)
      {
        item.Value.TransformBy(vector);
      }

      if (realBody != null)
      {
        realBody.TransformBy(vector);
        realSimpleBody = null;
      }

      displays.TransformBy(vector);
    }
    #endregion //Transforms

    /// <summary>
    /// Returns the groups in which this entity is assigned
    /// </summary>
    /// <returns></returns>
    public IEnumerable<Group> GetGroups()
    {
      if (!ParentProject.IsNull)
      {
        //Get the reference to the local entity in the parent-project. If the entity is from the projects free zone, then there is no copy of it in the parent project and the handle's referring zone should still be intact
        Entity entityReference = null;
        // Local entities are looked up in the project directly. Other entities are looked up
        // through their handle, rebuilt from the project name and id only.
        if (IsLocal)
        {
          return this.ParentProject.GetGroups(this);
        }
        var handle = new Handle(Handle.ProjectName, Handle.Id);//handle has the zoning info set to the 0-connection id
        entityReference = ParentProject.ResolveEntity(handle, true);//setting the 0-handle makes it not resolve from submapx, where we have estimated bodies of the entity, as the resolve happens in zone -1. This is a last resort. It should only happen when the entity is an entity in a block in a sheet, that does not exist locally.
        if (entityReference == null)
        {
          // As a fallback, the first handle in the path is treated as a block reference, and its
          // block is searched for an entity with the same id.
          var brHandle = Handle.Handles.First();
          var blkRef = ParentProject.ResolveEntity(brHandle) as BlockReference;
          if (blkRef != null)//happens when blockref does not exist in parentProject
          {
            if (blkRef.Block != null)//bocks are not resolved/lazy loaded.
            {
              entityReference = blkRef.Block.GetEntities<Entity>().FirstOrDefault(e => e.Handle.Id == Handle.Id);
            }
          }
        }
        if (entityReference != null)
        {
          var grps = entityReference.GetGroups();
          if (grps.Any())
            return grps;
        }
      }

      // The result is empty when there is no parent project or when no reference can be found.
      return Enumerable.Empty<Group>();
    }

    /// <summary>
    /// Returns the element to which this Entity is currently assigned
    /// </summary>
    /// <returns></returns>
    public Element GetElement()
    {
      // The element is cached once found. A null result is looked up again on the next call.
      if (element == null && !ParentProject.IsNull)
        element = ParentProject.GetElement(this);
      return element;
    }

    #region SubMap Methods
    /// <summary>
    /// Queries the specified submap to see if it exists
    /// </summary>
    /// <param name="key">The submap key to query</param>
    /// <returns>True if the submap exists in this entity, else false.</returns>
    public virtual bool ContainsSubMap(string key)
    {
      // Returns true only when the key exists and holds a map.
      return this.Map.ContainsKey(key) && (this.Map.GetMapPrimitive(key) == ValidTypes.HsbMap);
    }

    /// <summary>
    /// Gets the HsbMap (submap) from the entity identified by the key
    /// </summary>
    /// <param name="key">The submap key to query</param>
    /// <returns>The submap</returns>
    public virtual HsbMap SubMap(string key)
    {
      HsbMap subMap = null;
      if (this.Map.TryGet<HsbMap>(key, out subMap))
      {
        return subMap;
      }
      else
      {
        throw new KeyNotFoundException("Key not found in submap.");
      }
    }

    /// <summary>
    /// Sets the submap, and uses the key for this entities's map
    /// </summary>
    /// <param name="key">The identifying key to use for the submap</param>
    /// <param name="map">The map to set</param>
    public virtual void SetSubMap(string key, HsbMap map)
    {
      // A clone is stored rather than the caller's map instance.
      this.Map.SetAddMap(key, map.Clone() as HsbMap);
    }

    /// <summary>
    /// Returns an array of strings that are the names of the submaps attached to
    /// this entity
    /// </summary>
    /// <returns></returns>
    public virtual string[] SubMapKeys()
    {
      // All keys of the tag map are returned, not only those that hold submaps.
      string[] rtnValue = new string[this.Map.Keys.Count];
      this.Map.Keys.CopyTo(rtnValue, 0);
      return rtnValue;
    }

    /// <summary>
    /// Removes the submap from this entity
    /// </summary>
    /// <param name="key">The submap key to remove</param>
    /// <returns>True if successful</returns>
    public virtual bool RemoveSubMap(string key)
    {
      return this.Map.Remove(key);
    }
    #endregion
    /// <summary>
    /// Return the update map.  For the entity, this is the map created when detached
    /// with the "Entity" map name.
    /// </summary>
    /// <returns></returns>
    public override HsbMap ToUpdateMap()
    {
      // The first update of a detached entity sends the full map and clears IsNewEntity. Later
      // updates carry only the properties recorded by OnPropertyChanged, which stay recorded until
      // ClearChanges is called.
      if (IsNewEntity)
      {
        IsNewEntity = false;
        return ToMap();
      }
      var map = new HsbMap(MapType.Object);
      map.Add("MAV", 1);
      map.Add("Handle", Handle.Id, true);
      if (PropertyHasChanged("ZoneIndex"))
        map.Add("ZoneIndex", ZoneIndex);
      if (PropertyHasChanged("ColorIndex") && colorIndex != -1)
        map.Add("Color", ColorIndex);
      if (PropertyHasChanged("TrueColor") && trueColor != -1)
        map.Add("TrueColor", TrueColor);
      if (PropertyHasChanged("Color"))
      {
        var resColor = color;
        map.Add("ResolvedColor", AutoCadColor.ToTrueColor(Color));
      }
      if (PropertyHasChanged("TransparentPct"))
      {
        map.Add("TransparentPct", TransparentPct);
      }
      map.Key = "Entity";
      map.UnitSystem = ParentProject.UnitSystem;
      return map;
    }

    /// <summary>
    /// Loads the entity data from the map.
    /// </summary>
    /// <param name="map"></param>
    protected override void FromMap(HsbMap map)
    {
      base.FromMap(map);
      LoadEntityFromMap(map, this, ParentProject);       
    }

    /// <summary>
    /// Converts this entity to a map, including its groups, element, property sets and mapx data.
    /// </summary>
    /// <returns></returns>
    public override HsbMap ToMap()
    {
      var map = new HsbMap(MapType.Object);
      map.UnitSystem = UnitSystem;
      // fill the data...
      map.Add("MAV", 1);
      // The full map stores the handle path, whereas the update map stores only the id.
      map.Add("Handle", Handle.HandlePath, true);
      if (!string.IsNullOrEmpty(HostId))
        map.Add("HostId", HostId, false);
      if (colorIndex != -1)
        map.Add("Color", ColorIndex);
      if (trueColor != -1)
        map.Add("TrueColor", TrueColor);
      // ResolvedColor is always written, and on load it takes precedence over Color and TrueColor.
      map.Add("ResolvedColor", AutoCadColor.ToTrueColor(Color));
      map.Add("TransparentPct", TransparentPct);
      map.Add("ZoneIndex", ZoneIndex);

      foreach (Group group in GetGroups())
      {
        map.Add("Group", group.Handle.HandlePath, true);
      }

      if (!GetType().IsSubclassOf(typeof(Element)))
      {
        var ele = GetElement();
        if (ele != null)
          map.Add("Element", ele.Handle.HandlePath, true);
      }

      if (propertySets.Count > 0)
      {
        var propSetsMap = new HsbMap("PropSet[]", MapType.List);
        propSetsMap.UnitSystem = UnitSystem;
        foreach (var item in propertySets)
        {
          propSetsMap.Add("PropSet", item.Value.Clone() as HsbMap);
        }
        map.Add(propSetsMap);
      }

      var mapxMap = MapXContainer.AsMapIncludingTags(mapxContainer, TagContainer);
      if (mapxMap != null)
      {
        mapxMap.UnitSystem = UnitSystem;
        map.Add(mapxMap);
      }

      // serialize the body (if required)
      if (ParentProject.ExportConfiguration.ExportRealBodyInsteadOf3D
        && ParentProject.ExportConfiguration.IncludeBody
        && !this.bodyComesFromGetBody
        && RealBody != null && !RealBody.IsInvalid())
      {
        map.AddBody("realBody", RealBody, TransformationType.Fixed);
      }

      map.Add("typeName", this.externalTypeName ?? string.Empty);
      map.Add("typeDxfName", this.externalDXFTypeName ?? string.Empty);

      // serialize entity properties
      if (!MapDisplaysInTslInst && displays.Count > 0)
      {
        var dspsMap = new HsbMap("Display[]");
        foreach (Display dsp in displays)
        {
          dspsMap.Add(dsp.ToMap());
        }
        map.Add(dspsMap);

      }
      map.Key = "Entity";
      map.UnitSystem = ParentProject.UnitSystem;
      return map;
    }
    #region Clone/ICloneable Members

    /// <summary>
    /// Copies members to the new copy object.  For motemorphic entities, copyMembersTo can be overridden.
    /// </summary>
    /// <param name="copy">The Entity to copy members to</param>
    protected void CopyMembersTo(Entity copy)
    {
      // A null target is ignored. The handle, element and group membership are not copied.
      if (copy == null) return;

      copy.color = color;
      copy.colorIndex = colorIndex;
      copy.trueColor = trueColor;
      copy.transparentPct = transparentPct;
      // Map is read through its property, which never returns null, so the copy always receives a
      // map.
      copy.map = Map == null ? null : Map.Clone() as HsbMap;
      // This assignment goes through the setter, so it records ZoneIndex as changed on the copy.
      copy.ZoneIndex = ZoneIndex;
      copy.IsProxy = IsProxy;
      copy.UnitSystem = UnitSystem == null ? null : new UnitSystem(this.UnitSystem.LengthUnit, this.UnitSystem.AngleUnit);
      // Mapx data is copied by a round trip through a map rather than by sharing the container.
      copy.mapxContainer.FromMap(mapxContainer.ToMap());
      copy.ExternalTypeName = this.ExternalTypeName;
      copy.ExternalDXFTypeName = this.ExternalDXFTypeName;
      copy.bodyComesFromGetBody = this.bodyComesFromGetBody;
      copy.realBody = realBody == null ? null : realBody.Clone() as IBody;
      copy.realSimpleBody = null;
      foreach (var item in this.propertySets)
      {
        copy.propertySets.Add(item.Key, item.Value.Clone() as HsbMap);
      }
      copy.TagContainer = (TagContainer)this.TagContainer.Clone();
      foreach (var item in displays)
      {
        copy.displays.Add(item.Clone() as Display);
      }
    }

    /// <summary>
    /// Returns a copy of the entity.  The clone method creates a new instance of the entity object.
    /// </summary>
    /// <returns></returns>
    public virtual object Clone()
    {
      // The base clone is a plain detached Entity, whose first update map is a full map.
      Entity clone = new Entity();
      this.CopyMembersTo(clone);
      return clone;
    }

    /// <summary>
    /// Searches the searchMap (recursively) for the "Entity" map.  If found, that map is returned.
    /// </summary>
    /// <param name="searchMap"></param>
    /// <returns></returns>
    protected static HsbMap FindEntityMap(HsbMap searchMap)
    {
      // This is a depth-first search that returns the first match. It returns null when no map is
      // keyed "Entity" at any level.
      if (searchMap.Key.Equals("Entity", StringComparison.OrdinalIgnoreCase)) return searchMap;
      if (searchMap.ContainsKey("Entity"))
      {
        return searchMap.GetMap("Entity");
      }
      else
      {
        var subMaps = searchMap.GetEntries<HsbMap>();
        if (subMaps.Count() > 0)
        {
          foreach (HsbMap sm in subMaps)
          {
            HsbMap eMap = FindEntityMap(sm);
            if (eMap != null)
            {
              return eMap;
            }
          }
        }
        return null;
      }
    } 
    #endregion //Clone

    #region INotifyPropertyChanged Members

    public event PropertyChangedEventHandler PropertyChanged;

    private void map_HsbMapChanged(object sender, EventArgs e)
    {
      OnPropertyChanged("Map");
    }

    protected bool PropertyHasChanged(string name)
    {
      return changedProperties.ContainsKey(name);
    }

    protected void ClearChanges()
    {
      changedProperties.Clear();
    }

    private Dictionary<string, string> changedProperties = new Dictionary<string, string>();
    /// <summary>
    /// Only the names are used; the dictionary values are always null.
    /// </summary>
    protected virtual void OnPropertyChanged(string name)
    {
      if (UpdatesSuspended) return;
      if (!changedProperties.ContainsKey(name))
        changedProperties.Add(name, null);
      if (PropertyChanged != null)
        PropertyChanged(this, new PropertyChangedEventArgs(name));
    }
    #endregion //INotifyPropertyChanged Members

    internal bool UpdatesSuspended { get; set; }

    #region Entity Properties
    /// <summary>
    /// Returns all the available property set names.
    /// </summary>
    /// <returns></returns>
    public string[] AvailablePropertySetNames()
    {
      // Names are sorted with the default string comparer.
      return propertySets.Keys.OrderBy(n => n).ToArray();
    }

    /// <summary>
    /// Gets the specified property set from the submaps.
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public HsbMap GetPropertySet(string name)
    {
      HsbMap propset;
      // The dictionary ignores case, so upper-casing does not change the match, and a null name
      // throws here. A clone is returned, so edits must be written back with SetPropertySet.
      if (propertySets.TryGetValue(name.ToUpper(), out propset))
      {
        return (propset.Clone() as HsbMap);
      }
      throw new KeyNotFoundException("Property set name not found.");
    }

    internal void AddPropertySet(HsbMap propertySetMap)
    {
      // A property set without a name is skipped silently. Names are compared case-insensitively,
      // so "A" and "a" count as duplicates.
      var name = propertySetMap.GetMapName();
      if (name == string.Empty)
        return;
      if (propertySets.ContainsKey(name))
        throw new ArgumentException("The property set '" + name + "' is already attached to this Entity.");
      propertySets[name] = propertySetMap.Clone() as HsbMap;
    }
    /// <summary>
    /// Sets the specified properties set's data.
    /// </summary>
    /// <param name="name"></param>
    /// <param name="propertySetMap"></param>
    public void SetPropertySet(string name, HsbMap propertySetMap)
    {
      // The caller's map is renamed before it is cloned. Any existing set with the same name is
      // replaced, and no change is recorded.
      propertySetMap.SetMapName(name);
      propertySets[name] = (propertySetMap.Clone() as HsbMap);
    }

    /// <summary>
    /// Removes the property set from the entity.
    /// </summary>
    /// <param name="name"></param>
    public void RemovePropertySet(string name)
    {
      if (name == null)
        return;
      if (propertySets.ContainsKey(name))
        propertySets.Remove(name);
    }

    /// <summary>
    /// Returns true if the named property set exists for this entity.
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public bool ContainsPropertySet(string name)
    {
      if (name == null)
        return false;
      return propertySets.ContainsKey(name);
    }
    #endregion //Entity Properties

    #region displays

    /// <summary>
    /// Gets the collection of displays for this entity.
    /// </summary>
    public DisplayCollection Displays { get { return displays; } }

    protected virtual bool MapDisplaysInTslInst { get { return false; } }
    #endregion 

    #region IMapX Members

    public string[] SubMapXKeys()
    {
      return mapxContainer.SubMapXKeys();
    }

    public bool ContainsMapX(string key)
    {
      return mapxContainer.ContainsMapX(key);
    }

    public bool TryGetMapX(string key, out HsbMap mapX)
    {
      return mapxContainer.TryGetMapX(key, out mapX);
    }

    public HsbMap SubMapX(string key)
    {
      return mapxContainer.SubMapX(key);
    }

    public void SetSubMapX(string key, HsbMap subMap)
    {
      mapxContainer.SetSubMapX(key, subMap);
    }

    public bool RemoveSubMapX(string key)
    {
      return mapxContainer.RemoveSubMapX(key);
    } 

    #endregion
    #region Comparison
    /// <summary>
    /// Equality is by handle only. It is implemented explicitly, so it applies through
    /// IEquatable&lt;Entity&gt;, for example through EqualityComparer&lt;Entity&gt;.Default.
    /// </summary>
    bool IEquatable<Entity>.Equals(Entity other)
    {
      if (other == null)
        return false;
      return Handle.Equals(other.Handle);
    } 
    #endregion
    #region Conversion

    /// <summary>
    /// Unit conversion works by a round trip: serialize, convert the map, then reload. It is not
    /// wrapped in UpdatesSuspended, so the reload records changes. The Contains checks in
    /// LoadEntityFromMap stop group and element membership from being added twice.
    /// </summary>
    public override void Convert(UnitSystem toUnitSystem)
    {
      // A built body is not part of the map, so only data that ToMap writes survives the round
      // trip.
      var map = ToMap();
      if (map == null) return;
      map.Convert(toUnitSystem);
      FromMap(map);
      UnitSystem = toUnitSystem;
    } 
    #endregion

    #region Floor Group Concept.

    /// <summary>
    /// Returns the Floor Group for this entity, or null if not applicable.
    /// </summary>
    /// <returns></returns>
    public virtual Group DeliverableFloorGroup()
    {
      // Only the cached element field is used here; GetElement is not called.
      if (element != null)
      {
        return element.FloorGroup;
      }
      return GetGroups().Where(g => g.IsDeliverableContainer).FirstOrDefault();
    }
    #endregion

    #region Responsibility

    public Responsibility Responsibility
    {
      get
      {
        // A non-element with no responsibility of its own reports its element's responsibility.
        // The inherited value is not stored on this entity.
        if (responsibility == null && !(this is Element))
        {
          var ele = GetElement();
          if (ele != null)
          {
            return ele.Responsibility;
          }
        }
        return responsibility;
      }
      set
      {
        if (responsibility == value)
          return;

        responsibility = value;
        OnPropertyChanged("Responsibility");
        // Responsibility is kept in the "hsbResponsibilitySet" property set, which is what ToMap
        // writes and what LoadEntityFromMap reads back.
        if (value == null)
        {
          RemovePropertySet("hsbResponsibilitySet");
        }
        else
        {
          this.SetPropertySet("hsbResponsibilitySet", GetResponsibityMap(value));
        }
      }
    }

    private HsbMap GetResponsibityMap(Responsibility r)
    {
      return new HsbMap()
      {
        { "Supplier", r.Supplier},
        { "Cutter", r.Cutter},
        { "Framer", r.Framer}
      };
    }

    private Responsibility responsibility;

    #endregion

    protected override void OnObjectBeingRemovedFromProject()
    {
      base.OnObjectBeingRemovedFromProject();
      // Removal from the project happens only if the project still holds this entity, after the
      // base handling has run.
      if (ParentProject.Contains(this))
      {
        ParentProject.RemoveEntity(this);
      }
    }

    protected internal T ResolveDictionaryObject<T>(T dictionaryObject) where T : DictionaryObject
    {
      Project p = this.ParentProject;
      if (p == null)
        return null;
      return p.ResolveDictionaryObject<T>(dictionaryObject);
    }
  }

  [AttributeUsage(AttributeTargets.Class)]
  public class EntityAttribute : Attribute
  {
    public string Name { get; private set; }
    public EntityAttribute(string name)
    {
      Name = name;
    }
  }
}
