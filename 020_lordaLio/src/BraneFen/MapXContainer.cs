using System;
using System.Collections.Generic;
using System.Linq;
using lordaLio.Collections;
using lordaLio.Geometry;

namespace lordaLio.BraneFen
{
    /// <summary>
    /// This holds one HsbMap per application, keyed by that map's name with case ignored.
    /// </summary>
    public class MapXContainer : IMapX, ICloneable, ITransformable
    {
        #region private fields

        private Dictionary<string, HsbMap> applicationMaps;
        public static readonly string MapXSetMapKey = "MapX[]";
        public static readonly string MapXMapKey = "MapX";
        public static readonly string MapXTagKey = "Hsb_Tag";

        #endregion

        // IMapX methods
        #region IMapX members

        /// <summary>
        /// Converts the object to <see cref="HsbMap"/>.
        /// </summary>
        /// <returns>The <see cref="HsbMap"/> that can be send between .NET and CAD.</returns>
        public HsbMap ToMap()
        {
            // Each entry is cloned so that editing the result does not change the container.
            var ret = new HsbMap(MapXSetMapKey);

            foreach (var k in this.ApplicationMaps)
            {
                ret.Add(MapXMapKey, k.Value.Clone() as HsbMap);
            }

            return ret;
        }


        /// <summary>
        /// Loads the the contents of the MapXContainer from the HsbMap.
        /// </summary>
        /// <param name="map">The HsbMap containing the MapX data.</param>
        public void FromMap(HsbMap map)
        {
            // The container is cleared before the null check, so a null map leaves it empty.
            this.ClearApplicationMaps();

            if (map == null)
            {
                return;
            }

            foreach (var mapx in map.GetEntries<HsbMap>(MapXMapKey))
            {
                // The application key is taken from each submap's own map name.
                this.SetSubMapX(mapx.GetMapName(), mapx);
            }
        }

        private Dictionary<string, HsbMap> ApplicationMaps
        {
            get
            {
                if (applicationMaps == null)
                {
                    // The dictionary is created lazily and ignores case. The callers also
                    // upper-case keys, so both mechanisms agree.
                    applicationMaps = new Dictionary<string, HsbMap>(StringComparer.OrdinalIgnoreCase);
                }
                return applicationMaps;
            }
            set
            {
                applicationMaps = value;
            }
        }


        /// <summary>
        /// Reports if the container contains any MapX Data. 
        /// </summary>
        /// <returns>Boolean value, whether the MapX Container contains MapX Data.</returns>
        public bool HasMapXData()
        {
            // This reads the field, not the property, so that asking does not create the
            // dictionary.
            if (applicationMaps == null)
            {
                return false;
            }

            if (applicationMaps.Count == 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Clears the container contents from al MapX Data.
        /// </summary>
        private void ClearApplicationMaps()
        {
            applicationMaps = null;
        }


        /// <summary>
        /// Retrieves a list of keys of all the SubMapX contained in the MapX Container. 
        /// </summary>
        /// <returns>The sorted names of the contained SubMapX.</returns>
        public string[] SubMapXKeys()
        {
            if (!HasMapXData())
            {
                return new string[0];
            }
            // The result is sorted by map name. The names keep their own casing, not the
            // upper-cased dictionary key.
            return ApplicationMaps.Values.Select(n => new { n, name = n.GetMapName() }).OrderBy(a => a.name).Select(a => a.name).ToArray();
        }


        /// <summary>
        /// Reports if this container contains MapX data for an application with the given Map key.
        /// </summary>
        /// <param name="key">The MapX key for the SubMapX (application)</param>
        /// <returns>Boolean value, whether the indicated SubMapX is contained.</returns>
        public bool ContainsMapX(string key)
        {
            if (!HasMapXData())
            {
                return false;
            }
            // A null key throws here when ToUpper is called.
            return ApplicationMaps.ContainsKey(key.ToUpper());
        }


        /// <summary>
        /// Attempts to retrieve MapX data for an application with the given Map key from this container.
        /// </summary>
        /// <param name="key">The MapX key for the SubMapX (application)</param>
        /// <param name="mapX">When the method returns, contains the retrieved SubMapX object, if found. Otherwise null, 
        /// e.g. when no SubMapX with the given key exists.</param>
        /// <returns>Boolean value, whether the indicated SubMapX was found.</returns>
        public bool TryGetMapX(string key, out HsbMap mapX)
        {
            if (!HasMapXData())
            {
                mapX = null;
                return false;
            }

            return ApplicationMaps.TryGetValue(key.ToUpper(), out mapX);
        }


        /// <summary>
        /// Gets the MapX data of an application with the given MapX key.
        /// </summary>
        /// <param name="key">The MapX key for the SubMapX (application)</param>
        /// <returns>The requested SubMapX</returns>
        public HsbMap SubMapX(string key)
        {
            if (!HasMapXData())
            {
                throw new KeyNotFoundException("MapX name not found.");
            }

            HsbMap subMapX;
            if (ApplicationMaps.TryGetValue(key.ToUpper(), out subMapX))
            {
                return subMapX;
            }
            throw new KeyNotFoundException("MapX name not found.");
        }


        /// <summary>
        /// Sets (creates or overwrites) the MapX data of an application with the given Map key.
        /// This method throws an exception if the MapX data is not valid or complete.
        /// Exceptions: Null reference exception: the passed subMap paramater was null.
        /// Application exception: the submap is no valid MapX SubMap. 
        /// </summary>
        /// <param name="key">The MapX key for the SubMapX (application)</param>
        /// <param name="subMap">The new MapX data</param>
        public void SetSubMapX(string key, HsbMap subMap)
        {

            // making sure that the map name is set correctly
            if (subMap.GetMapName() == null || !subMap.GetMapName().Equals(key, StringComparison.CurrentCultureIgnoreCase))
            {
                // The name is written into the caller's subMap itself before it is cloned, so the
                // passed map is modified.
                subMap.SetMapName(key);
            }

            // A clone is stored, so later changes to subMap do not reach the container. Its key is
            // forced to "MapX" so that ToMap emits uniform entries.
            var clonedMap = subMap.Clone() as HsbMap;
            clonedMap.Key = MapXMapKey;
            ApplicationMaps[key.ToUpper()] = clonedMap;
        }


        /// <summary>
        /// Removes the application with the given Map key from the container, if existent.
        /// </summary>
        /// <param name="key">The MapX key for the SubMapX (application)</param>
        /// <returns>Boolean value, whether the indicated SubMapX was found and removed.</returns>
        public bool RemoveSubMapX(string key)
        {
            if (!HasMapXData())
            {
                return false;
            }

            return ApplicationMaps.Remove(key.ToUpper());
        }

        #endregion

        #region ICloneable Members

        /// <summary>
        /// Clones an object (MapXContainer) that already exists.
        /// </summary>
        /// <returns>New MapX Object.</returns>
        public object Clone()
        {
            // Cloning is a round trip through ToMap and FromMap, and both steps clone each submap.
            var nativeMap = ToMap();
            var newContainer = new MapXContainer();
            newContainer.FromMap(nativeMap);

            return newContainer;
        }

        #endregion

        #region ITransformable Members

        /// <summary>
        /// Transforms this instance by the given transformation matrix.
        /// </summary>
        /// <param name="csTrans">A coordinate transformation matrix.</param>
        public void TransformBy(CoordSys csTrans)
        {
            foreach (var map in this.ApplicationMaps)
                map.Value.TransformBy(csTrans);
        }

        /// <summary>
        /// Translates this instance by the given translation vector.
        /// </summary>
        /// <param name="vecTranslate">The translation vector.</param>
        public void TransformBy(Vector3d vecTranslate)
        {
            foreach (var map in this.ApplicationMaps)
                map.Value.TransformBy(vecTranslate);
        }

        #endregion

        /// <summary>
        /// Loads the MapX data from a map file and moves its tags into the given tag container. The tags are removed from the MapX data, the other MapX data stays unchanged.
        /// </summary>
        /// <param name="map">The map file to retrieve the MapX data and tags from.</param>
        /// <param name="tagContainer">The tag container receiving the retrieved tags.</param>
        public void FromMapIncludingTags(HsbMap map, TagContainer tagContainer)
        {
            // The MapX data is expected in the "MapX[]" submap of map. Tags are taken out
            // afterwards, so they never stay in this container.
            this.FromMap(map.GetMap("MapX[]"));
            RetrieveAndRemoveTagsFromMapX(this, tagContainer);
        }

        /// <summary>
        /// Converts the object to <see cref="HsbMap"/>.
        /// </summary>
        /// <param name="mapXContainer">The mapxContainer rendered as HsbMap.</param>
        /// <param name="tagContainer">The tagContainer containng any Tags to convert.</param>
        /// <returns>The <see cref="HsbMap" /> that can be send between .NET and CAD.</returns>
        public static HsbMap AsMapIncludingTags(MapXContainer mapXContainer, TagContainer tagContainer)
        {
            // The result stays null when there is neither MapX data nor any tag.
            HsbMap innerMap = null;

            // Get Map for the MapXContainer
            if (mapXContainer != null && mapXContainer.HasMapXData())
            {
                innerMap = mapXContainer.ToMap();
            }

            // Check if the tags can be attached
            if (tagContainer == null)
            {
                return innerMap;
            }

            var tags = tagContainer.Tags().ToList();
            if (!tags.Any())
            {
                return innerMap;
            }


            // Generate the MapXTags HsbMap
            var mapXTagData = new HsbMap();
            foreach (var tag in tags)
            {
                mapXTagData.Add("Tag", tag);
            }
            // The "Hsb_Tag" map name is what RetrieveAndRemoveTagsFromMapX looks for when reading
            // the tags back.
            mapXTagData.SetMapName(MapXTagKey);

            if (innerMap == null)
            {
                innerMap = new HsbMap(MapXSetMapKey);
            }
            HsbMap alreadyAddedMapXTagData;
            // Any tag submap already present is replaced, so the result holds at most one.
            if (innerMap.TryGetNamedMap(MapXMapKey, MapXTagKey, out alreadyAddedMapXTagData))
            {
                innerMap.Remove(alreadyAddedMapXTagData);
            }


            innerMap.Add(MapXMapKey, mapXTagData);
            return innerMap;
        }

        /// <summary>
        /// Gets the Tag names stored in an IMapX implementing carrier object.
        /// </summary>
        /// <param name="carrierMapX">The IMapx implementing object that contains the MapXData from which the tags are extracted</param>
        /// <returns>The list of tags which are containd in the passed carrier object. </returns>
        public static TagContainer GetAndRemoveTagsFromMapX(IMapX carrierMapX)
        {
            var tags = new TagContainer();
            RetrieveAndRemoveTagsFromMapX(carrierMapX, tags);

            return tags;
        }


        /// <summary>
        /// Tags are appended to tagContainer, which is not cleared. Duplicates are handled by
        /// whatever AddTag does.
        /// </summary>
        public static void RetrieveAndRemoveTagsFromMapX(IMapX carrierMapX, TagContainer tagContainer)
        {
            if (carrierMapX.ContainsMapX(MapXTagKey))
            {
                foreach (var tag in carrierMapX.SubMapX(MapXTagKey).GetEntries<string>("Tag"))
                {
                    tagContainer.AddTag(tag);
                }

                // Remove the tags from the carrier completely.
                carrierMapX.RemoveSubMapX(MapXTagKey);
            }
        }
    }
}
