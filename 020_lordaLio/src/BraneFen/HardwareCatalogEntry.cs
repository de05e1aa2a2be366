using HsbCollections = lordaLio.Collections;


namespace lordaLio.BraneFen
{
    /// <summary>
    /// Entry in hardware catalog
    /// </summary>
    public class HardwareCatalogEntry : HardwareComponentCollection
    {
        #region Fields
        private HardwareCatalog parent;
        #endregion

 

        #region Init

        /// <summary>
        /// Initializes a new instance of the HardwareCatalogEntry class.
        /// </summary>
        public HardwareCatalogEntry()
        {
        }

        /// <summary>
        /// Initializes a new instance of the HardwareCatalogEntry class.
        /// </summary>
        /// <param name="hardwareName">The name of the hardware for this catalog entry.</param>
        public HardwareCatalogEntry(string hardwareName) : this()
        {
            this.HardwareName = hardwareName;
        } 
        #endregion

        #region Properties

        public string HardwareName { get; set; }

        public Project ParentProject
        {
            get
            {
                // An entry that is not in a catalog reports the Project of the empty catalog that
                // its Parent getter creates.
                return this.Parent.ParentProject;
            }
        }

        internal HardwareCatalog Parent
        {
            get
            {
                if (this.parent == null)
                {
                    // A detached entry creates its own empty catalog and a new Project on first
                    // access, so Parent is never null.
                    this.parent = new HardwareCatalog(
                        new HsbCollections.HsbMap(),      // an empty catalog
                        new Project());
                }
                return this.parent;
            }
            set
            {
                this.parent = value;
            }
        } 
        #endregion

        #region Serialization

        internal HsbCollections.HsbMap ToMap()
        {
            var catalogEntryMap = new HsbCollections.HsbMap();
            foreach (var item in this)
            {
                catalogEntryMap.Add(item.SaveToMap());
            }
            // A null name is saved as an empty string, and LoadFromMap also uses an empty string
            // when the key is missing.
            catalogEntryMap.Add("HARDWARE-NAME", this.HardwareName ?? string.Empty);
            return catalogEntryMap;
        }

        internal void LoadFromMap(HsbCollections.HsbMap map, Project parentProject)
        {
            // An empty or null map leaves the entry as it is: its components and name are not
            // cleared.
            if (map == null || map.Count == 0)
            {
                return;
            }
            this.Clear();
            var havehardwrcomp = false;
            var haveOtherData = false;
            foreach (var mapEntry in map)
            {
                if (mapEntry.GetMapPrimitiveType == HsbCollections.ValidTypes.HsbMap &&
                    string.Compare(mapEntry.Key, "hardwrcomp", true) == 0)
                {
                    var componentMap = mapEntry as HsbCollections.HsbMap;
                    if (componentMap == null)
                    {
                        continue;
                    }
                    havehardwrcomp = true;

                    var item = new HardwareComponent();
                    item.LoadCatalogHardwareFromMap(componentMap, parentProject);
                    this.Add(item);
                }
                else if (string.Compare(mapEntry.Key, "HARDWARE-NAME", true) != 0)
                {
                    haveOtherData = true;
                }
            }

            // A map without any hardwrcomp sub-maps is read as a single component stored directly
            // in the entry's map, but only when it has no MAV key and holds more than the name.
            if (!havehardwrcomp)
            { // a case for the old format that contains only one hardware component
                bool errFound = false;
                var iniIndex = map.Contains("MAV", default(HsbCollections.ValidTypes), out errFound);
                if (iniIndex == -1 && haveOtherData)
                {
                    var item = new HardwareComponent();
                    item.LoadCatalogHardwareFromMap(map, parentProject);
                    this.Add(item);
                }
            }

            this.HardwareName = map.Get<string>("HARDWARE-NAME", string.Empty);
        }

        public override string ToString()
        {
            return this.HardwareName;
        }

        #endregion

        #region IClonable members
        /// <summary>
        /// The copy is made by a round trip through the map, so it holds new component objects and
        /// has no Parent until it is added to a catalog.
        /// </summary>
        public object Clone()
        {
            var map = this.ToMap();
            var hce = new HardwareCatalogEntry();
            hce.LoadFromMap(map, this.ParentProject);

            return hce;
        } 
        #endregion

    }
}
