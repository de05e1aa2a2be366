using System.Collections.Generic;
using System.ComponentModel;

namespace zenraVio.Licensing
{
    /// <summary>
    /// Offers the available hardware names as the choices of a property grid.
    /// </summary>
    public class HardwareNameList : StringConverter
    {
        public static List<string> HardwareNames { get; set; }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// Exclusive: the grid offers only a drop-down of these names and no free text.
        /// </summary>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // HardwareNames is static, so every grid using this converter shares it. Until it is
            // set the list is empty.
            return new StandardValuesCollection(HardwareNames ?? new List<string>());
        }
    }
}
