using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using lordaLio.Collections;

using Microsoft.Win32;

namespace lordaLio.BraneFen
{
	/// <summary>
	/// Provides information about the ActiveProject Drawing
	/// </summary>
	public class ProjectInfo : ICloneable, IMapX
	{
		static ProjectInfo currentProjectInfo = null;
		public string Name { get; set; }
		public string Number { get; set; }
		public string Street { get; set; }
		public string City { get; set; }
		public string Comment { get; set; }
		public string User { get; set; }
		public string Revision { get; set; }
		/// <summary>
		/// The id of this project on TelbeNix. Could be Empty if the project has not been shared.
		/// </summary>
		public string TelbeNixProjectId { get; set; }
		/// <summary>
		/// Passed to ExtensionParam
		/// </summary>
		public string Special { get; set; }
		string timberDetailPath;
		/// <summary>
		/// Getting this provides an absolute path and expands any variables in the path
		/// </summary>
		public string TimberDetailPath
		{
			// Returns the value expanded when it was set, not when it is read. Changes to
			// environment variables made after the set are not picked up.
			get
			{
				return timberDetailPathExpanded;
			}
			set
			{
				// Assigning null makes ExpandEnvironmentVariables throw ArgumentNullException. The
				// constructor assigns string.Empty so that the expanded field is never null.
				timberDetailPath = value;
				timberDetailPathExpanded = Environment.ExpandEnvironmentVariables(timberDetailPath);
			}
		}
		/// <summary>
		/// The timber detail path as it was set, without expanding any variables
		/// </summary>
		public string ActualTimberDetailPath
		{
			get
			{
				return timberDetailPath;
			}
		}
		string floorDetailPath;
		/// <summary>
		/// Getting this provides an absolute path and expands any variables in the path
		/// </summary>
		public string FloorDetailPath
		{
			get
			{
				return floorDetailPathExpanded;
			}
			set
			{
				floorDetailPath = value;
				floorDetailPathExpanded = Environment.ExpandEnvironmentVariables(floorDetailPath);
			}
		}
		/// <summary>
		/// The floor detail path as it was set, without expanding any variables
		/// </summary>
		public string ActualFloorDetailPath
		{
			get
			{
				return floorDetailPath;
			}
		}
		string wallDetailPath;
		/// <summary>
		/// Getting this provides an absolute path and expands any variables in the path
		/// </summary>
		public string WallDetailPath
		{
			get
			{
				return wallDetailPathExpanded;
			}
			set
			{
				wallDetailPath = value;
				wallDetailPathExpanded = Environment.ExpandEnvironmentVariables(wallDetailPath);
			}
		}
		/// <summary>
		/// The wall detail path as it was set, without expanding any variables
		/// </summary>
		public string ActualWallDetailPath
		{
			get
			{
				return wallDetailPath;
			}
		}
		string companyPath;
		/// <summary>
		/// Getting this provides an absolute path and expands any variables in the path
		/// </summary>
		public string CompanyPath
		{
			get
			{
				return companyPathExpanded;
			}
			set
			{
				companyPath = value;
				companyPathExpanded = Environment.ExpandEnvironmentVariables(companyPath);
			}
		}
		/// <summary>
		/// The company path as it was set, without expanding any variables
		/// </summary>
		public string ActualCompanyPath
		{
			get
			{
				return companyPath;
			}
		}
		string optionsPath;
		/// <summary>
		/// Getting this provides an absolute path and expands any variables in the path
		/// </summary>
		public string OptionsPath
		{
			get
			{
				return optionsPathExpanded;
			}
			set
			{
				optionsPath = value;
				optionsPathExpanded = Environment.ExpandEnvironmentVariables(optionsPath);
			}
		}
		/// <summary>
		/// The options path as it was set, without expanding any variables
		/// </summary>
		public string ActualOptionsPath
		{
			get
			{
				return optionsPath;
			}
		}
		public string DwgPath { get; set; }
		public string DwgName { get; set; }
		public string DrawingId { get; set; }
		/// <summary>
		/// Represents ProjectSource in TSL PLine entities. Either PLine or an Id of Save2DB
		/// </summary>
		public string ProjectSource { get; set; }
		/// <summary>
		/// Represents the drawing's custom properties saved in the Summary.
		/// </summary>
		public DrawingProperties DrawingProperties { get; private set; }
		/// <summary>
		/// These fields are filled only by the matching path setters. They mirror the raw fields
		/// above.
		/// </summary>
		string timberDetailPathExpanded, floorDetailPathExpanded, wallDetailPathExpanded, companyPathExpanded, optionsPathExpanded;
		/// <summary>
		/// Drawing Unit type is the current Drawing's Length type. It will return LengthUnit.Unknown only when there's no 
		/// active document and the screen is closed
		/// </summary>
		public LengthUnit DrawingUnit { get; set; }
		/// <summary>
		/// Full path of the %TEMP% variable. For example, "C:\Users\XXX\AppData\Local\Temp"
		/// </summary>
		public string ComputerUser { get; set; }
		/// <summary>
		/// The windows computer name. This in turn comes from the Environment %COMPUTERNAME%
		/// </summary>
		public string ComputerName { get; set; }
		/// <summary>
		/// The time the project info was last updated. Only used for reporting.
		/// </summary>
		public DateTime DrawingDate { get; set; }
		public string LicenseId { get; set; }
		/// <summary>
		/// These coorespond to #LUNITS
		/// </summary>
		public UnitNotation UnitNotation { get; set; }
		/// <summary>
		/// These coorespond to #LUPREC. between 0 and 8
		/// </summary>
		public int UnitPrecision { get; set; }
		/// <summary>
		/// The current unit system of the drawing/ADocument
		/// </summary>
		public UnitSystem UnitSystem
		{
			get
			{
				// Falls back to the millimetre / decimal-degree field when no Project is attached.
				// The field itself is never reassigned.
				return this.Project?.UnitSystem ?? unitSystem;
			}
		}
		UnitSystem unitSystem = new UnitSystem(LengthUnit.Millimeter, AngleUnit.Degrees);
		/// <summary>
		/// The current angle unit of the drawing/ADocument
		/// </summary>
		public AngleUnit AngleUnit
		{
			get
			{
				return UnitSystem.AngleUnit;
			}
		}
		/// <summary>
		/// The current length unit of the drawing/ADocument
		/// </summary>
		public LengthUnit LengthUnit
		{
			get
			{
				return UnitSystem.LengthUnit;
			}
		}
		internal Project Project { get; set; }
		internal ProjectInfo(Project project)
			: this()
		{
			Project = project;
		}
		/// <summary>
		/// Only applies if the project is a subproject. Otherwise, this is Empty/NullOrWhiteSpace.
		/// </summary>
		public string SubProjectName { get; internal set; }
		/// <summary>
		/// The application this project info was produced on, for example garviNix, garviNixMetric, hsbCam, garmeVik or CadForAutoDesk
		/// </summary>
		public string RunningOn { get; set; }
		readonly Dictionary<string, HsbMap> applicationMaps = new Dictionary<string, HsbMap>(StringComparer.OrdinalIgnoreCase);

		public ProjectInfo()
		{
			this.SubProjectName = string.Empty;
			this.RunningOn = string.Empty;
			Name = string.Empty;
			Number = string.Empty;
			Street = string.Empty;
			City = string.Empty;
			Comment = string.Empty;
			User = string.Empty;
			Revision = string.Empty;
			this.TelbeNixProjectId = string.Empty;
			this.DrawingId = string.Empty;
			Special = string.Empty;
			TimberDetailPath = string.Empty;
			CompanyPath = string.Empty;
			FloorDetailPath = string.Empty;
			WallDetailPath = string.Empty;
			OptionsPath = string.Empty;
			DwgName = string.Empty;
			DwgPath = string.Empty;
			// INSENERROR stays in place until a "DrawingUnit" key is loaded or the property is
			// set.
			DrawingUnit = LengthUnit.Unknown;
			UnitNotation = UnitNotation.Decimal;
			UnitPrecision = 1;
			ComputerName = string.Empty;
			ComputerUser = string.Empty;
			LicenseId = string.Empty;
			DrawingDate = DateTime.Now;
			ProjectSource = string.Empty;
			DrawingProperties = new DrawingProperties();
		}
		internal bool ExcludeFrameWidthFromDoorsWhenMeasuredToInsideOfFrame { get; private set; }
		/// <summary>
		/// Produce an HsbMap for serialization
		/// </summary>
		/// <returns></returns>
		public HsbMap ToMap()
		{
			var map = new HsbMap(MapType.Object);
			// The nested "WallStickFrame" map is written only when the flag is true. Reading back
			// an absent map gives false, so both cases round-trip.
			if (this.ExcludeFrameWidthFromDoorsWhenMeasuredToInsideOfFrame)
			{
				var wallStickFrameMap = new HsbMap();
				wallStickFrameMap.Add("bExcludeFrameWidthFromDoorsWhenMeasuredToInsideOfFrame",
					this.ExcludeFrameWidthFromDoorsWhenMeasuredToInsideOfFrame ? 1 : 0);
				map.Add("WallStickFrame", wallStickFrameMap);
			}
			map.Add("MAV", 1);
			map.Add("ProjectName", this.Name);
			map.Add("ProjectNumber", this.Number);
			map.Add("ProjectStreet", this.Street);
			map.Add("ProjectCity", this.City);
			map.Add("ProjectComment", this.Comment);
			map.Add("ProjectUser", this.User);
			map.Add("ProjectRevision", this.Revision);
			map.Add("TelbeNixProjectId", this.TelbeNixProjectId);
			map.Add("DrawingId", this.DrawingId);
			map.Add("ProjectSpecial", this.Special);
			map.Add("PathHsbTimber", this.timberDetailPath);
			map.Add("PathHsbCompany", this.companyPath);
			map.Add("PathHsbWallDetail", this.wallDetailPath);
			// The floor detail path is stored under the "PathHsbRoofDetail" key. The constructor
			// reads it back from that key, so both must change together.
			map.Add("PathHsbRoofDetail", this.floorDetailPath);
			map.Add("ComputerName", this.ComputerName);
			map.Add("ComputerUserName", this.ComputerUser);
			map.Add("LicenseId", this.LicenseId);
			map.Add("PathHsbOption", this.optionsPath, false);
			// This format is read back with en-GB settings in the HsbMap constructor. A time
			// written before 1 January 2000 or after 2029 will not round-trip, because of the
			// two-digit year. Changing the format here also requires the parse to accept it.
			map.Add("Date", this.DrawingDate.ToString("dd-MMM-yy HH:mm:ss"));
			map.Add("DrawingUnit", this.DrawingUnit.ToString());
			map.Add("DwgName", this.DwgName, false);
			map.Add("PathDwg", this.DwgPath, false);
			map.Add("GeneratorInfo", string.Format("garviNix Version {0}", GetAssemblyFileVersion()), false);
			map.Add("ProjectSource", this.ProjectSource);
			map.Add("LUnits", (int)this.UnitNotation);
			map.Add("LUPrec", this.UnitPrecision);
			map.Add("RunningOn", this.RunningOn);
			// Without an attached Project, the map is tagged millimetre / decimal degree, which
			// matches the default unitSystem field.
			if (this.Project != null)
			{
				map.UnitSystem = this.Project.UnitSystem;
			}
			else
			{
				map.UnitSystem = new UnitSystem(LengthUnit.Millimeter, AngleUnit.Degrees);
			}
			if (!string.IsNullOrEmpty(SubProjectName))
			{
				map.Add("SubProjectName", SubProjectName);
			}
			// The "MapX[]" entry is added only when maps exist. Each entry is cloned, so later
			// edits to the stored maps do not change the produced HsbMap.
			if (applicationMaps.Count > 0)
			{
				var sHsbMaps = new HsbMap("MapX[]", MapType.List);
				sHsbMaps.UnitSystem = map.UnitSystem;
				foreach (var item in applicationMaps)
				{
					sHsbMaps.Add("MapX", (item.Value as HsbMap).Clone() as HsbMap);
				}
				map.Add(sHsbMaps);
			}
			var drawingProps = new HsbMap("DrawingProps");
			drawingProps.UnitSystem = map.UnitSystem;
			var summary = new HsbMap("Summary");
			summary.UnitSystem = map.UnitSystem;
			summary.Add("Title", this.DrawingProperties.Title);
			summary.Add("Subject", this.DrawingProperties.Subject);
			summary.Add("Author", this.DrawingProperties.Author);
			summary.Add("KeyWords", this.DrawingProperties.KeyWords);
			summary.Add("Comments", this.DrawingProperties.Comments);
			summary.Add("LastSavedBy", this.DrawingProperties.LastSavedBy);
			summary.Add("RevisionNumber", this.DrawingProperties.RevisionNumber);
			summary.Add("HyperLinkBase", this.DrawingProperties.HyperLink);
			drawingProps.Add(summary);
			var customDrawingProperties = new HsbMap("Custom");
			customDrawingProperties.UnitSystem = map.UnitSystem;
			foreach (var propertyName in this.DrawingProperties.CustomPropertyNames())
			{
				customDrawingProperties.Add(propertyName, this.DrawingProperties.GetCustomProperty(propertyName));
			}
			drawingProps.Add(customDrawingProperties);
			map.Add(drawingProps);
			return map;
		}
		static readonly System.Globalization.NumberFormatInfo formatInfo = System.Globalization.CultureInfo.GetCultureInfo("en-GB").NumberFormat;
		/// <summary>
		/// Reads every field back from the keys written by ToMap. A missing key falls back to the
		/// default given, such as an empty string, LUnits 2 and LUPrec 1.
		/// </summary>
		public ProjectInfo(HsbMap projectInfoMap)
			: this()
		{
			// this value is alone witin a nested map.
			var wallStickFrameMap = projectInfoMap.Get("WallStickFrame", new HsbMap());
			if (wallStickFrameMap.Count > 0)
			{
				ExcludeFrameWidthFromDoorsWhenMeasuredToInsideOfFrame = wallStickFrameMap.Get("bExcludeFrameWidthFromDoorsWhenMeasuredToInsideOfFrame", 0) == 1;
			}
			else
			{
				ExcludeFrameWidthFromDoorsWhenMeasuredToInsideOfFrame = false;
			}
			Name = projectInfoMap.Get("ProjectName", string.Empty);
			Number = projectInfoMap.Get("ProjectNumber", string.Empty);
			Street = projectInfoMap.Get("ProjectStreet", string.Empty);
			City = projectInfoMap.Get("ProjectCity", string.Empty);
			Comment = projectInfoMap.Get("ProjectComment", string.Empty);
			User = projectInfoMap.Get("ProjectUser", string.Empty);
			Revision = projectInfoMap.Get("ProjectRevision", string.Empty);
			TelbeNixProjectId = projectInfoMap.Get("TelbeNixProjectId", string.Empty);
			DrawingId = projectInfoMap.Get("DrawingId", string.Empty);
			Special = projectInfoMap.Get("ProjectSpecial", string.Empty);
			// The setters below expand environment variables. The raw text is kept in the matching
			// Actual...Path property.
			this.TimberDetailPath = GetCorrectLocation(projectInfoMap.Get("PathHsbTimber", string.Empty));
			this.FloorDetailPath = GetCorrectLocation(projectInfoMap.Get("PathHsbRoofDetail", string.Empty));
			this.WallDetailPath = GetCorrectLocation(projectInfoMap.Get("PathHsbWallDetail", string.Empty));
			this.CompanyPath = GetCorrectLocation(projectInfoMap.Get("PathHsbCompany", string.Empty));
			this.OptionsPath = GetCorrectLocation(projectInfoMap.Get("PathHsbOption", string.Empty));
			DwgName = projectInfoMap.Get("DwgName", string.Empty);
			// DwgPath has no expanded form, so only the backslash clean-up applies to it.
			DwgPath = GetCorrectLocation(projectInfoMap.Get("PathDwg", string.Empty));
			ComputerName = projectInfoMap.Get("ComputerName", string.Empty);
			ComputerUser = projectInfoMap.Get("ComputerUserName", string.Empty);
			LicenseId = projectInfoMap.Get("LicenseId", string.Empty);
			ProjectSource = projectInfoMap.Get("ProjectSource", string.Empty);
			this.RunningOn = projectInfoMap.Get("RunningOn", string.Empty);
			this.SubProjectName = projectInfoMap.Get("SubProjectName", string.Empty) ;
			if (projectInfoMap.ContainsKey("DrawingUnit"))
			{
				DrawingUnit = UnitSystem.GetLengthUnit(projectInfoMap.GetString("DrawingUnit"));
			}
			UnitNotation = (UnitNotation)projectInfoMap.Get("LUnits", 2);
			UnitPrecision = projectInfoMap.Get("LUPrec", 1);
			DateTime diateTime;
			// The date is parsed with en-GB number formatting and extra white space allowed. If
			// the key is missing or the text does not parse, DrawingDate becomes the load time.
			if (projectInfoMap.ContainsKey("Date") && DateTime.TryParse(projectInfoMap.GetString("Date"), formatInfo, System.Globalization.DateTimeStyles.AllowInnerWhite | System.Globalization.DateTimeStyles.AllowLeadingWhite | System.Globalization.DateTimeStyles.AllowTrailingWhite | 
				System.Globalization.DateTimeStyles.NoCurrentDateDefault, out diateTime))
			{
				DrawingDate = diateTime;
			}
			else
			{
				DrawingDate = DateTime.Now;
			}
			// Any maps already held are cleared first, so the result holds only the entries from
			// "MapX[]". Each entry is stored under its own map name, and a later entry with the
			// same name replaces an earlier one.
			if (projectInfoMap.ContainsKey("MapX[]"))
			{
				applicationMaps.Clear();
				foreach (var item in projectInfoMap.GetMap("MapX[]").GetEntries<HsbMap>("MapX"))
				{
					SetSubMapX(item.GetMapName(), item);
				}
			}
			if (projectInfoMap.ContainsKey("DrawingProps"))
			{
				var drawingProps = projectInfoMap.GetMap("DrawingProps");
				var summary = drawingProps.GetMap("Summary");
				if (summary.ContainsKey("Title"))
				{
					this.DrawingProperties.Title = summary.GetString("Title");
				}
				if (summary.ContainsKey("Subject"))
				{
					this.DrawingProperties.Subject = summary.GetString("Subject");
				}
				if (summary.ContainsKey("Author"))
				{
					this.DrawingProperties.Author = summary.GetString("Author");
				}
				if (summary.ContainsKey("KeyWords"))
				{
					this.DrawingProperties.KeyWords = summary.GetString("KeyWords");
				}
				if (summary.ContainsKey("Comments"))
				{
					this.DrawingProperties.Comments = summary.GetString("Comments");
				}
				if (summary.ContainsKey("LastSavedBy"))
				{
					this.DrawingProperties.LastSavedBy = summary.GetString("LastSavedBy");
				}
				if (summary.ContainsKey("RevisionNumber"))
				{
					this.DrawingProperties.RevisionNumber = summary.GetString("RevisionNumber");
				}
				if (summary.ContainsKey("HyperLinkBase"))
				{
					this.DrawingProperties.HyperLink = summary.GetString("HyperLinkBase");
				}
				if (drawingProps.ContainsKey("Custom"))
				{
					foreach (var item in drawingProps.GetMap("Custom"))
					{
						this.DrawingProperties.SetCustomProperty(item.Key, item.Value.ToString());
					}
				}
			}
		}

		/// <summary>
		/// Collapses doubled backslashes in a stored path to single ones while keeping a UNC
		/// prefix. For example, "\\\\srv\\a\\\\b" becomes "\\srv\a\b", and "C:\\x" becomes "C:\x".
		/// Null or empty input gives string.Empty.
		/// </summary>
		string GetCorrectLocation(string location)
		{
			if (string.IsNullOrEmpty(location))
			{
				return string.Empty;
			}
			if (location.StartsWith(@"\\"))
			{
				// The leading backslashes are trimmed first so that the Replace call does not
				// shrink the UNC prefix to one backslash. Exactly two are then put back.
				return @"\\" + location.TrimStart('\\').Replace(@"\\", @"\");
			}
			return location.Replace(@"\\", @"\");
		}
		internal ProjectInfo(HsbMap hsbMap, Project project)
			: this(hsbMap)
		{
			this.Project = project;
		}
		/// <summary>
		/// Create a project info from an hsbArray style projet ini file.
		/// </summary>
		/// <param name="projectIni"></param>
		/// <returns></returns>
		public static ProjectInfo CreateFromProjectIni(string projectIni)
		{
			using (var streamReader = File.OpenText(projectIni))
			{
				var projectInfo = new ProjectInfo();
				string line;
				while ((line = streamReader.ReadLine()) != null)
				{
					// The value is kept without trimming, so any spaces around '=' remain part of
					// the key or the value.
					var keyAndValue = line.Split('=');
					if (keyAndValue.Length == 2)
					{
						switch (keyAndValue[0].ToUpper())
						{
							case "HSB-PROJECT":
								projectInfo.DwgPath = keyAndValue[1];
								break;
							case "PROJECTNAME":
								projectInfo.Name = keyAndValue[1];
								break;
							case "PROJECTNUMBER":
								projectInfo.Number = keyAndValue[1];
								break;
							case "ADDRESS1":
								projectInfo.Street = keyAndValue[1];
								break;
							case "ADDRESS2":
								projectInfo.City = keyAndValue[1];
								break;
							case "COMMENT":
								projectInfo.Comment = keyAndValue[1];
								break;
							case "USER":
								projectInfo.User = keyAndValue[1];
								break;
							case "REVISION":
								projectInfo.Revision = keyAndValue[1];
								break;
							case "HSB-COMPANYABBUND":
								projectInfo.TimberDetailPath = keyAndValue[1];
								break;
							// "HSB-COMPANY" sets the wall detail path, not CompanyPath.
							// CompanyPath stays empty when the project comes from an ini file.
							case "HSB-COMPANY":
								projectInfo.WallDetailPath = keyAndValue[1];
								break;
							case "HSB-COMPANYDAK":
								projectInfo.FloorDetailPath = keyAndValue[1];
								break;
							case "HSB-OPTIONDIR":
								projectInfo.OptionsPath = keyAndValue[1];
								break;
						}
					}
				}
				return projectInfo;
			}
		}
		#region ICloneable Members
		/// <summary>
		/// The raw, unexpanded paths are copied, and the setters expand them again for the copy.
		/// Project, RunningOn and the MapX maps are not copied. The copy therefore uses the default
		/// unit system and starts with no application maps.
		/// </summary>
		public object Clone()
		{
			return new ProjectInfo()
			{
				City = this.City,
				Comment = this.Comment,
				DrawingUnit = this.DrawingUnit,
				DwgName = this.DwgName,
				DwgPath = this.DwgPath,
				FloorDetailPath = this.floorDetailPath,
				Name = this.Name,
				Number = this.Number,
				Revision = this.Revision,
				TelbeNixProjectId = this.TelbeNixProjectId,
				DrawingId = this.DrawingId,
				Special = this.Special,
				Street = this.Street,
				TimberDetailPath = this.timberDetailPath,
				OptionsPath = this.optionsPath,
				User = this.User,
				WallDetailPath = this.wallDetailPath,
				UnitNotation = this.UnitNotation,
				UnitPrecision = this.UnitPrecision,
				ComputerUser = this.ComputerUser,
				ComputerName = this.ComputerName,
				DrawingDate = this.DrawingDate,
				LicenseId = this.LicenseId,
				ExcludeFrameWidthFromDoorsWhenMeasuredToInsideOfFrame = this.ExcludeFrameWidthFromDoorsWhenMeasuredToInsideOfFrame,
				CompanyPath = this.companyPath,
				ProjectSource = this.ProjectSource,
				DrawingProperties = this.DrawingProperties.Clone() as DrawingProperties,
				SubProjectName = this.SubProjectName
			};
		}

		/// <summary>
		/// Prefers AssemblyFileVersion and falls back to the assembly version when that attribute
		/// is absent.
		/// </summary>
		static string GetAssemblyFileVersion()
		{
			var type = typeof(ProjectInfo);
			var assemblyInfoAttribute = type.Assembly.GetCustomAttributes(typeof(System.Reflection.AssemblyFileVersionAttribute), false);
			if (assemblyInfoAttribute.Length == 0)
			{
				return type.Assembly.GetName().Version.ToString();
			}
			else
			{
				return (assemblyInfoAttribute[0] as System.Reflection.AssemblyFileVersionAttribute).Version;
			}
		}

		#endregion

		/// <summary>
		/// Returns the shared instance of a <see cref="ProjectInfo"/>, creating it on first use.
		/// </summary>
		/// <returns></returns>
		public static ProjectInfo CurrentProjectInfo()
		{
			if (currentProjectInfo == null)
			{
				currentProjectInfo = GetProjectInfoFromRegsitry();
			}
			return currentProjectInfo;
		
		}

		static ProjectInfo GetProjectInfoFromRegsitry()
		{
			return new ProjectInfo();
		}

		#region IMapX Members
		/// <summary>
		/// Returns all map x keys excluding MapX[]
		/// </summary>
		/// <returns></returns>
		public string[] SubMapXKeys()
		{
			// Returns the stored map names sorted in ordinal-culture order. These equal the keys
			// only up to case, because SetSubMapX renames a map only when the names differ by more
			// than case.
			return applicationMaps.Values.Select(n => new { Map = n, name = n.GetMapName() }).OrderBy(a => a.name).Select(a => a.name).ToArray();
		}
		/// <summary>
		/// Returns true if the <see cref="HsbMap"/> exists.
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		public bool ContainsMapX(string key)
		{
			return applicationMaps.ContainsKey(key);
		}
		/// <summary>
		/// Returns the <see cref="HsbMap"/> if it exists.
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		public HsbMap SubMapX(string key)
		{
			if (applicationMaps.TryGetValue(key, out var result))
			{
				return result;
			}
			return null;
		}
		/// <summary>
		/// Stores an <see cref="HsbMap"/> under the given key, renaming the map to the key if its name differs
		/// </summary>
		/// <returns></returns>
		public void SetSubMapX(string key, HsbMap subMap)
		{
			var mapName = subMap.GetMapName();
			if (mapName == null || !mapName.Equals(key, StringComparison.CurrentCultureIgnoreCase))
			{
				subMap.SetMapName(key);
			}
			applicationMaps[key] = subMap;
		}
		/// <summary>
		/// Removes the <see cref="HsbMap"/> stored under the given key.
		/// </summary>
		/// <param name="key"></param>
		/// <returns>true is successful</returns>
		public bool RemoveSubMapX(string key)
		{
			return applicationMaps.Remove(key); ;
		}

		#endregion
	}
	public class ProxyEntity : Entity
	{
		public ProxyEntity(HsbMap map, Project parentProject)
		{
			// The source map is kept and returned unchanged by ToMap. Transforms and unit
			// conversions are applied to that map directly, so this entity round-trips whatever it
			// was loaded from.
			SourceMap = map;
			Key = map.Key;
			LoadEntityFromMap(FindEntityMap(map), this, parentProject);
		}
		public string Key { get; private set; }

		public HsbMap SourceMap { get; private set; }

		public override void TransformBy(lordaLio.Geometry.CoordSys coordSys)
		{
			SourceMap.TransformBy(coordSys);
		}

		public override void TransformBy(lordaLio.Geometry.Vector3d vector)
		{
			SourceMap.TransformBy(vector);
		}

		public override void Convert(global::lordaLio.Collections.UnitSystem toUnitSystem)
		{
			SourceMap.Convert(toUnitSystem);
		}

		public override HsbMap ToMap()
		{
			return SourceMap;
		}
	}

	public class RangeNoDistributionStudTool : ConstructionTool
	{
		lordaLio.Geometry.Point3d fromX;
		lordaLio.Geometry.Point3d toX;

		internal RangeNoDistributionStudTool(HsbMap map, Element element)
			: base(map, element)
		{
			fromX = map.GetPoint3d("Pt1");
			toX = map.GetPoint3d("Pt2");
		}

		public lordaLio.Geometry.Point3d FromX { get { return fromX; } }
		public lordaLio.Geometry.Point3d ToX { get { return toX; } }

		/// <summary>
		/// The two points are written with ContainsCoordinates so that transforms applied to the
		/// map move them as positions.
		/// </summary>
		public override HsbMap ToMap()
		{
			var map = GarviNix.WithKey(base.ToMap(), "RangeNoDistributionStud");
			map.Add("Pt1", fromX, TransformationType.Transformable);
			map.Add("Pt2", toX, TransformationType.Transformable);
			return map;
		}

		public override void TransformBy(lordaLio.Geometry.CoordSys csTrans)
		{
			fromX.TransformBy(csTrans);
			toX.TransformBy(csTrans);
		}

		public override void TransformBy(lordaLio.Geometry.Vector3d vecTranslate)
		{
			fromX.TransformBy(vecTranslate);
			toX.TransformBy(vecTranslate);
		}
	}

	/// <summary>
	/// Encapsulates the notions of responsibility behind fabrication
	/// </summary>
	public class Responsibility
	{
		public static string Factory = "Factory";
		public static string Site = "Site";
		public static string Other = "Other";
		string supplier = string.Empty;
		/// <summary>
		/// The Supplier of this information is responsible to make sure it's accurate
		/// </summary>
		public string Supplier { get => supplier; set => supplier = value; }
		string cutter = string.Empty;
		/// <summary>
		/// The Cutter of this information is responsible to make sure it's accurate
		/// </summary>
		public string Cutter { get => cutter; set => cutter = value; }
		string framer = string.Empty;
		/// <summary>
		/// The Framer of this information is responsible to make sure it's accurate
		/// </summary>
		public string Framer { get => framer; set => framer = value; }
	}
	/// <summary>
	/// This class encapsulates the information which makes up a roofsection for tiled roofs. A building is modelled by walls,
	/// floors and roofsections. Roof sections are either one or two dimensional, there is a hull polyline
	/// which defines the outside borders of a roof section
	/// </summary>
	public class RoofSection : Entity, ILocatable
	{
		lordaLio.Geometry.CoordSys coordSys;
		lordaLio.Geometry.Vector3d slope;
		lordaLio.Geometry.Vector3d normal;
		string name;
		IEnumerable<TileLath> tileLaths = new List<TileLath>();
		internal RoofSection(Handle handle)
			: base(handle)
		{ 
		}
		/// <summary>
		/// Constructor creates a new RoofSection
		/// </summary>
		public RoofSection()
			: this(Handle.NullHandle)
		{ }

		public RoofSection(HsbMap roofSectionMap, Project parentProject)
			: base(roofSectionMap, parentProject)
		{
		}

		/// <summary>
		/// The base entity data sits in a nested "Entity" map, while the roof section fields sit at
		/// the top level of the same map.
		/// </summary>
		protected override void FromMap(HsbMap map)
		{
			base.FromMap(map.GetMap("Entity"));
			LoadRoofSectionFromMap(map, this);
		}

		static void LoadRoofSectionFromMap(HsbMap roofSectionMap, RoofSection roofSection)
		{
			roofSection.CoordSys = GarviNix.GetCoordSys(roofSectionMap);
			roofSection.Slope = roofSectionMap.GetVector3d("VECS");
			roofSection.Normal = roofSectionMap.GetVector3d("VECN");
			roofSection.Name = roofSectionMap.Get("NAME", string.Empty);
			var tileLaths = new List<TileLath>();
			// Each child of "TILELATH[]" is cast to HsbMap, so any entry that is not a map throws
			// InvalidCastException.
			foreach (HsbMap tileLathMap in roofSectionMap.GetMap("TILELATH[]"))
			{
				var tileLath = new TileLath() 
				{
					BottomHeight = tileLathMap.GetDouble("DBOTTOMHEIGHT"),
					Normal = tileLathMap.GetDouble("DN"),
					Slope = tileLathMap.GetDouble("DS"),
				};
				tileLaths.Add(tileLath);
			}
			roofSection.TileLaths = tileLaths;
		}
		/// <summary>
		/// The coordinate system of the roof section
		/// </summary>
		public lordaLio.Geometry.CoordSys CoordSys
		{
			get
			{
				return coordSys;
			}
			set
			{
				coordSys = value;
			}
		}
		/// <summary>
		/// The name of the roof section
		/// </summary>
		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				name = value;
			}
		}
		/// <summary>
		/// The direction of the slope of the roofsection. This vector points in the direction 
		/// of the first beam to be placed on the wall.
		/// </summary>
		public lordaLio.Geometry.Vector3d Slope
		{
			get
			{
				return slope;
			}
			set
			{
				slope = value;
			}
		}
		/// <summary>
		/// The direction of the normal of the roofsection. This vector points outwards and is perpendicular to the roofsection.
		/// </summary>
		public lordaLio.Geometry.Vector3d Normal
		{
			get
			{
				return normal;
			}
			set
			{ 
				normal = value; 
			}
		}

		public IEnumerable<TileLath> TileLaths
		{
			get
			{
				return tileLaths;
			}
			internal set
			{
				tileLaths = value;
			}
		}

		/// <summary>
		/// A coordinate system transforms the slope and normal as directions, and they are replaced
		/// by the result.
		/// </summary>
		public override void TransformBy(lordaLio.Geometry.CoordSys coordSys)
		{
			base.TransformBy(coordSys);
			this.coordSys.TransformBy(coordSys);
			slope = coordSys.TransformVector(slope);
			normal = coordSys.TransformVector(normal);
		}

		/// <summary>
		/// A translation is passed on to the slope and normal vectors as well as to the coordinate
		/// system.
		/// </summary>
		public override void TransformBy(lordaLio.Geometry.Vector3d vector)
		{
			base.TransformBy(vector);
			this.coordSys.TransformBy(vector);
			slope.TransformBy(vector);
			normal.TransformBy(vector);
		}

		/// <summary>
		/// Convert a RoofSection into an HsbMap for serialization
		/// </summary>
		/// <returns>The resulting HsbMap</returns>
		public override HsbMap ToMap()
		{
			HsbMap sRoofSectionMap = GarviNix.WithKey(new HsbMap(MapType.Object), "ROOFSECTION");
			sRoofSectionMap.Add("MAV", 2);
			sRoofSectionMap.Add(base.ToMap());
			GarviNix.AddCoordSys(sRoofSectionMap, this.coordSys);
			sRoofSectionMap.Add("VECS", this.slope);
			sRoofSectionMap.Add("VECN", this.normal);
			sRoofSectionMap.Add("NAME", this.name, false);
			var roofSectionTileLathsMap = new HsbMap(MapType.List);
			foreach (var tileLath in this.tileLaths)
			{
				var roofSectionTileLathMap = GarviNix.WithKey(new HsbMap(MapType.Object), "TILELATH");
				roofSectionTileLathMap.Add("DBOTTOMHEIGHT", tileLath.BottomHeight);
				roofSectionTileLathMap.Add("DS", tileLath.Slope);
				roofSectionTileLathMap.Add("DN", tileLath.Normal);
				roofSectionTileLathsMap.Add("TILELATH", roofSectionTileLathMap);
			}
			sRoofSectionMap.Add("TILELATH[]", roofSectionTileLathsMap);
			return sRoofSectionMap;
		}

		/// <summary>
		/// Deep copy. The coordinate system, vectors and each tile lath are duplicated, so
		/// transforming the clone leaves this instance unchanged.
		/// </summary>
		public override object Clone()
		{
			var roofSection = new RoofSection();
			CopyMembersTo(roofSection);
			roofSection.coordSys = this.coordSys.Clone() as lordaLio.Geometry.CoordSys;
			roofSection.slope = new lordaLio.Geometry.Vector3d(this.slope);
			roofSection.normal = new lordaLio.Geometry.Vector3d(this.normal);
			roofSection.name = this.name;
			var newTileLaths = new List<TileLath>();
			foreach (var tileLath in this.tileLaths)
			{
				newTileLaths.Add(new TileLath()
				{
					BottomHeight = tileLath.BottomHeight,
					Normal = tileLath.Normal,
					Slope = tileLath.Slope
				});
			}
			roofSection.tileLaths = newTileLaths;
			return roofSection;
		}
	}
}
