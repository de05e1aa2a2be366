using System;
using lordaLio.Collections;
using lordaLio.Geometry;

namespace lordaLio.BraneFen
{
    /// <summary>
    /// Represents a Lam of an LamDistributionStyle.
    /// </summary>
    /// <created>17/Jul/2013 16:26:26</created>
    public class Lam : ICloneable
    {
        /// <summary>
        /// The index of the lam, starting at 0.
        /// </summary>
        public int Index { get; internal set; }

        /// <summary>
        /// The length of the Lam
        /// </summary>
        [UnitType(UnitType.Length)]
        public double Length { get; internal set; }

        /// <summary>
        /// The Woodclass of this lam.
        /// </summary>
        public string WoodClass { get; internal set; }

        /// <summary>
        /// The woodtype of this lam.
        /// </summary>
        public string WoodType { get; internal set; }

        /// <summary>
        /// The height of the lam in the catalog.
        /// </summary>
        [UnitType(UnitType.Length)]
        public double Height { get; internal set; }

        /// <summary>
        /// The extra height of the lam.
        /// </summary>
        [UnitType(UnitType.Length)]
        public double ExtraHeight { get; internal set; }

        /// <summary>
        /// The width of the lam in the catalog.
        /// </summary>
        [UnitType(UnitType.Length)]
        public double Width { get; internal set; }

        /// <summary>
        /// The extra width of the lam.
        /// </summary>
        [UnitType(UnitType.Length)]
        public double ExtraWidth { get; internal set; }

        /// <summary>
        /// The shifted left border if this lam is straight respectively not curved.
        /// </summary>
        [UnitType(UnitType.Length)]
        public double PositionStraightLeft { get; internal set; }

        /// <summary>
        /// The shifted right border if this lam is straight respectively not curved.
        /// </summary>
        [UnitType(UnitType.Length)]
        public double PositionStraightRight { get; internal set; }

        /// <summary>
        /// Indicates whether this lam is on the bottom side of the LamDistributionStyle and has on this side a dry joint or not.
        /// </summary>
        public bool HasDryJointOnBottom { get; internal set; }

        /// <summary>
        /// The curve at the bottom.
        /// </summary>
        public PLine CurveBottom { get; internal set; }

        /// <summary>
        /// The axis of the beam.
        /// </summary>
        public PLine CurveAxis { get; internal set; }

        /// <summary>
        /// The curve on top.
        /// </summary>
        public PLine CurveTop { get; internal set; }

        /// <summary>
        /// Loads the data of this Lam from a HsbMap.
        /// </summary>
        /// <param name="map">The HsbMap containing the informations</param>
        public void LoadFromMap(HsbMap map)
        {
            // Several keys differ from the property names ("HeightExtra", "WidthExtra",
            // "bHasDryJointOnBottom", "crv..."), and they must stay in step with SaveToMap.
            this.Index = map.GetInt("Index");
            this.Length = map.GetDouble("Length");
            this.WoodClass = map.GetString("WoodClass");
            this.WoodType = map.GetString("WoodType");
            this.Height = map.GetDouble("Height");
            this.ExtraHeight = map.GetDouble("HeightExtra");
            this.Width = map.GetDouble("Width");
            this.ExtraWidth = map.GetDouble("WidthExtra");
            this.PositionStraightLeft = map.GetDouble("PositionStraightLeft");
            this.PositionStraightRight = map.GetDouble("PositionStraightRight");
            // The flag is read as an int, so only 1 counts as true and any other value reads as
            // false.
            this.HasDryJointOnBottom = map.GetInt("bHasDryJointOnBottom") == 1;
            // Each curve is optional, and an absent key leaves the property null.
            this.CurveBottom = map.Get("crvBottom", null as PLine);
            this.CurveAxis = map.Get("crvAxis", null as PLine);
            this.CurveTop = map.Get("crvTop", null as PLine);
        }

        /// <summary>
        /// Saves this Lam to a HsbMap
        /// </summary>
        /// <returns>The HsbMap containing the informations.</returns>
        public HsbMap SaveToMap()
        {
            // Initialize the container object
            HsbMap ret = new HsbMap("Lam");

            // Add all lam informations
            ret.Add("Index", this.Index);
            // Lengths are tagged UnitType.Length so the values can be converted between drawing
            // units on exchange.
            ret.Add("Length", this.Length, UnitType.Length);
            ret.Add("WoodClass", this.WoodClass);
            ret.Add("WoodType", this.WoodType);
            ret.Add("Height", this.Height, UnitType.Length);
            ret.Add("HeightExtra", this.ExtraHeight, UnitType.Length);
            ret.Add("Width", this.Width, UnitType.Length);
            ret.Add("WidthExtra", this.ExtraWidth, UnitType.Length);
            ret.Add("PositionStraightLeft", this.PositionStraightLeft, UnitType.Length);
            ret.Add("PositionStraightRight", this.PositionStraightRight, UnitType.Length);
            // This is written as a bool, but LoadFromMap reads it back as an int and compares it
            // to 1.
            ret.Add("bHasDryJointOnBottom", this.HasDryJointOnBottom);
            // Null curves are left out rather than written, which matches the null default on
            // load.
            if (CurveBottom != null)
            {
                // TransformationType.None stores the curve as it is, without applying a coordinate
                // transformation.
                ret.Add("crvBottom", this.CurveBottom, TransformationType.Fixed);
            }
            if (CurveAxis != null)
            {
                ret.Add("crvAxis", this.CurveAxis, TransformationType.Fixed);
            }
            if (CurveTop != null)
            {
                ret.Add("crvTop", this.CurveTop, TransformationType.Fixed);
            }
            return ret;
        }

        /// <summary>
        /// Creates a new Lam which is a deep clone of this one.
        /// </summary>
        /// <returns>The newly created Lam.</returns>
        public object Clone()
        {
            var lam = new Lam();
            lam.Index = this.Index;
            lam.Length = this.Length;
            lam.WoodClass = this.WoodClass;
            lam.WoodType = this.WoodType;
            lam.Height = this.Height;
            lam.ExtraHeight = this.ExtraHeight;
            lam.Width = this.Width;
            lam.ExtraWidth = this.ExtraWidth;
            lam.PositionStraightLeft = this.PositionStraightLeft;
            lam.PositionStraightRight = this.PositionStraightRight;
            lam.HasDryJointOnBottom = this.HasDryJointOnBottom;
            // The curves are cloned so the copy shares no PLine with the original. The strings are
            // immutable and can be shared.
            lam.CurveBottom = this.CurveBottom == null ? (PLine)null : (PLine)this.CurveBottom.Clone();
            lam.CurveAxis = this.CurveAxis == null ? (PLine)null : (PLine)this.CurveAxis.Clone();
            lam.CurveTop = this.CurveTop == null ? (PLine)null : (PLine)this.CurveTop.Clone();
            return lam;
        }
    }
}
