using System;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;

using lordaLio.Collections;
using lordaLio.Geometry;

namespace lordaLio.BraneFen
{
	/// <summary>
	/// Represents a display command used by a Entity object.
	/// </summary>
	public abstract class DisplayCommand : ITransformable, ICloneable
	{
		/// <summary>
		/// Matches layers such as "A_+Z3_B". The digit 1 to 5 becomes the zone index, negated when
		/// the side character is '^'. '|' also falls into the side set, and it leaves the zone
		/// positive.
		/// </summary>
		private static readonly Regex layerExpression = new Regex(@"^[A-Z0-9a-z]+_(?<Side>[\^|\+])(?<ZoneChar>Z|E|D|I)(?<Zone>[1-5])_[A-Z0-9a-z]+$", RegexOptions.Compiled | RegexOptions.IgnoreCase);
		private int colourIndex = 1;
		private string layer = string.Empty;
		private string linetype = string.Empty;
		private Color colour = Color.White;
		private int transparentPct = 0;

		/// <summary>
		/// An abstract constructor for a DisplayCommand.
		/// </summary>
		/// <param name="map">A HsbMap which contains all the information for command.</param>
		protected DisplayCommand(HsbMap map, Entity ent)
		{
			transparentPct = map.Get<int>("TransparentPct", 0);

			// A true colour is kept as its negated value in colourIndex, so a negative index
			// always means TrueColor and a non-negative one means an ACI number. ToMap depends on
			// this rule.
			if (map.ContainsKey("TrueColor"))
			{
				int trueColorValue = map.GetInt("TrueColor");
				colour = AutoCadColor.FromTrueColor(trueColorValue, transparentPct);
				colourIndex = -trueColorValue;
			}
			else
			{
				// With neither key present, ACI 1 is used.
				colourIndex = map.Get<int>("Color", 1);
				colour = AutoCadColor.FromAci(colourIndex, transparentPct);
			}
			layer = map.Get<string>("Layer", string.Empty);
			linetype = map.Get<string>("LType", string.Empty);

			Match m = layerExpression.Match(layer);
			if (m.Success)
			{
				int z = int.Parse(m.Groups["Zone"].Value);
				if (m.Groups["Side"].Value == "^")
				{
					z *= -1;
				}

				this.ZoneIndex = z;
			}
			else if (ent != null)
			{
				ZoneIndex = ent.ZoneIndex;
			}
		}

		/// <summary>
		/// Gets or sets the display colour of the drawing command.
		/// </summary>
		public Color Colour
		{
			get { return colour; }
			set
			{
				if (colour == value)
					return;

				colour = value;
				// A colour that has no ACI match falls back to storing the negated true colour,
				// which keeps the sign rule used by ToMap.
				int aci = AutoCadColor.ToAci(colour, -1);
				if (aci == -1)
				{
					colourIndex = -AutoCadColor.ToTrueColor(colour);
				}
				else
				{
					colourIndex = aci;
				}
				transparentPct = AutoCadColor.ToTransparentPct(colour);
			}
		}

		/// <summary>
		/// Gets and sets the Zone Index of where the command is displayed.
		/// </summary>
		public int ZoneIndex { get; set; }

		/// <summary>
		/// Gets and sets the Transparency in percent of the drawing command.
		/// </summary>
		public int TransparentPct
		{
			// The stored value may lie outside 0 to 100. Only reads and ToMap clamp it, so 150
			// reads as 100 and -5 reads as 0.
			get
			{
				return Math.Max(0, Math.Min(100, transparentPct));
			}
			set
			{
				transparentPct = value;
				// The alpha of the colour is updated to match the new transparency. The index is
				// left as it was.
				colour = Color.FromArgb(AutoCadColor.AlphaFromTransparentPct(transparentPct), colour);
			}
		}
		
		/// <summary>
		/// An abstract method which is called to create a clone
		/// for the instance.
		/// </summary>
		public abstract object Clone();

		/// <summary>
		/// Returns ToMap data for the current instance.
		/// </summary>
		/// <returns>A map containing data for the drawing command.</returns>
		public virtual HsbMap ToMap()
		{
			HsbMap map = new HsbMap();

			if (colourIndex < 0)
			{
				map.Add("TrueColor", -colourIndex);
			}
			else
			{
				map.Add("Color", colourIndex);
			}
			map.Add("TransparentPct", TransparentPct);

			map.Add("Layer", layer);
			map.Add("LType", linetype);

			return map;
		}

		/// <summary>
		/// TransformBy a given vector.
		/// </summary>
		/// <param name="vec">The vector to TransformBy.</param>
		public virtual void TransformBy(Vector3d vec)
		{

		}

		/// <summary>
		/// TransformBy a given coordinate system.
		/// </summary>
		/// <param name="coordSys">The coordinate system to transform with.</param>
		public virtual void TransformBy(CoordSys coordSys)
		{

		}
	}
}
