using System;

namespace lordaLio.Applications
{
    /// <summary>
    /// Marks a public field as a command-line argument filled by <see cref="Parser"/>.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class ArgumentAttribute : Attribute
    {
        public ArgumentAttribute(ArgumentType type)
        {
            Type = type;
        }

        public ArgumentType Type { get; }
        public object DefaultValue { get; set; }
        public string HelpText { get; set; }
        public string LongName { get; set; }
        public string ShortName { get; set; }
    }
}
