/*
 * Reads and writes plane profile entries tagged "planeprof". EntryIn rebuilds the profile's
 * coordinate system from "ptorg", "nrm" and the optional "vecx" and "vecy" fields. It then
 * collects rings from nested maps that carry an "is_void" flag and adds the profile with its
 * transformation type. EntryOut writes the same fields followed by an "arr" array holding one
 * object per ring, each with its void flag and polyline, which is the shape EntryIn scans for.
 */
using lordaLio.Collections;
using lordaLio.Collections.MapPrimitives;
using lordaLio.Formatters.FormatterEngine;
using lordaLio.Geometry;
using System.Text;

namespace lordaLio.Formatters.TypeFormatters.JSON
{
    internal class JSONPlaneProfileTypeFormatter : JSONTypeFormatter
    {
        public JSONPlaneProfileTypeFormatter(HsbMap map, JSONMapFormat formatterEngine)
            : base(map, formatterEngine) { }

        public override bool EntryIn()
        {
            // Without a current JSON object nothing is read, and false is returned.
            if (ParentJSONObject == null)
            {
                return false;
            }
            var plane_profile = new PlaneProfile();
            TransformationType type = JSONShared.GetTransformationType(ParentJSONObject);
            Point3d pt_org = JSONShared.GetPoint3d(ParentJSONObject, "ptorg");
            Vector3d nrm = JSONShared.GetVector3d(ParentJSONObject, "nrm");

            plane_profile.CoordSys = new CoordSys();
            plane_profile.CoordSys.PtOrg = pt_org;

            plane_profile.CoordSys.VecZ = nrm;

            if (ParentJSONObject.ContainsKey("vecx"))
            {
                plane_profile.CoordSys.VecX = JSONShared.GetVector3d(ParentJSONObject, "vecx");
            }
            else
            {
                // Without an explicit X axis, a vector perpendicular to the normal is used; which
                // one depends on APerpendicularOne.
                plane_profile.CoordSys.VecX = nrm.APerpendicularOne();
            }

            if (ParentJSONObject.ContainsKey("vecy"))
            {
                plane_profile.CoordSys.VecY = JSONShared.GetVector3d(ParentJSONObject, "vecy");
            }
            else
            {
                // The Y fallback uses VecX, so X must be resolved first; Y is the cross product of
                // the normal with X.
                plane_profile.CoordSys.VecY = nrm.CrossProduct(plane_profile.CoordSys.VecX);
            }

            foreach (var ring in GetRings(ParentJSONObject))
            {
                plane_profile.Add(ring);
            }

            var map_name = ParentJSONObject.GetString("nm");
            map_name = CorrectKey(map_name);
            GetMap().Add(map_name, plane_profile, type);
            return true;
        }

        /// <summary>
        /// Scans every entry of the given object. Only nested maps that contain "is_void" count as
        /// rings, and within each such map only PLine entries are taken, each marked void or not by
        /// that flag. Other entries, such as the name and axis fields, are ignored, and an empty
        /// object yields an empty collection.
        /// </summary>
        private PLineCollection GetRings(HsbMap map_rings)
        {
            var plines = new PLineCollection();

            if (map_rings.Count == 0)
            {
                return plines;
            }

            foreach (var json_value in map_rings)
            {
                if (json_value.GetMapPrimitiveType == ValidTypes.HsbMap)
                {
                    var m = json_value.GetMap();
                    if (m.ContainsKey("is_void"))
                    {
                        var isVoid = m.GetBool("is_void");
                        var map_list = m;
                        if (map_list.Count > 0)
                        {
                            foreach (var json_pline in map_list)
                            {
                                if (json_pline.GetMapPrimitiveType == ValidTypes.PLine)
                                {
                                    var pl = json_pline.GetPLine();
                                    pl.IsVoid = isVoid;
                                    plines.Add(pl);
                                }
                            }
                        }
                    }
                }
            }

            return plines;
        }

        protected internal override bool IsMyCode(string key)
        {
            return AreJSONKeywordsEqual(key, "planeprof");
        }

        /// <summary>
        /// A missing or empty name becomes "PlaneProfile".
        /// </summary>
        private string CorrectKey(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                return "PlaneProfile";
            }
            return key;
        }

        public override void EntryOut()
        {
            var formaterEngine = Parent;
            var writter = Parent.ListEntry;
            var mapEntry = OutMapEntry;

            var plane_profile = (mapEntry as HsbPlaneProfileMapEntry);
            var plane_profile_value = plane_profile.GetPlaneProfile();
            var transformation_type = JSONShared.GetTransformationType(plane_profile.TransformationType);
            // AllRings supplies both outer rings and openings; ring.IsOpening is written as
            // is_void, which EntryIn reads back into PLine.IsVoid.
            var rings = plane_profile_value.AllRings();

            writter.Write('{');
            formaterEngine.WriteStringKeyStringValueWithComa("nm", mapEntry.Key, writter);
            formaterEngine.WriteStringKeyStringValueWithComa("ty", "planeprof", writter);
            formaterEngine.WriteStringKeyPointValueWithComa("ptorg", plane_profile_value.CoordSys.PtOrg, writter);

            formaterEngine.WriteStringKeyVectorValueWithComa("vecx", plane_profile_value.CoordSys.VecX, writter);
            formaterEngine.WriteStringKeyVectorValueWithComa("vecy", plane_profile_value.CoordSys.VecY, writter);
            formaterEngine.WriteStringKeyVectorValueWithComa("nrm", plane_profile_value.CoordSys.VecZ, writter);

            // The transformation type is written under "trm" as the keyword JSONShared gives for
            // it.
            formaterEngine.WriteStringKeyStringValueWithComa("trm", transformation_type, writter);

            formaterEngine.WriteString("arr", writter);

            writter.Write(':');
            writter.Write('[');

            for (int i = 0; i < rings.Length; i++)
            {
                Ring ring = rings[i];

                writter.Write('{');
                formaterEngine.WriteStringKeyBoolValueWithComa("is_void", ring.IsOpening, writter);
                formaterEngine.WriteString("arr", writter);
                writter.Write(':');

                writter.Write('[');

                var pline = ring.PLine;

                // Each ring's polyline is written with an empty key inside its own one-element
                // array.
                formaterEngine.WritePline("", plane_profile.TransformationType, pline, writter);

                writter.Write(']');
                writter.Write('}');
                // Commas go only between ring objects, so with zero rings "arr" is written as [].
                if (i < rings.Length - 1)
                {
                    writter.Write(',');
                }
            }

            writter.Write(']');
            writter.Write('}');
        }
    }
}
