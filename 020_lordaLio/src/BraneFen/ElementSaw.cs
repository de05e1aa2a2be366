using lordaLio.Collections;
using lordaLio.Geometry;
using System;

namespace lordaLio.BraneFen {

    /// <summary>
    /// Used to indicate that the holes must made on a wall that has been split during a framing process
    /// </summary>
    /// <remarks>
    /// SAW_
    ///		Coord3[Coord3Collection]	(p.e)	1: 8985.8 -2045 16 2: 8985.8 -3045 16
    ///		Depth[Double]				(p.e)	17
    ///		Angle[Double]				(p.e)	0
    ///		PresetsName[String]			(p.e)	"Standard"					*(optional)*
    ///		SubofBody[String]			(p.e)	"Body2"						*(optional)*
    ///		OverShoot[Int32]			(p.e)	[0|1]						*(optional)*
    ///		Vacuum[Int32]				(p.e)	[0|1]						*(optional)*
    ///		TurningDirection[Integer]	(p.e)	2						//noticed that this parameter is the same as "TurningDirectionWith"
    /// </remarks>
    public class ElementSaw : ElementTool {

		/// <summary>
		/// Creates a saw with no tool entity; Clone and the public constructor build on it.
		/// </summary>
		private ElementSaw() : this(null) { }

		internal ElementSaw(ToolEntity toolEntity) : base(toolEntity)
		{
		}

		/// <summary>
		/// Creates a new instance of the Saw class with the introduced parameters
		/// </summary>
		/// <param name="zoneIndex">Index of the element zone to which this tool must be added to.<para>Numeration goes from -5 to 5</para></param>
		/// <param name="sawLine">The line that shows where the cut has to be made in the framing. <para>The lenght of the line has to be exact and start at the outisde of the wall.</para></param><param name="depth">Depth of the cut. Usually this must be the entire width of the wall plus 0,1 cm. <para>The 0,1 cm is used for no vacuum.</para></param>
		/// <param name="side">Side where the material will remain when using the cutting function. <para>The option center is also available but it is not used in Hundegger.</para></param>
		/// <param name="toolIndex">This will identify this cut. Cuts will be processed in certain order and this index will be decisive in that order.</param>
		public ElementSaw( int zoneIndex, PLine sawLine, double depth, ToolSide side, int toolIndex ) : this()
		{
			ZoneIndex = zoneIndex;
			Path = sawLine;
			ToolIndex = toolIndex;
			Depth = depth;
			ToolIndex = toolIndex;
			Side = side;
			Direction = TurningDirection.AgainstCourse;
		}

		/// <summary>
		/// The base constructor reads ToolEnt and MapX[]; the saw-specific values are read after
		/// it.
		/// </summary>
		public ElementSaw(HsbMap toolMap, Entity targetEntity) : base(toolMap, targetEntity)
		{
			LoadToolFromMap(toolMap, this);
		}

		private static void LoadToolFromMap(HsbMap toolMap, ElementSaw tool)
		{
			tool.ZoneIndex = toolMap.Get<Int32>("ZoneIndex", 0);
			tool.ToolIndex = toolMap.Get<Int32>("ToolIndex", 0);
			tool.Depth = toolMap.Get<Double>("Depth", 0);
			tool.Angle = toolMap.Get<Double>("Angle", 0);
			// Any stored value other than 1, including a missing key read as 0, gives false.
			tool.OverShoot = 1 == toolMap.Get<Int32>("OverShoot", 0);
			tool.Vacuum = 1 == toolMap.Get<Int32>("Vacuum", 0);
			// "Side" takes precedence over "SideRight". Under "Side", 0 means Left and any other
			// value means Right, so Centre can only come from "SideRight". When neither key is
			// present, Side keeps its default.
			if (toolMap.ContainsKey("Side")) {
				// Example: Side=0 gives Left, Side=2 gives Right.
				tool.Side = toolMap.GetInt("Side") == 0 ? ToolSide.Left : ToolSide.Right;
			} else if (toolMap.ContainsKey("SideRight")) {
				int sideRight = toolMap.GetInt("SideRight");
				// SideRight values: 0 is Left, 1 is Right, 2 is Centre, and any other value is
				// None.
				switch (sideRight) {
				case 0:
					tool.Side = ToolSide.Left;
					break;
				case 1:
					tool.Side = ToolSide.Right;
					break;
				case 2:
					tool.Side = ToolSide.Centre;
					break;
				default:
					tool.Side = ToolSide.None;
					break;
				}
			}
			// "TurningDirection" is checked before "TurningDirectionWith". In both, only 1 means
			// WithCourse. With neither key, Direction keeps its default.
			if (toolMap.ContainsKey("TurningDirection")) {
				tool.Direction = toolMap.GetInt("TurningDirection") == 1 ? TurningDirection.WithCourse : TurningDirection.AgainstCourse;
			} else if (toolMap.ContainsKey("TurningDirectionWith")) {
				tool.Direction = toolMap.GetInt("TurningDirectionWith") == 1 ? TurningDirection.WithCourse : TurningDirection.AgainstCourse;
			}

			// some files still have the path as Coord3
			if (toolMap.ContainsKey("Coord3")) {
				Point3dCollection points = toolMap.GetPoint3dCollection("Coord3");
				tool.Path = new PLine(points);
			} else if (toolMap.ContainsKey("plPath")) {
				tool.Path = toolMap.GetPLine("plPath");
			}
		}

		/// <summary>
		/// Identifies this saw tool and sets the order in which the cuts are processed
		/// </summary>
		public Int32 ToolIndex { get; set; }

		/// <summary>
		/// Depth of the cut. Usually this must be the entire width of the wall plus 0,1 cm. (The 0,1 cm is used for no vacuum)
		/// </summary>
		[UnitType(UnitType.Length)]
		public double Depth { get; set; }

		/// <summary>
		/// Side where the material will remain when using the cutting function.
		/// </summary>
		public ToolSide Side { get; set; }

		public bool OverShoot { get; set; }

		/// <summary>
		/// The line that show where the cut has to be made.
		/// </summary>
		public PLine Path { get; set; }

		public bool Vacuum { get; set; }

		public TurningDirection Direction { get; set; }

		public double Angle { get; set; }

		public override void TransformBy(Vector3d vector)
		{
			base.TransformBy(vector);
			Path.TransformBy(vector);
		}

		public override void TransformBy(CoordSys coordSys)
		{
			base.TransformBy(coordSys);
			Path.TransformBy(coordSys);
		}

		/// <summary>
		/// Centre and None are left unchanged.
		/// </summary>
		public void SwapSide()
		{
			switch (Side)
			{
			    case ToolSide.Left:
				    Side = ToolSide.Right;
				    break;
			    case ToolSide.Right:
				    Side = ToolSide.Left;
				    break;
			}
		}

		/// <summary>
		/// Returns a HsbMap that represent the actual object
		/// </summary>
		public override HsbMap ToMap()
		{
			HsbMap map = base.ToMap();
			map.Add("Depth", Depth, UnitType.Length);
			map.Add("Angle", Angle, UnitType.Angle);
			map.Add("ToolIndex", ToolIndex);
			// No "SideRight" is written for None, so a reloaded saw keeps its default side.
			if( Side == ToolSide.Left )
			{
				map.Add( "SideRight", 0 );
			}
			else if( Side == ToolSide.Right )
			{
				map.Add( "SideRight", 1 );
			}
			else if( Side == ToolSide.Centre )
			{
				map.Add( "SideRight", 2 );
			}
			// Only the "TurningDirectionWith" key is written; 0 means AgainstCourse and 1 means
			// WithCourse.
			map.Add("TurningDirectionWith", Direction == TurningDirection.AgainstCourse ? 0 : 1 );
			map.Add("OverShoot", OverShoot ? 1 : 0);
			map.Add("Vacuum", Vacuum ? 1 : 0);
			map.Add("plPath", Path, TransformationType.Transformable);
			// The key is set last, replacing the one the base method set, so the factory
			// recognizes this map as "ELEMENTSAW".
			map.Key = "ElementSaw";
			
			return map;
		}
		
		public override object Clone()
		{
			ElementSaw copy = new ElementSaw();
			CopyMembersTo(copy);
			copy.Angle = this.Angle;
			copy.Depth = this.Depth;
			copy.Direction = this.Direction;
			copy.OverShoot = this.OverShoot;
			// The path is cloned so transforming the copy does not move the original. A null path
			// stays null.
			copy.Path = (null == this.Path) ? null : this.Path.Clone() as PLine;
			copy.Side = this.Side;
			copy.ToolIndex = this.ToolIndex;
			copy.Vacuum = this.Vacuum;
			return copy;
		}
	}
}
