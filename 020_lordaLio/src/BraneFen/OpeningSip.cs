using System;
using lordaLio.Geometry;
using lordaLio.Collections;

namespace lordaLio.BraneFen
{
    /// <summary>
    /// This class is used for storing / restoring sip wall openings
    /// </summary>
    public class OpeningSip : Opening
    {
        /// <summary>
        /// Gets or sets the DescrSF
        /// </summary>
        public string OpeningSipDescription { get; set; }
        /// <summary>
        /// Gets or sets the Type
        /// </summary>
        public string OpeningSipType { get; set; }

        /// <summary>
        /// The strings start empty rather than null, so a new opening serializes without null
        /// values.
        /// </summary>
        internal OpeningSip(Handle handle) : base(handle) 
        {
            OpeningSipDescription = string.Empty;
            OpeningSipType = string.Empty;
        }

        /// <summary>
        /// Creates a new instance of the OpeningSip class.
        /// </summary>
        public OpeningSip() : this(Handle.NullHandle) { }

        /// <summary>
        /// Creates a new instance of the OpeningSip class.
        /// </summary>
        /// <param name="openingMap">A map containing the opening information.</param>
        /// <param name="parentProject">The project that this opening belongs to.</param>
        public OpeningSip(HsbMap openingMap, Project parentProject) : base(openingMap, parentProject) { }

        /// <summary>
        /// Reads this instance from the given map.
        /// </summary>
        /// <param name="map">A map that was created by the ToMap method of this or an inherited instance.</param>
        protected override void FromMap(HsbMap map)
        {
            // The base opening data are read from the nested map named Opening, and the two
            // strings from the outer map.
            base.FromMap(map.GetMap("Opening"));
            LoadOpeningSipFromMap(map, this);
        }

        private static void LoadOpeningSipFromMap(HsbMap openingMap, OpeningSip opening)
        {
            // A missing key yields an empty string, so both properties stay non-null. ToMap writes
            // these keys as DescrSF and Type, which differ from these only in case.
            opening.OpeningSipDescription = openingMap.Get<string>("DESCRSF", string.Empty);
            opening.OpeningSipType = openingMap.Get<string>("TYPE", string.Empty);
        }


        /// <summary>
        /// Creates a complete copy of this instance.
        /// </summary>
        /// <returns>A copy of this instance.</returns>
        public override object Clone()
        {
            OpeningSip opening = new OpeningSip();
            CopyMembersTo(opening);

            // Strings are immutable, so the copy can share the same instances.
            opening.OpeningSipDescription = OpeningSipDescription;
            opening.OpeningSipType = OpeningSipType;

            return opening;
        }

        /// <summary>
        /// Gets a hsbMap derived from this object.
        /// </summary>
        /// <returns>A hsb map containing this object in hsb representation.</returns>
        public override HsbMap ToMap()
        {
            HsbMap map = new HsbMap("OpeningSip", MapType.Object);
            map.UnitSystem = UnitSystem;
            map.Add("MAV", 1);
            // The base opening data go in as a nested map, which FromMap reads back through
            // GetMap("Opening").
            map.Add(base.ToMap());
            map.Add("DescrSF", this.OpeningSipDescription, false);
            map.Add("Type", this.OpeningSipType, false);

            return map;
        }
    }
}
