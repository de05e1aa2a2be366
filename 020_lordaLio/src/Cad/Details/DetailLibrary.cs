/*
 * Abstract base for detail libraries: subclasses create, list and save details and wall types,
 * while this class keeps name-keyed caches of both and the lookup and removal logic over them.
 * Each library also sets the static DefaultUnitSystem that DetailItem's parameterless constructor
 * reads, so constructing a library changes the units of items created afterwards.
 * InitialiseLibrary empties both caches for subclasses to refill.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using lordaLio.Collections;

namespace lordaLio.Cad.Details
{
	[Obsolete("The detail API have been moved to hsbDetails.dll")]
	public abstract class DetailLibrary
	{
        #region "Constructors"

        static DetailLibrary()
        {
            DetailLibrary.DefaultUnitSystem = new UnitSystem(LengthUnit.Millimeter, AngleUnit.Degrees);
        }

        /// <summary>
        /// Overwrites the static default as a side effect, so with several libraries the last one
        /// constructed decides the default. The parameterless overload resets it to millimetres and
        /// degrees.
        /// </summary>
        public DetailLibrary(UnitSystem unitSystem)
        {
            this.unitSystem = unitSystem;
            DetailLibrary.DefaultUnitSystem = unitSystem;
        }

        public DetailLibrary() : this(new UnitSystem(LengthUnit.Millimeter, AngleUnit.Degrees)) { }

        #endregion

        #region "Properties"
        public LengthUnit LengthUnit { get { return unitSystem.LengthUnit; } }
        public AngleUnit AngleUnit { get { return unitSystem.AngleUnit; } }
        #endregion

        #region "CacheAccessMethods"
        protected Dictionary<string, Detail> DetailCache
        {
            get { return detailCache; }
        }

        protected Dictionary<string, WallType> WallTypeCache
        {
            get { return wallTypeCache; }
        }

        protected UnitSystem UnitSystem
        {
            get { return unitSystem; }
            set { unitSystem = value; }
        }


        public static UnitSystem DefaultUnitSystem
        {
            get
            {
                // Recreates millimetres and degrees if the default has been set to null, so
                // readers never get null.
                if (defaultUnitSystem == null) {
                    defaultUnitSystem = new UnitSystem(LengthUnit.Millimeter, AngleUnit.Degrees);
                }
                return defaultUnitSystem;
            }
            set { defaultUnitSystem = value; }
        }

        #endregion 

        #region "Members"

        private static readonly System.Globalization.NumberFormatInfo numberFormat =
            System.Globalization.CultureInfo.GetCultureInfo("en-GB").NumberFormat;

        /// <summary>
        /// Detail names compare ignoring case, e.g. "Corner" and "CORNER" are one key. The wall
        /// type cache uses the default case-sensitive comparer, which is why its methods upper-case
        /// the name.
        /// </summary>
        private readonly Dictionary<string, Detail> detailCache = new Dictionary<string, Detail>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, WallType> wallTypeCache = new Dictionary<string, WallType>();

        private UnitSystem unitSystem;
        private static lordaLio.Collections.UnitSystem defaultUnitSystem;

        #endregion

        #region "PublicMethods"

        public abstract Detail CreateDetail(string name);
        public abstract WallType CreateWallType(string name);
        public abstract IEnumerable<WallType> WallTypes();
        public abstract void Save(Detail detail);
        public abstract IEnumerable<Detail> Details();
        public abstract void Save(WallType wallType);

        protected  virtual void InitialiseLibrary()
        {
            this.wallTypeCache.Clear();
            this.detailCache.Clear();
        }

        /// <summary>
        /// Looks up the upper-cased name, so GetWallType("ext") finds an entry stored under "EXT"
        /// but never one stored under "ext". A missing entry returns null, and a null name throws
        /// on ToUpper.
        /// </summary>
        public virtual WallType GetWallType(string type)
        {
            WallType wt;
            if (this.wallTypeCache.TryGetValue(type.ToUpper(), out wt)) return wt;
            return null;
        }

        public virtual bool ContainsDetail(string name)
        {
            if (detailCache.ContainsKey(name)) return true;
            else { return false; }
        }

        public virtual void RemoveDetail(string name)
        {
            if (!ContainsDetail(name)) { return;}
            if (detailCache.ContainsKey(name)) { detailCache.Remove(name); }
        }
        public virtual void RemoveWallType(string name)
        {
            if (!ContainsWallType(name)) { return; }
            if (wallTypeCache.ContainsKey(name.ToUpper())) { wallTypeCache.Remove(name.ToUpper()); }
        }

        /// <summary>
        /// Returns null rather than throwing when no detail has that name.
        /// </summary>
        public virtual Detail GetDetail(string name)
        {
            Detail d;
            if (this.detailCache.TryGetValue(name, out d)) return d;
            return null;
        }

        public virtual bool ContainsWallType(string name)
        {
            if (wallTypeCache.ContainsKey(name.ToUpper())) return true;
            else { return false; }
        }
        #endregion


	}
}
