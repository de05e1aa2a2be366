/*
 * Adds two free-text fields, a description and a type, to an opening and stores them under the
 * DESCRSF and TYPE keys. Loading hands the nested "Opening" submap to the base loader and reads
 * the two keys from the outer map. Saving wraps the base map in one keyed "OPENINGLOG", and
 * cloning copies the base members before the two strings.
 */
using lordaLio.Collections;

namespace lordaLio.BraneFen
{
    /// <summary>
    /// Class of open.
    /// </summary>
    public class OpeningLog : Opening
    {
        public string OpeningLogDescription
        { get; set; }

        public string OpeningLogType
        { get; set; }

        /// <summary>
        /// Both strings start empty, so a new instance never holds null text.
        /// </summary>
        internal OpeningLog(Handle handle)
            : base(handle)
        {
            OpeningLogDescription = string.Empty;
            OpeningLogType = string.Empty;
        }

        public OpeningLog()
            : this(Handle.NullHandle)
        {   }

        public OpeningLog(HsbMap openingMap, Project parentProject)
            : base(openingMap, parentProject)
        {   }

        protected override void FromMap(HsbMap map)
        {
            base.FromMap(map.GetMap("Opening"));
            LoadOpeningLogFromMap(map, this);
        }

        private static void LoadOpeningLogFromMap(HsbMap openingMap, OpeningLog opening)
        {
            // A missing key yields an empty string.
            opening.OpeningLogDescription = openingMap.Get("DESCRSF", string.Empty);
            opening.OpeningLogType = openingMap.Get("TYPE", string.Empty);

        }

        public override object Clone()
        {
            OpeningLog opening = new OpeningLog();
            this.CopyMembersTo(opening);

            opening.OpeningLogDescription = this.OpeningLogDescription;
            opening.OpeningLogType = this.OpeningLogType;

            return opening;
        }

        public override HsbMap ToMap()
        {
            HsbMap ret = new HsbMap();
            ret.UnitSystem = UnitSystem;
            ret.Add("MAV", 1);
            // The full opening map, including its entity part, is nested inside the log map.
            ret.Add(base.ToMap());
            ret.Add("DESCRSF", OpeningLogDescription, false);
            ret.Add("TYPE", OpeningLogType, false);

            ret.Key = "OPENINGLOG";

            return ret;
        }

    }
}
