/*
 * An anchor that takes its plane from the wall layers in the detail context. Type chooses the
 * side, and Wall picks by position which entry of context.Walls supplies the stud thickness. The
 * fluent methods set either value and return the same instance for chaining. Both values are
 * stored in the map as integers.
 */
namespace lordaLio.Cad.Details.Dynamic
{
    using lordaLio.Collections;
    using lordaLio.BraneFen;
    using lordaLio.Geometry;
    using System;
    using System.Linq;

    [Obsolete("The detail API have been moved to hsbDetails.dll")]
    public class WallAnchor : Anchor
    {
        #region Public Enums

        /// <summary>
        /// There is no PosY member, so a WallAnchor cannot supply a PosY side; None makes GetPlane
        /// return null.
        /// </summary>
        public enum WallAnchorType
        {
            None,
            PosX,
            NegX,
            NegY
        }

        public enum WallAnchorWall
        {
            Wall1,
            Wall2,
            Wall3
        }

        #endregion Public Enums

        #region Public Properties

        public WallAnchorType Type { get; set; }

        public WallAnchorWall Wall { get; set; }

        #endregion Public Properties

        #region Public Constructors

        public WallAnchor()
        {
        }

        /// <summary>
        /// Missing keys read as 0, which gives None and Wall1.
        /// </summary>
        public WallAnchor(HsbMap map)
        {
            this.Type = (WallAnchorType)map.Get<int>("Type", 0);
            this.Wall = (WallAnchorWall)map.Get<int>("Wall", 0);
        }

        #endregion Public Constructors

        #region Public Methods

        public WallAnchor NegX()
        {
            this.Type = WallAnchorType.NegX;
            return this;
        }

        public WallAnchor NegY()
        {
            this.Type = WallAnchorType.NegY;
            return this;
        }

        public WallAnchor PosX()
        {
            this.Type = WallAnchorType.PosX;
            return this;
        }

        public override Plane GetPlane(DetailContext context)
        {
            // The wall is fetched before the switch, so every type, None included, needs
            // context.Walls to hold at least Wall+1 entries, or ElementAt throws.
            WallType wall = context.Walls.ElementAt((int)this.Wall);

            switch (this.Type)
            {
                case WallAnchorType.NegY:
                    return new Plane(Point3d.WorldOrigin, -Vector3d.WorldY);

                case WallAnchorType.NegX:
                    return new Plane(Point3d.WorldOrigin, -Vector3d.WorldX);

                // Only PosX depends on the wall: its plane is shifted along world X by
                // StudComponentThickness with normal +X, so a thickness of 89 puts it at x = 89.
                // NegX and NegY are fixed planes through the world origin.
                case WallAnchorType.PosX:
                    double thickness = wall.StudComponentThickness;
                    return new Plane(Point3d.WorldOrigin + Vector3d.WorldX * thickness, Vector3d.WorldX);
            }

            return null;
        }

        public WallAnchor Wall1()
        {
            this.Wall = WallAnchorWall.Wall1;
            return this;
        }

        public WallAnchor Wall2()
        {
            this.Wall = WallAnchorWall.Wall2;
            return this;
        }

        public WallAnchor Wall3()
        {
            this.Wall = WallAnchorWall.Wall3;
            return this;
        }

        internal override HsbMap ToMap()
        {
            HsbMap anchor = new HsbMap("WallAnchor", MapType.Object);
            anchor.Add("Type", (int)this.Type);
            anchor.Add("Wall", (int)this.Wall);
            return anchor;
        }

        #endregion Public Methods
    }
}
