/*
 * Represents a script definition as a dictionary object with a description, a script type and a
 * major and minor version. The map constructor and FromMap both load the base class from the
 * nested "DictObject" map first and then read the script's own keys from the outer map. ToMap
 * writes the reverse shape, with the base map nested under its own key. Clone copies the base
 * members and then each field.
 */
using System;
using System.Text;
using lordaLio.Collections;
using lordaLio.BraneFen;



namespace lordaLio.BraneFen {
    #region TslScript
    ///<summary>
    ///Container class for TslScript.
    ///</summary>
    public class TslScript : DictionaryObject {

        #region Members and Properties
        #region description
        string description;
        public string Description {
            get {
                return description;
            }
            internal set {
                description = value;
            }
        }
        #endregion

        #region type
        TslType type;
        public TslType TslType {
            get {
                return type;
            }
            internal set {
                type = value;
            }
        }
        #endregion

        #region MajorVersion
        int majorVersion;
        public int MajorVersion {
            get {
                return majorVersion;
            }
            internal set {
                majorVersion = value;
            }
        }
        #endregion

        #region MinorVersion
        int minorVersion;
        public int MinorVersion {
            get {
                return minorVersion;
            }
            internal set {
                minorVersion = value;
            }
        }
        #endregion        
        #endregion
        #region Constructors
        /// <summary>
        /// Used only by Clone, which fills every field itself after construction.
        /// </summary>
        private TslScript() {
        }

        public TslScript(HsbMap tslScriptMap)
            : base(tslScriptMap.GetMap("DictObject")) {
            LoadTslScriptFromMap(tslScriptMap, this);
        }

        /// <summary>
        /// Shared by the map constructor and FromMap, so both paths read the same keys. Enum.Parse
        /// ignores case here, so a stored type string that differs from an enum member only in
        /// letter case still parses. A missing or unmatched "Type" string makes it throw.
        /// </summary>
        private static void LoadTslScriptFromMap(HsbMap tslScriptMap, TslScript tslScript) {

            tslScript.Description = tslScriptMap.GetString("Description");
            tslScript.MajorVersion = tslScriptMap.GetInt("MajorVersion");
            tslScript.MinorVersion = tslScriptMap.GetInt("MinorVersion");
            tslScript.TslType = (TslType)Enum.Parse(typeof(TslType), tslScriptMap.GetString("Type"), true);
        }

        protected override void FromMap(HsbMap map) {
            base.FromMap(map.GetMap("DictObject"));
            LoadTslScriptFromMap(map, this);
        }


        #endregion
        #region Internal Constructors
        internal TslScript(Handle handle)
            : base(handle) {
            // A script created from a handle alone has no map data, so only the name is
            // initialized.
            this.Name = string.Empty;
        }
        #endregion
        public override HsbMap ToMap() {
            HsbMap map = new HsbMap(MapType.Object).WithKey("TslScript");
            map.UnitSystem = this.UnitSystem;

            // A fixed format version of 1 is written ahead of the nested base map and the script
            // fields.
            map.Add("MAV", 1);
            map.Add("DICTOBJECT", base.ToMap());
            map.Add("DESCRIPTION", this.Description, false);
            map.Add("MAJORVERSION", this.MajorVersion);
            map.Add("MINORVERSION", this.minorVersion);
            map.Add("TYPE", this.TslType.ToString(), false);


            return map;
        }




        public override object Clone() {
            TslScript clon = new TslScript();
            CopyMembersTo(clon);
            clon.Name = this.Name;
            clon.description = this.description;
            clon.majorVersion = this.majorVersion;
            clon.minorVersion = this.minorVersion;
            clon.type = this.type;

            return clon;
        }
    }


    #endregion


} // namespace
