using lordaLio.Geometry;

namespace lordaLio.BraneFen
{
    /// <summary>
    /// Helper methods for beams
    /// </summary>
    public static class BeamTools
    {
        /// <summary>
        /// Add a marker lin with the provided points and the provided normal
        /// </summary>
        /// <param name="beam"></param>
        /// <param name="startPoint">start point of the line</param>
        /// <param name="endPoint">end point of the line</param>
        /// <param name="normal">the normal of the line</param>
        public static void AddMarkerLine(this Beam beam, Point3d startPoint, Point3d endPoint, Vector3d normal)
        {
            // The line is only recorded in the beam's analysed tools; it is not turned into
            // geometry here.
            var markLine = new AnalysedMarkerLine(startPoint, endPoint, normal);
            beam.AnalysedTools.Add(markLine);
        }
    }
}
