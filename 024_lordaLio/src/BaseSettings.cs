/*
 * Keeps application settings in an HsbMap that starts from subclass defaults and can be saved to
 * and reloaded from an XML file under the local application data folder. The constructor asks the
 * subclass for defaults, falls back to an empty map and makes sure a "TargetUnitSystem" entry
 * exists. LoadFromMapFile either replaces the defaults with the saved map or merges saved entries
 * over them, while Save writes the map back. Both report failure through a return value and the
 * errorMessage text instead of throwing. Clone copies the map into a fresh subclass instance.
 */
using System;
using System.IO;
using System.ComponentModel;
using lordaLio.Formatters;
using lordaLio.Monads;
using lordaLio.Collections;
namespace lordaLio
{
    public abstract class BaseSettings : INotifyPropertyChanged, ICloneable 
    {
        #region Member Variables

        protected LogHelper LogHelper = new LogHelper(typeof(BaseSettings));

        private HsbMap map;

        protected string errorMessage;

        #endregion

        #region Abstract Methods

        protected abstract string GetLocalApplicationDataSubFolder();
        protected abstract HsbMap InitializeMapWithDefaultValues();
        /// <summary>
        /// Used only by Clone; a null result makes Clone return null.
        /// </summary>
        protected abstract BaseSettings CreateInstance();

        #endregion

        #region IPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(object sender,  PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(sender, e);
            }
        }

        #endregion

        #region Constructors

        protected BaseSettings()
        {
            // This virtual call runs before any derived constructor body, so overrides must not
            // rely on fields that the derived constructor sets.
            Map = InitializeMapWithDefaultValues();
            if (Map == null)
            {
                Map = new HsbMap();
            }
            // Contains returns the entry index, or -1 when the key is absent.
            if (Map.Contains("TargetUnitSystem") == -1)
            {
                // Seeds the target with the map's current unit system, so the TargetUnitSystem
                // getter finds a stored value from the start.
                Map.Add("TargetUnitSystem", Map.UnitSystem.ToMap());
            }
        }

        #endregion

        #region Settings

        public HsbMap Map
        {
            get
            {
                if (map == null)
                {
                    map = new HsbMap();
                }
                return this.map;
            }
            protected set { this.map = value; }
        }

        public UnitSystem TargetUnitSystem
        {
            get
            {
                // Falls back to an empty map when the entry is missing, and converts whatever is
                // found into a UnitSystem.
                return Map.Get<HsbMap>("TargetUnitSystem", new HsbMap()).ToUnitSystem();
            }
            set 
            {
                Map["TargetUnitSystem"] = value.ToMap(); 
                this.OnPropertyChanged(this, new PropertyChangedEventArgs("TargetUnitSystem"));
            }
        }

        public UnitSystem CurrentUnitSystem
        {
            get
            {
                return new UnitSystem(Map.UnitSystem.LengthUnit, Map.UnitSystem.AngleUnit);
            }
        }

        public void Convert(UnitSystem unitSystem)
        {
            Map.Convert(unitSystem);
            // "All" tells listeners that any value may have changed, since Convert can rewrite
            // every entry.
            OnPropertyChanged(this, new PropertyChangedEventArgs("All"));
        }

        public virtual string GetMapFileName 
        { 
            get 
            {

                // If creating the folder failed, the folder name is "", so the result is just
                // "Settings.xml", which is relative to the working directory.
                return Path.Combine(this.GetSettingsFolderName(), 
                    "Settings.xml");
            }
        }

        public bool Save()
        {
            string mapFileName = GetMapFileName;
            try
            {
                // Runs before the write, and its exceptions are caught like write errors, so a
                // failing hook makes Save return false without writing.
                this.BeforeSaveHook(mapFileName);
                this.Map.WriteToFile(mapFileName, FormatterEngineType.Xml);
                LogHelper.Log.Debug("Saving settings mapfile: " + mapFileName);
                errorMessage = string.Empty;
                return true;
            }
            catch (Exception ex)
            {
                LogHelper.Log.Error("Error saving multiwall settings: " + ex.Message);
                errorMessage = ex.ToString();
                return false;
            }
        }

        public virtual void BeforeSaveHook(string path)
        {
            
        }

        public virtual string GetSettingsFolderName()
        {
            string settingsFolder = Path.Combine(Environment.GetFolderPath(
                Environment.SpecialFolder.LocalApplicationData),
                    this.GetLocalApplicationDataSubFolder());
            if (!Directory.Exists(settingsFolder))
            {
                try
                {
                    Directory.CreateDirectory(settingsFolder);
                }
                catch (Exception ex)
                {
                    // An empty string marks the failure, and GetMapFileName still combines it into
                    // a relative path.
                    settingsFolder = "";
                    LogHelper.Log.Error("Error creating multiwall settings directory: " + ex.Message);
                }
            }
            return settingsFolder;
        }

        #endregion

        #region Load Save

        protected LoadSaveSettings LoadFromMapFile()
        {
            try
            {
                // Counted before anything changes, so this is the number of default entries.
                int numberOfDefaultMapEntries = this.Map.Count;
                string mapfile = this.GetMapFileName;
                if (!File.Exists(mapfile))
                {
                    return LoadSaveSettings.LoadedOnlyDefaultValues;
                }

                HsbMap savedSettingsMap = new HsbMap(mapfile, FormatterEngineType.Xml);
                // Compare count with saved version, if they are the same,
                // then we can conclude that we dont need to do anything
                // with the default settings anymore since the Settings file 
                // contains every entry.
                if (savedSettingsMap.Count == numberOfDefaultMapEntries)
                {
                    // Only the counts are compared, so a saved file with the same number of
                    // entries replaces the defaults wholesale, whatever keys it holds.
                    Map = savedSettingsMap;
                    errorMessage = string.Empty;
                    return LoadSaveSettings.LoadedFromSettingsFile;
                }
                // The saved settings map does not contain as many settings
                // as the default settings map. All the settings within the 
                // saved map override their correlated settings within the
                // default settings map.
                foreach (HsbMapEntry mapEntry in savedSettingsMap)
                {
                    int index = Map.Contains(mapEntry.Key);
                    // A saved value overrides a default only when the key exists and both entries
                    // have the same primitive type. Otherwise a clone of the saved entry is added.
                    if (index >= 0 && Map.GetMapEntry(index).GetMapPrimitiveType == mapEntry.GetMapPrimitiveType)
                    {
                        Map[index] = mapEntry.Value;
                    }
                    else
                    {
                        Map.Add(mapEntry.Clone() as HsbMapEntry);
                    }
                }
                errorMessage = string.Empty;
                return LoadSaveSettings.LoadedDefaultandOverrideSavedSettings;
            }
            catch (Exception ex)
            {
                LogHelper.Log.Error("Error loading settings file: " + ex.Message);
                errorMessage = ex.ToString();
                // Entries merged before the exception stay in Map, so the settings may be partly
                // overridden.
                return LoadSaveSettings.ErrorLoading;
            }
        }

        #endregion
        
        #region ICloneable Members

        public object Clone()
        {
            BaseSettings clone = this.CreateInstance();
            if (clone == null)
            {
                return null;
            }
            // The clone keeps the result of Map.Clone instead of the default map its own
            // constructor built.
            clone.Map = Map.Clone() as HsbMap;
            return clone;
        } 
        #endregion


    }
    
}
