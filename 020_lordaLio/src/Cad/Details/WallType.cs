/*
 * Describes a wall build-up: a name, four studs, ten sheeting zones indexed 1 to 5 on the front
 * and -1 to -5 on the back, and layout settings, all in one unit system. The thickness queries
 * combine the stud core with either the zones or the outline offsets. Convert rescales the stored
 * lengths and angles into a new unit system, and Details picks the library's details whose wall
 * type has this name. Attaching a library resets the unit system to the library's units.
 */
using lordaLio.Collections;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace lordaLio.Cad.Details
{
	[Obsolete("The detail API have been moved to hsbDetails.dll")]
	public abstract class WallType
	{
		private string name;
		private Dictionary<int, ZoneSheeting> zones;

		/// <summary>
		/// Starts from the library's default unit system and fills every zone slot with an empty
		/// ZoneSheeting, so each zone getter finds its key. The string settings start empty rather
		/// than null.
		/// </summary>
		protected WallType()
		{
			this.unitSystem = DetailLibrary.DefaultUnitSystem;
			
			this.name = String.Empty;
			this.description = String.Empty;
			this.zones = new Dictionary<int, ZoneSheeting>()
			{
				{1, new ZoneSheeting() {ZoneIndex = 1, UnitSystem = unitSystem}},
				{2, new ZoneSheeting() {ZoneIndex = 2, UnitSystem = unitSystem}},
				{3, new ZoneSheeting() {ZoneIndex = 3, UnitSystem = unitSystem}},
				{4, new ZoneSheeting() {ZoneIndex = 4, UnitSystem = unitSystem}},
				{5, new ZoneSheeting() {ZoneIndex = 5, UnitSystem = unitSystem}},
				{-1, new ZoneSheeting() {ZoneIndex = -1, UnitSystem = unitSystem}},
				{-2, new ZoneSheeting() {ZoneIndex = -2, UnitSystem = unitSystem}},
				{-3, new ZoneSheeting() {ZoneIndex = -3, UnitSystem = unitSystem}},
				{-4, new ZoneSheeting() {ZoneIndex = -4, UnitSystem = unitSystem}},
				{-5, new ZoneSheeting() {ZoneIndex = -5, UnitSystem = unitSystem}}
			};
			this.StudPrimary = new Stud();
			this.StudSecondary = new Stud();
			this.StudThird = new Stud();
			this.StudForth = new Stud();
			
			this.AdtToHsbMapping = String.Empty;
			this.TslCatalogEntry = String.Empty;
			this.Profile = String.Empty;
			
			this.defaultWallHeight = String.Empty;
			this.Insulation = String.Empty;
			this.FirewallOption = String.Empty;
		}

		/// <summary>
		/// Returns nothing when no library is attached; otherwise matches details by exact,
		/// case-sensitive name equality.
		/// </summary>
		public IEnumerable<Detail> Details()
		{
			if (Library == null) { return Enumerable.Empty<Detail>(); }
			return Library.Details().Where(d => d.WallType.name.Equals(this.name));
		}
		
		/// <summary>
		/// A fixed en-GB number format, with a period as decimal separator, shared by all wall
		/// types.
		/// </summary>
		static readonly NumberFormatInfo numberFormat = CultureInfo.GetCultureInfo("en-GB").NumberFormat;
		static readonly UnitSystem baseUnitSystem = new UnitSystem(LengthUnit.Millimeter, AngleUnit.Degrees);

		public static NumberFormatInfo NumberFormat { get { return numberFormat;} }
		public static UnitSystem BaseUnitSystem { get { return WallType.baseUnitSystem;} }
		
		/// <summary>
		/// This is a public constructor on an abstract type, so it can only be reached through the
		/// constructors of derived types.
		/// </summary>
		public WallType(string name) : this()
		{
			this.name = name;
		}
		
		public WallType(string name, UnitSystem unitSystem) : this(name)
		{
			this.unitSystem = unitSystem;
		}
		
		/// <summary>
		/// Adds the stud core to the thickness of each valid zone, meaning a zone with positive
		/// thickness and a non-blank type; null and empty zones add nothing. E.g. a 90 core with a
		/// 12.5 front zone and a 15 back zone gives 117.5.
		/// </summary>
		public double WallThickness()
		{
			return (this.StudComponentThickness
			       + zones.Values.Where(z => z != null && z.IsValid()).Sum(z => z.Thickness));
		}

		/// <summary>
		/// Uses the outline offsets instead of the zones, e.g. 90 + 10 + 5 = 105.
		/// </summary>
		public double WallOutlineThickness()
		{
			return this.StudComponentThickness + this.OutlineOffsetBack + this.OutlineOffsetFront;
		}
		
		public LengthUnit LengthUnit 
		{
			get { return UnitSystem.LengthUnit; }
		}
		
		public AngleUnit AngleUnit 
		{
			get { return UnitSystem.AngleUnit; }
		}
		
		/// <summary>
		/// Exposes the zone table to derived types. A replacement table must keep the keys 1 to 5
		/// and -1 to -5, because the zone properties index it directly and would throw
		/// KeyNotFoundException otherwise.
		/// </summary>
		protected Dictionary<int, ZoneSheeting> Zones
		{
			get { return zones; }
			set { zones = value; }
		}

		protected UnitSystem UnitSystem { get { return unitSystem; } set { unitSystem = value; } }
		
		DetailLibrary library;
		public DetailLibrary Library
		{
			get { return library; }
			// The assigned library must not be null, because its length and angle units are read
			// at once. Only the unit system changes; the stored values keep their numbers.
			internal set 
			{ 
				library = value;
				unitSystem = new UnitSystem(library.LengthUnit, library.AngleUnit);
			}
		}
		
		private UnitSystem unitSystem;
		public string Name
		{
			get { return name; }
		}
		
		private string firewallOption;
		public string FirewallOption
		{
			get { return firewallOption; }
			set { firewallOption = value; }
		}

		private string description;
		public string Description
		{
			get { return this.description; }
			set { this.description = value; }
		}

		private double studComponentThickness;
		public double StudComponentThickness
		{
			get { return this.studComponentThickness; }
			set { this.studComponentThickness = value; }
		}

		private double spacing;
		public double Spacing
		{
			get { return this.spacing; }
			set { this.spacing = value; }
		}

		private double outlineOffsetFront;
		public double OutlineOffsetFront
		{
			get { return this.outlineOffsetFront; }
			set { this.outlineOffsetFront = value; }
		}

		private double outlineOffsetBack;
		public double OutlineOffsetBack
		{
			get { return this.outlineOffsetBack; }
			set { this.outlineOffsetBack = value; }
		}

		private string defaultWallHeight;
		public string DefaultWallHeight
		{
			get { return this.defaultWallHeight; }
			set { this.defaultWallHeight = value; }
		}

		public string AdtToHsbMapping { get; set; }

		public bool IsLoadBearing { get; set; }

		public bool IsExposed { get; set; }

		public string TslCatalogEntry { get; set; }

		private Stud studPrimary;
		public Stud StudPrimary
		{
			get { return this.studPrimary; }
			set { this.studPrimary = value; }
		}

		private Stud studSecond;
		public Stud StudSecondary
		{
			get { return this.studSecond; }
			set { this.studSecond = value; }
		}

		private Stud studThird;
		public Stud StudThird
		{
			get { return this.studThird; }
			set { this.studThird = value; }
		}

		private Stud studForth;
		public Stud StudForth
		{
			get { return this.studForth; }
			set { this.studForth = value; }
		}

		public ZoneSheeting ZoneSheetingFront1
		{
			get { return zones[1]; }
			set { SetZoneSheeting(1, value); }
		}

		public ZoneSheeting ZoneSheetingFront2
		{
			get { return zones[2]; }
			set { SetZoneSheeting(2, value); }
		}

		public ZoneSheeting ZoneSheetingFront3
		{
			get { return zones[3]; }
			set { SetZoneSheeting(3, value); }
		}

		public ZoneSheeting ZoneSheetingFront4
		{
			get { return zones[4]; }
			set { SetZoneSheeting(4, value); }
		}

		public ZoneSheeting ZoneSheetingFront5
		{
			get { return zones[5]; }
			set { SetZoneSheeting(5, value); }
		}

		public ZoneSheeting ZoneSheetingBack1
		{
			get { return zones[-1]; }
			set { SetZoneSheeting(-1, value); }
		}

		public ZoneSheeting ZoneSheetingBack2
		{
			get { return zones[-2]; }
			set { SetZoneSheeting(-2, value); }
		}

		public ZoneSheeting ZoneSheetingBack3
		{
			get { return zones[-3]; }
			set { SetZoneSheeting(-3, value); }
		}

		public ZoneSheeting ZoneSheetingBack4
		{
			get { return zones[-4]; }
			set { SetZoneSheeting(-4, value); }
		}

		public ZoneSheeting ZoneSheetingBack5
		{
			get { return zones[-5]; }
			set { SetZoneSheeting(-5, value); }
		}
		
		/// <summary>
		/// Stores the zone under the index even when it is null, and it then reads back as null; a
		/// non-null zone has its index and unit system overwritten with the wall's.
		/// </summary>
		void SetZoneSheeting(int zoneIndex, ZoneSheeting zone)
		{
			zones[zoneIndex] = zone;
			if (zone != null)
			{
				zone.ZoneIndex = zoneIndex;
				zone.UnitSystem = unitSystem;
			}
		}

		public double Delta { get; set; }

		private int[] distributionZones;
		public int[] DistributionZones
		{
			// Never hands out null or an empty array: either is replaced by a one-element array
			// holding zone 0, and that array is kept.
			get
			{
				if (distributionZones == null || distributionZones.Length == 0)
				{
					distributionZones = new int[1];
				}
				return distributionZones; 
			}
			set { distributionZones = value; }
		}
		
		public string Profile { get; set; }

		public double ProfileRotation { get; set; }

		public string Insulation { get; set; }
		
		public DistributionType Distribution { get; set; }

		/// <summary>
		/// These two helpers convert lengths between the wall's length unit and the fixed
		/// millimetre base unit.
		/// </summary>
		double ConvertToBaseUnits(double value)
		{
			UnitSystem baseSystem = baseUnitSystem;
			
			return UnitSystem.ConvertLengthUnit(unitSystem.LengthUnit, baseSystem.LengthUnit, value);
		}
		
		double ConvertToDetailUnits(double value)
		{
			return UnitSystem.ConvertLengthUnit(baseUnitSystem.LengthUnit, unitSystem.LengthUnit, value);
		}
		
		/// <summary>
		/// Rescales Delta, the offsets, the spacing and the stud core as lengths, and
		/// ProfileRotation as an angle, then has each stud convert itself. The new system is
		/// recorded last because every conversion above reads the old one.
		/// </summary>
		public void Convert(UnitSystem toUnitSystem)
		{
			this.Delta = UnitSystem.ConvertLengthUnit(unitSystem.LengthUnit, toUnitSystem.LengthUnit, this.Delta);
			this.outlineOffsetBack = UnitSystem.ConvertLengthUnit(unitSystem.LengthUnit, toUnitSystem.LengthUnit, this.outlineOffsetBack);
			this.outlineOffsetFront = UnitSystem.ConvertLengthUnit(unitSystem.LengthUnit, toUnitSystem.LengthUnit, this.outlineOffsetFront);
			this.ProfileRotation = UnitSystem.ConvertAngleUnit(unitSystem.AngleUnit, toUnitSystem.AngleUnit, this.ProfileRotation);
			this.spacing = UnitSystem.ConvertLengthUnit(unitSystem.LengthUnit, toUnitSystem.LengthUnit, this.spacing);
			this.studComponentThickness = UnitSystem.ConvertLengthUnit(unitSystem.LengthUnit, toUnitSystem.LengthUnit, this.studComponentThickness);
			
			this.studPrimary.Convert(toUnitSystem);
			this.studSecond.Convert(toUnitSystem);
			this.studThird.Convert(toUnitSystem);
			this.studForth.Convert(toUnitSystem);
			
			this.unitSystem = toUnitSystem;
		}
		
	}
}
