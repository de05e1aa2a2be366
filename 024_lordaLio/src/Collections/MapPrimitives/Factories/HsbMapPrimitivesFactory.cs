/*
 * Creates map entries. One overload turns a ValidTypes value into a blank entry of the matching
 * class, and the others wrap a given key and value in the entry class for that value's type. Extra
 * arguments pick variants: handle versus plain string, a unit type for doubles, or how a point,
 * vector, polyline or profile reacts to transformation. The HsbMap overloads create nothing; they
 * stamp the key, and optionally the map type, onto the map passed in and return that same
 * instance.
 */
using System;
using lordaLio.Collections.Tools;
using lordaLio.Geometry;


namespace lordaLio.Collections.MapPrimitives.Factories
{
    internal sealed class HsbMapPrimitivesFactory
    {
        /// <summary>
        /// Every entry built here has an empty key and a neutral value: 0.0 as a length, 0, empty
        /// text, zero point and vector, newly constructed geometry objects, or millimetres for the
        /// unit entry. Any ValidTypes value without a case, such as Null, ends in the
        /// ArgumentException.
        /// </summary>
        internal static HsbMapEntry GetDataEntry(ValidTypes mapPrimitiveType)
        {
            switch (mapPrimitiveType)
            {
                case ValidTypes.Double:
                    return new HsbDoubleMapEntry("", 0.0, UnitType.Length);
                case ValidTypes.Handle:
                    return new HsbHandleMapEntry("", "");
                case ValidTypes.HsbMap:
                    return new HsbMap();
                case ValidTypes.Int32:
                    return new HsbInt32MapEntry("", 0);
                case ValidTypes.Key:
                    return new HsbKeyMapEntry("");
                case ValidTypes.PLine:
                    return new HsbPLineMapEntry("", new PLine());
                case ValidTypes.Point3d:
                    return new HsbPoint3dMapEntry("", Point3d.Zero);
                case ValidTypes.Point3dCollection:
                    // The new point collection is tagged with SpaceType.Point3d.
                    return new HsbPoint3dCollectionMapEntry("", new Point3dCollection(), SpaceType.Point3d);
                case ValidTypes.String:
                    return new HsbStringMapEntry("", "");
                case ValidTypes.Vector3d:
                    return new HsbVector3dMapEntry("", Vector3d.Zero);
                case ValidTypes.Unit:
                    // The unit entry takes no key; its constructor always gives it an empty one.
                    return new HsbUnitMapEntry(UnitsOfMeasurement.Millimeter);
                case ValidTypes.PlaneProfile:
                    return new HsbPlaneProfileMapEntry("", new lordaLio.Geometry.PlaneProfile());
                default:
                    throw new ArgumentException("HsbMapPrimitivesFactory.GetDataEntry cannot find primitive for " + mapPrimitiveType.ToString());
            }
        }

        internal static HsbMapEntry GetDataEntry(string key, int entry)
        {
            return new HsbInt32MapEntry(key, entry);
        }

        internal static HsbMapEntry GetDataEntry(string key)
        {
            return new HsbKeyMapEntry(key);
        }

        /// <summary>
        /// isHandle chooses a handle entry; otherwise the text is stored as an ordinary string
        /// entry.
        /// </summary>
        internal static HsbMapEntry GetDataEntry(string key, string entry, bool isHandle)
        {
            if (isHandle)
            {
                return new HsbHandleMapEntry(key, entry);
            }
            else
            {
                return new HsbStringMapEntry(key, entry);
            }
        }

        internal static HsbMapEntry GetDataEntry(string key, double entry, UnitType unitType)
        {
            return new HsbDoubleMapEntry(key, entry, unitType);
        }

        /// <summary>
        /// Changes the passed map's own Key, so a map passed twice keeps only the last key.
        /// </summary>
        internal static HsbMapEntry GetDataEntry(string key, HsbMap entry)
        {
            if (entry == null)
            {
                throw new NullReferenceException("HsbMapPrimitivesFactory.GetDataEntry HsbMap instance cannot be null");
            }
            else
            {
                entry.Key = key;
                return entry;
            }
        }

        /// <summary>
        /// Same as the overload above, but also overwrites the map's MapType.
        /// </summary>
        internal static HsbMapEntry GetDataEntry(string key, HsbMap entry, MapType mapType)
        {
            if (entry == null)
            {
                throw new NullReferenceException("HsbMapPrimitivesFactory.GetDataEntry HsbMap instance cannot be null");
            }
            else
            {
                entry.Key = key;
                entry.MapType = mapType;
                return entry;
            }
        }

        internal static HsbMapEntry GetDataEntry(string key, Point3d entry)
        {
            return new HsbPoint3dMapEntry(key, entry);
        }

        /// <summary>
        /// The TransformationType overloads set how the entry reacts to transformation; the shorter
        /// overloads leave the entry class's default.
        /// </summary>
        internal static HsbMapEntry GetDataEntry(string key, Point3d entry, TransformationType transformationType)
        {
            return new HsbPoint3dMapEntry(key, entry, transformationType);
        }

        internal static HsbMapEntry GetDataEntry(string key, Vector3d entry)
        {
            return new HsbVector3dMapEntry(key, entry);
        }

        /// <summary>
        /// ScaleType decides whether the vector keeps its length under TransformBy and whether unit
        /// conversion rescales it.
        /// </summary>
        internal static HsbMapEntry GetDataEntry(string key, Vector3d entry, ScaleType scaleType)
        {
            return new HsbVector3dMapEntry(key, entry, scaleType);
        }

        internal static HsbMapEntry GetDataEntry(string key, PLine entry)
        {
            return new HsbPLineMapEntry(key, entry);
        }

        internal static HsbMapEntry GetDataEntry(string key, PLine entry, TransformationType transformationType)
        {
            return new HsbPLineMapEntry(key, entry, transformationType);
        }

        internal static HsbMapEntry GetDataEntry(string key, Point3dCollection entry, SpaceType spaceType)
        {
            return new HsbPoint3dCollectionMapEntry(key, entry, spaceType);
        }

        /// <summary>
        /// The bulges are passed to the entry along with the points; the shorter overload gives
        /// none.
        /// </summary>
        internal static HsbMapEntry GetDataEntry(string key, Point3dCollection entry, SpaceType spaceType, DoubleCollection bulges)
        {
            return new HsbPoint3dCollectionMapEntry(key, entry, spaceType, bulges);
        }

        /// <summary>
        /// As in the ValidTypes.Unit case, the entry gets an empty key.
        /// </summary>
        internal static HsbMapEntry GetDataEntry(UnitsOfMeasurement entry)
        {
            return new HsbUnitMapEntry(entry);
        }
        internal static HsbMapEntry GetDataEntry(string key, PlaneProfile entry)
        {
            return new HsbPlaneProfileMapEntry(key, entry);
        }

        internal static HsbMapEntry GetDataEntry(string key, PlaneProfile entry, TransformationType transformationType)
        {
            return new HsbPlaneProfileMapEntry(key, entry, transformationType);
        }
    }
}
