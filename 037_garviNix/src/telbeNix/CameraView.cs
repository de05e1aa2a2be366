/*
 * Builds a camera view from keyed data, such as a parsed JSON object, by looking each property up
 * by name. FromObject reads the six camera fields and passes nested point and vector entries to
 * ToPoint3d and ToVector3d, which read x, y and z the same way. An absent key leaves that member
 * at its default.
 */
using lordaLio.Geometry;
using System.Collections.Generic;

namespace garviNix.telbeNix
{
    public class CameraView
    {
        public Point3d position { get; set; }
        public Vector3d up { get; set; }
        public Point3d center { get; set; }
        public Point3d pivot { get; set; }
        public double fov { get; set; }
        public bool isOrtho { get; set; }

        /// <summary>
        /// Each key test casts the data to IDictionary&lt;string, object&gt;, so the data must be
        /// usable as one.
        /// </summary>
        static public CameraView FromObject(dynamic data)
        {
            CameraView cameraView = new CameraView();
            if ((data as IDictionary<string, object>).ContainsKey("position"))
                cameraView.position = ToPoint3d(data["position"]);

            if ((data as IDictionary<string, object>).ContainsKey("up"))
                cameraView.up = ToVector3d(data["up"]);

            if ((data as IDictionary<string, object>).ContainsKey("center"))
                cameraView.center = ToPoint3d(data["center"]);

            if ((data as IDictionary<string, object>).ContainsKey("pivot"))
                cameraView.pivot = ToPoint3d(data["pivot"]);

            if ((data as IDictionary<string, object>).ContainsKey("fov"))
                cameraView.fov = (double)data["fov"];

            if ((data as IDictionary<string, object>).ContainsKey("isOrtho"))
                cameraView.isOrtho = (bool)data["isOrtho"];

            return cameraView;
        }

        static public Point3d ToPoint3d(dynamic data)
        {
            Point3d pt = new Point3d();

            // A null entry, such as a position key whose value is null, yields a newly constructed
            // point with no coordinate set.
            if (data == null) return pt;

            // Each axis is read only if present, so {x: 1, z: 3} sets X to 1 and Z to 3 and leaves
            // Y as constructed.
            if ((data as IDictionary<string, object>).ContainsKey("x"))
                pt.X = data["x"];

            if ((data as IDictionary<string, object>).ContainsKey("y"))
                pt.Y = data["y"];

            if ((data as IDictionary<string, object>).ContainsKey("z"))
                pt.Z = data["z"];

            return pt;
        }

        static public Vector3d ToVector3d(dynamic data)
        {
            Vector3d vector = new Vector3d();

            // Uses the same null handling and per-axis reads as ToPoint3d.
            if (data == null) return vector;

            if ((data as IDictionary<string, object>).ContainsKey("x"))
                vector.X = data["x"];

            if ((data as IDictionary<string, object>).ContainsKey("y"))
                vector.Y = data["y"];

            if ((data as IDictionary<string, object>).ContainsKey("z"))
                vector.Z = data["z"];

            return vector;
        }
    }
}
