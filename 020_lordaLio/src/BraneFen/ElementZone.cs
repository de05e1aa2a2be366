/*
 * Holds one wall zone's code, thickness, optional Z position and coordinate system, plus a typed
 * variable list inherited from HsbVarList. A static constructor reads the zone type table once
 * from an embedded Dxx resource. SetZoneTypeVariables picks the table entry whose CODE equals the
 * zone's code and loads its variable definitions. ToMap writes index, code, thickness and
 * variables, and Clone builds its copy from that map plus the copied fields.
 */
using System;
using System.Linq;
using lordaLio.Collections;
using lordaLio.Formatters;
using lordaLio.Geometry;

namespace lordaLio.BraneFen
{
    public class ElementZone : HsbVarList, ICloneable
    {
        private double? posZ;
        private CoordSys coordSys;
        private string code;

        private static lordaLio.Collections.HsbMap elemZoneTypes;

        private static void InitialiseElemZoneTypes()
        {
            using (var reader = new System.IO.StreamReader(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("garviNix.ElemZoneTypes.dxx")))
            {
                // Line endings are normalised to LF because the formatter below is given "\n" as
                // its line separator; a leftover CR would otherwise stay at the end of each value.
                string text = reader.ReadToEnd().Replace("\r\n", "\n");
                elemZoneTypes = Formatters.FormatterFactory.CreateStringReadFormatterEngine(FormatterEngineType.Dxx, text, "\n", "|").Read().GetMap("ELEMZONETYPE[]");
            }
        }

        static ElementZone()
        {
            InitialiseElemZoneTypes();
        }

        /// <summary>
        /// Denotes the construction of a element zone without any parameters. 
        /// </summary>
        public ElementZone()
        {
            code = string.Empty;
            posZ = null;
        }

        /// <summary>
        /// Denotes to construction of an element zone with a declared code and thickness.
        /// </summary>
        public ElementZone(string code, double thickness)
        {
            this.code = code;
            this.Thickness = thickness;
            // The code must be assigned before SetZoneTypeVariables runs, because the type lookup
            // matches on it.
            this.coordSys = CoordSys.NewInvalid();

            this.SetZoneTypeVariables();
        }

        internal void SetZoneTypeVariables()
        {
            // set types
            if (elemZoneTypes == null)
            {
                // With no type table loaded, the variable list stays as it is.
                return;
            }

            // Only the first entry with a matching CODE is used; later duplicates are ignored.
            Collections.HsbMap part = (from Collections.HsbMap t in elemZoneTypes where t.GetString("CODE") == code select t).FirstOrDefault();
            if (part == null)
            {
                // no zonetype so anything is allowed
                return;
            }

            LoadVarList(part);
        }

        public bool IsValid()
        {
            // A zone counts as valid only after PosZ has been assigned; until then the PosZ getter
            // returns NaN.
            return posZ != null;
        }

        public string Code
        {
            get { return this.code; }
            internal set { this.code = value; }
        }

        [UnitType(UnitType.Length)]
        public double PosZ
        {
            get { return posZ ?? Double.NaN; }
            set { posZ = value; }
        }

        public int ZoneIndex { get; internal set; }

        public string Material
        {
            get
            {
                return GetStringVar("MATERIAL");
            }
        }
        
        /// <summary>
        /// Coordinate system object
        /// </summary>
        public CoordSys CoordSys
        {
            get { return this.coordSys; }
            internal set { this.coordSys = value; }
        }

        /// <summary>
        /// Thickness of the zone
        /// </summary>
        [UnitType(UnitType.Length)]
        public double Thickness { get; set; }

        internal Collections.HsbMap ToMap()
        {
            var map = (new Collections.HsbMap()).WithKey("ElemZone");

            map.Add("ZoneIndex", ZoneIndex);
            map.Add("Code", Code, false);
            map.Add("dH", this.Thickness, UnitType.Length);

            AddVarListToMap(map);

            return map;
        }

        public object Clone()
        {
            // Variables are carried over by serialising this zone and loading that map into the
            // copy, so the copy's values come from this zone rather than from a fresh type lookup.
            var map = this.ToMap();
            var result = new ElementZone
            {
                ZoneIndex = this.ZoneIndex,
                Code = this.Code,
                Thickness = this.Thickness,
                CoordSys = coordSys == null ? null : coordSys.Clone() as CoordSys,
                posZ = this.posZ
            };

            result.LoadVarList(map);

            return result;
        }
    }
}
