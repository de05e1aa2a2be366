/*
 * Holds the criteria for choosing elements: wildcard text queries, numeric length and height
 * queries, type flags, load-bearing and exposure flags, wall type codes and tags. A filter is
 * built empty or loaded from an HsbMap, and ToMap writes the same keys back. ElementIsMatch tests
 * one element: it evaluates each criterion on its own, lets every empty criterion pass, and
 * returns the AND of all of them. NumberMatches and ValidateNumberQuery share one static regex.
 * WildCardEquals serves both the text queries and the nested TagFinder comparer, and ToString
 * renders the active criteria as readable text.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Linq;
using lordaLio.Collections;

namespace lordaLio.BraneFen {

    /// <summary>
    /// The ElementFilter class is used by the CymeNex function ElementSelect to filter an ElementList based upon various properties of the elements.
    /// </summary>
    public class ElementFilter {
        #region ElementFilter : Static Fields
        /// <summary>
        /// Parses numeric queries made only of whole numbers. "100" leaves Number1 empty and puts
        /// 100 in Number2. "&gt;=500" captures the operator "&gt;=" and Number2 500. "10..20" puts
        /// 10 in Number1 and 20 in Number2 with "..". "..20" has no Number1. Because of the ^ and $
        /// anchors there is at most one match, so a count other than 1 means the text did not
        /// parse.
        /// </summary>
        static Regex numberRegex = new Regex(@"^(?<Number1>\d+)*?\s*(?<Operator>\.\.|=|>=|<=|<|>)?\s*(?<Number2>\d+)+\s*$", RegexOptions.Compiled); 
        #endregion
        #region ElementFilter : Fields
        /// <summary>
        /// Backing array for WallTypes. The getter turns null into an empty array.
        /// </summary>
        string[] wallsTypes;
        List<string> tags = new List<string>();
        #endregion
        #region ElementFilter : Constants
        /// <summary>
        /// Key of the nested map holding "Tag" entries, shared by Load and ToMap.
        /// </summary>
        readonly string tagsKey = "Tag[]"; 
        #endregion
        #region ElementFilter : Construction
        ///<summary>
        ///Default constructor which will initialize the ElementFilter to default settings.
        ///</summary>
        public ElementFilter() {
            // Every string query starts empty instead of null, so the Trim calls in ElementIsMatch
            // and ToString do not fail on a new filter.
            Length = string.Empty;
            Height = string.Empty;
            Number = string.Empty;
            Information = string.Empty;
            SubType = string.Empty;
            GroupName = string.Empty;
        }

        ///<summary>
        ///Constructor which will Load the ElementFilter from HsbMap.
        ///</summary>
        ///<param name="map">The map to load from.</param>
        public ElementFilter(HsbMap map)
            : this() {
            Load(map);
        }

        /// <summary>
        /// Absent keys leave the criteria empty or off. Flags count as set only for a stored 1,
        /// except LogElement, which is stored and read as a bool.
        /// </summary>
        private void Load(HsbMap map) {
            Length = map.Get<string>("Length", string.Empty);
            Height = map.Get<string>("Height", string.Empty);
            Number = map.Get<string>("Number", string.Empty);
            Information = map.Get<string>("Information", string.Empty);
            SubType = map.Get<string>("SubType", string.Empty);
            GroupName = map.Get<string>("GroupName", string.Empty);
            RoofElement = map.Get<Int32>("Roof", 0) == 1;
            WallElement = map.Get<Int32>("Wall", 0) == 1;
            MultiElement = map.Get<Int32>("Multiwall", 0) == 1;
            LogElement = map.Get<bool>("LogElement", false);
            Exposed = map.Get<Int32>("Exposed", 0) == 1;
            NotExposed = map.Get<Int32>("NotExposed", 0) == 1;
            LoadBearing = map.Get<Int32>("LoadBearing", 0) == 1;
            NonLoadBearing = map.Get<Int32>("NonLoadBearing", 0) == 1;

            List<string> ws = new List<string>();
            // WallTypes is replaced only when a "Type[]" map exists. Otherwise the getter still
            // returns an empty array.
            if (map.ContainsKey("Type[]")) {
                foreach (string t in map.GetMap("Type[]").GetEntries<string>("Type")) {
                    ws.Add(t);
                }
                this.WallTypes = ws.ToArray();
            }

            if (map.ContainsKey(tagsKey)) {
                HsbMap tagMap = map.GetMap(tagsKey);
                // Tags are appended to the existing list, which is empty when this runs from the
                // constructor.
                this.Tags.AddRange(tagMap.GetEntries<string>("Tag"));
            }
        }

        ///<summary>
        ///Converts the ElementFilter to a HsbMap.
        ///</summary>
        ///<returns>An HsbMap representation of the ElementFilter.</returns>
        public HsbMap ToMap() {
            // The keys and value forms match Load, so writing a filter and loading it back gives
            // the same criteria.
            HsbMap map = new HsbMap("ElementFilter");
            map.Add("Length", Length);
            map.Add("Height", Height);
            map.Add("Number", Number);
            map.Add("Information", Information);
            map.Add("SubType", SubType);
            map.Add("GroupName", GroupName);
            map.Add("Roof", RoofElement ? 1 : 0);
            map.Add("Wall", WallElement ? 1 : 0);
            map.Add("Multiwall", MultiElement ? 1 : 0);
            map.Add("LoadBearing", LoadBearing ? 1 : 0);
            map.Add("NonLoadBearing", NonLoadBearing ? 1 : 0);
            map.Add("Exposed", Exposed ? 1 : 0);
            map.Add("NotExposed", NotExposed ? 1 : 0);
            map.Add("LogElement", LogElement);

            // The WallTypes getter never returns null, so a "Type[]" map is always written, even
            // if it has no entries.
            if (WallTypes != null) {
                HsbMap tmp = new HsbMap("Type[]");
                foreach (string type in WallTypes) {
                    tmp.Add("Type", type);
                }
                map.Add(tmp);
            }
            
            // Skipped only when Tags has been set to null.
            if (Tags != null) {
                HsbMap tagMap = new HsbMap("Tag[]");
                foreach (string t in Tags) {
                    tagMap.Add("Tag", t);
                }
                map.Add(tagMap);
            }
            return map;
        } 
        #endregion
        #region ElementFilter : Properties
        ///<summary>
        ///Get or Set the Number query.
        ///</summary>
        public string Number { get; set; }
        ///<summary>
        ///Get or Set the Length query.
        ///</summary>
        public string Length { get; set; }
        ///<summary>
        ///Get or Set the LoadBearing flag.
        ///</summary>
        public bool LoadBearing { get; set; }
        ///<summary>
        ///Get or Set the NonLoadBearing flag.
        ///</summary>
        public bool NonLoadBearing { get; set; }
        ///<summary>
        ///Get or Set the Height query.
        ///</summary>
        public string Height { get; set; }
        ///<summary>
        ///Get or Set the SubType query.
        ///</summary>
        public string SubType { get; set; }
        ///<summary>
        ///Get or Set the Information query.
        ///</summary>
        public string Information { get; set; }
        ///<summary>
        ///Get or Set the WallTypes query.
        ///</summary>
        public string[] WallTypes {
            get {
                // Lazily replaces null, including null assigned through the setter, so callers can
                // enumerate the result without a check.
                if (wallsTypes == null) {
                    wallsTypes = new string[0];
                }
                return wallsTypes;
            }
            set { wallsTypes = value; }
        }
        ///<summary>
        ///Get or Set the Tags for query.
        ///</summary>
        public List<string> Tags {
            get { return tags; }
            set { tags = value; }
        }
        ///<summary>
        ///Get or Set The Roof element flag.
        ///</summary>
        public bool RoofElement { get; set; }
        ///<summary>
        ///Get or Set The Log element flag.
        ///</summary>
        public bool LogElement { get; set; }
        ///<summary>
        ///Get or Set The Wall element flag.
        ///</summary>
        public bool WallElement { get; set; }
        ///<summary>
        ///Get or Set The Multi element flag.
        ///</summary>
        public bool MultiElement { get; set; }
        ///<summary>
        ///Get or Set The Exposed element flag.
        ///</summary>
        public bool Exposed { get; set; }
        ///<summary>
        ///Get or Set The NotExposed element flag.
        ///</summary>
        public bool NotExposed { get; set; }
        ///<summary>
        ///Get or Set the GroupName query.
        ///</summary>
        public string GroupName { get; set; } 
        #endregion
        #region ElementFilter : Public Methods
        ///<summary>
        ///Match the the element against the filter.
        ///</summary>
        ///<param name="element">Element to test against the filter.</param>
        ///<returns>True if the Element matches the Filter; Otherwise false.</returns>
        public bool ElementIsMatch(Element element) {
            // An empty WallTypes list accepts every element. Otherwise the element's Code must
            // equal one entry exactly, with case counting.
            bool wallTypeMatch = true;
            if (WallTypes != null && WallTypes.Length != 0) {
                wallTypeMatch = WallTypes.Contains(element.Code);
            }

            bool tagsMatch = true;
            // Passes when any filter tag matches any of the element's tags. Through TagFinder, the
            // filter tag is the value being sought, so it acts as the wildcard pattern.
            if (Tags != null && Tags.Any()) {
                IEnumerable<string> elementTags = element.Tags();
                TagFinder tagComparer = new TagFinder();
                tagsMatch = Tags.Any(t => elementTags.Contains<string>(t, tagComparer));
            }

            // Each text query that is blank after trimming passes. Otherwise it is compared with
            // WildCardEquals, so "W*" accepts Number "w12".
            bool numberMatch = Number.Trim() == string.Empty || WildCardEquals(element.Number, Number);

            bool infoMatch = Information.Trim() == string.Empty || WildCardEquals(element.Information, Information);

            bool sbTypeMatch = SubType.Trim() == string.Empty || WildCardEquals(element.SubType, SubType);

            // The group query is tested against the name of the element's FloorGroup.
            bool grpMatch = GroupName.Trim() == string.Empty || WildCardEquals(element.FloorGroup.Name, GroupName);

            bool loMatch;
            // Load-bearing is judged only for ElementWallStickFrame, and every other element
            // passes. With neither flag set every wall passes. With both set, a wall passes
            // whichever its state is.
            if (element is ElementWallStickFrame) {
                ElementWallStickFrame wLo = element as ElementWallStickFrame;
                loMatch = !(LoadBearing || NonLoadBearing) || (LoadBearing && wLo.LoadBearing) || (NonLoadBearing && !wLo.LoadBearing);
            } else {
                loMatch = true;
            }

            bool expMatch;
            // Exposure follows the same pattern: only stick-frame walls are tested, and setting
            // both flags accepts every wall.
            if (element is ElementWallStickFrame) {
                ElementWallStickFrame wLo = element as ElementWallStickFrame;
                expMatch = !(Exposed || NotExposed) || (Exposed && wLo.Exposed) || (NotExposed && !wLo.Exposed);
            } else {
                expMatch = true;
            }
            bool isRoof = element is ElementRoof;
            bool isWall = element is ElementWall;
            bool isMulti = element is ElementMulti;
            bool isLog = element is ElementLog;
            // With no type flag set, every element type passes. Otherwise the element must be of
            // at least one type whose flag is set. For example, with only WallElement set, an
            // ElementRoof fails unless it is also an ElementWall.
            bool valMatch = (isRoof && RoofElement) || (isWall && WallElement) || (isMulti && MultiElement) || (isLog && LogElement) || !(RoofElement || WallElement || MultiElement || LogElement);


            double length = 0;
            double height = 0;
            double width = 0;
            // Dimensions are fetched only when a length or height query exists. They are then
            // rounded to whole units, because query numbers are integers. A length of 2399.5
            // rounds to 2400 and satisfies "2400".
            if (Length.Trim() != string.Empty || Height.Trim() != string.Empty) {
                element.GetDimensions(out length, out height, out width);
                length = Math.Round(length, MidpointRounding.AwayFromZero);
                height = Math.Round(height, MidpointRounding.AwayFromZero);
            }

            // The numeric checks use the rounded values. Width is fetched but not tested.
            bool lengthMatch = Length.Trim() == string.Empty || NumberMatches(Length, length);
            bool heightMatch = Height.Trim() == string.Empty || NumberMatches(Height, height);
            return numberMatch && wallTypeMatch && valMatch && heightMatch && lengthMatch && infoMatch && sbTypeMatch && grpMatch && expMatch && loMatch && tagsMatch;
        }

        ///<summary>
        ///Validates the given string query.
        ///</summary>
        ///<param name="query">The string query to test.</param>
        ///<returns>True if the string query is valid; Otherwise false.</returns>
        public static bool ValidateNumberQuery(string query) {
            // A blank query counts as valid.
            if (query.Trim() == string.Empty) {
                return true;
            }
            MatchCollection matches = numberRegex.Matches(query);
            if (matches.Count != 1) {
                return false;
            }
            Match match = matches[0];
            string oper = null;

            if (match.Groups["Operator"].Success) {
                oper = match.Groups["Operator"].Value;
            } else {
                oper = "=";
            }
            // Number1 is allowed only in a range. "10 20" parses with Number1 10 and the implied
            // "=" operator, so it is rejected. "1020" is accepted, because the lazy Number1 first
            // tries zero repetitions and the whole number lands in Number2.
            bool min = match.Groups["Number1"].Success;
            if (oper != ".." & min == true) {
                return false;
            }
            return true;

        }
        #endregion
        #region ElementFilter : Private Methods
        /// <summary>
        /// For every operator except "..", only Number2 is compared. For example, "&gt;=500" with
        /// 499 gives false.
        /// </summary>
        private bool NumberMatches(string query, double number) {
            if (string.IsNullOrEmpty(query)) {
                return true;
            }

            MatchCollection matches = numberRegex.Matches(query);
            if (matches.Count != 1) {
                return false;
            }

            Match match = matches[0];
            string oper = string.Empty;
            double number1;
            double number2 = 0;
            if (match.Groups["Operator"].Success) {
                oper = match.Groups["Operator"].Value;
            } else {
                oper = "=";
            }

            if (match.Groups["Number1"].Success) {
                number1 = double.Parse(match.Groups["Number1"].Value);
            } else {
                // A range written as "..20" has no lower bound, so -1 is used. For any value of 0
                // or more it then behaves like "<=20".
                number1 = -1;
            }

            if (match.Groups["Number2"].Success) {
                number2 = double.Parse(match.Groups["Number2"].Value);
            }

            switch (oper) {
                case "=":
                    return number == number2;

                case ">":
                    return number > number2;

                case "<":
                    return number < number2;

                case ">=":
                    return number >= number2;

                case "<=":
                    return number <= number2;

                case "..":
                    // Both ends are inclusive: "10..20" accepts 10 and 20.
                    return (number >= number1 && number <= number2);
                default:
                    return true;
            }
        }

        /// <summary>
        /// A query without "*" is compared whole, ignoring case. With "*", Regex.Escape makes every
        /// other character literal, and each escaped "\*" becomes ".*". For example, "A.*" becomes
        /// ^A\..*$, which matches "a.12" but not "ab".
        /// </summary>
        private static bool WildCardEquals(string searchIn, string searchFor) {
            RegexOptions options = RegexOptions.IgnoreCase;
            if (searchFor.Contains("*")) {
                string regexQuery = string.Format("^{0}$", Regex.Escape(searchFor).Replace(@"\*", ".*"));
                return Regex.IsMatch(searchIn, regexQuery, options);
            }
            return searchIn.Equals(searchFor, StringComparison.OrdinalIgnoreCase);
        } 
        #endregion

        /// <summary>
        /// Each active criterion is appended with a trailing " and ". The wall types come last
        /// without one, and the final " and " (five characters) is cut off. WallElement plus Length
        /// "&gt;=100" gives "Walls and Length &gt;=100". With nothing active, the text is "|All
        /// Elements|".
        /// </summary>
        public override string ToString() {
            StringBuilder sb = new StringBuilder();
            if (WallElement) {
                sb.Append("Walls and ");
            }

            if (RoofElement) {
                sb.Append("Floors/Roofs and ");
            }

            if (MultiElement) {
                sb.Append("Multi-elements and ");
            }

            if (LogElement) {
                sb.Append("Log Walls and ");
            }

            if (LoadBearing) {
                sb.Append("Load Bearing and ");
            }

            if (NonLoadBearing) {
                sb.Append("Non-Load Bearing and ");
            }

            if (Exposed) {
                sb.Append("Exposed and ");
            }

            if (NotExposed) {
                sb.Append("Not Exposed and ");
            }

            if (Length.Trim() != string.Empty) {
                sb.AppendFormat("Length {0} and ", Length);
            }

            if (Height.Trim() != string.Empty) {
                sb.AppendFormat("Height {0} and ", Height);
            }

            if (Number.Trim() != string.Empty) {
                // "Like" marks a query that contains a wildcard, and "=" marks an exact
                // comparison.
                sb.AppendFormat("Number {0} '{1}' and ", Number.Contains("*") ? "Like" : "=", Number);
            }

            if (Information.Trim() != string.Empty) {
                sb.AppendFormat("Info {0} '{1}' and ", Information.Contains("*") ? "Like" : "=", Information);
            }

            if (SubType.Trim() != string.Empty) {
                sb.AppendFormat("SubType {0} '{1}' and ", SubType.Contains("*") ? "Like" : "=", SubType);
            }

            if (GroupName.Trim() != string.Empty) {
                sb.AppendFormat("Group {0} '{1}' and ", GroupName.Contains("*") ? "Like" : "=", GroupName);
            }

            if (WallTypes != null && WallTypes.Length != 0) {
                sb.Append("WallTypes in (");
                Array.ForEach(WallTypes, t => sb.AppendFormat("{0},", t));
                // Removes the comma that follows the last wall type, so "A,B," becomes "A,B"
                // before the closing parenthesis.
                sb.Remove(sb.Length-1, 1);
                sb.Append(")");
            }
            string Except = sb.ToString();

            if (Except.EndsWith(" and ")) {
                Except = Except.Substring(0, Except.Length - 5);
            }
            if (Except.Trim() == string.Empty) {
                Except = "|All Elements|";
            }
            return Except;
        }
        #region TagFinder
        /// <summary>
        /// Lets Enumerable.Contains compare tags with wildcard equality instead of plain string
        /// equality.
        /// </summary>
        class TagFinder : IEqualityComparer<string> {
            public bool Equals(string x, string y) {
                return (ElementFilter.WildCardEquals(x, y));
            }

            /// <summary>
            /// A wildcard pattern cannot hash the same as every text it matches. Returning 0 for
            /// all strings forces each comparison through Equals.
            /// </summary>
            public int GetHashCode(string obj) {
                return 0;
            }
        }
        #endregion
    }

}
