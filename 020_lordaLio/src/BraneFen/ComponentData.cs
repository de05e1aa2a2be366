/*
 * Describes a component with text attributes and three length dimensions, and serialises it to and
 * from an HsbMap. Convert changes the lengths to another unit system in four steps: write the data
 * to a map, tag that map with the current unit system, convert the map, and read the values back.
 * This only works because ToMap and FromMap use matching keys.
 */
namespace lordaLio.BraneFen
{
    using lordaLio.Collections;
    using System;

    public class ComponentData : IUnitSystemAware
    {
        private UnitSystem unitSystem;
        public UnitSystem UnitSystem
        {
            get
            {
                // Defaults lazily to millimetres and degrees, so Convert always has a source unit
                // system even when none was assigned.
                if (unitSystem == null)
                {
                    unitSystem = new UnitSystem(LengthUnit.Millimeter, AngleUnit.Degrees);
                }
                return unitSystem;
            }
            set { unitSystem = value; }
        }

        public ComponentData()
        {
            // Strings start empty rather than null, so a freshly built instance writes no null
            // strings.
            Name = string.Empty;
            Manufacturer = string.Empty;
            Model = string.Empty;
            Category = string.Empty;
            Group = string.Empty;
            Material = string.Empty;
            Norm = string.Empty;
            Grade = string.Empty;
            Coating = string.Empty;
            Type = string.Empty;
            SubType = string.Empty;
        }

        public string Name { get; set; }
        public string Manufacturer { get; set; }
        public string Model { get; set; }
        public string Category { get; set; }
        public string Group { get; set; }
        public string Material { get; set; }
        public string Norm { get; set; }
        public string Grade { get; set; }
        public string Coating { get; set; }
        public string Type { get; set; }
        public string SubType { get; set; }
        [UnitType(UnitType.Length)]
        public double StackThickness { get; set; }
        [UnitType(UnitType.Length)]
        public double SinkDiameter { get; set; }
        [UnitType(UnitType.Length)]
        public double MainDiameter { get; set; }

        internal HsbMap ToMap()
        {
            // Only the three dimension entries are tagged with UnitType.Length. Material is stored
            // under the key Mat, which FromMap reads back.
            return new HsbMap("ComponentData")
            {
                {"MAV", 1},
                {"Name", Name},
                {"Manufacturer", Manufacturer},
                {"Model", Model},
                {"Category", Category},
                {"Group", Group},
                {"Mat", Material},
                {"Norm", Norm},
                {"Grade", Grade},
                {"Coating", Coating},
                {"Type", Type},
                {"SubType", SubType},
                {"dStackThickness", StackThickness, UnitType.Length},
                {"dSinkDiameter", SinkDiameter, UnitType.Length},
                {"dMainDiameter", MainDiameter, UnitType.Length}
            };
        }

        internal void FromMap(HsbMap map)
        {
            // Missing keys fall back to empty strings and 0.0, so a partial map still yields a
            // complete object; the MAV entry is not read.
            Name = map.Get("Name", string.Empty);
            Manufacturer = map.Get("Manufacturer", string.Empty);
            Model = map.Get("Model", string.Empty);
            Category = map.Get("Category", string.Empty);
            Group = map.Get("Group", string.Empty);
            Material = map.Get("Mat", string.Empty);
            Norm = map.Get("Norm", string.Empty);
            Grade = map.Get("Grade", string.Empty);
            Coating = map.Get("Coating", string.Empty);
            Type = map.Get("Type", string.Empty);
            SubType = map.Get("SubType", string.Empty);
            StackThickness = map.Get("dStackThickness", 0.0);
            SinkDiameter = map.Get("dSinkDiameter", 0.0);
            MainDiameter = map.Get("dMainDiameter", 0.0);
        }

        public void Convert(UnitSystem convertTo)
        {
            // A null target leaves all values unchanged.
            if (convertTo == null)
            {
                return;
            }
            HsbMap componentDataMap = ToMap();
            // The map must be tagged with the current unit system before Convert, so the
            // conversion knows what the stored lengths are measured in.
            componentDataMap.SetUnitSystem(UnitSystem, ApplyUnitSystem.ToAllMapsAndConvertContents);
            componentDataMap.Convert(convertTo);
            FromMap(componentDataMap);
        }
    }
}
