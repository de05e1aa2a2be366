/*
 * Maps between the runtime types of ICsgPart and the map keys defined in CsgPartExt. When writing,
 * it tests the part's type and calls the typed Add method in CsgPartExt. When reading, it either
 * matches a map's own key to a type or searches a parent for a child map under each type key in
 * turn. Every key comparison is ordinal and ignores case.
 */
using System;

using
    lordaLio.Collections;
using lordaLio.Geometry.CSGBody;
using lordaLio.Geometry;

namespace briraZo.CSGBody
{
    static class CsgPartFactory
    {
        /// <summary>
        /// The test is case-insensitive, so a key "csgquader" also counts as a quader part.
        /// </summary>
        internal static bool KeyIdentifiesCsgPart(HsbMap map)
        {
            if (string.Compare(map.Key, CsgPartExt.CsgBodyMapKey, StringComparison.OrdinalIgnoreCase) == 0 ||
            string.Compare(map.Key, CsgPartExt.CsgQuaderMapKey, StringComparison.OrdinalIgnoreCase) == 0 ||
            string.Compare(map.Key, CsgPartExt.CsgCylinderMapKey, StringComparison.OrdinalIgnoreCase) == 0 ||
            string.Compare(map.Key, CsgPartExt.CsgExtrudedPolygonMapKey, StringComparison.OrdinalIgnoreCase) == 0 ||
            string.Compare(map.Key, CsgPartExt.CsgBrepMapKey, StringComparison.OrdinalIgnoreCase) == 0)
                return true;

            return false;
        }

        /// <summary>
        /// A null part, or a part of any other type, fails every is test and adds nothing, without
        /// raising an error.
        /// </summary>
        internal static void AddToMap(HsbMap map, string strName, ICsgPart part, TransformationType tt)
        {
            if (part is CsgBody)
            {
                CsgPartExt.AddCsgBody(map, strName, part as CsgBody, tt);
            }
            else if (part is CsgQuader)
            {
                CsgPartExt.AddCsgQuader(map, strName, part as CsgQuader, tt);
            }
            else if (part is CsgCylinder)
            {
                CsgPartExt.AddCsgCylinder(map, strName, part as CsgCylinder, tt);
            }
            else if (part is CsgExtrudedPolygon)
            {
                CsgPartExt.AddCsgExtrudedPolygon(map,strName, part as CsgExtrudedPolygon, tt);
            }
            else if (part is CsgBrep)
            {

                CsgPartExt.AddCsgBrep(map, strName, part as CsgBrep, tt);
            }
        }

        /// <summary>
        /// A null or empty name means a lookup by key alone. Any other name also has to match the
        /// name the child map was tagged with.
        /// </summary>
        internal static HsbMap GetNamedMapOrDefault(HsbMap map, string strKey, string strName)
        {
            if (string.IsNullOrEmpty(strName))
                return map.Get<HsbMap>(strKey);
            else
                return map.GetNamedMap(strKey, strName);
        }

        /// <summary>
        /// The map's own key decides which helper is used. If that helper fails, the method returns
        /// false without trying other types. A map whose key is not a part key returns false with
        /// iBody null.
        /// </summary>
        internal static bool GetCgsPartFromMe(HsbMap map, out ICsgPart iBody)
        {
            iBody = null;
            if (string.Compare(map.Key, CsgPartExt.CsgBodyMapKey, StringComparison.OrdinalIgnoreCase) == 0)
            {
                CsgBody body;
                bool success = CsgBodyHelper.TryGetCsgBodyContent(map, out body);
                // iBody is set only on success, so on failure it stays null from the initial
                // assignment.
                if (success)
                    iBody = body;
                return success;
            }
            if (string.Compare(map.Key, CsgPartExt.CsgQuaderMapKey, StringComparison.OrdinalIgnoreCase) == 0)
            {
                CsgQuader body;
                bool success = CsgQuaderHelper.TryGetCsgQuaderContent(map, out body);
                if (success)
                    iBody = body;
                return success;
            }
            if (string.Compare(map.Key, CsgPartExt.CsgCylinderMapKey, StringComparison.OrdinalIgnoreCase) == 0)
            {
                CsgCylinder body;
                bool success = CsgCylinderHelper.TryGetCsgCylinderContent(map, out body);
                if (success)
                    iBody = body;
                return success;
            }
            if (string.Compare(map.Key, CsgPartExt.CsgExtrudedPolygonMapKey, StringComparison.OrdinalIgnoreCase) == 0)
            {
                CsgExtrudedPolygon body;
                bool success = CsgExtrudedPolygonHelper.TryGetCsgExtrudedPolygonContent(map, out body);
                if (success)
                    iBody = body;
                return success;
            }
            if (string.Compare(map.Key, CsgPartExt.CsgBrepMapKey, StringComparison.OrdinalIgnoreCase) == 0)
            {
                CsgBrep body;
                bool success = CsgBrepHelper.TryGetCsgBrepContent(map, out body);
                if (success)
                    iBody = body;
                return success;
            }

            return false;
        }

        /// <summary>
        /// Children are searched in the order body, quader, cylinder, extruded polygon, brep. The
        /// first type that has a child map decides the result, even if reading it fails. For
        /// example, a body child that fails to read makes this return false even when a readable
        /// quader child also exists.
        /// </summary>
        internal static bool GetCgsPart(HsbMap map, string strName, out ICsgPart iBody)
        {
            iBody = null;
            HsbMap mapPart = GetNamedMapOrDefault(map, CsgPartExt.CsgBodyMapKey, strName);
            if (mapPart != null)
            {
                CsgBody body;
                bool success = CsgBodyHelper.TryGetCsgBodyContent(mapPart, out body);
                if (success)
                    iBody = body;
                return success;
            }
            mapPart = GetNamedMapOrDefault(map, CsgPartExt.CsgQuaderMapKey, strName);
            if (mapPart != null)
            {
                CsgQuader body;
                bool success = CsgQuaderHelper.TryGetCsgQuaderContent(mapPart, out body);
                if (success)
                    iBody = body;
                return success;
            }
            mapPart = GetNamedMapOrDefault(map, CsgPartExt.CsgCylinderMapKey, strName);
            if (mapPart != null)
            {
                CsgCylinder body;
                bool success = CsgCylinderHelper.TryGetCsgCylinderContent(mapPart, out body);
                if (success)
                    iBody = body;
                return success;
            }
            mapPart = GetNamedMapOrDefault(map, CsgPartExt.CsgExtrudedPolygonMapKey, strName);
            if (mapPart != null)
            {
                CsgExtrudedPolygon body;
                bool success = CsgExtrudedPolygonHelper.TryGetCsgExtrudedPolygonContent(mapPart, out body);
                if (success)
                    iBody = body;
                return success;
            }
            mapPart = GetNamedMapOrDefault(map, CsgPartExt.CsgBrepMapKey, strName);
            if (mapPart != null)
            {
                CsgBrep body;
                bool success = CsgBrepHelper.TryGetCsgBrepContent(mapPart, out body);
                if (success)
                    iBody = body;
                return success;
            }
            // Reaching here means no child map was found under any of the five keys.
            return false;
        }
    }
}
