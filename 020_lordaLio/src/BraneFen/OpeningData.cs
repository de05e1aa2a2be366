using System;
using lordaLio.Collections;

namespace lordaLio.BraneFen
{
	/// <summary>
	/// Dataholder with necessary opening informations.
	/// </summary>
	public class OpeningData : ICloneable
	{
		private double headHeight;
		private double sillHeight;
		private double? sillHeightRelative;
		private string standardSizeNameInUse;


		/// <summary>
		/// Standard Constructor
		/// </summary>
        public OpeningData()
        {
            Description = string.Empty;
            Type = OpeningType.Opening;
        }

		/// <summary>
		/// Creates an Opening based on an HsbMap
		/// </summary>
		/// <param name="openingMap">Map containing necessary Opening informations. All paramters in the map must be stored in units</param>
		/// <returns>The constructed OpeningData</returns>
		public static OpeningData LoadOpenFromMap(HsbMap openingMap)
		{
			OpeningData opening = new OpeningData();
			opening.Description = openingMap.GetString("DESCRIPTION");
			opening.Width = openingMap.GetDouble("WIDTH");
			opening.Height = openingMap.GetDouble("HEIGHT");
			opening.RoughHeight = openingMap.GetDouble("HEIGHTROUGH");
			opening.RoughWidth = openingMap.GetDouble("WIDTHROUGH");
			// A missing "SHAPETYPE" defaults to the name of Rectangular before being parsed back
			// to a shape.
			opening.ShapeType = openingMap.Get<string>("SHAPETYPE", ExtendShapeType.ToShapeName(ShapeType.Rectangular)).ToShapeType();
			string openingtype = openingMap.GetString("OPENINGTYPE");
			if (string.Compare(openingtype, "Opening", true) == 0)
			{
				opening.Type = OpeningType.Opening;
			}
			else if (string.Compare(openingtype, "Window", true) == 0)
			{ 
				opening.Type = OpeningType.Window;
			}
			else if (string.Compare(openingtype, "Door", true) == 0)
			{
				opening.Type = OpeningType.Door;
			}
			else if (string.Compare(openingtype, "Assembly", true) == 0)
			{
				opening.Type = OpeningType.Assembly;
			}
			else
			{
				// An empty, missing or unknown type name falls back to Opening; the comparisons
				// ignore case.
				opening.Type = OpeningType.Opening;
			}
			opening.Rise = openingMap.GetDouble("RISE");
			opening.HeadHeight = openingMap.Get<double>("HEADHEIGHT", 0);
            // The key checked here is lowercase, while FillMap writes "SillHeightRelative";
            // whether a written map is found again depends on how the map compares keys.
            if (!openingMap.ContainsKey("sillHeightRelative"))
            {
                opening.SillHeight = openingMap.Get<double>("SILLHEIGHT", 0);
            }
			else
			{
                opening.SillHeightRelative = openingMap.Get<double>("sillHeightRelative", 0);
                // When a relative sill height is present it also becomes the absolute SillHeight,
                // so the map's "SILLHEIGHT" value is ignored.
                opening.SillHeight = opening.SillHeightRelative;
            }
			opening.StyleName = openingMap.Get<string>("styleName", string.Empty);
			opening.FrameWidth = openingMap.Get<double>("FRAMEWIDTH", 0);
			// A missing flag reads as 1, so maps without it load with rough dimensions stored.
			opening.StoringRoughDimentions = openingMap.Get<int>("BSTORINGROUGHDIMENSIONS", 1) == 1;
			opening.StandardSizeNameInUse = openingMap.Get<string>("STANDARDSIZENAMEINUSE", string.Empty);
			return opening;
		}

		/// <summary>
		/// Fills the map with opening informations
		/// </summary>
		/// <param name="importMap">Map to be adapted</param>
		public void FillMap(HsbMap importMap)
		{
			// A null map is ignored, with nothing written and no exception.
			if (importMap != null)
			{
				importMap.Add("DESCRIPTION", this.Description, false);
				importMap.Add("SILLHEIGHT", this.sillHeight, UnitType.Length);
				// The relative sill height is written only when it was set, so an unset value is
				// not saved as 0.
				if (this.sillHeightRelative.HasValue)
				{
					importMap.Add("SillHeightRelative", this.SillHeightRelative, UnitType.Length);
				}
				importMap.Add("HEADHEIGHT", this.headHeight, UnitType.Length);
				importMap.Add("HEIGHT", this.Height, UnitType.Length);
				importMap.Add("WIDTH", this.Width, UnitType.Length);
				importMap.Add("RISE", this.Rise, UnitType.Length);
				importMap.Add("SHAPETYPE", this.ShapeType.ToShapeName());
				importMap.Add("SHAPE", (int)this.ShapeType);
				importMap.Add("FRAMEWIDTH", this.FrameWidth, UnitType.Length);
				if (this.Type == OpeningType.Opening) importMap.Add("OPENINGTYPE", "Opening", false);
				else if (this.Type == OpeningType.Window) importMap.Add("OPENINGTYPE", "Window", false);
				else if (this.Type == OpeningType.Door) importMap.Add("OPENINGTYPE", "Door", false);
				else if (this.Type == OpeningType.Assembly) importMap.Add("OPENINGTYPE", "Assembly", false);
				else importMap.Add("OPENINGTYPE", "None");
				importMap.Add("WIDTHROUGH", this.RoughWidth, UnitType.Length);
				importMap.Add("HEIGHTROUGH", this.RoughHeight, UnitType.Length);
				// Plain openings get no style name, so after a round trip their StyleName becomes
				// empty.
				if (this.Type != OpeningType.Opening)
				{
					importMap.Add("styleName", this.StyleName);
				}
				// The rough-dimension flag and standard size name are written only for doors and
				// windows; other types reload with the defaults, flag true and empty name.
				if (this.Type == OpeningType.Door || this.Type == OpeningType.Window)
				{
					importMap.Add("BSTORINGROUGHDIMENSIONS", this.StoringRoughDimentions ? 1 : 0);
					importMap.Add("STANDARDSIZENAMEINUSE", this.StandardSizeNameInUse);
				}
			}
		}

		/// <summary>
		/// Copies all members of this instance to another instance. Used to clone.
		/// </summary>
		/// <param name="copy">Instance to copy to</param>
		protected void CopyMembersTo(OpeningData copy)
		{
			if (copy != null)
			{
				copy.headHeight = this.headHeight;
				copy.sillHeight = this.sillHeight;
				copy.sillHeightRelative = this.sillHeightRelative;
				copy.Width = this.Width;
				// Height is assigned twice; the later assignment from Height is the value that
				// remains.
				copy.Height = this.headHeight;
				copy.Description = this.Description;
				copy.RoughHeight = this.RoughHeight;
				copy.RoughWidth = this.RoughWidth;
				copy.Height = this.Height;
				copy.Type = this.Type;
				copy.FrameWidth = this.FrameWidth;
				copy.ShapeType = this.ShapeType;
				copy.Rise = this.Rise;
				// A null StyleName is copied as empty, so a clone never holds null here.
				copy.StyleName = this.StyleName == null ? string.Empty : this.StyleName;
				copy.StandardSizeNameInUse = this.StandardSizeNameInUse;
				copy.StoringRoughDimentions = this.StoringRoughDimentions;
			}
		}
		#region ICloneable Members
		/// <summary>
		/// Implements the <see cref="ICloneable.Clone()"/> function.
		/// </summary>
		/// <returns></returns>
		public object Clone()
		{
			// Clone goes through CopyMembersTo, so any new member must be added there as well to
			// be copied.
			OpeningData newObject = new OpeningData();
			CopyMembersTo(newObject);
			return newObject;
		}

		#endregion

        /// <summary>
        /// Rise of the header
        /// </summary>
        [UnitType(UnitType.Length)]
        public double Rise { get; set; }
        /// <summary>
        /// Frame width
        /// </summary>
        [UnitType(UnitType.Length)]
        public double FrameWidth { get; set; }
        /// <summary>
        /// Opening type
        /// </summary>
        public OpeningType Type { get; set; }
        /// <summary>
        /// Clear width of the opening
        /// </summary>
        [UnitType(UnitType.Length)]
        public double RoughWidth { get; set; }
        /// <summary>
        /// Clear height of the opening
        /// </summary>
        [UnitType(UnitType.Length)]
        public double RoughHeight { get; set; }
        /// <summary>
        /// Opening width
        /// </summary>
        [UnitType(UnitType.Length)]
        public double Width { get; set; }
        /// <summary>
        /// Opening height
        /// </summary>
        [UnitType(UnitType.Length)]
        public double Height { get; set; }
        /// <summary>
        /// Description of the opening
        /// </summary>
        public string Description { get; set; }
        /// <summary>
        /// Shape of the opening
        /// </summary>
        public ShapeType ShapeType { get; set; }
        /// <summary>
        /// Distance from top of the opening up to the top of the headbeam
        /// </summary>
        [UnitType(UnitType.Length)]
        public double HeadHeight
        {
            get
            {
                return headHeight;
            }
            set
            {
                headHeight = value;
            }
        }
        /// <summary>
        /// Distance from the bottom of the opening up to the bottom of the sillbeam
        /// </summary>
        [UnitType(UnitType.Length)]
        public double SillHeight
        {
            get
            {
                return sillHeight;
            }
            set
            {
                sillHeight = value;
            }
        }
        /// <summary>
        /// Tells an unset relative sill height apart from one set to 0, which SillHeightRelative
        /// cannot do.
        /// </summary>
        internal bool IsSillHeightRelativeSet => sillHeightRelative != null;
        /// <summary>
        /// Relative distance from the bottom of the opening up to the bottom of the sillbeam
        /// </summary>
        public double SillHeightRelative
        {
            get
            {
                // Reads 0 when unset; check IsSillHeightRelativeSet to tell this from an explicit
                // 0.
                return sillHeightRelative ?? 0;
            }
            set
            {
                sillHeightRelative = value;
            }
        }
        /// <summary>
        /// Stylename in use
        /// </summary>
        public string StyleName { get; set; }
        /// <summary>
        /// Flag to specify if to use rough dimensions
        /// </summary>
        public bool StoringRoughDimentions { get; set; }
        /// <summary>
        /// Standardsizenameinuse "IF && IW"
        /// </summary>
        public string StandardSizeNameInUse
        {
            get
            {
                // Never returns null; a null field is replaced by an empty string on read.
                if (standardSizeNameInUse == null)
                    standardSizeNameInUse = string.Empty;

                return standardSizeNameInUse;
            }
            set
            {
                // Null is stored as an empty string, keeping the getter's no-null rule.
                if (value == null)
                    standardSizeNameInUse = string.Empty;
                else
                    standardSizeNameInUse = value;
            }
        }
    }
}
