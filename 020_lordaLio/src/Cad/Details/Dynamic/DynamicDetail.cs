/*
 * Converts a wall detail to and from an HsbMap tree and refreshes its parametric items. Loading
 * runs through the internal map constructor into LoadDetail, which converts units if needed and
 * builds one item per child of "Items" by that child's key. Saving runs through ToMap, which picks
 * a writer by each item's runtime type name. Clone chains the two, so only what ToMap writes and
 * LoadDetail reads survives a copy. Update hands the shared context to every item implementing
 * IDynamicDetailItem.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using lordaLio.BraneFen;
using lordaLio.Collections;
using lordaLio.Geometry;

namespace lordaLio.Cad.Details.Dynamic
{
    [Obsolete("The detail API have been moved to hsbDetails.dll")]
    public class DynamicDetail : Detail
    {
        /// <summary>
        /// Shared state passed to each dynamic item in Update; created with the object and only
        /// exposed for reading here.
        /// </summary>
        public DetailContext Context
        {
            get { return context; }
        }


        private DetailContext context = new DetailContext();

        /// <summary>
        /// Builds a named copy from another detail through the base copy constructor, taking that
        /// detail's Library.
        /// </summary>
        public DynamicDetail(string name, Detail detail)
            : base(detail)
        {
            this.Name = name;
            Library = detail.Library;
        }

        /// <summary>
        /// Library is assigned before LoadDetail because loading reads it to resolve the wall type.
        /// </summary>
        internal DynamicDetail(string name, HsbMap detailMap, UnitSystem unitSystem, DetailLibrary library)
            : base(library, name, unitSystem)
        {
            Library = library;
            LoadDetail(detailMap);
        }

        internal DynamicDetail()
        {
        }

        internal DynamicDetail(DetailLibrary library, string name)
            : base(library, name)
        {
        }

        /// <summary>
        /// Writes Name, the Type enum as text, optional wall data, then one child map per
        /// recognised item under "Items", the layout LoadDetail reads back.
        /// </summary>
        internal HsbMap ToMap()
        {
            HsbMap detailMap = new HsbMap();
            detailMap.Add("Name", this.Name);
            detailMap.Add("Type", this.Type.ToString());

            // Wall keys are written only when a wall type is set; LoadDetail reads "Dikte" and
            // "XT" with plain Get calls.
            if (this.WallType != null)
            {
                detailMap.Add("WallType", this.WallType.Name);
                detailMap.Add("Dikte", this.WallType.WallOutlineThickness());
                detailMap.Add("XT", this.WallType.OutlineOffsetFront);
            }

            // The child map key "Items" is the one LoadDetail checks with ContainsKey.
            HsbMap details = new HsbMap("Items");
            foreach (DetailItem detailItem in Items)
            {
                // Dispatch is on the exact runtime type name, so subclasses with other names are
                // silently skipped; DynamicDetailBeam is checked by name and writes its own map.
                // Blocking items are only saved when their type name is Blocking.
                switch (detailItem.GetType().Name)
                {
                    case "DetailBeam":
                        details.Add(SaveBeam(detailItem as DetailBeam));
                        break;
                    case "DynamicDetailBeam":
                        details.Add((detailItem as DynamicDetailBeam).ToMap());
                        break;
                    case "DetailSheet":
                        details.Add(SaveSheet(detailItem as DetailSheet));
                        break;
                    case "DetailLimit":
                        details.Add(SaveDetailLimit(detailItem as DetailLimit));
                        break;
                    case "DetailMilling":
                        details.Add(SaveMilling(detailItem as DetailMilling));
                        break;
                    case "DetailCut":
                        details.Add(SaveCut(detailItem as DetailCut));
                        break;
                    case "Blocking":
                        details.Add(SaveBlocking(detailItem as Blocking));
                        break;
                    case "DetailTsl":
                        details.Add(SaveTsl(detailItem as DetailTsl));
                        break;
                    case "DetailExtraGap":
                        details.Add(SaveExtraGap(detailItem as DetailExtraGap));
                        break;
                }
            }
            detailMap.Add(details);
            return detailMap;
        }

        /// <summary>
        /// Reads a limit; a missing Code becomes empty, and Type is the integer enum value that
        /// SaveDetailLimit writes.
        /// </summary>
        private DetailLimit GetDetailLimit(HsbMap limitMap)
        {
            return new DetailLimit(UnitSystem)
            {
                XPosition = limitMap.Get<double>("X"),
                YPosition = limitMap.Get<double>("Y"),
                Code = limitMap.Get<string>("Code", string.Empty),
                Type = (LimitType)limitMap.Get<int>("Type")
            };
        }

        /// <summary>
        /// Tagging the map with the detail's UnitSystem lets LoadDetail convert it when it is
        /// loaded into a detail with another unit system.
        /// </summary>
        private HsbMap SaveDetailLimit(DetailLimit limit)
        {
            HsbMap limitMap = new HsbMap("Limit");
            limitMap.UnitSystem = this.UnitSystem;
            limitMap.Add("Code", limit.Code);
            limitMap.Add("Type", (int)limit.Type);
            limitMap.Add("X", limit.XPosition);
            limitMap.Add("Y", limit.YPosition);
            return limitMap;
        }

        /// <summary>
        /// Reads the X and Y gap values written by SaveExtraGap.
        /// </summary>
        private DetailExtraGap GetExtraGap(HsbMap extraGapMap)
        {
            return new DetailExtraGap(UnitSystem)
            {
                X = extraGapMap.Get<double>("X"),
                Y = extraGapMap.Get<double>("Y")
            };
        }

        private HsbMap SaveExtraGap(DetailExtraGap extraGap)
        {
            HsbMap extraGapMap = new HsbMap("ExtraGap");
            extraGapMap.UnitSystem = this.UnitSystem;
            extraGapMap.Add("X", extraGap.X);
            extraGapMap.Add("Y", extraGap.Y);
            return extraGapMap;
        }

        /// <summary>
        /// Orientation is tagged as an angle so unit conversion treats it as one; Side is stored as
        /// the enum's integer.
        /// </summary>
        private HsbMap SaveSheet(DetailSheet sheet)
        {
            HsbMap sheetMap = new HsbMap("Sheet", MapType.Object);
            sheetMap.UnitSystem = this.UnitSystem;
            sheetMap.Add("ZoneIndex", sheet.ZoneIndex);
            sheetMap.Add("Thickness", sheet.Thickness);
            sheetMap.Add("X", sheet.XPosition);
            sheetMap.Add("Y", sheet.YPosition);
            sheetMap.Add("Orientation", sheet.Angle, UnitType.Angle);
            sheetMap.Add("Offset", sheet.Offset);
            sheetMap.Add("Side", (int)sheet.Side);
            // ZoneToMeet is written only when non-zero; GetDetailSheet restores 0 when the key is
            // absent.
            if (sheet.ZoneToMeetIndex != 0) sheetMap.Add("ZoneToMeet", sheet.ZoneToMeetIndex);
            return sheetMap;
        }

        /// <summary>
        /// Stores a beam as two opposite corners of its rectangle rather than as centre, size and
        /// angle; GetDetailBeam recovers all three from these corners.
        /// </summary>
        private HsbMap SaveBeam(DetailBeam beam)
        {
            HsbMap beamMap = new HsbMap("Beam", MapType.Object);
            beamMap.UnitSystem = this.UnitSystem;
            DetailBeamCode detailBeamCode = new DetailBeamCode();
            detailBeamCode.Code = beam.Code;
            detailBeamCode.Grade = beam.Beam.Grade;
            detailBeamCode.Material = beam.Beam.Material;
            detailBeamCode.StraightCut = beam.LengthCorrection;
            detailBeamCode.UseOnTable = beam.Machine;
            detailBeamCode.WindowCode = beam.WindowCode;
            detailBeamCode.AllowNailing = beam.Nail;
            detailBeamCode.BottomPlate = beam.IsSolePlate;
            detailBeamCode.Name = beam.Beam.Name;
            // Code flags and material data are packed into one BeamCode string that GetDetailBeam
            // parses back with DetailBeamCode.
            beamMap.Add("BeamCode", detailBeamCode.ToString());
            Point3d pt = new Point3d(beam.XPosition, beam.YPosition, 0);
            Vector3d v1 = new Vector3d(0, 1, 0);
            Vector3d v2 = new Vector3d(1, 0, 0);
            // With centre (100,50), width 40 and thickness 20 the corners are (120,40) and (80,60)
            // before rotation, so the start-to-end direction is (-40,20).
            Point3d beamStartPoint = pt + v2 * beam.Beam.Width / 2 - v1 * beam.Beam.Thickness / 2;
            Point3d beamEndPoint = pt - v2 * beam.Beam.Width / 2 + v1 * beam.Beam.Thickness / 2;
            LineSeg localBeamSegment = new LineSeg(beamStartPoint, beamEndPoint);
            // The corner segment is turned about the centre point by the beam angle, so the stored
            // corners carry the orientation.
            localBeamSegment.TransformBy(CoordSys.NewRotation(beam.Angle, Vector3d.WorldZ, pt));
            beamMap.Add("X1", localBeamSegment.PtStart.X);
            beamMap.Add("Y1", localBeamSegment.PtStart.Y);
            beamMap.Add("X2", localBeamSegment.PtEnd.X);
            beamMap.Add("Y2", localBeamSegment.PtEnd.Y);
            beamMap.Add("Name", beam.Beam.Name);
            beamMap.Add("Label", beam.Beam.Label);
            beamMap.Add("SubLabel", beam.Beam.SubLabel);
            beamMap.Add("SubLabel2", beam.Beam.SubLabel2);
            beamMap.Add("Information", beam.Beam.Information);
            beamMap.Add("Type", (int)beam.Beam.Type);
            beamMap.Add("Material", beam.Beam.Material);
            beamMap.Add("Grade", beam.Beam.Grade);
            return beamMap;
        }


        /// <summary>
        /// Matches names built as one or two capitals, a detail type code, A or B, then one or two
        /// capitals; for example XH1AY gives detail type H1.
        /// </summary>
        private static readonly Regex detailNameExpression = new Regex("^(?<fromwalltype>[A-Z]{1,2})(?<detailtype>H1|H2|H3|H4|T1|T2|E1M|E1P|E2|E3|E4|E5|E6|E7|E8|E9)(?<wall>A|B)(?<towalltype>[A-Z]{1,2})$", RegexOptions.Compiled);

        /// <summary>
        /// Returns Unknown when the name does not match; otherwise parses the matched code into
        /// DetailType ignoring case.
        /// </summary>
        private DetailType GetDetailType(string name)
        {
            MatchCollection mc = detailNameExpression.Matches(name);
            if (mc.Count > 0)
            {
                string m = mc[0].Groups["detailtype"].Value;
                return (DetailType)Enum.Parse(typeof(DetailType), m, true);
            }

            return DetailType.Unknown;
        }

        /// <summary>
        /// Fills this detail from a map; the map is cloned before unit conversion so the caller's
        /// map is left unchanged.
        /// </summary>
        private void LoadDetail(HsbMap sourceDetailMap)
        {
            HsbMap detailMap;
            if (sourceDetailMap.UnitSystem != UnitSystem)
            {
                detailMap = sourceDetailMap.Clone() as HsbMap;
                detailMap.Convert(UnitSystem);
            }
            else
            {
                detailMap = sourceDetailMap;
            }

            if (detailMap.Get<string>("WallType", string.Empty) != string.Empty)
            {
                // The wall type is looked up by the first character of Name, not by the stored
                // WallType text, so Name must be non-empty here.
                this.WallType = Library.GetWallType(this.Name.Substring(0, 1));
            }
            // Parsed from the text ToMap writes with ToString; a missing Type becomes Unknown.
            this.Type = (DetailType)Enum.Parse(typeof(DetailType), detailMap.Get<string>("Type", "Unknown"));
            this.wallThickness = detailMap.Get<double>("Dikte");
            this.beamStartPosition = detailMap.Get<double>("XT");

            if (detailMap.ContainsKey("Items"))
            {
                foreach (HsbMap detailItemMap in detailMap.GetMap("Items").GetEntries<HsbMap>())
                {
                    // Item kind comes from the child map's key, compared in upper case, so "Sheet"
                    // and "SHEET" both load as sheets; unknown keys are skipped.
                    switch (detailItemMap.Key.ToUpper())
                    {
                        case "SHEET":
                            Items.Add(GetDetailSheet(detailItemMap));
                            break;
                        case "BEAM":
                            Items.Add(GetDetailBeam(detailItemMap));
                            break;
                        case "LIMIT":
                            Items.Add(GetDetailLimit(detailItemMap));
                            break;
                        case "MILLING":
                            Items.Add(GetDetailMilling(detailItemMap));
                            break;
                        case "CUT":
                            Items.Add(GetDetailCut(detailItemMap));
                            break;
                        case "BLOCKING":
                            Items.Add(GetDetailBlocking(detailItemMap));
                            break;
                        case "TSL":
                            Items.Add(GetDetailTsl(detailItemMap));
                            break;
                        case "EXTRAGAP":
                            Items.Add(GetExtraGap(detailItemMap));
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Reads a cut; Code defaults to empty and ConnectionCode is upper-cased on load.
        /// </summary>
        private DetailCut GetDetailCut(HsbMap cutMap)
        {
            DetailCut detailCut = new DetailCut(UnitSystem);
            string cutCode = cutMap.Get<string>("Code", string.Empty);
            double cutX = cutMap.GetDouble("X");
            double cutY = cutMap.GetDouble("Y");
            double cutAngle = cutMap.GetDouble("Angle");
            string connectionCode = cutMap.GetString("ConnectionCode").ToUpper();

            detailCut.Code = cutCode;
            detailCut.XPosition = cutX;
            detailCut.YPosition = cutY;
            detailCut.Angle = cutAngle;
            detailCut.ConnectionCode = connectionCode;
            return detailCut;
        }

        /// <summary>
        /// Angle is written as text formatted with Detail.NumberFormat rather than as a number.
        /// </summary>
        private HsbMap SaveCut(DetailCut cut)
        {
            HsbMap cutMap = new HsbMap("Cut");
            cutMap.UnitSystem = this.UnitSystem;
            cutMap.Add("Code", cut.Code);
            cutMap.Add("X", cut.XPosition);
            cutMap.Add("Y", cut.YPosition);
            cutMap.Add("Angle", cut.Angle.ToString(Detail.NumberFormat));
            cutMap.Add("ConnectionCode", cut.ConnectionCode);
            return cutMap;
        }

        /// <summary>
        /// Reads a milling; ConnectionCode is upper-cased as for cuts.
        /// </summary>
        private DetailMilling GetDetailMilling(HsbMap millingMap)
        {
            DetailMilling detailMilling = new DetailMilling(UnitSystem);

            string millingCode = millingMap.Get<string>("Code", string.Empty);
            double millingX = millingMap.GetDouble("X");
            double millingY = millingMap.GetDouble("Y");
            double millingW = millingMap.GetDouble("Width");
            // Height is read from "Height" when present and otherwise from the key "Heght".
            double millingH = millingMap.ContainsKey("Height") ? millingMap.GetDouble("Height") : millingMap.GetDouble("Heght");
            double millingAngle = millingMap.GetDouble("Angle");
            string connectionCode = millingMap.GetString("ConnectionCode").ToUpper();

            detailMilling.Code = millingCode;
            detailMilling.XPosition = millingX;
            detailMilling.YPosition = millingY;
            detailMilling.XWidth = millingW;
            detailMilling.YHeight = millingH;
            detailMilling.Angle = millingAngle;
            detailMilling.ConnectionCode = connectionCode;
            return detailMilling;
        }

        /// <summary>
        /// Writes Height under the "Height" key, which GetDetailMilling checks first; Angle is
        /// tagged as an angle.
        /// </summary>
        private HsbMap SaveMilling(DetailMilling milling)
        {
            HsbMap millingMap = new HsbMap("Milling");
            millingMap.Add("Code", milling.Code);
            millingMap.Add("X", milling.XPosition);
            millingMap.Add("Y", milling.YPosition);
            millingMap.Add("Width", milling.XWidth);
            millingMap.Add("Height", milling.YHeight);
            millingMap.Add("Angle", milling.Angle, UnitType.Angle);
            millingMap.Add("ConnectionCode", milling.ConnectionCode);
            return millingMap;
        }

        /// <summary>
        /// StartModule maps to StartHeight, Module to Spacing, and Thickness to the blocking's
        /// beam.
        /// </summary>
        private Blocking GetDetailBlocking(HsbMap blockingMap)
        {
            Blocking blocking = new Blocking(UnitSystem);
            double blockingX = blockingMap.GetDouble("X");
            double blockingY = blockingMap.GetDouble("Y");

            blocking.XPosition = blockingX;
            blocking.YPosition = blockingY;
            blocking.StartHeight = blockingMap.GetDouble("StartModule");
            blocking.Spacing = blockingMap.GetDouble("Module");

            blocking.Beam.Thickness = blockingMap.GetDouble("Thickness");
            return blocking;
        }

        /// <summary>
        /// Key names mirror GetDetailBlocking so a saved blocking reloads with the same spacing and
        /// thickness.
        /// </summary>
        private HsbMap SaveBlocking(Blocking blocking)
        {
            HsbMap blockingMap = new HsbMap("Blocking");
            blockingMap.UnitSystem = this.UnitSystem;
            blockingMap.Add("X", blocking.XPosition);
            blockingMap.Add("Y", blocking.YPosition);
            blockingMap.Add("Thickness", blocking.Beam.Thickness);
            blockingMap.Add("StartModule", blocking.StartHeight);
            blockingMap.Add("Module", blocking.Spacing);
            return blockingMap;
        }

        /// <summary>
        /// Reads the script name, position and argument of a script item.
        /// </summary>
        private DetailTsl GetDetailTsl(HsbMap tslMap)
        {
            DetailTsl detailTsl = new DetailTsl(UnitSystem);
            string tslScript = tslMap.GetString("ScriptName");
            double tslX = tslMap.GetDouble("X");
            double tslY = tslMap.GetDouble("Y");
            string tslArgument = tslMap.GetString("Argument");

            detailTsl.ScriptName = tslScript;
            detailTsl.XPosition = tslX;
            detailTsl.YPosition = tslY;
            detailTsl.Argument = tslArgument;
            return detailTsl;
        }

        /// <summary>
        /// Writes the same four keys GetDetailTsl reads.
        /// </summary>
        private HsbMap SaveTsl(DetailTsl tsl)
        {
            HsbMap tslMap = new HsbMap("Tsl");
            tslMap.UnitSystem = this.UnitSystem;
            tslMap.Add("ScriptName", tsl.ScriptName);
            tslMap.Add("X", tsl.XPosition);
            tslMap.Add("Y", tsl.YPosition);
            tslMap.Add("Argument", tsl.Argument);
            return tslMap;
        }

        /// <summary>
        /// Builds a DynamicDetailBeam rather than a plain DetailBeam, so after a load ToMap uses
        /// the beam's own ToMap branch.
        /// </summary>
        private DetailBeam GetDetailBeam(HsbMap beamMap)
        {
            string handle;
            if (beamMap.ContainsKey("Handle"))
            {
                // A stored handle is kept; otherwise a fresh GUID string gives the beam a new
                // identity on each load.
                handle = beamMap.GetHandle("Handle");
            }
            else
            {
                Guid guid = System.Guid.NewGuid();
                handle = guid.ToString();
            }

            DynamicDetailBeam detailBeam = new DynamicDetailBeam(handle, this.UnitSystem);

            DetailBeamCode detailCode = new DetailBeamCode(beamMap.GetString("BeamCode"));

            detailBeam.Code = detailCode.Code;
            detailBeam.IsSolePlate = detailCode.BottomPlate;
            detailBeam.LengthCorrection = detailCode.StraightCut;
            detailBeam.Machine = detailCode.UseOnTable;
            detailBeam.Nail = detailCode.AllowNailing;
            detailBeam.WindowCode = detailCode.WindowCode;
            detailBeam.Beam.Name = beamMap.Get<string>("Name", "");
            // An empty or missing Name falls back to the name packed in BeamCode.
            if (detailBeam.Beam.Name == "")
                detailBeam.Beam.Name = detailCode.Name;
            detailBeam.Beam.Material = beamMap.Get<string>("Material", "");
            detailBeam.Beam.Grade = beamMap.Get<string>("Grade", "");
            detailBeam.Beam.Information = beamMap.Get<string>("Information", "");
            detailBeam.Beam.Label = beamMap.Get<string>("Label", "");
            detailBeam.Beam.SubLabel = beamMap.Get<string>("SubLabel", "");
            detailBeam.Beam.SubLabel2 = beamMap.Get<string>("SubLabel2", "");
            // A missing Type defaults to BeamType.Beam.
            detailBeam.Beam.Type = (BeamType)beamMap.Get<int>("Type", (int)BeamType.Beam);

            double startBeamX = beamMap.Get<double>("X1");
            double startBeamY = beamMap.Get<double>("Y1");
            double endBeamX = beamMap.Get<double>("X2");
            double endBeamY = beamMap.Get<double>("Y2");

            Point3d startBeamPoint = new Point3d(startBeamX, startBeamY, 0);
            Vector3d endStarBeamVector = new Point3d(endBeamX, endBeamY, 0) - startBeamPoint;
            // The centre is the midpoint of the two stored corners, the inverse of SaveBeam's
            // offsets.
            Point3d centerBeamPoint = startBeamPoint + endStarBeamVector / 2;

            endStarBeamVector.Normalize();

            detailBeam.XPosition = centerBeamPoint.X;
            detailBeam.YPosition = centerBeamPoint.Y;

            double angle = 0;
            // Only the signs of the direction's components are tested; scaling a unit vector by
            // double.MaxValue keeps those signs.
            Vector3d testVector = Point3d.Zero + endStarBeamVector * double.MaxValue - Point3d.Zero;
            // Each sign quadrant maps to one of four right angles; the corners (120,40) and
            // (80,60) give direction (-40,20), which selects the branch that sets angle 0 with
            // width 40 and thickness 20.
            if (Vector3d.WorldX.DotProduct(testVector) > 0 && -Vector3d.WorldY.DotProduct(testVector) > 0)
            {
                angle = Math.PI;
                detailBeam.Beam.Width = Math.Abs(endBeamX - startBeamX);
                detailBeam.Beam.Thickness = Math.Abs(endBeamY - startBeamY);
            }
            else if (Vector3d.WorldX.DotProduct(testVector) > 0 && Vector3d.WorldY.DotProduct(testVector) > 0)
            {
                // For the quarter-turn cases the X and Y spans swap roles, so width is taken from
                // the Y span.
                angle = Math.PI * 1.5;
                detailBeam.Beam.Width = Math.Abs(endBeamY - startBeamY);
                detailBeam.Beam.Thickness = Math.Abs(endBeamX - startBeamX);
            }
            else if (-Vector3d.WorldX.DotProduct(testVector) > 0 && Vector3d.WorldY.DotProduct(testVector) > 0)
            {
                angle = 0;
                detailBeam.Beam.Width = Math.Abs(endBeamX - startBeamX);
                detailBeam.Beam.Thickness = Math.Abs(endBeamY - startBeamY);
            }
            else if (-Vector3d.WorldX.DotProduct(testVector) > 0 && -Vector3d.WorldY.DotProduct(testVector) > 0)
            {
                angle = Math.PI * 0.5;
                detailBeam.Beam.Width = Math.Abs(endBeamY - startBeamY);
                detailBeam.Beam.Thickness = Math.Abs(endBeamX - startBeamX);
            }

            // The angle is found in radians and converted to the detail's AngleUnit. If a
            // direction component is exactly zero, no branch matches and angle stays 0 with Width
            // and Thickness unset.
            detailBeam.Angle = UnitSystem.ConvertAngleUnit(AngleUnit.Radians, AngleUnit, angle);

            // Each anchor's map name chooses the slot (PosY, NegY, NegX, PosX) and its key chooses
            // the anchor class; unknown classes or slots are ignored, and a later anchor in the
            // same slot replaces an earlier one.
            if (beamMap.ContainsKey("Anchors"))
            {
                foreach (HsbMap anchorMap in beamMap.GetMap("Anchors").GetEntries<HsbMap>())
                {
                    string anchorType;
                    Anchor anchor = GetAnchor(anchorMap, out anchorType);
                    if (anchor != null)
                    {
                        switch (anchorType.ToUpper())
                        {
                            case "POSYANCHOR":
                                detailBeam.PosY = anchor;
                                break;
                            case "NEGYANCHOR":
                                detailBeam.NegY = anchor;
                                break;
                            case "NEGXANCHOR":
                                detailBeam.NegX = anchor;
                                break;
                            case "POSXANCHOR":
                                detailBeam.PosX = anchor;
                                break;
                        }
                    }
                }
            }

            // Each "ParameterBinding" entry links a beam property name to a parameter name and is
            // appended in map order.
            if (beamMap.ContainsKey("ParameterBinding[]"))
            {
                foreach (HsbMap pbMap in beamMap.GetMap("ParameterBinding[]").GetEntries<HsbMap>("ParameterBinding"))
                {
                    ParameterBinding pb = new ParameterBinding(pbMap.GetString("PropertyName"), pbMap.GetString("ParameterName"));
                    detailBeam.ParameterBindings.Add(pb);
                }
            }
            return detailBeam;
        }

        /// <summary>
        /// Creates an anchor from its map when the caller does not need the slot name.
        /// </summary>
        internal Anchor GetAnchor(HsbMap map)
        {
            string dummy;
            return GetAnchor(map, out dummy);
        }

        /// <summary>
        /// Returns null for unknown keys; transform and beam anchors receive this detail, the other
        /// two are built from the map alone.
        /// </summary>
        private Anchor GetAnchor(HsbMap map, out string type)
        {
            type = map.GetMapName();
            switch (map.Key.ToUpper())
            {
                case "GEOMETRYANCHOR":
                    return new GeometryAnchor(map);
                case "WALLANCHOR":
                    return new WallAnchor(map);
                case "TRANSFORMANCHOR":
                    return new TransformAnchor(map, this);
                case "BEAMANCHOR":
                    return new BeamAnchor(map, this);
            }
            return null;
        }

        /// <summary>
        /// Side defaults to 0 when absent.
        /// </summary>
        private DetailSheet GetDetailSheet(HsbMap sheetMap)
        {
            DetailSheet sheet = new DetailSheet(UnitSystem);
            sheet.ZoneIndex = sheetMap.GetInt("ZoneIndex");
            sheet.Side = (DetailSheetSide)sheetMap.Get<int>("Side", 0);
            sheet.XPosition = sheetMap.GetDouble("X");
            sheet.YPosition = sheetMap.GetDouble("Y");

            // Orientation and Offset are read as doubles, so fractional saved values are kept.
            sheet.Angle = sheetMap.Get<double>("Orientation", 0);
            sheet.Offset = sheetMap.Get<double>("Offset", 0);
            sheet.ZoneToMeetIndex = 0;
            if (sheetMap.ContainsKey("ZoneToMeet")) sheet.ZoneToMeetIndex = sheetMap.GetInt("ZoneToMeet");
            sheet.Thickness = sheetMap.GetDouble("Thickness");
            return sheet;
        }

        /// <summary>
        /// Items are visited in list order; items without IDynamicDetailItem are left unchanged.
        /// </summary>
        public virtual void Update()
        {
            foreach (DetailItem item in this.Items)
            {
                IDynamicDetailItem dynamicDetailItem = item as IDynamicDetailItem;
                if (dynamicDetailItem != null)
                {
                    dynamicDetailItem.Update(context);
                }
            }
        }

        /// <summary>
        /// Copies through a map round trip, so the clone gets a new context and any item type ToMap
        /// skips is lost.
        /// </summary>
        public override Detail Clone()
        {
            HsbMap detailMap = ToMap();
            return new DynamicDetail(Name, detailMap, this.UnitSystem, Library);
        }



    }
}
