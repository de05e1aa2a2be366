using System;
using lordaLio.Collections;
using System.Globalization;

namespace lordaLio.BraneFen
{
	/// <summary>
	/// Specifies data to instatute a opening stickframe construction.<br />
	/// <see cref="OpeningData"/> specifies stickframe, lower and upper gap in more detail.
	/// </summary>
	public class OpeningStickFrameData : ICloneable
	{
		/// <summary>
		/// OpeningData is not saved, loaded or copied by FillMap, LoadOpenFromMap or CopyMembersTo.
		/// </summary>
		private OpeningData openingData;
		/// <summary>
		/// Additional data to generate stickframe, lower and upper gap.
		/// </summary>
		public OpeningData OpeningData
		{
			get { return openingData; }
			set { openingData = value; }
		}

		private ConstructionPluginCollection constructionPlugins = new ConstructionPluginCollection();

		/// <summary>
		/// Standard constructor
		/// </summary>
		public OpeningStickFrameData()
		{
			// Text fields start as empty strings, not null, so a new instance can be saved before
			// any field is set.
			OpeningStickType = string.Empty;
			OpeningStickDescription = string.Empty;
			PlateDescription = string.Empty;
			CutBottomBeam = string.Empty;
			ContinueSheeting = string.Empty;
			DescrPacking = string.Empty;

			// Parameter is the same value the loader falls back to when the stored input type is
			// missing or unknown.
			InputType = InputType.Parameter;
		}

		#region Existing members
		
		/// <summary>
		/// Description for Constructiondetail
		/// </summary>												
		public string ConstrDetail { get; set; }	   

		/// <summary>
		///  ConstrDetail Top 		  
		/// </summary>
		public string ConstrDetailTop { get; set; }

		/// <summary>
		///  ConstrDetail Bottom
		/// </summary>
		public string ConstrDetailBottom { get; set; }

		/// <summary>
		///  ConstrDetail Left
		/// </summary>
		public string ConstrDetailLeft { get; set; }

		/// <summary>
		///  ConstrDetail Right
		/// </summary>
		public string ConstrDetailRight { get; set; }

		
		/// <summary>
		/// Description of the type of the stickframe
		/// </summary>
		public string OpeningStickType { get; set; }

		/// <summary>
		/// Description of the stickframe
		/// </summary>
		public string OpeningStickDescription { get; set; }

		/// <summary>
		/// Description of the sill plates
		/// </summary>
		public string PlateDescription { get; set; }

		/// <summary>
		/// Beam that has to be cut for the placement of the sill plate
		/// </summary>
		public string CutBottomBeam { get; set; }

		/// <summary>
		/// Should be sheeted above the upper plate or not
		/// </summary>
		public string ContinueSheeting { get; set; }

		/// <summary>
		/// Description of the shim boards
		/// </summary>
		public string DescrPacking { get; set; }

		public InputType InputType { get; set; }

		/// <summary>
		/// Beams supporting the header of the sticframe
		/// </summary>
		public int BeamsSupport { get; set; }

		/// <summary>
		/// Beams supporting the header of the sticframe (right side)
		/// </summary>
		public int BeamsSupportRight { get; set; }

		/// <summary>
		/// Number of beams not supporting the header of the sticframe
		/// </summary>
		public int BeamsNoSupport { get; set; }

		/// <summary>
		/// Number of beams not supporting the header of the sticframe (right side)
		/// </summary>
		public int BeamsNoSupportRight { get; set; }

		/// <summary>
		/// Are extra beams between the wall plate and the header required?
		/// </summary>
		public bool ExtraBeamsTop { get; set; }

		/// <summary>
		/// Are extra beams between the bottom side of the header and the sill plates required?
		/// </summary>
		public bool ExtraBeamsBottom { get; set; }

		/// <summary>
		/// Is the sill plate below the header?
		/// </summary>
		public bool HeaderBelowPlate { get; set; }

		/// <summary>
		/// Height of the sill plate
		/// </summary>
		[UnitType(UnitType.Length)]
		public double Plate { get; set; }

		/// <summary>
		/// Thicknes of the threshold
		/// </summary>
		[UnitType(UnitType.Length)]
		public double Beam { get; set; }

		/// <summary>
		/// Thicknes of the threshold (right)
		/// </summary>
		[UnitType(UnitType.Length)]
		public double BeamRight { get; set; }

		/// <summary>
		/// Distance from the sill plate to the lower side of the wall plate
		/// </summary>
		[UnitType(UnitType.Length)]
		public double SideBeamTop { get; set; }

		/// <summary>
		/// Distance from the sill plate to the upper side of the lower plate of a ceiling (or the ceiling itself)
		/// </summary>
		[UnitType(UnitType.Length)]
		public double SideBeamBottom { get; set; }

		/// <summary>
		/// Distance between the threshold and the glass in the lateral direction
		/// </summary>
		[UnitType(UnitType.Length)]
		public double GapSide { get; set; }

		/// <summary>
		/// Distance between the header and the header beam in the lateral direction
		/// </summary>
		[UnitType(UnitType.Length)]
		public double GapTop { get; set; }

		/// <summary>
		/// Distance between the lower side of the slab and the coating
		/// </summary>
		[UnitType(UnitType.Length)]
		public double GapBottom { get; set; }

		/// <summary>
		/// Thickness of the shims that are below the plate (bottom), this value can be set to '0' so that no plate is added (rough opening coated)
		/// </summary>
		[UnitType(UnitType.Length)]
		public double ExtraPlateBottom { get; set; }

		/// <summary>
		/// Thickness of the shims that are on top of the plate, this value can be set to '0' so that no plate is added (rough opening coated)
		/// </summary>
		[UnitType(UnitType.Length)]
		public double ExtraPlateTop { get; set; }

		/// <summary>
		/// Maximum height of a shim board, which is placed below the plate. The board is cut to fit and divided if needed.
		/// </summary>
		[UnitType(UnitType.Length)]
		public double PackingMaxHeight { get; set; }

		/// <summary>
		/// Thickness of a upper sillplate (below the upper beam)
		/// </summary>
		[UnitType(UnitType.Length)]
		public double SillPlateTopUp { get; set; }

		/// <summary>
		/// Thickness of a upper sillplate (above the bottom beam)
		/// </summary>
		[UnitType(UnitType.Length)]
		public double SillPlateTopDown { get; set; }

		/// <summary>
		/// Height of sillplate below the header
		/// </summary>
		[UnitType(UnitType.Length)]
		public double SillPlateTop { get; set; }

		/// <summary>
		/// Distance between the stickframe and the nonsupport left beam
		/// </summary>
		[UnitType(UnitType.Length)]
		public double NonSupportBeamLeft { get; set; }

		/// <summary>
		/// Distance between the stickframe and the nonsupport right beam
		/// </summary>
		[UnitType(UnitType.Length)]
		public double NonSupportBeamRight { get; set; }
		
		/// <summary>
		/// Header shifted into toplate
		/// </summary>
		[UnitType(UnitType.Length)]
		public double ShiftHeaderInTopPlate { get; set; }

		/// <summary>
		/// Shims on sillplate left
		/// </summary>
		public string ShimLeft { get; set; }

		/// <summary>
		/// Shims on sillplate right
		/// </summary>
		public string ShimRight { get; set; }

		/// <summary>
		/// Shims on top
		/// </summary>
		public string ShimTop { get; set; }

		/// <summary>
		/// Shims on bottom
		/// </summary>
		public string ShimBottom { get; set; }

		#endregion

		#region Properties (3)
		/// <summary>
		/// Gets Construction plugins from opening stickframe data.
		/// </summary>
		public ConstructionPluginCollection ConstructionPlugins
		{
			get { return constructionPlugins; }
		}
		#endregion

		#region Methods

		/// <summary>
		/// Fill a HsbMap object with the content of the current object.
		/// </summary>
		/// <param name="openingSFMap">Object of the target map object.</param>
		/// <param name="pluginExportAction">Should empty plugin list also saved?</param>
		public void FillMap(HsbMap openingSFMap, ExportAction pluginExportAction)
		{
			// ExportAll always writes the plugin list, even an empty one; ExcludeEmpty writes it
			// only when at least one plugin exists, and any other value writes none.
			if (pluginExportAction == ExportAction.Include ||
				(pluginExportAction == ExportAction.ExcludeEmpty && ConstructionPlugins.Count > 0))
			{
				HsbMap plugins = new HsbMap("Plugin[]");
				foreach (ConstructionPlugin plugin in ConstructionPlugins)
				  plugins.Add(plugin.SaveToMap());

				openingSFMap.Add(plugins);
			}

			// The final false argument is passed for every text field here, but the ConstrDetail
			// keys below are written without it.
			openingSFMap.Add("TYPE", OpeningStickType, false);
			openingSFMap.Add("DESCRSF", OpeningStickDescription, false);
			openingSFMap.Add("DESCRPLATE", PlateDescription, false);
			openingSFMap.Add("CUTBOTTOMBEAM", CutBottomBeam, false);
			openingSFMap.Add("CONTINUESHEETING", ContinueSheeting, false);
			openingSFMap.Add("DESCRPACKING", DescrPacking, false);
			openingSFMap.Add("NUMBEAMSSUPPORT", BeamsSupport);
			openingSFMap.Add("NUMBEAMSSUPPORTRIGHT", BeamsSupportRight);
			openingSFMap.Add("NUMBEAMSNOSUPPORT", BeamsNoSupport);
			openingSFMap.Add("NUMBEAMSNOSUPPORTRIGHT", BeamsNoSupportRight);
			openingSFMap.Add("BEXTRABEAMSTOP", ExtraBeamsTop ? 1 : 0);
			openingSFMap.Add("BEXTRABEAMSBOTTOM", ExtraBeamsBottom ? 1 : 0);
			openingSFMap.Add("BHEADERBELOWPLATE", HeaderBelowPlate ? 1 : 0);
			openingSFMap.Add("DPLATE", Plate, UnitType.Length);
			openingSFMap.Add("DBEAM", Beam, UnitType.Length);
			openingSFMap.Add("DBEAMRIGHT", BeamRight, UnitType.Length);
			openingSFMap.Add("DSIDEBEAMTOP", SideBeamTop, UnitType.Length);
			openingSFMap.Add("DSIDEBEAMBOTTOM", SideBeamBottom, UnitType.Length);
			openingSFMap.Add("DGAPSIDE", GapSide, UnitType.Length);
			openingSFMap.Add("DGAPTOP", GapTop, UnitType.Length);
			openingSFMap.Add("DGAPBOTTOM", GapBottom, UnitType.Length);
			openingSFMap.Add("DEXTRAPLATEBOTTOM", ExtraPlateBottom, UnitType.Length);
			openingSFMap.Add("DEXTRAPLATETOP", ExtraPlateTop, UnitType.Length);
			openingSFMap.Add("DPACKINGMAXHEIGHT", PackingMaxHeight, UnitType.Length);
			openingSFMap.Add("DSILLPLATETOPUP", SillPlateTopUp, UnitType.Length);
			openingSFMap.Add("DSILLPLATETOPDOWN", SillPlateTopDown, UnitType.Length);
			openingSFMap.Add("DSILLPLATETOP", SillPlateTop, UnitType.Length);
			openingSFMap.Add("DNONSUPPBEAMLEFT", NonSupportBeamLeft, UnitType.Length);
			openingSFMap.Add("DNONSUPPBEAMRIGHT", NonSupportBeamRight, UnitType.Length);
			openingSFMap.Add("DSHIFTHEADERINTOPPLATE", ShiftHeaderInTopPlate, UnitType.Length);
			openingSFMap.Add("CONSTRDETAIL", ConstrDetail);
			openingSFMap.Add("CONSTRDETAILTOP", ConstrDetailTop);
			openingSFMap.Add("CONSTRDETAILBOTTOM", ConstrDetailBottom);
			openingSFMap.Add("CONSTRDETAILLEFT", ConstrDetailLeft);
			openingSFMap.Add("CONSTRDETAILRIGHT", ConstrDetailRight);
			// These four keys are always written as empty strings and are never read back; they
			// keep the map layout that older readers expect.
			openingSFMap.Add("CONSTRSHEETINGTOP", string.Empty, false); // unused (backward compatibility)
			openingSFMap.Add("CONSTRSHEETINGBOTTOM", string.Empty, false); // unused (backward compatibility)
			openingSFMap.Add("CONSTRSHEETINGLEFT", string.Empty, false); // unused (backward compatibility)
			openingSFMap.Add("CONSTRSHEETINGRIGHT", string.Empty, false); // unused (backward compatibility)
			// Null shim strings are saved as empty strings, so a save and load round trip turns
			// null into "".
			openingSFMap.Add("constrDetailShimTop", ShimTop ?? "");
			openingSFMap.Add("constrDetailShimBottom", ShimBottom ?? "");
			openingSFMap.Add("constrDetailShimLeft", ShimLeft ?? "");
			openingSFMap.Add("constrDetailShimRight", ShimRight ?? "");
			// The input type is stored as its integer value, which LoadOpenFromMap maps back
			// through a switch.
			openingSFMap.Add("EINPUTTYPE", (int) InputType);
		}

		/// <summary>
		/// Load opening stickframe definition from a HsbMap object.
		/// </summary>
		/// <param name="openingMap">Target map object.</param>
		public static OpeningStickFrameData LoadOpenFromMap(HsbMap openingMap)
		{
			// Starting from the constructor defaults means that any key missing from the map keeps
			// its default value.
			OpeningStickFrameData data = new OpeningStickFrameData();

			// The construction detail keys are read in mixed case but written in upper case by
			// FillMap, so the map lookup decides whether these values survive a round trip.
			data.ConstrDetail = openingMap.Get("ConstrDetail", string.Empty);
			data.ConstrDetailTop = openingMap.Get("ConstrDetailTop", string.Empty);
			data.ConstrDetailBottom = openingMap.Get("ConstrDetailBottom", string.Empty);
			data.ConstrDetailLeft = openingMap.Get("ConstrDetailLeft", string.Empty);
			data.ConstrDetailRight = openingMap.Get("ConstrDetailRight", string.Empty);
			// These two reads use the long key spellings, which FillMap never writes; lines
			// further down read the short spellings and overwrite both values, so only the later
			// reads decide the result.
			data.NonSupportBeamLeft = openingMap.Get<double>("DNONSUPPORTBEAMLEFT", 0); // unused (backward compatibility)
			data.NonSupportBeamRight = openingMap.Get<double>("DNONSUPPORTBEAMRIGHT", 0); // unused (backward compatibility)
			// This value is read again further down with the same key, so this read has no lasting
			// effect.
			data.ShiftHeaderInTopPlate = openingMap.Get<double>("DSHIFTHEADERINTOPPLATE", 0);

			data.OpeningStickType = openingMap.Get<string>("TYPE", string.Empty);
			data.OpeningStickDescription = openingMap.Get<string>("DESCRSF", string.Empty);
			data.PlateDescription = openingMap.Get<string>("DESCRPLATE", string.Empty);
			data.CutBottomBeam = openingMap.Get<string>("CUTBOTTOMBEAM", string.Empty);
			data.ContinueSheeting = openingMap.Get<string>("CONTINUESHEETING", string.Empty);
			data.DescrPacking = openingMap.Get<string>("DESCRPACKING", string.Empty);
			data.BeamsSupport = openingMap.Get<int>("NUMBEAMSSUPPORT", 0);
			data.BeamsSupportRight = openingMap.Get<int>("NUMBEAMSSUPPORTRIGHT", 0);
			data.BeamsNoSupport = openingMap.Get<int>("NUMBEAMSNOSUPPORT", 0);
			data.BeamsNoSupportRight = openingMap.Get<int>("NUMBEAMSNOSUPPORTRIGHT", 0);
			// Only the value 1 reads as true, which matches FillMap writing flags as 1 or 0; any
			// other stored number reads as false.
			data.ExtraBeamsTop = openingMap.Get("BEXTRABEAMSTOP", 0) == 1;
			data.ExtraBeamsBottom = openingMap.Get("BEXTRABEAMSBOTTOM", 0) == 1;
			data.HeaderBelowPlate = openingMap.Get("BHEADERBELOWPLATE", 0) == 1;
			data.Plate = openingMap.Get<double>("DPLATE", 0);
			data.Beam = openingMap.Get<double>("DBEAM", 0);
			data.BeamRight = openingMap.Get<double>("DBEAMRIGHT", 0);
			data.SideBeamTop = openingMap.Get<double>("DSIDEBEAMTOP", 0);
			data.SideBeamBottom = openingMap.Get<double>("DSIDEBEAMBOTTOM", 0);
			data.GapSide = openingMap.Get<double>("DGAPSIDE", 0);
			data.GapTop = openingMap.Get<double>("DGAPTOP", 0);
			data.GapBottom = openingMap.Get<double>("DGAPBOTTOM", 0);
			data.ExtraPlateBottom = openingMap.Get<double>("DEXTRAPLATEBOTTOM", 0);
			data.ExtraPlateTop = openingMap.Get<double>("DEXTRAPLATETOP", 0);
			data.PackingMaxHeight = openingMap.Get<double>("DPACKINGMAXHEIGHT", 0);
			data.SillPlateTopUp = openingMap.Get<double>("DSILLPLATETOPUP", 0);
			data.SillPlateTopDown = openingMap.Get<double>("DSILLPLATETOPDOWN", 0);
			data.SillPlateTop = openingMap.Get<double>("DSILLPLATETOP", 0);
			data.NonSupportBeamLeft = openingMap.Get<double>("DNONSUPPBEAMLEFT", 0);
			data.NonSupportBeamRight = openingMap.Get<double>("DNONSUPPBEAMRIGHT", 0);
			data.ShiftHeaderInTopPlate = openingMap.Get<double>("DSHIFTHEADERINTOPPLATE", 0);
			data.ShimTop = openingMap.Get<string>("constrDetailShimTop", "");
			data.ShimBottom = openingMap.Get<string>("constrDetailShimBottom", "");
			data.ShimLeft = openingMap.Get<string>("constrDetailShimLeft", "");
			data.ShimRight = openingMap.Get<string>("constrDetailShimRight", "");
			// Values outside 0..2 fall back to Parameter, so an unknown or corrupt input type
			// never fails the load.
			switch (openingMap.Get("EINPUTTYPE", 0))
			{
				case 0:
					data.InputType = InputType.Parameter;
					break;
				case 1:
					data.InputType = InputType.HsbDetails;
					break;
				case 2:
					data.InputType = InputType.DDTDetails;
					break;
				default:
					data.InputType = InputType.Parameter;
					break;
			}

			// Plugins come only from the "Plugin[]" sub-map; if the key is missing, the loaded
			// data has an empty plugin list.
			data.constructionPlugins.Clear();
			if (openingMap.ContainsKey("Plugin[]"))
			{
				HsbMap plugins = openingMap.GetMap("Plugin[]");
				// Only entries named "Plugin" are loaded, so other entries in the sub-map are
				// skipped.
				foreach (HsbMap pluginMap in plugins.GetEntries<HsbMap>("Plugin"))
				{
					ConstructionPlugin plugin = new ConstructionPlugin();
					plugin.LoadFromMap(pluginMap);

					data.constructionPlugins.Add(plugin);
				}
			}

			return data;
		}

		/// <summary>
		/// Copies member values to a specified instance.
		/// </summary>
		/// <param name="copy">Object whose members should be updated.</param>
		protected void CopyMembersTo(OpeningStickFrameData copy)
		{
			// A null target is ignored instead of raising an exception.
			if (copy == null)
				return;

			// opening plate
			copy.OpeningStickType = this.OpeningStickType;
			copy.OpeningStickDescription = this.OpeningStickDescription;
			copy.PlateDescription = this.PlateDescription;
			copy.CutBottomBeam = this.CutBottomBeam;
			copy.ContinueSheeting = this.ContinueSheeting;
			copy.DescrPacking = this.DescrPacking;
			copy.BeamsNoSupport = this.BeamsNoSupport;
			copy.BeamsNoSupportRight = this.BeamsNoSupportRight;
			copy.BeamsSupport = this.BeamsSupport;
			copy.BeamsSupportRight = this.BeamsSupportRight;
			copy.ExtraBeamsTop = this.ExtraBeamsTop;
			copy.ExtraBeamsBottom = this.ExtraBeamsBottom;
			copy.HeaderBelowPlate = this.HeaderBelowPlate;
			copy.Plate = this.Plate;
			copy.Beam = this.Beam;
			copy.BeamRight = this.BeamRight;
			copy.SideBeamTop = this.SideBeamTop;
			copy.SideBeamBottom = this.SideBeamBottom;
			copy.GapSide = this.GapSide;
			copy.GapTop = this.GapTop;
			copy.GapBottom = this.GapBottom;
			copy.ExtraPlateTop = this.ExtraPlateTop;
			copy.ExtraPlateBottom = this.ExtraPlateBottom;
			copy.PackingMaxHeight = this.PackingMaxHeight;
			copy.SillPlateTopDown = this.SillPlateTopDown;
			copy.SillPlateTop = this.SillPlateTop;
			copy.SillPlateTopUp = this.SillPlateTopUp;
			copy.NonSupportBeamLeft = this.NonSupportBeamLeft;
			copy.NonSupportBeamRight = this.NonSupportBeamRight;
			copy.ShiftHeaderInTopPlate = this.ShiftHeaderInTopPlate;
			copy.ConstrDetail = this.ConstrDetail;
			copy.ConstrDetailTop = this.ConstrDetailTop;
			copy.ConstrDetailBottom = this.ConstrDetailBottom;
			copy.ConstrDetailLeft = this.ConstrDetailLeft;
			copy.ConstrDetailRight = this.ConstrDetailRight;
			
			copy.ShimTop = this.ShimTop;
			copy.ShimBottom = this.ShimBottom;
			copy.ShimLeft = this.ShimLeft;
			copy.ShimRight = this.ShimRight;

			copy.InputType = this.InputType;

			// Clearing first makes the copy's plugin list mirror this one instead of appending to
			// plugins it already held.
			copy.constructionPlugins.Clear();
			foreach (ConstructionPlugin plugin in this.constructionPlugins)
			{
				// Null plugins are dropped, and each kept plugin is cloned so that the copy and
				// the source never share plugin instances.
				if (plugin != null)
					copy.constructionPlugins.Add(plugin.Clone() as ConstructionPlugin);
			}
		}

		#endregion

		#region ICloneable Member

		/// <summary>
		/// Creates a new object that is a copy of the current instance.
		/// </summary>
		/// <returns>A new object that is a copy of the current instance.</returns>
		public object Clone()
		{
			// The new instance gets the constructor defaults first, and CopyMembersTo then
			// overwrites every field it copies.
			OpeningStickFrameData data = new OpeningStickFrameData();
			CopyMembersTo(data);

			return data;
		}

		#endregion

		/// <summary>
		/// Uses a fixed culture so number formatting does not depend on the machine locale.
		/// </summary>
		internal static readonly NumberFormatInfo numberFormat = CultureInfo.GetCultureInfo("en-GB").NumberFormat;
	}
}
