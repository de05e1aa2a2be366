/*
 * Models a script instance placed in the model and moves it to and from an HsbMap dictionary. The
 * map-based load reads the base ToolEnt data from a nested "ToolEnt" submap.
 * LoadTslInstanceFromMap then fills the origin, both coordinate systems, the descriptive fields,
 * grip points, the custom map, typed properties, displays, export objects and "U_" variables.
 * ToMap writes the same data back under matching keys, and Clone copies it into a fresh instance.
 * TslProperty is the indexed, named base for script properties, and TslIntegerProperty adds an
 * optional list of allowed values. TslPropertyCollection holds these properties and looks them up
 * by a name that tolerates spaces and underscores.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using lordaLio.Collections;
using lordaLio.Geometry;

namespace lordaLio.BraneFen
{
    /// <summary>
    /// Represents an instance of a script placed in the model.
    /// </summary>
    public class TslInstance : ToolEntity, garviNix.Model.INumberedObject, ILocatable
    {
        /// <summary>
        /// Kept apart from CoordSys and moved with it in TransformBy. Its value also places the ECS
        /// fallback origin when a map has no ECS keys.
        /// </summary>
        private Point3d origin;
        /// <summary>
        /// Stays null unless the loaded map held at least one string entry whose key starts with
        /// "U_". ToMap and Clone skip it while it is null.
        /// </summary>
        private IDictionary<string, string> userDefinedVariables;
        private TslPropertyCollection properties = new TslPropertyCollection();
        private Point3dCollection gripPoints = new Point3dCollection();

        #region Dictionary Map Members

        /// <summary>
        /// Set only when the loaded map has a "DxaExportObject[]" entry. ToMap writes it back as it
        /// is, and only Clone makes a copy of it.
        /// </summary>
        protected HsbMap DxaExportObjects { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Chains to the handle constructor with Handle.NullHandle, so a new instance gets world
        /// coordinate systems and empty strings. Clone starts from this state.
        /// </summary>
        public TslInstance()
            : this(Handle.NullHandle)
        {
        }

        /// <summary>
        /// Filters Properties by runtime type, so a subclass of T also matches. Results keep the
        /// collection's order and come back in a new list on each call. The local list hides the
        /// field of the same name.
        /// </summary>
        public IEnumerable<T> GetProperties<T>() where T : TslProperty
        {
            var properties = new List<T>();

            this.Properties.ForEach(p =>
                                        {
                                            if (p is T)
                                                properties.Add(p as T);
                                        }
                );

            return properties;
        }

        #endregion

        #region MEMBERS

        /// <summary>
        /// PosNum starts at -1 and ScriptName stays null, so IsValid returns false until a script
        /// name is assigned.
        /// </summary>
        public TslInstance(Handle handle)
            : base(handle)
        {
            CoordSys = CoordSys.NewWorld();
            ECS = CoordSys.NewWorld();
            Origin = Point3d.WorldOrigin;
            this.Description = string.Empty;
            this.Notes = string.Empty;
            this.PosNum = -1;
            this.PosNumText = string.Empty;
            this.SolidState = string.Empty;
            this.Originator = string.Empty;
            this.Material = string.Empty;
            this.Model = string.Empty;
        }

        #endregion

        #region CONSTRUCTION

        public TslInstance(HsbMap tslMap, Project parentProject)
            : base(tslMap, parentProject)
        {
        }

        /// <summary>
        /// The base members live in a nested "ToolEnt" submap, so only that submap goes to the
        /// base. The instance's own keys are then read from the outer map, which is why the base
        /// load must run first.
        /// </summary>
        protected override void FromMap(lordaLio.Collections.HsbMap map)
        {
            base.FromMap(map.GetMap("ToolEnt"));
            LoadTslInstanceFromMap(map, this);
        }

        /// <summary>
        /// This functions assumes that a ToolEnt has already been loaded from tslMap 
        /// </summary>
        /// <param name="tslMap"></param>
        /// <param name="tsl"></param>
        internal static void LoadTslInstanceFromMap(HsbMap tslMap, TslInstance tsl)
        {
            var scriptName = tslMap.GetString("ScriptName");
            // Origin must be set before the ECS fallback below, because that fallback reads the
            // origin field.
            tsl.Origin = tslMap.GetPoint3d("ptOrg");

            tsl.CoordSys = new CoordSys(tslMap.GetPoint3d("ptOrgUcs"), tslMap.GetVector3d("vecXUcs"),
                                        tslMap.GetVector3d("vecYUcs"), tslMap.GetVector3d("vecZUcs"));

            // The stored ECS is used only when all four of its keys exist. Maps without them get a
            // simulated ECS instead.
            if (tslMap.ContainsKey("ptOrgEcs") && tslMap.ContainsKey("vecXEcs") && tslMap.ContainsKey("vecYEcs") &&
                tslMap.ContainsKey("vecZEcs"))
            {
                tsl.ECS = new CoordSys(tslMap.GetPoint3d("ptOrgEcs"), tslMap.GetVector3d("vecXEcs"),
                                       tslMap.GetVector3d("vecYEcs"), tslMap.GetVector3d("vecZEcs"));
            }
            else
            {
                // The fallback copies the UCS axes and moves the copy's origin to ptOrg. For
                // example, a UCS at (0,0,0) with ptOrg (100,50,0) gives an ECS with the same axes
                // placed at (100,50,0).
                tsl.ECS = tsl.CoordSys.Clone() as CoordSys;
                tsl.ECS.PtOrg = tsl.origin;
            }

            tsl.ScriptName = scriptName;
            tsl.Description = tslMap.GetString("DESCRIPTION");
            tsl.Notes = tslMap.GetString("NOTES");
            tsl.PosNum = tslMap.GetInt("POSNUM");
            tsl.PosNumText = tslMap.GetString("POSNUMTEXT");
            // Only a stored value of exactly 1 gives true. A value of 2 or 0 both give false.
            tsl.ExportToDxi = tslMap.GetInt("BEXPORTTODXI") == 1;
            tsl.ElementToExportWith = tslMap.GetHandle("ElementToExportWith");
            // Get with a default lets older maps without these keys load as 0 or an empty string.
            tsl.Volume = tslMap.Get<double>("VOLUME", 0d);
            tsl.SolidState = tslMap.Get<string>("STRSOLIDSTATE", string.Empty);
            tsl.Material = tslMap.Get<string>("Material", string.Empty);
            tsl.Model = tslMap.Get<string>("Model", string.Empty);
            tsl.Originator = tslMap.Get<string>("Originator", string.Empty);

            // When "Point3d[]" is absent, the current grip points are left alone. When it is
            // present but its map name is not "GripPoints" (any case), the list ends up empty.
            // Entries that are not Point3d are skipped.
            if (tslMap.ContainsKey("Point3d[]"))
            {
                tsl.GripPoints.Clear();
                var gripPointsMap = tslMap.GetMap("Point3d[]");
                if (gripPointsMap.GetMapName().Equals("GripPoints", StringComparison.OrdinalIgnoreCase))
                {
                    foreach (var gripPoint in gripPointsMap)
                    {
                        if (gripPoint.GetMapPrimitiveType == ValidTypes.Point3d)
                            tsl.GripPoints.Add((Point3d)gripPoint.Value);
                    }
                }
            }
            if (tslMap.ContainsKey("MAP"))
            {
                // The custom map is cloned, so later edits to the instance do not reach the source
                // map.
                tsl.Map = tslMap.GetMap("MAP").Clone() as HsbMap;
            }
            // Properties are cleared first, so loading the same instance twice does not add
            // duplicates.
            tsl.properties.Clear();
            if (tslMap.ContainsKey("PROPINT[]"))
            {
                // GetTslProperty chooses the property type from each child's own key, not from the
                // name of the list holding it.
                var propertyList = GetTslProperty(tslMap.GetMap("PROPINT[]"));
                if (propertyList.Count > 0)
                    tsl.Properties.AddRange(propertyList);
            }
            if (tslMap.ContainsKey("PROPSTRING[]"))
            {
                var propertyList = GetTslProperty(tslMap.GetMap("PROPSTRING[]"));
                if (propertyList.Count > 0)
                    tsl.Properties.AddRange(propertyList);
            }
            if (tslMap.ContainsKey("PROPDOUBLE[]"))
            {
                var propertyList = GetTslProperty(tslMap.GetMap("PROPDOUBLE[]"));
                if (propertyList.Count > 0)
                    tsl.Properties.AddRange(propertyList);
            }
            // Each top-level "U_" key becomes a TslUserKeyProperty. The raw string values are also
            // kept separately in userDefinedVariables further down.
            if (tslMap.GetEntries<string>(mapentry => mapentry.Key.ToUpper().StartsWith("U_"), false).Count() > 0)
            {
                var propertyList = GetUserProperty(tslMap);
                if (propertyList.Count > 0)
                    tsl.Properties.AddRange(propertyList);
            }
            //Sort the property list based on the entry order that was used when the tsl instance was created.
            tsl.Properties.Sort((p1, p2) => p1.LineNumber.CompareTo(p2.LineNumber));

            if (tslMap.ContainsKey("Display[]"))
            {
                // Each "Display" child is built with this instance as its owner and appended to
                // Displays.
                var displayMaps = tslMap.GetMap("Display[]").GetEntries<HsbMap>("Display");

                foreach (var displayMap in displayMaps)
                {
                    var display = new Display(displayMap, tsl);
                    tsl.Displays.Add(display);
                }
            }

            if (tslMap.ContainsKey("DxaExportObject[]"))
            {
                // The submap is stored by reference, not copied.
                tsl.DxaExportObjects = tslMap.GetMap("DxaExportObject[]");
            }

            // Only string-typed "U_" entries are kept here. The dictionary ignores case, so keys
            // that differ only in case collapse into one, and the last one read wins. ToMap writes
            // these entries back as top-level values.
            var userDefinedEntries = tslMap.Where(e => e.GetMapPrimitiveType == ValidTypes.String && e.Key.StartsWith("U_", StringComparison.OrdinalIgnoreCase));
            if (userDefinedEntries.Any())
            {
                tsl.userDefinedVariables = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                foreach (var varMapEntry in userDefinedEntries) tsl.userDefinedVariables[varMapEntry.Key] = varMapEntry.Value.ToString();
            }
        }

        /// <summary>
        /// Every child of the list must be an HsbMap, or the cast throws. Keys are compared in
        /// upper case, so "PropInt" and "PROPINT" both match. Children with any other key are
        /// skipped.
        /// </summary>
        private static TslPropertyCollection GetTslProperty(HsbMap tslPropertyMap)
        {
            var tslPropertyList = new TslPropertyCollection();
            using (var mapEnum = tslPropertyMap.GetEnumerator())
            {
                while (mapEnum.MoveNext())
                {
                    HsbMap propertyMap = (HsbMap)mapEnum.Current;

                    if (propertyMap.Key.ToUpper().Equals("PROPINT"))
                        tslPropertyList.Add(GetIntProperty(propertyMap));

                    else if (propertyMap.Key.ToUpper().Equals("PROPDOUBLE"))
                        tslPropertyList.Add(GetDoubleProperty(propertyMap));

                    else if (propertyMap.Key.ToUpper().Equals("PROPSTRING"))
                        tslPropertyList.Add(GetStringProperty(propertyMap));
                }
            }
            return tslPropertyList;
        }

        /// <summary>
        /// Each "U_" entry, of any value type, gets the next user index in enumeration order. The
        /// first gets 0 and the next gets 1. Values are stored as their ToString text.
        /// </summary>
        private static TslPropertyCollection GetUserProperty(HsbMap propertyMap)
        {
            var tslPropertyList = new TslPropertyCollection();
            int userIndex = 0;
            using (var mapEnum = propertyMap.GetEnumerator())
            {
                while (mapEnum.MoveNext())
                {
                    var property = mapEnum.Current;


                    if (property.Key.ToUpper().StartsWith("U_"))
                    {
                        var newProperty = new TslUserKeyProperty(property.Key, userIndex);
                        newProperty.Value = property.Value.ToString();
                        userIndex++;
                        tslPropertyList.Add(newProperty);
                    }
                }
            }
            return tslPropertyList;
        }

        #endregion

        #region Get TslProperty

        /// <summary>
        /// Reads the same keys that TslProperty.ToImportModelX and this class's ToImportModelX
        /// write, so a saved integer property loads back with the same index, value, enum index and
        /// line number.
        /// </summary>
        private static TslIntegerProperty GetIntProperty(HsbMap propertyMap)
        {
            var name = propertyMap.GetString("STRNAME");
            var description = propertyMap.GetString("STRDESC");
            var index = propertyMap.GetInt("NINDEX");
            var value = propertyMap.GetInt("LVALUE");
            var enumIndex = propertyMap.GetInt("NENUMINDEX");
            var lineNumber = propertyMap.GetInt("NLINENR");
            return new TslIntegerProperty(name, index, description)
                       {
                           Value = value,
                           EnumIndex = enumIndex,
                           LineNumber = lineNumber
                       };
        }

        private static TslDoubleProperty GetDoubleProperty(HsbMap propertyMap)
        {
            var name = propertyMap.GetString("STRNAME");
            var description = propertyMap.GetString("STRDESC");
            var index = propertyMap.GetInt("NINDEX");
            UnitType unitType;
            // The unit type found on the stored double is passed back through the out parameter
            // and kept on the property.
            var value = propertyMap.GetDouble("DVALUE", out unitType);
            var enumIndex = propertyMap.GetInt("NENUMINDEX");
            var lineNumber = propertyMap.GetInt("NLINENR");
            return new TslDoubleProperty(name, index, description)
                       {
                           Value = value,
                           EnumIndex = enumIndex,
                           LineNumber = lineNumber,
                           UnitType = unitType
                       };
        }

        /// <summary>
        /// Mirrors GetIntProperty but reads the value from "STRVALUE".
        /// </summary>
        private static TslStringProperty GetStringProperty(HsbMap propertyMap)
        {
            var name = propertyMap.GetString("STRNAME");
            var description = propertyMap.GetString("STRDESC");
            var index = propertyMap.GetInt("NINDEX");
            var value = propertyMap.GetString("STRVALUE");
            var enumIndex = propertyMap.GetInt("NENUMINDEX");
            var lineNumber = propertyMap.GetInt("NLINENR");
            return new TslStringProperty(name, index, description)
                       {
                           Value = value,
                           EnumIndex = enumIndex,
                           LineNumber = lineNumber
                       };
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the originator. This proberty applies to instances of TslInstance, Module, Contour, etc..
        /// </summary>
        /// <value>The originator</value>
        public string Originator { get; set; }

        /// <summary>
        /// Gets or sets the model. This proberty applies to instances of TslInstance, Module, Contour, etc..
        /// </summary>
        /// <value>The model</value>
        public string Model { get; set; }

        /// <summary>
        /// Gets or sets the material. This proberty applies to instances of TslInstance, Module, Contour, etc..
        /// </summary>
        /// <value>The material</value>
        public string Material { get; set; }

        /// <summary>
        /// Read-only reference: callers change the contents, and only Clone swaps in a new
        /// collection.
        /// </summary>
        public Point3dCollection GripPoints
        {
            get { return gripPoints; }
        }

        public String ScriptName { get; set; }

        public string Description { get; set; }

        public string Notes { get; set; }

        [UnitType(UnitType.Volume)]
        public double Volume { get; set; }

        public string SolidState { get; set; }

        /// <summary>
        /// -1 is the value given by the handle constructor.
        /// </summary>
        public int PosNum { get; set; }

        public bool ExportToDxi { get; set; }

        public string ElementToExportWith { get; set; }

        public string PosNumText { get; set; }

        public CoordSys CoordSys { get; set; }

        /// <summary>
        /// Dynamic System used by script to recalculate transformations after running TransformBy or changing submap.
        /// </summary>
        /// <remarks>
        /// This is useful in legacy where the changes to the model where recorded by tsl per model, but in the application,
        /// we only know the tsl instance informations. 
        /// </remarks>
        public CoordSys ECS { get; set; }

        /// <summary>
        /// Gets the Origion of the script instance.
        /// </summary>
        /// <remarks>
        /// Instances from older versions of the database don't have and origin or an ECS. 
        /// In that case, an ECS is simulated from the coord sys and the origin.
        /// Origin is kept as variable because CoordSys is mutable.
        /// Origin property is mapped in the tslInstance dictionary.
        /// </remarks>
        public Point3d Origin
        {
            get { return origin; }
            // Only stores the point. CoordSys and ECS are not moved with it.
            set
                {
                    
                    origin = value;
                }
        }

        public TslPropertyCollection Properties
        {
            get { return properties; }
        }

        protected override bool MapDisplaysInTslInst { get { return true; } }
        #endregion

        #region FUNCTIONS

        /// <summary>
        /// The same transform goes to the base, CoordSys, origin, grip points and ECS. Leaving any
        /// of them out would put the saved ptOrg, grip points and ECS out of step with each other.
        /// </summary>
        public override void TransformBy(CoordSys coordSys)
        {
            base.TransformBy(coordSys);
            CoordSys.TransformBy(coordSys);
            origin.TransformBy(coordSys);
            gripPoints.TransformBy(coordSys);
            ECS.TransformBy(coordSys);
        }

        /// <summary>
        /// Vector overload of the same rule, so a translation moves every position held by the
        /// instance.
        /// </summary>
        public override void TransformBy(Vector3d vector)
        {
            base.TransformBy(vector);
            CoordSys.TransformBy(vector);
            origin.TransformBy(vector);
            ECS.TransformBy(vector);
            gripPoints.TransformBy(vector);
        }

        /// <summary>
        /// An instance is valid exactly when it has a non-null, non-empty ScriptName.
        /// </summary>
        public override bool IsValid()
        {
            return !string.IsNullOrEmpty(ScriptName);
        }

        /// <summary>
        /// Entries whose keys begin, case-sensitively, with PROPINT, PROPDOUBLE or PROPSTRING
        /// become nameless properties. The rest of the key is parsed as the index, and each
        /// property is appended to Properties without replacing one already there. For example,
        /// "PROPDOUBLE3" holding 2.5 adds a TslDoubleProperty with index 3 and value 2.5. All other
        /// entries are cloned into the returned list map. A suffix that is not a number throws
        /// FormatException, and a value of the wrong type throws InvalidCastException.
        /// </summary>
        public HsbMap SetPropertiesFromMap(HsbMap map)
        {
            var resultMap = new HsbMap(MapType.List);
            resultMap.UnitSystem = this.UnitSystem;
            foreach (var entry in map)
            {
                TslProperty tslProperty = null;

                if (entry.Key.StartsWith("PROPINT"))
                {
                    int propertyIndex = Int32.Parse(entry.Key.Substring("PROPINT".Length));
                    tslProperty = new TslIntegerProperty("", propertyIndex);
                    tslProperty.Value = (int)entry.Value;
                }
                else if (entry.Key.StartsWith("PROPDOUBLE"))
                {
                    int propertyIndex = Int32.Parse(entry.Key.Substring("PROPDOUBLE".Length));
                    tslProperty = new TslDoubleProperty("", propertyIndex);
                    tslProperty.Value = (double)entry.Value;
                }
                else if (entry.Key.StartsWith("PROPSTRING"))
                {
                    int propertyIndex = Int32.Parse(entry.Key.Substring("PROPSTRING".Length));
                    tslProperty = new TslStringProperty("", propertyIndex);
                    tslProperty.Value = (string)entry.Value;
                }

                if (tslProperty != null)
                    this.properties.Add(tslProperty);
                else
                    resultMap.Add(entry.Clone() as HsbMapEntry);
            }
            return resultMap;
        }

        /// <summary>
        /// Builds up to three lists with upper-case keys, each added only when it is non-empty. An
        /// instance with no typed properties yields an empty map.
        /// </summary>
        public HsbMap GetPropertyMap()
        {
            var propertiesMap = new HsbMap();
            var propIntMap = new HsbMap(MapType.List);
            foreach (var prop in this.GetProperties<TslIntegerProperty>())
            {
                propIntMap.Add(prop.ToImportModelX());
            }

            if (propIntMap.Count > 0) propertiesMap.Add("PROPINT[]", propIntMap);

            var propDoubleMap = new HsbMap(MapType.List);
            foreach (var prop in this.GetProperties<TslDoubleProperty>())
            {
                propDoubleMap.Add(prop.ToImportModelX());
            }
            if (propDoubleMap.Count > 0) propertiesMap.Add("PROPDOUBLE[]", propDoubleMap);

            var propStringMap = new HsbMap(MapType.List);
            foreach (var prop in this.GetProperties<TslStringProperty>())
            {
                propStringMap.Add(prop.ToImportModelX());
            }

            if (propStringMap.Count > 0) propertiesMap.Add("PROPSTRING[]", propStringMap);

            return propertiesMap;
        }

        #endregion

        /// <summary>
        /// Writes every key the loader reads. The ECS is always written, so a reload uses the
        /// stored ECS rather than the fallback.
        /// </summary>
        public override HsbMap ToMap()
        {
            var resultMap = new HsbMap(MapType.Object);
            resultMap.UnitSystem = this.UnitSystem;

            resultMap.Add("MAV", 1);
            resultMap.Add("ScriptName", this.ScriptName, false);
            resultMap.Add("ptOrg", this.Origin, TransformationType.Transformable);

            resultMap.Add("ptOrgUcs", this.CoordSys.PtOrg, TransformationType.Transformable);
            resultMap.Add("vecXUcs", this.CoordSys.VecX, ScaleType.FixedSize);
            resultMap.Add("vecYUcs", this.CoordSys.VecY, ScaleType.FixedSize);
            resultMap.Add("vecZUcs", this.CoordSys.VecZ, ScaleType.FixedSize);

            resultMap.Add("ptOrgEcs", this.ECS.PtOrg, TransformationType.Transformable);
            resultMap.Add("vecXEcs", this.ECS.VecX, ScaleType.FixedSize);
            resultMap.Add("vecYEcs", this.ECS.VecY, ScaleType.FixedSize);
            resultMap.Add("vecZEcs", this.ECS.VecZ, ScaleType.FixedSize);

            resultMap.Add("Description", this.Description, false);
            resultMap.Add("Notes", this.Notes, false);
            resultMap.Add("PosNum", this.PosNum);
            resultMap.Add("PosNumText", this.PosNumText, false);
            // Stored as 1 or 0 to match the loader's test for exactly 1.
            resultMap.Add("bExportToDxi", this.ExportToDxi ? 1 : 0);
            resultMap.Add("ElementToExportWith", this.ElementToExportWith, true);
            resultMap.Add("Volume", this.Volume, UnitType.Volume);
            resultMap.Add("strSolidState", this.SolidState);
            resultMap.Add("Material", this.Material);
            resultMap.Add("Originator", this.Originator);
            resultMap.Add("Model", this.Model);

            // User variables go back as top-level entries with their original keys, which is where
            // the loader looked for them.
            if (userDefinedVariables != null)
            {
                foreach (var variable in userDefinedVariables)
                {
                    resultMap.Add(variable.Key, variable.Value);
                }
            }

            // The base map is added as a nested entry, matching FromMap, which reads the base data
            // from a submap.
            resultMap.Add(base.ToMap()); //Add the tool ent map

            if (Map != null)
                resultMap.Add("Map", (this.Map as HsbMapEntry).Clone() as HsbMap);

            // These property lists use mixed-case keys. GetTslProperty matches child keys in upper
            // case, so this output can be loaded again.
            var propInts = new HsbMap(MapType.List);
            foreach (var prop in this.GetProperties<TslIntegerProperty>())
            {
                propInts.Add(prop.ToImportModelX());
            }
            if (propInts.Count > 0) resultMap.Add("PropInt[]", propInts);

            var propDoubles = new HsbMap(MapType.List);
            foreach (var prop in this.GetProperties<TslDoubleProperty>())
            {
                propDoubles.Add(prop.ToImportModelX());
            }
            if (propDoubles.Count > 0) resultMap.Add("PropDouble[]", propDoubles);

            var propStrings = new HsbMap(MapType.List);
            foreach (var prop in this.GetProperties<TslStringProperty>())
            {
                propStrings.Add(prop.ToImportModelX());
            }

            if (propStrings.Count > 0) resultMap.Add("PropString[]", propStrings);

            // Grip points are written only when present. A reload with no "Point3d[]" entry then
            // keeps whatever grip points the target already has.
            if (this.GripPoints.Count > 0)
            {
                var gripPointsMap = new HsbMap(MapType.List);
                gripPointsMap.SetMapName("gripPoints");
                foreach (Point3d point in this.GripPoints)
                {
                    // Each point is stored under "PT" as transformable, so transforming the map
                    // moves the points too.
                    gripPointsMap.Add("PT", point, TransformationType.Transformable);
                }
                resultMap.Add("Point3d[]", gripPointsMap);
            }
            // Each display writes its own map, and the list is added only when there is at least
            // one display.
            if (this.Displays.Count > 0)
            {
                var tslDisplayMap = new HsbMap("Display[]");
                foreach (var display in this.Displays)
                {
                    tslDisplayMap.Add(display.ToMap());
                }
                resultMap.Add(tslDisplayMap);
            }

            if (DxaExportObjects != null)
            {
                resultMap.Add("DxaExportObject[]", DxaExportObjects);
            }
            // The key is set last so the whole map is identified as "TslInst". UnitSystem is
            // assigned again at the end.
            resultMap.Key = "TslInst";
            resultMap.UnitSystem = UnitSystem;
            return resultMap;
        }

        /// <summary>
        /// Builds a fresh instance, lets the base copy its members, then deep-copies the custom
        /// map, properties, grip points, CoordSys, ECS and export objects. This keeps a transform
        /// on the copy from moving the original.
        /// </summary>
        public override object Clone()
        {
            var theTsl = new TslInstance();
            this.CopyMembersTo(theTsl);

            theTsl.Map = this.Map == null ? null : this.Map.Clone() as HsbMap;
            theTsl.properties = this.properties == null ? null : this.properties.Clone() as TslPropertyCollection;
            theTsl.origin = this.origin;
            theTsl.PosNum = this.PosNum;
            theTsl.gripPoints = this.gripPoints.Clone() as Point3dCollection;
            theTsl.Description = this.Description;
            theTsl.ScriptName = this.ScriptName;
            theTsl.PosNumText = this.PosNumText;
            theTsl.CoordSys = this.CoordSys.Clone() as CoordSys;
            theTsl.Originator = this.Originator;
            theTsl.Material = this.Material;
            theTsl.Model = this.Model;
            theTsl.Notes = this.Notes;
            theTsl.ECS = this.ECS.Clone() as CoordSys;
            if (DxaExportObjects != null)
            {
                theTsl.DxaExportObjects = (HsbMap)DxaExportObjects.Clone();
            }

            if (userDefinedVariables != null)
            {
                // The copy uses the same case-insensitive comparer as the loader, so lookups
                // behave the same.
                theTsl.userDefinedVariables = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                foreach (var varEntry in userDefinedVariables)
                    theTsl.userDefinedVariables[varEntry.Key] = varEntry.Value;
            }
            return theTsl;
        }
    }

    /// <summary>
    /// Integer script property with an optional list of allowed values. EnumIndex is refreshed from
    /// that list when XML is written.
    /// </summary>
    public class TslIntegerProperty : TslProperty
    {
        /// <summary>
        /// Null when no list was given. Both the constructor and SetPropertyValues store their own
        /// array, so later changes to the caller's array do not show here.
        /// </summary>
        private int[] propertyValues;
        
        /// <summary>
        /// The description defaults to the name.
        /// </summary>
        public TslIntegerProperty(string name, int index) : this(name, index, name)
        {
        }
        /// <summary>
        /// Value stays null here, while the value-list constructors set it to 0.
        /// </summary>
        public TslIntegerProperty(string name, int index, string description)
            : base(name, index, description)
        {
            this.Type = typeof(int);
        }
            
            
        public TslIntegerProperty(string name, int index, int[] propertyValues) : this(name, index, propertyValues, name)
        {
        }

        /// <summary>
        /// A null list leaves propertyValues null, which Clone and GetXML read as having no list.
        /// </summary>
        public TslIntegerProperty(string name, int index, int[] propertyValues, string description) : base(name, index, description)
        {
            var newValues = new List<int>();
            if (propertyValues != null)
            {
                newValues.AddRange(propertyValues);
                this.propertyValues = newValues.ToArray();
            }

            this.Type = typeof (int);
            Value = 0;
        }

        public int[] PropertyValues
        {
            get { return propertyValues; }
        }

        /// <summary>
        /// A null sequence throws ArgumentNullException from ToArray.
        /// </summary>
        public void SetPropertyValues(IEnumerable<int> values)
        {
            this.propertyValues = values.ToArray();
        }

        /// <summary>
        /// Convert.ToBoolean of a null result gives false, so this runs only with a non-empty list.
        /// For the list {10, 20, 30} and Value 20, EnumIndex becomes 1. A value not in the list
        /// sets -1. Calling this changes EnumIndex on the property itself.
        /// </summary>
        internal override XmlNode GetXML(XmlDocument doc)
        {
            if (Convert.ToBoolean(this.PropertyValues?.Any()))
                EnumIndex = Array.FindIndex(PropertyValues, x => x == Convert.ToInt32(Value));

            var node = doc.CreateElement("PROPINT");
            node.Attributes.Append(this.CreateXmlAttribute(doc, "nVersion", Version.ToString()));
            node.Attributes.Append(this.CreateXmlAttribute(doc, "nIndex", this.Index.ToString()));
            node.Attributes.Append(this.CreateXmlAttribute(doc, "strName", Name));
            node.Attributes.Append(this.CreateXmlAttribute(doc, "lValue", Value.ToString()));
            node.Attributes.Append(this.CreateXmlAttribute(doc, "strDesc", this.Description));
            node.Attributes.Append(this.CreateXmlAttribute(doc, "nEnumIndex", EnumIndex.ToString()));
            node.Attributes.Append(this.CreateXmlAttribute(doc, "nLineNr", this.LineNumber.ToString()));

            return node;
        }

        /// <summary>
        /// Value must hold a boxed int, or the cast throws. Version is carried over as well.
        /// </summary>
        public override object Clone()
        {
            TslProperty newTri;
            // The allowed values are copied whenever a value list is present or EnumIndex is not
            // -1. LineNumber is copied as well.
            if (HasEnumValue || propertyValues != null)
                newTri = new TslIntegerProperty(Name, Index, propertyValues, this.Description);
            else
                newTri = new TslIntegerProperty(Name, Index, this.Description);

            newTri.EnumIndex = this.EnumIndex;
            newTri.LineNumber = this.LineNumber;
            newTri.Value = (int)this.Value;
            newTri.Version = Version;
            return newTri;
        }

        /// <summary>
        /// Adds LVALUE, plus a "Values[]" list when one is set, to the shared fields. The key is
        /// set to "PROPINT" so the loader can recognise it. Unlike GetXML, EnumIndex is written as
        /// it stands.
        /// </summary>
        public override HsbMap ToImportModelX()
        {
            var resultMap = base.ToImportModelX();
            resultMap.Add("LVALUE", (int)Value);
            if (Convert.ToBoolean(this.PropertyValues?.Any()))
            {
                var values = new HsbMap();
                foreach (var value in this.PropertyValues)
                {
                    values.Add("Value", value);
                }
                resultMap.SetAddMap("Values[]", values);
            }
            resultMap.Key = "PROPINT";
            return resultMap;
        }
    }

    /// <summary>
    /// Base for indexed, named script properties. Name, index and description are fixed at
    /// construction, while Value, EnumIndex, LineNumber and Version can change.
    /// </summary>
    public abstract class TslProperty : ICloneable
    {
        private Type type;
        private string name;
        private string description;
        private int index;
        /// <summary>
        /// -1 means no value was chosen from a list, and HasEnumValue tests this.
        /// </summary>
        private int enumIndex = -1;

        /// <summary>
        /// Version starts at 1 and the description starts empty, unless the three-argument
        /// constructor replaces it.
        /// </summary>
        public TslProperty(string name, int index)
        {
            description = string.Empty;
            // Index of the property
            this.index = index;
            // name of the property
            this.name = name;
            Version = 1;
        }

        public TslProperty(string name, int index, string description) : this(name, index)
        {
            this.description = description;
        }

        internal abstract XmlNode GetXML(XmlDocument doc);

        public abstract object Clone();

        /// <summary>
        /// Represents the value of the TslProperty
        /// </summary>
        public Object Value { get; set; }

        /// <summary>
        /// Indicates whether the property has a predefined value chosen from a list, i.e. the enum index is not -1.
        /// </summary>
        public bool HasEnumValue
        {
            get { return (EnumIndex != -1); }
        }

        public int LineNumber { get; set; }

        public int Version { get; set; }

        public Type Type { get { return this.type; } protected set { this.type = value; } }

        /// <summary>
        /// Index of the property
        /// </summary>
        public int Index { get { return this.index; } }

        public int EnumIndex { get { return this.enumIndex; } set { this.enumIndex = value; } }

        public string Name
        {
            get { return this.name; }
        }

        public string Description
        {
            get { return this.description; }
        }

        /// <summary>
        /// Writes the fields shared by every property type with a fixed meter and degree unit
        /// system. Subclasses add their value and set the key.
        /// </summary>
        public virtual HsbMap ToImportModelX()
        {
            var resultMap = new HsbMap();
            resultMap.UnitSystem = new UnitSystem(LengthUnit.Meter, AngleUnit.Degrees);
            resultMap.Add("MAV", 1);
            resultMap.Add("NINDEX", index);
            resultMap.Add("STRNAME", name, false);
            resultMap.Add("STRDESC", description, false);
            resultMap.Add("NENUMINDEX", enumIndex);
            resultMap.Add("NLINENR", LineNumber);
            return resultMap;
        }

        protected XmlAttribute CreateXmlAttribute(XmlDocument doc, String attributeName, String value)
        {
            var attr = doc.CreateAttribute(attributeName);
            attr.Value = value;
            return attr;
        }
    }

    /// <summary>
    /// This class represents a list of tsl properties. A TslInstance can have 3 types of properties: integer, 
    /// Double or String. TslPropertyCollection contains the list of properties defined within the Tsl.
    /// </summary>
    public class TslPropertyCollection : List<TslProperty>, ICloneable
    {
        /// <summary>
        /// Get a tsl property by its property name. Case insensitive.
        /// </summary>
        /// <param name="propertyName">Property Name</param>
        /// <returns></returns>
        /// <exception cref="KeyNotFoundException"></exception>
        public TslProperty this[string propertyName]
        {
            // Looks up the property through TryGetProperty.
            get
            {
                TslProperty property;
                if (!TryGetProperty(propertyName, out property))
                    throw new KeyNotFoundException();
                else
                    return property;

            }
        }

        /// <summary>
        /// Runs two passes. The first matches the exact name or the name with spaces turned into
        /// underscores. The second matches the name with spaces removed. For "Beam Width",
        /// "beam_width" matches in the first pass and "BeamWidth" in the second. The first match in
        /// list order wins. A property with a null name throws.
        /// </summary>
        public bool TryGetProperty(string propertyName, out TslProperty property)
        {
            property = this.FirstOrDefault(p => p.Name.Equals(propertyName, StringComparison.OrdinalIgnoreCase) || p.Name.Replace(" ", "_").Equals(propertyName, StringComparison.OrdinalIgnoreCase));
            if (property == null)
                property = this.FirstOrDefault(p => p.Name.Equals(propertyName, StringComparison.OrdinalIgnoreCase) || p.Name.Replace(" ", "").Equals(propertyName, StringComparison.OrdinalIgnoreCase));
            return property != null;
        }

        /// <summary>
        /// Takes a name, unlike the inherited Contains, which takes a property object.
        /// </summary>
        public bool Contains(string propertyName)
        {
            TslProperty property;
            return TryGetProperty(propertyName, out property);
        }
        /// <summary>
        /// Needs both the type and the Index to match. It returns the first match in list order, or
        /// null. Nothing here keeps indexes unique.
        /// </summary>
        internal T GetProperty<T>(int index) where T : TslProperty
        {
            foreach (var listProperty in this)
            {
                if (listProperty is T && listProperty.Index == index)
                    return listProperty as T;
            }
            return null;
        }

        /// <summary>
        /// Neither this overload nor the integer one sets EnumIndex, so it stays at -1 even when a
        /// value list is given.
        /// </summary>
        public void AddWithValue(int index, string propertyName, string value, IEnumerable<string> values = null)
        {
            var stringProp = new TslStringProperty(propertyName, index);
            if (values != null)
                stringProp.SetPropertyValues(values);

            stringProp.Value = value.ToString();
            this.Add(stringProp);
        }

        public void AddWithValue(int index, string propertyName, int value, IEnumerable<int> values = null)
        {
            var integerProp = new TslIntegerProperty(propertyName, index);
            if (values != null)
                integerProp.SetPropertyValues(values);

            integerProp.Value = Convert.ToInt32(value);
            this.Add(integerProp);
        }

        /// <summary>
        /// Defaults to a length unit with no value list.
        /// </summary>
        public void AddWithValue(int index, string propertyName, double value)
        {
            AddWithValue(index, propertyName, value, UnitType.Length, null);
        }


        /// <summary>
        /// EnumIndex is the position of value in the list, found by exact double equality. For
        /// {0.5, 1.0} and value 1.0 it is 1, while 0.9999 gives -1.
        /// </summary>
        public void AddWithValue(int index, string propertyName, double value, UnitType unitType, IEnumerable<double> values = null)
        {
            var doubleProp = new TslDoubleProperty(propertyName, index);
            if (values != null)
            {
                doubleProp.SetPropertyValues(values);
                var valueList = values.ToList();
                doubleProp.EnumIndex = valueList.IndexOf(value);
            }
            doubleProp.UnitType = unitType;

            doubleProp.Value = Convert.ToDouble(value);
            this.Add(doubleProp);
        }

        /// <summary>
        /// Each property is copied with its own Clone, so changes to the copy do not reach the
        /// original.
        /// </summary>
        public object Clone()
        {
            var newCollection = new TslPropertyCollection();
            foreach (var prop in this)
            {
                newCollection.Add(prop.Clone() as TslProperty);
            }

            return newCollection;
        }

    }
}
