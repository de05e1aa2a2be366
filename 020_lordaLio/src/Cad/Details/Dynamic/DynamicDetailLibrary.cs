/*
 * Stores dynamic details and wall types as XML map files in one folder, with details as name.ddt
 * and wall types as name.wty. Every lookup asks the base library's caches first and only then
 * reads the file, adding what it loads to DetailCache, or to WallTypeCache under the upper-cased
 * name. ContainsDetail and ContainsWallType load into the cache as a side effect. Save writes the
 * file and refreshes the cache, and the Remove methods clear the base entry and delete the file.
 */
namespace lordaLio.Cad.Details.Dynamic
{
    using Det;
    using Formatters;
    using lordaLio.Collections;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;

    [Obsolete("The detail API have been moved to hsbDetails.dll")]
    public class DynamicDetailLibrary : DetailLibrary
    {
        /// <summary>
        /// Folder holding the .ddt and .wty files; every file operation combines names with it.
        /// </summary>
        private string stickframePath;

        public DynamicDetailLibrary()
        {
        }

        public DynamicDetailLibrary(Collections.UnitSystem unitSystem)
            : base(unitSystem)
        {
        }

        public DynamicDetailLibrary(string stickframePath, UnitSystem unitSystem)
            : base(unitSystem)
        {
            this.stickframePath = stickframePath;
        }

        /// <summary>
        /// Constructors assign the field directly, so unlike the StickFramePath setter they do not
        /// call InitialiseLibrary.
        /// </summary>
        public DynamicDetailLibrary(string stickframePath) : this()
        {
            this.stickframePath = stickframePath;
        }

        public override WallType CreateWallType(string name)
        {
            return new DetWallType(name) { Library = this };
        }

        public string StickFramePath
        {
            get
            {
                return this.stickframePath;
            }
            set
            {
                this.stickframePath = value;
                // Changing the folder reinitialises the library through the base
                // InitialiseLibrary.
                this.InitialiseLibrary();
            }
        }

        public override Detail CreateDetail(string name)
        {
            return new DynamicDetail(this, name);
        }

        /// <summary>
        /// The folder is listed only when enumeration starts, and each file name without its
        /// extension goes through GetWallType, so a cached entry wins over the file.
        /// </summary>
        public override IEnumerable<WallType> WallTypes()
        {
            foreach (string file in Directory.GetFiles(this.stickframePath, "*.wty"))
            {
                yield return this.GetWallType(Path.GetFileNameWithoutExtension(file));
            }
        }
 
        /// <summary>
        /// Returns null when the file is missing; otherwise the wall type takes its name from the
        /// file name and replaces any cache entry under the upper-cased name.
        /// </summary>
        protected WallType LoadWallType(string type)
        {
            string path = Path.Combine(this.stickframePath, type + ".wty");

            if (!File.Exists(path))
            {
                return null;
            }

            string fileName = Path.GetFileNameWithoutExtension(path);
            HsbMap map = new HsbMap(path, FormatterEngineType.Xml);

            WallType wallType = new DetWallType(fileName, map, this.UnitSystem);
            wallType.Library = this;

            this.WallTypeCache[wallType.Name.ToUpper()] = wallType;

            return wallType;
        }

        public override bool ContainsDetail(string name)
        {
            if (base.ContainsDetail(name))
            {
                return true;
            }

            string path = Path.Combine(this.stickframePath, name + ".ddt");

            if (File.Exists(path))
            {
                // Loads the file into DetailCache so that a following GetDetail is served from the
                // cache.
                this.GetDetail(name);
                return true;
            }

            return false;
        }

        public override void RemoveDetail(string name)
        {
            base.RemoveDetail(name);
            string path = Path.Combine(this.stickframePath, name + ".ddt");

            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }

        public override void RemoveWallType(string name)
        {
            base.RemoveWallType(name);
            string path = Path.Combine(this.stickframePath, name + ".wty");

            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }

        public override void Save(Detail detail)
        {
            // Anything other than a DynamicDetail is ignored, with no file written and nothing
            // cached.
            DynamicDetail dyndetail = detail as DynamicDetail;

            if (dyndetail == null)
            {
                return;
            }

            dyndetail.Library = this;
            string path = Path.Combine(this.stickframePath, dyndetail.Name + ".ddt");
            HsbMap map = dyndetail.ToMap();
            // The map is converted to this library's unit system before it is written; Save for
            // wall types writes without this conversion.
            map.Convert(this.UnitSystem);
            map.WriteToFile(path, FormatterEngineType.Xml);
            // The cache key is the name as given, whereas WallTypeCache uses upper case.
            this.DetailCache[detail.Name] = (Detail)dyndetail;
        }

        public override Detail GetDetail(string name)
        {
            Detail detail = base.GetDetail(name);

            if (detail != null)
            {
                return detail;
            }

            string path = Path.Combine(this.stickframePath, name + ".ddt");

            if (!File.Exists(path))
            {
                return null;
            }

            detail = LoadDetail(path);

            return detail;
        }

        public override WallType GetWallType(string type)
        {
            WallType wallType = base.GetWallType(type);

            if (wallType != null)
            {
                return wallType;
            }

            wallType = this.LoadWallType(type);

            return wallType;
        }

        /// <summary>
        /// Lists the folder lazily and resolves each file through GetDetail, so an entry already
        /// cached is returned instead of being read again.
        /// </summary>
        public override IEnumerable<Detail> Details()
        {
            foreach (string file in Directory.GetFiles(this.stickframePath, "*.ddt"))
            {
                yield return GetDetail(Path.GetFileNameWithoutExtension(file));
            }
        }

        private Detail LoadDetail(string path)
        {
            HsbMap map = new HsbMap(path, FormatterEngineType.Xml);
            Detail dynamicDetail = new DynamicDetail(Path.GetFileNameWithoutExtension(path), map,this.UnitSystem, this);

            this.DetailCache[dynamicDetail.Name] = dynamicDetail;

            return dynamicDetail;
        }

        public override bool ContainsWallType(string name)
        {
            if (base.ContainsWallType(name))
            {
                return true;
            }

            string path = Path.Combine(this.stickframePath, name + ".wty");

            if (File.Exists(path))
            {
                this.LoadWallType(name);
                return true;
            }

            return false;
        }

        public override void Save(WallType wallType)
        {
            DetWallType type = wallType as DetWallType;

            if (type == null)
            {
                return;
            }

            wallType.Library = this;

            string path = Path.Combine(this.stickframePath, wallType.Name + ".wty");
            type.ToMap().WriteToFile(path, FormatterEngineType.Xml);
            this.WallTypeCache[wallType.Name.ToUpper()] = wallType;
        }

        /// <summary>
        /// Rewrites the file in place, lower-casing the first line and every second line after it
        /// (first, third, fifth and so on) and keeping the others unchanged; the output is written
        /// with Encoding.Default.
        /// </summary>
        private void ConvertKeysToLower(string filename)
        {
            string contents = string.Empty;
            using (StreamReader reader = new StreamReader(new FileStream(filename, FileMode.Open, FileAccess.Read)))
            {
                contents = reader.ReadToEnd();
            }

            using (StreamWriter writer = new StreamWriter(filename, false, Encoding.Default))
            {
                using (var sreader = new StringReader(contents))
                {
                    string line = string.Empty;
                    bool fieldLine = true;

                    while ((line = sreader.ReadLine()) != null)
                    {
                        if (fieldLine)
                        {
                            line = line.ToLower();
                        }

                        writer.WriteLine(line);

                        fieldLine = !fieldLine;
                    }

                    sreader.Close();
                }
                writer.Close();
            }
        }
    }
}
