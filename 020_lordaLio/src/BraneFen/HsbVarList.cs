/*
 * Keeps a list of typed variables (string, int, double, bool), each with an integer index, an
 * optional name, a value and, for doubles, a unit type, all held as private entries. Setters that
 * take an index create the entry when none exists, while setters that take a name only update an
 * existing one, so names are attached afterwards through SetVarName. Lookups take the first entry
 * with a matching index, or the first whose name matches case-insensitively in the current
 * culture. Value getters return 0, false or null when nothing matches, whereas the type and name
 * queries throw KeyNotFoundException. LoadVarList and AddVarListToMap move entries from and to an
 * HsbMap using keys such as DVAR3 and VARNAME3, and double values are expressed in UnitSystem.
 */
using lordaLio.Collections;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Text;

namespace lordaLio.BraneFen
{
    public class HsbVarList
    {
        /// <summary>
        /// The unit system that stored doubles are expressed in. Assigning it does not rescale any
        /// values; only Convert(UnitSystem) does that.
        /// </summary>
        public UnitSystem UnitSystem { get; set; }
        
        /// <summary>
        /// Not kept sorted; output methods order by Index themselves. Because setters that take an
        /// index update an existing entry, each index appears once when entries are added through
        /// them.
        /// </summary>
        private List<VarListEntry> entries = new List<VarListEntry>();

        public HsbVarList()
        {
            UnitSystem = new UnitSystem(LengthUnit.Millimeter, AngleUnit.Degrees);
        }

        /// <summary>
        /// Returns names in list order, skipping null or empty ones, as an array snapshot.
        /// </summary>
        public IEnumerable<String> GetVarNames()
        {
            return entries.Select(e => e.Name).Where(n => !String.IsNullOrEmpty(n)).ToArray();
        }

        /// <summary>
        /// Uses Length as the unit type when none is given.
        /// </summary>
        public void SetDoubleVar(int index, double value)
        {
            SetDoubleVar(index, value, UnitType.Length);
        }

        /// <summary>
        /// The given type is applied to new and existing entries alike.
        /// </summary>
        public void SetDoubleVar(int index, double value, UnitType type)
        {
            VarListEntry entry;
            // An existing entry keeps its recorded Type; only Value and UnitType change.
            if (TryGetEntry(index, out entry))
            {
                entry.Value = value;
                entry.UnitType = type;
            }
            else
            {
                // New entries get an empty name. The name-based setters cannot create entries.
                var e = new VarListEntry(typeof(double), value, String.Empty, index);
                e.UnitType = type;
                entries.Add(e);
            }
        }

        public void SetDoubleVar(String name, double value)
        {
            SetDoubleVar(name, value, UnitType.Length);
        }

        /// <summary>
        /// Does nothing when no entry has this name.
        /// </summary>
        public void SetDoubleVar(String name, double value, UnitType type)
        {
            VarListEntry entry;
            if (TryGetEntry(name, out entry))
            {
                entry.Value = value;
                entry.UnitType = type;
            }
        }

        /// <summary>
        /// Reads the value in this list's UnitSystem and converts it to toUnitSystem, leaving the
        /// stored value unchanged. For a missing index the value read gives 0.0, but
        /// GetDoubleVarType throws KeyNotFoundException first.
        /// </summary>
        public double GetDoubleVar(int index, UnitSystem toUnitSystem)
        {
            var value = GetDoubleVar(index);
            var type = GetDoubleVarType(index);
            return Convert(this.UnitSystem, toUnitSystem, type, value);
        }
        /// <summary>
        /// Same as the index form. An unknown name throws KeyNotFoundException from
        /// GetDoubleVarType.
        /// </summary>
        public double GetDoubleVar(String name, UnitSystem toUnitSystem)
        {
            var value = GetDoubleVar(name);
            var type = GetDoubleVarType(name);
            return Convert(this.UnitSystem, toUnitSystem, type, value);
        }
        
        public double GetDoubleVar(int index)
        {
            VarListEntry entry;
            if (TryGetEntry(index, out entry))
            {
                return entry.ToDouble();
            }
            else
            {
                return 0.0;
            }
        }

        public double GetDoubleVar(String name)
        {
            VarListEntry entry;
            if(TryGetEntry(name, out entry))
            {
                return entry.ToDouble();
            }
            else
            {
                return 0.0;
            }
        }

        /// <summary>
        /// Creates an entry of type String with an empty name when the index is new.
        /// </summary>
        public void SetStringVar(int index, String value)
        {
            VarListEntry entry;
            if (TryGetEntry(index, out entry))
            {
                entry.Value = value;
            }
            else
            {
                var e = new VarListEntry(typeof(String), value, String.Empty, index);
                entries.Add(e);
            }
        }

        public void SetStringVar(String name, String value)
        {
            VarListEntry entry;
            if (TryGetEntry(name, out entry))
            {
                entry.Value = value;
            }
        }

        /// <summary>
        /// Returns null for a missing index. Non-string values come back through their own
        /// ToString, for example an int 12 as "12".
        /// </summary>
        public String GetStringVar(int index)
        {
            VarListEntry entry;
            return (TryGetEntry(index, out entry)) ? 
                entry.Value.ToString() : null;
        }

        public String GetStringVar(String name)
        {
            VarListEntry entry;
            return (TryGetEntry(name, out entry)) ?
                entry.Value.ToString() : null;
        }

        /// <summary>
        /// Same create-or-update rule as the other setters that take an index, with the entry typed
        /// as int.
        /// </summary>
        public void SetIntVar(int index, int value)
        {
            VarListEntry entry;
            if (TryGetEntry(index, out entry))
            {
                entry.Value = value;
            }
            else
            {
                var e = new VarListEntry(typeof(int), value, String.Empty, index);
                entries.Add(e);
            }
        }

        public void SetIntVar(String name, int value)
        {
            VarListEntry entry;
            if (TryGetEntry(name, out entry))
            {
                entry.Value = value;
            }
        }

        /// <summary>
        /// ToInt parses the value's text, so a double entry holding 2.7 gives "2.7", which
        /// int.TryParse rejects, and the result is 0 rather than 2.
        /// </summary>
        public int GetIntVar(int index)
        {
            VarListEntry entry;
            if (TryGetEntry(index, out entry))
            {
                return entry.ToInt();
            }
            else
            {
                return 0;
            }
        }

        public int GetIntVar(String name)
        {
            VarListEntry entry;
            if (TryGetEntry(name, out entry))
            {
                return entry.ToInt();
            }
            else
            {
                return 0;
            }
        }


        /// <summary>
        /// Creates an entry of type Boolean when the index is new.
        /// </summary>
        public void SetBooleanVar(int index, Boolean value)
        {
            VarListEntry entry;
            if (TryGetEntry(index, out entry))
            {
                entry.Value = value;
            }
            else
            {
                var e = new VarListEntry(typeof(Boolean), value, String.Empty, index);
                entries.Add(e);
            }
        }

        public void SetBooleanVar(String name, Boolean value)
        {
            VarListEntry entry;
            if (TryGetEntry(name, out entry))
            {
                entry.Value = value;
            }
        }

        /// <summary>
        /// ToBoolean accepts only "True" or "False" text, ignoring case. An int entry holding 1
        /// therefore reads as false.
        /// </summary>
        public Boolean GetBooleanVar(int index)
        {
            VarListEntry entry;
            return (TryGetEntry(index, out entry)) ? entry.ToBoolean() : false;
        }

        public Boolean GetBooleanVar(String name)
        {
            VarListEntry entry;
            return (TryGetEntry(name, out entry)) ? entry.ToBoolean() : false;
        }

        /// <summary>
        /// Only names an existing index. No uniqueness check is made, so when two entries share a
        /// name, lookups by name find the first in list order.
        /// </summary>
        public void SetVarName(int index, String name)
        {
            VarListEntry entry;
            if(TryGetEntry(index, out entry))
            {
                entry.Name = name;
            }
        }

        public Boolean HasVar(int index)
        {
            return entries.Any(e => e.Index == index);
        }

        /// <summary>
        /// Entries created here have an empty name, so HasVar("") is true whenever any unnamed
        /// entry exists.
        /// </summary>
        public Boolean HasVar(String name)
        {
            return entries.Any(e => e.Name.Equals(name, StringComparison.CurrentCultureIgnoreCase));
        }

        /// <summary>
        /// Adds entries to the map ordered by index: first a VARNAME key for every entry, then one
        /// value per entry. For example, a double at index 3 becomes "DVAR3" with its UnitType, and
        /// a bool is written as the int 1 or 0. An entry of any other type gets a VARNAME key but
        /// no value.
        /// </summary>
        protected void AddVarListToMap(HsbMap map)
        {
            var ordered = entries.OrderBy(e => e.Index).ToList();

            ordered.ForEach(e => { map.Add(String.Format("VARNAME{0}", e.Index), e.Name, false); });
            ordered.ForEach(e =>
            {
                var key = e.ToMapKey();
                if (e.Type == typeof(String))
                {
                    map.Add(key, e.Value.ToString(), false);
                }
                else if (e.Type == typeof(Double))
                {
                    map.Add(key, e.ToDouble(), e.UnitType);
                }
                else if (e.Type == typeof(int))
                {
                    map.Add(key, e.ToInt());
                }
                else if (e.Type == typeof(bool))
                {
                    map.Add(key, e.ToBoolean() ? 1 : 0);
                }
            });
        }

        /// <summary>
        /// Unlike the value getters, an unknown name throws instead of returning a default.
        /// </summary>
        public Type GetVarType(String name)
        {
            VarListEntry entry;
            if (TryGetEntry(name, out entry))
            {
                return entry.Type;
            }
            else
            {
                throw new KeyNotFoundException("Variable name not found in variable list.");
            }
        }
        /// <summary>
        /// An unknown index throws KeyNotFoundException.
        /// </summary>
        public Type GetVarType(int index)
        {
            VarListEntry entry;
            if (TryGetEntry(index, out entry))
            {
                return entry.Type;
            }
            else
            {
                throw new KeyNotFoundException("Variable name not found in variable list.");
            }
        }

        /// <summary>
        /// Area and Volume use their own length-based converters, and NoUnit or any unlisted unit
        /// type returns the value unchanged.
        /// </summary>
        private double Convert(UnitSystem fromUnitSystem, UnitSystem toUnitSystem, UnitType type, double value)
        {
            switch (type)
            {
                case UnitType.Angle:
                    value = UnitSystem.ConvertAngleUnit(fromUnitSystem.AngleUnit, toUnitSystem.AngleUnit, value);
                    break;
                case UnitType.Area:
                    value = UnitSystem.ConvertLengthUnitArea(fromUnitSystem.LengthUnit, toUnitSystem.LengthUnit, value);
                    break;
                case UnitType.Length:
                    value = UnitSystem.ConvertLengthUnit(fromUnitSystem.LengthUnit, toUnitSystem.LengthUnit, value);
                    break;
                case UnitType.Volume:
                    value = UnitSystem.ConvertLengthUnitVolume(fromUnitSystem.LengthUnit, toUnitSystem.LengthUnit, value);
                    break;
                case UnitType.NoUnit:
                default:
                    break;
            }
            return value;
        }

        /// <summary>
        /// An unknown index throws. An existing entry that was never named returns an empty string.
        /// </summary>
        public String GetVarName(int index)
        {
            VarListEntry entry;
            if (TryGetEntry(index, out entry))
            {
                return entry.Name;
            }
            else
            {
                throw new KeyNotFoundException("Variable index not found in variable list.");
            }
        }
        public UnitType GetDoubleVarType(int index)
        {
            VarListEntry entry;
            if (TryGetEntry(index, out entry))
            {
                return entry.UnitType;
            }
            else
            {
                throw new KeyNotFoundException("Variable index not found in variable list.");
            }
        }

        public UnitType GetDoubleVarType(String name)
        {
            VarListEntry entry;
            if (TryGetEntry(name, out entry))
            {
                return entry.UnitType;
            }
            else
            {
                throw new KeyNotFoundException("Variable name not found in variable list.");
            }
        }

        /// <summary>
        /// A fixed en-GB number format, so '.' is the decimal separator no matter what the machine
        /// culture is. The static constructor sets it before any instance or entry uses it.
        /// </summary>
        static System.Globalization.NumberFormatInfo formatInfo;
        static HsbVarList()
        {
            formatInfo = CultureInfo.GetCultureInfo("en-GB").NumberFormat;
        }

        /// <summary>
        /// The entry must already exist, because its Type decides how the text is parsed. Empty
        /// text becomes 0 or false. Entries of any other type are left unchanged.
        /// </summary>
        public void ParseToVar(int index, String value)
        {
            if (!HasVar(index))
            {
                throw new IndexOutOfRangeException("Variable index does not exist.");
            }

            var type = this.GetVarType(index);
            if (type == typeof(String))
            {
                SetStringVar(index, value);
            }
            else if (type == typeof(int))
            {
                if (String.IsNullOrEmpty(value)) 
                { 
                    value = "0"; 
                }
                // int.Parse uses the current culture and throws FormatException on text such as
                // "2.5".
                SetIntVar(index, int.Parse(value));
            }
            else if (type == typeof(Double))
            {
                if (String.IsNullOrEmpty(value)) 
                { 
                    value = "0"; 
                }
                // "2.5" gives 2.5. The overload used here also resets the entry's UnitType to
                // Length.
                SetDoubleVar(index, double.Parse(value, formatInfo));
            }
            else if (type == typeof(bool))
            {
                // "0" and "1" map to false and true, Boolean.TryParse accepts "true"/"false" in
                // any case, and any other text leaves bValue false.
                if (String.IsNullOrEmpty(value)) 
                { 
                    value = false.ToString(); 
                }
                else if (value.Trim() == "0")
                { 
                    value = false.ToString(); 
                }
                else if (value.Trim() == "1")
                { 
                    value = true.ToString(); 
                }
                
                bool bValue;
                Boolean.TryParse(value.Trim(), out bValue);
                SetBooleanVar(index, bValue);
            }
        }

        /// <summary>
        /// Copies the other list's entry objects rather than clones of them, so changing an entry
        /// through either list affects both. UnitSystem is not copied.
        /// </summary>
        public void LoadVarList(HsbVarList varList)
        {
            this.entries.Clear();
            this.entries.AddRange(varList.entries);
        }

        /// <summary>
        /// Rebuilds the entries from map keys that start with STRVAR, NVAR, DVAR or BVAR (matched
        /// case-insensitively), then applies names from VARNAME keys. Doubles get UnitType Length,
        /// and UnitSystem is left unchanged. Entries whose primitive type is not String, Double or
        /// Int32 are skipped. A key such as "NVARX" makes int.Parse throw FormatException.
        /// </summary>
        public void LoadVarList(HsbMap map)
        {
            this.entries.Clear();
            foreach (var e in (map.Cast<HsbMapEntry>().Select(e => new { e, key = e.Key.ToUpper() }).Where(a => 
                a.key.StartsWith("STRVAR", StringComparison.OrdinalIgnoreCase) || 
                a.key.StartsWith("NVAR", StringComparison.OrdinalIgnoreCase) || 
                a.key.StartsWith("DVAR", StringComparison.OrdinalIgnoreCase) || 
                a.key.StartsWith("BVAR", StringComparison.OrdinalIgnoreCase)).Select(a => a.e)))
            {
                // The index is the text after "VAR". For "STRVAR5", VAR starts at 3, 3 + 3 = 6,
                // and Substring(6) gives "5".
                var index = int.Parse(e.Key.Substring(e.Key.ToUpper().IndexOf("VAR", StringComparison.OrdinalIgnoreCase) + 3));
                switch (e.GetMapPrimitiveType)
                {
                    case ValidTypes.String:
                        SetStringVar(index, e.Value.ToString());
                        break;
                    case ValidTypes.Double:
                        SetDoubleVar(index, (double)e.Value);
                        break;
                    case ValidTypes.Int32:
                        // A BVAR key holding an Int32 becomes a bool that is true only for exactly
                        // 1.
                        if (e.Key.StartsWith("B", StringComparison.OrdinalIgnoreCase))
                        {
                            SetBooleanVar(index, ((int)e.Value) == 1);
                        }
                        else
                        {
                            SetIntVar(index, (int)e.Value);
                        }
                        break;
                }
            }
            // Runs after the value pass, so SetVarName finds the entries. A name whose index has
            // no value is dropped.
            foreach (var e in map.Cast<HsbMapEntry>().Where(e => e.Key.StartsWith("VARNAME", StringComparison.OrdinalIgnoreCase)))
            {
                // For "VARNAME7", the match is at 0, 0 + 7 = 7, and Substring(7) gives "7".
                var index = int.Parse(e.Key.Substring(e.Key.ToUpper().IndexOf("VARNAME", StringComparison.OrdinalIgnoreCase) + 7));
                SetVarName(index, e.Value.ToString());
            }
        }

        /// <summary>
        /// Linear scan that returns the first entry whose index matches.
        /// </summary>
        private Boolean TryGetEntry(int index, out VarListEntry entry)
        {
            entry = entries.FirstOrDefault(e => e.Index == index);
            return entry != null;
        }

        /// <summary>
        /// Name comparison ignores case using the current culture.
        /// </summary>
        private Boolean TryGetEntry(String name, out VarListEntry entry)
        {
            entry = entries.FirstOrDefault(e => e.Name.Equals(name, StringComparison.CurrentCultureIgnoreCase));
            return entry != null;
        }

        /// <summary>
        /// Joins each entry's "(index / name = value)" text in index order, with no separator
        /// between entries.
        /// </summary>
        public override string ToString()
        {
            var ordered = entries.OrderBy(e => e.Index).ToList();
            var sb = new StringBuilder();
            ordered.ForEach(e => { sb.Append(e.ToString()); });
            return sb.ToString();
        }
        /// <summary>
        /// Converts stored doubles in place, then records toUnitSystem so that later reads and
        /// conversions start from it. Converting twice to the same system leaves values unchanged
        /// the second time, because source and target then match.
        /// </summary>
        public virtual void Convert(UnitSystem toUnitSystem)
        {
            foreach (var e in this.entries)
            {
                if (e.Type != typeof(double))
                {
                    continue;
                }

                double value = (double)e.Value;
                double convertedValue = value;

                switch (e.UnitType)
                {
                    case UnitType.Angle:
                        convertedValue = UnitSystem.ConvertAngleUnit(this.UnitSystem.AngleUnit, toUnitSystem.AngleUnit, value);
                        break;
                    case UnitType.Length:
                        convertedValue = UnitSystem.ConvertLengthUnit(this.UnitSystem.LengthUnit, toUnitSystem.LengthUnit, value);
                        break;
                    case UnitType.Area:
                        convertedValue = UnitSystem.ConvertLengthUnitArea(this.UnitSystem.LengthUnit, toUnitSystem.LengthUnit, value);
                        break;
                    case UnitType.Volume:
                        convertedValue = UnitSystem.ConvertLengthUnitVolume(this.UnitSystem.LengthUnit, toUnitSystem.LengthUnit, value);
                        break;
                    case UnitType.NoUnit:
                    default:
                        // Skips the assignment, so values with NoUnit or an unlisted unit type
                        // stay as they are.
                        continue;
                }
                e.Value = convertedValue;
            }
            this.UnitSystem = toUnitSystem;
        }

        /// <summary>
        /// One variable slot. UnitType is only set for entries written through SetDoubleVar.
        /// </summary>
        private class VarListEntry
        {
            public VarListEntry(Type type, object value, String name, int index)
            {
                this.Index = index;
                this.Name = name;
                this.Type = type;
                this.Value = value;
            }

            public int Index { get; set; }
            public String Name { get; set; }
            public object Value { get; set; }
            public Type Type { get; set; }
            public UnitType UnitType { get; set; }

            public Double ToDouble()
            {
                if (this.Type == typeof(double))
                {
                    return (double)this.Value;
                }
                // Text is parsed with NumberStyles.Any and the en-GB format, so "1,234.5" gives
                // 1234.5. Text that does not parse, such as "True", gives 0.0.
                if (Double.TryParse(this.Value.ToString(), System.Globalization.NumberStyles.Any, formatInfo, out double d))
                {
                    return d;
                }

                return 0.0;
            }
            public Boolean ToBoolean()
            {
                if (bool.TryParse(this.Value.ToString(), out bool b))
                {
                    return b;
                }
                return false;
            }
            public int ToInt()
            {
                if (int.TryParse(this.Value.ToString(), out int n))
                {
                    return n;
                }
                return 0;
            }
            /// <summary>
            /// Builds the map key from the type name and the index: an Int32 at 4 gives "NVAR4".
            /// Any other type yields only the digits, "4".
            /// </summary>
            public String ToMapKey()
            {
                String postfix = String.Empty;
                switch (this.Type.Name)
                {
                    case "String":
                        postfix = "STRVAR";
                        break;
                    case "Int32":
                        postfix = "NVAR";
                        break;
                    case "Double":
                        postfix = "DVAR";
                        break;
                    case "Boolean":
                        postfix = "BVAR";
                        break;
                }
                return postfix + Index.ToString();
            }

            public override string ToString()
            {
                return String.Format("({0} / {1} = {2})", Index, Name, Value);
            }
        }

    }
}
