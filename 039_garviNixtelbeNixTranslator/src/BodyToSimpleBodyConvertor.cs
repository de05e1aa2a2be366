/*
 * Walks a nested HsbMap tree and rewrites, in place, every body entry whose body is not already a
 * SimpleBody into SimpleBody content under the key "SimpleBody", keeping the entry's map name.
 * DoIt hands the map to the recursive ConvertTheIBodies, which descends into every submap it did
 * not convert and returns true if any conversion happened at any depth.
 */
using briraZo;
using lordaLio.Collections;

namespace garviNix.telbeNixTranslator
{
    class BodyToSimpleBodyConvertor
    {
        public BodyToSimpleBodyConvertor() { }

        public bool DoIt(HsbMap map)
        {
            return ConvertTheIBodies(map);
        }

        /// <summary>
        /// Reads the body map before it is cleared: a "ptRelOrg" point entry makes the body
        /// Transformable, and its absence leaves it Fixed.
        /// </summary>
        static TransformationType GetTransformationTypeFromIBodyMap(HsbMap map)
        {
            TransformationType rc = TransformationType.Fixed;
            lordaLio.Geometry.Point3d ptRelOrg = lordaLio.Geometry.Point3d.Invalid;
            if (map.TryGet<lordaLio.Geometry.Point3d>("ptRelOrg", out ptRelOrg))
            {
                rc = TransformationType.Transformable;
            }

            return rc;
        }

        /// <summary>
        /// Returns false for a null map, and entries that are not maps are skipped.
        /// </summary>
        static bool ConvertTheIBodies(HsbMap map)
        {
            if (map == null)
                return false;

            bool retVal = false;
            using (IMapEnumerator enMap = map.GetEnumerator())
            {
                while (enMap.MoveNext())
                {
                    HsbMap submap = enMap.Current as HsbMap;
                    if (submap == null)
                        continue;

                    bool bDealt = false;
                    if (submap.MyKeyIdentifiesBody())
                    {
                        var ibody = submap.GetBodyFromMe();
                        if (ibody != null &&
                            false == (ibody is lordaLio.Geometry.SimpleBody))
                        {
                            // If no SimpleBody comes back, bDealt stays false and the submap is
                            // searched like any other map.
                            var simplebody = ibody.GetSimpleBody();
                            if (simplebody != null)
                            {
                                bDealt = true;                  // Don't do further processing for this bodyitem
                                retVal = true;                  // A result has been found

                                // Name and transformation are captured first because Clear drops
                                // every entry, including ptRelOrg.
                                string sThisMapName = submap.GetMapName();
                                var eTransformation = GetTransformationTypeFromIBodyMap(submap);

                                submap.Clear();
                                submap.SetMapName(sThisMapName);
                                submap.AddSimpleBodyContent(simplebody, eTransformation);
                                submap.Key = "SimpleBody";
                            }
                        }
                    }

                    if (bDealt == false)
                    {
                        bool recursiveCallResult = ConvertTheIBodies(submap);
                        retVal |= recursiveCallResult;
                    }
                }
            }

            return retVal;
        }
    } // class BodyToSimpleBodyConvertor
} // namespace garviNix.telbeNixTranslator
