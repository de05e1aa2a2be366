/*
 * Builds a SimpleBody from a map keyed "3D" whose entries list points, lines and faces as loose
 * values, optionally placing it with a coordinate system read from the parent map.
 * NewSimpleBodyFromMap3D walks the entries by index and parses numbers with an en-GB format, and
 * GetIntArray splits the index lists. GetSimpleBody ties these together with the key check and the
 * parent lookup.
 */
using lordaLio.Collections;
using lordaLio.Geometry;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace briraZo
{
    public class SimpleBodyAs3D
    {
        public const string SimpleBody3DMapKey = "3D";
		#region deprecated stuff
        private HsbMap MapParent { get; set; }
        private HsbMap MapThis { get; set; }
        /// <summary>
        /// A MapEntry that is not an HsbMap leaves MapThis null, so HasGeo returns false and
        /// GetSimpleBody returns null.
        /// </summary>
        public SimpleBodyAs3D(HsbMapEntry MapEntry, HsbMap MapParent)
        {
            this.MapThis = MapEntry as HsbMap;
            this.MapParent = MapParent;
        }
        public bool HasGeo()
        {
            if (MapThis == null) { return false; }
            // The third argument true makes the key comparison ignore case.
            if (string.Compare(MapThis.Key, SimpleBody3DMapKey, true) != 0) { return false; }
            return true;
        }
        public SimpleBody GetSimpleBody()
        {
            if (MapThis == null) { return null; }
            if (string.Compare(MapThis.Key, SimpleBody3DMapKey, true) != 0) { return null; }
            SimpleBody simpleBody = NewSimpleBodyFromMap3D(MapThis);
            // Without a parent, or when the parent's coordinate system cannot be read, the body's
            // CoordSys is left unchanged.
            if (this.MapParent == null)
                return simpleBody;
            CoordSys cs = GetCoordSysFromMap(this.MapParent);
            if (cs != null)
                simpleBody.CoordSys = cs;
            return simpleBody;
        }

        /// <summary>
        /// Takes the origin from ptCen when present, otherwise from ptCenSolid, together with the
        /// parent's three axis vectors; any exception during these reads yields null.
        /// </summary>
        private static CoordSys GetCoordSysFromMap(HsbMap parentMap)
        {
            try
            {
                Point3d pnt = parentMap.GetPoint3d("ptCenSolid");
                pnt = parentMap.Get("ptCen", pnt);
                Vector3d vX = parentMap.GetVector3d("vecX");
                Vector3d vY = parentMap.GetVector3d("vecY");
                Vector3d vZ = parentMap.GetVector3d("vecZ");
                return new CoordSys(pnt, vX, vY, vZ);
            }
            catch { return null; }
        }

        /// <summary>
        /// en-GB uses '.' as the decimal separator, so values such as "1.5" parse the same whatever
        /// the current culture is.
        /// </summary>
        private static NumberFormatInfo formatInfo = CultureInfo.GetCultureInfo("en-GB").NumberFormat;

        /// <summary>
        /// Splits on ';' and skips blank parts, so "0;1;2;" gives {0,1,2}; a non-numeric part makes
        /// Convert.ToInt32 throw.
        /// </summary>
        public static int[] GetIntArray(string line)
        {
            List<int> intList = new List<int>();
            foreach (string s in line.Split(new Char[] { ';' }))
            {
                if (s.Trim() != string.Empty)
                    intList.Add(Convert.ToInt32(s));
            }
            int[] retInt = new int[intList.Count];
            intList.CopyTo(retInt);
            return retInt;
        }

        public static SimpleBody NewSimpleBodyFromMap3D(HsbMap map3D)
        {
            Point3dCollection pnts = new Point3dCollection();
            Indices lines = new Indices();
            Indices faces = new Indices();
            List<int> bridgePnts = new List<int>();
            // Keys are compared upper-cased. A "U" entry holds X, and the next three entries by
            // index hold Y, Z and a flag whose text "1" marks the point as bridging; those
            // following entries do nothing in the switch unless their own keys match a case.
            for (int i = 0; i < map3D.Count; i++)
            {
                HsbMapEntry mapEntry = map3D.GetMapEntry(i);
                switch (mapEntry.Key.ToUpper())
                {
                    case "U":
                        Point3d pnt = new Point3d(Convert.ToDouble(mapEntry.Value, formatInfo), Convert.ToDouble(map3D[i + 1], formatInfo), Convert.ToDouble(map3D[i + 2], formatInfo));
                        pnts.Add(pnt);
                        if (((Object)map3D[i + 3]).ToString() == "1")
                            bridgePnts.Add(pnts.Count - 1);
                        break;
                    case "LINE":
                        int[] lin = GetIntArray(((Object)mapEntry.Value).ToString());
                        // Only the first two indices of a line are kept.
                        lines.Add(new int[] { lin[0], lin[1] });
                        break;
                    case "FACE":
                        int[] faceInt = GetIntArray(((Object)mapEntry.Value).ToString());
                        // A face with fewer than three indices is dropped.
                        if (faceInt.Length >= 3)
                            faces.Add(faceInt);
                        break;
                }
            }
            SimpleBody res = new SimpleBody(pnts, faces, lines);
            // Bridging flags refer to positions in pnts, so they are set only after the body has
            // been built from that collection.
            foreach (int kpnt in bridgePnts)
                res.SetIsBridgingPoint(kpnt, true);
            return res;
        }

        #endregion
    }
}
