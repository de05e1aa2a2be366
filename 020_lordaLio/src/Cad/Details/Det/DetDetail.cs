/*
 * Converts a wall detail between its object form and a flat HsbMap of key/value entries, and
 * derives the detail's type and wall type from its name. Loading parses the map into blocks, one
 * per item kind, with GetMaps, then builds each item in millimetres and degrees and converts it to
 * the detail's unit system. ToMap does the reverse: each item writes its keys in a fixed order,
 * converted back to millimetres, and closes with an "end" entry that GetMaps relies on as a block
 * separator. Clone round-trips through ToMap and the map-loading constructor, so a clone carries
 * only what the Save methods write.
 */
namespace lordaLio.Cad.Details.Det
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;
    using lordaLio.Collections;
    using lordaLio.Geometry;

    /// <summary>
    /// DEPRECATED Class use lordaLio.Cad.Details
    /// </summary>
    [Obsolete("The detail API have been moved to hsbDetails.dll")]
    public class DetDetail : Detail
    {
        // Fields
        private static readonly Regex detailNameExpression = new Regex("^(?<fromwalltype>[A-Z0-9]{1,2})(?<detailtype>H1|H2|H3|H4|T1|T2|E0|E1M|E1P|E2|E3|E4|E5|E6|E7|E8|E9|B|O|S|D)((?<wall>A|B)(?<towalltype>[A-Z0-9]{1,2}))?(?<name>.+)?$");
        /// <summary>
        /// Tried before detailNameExpression and, unlike it, ignores case. The wall-type group
        /// takes one to three characters, and a non-empty name tail is required, so "AWB" alone
        /// does not match.
        /// </summary>
        private static readonly Regex openingDetailNameExpression = new Regex(@"^(?<walltype>[A-Z0-9]{1,3})(?<detailtype>WB|WO|WZ)(?<name>.+)$", RegexOptions.Compiled | RegexOptions.IgnoreCase);
        /// <summary>
        /// Position in this array plus 13 becomes the DetailType value for names without a wall
        /// group (see GetDetailInfo). Reordering or inserting entries shifts every value that
        /// follows.
        /// </summary>
        private string[] detailTypesE = new string[] { "E0", "E1M", "E1P", "E2", "E3", "E4", "E5", "E6", "E7", "E8", "E9", "WB", "WO", "WZ", "B", "O", "S", "D" };
        /// <summary>
        /// Slot 0 is a placeholder so that H1 sits at index 1, which the GetDetailInfo formula
        /// needs: H1..T2 map to values 1..12, with A and B walls alternating.
        /// </summary>
        private string[] detailTypesHT = new string[] { "Unknown", "H1", "H2", "H3", "H4", "T1", "T2" };
        /// <summary>
        /// Millimetres and degrees, shared by every instance. Map values are read in this system
        /// before being converted to the detail's own units, and written back in it.
        /// </summary>
        private static readonly UnitSystem baseUnitSystem = new UnitSystem(LengthUnit.Millimeter, AngleUnit.Degrees);

        /// <summary>
        /// Used when reading from a stored map and by Clone. The base constructor sets the library
        /// and name first, which LoadDetail needs because it parses the name and looks up wall
        /// types through the library.
        /// </summary>
        internal DetDetail(string name, HsbMap detailMap, UnitSystem unitSystem, DetailLibrary library)
            : base(library, name, unitSystem)
        {
            LoadDetail(detailMap);
        }

        internal DetDetail()
        {
        }

        /// <summary>
        /// Creates an empty detail whose type and wall type come only from parsing the name.
        /// </summary>
        internal DetDetail(DetailLibrary library, string name)
            : base(library, name)
        {
            this.GetDetailInfo(name);
        }

        /// <summary>
        /// Library is assigned before GetDetailInfo because that method resolves the wall type
        /// through this.Library.
        /// </summary>
        public DetDetail(string name, Detail detail)
            : base(detail)
        {
            this.Name = name;
            this.Library = detail.Library;
            this.GetDetailInfo(name);
        }

        /// <summary>
        /// Builds the flat map that LoadDetail reads. Entry order matters: GetMaps groups entries
        /// by scanning forward from each block's first key, so each Save method writes its first
        /// key first and ends with an "end" entry that closes the block.
        /// </summary>
        internal HsbMap ToMap()
        {
            HsbMap map = new HsbMap();
            // The wall header is written only when a wall type was resolved. Without it,
            // LoadDetail finds no header block and sets Locked to false.
            if (this.WallType != null)
            {
                map.Add("Dikte", this.ConvertToBaseUnits(this.UnitSystem.LengthUnit, this.WallType.WallOutlineThickness()).ToString(NumberFormat));
                map.Add("XT", this.ConvertToBaseUnits(this.UnitSystem.LengthUnit, this.WallType.OutlineOffsetFront).ToString(NumberFormat));
                map.Add("Locked",HsbDetails.BoolToString(this.Locked),false);
            }
            // The first matching type test wins, so an item whose class derives from an
            // earlier-tested type is saved by that earlier method. Items of any type not listed
            // write nothing and are lost on Clone.
            foreach (DetailItem item in base.Items)
            {
                if (item is DetailBeam)
                {
                    this.SaveBeam(map, item as DetailBeam);
                }
                else if (item is DetailSheet)
                {
                    this.SaveSheet(map, item as DetailSheet);
                }
                else if (item is Blocking)
                {
                    this.SaveBlocking(map, item as Blocking);
                }
                else if (item is DetailCut)
                {
                    this.SaveCut(map, item as DetailCut);
                }
                else if (item is DetailLimit)
                {
                    this.SaveDetailLimit(map, item as DetailLimit);
                }
                else if (item is DetailTsl)
                {
                    this.SaveTsl(map, item as DetailTsl);
                }
                else if (item is DetailMilling)
                {
                    this.SaveMilling(map, item as DetailMilling);
                }
                else if (item is DetailPieceOfSheet)
                {
                    this.SavePieceOfSheeting(map, item as DetailPieceOfSheet);
                }
                else if (item is DetailSaw)
                {
                    this.SaveDetailSaw(map, item as DetailSaw);
                }
                else if (item is DetailDrill)
                {
                    this.SaveDetailDrill(map, item as DetailDrill);
                }
                else if (item is DetailProfile)
                {
                    this.SaveDetailProfile(map, item as DetailProfile);
                }
            }
            return map;
        }
        
        /// <summary>
        /// The sheet block starts with "Plaat", which is its grouping key in LoadDetail. Lengths
        /// are converted to millimetres.
        /// </summary>
        private void SaveSheet(HsbMap map, DetailSheet sheet)
        {
            map.Add("Plaat", HsbDetails.ToGarviNixZone(sheet.ZoneIndex).ToString());
            map.Add("Dikte", this.ConvertToBaseUnits(sheet.LengthUnit, sheet.Thickness).ToString(NumberFormat));
            map.Add("X", this.ConvertToBaseUnits(sheet.LengthUnit, sheet.XPosition).ToString(NumberFormat));
            map.Add("Y", this.ConvertToBaseUnits(sheet.LengthUnit, sheet.YPosition).ToString(NumberFormat));
            // Orientation keeps only whether the angle is exactly zero: 0 writes "1", and any
            // other angle writes "-1", which GetDetailSheet reads back as 180 degrees.
            map.Add("Orientation", (sheet.Angle == 0.0) ? "1" : "-1");
            map.Add("Offset", this.ConvertToBaseUnits(sheet.LengthUnit, sheet.Offset).ToString(NumberFormat));
            map.Add("Side", ((int)sheet.Side).ToString());
            // A zero index is left out, and GetDetailSheet defaults a missing ZoneToMeet to 0, so
            // both cases read back the same.
            if (sheet.ZoneToMeetIndex != 0)
            {
                map.Add("ZoneToMeet", sheet.ZoneToMeetIndex.ToString());
            }
            map.Add("end", "0");
        }

        /// <summary>
        /// Writes the beam's properties as one packed code string under "Balk", followed by two
        /// opposite corners of its footprint rectangle, which GetDetailBeam turns back into centre,
        /// size and a horizontal or vertical angle.
        /// </summary>
        private void SaveBeam(HsbMap map, DetailBeam beam)
        {
            DetailBeamCode code = new DetailBeamCode();
            code.Code = beam.Code;
            code.Grade = beam.Beam.Grade;
            code.Material = beam.Beam.Material;
            code.StraightCut = beam.LengthCorrection;
            code.UseOnTable = beam.Machine;
            code.WindowCode = beam.WindowCode;
            code.AllowNailing = beam.Nail;
            code.BottomPlate = beam.IsSolePlate;
            code.Name = beam.Beam.Name;
            code.Info = beam.Beam.Information;
            map.Add("Balk", code.ToString());
            Point3d point3d = new Point3d(beam.XPosition, beam.YPosition, 0.0);
            Vector3d vector3d = new Vector3d(0.0, 1.0, 0.0);
            Vector3d vector3d2 = new Vector3d(1.0, 0.0, 0.0);
            // Worked case: a centre at (100,50), Width 200 and Thickness 40 give a start of
            // (200,30) and an end of (0,70), so the width runs along X and the thickness along Y
            // before rotation.
            Point3d ptStart = (point3d + vector3d2 * (beam.Beam.Width / 2.0)) - (vector3d * (beam.Beam.Thickness / 2.0));
            Point3d ptEnd = (point3d - vector3d2 * (beam.Beam.Width / 2.0)) + (vector3d * (beam.Beam.Thickness / 2.0));
            LineSeg lineSeg = new LineSeg(ptStart, ptEnd);
            // The segment is rotated about the beam centre by the beam angle converted to degrees.
            // At 90° the example corners become (120,150) and (80,-50), so the stored extents swap
            // axes.
            lineSeg.TransformBy(CoordSys.NewRotation(UnitSystem.ConvertAngleUnit(beam.AngleUnit, AngleUnit.Degrees, beam.Angle), Vector3d.WorldZ, point3d));
            map.Add("X1", this.ConvertToBaseUnits(beam.LengthUnit, lineSeg.PtStart.X).ToString(NumberFormat));
            map.Add("Y1", this.ConvertToBaseUnits(beam.LengthUnit, lineSeg.PtStart.Y).ToString(NumberFormat));
            map.Add("X2", this.ConvertToBaseUnits(beam.LengthUnit, lineSeg.PtEnd.X).ToString(NumberFormat));
            map.Add("Y2", this.ConvertToBaseUnits(beam.LengthUnit, lineSeg.PtEnd.Y).ToString(NumberFormat));
            map.Add("Color", beam.Color.ToString(),false);
            map.Add("Name", beam.Beam.Name);
            map.Add("end", "0");
        }

        /// <summary>
        /// Sets Type, WallType and, for non-opening names, Description from the detail name.
        /// </summary>
        private void GetDetailInfo(string name)
        {
            // Both are reset first, so a reparse never keeps values from a previous name, and a
            // null name or a name that matches neither pattern leaves Type Unknown and WallType
            // null.
            this.Type = DetailType.Unknown;
            this.WallType = null;
            if (name == null)
            {
                return;
            }
            // Example: "AWBtest" backtracks until walltype is "A", detailtype "WB" and name
            // "test". Opening names set only the type and wall type; Description is left as it
            // was.
            MatchCollection matchs = openingDetailNameExpression.Matches(name);
            if (matchs.Count > 0)
            {
                if (matchs[0].Groups["walltype"].Success)
                {
                    string value = matchs[0].Groups["walltype"].Value.ToUpper();
                    this.WallType = this.Library.GetWallType(value);
                }

                var detailType = matchs[0].Groups["detailtype"].Value.ToUpper();
                if (detailType.Equals("WB", StringComparison.OrdinalIgnoreCase))
                {
                    this.Type = DetailType.OpeningHeader_WB;
                }
                else if (detailType.Equals("WO", StringComparison.OrdinalIgnoreCase))
                {
                    this.Type = DetailType.OpeningSill_WO;
                }
                // This is a separate if rather than an else-if, but the three detail types are
                // mutually exclusive, so at most one assignment runs.
                if (detailType.Equals("WZ", StringComparison.OrdinalIgnoreCase))
                {
                    this.Type = DetailType.OpeningJack_WZ;
                }

                // Opening names return here, so detailNameExpression is never tried for them.
                return;
            }

            // This pattern is case-sensitive, so only upper-case names reach the H/T/E lookups.
            // Example: in "AH1BC", "AH" cannot be followed by a valid type, so backtracking gives
            // fromwalltype "A", detailtype "H1", wall "B" and towalltype "C".
            matchs = detailNameExpression.Matches(name);
            if (matchs.Count > 0)
            {
                if (matchs[0].Groups["fromwalltype"].Success)
                {
                    string value = matchs[0].Groups["fromwalltype"].Value.ToUpper();
                    this.WallType = this.Library.GetWallType(value);
                }
                string s = matchs[0].Groups["detailtype"].Value.ToUpper();
                // H and T types are resolved only when a wall letter is present. "AH1" alone falls
                // to the detailTypesE lookup, finds no entry and stays Unknown.
                if (matchs[0].Groups["wall"].Success)
                {
                    string str3 = matchs[0].Groups["wall"].Value.ToUpper();
                    int index = Array.IndexOf<string>(this.detailTypesHT, s);
                    if (index >= 0)
                    {
                        // Worked values: H1 with wall A has index 1, giving (0*2)+1 = 1, and wall
                        // B adds one to give 2. T2 has index 6, giving 11 with A and 12 with B.
                        int num2 = ((index - 1) * 2) + 1;
                        if (str3 == "B")
                        {
                            num2++;
                        }
                        this.Type = (DetailType)num2;
                    }
                }
                else
                {
                    // E, B, O, S and D types without a wall group use their array position: "E0"
                    // gives 0+13 = 13, and "D" at index 17 gives 30.
                    int num3 = Array.IndexOf<string>(this.detailTypesE, s);
                    if (num3 >= 0)
                    {
                        int num4 = num3 + 13;
                        this.Type = (DetailType)num4;
                    }
                }
                // The name tail becomes the description. Without one, the description is left
                // unchanged.
                if (matchs[0].Groups["name"].Success)
                {
                    this.Description = matchs[0].Groups["name"].Value;
                }
            }
        }

        private WallType GetWallType(string name)
        {
            if (name != null && name.Length > 0)
            {
                return this.Library.GetWallType(name.Substring(0, 1));
            }
            return null;
        }

        /// <summary>
        /// Each GetMaps call rescans the whole map, so items end up grouped by kind in the order of
        /// these loops, whatever their order in the map.
        /// </summary>
        private void LoadDetail(HsbMap detailMap)
        {
            // Name parsing comes first, so Type and WallType are set even if reading the map later
            // fails.
            this.GetDetailInfo(this.Name);
            // The first header block with all three keys wins. Maps without "Locked" are retried
            // with only "Dikte" and "XT". A sheet or blocking block that also contains "Dikte"
            // does not qualify, because the next key in it, such as "X" or "StartModule", is not
            // one of these, so the block stops after one match.
            var map = GetMaps(detailMap, "Dikte", "XT", "Locked").FirstOrDefault();
            if (map == null)
            {
                map = GetMaps(detailMap, "Dikte", "XT").FirstOrDefault();
                Locked = false;
            }
            if (map != null)
            {
                // The header values are read into wallThickness and beamStartPosition in map units
                // and are not passed through Convert.
                this.wallThickness = double.Parse(map.GetString("Dikte"), NumberFormat);
                this.beamStartPosition = double.Parse(map.GetString("XT"), NumberFormat);
                
                if(map.ContainsKey("Locked"))
                    this.Locked = HsbDetails.StringToBool(map.GetString("Locked"));
                else
                    this.Locked = false;
            }

            // Only 4 of the 8 keys are required, so a sheet block needs at least four keys from
            // this list in a row, starting with "Plaat"; GetDetailSheet defaults the keys it reads
            // with Get or checks with ContainsKey.
            foreach (HsbMap sheet in GetMaps(detailMap, 4, "Plaat", "Dikte", "X", "Y", "Orientation", "Offset", "Side", "ZoneToMeet"))
            {
                base.Items.Add(this.GetDetailSheet(sheet));
            }

            // Name and Color may be missing, since 5 matches are enough, which is why
            // GetDetailBeam supplies defaults for them.
            foreach (HsbMap beam in GetMaps(detailMap, 5, "Balk", "X1", "Y1", "X2", "Y2", "Name", "Color"))
            {
                base.Items.Add(this.GetDetailBeam(beam));
            }

            // The remaining kinds use the overload that requires every listed key, so a block that
            // lacks any of them is skipped.
            foreach (HsbMap blocking in GetMaps(detailMap, "Klos", "X", "Y", "Dikte", "StartModule", "Module")) 
            { 
                base.Items.Add(this.GetBlocking(blocking)); 
            }
            foreach (HsbMap cut in GetMaps(detailMap, "Cut", "X", "Y", "Hc", "Code"))
            {
                base.Items.Add(this.GetDetailCut(cut));
            }
            foreach (HsbMap tsl in GetMaps(detailMap, "Tsl", "X", "Y", "Arg"))
            {
                base.Items.Add(this.GetDetailTsl(tsl));
            }
            foreach (HsbMap milling in GetMaps(detailMap, "Blatt", "X", "Y", "Xs", "Ys", "Hs", "Code"))
            {
                base.Items.Add(this.GetDetailMilling(milling));
            }
            foreach (HsbMap limit in GetMaps(detailMap, "Mes", "X", "Y"))
            {
                base.Items.Add(this.GetDetailLimit(limit));
            }

            foreach (HsbMap pcMap in GetMaps(detailMap, "Explaat", "X1", "Y1", "X2", "Y2", "Mat", "Zone", "Ay", "Ex"))
            {
                base.Items.Add(this.GetPieceOfSheet(pcMap));
            }

            foreach (HsbMap sawMap in GetMaps(detailMap, "Sage", "X", "Y", "Hs", "Zone", "On"))
            {
                base.Items.Add(this.GetDetailSaw(sawMap));
            }

            foreach (HsbMap drillMap in GetMaps(detailMap, "Boor", "X1", "Y1", "X2", "Y2", "Bh", "Mh", "Ma"))
            {
                base.Items.Add(this.GetDetailDrill(drillMap));
            }

            foreach (HsbMap profileMap in GetMaps(detailMap, "Profile", "x", "y", "xs", "ys", "hs", "code", "ay"))
            {
                base.Items.Add(this.GetDetailProfile(profileMap));
            }
        }
        
        /// <summary>
        /// The script name, position and argument are read in millimetres, then Convert moves the
        /// positions into the detail's units.
        /// </summary>
        private DetailTsl GetDetailTsl(HsbMap tslMap)
        {
            DetailTsl tsl = new DetailTsl(BaseUnitSystem);
            var scriptName = tslMap.GetString("Tsl");
            var x = double.Parse(tslMap.GetString("X"), NumberFormat);
            var y = double.Parse(tslMap.GetString("Y"), NumberFormat);
            var argument = tslMap.GetString("Arg");

            tsl.ScriptName = scriptName;
            tsl.XPosition = x;
            tsl.YPosition = y;
            tsl.PtOrg = new Point3d(x, y, 0);
            tsl.Argument = argument;
            
            tsl.Convert(UnitSystem);

            return tsl;
        }
        
        /// <summary>
        /// The comma-separated "Sage" code is kept whole in Code and also unpacked into its fields.
        /// For example, "1,0,5,2" would give Overshoot from "1", Vacuum from "0", Offset 5 and Side
        /// 2, with each boolean decided by StringToBool. Missing trailing fields keep the defaults
        /// set below. The zone number goes through ToModelZone.
        /// </summary>
        private DetailSaw GetDetailSaw(HsbMap sawMap)
        {
            DetailSaw detailsaw = new DetailSaw(BaseUnitSystem);

            var Code = sawMap.GetString("Sage");
            var X = double.Parse(sawMap.GetString("X"), NumberFormat);
            var Y = double.Parse(sawMap.GetString("Y"), NumberFormat);
            var Angle = double.Parse(sawMap.GetString("hs"), NumberFormat);
            var Zone = HsbDetails.ToModelZone(int.Parse(sawMap.GetString("Zone")));
            var On = HsbDetails.StringToBool(sawMap.GetString("On"));

            bool overshoot = false;
            bool vacuum = false;
            double offset = 0;
            int side = 0;
            var codes = Code.Split(new char[] { ',' }).ToList();
            if (codes.Count > 0)
            {
                if (codes.Count > 0)
                    overshoot = HsbDetails.StringToBool(codes[0]); 
                if (codes.Count > 1) 
                { 
                    vacuum = HsbDetails.StringToBool(codes[1]); 
                }
                if (codes.Count > 2) 
                {
                    // Parsed with NumberFormat, like the other numbers.
                    offset = double.Parse(codes[2], NumberFormat); 
                }
                if (codes.Count > 3)
                {
                    side = int.Parse(codes[3]);
                }
            }

            detailsaw.Code = Code;
            detailsaw.XPosition = X;
            detailsaw.YPosition = Y;
            detailsaw.Angle = Angle;
            detailsaw.Overshoot = overshoot;
            detailsaw.Vacuum = vacuum;
            detailsaw.Offset = offset;
            detailsaw.Side = side;
            detailsaw.ZoneIndex = Zone;
            detailsaw.On = On;
             
            return detailsaw;
        }

        /// <summary>
        /// Every numeric field is parsed with NumberFormat and stored as read from the map.
        /// </summary>
        private DetailDrill GetDetailDrill(HsbMap drillMap)
        {
            DetailDrill detaildrill = new DetailDrill(BaseUnitSystem);

            var Diameter = double.Parse(drillMap.GetString("Boor"), NumberFormat);
            var X1 = double.Parse(drillMap.GetString("X1"), NumberFormat);
            var Y1 = double.Parse(drillMap.GetString("Y1"), NumberFormat);
            var X2 = double.Parse(drillMap.GetString("X2"), NumberFormat);
            var Y2 = double.Parse(drillMap.GetString("Y2"), NumberFormat);
            var Start = double.Parse(drillMap.GetString("bh"), NumberFormat);
            var Module = double.Parse(drillMap.GetString("Mh"), NumberFormat);
            var MachineType = drillMap.GetString("Ma");

            detaildrill.Diameter = Diameter;
            detaildrill.XPosition = X1;
            detaildrill.YPosition = Y1;
            detaildrill.X2Position = X2;
            detaildrill.Y2Position = Y2;
            detaildrill.Start = Start;
            detaildrill.Module = Module;
            detaildrill.MachineType = MachineType;
            
            return detaildrill;
        }

        /// <summary>
        /// Material and the "EX" value are upper-cased. The zone goes through ToModelZone, and the
        /// result is converted to the detail's units.
        /// </summary>
        private DetailPieceOfSheet GetPieceOfSheet(HsbMap pcSheetMap)
        {
            DetailPieceOfSheet pieceOfSheet = new DetailPieceOfSheet(BaseUnitSystem);

            var thickness = double.Parse(pcSheetMap.GetString("explaat"), NumberFormat);
            var x = double.Parse(pcSheetMap.GetString("X1"),NumberFormat);
            var y = double.Parse(pcSheetMap.GetString("Y1"), NumberFormat);
            var x2 = double.Parse(pcSheetMap.GetString("X2"), NumberFormat);
            var y2 = double.Parse(pcSheetMap.GetString("Y2"), NumberFormat);
            var material = pcSheetMap.GetString("mat").ToUpper();
            var zone = HsbDetails.ToModelZone(int.Parse(pcSheetMap.GetString("zone")));
            // The cast truncates toward zero, so a stored "-1.0" becomes -1.
            var direction = (int)double.Parse(pcSheetMap.GetString("ay"));
            var ex = pcSheetMap.GetString("EX").ToUpper();

            pieceOfSheet.Thickness = thickness;
            pieceOfSheet.XPosition = x;
            pieceOfSheet.YPosition = y;
            pieceOfSheet.X2Position = x2;
            pieceOfSheet.Y2Position = y2;
            pieceOfSheet.Material = material;
            pieceOfSheet.ZoneIndex = zone;
            pieceOfSheet.Direction = direction;
            pieceOfSheet.Ex = ex;

            pieceOfSheet.Convert(UnitSystem);
            return pieceOfSheet;
        }

        /// <summary>
        /// The saw code is rebuilt by detailSaw.GetCode rather than copied from Code. The angle is
        /// written in degrees and the zone number through ToGarviNixZone, the inverse direction of
        /// ToModelZone used on load.
        /// </summary>
        private void SaveDetailSaw(HsbMap map, DetailSaw detailSaw)
        {
            map.Add("Sage", detailSaw.GetCode());
            map.Add("X", this.ConvertToBaseUnits(detailSaw.LengthUnit, detailSaw.XPosition).ToString(NumberFormat));
            map.Add("Y", this.ConvertToBaseUnits(detailSaw.LengthUnit, detailSaw.YPosition).ToString(NumberFormat));
            map.Add("Hs", UnitSystem.ConvertAngleUnit(detailSaw.AngleUnit, AngleUnit.Degrees, detailSaw.Angle).ToString(NumberFormat));
            map.Add("zone", HsbDetails.ToGarviNixZone(detailSaw.ZoneIndex).ToString());
            map.Add("On", HsbDetails.BoolToString(detailSaw.On), false);

            map.Add("end", "0");
        }

        /// <summary>
        /// The "ma" key and the other lower-case keys still group on load, because GetMaps compares
        /// keys without regard to case.
        /// </summary>
        private void SaveDetailDrill(HsbMap map, DetailDrill detaildrill)
        {
            map.Add("Boor", this.ConvertToBaseUnits(detaildrill.LengthUnit, detaildrill.Diameter).ToString(NumberFormat));
            map.Add("X1", this.ConvertToBaseUnits(detaildrill.LengthUnit, detaildrill.XPosition).ToString(NumberFormat));
            map.Add("Y1", this.ConvertToBaseUnits(detaildrill.LengthUnit, detaildrill.YPosition).ToString(NumberFormat));
            map.Add("X2", this.ConvertToBaseUnits(detaildrill.LengthUnit, detaildrill.X2Position).ToString(NumberFormat));
            map.Add("Y2", this.ConvertToBaseUnits(detaildrill.LengthUnit, detaildrill.Y2Position).ToString(NumberFormat));
            map.Add("bh", this.ConvertToBaseUnits(detaildrill.LengthUnit, detaildrill.Start).ToString(NumberFormat));
            map.Add("mh", this.ConvertToBaseUnits(detaildrill.LengthUnit, detaildrill.Module).ToString(NumberFormat));
            map.Add("ma", detaildrill.MachineType, false);

            map.Add("end", "0");
        }

        /// <summary>
        /// The last two keys feed the "Ay" and "Ex" slots that GetPieceOfSheet reads. "Ex" is
        /// always written as a single space, whatever pieceofSheet.Ex holds.
        /// </summary>
        private void SavePieceOfSheeting(HsbMap map, DetailPieceOfSheet pieceofSheet)
        {
            map.Add("explaat", this.ConvertToBaseUnits(pieceofSheet.LengthUnit, pieceofSheet.Thickness).ToString(NumberFormat));
            map.Add("X1", this.ConvertToBaseUnits(pieceofSheet.LengthUnit, pieceofSheet.XPosition).ToString(NumberFormat));
            map.Add("Y1", this.ConvertToBaseUnits(pieceofSheet.LengthUnit, pieceofSheet.YPosition).ToString(NumberFormat));
            map.Add("X2", this.ConvertToBaseUnits(pieceofSheet.LengthUnit, pieceofSheet.X2Position).ToString(NumberFormat));
            map.Add("Y2", this.ConvertToBaseUnits(pieceofSheet.LengthUnit, pieceofSheet.Y2Position).ToString(NumberFormat));
            map.Add("mat", pieceofSheet.Material);
            map.Add("zone", HsbDetails.ToGarviNixZone(pieceofSheet.ZoneIndex).ToString());
            map.Add("Ay", pieceofSheet.Direction.ToString(), false);
            map.Add("Ex", " ");

            map.Add("end", "0");
        }

        /// <summary>
        /// The code string is packed with an empty grade and info and with BottomPlate false, so
        /// those parts of a profile do not survive a round trip. Only the insert point is
        /// unit-converted, while xs, ys and ay are written as stored.
        /// </summary>
        private void SaveDetailProfile(HsbMap map, DetailProfile detailProfile)
        {
            var code = new DetailBeamCode();
            code.Code = detailProfile.Code;
            code.Grade = "";
            code.Material = detailProfile.Material;
            code.StraightCut = detailProfile.LengthCorrection;
            code.UseOnTable = detailProfile.Machine;
            code.WindowCode = detailProfile.WindowCode;
            code.AllowNailing = detailProfile.Nail;
            code.BottomPlate = false;
            code.Name = detailProfile.Name;
            code.Info = "";

            map.Add("Profile", detailProfile.Name);
            map.Add("x", this.ConvertToBaseUnits(detailProfile.LengthUnit, detailProfile.PtInsert.X).ToString(NumberFormat));
            map.Add("y", this.ConvertToBaseUnits(detailProfile.LengthUnit, detailProfile.PtInsert.Y).ToString(NumberFormat));
            // Written with NumberFormat, but GetDetailProfile parses these with int.Parse, so only
            // whole values read back.
            map.Add("xs", detailProfile.XDirection.ToString(NumberFormat));
            map.Add("ys", detailProfile.YDirection.ToString(NumberFormat));
            map.Add("hs", UnitSystem.ConvertAngleUnit(detailProfile.AngleUnit, AngleUnit.Degrees, detailProfile.Angle).ToString(NumberFormat));
            map.Add("Code", code.ToString());
            map.Add("ay", detailProfile.Direction.ToString(NumberFormat));

            map.Add("end", "0");
        }

        /// <summary>
        /// The codes are upper-cased on load, and the angle is read as stored in "Hc" before
        /// Convert moves the item into the detail's unit system.
        /// </summary>
        private DetailCut GetDetailCut(HsbMap cutMap)
        {
            DetailCut cut = new DetailCut(BaseUnitSystem);

            var code = cutMap.GetString("Cut").ToUpper();
            var x = double.Parse(cutMap.GetString("X"), NumberFormat);
            var y = double.Parse(cutMap.GetString("Y"), NumberFormat);
            var angle = double.Parse(cutMap.GetString("Hc"), NumberFormat);
            var connectionCode = cutMap.GetString("Code").ToUpper();

            cut.Code = code;
            cut.XPosition = x;
            cut.YPosition = y;
            cut.Angle = angle;
            cut.ConnectionCode = connectionCode;
            cut.Convert(UnitSystem);

            return cut;
        }

        /// <summary>
        /// The "mes" value has the form "&lt;letter&gt;:&lt;code&gt;". For example, "b:12" gives
        /// Top with Code "12". An unknown letter falls back to All.
        /// </summary>
        private DetailLimit GetDetailLimit(HsbMap limitMap)
        {
            DetailLimit limit = new DetailLimit(BaseUnitSystem);
            limit.XPosition = double.Parse(limitMap.GetString("X"), NumberFormat);
            limit.YPosition = double.Parse(limitMap.GetString("Y"), NumberFormat);

            var limits = limitMap.GetString("mes").Split(':');

            // Upper-casing lets the lower-case letters written by SaveDetailLimit match these
            // cases.
            switch (limits[0].ToUpper())
            {
                case "A":
                    limit.Type = LimitType.All;
                    break;
                case "B":
                    limit.Type = LimitType.Top;
                    break;
                case "S":
                    limit.Type = LimitType.Sloped;
                    break;
                case "O":
                    limit.Type = LimitType.Bottom;
                    break;
                default:
                    limit.Type = LimitType.All;
                    break;
            }
            limit.Code = limits[1];

            limit.Convert(UnitSystem);

            return limit;
        }

        /// <summary>
        /// Writes the limit letter and code joined by ":" under "mes". Letter case differs between
        /// types, but GetDetailLimit upper-cases before matching, so each type reads back
        /// unchanged.
        /// </summary>
        private void SaveDetailLimit(HsbMap map, DetailLimit limit)
        {
            string type = "A";
            switch (limit.Type)
            {
                case LimitType.All:
                    type = "a";
                    break;
                case LimitType.Bottom:
                    type = "o";
                    break;
                case LimitType.Top:
                    type = "b";
                    break;
                case LimitType.Sloped:
                    type = "S";
                    break;
            }

            map.Add("mes", string.Format("{0}:{1}", type, limit.Code));
            map.Add("X", this.ConvertToBaseUnits(limit.LengthUnit, limit.XPosition).ToString(NumberFormat));
            map.Add("Y", this.ConvertToBaseUnits(limit.LengthUnit, limit.YPosition).ToString(NumberFormat));

            map.Add("end", "0");
        }

        /// <summary>
        /// The width, height and position are converted to the detail's units by Convert. The code
        /// and connection code are upper-cased.
        /// </summary>
        private DetailMilling GetDetailMilling(HsbMap millingMap)
        {
            DetailMilling milling = new DetailMilling(BaseUnitSystem);
            milling.Code = millingMap.GetString("Blatt").ToUpper();
            milling.XPosition = double.Parse(millingMap.GetString("X"), NumberFormat);
            milling.YPosition = double.Parse(millingMap.GetString("Y"), NumberFormat);
            milling.XWidth = double.Parse(millingMap.GetString("Xs"), NumberFormat);
            milling.YHeight = double.Parse(millingMap.GetString("Ys"), NumberFormat);
            milling.Angle = double.Parse(millingMap.GetString("Hs"), NumberFormat);
            milling.ConnectionCode = millingMap.GetString("Code").ToUpper();
            milling.Convert(UnitSystem);
            return milling;
        }

        private void SaveMilling(HsbMap map, DetailMilling milling)
        {
            map.Add("Blatt", milling.Code);
            map.Add("X", this.ConvertToBaseUnits(milling.LengthUnit, milling.XPosition).ToString(NumberFormat));
            map.Add("Y", this.ConvertToBaseUnits(milling.LengthUnit, milling.YPosition).ToString(NumberFormat));
            map.Add("Xs", this.ConvertToBaseUnits(milling.LengthUnit, milling.XWidth).ToString(NumberFormat));
            map.Add("Ys", this.ConvertToBaseUnits(milling.LengthUnit, milling.YHeight).ToString(NumberFormat));
            // The angle is written as stored, with no unit conversion, unlike the lengths above.
            map.Add("Hs", milling.Angle.ToString(NumberFormat));
            map.Add("Code", milling.ConnectionCode);

            map.Add("end", "0");
        }
        
        /// <summary>
        /// Writes the cut block under "Cut"; the angle goes out under "Hc" without conversion,
        /// matching the key GetDetailCut reads.
        /// </summary>
        private void SaveCut(HsbMap map, DetailCut cut)
        {
            map.Add("Cut", cut.Code);
            map.Add("X", this.ConvertToBaseUnits(cut.LengthUnit, cut.XPosition).ToString(NumberFormat));
            map.Add("Y", this.ConvertToBaseUnits(cut.LengthUnit, cut.YPosition).ToString(NumberFormat));
            map.Add("Hc", cut.Angle.ToString(NumberFormat));
            map.Add("Code", cut.ConnectionCode);

            map.Add("end", "0");
        }

        /// <summary>
        /// Writes the script name under "Tsl" so GetMaps can open the block. The argument string is
        /// written unchanged.
        /// </summary>
        private void SaveTsl(HsbMap map, DetailTsl tsl)
        {
            map.Add("Tsl", tsl.ScriptName);
            map.Add("X", this.ConvertToBaseUnits(tsl.LengthUnit, tsl.XPosition).ToString(NumberFormat));
            map.Add("Y", this.ConvertToBaseUnits(tsl.LengthUnit, tsl.YPosition).ToString(NumberFormat));
            map.Add("Arg", tsl.Argument);

            map.Add("end", "0");
        }

        /// <summary>
        /// Reads upper-case key names. The thickness goes into the blocking's Beam, and all lengths
        /// are then converted to detail units.
        /// </summary>
        private Blocking GetBlocking(HsbMap blockingMap)
        {
            Blocking blocking = new Blocking(BaseUnitSystem);
            var xPosition = double.Parse(blockingMap.GetString("X"), NumberFormat);
            var yPosition = double.Parse(blockingMap.GetString("Y"), NumberFormat);
            blocking.XPosition = xPosition;
            blocking.YPosition = yPosition;
            blocking.StartHeight = double.Parse(blockingMap.GetString("STARTMODULE"), NumberFormat);
            blocking.Spacing = double.Parse(blockingMap.GetString("MODULE"), NumberFormat);
            blocking.Beam.Thickness = double.Parse(blockingMap.GetString("DIKTE"), NumberFormat);

            blocking.Convert(UnitSystem);
            return blocking;
        }

        /// <summary>
        /// The "Klos" value is a fixed "-" that only opens the block; GetBlocking does not read it.
        /// </summary>
        private void SaveBlocking(HsbMap map, Blocking blocking)
        {
            map.Add("Klos", "-");
            map.Add("X", this.ConvertToBaseUnits(blocking.LengthUnit, blocking.XPosition).ToString(NumberFormat));
            map.Add("Y", this.ConvertToBaseUnits(blocking.LengthUnit, blocking.YPosition).ToString(NumberFormat));
            map.Add("Dikte", this.ConvertToBaseUnits(blocking.LengthUnit, blocking.Beam.Thickness).ToString(NumberFormat));
            map.Add("StartModule", this.ConvertToBaseUnits(blocking.LengthUnit, blocking.StartHeight).ToString(NumberFormat));
            map.Add("Module", this.ConvertToBaseUnits(blocking.LengthUnit, blocking.Spacing).ToString(NumberFormat));
            map.Add("End", "0");
        }

        /// <summary>
        /// The beam comes back from the two corner points that SaveBeam wrote: the centre is their
        /// midpoint, the smaller extent is the thickness and the larger is the width.
        /// </summary>
        private DetailBeam GetDetailBeam(HsbMap beamMap)
        {
            DetailBeam beam = new DetailBeam(new UnitSystem(LengthUnit.Millimeter, AngleUnit.Degrees));
            DetailBeamCode code = new DetailBeamCode(beamMap.GetString("Balk"));
            beam.Code = code.Code;
            beam.Beam.Grade = code.Grade;
            beam.IsSolePlate = code.BottomPlate;
            beam.LengthCorrection = code.StraightCut;
            beam.Machine = code.UseOnTable;
            beam.Nail = code.AllowNailing;
            beam.Beam.Material = code.Material;
            beam.WindowCode = code.WindowCode;
            beam.Beam.Information = code.Info;
            // An empty or missing "Name" entry falls back to the name packed in the beam code.
            beam.Beam.Name = beamMap.Get("Name", string.Empty);
            if (beam.Beam.Name == string.Empty)
            {
                beam.Beam.Name = code.Name;
            }
            // "-1" is used when no colour entry exists.
            beam.Color = "-1";
            if (beamMap.ContainsKey("color"))
            {
                beam.Color = beamMap.GetString("color");
            } 

            double x1 = double.Parse(beamMap.GetString("X1"), NumberFormat);
            double y1 = double.Parse(beamMap.GetString("Y1"), NumberFormat);
            double x2 = double.Parse(beamMap.GetString("X2"), NumberFormat);
            double y2 = double.Parse(beamMap.GetString("Y2"), NumberFormat);


            var lineStart = new Point3d(x1, y1, 0);
            var vect = (Vector3d)(new Point3d(x2, y2, 0) - (Vector3d) lineStart);
            var center = lineStart + vect / 2;
            vect.Normalize();
            
            beam.XPosition = center.X;
            beam.YPosition = center.Y;

            // Only the axis-aligned extents are used, so any rotation is reduced to 0 when the X
            // extent is larger, otherwise to PI/2. With the example from SaveBeam, (200,30) and
            // (0,70) give length 200 and height 40, hence angle 0. Equal extents choose PI/2.
            var height = Math.Abs(y2 - y1);
            var length = Math.Abs(x2 - x1);

            beam.Beam.Thickness = Math.Min(height, length);
            beam.Beam.Width = Math.Max(height, length);

            if (length > height)
                beam.Angle = 0;
            else
                beam.Angle = Math.PI / 2;


            beam.Convert(UnitSystem);
            return beam;
        }

        /// <summary>
        /// Side, Offset and Orientation have defaults because only the first four keys of a sheet
        /// block are required.
        /// </summary>
        private DetailSheet GetDetailSheet(HsbMap sheetMap)
        {
            DetailSheet sheet = new DetailSheet(BaseUnitSystem);

            sheet.ZoneIndex = HsbDetails.ToModelZone(int.Parse(sheetMap.GetString("Plaat")));
            sheet.Side = (DetailSheetSide)int.Parse(sheetMap.Get("Side", "0"));
            sheet.XPosition = double.Parse(sheetMap.GetString("X"), NumberFormat);
            sheet.YPosition = double.Parse(sheetMap.GetString("Y"), NumberFormat);
            // Only the exact string "-1" gives 180 degrees, converted to radians. A missing entry
            // or any other value gives 0.
            sheet.Angle = sheetMap.Get("Orientation", "1") == "-1" ? UnitSystem.DegreeToRadian(180) : 0;
            sheet.Offset = double.Parse(sheetMap.Get("Offset", "0"), NumberFormat);
            sheet.ZoneToMeetIndex = 0;
            if (sheetMap.ContainsKey("ZoneToMeet")) {
                sheet.ZoneToMeetIndex = int.Parse(sheetMap.GetString("ZoneToMeet")); 
            }

            sheet.Thickness = double.Parse(sheetMap.GetString("Dikte"), NumberFormat);
            
            sheet.Convert(UnitSystem);

            return sheet;
        }

        /// <summary>
        /// The profile name is upper-cased. xs and ys are read as integers, while angle and
        /// direction are doubles, all in millimetres and degrees before Convert.
        /// </summary>
        private DetailProfile GetDetailProfile(HsbMap profileMap)
        {
            DetailProfile profile = new DetailProfile(new UnitSystem(LengthUnit.Millimeter, AngleUnit.Degrees));
            DetailBeamCode code = new DetailBeamCode(profileMap.GetString("Code"));
            profile.Code = code.Code;
            profile.LengthCorrection = code.StraightCut;
            profile.Machine = code.UseOnTable;
            profile.Nail = code.AllowNailing;
            profile.Material = code.Material;
            profile.WindowCode = code.WindowCode;
            profile.Name = profileMap.GetString("Profile").ToUpper();
            var x = double.Parse(profileMap.GetString("x"), NumberFormat);
            var y = double.Parse(profileMap.GetString("y"), NumberFormat);
            profile.PtInsert = new Point3d(x,y,0);
            profile.XDirection = int.Parse(profileMap.GetString("xs"), NumberFormat);
            profile.YDirection = int.Parse(profileMap.GetString("ys"), NumberFormat);
            profile.Angle = double.Parse(profileMap.GetString("hs"), NumberFormat);
            profile.Direction = double.Parse(profileMap.GetString("ay"), NumberFormat);
           
            profile.Convert(UnitSystem);
            return profile;
        }

        /// <summary>
        /// Exposes the shared millimetre/degree system used to build items before they are
        /// converted.
        /// </summary>
        protected static UnitSystem BaseUnitSystem
        {
            get { return baseUnitSystem; }
        }

        /// <summary>
        /// <para>
        /// Partitions a map.
        /// </para>
        /// </summary>
        /// <param name="sourceMap">The map to be partitioned.</param>
        /// <param name="keys">Keys to be downsampled.</param>
        /// <returns>One or many maps</returns>
        private IEnumerable<HsbMap> GetMaps(HsbMap sourceMap, params string[] keys)
        {
            // Requires every key to be present, since the mandatory count equals the number of
            // keys.
            return GetMaps(sourceMap, keys.Length, keys); 
        }
        
        /// <summary>
        /// <para>
        /// Partitions a map.
        /// </para>
        /// </summary>
        /// <param name="sourceMap">The map to be partitioned.</param>
        /// <param name="mandatoryKeyCount">Required key count before returning a map.</param>
        /// <param name="keys">Keys to be downsampled.</param>
        /// <returns>One or many maps</returns>
        private IEnumerable<HsbMap> GetMaps(HsbMap sourceMap, int mandatoryKeyCount, params string[] keys)
        {
            // Walks the entries in order and collects runs that start at keys[0]. Within a run,
            // each listed key is accepted once, and the run ends at the first entry that is not a
            // still-unused listed key. A run with at least mandatoryKeyCount matches is returned
            // as a separate map. Shorter runs are discarded.
            HsbMap returnMap = new HsbMap();
            var matches = 0;
            var index = 0;
            var keyList = new List<string>(keys);
            bool firstKeyFound = false;
            while (index < sourceMap.Count)
            {
                var keyValuePair = sourceMap.GetMapEntry(index);
                // The start key is compared ordinally and the members by the current culture, both
                // ignoring case.
                if (keyValuePair.Key.Equals(keys[0], StringComparison.OrdinalIgnoreCase))
                {
                    firstKeyFound = true;
                }

                // Removing a matched key means a repeated key, such as a second "X", ends the run
                // rather than overwriting the first.
                if (firstKeyFound && keyList.Any((e) => e.Equals(keyValuePair.Key, StringComparison.CurrentCultureIgnoreCase)))
                {
                    keyList.RemoveAll((e) => e.Equals(keyValuePair.Key, StringComparison.CurrentCultureIgnoreCase));
                    matches++;
                    returnMap.Add(keyValuePair);
                    index++;
                }
                else if (matches >= mandatoryKeyCount)
                {
                    // The index is not advanced here, so the entry that ended the run is examined
                    // again and can start the next run. An "end" entry is then skipped by the
                    // branch below.
                    var clone = returnMap.Clone() as HsbMap;
                    matches = 0;
                    keyList = new List<string>(keys);
                    returnMap.Clear();
                    firstKeyFound = false;
                    yield return clone;
                }
                else
                {
                    // This runs for entries outside any run and for runs that end too short. It
                    // resets and moves past the entry.
                    matches = 0;
                    keyList = new List<string>(keys);
                    returnMap.Clear();
                    firstKeyFound = false;
                    index++;
                    continue;
                }

                // A run that reaches the end of the map yields here, because no further entry
                // would trigger the branch above.
                if (matches >= mandatoryKeyCount && index == sourceMap.Count)
                {
                    var clone = returnMap.Clone() as HsbMap;
                    yield return clone;
                }

            }
            yield break;
        }

        /// <summary>
        /// Copies the detail by serialising and reloading it, so the copy gets fresh items in
        /// grouped order, with values converted to millimetres and back.
        /// </summary>
        public override Detail Clone()
        {
            HsbMap detailMap = this.ToMap();
            DetDetail detail = new DetDetail(this.Name, detailMap, this.UnitSystem, this.Library);
            return detail;
        }

        /// <summary>
        /// Converts a length from the given unit to the millimetres used in stored maps.
        /// </summary>
        protected double ConvertToBaseUnits(LengthUnit fromUnitSystem, double value)
        {
            UnitSystem unitSystem = baseUnitSystem;
            return UnitSystem.ConvertLengthUnit(fromUnitSystem, unitSystem.LengthUnit, value);
        }

        /// <summary>
        /// The inverse of ConvertToBaseUnits: converts a length in millimetres to this detail's
        /// length unit.
        /// </summary>
        protected double ConvertToDetailUnits(double value)
        {
            return UnitSystem.ConvertLengthUnit(baseUnitSystem.LengthUnit, this.UnitSystem.LengthUnit, value);
        }
    }
}
