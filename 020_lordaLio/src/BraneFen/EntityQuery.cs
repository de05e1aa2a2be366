/*
 * Filters entities of type T by checking their property values against a set of field, comparison
 * and value criteria, joined by AND or OR. At construction, reflection over T, Group and (unless T
 * is already an Element) Element builds the list of queryable fields, plus computed fields such as
 * IsLoose, Section, IsProfiled, IsSquared and Tags, whose values GetFieldValue works out by hand.
 * Criteria come either from the simple Criteria dictionary or from parsed entries added through
 * ParseAddQueryEntry. In Dictionary mode, the dictionary is rebuilt into EQ entries on every match
 * and on ToString. Each entry is matched by reading the entity's value, converting the stored
 * filter value to that value's CLR type, and comparing: numbers use a tolerance and strings use
 * wildcards. ToMap and FromMap save and restore the entries and settings, and FromMap switches to
 * List mode.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using lordaLio.Collections;
using lordaLio.Geometry;
using NLog;

namespace lordaLio.BraneFen
{
    /// <summary>
    /// Compare/query entities using properties.
    /// </summary>
    public partial class EntityQuery<T> : IUnitSystemAware, IMapObject
        where T : Entity
    {
        /// <summary>
        /// Simple field-to-value pairs. They are only read when QueryType is Dictionary, and then
        /// they replace queryEntries as EQ entries before each match.
        /// </summary>
        private IDictionary<string, string> criteriaList = new Dictionary<string, string>();
        /// <summary>
        /// The parsed criteria that Query actually evaluates. In Dictionary mode this list is
        /// cleared and refilled from criteriaList, so entries added directly to it do not survive a
        /// match or ToString.
        /// </summary>
        private readonly IList<EntityQueryEntry> queryEntries = new List<EntityQueryEntry>();
        /// <summary>
        /// Maps each queryable field name, including its prefix, to its PropertyInfo. Computed
        /// fields are stored with a null PropertyInfo, which GetFieldValue handles before
        /// reflecting. Because entries are added with Dictionary.Add, two fields with the same name
        /// would throw during construction.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Simple code...")]
        private Dictionary<string, PropertyInfo> entityProperties = new Dictionary<string, PropertyInfo>();
        /// <summary>
        /// Array snapshot of fields, taken once at the end of GetFieldInfo. Parsing and matching
        /// both look fields up by name in this array.
        /// </summary>
        private QueryField[] fieldNames;
        /// <summary>
        /// Invariant format, so '.' is the decimal separator. It is used when no culture is passed
        /// to ParseQueryEntry and when Compare converts dotted or IN values.
        /// </summary>
        private static System.Globalization.NumberFormatInfo numberFormat = System.Globalization.CultureInfo.InvariantCulture.NumberFormat;
        private List<QueryField> fields = new List<QueryField>();
        private static Logger logger = LogManager.GetLogger("lordaLio.BraneFen.EntityQuery");

        /// <summary>
        /// Determine behavior of criteria.
        /// </summary>
        public EntityQueryType QueryType { get; set; }

        /// <summary>
        /// With All, every entry must match; otherwise one matching entry is enough. With no
        /// entries at all, All lets every entity through and Any lets none through.
        /// </summary>
        public QueryLogic LogicOperation { get; set; }

        /// <summary>
        /// Gets or sets the tolerance, this is used when comparing double/float values.
        /// Default value is 0.3
        /// </summary>
        public double Tolerance { get; set; }

        /// <summary>
        /// Defaults to millimetres. Within this class it is only written out by ToMap and replaced
        /// by FromMap.
        /// </summary>
        public UnitSystem UnitSystem { get; set; } = new UnitSystem(LengthUnit.Millimeter);

        /// <summary>
        /// GetFieldInfo must run here: fieldNames stays null until it does, and every parse and
        /// match looks fields up in it.
        /// </summary>
        public EntityQuery()
        {
            Tolerance = 0.3;
            IgnoreFieldCase = true;
            IgnoreValueCase = true;
            QueryType = EntityQueryType.Dictionary;
            LogicOperation = QueryLogic.All;
            GetFieldInfo();
        }

        public override string ToString()
        {
            // Rebuilds the entries first so the text reflects the current Criteria. For example,
            // entries Name = A* and Width > 100 under All give "Name = A* and Width > 100".
            if (QueryType == EntityQueryType.Dictionary)
            {
                ConvertSimpleListToCriteriaEntries();
            }
            if (queryEntries.Count == 0)
            {
                return "Empty";
            }
            return string.Join(LogicOperation == QueryLogic.All ? " and " : " or ", queryEntries).Trim();
        }

        /// <summary>
        /// Simple string based list.
        /// </summary>
        public IDictionary<string, string> Criteria
        {
            get { return criteriaList; }
            // Replaces the dictionary reference. In Dictionary mode the new pairs take effect on
            // the next match or ToString.
            set { criteriaList = value; }
        }

        public IList<EntityQueryEntry> QueryEntries
        {
            get { return queryEntries; }
        }

        public QueryField[] Properties
        {
            get
            {
                return fieldNames;
            }
        }
        /// <summary>
        /// Only affects the field-name lookup in ParseQueryEntry. The stored entry carries the
        /// field's exact name, which the later lookup in Query relies on.
        /// </summary>
        public bool IgnoreFieldCase { get; set; }
        /// <summary>
        /// Controls case sensitivity of both wildcard and plain string matching in WildCardEquals.
        /// </summary>
        public bool IgnoreValueCase { get; set; }

        //Load interesting property
        private void GetFieldInfo()
        {
            // T's own properties keep their bare names. A property P of Group becomes
            // "FloorGroup.P", and, for non-Element types, a property P of Element becomes
            // "Element.P".
            AddQueryFields(typeof(T), string.Empty);
            AddQueryFields(typeof(Group), "FloorGroup.");
            //Wall etc has Element :-p
            if (!typeof(Element).IsAssignableFrom(typeof(T)))
            {
                AddQueryFields(typeof(Element), "Element.");
                // IsLoose exists only for types that are not Elements. Its value is true when the
                // entity has no parent element.
                fields.Add(new QueryField() { Name = "IsLoose", Type = typeof(bool), QueryType = QueryFieldType.Boolean, Unittype = UnitType.Length });
                entityProperties.Add("IsLoose", null);
            }
            if (typeof(Beam).IsAssignableFrom(typeof(T)))
            {
                // Beam-only computed fields. Section is built from the beam's Width and Height
                // with the current Tolerance.
                fields.Add(new QueryField() { Name = "Section", Type = typeof(Section), QueryType = QueryFieldType.Object, Unittype = UnitType.Length });
                entityProperties.Add("Section", null);
                fields.Add(new QueryField() { Name = "IsProfiled", Type = typeof(bool), QueryType = QueryFieldType.Boolean, Unittype = UnitType.Length });
                entityProperties.Add("IsProfiled", null);
                fields.Add(new QueryField() { Name = "ExcludeFromCNC", Type = typeof(bool), QueryType = QueryFieldType.Boolean, Unittype = UnitType.Length });
                entityProperties.Add("ExcludeFromCNC", null);
            }
            if (typeof(Sheet).IsAssignableFrom(typeof(T)))
            {
                fields.Add(new QueryField() { Name = "IsSquared", Type = typeof(bool), QueryType = QueryFieldType.Boolean, Unittype = UnitType.Length });
                entityProperties.Add("IsSquared", null);
            }
            // Tags is registered for every T. Query matches it tag by tag instead of through
            // reflection.
            fields.Add(new QueryField() { Name = "Tags", Type = typeof(string), QueryType = QueryFieldType.String, Unittype = UnitType.Length });
            entityProperties.Add("Tags", null);

            fieldNames = fields.ToArray();
        }

        /// <summary>
        /// Only public properties whose type's short name is String, Double, Boolean or Int32, or
        /// enum properties, become fields; anything else is ignored. Because the check uses the
        /// short name, a nullable double ("Nullable`1") is skipped. Doubles take their unit type
        /// from GarviNix.UnitType, and all other fields are marked Length.
        /// </summary>
        private void AddQueryFields(Type type, string prefix)
        {
            foreach (PropertyInfo p in type.GetProperties())
            {
                string name = prefix + p.Name;
                switch (p.PropertyType.Name)
                {
                    case "String":
                        fields.Add(new QueryField() { Name = name, Type = p.PropertyType, QueryType = QueryFieldType.String, Unittype = UnitType.Length });
                        entityProperties.Add(name, p);
                        break;
                    case "Double":
                        fields.Add(new QueryField() { Name = name, Type = p.PropertyType, QueryType = QueryFieldType.Number, Unittype = GarviNix.UnitType(p) });
                        entityProperties.Add(name, p);
                        break;
                }
                switch (p.PropertyType.Name)
                {
                    case "Boolean":
                        fields.Add(new QueryField() { Name = name, Type = p.PropertyType, QueryType = QueryFieldType.Boolean, Unittype = UnitType.Length });
                        entityProperties.Add(name, p);
                        break;
                    case "Int32":
                        fields.Add(new QueryField() { Name = name, Type = p.PropertyType, QueryType = QueryFieldType.Number, Unittype = UnitType.Length });
                        entityProperties.Add(name, p);
                        break;
                }
                // Enum properties become List fields. Compare turns their values into names, so
                // filters match them as text.
                if (p.PropertyType.IsSubclassOf(typeof(Enum)))
                {
                    fields.Add(new QueryField() { Name = name, Type = p.PropertyType, QueryType = QueryFieldType.List, Unittype = UnitType.Length });
                    entityProperties.Add(name, p);
                }
            }

        }
        /// <summary>
        /// Maps the runtime type of an entity value to a field kind for the IN branch of Compare,
        /// which then compares each list item with EQ. For unmapped types it returns false, and
        /// that item is skipped.
        /// </summary>
        private bool TryGetQueryFieldType(Type type, out QueryFieldType fieldType)
        {
            if (type == typeof(string))
            {
                fieldType = QueryFieldType.String;
                return true;
            }
            if (type == typeof(double))
            {
                fieldType = QueryFieldType.Number;
                return true;
            }
            if (type == typeof(int))
            {
                fieldType = QueryFieldType.Number;
                return true;
            }
            if (type == typeof(bool))
            {
                fieldType = QueryFieldType.Boolean;
                return true;
            }
            if (type.IsSubclassOf(typeof(Enum)))
            {
                fieldType = QueryFieldType.List;
                return true;
            }
            if (type is Section)
            {
                fieldType = QueryFieldType.Object;
                return true;
            }

            fieldType = QueryFieldType.String;
            return false;
        }

        /// <summary>
        /// Lazy: entities are tested only as the result is enumerated. Criteria changed between
        /// enumerations therefore change the results.
        /// </summary>
        public IEnumerable<T> Query(IEnumerable<T> sourceEntities)
        {
            foreach (T info in sourceEntities)
            {
                if (Query(info))
                {
                    yield return info;
                }
            }
        }

        private bool Query(T entity)
        {
            // Runs once per entity, so in Dictionary mode the entries are rebuilt for every entity
            // tested.
            if (QueryType == EntityQueryType.Dictionary)
                ConvertSimpleListToCriteriaEntries();
            Func<EntityQueryEntry, bool> isMatch = entry =>
            {
                // First throws if the entry's field name is unknown. Entries made by
                // ParseQueryEntry always carry an exact field name, but entries added straight to
                // QueryEntries must match the name exactly, including case.
                var field = fieldNames.First(f => f.Name == entry.Field);
                if (field.Name == "Tags")
                    return entity.Tags().Any(tag => Compare(entry.Comparison, field.QueryType, tag, entry.Value));
                var value = GetFieldValue(entity, field.Name);
                // A null value, from a missing owner or a null property, counts as no match
                // whatever the comparison, including NE.
                return value != null && Compare(entry.Comparison, field.QueryType, value, entry.Value);
            };
            return LogicOperation == QueryLogic.All ? queryEntries.All(isMatch) : queryEntries.Any(isMatch);
        }

        /// <summary>
        /// Computed names are answered first. Section and IsProfiled cast to Beam, and IsSquared to
        /// Sheet; those fields are only registered for such T.
        /// </summary>
        private object GetFieldValue(T entity, string name)
        {
            switch (name)
            {
                case "IsLoose": return entity.GetElement() == null;
                case "Section": return new Section((entity as Beam).Width, (entity as Beam).Height, Tolerance);
                case "IsProfiled": return (entity as Beam).IsProfiled();
                case "IsSquared": return (entity as Sheet).IsSquared();
            }
            object owner = entity;
            // For FloorGroup fields, an Element entity uses its own FloorGroup; any other entity
            // uses its parent element's FloorGroup.
            if (name.StartsWith("FloorGroup."))
                owner = (entity as Element)?.FloorGroup ?? entity.GetElement()?.FloorGroup;
            else if (name.StartsWith("Element."))
                owner = entity.GetElement();
            // Every name reaching this point comes from fieldNames, so it is a key registered
            // alongside its field. Computed fields not handled above have a null PropertyInfo and
            // yield null.
            var property = entityProperties[name];
            return owner == null || property == null ? null : property.GetValue(owner, null);
        }

        private void ConvertSimpleListToCriteriaEntries()
        {
            // Clearing first means every entry added any other way is dropped. Keys that name no
            // field are logged by ParseQueryEntry and skipped.
            queryEntries.Clear();
            foreach (KeyValuePair<string, string> entry in criteriaList)
            {
                ParseAddQueryEntry(entry.Key, ComparisonType.EQ, entry.Value);
            }
        }

        /// <summary>
        /// An unknown field name only logs a warning and adds nothing.
        /// </summary>
        public void ParseAddQueryEntry(string fieldName, ComparisonType compare, string stringValue, System.Globalization.CultureInfo cultureInfo = null)
        {
            EntityQueryEntry queryEntry = ParseQueryEntry(fieldName, compare, stringValue, cultureInfo);
            if (queryEntry == null)
            {
                return;
            }
            QueryEntries.Add(queryEntry);
        }

        public EntityQueryEntry ParseQueryEntry(string fieldName, ComparisonType compare, string stringValue, System.Globalization.CultureInfo cultureInfo = null)
        {
            // A passed culture wins; otherwise numbers are parsed with the invariant format.
            IFormatProvider format = (IFormatProvider)cultureInfo ?? numberFormat;
            StringComparison fieldComparison = IgnoreFieldCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
            object value = stringValue;
            QueryField field = fieldNames.FirstOrDefault(f => f.Name.Equals(fieldName, fieldComparison));

            if (field == null)
            {
                logger.Warn("Property '{0}' not found.", fieldName);
                return null;
            }

            switch (field.QueryType)
            {
                case QueryFieldType.String:
                case QueryFieldType.List:
                    value = stringValue;
                    break;
                case QueryFieldType.Number:
                    // IN keeps the raw text so Compare can split it into items later.
                    if (compare == ComparisonType.IN)
                    {
                        value = stringValue;
                    }
                    else
                    {
                        double v = 0;
                        // The TryParse result is ignored, so text that cannot be parsed becomes 0.
                        // For example, "12.5" under the invariant format gives 12.5.
                        double.TryParse(stringValue, System.Globalization.NumberStyles.Number, format, out v);
                        value = v;
                    }
                    break;
                case QueryFieldType.Boolean:
                    bool b = false;
                    // bool.TryParse accepts "true" or "false" in any case. Anything else becomes
                    // false.
                    bool.TryParse(stringValue, out b);
                    value = b;
                    break;
                default:
                    value = stringValue;
                    break;
            }

            return new EntityQueryEntry() { Field = field.Name, Comparison = compare, Value = value };
        }
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Simple code...")]
        public bool IsMatch(T entity)
        {
            // Public single-entity form of Query. It applies the same Dictionary-mode rebuild.
            return Query(entity);
        }

        /// <summary>
        /// Compare
        /// </summary>
        /// <param name="comparison"></param>
        /// <param name="type"></param>
        /// <param name="value1">Usualy property value from entity</param>
        /// <param name="value2">Usualy filter value.</param>
        /// <returns></returns>
        private bool Compare(ComparisonType comparison, QueryFieldType type, object value1, object value2)
        {
            if (type == QueryFieldType.List)
            {
                // Enum values become their names, so "Type = Left*" can match them with wildcards.
                value1 = value1.ToString();
            }
            // Holds the filter value converted to the entity value's type. Ordering, numeric EQ
            // and boolean EQ use it; it stays null for IN and, unless the filter is a plain
            // number, for Section values.
            object value2Converted = null;

            if (!(value1 is Section) && comparison != ComparisonType.IN)
            {
                Type value1Type = value1.GetType();
                // Filter text containing '.' is converted with the invariant format. Other
                // conversions go through Convert.ChangeType without a format, which uses the
                // current culture, and any conversion that fails throws out of Query.
                if (value2.GetType() == typeof(string) && value1Type == typeof(double) && value2.ToString().Contains("."))
                {
                    value2Converted = Convert.ChangeType(value2, value1Type, numberFormat);
                }
                else
                {
                    value2Converted = Convert.ChangeType(value2, value1Type);
                }
            }
            if (value1 is Section && !(value2 is Section) && comparison != ComparisonType.IN)
            {
                // Text with an 'x', such as "45x195", becomes a Section for an orientation-free
                // match. Plain text such as "45" is kept for Section.Equals and also converted to
                // a double, which ordering uses through Section.CompareTo against Width.
                if (value2.ToString().IndexOf("x", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    value2 = new Section(value2.ToString(), Tolerance);
                }
                else
                {
                    value2Converted = Convert.ToDouble(value2);
                }
            }

            switch (comparison)
            {
                case ComparisonType.EQ:
                    switch (type)
                    {
                        case QueryFieldType.String:
                        case QueryFieldType.List:
                            return WildCardEquals(value1.ToString(), value2.ToString());
                        case QueryFieldType.Number:
                            // Numeric equality is delegated to Geometry.Tolerance.AreValuesEqual
                            // with this query's Tolerance.
                            return Geometry.Tolerance.AreValuesEqual(Convert.ToDouble(value1), Convert.ToDouble(value2Converted), Tolerance);
                        case QueryFieldType.Boolean:
                            return Comparer.Default.Compare(value1, value2Converted) == 0;
                        case QueryFieldType.Object:
                            return value1.Equals(value2);
                    }
                    break;
                // NE is the negation of EQ on the raw values, so the conversion above runs again.
                case ComparisonType.NE: return !Compare(ComparisonType.EQ, type, value1, value2);
                // Ordering goes through Comparer.Default, which calls CompareTo on the entity
                // value. For a Section value this compares its Width with the number.
                case ComparisonType.GT: return Comparer.Default.Compare(value1, value2Converted) > 0;
                case ComparisonType.LT: return Comparer.Default.Compare(value1, value2Converted) < 0;
                case ComparisonType.LE: return Comparer.Default.Compare(value1, value2Converted) <= 0;
                case ComparisonType.GE: return Comparer.Default.Compare(value1, value2Converted) >= 0;
                case ComparisonType.IN:
                    // Items are split at ',' or ';' and trimmed, and any equal item is enough. For
                    // example, "Width In 45;95" converts each item to double with the invariant
                    // format and uses tolerant EQ. Enum values reach this point as strings and use
                    // wildcard matching.
                    foreach (string item in value2.ToString().Split(',', ';'))
                    {
                        if (value1 is string)
                        {
                            if (WildCardEquals(value1.ToString().Trim(), item.Trim()))
                            {
                                return true;
                            }
                        }
                        else if (value1 is Section)
                        {
                            if (value1.Equals(new Section(item.Trim(), Tolerance)))
                            {
                                return true;
                            }
                        }
                        else if (TryGetQueryFieldType(value1.GetType(), out QueryFieldType fieldType))
                        {
                            if (Compare(ComparisonType.EQ, fieldType, value1, Convert.ChangeType(item.Trim(), value1.GetType(), numberFormat)))
                            {
                                return true;
                            }
                        }
                    }
                    return false;
                default: return false;
            }
            return false;
        }

        /// <summary>
        /// '*' stands for any run of characters, and the other characters go into the pattern as
        /// they are. For example, "A*" becomes ^A.*$ and matches "Abc". Without '*' this is a plain
        /// equality test.
        /// </summary>
        private bool WildCardEquals(string searchIn, string searchFor)
        {
            RegexOptions options = IgnoreValueCase ? RegexOptions.IgnoreCase : RegexOptions.None;
            if (searchFor.Contains("*"))
            {
                string revisedSpec = string.Format("^{0}$", searchFor.Replace("*", ".*"));
                return Regex.IsMatch(searchIn, revisedSpec, options);
            }
            else
            {
                return searchIn.Equals(searchFor, IgnoreValueCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal);
            }
        }
        /// <summary>
        /// A width/height pair compared within a tolerance, with orientation ignored. Ordering
        /// against a number uses Width only.
        /// </summary>
        private class Section : IComparable
        {
            private double tolerance;
            public override bool Equals(object obj)
            {
                if (obj == null)
                {
                    return false;
                }

                if (obj is Section s2)
                {
                    // Ignore orientation
                    if (s2.Height == 0 && s2.Width > 0)
                    {
                        // A filter with height 0, such as "45" parsed as a Section, matches when
                        // either dimension of this section is within tolerance of 45.
                        return Geometry.Tolerance.AreValuesEqual(Width, s2.Width, tolerance) || Geometry.Tolerance.AreValuesEqual(Height, s2.Width, tolerance);
                    }
                    else
                    {
                        // Both orientations are accepted, so 195x45 equals 45x195.
                        return Geometry.Tolerance.AreValuesEqual(Width, s2.Width, tolerance) && Geometry.Tolerance.AreValuesEqual(Height, s2.Height, tolerance)
                           || Geometry.Tolerance.AreValuesEqual(Width, s2.Height, tolerance) && Geometry.Tolerance.AreValuesEqual(Height, s2.Width, tolerance);
                    }
                }

                // This double.TryParse uses the current culture. A single number matches either
                // dimension.
                if (obj is string s && double.TryParse(s, out double value))
                {
                    return Geometry.Tolerance.AreValuesEqual(Width, value, tolerance) || Geometry.Tolerance.AreValuesEqual(Height, value, tolerance);
                }

                return false;
            }

            public override int GetHashCode()
            {
                (double min, double max) = (Math.Min(Width, Height), Math.Max(Width, Height));
                // Sorting the dimensions first makes swapped sections hash the same, in line with
                // Equals.
                return (min, max).GetHashCode();
            }

            public Section(double width, double height, double tolerance)
            {
                this.tolerance = tolerance;
                Height = height;
                Width = width;
            }

            /// <summary>
            /// Splits at 'x' or 'X'. Missing or unreadable parts become 0, so "45x195" gives 45 by
            /// 195 and "x195" gives 0 by 195.
            /// </summary>
            public Section(string name, double tolerance)
            {
                this.tolerance = tolerance;
                string[] data = name.Split('x', 'X');
                double x = 0, y = 0;
                if (data.Length > 0)
                {
                    double.TryParse(data[0], out x);
                }
                if (data.Length > 1)
                {
                    double.TryParse(data[1], out y);
                }
                Width = x;
                Height = y;
            }

            public double Width { get; set; }
            public double Height { get; set; }
            public string Name { get => $"{Width}x{Height}"; }
            public int CompareTo(object obj)
            {
                // Any argument that is not a double compares as equal.
                if (obj == null || !(obj is double))
                {
                    return 0;
                }
                return Width.CompareTo(obj);
            }
        }

        public class QueryField
        {
            public string Name { get; internal set; }
            public QueryFieldType QueryType { get; internal set; }
            /// <summary>
            /// CLR Type
            /// </summary>
            public Type Type { get; internal set; }
            public UnitType Unittype { get; internal set; }
        }

        /// <summary>
        /// Each entry is written under "ENTRY[]" with its comparison, field and value text.
        /// </summary>
        public HsbMap ToMap()
        {
            HsbMap map = new HsbMap();
            map.Add("Units", UnitSystem.LengthUnit.ToString());
            map.Add("LogicOperation", LogicOperation.ToString());
            map.Add("Tolerance", Tolerance, UnitType.Length);
            map.Add("IgnoreFieldCase", IgnoreFieldCase);
            map.Add("IgnoreValueCase", IgnoreValueCase);

            HsbMap queryMap = new HsbMap("ENTRY[]");
            foreach (EntityQueryEntry entry in QueryEntries)
            {
                HsbMap entryMap = new HsbMap();
                entryMap.Add("Comparison", entry.Comparison.ToString());
                entryMap.Add("Field", entry.Field);
                QueryField field = Properties.FirstOrDefault(f => f.Name.Equals(entry.Field, StringComparison.OrdinalIgnoreCase));
                string value = entry.Value.ToString();
                // Numeric values are written with invariant formatting, so 12.5 is stored as
                // "12.5" whatever the current culture.
                if (field != null && entry.Comparison != ComparisonType.IN && field.QueryType == QueryFieldType.Number)
                {
                    value = Convert.ToDouble(entry.Value).ToString(System.Globalization.CultureInfo.InvariantCulture);
                }
                entryMap.Add("Value", value);
                queryMap.Add("Entry", entryMap);
            }
            map.Add(queryMap);
            return map;
        }

        public void FromMap(HsbMap map)
        {
            // List mode stops the Criteria dictionary from overwriting the loaded entries on the
            // next match.
            QueryType = EntityQueryType.List;
            QueryEntries.Clear();

            foreach (HsbMap entryMap in map.GetMap("Entry[]").GetEntries<HsbMap>())
            {
                string name = entryMap.GetString("Field");
                string value = entryMap.GetString("Value");
                // Enum.Parse throws on a comparison name it does not know.
                ComparisonType comparison = (ComparisonType)Enum.Parse(typeof(ComparisonType), entryMap.GetString("Comparison"));
                QueryField field = Properties.FirstOrDefault(f => f.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
                if (field != null && comparison != ComparisonType.IN && field.QueryType == QueryFieldType.Number)
                {
                    // A comma becomes a dot, so "12,5" reads as 12.5. Under the invariant format a
                    // comma would otherwise act as a group separator.
                    value = value.Replace(',', '.');
                }
                // Entries are parsed before IgnoreFieldCase is read below, so field lookup here
                // uses the setting in effect before the call.
                ParseAddQueryEntry(name,
                                   comparison,
                                   value);
            }
            // Missing settings fall back to millimetres, 0.3, All and case-insensitive matching.
            LengthUnit unit = (LengthUnit)Enum.Parse(typeof(LengthUnit), map.Get<string>("Units", LengthUnit.Millimeter.ToString()));
            this.UnitSystem = new UnitSystem(unit);
            Tolerance = map.Get<double>("Tolerance", 0.3);
            LogicOperation = (QueryLogic)Enum.Parse(typeof(QueryLogic), map.Get<string>("LogicOperation", QueryLogic.All.ToString()));
            IgnoreFieldCase = map.Get<bool>("IgnoreFieldCase", true);
            IgnoreValueCase = map.Get<bool>("IgnoreValueCase", true);
        }
    }
}
