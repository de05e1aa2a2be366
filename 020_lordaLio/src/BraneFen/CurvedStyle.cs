/*
 * Holds the data of a curved style: scalar settings, a list of Lam items, a list of Press items
 * and a set of PLine outlines, all read from and written back to an HsbMap. The map constructor
 * and FromMap both hand the nested "DictObject" submap to the base class, then call
 * LoadCurvedStyleFromMap on the outer map to fill this instance in one pass. Lengths, areas,
 * volume, paint area and bounding sizes are not stored; each is computed on every read from the
 * current curves and BeamWidth, and ToMap writes them next to the raw values. SetLams, SetPresses,
 * SetCurves and SetCurvesDeformed replace those parts after loading.
 */
using lordaLio.Collections;
using lordaLio.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;

namespace lordaLio.BraneFen
{
    public class CurvedStyle
        : DictionaryObject
    {
        /// <summary>
        /// Replaced as a whole and never edited in place here: loading, the handle constructor,
        /// Clone and SetLams each assign a fresh list.
        /// </summary>
        public IEnumerable<Lam> Lams { get; private set; }

        public IEnumerable<Press> Presses { get; private set; }

        public double BeamWidth { get; set; }

        /// <summary>
        /// Returns 0.0 instead of calling Length() when no base curve was loaded or set, so ToMap
        /// can read it on a style without geometry.
        /// </summary>
        public double BaseCurveLength
        {
            get
            {
                if (BaseCurve == null)
                {
                    return 0.0;
                }
                else
                {
                    return BaseCurve.Length();
                }
            }
        }

        /// <summary>
        /// Perimeter of the closed outline; when the outline is missing this is 0.0, which also
        /// drops the side band from PaintArea.
        /// </summary>
        public double ClosedCurveLength
        {
            get
            {
                if (ClosedCurve == null)
                {
                    return 0.0;
                }
                else
                {
                    return ClosedCurve.Length();
                }
            }
        }

        public double ClosedCurveArea
        {
            get
            {
                if (ClosedCurve == null)
                {
                    return 0.0;
                }
                else
                {
                    // Area of the closed outline as computed by GarviNix.Area; the volume and
                    // paint area below build on it.
                    return GarviNix.Area(ClosedCurve);
                }
            }
        }

        /// <summary>
        /// The outline area extruded through the beam width, e.g. area 0.5 and BeamWidth 0.2 give
        /// 0.1; zero when there is no closed curve.
        /// </summary>
        public double BeamVolume
        {
            get
            {
                return this.ClosedCurveArea * this.BeamWidth;
            }
        }

        /// <summary>
        /// Two outline faces plus the band around the perimeter: area 0.5, perimeter 4 and width
        /// 0.2 give 2·0.5 + 4·0.2 = 1.8.
        /// </summary>
        public double PaintArea
        {
            get
            {
                return 2.0 * this.ClosedCurveArea +
                    this.ClosedCurveLength * this.BeamWidth;
            }
        }

        /// <summary>
        /// Size of the closed outline's extents along world X, taken in an identity coordinate
        /// system; 0.0 without an outline.
        /// </summary>
        public double BoundingCrossX
        {
            get
            {
                if (ClosedCurve == null)
                {
                    return 0.0;
                }
                else
                {
                    var extents = this.ClosedCurve.ExtentInLocalWorld(CoordSys.NewIdentity());
                    // The start-to-end span is projected onto world X and made absolute, so the
                    // order of the two points does not matter: start (1,2) and end (5,3) give 4
                    // here and 1 in BoundingCrossY.
                    return System.Math.Abs(Vector2d.WorldX.DotProduct((Vector2d)(extents.PtEnd - (Vector2d)extents.PtStart)));
                }
            }
        }

        public double BoundingCrossY
        {
            get
            {
                if (ClosedCurve == null)
                {
                    return 0.0;
                }
                else
                {
                    var extents = this.ClosedCurve.ExtentInLocalWorld(CoordSys.NewIdentity());
                    return System.Math.Abs(Vector2d.WorldY.DotProduct((Vector2d)(
                        extents.PtEnd - (Vector2d)extents.PtStart)));
                }
            }
        }

        /// <summary>
        /// Uses only MidCurve; MidCurveExtended plays no part in this value.
        /// </summary>
        public double AxisLength
        {
            get
            {
                if (MidCurve == null)
                {
                    return 0.0;
                }
                else
                {
                    return MidCurve.Length();
                }
            }
        }

        /// <summary>
        /// Only set from the map or reset to 0.0 by SetLams; nothing in this class derives it from
        /// the lams.
        /// </summary>
        public double LamContactSurface { get; private set; }

        public double GlueDensity { get; set; }

        public int LamStackHeight { get; set; }

        public string LamGrading { get; set; }

        public double LamStaticHeight { get; set; }

        /// <summary>
        /// Changed only together with the press list, through SetPresses or the loader.
        /// </summary>
        public double PressLineX { get; private set; }

        public double PressLineY { get; private set; }

        public string Notes { get; set; }

        #region Geometry

        /// <summary>
        /// Polygon line of the main beam (without straps and notches).
        /// </summary>
        public PLine BaseCurve { get; private set; }

        public PLine BaseCurveExtended { get; private set; }

        public PLine MidCurve { get; private set; }

        public PLine MidCurveExtended { get; private set; }

        public PLine ClosedCurve { get; private set; }

        /// <summary>
        /// Polygon line of the main structural beam (without straps and notches).
        /// </summary>
        public PLine ClosedCurveStructural { get; private set; }

        /// <summary>
        /// Cut polygon line of the main beam (without straps and notches).
        /// </summary>
        public PLine BaseCurveDeformed { get; private set; }

        /// <summary>
        /// Cut polygon line of the main beam (without straps and notches).
        /// </summary>
        public PLine ClosedCurveDeformed { get; private set; }

        #endregion Geometry

        /// <summary>
        /// The base class is built from the nested "DictObject" submap while this class's own keys
        /// come from the outer map; parentProject is not used here.
        /// </summary>
        public CurvedStyle(HsbMap curvedStyleMap, Project parentProject)
            : base(curvedStyleMap.GetMap("DictObject"))
        {
            LoadCurvedStyleFromMap(curvedStyleMap, this);
        }

        /// <summary>
        /// Static so the constructor and FromMap share one loader. String keys fall back to an
        /// empty string, and missing "Lam[]" or "Press[]" entries yield empty lists, so Lams and
        /// Presses are never null after loading.
        /// </summary>
        private static void LoadCurvedStyleFromMap(HsbMap curvedStyleMap, CurvedStyle curvedStyle)
        {
            curvedStyle.Description = curvedStyleMap.Get<string>("DESCRIPTION", String.Empty);
            curvedStyle.BeamWidth = curvedStyleMap.Get<double>("BEAMWIDTH");
            curvedStyle.LamContactSurface = curvedStyleMap.Get<double>("LAMCONTACTSURFACE");
            curvedStyle.GlueDensity = curvedStyleMap.Get<double>("GLUEDENSITY");
            curvedStyle.LamStackHeight = curvedStyleMap.Get<int>("LAMSTACKHEIGHT");
            curvedStyle.LamGrading = curvedStyleMap.Get<string>("LAMGRADING", String.Empty);
            curvedStyle.LamStaticHeight = curvedStyleMap.Get<double>("LAMSTATICHEIGHT");
            curvedStyle.PressLineX = curvedStyleMap.Get<double>("PRESSLINEX");
            curvedStyle.PressLineY = curvedStyleMap.Get<double>("PRESSLINEY");
            curvedStyle.Notes = curvedStyleMap.Get<string>("Notes", String.Empty);

            var lams = new List<Lam>();
            // Each child submap becomes one Lam, added in map order.
            if (curvedStyleMap.ContainsKey("Lam[]"))
            {
                HsbMap lamsMap = curvedStyleMap.GetMap("Lam[]");
                foreach (HsbMap lamMap in lamsMap)
                {
                    Lam lam = new Lam();
                    lam.LoadFromMap(lamMap);
                    lams.Add(lam);
                }
            }
            curvedStyle.Lams = lams;
            var presses = new List<Press>();
            if (curvedStyleMap.ContainsKey("Press[]"))
            {
                HsbMap pressesMap = curvedStyleMap.GetMap("Press[]");
                foreach (HsbMap pressMap in pressesMap)
                {
                    Press press = new Press();
                    press.LoadFromMap(pressMap);
                    presses.Add(press);
                }
            }
            curvedStyle.Presses = presses;

            // Geometry
            curvedStyle.BaseCurve = curvedStyleMap.Get<PLine>("baseCurve");
            // Curves are read as stored; the derived lengths and areas that ToMap writes are never
            // read back, because the properties recompute them from these curves.
            curvedStyle.BaseCurveExtended = curvedStyleMap.Get<PLine>("baseCurveExtended");
            curvedStyle.MidCurve = curvedStyleMap.Get<PLine>("midCurve");
            curvedStyle.MidCurveExtended = curvedStyleMap.Get<PLine>("midCurveExtended");
            curvedStyle.ClosedCurve = curvedStyleMap.Get<PLine>("closedCurve");
            curvedStyle.ClosedCurveStructural = curvedStyleMap.Get<PLine>("closedCurveStructural");
            curvedStyle.BaseCurveDeformed = curvedStyleMap.Get<PLine>("baseCurveDeformed");
            curvedStyle.ClosedCurveDeformed = curvedStyleMap.Get<PLine>("closedCurveDeformed");
        }

        /// <summary>
        /// Same split as the map constructor: base state from "DictObject", own state from the
        /// outer map.
        /// </summary>
        protected override void FromMap(HsbMap map)
        {
            base.FromMap(map.GetMap("DictObject"));
            LoadCurvedStyleFromMap(map, this);
        }

        /// <summary>
        /// Leaves Lams and Presses unset; Clone assigns both right after constructing.
        /// </summary>
        internal CurvedStyle()
            : base()
        {
        }

        /// <summary>
        /// Starts an empty style for a handle, with empty lists so ToMap and Clone can enumerate
        /// them at once.
        /// </summary>
        public CurvedStyle(Handle handle)
            : base(handle)
        {
            Name = String.Empty;
            Lams = new List<Lam>();
            Presses = new List<Press>();
        }

        private string description;

        public string Description
        {
            get
            {
                return this.description;
            }
            set
            {
                this.description = value;
            }
        }

        /// <summary>
        /// Writes raw settings plus the derived values computed at this moment, each with its unit
        /// type; base state goes under "DictObject", the key the loaders read back.
        /// </summary>
        public override HsbMap ToMap()
        {
            var DictObject = GarviNix.WithKey(new HsbMap(MapType.Object), "CurvedStyle");

            DictObject.UnitSystem = this.UnitSystem;

            DictObject.Add("MAV", 1);
            DictObject.Add("MIV", 1);

            DictObject.Add("DictObject", base.ToMap());
            DictObject.Add("Description", this.Description);
            DictObject.Add("BeamWidth", this.BeamWidth, UnitType.Length);
            DictObject.Add("BaseCurveLength", this.BaseCurveLength, UnitType.Length);
            DictObject.Add("ClosedCurveLength", this.ClosedCurveLength, UnitType.Length);
            DictObject.Add("ClosedCurveArea", this.ClosedCurveArea, UnitType.Area);
            DictObject.Add("BeamVolume", this.BeamVolume, UnitType.Volume);
            DictObject.Add("PaintArea", this.PaintArea, UnitType.Area);
            DictObject.Add("BoundingCrossX", this.BoundingCrossX, UnitType.Length);
            DictObject.Add("BoundingCrossY", this.BoundingCrossY, UnitType.Length);
            DictObject.Add("AxisLength", this.AxisLength, UnitType.Length);
            DictObject.Add("LamContactSurface", this.LamContactSurface, UnitType.Area);
            DictObject.Add("GlueDensity", this.GlueDensity, UnitType.NoUnit);
            DictObject.Add("LamStackHeight", this.LamStackHeight);
            DictObject.Add("LamGrading", this.LamGrading);
            DictObject.Add("LamStaticHeight", this.LamStaticHeight, UnitType.Length);
            DictObject.Add("PressLineX", this.PressLineX, UnitType.Length);
            DictObject.Add("PressLineY", this.PressLineY, UnitType.Length);
            DictObject.Add("Notes", this.Notes);

            // The "Lam[]" entry is left out when there are no lams; the loader turns a missing
            // entry into an empty list, so an empty list survives the round trip.
            if (Lams.Count() > 0)
            {
                var lamsMap = new HsbMap();

                foreach (var lam in Lams)
                {
                    lamsMap.Add("Lam", lam.SaveToMap());
                }

                DictObject.Add("Lam[]", lamsMap);
            }

            if (Presses.Count() > 0)
            {
                var pressesMap = new HsbMap();

                foreach (var press in Presses)
                {
                    pressesMap.Add("Press", press.SaveToMap());
                }

                DictObject.Add("Press[]", pressesMap);
            }

            // Geometry
            if (BaseCurve != null)
            {
                // Only non-null curves are written, under the same lowercase keys the loader
                // reads, each passed as transformable.
                DictObject.Add("baseCurve", BaseCurve, TransformationType.Transformable);
            }

            if (BaseCurveExtended != null)
            {
                DictObject.Add("baseCurveExtended", BaseCurveExtended, TransformationType.Transformable);
            }

            if (MidCurve != null)
            {
                DictObject.Add("midCurve", MidCurve, TransformationType.Transformable);
            }

            if (MidCurveExtended != null)
            {
                DictObject.Add("midCurveExtended", MidCurveExtended, TransformationType.Transformable);
            }

            if (ClosedCurve != null)
            {
                DictObject.Add("closedCurve", ClosedCurve, TransformationType.Transformable);
            }

            if (ClosedCurveStructural != null)
            {
                DictObject.Add("closedCurveStructural", ClosedCurveStructural, TransformationType.Transformable);
            }

            if (BaseCurveDeformed != null)
            {
                DictObject.Add("baseCurveDeformed", BaseCurveDeformed, TransformationType.Transformable);
            }

            if (ClosedCurveDeformed != null)
            {
                DictObject.Add("closedCurveDeformed", ClosedCurveDeformed, TransformationType.Transformable);
            }

            return DictObject;
        }

        /// <inheritdoc />
        public override object Clone()
        {
            // Deep copy: base members through CopyMembersTo, then the scalars, then every lam,
            // press and curve cloned, so the copy shares no list or curve object with this one.
            var curvedStyle = new CurvedStyle();

            CopyMembersTo(curvedStyle);

            curvedStyle.Description = Description;
            curvedStyle.BeamWidth = BeamWidth;
            curvedStyle.LamContactSurface = LamContactSurface;
            curvedStyle.GlueDensity = GlueDensity;
            curvedStyle.LamStackHeight = LamStackHeight;
            curvedStyle.LamGrading = LamGrading;
            curvedStyle.LamStaticHeight = LamStaticHeight;
            curvedStyle.PressLineX = PressLineX;
            curvedStyle.PressLineY = PressLineY;
            curvedStyle.Notes = Notes;

            var lams = new List<Lam>();
            foreach (var lam in Lams)
            {
                lams.Add((Lam)lam.Clone());
            }
            curvedStyle.Lams = lams;

            var presses = new List<Press>();
            foreach (var press in Presses)
            {
                presses.Add((Press)press.Clone());
            }
            curvedStyle.Presses = presses;

            // Geometry
            curvedStyle.BaseCurve = BaseCurve == null ? null : (PLine)BaseCurve.Clone();
            curvedStyle.BaseCurveExtended = BaseCurveExtended == null ?
                null : (PLine)BaseCurveExtended.Clone();
            curvedStyle.MidCurve = MidCurve == null ? null : (PLine)MidCurve.Clone();
            curvedStyle.MidCurveExtended = MidCurveExtended == null ?
                null : (PLine)MidCurveExtended.Clone();
            curvedStyle.ClosedCurve = ClosedCurve == null ? null : (PLine)ClosedCurve.Clone();
            curvedStyle.ClosedCurveStructural = ClosedCurveStructural == null ?
                null : (PLine)ClosedCurveStructural.Clone();
            curvedStyle.BaseCurveDeformed = BaseCurveDeformed == null ?
                null : (PLine)BaseCurveDeformed.Clone();
            curvedStyle.ClosedCurveDeformed = ClosedCurveDeformed == null ?
                null : (PLine)ClosedCurveDeformed.Clone();

            return curvedStyle;
        }

        #region Phases

        /// <summary>
        /// ToList stores a new list, so later changes to the caller's collection do not reach this
        /// style; both press line values are replaced in the same call.
        /// </summary>
        public void SetPresses(IEnumerable<Press> presses, double pressLineX, double pressLineY)
        {
            Presses = presses.ToList();
            PressLineX = pressLineX;
            PressLineY = pressLineY;
        }

        /// <summary>
        /// Empties the presses and zeroes both press line values.
        /// </summary>
        public void ResetPresses()
        {
            SetPresses(new List<Press>(), 0.0, 0.0);
        }

        /// <summary>
        /// Replacing the lams also zeroes LamContactSurface, so a value loaded for the old lams is
        /// not kept with the new ones.
        /// </summary>
        public void SetLams(IEnumerable<Lam> lams)
        {
            Lams = lams.ToList();
            LamContactSurface = 0.0;
        }

        public void ResetLams()
        {
            SetLams(new List<Lam>());
        }

        #endregion Phases

        #region Curves

        /// <summary>
        /// Sets the polygon set of the main beam.
        /// </summary>
        public void SetCurves(PLine baseCurve, PLine midCurve, PLine closedCurve, PLine closedCurveStructural, PLine
            baseCurveExtended, PLine midCurveExtended)
        {
            // All six curves are replaced together, null included; the derived sizes follow on
            // their next read, and the deformed curves are left as they were.
            this.BaseCurve = baseCurve;
            this.MidCurve = midCurve;
            this.ClosedCurve = closedCurve;
            this.ClosedCurveStructural = closedCurveStructural;
            this.BaseCurveExtended = baseCurveExtended;
            this.MidCurveExtended = midCurveExtended;
        }

        /// <summary>
        /// Sets the deformed polygon set of the main beam.
        /// </summary>
        public void SetCurvesDeformed(PLine baseCurveDeformed, PLine closedCurveDeformed)
        {
            // Only the two deformed curves change; none of the derived sizes read them.
            this.BaseCurveDeformed = baseCurveDeformed;
            this.ClosedCurveDeformed = closedCurveDeformed;
        }

        #endregion Curves
    }
}
