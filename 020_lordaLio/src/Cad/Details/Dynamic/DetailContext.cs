/*
 * Holds named parameters for building a detail, keyed by string, and fills the stud parameters
 * from the first wall type passed to AddWalls.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace lordaLio.Cad.Details.Dynamic
{
	[Obsolete("The detail API have been moved to hsbDetails.dll")]
	public class DetailContext
	{
		public IDictionary<string, object> Parameters { get { return parameters; } }

		Dictionary<string, object> parameters = new Dictionary<string, object>();

		/// <summary>
		/// Replaces any earlier walls and reloads the stud parameters; when no walls are given, the
		/// existing parameters are left unchanged.
		/// </summary>
		public DetailContext AddWalls(params WallType[] walls)
		{
			this.walls = walls;
			LoadWallTypeParameters();
			return this;
		}
		
		IEnumerable<WallType> walls;
		public IEnumerable<WallType> Walls
		{
			get { return walls; }
		}

		void LoadWallTypeParameters()
		{
			if(walls.Count() == 0)
			{
				return;
			}
			
			WallType wallType = walls.First();
			
			// StudWidth takes the fourth stud's beam thickness when it is positive, else the stud
			// component thickness. StudThickness likewise takes that beam's width, else the
			// primary stud's width.
			if (wallType.StudForth.Beam.Thickness > 0)
			{
				parameters[ContextParameter.StudWidth.ToString()] = wallType.StudForth.Beam.Thickness;
			}
			else
			{
				parameters[ContextParameter.StudWidth.ToString()] = wallType.StudComponentThickness;
			}
			
			if (wallType.StudForth.Beam.Width > 0)
			{
				parameters[ContextParameter.StudThickness.ToString()] = wallType.StudForth.Beam.Width;
			}
			else
			{
				parameters[ContextParameter.StudThickness.ToString()] = wallType.StudPrimary.Beam.Width;
			}

			parameters[ContextParameter.StudComponentThickness.ToString()] = wallType.StudComponentThickness;

			// Retrieve beam grade for brep objects
			parameters[ContextParameter.StudGrade.ToString()] = wallType.StudPrimary.Beam.Grade;
			parameters[ContextParameter.StudMaterial.ToString()] = wallType.StudPrimary.Beam.Material;
			parameters[ContextParameter.StudLabel.ToString()] = wallType.StudPrimary.Beam.Label;
			parameters[ContextParameter.StudSubLabel.ToString()] = wallType.StudPrimary.Beam.SubLabel;
		}

		public object this[string parameterName]
		{
			get { return parameters[parameterName]; }
			set { parameters[parameterName] = value; }
		}
		/// <summary>
		/// Uses the enum name as the key, so this[ContextParameter.StudWidth] and this["StudWidth"]
		/// reach the same entry; reading an absent key throws KeyNotFoundException.
		/// </summary>
		public object this[ContextParameter parameter]
		{
			get { return parameters[parameter.ToString()]; }
			set { parameters[parameter.ToString()] = value; }
		}
	}
}
