/*
 * Models an opening in a stick-frame wall, adding stick-frame settings to the base Opening and
 * keeping most of them in an OpeningStickFrameData object that is created on first use. A long
 * list of pass-through properties exposes those settings. A separate table holds a true/false
 * overwrite flag for each zone index from -5 to 5, and all flags start as false. Instances are
 * built from geometry, from a catalogue entry, from a map or by Clone. FromMap and ToMap use the
 * same shape: the base opening is stored as a nested "Opening" child map, and the stick-frame keys
 * sit beside it.
 */
using System.Collections.Generic;

using lordaLio.Collections;
using lordaLio.Geometry;

using NLog;

using lordaLio.Cad.Details;

namespace lordaLio.BraneFen
{
	public class OpeningStickFrame : Opening
	{
		/// <summary>
		/// Stays null until the OpeningSFData getter is first read, which then creates a default
		/// instance, so the property never returns null. The setter accepts null, and the next read
		/// replaces it with a fresh default.
		/// </summary>
		private OpeningStickFrameData openingSFData;
		public OpeningStickFrameData OpeningSFData
		{
			get
			{
				if (this.openingSFData == null)
				{
					this.openingSFData = new OpeningStickFrameData();
				}
				return this.openingSFData;
			}
			set
			{
				this.openingSFData = value;
			}
		}
		public OpeningCatalogUsage CatalogUsage { get; set; }
		public string StickFrameStyleName { get; set; }
		public NumberOfFloorsToCarry NumberOfFloorsToCarry { get; set; }
		/// <summary>
		/// TryGetValue sets result to false when the key is missing, so an index outside the stored
		/// set reads as false rather than throwing.
		/// </summary>
		public bool ZoneOverwrite(int zoneIndex)
		{
			bool result = false;
			this.zoneOverwrite.TryGetValue(zoneIndex, out result);
			return result;
		}
		/// <summary>
		/// Starts empty. The constructors that call InititZoneOverwrite, and the map loader,
		/// replace it with eleven all-false entries.
		/// </summary>
		private Dictionary<int, bool> zoneOverwrite = new Dictionary<int, bool>();

		/// <summary>
		/// The parameterless constructor chains here with Handle.NullHandle, so it also gets
		/// NotUsed floors and the eleven default zone flags.
		/// </summary>
		internal OpeningStickFrame(Handle handle) : base(handle)
		{
			this.NumberOfFloorsToCarry = NumberOfFloorsToCarry.NotUsed;
			this.InititZoneOverwrite();
		}
		/// <summary>
		/// Builds a new dictionary with keys -5 to 5 instead of clearing the old one. Any flags set
		/// earlier are therefore discarded.
		/// </summary>
		private void InititZoneOverwrite()
		{
			this.zoneOverwrite = new Dictionary<int, bool>
			{
				{ 0, false }
				, { 1, false }
				, { 2, false }
				, { 3, false }
				, { 4, false }
				, { 5, false }
				, { -1, false }
				, { -2, false }
				, { -3, false }
				, { -4, false }
				, { -5, false }
			};
		}
		public OpeningStickFrame() : this(Handle.NullHandle)
		{
		}

		public OpeningStickFrame(Point3d point1, Point3d point2, double height, OpeningType type) :
			base(point1, point2, height, type)
		{
			this.NumberOfFloorsToCarry = NumberOfFloorsToCarry.NotUsed;
			this.InititZoneOverwrite();
		}

		public OpeningStickFrame(HsbMap openingMap, Project parentProject) : base(openingMap, parentProject)
		{
		}

		/// <summary>
		/// Chaining through this() sets the defaults before the catalogue copy runs, so the copy
		/// overwrites them. The bool result of the copy is ignored here.
		/// </summary>
		public OpeningStickFrame(OpeningCatalogueEntry catalog, OpeningCatalogUsage catalogUsage) : this()
		{
			OpeningCatalogue.CopyToOpeningStickFrame(
				 this, catalog, catalogUsage);
		}

		/// <summary>
		/// The base class reads the nested "Opening" child map, which is where ToMap puts
		/// base.ToMap(). The stick-frame keys are read from the outer map.
		/// </summary>
		protected override void FromMap(HsbMap map)
		{
			base.FromMap(map.GetMap("Opening"));

			LoadOpeningStickFrameFromMap(map, this);
		}

		private static void LoadOpeningStickFrameFromMap(HsbMap openingMap, OpeningStickFrame opening)
		{
			// Missing keys fall back to defaults: catalogue usage comes from the int 0, the style
			// name to an empty string, and floors to NotUsed's int value.
			opening.CatalogUsage = OpeningCatalogUsageExtention.ToOpeningCatalogUsage(openingMap.Get<int>(
				"eCatalogUsage", 0));
			opening.StickFrameStyleName = openingMap.Get<string>("STYLENAMESF", string.Empty);
			opening.NumberOfFloorsToCarry = ExtentionToInt.ToNumberOfFloorsToCarry(openingMap.Get<int>(
				"NFLOORSTOCARRY", ExtentionToInt.ToInt(NumberOfFloorsToCarry.NotUsed)));
			opening.OpeningSFData = OpeningStickFrameData.LoadOpenFromMap(openingMap);

			// All flags are reset to false before the stored ones are applied. A zone missing from
			// the map ends up false instead of keeping an older value.
			opening.zoneOverwrite = new Dictionary<int, bool>
			{
				{ 0, false }
				, { 1, false }
				, { 2, false }
				, { 3, false }
				, { 4, false }
				, { 5, false }
				, { -1, false }
				, { -2, false }
				, { -3, false }
				, { -4, false }
				, { -5, false }
			};

			// The container is optional, and without it every flag stays false. Each entry writes
			// the flag for its ZoneIndex; only bOverwrite == 1 gives true. The indexer adds an
			// index outside -5..5 instead of failing, and with duplicate indices the last one
			// wins.
			var map = openingMap.GetMap("ZoneOverwrite[]");
			if (map != null)
			{
				var maps = map.GetEntries<HsbMap>("ZoneOverwrite");
				foreach (var zoneOverwrite in maps)
				{
					opening.zoneOverwrite[zoneOverwrite.GetInt("ZoneIndex")] = zoneOverwrite.GetInt("bOverwrite") == 1;
				}
			}
		}

		/// <summary>
		/// The new object starts from the parameterless constructor, and CopyMembersTo fills in the
		/// base members. The data object is cloned, not shared, so later edits to one opening's
		/// stick-frame values don't reach the other.
		/// </summary>
		public override object Clone()
		{
			OpeningStickFrame openingStickFrame = new OpeningStickFrame();
			CopyMembersTo(openingStickFrame);

			openingStickFrame.OpeningSFData = this.OpeningSFData.Clone() as OpeningStickFrameData;

			openingStickFrame.CatalogUsage = this.CatalogUsage;
			openingStickFrame.StickFrameStyleName = this.StickFrameStyleName;
			openingStickFrame.NumberOfFloorsToCarry = this.NumberOfFloorsToCarry;
			// The eleven defaults are cleared before each source pair is copied. The clone's keys
			// then match the source exactly, including any extra indices loaded from a map.
			openingStickFrame.zoneOverwrite.Clear();
			foreach (var zoneOverwrite in zoneOverwrite)
			{
				openingStickFrame.zoneOverwrite.Add(zoneOverwrite.Key, zoneOverwrite.Value);
			}

			return openingStickFrame;
		}

		public bool CopyFromCatalogue(ProjectInfo projectInfo, OpeningCatalogUsage catalogUsage)
		{
			return OpeningCatalogue.CopyToOpeningStickFrame(this, projectInfo, catalogUsage);
		}

		/// <summary>
		/// Uses InitializeWithGeometry as the catalogue usage when the caller doesn't give one.
		/// </summary>
		public bool CopyFromCatalogue(ProjectInfo projectInfo)
		{
			return CopyFromCatalogue(projectInfo, OpeningCatalogUsage.InitializeWithGeometry);
		}

		public bool CopyFromCatalogue(OpeningCatalogueEntry catalogEntry,
			 OpeningCatalogUsage catalogUsage)
		{
			return OpeningCatalogue.CopyToOpeningStickFrame(this,
				 catalogEntry, catalogUsage);
		}

		/// <summary>
		/// Writes "MAV" 1 and then adds the base map as a child entry, which FromMap unwraps again
		/// with GetMap("Opening").
		/// </summary>
		public override HsbMap ToMap()
		{
			HsbMap map = new HsbMap(MapType.Object);
			map.Add("MAV", 1);

			map.Add((HsbMapEntry)base.ToMap());

			// The default is Include. Only when a non-null parent project is attached does its
			// export configuration decide for ElementPlugins; the result goes to FillMap.
			ExportAction result = ExportAction.Include;
			if (this.ParentProject != null && !this.ParentProject.IsNull)
			{
				result = this.ParentProject.ExportConfiguration.GetExportAction(
					ExportContent.ElementPlugins);
			}

			OpeningSFData.FillMap(map, result);

			map.UnitSystem = UnitSystem;

			// remove the base type key and replace it with something more specific
			((HsbMapEntry)map).Key = "OpeningSF";

			map.Add("eCatalogUsage", OpeningCatalogUsageExtention.ToInt(CatalogUsage));
			// A null style name is written as an empty string, which is also the value the loader
			// falls back to.
			map.Add("STYLENAMESF", this.StickFrameStyleName == null ?
				string.Empty : this.StickFrameStyleName);
			map.Add("NFLOORSTOCARRY", ExtentionToInt.ToInt(this.NumberOfFloorsToCarry));

			// Writes one child per dictionary entry, with the bool stored as 1 or 0. For example,
			// zone -2 set to true becomes ZoneIndex -2 with bOverwrite 1.
			HsbMap zoneOverwriteMap = new HsbMap("ZoneOverWrite[]", default(MapType));
			foreach (KeyValuePair<int, bool> zoneOverwrite in zoneOverwrite)
			{
				HsbMap zoneOverwriteEntry = new HsbMap("ZoneOverwrite", default(MapType));
				zoneOverwriteEntry.Add("ZoneIndex", zoneOverwrite.Key);
				zoneOverwriteEntry.Add("bOverwrite", zoneOverwrite.Value == true ? 1 : 0);
				zoneOverwriteMap.Add((HsbMapEntry)zoneOverwriteEntry);
			}
			map.Add((HsbMapEntry)zoneOverwriteMap);

			return map;
		}

		#region Properties
		/// <summary>
		/// Every property in this region reads and writes OpeningSFData, so using any of them
		/// creates the data object if it is missing. Because the values live only there, Clone
		/// carries them over by cloning that one object.
		/// </summary>
		public string ConstrDetail
		{
			get { return OpeningSFData.ConstrDetail; }
			set { OpeningSFData.ConstrDetail = value; }
		}

		public string ConstrDetailTop
		{
			get { return OpeningSFData.ConstrDetailTop; }
			set { OpeningSFData.ConstrDetailTop = value; }
		}

		public string ConstrDetailBottom
		{
			get { return OpeningSFData.ConstrDetailBottom; }
			set { OpeningSFData.ConstrDetailBottom = value; }
		}

		public string ConstrDetailLeft
		{
			get { return OpeningSFData.ConstrDetailLeft; }
			set { OpeningSFData.ConstrDetailLeft = value; }
		}

		public string ConstrDetailRight
		{
			get { return OpeningSFData.ConstrDetailRight; }
			set { OpeningSFData.ConstrDetailRight = value; }
		}

		public string OpeningStickType
		{
			get { return OpeningSFData.OpeningStickType; }
			set { OpeningSFData.OpeningStickType = value; }
		}

		public string OpeningStickDescription
		{
			get { return OpeningSFData.OpeningStickDescription; }
			set { OpeningSFData.OpeningStickDescription = value; }
		}

		public string PlateDescription
		{
			get { return OpeningSFData.PlateDescription; }
			set { OpeningSFData.PlateDescription = value; }
		}

		public string CutBottomBeam
		{
			get { return OpeningSFData.CutBottomBeam; }
			set { OpeningSFData.CutBottomBeam = value; }
		}

		public string ContinueSheeting
		{
			get { return OpeningSFData.ContinueSheeting; }
			set { OpeningSFData.ContinueSheeting = value; }
		}

		public string DescrPacking
		{
			get { return OpeningSFData.DescrPacking; }
			set { OpeningSFData.DescrPacking = value; }
		}

		/// <summary>
		/// The four beam counts below are plain ints passed through with no range check at this
		/// level.
		/// </summary>
		public int BeamsSupport
		{
			get { return OpeningSFData.BeamsSupport; }
			set { OpeningSFData.BeamsSupport = value; }
		}

		public int BeamsSupportRight
		{
			get { return OpeningSFData.BeamsSupportRight; }
			set { OpeningSFData.BeamsSupportRight = value; }
		}

		public int BeamsNoSupport
		{
			get { return OpeningSFData.BeamsNoSupport; }
			set { OpeningSFData.BeamsNoSupport = value; }
		}

		public int BeamsNoSupportRight
		{
			get { return OpeningSFData.BeamsNoSupportRight; }
			set { OpeningSFData.BeamsNoSupportRight = value; }
		}

		public bool ExtraBeamsTop
		{
			get { return OpeningSFData.ExtraBeamsTop; }
			set { OpeningSFData.ExtraBeamsTop = value; }
		}

		public bool ExtraBeamsBottom
		{
			get { return OpeningSFData.ExtraBeamsBottom; }
			set { OpeningSFData.ExtraBeamsBottom = value; }
		}

		public bool HeaderBelowPlate
		{
			get { return OpeningSFData.HeaderBelowPlate; }
			set { OpeningSFData.HeaderBelowPlate = value; }
		}

		/// <summary>
		/// The double properties from here to ShiftHeaderInTopPlate carry UnitType.Length. The
		/// string, enum and collection properties after them don't.
		/// </summary>
		[UnitType(UnitType.Length)]
		public double Plate
		{
			get { return OpeningSFData.Plate; }
			set { OpeningSFData.Plate = value; }
		}

		[UnitType(UnitType.Length)]
		public double Beam
		{
			get { return OpeningSFData.Beam; }
			set { OpeningSFData.Beam = value; }
		}

		[UnitType(UnitType.Length)]
		public double BeamRight
		{
			get { return OpeningSFData.BeamRight; }
			set { OpeningSFData.BeamRight = value; }
		}

		[UnitType(UnitType.Length)]
		public double SideBeamTop
		{
			get { return OpeningSFData.SideBeamTop; }
			set { OpeningSFData.SideBeamTop = value; }
		}

		[UnitType(UnitType.Length)]
		public double SideBeamBottom
		{
			get { return OpeningSFData.SideBeamBottom; }
			set { OpeningSFData.SideBeamBottom = value; }
		}

		[UnitType(UnitType.Length)]
		public double GapSide
		{
			get { return OpeningSFData.GapSide; }
			set { OpeningSFData.GapSide = value; }
		}

		[UnitType(UnitType.Length)]
		public double GapTop
		{
			get { return OpeningSFData.GapTop; }
			set { OpeningSFData.GapTop = value; }
		}

		[UnitType(UnitType.Length)]
		public double GapBottom
		{
			get { return OpeningSFData.GapBottom; }
			set { OpeningSFData.GapBottom = value; }
		}

		[UnitType(UnitType.Length)]
		public double ExtraPlateBottom
		{
			get { return OpeningSFData.ExtraPlateBottom; }
			set { OpeningSFData.ExtraPlateBottom = value; }
		}

		[UnitType(UnitType.Length)]
		public double ExtraPlateTop
		{
			get { return OpeningSFData.ExtraPlateTop; }
			set { OpeningSFData.ExtraPlateTop = value; }
		}

		[UnitType(UnitType.Length)]
		public double PackingMaxHeight
		{
			get { return OpeningSFData.PackingMaxHeight; }
			set { OpeningSFData.PackingMaxHeight = value; }
		}

		[UnitType(UnitType.Length)]
		public double SillPlateTopUp
		{
			get { return OpeningSFData.SillPlateTopUp; }
			set { OpeningSFData.SillPlateTopUp = value; }
		}

		[UnitType(UnitType.Length)]
		public double SillPlateTopDown
		{
			get { return OpeningSFData.SillPlateTopDown; }
			set { OpeningSFData.SillPlateTopDown = value; }
		}

		[UnitType(UnitType.Length)]
		public double SillPlateTop
		{
			get { return OpeningSFData.SillPlateTop; }
			set { OpeningSFData.SillPlateTop = value; }
		}

		[UnitType(UnitType.Length)]
		public double NonSupportBeamLeft
		{
			get { return OpeningSFData.NonSupportBeamLeft; }
			set { OpeningSFData.NonSupportBeamLeft = value; }
		}

		[UnitType(UnitType.Length)]
		public double NonSupportBeamRight
		{
			get { return OpeningSFData.NonSupportBeamRight; }
			set { OpeningSFData.NonSupportBeamRight = value; }
		}

		[UnitType(UnitType.Length)]
		public double ShiftHeaderInTopPlate
		{
			get { return OpeningSFData.ShiftHeaderInTopPlate; }
			set { OpeningSFData.ShiftHeaderInTopPlate = value; }
		}

		/// <summary>
		/// The four shim values are plain strings stored on the data object, like the construction
		/// detail names above.
		/// </summary>
		public string ShimTop
		{
			get { return OpeningSFData.ShimTop; }
			set { OpeningSFData.ShimTop = value; }
		}

		public string ShimBottom
		{
			get { return OpeningSFData.ShimBottom; }
			set { OpeningSFData.ShimBottom = value; }
		}

		public string ShimLeft
		{
			get { return OpeningSFData.ShimLeft; }
			set { OpeningSFData.ShimLeft = value; }
		}

		public string ShimRight
		{
			get { return OpeningSFData.ShimRight; }
			set { OpeningSFData.ShimRight = value; }
		}

		public InputType InputType
		{
			get { return OpeningSFData.InputType; }
			set { OpeningSFData.InputType = value; }
		}

		/// <summary>
		/// Has a getter only. The collection belongs to the current data object, so assigning a new
		/// OpeningSFData also swaps the collection this property returns.
		/// </summary>
		public ConstructionPluginCollection ConstructionPlugins
		{
			get { return OpeningSFData.ConstructionPlugins; }
		}
		#endregion
	}

}
