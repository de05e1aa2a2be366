using System;

using lordaLio.Geometry;
using lordaLio.Collections;

namespace lordaLio.BraneFen
{
	/// <summary>
	/// Defines properties for a saw line.
	/// </summary>
	public class SawLine : ToolEntity
	{
		internal SawLine()
		{
		}

		internal SawLine( Handle handle ) : base( handle )
		{
		}

		/// <summary>
		/// Initializes a new instance of SawLine with specified property of map object and project.
		/// </summary>
		/// <param name="sawLineMap">Map holding the saw line values</param>
		/// <param name="parentProject">Project the saw line belongs to</param>
		public SawLine( HsbMap sawLineMap, Project parentProject ) : base( sawLineMap, parentProject )
		{
		}

		/// <summary>
		/// The base values come from the nested "ToolEnt" sub-map, while the saw line's own values
		/// are read from the top-level map.
		/// </summary>
		protected override void FromMap( HsbMap map )
		{
			// Load ToolEnt map
			base.FromMap( map.GetMap( "ToolEnt" ) );

			//Load sawLineMap
			SawLine.LoadSawLineFromMap( map, this );
		}

		/// <summary>
		/// Private method which helps populate SawLine properties from map
		/// </summary>
		/// <param name="sawLineMap"> sawLineMap to get values from</param>
		/// <param name="sawLine"> sawLine to set values on</param>
		private static void LoadSawLineFromMap(HsbMap sawLineMap, SawLine sawLine)
		{
			sawLine.ToolZoneIndex = sawLineMap.GetInt( "ZONEINDEX" );
			sawLine.ToolIndex = sawLineMap.GetInt( "TOOLINDEX" );
			sawLine.Depth = sawLineMap.GetDouble( "DEPTH" );
			sawLine.Angle= sawLineMap.GetDouble( "ANGLE" );


			// SideRight codes are 0 for Left, 1 for Right and 2 for Centre. Any other stored value
			// loads as ToolSide.None.
			switch ( sawLineMap.GetInt( "SIDERIGHT" ) )
			{
				case 0:
					sawLine.Side = ToolSide.Left;
					break;
				case 1:
					sawLine.Side = ToolSide.Right;
					break;
				case 2:
					sawLine.Side = ToolSide.Centre;
					break;
				default:
					sawLine.Side = ToolSide.None;
					break;
			}

			// Only the value 1 means WithCourse. Every other value, including 0, loads as
			// AgainstCourse, which mirrors the 0/1 written in ToMap.
			sawLine.Direction = sawLineMap.GetInt( "TURNINGDIRECTIONWITH" ) == 1 ? TurningDirection.WithCourse : TurningDirection.AgainstCourse;
			// The flags below are true only when stored as exactly 1.
			sawLine.OverShoot = sawLineMap.GetInt( "OVERSHOOT" ) == 1;
			sawLine.Vacuum = sawLineMap.GetInt( "VACUUM" ) == 1;
			sawLine.Path = sawLineMap.GetPLine( "PLPATH" );
		}

		#region ToolBase property implementation
		
		/// <summary>
		/// Index of the tool in its tool ring.
		/// </summary>
		public int ToolIndex { get; set; }

		/// <summary>
		/// Index of the zone in the tool ring.
		/// </summary>
		public int ToolZoneIndex { get; set; }


		[UnitType(UnitType.Length)]
		public double Depth { get; set; }

		/// <summary>
		/// See <see cref="ToolSide"/>
		/// </summary>
		public ToolSide Side { get; set; }

		public bool OverShoot { get; set; }

		public PLine Path { get; set; }
		
		public bool Vacuum { get; set; }

		public TurningDirection Direction { get; set; }

		[UnitType( UnitType.Angle )]
		public double Angle { get; set; }

		/// <summary>
		/// Centre and None have no opposite side and are left unchanged.
		/// </summary>
		public void SwapSide()
		{
			if ( Side == ToolSide.Left )
				Side = ToolSide.Right;
			else if ( Side == ToolSide.Right )
				Side = ToolSide.Left; 
		}

		#endregion

		/// <summary>
		/// This method is called to transform the object according to a transformation matrix.
		/// </summary>
		/// <param name="coordSys">Transformation to apply</param>
		public override void TransformBy(CoordSys coordSys)
		{
			// Only the cutting path is transformed. Depth, Angle and Side keep their values.
			Path.TransformBy( coordSys );
		}

		/// <summary>
		/// This method is called to transform the object according to a vector.
		/// </summary>
		/// <param name="vector">Vector to move by</param>
		public override void TransformBy( Vector3d vector )
		{
			Path.TransformBy( vector );
		}

		/// <summary>
		/// Create a copy of this object
		/// </summary>
		/// <returns>The created copy of the saw line</returns>
		public override object Clone()
		{
			SawLine sawLine = new SawLine();

			// CopyMembersTo fills in the base entity members before the saw line values are
			// copied.
			CopyMembersTo( sawLine );
			sawLine.ToolZoneIndex = this.ToolZoneIndex;			
			sawLine.ToolIndex = this.ToolIndex;
			sawLine.Depth = this.Depth;
			sawLine.Angle = this.Angle;
			sawLine.Side = this.Side;
			sawLine.Direction = this.Direction;
			sawLine.OverShoot = this.OverShoot;
			sawLine.Vacuum = this.Vacuum;
			sawLine.Path = this.Path == null ? null : (PLine)this.Path.Clone();

			return sawLine;
		}

		/// <summary>
		/// Writes the saw line to a map. MAV=1
		/// </summary>
		/// <returns>The map holding the saw line values</returns>
		public override HsbMap ToMap()
		{
			HsbMap map = new HsbMap(MapType.Object);
			map.UnitSystem = this.UnitSystem;
			map.Add("MAV", 1);
			map.Add("ToolIndex", ToolIndex); 
			map.Add("ZoneIndex", ToolZoneIndex);
			map.Add("Depth", Depth,UnitType.Length);
			map.Add("Angle", Angle, UnitType.Angle);
			// Only Left, Right and Centre write a SideRight entry, so a line whose side is None
			// has no SideRight key in the map. The codes match the ones read in
			// LoadSawLineFromMap.
			if (Side == ToolSide.Left)
				map.Add("SideRight", 0);
			else if (Side == ToolSide.Right)
				map.Add("SideRight", 1);
			else if (Side == ToolSide.Centre)
				map.Add("SideRight", 2);

			// Every direction other than AgainstCourse is written as 1.
			map.Add("TurningDirectionWith", Direction == TurningDirection.AgainstCourse ? 0 : 1);
            map.Add("OverShoot", OverShoot == false?0:1);
            map.Add("Vacuum", Vacuum == false?0 : 1);
			map.Add("plPath", Path);
			map.Add(base.ToMap());
			map.Key = "SawLine";
			return map;
		}
	}
}
