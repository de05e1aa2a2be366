using System;
using lordaLio.Collections;

namespace lordaLio.BraneFen
{
	public class StandardSize : ICloneable
	{
		public StandardSize()
		{ }
		
		public StandardSize(HsbMap map)
		{
			StandardSize.FromMap(map, this);
		}
		
		/// <summary>
		/// Never returns null; setting null stores an empty string.
		/// </summary>
		public string Description
		{
			get { return this.description ?? String.Empty; }
			set 
			{ 
				if (value == null)
				{
					this.description = String.Empty;
					return;
				}
			
				this.description = value;
			}
		}
		
		[UnitType(UnitType.Length)]
		public double Width { get; set; }
		
		[UnitType(UnitType.Length)]
		public double Height { get; set; }
		
		/// <summary>
		/// Unlike Description, null may be stored but reads back as an empty string.
		/// </summary>
		public string DescriptionLookup
		{
			get { return this.descriptionLookup ?? String.Empty; }
			set { this.descriptionLookup = value; }
		}

		/// <summary>
		/// Width and height are stored as lengths in the given unit system.
		/// </summary>
		public HsbMap ToMap(UnitSystem parentUnitSystem)
		{
			var map = new HsbMap(MapType.Object);
			map.UnitSystem = parentUnitSystem;

			map.Add("DESCRIPTION", this.Description);
			map.Add("DWIDTH", this.Width, UnitType.Length);
			map.Add("DHEIGHT", this.Height, UnitType.Length);
			map.Add("descrLookup", this.DescriptionLookup);

			return map;
		}
		
		private static void FromMap(HsbMap map, StandardSize standarSize)
		{
			// A null map leaves the size at its defaults.
			if (standarSize == null || map == null)
			{
				return;
			}

			standarSize.Description = map.Get<string>("DESCRIPTION", String.Empty);
			// Missing width or height loads as 0.
			standarSize.Width = map.Get<double>("DWIDTH", 0);
			standarSize.Height = map.Get<double>("DHEIGHT", 0);
			standarSize.DescriptionLookup = map.Get<string>("descrLookup", String.Empty);
		}

		public object Clone()
		{
			return new StandardSize
			{
				Description = this.Description,
				Width = this.Width,
				Height = this.Height,
				DescriptionLookup = this.DescriptionLookup
			};
		}

		private string description;
		private string descriptionLookup;
	}
}
