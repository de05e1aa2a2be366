using lordaLio.Collections;
using lordaLio.Geometry;
using System;

namespace lordaLio.BraneFen
{
    /// <summary>
    /// This CustomConstructionTool class has been designed to give an user the possibility to extend the
    /// List of construction tools when developing his own plugins.
    /// </summary>
    /// <exclude />
    public class CustomConstructionTool
        : ConstructionTool
    {
        /// <summary>
        /// Instantiate a new default tool
        /// </summary>
        public CustomConstructionTool()
        {
            Name = String.Empty;
        }

        /// <summary>
        /// Instantiate a new tool from a map
        /// </summary>
        /// <param name="map">Map representing a custom construction tool</param>
        /// <param name="element">Element where the custom construction tool will be applied to</param>
        public CustomConstructionTool(HsbMap map, Element element)
            : base(map, element)
        {
            // Name is read with GetString, unlike the keyed Get calls used elsewhere.
            Name = map.GetString("Name");

            // Without a "SubMap" entry the field stays null, and SubMap builds an empty map the
            // first time it is read.
            if (map.ContainsKey("SubMap"))
                subMap = map.GetMap("SubMap");
        }

        /// <summary>
        /// Gets/sets the Name of the custom construction tool
        /// Must correspond to a Tsl scriptname of the subset "CONSTRUCT" in 4.21.22b or "CONSTRUCTION" later
        /// The name must be suffixed by CONSTRUCT or CONSTRUCTION (dynamic TSLs)
        /// Can exactly be equal to this suffix
        /// </summary>
        /// <value>Name of the custom construction tool</value>
        public string Name { get; set; }

        private HsbMap subMap;

        /// <summary>
        /// The subMap can include further info for this tool.
        /// This map can be modified and retrieved by a subset which can refer to this tool with yu name.
        /// </summary>
        /// <value>subMap of custom construction tool</value>
        public HsbMap SubMap
        {
            get
            {
                // Creating the map lazily means ToMap and TransformBy always get a map, never
                // null.
                if (subMap == null)
                    subMap = new HsbMap();

                return subMap;
            }
            set { subMap = value; }
        }

        /// <summary>
        /// Convert a construction tool ot its corresponding map
        /// </summary>
        /// <returns>Map representing a construction tool</returns>
        public override HsbMap ToMap()
        {
            // Keyed "CustomConstruction", so the host can tell this tool apart from the built-in
            // construction tools.
            var map = GarviNix.WithKey(base.ToMap(), "CustomConstruction");
            map.Add("Name", Name);
            map.Add("SubMap", SubMap);

            return map;
        }

        /// <summary>
        /// Transforms the sub map by a coordinate system
        /// </summary>
        /// <param name="csTrans"></param>
        public override void TransformBy(CoordSys csTrans)
        {
            // Only the sub map is transformed; the base tool's geometry is not passed to
            // base.TransformBy here.
            SubMap.TransformBy(csTrans);
        }

        /// <summary>
        /// Translates the sub map by a vector
        /// </summary>
        /// <param name="vecTranslate"></param>
        public override void TransformBy(Vector3d vecTranslate)
        {
            SubMap.TransformBy(vecTranslate);
        }
    }
}
