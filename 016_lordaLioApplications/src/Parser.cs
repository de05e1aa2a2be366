using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

namespace lordaLio.Applications
{
    /// <summary>
    /// Fills the public fields marked with <see cref="ArgumentAttribute"/> from arguments of the form
    /// /name:value (or -name:value); bools also take /name+, /name-, /name:+ and /name:-.
    /// </summary>
    public static class Parser
    {
        /// <summary>
        /// Errors and usage both go to standard error; usage is printed only when parsing fails.
        /// </summary>
        public static bool ParseArgumentsWithUsage(string[] args, object destination)
        {
            if (ParseArguments(args, destination, Console.Error.WriteLine))
                return true;
            Console.Error.WriteLine(ArgumentsUsage(destination.GetType()));
            return false;
        }

        /// <summary>
        /// Keeps going after an error so every problem is reported; the result is true only if none
        /// occurred. Null args count as none.
        /// </summary>
        public static bool ParseArguments(string[] args, object destination, ErrorReporter reporter)
        {
            var fields = GetArgumentFields(destination.GetType());
            var seen = new HashSet<FieldInfo>();
            bool hadError = false;

            foreach (string arg in args ?? new string[0])
            {
                // Empty arguments are skipped silently.
                if (string.IsNullOrEmpty(arg))
                    continue;
                // Positional arguments are not supported; every argument needs a leading '/' or
                // '-'.
                if (arg[0] != '/' && arg[0] != '-')
                {
                    reporter("Unrecognized command line argument '" + arg + "'");
                    hadError = true;
                    continue;
                }

                // The search starts at 1 so the leading '-' is not taken as a separator.
                // "/out:a.txt" gives name "out" and value "a.txt"; "/v+" gives "v" and "+"; "/v"
                // gives a null value.
                int end = arg.IndexOfAny(new[] { ':', '+', '-' }, 1);
                string name = end < 0 ? arg.Substring(1) : arg.Substring(1, end - 1);
                // After ':' only the text that follows is kept, so "/n:" yields an empty value. A
                // '+' or '-' stays in the value, so "/a-b" yields "-b".
                string value = end < 0 ? null : (arg[end] == ':' ? arg.Substring(end + 1) : arg.Substring(end));

                KeyValuePair<FieldInfo, ArgumentAttribute> field;
                if (!TryFindField(fields, name, out field))
                {
                    reporter("Unrecognized command line argument '" + arg + "'");
                    hadError = true;
                    continue;
                }

                object parsed;
                // A null value is accepted only for bool fields, where it means true.
                if (!TryParseValue(field.Key.FieldType, value, out parsed))
                {
                    reporter("'" + value + "' is not a valid value for the '" + name + "' command line option");
                    hadError = true;
                    continue;
                }

                // A field counts as unique unless Multiple is set without Unique. A repeat of a
                // unique field is an error unless LastOccurenceWins is set.
                bool unique = (field.Value.Type & ArgumentType.Multiple) == 0 ||
                              (field.Value.Type & ArgumentType.Unique) != 0;
                if (seen.Contains(field.Key) && unique && (field.Value.Type & ArgumentType.LastOccurenceWins) == 0)
                {
                    reporter("Duplicate '" + name + "' argument");
                    hadError = true;
                    continue;
                }

                // Every accepted occurrence overwrites the field, so the last one is what remains.
                field.Key.SetValue(destination, parsed);
                seen.Add(field.Key);
            }

            // Runs after all arguments, so only fields never given get their default or a
            // missing-argument error.
            foreach (var field in fields)
            {
                if (seen.Contains(field.Key))
                    continue;
                // A Required field with a DefaultValue is not an error; the default is used
                // instead.
                if ((field.Value.Type & ArgumentType.Required) != 0 && field.Value.DefaultValue == null)
                {
                    reporter("Missing required argument '/" + Name(field) + "'.");
                    hadError = true;
                }
                else if (field.Value.DefaultValue != null)
                {
                    // Convert.ChangeType throws if the default cannot be converted to the field
                    // type.
                    field.Key.SetValue(destination, Convert.ChangeType(field.Value.DefaultValue, field.Key.FieldType));
                }
            }

            return !hadError;
        }

        /// <summary>
        /// One line per field, e.g. "/out (/o):&lt;string&gt;  Output file". Bools show "[+|-]".
        /// </summary>
        public static string ArgumentsUsage(Type argumentType)
        {
            var sb = new StringBuilder();
            foreach (var field in GetArgumentFields(argumentType))
            {
                sb.Append("/" + Name(field));
                // The short alias is shown only when both names are set.
                if (!string.IsNullOrEmpty(field.Value.ShortName) && !string.IsNullOrEmpty(field.Value.LongName))
                    sb.Append(" (/" + field.Value.ShortName + ")");
                sb.Append(field.Key.FieldType == typeof(bool) ? "[+|-]" : ":<" + field.Key.FieldType.Name.ToLower() + ">");
                if (!string.IsNullOrEmpty(field.Value.HelpText))
                    sb.Append("  " + field.Value.HelpText);
                sb.AppendLine();
            }
            return sb.ToString();
        }

        /// <summary>
        /// Only public instance fields count; properties and static fields are ignored. Order
        /// follows GetFields, which reflection does not guarantee.
        /// </summary>
        private static List<KeyValuePair<FieldInfo, ArgumentAttribute>> GetArgumentFields(Type type)
        {
            var list = new List<KeyValuePair<FieldInfo, ArgumentAttribute>>();
            foreach (FieldInfo fi in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                var attr = (ArgumentAttribute)Attribute.GetCustomAttribute(fi, typeof(ArgumentAttribute));
                if (attr != null)
                    list.Add(new KeyValuePair<FieldInfo, ArgumentAttribute>(fi, attr));
            }
            return list;
        }

        private static string Name(KeyValuePair<FieldInfo, ArgumentAttribute> field)
        {
            // Prefers LongName, then ShortName, then the field name.
            return field.Value.LongName ?? field.Value.ShortName ?? field.Key.Name;
        }

        private static bool TryFindField(List<KeyValuePair<FieldInfo, ArgumentAttribute>> fields, string name,
            out KeyValuePair<FieldInfo, ArgumentAttribute> found)
        {
            foreach (var field in fields)
            {
                // Case-insensitive. Setting LongName stops the field name from matching. When two
                // fields share a name, the first one found wins.
                if (string.Equals(name, field.Value.ShortName, StringComparison.OrdinalIgnoreCase) ||
                    string.Equals(name, field.Value.LongName ?? field.Key.Name, StringComparison.OrdinalIgnoreCase))
                {
                    found = field;
                    return true;
                }
            }
            found = default(KeyValuePair<FieldInfo, ArgumentAttribute>);
            return false;
        }

        private static bool TryParseValue(Type type, string value, out object parsed)
        {
            parsed = null;
            if (type == typeof(bool))
            {
                // "/f" and "/f+" give true, "/f-" gives false, and "/f:true" goes through
                // bool.TryParse.
                if (value == null || value == "+") parsed = true;
                else if (value == "-") parsed = false;
                else
                {
                    bool b;
                    if (!bool.TryParse(value, out b)) return false;
                    parsed = b;
                }
                return true;
            }
            // Non-bool fields need a value, so "/n" alone is invalid.
            if (value == null)
                return false;
            if (type == typeof(string))
            {
                parsed = value;
                return true;
            }
            if (type == typeof(int))
            {
                int i;
                // int.TryParse uses the current culture.
                if (!int.TryParse(value, out i)) return false;
                parsed = i;
                return true;
            }
            if (type.IsEnum)
            {
                // Case-insensitive. Enum.Parse also accepts numeric strings.
                try { parsed = Enum.Parse(type, value, true); return true; }
                catch (ArgumentException) { return false; }
            }
            // Types other than bool, string, int and enums are always reported as invalid values.
            return false;
        }
    }
}
