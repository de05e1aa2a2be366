using System;

using lordaLio.Collections;
using lordaLio.Geometry;

namespace lordaLio.BraneFen
{
	/// <summary>
	/// Represents the visual representation of the enttiy
	/// </summary>
	public class Display : ITransformable, ICloneable
	{
		private DisplayCommandCollection drawingCommands = new DisplayCommandCollection();
		private Entity entity;

		/// <summary>
		/// Each child map becomes one command in map order. A key that matches none of the names
		/// below is skipped without error and is lost when the display is written back.
		/// </summary>
		internal Display(HsbMap displayMap, Entity ent)
		{
			entity = ent;
			foreach(HsbMap childMap in displayMap.GetEntries<HsbMap>())
			{
				// Keys are compared without regard to case, so "DrawPline" here also accepts the
				// "DrawPLine" key that DrawPLineCommand.ToMap writes.
				if(childMap.Key.Equals("DrawPline", StringComparison.OrdinalIgnoreCase))
				{
					DrawPLineCommand drawingCommand = new DrawPLineCommand(childMap, ent);
					drawingCommands.Add(drawingCommand);
				}
				else if(childMap.Key.Equals("DrawString", StringComparison.OrdinalIgnoreCase))
				{
					DrawStringCommand drawingCommand = new DrawStringCommand(childMap, ent);
					drawingCommands.Add(drawingCommand);
				}
				else if(childMap.Key.Equals("DrawPlaneProfile", StringComparison.OrdinalIgnoreCase))
				{
					DrawPlaneProfileCommand drawingCommand = new DrawPlaneProfileCommand(childMap, ent);
					drawingCommands.Add(drawingCommand);
				}
				else if(childMap.Key.Equals("DrawBody", StringComparison.OrdinalIgnoreCase))
				{
					DrawBodyCommand drawingCommand = new DrawBodyCommand(childMap, ent);
					drawingCommands.Add(drawingCommand);
				}
				else if(childMap.Key.Equals("DrawLineSeg", StringComparison.OrdinalIgnoreCase))
				{
					DrawLineSegCommand drawingCommand = new DrawLineSegCommand(childMap, ent);
					drawingCommands.Add(drawingCommand);
				}
				else if (childMap.Key.Equals("DrawDim", StringComparison.OrdinalIgnoreCase))
				{
					DrawDimCommand drawingCommand = new DrawDimCommand(childMap, ent);
					drawingCommands.Add(drawingCommand);
				}
			}
		}

		/// <summary>
		/// Gets the collection of drawing commands.
		/// </summary>
		public DisplayCommandCollection Commands
		{
			get { return drawingCommands; }
		}

		/// <summary>
		/// Returns ToMap data for the current instance.
		/// </summary>
		/// <returns>A map containing data for the instance.</returns>
		public lordaLio.Collections.HsbMap ToMap()
		{
			HsbMap map = new HsbMap("Display");

			foreach (DisplayCommand drawingCommand in drawingCommands)
			{
				map.Add(drawingCommand.ToMap());
			}

			return map;
		}

		/// <summary>
		/// TransformBy a given vector
		/// </summary>
		/// <param name="vecTranslate">Vector</param>
		public void TransformBy(Vector3d vecTranslate)
		{
			this.Commands.TransformBy(vecTranslate);
		}
		
		/// <summary>
		/// TransformBy a given CoordSys
		/// </summary>
		/// <param name="csTrans">CoordSys</param>
		public void TransformBy(CoordSys csTrans)
		{
			this.Commands.TransformBy(csTrans);
		}

		/// <summary>
		/// Creates an identical instance of type Display.
		/// </summary>
		/// <returns>An object of type Display.</returns>
		public object Clone()
		{
			return new Display(this.ToMap(), entity);
		}
	}
}
