/*
 * Holds a construction detail: a code, a description and a numbered list of double or string
 * variables inherited from HsbVarList. It can be read from a map, from map text prefixed with a
 * backslash, or from semicolon-separated text. It is written back to a map under the
 * CONSTRDETAILINST key.
 */
namespace lordaLio.BraneFen
{
    using lordaLio.Collections;
    using lordaLio.Formatters;
    using lordaLio.Formatters.FormatterEngine;
    using System;
    using System.Globalization;

    public class ConstructionDetail : HsbVarList, ICloneable
    {
        public ConstructionDetail(string code)
        {
            Code = code;
            Description = string.Empty;
        }

        internal static ConstructionDetail FromMap(HsbMap detailMap)
        {
            // A map without a CODE entry yields null rather than a detail with no code.
            if (!detailMap.ContainsKey("CODE"))
            {
                return null;
            }
            ConstructionDetail detail = new ConstructionDetail(detailMap.GetString("CODE"))
            {
                Description = detailMap.Get("DESCRIPTION", string.Empty),
            };
            detail.LoadVarList(detailMap);
            return detail;
        }

        public static ConstructionDetail Parse(string detailString)
        {
            // A leading backslash selects the map text format; anything else is read as
            // semicolon-separated text. A null string throws, since StartsWith is called on it.
            if (detailString.StartsWith(@"\"))
            {
                // Map format
                detailString = detailString.Substring(1);
                return FromMapFormat(detailString);
            }
            else
            {
                return FromDxiFormat(detailString);
            }
        }

        public static ConstructionDetail FromMapFormat(string detailText)
        {
            // The Dxx reader is given semicolon and backslash as its delimiter arguments, and its
            // result goes through FromMap, so a missing CODE still gives null.
            return FromMap((FormatterFactory.CreateStringReadFormatterEngine(FormatterEngineType.Dxx, detailText, @";", @"\") as IFormatterEngine).Read());
        }

        public static ConstructionDetail FromDxiFormat(string detailText)
        {
            if (string.IsNullOrEmpty(detailText))
            {
                return null;
            }
            // The first field is the code and the rest are variables: "AB;12.5;top;;3" gives code
            // AB, variable 0 as double 12.5, variable 1 as string top, nothing at 2, and variable
            // 3 as double 3.
            string[] parts = detailText.Split(';');
            ConstructionDetail detail = new ConstructionDetail(parts[0]);
            if (parts.Length > 1)
            {
                for (int ix = 1; ix < parts.Length; ++ix)
                {
                    // Empty fields are skipped but still use up an index, so later variables keep
                    // their positions.
                    if (parts[ix] == string.Empty) continue;

                    int index = ix - 1;
                    // Parse the variables. Try double, then string.
                    double dblVal;
                    // Parsed with the invariant culture, so a decimal point is expected regardless
                    // of the machine's settings.
                    if (double.TryParse(parts[ix], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dblVal))
                    {
                        detail.SetDoubleVar(index, dblVal);
                    }
                    else
                    {
                        detail.SetStringVar(index, parts[ix]);
                    }
                }
            }
            return detail;
        }

        public string Code { get; private set; }

        public string Description { get; set; }

        internal HsbMap ToMap()
        {
            HsbMap detailMap = new HsbMap(MapType.Object);
            detailMap.Add("CODE", Code, false);
            detailMap.Add("DESCRIPTION", Description, false);

            AddVarListToMap(detailMap);

            detailMap.Key = "CONSTRDETAILINST";

            return detailMap;
        }

        internal static HsbMap ToMap(ConstructionDetail detail)
        {
            // A null detail still yields an empty map with the same key, so callers always get a
            // map to store.
            if (detail == null)
            {
                return new HsbMap(MapType.Object).WithKey("CONSTRDETAILINST");
            }
            return detail.ToMap();
        }

        #region ICloneable Members

        public object Clone()
        {
            ConstructionDetail clone = new ConstructionDetail(Code)
            {
                Description = Description,
            };
            // Variables are copied by writing them to a scratch map and loading that map into the
            // clone, reusing the map round trip.
            HsbMap clonedVarListMap = new HsbMap();
            AddVarListToMap(clonedVarListMap);
            clone.LoadVarList(clonedVarListMap);
            return clone;
        }

        #endregion
    }
}
