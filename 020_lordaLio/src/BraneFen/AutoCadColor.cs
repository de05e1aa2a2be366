using System;
using System.Collections.Generic;
using System.Drawing;

namespace lordaLio.BraneFen
{
	/// <summary>
	/// Colors implementation that handles internal AutoCad colors * Part of Generic Elements 
	/// (Port of Autodesk.AutoCAD.Colors, but can be used without having AutoCad installed)
	/// </summary>
    public struct AutoCadColor
    {
        /// <summary>
        /// The AutoCAD colors by index
        /// </summary>
        private static string[] rgbValues = new string[] {
			"0;0;0",
			"255;0;0",
			"255;255;0",
			"0;255;0",
			"0;255;255",
			"0;0;255",
			"255;0;255",
			"255;255;255",
			"65;65;65",
			"128;128;128",
			"255;0;0",
			"255;170;170",
			"189;0;0",
			"189;126;126",
			"129;0;0",
			"129;86;86",
			"104;0;0",
			"104;69;69",
			"79;0;0",
			"79;53;53",
			"255;63;0",
			"255;191;170",
			"189;46;0",
			"189;141;126",
			"129;31;0",
			"129;96;86",
			"104;25;0",
			"104;78;69",
			"79;19;0",
			"79;59;53",
			"255;127;0",
			"255;212;170",
			"189;94;0",
			"189;157;126",
			"129;64;0",
			"129;107;86",
			"104;52;0",
			"104;86;69",
			"79;39;0",
			"79;66;53",
			"255;191;0",
			"255;234;170",
			"189;141;0",
			"189;173;126",
			"129;96;0",
			"129;118;86",
			"104;78;0",
			"104;95;69",
			"79;59;0",
			"79;73;53",
			"255;255;0",
			"255;255;170",
			"189;189;0",
			"189;189;126",
			"129;129;0",
			"129;129;86",
			"104;104;0",
			"104;104;69",
			"79;79;0",
			"79;79;53",
			"191;255;0",
			"234;255;170",
			"141;189;0",
			"173;189;126",
			"96;129;0",
			"118;129;86",
			"78;104;0",
			"95;104;69",
			"59;79;0",
			"73;79;53",
			"127;255;0",
			"212;255;170",
			"94;189;0",
			"157;189;126",
			"64;129;0",
			"107;129;86",
			"52;104;0",
			"86;104;69",
			"39;79;0",
			"66;79;53",
			"63;255;0",
			"191;255;170",
			"46;189;0",
			"141;189;126",
			"31;129;0",
			"96;129;86",
			"25;104;0",
			"78;104;69",
			"19;79;0",
			"59;79;53",
			"0;255;0",
			"170;255;170",
			"0;189;0",
			"126;189;126",
			"0;129;0",
			"86;129;86",
			"0;104;0",
			"69;104;69",
			"0;79;0",
			"53;79;53",
			"0;255;63",
			"170;255;191",
			"0;189;46",
			"126;189;141",
			"0;129;31",
			"86;129;96",
			"0;104;25",
			"69;104;78",
			"0;79;19",
			"53;79;59",
			"0;255;127",
			"170;255;212",
			"0;189;94",
			"126;189;157",
			"0;129;64",
			"86;129;107",
			"0;104;52",
			"69;104;86",
			"0;79;39",
			"53;79;66",
			"0;255;191",
			"170;255;234",
			"0;189;141",
			"126;189;173",
			"0;129;96",
			"86;129;118",
			"0;104;78",
			"69;104;95",
			"0;79;59",
			"53;79;73",
			"0;255;255",
			"170;255;255",
			"0;189;189",
			"126;189;189",
			"0;129;129",
			"86;129;129",
			"0;104;104",
			"69;104;104",
			"0;79;79",
			"53;79;79",
			"0;191;255",
			"170;234;255",
			"0;141;189",
			"126;173;189",
			"0;96;129",
			"86;118;129",
			"0;78;104",
			"69;95;104",
			"0;59;79",
			"53;73;79",
			"0;127;255",
			"170;212;255",
			"0;94;189",
			"126;157;189",
			"0;64;129",
			"86;107;129",
			"0;52;104",
			"69;86;104",
			"0;39;79",
			"53;66;79",
			"0;63;255",
			"170;191;255",
			"0;46;189",
			"126;141;189",
			"0;31;129",
			"86;96;129",
			"0;25;104",
			"69;78;104",
			"0;19;79",
			"53;59;79",
			"0;0;255",
			"170;170;255",
			"0;0;189",
			"126;126;189",
			"0;0;129",
			"86;86;129",
			"0;0;104",
			"69;69;104",
			"0;0;79",
			"53;53;79",
			"63;0;255",
			"191;170;255",
			"46;0;189",
			"141;126;189",
			"31;0;129",
			"96;86;129",
			"25;0;104",
			"78;69;104",
			"19;0;79",
			"59;53;79",
			"127;0;255",
			"212;170;255",
			"94;0;189",
			"157;126;189",
			"64;0;129",
			"107;86;129",
			"52;0;104",
			"86;69;104",
			"39;0;79",
			"66;53;79",
			"191;0;255",
			"234;170;255",
			"141;0;189",
			"173;126;189",
			"96;0;129",
			"118;86;129",
			"78;0;104",
			"95;69;104",
			"59;0;79",
			"73;53;79",
			"255;0;255",
			"255;170;255",
			"189;0;189",
			"189;126;189",
			"129;0;129",
			"129;86;129",
			"104;0;104",
			"104;69;104",
			"79;0;79",
			"79;53;79",
			"255;0;191",
			"255;170;234",
			"189;0;141",
			"189;126;173",
			"129;0;96",
			"129;86;118",
			"104;0;78",
			"104;69;95",
			"79;0;59",
			"79;53;73",
			"255;0;127",
			"255;170;212",
			"189;0;94",
			"189;126;157",
			"129;0;64",
			"129;86;107",
			"104;0;52",
			"104;69;86",
			"79;0;39",
			"79;53;66",
			"255;0;63",
			"255;170;191",
			"189;0;46",
			"189;126;141",
			"129;0;31",
			"129;86;96",
			"104;0;25",
			"104;69;78",
			"79;0;19",
			"79;53;59",
			"51;51;51",
			"80;80;80",
			"105;105;105",
			"130;130;130",
			"190;190;190",
			"255;255;255" };

        /// <summary>
        /// The ACI black color
        /// </summary>
        private static readonly System.Drawing.Color acBlack = System.Drawing.Color.FromArgb(0, 0, 0);
        /// <summary>
        /// The ACI red color
        /// </summary>
        private static readonly System.Drawing.Color acRed = System.Drawing.Color.FromArgb(255, 0, 0);
        /// <summary>
        /// The ACI yellow color
        /// </summary>
        private static readonly System.Drawing.Color acYellow = System.Drawing.Color.FromArgb(255, 255, 0);
        /// <summary>
        /// The ACI green color
        /// </summary>
        private static readonly System.Drawing.Color acGreen = System.Drawing.Color.FromArgb(0, 255, 0);
        /// <summary>
        /// The ACI cyan color
        /// </summary>
        private static readonly System.Drawing.Color acCyan = System.Drawing.Color.FromArgb(0, 255, 255);
        /// <summary>
        /// The ACI blue color
        /// </summary>
        private static readonly System.Drawing.Color acBlue = System.Drawing.Color.FromArgb(0, 0, 255);
        /// <summary>
        /// The ACI magenta color
        /// </summary>
        private static readonly System.Drawing.Color acMagenta = System.Drawing.Color.FromArgb(255, 0, 255);
        /// <summary>
        /// The ACI white color
        /// </summary>
        private static readonly System.Drawing.Color acWhite = System.Drawing.Color.FromArgb(255, 255, 255);
        /// <summary>
        /// The ACI dark gray color
        /// </summary>
        private static readonly System.Drawing.Color acDarkGray = System.Drawing.Color.FromArgb(128, 128, 128);
        /// <summary>
        /// The ACI light gray color
        /// </summary>
        private static readonly System.Drawing.Color acLightGray = System.Drawing.Color.FromArgb(192, 192, 192);
        /// <summary>
        /// Gets a collection of all autocad colours which are in the correct order
        /// </summary>
        /// <value>
        /// The get auto cad colours.
        /// </value>
		public static IEnumerable<Color> GetAutoCadColours { get; private set; }
		/// <summary>
        /// Initializes static members of the <see cref="AutoCadColor"/> struct.
        /// </summary>
        static AutoCadColor()
        {
            // Builds the palette in index order, so position i in GetAutoCadColours is ACI colour
            // i, fully opaque.
            List<Color> colours = new List<Color>();
            for (int i = 0; i < rgbValues.Length; i++)
            {
                colours.Add(FromAci(i));
            }

            GetAutoCadColours = colours;
        }

        /// <summary>
        /// Converts a <see cref="System.Drawing.Color" /> with true color info to the 
        /// corresponding Autocad Color Index (ACI).
        /// </summary>
        /// <param name="color">Color to be converted.</param>
        /// <param name="indexIfNotFound">Aci color index to be used when the given color is not an autocad color</param>
        /// <returns>
        /// Corresponding index in the ACI table.
        /// </returns>
        public static int ToAci(System.Drawing.Color color, int indexIfNotFound = 0)
        {
            // Compares RGB only and ignores alpha. The first matching index wins, so a colour that
            // appears more than once in the table maps to its lowest index.
            string rgbNumber = string.Format("{0};{1};{2}", color.R, color.G, color.B);
            int i = Array.FindIndex(rgbValues, s => s == rgbNumber);
            if (i > -1)
            {
                // The match is found by comparing text, so the table entries must use exactly the
                // "R;G;B" format with no spaces or padding.
                return i;
            }

            return indexIfNotFound;
        }

        /// <summary>
        /// Determines whether the specified color is an <see cref="AutoCadColor"/>
        /// </summary>
        /// <param name="color">The color.</param>
        /// <returns>returns true if the color is an <see cref="AutoCadColor"/></returns>
        public static bool IsAutoCadColor(System.Drawing.Color color)
        {
            // -1 is never a table index, so using it as the fallback tells "not found" apart from
            // index 0.
            return (AutoCadColor.ToAci(color, -1) != -1);            
        }
        /// <summary>
        /// Converts an ACI color index to the corresponding RGB color.
        /// </summary>
        /// <param name="colorIndex">ACI color index.</param>
        /// <param name="transparentPct">The transparent Pct.</param>
        /// <returns>
        /// Corresponding true color.
        /// </returns>
        public static System.Drawing.Color FromAci(int colorIndex, int transparentPct = 0)
        {            
            // Indices outside 0..255 return opaque Black and ignore transparentPct.
            if (colorIndex < 0 || colorIndex > 255)
            {
                return System.Drawing.Color.Black;
            }

            var colours = rgbValues[colorIndex].Split(';');
            int red = Convert.ToInt32(colours[0]);
            int green = Convert.ToInt32(colours[1]);
            int blue = Convert.ToInt32(colours[2]);
            // Alpha comes from the percentage, for example 50% gives 255 - 127 = 128.
            return System.Drawing.Color.FromArgb(AlphaFromTransparentPct(transparentPct), red,green,blue);
        }
        /// <summary>
        /// Converts a RGB color to the corresponding true color.
        /// </summary>
        /// <param name="trueColor">The true color.</param>
        /// <param name="transparentPct">The transparent Pct.</param>
        /// <returns>
        /// Corresponding true color.
        /// </returns>
        public static System.Drawing.Color FromTrueColor(int trueColor, int transparentPct = 0)
        {
            // -1 is taken as "no colour" and gives opaque Black.
            if (trueColor == -1)
            {
                return System.Drawing.Color.Black;
            }
            // FromArgb(int) reads the top byte as alpha, but that alpha is then replaced by the
            // one from transparentPct.
            return System.Drawing.Color.FromArgb(AlphaFromTransparentPct(transparentPct), System.Drawing.Color.FromArgb(trueColor));
        }
        
        /// <summary>
        /// Converts the color to an autocad true color value
        /// </summary>
        /// <param name="color"><see cref="System.Drawing.Color"/></param>
        /// <returns>AutoCad true color</returns>
        public static int ToTrueColor(System.Drawing.Color color)
        {
            //return true color
            return (color.R * 256 + color.G) * 256 + color.B;
        }

        /// <summary>
        /// Calculates the argb alpha value based on the AutoCad TransparentPct value
        /// </summary>
        /// <param name="transparentPct">The transparent Pct.</param>
        /// <returns></returns>
		public static int AlphaFromTransparentPct(int transparentPct)
		{
			// The percentage is clamped to 0..100 and uses integer division, so 0 gives 255, 100
			// gives 0, and 10 gives 255 - 25 = 230.
			return 255 - (Math.Max(0, Math.Min(100, transparentPct)) * 255 / 100);
		}
        /// <summary>
        /// Calculates the AutoCad TransparentPct based on the argb alpha value 
        /// </summary>
        /// <param name="alpha">The alpha value</param>
        /// <returns></returns>
		public static int TransparentPctFromAlpha(int alpha)
		{
			// Integer division makes the round trip lossy: alpha 128 gives 100 - 50 = 50, and
			// alpha 230 gives 100 - 90 = 10.
			return 100 - (Math.Max(0, Math.Min(255, alpha)) * 100 / 255);
		}

        /// <summary>
        /// Calculates the AutoCad TransparentPct based a color with an alpha value
        /// </summary>
        /// <param name="color">The alpha value</param>
        /// <returns></returns>
		public static int ToTransparentPct(System.Drawing.Color color)
		{
			return TransparentPctFromAlpha(color.A);
		}

        /// <summary>
        /// Gets the ACI black color
        /// </summary>
        /// <value>The black color.</value>
        public static System.Drawing.Color Black { get { return acBlack; } }
        /// <summary>
        /// Gets the ACI red color
        /// </summary>
        /// <value>The red color.</value>
        public static System.Drawing.Color Red { get { return acRed; } }
        /// <summary>
        /// Gets the ACI yellow color
        /// </summary>
        /// <value>The yellow color.</value>
        public static System.Drawing.Color Yellow { get { return acYellow; } }
        /// <summary>
        /// Gets the ACI green color
        /// </summary>
        /// <value>The green color.</value>
        public static System.Drawing.Color Green { get { return acGreen; } }
        /// <summary>
        /// Gets the ACI cyan color
        /// </summary>
        /// <value>The cyan color.</value>
        public static System.Drawing.Color Cyan { get { return acCyan; } }
        /// <summary>
        /// Gets the ACI blue color
        /// </summary>
        /// <value>The blue color.</value>
        public static System.Drawing.Color Blue { get { return acBlue; } }
        /// <summary>
        /// Gets the ACI magenta color
        /// </summary>
        /// <value>The magenta color.</value>
        public static System.Drawing.Color Magenta { get { return acMagenta; } }
        /// <summary>
        /// Gets the ACI white color
        /// </summary>
        /// <value>The white color.</value>
        public static System.Drawing.Color White { get { return acWhite; } }
        /// <summary>
        /// Gets the ACI dark gray color
        /// </summary>
        /// <value>The dark gray color.</value>
        public static System.Drawing.Color DarkGray { get { return acDarkGray; } }
        /// <summary>
        /// Gets the ACI light gray color
        /// </summary>
        /// <value>The light gray color.</value>
        public static System.Drawing.Color LightGray { get { return acLightGray; } }
    }
}
