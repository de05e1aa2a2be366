using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

using lordaLio.BraneFen;
using lordaLio.Collections;
using lordaLio.Formatters;
using lordaLio.Formatters.FormatterEngine;

namespace lordaLio.Cad.Details
{
    /// <summary>
    /// Contains information about an element zone type.
    /// </summary>
    [System.Obsolete("The detail API have been moved to hsbDetails.dll")]
    public class ElemZoneType : HsbVarList
    {
        /// <summary>
        /// The elem zone types.
        /// </summary>
        private static HsbMap elemZoneTypes;

        /// <summary>
        /// Loads the elem zone types.
        /// </summary>
        private static void InitialiseElemZoneTypes()
        {
            // GetManifestResourceStream returns null when the resource name does not match.
            // StreamReader then throws, and because this runs in the static constructor, the type
            // fails to initialise.
            using (StreamReader reader = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream("garviNix.ElemZoneTypes.dxx")))
            {
                // Line endings are unified because the engine below splits rows on "\n" and fields
                // on "|". A leftover "\r" would otherwise end up in the last field of each row.
                string map = reader.ReadToEnd().Replace("\r\n", "\n");
                elemZoneTypes =
                    FormatterFactory.CreateStringReadFormatterEngine(default(FormatterEngineType), map, "\n", "|")
                                    .Read()
                                    .GetMap("ELEMZONETYPE[]");
            }
        }

        /// <summary>
        /// Initialises the <see cref="ElemZoneType"/> class.
        /// </summary>
        static ElemZoneType()
        {
            // Runs once, before the first use of the type, so the catalogue is read a single time
            // per application domain.
            InitialiseElemZoneTypes();
        }

        /// <summary>
        /// Gets or sets the element zone type.
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// Gets or sets the element zone description.
        /// </summary>
        public string Descrpition { get; set; }

        /// <summary>
        /// Gets all the elemzone types.
        /// </summary>
        public static IEnumerable<ElemZoneType> GetElemZoneTypes()
        {
            // ToArray gives each caller a fresh set of instances. An entry that is not an HsbMap
            // reaches the constructor as null.
            return elemZoneTypes.Select(t => new ElemZoneType(t as HsbMap)).ToArray();
        }

        /// <summary>
        /// Initialises a new instance of the <see cref="ElemZoneType"/> class.
        /// </summary>
        /// <param name="map">
        /// The map.
        /// </param>
        private ElemZoneType(HsbMap map)
        {
            this.Type = map.GetString("Code");
            this.Descrpition = map.GetString("Description");
            this.LoadVarList(map);
        }

        /// <summary>
        /// Gets the elem zone type.
        /// </summary>
        public static ElemZoneType GetElemZoneType(string type)
        {
            // Returns null rather than throwing when the catalogue holds nothing.
            if (ElemZoneType.elemZoneTypes == null)
            {
                return null;
            }

            // The first entry whose code equals type exactly wins, and later duplicates are
            // ignored. A null result means no match.
            HsbMap map = elemZoneTypes.Cast<HsbMap>().Where(t => t.GetString("CODE") == type).FirstOrDefault();
            if (map == null)
            {
                return null;
            }

            return new ElemZoneType(map);
        }
    }
}
