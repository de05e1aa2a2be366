/*
 * Lays out several source elements as one combined element and keeps a placement record for each
 * of them. Each record holds the source's number, a coordinate system, a min/max segment,
 * transformed MapX copies and the entities cloned for it. Every AddSingleElement overload ends in
 * the predicate-taking overload with a CoordSys. That overload clones the source's entities and
 * tools into this element, rewires tool references to the clones and stores the record. FromMap
 * and ToMap read and write the records under "SingleElementRef[]". The TransformBy overrides and
 * RemoveEntity keep the records in step with the element's own geometry and content.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using lordaLio.Collections;
using lordaLio.Geometry;
using NLog;

namespace lordaLio.BraneFen
{
  public class ElementMulti : Element
  {
    /// <summary>
    /// Removes the entity through the base class, then drops it from the cloned-entity array of the
    /// first record that holds it. The array is rebuilt because it is stored as a fixed array, and
    /// the method returns after one match, so later records are not searched.
    /// </summary>
    public override void RemoveEntity(Entity entity)
    {
      base.RemoveEntity(entity);

      foreach (SingleElementRef singleElement in singleElements)
      {
        if (singleElement.EntitiesFromMultiElementBuild.Contains(entity))
        {
          List<Entity> newEntities = new List<Entity>(singleElement.EntitiesFromMultiElementBuild);
          newEntities.Remove(entity);
          singleElement.EntitiesFromMultiElementBuild = newEntities.ToArray();
          return;
        }
      }
    }

    /// <summary>
    /// One record per added source element, in the order they were added or loaded.
    /// </summary>
    private SingleElementRefCollection singleElements = new SingleElementRefCollection();

    public ElementMulti(Group group)
      : base(group)
    {
    }

    public ElementMulti(Group group, double maxLength, double maxWidth, double maxHeight) : base(group)
    {
      MaxLength = maxLength;
      MaxWidth = maxWidth;
      MaxHeight = maxHeight;
    }

    internal ElementMulti(Handle handle)
      : base(handle)
    {
    }

    public ElementMulti(HsbMap elementMultiMap, Project parentProject)
      : base(elementMultiMap, parentProject)
    {
    }

    protected override void FromMap(HsbMap map)
    {
      // The base element data is read from the nested "Element" map, not from the top-level map.
      base.FromMap(map.GetMap("Element"));

      LoadElementMultiFromMap(map, this, ParentProject);
    }

    private static void LoadElementMultiFromMap(HsbMap elementMultiMap, ElementMulti elementMulti, IEntityContainer owner)
    {
      // The list is cleared first, so loading replaces any records instead of adding to them.
      elementMulti.singleElements.Clear();

      if (elementMultiMap.ContainsKey("SingleElementRef[]"))
      {
        foreach (var map in elementMultiMap.GetMap("SingleElementRef[]"))
        {
          var map2 = (HsbMap)map;
          IEnumerable<EntityProxy> entities = Enumerable.Empty<EntityProxy>();
          if (map2.ContainsKey("Handle[]"))
          {
            // Only entries of primitive type Handle become entities; each is wrapped as an
            // EntityProxy that holds the handle and the owning container.
            entities = map2.GetMap("Handle[]")
              .Where(e => e.GetMapPrimitiveType == ValidTypes.Handle)
              .Select(entity => new EntityProxy(new Handle(entity.Value.ToString()), owner));
          }

          var singleElement = new SingleElementRef(map2.GetString("Number"), entities.Cast<Entity>());
          singleElement.CoordSys = GarviNix.GetCoordSys(map2);
          // A missing "DelaySplit" key loads as false.
          singleElement.DelaySplit = map2.Get<bool>("DelaySplit", false);

          if (map2.ContainsKey("MapX[]"))
          {
            foreach (var mapX in map2.GetMap("MapX[]").GetEntries<HsbMap>("MapX"))
            {
              singleElement.SetSubMapX(mapX.GetMapName(), mapX);
            }
          }

          // The segment is set only when both "ptMin" and "ptMax" are present; with just one of
          // them, it stays unset.
          if (map2.ContainsKey("ptMin") && map2.ContainsKey("ptMax"))
          {
            singleElement.SegmentMinMax = new LineSegment(map2.GetPoint3d("ptMin"), map2.GetPoint3d("ptMax"));
          }

          elementMulti.SingleElements.Add(singleElement);
        }
      }
    }

    public override Point3dCollection GetBoundingBoxPoints()
    {
      // The fixed box is used only when all three limits are set; a zero in any of them falls back
      // to the base bounding box. The origin is moved into the local frame, and the box runs +X by
      // length, +Y by width and -Z by height. For example, with 6000, 3000 and 200, the local
      // corners span (0,0,-200) to (6000,3000,0) before the eight points are mapped back to world
      // coordinates.
      if (MaxLength != 0.0 && MaxWidth != 0.0 && MaxHeight != 0.0)
      {
        var pt = CoordSys.PtOrg;
        var inverse = CoordSys.Inverse();
        pt.TransformBy(inverse);
        var pt2 = new Point3d(pt.X + MaxLength, pt.Y + MaxWidth, pt.Z - MaxHeight);

        var pnts = new Point3dCollection {
          new Point3d(pt.X, pt2.Y, pt2.Z), new Point3d(pt2.X, pt2.Y, pt2.Z), new Point3d(pt2.X, pt.Y, pt2.Z),
          new Point3d(pt.X, pt.Y, pt2.Z), new Point3d(pt.X, pt2.Y, pt.Z), new Point3d(pt2.X, pt2.Y, pt.Z),
          new Point3d(pt2.X, pt.Y, pt.Z), new Point3d(pt.X, pt.Y, pt.Z)
        };

        pnts.TransformBy(CoordSys);

        return pnts;
      }
      else
      {
        return base.GetBoundingBoxPoints();
      }
    }

    public void AddSingleElement(Element element, CoordSys relativeLocationInMultiwall)
    {
      // The three predicates accept every beam, so all GenBeams count when bounds are measured.
      AddSingleElement(element, relativeLocationInMultiwall,
              g => true,
              g => true,
              g => true);
    }

    public void AddSingleElement(Element element, double xOffset, double yOffset, double angle)
    {
      // The y offset is measured from the bottom, because yOffSetFromTop is false.
      AddSingleElement(element, xOffset, yOffset, angle,
        g => true,
        g => true,
        g => true,
        false);
    }

    public void AddSingleElement(Element element, double xOffset, double yOffset, double angle, bool yOffSetFromTop)
    {
      AddSingleElement(element, xOffset, yOffset, angle,
        g => true,
        g => true,
        g => true,
        yOffSetFromTop);
    }

    /// <summary>
    /// Returns the largest projection of the points onto vecDir, measured from ptRef. For example,
    /// the points (1,0,0) and (5,0,0) with ref at the origin and direction X give 5. The first
    /// point seeds the result, so an all-negative set still returns its true maximum, and an empty
    /// collection returns 0.
    /// </summary>
    public double GetExtremeDistance(Point3dCollection pnts, Point3d ptRef, Vector3d vecDir)
    {
      double dDistanceResult = 0.0;
      for (int p = 0; p < pnts.Count; p++)
      {
        double dDistance = vecDir.DotProduct((Vector3d)(pnts[p] - (Vector3d)ptRef));
        if (p == 0)
        {
          dDistanceResult = dDistance;
        }
        else if (dDistance > dDistanceResult)
        {
          dDistanceResult = dDistance;
        }
      }

      return dDistanceResult;
    }

    public void AddSingleElement(Project project, string elementNumber, double gap)
    {
      // An unknown element number is ignored silently and nothing is added.
      Element element = project.GetElement(elementNumber);
      if (element == null)
      {
        return;
      }

      AddSingleElement(element, gap, 0);
    }

    public void AddSingleElement(Project project, string elementNumber, double gap, double angle)
    {
      Element element = project.GetElement(elementNumber);
      if (element == null)
      {
        return;
      }

      AddSingleElement(element, gap, angle);
    }

    /// <summary>
    /// Appends the element after the current content along this element's X axis. For example, if
    /// the existing extent ends at x = 4000 and the gap is 10, the element is placed with x offset
    /// 4010 and y offset 0. When GetBounds fails, the origin is used, so the offset is just the
    /// gap.
    /// </summary>
    public void AddSingleElement(Element element, double gap, double angle)
    {
      Point3d pSeMpt1, pSeMpt2;
      if (!GetBounds(out pSeMpt1, out pSeMpt2))
      {
        pSeMpt2 = CoordSys.PtOrg;
      }

        double xcoord = CoordSys.VecX.DotProduct((Vector3d)(pSeMpt2 - (Vector3d)CoordSys.PtOrg));
      AddSingleElement(element, gap + xcoord, 0, angle);
    }

    public void AddSingleElement(Project project, string elementNumber, double xOffset, double yOffset, double angle)
    {
      Element element = project.GetElement(elementNumber);
      if (element == null)
      {
        return;
      }

      AddSingleElement(element, xOffset, yOffset, angle);
    }

    public void AddSingleElement(Element element, double xOffset, double yOffset, double angle,
      Predicate<GenBeam> xpredicate,
      Predicate<GenBeam> ypredicate,
      Predicate<GenBeam> zpredicate,
      bool yOffSetFromTop)
    {
      // `align` maps the source element's frame onto this element's frame; `align2` adds the
      // rotation by `angle` about this element's Z axis through its origin.
      var align = CoordSys.NewAlignCoordSys(element.CoordSys.PtOrg, element.CoordSys.VecX, element.CoordSys.VecY, element.CoordSys.VecZ, CoordSys.PtOrg, CoordSys.VecX, CoordSys.VecY, CoordSys.VecZ);

      var rot = CoordSys.NewRotation(angle, CoordSys.VecZ, CoordSys.PtOrg);
      var align2 = new CoordSys(align);
      align2.TransformBy(rot);

      // Bounds come only from the GenBeams that pass the predicates. An element with none of these
      // throws, and nothing has been added at that point.
      if (!GarviNix.GetBounds(element.GetEntities<GenBeam>(), align2.Inverse(), xpredicate, ypredicate, zpredicate, out Point3d extremeMaxLow, out Point3d extremeMinHigh))
      {
        throw new InvalidOperationException("Empty element '" + element.Number + "' cannot be added to an ElementMulti.");
      }

      extremeMaxLow.TransformBy(align2);
      extremeMinHigh.TransformBy(align2);
      
      // Shifts the element so its extremeMaxLow X lands at xOffset. For example, 120 and 500 give
      // a shift of 380.
      double xOffSetTransform = -extremeMaxLow.X + xOffset;
      double yOffSetTransform = 0.0;

      if (yOffSetFromTop)
      {
        // When measuring from the top, the element's top is placed yOffset below the width. For
        // example, a width of 3000, a height of 2400, a yOffset of 100 and a low Y of 0 give a
        // shift of 500, so the element spans 500 to 2900.
        double elementHeight = extremeMinHigh.Y - extremeMaxLow.Y;

        if (MaxWidth == 0.0)
        {
          // width is unknown. Extract the width of the element directly
          GarviNix.GetDimensions(this.GetEntities<GenBeam>(), CoordSys, xpredicate, ypredicate, zpredicate, out _, out double eRefWidth, out _);
          yOffSetTransform = -extremeMaxLow.Y + eRefWidth - elementHeight - yOffset;
        }
        else
        {
          yOffSetTransform = -extremeMaxLow.Y + MaxWidth - elementHeight - yOffset;
        }
      }
      else
      {
        // From the bottom, the element's low Y edge lands at yOffset.
        yOffSetTransform = -extremeMaxLow.Y + yOffset;
      }

      // relative translation of the element to the origin of the ElementMulti
      var trans = CoordSys.NewTranslation(xOffSetTransform * CoordSys.VecX + yOffSetTransform * CoordSys.VecY);
      // The relative location is the rotation followed by the translation. The alignment is left
      // out here because the receiving overload applies it again.
      var align3 = new CoordSys(rot);
      align3.TransformBy(trans);

      AddSingleElement(element, align3, xpredicate, ypredicate, zpredicate);
    }

    public void AddSingleElement(Element element, CoordSys relativeLocationInMultiwall,
      Predicate<GenBeam> xpredicate,
      Predicate<GenBeam> ypredicate,
      Predicate<GenBeam> zpredicate)
    {
      // A null element is ignored without error.
      if (element == null)
      {
        return;
      }

      var singleElementRef = new SingleElementRef(element.Number);
      // The record's frame is this element's frame moved by the relative location.
      singleElementRef.CoordSys = new CoordSys(CoordSys);
      singleElementRef.CoordSys.TransformBy(relativeLocationInMultiwall);
      var elementCoordSys = CoordSys.NewAlignCoordSys(element.CoordSys.PtOrg, element.CoordSys.VecX, element.CoordSys.VecY, element.CoordSys.VecZ, CoordSys.PtOrg, CoordSys.VecX, CoordSys.VecY, CoordSys.VecZ);
      var transformation = new CoordSys(elementCoordSys);
      // `transformation` first aligns the source frame to this frame and then applies the relative
      // location. Every clone, MapX copy and tool goes through it.
      transformation.TransformBy(relativeLocationInMultiwall);

      foreach (var pair in element.SubMapXKeys().Select(k => new { Key = k, Value = element.SubMapX(k) }))
      {
        // The MapX maps are cloned before being transformed, so the source element's maps are not
        // changed.
        var map = pair.Value.Clone() as HsbMap;
        map.TransformBy(transformation);
        singleElementRef.SetSubMapX(pair.Key, map);
      }

      singleElements.Add(singleElementRef);

      // store the cloned Geometry of the element within the SingleElementRef
      var newEntities = new List<Entity>();
      // Maps each original handle path to its clone, so references can be redirected after all
      // clones exist. Tool entities can refer to entities cloned later in the loop, which is why
      // rewiring happens in a second pass.
      var entities = new Dictionary<string, Entity>();
      var roottoolEntities = new Dictionary<ToolEntity, IEnumerable<string>>();
      var subToolEntities = new Dictionary<ToolEntity, IEnumerable<string>>();
      var toolEntities = new List<ToolEntity>();
      foreach (var entity in element.GetEntities<Entity>())
      {
        string old = string.Empty;
        old = entity.Handle.HandlePath;
        Entity entityClone = entity.Clone() as Entity;

        var toolEntity = entityClone as ToolEntity;
        if (toolEntity != null)
        {
          toolEntities.Add(toolEntity);
          // The handle paths of the original's referenced entities and GenBeams are captured now;
          // the clones are matched to them later.
          roottoolEntities.Add(toolEntity, (entity as ToolEntity).Entities.Select(e => e.Handle.HandlePath).ToList());
          subToolEntities.Add(toolEntity, (entity as ToolEntity).GenBeams.Select(e => e.Handle.HandlePath).ToList());
        }

        entities.Add(old, entityClone);

        // Each clone is transformed and assigned to this element; the originals stay with the
        // source element.
        entityClone.TransformBy(transformation);
        
        entityClone.AssignTo(this);
        newEntities.Add(entityClone);
      }

      singleElementRef.EntitiesFromMultiElementBuild = newEntities.ToArray();

      // The record's min/max segment is measured on the cloned GenBeams in the record's own frame,
      // filtered by the same predicates.
      if (!GarviNix.GetBounds(newEntities.Where(e => e is GenBeam).Cast<GenBeam>(), singleElementRef.CoordSys, xpredicate, ypredicate, zpredicate, out Point3d ptMin, out Point3d ptMax))
      {
        throw new InvalidOperationException("Empty element '" + element.Number + "' cannot be added to an ElementMulti.");
      }

      singleElementRef.SegmentMinMax = new LineSegment(ptMin, ptMax);

      // References to the source element itself resolve to this element during rewiring.
      entities.Add(element.Handle.HandlePath, this); // Remember handle of old root

      foreach (var toolEntity in toolEntities)
      {
        IEnumerable<string> subEntitiesStrings;
        if (roottoolEntities.TryGetValue(toolEntity, out subEntitiesStrings))
        {
          foreach (var entity in subEntitiesStrings)
          {
            Entity oldEntity;
            // Only references whose handle path was cloned are re-added; others are dropped from
            // the clone's lists.
            if (entities.TryGetValue(entity, out oldEntity))
            {
              toolEntity.Entities.Add(oldEntity);
            }
          }
        }

        if (subToolEntities.TryGetValue(toolEntity, out subEntitiesStrings))
        {
          foreach (var entity in subEntitiesStrings)
          {
            Entity oldEntity;
            if (entities.TryGetValue(entity, out oldEntity))
            {
              // Entries that did not clone to a GenBeam are skipped for the GenBeams list.
              GenBeam genBeam = oldEntity as GenBeam;
              if (genBeam != null)
              {
                toolEntity.GenBeams.Add(genBeam);
              }
            }
          }
        }
      }

      foreach (var tool in element.Tools)
      {
        string old = null;
        if (tool.ToolEntity != null)
        {
          old = tool.ToolEntity.Handle.HandlePath;
        }

        ElementTool cpy = tool.Clone() as ElementTool;

        Entity entity;
        // The tool copy is pointed at the cloned tool entity when its original was cloned;
        // otherwise it keeps whatever ToolEntity its Clone gave it.
        if (old != null && entities.TryGetValue(old, out entity))
        {
          cpy.ToolEntity = entity as ToolEntity;
        }

        cpy.TransformBy(transformation);
        this.Tools.Add(cpy);
      }
    }

    public override void TransformBy(CoordSys coordSys)
    {
      base.TransformBy(coordSys);
      // Each record moves with the element, so stored frames and segments stay consistent with the
      // geometry.
      singleElements.ForEach(sw => sw.TransformBy(coordSys));
    }

    public override void TransformBy(Vector3d vector)
    {
      base.TransformBy(vector);
      singleElements.ForEach(sw => sw.TransformBy(vector));
    }

    /// <summary>
    /// A value of 0 means the length is not set; the bounding box and the top-based y placement
    /// check for this.
    /// </summary>
    [UnitType(UnitType.Length)]
    public double MaxLength // in the u-direction (x)
    {
      get;
      set;
    }

    [UnitType(UnitType.Length)]
    public double MaxWidth // in the v-direction (y)
    {
      get;
      set;
    }

    [UnitType(UnitType.Length)]
    public double MaxHeight // in the w-direction (z)
    {
      get;
      set;
    }

    public SingleElementRefCollection SingleElements
    {
      get
      {
        return this.singleElements;
      }
    }

    public override HsbMap ToMap()
    {
      var map = new HsbMap(MapType.Object);
      map.Add(base.ToMap());

      if (ParentProject.ExportConfiguration.IsEntityContentExcluded(typeof(ElementMulti)))
        map.Add("IgnoreContent", true);

      // Writes the fixed "MAV" entry with the value 1.
      map.Add("MAV", 1);

      var singleElementMap = new HsbMap(MapType.Object);
      foreach (var single in singleElements)
      {
        var singleMap = single.ToMap();
        // Each record's map takes this element's unit system.
        singleMap.UnitSystem = UnitSystem;
        singleElementMap.Add(singleMap);
      }

      map.Add("SingleElementRef[]", singleElementMap);

      map.Key = "ElementMulti";
      map.UnitSystem = UnitSystem;

      return map;
    }

    /// <summary>
    /// Returns the first record whose cloned entities contain the entity, or null when none does.
    /// </summary>
    public SingleElementRef GetSingleElementRefForEntity(Entity entity)
    {
      foreach (SingleElementRef singleElement in singleElements)
      {
        if (singleElement.EntitiesFromMultiElementBuild.Contains(entity))
        {
          return singleElement;
        }
      }

      return null;
    }

    public override object Clone()
    {
      // The copy gets a fresh Handle, so it does not share an identity with this element.
      ElementMulti cpy = new ElementMulti(new Handle());

      CopyMembersTo(cpy);

      // The record collection is cloned rather than shared, and the three limits are copied as
      // values.
      cpy.singleElements = SingleElements == null ? null : SingleElements.Clone() as SingleElementRefCollection;
      cpy.MaxHeight = MaxHeight;
      cpy.MaxLength = MaxLength;
      cpy.MaxWidth = MaxWidth;

      return cpy;
    }
  }
}
