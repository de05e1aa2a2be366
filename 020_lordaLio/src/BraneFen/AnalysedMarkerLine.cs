using lordaLio.Collections;
using lordaLio.Geometry;
using System;

namespace lordaLio.BraneFen
{
    /// <summary>
    /// Analysed representation of a markerline.
    /// </summary>
    public class AnalysedMarkerLine : AnalysedTool
    {
        private Point3d point1;
        private Point3d point2;
        /// <summary>
        /// Stored as given and turned by coordinate-system transforms, but not by vector moves.
        /// </summary>
        private Vector3d markerSide;

        /// <summary>
        /// Used by no constructor shown here.
        /// </summary>
        private AnalysedMarkerLine()
        { }

        #region Constructor

        /// <summary>
        /// Constructor with an HsbMap.
        /// </summary>
        /// <param name="markerMap">An HsbMap containing markerline information.</param>
        public AnalysedMarkerLine(HsbMap markerMap)
            : base(markerMap)
        {
            this.point1 = markerMap.GetPoint3d("Pt0");
            this.point2 = markerMap.GetPoint3d("Pt1");
            this.markerSide = markerMap.GetVector3d("VecMarkerSide");
            // A missing key leaves ExportAsMarker null, and ConvertToMap then omits it, so its
            // absence survives a round trip.
            if (markerMap.ContainsKey("exportAsMarker"))
            {
                int val = markerMap.Get<int>("exportAsMarker", 0);
                this.ExportAsMarker = val;
            }
        }

        /// <summary>
        /// Constructor for the markerline.
        /// </summary>
        /// <param name="point1">The start point.</param>
        /// <param name="point2">The end point.</param>
        /// <param name="markerSide">The side where the marker line is located. The point 2 relative to point 1 multiplied by this vector represents the text up direction.</param>
        public AnalysedMarkerLine(Point3d point1, Point3d point2, Vector3d markerSide)
        {
            this.markerSide = markerSide;
            this.point1 = point1;
            this.point2 = point2;
        }

        /// <summary>
        /// Constructor for the markerline.
        /// </summary>
        /// <param name="point1">The start point.</param>
        /// <param name="point2">The end point.</param>
        /// <param name="markerSide">The side where the marker line is located. The point 2 relative to point 1 multiplied by this vector represents the text up direction.</param>
        public AnalysedMarkerLine(GenBeam gb, Point3d point1, Point3d point2, Vector3d markerSide)
            : base(gb)
        {
            this.markerSide = markerSide;
            this.point1 = point1;
            this.point2 = point2;
        }
        #endregion

        /// <summary>
        /// The location of the start of the markerline.
        /// </summary>
        public Point3d Point1
        {
            get
            {
                return point1;
            }
            set
            {
                point1 = value;
            }
        }

        /// <summary>
        /// The location of the end of the markerline.
        /// </summary>
        public Point3d Point2
        {
            get
            {
                return point2;
            }
            set
            {
                point2 = value;
            }
        }

        /// <summary>
        /// This vector represents the direction of the marker. The y-axis is orthogonal to this vector and the connection between Point1 and Point2.
        /// </summary>
        public Vector3d MarkerSide
        {
            get
            {
                return markerSide;
            }
            set
            {
                markerSide = value;
            }
        }

        /// <summary>
        /// Allow to export the marker-line as a marker in the output 
        /// valid values 0, 1, 2 
        /// In MVC Values: 0 - Export Null, 1 - Export Plan, 2 - Export Front only
        /// </summary>
        public int? ExportAsMarker { get; set; }

        #region Standard Overrides
        /// <summary>
        /// Converts this markerline to a dictionary object.
        /// </summary>
        /// <returns>A HsbMap containing marker line information.</returns>
        public override HsbMap ConvertToMap()
        {
            HsbMap map = new HsbMap("AnalysedMarkerLine", lordaLio.Collections.MapType.List);
            map.Add("Mav", 1);
            map.Add((HsbMapEntry)base.ConvertToMap());
            // Points are flagged as points, so transforming the map translates them.
            map.Add("Pt0", point1, TransformationType.Transformable);
            map.Add("Pt1", point2, TransformationType.Transformable);
            // Flagged as a direction, so transforming the map does not translate it.
            map.Add("VecMarkerSide", markerSide, ScaleType.FixedSize);
            if (ExportAsMarker.HasValue)
            {
                map.Add("exportAsMarker", ExportAsMarker.Value);
            }
            return map;
        }

        #endregion

        /// <summary>
        /// Creates a copy of this markerline.
        /// </summary>
        public override object Clone()
        {
            AnalysedMarkerLine ml = new AnalysedMarkerLine(this.ConvertToMap());
            ml.GenBeam = this.GenBeam;
            return ml;
        }

        public override void TransformBy(CoordSys coordSys)
        {
            //Transform AnalysedTool based on a CS.
            base.TransformBy(coordSys);

            //Transform current markerline based on a CS.
            this.point1 = coordSys.TransformPoint(point1);
            this.point2 = coordSys.TransformPoint(point2);
            // A direction, so it is rotated with TransformVector and not moved like a point.
            this.markerSide = coordSys.TransformVector(markerSide);
        }

        public override void TransformBy(Vector3d vector)
        {
            //Transform AnalysedTool based on a vector.
            base.TransformBy(vector);

            //Transform current markerline based on a vector.
            this.point1 = this.point1 + vector;
            // A translation leaves the markerSide direction unchanged.
            this.point2 = this.point2 + vector;
        }

        public override void Analyse(Quader quader, QuaderSide[] sides, out string[] messages)
        {
            // Marker lines have no classification; every call throws.
            throw new NotSupportedException("Analysis is not supported for marker lines.");
        }

        public override bool IsEqualTo(AnalysedTool tool)
        {
            return base.IsEqualTo(tool);
        }
    }
}
