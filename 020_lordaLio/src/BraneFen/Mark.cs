using lordaLio.Collections;
using lordaLio.Geometry;

namespace lordaLio.BraneFen
{
    /// <summary>
    /// Represents a Mark on a GenBeam or Beam.
    /// </summary>
    public class Mark : Tool
    {
        private Point3d point1;
        private Point3d point2;
        private Vector3d normalVector;

        /// <summary>
        /// Initializes a new instance of the Mark class.
        /// </summary>
        /// <param name="point1">The start geometric location of the Mark</param>
        /// <param name="point2">The end geometric location of the Mark</param>
        /// <param name="normal">The normal vector perpendicular to this Mark.</param>
        /// <param name="text">The text of this Mark.</param>
        public Mark(Point3d point1, Point3d point2, Vector3d normal, string text)
        {
            this.point1 = point1;
            this.point2 = point2;
            this.normalVector = normal;
            this.Text = text;
        }

        /// <summary>
        /// Initializes a new instance of the Mark class.
        /// </summary>
        /// <param name="point1">The geometric location of the Mark</param>
        /// <param name="normal">The normal vector perpendicular to this Mark.</param>
        /// <param name="text">The text of this Mark.</param>
        public Mark(Point3d point1, Vector3d normal, string text)
            : this(point1, point1, normal, text)
        {
        }

        /// <summary>
        /// Initializes a new instance of the Mark class.
        /// </summary>
        /// <param name="point1">The start geometric location of the Mark</param>
        /// <param name="point2">The end geometric location of the Mark</param>
        /// <param name="normal">The normal vector perpendicular to this Mark.</param>
        public Mark(Point3d point1, Point3d point2, Vector3d normal)
            : this(point1, point2, normal, string.Empty)
        {
        }

        /// <summary>
        /// Initializes a new instance of the Mark class.
        /// </summary>
        /// <param name="point1">The start geometric location of the Mark</param>
        /// <param name="normal">The normal vector perpendicular to this Mark.</param>
        public Mark(Point3d point1, Vector3d normal)
            : this(point1, point1, normal, string.Empty)
        {
        }

        /// <summary>
        /// Gets or sets the start geometric location of the Mark.
        /// </summary>
        public Point3d Point1
        {
            get { return this.point1; }
            set { this.point1 = value; }
        }

        /// <summary>
        /// Gets or sets the end geometric location of the Mark.
        /// </summary>
        public Point3d Point2
        {
            get { return this.point2; }
            set { this.point2 = value; }
        }

        /// <summary>
        /// Gets or sets the height of the text to display
        /// </summary>
        public double TextHeight { get; set; }

        /// <summary>
        /// Gets or sets the alignment of the text. May either be LEFT, CENTER or RIGHT.
        /// </summary>
        public MarkTextAlignment TextAlignment { get; set; }

        /// <summary>
        /// Gets or sets the position of the text. May either be ABOVE, CENTER or BELOW.
        /// </summary>
        public MarkTextPosition TextPosition { get; set; }

        /// <summary>
        /// Gets or sets the direction of the text. May either be 0 or 1.
        /// </summary>
        public int TextDirection { get; set; }

        /// <summary>
        /// Gets or sets the text to display.
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Gets or sets the normal vector perpendicular to this Mark.
        /// </summary>
        public Vector3d Normal
        {
            get { return this.normalVector; }
            set { this.normalVector = value; }
        }

        public override void TransformBy(Vector3d vector)
        {
            base.TransformBy(vector);
            this.point1.TransformBy(vector);
            this.point2.TransformBy(vector);
            this.normalVector.TransformBy(vector);
        }

        public override void TransformBy(CoordSys coordSys)
        {
            base.TransformBy(coordSys);
            this.point1.TransformBy(coordSys);
            this.point2.TransformBy(coordSys);
            this.normalVector.TransformBy(coordSys);
        }

        public override HsbMap ToMap()
        {
            var map = base.ToMap();

            // The key from the base map is overwritten so the host reads this entry as a Mark.
            map.Key = "Mark";
            map.Add("Pt0", this.point1, TransformationType.Transformable);
            map.Add("Pt1", this.point2, TransformationType.Transformable);

            int index = 0;
            // The face is coded as 1 for +Z, 2 for +Y, 3 for −Z and 4 for −Y of the GenBeam, or 0
            // if the normal matches none of these. GenBeam must be set before calling ToMap.
            if (this.normalVector.IsCoDirectionalTo(this.GenBeam.VecZ))
            {
                index = 1;
            }
            else if (this.normalVector.IsCoDirectionalTo(this.GenBeam.VecY))
            {
                index = 2;
            }
            else if (this.normalVector.IsCoDirectionalTo(-this.GenBeam.VecZ))
            {
                index = 3;
            }
            else if (this.normalVector.IsCoDirectionalTo(-this.GenBeam.VecY))
            {
                index = 4;
            }
            map.Add("Face", index);
            // "Double" is 0 for a single-point mark and 1 when the two points differ.
            map.Add("Double", this.point1 == this.point2 ? 0 : 1);
            map.Add("TextAlignment", (int)this.TextAlignment);
            map.Add("TextPosition", (int)this.TextPosition);
            map.Add("TextDirection", this.TextDirection);
            map.Add("TextHeight", this.TextHeight, UnitType.Length);
            map.Add("Info", this.Text);
            // point2 is written a second time under the "PTD" key.
            map.Add("PTD", this.point2, TransformationType.Transformable);
            // The normal vector is written under the key "Index", scaled as a point.
            map.Add("Index", this.normalVector, ScaleType.FixedSize);
            map.Add("XASX", this.GenBeam.VecX, ScaleType.FixedSize);
            return map;
        }

        public override object Clone()
        {
            // Points, normal and text are passed through the constructor, and CopyMembersTo copies
            // the base Tool members.
            var newMark = new Mark(this.point1, this.point2, this.normalVector, this.Text);
            newMark.TextHeight = this.TextHeight;
            newMark.TextAlignment = this.TextAlignment;
            newMark.TextPosition = this.TextPosition;
            newMark.TextDirection = this.TextDirection;
            CopyMembersTo(newMark);
            return newMark;
        }
    }
}
