/*
 * Maps a wall type to and from the HsbMap layout of a .wty file: a WANDTYP object with wall-level
 * keys and stud slots, plus top-level Zone entries for sheeting zones. The loading constructor
 * reads strings, treats missing or blank numbers as 0, parses with NumberFormat and converts
 * lengths from BaseUnitSystem into the wall type's UnitSystem; ToMap reverses these steps with
 * ConvertToBaseUnits. GetStud and WriteStud build stud keys from the slot number 1 to 4. Zone
 * numbers are translated with HsbDetails.ToModelZone on reading and ToGarviNixZone on writing.
 */
using lordaLio.Collections;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace lordaLio.Cad.Details.Det
{
	[Obsolete("The detail API have been moved to hsbDetails.dll")]
	public class DetWallType : WallType
	{
		//Constructors
		internal DetWallType(string name)
			: base(name)
		{ }

		//Constructors
		internal DetWallType(string name, HsbMap map, UnitSystem unitSystem)
			: base(name, unitSystem)
		{
			// Every wall-level value below comes from this WANDTYP child map.
			HsbMap wallTypeMap = map.GetMap("WANDTYP");
			Description = wallTypeMap.GetString("BE");
			var strSpacing = wallTypeMap.Get<String>("mo", "");
			// The empty default plus this check make a missing or blank value read as 0; any other
			// non-numeric text makes double.Parse throw FormatException. The same pattern repeats
			// below.
			strSpacing = (string.IsNullOrEmpty(strSpacing) ? "0" : strSpacing);
			Spacing = ConvertToDetailUnits(double.Parse(strSpacing, NumberFormat));
			AdtToHsbMapping = wallTypeMap.Get<String>("HsbAdt", String.Empty);
			TslCatalogEntry = wallTypeMap.Get<String>("TslCatalogEntry", String.Empty);

			var p0 = wallTypeMap.Get<String>("p0", "");
			p0 = (string.IsNullOrEmpty(p0) ? "0" : p0);
			// int.Parse here uses the current culture, and the cast keeps any integer, so 2 gives
			// WallLeft and 99 an unnamed value.
			Distribution = (DistributionType)int.Parse(p0);

			var p1 = wallTypeMap.Get<String>("p1", "");
			p1 = (string.IsNullOrEmpty(p1) ? "0" : p1);
			// Each character is one zone digit: 135 gives [1, 3, 5], blank gives [0], and a sign
			// or other non-digit throws.
			DistributionZones = new int[p1.Length];
			for (int i = 0; i < p1.Length; i++)
				DistributionZones[i] = int.Parse(p1[i].ToString());

			var p2 = wallTypeMap.Get<String>("p2", "0");
			p2 = (string.IsNullOrEmpty(p2) ? "0" : p2);
			Delta = ConvertToDetailUnits(double.Parse(p2, NumberFormat));


			var tslLoadBearing = wallTypeMap.Get<String>("LoadBearing", "");
			tslLoadBearing = (string.IsNullOrEmpty(tslLoadBearing) ? "0" : tslLoadBearing);
			// Only the integer 1 is true; 2 gives false and text such as true throws.
			IsLoadBearing = int.Parse(tslLoadBearing) == 1 ? true : false;

			var tslExposed = wallTypeMap.Get<String>("Exposed", "");
			tslExposed = (string.IsNullOrEmpty(tslExposed) ? "0" : tslExposed);
			IsExposed = int.Parse(tslExposed) == 1 ? true : false;

			var bd = wallTypeMap.Get<String>("bd", "");
			bd = (string.IsNullOrEmpty(bd) ? "0" : bd);
			double studThickness = double.Parse(bd, NumberFormat);
			StudComponentThickness = ConvertToDetailUnits(studThickness);

			var pov = wallTypeMap.Get<String>("pov", "");
			pov = (string.IsNullOrEmpty(pov) ? "0" : pov);
			double outerFaceOffset = double.Parse(pov, NumberFormat);
			OutlineOffsetFront = ConvertToDetailUnits(outerFaceOffset);

			var poa = wallTypeMap.Get<String>("poa", "");
			poa = (string.IsNullOrEmpty(poa) ? "0" : poa);
			double innerFaceOffset = double.Parse(poa, NumberFormat);
			OutlineOffsetBack = ConvertToDetailUnits(innerFaceOffset);

			var tslDefaultHeight = wallTypeMap.Get<String>("dh", String.Empty);

			// A numeric height is converted and re-formatted; anything else, such as empty text,
			// is kept verbatim, and ToMap mirrors this.
			if (double.TryParse(tslDefaultHeight, NumberStyles.Float | NumberStyles.AllowThousands, NumberFormat, out double defaultHeight))
			{
				DefaultWallHeight = ConvertToDetailUnits(defaultHeight).ToString(NumberFormat);
			}
			else
				DefaultWallHeight = tslDefaultHeight;

			Insulation = wallTypeMap.Get<String>("ISOD", String.Empty);
			Profile = wallTypeMap.Get<String>("Profile", String.Empty);

			var prm0 = wallTypeMap.Get<String>("ProfileRotate", "0");
			prm0 = (string.IsNullOrEmpty(prm0) ? "0" : prm0);
			// Stored in radians and converted into the angle unit of UnitSystem, e.g. 1.5708
			// becomes about 90 if that unit is degrees.
			ProfileRotation = UnitSystem.ConvertAngleUnit(AngleUnit.Radians, UnitSystem.AngleUnit, double.Parse(prm0, NumberFormat));

			StudPrimary = GetStud(wallTypeMap, 1);
			StudSecondary = GetStud(wallTypeMap, 2);
			StudThird = GetStud(wallTypeMap, 3);
			StudForth = GetStud(wallTypeMap, 4);
			// Read here at wall level but written by WriteStud for slot 4 under B4OPTION.
			FirewallOption = wallTypeMap.Get<String>("b4option", String.Empty);

			// Zone entries sit at the top level of the map, not inside WANDTYP.
			IEnumerable zoneMaps = map.GetEntries<HsbMap>("Zone");
			foreach (HsbMap zoneMap in zoneMaps)
			{
				var strZone = zoneMap.Get<String>("ZONENR", "");
				strZone = (string.IsNullOrEmpty(strZone) ? "0" : strZone);

				int hsbModelZone = HsbDetails.ToModelZone(int.Parse(strZone));

				var sttrThickness = zoneMap.Get<String>("DIKTE", "");
				sttrThickness = (string.IsNullOrEmpty(sttrThickness) ? "0" : sttrThickness);
				double thickness = double.Parse(sttrThickness, NumberFormat);
				// A zero or missing thickness skips the zone, as does an empty CODE below.
				if (thickness == 0)
					continue;

				String zoneType = zoneMap.Get<String>("CODE", "");

				if (string.IsNullOrEmpty(zoneType))
					continue;

				ZoneSheeting zone = new ZoneSheeting();
				zone.ZoneIndex = hsbModelZone;
				// Thickness is stored unconverted here; zone.Convert(UnitSystem) is called after
				// the zone is stored.
				zone.Thickness = thickness;
				zone.Type = zoneType;
				// VAR1, VAR2 and so on are read until the first missing key, so with VAR1 to VAR3
				// and VAR5 present, VAR5 is never read; file numbers are 1-based, zone slots
				// 0-based, and slots without HasVar are skipped.
				for (int i = 1; zoneMap.ContainsKey("VAR" + i); i++)
				{
					if (zone.HasVar(i - 1))
					{
						string v = zoneMap.GetString("VAR" + i).Trim();
						if (zone.GetVarType(i - 1) == typeof(double))
						{
							// A blank double reads as 0.
							if (v == String.Empty)
								v = "0";
							zone.SetDoubleVar(i - 1, double.Parse(v, NumberFormat));
						}
						else if (zone.GetVarType(i - 1) == typeof(Boolean))
						{
							if (v == String.Empty)
								v = "0";
							Boolean b;
							// Accepts True or False in any case, otherwise an integer where only 1
							// is true; other text throws.
							if (Boolean.TryParse(v, out b))
								zone.SetBooleanVar(i - 1, b);
							else
								zone.SetBooleanVar(i - 1, int.Parse(v, NumberFormat) == 1);
						}
						else
						{
							// Other types are parsed by the zone itself.
							zone.ParseToVar(i - 1, v);
						}
					}
				}
				Zones[zone.ZoneIndex] = zone;
				zone.Convert(UnitSystem);
			}

		}

		/// <summary>
		/// Reads one stud slot; for slot 2 the keys are B2Name, BB2Mat, BB2Grade, BB2, BB2N, BD2
		/// and BB2Amount, while slot 1 uses BName. Width and thickness are converted to detail
		/// units.
		/// </summary>
		private Stud GetStud(HsbMap mapWallType, int i)
		{
			Stud stud = new Stud();
			if (i == 1)
				stud.Beam.Name = mapWallType.Get<string>("BName", String.Empty);
			else
				stud.Beam.Name = mapWallType.Get<string>(String.Format("B{0}Name", i), String.Empty);
			stud.Beam.Material = mapWallType.Get<string>("BB" + i + "Mat", string.Empty);
			stud.Beam.Grade = mapWallType.Get<string>("BB" + i + "Grade", string.Empty);
			String bb = mapWallType.Get<string>("BB" + i, "0");
			bb = (string.IsNullOrEmpty(bb) ? "0" : bb);
			stud.Beam.Width = ConvertToDetailUnits(double.Parse(bb, NumberFormat));
			// Only the exact string 1 sets DisallowSheetSplit.
			stud.DisallowSheetSplit = mapWallType.Get<string>("BB" + i + "N", "0") == "1";
			String bd = mapWallType.Get<String>("BD" + i, "0");
			bd = (string.IsNullOrEmpty(bd) ? "0" : bd);
			stud.Beam.Thickness = ConvertToDetailUnits(double.Parse(bd, NumberFormat));

			String cnt = mapWallType.Get<string>("BB" + i + "Amount", "0");
			cnt = (string.IsNullOrEmpty(cnt) ? "0" : cnt);
			// TryParse leaves copies at 0 for text that is not an integer.
			int.TryParse(cnt, out int copies);
			stud.NumberOfCopies = copies;
			return stud;
		}

		//Protected and Private Methods
		private double ConvertToBaseUnits(double value)
		{
			// Converts a detail-unit length to base units, the inverse of ConvertToDetailUnits; if
			// base were millimetres and UnitSystem metres, 0.089 would become 89.
			UnitSystem us = BaseUnitSystem;
			return UnitSystem.ConvertLengthUnit(UnitSystem.LengthUnit, us.LengthUnit, value);
		}

		private double ConvertToDetailUnits(double value)
		{
			return UnitSystem.ConvertLengthUnit(BaseUnitSystem.LengthUnit, UnitSystem.LengthUnit, value);
		}

		internal HsbMap ToMap()
		{
			// Builds a fresh map in the file layout with lengths converted back to base units;
			// DetDetailLibrary.Save(WallType) writes it to disk.
			HsbMap map = new HsbMap();
			HsbMap childMap = new HsbMap(MapType.Object);
			childMap.Add("BE", Description);
			childMap.Add("BD", ConvertToBaseUnits(StudComponentThickness).ToString(NumberFormat));
			childMap.Add("MO", ConvertToBaseUnits(Spacing).ToString(NumberFormat));
			// KL, P3 and the POSV and POSA keys are written as fixed values.
			childMap.Add("KL", "0");
			childMap.Add("P0", ((int)Distribution).ToString());
			String zones = String.Empty;
			// Each zone is translated and the results concatenated, the reverse of the
			// per-character read.
			Array.ForEach(DistributionZones, z => zones += HsbDetails.ToGarviNixZone(z));
			childMap.Add("P1", zones);
			childMap.Add("P2", ConvertToBaseUnits(Delta).ToString(NumberFormat));
			childMap.Add("P3", String.Empty);
			// PV1 to PV5 carry the thicknesses of zones 1 to 5 and PA1 to PA5 those of zones -1 to
			// -5, with 0 when the zone is null.
			childMap.Add("PV1", Zones[1] != null ? ConvertToBaseUnits(Zones[1].Thickness).ToString(NumberFormat) : "0");
			childMap.Add("PV2", Zones[2] != null ? ConvertToBaseUnits(Zones[2].Thickness).ToString(NumberFormat) : "0");
			childMap.Add("PV3", Zones[3] != null ? ConvertToBaseUnits(Zones[3].Thickness).ToString(NumberFormat) : "0");
			childMap.Add("PV4", Zones[4] != null ? ConvertToBaseUnits(Zones[4].Thickness).ToString(NumberFormat) : "0");
			childMap.Add("PV5", Zones[5] != null ? ConvertToBaseUnits(Zones[5].Thickness).ToString(NumberFormat) : "0");
			childMap.Add("POSV1", "0");
			childMap.Add("POSV2", "0");
			childMap.Add("POSV3", "0");
			childMap.Add("POSV4", "0");
			childMap.Add("POSV5", "0");
			childMap.Add("PA1", Zones[-1] != null ? ConvertToBaseUnits(Zones[-1].Thickness).ToString(NumberFormat) : "0");
			childMap.Add("PA2", Zones[-2] != null ? ConvertToBaseUnits(Zones[-2].Thickness).ToString(NumberFormat) : "0");
			childMap.Add("PA3", Zones[-3] != null ? ConvertToBaseUnits(Zones[-3].Thickness).ToString(NumberFormat) : "0");
			childMap.Add("PA4", Zones[-4] != null ? ConvertToBaseUnits(Zones[-4].Thickness).ToString(NumberFormat) : "0");
			childMap.Add("PA5", Zones[-5] != null ? ConvertToBaseUnits(Zones[-5].Thickness).ToString(NumberFormat) : "0");
			childMap.Add("POSA1", "0");
			childMap.Add("POSA2", "0");
			childMap.Add("POSA3", "0");
			childMap.Add("POSA4", "0");
			childMap.Add("POSA5", "0");
			childMap.Add("POV", ConvertToBaseUnits(OutlineOffsetFront).ToString(NumberFormat));
			childMap.Add("POA", ConvertToBaseUnits(OutlineOffsetBack).ToString(NumberFormat));

			// Numeric heights are converted back to base units; other text is written unchanged.
			if(double.TryParse(DefaultWallHeight, NumberStyles.Float | NumberStyles.AllowThousands, NumberFormat, out double defWallHeight))
			{
				childMap.Add("DH", ConvertToBaseUnits(defWallHeight).ToString(NumberFormat));
			}
			else
			{
				childMap.Add("DH", DefaultWallHeight);
			}

			childMap.Add("ISOD", Insulation);
			childMap.Add("Profile", Profile);
			// Converted back to radians, the unit the constructor reads.
			childMap.Add("ProfileRotate",  UnitSystem.ConvertAngleUnit( UnitSystem.AngleUnit, AngleUnit.Radians, ProfileRotation).ToString(NumberFormat));

			childMap.Add("LoadBearing", IsLoadBearing ? "1" : "0");
			childMap.Add("Exposed", IsExposed ? "1" : "0");
			// A null slot is written as an empty Stud so every stud key is present.
			WriteStud(StudPrimary ?? new Stud(), childMap, 1);
			WriteStud(StudSecondary ?? new Stud(), childMap, 2);
			WriteStud(StudThird ?? new Stud(), childMap, 3);
			WriteStud(StudForth ?? new Stud(), childMap, 4);
			childMap.Add("HsbAdt", AdtToHsbMapping);
			childMap.Add("TslCatalogEntry", TslCatalogEntry);
			map.Add("WANDTYP", childMap);
			foreach (KeyValuePair<int, ZoneSheeting> kv in Zones)
			{
				ZoneSheeting zs = kv.Value;
				if (zs == null)
					continue;
				// Null or invalid zones are not written.
				if (!zs.IsValid())
					continue;

				// Set on the stored zone object before its values are read in base units.
				zs.UnitSystem = UnitSystem;

				HsbMap zoneMap = new HsbMap("Zone");
				zoneMap.Add("ZoneNr", HsbDetails.ToGarviNixZone(zs.ZoneIndex).ToString());
				zoneMap.Add("Dikte", ConvertToBaseUnits(zs.Thickness).ToString(NumberFormat));
				// All eight Var keys are written, Var8 down to Var1, empty for unused slots, so
				// the constructor's read loop, which stops at the first missing key, reaches every
				// slot.
				for (int i = 7; i >= 0; i--)
				{
					String varKey = "Var" + (i + 1);
					if (zs.HasVar(i))
					{
						if (zs.GetVarType(i) == typeof(double))
						{
							zoneMap.Add(varKey, zs.GetDoubleVar(i, BaseUnitSystem).ToString(NumberFormat));
						}
						else if (zs.GetVarType(i) == typeof(Boolean))
						{
							// Booleans are written as 1 or 0, which the constructor's integer
							// fallback reads back.
							zoneMap.Add(varKey, zs.GetBooleanVar(i) ? 1.ToString() : 0.ToString());
						}
						else
						{
							zoneMap.Add(varKey, zs.GetStringVar(i));
						}
					}
					else
						zoneMap.Add(varKey, String.Empty);
				}
				zoneMap.Add("Code", zs.Type);
				map.Add(zoneMap);
			}
			return map;
		}

		/// <summary>
		/// Writes a subset of the keys GetStud reads: BB{i}N only for slots 1 to 3, BD4 and
		/// B4OPTION only for slot 4, BB1Amount only for slot 1; BD1 to BD3 and BB2Amount to
		/// BB4Amount are not written.
		/// </summary>
		private void WriteStud(Stud stud, HsbMap wallMap, int i)
		{
			if (i == 1)
				wallMap.Add("BName", stud.Beam.Name);
			else
				wallMap.Add("B" + i + "Name", stud.Beam.Name);
			wallMap.Add("BB" + i + "Mat", stud.Beam.Material);
			wallMap.Add("BB" + i + "Grade", stud.Beam.Grade);
			wallMap.Add("BB" + i, ConvertToBaseUnits(stud.Beam.Width).ToString(NumberFormat));
			if (i < 4)
				wallMap.Add("BB" + i + "N", (stud.DisallowSheetSplit ? 1 : 0).ToString());

			if (i == 4)
			{
				wallMap.Add("BD4", ConvertToBaseUnits(stud.Beam.Thickness).ToString(NumberFormat));
				wallMap.Add("B4OPTION", FirewallOption);
			}

			if (i == 1)
				wallMap.Add("BB1Amount", stud.NumberOfCopies.ToString());
		}
	}
}
