/*
 * One sheeting layer of a wall, identified by its zone index, with a thickness and a type whose
 * name loads the matching zone variables.
 */
using lordaLio.BraneFen;
using lordaLio.Collections;
using System;

namespace lordaLio.Cad.Details
{
	[Obsolete("The detail API have been moved to hsbDetails.dll")]
	public class ZoneSheeting : HsbVarList
	{
		public ZoneSheeting()
		{
			Type = String.Empty;
		}

		/// <summary>
		/// Counts as valid only with a positive thickness and a type that is not blank after
		/// trimming.
		/// </summary>
		public bool IsValid()
		{
			return Thickness > 0 
				&& !String.IsNullOrEmpty(Type.Trim());
		}

		[Obsolete]
		public bool IsNull()
		{
			return this.Equals(NullZoneSheeting);
		}

		[Obsolete]
		public static readonly ZoneSheeting NullZoneSheeting = new ZoneSheeting()
		{
			Type = String.Empty
		};
		
		int zoneIndex;
		public int ZoneIndex
		{
			get { return zoneIndex; }
			set { zoneIndex = value; }
		}
		
		double thickness;
		public double Thickness
		{
			get { return thickness; }
			set { thickness = value; }
		}
		
		string type;
		public string Type
		{
			get { return type; }
			set
			{
				// Setting the type reloads the variable list when the name matches a known zone
				// type; an unknown name keeps the current variables.
				type = value;
				InitialiseZoneVars();
			}
		}
		
		void InitialiseZoneVars()
		{
			ElemZoneType zt = ElemZoneType.GetElemZoneType(type);
			if (zt != null)
			{
				LoadVarList(zt);
			}
		}

		/// <summary>
		/// Thickness is converted from the current UnitSystem before the base conversion runs.
		/// </summary>
		public override void Convert(UnitSystem toUnitSystem)
		{
			thickness = UnitSystem.ConvertLengthUnit(this.UnitSystem.LengthUnit, toUnitSystem.LengthUnit, thickness);
			
			base.Convert(toUnitSystem);
		}
	}
}
