/*
 * Holds one query criterion: a field name, a comparison that defaults to EQ, and a filter value.
 * It renders as text such as "Width >= 45", which EntityQuery.ToString joins together.
 */
using System;
using System.Linq;
using System.Text;

namespace lordaLio.BraneFen
{
    public class EntityQueryEntry
    {
        public EntityQueryEntry()
        {
            Comparison = ComparisonType.EQ;
        }
        public ComparisonType Comparison { get; set; }
        public string Field { get; set; }
        public object Value { get; set; }

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append(Field);
            // A comparison with no case here adds no operator text.
            switch (Comparison)
            {
                case ComparisonType.EQ: builder.Append(" = "); break;
                case ComparisonType.NE: builder.Append(" <> "); break;
                case ComparisonType.GT: builder.Append(" > "); break;
                case ComparisonType.LT: builder.Append(" < "); break;
                case ComparisonType.GE: builder.Append(" >= "); break;
                case ComparisonType.LE: builder.Append(" <= "); break;
                case ComparisonType.IN: builder.Append(" In "); break;
            }
            // The value's own ToString is used, so numbers appear as the parsed double and not as
            // the original text.
            builder.Append(Value.ToString());
            return builder.ToString();
        }
    }
}
