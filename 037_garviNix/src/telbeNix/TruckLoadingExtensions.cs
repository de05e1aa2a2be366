/*
 * Converts coordinate systems, boxes, points and vectors to and from dynamic objects whose members
 * are named x, y and z. The reading methods walk key/value pairs, and each value must be a
 * string-keyed dictionary of coordinates. The writing methods build an ExpandoObject or an
 * anonymous object from the geometry's own values. A small string helper picks one side of a
 * colon-separated reference.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using lordaLio.Geometry;

namespace garviNix.telbeNix {

    public static class TruckLoadingExtensions {
        
        /// <summary>
        /// Keys other than ptOrg, vecX, vecY and vecZ are skipped, so an absent key leaves that
        /// property as it was.
        /// </summary>
        public static void FromObject(this CoordSys coordSys, dynamic data) {
            if (data == null)
                return;
            foreach (var item in data) {
                // A missing x, y or z entry stays 0, so {"x": 2} becomes (2, 0, 0).
                double x = 0;
                double y = 0;
                double z = 0;
                var key = item.Key;
                var value = item.Value;
                if (((IDictionary<string, object>)value).ContainsKey("x"))
                    x = value["x"];
                if (((IDictionary<string, object>)value).ContainsKey("y"))
                    y = value["y"];
                if (((IDictionary<string, object>)value).ContainsKey("z"))
                    z = value["z"];
                if (key == "ptOrg")
                    coordSys.PtOrg = new Point3d(x, y, z);
                else if (key == "vecX")
                    coordSys.VecX = (Vector3d)new Point3d(x, y, z);
                else if (key == "vecY")
                    coordSys.VecY = (Vector3d)new Point3d(x, y, z);
                else if (key == "vecZ")
                    coordSys.VecZ = (Vector3d)new Point3d(x, y, z);
            }
        }

        public static object ToObject(this CoordSys coordSys) {
            dynamic CoordSys = new ExpandoObject();
            CoordSys.ptOrg = coordSys.PtOrg.ToObject();
            CoordSys.vecX = coordSys.VecX.ToObject();
            CoordSys.vecY = coordSys.VecY.ToObject();
            CoordSys.vecZ = coordSys.VecZ.ToObject();
            return CoordSys;
        }

        public static void FromObject(this Quader quader, dynamic data) {
            if (data == null)
                return;
            // The Invalid starting values record whether both corners were found, and the size
            // changes only when both were present.
            var min = Point3d.Invalid;
            var max = Point3d.Invalid;
            foreach (var item in data) {
                double x = 0;
                double y = 0;
                double z = 0;
                var key = item.Key;
                var value = item.Value;
                if (((IDictionary<string, object>)value).ContainsKey("x"))
                    x = value["x"];
                if (((IDictionary<string, object>)value).ContainsKey("y"))
                    y = value["y"];
                if (((IDictionary<string, object>)value).ContainsKey("z"))
                    z = value["z"];
                if (key == "min")
                    min = new Point3d(x, y, z);
                else if (key == "max")
                    max = new Point3d(x, y, z);
            }

            if (!min.IsInvalid() && !max.IsInvalid()) {
                // The size is max minus min on each axis: min (1,2,3) and max (4,6,8) give Length
                // 3, Width 4 and Height 5.
                var size = (Vector3d)(max - (Vector3d)min);
                quader.Length = size.X;
                quader.Width = size.Y;
                quader.Height = size.Z;
            }
        }

        public static object ToObject(this Quader quader) {
            dynamic Quader = new ExpandoObject();
            // The vertices at -1 and +1 on every axis are written under the min and max keys that
            // FromObject reads.
            Quader.min = quader.GetVertex(-1, -1, -1).ToObject();
            Quader.max = quader.GetVertex(1, 1, 1).ToObject();
            return Quader;
        }

        public static object ToObject(this Point3d pt) {
            return new { x = pt.X, y = pt.Y, z = pt.Z };
        }

        public static object ToObject(this Vector3d vec) {
            return new { x = vec.X, y = vec.Y, z = vec.Z };
        }

        /// <summary>
        /// "a:b" gives "a" for part 0 and "b" for part 1, while any part above 1 or a string that
        /// does not split into exactly two pieces gives "".
        /// </summary>
        public static string GetGeomRefPart(this string geomRef, int part) {
            if (part > 1)
                return "";
            string[] parts = geomRef.Split(':');
            if (parts.Count() == 2)
                return parts[part];
            return "";
        }

    }
}
