using System;
using System.Collections.Generic;
using System.Linq;

using lordaLio.Collections;
using lordaLio.Geometry;
using lordaLio.Formatters.FormatterEngine;

namespace lordaLio.Formatters.TypeFormatters.Dxx
{
    /// <summary>
    /// Dxx type formatter for PlaneProfile.
    /// </summary>
    internal class DxxPlaneProfileTypeFormatter : DxxHsbMapTypeFormatter
    {
        // Builder object to create the PlaneProfile HsbMapEntry.
        private PlaneProfileBuilder builder;

        /// <summary>
        /// Gets the builder.
        /// </summary>
        /// <value>The builder.</value>
        private PlaneProfileBuilder Builder
        {
            get { return builder; }
        }

        /// <summary>
        /// Gets or sets the DXX GALVATEC map type formatter.
        /// </summary>
        /// <value>The DXX GALVATEC map type formatter.</value>
        private DxxHsbMapTypeFormatter DxxHsbMapTypeFormatter { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DxxPlaneProfileTypeFormatter"/> class.
        /// </summary>
        /// <param name="map">The map.</param>
        /// <param name="formatterEngine">The formatter engine.</param>
        public DxxPlaneProfileTypeFormatter(HsbMap map, IFormatterEngine formatterEngine)
            : base(map, formatterEngine)
        {
            this.builder = new PlaneProfileBuilder();

            this.DxxHsbMapTypeFormatter = FormatterFactory.CreateTypeFormatter(map, formatterEngine, FormatterEngineType.Dxx, ValidTypes.HsbMap) as DxxHsbMapTypeFormatter;
        }

        #region DxxTypeFormatter Methods

        /// <summary>
        /// Entries the out.
        /// </summary>
        public override void EntryOut()
        {
            // Initial value only; GetPlaneProfile overwrites it through the out parameter.
            var transformationType = TransformationType.Transformable;

            //Get PlaneProfile and it's transformation type.
            var planeProfile = GetMap().GetPlaneProfile(PositionInMap, out transformationType);

            //Get the PlaneProfile Key from the map.
            var key = GetMap().KeyAt(PositionInMap);

            // The profile is turned into a nested map and then written by the general map
            // formatter, so both directions share one record layout.
            HsbMap map = EntryOut(key, planeProfile, transformationType);

            this.DxxHsbMapTypeFormatter.EntryOut(map);
        }

        /// <summary>
        /// Convert the specified PlaneProfile to HsbMap
        /// </summary>
        /// <param name="key">The Key</param>
        /// <param name="planeProfile">The PlaneProfile</param>
        /// <param name="transformationType">Type of the transformation.</param>
        /// <exception cref="System.NullReferenceException">PlaneProfile Coordsys cannot be null. DxxPlaneProfileTypeFormatter</exception>
        /// <exception cref="System.NullReferenceException">Plane Profile Coordsys cannot be null. DxxPlaneProfileTypeFormatter</exception>
        private HsbMap EntryOut(string key, PlaneProfile planeProfile, TransformationType transformationType)
        {
            // Despite the message text, this guards a missing profile itself; the next check
            // guards its frame.
            if (planeProfile == null)
            {
                throw new NullReferenceException("PlaneProfile Coordsys cannot be null. DxxPlaneProfileTypeFormatter");
            }
            if (planeProfile.CoordSys == null)
            {
                throw new NullReferenceException("Plane Profile Coordsys cannot be null. DxxPlaneProfileTypeFormatter");
            }

            // The record is always keyed PLANEPROFILE, which is what IsMyCode and EntryIn match on
            // reading.
            HsbMap galvatecMap = new HsbMap("PLANEPROFILE");

            //NOTE: If the PlaneProfile doesn't have a keyword use the key.
            if (!string.IsNullOrEmpty(key) && !AreKeywordsEqual(key, "PLANEPROFILE"))
            {
                galvatecMap.Add(key); //NOTE: It's not a LINE so it doesn't need quotes.
            }

            //Add the coordinate system.
            CoordSys coordSys = planeProfile.CoordSys;
            galvatecMap.Add("PTORG", coordSys.PtOrg);
            // The Z axis is written under VECN because reading treats it as the plane normal and
            // derives missing axes from it.
            galvatecMap.Add("VECN", coordSys.VecZ);
            galvatecMap.Add("VECX", coordSys.VecX);
            galvatecMap.Add("VECY", coordSys.VecY);

            // Add returns the index of the new entry, so Get fetches the stored child map to fill
            // in rather than relying on the local instance.
            HsbMap ringsEntries = galvatecMap.Get<HsbMap>(galvatecMap.Add("RING[]", new HsbMap()));

            //Add each of the rings.
            foreach (Ring ring in planeProfile.AllRings())
            {
                // Null rings are skipped, so the written ring count can be smaller than AllRings
                // yields.
                if (ring!=null)
                {
                    PLine pline = ring.PLine;
                    bool bIsVoid = ring.IsOpening;

                    HsbMap ringMap = ringsEntries.Get<HsbMap>(ringsEntries.Add("RING", new HsbMap()));

                    // The polyline is stored under an empty key; reading finds it by type, not by
                    // name.
                    ringMap.Add("", pline, transformationType);
                    // Stored as 1 or 0; reading treats any non-zero value as hollow.
                    ringMap.Add("BISVOID", (bIsVoid) ? 1 : 0);
                }
            }

            return galvatecMap;
        }

        /// <summary>
        /// Converts the HsbMap to the object it's mapped to.
        /// </summary>
        /// <returns><c>true</c> if the object was create from
        /// the attached HsbMap, <c>false</c> otherwise.</returns>
        public override bool EntryIn()
        {
            return MapObjectEntryIn("PLANEPROFILE");
        }

        /// <summary>
        /// Adds to a Map an Object that is formed from the information contained within the Map.
        /// Retrieve the object via. the EntryIn method.
        /// </summary>
        /// <returns><c>true</c> if the object was access from the given
        /// Map and attached to this type formatter.</returns>
        /// <param name="parentMap">The Map the object is added to.</param>
        /// <param name="key">The Key to access the Map with.</param>
        /// <param name="map">The Map to access the object from.</param>
        public override bool AddObjectFromMap(HsbMap parentMap, HsbMap map, string key)
        {
            //Convert the Map to a PlaneProfile
            if (!Builder.ConvertFromDxaList(map))
            {
                // On failure nothing is added to the parent map.
                return false;
            }

            if (string.IsNullOrEmpty(Builder.Key) )
            {
                // The shared Builder keeps state between calls, so a key read here persists until
                // the next conversion overwrites it.
                Builder.Key = key;
            }

            //Add the PlaneProfile to the map.
            parentMap.Add(Builder.Key, Builder.PlaneProfile, Builder.TransformationType);

            return true;
        }

        #endregion

        #region DxxHsbMapTypeFormatter Methods

        /// <summary>
        /// Determines whether the specified Key is a Key for this IDxxTypeFormatter class.
        /// </summary>
        /// <param name="key">The Key to be tested.</param>
        /// <returns>
        /// <c>true</c> if the specified Key is the Key for this Type; otherwise, <c>false</c>.
        /// </returns>
        protected internal override bool IsMyCode(string key)
        {
            return AreKeywordsEqual(key, "PLANEPROFILE");
        }

        /// <summary>
        /// Sets the value and key.
        /// </summary>
        /// <param name="key">The Key.</param>
        /// <param name="value">The Value.</param>
        /// <returns>
        ///   <c>true</c> if the value and key was accepted; <c>false</c> otherwise
        /// </returns>
        protected internal override bool SetValueAndKey(string key, string value)
        {
            // A plane profile is only read as a whole map, never from a single key and value pair.
            return false;
        }

        #endregion

        /// <summary>
        /// Converts a HsbMap to the PlaneProfile.
        /// </summary>
        /// <param name="map">The map.</param>
        /// <returns>System.Boolean.</returns>
        protected bool ConvertFromDxaList(HsbMap map)
        {
            // A fresh builder is used here, so its result does not touch the shared Builder used
            // by AddObjectFromMap.
            PlaneProfileBuilder planeProfileBuilder = new PlaneProfileBuilder();

            return planeProfileBuilder.ConvertFromDxaList(map);
        }


        /// <summary>
        /// Class to build a PlaneProfile Object.
        /// </summary>
        private class PlaneProfileBuilder
        {
            // The planeprofile.
            private PlaneProfile planeProfile;

            // The planeprofile key.
            private string key;

            // Type of the transformation.
            private TransformationType transformationType;

            /// <summary>
            /// Initializes a new instance of the <see cref="PlaneProfileBuilder"/> class.
            /// </summary>
            public PlaneProfileBuilder()
            {
                key = null;
                planeProfile = null;
            }

            /// <summary>
            /// Gets the plane profile.
            /// </summary>
            /// <value>The plane profile.</value>
            public PlaneProfile PlaneProfile
            {
                get { return planeProfile; }
            }

            /// <summary>
            /// Gets or sets the key.
            /// </summary>
            /// <value>The key.</value>
            public string Key
            {
                get { return key; }
                set { key = value; }
            }

            /// <summary>
            /// Gets the type of the transformation.
            /// </summary>
            /// <value>The type of the transformation.</value>
            public TransformationType TransformationType
            {
                get { return transformationType; }
            }

            /// <summary>
            /// Converts from a HsbMap to PlaneProfile.
            /// </summary>
            /// <param name="map">The HsbMap.</param>
            /// <returns>Returns true if the conversion succeeded</returns>
            public bool ConvertFromDxaList(HsbMap map)
            {
                // The first key entry becomes the profile key; AddObjectFromMap falls back to the
                // caller's key only when this is null or empty.
                key = map.GetFirstKeyEntry();

                Point3d position;
                Vector3d vecZ;
                // Origin and normal are required; without either the map is rejected and no
                // profile is built, so PlaneProfile keeps its previous value.
                if (!map.TryGet<Point3d>("PTORG", out position) || !map.TryGet<Vector3d>("VECN", out vecZ))
                {
                    return false;
                }

                planeProfile = new PlaneProfile();

                Vector3d vecX = Vector3d.Zero;
                Vector3d vecY = Vector3d.Zero;

                // Both in-plane axes must be present to be used; if either is missing, both are
                // derived from the normal, so a stored VECX is dropped when VECY is absent.
                if (!map.TryGet<Vector3d>("VECX", out vecX) || !map.TryGet<Vector3d>("VECY", out vecY))
                {
                    // Derived axes: VECX is some vector perpendicular to the normal and VECY is
                    // the normal crossed with it, giving a frame whose third axis is the normal.
                    vecX = vecZ.APerpendicularOne();
                    vecY = vecZ.CrossProduct(vecX);
                }

                Vector3d normal = vecZ;

                planeProfile.CoordSys = new CoordSys(position, vecX, vecY, normal);

                List<PLine> pLines = new List<PLine>();

                var rings = map.GetEntries<HsbMap>("RING[]");

                bool isTransformationTypeSet = false;

                // Each RING[] entry is a container whose children are individual RING maps,
                // matching the nesting written by EntryOut.
                for (int i = 0; i < rings.Count(); i++)
                {
                    //Convert each Plane and add it to the PlaneProfile.
                    rings.ElementAt(i).ForEach(entry =>
                    {
                        // Entries that are not maps or not keyed RING are skipped silently rather
                        // than failing the whole profile.
                        HsbMap dxaRing = entry as HsbMap;
                        if(dxaRing == null)
                        {
                            return;
                        }
                        if (!DxxFormatterEngine.AreKeywordsEqual(entry.Key, "RING"))
                        {
                            return;
                        }

                        int isVoidInt;
                        // A missing BISVOID reads as a solid ring; any non-zero value marks it
                        // hollow.
                        if (!dxaRing.TryGet<int>("BISVOID", out isVoidInt))
                        {
                            isVoidInt = 0;
                        }
                        PLine pLine;
                        int pLineIndex;
                        // A ring without a polyline is dropped, so the profile can end up with
                        // fewer rings than the record lists, or none.
                        if (dxaRing.TryGet<PLine>(out pLine, out pLineIndex))
                        {
                            // Only the first ring's transformation type is kept for the whole
                            // profile; later rings are assumed to share it.
                            if (!isTransformationTypeSet)
                            {
                                dxaRing.GetPLine(pLineIndex, out this.transformationType);
                                isTransformationTypeSet = true;
                            }

                            pLine.IsVoid = isVoidInt != 0;
                            pLines.Add(pLine);
                        }
                    });
                }

                // Rings are collected first and added afterwards, so the profile receives them in
                // record order once every ring has been read.
                for (int i = 0; i < pLines.Count; i++)
                {
                    PLine pLine = pLines[i];
                    planeProfile.Add(pLine);
                }

                return true;
            }
        }
    }
}
