/*
 * Models one piece of hardware that belongs to a tool entity. It holds a representation kind and
 * name, catalogue text fields, a quantity, scale, offset and angle values, an optional linked
 * entity and a nested collection of further components. Instances are filled from component and
 * article data, from one of several map layouts, or through the RepresentBy methods, and SaveToMap
 * writes them back in the current key set. Assigning ToolEntity pushes the same owner into the
 * nested collection, which sets it on every child, so a whole tree shares one owner.
 */
using System;
using System.Linq;
using System.Text;
using System.ComponentModel;
using lordaLio.Collections;
using lordaLio.Geometry;


namespace lordaLio.BraneFen
{
	/// <summary>
	/// Implements ITransformable and IMapX by forwarding to mapxContainer; TransformBy changes only
	/// that extra map data, never the offset or angle properties.
	/// </summary>
	public class HardwareComponent : ITransformable, IMapX
	{
		/// <summary>
		/// Text fields start as empty strings rather than null, the representation is User and
		/// visualisation is off. The name stays null until a RepresentBy method or a loader sets
		/// it. Numeric fields keep their default of zero, so Quantity starts at 0 here, while the
		/// data constructor sets it to 1.
		/// </summary>
		public HardwareComponent() {
			components = new HardwareComponentCollection();
			this.Manufacturer = string.Empty;
			this.Notes = string.Empty;
			this.ArticleNumber = string.Empty;
			this.Category = string.Empty;
			this.Description = string.Empty;
			this.Group = string.Empty;
			this.Material = string.Empty;
			this.Model = string.Empty;
			this.Visualise = false;
			this.RepType = RepType.User;
		}

		/// <summary>
		/// Only meaningful when RepType is BuildIn; SaveToMap then writes its token as Name instead
		/// of the name field.
		/// </summary>
		private BuildInType builtInType;
		private string name;

		public string Name { get { return name; } }

		/// <summary>
		/// Each RepresentBy method sets the kind, stores the given name and turns visualisation on,
		/// then returns this so the call can follow a constructor in one expression.
		/// </summary>
		public HardwareComponent RepresentByTsl(string scriptName){
			this.RepType = RepType.Tsl;
			name = scriptName;
			this.Visualise = true;
			return this;
		}

		public HardwareComponent RepresentByBlock(string blockName){
			this.RepType = RepType.Block;
			name = blockName;
			this.Visualise = true;
			return this;
		}

		public HardwareComponent RepresentByUser(string userName){
			this.RepType = RepType.User;
			name = userName;
			this.Visualise = true;
			return this;
		}

		/// <summary>
		/// Name becomes the enum's ToString text, for example "Bolt", while SaveToMap writes the
		/// separate token from BuildInTypeToString, so the name read back after a save is that
		/// token.
		/// </summary>
		public HardwareComponent RepresentByBuiltInType(BuildInType type){
			this.RepType = RepType.BuildIn;
			builtInType = type;
			name = type.ToString();
			this.Visualise = true;
			return this;
		}

		/// <summary>
		/// Runs the default constructor first, then copies catalogue values; a null argument is
		/// skipped. The copy helpers never touch angles, offsets, count type or quantity, so
		/// zeroing those afterwards and setting Quantity to 1 overrides nothing copied.
		/// </summary>
		public HardwareComponent(ComponentData componentData, ArticleData articleData) : this() {
			CopyComponentData(componentData);
			CopyArticleData(articleData);
			this.AngleA = 0;
			this.AngleB = 0;
			this.AngleG = 0;
			this.CountType = HardwareCountType.Amount;
			this.OffsetX = 0;
			this.OffsetY = 0;
			this.OffsetZ = 0;
			this.Quantity = 1;
			this.Visualise = false;
		}

		private ToolEntity parentToolEntity;

		/// <summary>
		/// The setter is internal so that the collection assigns the owner. Forwarding it to
		/// components reassigns every child, which repeats this step one level down.
		/// </summary>
		public ToolEntity ToolEntity {
			get { return parentToolEntity; }
			internal set {
				parentToolEntity = value;
                this.components.ParentToolEntity = value;
			}
		}

		public RepType RepType { get; private set; }

        public bool Visualise { get; set; }
		
		public string ArticleNumber { get; set; }
		public string Description { get; set; }
		public string Manufacturer { get; set; }
		public string Model { get; set; }
		public string Material { get; set; }
		public string Category { get; set; }
		public string Group { get; set; }
		public string Notes { get; set; }

		public int Quantity { get; set; }
		[UnitType(UnitType.Length)]
		public double ScaleX { get; set; }
		[UnitType(UnitType.Length)]
		public double ScaleY { get; set; }
		[UnitType(UnitType.Length)]
		public double ScaleZ { get; set; }
		[UnitType(UnitType.Length)]
		public double OffsetX { get; set; }
		[UnitType(UnitType.Length)]
		public double OffsetY { get; set; }
		[UnitType(UnitType.Length)]
		public double OffsetZ { get; set; }
		[UnitType(UnitType.Angle)]
        public double AngleA { get; set; }
		[UnitType(UnitType.Angle)]
        public double AngleB { get; set; }
		[UnitType(UnitType.Angle)]
        public double AngleG { get; set; }
		public HardwareCountType CountType { get; set; }


        private Entity linkedEntity;
		/// <summary>
		/// A proxy read from a map is swapped for the resolved entity through the owner's project
		/// on first read, and the result replaces the stored field. Returns null when there is no
		/// owner, nothing is linked, or resolution still yields a proxy, so callers never receive a
		/// proxy.
		/// </summary>
		public Entity LinkedEntity { 
			get {
				if(ToolEntity != null && linkedEntity != null && linkedEntity.IsProxy) {
					linkedEntity = ToolEntity.ParentProject.ResolveEntity(linkedEntity);
				}
				if(ToolEntity == null || linkedEntity == null || linkedEntity.IsProxy){
					return null;
				}
				return linkedEntity;
			}
			// Stores the value unchanged; the getter returns it only once an owner is set.
			set {
				linkedEntity = value; 
			} 
		}

        private HardwareComponentCollection components;
        public HardwareComponentCollection Components { get { return components; } }

		#region PrivateHelpers
		/// <summary>
		/// Unlisted values fall back to the User token, so every listed kind survives a round trip
		/// through StringToRepType.
		/// </summary>
		private string RepTypeToString(RepType type){
			switch(type){
				case RepType.Block:
					return "_kRTBlock";
				case RepType.BuildIn:
					return "_kRTBuildIn";
				case RepType.User:
					return "_kRTUser";
				case RepType.Tsl:
					return "_kRTTsl";
				default:
					return "_kRTUser";
			}
		}
		/// <summary>
		/// Unknown or empty text maps to User.
		/// </summary>
		internal static RepType StringToRepType(string type){
			switch(type){
				case "_kRTBlock":
					return RepType.Block;
				case "_kRTBuildIn":
					return RepType.BuildIn;
				case "_kRTUser":
					return RepType.User;
				case "_kRTTsl":
					return RepType.Tsl;
				default:
					return RepType.User;
			}
		}
		/// <summary>
		/// Empty or unknown text yields Amount, which is what the loaders get when CountType is
		/// missing.
		/// </summary>
		private HardwareCountType StringToCountType(string countType){
			switch(countType){
				case "_kCTAmount":
					return HardwareCountType.Amount;
				case "_kCTLength":
					return HardwareCountType.Length;
				case "_kCTArea":
					return HardwareCountType.Area;
				case "_kCTVolume":
					return HardwareCountType.Volume;
				default:
					return HardwareCountType.Amount;
			}
		}
		private string CountTypeToString(HardwareCountType countType){
			switch(countType){
				case HardwareCountType.Amount:
					return "_kCTAmount";
				case HardwareCountType.Length:
					return "_kCTLength";
				case HardwareCountType.Area:
					return "_kCTArea";
				case HardwareCountType.Volume:
					return "_kCTVolume";
				default:
					return "_kCTAmount";
			}
		}
		/// <summary>
		/// Unlisted values give an empty string, which StringToBuildInType reads back as Bolt.
		/// </summary>
		private string BuildInTypeToString(BuildInType type){
			switch(type){
				case BuildInType.Bolt:
					return "_kBITBolt";
				case BuildInType.LagBolt:
					return "_kBITLagBolt";
				case BuildInType.Nut:
					return "_kBITNut";
				case BuildInType.Washer:
					return "_kBITWasher";
				case BuildInType.ShearPlate:
					return "_kBITShearPlate";
				case BuildInType.Screw:
					return "_kBITScrew";
				case BuildInType.SplitRing:
					return "_kBITSplitRing";
				case BuildInType.WoodPeg:
					return "_kBITWoodPeg";
				default:
					return string.Empty;
			}
		}
		/// <summary>
		/// Only the _kBIT tokens are recognised; anything else, including plain enum names, gives
		/// Bolt.
		/// </summary>
		private BuildInType StringToBuildInType(string type){
			switch(type){
				case "_kBITBolt":
					return BuildInType.Bolt;
				case "_kBITLagBolt":
					return BuildInType.LagBolt;
				case "_kBITNut":
					return BuildInType.Nut;
				case "_kBITWasher":
					return BuildInType.Washer;
				case "_kBITShearPlate":
					return BuildInType.ShearPlate;
				case "_kBITScrew":
					return BuildInType.Screw;
				case "_kBITSplitRing":
					return BuildInType.SplitRing;
				case "_kBITWoodPeg":
					return BuildInType.WoodPeg;
				default:
					return BuildInType.Bolt;
			}
		}
		#endregion PrivateHelpers

		/// <summary>
		/// Reads the layout stored under "Hardware" entries: Type becomes the name with User
		/// representation, Length and Diameter fill ScaleX and ScaleY, and ScaleZ is fixed at 1.
		/// Fields absent from that layout are reset to empty or zero.
		/// </summary>
		internal void LoadLegacyHardwareFromMap(HsbMap map){
			this.RepType = RepType.User;
			this.name = map.Get<string>("Type", string.Empty);
            // bVisualize defaults to 1, so visualisation is on unless the map stores some other
            // value.
            this.Visualise = map.Get<int>("bVisualize", 1) == 1;

			this.ArticleNumber = string.Empty;
            this.Description = map.Get<string>("Description", string.Empty);
            this.Manufacturer = string.Empty;
            this.Model = string.Empty;
            this.Material = map.Get<string>("Material", string.Empty);
            this.Category = map.Get<string>("Category", string.Empty);
            this.Group = string.Empty;
            this.Notes = map.Get<string>("Notes", string.Empty);

            this.Quantity = map.Get<int>("Quantity", 1);
            this.ScaleX = map.Get<double>("Length", 0);
            this.ScaleY = map.Get<double>("Diameter", 0);
            this.ScaleZ = 1;
            this.OffsetX = 0;
            this.OffsetY = 0;
            this.OffsetZ = 0;
            this.AngleA = 0;
            this.AngleB = 0;
            this.AngleG = 0;
            this.CountType = HardwareCountType.Amount;
		}

		/// <summary>
		/// Picks the format by the "MAV" key. When it is absent, the older underscore keys are read
		/// with numbers stored as text. Version 1 carries only the type and its sizes. Any other
		/// version uses the current key set, like LoadFromMap, and takes nested components from
		/// "hardwrcomp" child maps (matched case-insensitively) and from the "HardWrComp[]" list
		/// that SaveToMap writes.
		/// </summary>
		internal void LoadCatalogHardwareFromMap(HsbMap map, Project parentProject) {
			bool containsKey = false;
			// containsKey reports whether MAV exists as an Int32; the returned version is only
			// used when it does.
			int version = map.Contains("MAV", ValidTypes.Int32, out containsKey);
			if(!containsKey) {
				name = map.Get<string>("_STYPE", "");
				// The type text is also parsed as a representation token, so any text other than a
				// _kRT token yields User.
				RepType = StringToRepType(name);
				Description = map.Get<string>("_DESC", "");
				Material = map.Get<string>("_MAT", "");
				Model = map.Get<string>("_MODEL", "");
				// _NOTES takes precedence over NOTES; with neither present, Notes keeps its
				// earlier value.
				if(map.ContainsKey("_NOTES")) {
					Notes = map.GetString("_NOTES");
				}
				else if(map.ContainsKey("NOTES")) {
					Notes = map.GetString("NOTES");
				}
				// Sizes and quantity are stored as text in this layout. When parsing fails the
				// property keeps its earlier value, so "abc" under _DIAM leaves ScaleY unchanged.
				string diameter = map.Get<string>("_DIAM", "0");
				double result = 0;
				if(double.TryParse(diameter, out result)) {
					this.ScaleY = result;
				}
				string length = map.Get<string>("_LENGTH", "0");
				double lengthResult = 0;
				if(double.TryParse(length, out lengthResult)) {
					this.ScaleX = lengthResult;
				}
				string quantity = map.Get<string>("_QTY", "1");
				int quantityResult = 1;
				if(int.TryParse(quantity, out quantityResult)) {
					Quantity = quantityResult;
				}
			}
			else if(version == 1) {
				// Text fields, quantity, visualisation and nested components are left as they were
				// for this version.
				name = map.Get<string>("type", "");
				RepType = StringToRepType(name);
				this.ScaleX = map.Get<double>("length", 0);
				this.ScaleY = map.Get<double>("diameter", 0);
			}
			else {
				string repTypeString = map.Get<string>("repType", "");
				this.RepType = StringToRepType(repTypeString);
				this.name = map.Get<string>("Name", string.Empty);
				// For built-in types the name holds a _kBIT token, which is decoded to restore
				// builtInType.
				if(RepType == RepType.BuildIn) {
					this.builtInType = StringToBuildInType(name);
				}
				this.ScaleX = map.Get<double>("dScaleX", 0);
				this.ScaleY = map.Get<double>("dScaleY", 0);
				this.Visualise = map.Get<int>("bVisualize", 1) == 1;
				
				ArticleNumber = map.Get<string>("ArticleNumber", string.Empty);
				Description = map.Get<string>("Description", string.Empty);
				ArticleNumber = map.Get<string>("ArticleNumber", string.Empty);
				Description = map.Get<string>("Description", string.Empty);
				Manufacturer = map.Get<string>("Manufacturer", string.Empty);
				Model = map.Get<string>("Model", string.Empty);
				Material = map.Get<string>("Material", string.Empty);
				Category = map.Get<string>("Category", string.Empty);
				Group = map.Get<string>("Group", string.Empty);
				Notes = map.Get<string>("Notes", string.Empty);
				Quantity = map.Get<int>("Quantity", 1);
				if(map.ContainsKey("LinkedEntity")) {
					string handleString = map.GetHandle("LinkedEntity");
					// A blank handle or a missing project leaves any earlier link in place.
					// Otherwise a proxy is stored, and the LinkedEntity getter resolves it later.
					if(handleString.Trim() != string.Empty && parentProject != null) {
						this.linkedEntity = new EntityProxy(parentProject.GetHandle(handleString), parentProject);
					}
				}
				CountType = StringToCountType(map.Get<string>("CountType", string.Empty));
				ScaleZ = map.Get<double>("dScaleZ", 0);
				OffsetX = map.Get<double>("dOffsetX", 0);
				OffsetY = map.Get<double>("dOffsetY", 0);
				OffsetZ = map.Get<double>("dOffsetZ", 0);
				AngleA = map.Get<double>("dAngleA", 0);
				AngleB = map.Get<double>("dAngleB", 0);
				AngleG = map.Get<double>("dAngleG", 0);

				// Children are gathered into a new collection that replaces the old one, so
				// earlier children are dropped rather than merged. Entries directly in this map
				// and inside HardWrComp[] are both scanned.
				HardwareCatalogEntry newComponents = new HardwareCatalogEntry();
				foreach(HsbMapEntry entry in map.Concat(map.GetMap("HardWrComp[]") ?? new HsbMap())) {
					if(entry.GetMapPrimitiveType == ValidTypes.HsbMap && string.Compare(entry.Key, "hardwrcomp", true) == 0) {
						HardwareComponent comp = new HardwareComponent();
						// Each child is read recursively and picks its own format by its own MAV
						// key.
						comp.LoadCatalogHardwareFromMap(entry as HsbMap, parentProject);
						newComponents.Add(comp);
					}
				}
				this.components = newComponents;
				if(map.ContainsKey("MapX[]")) { 
					SetMapXData(map.GetMap("MapX[]")); 
				}
			}
		}

		#region MapInterface
		/// <summary>
		/// Reads the layout SaveToMap writes. Missing keys fall back to empty text, zero sizes,
		/// Quantity 1, Amount and visualisation on. Nested components are loaded only when
		/// HardWrComp[] is present, and that load clears the existing collection first; without the
		/// key the current children remain.
		/// </summary>
		internal void LoadFromMap(HsbMap map, Project parentProject){
			RepType = StringToRepType(map.Get<string>("RepType", string.Empty));
			name = map.Get<string>("Name", string.Empty);
			if(RepType == RepType.BuildIn) {
				builtInType = StringToBuildInType(name);
			}

			this.Visualise = map.Get<int>("bVisualize", 1) == 1;

			ArticleNumber = map.Get<string>("ArticleNumber", string.Empty);
			Description = map.Get<string>("Description", string.Empty);
			Manufacturer = map.Get<string>("Manufacturer", string.Empty);
			Model = map.Get<string>("Model", string.Empty);
			Material = map.Get<string>("Material", string.Empty);
			Category = map.Get<string>("Category", string.Empty);
			Group = map.Get<string>("Group", string.Empty);
			Notes = map.Get<string>("Notes", string.Empty);

			Quantity = map.Get<int>("Quantity", 1);
			ScaleX = map.Get<double>("dScaleX", 0);
			ScaleY = map.Get<double>("dScaleY", 0);
			ScaleZ = map.Get<double>("dScaleZ", 0);
			OffsetX = map.Get<double>("dOffsetX", 0);
			OffsetY = map.Get<double>("dOffsetY", 0);
			OffsetZ = map.Get<double>("dOffsetZ", 0);
			AngleA = map.Get<double>("dAngleA", 0);
			AngleB = map.Get<double>("dAngleB", 0);
			AngleG = map.Get<double>("dAngleG", 0);
			CountType = StringToCountType(map.Get<string>("CountType", string.Empty));

			if(map.ContainsKey("HardWrComp[]")) {
				components.LoadFromMap(map.GetMap("HardWrComp[]"), parentProject);
			}
			if(map.ContainsKey("LinkedEntity")) {
				string handleString = map.GetHandle("LinkedEntity");
				// A non-blank handle requires a non-null parentProject, because it is used here
				// without a check.
				if(handleString.Trim() != string.Empty) {
					this.linkedEntity = new EntityProxy(parentProject.GetHandle(handleString), parentProject);
				}
			}
			if(map.ContainsKey("MapX[]")) {
				SetMapXData(map.GetMap("MapX[]"));
			}
		}

		/// <summary>
		/// The map is named HardWrComp, which is the entry name the collection's LoadFromMap looks
		/// for. Built-in types store their _kBIT token as Name rather than the Name property.
		/// </summary>
		internal HsbMap SaveToMap(){
			HsbMap map = new HsbMap("HardWrComp");
			map.Add("Mav", 2);
			map.Add("Mav", 2);
			map.Add("RepType", RepTypeToString(RepType));
			if(RepType == RepType.BuildIn){
				map.Add("Name", BuildInTypeToString(builtInType));
			}else{
				map.Add("Name", Name);
			}
            map.Add("bVisualize", Visualise ? 1 : 0);
			
			map.Add("ArticleNumber", ArticleNumber);
			map.Add("Description", Description);
			map.Add("Manufacturer", Manufacturer);
			map.Add("Model", Model);
			map.Add("Material", Material);
			map.Add("Category", Category);
			map.Add("Group", Group);
			map.Add("Notes", Notes);

			map.Add("Quantity", Quantity);
			string handle = string.Empty;
			if(linkedEntity != null){
				handle = linkedEntity.Handle.Id;
			}
			// The link is written even when there is none, as an empty handle, which both loaders
			// skip when reading.
			map.Add("LinkedEntity", handle, true);
			map.Add("CountType", CountTypeToString(CountType));
			map.Add("dScaleX", ScaleX, UnitType.Length);
			map.Add("dScaleY", ScaleY, UnitType.Length);
			map.Add("dScaleZ", ScaleZ, UnitType.Length);
			map.Add("dOffsetX", OffsetX, UnitType.Length);
			map.Add("dOffsetY", OffsetY, UnitType.Length);
			map.Add("dOffsetZ", OffsetZ, UnitType.Length);
			map.Add("dAngleA", AngleA, UnitType.Angle);
			map.Add("dAngleB", AngleB, UnitType.Angle);
			map.Add("dAngleG", AngleG, UnitType.Angle);
			// Child list and extra map data are added only when present, so a plain component
			// produces neither entry.
			if(components.Count > 0){
				map.Add(components.SaveToMap());
			}
			if(mapxContainer.HasMapXData()) {
				map.Add(mapxContainer.ToMap());
            }
			return map;
		}
		#endregion MapInterface

		/// <summary>
		/// MainDiameter feeds both ScaleY and ScaleZ.
		/// </summary>
		private void CopyComponentData(ComponentData componentData){
			if(componentData == null){
				return;
			}
			Category = componentData.Category;
			Group = componentData.Group;
			Manufacturer = componentData.Manufacturer;
			Material = componentData.Material;
			Model = componentData.Model;
			ScaleY = componentData.MainDiameter;
			ScaleZ = componentData.MainDiameter;
		}

		/// <summary>
		/// FastenerLength goes to ScaleX, the same property the other loaders fill from their
		/// length keys.
		/// </summary>
		private void CopyArticleData(ArticleData articleData){
			if(articleData == null){
				return;
			}
			ArticleNumber = articleData.Number;
			Description = articleData.Description;
			Notes = articleData.Notes;
			ScaleX = articleData.FastenerLength;
		}

		#region MapX
		/// <summary>
		/// Holds all extra map data; the members below only forward to it, and SaveToMap writes it
		/// only when it has data.
		/// </summary>
		private readonly MapXContainer mapxContainer = new MapXContainer();
        public void TransformBy(CoordSys coordSys) {
            mapxContainer.TransformBy(coordSys);
		}
        public void TransformBy(Vector3d vector) {
            mapxContainer.TransformBy(vector);
		}
		internal void SetMapXData(HsbMap map) { 
			mapxContainer.FromMap(map); 
		}
		public string[] SubMapXKeys() { 
			return mapxContainer.SubMapXKeys(); 
		}
		public bool ContainsMapX(string key) { 
			return mapxContainer.ContainsMapX(key); 
		}
		public HsbMap SubMapX(string key) { 
			return mapxContainer.SubMapX(key); 
		}
		public void SetSubMapX(string key, HsbMap subMap) { 
			mapxContainer.SetSubMapX(key, subMap); 
		}
		public bool RemoveSubMapX(string key) { 
			return mapxContainer.RemoveSubMapX(key); 
		}
		#endregion MapX
	}
}
