using lordaLio.Collections;
using System;
using System.Linq;

namespace lordaLio.BraneFen
{
    /// <summary>
    /// A CustomTool is a construction tool or manufacturing tool that has been implemented with its own type,
    /// instead of falling back on the default construction/manufacturing tools.
    /// </summary>
    public abstract class CustomTool
        : Tool
    {
        /// <summary>
        /// Load specific properties from tool map
        /// </summary>
        /// <param name="toolMap">Map of custom tool</param>
        public abstract void LoadFromMap(HsbMap toolMap);

        /// <inheritdoc />
        public override HsbMap ToMap()
        {
            var map = base.ToMap();
            var type = this.GetType();
            //Entry Key in SS definitions for custom tools start with the type.Name of as part of the sub set to not use up Attribute Names
            var customToolAttribute = type.GetCustomAttributes(typeof(CustomToolAttribute), false)
                .FirstOrDefault() as CustomToolAttribute;
            // Alias tools, and tools without the attribute, are keyed by their class name; the
            // others by the attribute's name.
            map.Key = (customToolAttribute == null || customToolAttribute.IsAlias) ?
                type.Name : customToolAttribute.Name;
            return map;
        }

        /// <inheritdoc />
        public override object Clone()
        {
            // Cloning goes through the map, so a subclass needs a public parameterless constructor
            // and a LoadFromMap that reads everything ToMap writes.
            var map = ToMap();
            CustomTool tool = Activator.CreateInstance(GetType()) as CustomTool;
            tool.LoadFromMap(map);
            return tool;
        }

        /// <summary>
        /// Protected default constructor for derived classes.
        /// </summary>
        protected CustomTool()
            : base()
        {
        }
    }

    /// <summary>
    /// Attribute used to qualify if tool is alias for standard tool
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public class CustomToolAttribute : Attribute
    {
        public CustomToolAttribute(string name, bool isAlias = false)
        {
            Name = name;
            IsAlias = isAlias;
        }

        public string Name { get; private set; }

        public bool IsAlias { get; private set; }
    }
}
